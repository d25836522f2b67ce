/*
 * Main menu popup. Play closes it and moves on to mode choice. Rate Us hands off to the rate
 * manager, and exit asks the ad manager to show its before-exit ad.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using CyneVik.Ads;

public class MainMenuWindow : WindowPopup
{
    public void Button_Play()
    {
        Singleton<SoundManager>.Instance.PlayMenuClickSound();
        CloseWindow();
        Singleton<GameplayManager>.Instance.ChangeHudState(HudState.ChooseMode);
    }

    public void Button_RateUs()
    {
        Singleton<RateUsManager>.Instance.RateUsAction();
    }

    public void Button_ExitGame()
    {
        Singleton<SoundManager>.Instance.PlayMenuClickSound();
        AdManager.Instance.ShowBeforeExit();
    }
}
