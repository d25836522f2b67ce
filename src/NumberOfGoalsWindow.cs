/*
 * Popup for choosing how many goals a match is played to. Back returns to the difficulty screen
 * for vs-AI games and to mode choice otherwise, matching how the player arrived. A goal button
 * stores the count and starts play.
 */
using UnityEngine;

public class NumberOfGoalsWindow : WindowPopup
{
    public void Button_GoBack()
    {
        Singleton<SoundManager>.Instance.PlayMenuClickSound();
        CloseWindow();

        if (Singleton<GameplayManager>.Instance.gameType == GameType.PlayerVsAI)
            Singleton<GameplayManager>.Instance.ChangeHudState(HudState.DifficultyAi);
        else
            Singleton<GameplayManager>.Instance.ChangeHudState(HudState.ChooseMode);
    }

    /// <summary>
    /// numberGoals becomes GameplayManager.countGoals, which FinishWindow compares with 30.
    /// </summary>
    public void Button_SetGoals_Start(int numberGoals)
    {
        Singleton<SoundManager>.Instance.PlayMenuClickSound();
        Singleton<GameplayManager>.Instance.countGoals = numberGoals;
        CloseWindow();
        Singleton<GameplayManager>.Instance.ChangeHudState(HudState.Play);
    }
}
