/*
 * Drives the example scene one frame at a time through World.Frame and Scene.Run, pressing Space
 * or Escape on chosen frames, then checks positions, health, sprites, screens and the camera.
 * xUnit makes a new GameTests for each test, so the field initializer gives each test a fresh
 * Scene.Build. Until runs keyless frames toward a condition, and ReachExit chains it with key
 * presses to get through a whole run.
 */
using System;
using UnityEngine;
using Xunit;

// The scripts share static state, so the tests run one at a time, each on a fresh scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the example's scene frame by frame, pressing keys as a player would.
/// </summary>
public class GameTests {
    Scene s = Scene.Build();
    GameController c => GameController.control;
    Vector3 P => s.player.transform.position;

    /// <summary>
    /// Runs frames with no key until done holds, 100 seconds at the most.
    /// </summary>
    static void Until(Func<bool> done){
        // done is tested before each frame, so the loop stops on the first frame after which it
        // holds and runs none if it holds already.
        for(int i = 0; i < 5000 && !done(); i++){
            World.Frame();
        }
    }

    /// <summary>
    /// Starts the run, jumps the pit and runs on to CamExit, passing the enemy on the way.
    /// </summary>
    void ReachExit(){
        World.Frame(KeyCode.Space);
        // The first ground ends at x 22 and the second starts at 25, so this jump is made just
        // before the pit.
        Until(() => P.x > 21f);
        World.Frame(KeyCode.Space);
        Until(() => c.gameWinner);
    }

    [Fact]
    public void SpaceOnTheStartScreenStartsTheRun(){
        Scene.Run(10);
        Assert.Equal(1f, c.beginGroup.alpha);
        Assert.Equal(new Vector3(0f, 0.5f, 0f), P);
        World.Frame(KeyCode.Space);
        Scene.Run(2);
        Assert.True(c.gameOn);
        Assert.Equal(0f, c.beginGroup.alpha);
        float x = P.x;
        // 50 frames make one second, so a 3-unit gain means 3 units per second, checked to two
        // decimals.
        Scene.Run(50);
        Assert.Equal(3f, P.x - x, 2);
    }

    [Fact]
    public void SpaceOnTheGroundJumpsAndTheRunSpriteShowsOnLanding(){
        World.Frame(KeyCode.Space);
        Scene.Run(10);
        World.Frame(KeyCode.Space);
        Scene.Run(5);
        Assert.True(P.y > 0.6f);
        Assert.True(s.player.jumpPlayer.activeSelf);
        Assert.False(s.player.runPlayer.activeSelf);
        Until(() => s.player.runPlayer.activeSelf);
        // Exact, because the physics step sets a landing body on the ground top: 0 + (1 + 1) / 2 =
        // 0.5.
        Assert.Equal(0.5f, P.y);
        // Ouch at x 5 overlaps the player for x from 4 to 6, so past 6.1 Space jumps again.
        Until(() => P.x > 6.1f);
        World.Frame(KeyCode.Space);
        Scene.Run(5);
        Assert.True(P.y > 0.6f);
    }

    [Fact]
    public void TheEnemyWalksLeftDuringTheRunAndStopsWhenTouched(){
        Scene.Run(50);
        Assert.Equal(20f, s.enemy.transform.position.x);
        World.Frame(KeyCode.Space);
        Scene.Run(49);
        // The Space frame and 49 more make one second of run, in which the enemy walked about one
        // unit left.
        Assert.Equal(19f, s.enemy.transform.position.x, 2);
        Until(() => !s.enemy.alive);
        Assert.Equal(4, s.player.health);
        Assert.Equal(1.5f, s.player.moveSpeed);
        Assert.True(s.enemy.hitGuy.activeSelf);
        float x = s.enemy.transform.position.x;
        // 120 frames are 2.4 s and 6 more make 2.52 s, so the slowdown to 1.5 ends between those
        // two times after the touch.
        Scene.Run(120);
        Assert.Equal(x, s.enemy.transform.position.x);
        Assert.Equal(1.5f, s.player.moveSpeed);
        Scene.Run(6);
        Assert.Equal(3f, s.player.moveSpeed);
    }

