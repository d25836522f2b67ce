// Stand-in for the Play Games sign-in and achievements service: a local player signs in at once,
// and achievements (ids from GPGSIds) are recorded as unlocked and written to the log.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyneVik.Utils
{
    public static class GpGames
    {
        public static readonly HashSet<string> unlocked = new HashSet<string>();

        public static void Auth(Action onSuccess, Action onFail)
        {
            Debug.Log("[gpgs] signed in: local player");
            onSuccess();
        }

        public static void UnlockAchievement(int index, Action onSuccess, Action onFail)
        {
            string id = (string)typeof(GPGSIds).GetField("achievement_test" + index).GetValue(null);
            unlocked.Add(id);
            Debug.Log("[gpgs] achievement unlocked: " + id);
            if (onSuccess != null)
            {
                onSuccess();
            }
        }
    }
}
