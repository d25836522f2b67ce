/*
 * Pause popup that freezes game time while it is open: opening sets Time.timeScale to 0 and
 * closing sets it back to 1. Resume puts back the HUD state saved as prevHudState by direct
 * assignment instead of ChangeHudState. It then reopens the in-game window itself.
 */
using UnityEngine;

public class PauseWindow : WindowPopup
{

    public override void OpenWindow()
    {
        Time.timeScale = 0;
        base.OpenWindow();
    }

    public override void CloseWindow()
    {
        // Every button below calls CloseWindow first, so time is running again before the next
        // state begins.
        Time.timeScale = 1;
        base.CloseWindow();
    }


    public void Button_Resume()
    {
        Singleton<SoundManager>.Instance.PlayMenuClickSound();
        CloseWindow();
        Singleton<GameplayManager>.Instance.hudState = Singleton<GameplayManager>.Instance.prevHudState;
        Singleton<GameplayManager>.Instance.gameWindows.inGameWindow.OpenWindow();
    }

    public void Button_GoHome()
    {
        Singleton<SoundManager>.Instance.PlayMenuClickSound();
        CloseWindow();
        Singleton<GameplayManager>.Instance.ChangeHudState(HudState.MainMenu);
    }

    public void Button_Restart()
    {
		CyneVik.Utils.GameAnalytics.OnLevelRestart(null);

        Singleton<SoundManager>.Instance.PlayMenuClickSound();
        CloseWindow();
        Singleton<GameplayManager>.Instance.ChangeHudState(HudState.Play);
    }
}
