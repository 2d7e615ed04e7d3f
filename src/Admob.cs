/*
 * Connects a UI button to a Google Mobile Ads rewarded video and turns the earned reward into a
 * random coin grant. Load replaces the button's listeners and starts the SDK. Each click then
 * requests a fresh ad, and the ad is shown as soon as it loads. The reward callback only sets a
 * flag. FixedUpdate later picks the amount, offers it through a message box and logs a business
 * event.
 */
using System;
using GoogleMobileAds.Api;
using UnityEngine.UI;
 
using UnityEngine;
using LantaLin.Currency;

public class Admob : MonoBehaviour{
    public string _adUnitId = "YOUR_ADMOB_REWARDED_AD_UNIT_ID";
    public CurrencyManager.CurrencyNeeded minReward;
    public CurrencyManager.CurrencyNeeded maxReward;
    Button shower;

    private RewardedAd rewardedAd;
    public void Load(Button _shower){
        _shower.onClick.RemoveAllListeners();
        _shower.onClick.AddListener(LoadVideo);
        MobileAds.Initialize(initStatus => {print("Succec Init Admob " + initStatus);});
        shower =  _shower;
    }
    private void LoadVideo(){
        RewardedAd.Load(_adUnitId, new AdRequest(), (RewardedAd _ad, LoadAdError _error) => {
            if (_error != null) {
                print("Admob Load Fail " + _error.GetMessage());
                return;
            }
            rewardedAd = _ad;
            ShowRewardedAd();
        });
    }
 

    public void ShowRewardedAd(){
        if (rewardedAd != null && rewardedAd.CanShowAd())
            rewardedAd.Show((Reward _reward) => AddReward());
    }
 bool show;
    public void AddReward(){
        // Only raises a flag, so the grant happens in FixedUpdate on Unity's loop rather than
        // inside the SDK callback.
        show = true;
    }

    private void FixedUpdate() {
        if(show){
            CurrencyManager.CurrencyNeeded reward = new CurrencyManager.CurrencyNeeded();
            reward.type = minReward.type;
            reward.count = (uint)UnityEngine.Random.Range((uint)minReward.count,(uint)maxReward.count);
            
            print(reward.count);
            GameManager.UI.messageBox.Show(reward.count.ToString() + " سکه جایزه ویدیو ",
                        () =>{
                              CurrencyManager.Instance.AddCurrency( reward, "Ads","Video");
                             },
                         "دریافت",
                         false);

                    GameAnalyticsSDK.GameAnalytics.NewBusinessEvent
                        ("Ad : ", (int)reward.count.GetDecrypted(),
                                            "Id", "Coin", "Ad");

            // Cleared after one pass so each reward is granted once.
            show = false;        

            }
    }
}
