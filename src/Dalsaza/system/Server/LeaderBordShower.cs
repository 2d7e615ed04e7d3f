/*
 * One row of the leaderboard list, kept in an ObjectPool: each Show activates the row and writes
 * name, score and rank, Hide deactivates it, and GetState reports its active flag.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dalsaza.system.Server
{
    using static Dalsaza.system.Server.LeaderBord;
    using LantaLin.Helper;
    public class LeaderBordShower : MonoBehaviour,ObjectPoolInterface
    {
        public RTLTMPro.RTLTextMeshPro name_txt;
        public RTLTMPro.RTLTextMeshPro score_txt;
        public RTLTMPro.RTLTextMeshPro rank_txt;

        /// <summary>
        /// Server entry: its username and score_1, with the rank that ShowData derives from list
        /// position.
        /// </summary>
        public void Show(LeagueLeaderBord _user,int _rank)
        {
            gameObject.SetActive(true);
        

            // The name is set whatever the user's data holds, so a pooled row never keeps its old
            // name text.
            name_txt.text = _user.user.username;
         
                score_txt.text = _user.score_1.ToString();
                rank_txt.text = _rank.ToString();
            
        

        }

        /// <summary>
        /// Plain-value overload, used for the player's own row.
        /// </summary>
        public void Show(string _user,int _score, int _rank)
        {
            gameObject.SetActive(true);
            name_txt.text = _user;
            score_txt.text = _score.ToString();
            rank_txt.text = _rank.ToString();       

        }

        public bool GetState()
        {
            return gameObject.activeSelf;
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
