/*
 * Holds the game's currencies as an array of Currency entries inside design data. Each entry keeps
 * an obscured count that is loaded from and saved to ObscuredPrefs under "currencyCount_" plus its
 * name. Instance finds the scene's manager on first use, and Awake loads every count. Callers then
 * check, spend, add or read balances by name, index, CurrencyNeeded or CurrencyName. Each change
 * fires the entry's changeValueEvents and is saved at once. Types from SpecialData.NameCurrency
 * are cast to int to index the array, so the array order must follow that enum. A registered
 * RewardShower can animate an added reward toward the newest registered display.
 */
using System;
using System.Collections.Generic;
using Dalsaza.system.Currency;
using UnityEngine;
using UnityEngine.UI;

namespace LantaLin.Currency
{
    public class CurrencyManager : MonoBehaviour
    {
        /// <summary>
        /// Set by Awake, or by the Instance getter on first use. CurrencyNeeded reads this field
        /// directly.
        /// </summary>
        private static CurrencyManager instance;

        public static CurrencyManager Instance
        {
            get
            {
                // A CurrencyManager must be in the scene before Instance is first read. The found
                // object runs Awake at once so its counts are loaded even if Unity has not called
                // Awake on it yet. When Unity calls Awake later, it just reloads the saved counts.
                if (instance == null)
                {
                    instance = FindObjectOfType<CurrencyManager>();
                    instance.Awake();
                }

                return instance;
            }
        }

        /// <summary>
        /// Design config whose Currencyies array is indexed by SpecialData.NameCurrency values.
        /// </summary>
        public Data dataDesing;

        /// <summary>
        /// One currency: its persisted balance, the prompt shown on a shortfall, and the listeners
        /// and transforms that display it.
        /// </summary>
        [Serializable]
        public class Currency
        {
            public string name;
            public Sprite icon;
            //-> Event
            [SerializeField] private CodeStage.AntiCheat.ObscuredTypes.ObscuredUInt firstCount;
            /// <summary>
            /// Current balance. Within this class only Init, UseCurrency and AddCurrency assign it.
            /// firstCount is the value Init falls back to when nothing has been saved.
            /// </summary>
            [SerializeField] private CodeStage.AntiCheat.ObscuredTypes.ObscuredUInt nowCount;
            /// <summary>
            /// Passed as the callback of the message box that ShowBuy opens.
            /// </summary>
            [SerializeField] private UnityEngine.Events.UnityEvent noCurrency;
            /// <summary>
            /// Kept out of JSON so Config.Save does not try to serialize delegates. It receives the
            /// new balance after every use or add.
            /// </summary>
            [Newtonsoft.Json.JsonIgnore]
            public Action<uint> changeValueEvents;
            public string msg;
            /// <summary>
            /// Transforms registered through AddShower, newest last. LastShower reads from here.
            /// </summary>
            private List<Transform> showers = new List<Transform>();
            /// <summary>
            /// The transform added when showers last went from empty to one entry. LastShower
            /// returns it once every registered transform has been removed.
            /// </summary>
            private Transform last;

            public void ShowBuy()
            {
                
                    // Opens the message box with this currency's msg and hands it
                    // noCurrency.Invoke as the action.
                    GameManager.UI.messageBox.Show(msg, noCurrency.Invoke, "خرید", true);
                
            }

            /// <summary>
            /// A shortfall opens the purchase prompt unless the second argument is false.
            /// </summary>
            public bool ChekCount(uint _count, bool _callNoCurrency = true)
            {
                // Equal amounts pass: with nowCount 5, a request of 5 returns true, while 6
                // returns false and, by default, opens ShowBuy.
                if (nowCount >= _count)
                    return true;

                

                if (_callNoCurrency)
                    ShowBuy();
              

                return false;
            }

            public CodeStage.AntiCheat.ObscuredTypes.ObscuredUInt GetValue()
            {
                return nowCount;
            }

            public void Init()
            {
                // Reads the saved balance, or firstCount when the key is absent. Two entries with
                // the same name would share one saved key.
                nowCount = CodeStage.AntiCheat.Storage.ObscuredPrefs.GetUInt("currencyCount_" + name, firstCount);
            }

            public void Save()
            {
                CodeStage.AntiCheat.Storage.ObscuredPrefs.SetUInt("currencyCount_" + name, nowCount);
            }

