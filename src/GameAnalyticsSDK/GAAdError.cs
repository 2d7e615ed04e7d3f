/*
 * Reasons an ad can fail, with Undefined as the zero value.
 */
namespace GameAnalyticsSDK {
    public enum GAAdError {
        Undefined,
        Unknown,
        Offline,
        NoFill,
        InternalError,
        InvalidRequest,
        UnableToPrecache
    }
}
