/*
 * Gives the player a random amount of one currency after a rewarded video: Show clears the flag
 * and asks the ads handler to play, and only the success callback credits currency, while both
 * other callbacks do nothing.
 */
using Dalsaza.system.Currency;
using UnityEngine;
using UnityEngine.UI;
using LantaLin.Currency;
using CodeStage.AntiCheat.Storage;
using CodeStage.AntiCheat.ObscuredTypes;

namespace Dalsaza.system.Ads
{
    public class Ads_RewardVideo : MonoBehaviour
    {
        bool reward;

        public CurrencyManager.CurrencyName rewardType;
        public ObscuredUInt min;
        public ObscuredUInt max;
        public AdsHandler ads;
     

        public void Show()
        {
            reward = false;
            ads.ShowVideo(Onreward, OnCancel,OnCancel);
        }

        void Onreward()
        {
            reward = true;
            CurrencyManager.CurrencyNeeded value =new CurrencyManager.CurrencyNeeded();
            value.type = rewardType.type;
            // Float Range includes both ends and the cast truncates, so min 10, max 20 rolling
            // 15.7 credits 15.
            value.count = (uint)Random.Range((float)min, (float)max);
            CurrencyManager.Instance.AddCurrency(value, transform.position,"Ads:",name, true);
        }
        void OnCancel()
        {
        }
        void OnError()
        {
       
        }
    }
}
