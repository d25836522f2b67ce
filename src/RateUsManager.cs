/*
 * Counts app starts in a stored integer and shows the rate-us buttons only once that count reaches
 * startingAppForRateUS. Example with 5: starts one to five read 0 to 4, hide the buttons and raise
 * the count, and the sixth start shows them. The count stops rising after that. Both actions play
 * the click sound, open a store page built from the app's bundle identifier or company name, and
 * report an analytics button event.
 */
using UnityEngine;
using CyneVik.Utils;

public class RateUsManager : Singleton<RateUsManager>
{
	public GameObject[] visibleButtons;

	public int startingAppForRateUS = 5;

	void Awake()
	{
		int countStartingApp = PlayerPrefsX.GetInt (Vars.COUNT_STARTING_APP, 0);
		if (countStartingApp >= startingAppForRateUS)
		{
			for (int i = 0; i < visibleButtons.Length; i++)
			{
				visibleButtons [i].SetActive (true);
			}
		} else
		{
			for (int i = 0; i < visibleButtons.Length; i++)
			{
				visibleButtons [i].SetActive (false);
			}

			countStartingApp++;
			PlayerPrefsX.SetInt (Vars.COUNT_STARTING_APP, countStartingApp);
		}
	}

	public void RateUsAction()
	{
		SoundManager.Instance.PlayMenuClickSound ();
		Application.OpenURL ("http://play.google.com/store/apps/details?id=" + Application.bundleIdentifier);
		GameAnalytics.OnButtonClicked ("rateUs_MainMenu", null);
	}

	public void MoreAppAction()
	{
		SoundManager.Instance.PlayMenuClickSound ();
		Application.OpenURL ("http://play.google.com/store/dev?id=" + Application.companyName);
		GameAnalytics.OnButtonClicked ("moreApp_MainMenu", null);
	}
}
