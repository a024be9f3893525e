/*
 * Runs the player: a constant sideways run, jumping, health and the trigger zones that turn, heal
 * or hurt it. Update moves the player and copies health into GameController.playerHP for the
 * camera script. The physics callbacks set grounded, triggerZone, health and direction, which
 * Update reads on the next frame. Update also moves the run state: Space starts a run, a fall or
 * zero health ends it, and Space on the death or win screen calls ResetGame.
 */
using UnityEngine;

public class Movement : MonoBehaviour {
    public float moveSpeed;
    public int   moveDir;
    public float jumpHeight;
    bool grounded;
    public bool triggerZone;
    public int  health;
    Rigidbody rb;
    Vector3 startPos;
    public float dmgCool;
    public float dmgTimer;
    public GameObject runPlayer;
    public GameObject jumpPlayer;
    public GameObject deathPlayer;
    SpriteRenderer deathSprite;
    SpriteRenderer runSprite;
    SpriteRenderer jumpSprite;
    bool canDmg = true;
    bool spacePressed;

    /// <summary>
    /// These values are set here, so anything typed into the public fields in the editor is
    /// replaced at start.
    /// </summary>
    void Start(){
        dmgCool = 2.5f;
        moveSpeed = 3f;
        moveDir = 1;
        jumpHeight = 8f;
        health = 5;
        rb = GetComponent<Rigidbody>();
        startPos = gameObject.transform.position;
        Cursor.visible = false;
        runSprite = runPlayer.GetComponent<SpriteRenderer>();
        jumpSprite = jumpPlayer.GetComponent<SpriteRenderer>();
        deathSprite = deathPlayer.GetComponent<SpriteRenderer>();
    }

    void Update(){
        GameController.control.playerHP = health;

        if(GameController.control.gameOn){
            // Only the sprite differs between the branches; both keep the vertical velocity from
            // gravity and jumps and set x to the run speed, e.g. 1 × 3 = 3 units per second.
            if(grounded){
                jumpPlayer.SetActive(false);
                runPlayer.SetActive(true);
                rb.velocity = new Vector3(moveDir * moveSpeed, rb.velocity.y, rb.velocity.z);
            }
            else{
                jumpPlayer.SetActive(true);
                runPlayer.SetActive(false);
                rb.velocity = new Vector3(moveDir * moveSpeed, rb.velocity.y, rb.velocity.z);
            }

            // Damage sets dmgTimer 2.5 seconds ahead, so the player runs at half speed (1.5) until
            // then.
            if(Time.time < dmgTimer){
                moveSpeed = 1.5f;
            }
            else{
                moveSpeed = 3f;
            }
      
            // Space inside a zone goes to the zone instead of a jump; grounded is cleared at once
            // and stays false until OnCollisionStay reports Ground again.
            if(Input.GetKeyDown(KeyCode.Space) && grounded && !triggerZone){
                rb.AddForce(Vector3.up*jumpHeight, ForceMode.Impulse);
                grounded = false;
            }

            // The zones take Space from here, not from the physics step, which may run more or less
            // than once a frame; their next OnTriggerStay uses it up.
            spacePressed = triggerZone && (spacePressed || Input.GetKeyDown(KeyCode.Space));
        }
      
        // On the death screen this same press also sets gameOn, but the death block below runs
        // later in the frame, clears it again and resets.
        if(!GameController.control.gameOn && Input.GetKeyDown(KeyCode.Space)){
            GameController.control.gameOn = true;
        }

        if(GameController.control.gameWinner){
            canDmg = false;
        }
        else{
            canDmg = true;
        }
      
        if(moveDir > 0){
            runSprite.flipX = false;
            jumpSprite.flipX = false;
            deathSprite.flipX = false;
        }
        
        else if(moveDir < 0){
            runSprite.flipX = true;
            jumpSprite.flipX = true;
            deathSprite.flipX = true;
        }

        if(!GameController.control.gameOn && Input.GetKeyDown(KeyCode.Escape)){
            Application.Quit();
        }

        if(GameController.control.gameWinner){
            if(Input.GetKeyDown(KeyCode.Space)){
                ResetGame();
            }
            
            if(Input.GetKeyDown(KeyCode.Escape)){
                Application.Quit();
            }
        }

        // Falling below y -5 or reaching zero health ends the run; the block repeats each frame
        // while that holds, which keeps the death screen up until Space resets.
        if(transform.position.y < -5f || health <= 0){
            jumpPlayer.SetActive(false);
            runPlayer.SetActive(false);
            deathPlayer.SetActive(true);
            GameController.control.gameOn = false;
            GameController.control.gameOver = true;
            GameController.control.cameraFollow = false;

            if(GameController.control.gameOver || GameController.control.gameWinner){
                if(Input.GetKeyDown(KeyCode.Space)){
                    ResetGame();
                }
            
                if(Input.GetKeyDown(KeyCode.Escape)){
                    Application.Quit();
                }
            }
        }
    }
    
    void OnCollisionStay(Collision collision){
        if(collision.collider.tag == "Ground"){
            grounded = true;
        }
    }

    void OnCollisionExit(Collision collision){
        if(collision.collider.tag == "Ground"){
            grounded = false;
        }
    }

    void OnTriggerEnter(Collider other){
        if(other.tag == "Enemy" && canDmg){
            // Enemy contact slows the player, switches that enemy to its hit sprite and costs one
            // health.
            dmgTimer = Time.time + dmgCool;
            other.GetComponentInParent<Badguy>().alive = false;
            health--;
        }
  
        if(other.tag == "CamEnter"){
            GameController.control.cameraFollow = true;
        }

        // Reaching the exit wins: health goes back to 5, which also restores the tentacles, and
        // the camera stops following.
        if(other.tag == "CamExit"){
            GameController.control.gameWinner = true;
            GameController.control.cameraFollow = false;
            health = 5;
        }

        if(other.tag == "TurnForward" && moveDir < 0){
            moveDir = 1;
        }
    }

    void OnTriggerStay(Collider other){
        if(other.tag == "Restore"){
            triggerZone = true;
            // Heals one point per Space, capped at 5: at 4 it goes to 5, at 5 nothing happens.
            if(spacePressed && grounded && health < 5){
                health++;
            }
        }

        if(other.tag == "TurnBack"){
            triggerZone = true;
            if(spacePressed && grounded && moveDir > 0){
                moveDir = -1;
            }
        }
    
        if(other.tag == "Ouch"){
            triggerZone = true;
            if(spacePressed && grounded){
                dmgTimer = Time.time + dmgCool;
                health--;
            }
        }
        // Cleared even when not grounded, so the first zone callback after a press uses it up and
        // one Space acts on at most one zone.
        spacePressed = false;
    }    

    void OnTriggerExit(Collider other){
        // Any trigger exit clears this, whatever its tag; a zone still overlapped sets it again on
        // its next OnTriggerStay.
        triggerZone = false;
    }
  
    /// <summary>
    /// Puts the player back at its start with full health and ends the run, so the start screen
    /// appears and each enemy waits at its spawn point.
    /// </summary>
    void ResetGame(){
        GameController.control.gameOn = false;
        GameController.control.gameWinner = false;
        GameController.control.gameOver = false;
        rb.velocity = Vector3.zero;
        moveDir = 1;
        jumpPlayer.SetActive(false);
        runPlayer.SetActive(true);
        deathPlayer.SetActive(false);
        transform.position = startPos;
        health = 5;
        grounded = false;       
    }    
}
