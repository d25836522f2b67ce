/*
 * Makes each initialized animator in animatorsPulse play from fixed time zero. MusicManager calls
 * it on its pulse timer, and animators that are not yet initialized are skipped.
 */
using UnityEngine;

public class PulsatorManager : Singleton<PulsatorManager>
{
	public Animator[] animatorsPulse;

	public void PulseInterface()
	{
		for (int i = 0; i < animatorsPulse.Length; i++)
		{
			if (animatorsPulse [i].isInitialized) {
				animatorsPulse [i].PlayInFixedTime (0, -1, 0f);
			}
		}
	}
}
