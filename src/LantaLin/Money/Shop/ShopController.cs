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
            // Awake replaces data with what Load returns, so other scripts should read it from
            // Start on.
            data = data.Load<Data>(data);
        }
        // Start is called before the first frame update
        void Start()
        {

        }
        public void Buy(int _index)
        {

        }
        /// <summary>
        /// This can be run from the component's context menu in the editor.
        /// </summary>
        [ContextMenu("SaveData")]
        public void SaveData()
        {
            data.Save();
        }
        [System.Serializable]
        public class Package
        {
            public string packageName;
            /// <summary>
            /// What buying this package grants.
            /// </summary>
            public CurrencyManager.CurrencyNeeded reward;
        }
        [System.Serializable]
        public class Data : LantaLin.Data.DesignData.Config
        {
            public Package[] packages;
        }
    }
}
