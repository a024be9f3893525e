using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Builds the scene, then reads lines from standard input: a whole number N runs N frames with no
/// key, a key's name (Space or Escape) runs one frame with that key pressed. Prints the state after
/// each line, and quit when the game calls Application.Quit.
/// </summary>
public static class Program {
    public static void Main(){
        Scene scene = Scene.Build();
        string line;
        while((line = Console.ReadLine()) != null){
            line = line.Trim();
            if(int.TryParse(line, out int frames)){
                Scene.Run(frames);
            }
            else if(Enum.TryParse(line, out KeyCode key)){
                World.Frame(key);
            }
            else{
                Console.Error.WriteLine("not a number of frames nor Space or Escape: " + line);
                continue;
            }
            if(scene.quit){
                Console.WriteLine("quit");
                return;
            }
            Console.WriteLine(State(scene));
        }
    }

    /// <summary>
    /// One line of state, numbers to two decimals.
    /// </summary>
    static string State(Scene scene){
        GameController c = GameController.control;
        Movement p = scene.player;
        Vector3 pos = p.transform.position;
        Vector3 cam = scene.cam.transform.position;
        string screen = c.beginGroup.alpha == 1f ? "begin" : c.deathGroup.alpha == 1f ? "death" : c.victoryGroup.alpha == 1f ? "victory" : "none";
        string sprite = p.runPlayer.activeSelf ? "run" : p.jumpPlayer.activeSelf ? "jump" : "death";
        string enemy = scene.enemy.idleGuy.activeSelf ? "idle" : "hit";
        return string.Format(CultureInfo.InvariantCulture,
            "t={0:F2} screen={1} player={2:F2},{3:F2} hp={4} sprite={5} dir={6} camera={7:F2},{8:F2} tentacles={9:F2},{10:F2},{11:F2} enemy={12:F2},{13}",
            Time.time, screen, pos.x, pos.y, c.playerHP, sprite, p.moveDir, cam.x, cam.y,
            scene.cam.up_tentacle.localPosition.y, scene.cam.back_tentacle.localPosition.x, scene.cam.down_tentacle.localPosition.y,
            scene.enemy.transform.position.x, enemy);
    }
}
