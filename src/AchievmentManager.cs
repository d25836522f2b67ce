/// <summary>
/// Turns game-end events into Google Play Games achievement unlocks by fixed index, passing null
/// for both remaining arguments. The indices do not follow the method order: three wins without
/// losing uses 4, and a completed player-versus-player game uses 5. A difficulty outside Easy,
/// Normal and Hard unlocks nothing.
/// </summary>
public class AchievmentManager : Singleton<AchievmentManager> 
{
    public void OnFinishGame_VersusAi(DifficultyAI difficulty)
    {
        switch (difficulty)
        {
            case DifficultyAI.Easy:
                CyneVik.Utils.GpGames.UnlockAchievement(0, null, null);
                break;
            
            case DifficultyAI.Normal:
                CyneVik.Utils.GpGames.UnlockAchievement(1, null, null);
                break;
            
            case DifficultyAI.Hard:
                CyneVik.Utils.GpGames.UnlockAchievement(2, null, null);
                break;
        }
    }

    public void OnFinisGame_WithoutGoalsVsAi()
    {
        CyneVik.Utils.GpGames.UnlockAchievement(3, null, null);
    }

    public void OnFinishGame_PlayerVsPlayerComplete() 
    {
        CyneVik.Utils.GpGames.UnlockAchievement(5, null, null);
    }

    public void OnFinishGame_3TimesWithoutLose() 
    {
        CyneVik.Utils.GpGames.UnlockAchievement(4, null, null);
    }

    public void OnFinishGame_30Goals()
    {
        CyneVik.Utils.GpGames.UnlockAchievement(6, null, null);
    }

    public void OnFinishGame_100_GoalsToAi()
    {
        CyneVik.Utils.GpGames.UnlockAchievement(7, null, null);
    }

    public void OnFinishGame_1000_GoalsToAi()
    {
        CyneVik.Utils.GpGames.UnlockAchievement(8, null, null);
    }
}
