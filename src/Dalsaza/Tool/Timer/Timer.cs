/*
 * Counts repeating periods and reports completed ones to a callback, both while running and across
 * restarts. The last tick time is stored as JSON in ObscuredPrefs under "OldTime" plus the
 * object's name, so each named timer keeps its own clock. SetInformation should come before Init,
 * which catches up on missed periods and then lets FixedUpdate count down one period at a time.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using CodeStage.AntiCheat.Storage;
using Newtonsoft.Json;
using System;
using UnityEngine;



namespace Dalsaza.Tool.Timer {
    public class Timer : MonoBehaviour {

        [SerializeField] public bool ForceRtl = true;

        /// <summary>
        /// Period length in seconds; it is used as a divisor, so it must be above zero.
        /// </summary>
        [SerializeField] public ObscuredInt period = 60;
        /// <summary>
        /// Seconds left in the current period, counted down by Calculate.
        /// </summary>
        [SerializeField] public ObscuredFloat timeRemind = 0;
        private bool checkTime = false;
        private bool active = false;
        public event Action<int> a_EndTimer;
        public string TimeRemindStr {
            get {
                if (ForceRtl) {
                    return TimeHelper.ConvertIntToTimeRTL(timeRemind);
                }
                return TimeHelper.ConvertIntToTime(timeRemind);
            }
        }
        /// <summary>
        /// Seconds already passed in the current period: with period 60 and 45 left, this gives 15.
        /// </summary>
        public ObscuredFloat timeRemindReverce {
            get { return period - timeRemind; }
        }

        //---------------------------------------------//

        public void FixedUpdate() {
            // Counting starts only once Init has set the callback and the catch-up state.
            if (active) {
                Calculate();
            }
        }
        public void SetInformation(int _timePeriod) {
            period = _timePeriod;
        }
        public void Init(Action<int> _a_EndTime) {
            a_EndTimer = _a_EndTime;
            DateTime newTime = DateTime.Now;
            // On a first run with nothing stored, now is saved, so the elapsed time starts near
            // zero.
            if (ObscuredPrefs.GetString("OldTime" + this.name, "") == String.Empty) {
                Save();
            }
            DateTime oldTime = JsonConvert.DeserializeObject<DateTime>(ObscuredPrefs.GetString("OldTime" + this.name, ""));
            TimeSpan difference = newTime - oldTime;
            // With period 60 and 150 seconds since the stored time, the callback gets 2, the
            // stored time moves to now minus 30 seconds, and 30 seconds remain.
            if ((int)(difference.TotalSeconds / period) > 0) {
                RunFunction((int)(difference.TotalSeconds / period));
                // RunFunction saved now: the part of the current period already passed is kept.
                ObscuredPrefs.SetString("OldTime" + this.name, JsonConvert.SerializeObject(newTime.AddSeconds(-((int)difference.TotalSeconds % period))));
            }
            timeRemind = (period - (int)difference.TotalSeconds % period);
            active = true;
        }
        /// <summary>
        /// Same catch-up as Init, but it neither sets the callback nor starts counting; with
        /// nothing stored it compares now to now, so nothing fires. Init must have set the callback
        /// first.
        /// </summary>
        public void Difference() {
            DateTime newTime = DateTime.Now;
            DateTime oldTime = JsonConvert.DeserializeObject<DateTime>(ObscuredPrefs.GetString("OldTime" + this.name, JsonConvert.SerializeObject(DateTime.Now)));
            TimeSpan difference = newTime - oldTime;
            if ((int)(difference.TotalSeconds / period) > 0) {
                RunFunction((int)(difference.TotalSeconds / period));
                // RunFunction saved now: the part of the current period already passed is kept.
                ObscuredPrefs.SetString("OldTime" + this.name, JsonConvert.SerializeObject(newTime.AddSeconds(-((int)difference.TotalSeconds % period))));
            }
            timeRemind = (period - (int)difference.TotalSeconds % period);
        }
        public void Calculate() {
            timeRemind = timeRemind - Time.fixedDeltaTime;
            // Overshoot below zero is dropped, so the next period restarts at its full length
            // instead of carrying the fraction over.
            if (timeRemind < 0) {
                timeRemind = period;
                RunFunction(1);
            }
        }
        public void RunFunction(int _int) {
            a_EndTimer.Invoke(_int);
            // Saving after the callback makes the stored time the start of the next period.
            Save();
        }
        public void Save() {
            ObscuredPrefs.SetString("OldTime" + this.name, JsonConvert.SerializeObject(DateTime.Now));
        }
        public void ResetTime() {
            print("Reset");
            timeRemind = period;
            Save();
        }
    }
}
