using UnityEngine;

/// <summary>
/// Enemy that walks along x while the game runs and shows a hit sprite once the player has touched
/// it; it returns to its spawn point whenever no run is on.
/// </summary>
public class Badguy : MonoBehaviour {
    public Vector3 startPos;
    public GameObject idleGuy;
    public GameObject hitGuy;
    SpriteRenderer idleSprite;
    SpriteRenderer hitSprite;
    Rigidbody rb;
    public bool alive = true;
    public int moveDir = -1;

    void Start(){
        rb = GetComponent<Rigidbody>();
        startPos = transform.position;
        idleSprite = idleGuy.GetComponent<SpriteRenderer>();
        hitSprite = hitGuy.GetComponent<SpriteRenderer>();
    }

    void Update(){
        if(GameController.control.gameOn){
            if(moveDir < 0){
                idleSprite.flipX = false;
                hitSprite.flipX = false;
            }
            else if(moveDir > 0){
                idleSprite.flipX = true;
                hitSprite.flipX = true;
            }

            if(alive){
                // Translate is local space at one unit per second; moveDir of -1 walks left, and a
                // dead enemy stops moving.
                transform.Translate(Vector3.right * moveDir * Time.deltaTime);
                hitGuy.SetActive(false);
                idleGuy.SetActive(true);
            }
            
            if(!alive){
                idleGuy.SetActive(false);
                hitGuy.SetActive(true);
            }
        }

        // Checked outside the gameOn block, so the reset repeats every frame on the death and start
        // screens until the next run starts.
        if(!GameController.control.gameOn){
            ResetBadguy();
        }
    }

    void ResetBadguy(){
        transform.position = startPos;
        rb.velocity = Vector3.zero;
        alive = true;
    }
}
