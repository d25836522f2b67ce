// Stand-in for the ad service: there is no ad network here, so no ad is ever shown.
using System;
using UnityEngine;

namespace CyneVik.Ads
{
    public class AdManager
    {
        public static readonly AdManager Instance = new AdManager();

        /// <summary>
        /// Shows no full-screen ad and reports the failure.
        /// </summary>
        public void ShowFull(Action onClosed, Action onFailed)
        {
            Debug.Log("[ads] no ad network: full-screen ad not shown");
            if (onFailed != null)
            {
                onFailed();
            }
        }

        public void ShowBeforeExit()
        {
            Debug.Log("[ads] no ad network: exit ad not shown");
            Application.Quit();
        }
    }
}
