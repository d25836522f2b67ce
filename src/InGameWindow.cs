/*
 * In-match HUD popup. Opening calls FadeOut after the base open, and closing calls FadeIn after
 * the base close. Pausing is refused during Goal and Finish. Otherwise it closes this window and
 * switches to Pause. UpdateViewScore writes both score labels.
 */
using UnityEngine;
using UnityEngine.UI;

public class InGameWindow : WindowPopup
{
    [Header("InGameWindow")]
    public Text scorePlayerTopText;
    public Text scorePlayerBottomText;


    public override void OpenWindow()
    {
        base.OpenWindow();
        Singleton<GameplayManager>.Instance.cameraFader.FadeOut();
    }


    public override void CloseWindow()
    {
        base.CloseWindow();
        Singleton<GameplayManager>.Instance.cameraFader.FadeIn();
    }


    public void Button_Pause()
    {
        // Returning early keeps the pause window from opening while a goal or the match end is
        // being handled.
        if (Singleton<GameplayManager>.Instance.hudState == HudState.Goal || Singleton<GameplayManager>.Instance.hudState == HudState.Finish)
            return;

        Singleton<SoundManager>.Instance.PlayMenuClickSound();
        CloseWindow();
        Singleton<GameplayManager>.Instance.ChangeHudState(HudState.Pause);
    }


    /// <summary>
    /// Arguments are ordered bottom first, then top.
    /// </summary>
    public void UpdateViewScore(int scorePlayerBottom, int scorePlayerTop)
    {
        scorePlayerBottomText.text = scorePlayerBottom.ToString();
        scorePlayerTopText.text = scorePlayerTop.ToString();
    }
}
