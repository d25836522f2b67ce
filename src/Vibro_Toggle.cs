/*
 * One on/off vibration control. SetVibro saves the choice and has the manager refresh every listed
 * toggle, so all copies show the same state. InitView shows the active or inactive part to match.
 */
using UnityEngine;

public class Vibro_Toggle : MonoBehaviour
{
    public GameObject activePart;
    public GameObject inactivePart;


    private void Start()
    {
        // Reads the saved setting itself, so a toggle missing from the manager's list still starts
        // in the right state.
        InitView(PlayerPrefsX.GetBool(Vars.VIBRO_ON, true));
    }


    public void SetVibro(bool isOn)
    {
        PlayerPrefsX.SetBool(Vars.VIBRO_ON, isOn);
        Singleton<VibroManager>.Instance.UpdateVibroStats();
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
