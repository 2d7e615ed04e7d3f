/*
 * Shows a rating prompt only after Show has been called enough times, and only until the player
 * has rated. Accepting opens a comment URI built from this app's identifier through an Android
 * view intent, records the rating and hides the prompt, while cancelling only hides it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dalsaza.Controller.Rate {
    public class Rate : MonoBehaviour {
        [Header("-> UI")]
        public Button accept_btn;
        public Button cancle_btn;
        [Header("-> Data")]
        public int countShow = 5;
        /// <summary>
        /// Call counter kept only in memory, so it restarts at zero with each new instance.
        /// </summary>
        int now;

        /// <summary>
        /// Stored in player preferences under "Rate" as 1 or 0; once it is true, Show returns at
        /// once.
        /// </summary>
        bool isRate {
            get { return PlayerPrefs.GetInt("Rate", 0) == 1; }
            set { PlayerPrefs.SetInt("Rate", value ? 1 : 0); }
        }
        private void Awake() {
            // Removing listeners first drops any set elsewhere, so each button runs only this
            // handler.
            accept_btn.onClick.RemoveAllListeners();
            accept_btn.onClick.AddListener(RateUs);
            cancle_btn.onClick.RemoveAllListeners();
            cancle_btn.onClick.AddListener(Hide);
        }
        public void Show() {
            if (isRate)
                return;
            now++;
            print($"Rate={now}>={countShow}");
            if (now >= countShow) {
                // Resetting below zero widens the gap: with countShow 5 the first prompt comes on
                // call 5, and the next after 10 more calls (-5 up to 5).
                now = -5;
                gameObject.SetActive(true);
            }
        }
        [ContextMenu("Test Show")]
        void Test() {
            Show();
        }
        public void RateUs() {
            //myket
            string packageName = "myket://comment?id=" + Application.identifier;
            try {
                AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
                AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
                AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
                intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_VIEW"));
                intentObject.Call<AndroidJavaObject>("setData", uriClass.CallStatic<AndroidJavaObject>("parse", packageName));
                AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
                currentActivity.Call("startActivity", intentObject);
            } catch {
                print("bazaar or myket nasb nist!");
            }
            // Marked as rated even when starting the activity threw, so the prompt does not come
            // back.
            isRate = true;
            Hide();
        }
        public void Hide() {
            gameObject.SetActive(false);
        }
    }
}
