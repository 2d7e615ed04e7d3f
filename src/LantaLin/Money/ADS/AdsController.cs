/*
 * Loads the ad unit list from SpecialData on Awake and shows rewarded video through AdsHandler.
 * The stored list writes double quotes as pipes, so they are swapped back before Newtonsoft parses
 * it into ADS entries. Show hands AdsHandler a callback that runs the optional reward.
 */
using LantaLin.Helper.Singleton;
using UnityEngine;
using UnityEngine.Events;

using Newtonsoft;
using Newtonsoft.Json;
namespace LantaLin.Money.ADS
{
    public class AdsController : Singleton<AdsController>
    {
        public SpecialData.Ads nowAds;
        public ADS[] ads;
        private void Awake()
        {
            base.Awake();
            ads = JsonConvert.DeserializeObject<ADS[]>(SpecialData.ads.Replace("|", "\""));

        }
        private void Start()
        {
            print("--------------Show Ads");
        }

        public void Show(SpecialData.Ads _type, UnityAction _reward = null)
        {
            print("PlayAds");
            AdsHandler.Instance.ShowVideo(() =>
            {
                if (_reward != null)
                    _reward();
            }, null, null);
        }


        public void Save()
        {

        }

        [System.Serializable]
        public class ADS
        {
            public string name;
            public string key;
        }
    }
}
