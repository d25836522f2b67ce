/// <summary>
/// None is the unset value. The finish screen treats any type other than PlayerVsAI as a two-player
/// game.
/// </summary>
public enum GameType
{
    None,
    PlayerVsPlayer,
    PlayerVsAI
}


public enum DifficultyAI
{
    None,
    Easy,
    Normal,
    Hard
}
