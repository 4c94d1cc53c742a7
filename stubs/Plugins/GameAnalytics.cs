// Stand-in for the GameAnalytics Unity SDK: prints each event instead of sending it.
using UnityEngine;

namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        /// <summary>
        /// Only logs here; the SDK's Initialize sets up analytics from its settings.
        /// </summary>
        public static void Initialize()
        {
            Debug.Log("[GameAnalytics] initialized");
        }

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01)
        {
            Debug.Log("[GameAnalytics] progression " + progressionStatus + " " + progression01);
        }

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01, int score)
        {
            Debug.Log("[GameAnalytics] progression " + progressionStatus + " " + progression01 + " score " + score);
        }
    }
}

namespace GameAnalyticsSDK.Setup
{
    public class Settings { }
}
