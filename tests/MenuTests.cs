/*
 * Checks the menu flow. This covers loading into the main menu, the choice of mode, difficulty and
 * goals with their back buttons, exit and rate buttons, hud state changes, the settings switches
 * with their mixer levels, and the interface pulse. Each test drives the UI through typed "press"
 * commands and then reads GameplayManager's hud state, the open windows, the host log or
 * PlayerPrefs.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : IDisposable
{
    private readonly Game game = new Game();

    public void Dispose() { game.Dispose(); }

    private static GameWindows Windows { get { return GameplayManager.Instance.gameWindows; } }

    /// <summary>
    /// Names of every popup window that Shell reports as open.
    /// </summary>
    private static string[] OpenWindows()
    {
        return UnityEngine.Object.FindObjectsOfType<WindowPopup>().Where(Shell.IsOpen).Select(w => w.name).ToArray();
    }

    /// <summary>
    /// Reads an exposed audio mixer parameter, in decibels.
    /// </summary>
    private static float Level(string parameter)
    {
        float level;
        SoundManager.Instance.soundMixer.audioMixer.GetFloat(parameter, out level);
        return level;
    }

    [Fact]
    public void Loading_SignsInShowsLoadingThenOpensTheMainMenu()
    {
        // Scenes.Start is used without Game.Launch, so the loading scene can be seen before any
        // frame runs.
        Scenes.Start();
        Assert.Equal("Loading.", UnityEngine.Object.FindObjectOfType<Text>().text);
        Assert.Contains("[gpgs] signed in: local player", Host.Log);
        Assert.Equal(60, Application.targetFrameRate);

        Host.Run(0.1f);
        // A tenth of a second later the loading config object is gone and the main menu is the
        // only open window.
        Assert.Null(UnityEngine.Object.FindObjectOfType<ConfigGame>());
        Assert.Equal(HudState.MainMenu, GameplayManager.Instance.hudState);
        Assert.Equal(new[] { "MainMenuWindow" }, OpenWindows());
    }

    [Fact]
    public void MainMenu_PlayOpensModeChoiceAndExitQuitsThroughTheAdManager()
    {
        game.Launch();
        game.Type("press Button_Play");
        Assert.Equal(HudState.ChooseMode, GameplayManager.Instance.hudState);
        Assert.Equal(new[] { "ChooseModeWindow" }, OpenWindows());
        Assert.Equal(1, game.Count("[sound] click"));

        game.Type("press Button_GoMainMenu", "press Button_ExitGame");
        // Exit goes through the ad manager first. With no ad network it logs that no ad was shown,
        // then quits.
        Assert.Equal(new[] { "[ads] no ad network: exit ad not shown", "[app] quit" }, Host.Log.Skip(Host.Log.Count - 2));
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void MainMenu_RateButtonsShowFromTheSixthLaunchAndOpenTheStore()
    {
        // On each of the first five launches the launch counter rises and the rate buttons stay
        // hidden.
        for (int launch = 1; launch <= 5; launch++)
        {
            game.Launch();
            Assert.DoesNotContain(RateUsManager.Instance.visibleButtons, b => b.activeSelf);
            Assert.Equal(launch, PlayerPrefs.GetInt(Vars.COUNT_STARTING_APP));
        }

        // On the sixth launch the buttons show and the counter stays at 5.
        game.Launch();
        Assert.True(RateUsManager.Instance.visibleButtons.All(b => b.activeSelf));
        Assert.Equal(5, PlayerPrefs.GetInt(Vars.COUNT_STARTING_APP));

        // Each button logs a click, the store link it opens and its analytics event, in that
        // order.
        game.Type("press Button_RateUs", "press MoreAppAction");
        Assert.Equal(new[]
        {
            "[sound] click",
            "[url] http://play.google.com/store/apps/details?id=com.example.tablehockey",
            "[analytics] button_clicked rateUs_MainMenu",
            "[sound] click",
            "[url] http://play.google.com/store/dev?id=ExampleStudio",
            "[analytics] button_clicked moreApp_MainMenu"
        }, Host.Log.Skip(Host.Log.Count - 6));
    }

    [Fact]
    public void Menus_ChooseModeDifficultyAndGoalsWithBack()
    {
        game.Launch();
        game.Type("press Button_Play", "press Button_Mode_Player_vs_AI");
        Assert.Equal(new[] { "DifficultyWindow" }, OpenWindows());
        game.Type("press Button_GoBack");
        Assert.Equal(HudState.ChooseMode, GameplayManager.Instance.hudState);

        game.Type("press Button_Mode_Player_vs_AI", "press Button_Hard_AI");
        Assert.Equal(DifficultyAI.Hard, GameplayManager.Instance.difficulty);
        Assert.Equal(new[] { "NumberOfGoalsWindow" }, OpenWindows());
        game.Type("press Button_SetGoals_Start 7");
        Assert.Equal(7, GameplayManager.Instance.countGoals);
        Assert.Equal(HudState.Play, GameplayManager.Instance.hudState);
        Assert.Equal(new[] { "InGameWindow" }, OpenWindows());
        Assert.Contains("[analytics] level_start PlayerVsAI {Difficulty: Hard}", Host.Log);
    }

    [Fact]
    public void NumberOfGoalsBack_GoesToDifficultyAgainstTheComputerAndToModeForTwoPlayers()
    {
        game.Launch();
        // Back from the goals window returns to difficulty when playing the computer.
        game.Type("press Button_Play", "press Button_Mode_Player_vs_AI", "press Button_Easy_AI", "press Button_GoBack");
        Assert.Equal(HudState.DifficultyAi, GameplayManager.Instance.hudState);

        // For two players the goals window follows mode choice directly, so back returns there.
        game.Type("press Button_GoBack", "press Button_Mode_Player_vs_Player");
        Assert.Equal(GameType.PlayerVsPlayer, GameplayManager.Instance.gameType);
        Assert.Equal(HudState.NumberOfGoals, GameplayManager.Instance.hudState);
        game.Type("press Button_GoBack");
        Assert.Equal(HudState.ChooseMode, GameplayManager.Instance.hudState);
        Assert.Equal(new[] { "ChooseModeWindow" }, OpenWindows());
    }

    [Fact]
    public void ChangeHudState_ToTheSameStateOrToGoalOpensNoWindow()
    {
        game.Launch();
        int triggers = Windows.mainMenuWidow.animator.triggers.Count;
        // Asking for the state already shown changes nothing: no animator trigger and no previous
        // state recorded.
        GameplayManager.Instance.ChangeHudState(HudState.MainMenu);
        Assert.Equal(triggers, Windows.mainMenuWidow.animator.triggers.Count);
        Assert.Equal(HudState.None, GameplayManager.Instance.prevHudState);

        // Goal is recorded as a state change but opens no window, so the main menu stays the only
        // open one.
        GameplayManager.Instance.ChangeHudState(HudState.Goal);
        Assert.Equal(HudState.MainMenu, GameplayManager.Instance.prevHudState);
        Assert.Equal(new[] { "MainMenuWindow" }, OpenWindows());
    }

    [Fact]
    public void Settings_SwitchViewsAndMixerLevelsAndKeepThemBetweenLaunches()
    {
        game.Launch();
        // Music starts at -13 dB and sound at 0 dB.
        Assert.Equal(-13f, Level("musicVolume"));
        Assert.Equal(0f, Level("soundVolume"));
        game.Type("press SetMusic false", "press SetSound false", "press SetVibro false");
        Assert.Equal(-80f, Level("musicVolume"));
        Assert.Equal(-80f, Level("soundVolume"));
        // Only one click sounds, from before sound was switched off.
        Assert.Equal(1, game.Count("[sound] click"));

        // A relaunch keeps both levels at -80 dB and shows every switch in its off look.
        game.Launch();
        Assert.Equal(-80f, Level("musicVolume"));
        Assert.Equal(-80f, Level("soundVolume"));
        Assert.All(UnityEngine.Object.FindObjectsOfType<Music_SFXToggle>(), t => Assert.True(t.inactivePart.activeSelf && !t.activePart.activeSelf));
        Assert.All(UnityEngine.Object.FindObjectsOfType<Sound_SFXToggle>(), t => Assert.True(t.inactivePart.activeSelf));
        Assert.All(UnityEngine.Object.FindObjectsOfType<Vibro_Toggle>(), t => Assert.True(t.inactivePart.activeSelf));

        game.Type("press SetSound true", "press Button_Play", "press Button_Mode_Player_vs_Player", "press Button_SetGoals_Start 3");
        // With sound back on, the sound level during a match is -12 dB rather than the menu's 0
        // dB.
        Assert.Equal(-12f, Level("soundVolume"));
    }

    [Fact]
    public void Pulse_RestartsTheInterfaceAnimatorsEveryHalfSecondWhileMusicPlays()
    {
        game.Launch();
        Animator[] animators = PulsatorManager.Instance.animatorsPulse;
        game.Type("wait 2");
        // Over 2 seconds at one restart per half second, each animator restarts 4 or 5 times.
        Assert.All(animators, a => Assert.InRange(a.restarts, 4, 5));

        // Hidden animators are not initialised and are skipped.
        animators[0].gameObject.SetActive(false);
        // While the first animator is hidden, the second one still restarts twice in 1 second.
        int before = animators[1].restarts;
        game.Type("wait 1");
        Assert.Equal(before + 2, animators[1].restarts);
        animators[0].gameObject.SetActive(true);
        // The hidden one gained no restarts while it was off.
        Assert.InRange(animators[0].restarts, 4, 5);
    }
}
