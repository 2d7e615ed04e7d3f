/*
 * Shows a currency amount as text and animates it toward each new value. Enabling subscribes
 * UpdateValue to the manager's change events for this currency, and disabling unsubscribes.
 * UpdateValue sets a target and a per-second speed, and LateUpdate moves the shown count toward
 * that target each frame.
 */
using RTLTMPro;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace LantaLin.Currency
{
    public class CurrencyShowerController : MonoBehaviour
    {
        private bool set;
        private float nowCount, targetCount;
        public CurrencyManager.CurrencyName currency;
        public RTLTextMeshPro shower_Txt;
        public float time = 2;
        private float speed;

        private void OnEnable()
        {
            CurrencyManager.Instance.AddEvent(currency.type, UpdateValue, transform);
            // Subscribing before reading means the shown value starts from the current amount and
            // has no animation.
            Init(CurrencyManager.Instance.GetCurrency(currency).GetValue());
        }

        private void OnDisable()
        {
            CurrencyManager.Instance.RemoveEvent(currency.type, UpdateValue, transform);
        }

        public void Init(uint _value)
        {
            nowCount = targetCount = (int)_value;
            shower_Txt.text = nowCount.ToString();
        }

        private void UpdateValue(uint _value)
        {
            // New values below 5 are shown at once, with no animation.
            if (_value < 5)
            {
                Init(_value);
                return;
            }

            set = true;

            targetCount = (int)_value;

            // Step per second; each frame moves speed times its deltaTime: a gap of 100 with time 2
            // at deltaTime 0.02 moves 1 per frame, about 100 frames.
            speed = (targetCount - nowCount) / time;
        }

        private void LateUpdate()
        {
            if (set)
            {
                // Snaps to the target once the remaining gap is smaller than one frame's step, so
                // it does not overshoot; Abs also covers falling values.
                if (Mathf.Abs(targetCount - nowCount) < Mathf.Abs(speed * Time.deltaTime))
                {
                    set = false;
                    nowCount = targetCount;
                }
                else
                    nowCount += speed * Time.deltaTime;

                shower_Txt.text = ((int)nowCount).ToString();
            }
        }
    }
}
