/*
 * Source or Sink direction of a resource flow, with Undefined as zero.
 */
namespace GameAnalyticsSDK {
    public enum GAResourceFlowType {
        Undefined,
        Source,
        Sink
    }
}
