/// <summary>
/// Tag strings matched against scene objects, and the two player sides with fixed integer values.
/// </summary>
public struct GameTags
{
    public const string Player = "Player";
    public const string Border = "Borders";
    public const string Puck = "Puck";
    public const string AttackArea = "AttackArea";
}


public enum PlayerSide
{
    Top = 0,
    Bottom = 1
}