    [Fact]
    public void SpaceInAZoneActsOnTheZoneInsteadOfJumping(){
        World.Frame(KeyCode.Space);
        Until(() => P.x > 4.5f);
        World.Frame(KeyCode.Space);
        Scene.Run(1);
        Assert.Equal(4, s.player.health);
        Until(() => P.x > 7.5f);
        // Restore covers x 7 to 9; two presses after one lost point leave health at 5, not 6.
        World.Frame(KeyCode.Space);
        World.Frame(KeyCode.Space);
        Scene.Run(1);
        Assert.Equal(5, s.player.health);
        Until(() => P.x > 10.5f);
        World.Frame(KeyCode.Space);
        Scene.Run(1);
        Assert.Equal(-1, s.player.moveDir);
        Assert.True(s.player.runPlayer.GetComponent<SpriteRenderer>().flipX);
        // Still within TurnBack's x 10 to 12, so this Space neither jumps nor turns the player
        // around.
        World.Frame(KeyCode.Space);
        Scene.Run(5);
        Assert.Equal(-1, s.player.moveDir);
        Assert.Equal(0.5f, P.y);
        // No key is pressed here, so TurnForward, covering x -2.5 to -0.5, turns the player on
        // contact alone.
        Until(() => s.player.moveDir > 0);
        Assert.True(P.x < 0f);
        Assert.False(s.player.runPlayer.GetComponent<SpriteRenderer>().flipX);
    }

    [Fact]
    public void TheCameraFollowsFromCamEnterAndSnapsBackOnRestartFromDeath(){
        Vector3 start = new Vector3(0f, 1f, -10f);
        World.Frame(KeyCode.Space);
        // About 0.2 s in, the player is short of x 1, where the overlap with CamEnter begins, so
        // the camera has not moved.
        Scene.Run(10);
        Assert.Equal(start, s.cam.transform.position);
        Until(() => P.x > 1.5f);
        Assert.Equal(new Vector3(P.x, P.y + 1f, -10f), s.cam.transform.position);
        // With no key pressed, the player runs into the pit past x 22.
        Until(() => c.gameOver);
        Vector3 fell = s.cam.transform.position;
        Scene.Run(10);
        Assert.Equal(fell, s.cam.transform.position);
        World.Frame(KeyCode.Space);
        // A single Space frame on the death screen puts the camera back.
        Assert.Equal(start, s.cam.transform.position);
    }

    [Fact]
    public void TheTentaclesCloseInAsOuchTakesHealthAndAfterDeathThereARestartCanJump(){
        // Indexed by health; row 5 is the layout Scene.Build gives the tentacles.
        float[][] expected = {
            new[] { 0.8f, -1f, -0.8f }, new[] { 1.4f, -2f, -1.4f }, new[] { 1.8f, -2.4f, -1.8f },
            new[] { 2.1f, -2.7f, -2.1f }, new[] { 2.4f, -3f, -2.4f }, new[] { 2.7f, -3.3f, -2.7f } };
        World.Frame(KeyCode.Space);
        Until(() => P.x > 4.5f);
        // Five presses of two frames each last 0.2 s, about 0.6 units at 3 per second, so the
        // player stays within Ouch's x 4 to 6.
        for(int hp = 5; hp >= 0; hp--){
            if(hp < 5){
                World.Frame(KeyCode.Space);
                Scene.Run(1);
            }
            Assert.Equal(hp, c.playerHP);
            Assert.Equal(expected[hp], new[] { s.cam.up_tentacle.localPosition.y, s.cam.back_tentacle.localPosition.x, s.cam.down_tentacle.localPosition.y });
        }
        Scene.Run(1);
        Assert.Equal(1f, c.deathGroup.alpha);
        Assert.True(s.player.deathPlayer.activeSelf);
        // As the other tests show, the first Space leaves the death screen for the start screen,
        // the second starts the run and the third jumps.
        World.Frame(KeyCode.Space);
        World.Frame(KeyCode.Space);
        World.Frame(KeyCode.Space);
        Scene.Run(5);
        Assert.True(P.y > 0.6f);
    }

