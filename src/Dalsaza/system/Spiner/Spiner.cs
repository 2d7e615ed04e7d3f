/*
 * A prize wheel whose three-state cycle is saved under the object's name. Init restores the state,
 * wires the buttons and hands Ready to the timer; Start fills each slot and takes each package's
 * stop angle from its slot's rotation. CallSpin spins at once in Ready or after a rewarded video
 * in SeeFree; Spin picks a package by weight, LateUpdate turns the rotor along curveSpeed, and
 * GiveReward then credits the prize and advances the state.
 */
using CodeStage.AntiCheat.Storage;
using Dalsaza.Tool.Timer;
using Dalsaza.system.Currency;
using LantaLin;
using LantaLin.Currency;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using System;
using Random = UnityEngine.Random;

namespace Dalsaza.system.Spiner
{
    using Currency;
    using UnityEngine.Events;
    using static Spiner;

    public class Spiner : MonoBehaviour
    {
        [HideInInspector]
        public bool show;
        /// <summary>
        /// Saved as its ordinal and read back by position in Init, so reordering the members
        /// changes what stored values mean.
        /// </summary>
        public enum State
        {
            Ready,SeeFree,SeeAds,
        }
        public State state;

        [System.Serializable]
        public class package
        {
            public string name;
            public CurrencyManager.CurrencyNeeded reward;
            /// <summary>
            /// Replaced in Start by the negated z rotation of the matching slot, so values set in
            /// the inspector are overwritten.
            /// </summary>
            public float degree;
            /// <summary>
            /// Relative weight: a package wins Chance out of the sum of all chances.
            /// </summary>
            public int Chance = 10;
        }

        [Header("-> UI")]
        public ItemSpiner[] showers;
        public Button spin_btn;
        public Button hide_btn;
        public RTLTMPro.RTLTextMeshPro spinBtn_txt;
        public RTLTMPro.RTLTextMeshPro title_txt;
        public Animator aniArrow;
        public Animator aniLigth;

        [Header("-> Timer")]
        public Timer timer;

        [Header("-> Data")]
        public package[] packages;
        public Transform roter;
        public float time = 4;
        public AnimationCurve curveSpeed;
        public bool rolling = false;

        /// <summary>
        /// targetDegree is the final rotor angle, nowDegree the current one, cashTime the elapsed
        /// spin time, cashDegree the angle of the last tick and index the winning package.
        /// </summary>
        float targetDegree;
        float nowDegree;
        float cashTime;
        int length;
        float cashDegree;
        int index = 0;

        public AdsHandler video;
        public AudioSource audio;

        public  void Init()
        {
         
            // A stored 1 gives SeeFree; the default 0 gives Ready on first launch.
            state = (State)Enum.GetValues(state.GetType()).GetValue(ObscuredPrefs.GetInt("SpinState" + name ,0));
            spin_btn.onClick.RemoveAllListeners();
            spin_btn.onClick.AddListener(CallSpin);
            hide_btn.onClick.RemoveAllListeners();
            hide_btn.onClick.AddListener(Hide);
            SetInformation();
            timer.Init(Ready);
        }


        private void Start()
        {
            length = packages.Length;

            for (int i = 0; i < length; i++)
            {
                showers[i].Show(packages[i]);
                // A slot rotated 90 degrees gives degree -90, the rotor angle that cancels that
                // slot's rotation.
                packages[i].degree = -showers[i].transform.eulerAngles.z;
            }

        }


        private void LateUpdate()
        {
           Roolling();
           UpdateInformation();
        }


        public void Show()
        {
            gameObject.SetActive(true);
            aniLigth.SetBool("Show", false);
            show = true;

            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Spiner:Show");
        }
        public void Hide()
        {
            show = false;
            gameObject.SetActive(false);
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Spiner:Hide");
        }

        public void CallSpin()
        {
            switch (state)
            {
                case State.Ready:
                    Spin();
                    GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Spiner:Spin");
                    break;
                case State.SeeFree:
                    // Spin is the success callback; cancel and failure leave the state and button
                    // as they were.
                    video.ShowVideo(Spin, OnCancel, OnCancel);
                    GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Spiner:SpinVideo");
                    break;
                case State.SeeAds:
                    break;
            }
        }

        public void OnCancel()
        {

        }

