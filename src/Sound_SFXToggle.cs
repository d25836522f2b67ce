/*
 * Shows one of two parts to match Vars.SOUND_ON. SetSound stores the new value and has
 * SoundManager reapply the mixer level and toggle views before the click plays. The click is
 * therefore heard at the new level, and it is silent when sound has just been turned off.
 */
using UnityEngine;

public class Sound_SFXToggle : MonoBehaviour
{
    public GameObject activePart;

    public GameObject inactivePart;

    void Start()
    {
        InitView(PlayerPrefsX.GetBool(Vars.SOUND_ON, true));
    }

    public void SetSound(bool isOn)
    {
        PlayerPrefsX.SetBool(Vars.SOUND_ON, isOn);
        Singleton<SoundManager>.Instance.UpdateSoundStats();
        Singleton<SoundManager>.Instance.PlayMenuClickSound();
    }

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
