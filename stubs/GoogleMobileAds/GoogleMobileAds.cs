// Stand-in for the Google Mobile Ads SDK: initialising succeeds; a rewarded ad loads for any unit id
// and, shown once, pays its reward.
using System;

namespace GoogleMobileAds.Api
{
    public class InitializationStatus
    {
        public override string ToString() => "Initialized";
    }

    public class AdRequest { }

    public class LoadAdError
    {
        readonly string message;
        public LoadAdError(string message) { this.message = message; }
        public string GetMessage() => message;
    }

    public class Reward
    {
        public string Type;
        public double Amount;
    }

    public static class MobileAds
    {
        public static void Initialize(Action<InitializationStatus> initCompleteAction) => initCompleteAction(new InitializationStatus());
    }

    public class RewardedAd
    {
        bool shown;
        public string adUnitId { get; private set; }

        public static void Load(string adUnitId, AdRequest request, Action<RewardedAd, LoadAdError> adLoadCallback)
        {
            if (string.IsNullOrEmpty(adUnitId))
                adLoadCallback(null, new LoadAdError("Ad unit id is empty"));
            else
                adLoadCallback(new RewardedAd { adUnitId = adUnitId }, null);
        }

        public bool CanShowAd() => !shown;

        public void Show(Action<Reward> userRewardEarnedCallback)
        {
            if (shown)
                return;
            shown = true;
            // The reward is paid at once on Show; the SDK pays only after the user has watched the
            // ad, with type and amount set by the ad unit.
            userRewardEarnedCallback(new Reward { Type = "reward", Amount = 1 });
        }

        public void Destroy() => shown = true;
    }
}
