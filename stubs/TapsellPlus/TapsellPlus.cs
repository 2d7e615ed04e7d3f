// Stand-in for the TapsellPlus ad SDK: initialising succeeds; a rewarded-video request gets a new
// response id; showing that id sends open, reward and close, and an unknown id sends an error.
using System;
using System.Collections.Generic;
using TapsellPlusSDK.models;

namespace TapsellPlusSDK.models
{
    public class TapsellPlusAdModel
    {
        public string zoneId;
        public string responseId;
    }

    public class TapsellPlusErrorModel
    {
        public string zoneId;
        public string errorMessage;
    }

    public class TapsellPlusRequestError
    {
        public string zoneId;
        public string message;
    }

    public class TapsellPlusAdNetworkError
    {
        public string adNetwork;
        public string errorMessage;
        public override string ToString() => adNetwork + ": " + errorMessage;
    }
}

namespace TapsellPlusSDK
{
    public static class TapsellPlus
    {
        static readonly Dictionary<string, string> ready = new Dictionary<string, string>();

        /// <summary>
        /// appKey is ignored and onSuccess runs at once, so onError is never called; the SDK checks
        /// the key and can report failure.
        /// </summary>
        public static void Initialize(string appKey, Action<string> onSuccess, Action<TapsellPlusAdNetworkError> onError) => onSuccess("TapsellPlus");

        /// <summary>
        /// Does nothing here; the SDK passes the consent on to its ad networks.
        /// </summary>
        public static void SetGdprConsent(bool consent) { }

        public static void RequestRewardedVideoAd(string zoneId, Action<TapsellPlusAdModel> onSuccess, Action<TapsellPlusRequestError> onError)
        {
            string responseId = Guid.NewGuid().ToString("N");
            ready[responseId] = zoneId;
            onSuccess(new TapsellPlusAdModel { zoneId = zoneId, responseId = responseId });
        }

        public static void ShowRewardedVideoAd(string responseId, Action<TapsellPlusAdModel> onOpen, Action<TapsellPlusAdModel> onReward,
            Action<TapsellPlusAdModel> onClose, Action<TapsellPlusErrorModel> onError)
        {
            if (!ready.TryGetValue(responseId ?? "", out var zoneId))
            {
                onError(new TapsellPlusErrorModel { errorMessage = "no ad ready for response id " + responseId });
                return;
            }
            ready.Remove(responseId);
            var model = new TapsellPlusAdModel { zoneId = zoneId, responseId = responseId };
            onOpen(model);
            onReward(model);
            onClose(model);
        }
    }
}
