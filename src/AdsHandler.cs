/*
 * Singleton front for video ads that passes show requests to the Tapselly component, gated on how
 * its initialization ended. Call Init first. Its success and failure callbacks set ready, and
 * ShowVideo does nothing until ready is true. A coroutine can also fetch a geolocation lookup of
 * the device's public IP and parse it into CountryData.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
 
using UnityEngine.Networking;
using Newtonsoft.Json;
 
using LantaLin.Helper.Singleton;
public class AdsHandler : Singleton<AdsHandler>
{
 
    public class CountryData{
        public string status;
        public string country;
        public string countryCode;
        public string region;
        public string regionName;
        public string city;
        public string zip;
        public double lat;
        public double lon;
        public string timezone;
        public string isp;
        public string org;
        public string @as;
        public string query;
    }
  
   
    public event Action endAction;
    /// <summary>
    /// Stays false until Init's success callback runs; a later failure callback sets it back to
    /// false.
    /// </summary>
    public bool ready;

    public Admob admob;
    public Tapselly tapselly;
    public void Init()
    {
        tapselly.Init(SuccecInit,FailInit);
    }
    public void SuccecInit()
    {
        ready = true;
    }

    public void FailInit()
    {
        ready = false;
    }

    public void ShowVideo(Action _onReward,Action _onClose,Action _onError)
    {
         if(ready)
            tapselly.ShowVideo(_onReward, _onClose, _onError);
    }


    private void LoadData(CountryData _data){
        print("Load Adivery");
    }


    /// <summary>
    /// Start with StartCoroutine. result is called only after a successful response, so on a
    /// network or HTTP error the caller gets no callback.
    /// </summary>
    public IEnumerator CheckCountry(UnityEngine.Events.UnityAction<CountryData> result){
         UnityWebRequest request = UnityWebRequest.Get("http://ip-api.com/json");
         yield return   request.SendWebRequest();
         try {
         if (request.isNetworkError || request.isHttpError)
		{
             Debug.Log(request.error);
		}else{
            print(request.downloadHandler.text);
            result(Newtonsoft.Json.JsonConvert.DeserializeObject<CountryData>(request.downloadHandler.text));
        }
         } finally {
        // Reached on the error and success paths and when either throws, so the request is
        // always released.
        request.Dispose();
         }
    }
  
    
    
}
