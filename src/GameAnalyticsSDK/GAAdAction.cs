/*
 * Ad actions such as request, load, show, click and reward, with Undefined at zero.
 */
namespace GameAnalyticsSDK {
    public enum GAAdAction {
        Undefined,
        Clicked,
        Show,
        FailedShow,
        RewardReceived,
        Request,
        Loaded
    }
}