            /// <summary>
            /// No balance check is made here, so callers check with ChekCount first, as the convert
            /// controller does.
            /// </summary>
            public void UseCurrency(uint _count, string _category, string _item)
            {
                nowCount -= _count;
                SetAllCount();
                // Listeners and saving already ran, even when no analytics event is sent. An event
                // goes out only for a nonzero amount and a non-empty category, with the currency
                // name in both the currency and item fields.
                if (_count > 0 && _category != string.Empty)
                    GameAnalyticsSDK.GameAnalytics.NewResourceEvent(GameAnalyticsSDK.GAResourceFlowType.Sink, name, _count,
                        _category, name);
            }

            public void AddCurrency(uint _count, string _category, string _item)
            {
                nowCount += _count;
                SetAllCount();
                if (_count > 0 && _category != string.Empty)
                    GameAnalyticsSDK.GameAnalytics.NewResourceEvent(GameAnalyticsSDK.GAResourceFlowType.Source, name,
                        _count, _category, name);
            }

            public uint CountCurrency()
            {
                return nowCount;
            }

            /// <summary>
            /// Gives the newest registered transform. When showers is empty it falls back to last,
            /// which is null if nothing was ever registered.
            /// </summary>
            public Transform LastShower
            {
                get
                {
                    if (showers.Count == 0)
                        return last;

                    return showers[showers.Count - 1];
                }
            }

            /// <summary>
            /// Listeners get the new balance first, then it is written to ObscuredPrefs, so every
            /// change is stored immediately.
            /// </summary>
            private void SetAllCount()
            {
                if (changeValueEvents != null)
                    changeValueEvents.Invoke(nowCount);
                Save();
            }


            /// <summary>
            /// Each display adds both its transform and its callback. last changes only when this
            /// add takes the list from empty to one entry.
            /// </summary>
            public void AddShower(Action<uint> _event, Transform _shower)
            {
                showers.Add(_shower);
                changeValueEvents += _event;
                if (showers.Count == 1)
                {
                    last = _shower;
                }
            }

            /// <summary>
            /// Pass the same delegate and transform given to AddShower. Delegate removal matches by
            /// equality, and List.Remove drops only the first equal transform.
            /// </summary>
            public void RemoveShower(Action<uint> _event, Transform _shower)
            {
                showers.Remove(_shower);
                changeValueEvents -= _event;
            }
        }

        /// <summary>
        /// A currency type plus an amount. The type is cast to int to pick the entry in
        /// Currencyies.
        /// </summary>
        [Serializable]
        public class CurrencyNeeded
        {
            public SpecialData.NameCurrency type;
            public CodeStage.AntiCheat.ObscuredTypes.ObscuredUInt count;

            /// <summary>
            /// Unlike the manager's overloads, this reads the static instance field with no bounds
            /// check. The manager must already have run Awake. Passing false skips the purchase
            /// prompt.
            /// </summary>
            public bool Chek(bool _callNoEvent = true)
            {
                return CurrencyManager.instance.dataDesing.Currencyies[(int) type].ChekCount(count, _callNoEvent);
            }

            public Sprite GetSprite
            {
                get { return CurrencyManager.instance.dataDesing.Currencyies[(int) type].icon; }
            }

            /// <summary>
            /// Ignored by JSON so serializing a CurrencyNeeded does not reach into the manager's
            /// showers.
            /// </summary>
            [Newtonsoft.Json.JsonIgnore]
            public Transform GetLastShower
            {
                get { return CurrencyManager.instance.dataDesing.Currencyies[(int) type].LastShower; }
            }
        }

        /// <summary>
        /// Type only, for the overloads that take the amount as a separate argument.
        /// </summary>
        [Serializable]
        public class CurrencyName
        {
            public SpecialData.NameCurrency type;
        }

        /// <summary>
        /// Config subclass, so Save stores the whole array as JSON in DesignData under its name.
        /// </summary>
        [Serializable]
        public class Data : LantaLin.Data.DesignData.Config
        {
            public Currency[] Currencyies;
        }

        /// <summary>
        /// Currency count cached by Awake. It stays 0 until Awake runs, so name lookups and bound
        /// checks find nothing before then.
        /// </summary>
        private int length;

        /// <summary>
        /// Public so the Instance getter can call it. Running it again resets instance and reloads
        /// each balance from ObscuredPrefs, which already holds every change.
        /// </summary>
        public void Awake()
        {
            instance = this;
            length = dataDesing.Currencyies.Length;
            for (var i = 0; i < length; ++i)
                dataDesing.Currencyies[i].Init();
        }

        private void OnApplicationPause(bool focus)
        {
            
        }


