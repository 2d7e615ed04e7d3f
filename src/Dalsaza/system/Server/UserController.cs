/*
 * Signs the device in as a guest when no token is stored. Init, called from GameCenter.Awake,
 * starts a coroutine that POSTs the device id and game id, saves the returned access token through
 * GameCenter.key and holds GameCenter.loading true meanwhile.
 */
using Dalsaza.Tool.Request;
using Newtonsoft.Json;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;




namespace Dalsaza.system.Server
{
    public class UserController : MonoBehaviour
    {

        [Header("-> UI")]
        public GameObject registerPanel; 
        public Button bazarR_btn; 
        public Button myketR_btn;
 


        public const string url_Guest = "auth/login/guest";

        public void Init()
        {
            if (!GameCenter.IsRegister)
            {
                StartCoroutine(Guest());              
            }
        }


        IEnumerator Guest()
        {
            GameCenter.loading = true;
            GameCenter.ConfigUSer configUSer = new GameCenter.ConfigUSer { device_id=SystemInfo.deviceUniqueIdentifier , game_id=LantaLin.SpecialData.GameID  };

            Post post = new Post();
      

            // No token exists yet, so the authorization argument is empty.
            yield return post.Send(GameCenter.url_Main + url_Guest, JsonConvert.SerializeObject(configUSer), "");

            // A failed request leaves the result empty, so root can be null.
            GameCenter.Root root = null;
            try { root = JsonConvert.DeserializeObject<GameCenter.Root>(post.result); } catch (JsonException) { }
            print(root?.status);
            if (root != null && root.status == "successful")
            {
                GameCenter.key = root.data.access_token;
            }
            // Cleared on every outcome, so a failed sign-in does not leave loading set; the next
            // launch tries again because IsRegister is still false.
            GameCenter.loading = false;
        }

     

      

    }
}
