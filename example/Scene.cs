/*
 * Builds a playable run from plain objects in World: three screens owned by a GameController, two
 * ground boxes with a pit between them, a falling player, six trigger zones, a walking enemy with
 * a trigger hitbox child, and a camera with three tentacle children. Build first clears World and
 * the controller's static slot, so each call discards the previous world and starts the clock at
 * 0. Run then drives that world with repeated World.Frame calls. Box, Sprite and Screen all go
 * through Child, which places an object relative to its parent.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Stands in for the scene that the engine would load, built in code; each Build starts a fresh
/// world.
/// </summary>
public class Scene {
    public Movement player;
    public Badguy enemy;
    public CameraFollow cam;
    public bool quit;

    public static Scene Build(){
        World.Reset();
        // Cleared so this build's controller can take the static slot; the tests show that a
        // GameController added while one is set destroys itself.
        GameController.control = null;
        Scene scene = new Scene();
        Application.quitting += () => scene.quit = true;

        // AddComponent sends Awake at once, before the screen fields below are assigned; they are
        // in place by the first frame's Start.
        GameController control = new GameObject("GameController").AddComponent<GameController>();
        control.beginGroup = Screen("begin", out control.beginning);
        control.deathGroup = Screen("death", out control.death);
        control.victoryGroup = Screen("victory", out control.victory);

        // Both ground tops sit at y 0: this one spans x -2 to 22 and the next 25 to 65, leaving a
        // pit from 22 to 25.
        Box("Ground", "Ground", 10f, -0.5f, 24f, 1f, false, null);
        Box("Ground", "Ground", 45f, -0.5f, 40f, 1f, false, null);

        // A 1-high player at y 0.5 rests on the ground top, because touching edges count as an
        // overlap and the physics step sets it at 0 + (1 + 1) / 2 = 0.5.
        GameObject player = Box("Player", "Player", 0f, 0.5f, 1f, 1f, false, null);
        player.AddComponent<Rigidbody>();
        scene.player = player.AddComponent<Movement>();
        scene.player.runPlayer = Sprite("Run", player, true);
        scene.player.jumpPlayer = Sprite("Jump", player, false);
        scene.player.deathPlayer = Sprite("Death", player, false);

        // Each zone is a 1-wide, 3-high trigger tagged with its own name; against the 1-wide
        // player, CamEnter at x 2 overlaps while the player's x is from 1 to 3.
        string[] zones = { "TurnForward", "CamEnter", "Ouch", "Restore", "TurnBack", "CamExit" };
        float[] zoneX = { -1.5f, 2f, 5f, 8f, 11f, 40f };
        for(int i = 0; i < zones.Length; i++){
            Box(zones[i], zones[i], zoneX[i], 1f, 1f, 3f, true, null);
        }

        GameObject enemy = new GameObject("Badguy");
        enemy.transform.position = new Vector3(20f, 0.5f, 0f);
        // The BoxCollider sits on the Hitbox child, not here, so the physics step moves this body
        // by its velocity but never rests it on ground, and only the player's behaviours get
        // messages about the overlap.
        enemy.AddComponent<Rigidbody>().useGravity = false;
        scene.enemy = enemy.AddComponent<Badguy>();
        scene.enemy.idleGuy = Sprite("Idle", enemy, true);
        scene.enemy.hitGuy = Sprite("Hit", enemy, false);
        Box("Hitbox", "Enemy", 0f, 0f, 1f, 1f, true, enemy.transform);

        GameObject cam = new GameObject("Camera");
        cam.transform.position = new Vector3(0f, 1f, -10f);
        scene.cam = cam.AddComponent<CameraFollow>();
        scene.cam.playerObj = player;
        // These local positions are the ones the tests expect at full health.
        scene.cam.up_tentacle = Child("Up", cam, new Vector3(0f, 2.7f, 1f)).transform;
        scene.cam.back_tentacle = Child("Back", cam, new Vector3(-3.3f, 0.5f, 1f)).transform;
        scene.cam.down_tentacle = Child("Down", cam, new Vector3(0f, -2.7f, 1f)).transform;
        return scene;
    }

    /// <summary>
    /// Runs the given number of frames with no key.
    /// </summary>
    public static void Run(int frames){
        // Zero or a negative count runs no frame.
        for(int i = 0; i < frames; i++){
            World.Frame();
        }
    }

    static CanvasGroup Screen(string name, out Text text){
        GameObject screen = new GameObject(name);
        text = screen.AddComponent<Text>();
        return screen.AddComponent<CanvasGroup>();
    }

    /// <summary>
    /// A tagged object with a BoxCollider centred on it; x and y are local to the parent, if any.
    /// </summary>
    static GameObject Box(string name, string tag, float x, float y, float width, float height, bool trigger, Transform parent){
        // A null parent gives a root object, whose local and world positions are the same.
        GameObject box = Child(name, parent?.gameObject, new Vector3(x, y, 0f));
        box.tag = tag;
        BoxCollider collider = box.AddComponent<BoxCollider>();
        collider.size = new Vector3(width, height, 1f);
        collider.isTrigger = trigger;
        return box;
    }

    static GameObject Sprite(string name, GameObject parent, bool active){
        GameObject sprite = Child(name, parent, Vector3.zero);
        sprite.AddComponent<SpriteRenderer>();
        sprite.SetActive(active);
        return sprite;
    }

    static GameObject Child(string name, GameObject parent, Vector3 local){
        GameObject child = new GameObject(name);
        child.transform.parent = parent?.transform;
        child.transform.localPosition = local;
        return child;
    }
}
