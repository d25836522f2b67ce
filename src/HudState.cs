/// <summary>
/// The in-game pause button is ignored while in Goal or Finish.
/// </summary>
public enum HudState
{
    None,
    MainMenu,
    ChooseMode,
    DifficultyAi,
    NumberOfGoals,
    Play,
    Goal,
    Pause,
    Finish
}
