/*
 * Popup for choosing the AI difficulty after Player vs AI was selected. Each difficulty button
 * plays the click sound and stores its level on the gameplay manager. It then closes the window
 * and moves on to the goal-count screen. Back returns to mode choice. FinishWindow reads the
 * stored difficulty when a vs-AI match ends, for analytics and achievements.
 */
using UnityEngine;

public class DifficultyWindow : WindowPopup
{
    public void Button_GoBack()
    {
        Singleton<SoundManager>.Instance.PlayMenuClickSound();
        CloseWindow();
        Singleton<GameplayManager>.Instance.ChangeHudState(HudState.ChooseMode);
    }

    public void Button_Easy_AI()
    {
        Singleton<SoundManager>.Instance.PlayMenuClickSound();
        Singleton<GameplayManager>.Instance.difficulty = DifficultyAI.Easy;
        CloseWindow();
        Singleton<GameplayManager>.Instance.ChangeHudState(HudState.NumberOfGoals);
    }

    public void Button_Normal_AI()
    {
        Singleton<SoundManager>.Instance.PlayMenuClickSound();
        Singleton<GameplayManager>.Instance.difficulty = DifficultyAI.Normal;
        CloseWindow();
        Singleton<GameplayManager>.Instance.ChangeHudState(HudState.NumberOfGoals);
    }

    public void Button_Hard_AI()
    {
        Singleton<SoundManager>.Instance.PlayMenuClickSound();
        Singleton<GameplayManager>.Instance.difficulty = DifficultyAI.Hard;
        CloseWindow();
        Singleton<GameplayManager>.Instance.ChangeHudState(HudState.NumberOfGoals);
    }
}
