/*
 * One shop entry in the UI. Buy forwards its index to the owning ShopController, so index and shop
 * must be set before the button is used.
 */
using LantaLin.Currency;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace LantaLin.Money.Shop
{
    public class PackageController : MonoBehaviour
    {
        [HideInInspector] public int index;
        [HideInInspector] public ShopController shop;
        public Text title_txt;
        public Text price_txt;
        public UnityAction eventBuy;
        public void Buy()
        {
            shop.Buy(index);
        }
    }
}