        //-> Function Chek Count Currency
        public bool ChekCount(string _name, uint _count)
        {
            // Linear search in which the first entry with a matching name wins. An unknown name
            // returns false and shows no prompt.
            for (var i = 0; i < length; ++i)
                if (dataDesing.Currencyies[i].name == _name)
                {
                    return dataDesing.Currencyies[i].ChekCount(_count);
                }

            return false;
        }

        public bool ChekCount(int _index, uint _count)
        {
            // With 3 currencies, index 3 or higher returns false without prompting.
            if (_index >= length)
                return false;

            return dataDesing.Currencyies[_index].ChekCount(_count);
        }

        public bool ChekCount(int _index, uint _count, bool _showNoCurrency)
        {
            if (_index >= length)
                return false;

            return dataDesing.Currencyies[_index].ChekCount(_count, _showNoCurrency);
        }

        public bool ChekCount(CurrencyNeeded _needed, bool _callNoCurrency = true)
        {
            // A type whose int value is past the configured currencies counts as unaffordable and
            // shows no prompt.
            if ((int) _needed.type >= length)
                return false;

            return dataDesing.Currencyies[(int) _needed.type].ChekCount(_needed.count, _callNoCurrency);
        }

        /// <summary>
        /// Passes false for the prompt flag, so a shortfall shows no prompt.
        /// </summary>
        public bool ChekCount(CurrencyNeeded[] _needed)
        {
            // Checks from the last element to the first and stops at the first shortfall. An empty
            // array returns true.
            for (var i = _needed.Length - 1; i >= 0; --i)
                if (!ChekCount(_needed[i], false))
                    return false;
            return true;
        }


        //-> Function use Currency 
        public void UseCurrency(string _name, uint _count, string _category, string _item)
        {
            // An unknown name changes nothing and logs nothing, unlike AddCurrency by name.
            for (var i = 0; i < length; ++i)
                if (dataDesing.Currencyies[i].name == _name)
                {
                    dataDesing.Currencyies[i].UseCurrency(_count, _category, _item);
                    return;
                }
        }

        public void UseCurrency(CurrencyNeeded _neded, string _category, string _item)
        {
            // An out-of-range type is ignored silently.
            if ((int) _neded.type >= length)
                return;
            dataDesing.Currencyies[(int) _neded.type].UseCurrency(_neded.count, _category, _item);
        }

        public void UseCurrency(int _index, uint _count, string _category, string _item)
        {
            // No bound check: an index past the array throws IndexOutOfRangeException.
            dataDesing.Currencyies[_index].UseCurrency(_count, _category, _item);
        }

        public void UseCurrency(CurrencyName _name, uint _value, string _category, string _item)
        {
            dataDesing.Currencyies[(int) _name.type].UseCurrency(_value, _category, _item);
        }

        //-> Function add Currency 

        public void AddCurrency(string _name, uint _count, string _category, string _item)
        {
            for (var i = 0; i < length; ++i)
                if (dataDesing.Currencyies[i].name == _name)
                {
                    dataDesing.Currencyies[i].AddCurrency(_count, _category, _item);
                    return;
                }

            // Reached only when no entry has this name, so the amount is not added anywhere.
            Debug.LogError("not Found");
        }

        public void AddCurrency(int _index, uint _count, string _category, string _item)
        {
            dataDesing.Currencyies[_index].AddCurrency(_count, _category, _item);
        }


        public void AddCurrency(CurrencyName _name, uint _value, string _category, string _item)
        {
            dataDesing.Currencyies[(int) _name.type].AddCurrency(_value, _category, _item);
        }

        public void AddCurrency(CurrencyNeeded _needed, string _category, string _item)
        {
            dataDesing.Currencyies[(int) _needed.type].AddCurrency(_needed.count, _category, _item);
        }

        //-> function add currency but with start point star with shower
        [Header("-> Shower")] public RewardShower shower;
        /// <summary>
        /// Set only by Setshower and cleared by RemoveShower. The positional AddCurrency tests this
        /// flag rather than shower itself.
        /// </summary>
        public bool setShower;

        /// <summary>
        /// Target transform looked up for the current positional AddCurrency call.
        /// </summary>
        private Transform cashtr;

