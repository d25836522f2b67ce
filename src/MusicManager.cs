/*
 * Plays the main looping music on an AudioSource it creates in Awake and starts in Start. While
 * that source plays, a countdown of AudiMixerVars.pulseFrequency seconds fires PulsatorManager's
 * interface pulse. The music on/off setting under Vars.MUSIC_ON sets the mixer's "musicVolume"
 * parameter and refreshes the registered toggle views. FadeIn and FadeOut ramp the current
 * source's volume over duratuinFaderEffect seconds.
 */
using UnityEngine;
using System.Collections;
using CyneVik.Utils;
using CyneVik.GameConstructor;
using UnityEngine.Audio;

public class MusicManager : Singleton<MusicManager>{

    public AudioMixerGroup musicMixer;
    
    public float duratuinFaderEffect = 0.3f;
	private AudioSource m_audioSourceMain;
    private AudioSource currentAudioSourceMusic;
    public Music_SFXToggle[] toggleSpriteses;
    
    private float timePulse;

    protected void Awake()
    {
        // Awake creates the source so that Start and UpdateMusicStatus have it ready. The source
        // is routed through musicMixer so the volume parameter applies to it.
        m_audioSourceMain = SoundManager.NewAudioSource(gameObject, "Music", 500, 500, 1, SingletonPrefab<GameConstructor>.Instance.musicMain, true, true, true, false);
        m_audioSourceMain.enabled = true;
        m_audioSourceMain.outputAudioMixerGroup = musicMixer;
    }

    private void Start()
    {
        // Must run before any fade, because FadeAudio writes to currentAudioSourceMusic, which is
        // assigned here.
        SetMainMusic();
        timePulse = AudiMixerVars.pulseFrequency;
        m_audioSourceMain.clip = SingletonPrefab<GameConstructor>.Instance.musicMain;
        m_audioSourceMain.Play();
    }

    private void Update()
    {
        if (m_audioSourceMain.isPlaying)
        {
            // The pulse timer runs only while music plays, so pausing the music also stops the
            // pulses.
            timePulse -= Time.deltaTime;

            if (timePulse <= 0)
            {
                PulsatorManager.Instance.PulseInterface();
                // The timer is reset to the full period instead of carrying over the overshoot, so
                // each interval can run up to one frame long.
                timePulse = AudiMixerVars.pulseFrequency;
            }
        }
    }

    public void UpdateMusicStatus()
    {
        bool isMusicOn = PlayerPrefsX.GetBool(Vars.MUSIC_ON, true);
        // Mute is done on the mixer parameter, not on the source volume, so the source keeps
        // playing silently.
        musicMixer.audioMixer.SetFloat("musicVolume", isMusicOn ? AudiMixerVars.MUSIC_DB : AudiMixerVars.MUTE);

        for (int i = 0; i < toggleSpriteses.Length; i++)
        {
            toggleSpriteses[i].InitView(isMusicOn);
        }
    }

    private float GetVolumeMusic()
    {
        return PlayerPrefsX.GetBool(Vars.MUSIC_ON, true) ? 1f : 0f;
    }

	public void SetMainMusic()
	{
		currentAudioSourceMusic = m_audioSourceMain;
		
        currentAudioSourceMusic.enabled = true;

        UpdateMusicStatus();
    }

    public IEnumerator FadeIn()
    {
        // The fade runs as its own coroutine and this one yields a single frame, so a caller
        // waiting on FadeIn resumes before the fade ends.
        StartCoroutine(FadeAudio(duratuinFaderEffect, Fade.In));
        yield return null;
    }

    public IEnumerator FadeOut()
    {
        StartCoroutine(FadeAudio(duratuinFaderEffect, Fade.Out));
        yield return null;
    }
    
    private IEnumerator FadeAudio(float time, Fade fadeType)
    {
        // The volume range is 0 to 1, or 0 to 0 when music is off, so a fade on muted music
        // changes nothing.
        float start = fadeType == Fade.In ? 0f : GetVolumeMusic();
        float end = fadeType == Fade.In ? GetVolumeMusic() : 0f;
        float i = 0f;
        // Example: time 0.3 gives step ≈ 3.33 per second, so i passes 1 after about 0.3 s. Lerp
        // clamps, so the last frame sets exactly the end volume.
        float step = 1f / time;

        while (i <= 1f) {
			i += step * Time.deltaTime;
            currentAudioSourceMusic.volume = Mathf.Lerp(start, end, i);
			yield return null;
		}
    }

    private enum Fade
    {
        In,
        Out
    }
}
