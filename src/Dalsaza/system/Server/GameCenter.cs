/*
 * Holds the persistent server singleton, the stored bearer token and the shared server URLs and
 * header names. Awake keeps the first instance across scene loads, reads the saved token and
 * starts guest sign-in through UserController; each copy then initialises its LeaderBord. The
 * nested classes mirror the JSON of the sign-in reply, which UserController reads into Root before
 * storing data.access_token through key.
 */
using Dalsaza.Tool.Request;
using Newtonsoft.Json;
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using System.Text;




namespace Dalsaza.system.Server
{
    public class GameCenter : MonoBehaviour
    {
        /// <summary>
        /// Set by the Awake that finds it empty; later copies leave it as is.
        /// </summary>
        public static GameCenter instance;
        [Header("-> Data")]
        public bool dontDestory;
        /// <summary>
        /// Raised by UserController for the length of its guest sign-in request.
        /// </summary>
        public static bool loading;
        public static readonly int delaySend = 60;

        private static string _key;
        /// <summary>
        /// The getter adds the "Bearer " prefix on each read, so the token is stored bare; the
        /// setter also writes it to PlayerPrefs, which lets IsRegister and the next launch see it.
        /// </summary>
        public static string key
        {
            get => "Bearer " + _key;
            set
            {
                _key = value;
                print("Key updated");
                PlayerPrefs.SetString("ldknawoin_159", _key);
            }
        }
        public static bool IsRegister 
        { 
                // PlayerPrefs.GetString returns an empty string for a missing entry, so a fresh
                // install counts as unregistered until a token is saved.
                get => PlayerPrefs.GetString("ldknawoin_159") != string.Empty;
        }



       
            /// <summary>
            /// Payload of a sign-in reply; UserController copies its access_token into key.
            /// </summary>
            public   class Data
            {
                public string access_token { get; set; }
                public Game game { get; set; }
                public User user { get; set; }
                public UserGameProfile user_game_profile { get; set; }
            }
            public class Game
            {
                public int id { get; set; }
                public string name { get; set; }
                public int player_count { get; set; }
                public bool score_1 { get; set; }
                public bool score_2 { get; set; }
                public bool score_3 { get; set; }
                public bool score_4 { get; set; }
                public bool score_5 { get; set; }
                public string mandatory_update { get; set; }
                public string current_version { get; set; }
                public DateTime created_at { get; set; }
                public DateTime updated_at { get; set; }
            }

            public class Root
            {
                public string status { get; set; }
                public string message { get; set; }
                public Data data { get; set; }
            }

            public class User
            {
                public int id { get; set; }
                public string username { get; set; }
                public string device_id { get; set; }
                public object unique_id { get; set; }
                public object data { get; set; }
                public string role { get; set; }
                public DateTime created_at { get; set; }
                public DateTime updated_at { get; set; }
            }

            public class UserGameProfile
            {
                public object data { get; set; }
                public DateTime updated_at { get; set; }
                public DateTime created_at { get; set; }
            }

        /// <summary>
        /// Guest sign-in request body, serialised by Newtonsoft as an object with device_id and
        /// game_id.
        /// </summary>
        public  class ConfigUSer
        {
            public  string device_id;
            public int game_id;
        }

        [Header("-> LeaderBord")]
        public LeaderBord leaderBord;

        [Header("-> User")]
        public UserController user;


        [Header("-> Loading")]
        public Image progesbarLoading_img;
        public Text version_txt;
        public Text playerId_txt;
        public Text loading_txt;



        /// <summary>
        /// Base for the relative paths in LeaderBord and UserController, which append their own
        /// path to it.
        /// </summary>
        public static readonly string url_Main = "https://games-hub.example/";
        public static readonly string url_Guest = "http://203.0.113.10:8011/auth/guest/signin";
        public static readonly string url_SendScore = "http://203.0.113.10:8011/games/score";

        public static readonly string url_Register = "https://games-portal.example/api/user/register";
        public static readonly string url_Activity = "https://games-portal.example/api/gameanalytic/activity";
        public static readonly string url_GameAnalytic = "https://games-portal.example/api/gameanalytic/multi";
        public static readonly string url_SaveDataUser = "https://games-portal.example/api/data/user/set";
        public static readonly string url_LoadDataUser = "https://games-portal.example/api/data/user/get";
        public static readonly string url_SaveDataGame = "https://games-portal.example/api/data/game/set";
        public static readonly string url_LoadDataGame = "https://games-portal.example/api/data/game/get";
        public static readonly string url_ChekVersion = "https://games-portal.example/api/game/version/chek";
        public static readonly string url_GetAds = "https://games-portal.example/api/game/ads/get";
        public static readonly string url_SetDataAds = "https://games-portal.example/api/game/ads/setData";

        public static readonly string ApplicationJson = "application/json";
        public static readonly string PostString = "POST";
        public static readonly string PutString = "PUT";

        public static readonly string AuthorizationUser = "Authorization";
        public static readonly string ContentType = "Content-Type";




        public void Awake()
        {
            print("-----------< Game Server >----------");
            // A second copy is destroyed only when its own dontDestory flag is set; otherwise it
            // stays alive but never becomes instance or signs in.
            if (instance != null)
            {
                if (dontDestory)
                    Destroy(gameObject);
               
            }
            else
            {
                DontDestroyOnLoad(gameObject);
                // The token goes into the backing field directly, so the setter's log and
                // PlayerPrefs write are skipped.
                _key = PlayerPrefs.GetString("ldknawoin_159");
                instance = this;
                // Runs after instance and the token are set; Init checks IsRegister and signs in
                // as a guest only when no token is saved.
                user.Init();
          
            }
            // Outside the else, so every copy initialises its LeaderBord, including one already
            // marked for destruction.
            leaderBord.Init();
        }
    }
}
