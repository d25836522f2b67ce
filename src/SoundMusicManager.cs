/*
 * Manages one on/off setting, stored under VOLUME_ON, for both effects and music. Awake creates
 * two child AudioSources, one for click one-shots and one for the main music that loops and starts
 * at once, then applies the setting. UpdateVolumeStats silences or restores effects through
 * AudioListener.volume. The music source ignores the listener and gets its own volume,
 * maxMusicVolume or 0. Fades ramp the music between 0 and that level.
 */
using CyneVik.GameConstructor;
using CyneVik.Utils;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SoundMusicManager : SingletonPrefab<SoundMusicManager>
{
    public const string VOLUME_ON = "VOLUME_ON";

    [Header("Sound")]
    public float maxSoundVolume = 1f;
    public AudioClip clickMenuClip;

    [Header("Music")]
    public float maxMusicVolume = 0.6f;
    public float duratuinFaderEffect = 0.3f;
    private AudioSource m_audioSourceSound;
    private AudioSource m_audioSourceMain;
    private AudioSource currentAudioSourceMusic;
	private int currentIndexTrack;

	protected override void Awake()
	{
        // The base singleton setup runs before the sources are created.
        base.Awake();

		SoundInit ();
		MusicInit ();

        // UpdateVolumeStats reads currentAudioSourceMusic, which MusicInit assigns.
        UpdateVolumeStats();
    }

    private void SoundInit()
    {
        m_audioSourceSound = NewAudioSource(gameObject, "Sound", 500, 500, maxSoundVolume, null, false, false, false, false);
        m_audioSourceSound.enabled = true;
    }

    private void MusicInit()
    {
        m_audioSourceMain = NewAudioSource(gameObject, "Music", 500, 500, maxMusicVolume, SingletonPrefab<GameConstructor>.Instance.musicMain, true, true, true, false);
        m_audioSourceMain.enabled = true;
        currentAudioSourceMusic = m_audioSourceMain;
    }

    public void PlayMenuClickSound(){
		m_audioSourceSound.PlayOneShot (clickMenuClip);
	}

    public void UpdateVolumeStats()
    {
        bool isOn = PlayerPrefsX.GetBool(VOLUME_ON, true);

        // AudioListener.volume scales every source that does not ignore it, so this switches all
        // effects globally.
        AudioListener.volume = isOn ? maxSoundVolume : 0;

        // The music is exempt from the listener volume so it uses its own ceiling, maxMusicVolume,
        // rather than maxSoundVolume, and the fades can drive it directly.
        currentAudioSourceMusic.ignoreListenerVolume = true;
        currentAudioSourceMusic.volume = GetVolumeMusic();

        // Only toggles found in the scene at this moment are refreshed; the others read the
        // setting in their own Start.
        SoundMusic_SFXToggle[] toggleSprites = FindObjectsOfType<SoundMusic_SFXToggle>();
        for (int i = 0; i < toggleSprites.Length; i++)
        {
            toggleSprites[i].UpdateView(isOn);
        }
    }

    private float GetVolumeMusic()
    {
        return PlayerPrefsX.GetBool(VOLUME_ON, true) ? maxMusicVolume : 0f;
    }

    public IEnumerator NextMusic()
    {
        // Yields the fade itself, so a caller waiting on NextMusic resumes only after the fade-out
        // ends. Music quieter than 0.1 skips the fade.
        if (currentAudioSourceMusic.volume >= 0.1)
        {
            yield return StartCoroutine(FadeAudio(duratuinFaderEffect, SoundMusicManager.Fade.Out));
        }
    }

    public IEnumerator FadeIn()
    {
        // Fades in only from silence, and it does not wait for the fade to finish.
        if (currentAudioSourceMusic.volume <= 0)
        {
            StartCoroutine(FadeAudio(duratuinFaderEffect, SoundMusicManager.Fade.In));
        }
        yield return null;
    }

    public IEnumerator FadeOut()
    {
        // Fades out only from full level, so a fade still running or muted music is left alone.
        if (currentAudioSourceMusic.volume >= maxMusicVolume)
        {
            StartCoroutine(FadeAudio(duratuinFaderEffect, SoundMusicManager.Fade.Out));
        }
        yield return null;
    }

    private IEnumerator FadeAudio(float time, Fade fadeType)
    {
        // When the setting is off, GetVolumeMusic gives 0, so both ends are 0 and the fade holds
        // silence.
        float start = fadeType == Fade.In ? 0f : GetVolumeMusic();
        float end = fadeType == Fade.In ? GetVolumeMusic() : 0f;
        float i = 0f;
        // Example: time 0.3 gives step ≈ 3.33 per second, and the loop ends about 0.3 s later with
        // Lerp clamped to end.
        float step = 1f / time;

        while (i <= 1f) {
			i += step * Time.deltaTime;
			currentAudioSourceMusic.volume = Mathf.Lerp(start, end, i);
			yield return null;
		}
    }

    /// <summary>
    /// Builds the same kind of child source as SoundManager.NewAudioSource: 2D, optionally started,
    /// optionally destroyed, and placed under "All Audio Sources" when that child exists.
    /// </summary>
    public static AudioSource NewAudioSource(GameObject go, string audioName, float minDistance, float maxDistance, float volume, AudioClip audioClip, bool loop, bool playNow, bool playOnAwake, bool destroyAfterFinished)
    {
        GameObject soundGameObject = new GameObject(audioName);
        soundGameObject.transform.position = go.transform.position;
        soundGameObject.transform.rotation = go.transform.rotation;

        soundGameObject.transform.parent = go.transform;

        AudioSource audioSource = soundGameObject.AddComponent<AudioSource>();

        audioSource.minDistance = minDistance;
        audioSource.maxDistance = maxDistance;
        audioSource.volume = volume;
        audioSource.clip = audioClip;
        audioSource.loop = loop;
        audioSource.playOnAwake = playOnAwake;
        audioSource.spatialBlend = 0;
        if (playNow)
        {
            audioSource.Play();
        }

        if (destroyAfterFinished)
        {
            if (audioClip)
            {
                GameObject.Destroy(soundGameObject, audioClip.length);
            }
            else
            {
                GameObject.Destroy(soundGameObject);
            }
        }

        if (go.transform.FindChild("All Audio Sources"))
        {
            soundGameObject.transform.SetParent(go.transform.FindChild("All Audio Sources"));
        }
        else
        {
            soundGameObject.transform.SetParent(go.transform, false);
        }

        return audioSource;
    }

    private enum Fade
    {
        In,
        Out
    }
}
