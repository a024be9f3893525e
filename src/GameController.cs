/*
 * Holds the run state that every script shares through the static control instance, and shows one
 * of three overlay screens by setting CanvasGroup alphas each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameController : MonoBehaviour {
    public static GameController control;
    public bool gameOn;
    public bool gameWinner;
    public bool gameOver = false;
    public bool cameraFollow;
    public int  playerHP;
    public Text beginning;
    public Text death;
    public Text victory;
    public CanvasGroup beginGroup;
    public CanvasGroup deathGroup;
    public CanvasGroup victoryGroup;

    void Awake(){
        // The first instance is kept across scene loads and any later one is destroyed, so control
        // stays on the first.
        if(control == null){
            control = this;
            DontDestroyOnLoad(gameObject);
        }
        else{
            Destroy(gameObject);
        }
    }

    void Update(){
        if(gameOver){
            beginGroup.alpha = 0;
            deathGroup.alpha = 1;
            victoryGroup.alpha = 0;
        }
        else{
            deathGroup.alpha = 0;
        }

        if(gameWinner){
            victoryGroup.alpha = 1;
            beginGroup.alpha = 0;
            deathGroup.alpha = 0;
        }
        else{
            victoryGroup.alpha = 0;
        }

        // Runs last, so on the start screen it overrides the other two blocks.
        if(!gameOn && !gameOver){
            beginGroup.alpha = 1;
            deathGroup.alpha = 0;
            victoryGroup.alpha = 0;
        }
        else{
            beginGroup.alpha = 0;
        } 
    }
}
