/*
 * Moves three tentacle children closer to the camera as the player's health drops, and keeps the
 * camera on the player while the shared follow flag is set. Each frame it reads playerHP and
 * cameraFollow from GameController, which Movement writes, so the tentacles track health with no
 * state of their own beyond the positions saved at start. The camera goes back to its start
 * position only on the start screen; after a death or a win it stays where it stopped.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour {
    public bool follow;
    Vector3 startPos;
    public GameObject playerObj;
    Vector3 playerPos;
    public Transform up_tentacle;
    public Transform back_tentacle;
    public Transform down_tentacle;
    Vector3 upPos;
    Vector3 backPos;
    Vector3 downPos;

    /// <summary>
    /// Local positions saved here are restored whenever health is 5 or more.
    /// </summary>
    void Start(){
        startPos = transform.position;
        upPos = up_tentacle.transform.localPosition;
        backPos = back_tentacle.transform.localPosition;
        downPos = down_tentacle.transform.localPosition;
    }

    void Update(){
        if(GameController.control.playerHP >= 5){ 
            up_tentacle.transform.localPosition = upPos;
            back_tentacle.transform.localPosition = backPos;
            down_tentacle.transform.localPosition = downPos;
        }    
        
        // Each lower health step pulls the tentacles inward; at 3 health, for example, the top one
        // sits at y 2.1, the back one at x -2.7 and the bottom one at y -2.1.
        if(GameController.control.playerHP == 4){ 
            up_tentacle.transform.localPosition = new Vector3(0f, 2.4f, 1f);
            back_tentacle.transform.localPosition = new Vector3(-3f, 0.5f, 1f);
            down_tentacle.transform.localPosition = new Vector3(0f, -2.4f, 1f);
        }

        if(GameController.control.playerHP == 3){ 
            up_tentacle.transform.localPosition = new Vector3(0f, 2.1f, 1f);
            back_tentacle.transform.localPosition = new Vector3(-2.7f, 0.5f, 1f);
            down_tentacle.transform.localPosition = new Vector3(0f, -2.1f, 1f);
        }         

        if(GameController.control.playerHP == 2){ 
            up_tentacle.transform.localPosition = new Vector3(0f, 1.8f, 1f);
            back_tentacle.transform.localPosition = new Vector3(-2.4f, 0.5f, 1f);
            down_tentacle.transform.localPosition = new Vector3(0f, -1.8f, 1f);
        }

        if(GameController.control.playerHP == 1){ 
            up_tentacle.transform.localPosition = new Vector3(0f, 1.4f, 1f);
            back_tentacle.transform.localPosition = new Vector3(-2f, 0.5f, 1f);
            down_tentacle.transform.localPosition = new Vector3(0f, -1.4f, 1f);
        }

        if(GameController.control.playerHP <= 0){ 
            up_tentacle.transform.localPosition = new Vector3(0f, 0.8f, 1f);
            back_tentacle.transform.localPosition = new Vector3(-1f, 0.5f, 1f);
            down_tentacle.transform.localPosition = new Vector3(0f, -0.8f, 1f);
        }

        playerPos = playerObj.transform.position;

        if(GameController.control.cameraFollow){
            follow = true;
        }

        // follow is only cleared after this move, so on the frame cameraFollow turns false the
        // camera still takes one last step to the player.
        if(follow){
            transform.position = new Vector3(playerPos.x, playerPos.y+1, transform.position.z);
        }

        if(!GameController.control.cameraFollow){
            follow = false;
        }

        // Needs both flags off as well as follow, so this only matches the start screen.
        if(!GameController.control.gameOn && !GameController.control.gameOver  && !follow){
            transform.position =  startPos;
        }
    }
}
