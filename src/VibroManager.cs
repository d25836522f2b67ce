/*
 * Keeps each listed vibration toggle's view in step with the saved vibration setting, which reads
 * as on when it was never saved.
 */
using UnityEngine;

public class VibroManager : Singleton<VibroManager>
{
    public Vibro_Toggle[] VibroToggles;

    private void Start()
    {
        UpdateVibroStats();
    }

    public void UpdateVibroStats()
    {
        bool isOn = PlayerPrefsX.GetBool(Vars.VIBRO_ON, true);

        for (int i = 0; i < VibroToggles.Length; ++i)
        {
            VibroToggles[i].InitView(isOn);
        }
    }
}
