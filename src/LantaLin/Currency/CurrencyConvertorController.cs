/*
 * Wires a button that trades one currency amount for another: when the balance covers
 * currencyNeeded, that amount is spent and currencyReward is added, both under the Convert
 * analytics category.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LantaLin.Currency
{
    public class CurrencyConvertorController : MonoBehaviour
    {
        public Button conver_Btn;
        public CurrencyManager.CurrencyNeeded currencyNeeded;
        public CurrencyManager.CurrencyNeeded currencyReward;

        private void Start()
        {
            // Clearing the code-added listeners first means a click runs Convert once from here.
            conver_Btn.onClick.RemoveAllListeners();
            conver_Btn.onClick.AddListener(Convert);
        }

        public void Convert()
        {
            // ChekCount(CurrencyNeeded) defaults its prompt flag to true, so a shortfall opens the
            // purchase prompt and nothing changes.
            if (CurrencyManager.Instance.ChekCount(currencyNeeded))
            {
                CurrencyManager.Instance.UseCurrency(currencyNeeded, "Convert", "");
                CurrencyManager.Instance.AddCurrency(currencyReward, "Convert", "");
            }
        }
    }
}