        [ContextMenu("test Roll")]
        public void Spin()
        {
            // Disabled for the whole spin; SetInformation enables it again after Nextstate unless
            // the new state is SeeAds.
            spin_btn.interactable = false;

               print("Spin");
            rolling = true;
            int sum = 0;
            for (int i = 0; i < length; i++)
                sum += packages[i].Chance;

            sum = Random.Range(0, sum);
            index = 0;
            // Walks forward while roll >= 0. Chances 10,10,10 with roll 15: i=0 leaves 5, i=1
            // leaves -5, stops, index=1. Each package wins exactly Chance of the sum rolls.
            for (int i = 0; i < length && sum >= 0; i++)
            {
                index =i;
                sum -= packages[i].Chance;
            }

            // Range(0,10) gives 0 to 9, so 6 to 9 (40%) offsets by -22 to -11 and 0 to 5 by 10 to
            // 21; degree -90 with offset 15 gives -75.
            targetDegree = packages[index].degree + (Random.Range(0, 10) >5? Random.Range(-22, -10): Random.Range(10,22));
            // Adds 7 to 9 full turns; -75 with 8 turns becomes 2805.
            targetDegree += 360 * Random.Range(7, 10);
            nowDegree = 0;
            roter.eulerAngles = new Vector3(0, 0, 0);
            cashTime = 0;
            // Starting at -22 makes the first tick fire once the wheel passes 23 degrees.
            cashDegree = -22;
            aniLigth.SetBool("Show", true);
        }

        void SetInformation()
        {
            switch (state)
            {
                case State.Ready:
                    spin_btn.interactable = true;
                    spinBtn_txt.text = "آماده";
                    title_txt.text = "آماده چرخوندن";
                    break;
                case State.SeeFree:
                    spin_btn.interactable = true;
                    spinBtn_txt.text = "ویدیو ببین";
               
                    title_txt.text = "";
               
                    break;
                case State.SeeAds:
                    spin_btn.interactable = false;
                    spinBtn_txt.text = "صبر کن";
              
                    title_txt.text = "";
                  
                    break;
            }
       
        }
        void UpdateInformation()
        {
            switch (state)
            {

                case State.SeeFree:
                    // Each frame this replaces the empty title set by SetInformation with the
                    // timer's remaining time.
                    title_txt.text = timer.TimeRemindStr;
       
                    break;
                case State.SeeAds:
                    title_txt.text = timer.TimeRemindStr;
             
                    break;

            }
        }

        /// <summary>
        /// Ready leads to SeeFree and restarts the timer; after that, spins alternate between
        /// SeeFree and SeeAds until Ready is called.
        /// </summary>
        void Nextstate()
        {
            switch (state)
            {

                case State.Ready:

                    state = State.SeeFree;
                    timer.ResetTime();
                    break;
                case State.SeeFree:

                    state = State.SeeAds;

                    break;
                case State.SeeAds:
                    state = State.SeeFree;

                    break;
            }
            ObscuredPrefs.SetInt("SpinState"+name, (int)state);
            SetInformation();
        }
        public void Ready(int _value)
        {
            state = State.Ready;
            ObscuredPrefs.SetInt("SpinState"+name, (int)state);
            SetInformation();

        }

        void Roolling()
        {
            if (rolling)
            {
                cashTime += Time.deltaTime;
                // Mathf.Lerp clamps its factor, so a curve running from 0 to 1 keeps the rotor
                // between 0 and targetDegree.
                nowDegree = Mathf.Lerp(0, targetDegree, curveSpeed.Evaluate(cashTime / time));
                roter.eulerAngles = new Vector3(0, 0, nowDegree);

                // Each time the angle has gained more than 45 degrees since the last tick, the
                // arrow animation and the sound replay.
                if ((nowDegree - cashDegree) > 45)
                {
                    cashDegree = nowDegree;
                    aniArrow.ResetTrigger("Show");
                    aniArrow.SetTrigger("Show");
                    audio.Play();
                }

                if (cashTime >= time)
                {
                    rolling = false;
                    GiveReward();
                }
            }
        }

        void GiveReward()
        {
            aniLigth.SetBool("Show", false);
            // The winning slot icon's position is where the reward flight starts; the state
            // advances after the credit.
            CurrencyManager.Instance.AddCurrency(packages[index].reward,showers[index].icon_img.transform.position,"Reward","Spine", true);
            Nextstate();
        }
   
    }
}
