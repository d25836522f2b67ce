/*
 * End-of-match popup. OpenWindow(winner, scores) closes the in-game window, calls the camera fader
 * and clears the field. In a vs-AI match it reports analytics. A bottom-player win plays the win
 * sound and updates saved counters that drive achievements, while a loss resets the win streak.
 * Two-player matches only report and play the win sound. The winner's panel, scores and titles are
 * then filled in before the base popup opens.
 */
using UnityEngine;
using UnityEngine.UI;

public class FinishWindow : WindowPopup
{
    [Header("Finish")]
    public GameObject playerBottom;
    public GameObject playerTop;
    public Text playerBottom_Score;
    public Text playerTop_Score;
    public Transform playerTopTitle;
    public Text playerTopTitleText;
    public Text playerBottom_TitleText;


    public void OpenWindow(int numberWinner, int player1Score, int player2Score)
    {
        Singleton<GameplayManager>.Instance.gameWindows.inGameWindow.CloseWindow();
        Singleton<GameplayManager>.Instance.cameraFader.FadeIn();
        Singleton<Gamefield>.Instance.ClearGameField();

        if (Singleton<GameplayManager>.Instance.gameType == GameType.PlayerVsAI)
        {
			CyneVik.Utils.GameAnalytics.OnLevelFinish(CyneVik.Utils.GameAnalytics.Data(
				"Difficulty", Singleton<GameplayManager>.Instance.difficulty
			));

            // Winner 0 is the bottom player, whose panel is shown and whose score is player1Score.
            if (numberWinner == 0)
            {
                // Play game win sound
                Singleton<SoundManager>.Instance.PlayWinSound();

                // Check achievments
                Singleton<AchievmentManager>.Instance.OnFinishGame_VersusAi(Singleton<GameplayManager>.Instance.difficulty);

                // The AI scored no goals during the whole match.
                if (player2Score == 0)
                    Singleton<AchievmentManager>.Instance.OnFinisGame_WithoutGoalsVsAi();

                // achievement 3 times without lose
                int countWithoutLose = PlayerPrefsX.GetInt(Vars.COUNT_WITHOUT_LOSE);
                countWithoutLose++;
                PlayerPrefsX.SetInt(Vars.COUNT_WITHOUT_LOSE, countWithoutLose);
                // Fires only when the count is exactly 3. Later wins pass 3 and don't call again
                // until a loss resets the count.
                if (countWithoutLose == 3)
                    Singleton<AchievmentManager>.Instance.OnFinishGame_3TimesWithoutLose();

                // Check 30 goals achievement
                if(Singleton<GameplayManager>.Instance.countGoals == 30)
                    Singleton<AchievmentManager>.Instance.OnFinishGame_30Goals();


                // Running total of the player's goals against the AI across all matches.
                int countPlayerGoalsAi = PlayerPrefsX.GetInt(Vars.PLAYER_GOALS_AI);
                countPlayerGoalsAi += player1Score;
                PlayerPrefsX.SetInt(Vars.PLAYER_GOALS_AI, countPlayerGoalsAi);

                // Only the higher tier is called once 1000 is reached. For example, a stored 95
                // plus 7 gives 102 and triggers the 100-goal call.
                if (countPlayerGoalsAi >= 1000)
                    Singleton<AchievmentManager>.Instance.OnFinishGame_1000_GoalsToAi();
                else if(countPlayerGoalsAi >= 100)
                    Singleton<AchievmentManager>.Instance.OnFinishGame_100_GoalsToAi();
            }
            else
            {
                //Reset counter without lose achievment
                PlayerPrefsX.SetInt(Vars.COUNT_WITHOUT_LOSE, 0);
                //Play game lose sound
                Singleton<SoundManager>.Instance.PlayLoseSoudn();
            }
        }
        else
        {
			// Two-player matches are reported without extra data.
			CyneVik.Utils.GameAnalytics.OnLevelFinish(null);

            Singleton<AchievmentManager>.Instance.OnFinishGame_PlayerVsPlayerComplete();
            // In two-player mode the win sound plays whichever side won.
            Singleton<SoundManager>.Instance.PlayWinSound();
        }

        playerBottom.SetActive(numberWinner == 0);
        playerTop.SetActive(numberWinner != 0);

        playerBottom_Score.text = player1Score.ToString();
        playerTop_Score.text = player2Score.ToString();

        if (numberWinner == 0)
        {
            playerTopTitleText.text = "Lose";
            playerBottom_TitleText.text = "Win";
        }
        else
        {
            playerTopTitleText.text = "Win";
            playerBottom_TitleText.text = "Lose";
        }

        // A scale of (-1,-1) turns the top title 180 degrees in two-player mode.
        if (Singleton<GameplayManager>.Instance.gameType == GameType.PlayerVsPlayer)
            playerTopTitle.localScale = new Vector3(-1, -1, 1);
        else
            playerTopTitle.localScale = Vector3.one;

        // The base OpenWindow activates the object and fires the show trigger, and does nothing if
        // the window is already open.
        OpenWindow();
    }


    public override void CloseWindow()
    {
        base.CloseWindow();
        // Calls FadeIn after the base close, as OpenWindow also does when it starts.
        Singleton<GameplayManager>.Instance.cameraFader.FadeIn();
    }


    public void Button_GoHome()
    {
        Singleton<SoundManager>.Instance.PlayMenuClickSound();
        Singleton<GameplayManager>.Instance.gameWindows.inGameWindow.CloseWindow();
        CloseWindow();
        Singleton<GameplayManager>.Instance.ChangeHudState(HudState.MainMenu);
    }

    public void Button_Restart()
    {
        Singleton<SoundManager>.Instance.PlayMenuClickSound();
        CloseWindow();
        Singleton<GameplayManager>.Instance.ChangeHudState(HudState.Play);
    }
}
