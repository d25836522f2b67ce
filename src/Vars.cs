/*
 * Key names stored through PlayerPrefsX, including the vs-AI win streak and goal total, plus the
 * music, sound and vibration switches.
 */
using UnityEngine;

public class Vars
{
    public const string COUNT_STARTING_APP = "COUNT_STARTING_APP";
    public const string COUNT_WITHOUT_LOSE = "COUNT_WITHOUT_LOSE";
    public const string PLAYER_GOALS_AI = "PLAYER_GOALS_AI";
    public const string MUSIC_ON = "MUSIC_ON";
    public const string SOUND_ON = "SOUND_ON";
    public const string VIBRO_ON = "VIBRO_ON";
}
