/*
 * Plays sound effects as one-shots on a single 2D AudioSource that Awake creates and routes
 * through soundMixer. UpdateSoundStats reads Vars.SOUND_ON and sets the mixer's "soundVolume" to
 * the mute level, the menu level, or the game level when GameplayManager reports being in game. It
 * then syncs the toggle views. Start calls it once so the stored setting applies at launch.
 */
using UnityEngine;
using CyneVik.Utils;
using CyneVik.GameConstructor;
using UnityEngine.Audio;

public class SoundManager : Singleton<SoundManager> {
	public AudioClip clickMenuClip;
	public AudioClip hitBorderClip;
    public AudioClip puckHitClip;
    public AudioClip goalClip;
    public AudioClip winClip;
    public AudioClip loseClip;


    public Sound_SFXToggle[] toggles;
    private AudioSource m_audioSourceMain;
    public AudioMixerGroup soundMixer;

    protected void Awake()
    {
        // No clip, loop or autoplay is set, because every effect is played through PlayOneShot.
        m_audioSourceMain = NewAudioSource(gameObject, "Sound", 500, 500, 1, null, false, false, false, false);
        m_audioSourceMain.enabled = true;

        m_audioSourceMain.outputAudioMixerGroup = soundMixer;
    }

    private void Start()
    {
        UpdateSoundStats();
    }

    public void PlayMenuClickSound(){
		// PlayOneShot lets clips overlap on the one source without replacing its clip.
		m_audioSourceMain.PlayOneShot (clickMenuClip);
	}

	public void PlayBorderSound()
	{
		m_audioSourceMain.PlayOneShot (hitBorderClip);
	}    

    public void PlayPuckHitSound()
    {
        m_audioSourceMain.PlayOneShot(puckHitClip);
    }

    public void PlayGoalSound()
    {
        m_audioSourceMain.PlayOneShot(goalClip);
    }

    public void PlayWinSound()
    {
        m_audioSourceMain.PlayOneShot(winClip);
    }

    public void PlayLoseSoudn()
    {
        m_audioSourceMain.PlayOneShot(loseClip);
    }

    public void UpdateSoundStats()
    {
        bool sound_ON = PlayerPrefsX.GetBool(Vars.SOUND_ON, true);

        float newValue = sound_ON ? AudiMixerVars.SOUND_MENU_DB : AudiMixerVars.MUTE;
        // The in-game check overrides the menu level, so the volume should be reapplied when
        // moving between menu and game.
        if (Singleton<GameplayManager>.Instance.InGame())
        {
            newValue = sound_ON ? AudiMixerVars.SOUND_GAME_DB : AudiMixerVars.MUTE;
        }
        soundMixer.audioMixer.SetFloat("soundVolume", newValue);

        for (int i = 0; i < toggles.Length; i++)
        {
            toggles[i].InitView(sound_ON);
        }
    }

    /// <summary>
    /// Creates a child GameObject named audioName at go's pose and gives it an AudioSource with the
    /// given settings. spatialBlend 0 makes it fully 2D, so minDistance and maxDistance do not
    /// change its loudness.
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
            // With a clip, the object lasts for one clip length; without one it is destroyed right
            // away, and the returned source belongs to that object.
            if (audioClip)
            {
                GameObject.Destroy(soundGameObject, audioClip.length);
            }
            else
            {
                GameObject.Destroy(soundGameObject);
            }
        }

        // The source is moved under an "All Audio Sources" child when go has one. Otherwise it
        // stays under go, keeping the local pose set when it was first parented.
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
}
