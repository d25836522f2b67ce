/*
 * Checks the music switch from launch through a relaunch. Turning it off silences the looping main
 * track and the audio listener, while the track ignores the listener volume. Turning it back on
 * restores 0.6 and 1. The off state survives a relaunch, both in the switch's look and in the
 * track's volume.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class AudioTests : IDisposable
{
    private readonly Game game = new Game();

    public void Dispose() { game.Dispose(); }


    [Fact]
    public void SoundMusicManager_StartsItsMusicAtTheSavedLevelFollowsTheSwitchAndKeepsIt()
    {
        game.Launch();
        game.Type("toggle SoundMusicToggle");
        AudioSource music = SoundMusicManager.Instance.transform.FindChild("Music").GetComponent<AudioSource>();
        Assert.True(music.isPlaying);
        Assert.True(music.loop);
        Assert.Equal("music_main", music.clip.name);
        Assert.Equal(0f, music.volume);
        Assert.Equal(0f, AudioListener.volume);
        Assert.True(music.ignoreListenerVolume);

        // The second toggle turns music back on, so both levels return.
        game.Type("toggle SoundMusicToggle");
        Assert.Equal(0.6f, music.volume);
        Assert.Equal(1f, AudioListener.volume);

        // The switch is left off before relaunching, so the new scene has to read the saved state
        // rather than a default.
        game.Type("toggle SoundMusicToggle");
        game.Launch();
        Assert.False(UnityEngine.Object.FindObjectOfType<UnityEngine.UI.Toggle>().isOn);
        Assert.True(UnityEngine.Object.FindObjectOfType<SoundMusic_SFXToggle>().inactivePart.activeSelf);
        Assert.Equal(0f, SoundMusicManager.Instance.transform.FindChild("Music").GetComponent<AudioSource>().volume);
    }
}
