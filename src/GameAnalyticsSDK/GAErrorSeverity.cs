/*
 * Error severity levels rising from Debug to Critical, above Undefined at zero.
 */
namespace GameAnalyticsSDK {
    public enum GAErrorSeverity {
        Undefined,
        Debug,
        Info,
        Warning,
        Error,
        Critical,
    }
}
