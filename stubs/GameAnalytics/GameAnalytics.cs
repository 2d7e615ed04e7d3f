// Stand-in for the GameAnalytics SDK: each call logs its event and arguments instead of sending it.
using UnityEngine;

namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        /// <summary>
        /// The event only goes to the Unity log; the SDK queues events and sends them to its
        /// servers.
        /// </summary>
        static void Send(string text) => Debug.Log("GameAnalytics: " + text);

        public static void Initialize() => Send("Initialize");
        public static void NewProgressionEvent(GAProgressionStatus status, string progression01) => Send("Progression " + status + " " + progression01);
        public static void NewProgressionEvent(GAProgressionStatus status, string progression01, int score) => Send("Progression " + status + " " + progression01 + " score " + score);
        public static void NewDesignEvent(string eventName) => Send("Design " + eventName);
        public static void NewDesignEvent(string eventName, float eventValue) => Send("Design " + eventName + " " + eventValue);
        public static void NewResourceEvent(GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId)
            => Send("Resource " + flowType + " " + currency + " " + amount + " " + itemType + " " + itemId);
        public static void NewBusinessEvent(string currency, int amount, string itemType, string itemId, string cartType)
            => Send("Business " + currency + " " + amount + " " + itemType + " " + itemId + " " + cartType);
        public static void SetCustomId(string customId) => Send("CustomId " + customId);
    }
}
