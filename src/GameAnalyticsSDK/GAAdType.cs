/*
 * Ad formats, from video and interstitial to offer wall and banner, with Undefined at zero.
 */
namespace GameAnalyticsSDK {
    public enum GAAdType {
        Undefined,
        Video,
        RewardedVideo,
        Playable,
        Interstitial,
        OfferWall,
        Banner
    }
}
