/*
 * Central state machine. It holds the HUD state, AI difficulty, goal target and game type, and
 * ChangeHudState opens the window for each state and clears or starts matches. Other scripts poll
 * hudState every frame to decide whether to act.
 */
using UnityEngine;

[System.Serializable]
public class GameWindows 
{
   public MainMenuWindow mainMenuWidow;
   public ChoseModeWindow chooseModeWindow;
   public DifficultyWindow difficultyWindow;
   public NumberOfGoalsWindow numberOfGoalsWindow;
   public InGameWindow inGameWindow;
   public PauseWindow pauseWindow;
   public FinishWindow finishWindow;
}

public class GameplayManager : Singleton<GameplayManager> {

   public HudState hudState;

   /// <summary>
   /// Updated only when the state actually changes.
   /// </summary>
   public HudState prevHudState;

   public DifficultyAI difficulty;

   public int countGoals;

   public GameType gameType;

   public bool m_DebugMode;

   [Space(10f)]
   public GameWindows gameWindows;

   [Space(10f)]
   public CameraFader cameraFader;

   private void Awake()
   {
      // Debug mode skips the menus and starts a match at once.
      if (m_DebugMode)
      {
         ChangeHudState(HudState.Play);
      }
      else
      {
         ChangeHudState(HudState.MainMenu);
      }
   }

   public void ChangeHudState(HudState state)
   {
      // Asking for the current state again does nothing here, though the sound refresh below still
      // runs.
      if (hudState != state)
      {
         prevHudState = hudState;
         hudState = state;

         switch (hudState)
         {
            case HudState.None:
               break;

            case HudState.MainMenu:
                Gamefield.Instance.ClearGameField();
                gameWindows.mainMenuWidow.OpenWindow();
                break;
            
            case HudState.ChooseMode:
               gameWindows.chooseModeWindow.OpenWindow();
               break;

            case HudState.DifficultyAi:
               gameWindows.difficultyWindow.OpenWindow();
               break;

            case HudState.NumberOfGoals:
               gameWindows.numberOfGoalsWindow.OpenWindow();
               break;

            case HudState.Play:
               gameWindows.inGameWindow.OpenWindow();
               // Every ChangeHudState(Play) call starts a fresh match. This is why returning from
               // a goal assigns hudState directly instead.
               Gamefield.Instance.StartNewGame();
               break;

			case HudState.Goal:
				break;
			
            case HudState.Pause:
               gameWindows.pauseWindow.OpenWindow();
               break;

            case HudState.Finish:
               // Gamefield sets Winner and the scores before requesting Finish, so the window
               // shows the final result.
               gameWindows.finishWindow.OpenWindow(
                  Gamefield.Instance.Winner,
                  Gamefield.Instance.ScorePlayerBottom,
                  Gamefield.Instance.ScorePlayerTop);
               break;
         }
      }

      SoundManager.Instance.UpdateSoundStats();
   }

   public bool InGame()
   {
      return hudState == HudState.Play;
   }
}
