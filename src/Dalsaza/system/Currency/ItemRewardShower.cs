/*
 * A pooled icon that flies a currency reward across the screen and credits it on arrival. Show
 * places it, fills its sprite and count label and activates it; each LateUpdate then eases it
 * first to a short back-swing point and then to the target. On reaching the target it adds the
 * currency through CurrencyManager and hides itself.
 */
using LantaLin;
using LantaLin.Helper;
using UnityEngine;
using UnityEngine.UI;

namespace Dalsaza.system.Currency
{
    using LantaLin.Currency;
    public class ItemRewardShower : MonoBehaviour, ObjectPoolInterface
    {

        public float speed =5;
        public RTLTMPro.RTLTextMeshPro count_txt;
        public Image icon_img;
        /// <summary>
        /// Held from Show until arrival, when it is the amount credited.
        /// </summary>
        CurrencyManager.CurrencyNeeded reward;       
        public Vector2 target1;
        public Vector2 target2;
        public string category;
        public string item;
     
        /// <summary>
        /// True while heading for target1; Move switches to target2 once within 5 units.
        /// </summary>
        public bool firstTarget;
 

        private void LateUpdate()
        {
            Move();
        }
      
        public void Show(CurrencyManager.CurrencyNeeded _currency, string _category, string _item, Vector2 _startPos, Vector2 _target)
        {
            transform.position = _startPos;
            reward = _currency;
            icon_img.sprite = reward.GetSprite;
            if (reward.count == 1)
            {
                count_txt.text = string.Empty;
            }
            else
            {
                count_txt.text = "+" + reward.count.ToString();
            }

            target2 = _target;
            category = _category;
            item = _item;
            gameObject.SetActive(true);
            // The first waypoint lies 5% of the flight's distance behind the start, the opposite way.
            target1 = _startPos + (target2 - _startPos)*-.05f;
            firstTarget = true;
        }

        public bool GetState()
        {
            return gameObject.activeSelf;
        }
        public void Hide()
        {
            gameObject.SetActive(false);
        }


        private void Move()
        {
            if (firstTarget)
            {
                // Slerp clamps the factor speed*deltaTime to 1, so the step grows with frame time;
                // the Vector2 waypoints widen to Vector3 with z 0.
                transform.position = Vector3.Slerp(transform.position, target1, speed * Time.deltaTime);

                if (Vector2.Distance(transform.position, target1) < 5)
                {
                    firstTarget = false;
                }
            }
            else
            {
                transform.position = Vector3.Slerp(transform.position, target2, speed * Time.deltaTime);

                if (Vector2.Distance(transform.position, target2) < 5)
                {
                    CurrencyManager.Instance.AddCurrency(reward, category, item);

                    Hide();
                }
            }
        }


    }
}
