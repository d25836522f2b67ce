/*
 * Boot-scene loader. Awake applies the target frame rate and starts LoadingScene, which starts
 * ChangeTimerText alongside it. LoadingScene calls GpGames.Auth once and waits frame by frame
 * until either callback sets isAuthComplete. It then loads the scene at build index 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using CyneVik.Utils;
using UnityEngine.UI;

public class ConfigGame : MonoBehaviour
{
    public Text loadingText;

    public int targetFrameRate = 60;


    private bool isAuthComplete;
    private bool isStartingAuth;

    private void Awake()
    {
        Application.targetFrameRate = targetFrameRate;
        StartCoroutine(LoadingScene());
    }

    private IEnumerator LoadingScene()
    {
        isStartingAuth = false;
        isAuthComplete = false;

        StartCoroutine(ChangeTimerText());

        while (!isAuthComplete)
        {
            // isStartingAuth is set right after the first pass, so Auth is requested only once
            // while the loop keeps polling.
            if (!isStartingAuth)
            {
                GpGames.Auth(() =>
                {
                    isAuthComplete = true;
                }, () =>
                {
                    // Both callbacks set the same flag, so either outcome ends the wait and the
                    // next scene loads.
                    isAuthComplete = true;
                });
            }

            isStartingAuth = true;

            yield return new WaitForEndOfFrame();
        }

        SceneManager.LoadScene(1);
    }

    private IEnumerator ChangeTimerText()
    {
        // The flag is checked only after a full three-second cycle of dots, so the label may keep
        // changing briefly after completion.
        while (!isAuthComplete)
        {
            loadingText.text = "Loading.";
            yield return new WaitForSeconds(1f);
            loadingText.text = "Loading..";
            yield return new WaitForSeconds(1f);
            loadingText.text = "Loading...";
            yield return new WaitForSeconds(1f);
        }
    }
}
