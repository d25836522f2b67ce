/*
 * Fixed decibel levels for muted, music, menu and in-game sound, plus a pulse frequency value.
 */
using UnityEngine;

public struct AudiMixerVars
{
    public const float MUTE = -80f;
    public const float MUSIC_DB = -13f;
    public const float SOUND_MENU_DB = 0;
    public const float SOUND_GAME_DB = -12;
    public const float pulseFrequency = 0.5f;
}