        /// <summary>
        /// With no shower set, or no display registered for this currency, the amount is added at
        /// once and an error is logged. Otherwise Show gets the amount, the start point and the
        /// newest display's position, and this method itself adds nothing on that path.
        /// </summary>
        public void AddCurrency(CurrencyNeeded _value, Vector3 _startPos, string _category, string _item, bool _ui)
        {
            if (!setShower)
            {
                dataDesing.Currencyies[(int) _value.type].AddCurrency(_value.count, _category, _item);
                Debug.LogError("Not set Shower");
                return;
            }

            cashtr = _value.GetLastShower;
            if (cashtr == null)
            {
                dataDesing.Currencyies[(int) _value.type].AddCurrency(_value.count, _category, _item);
                Debug.LogError("Not Found Shower");
                return;
            }

            shower.Show(_value, _category, _item, _startPos, cashtr.position, _ui);
        }


        /// <summary>
        /// Only the first non-null shower is kept. Later calls are ignored until RemoveShower
        /// clears it.
        /// </summary>
        public void Setshower(RewardShower _shower)
        {
            if (!setShower && _shower != null)
            {
                shower = _shower;
                setShower = true;
            }
        }

        public void RemoveShower()
        {
            shower = null;
            setShower = false;
        }

        //-> Function Count Currency
        public uint CountCurrency(string _name)
        {
            // An unknown name returns 0, the same as an empty balance.
            for (var i = 0; i < length; ++i)
                if (dataDesing.Currencyies[i].name == _name)
                {
                    return dataDesing.Currencyies[i].CountCurrency();
                }

            return 0;
        }

        public uint CountCurrency(CurrencyNeeded _neded)
        {
            // An out-of-range type reads as 0 rather than throwing.
            if ((int) _neded.type >= length)
                return 0;

            return dataDesing.Currencyies[(int) _neded.type].CountCurrency();
        }

        public uint CountCurrency(CurrencyName _neded)
        {
            if ((int) _neded.type >= length)
                return 0;

            return dataDesing.Currencyies[(int) _neded.type].CountCurrency();
        }

        public uint CountCurrency(int _index)
        {
            // No bound check here, unlike the CurrencyNeeded and CurrencyName overloads.
            return dataDesing.Currencyies[_index].CountCurrency();
        }


        //-> Get Currency
        public Currency GetCurrency(string _name)
        {
            // Returns the first entry with this name, or null when none matches.
            for (var i = 0; i < length; ++i)
                if (dataDesing.Currencyies[i].name == _name)
                {
                    return dataDesing.Currencyies[i];
                }

            return null;
        }

        public Currency GetCurrency(CurrencyNeeded _neded)
        {
            if ((int) _neded.type >= length)
                return null;

            return dataDesing.Currencyies[(int) _neded.type];
        }

        //-> Get Currency
        public Currency GetCurrency(CurrencyName _neded)
        {
            if ((int) _neded.type >= length)
                return null;

            return dataDesing.Currencyies[(int) _neded.type];
        }

        /// <summary>
        /// Opens the purchase prompt directly, skipping any balance check. An out-of-range type
        /// does nothing.
        /// </summary>
        public void ShowNoCurrencyEvent(SpecialData.NameCurrency _neded)
        {
            if ((int) _neded >= length)
                return;
            dataDesing.Currencyies[(int) _neded].ShowBuy();
        }

        public Currency GetCurrency(int _index)
        {
            return dataDesing.Currencyies[_index];
        }


        //-> add event to Coin
        public void AddEvent(SpecialData.NameCurrency _index, Action<uint> _event, Transform _tr)
        {
            // Registers a display callback and its transform. No bound check is made on the type.
            dataDesing.Currencyies[(int) _index].AddShower(_event, _tr);
        }


        public void RemoveEvent(SpecialData.NameCurrency _index, Action<uint> _event, Transform _tr)
        {
            // Must get the same delegate and transform that were passed to AddEvent.
            dataDesing.Currencyies[(int) _index].RemoveShower(_event, _tr);
        }


        /// <summary>
        /// Editor context-menu action that writes dataDesing as JSON into DesignData's config table
        /// under its name.
        /// </summary>
        [ContextMenu("SaveData")]
        public void SaveData()
        {
            dataDesing.Save();
        }

        /// <summary>
        /// Empties DataManager's tables through DataManager.DeleteAll; currency counts in
        /// ObscuredPrefs are not touched.
        /// </summary>
        [ContextMenu("Delete")]
        public void Delete()
        {
            LantaLin.Data.DataManager.DeleteAll();
        }

        /// <summary>
        /// Adds a listener with no transform, so LastShower and the reward animation target are
        /// unchanged.
        /// </summary>
        public void SetEvent(CurrencyNeeded _needed, Action<uint> _event)
        {
            dataDesing.Currencyies[(int) _needed.type].changeValueEvents += _event;
        }
    }
}