    [Fact]
    public void FallingIntoThePitEndsTheRunAndSpaceRestarts(){
        World.Frame(KeyCode.Space);
        // Below the ground top, so the player is in the pit between x 22 and 25.
        Until(() => P.y < 0f);
        float y = P.y;
        World.Frame(KeyCode.Space);
        Scene.Run(5);
        // Space while falling gives no jump: the player keeps dropping and the jump sprite stays.
        Assert.True(P.y < y && s.player.jumpPlayer.activeSelf);
        Until(() => c.gameOver);
        Scene.Run(1);
        Assert.Equal(1f, c.deathGroup.alpha);
        Assert.True(s.player.deathPlayer.activeSelf);
        Assert.False(s.player.runPlayer.activeSelf || s.player.jumpPlayer.activeSelf);
        // The run passed the enemy, so this shows game over put it back at its start and alive
        // again.
        Assert.Equal(new Vector3(20f, 0.5f, 0f), s.enemy.transform.position);
        Assert.True(s.enemy.alive);
        World.Frame(KeyCode.Space);
        Scene.Run(1);
        Assert.Equal(1f, c.beginGroup.alpha);
        Assert.Equal(new Vector3(0f, 0.5f, 0f), P);
        // Touching the enemy cost a point on the way, so 5 here shows that the restart refilled
        // health.
        Assert.Equal(5, s.player.health);
    }

    [Fact]
    public void ReachingCamExitWinsRefillsHealthStopsTheCameraAndSpaceRestarts(){
        ReachExit();
        Scene.Run(1);
        Assert.Equal(1f, c.victoryGroup.alpha);
        Assert.Equal(5, s.player.health);
        float camX = s.cam.transform.position.x;
        // Placed 2 units ahead to check that, after victory, the enemy costs no health and does
        // not stop the player passing it.
        s.enemy.transform.position = new Vector3(P.x + 2f, 0.5f, 0f);
        Scene.Run(40);
        Assert.Equal(5, s.player.health);
        Assert.True(P.x > s.enemy.transform.position.x);
        Assert.Equal(camX, s.cam.transform.position.x);
        World.Frame(KeyCode.Space);
        // Checked with no further frame: the Space frame itself moves the player back to the
        // start.
        Assert.Equal(new Vector3(0f, 0.5f, 0f), P);
        Assert.False(c.gameWinner);
        Scene.Run(1);
        Assert.Equal(1f, c.beginGroup.alpha);
        Assert.Equal(new Vector3(0f, 1f, -10f), s.cam.transform.position);
        Assert.True(s.enemy.alive);
    }

    [Fact]
    public void EscapeQuitsFromTheStartDeathAndVictoryScreensButNotDuringTheRun(){
        World.Frame(KeyCode.Escape);
        Assert.True(s.quit);
        // A fresh Build gives a scene whose quit flag is still false.
        s = Scene.Build();
        World.Frame(KeyCode.Space);
        World.Frame(KeyCode.Escape);
        Assert.False(s.quit);
        Until(() => c.gameOver);
        World.Frame(KeyCode.Escape);
        Assert.True(s.quit);
        s = Scene.Build();
        ReachExit();
        World.Frame(KeyCode.Escape);
        Assert.True(s.quit);
    }

    [Fact]
    public void ASecondGameControllerDestroysItselfAndGetsNoUpdate(){
        GameController first = c;
        new GameObject("Second").AddComponent<GameController>();
        World.Frame();
        Assert.Same(first, GameController.control);
    }
}
