/*
 * Front end for reward flights: while enabled it registers itself with CurrencyManager, and Show
 * hands each reward to a pooled ItemRewardShower, converting a world start position to screen
 * space unless the caller marks it as a UI position.
 */
using LantaLin;
using LantaLin.Currency;
using UnityEngine;
using UnityEngine.Events;

namespace Dalsaza.system.Currency
{
    using LantaLin.Helper;
    using CodeStage.AntiCheat.Storage;

    public class RewardShower : MonoBehaviour
    {
      
        public ObjectPool<ItemRewardShower> pool;

        public void Awake()
        {
            // Every pooled icon starts hidden, so none moves before Show.
            pool.Init();
            pool.HideAll();
        }

      

        private void OnEnable()
        {
            CurrencyManager.Instance.Setshower(this);
        }

        private void OnDisable()
        {
            CurrencyManager.Instance.RemoveShower();
        }

        internal void Show(CurrencyManager.CurrencyNeeded _value, string _category, string _item, Vector2 _startPos, Vector2 _position, bool _ui)
        {
            if (_ui)
            {
                pool.EmptyObject.Show(_value, _category, _item, _startPos, _position);
            }
            else
            {
                // WorldToScreenPoint returns a Vector3; its depth is dropped when it is passed as
                // the Vector2 start.
                pool.EmptyObject.Show(_value, _category, _item, Camera.main.WorldToScreenPoint(_startPos), _position);
            }
        }

        // THIS IS THE TEST CALL
        [ContextMenu("Test")]
        public void Test()
        {
            // Integer Range excludes its top, so the test count is 10 to 99, flying from screen
            // centre to the top-right corner.
            CurrencyManager.CurrencyNeeded data=new CurrencyManager.CurrencyNeeded();
            data.type = SpecialData.NameCurrency.Gem;
            data.count =(uint) Random.Range(10, 100);
            Show(
                data,
                "asss",
                "sss",
                new Vector2(Screen.width/2, Screen.height/2),
                new Vector2(Screen.width, Screen.height),
                true);
        } 


    }
}
