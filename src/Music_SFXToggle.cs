/*
 * Shows one of two child objects to match the music setting. SetMusic stores a new value, plays
 * the click, and has MusicManager reapply the volume and refresh every registered toggle view.
 */
using UnityEngine;
using CyneVik.Utils;

public class Music_SFXToggle : MonoBehaviour
{
    public GameObject activePart;

    public GameObject inactivePart;

    void Start()
    {
        this.InitView(PlayerPrefsX.GetBool(Vars.MUSIC_ON, true));
    }

    public void SetMusic(bool isOn)
    {
        PlayerPrefsX.SetBool(Vars.MUSIC_ON, isOn);
        SoundManager.Instance.PlayMenuClickSound();
        MusicManager.Instance.UpdateMusicStatus();
    }

    /// <summary>
    /// Exactly one of the two parts is active after each call.
    /// </summary>
    public void InitView(bool isOn)
    {
        if (isOn)
        {
            activePart.SetActive(true);
            inactivePart.SetActive(false);
        }
        else
        {
            activePart.SetActive(false);
            inactivePart.SetActive(true);
        }
    }
}
