/*
 * Sells in-app packages through the Bazaar billing API. Package data is loaded on Awake. Buy
 * starts a purchase for one package and credits its currency reward through CurrencyManager on
 * success, and SaveData writes the data back from the editor context menu.
 */
using CafeBazaar.Billing;
using LantaLin.Currency;
using UnityEngine;
using UnityEngine.UI;


namespace LantaLin.Money.Shop
{
    public class ShopController : MonoBehaviour
    {

        public Data data;
        public PackageController[] packagesShow;
        private void Awake()
        {
            // Load receives the inspector value, and its result replaces that value, so the
            // packages come from whatever Load returns.
            data = data.Load<Data>(data);
        }
        // Start is called before the first frame update
        void Start()
        {

        }
        /// <summary>
        /// The package's reward is credited only when the store answers that it was paid.
        /// </summary>
        public void Buy(int _index)
        {
            Package package = data.packages[_index];
            BazaarBilling.Purchase(package.packageName, (BazaarResponse<PurchaseInfo> _response) =>
            {
                if (_response.Successful && _response.Body.State == CafeBazaar.Core.PurchaseState.Purchased)
                    CurrencyManager.Instance.AddCurrency(package.reward, "Shop", package.packageName);
                else
                    print("Not Paid : " + _response.Message);
            });
        }
        [ContextMenu("SaveData")]
        public void SaveData()
        {
            data.Save();
        }
        [System.Serializable]
        public class Package
        {
            /// <summary>
            /// Product identifier sent to BazaarBilling.Purchase.
            /// </summary>
            public string packageName;
            public CurrencyManager.CurrencyNeeded reward;
        }
        [System.Serializable]
        public class Data : LantaLin.Data.DesignData.Config
        {
            public Package[] packages;
        }
    }
}
