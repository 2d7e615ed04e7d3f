/*
 * Wraps the Tapsell Plus SDK. Init initializes it with the app key and reports success or failure
 * through the given callbacks. ShowVideo requests a rewarded video for the zone, shows it once
 * loaded, and routes reward, close and error events to the caller's actions. A reward also sets
 * the GameAnalytics custom id.
 */
using TapsellPlusSDK;
using TapsellPlusSDK.models;
using UnityEngine;

public class Tapselly : MonoBehaviour
{
    public string tapsellKey = "YOUR_TAPSELL_APP_KEY";
    public string Zone_Id = "YOUR_TAPSELL_ZONE_ID";


    internal void Init(System.Action _succec,System.Action _fail)
    {
        print("Load Tapsel ");
   
        // _succec and _fail are invoked without a null check, so callers must pass both.
        TapsellPlus.Initialize(tapsellKey,
            delegate(string adNetworkName)
            {
                print("Tapsel Succecs Init");
                _succec();
            },
            delegate(TapsellPlusAdNetworkError error)
            {
                print("Tapsel Fail Init _" + error);
                _fail();
            }
        );
        TapsellPlus.SetGdprConsent(true);
    }
    public void ShowVideo(System.Action _onReward, System.Action _onClose, System.Action _onError)
    {
        // Works in two stages: this callback runs only once an ad has loaded, and showing needs
        // the responseId it returns.
        TapsellPlus.RequestRewardedVideoAd(Zone_Id,
            delegate(TapsellPlusAdModel tapsellPlusAdModel)
            {
                Debug.Log("Load Succses");
                var responseId = tapsellPlusAdModel.responseId;

                TapsellPlus.ShowRewardedVideoAd(responseId,
                    delegate(TapsellPlusAdModel adModel)
                    {
                        Debug.Log("onOpenAd " + adModel.zoneId);
                    },
                    delegate(TapsellPlusAdModel adModel)
                    {
                        Debug.Log("onReward " + adModel.zoneId);
                        if (_onReward != null)
                            _onReward();
                        GameAnalyticsSDK.GameAnalytics.SetCustomId("Ad : Tapsell");
                    },
                    delegate(TapsellPlusAdModel adModel)
                    {
                        if (_onClose != null)
                            _onClose();
                        Debug.Log("onCloseAd " + adModel.zoneId);
                    },
                    delegate(TapsellPlusErrorModel error)
                    {
                        // _onError can run from a show failure here or from a request failure
                        // below, so one action covers both stages.
                        if (_onError != null)
                            _onError();
                        Debug.Log("onError " + error.errorMessage);
                    }
                );
            },
            delegate(TapsellPlusRequestError error)
            {
                if (_onError != null)
                    _onError();
                Debug.Log("Error " + error.message);
            }
        );
    }
}
