/*
 * Binds a UI Toggle to the VOLUME_ON setting. Start sets the toggle from the stored value without
 * writing back, then subscribes to onValueChanged. A user change updates the view, stores the
 * value, asks SoundMusicManager to reapply volumes, which calls UpdateView on each toggle it
 * finds, and then plays the click.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Toggle))]
public class SoundMusic_SFXToggle : MonoBehaviour
{
    public GameObject activePart;

    public GameObject inactivePart;

    private Toggle _toggle;

    private void Start()
    {
        _toggle = GetComponent<Toggle>();
        // Setting isOn before the listener is added keeps this initial value from being stored
        // again or triggering a click.
        _toggle.isOn = PlayerPrefsX.GetBool(SoundMusicManager.VOLUME_ON, true);

        UpdateView(_toggle.isOn, false);

        _toggle.onValueChanged.AddListener(Toggle);
    }

    public void UpdateView(bool isOn, bool changeValue = true)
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

        if (changeValue)
        {
            // UpdateView can run before this object's Start, for example from SoundMusicManager's
            // Awake, so the Toggle is fetched here if it is still missing.
            if (_toggle == null)
            {
                _toggle = GetComponent<Toggle>();
            }

            // Toggle's isOn setter raises onValueChanged only when the value changes, so the
            // UpdateVolumeStats refresh does not call Toggle again.
            _toggle.isOn = isOn;
        }
    }

    private void Toggle(bool isOn)
    {
        UpdateView(isOn);
        PlayerPrefsX.SetBool(SoundMusicManager.VOLUME_ON, isOn);

        SoundMusicManager.Instance.UpdateVolumeStats();
		SoundMusicManager.Instance.PlayMenuClickSound ();
    }
}
