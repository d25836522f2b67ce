// Stand-in for the analytics service: each event is recorded in the log with its parameters.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace CyneVik.Utils
{
    public static class GameAnalytics
    {
        public static Dictionary<string, object> Data(string key, object value)
        {
            return new Dictionary<string, object> { { key, value } };
        }

        public static void OnLevelStart(string name, Dictionary<string, object> data)
        {
            Record("level_start " + name, data);
        }

        public static void OnLevelFinish(Dictionary<string, object> data)
        {
            Record("level_finish", data);
        }

        public static void OnLevelRestart(Dictionary<string, object> data)
        {
            Record("level_restart", data);
        }

        public static void OnButtonClicked(string name, Dictionary<string, object> data)
        {
            Record("button_clicked " + name, data);
        }

        private static void Record(string eventName, Dictionary<string, object> data)
        {
            string parameters = data == null ? "" : " {" + string.Join(", ", data.Select(p => p.Key + ": " + p.Value)) + "}";
            Debug.Log("[analytics] " + eventName + parameters);
        }
    }
}
