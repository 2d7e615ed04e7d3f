/*
 * Progression event outcomes (start, complete or fail), with Undefined as zero.
 */
namespace GameAnalyticsSDK {
    public enum GAProgressionStatus {
        Undefined,
        Start,
        Complete,
        Fail
    }
}
