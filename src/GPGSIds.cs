/// <summary>
/// Achievement ID constants for Google Play Games. Each value must equal an ID registered for the
/// game.
/// </summary>
public static class GPGSIds
{
    public const string achievement_test0 = "YOUR_ACHIEVEMENT_ID_0";
    public const string achievement_test1 = "YOUR_ACHIEVEMENT_ID_1";
    public const string achievement_test2 = "YOUR_ACHIEVEMENT_ID_2";
    public const string achievement_test3 = "YOUR_ACHIEVEMENT_ID_3";
    public const string achievement_test4 = "YOUR_ACHIEVEMENT_ID_4";
    public const string achievement_test5 = "YOUR_ACHIEVEMENT_ID_5";
    public const string achievement_test6 = "YOUR_ACHIEVEMENT_ID_6";
    public const string achievement_test7 = "YOUR_ACHIEVEMENT_ID_7";
    public const string achievement_test8 = "YOUR_ACHIEVEMENT_ID_8";
}
