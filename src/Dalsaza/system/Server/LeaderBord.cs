/*
 * Sends scores to the game server, reads ranked lists from it and shows them in a pooled list.
 * SendScore PUTs a Score body with the value in the field named by ScoreType and keeps the reply's
 * board data; ShowLeaderBord picks the player's league from the high score, GETs that league's
 * list ordered by the chosen field, and ShowData fills one pooled row per entry plus the player's
 * own row. Both coroutines send GameCenter.key and leave dataLeader unchanged on failed or
 * unparsable replies. GameCenter.Awake calls Init, which readies the row pool.
 */
using LantaLin.Helper;
using CodeStage.AntiCheat.ObscuredTypes;
using Dalsaza.Tool.Request;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;
using static Dalsaza.system.Server.LeaderBord;

namespace Dalsaza.system.Server
{
 
    public class LeaderBord : MonoBehaviour
    {
        public const string url_SendScore =  "games/score" ;
        /// <summary>
        /// Filled by string.Format with game id, row count, ScoreType name and league name; game 7,
        /// 10 rows, score_1 and league A give
        /// games/leader-boards?game_id=7&amp;count=10&amp;order_by_key=score_1&amp;league=A.
        /// </summary>
        public const string url_LeaderBord = "games/leader-boards?game_id={0}&count={1}&order_by_key={2}&league={3}";

  


        /// <summary>
        /// Member names are sent as text in order_by_key and match the Score field names.
        /// </summary>
        public enum ScoreType
        { 
            score_1,
            score_2,
            score_3,
            score_4,
            score_5
        }

        [Header("-> UI")]
        public GameObject leaderBord_Panel;
        [Header("-> UI")]
        public GameObject loading_Panel;
        public Data data;
        public Leage leage;
        /// <summary>
        /// Array order is league order: FindLeage treats the last entry as the top league and
        /// FindNextLeage returns the following entry.
        /// </summary>
        public Leage[] leages;
        public int countplayer = 10;
        public Image leageIcon_img;
       
        public DataLeaderBord dataLeader;
        /// <summary>
        /// High score passed to ShowLeaderBord, shown in the player's own row.
        /// </summary>
        public ObscuredInt score;

        public LeaderBordShower userShower;
        public ObjectPool<LeaderBordShower> poolShower;

        public void Init()
        {
            poolShower.Init();
        }

        /// <summary>
        /// The last league whose range holds the score wins; a score at or above the top league's
        /// upper bound counts as the top league.
        /// </summary>
        public Leage FindLeage(int _score)
        {
            Leage _leage = null;

            for (int i = 0; i < leages.Length; i++)
            {
                // Ranges [0,100), [100,300), [300,600): 350 picks the third, 700 also the third
                // through the top-league rule, and -5 matches none and returns null.
                if (leages[i].Chek(_score) || (i == leages.Length - 1 && _score >= leages[i].score.y))
                {
                    _leage = leages[i];
                }
            }

            return _leage;
        }

        internal Leage FindNextLeage(Leage leage)
        {
            for (int i = 0; i < leages.Length; i++)
            {
                // Matched by name, not reference; the last league, or a name absent from the
                // array, yields null.
                if (leages[i].name == leage.name && i + 1 < leages.Length)
                {
                    return leages[i+1];
                }
            }
            return null;
        }

        [Serializable]
        public class DataLeaderBord
        {
 
            /// <summary>
            /// The server's ranking in order; ShowData assigns ranks 1, 2, 3 by list position.
            /// </summary>
            public List<LeagueLeaderBord> league;
            public DateTime updated_at;
            public int userRank;
            public DataLeaderBord()
            {
          
            }

        }

        [Serializable]
        public class LeagueLeaderBord 
        {
            public UserLeaderBord user;
            /// <summary>
            /// The only score field read per row, so rows show score_1 whichever order key was
            /// requested.
            /// </summary>
            public int score_1;
        }
        [Serializable]
        public class RootLeaderBord
        {
            public string status;
            public string message;
            public DataLeaderBord data;
        }
        [Serializable]
        public class UserLeaderBord
        {
            public int id;
            public string username;
            public string data;
        }
        [SerializeField]
        public class Score
        {
            public int game_id;

            public int score_1;

            public int score_2;

            public int score_3;

            public int score_4;

