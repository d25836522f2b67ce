/*
 * Menu popup for choosing the match mode. Each button plays the click sound and closes this
 * window, then switches the HUD state. The two mode buttons first store the game type on the
 * gameplay manager. NumberOfGoalsWindow later reads that type to decide where its back button
 * leads.
 */
using UnityEngine;

public class ChoseModeWindow : WindowPopup
{
    public void Button_GoMainMenu()
    {
        Singleton<SoundManager>.Instance.PlayMenuClickSound();
        CloseWindow();
        Singleton<GameplayManager>.Instance.ChangeHudState(HudState.MainMenu);
    }

    public void Button_Mode_Player_vs_Player()
    {
        Singleton<SoundManager>.Instance.PlayMenuClickSound();
        CloseWindow();
        Singleton<GameplayManager>.Instance.gameType = GameType.PlayerVsPlayer;
        Singleton<GameplayManager>.Instance.ChangeHudState(HudState.NumberOfGoals);
    }

    public void Button_Mode_Player_vs_AI()
    {
        Singleton<SoundManager>.Instance.PlayMenuClickSound();
        CloseWindow();
        Singleton<GameplayManager>.Instance.gameType = GameType.PlayerVsAI;
        Singleton<GameplayManager>.Instance.ChangeHudState(HudState.DifficultyAi);
    }
}
