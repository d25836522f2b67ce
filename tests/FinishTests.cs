/*
 * Checks the end of a match: the finish window's titles, scores and badges; the sound, analytics
 * and achievement log lines; and the win streak and lifetime goal counters kept in PlayerPrefs.
 * Two tests play a real match through Game.Score. The others set the match type on GameplayManager
 * and call FinishWindow.OpenWindow directly to reach exact counter values.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class FinishTests : IDisposable
{
    private readonly Game game = new Game();

    public void Dispose() { game.Dispose(); }

    private static FinishWindow Finish { get { return GameplayManager.Instance.gameWindows.finishWindow; } }

    /// <summary>
    /// Counts how many times the achievement with this index was logged as unlocked.
    /// </summary>
    private int Unlocked(int index)
    {
        return game.Count("[gpgs] achievement unlocked: YOUR_ACHIEVEMENT_ID_" + index);
    }

    [Fact]
    public void FinishAgainstTheComputer_ShowsTheWinKeepsCountersAndGoesHomeOrRestarts()
    {
        game.StartMatch("Normal", 1);
        // The puck enters the top goal, so the bottom player scores the single deciding goal
        // against the computer.
        game.Score(PlayerSide.Top);
        Assert.Equal(HudState.Finish, GameplayManager.Instance.hudState);
        Assert.Equal("Win", Finish.playerBottom_TitleText.text);
        Assert.Equal("Lose", Finish.playerTopTitleText.text);
        Assert.Equal("1", Finish.playerBottom_Score.text);
        Assert.Equal("0", Finish.playerTop_Score.text);
        Assert.Equal(Vector3.one, Finish.playerTopTitle.localScale);
        Assert.True(Finish.playerBottom.activeSelf && !Finish.playerTop.activeSelf);
        Assert.Contains("Win", Finish.playerBottom.GetComponent<Animator>().triggers);
        // Starting at level_finish and leaving out hit sounds, the exact order is: analytics, win
        // sound, then achievements 1 and 3.
        Assert.Equal(new[]
        {
            "[analytics] level_finish {Difficulty: Normal}",
            "[sound] win",
            "[gpgs] achievement unlocked: YOUR_ACHIEVEMENT_ID_1",
            "[gpgs] achievement unlocked: YOUR_ACHIEVEMENT_ID_3"
        }, Host.Log.SkipWhile(l => !l.StartsWith("[analytics] level_finish")).Where(l => !l.StartsWith("[sound] hit")));
        // One win starts the unbeaten streak at 1 and adds the one goal to the lifetime total.
        Assert.Equal(1, PlayerPrefs.GetInt(Vars.COUNT_WITHOUT_LOSE));
        Assert.Equal(1, PlayerPrefs.GetInt(Vars.PLAYER_GOALS_AI));

        game.Type("press Button_Restart");
        Assert.Equal(HudState.Play, GameplayManager.Instance.hudState);
        game.Score(PlayerSide.Bottom);
        Assert.Equal("Lose", Finish.playerBottom_TitleText.text);
        Assert.Contains("[sound] lose", Host.Log);
        // A loss resets the streak to 0.
        Assert.Equal(0, PlayerPrefs.GetInt(Vars.COUNT_WITHOUT_LOSE));
        game.Type("press Button_GoHome");
        Assert.Equal(HudState.MainMenu, GameplayManager.Instance.hudState);
        Assert.True(Shell.IsOpen(GameplayManager.Instance.gameWindows.mainMenuWidow));
    }

    [Fact]
    public void WinStreak_UnlocksExactlyAtThreeAndALossResetsIt()
    {
        game.Launch();
        GameplayManager.Instance.gameType = GameType.PlayerVsAI;
        GameplayManager.Instance.difficulty = DifficultyAI.Easy;
        // Four 3–1 wins on Easy: achievement 0 unlocks on each win and achievement 4 unlocks once,
        // when the streak reaches three.
        for (int i = 0; i < 4; i++)
        {
            Finish.OpenWindow(0, 3, 1);
        }

        Assert.Equal(1, Unlocked(4));
        Assert.Equal(4, Unlocked(0));
        Assert.Equal(0, Unlocked(3));
        // A 0–3 loss resets the streak and adds no goals, leaving the total at 4 × 3 = 12.
        Finish.OpenWindow(1, 0, 3);
        Assert.Equal(0, PlayerPrefs.GetInt(Vars.COUNT_WITHOUT_LOSE));
        Assert.Equal(12, PlayerPrefs.GetInt(Vars.PLAYER_GOALS_AI));
    }

    [Fact]
    public void GoalAchievements_ThirtyGoalMatchesAndLifetimeMilestonesOneAtATime()
    {
        game.Launch();
        GameplayManager.Instance.gameType = GameType.PlayerVsAI;
        GameplayManager.Instance.difficulty = DifficultyAI.Hard;
        GameplayManager.Instance.countGoals = 30;
        PlayerPrefs.SetInt(Vars.PLAYER_GOALS_AI, 95);
        // From 95 saved goals, a 30–2 win on Hard brings the total to 125 and unlocks achievements
        // 2, 6 and 7.
        Finish.OpenWindow(0, 30, 2);
        Assert.Equal(new[] { 0, 0, 1, 0, 0, 0, 1, 1, 0 }, Enumerable.Range(0, 9).Select(Unlocked));

        GameplayManager.Instance.countGoals = 5;
        PlayerPrefs.SetInt(Vars.PLAYER_GOALS_AI, 998);
        // The total goes from 998 to 1003. Achievements 2, 3 and 8 fire while 6 and 7 stay at one,
        // so milestones already passed are not unlocked again.
        Finish.OpenWindow(0, 5, 0);
        Assert.Equal(new[] { 0, 0, 2, 1, 0, 0, 1, 1, 1 }, Enumerable.Range(0, 9).Select(Unlocked));
    }

    [Fact]
    public void TwoPlayerFinish_TurnsTheTopTitleAndKeepsNoCounters()
    {
        game.StartMatch(null, 1);
        game.Score(PlayerSide.Bottom);
        Assert.Equal("Win", Finish.playerTopTitleText.text);
        // In a two-player match the top title is flipped on both axes to face the top player.
        Assert.Equal(new Vector3(-1, -1, 1), Finish.playerTopTitle.localScale);
        Assert.Equal(1, Unlocked(5));
        Assert.Contains("[analytics] level_finish", Host.Log);
        Assert.Contains("[sound] win", Host.Log);
        // Two-player results touch neither the streak nor the lifetime goal counter.
        Assert.False(PlayerPrefs.HasKey(Vars.COUNT_WITHOUT_LOSE) || PlayerPrefs.HasKey(Vars.PLAYER_GOALS_AI));
    }
}
