/*
 * Static wrapper over the GameAnalytics SDK: Init starts the SDK, and the progression methods send
 * start, complete or fail events for a named progression.
 */
using UnityEngine;

public class GameAnalytic : MonoBehaviour
{
    public enum Resource
    {
        Gem,
        Coin,
        Ticket
    }

    public static void Init()
    {

        GameAnalyticsSDK.GameAnalytics.Initialize();
    }
   public static void StartProgression(string _name)
    {
        GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Start, _name);
    }
    /// <summary>
    /// Complete and fail events carry a score, while start events send none.
    /// </summary>
    public static void EndProgression(string _name,int _Score)
    {
        GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Complete, _name, _Score);
    }
    public static void FailProgression(string _name,int _Score)
    {
        GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Fail, _name, _Score);
    }

    public void GMInit()
    {
    }
}