            public int score_5;
        }
        [SerializeField]
        public class LeaderBordData
        {
            public int game_id;
            public int count;
            public string order_by_key;
            public string league;
        }
        [Serializable]
        public class Data
        {
            public int id;
            public int user_id;
            public int game_id;
            public int score_1;
            public object score_2;
            public object score_3;
            public object score_4;
            public object score_5;
            public DateTime created_at;
            public DateTime updated_at;
        }

        [SerializeField]
        public class Root
        {
            public string status;
            public string message;
            public Data data;
        }

        [Serializable]
        public class Leage
        {
            public string name;
            public Sprite icon;
            public Vector2Int score;
            public int multyplie = 1;

            public bool Chek(int _score)
            {
                // Half-open range: x is inside, y belongs to the next league.
                return _score >= score.x && _score < score.y;
            }


        }


        [ContextMenu("Send Score ")]
        public void SendScoreTest()
        {
            SendScore(UnityEngine.Random.Range(0, 500), ScoreType.score_1);
        }

        public void SendScore(ObscuredInt _value,ScoreType _type)
        {
            print("HScore : " + _value);
            StartCoroutine(sendScore(_value,_type));
        }

        /// <summary>
        /// SendScore(250, score_2) sends score_2 250 and the other score fields 0, then keeps the
        /// returned board in dataLeader without redrawing the rows.
        /// </summary>
        IEnumerator sendScore(ObscuredInt _value, ScoreType _type)
        {
  
            Score score = new Score() {  game_id = LantaLin.SpecialData.GameID };

            switch (_type)
            {
                case ScoreType.score_1:
                    score.score_1 = _value;
                    break;
                case ScoreType.score_2:
                    score.score_2 = _value;
                    break;
                case ScoreType.score_3:
                    score.score_3 = _value;
                    break;
                case ScoreType.score_4:
                    score.score_4 = _value;
                    break;
                case ScoreType.score_5:
                    score.score_5 = _value;
                    break;
            }

            Put put = new Put();

            // The coroutine waits on Send before reading result.
            yield return put.Send(GameCenter.url_Main + url_SendScore, Newtonsoft.Json.JsonConvert.SerializeObject(score),GameCenter.key);
            print(put.result);
            // A failed request leaves the result empty, so root can be null.
            RootLeaderBord root = null;
            try { root = Newtonsoft.Json.JsonConvert.DeserializeObject<RootLeaderBord>(put.result); } catch (Newtonsoft.Json.JsonException) { }
            if (root != null && root.status == "successful")
            {
                dataLeader = root.data;
            }
        }


        [ContextMenu("Show Leader Bord")]
        public void ShowLeaderBordTest()
        {
            leaderBord_Panel.SetActive(true);

            ShowLeaderBord(500, ScoreType.score_1);
        }


        public void ShowLeaderBord(ObscuredInt _highScore ,ScoreType _type)
        {
            // League and score are set before the coroutine starts, so the request and the
            // player's row both use this call's values.
            leage = FindLeage(_highScore);
            score = _highScore;
            StartCoroutine(showLeaderBord(_type));
        }

        IEnumerator showLeaderBord(ScoreType _type)
        {
            loading_Panel.SetActive(true);

            Get get = new Get();

            yield return get.Send(string.Format( GameCenter.url_Main+url_LeaderBord, LantaLin.SpecialData.GameID , countplayer , _type.ToString(),leage.name   ), GameCenter.key);
            RootLeaderBord root = null;
            try { root = Newtonsoft.Json.JsonConvert.DeserializeObject<RootLeaderBord>(get.result); } catch (Newtonsoft.Json.JsonException) { }
            if (root != null && root.status == "successful")
            {
                dataLeader = root.data;
                ShowData();
            }
            // If the request failed or the status is not "successful" no rows appear, but the
            // loading panel is still hidden.
            loading_Panel.SetActive(false);
        }



        public void ShowData()
        {
            // Hiding every row first lets a shorter list replace a longer one without stale rows.
            poolShower.HideAll();

            for (int i = 0; i < dataLeader.league.Count; i++)
            {
                poolShower.EmptyObject.Show(dataLeader.league[i],i+1);
             
            }

            // The player's row shows the stored high score beside the server's userRank.
            userShower.Show("ME", score , dataLeader.userRank);
        }



    }
}
