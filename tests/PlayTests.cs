/*
 * Plays matches through simulated touches, waits and direct puck placement. It checks touch
 * control of the paddles, the computer paddle at each difficulty, puck speed and edge handling,
 * hit and goal effects, scoring to the end of a match, and pause, restart and home. Screen
 * positions fit 128 pixels per unit about the centre (360, 640). For example, (180, 320) maps to
 * ((180 − 360) / 128, (320 − 640) / 128) = (−1.406, −2.5).
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class PlayTests : IDisposable
{
    private readonly Game game = new Game();

    public void Dispose() { game.Dispose(); }

    private static Vector2 At(BasePlayer paddle) { return paddle.transform.position; }

    [Fact]
    public void MatchAgainstComputer_BottomPaddleFollowsTheFingerInItsHalf()
    {
        game.StartMatch("Easy", 3);
        BasePlayer bottom = Game.Paddle("Player1"), ai = Game.Paddle("PlayerAI");
        // The puck is moved off to the side so it does not collide with the paddle being tested.
        Game.Puck.position = new Vector2(2, 2);

        // A tap glides the paddle to the finger: (180, 320) px is (-1.41, -2.5).
        game.Type("touch down 180 320", "wait 0.3");
        Assert.True(Vector2.Distance(At(bottom), new Vector2(-1.406f, -2.5f)) <= 0.2f);

        // A drag follows at once, held in the bottom half.
        game.Type("touch move 540 1000", "wait 0.05");
        // (540, 1000) maps to y = 2.81, but the paddle is held at −0.5, the top of its half.
        Assert.True(Vector2.Distance(At(bottom), new Vector2(1.406f, -0.5f)) < 0.01f);

        // A second finger waits until the first lifts, then takes over.
        game.Type("touch down 360 100 1", "wait 0.3");
        // The second finger is ignored while the first is still down.
        Assert.True(Vector2.Distance(At(bottom), new Vector2(1.406f, -0.5f)) < 0.01f);
        game.Type("touch up 540 1000", "wait 0.5");
        // Once the first finger lifts, the second takes over: (360, 100) maps to (0, −4.22).
        Assert.True(Vector2.Distance(At(bottom), new Vector2(0, -4.22f)) <= 0.2f);

        // The computer's zone ignores touches.
        Vector2 before = At(ai);
        game.Type("touch down 100 1200 2", "touch move 600 1000 2");
        Assert.True(Vector2.Distance(At(ai), before) < 0.2f);
    }

    [Theory]
    [InlineData("Easy", 3f)]
    [InlineData("Normal", 5f)]
    [InlineData("Hard", 7f)]
    public void AIPlayer_ShadowsChasesAndReturnsAtItsDifficultysSpeed(string difficulty, float speed)
    {
        game.StartMatch(difficulty, 3);
        BasePlayer ai = Game.Paddle("PlayerAI");

        // Puck in the far half: the paddle keeps its height and moves along x at its speed.
        ai.transform.position = new Vector3(0, 3.5f, 0);
        Game.Puck.position = new Vector2(2.3f, -3);
        game.Type("wait 0.1");
        Assert.Equal(3.5f, At(ai).y, 3);
        Assert.Equal(speed * 0.1f, At(ai).x, 2);

        // Chase band: straight at the puck.
        ai.transform.position = new Vector3(0, 3.5f, 0);
        // From (0, 3.5) toward (1.5, 1.5) the step is (1.5, −2) scaled to length speed × 0.1,
        // hence the slope −4/3.
        Game.Puck.position = new Vector2(1.5f, 1.5f);
        game.Type("wait 0.1");
        Vector2 moved = At(ai) - new Vector2(0, 3.5f);
        Assert.Equal(speed * 0.1f, moved.magnitude, 2);
        Assert.Equal(-4f / 3f, moved.y / moved.x, 2);

        // Above 4.1: back to its height, within 1 of the middle.
        Game.Puck.position = new Vector2(2.2f, 4.4f);
        game.Type("wait 2");
        Assert.Equal(3.5f, At(ai).y, 2);
        Assert.InRange(At(ai).x, -1f, 1f);
    }

    [Fact]
    public void Puck_IsCappedAtMaxSpeedAndPushedOffTheEdges()
    {
        game.StartMatch("Easy", 3);
        Rigidbody2D puck = Game.Puck;
        puck.position = new Vector2(-2, -1);
        // A speed of 30 is cut to about 10 within one short wait.
        puck.velocity = new Vector2(0, 30);
        game.Type("wait 0.05");
        Assert.InRange(puck.velocity.magnitude, 9.8f, 10f);

        // Near the side (x = 2.6) or top edge (y = 4.68), a still puck is pushed back toward the
        // middle.
        puck.position = new Vector2(2.6f, -2);
        puck.velocity = Vector2.zero;
        game.Type("wait 0.05");
        Assert.True(puck.velocity.x < 0);

        puck.position = new Vector2(2, 4.68f);
        puck.velocity = Vector2.zero;
        game.Type("wait 0.05");
        Assert.True(puck.velocity.y < 0);

        // Not in the goal mouth.
        puck.position = new Vector2(0.5f, -4.68f);
        puck.velocity = Vector2.zero;
        game.Type("wait 0.05");
        Assert.Equal(0f, puck.velocity.y);
    }

    [Fact]
    public void PuckHits_PlayTheirSoundSpawnParticlesAndGlow()
    {
        game.StartMatch("Easy", 3);
        Rigidbody2D puck = Game.Puck;
        BasePlayer bottom = Game.Paddle("Player1");
        puck.position = new Vector2(0, -2.5f);
        puck.velocity = new Vector2(0, -5);
        // The puck moving down onto the bottom paddle plays one hit sound, bounces up, makes both
        // paddle and puck glow and takes one particle from the pool.
        game.Type("wait 0.3");
        Assert.Equal(1, game.Count("[sound] puck_hit"));
        Assert.True(puck.velocity.y > 0);
        Assert.Contains("Glow", bottom.GetComponent<Animator>().triggers);
        Assert.Contains("Glow", puck.GetComponent<Animator>().triggers);
        Assert.Single(ParticlePoolManager.Instance.pooledObjects, p => p.activeSelf);

        puck.position = new Vector2(2, 2);
        puck.velocity = new Vector2(5, 0);
        // Hitting the right border plays the border sound, reverses x and adds a second glow to
        // the puck.
        game.Type("wait 0.2");
        Assert.Equal(1, game.Count("[sound] hit_border"));
        Assert.True(puck.velocity.x < 0);
        Assert.Equal(2, puck.GetComponent<Animator>().triggers.Count);
    }

    [Fact]
    public void TwoPlayerMatch_TheTopZoneDrivesTheTopPaddle()
    {
        game.StartMatch(null, 3);
        Game.Puck.position = new Vector2(-2, 0);
        game.Type("touch down 540 960 1", "wait 0.3");
        Assert.True(Vector2.Distance(At(Game.Paddle("Player2")), new Vector2(1.406f, 2.5f)) <= 0.2f);
        game.Type("touch move 540 100 1", "wait 0.05");
        Assert.Equal(0.5f, At(Game.Paddle("Player2")).y, 3);
    }

    [Fact]
    public void Goal_ScoresWithSoundVibrationGlowAndPanelThenRespawnsAtThatGoal()
    {
        game.StartMatch("Easy", 3);
        // The finger holds the bottom paddle away from the puck's path into the top goal.
        game.Type("touch down 180 320", "wait 0.5");
        Game.Puck.position = new Vector2(0, 4.2f);
        Game.Puck.velocity = new Vector2(0, 3);
        game.Type("wait 0.2");
        Assert.Equal(HudState.Goal, GameplayManager.Instance.hudState);
        // The goal sound comes before the vibration.
        Assert.Equal(new[] { "[sound] goal", "[vibrate]" }, Host.Log.Where(l => l == "[sound] goal" || l == "[vibrate]"));
        Assert.Equal("1", GameplayManager.Instance.gameWindows.inGameWindow.scorePlayerBottomText.text);

        // The glow ends, the panel fades the camera in, then out and play goes on.
        game.Type("wait 0.6");
        Assert.True(GameplayManager.Instance.cameraFader.animator.GetBool("Black"));
        game.Type("wait 1.6");
        Assert.False(GameplayManager.Instance.cameraFader.animator.GetBool("Black"));
        Assert.Equal(HudState.Play, GameplayManager.Instance.hudState);
        // A goal in the top goal respawns the puck still at (0, 1.5).
        Assert.Equal(new Vector2(0, 1.5f), Game.Puck.position);
        Assert.Equal(Vector2.zero, Game.Puck.velocity);
        Assert.Equal(new Vector2(0, -3.5f), At(Game.Paddle("Player1")));

        // With vibration off, a goal at the bottom respawns the puck at the bottom point.
        PlayerPrefsX.SetBool(Vars.VIBRO_ON, false);
        game.Score(PlayerSide.Bottom);
        Assert.Equal(1, game.Count("[vibrate]"));
        Assert.Equal("1", GameplayManager.Instance.gameWindows.inGameWindow.scorePlayerTopText.text);
        // A goal in the bottom goal respawns the puck at (0, −1.5).
        Assert.Equal(new Vector2(0, -1.5f), Game.Puck.position);
    }

    [Fact]
    public void Goals_EndTheMatchAtTheChosenNumberWithTheScorerAsWinner()
    {
        game.StartMatch("Easy", 2);
        // Each Score(Bottom) is a goal for the top player. Top reaches 2 on the third goal and
        // wins at the chosen 2.
        game.Score(PlayerSide.Bottom);
        game.Score(PlayerSide.Top);
        Assert.Equal(HudState.Play, GameplayManager.Instance.hudState);
        game.Score(PlayerSide.Bottom);
        Assert.Equal(HudState.Finish, GameplayManager.Instance.hudState);
        Assert.Equal("Win", GameplayManager.Instance.gameWindows.finishWindow.playerTopTitleText.text);
        // The finish empties the field's container.
        Assert.Equal(0, Gamefield.Instance.container.childCount);
    }

    [Fact]
    public void Pause_ResumeGoesOnRestartStartsAnewAndHomeClearsTheField()
    {
        game.StartMatch("Easy", 3);
        game.Score(PlayerSide.Top);
        game.Type("press Button_Pause");
        Assert.Equal(HudState.Pause, GameplayManager.Instance.hudState);
        // Pause stops time, so the puck does not move during a one-second wait.
        Assert.Equal(0f, Time.timeScale);
        Vector2 puck = Game.Puck.position;
        game.Type("wait 1");
        Assert.Equal(puck, Game.Puck.position);

        game.Type("press Button_Resume");
        Assert.Equal(HudState.Play, GameplayManager.Instance.hudState);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(1, Gamefield.Instance.ScorePlayerBottom);

        // Restart from pause logs analytics, resets the score and restores normal time.
        game.Type("press Button_Pause", "press Button_Restart");
        Assert.Contains("[analytics] level_restart", Host.Log);
        Assert.Equal(0, Gamefield.Instance.ScorePlayerBottom);
        Assert.Equal(1f, Time.timeScale);

        // Home from pause also restores time and clears the field.
        game.Type("press Button_Pause", "press Button_GoHome");
        Assert.Equal(HudState.MainMenu, GameplayManager.Instance.hudState);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0, Gamefield.Instance.container.childCount);
    }

    [Fact]
    public void PauseButton_IsIgnoredDuringAGoalAndAfterTheFinish()
    {
        game.StartMatch("Easy", 1);
        Game.Puck.position = new Vector2(0, 4.2f);
        Game.Puck.velocity = new Vector2(0, 3);
        // Pause pressed during the goal sequence leaves the goal state unchanged.
        game.Type("wait 0.2", "press Button_Pause");
        Assert.Equal(HudState.Goal, GameplayManager.Instance.hudState);
        game.Type("wait 2.5");
        // Called directly after the finish, pause still changes neither the state nor the time
        // scale.
        GameplayManager.Instance.gameWindows.inGameWindow.Button_Pause();
        Assert.Equal(HudState.Finish, GameplayManager.Instance.hudState);
        Assert.Equal(1f, Time.timeScale);
    }
}
