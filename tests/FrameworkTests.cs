/*
 * Builds small scenes by hand to test single game parts: achievements, the rate prompt, the
 * message panel, a world button, the item mover, a currency label, user data with design configs,
 * and analytics events. A test creates objects between EngineHost.BeginScene and EndScene and
 * wires their fields one by one, so Awake and OnEnable run together at EndScene. NewScene sets the
 * data folder from Play.NewFolder, clears Play.Log and begins the scene. The analytics test does
 * not use a scene at all.
 */
using System;
using System.Linq;
using LantaLin.Currency;
using LantaLin.Data;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static LantaLin.SpecialData;

namespace Tests
{
    public class FrameworkTests
    {
        static void NewScene()
        {
            Application.dataFolderSetting = Play.NewFolder();
            Play.Log.Clear();
            EngineHost.BeginScene();
        }

        /// <summary>
        /// Puts the object under parent without keeping its world position, then adds the
        /// component; during a scene build the EngineHost summary says it wakes with the rest at
        /// EndScene.
        /// </summary>
        static T Add<T>(string name, Transform parent = null) where T : Component
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent, false);
            return go.AddComponent<T>();
        }

        /// <summary>
        /// Gives the design data one currency per NameCurrency name in enum order, so the int cast
        /// the tests pass to CountCurrency lines up with the matching entry.
        /// </summary>
        static CurrencyManager Currencies()
        {
            var m = Add<CurrencyManager>("Currency");
            m.dataDesing = new CurrencyManager.Data { Currencyies = Enum.GetNames(typeof(NameCurrency)).Select(n => new CurrencyManager.Currency { name = n }).ToArray() };
            return m;
        }

        /// <summary>
        /// Makes two goals that differ only in hesabi: "A" has it true (the test calls it linear)
        /// and "B" false (geometric); both start at 2 with factor 3, reward factor 1, nine levels
        /// and a gem reward.
        /// </summary>
        static AchivmentData[] Goals() => new[] { true, false }.Select(linear =>
        {
            var d = ScriptableObject.CreateInstance<AchivmentData>();
            (d.name, d.hesabi, d.firstCount, d.factorCount, d.factorReward, d.maxLevel, d.rewardType) = (linear ? "A" : "B", linear, 2u, 3u, 1u, 9, NameCurrency.Gem);
            return d;
        }).ToArray();

        [Fact]
        public void AchievementsClimbLevelsShowRowsAndPayRewards()
        {
            NewScene();
            var currencies = Currencies();
            var ctl = Add<AchivmentController>("Achivments");
            (ctl.panel, ctl.ani, ctl.showAchivment, ctl.achivments) = (new GameObject("Panel"), ctl.gameObject.AddComponent<Animator>(), Add<Button>("Open"), Goals());
            var row = Add<AchivmentUiController>("Row");
            var r = row.transform;
            (row.icon_img, row.progesBar_img, row.button, row.readyReward) = (Add<Image>("Icon", r), Add<Image>("Bar", r), Add<Button>("Claim", r), Add<Text>("Ready", r).gameObject);
            (row.name_txt, row.value_txt, row.countReward_txt) = (Add<Text>("Name", r), Add<Text>("Value", r), Add<Text>("Reward", r));
            // The row becomes a prefab asset outside the scene, so it gets no messages itself; the
            // controller's rows are made from it.
            EngineHost.MakeAsset(row.gameObject);
            (ctl.prefbUi, ctl.parentUi) = (row, ctl.panel.transform);
            EngineHost.EndScene();

            ctl.Init();
            ctl.Load();
            // The targets follow the two rules: linear A goes 2, 5, so two bubbles show "2/5";
            // geometric B goes 2, 6, 18, 54, so 20 coins show "20/54".
            ctl.Use(Achivment.Bubble);
            ctl.Use(Achivment.Bubble);
            ctl.Use(Achivment.Coin, 20);
            Host.Click("Open");
            AchivmentData linear = ctl.achivments[0], geometric = ctl.achivments[1];
            Assert.Equal(("Show", "2/5", 2u, "20/54", 9u), (ctl.ani.state, linear.shower.value_txt.text, linear.giveReward, geometric.shower.value_txt.text, geometric.giveReward));
            Assert.True(linear.shower.readyReward.activeSelf && linear.shower.button.interactable);

            // Claiming A pays 2 gems, hides its ready marker, disables its button and clears the
            // animator's Show flag.
            linear.shower.button.onClick.Invoke();
            Assert.Equal(2u, currencies.CountCurrency((int)NameCurrency.Gem));
            Assert.False(linear.shower.readyReward.activeSelf || linear.shower.button.interactable || ctl.ani.GetBool("Show"));

            // Fresh goal objects loaded after Save must regain A's level and B's count, level and
            // pending reward, and Show must be true again.
            ctl.Save();
            ctl.achivments = Goals();
            ctl.Load();
            Assert.Equal((0u, 5u, 20u, 54u, 9u, true), (ctl.achivments[0].giveReward, ctl.achivments[0].nowLevel,
                ctl.achivments[1].nowCount, ctl.achivments[1].nowLevel, ctl.achivments[1].giveReward, ctl.ani.GetBool("Show")));

            // With maxLevel cut to 4, forty more coins (sixty in all) finish B; after that Use
            // refuses any count, and the level index (4) and pending reward stay as they were.
            var goal = ctl.achivments[1];
            goal.maxLevel = 4;
            ctl.Use(Achivment.Coin, 40);
            uint pending = goal.giveReward;
            Assert.True(goal.finish);
            Assert.False(goal.Use(1000) || goal.Use());
            Assert.Equal((4, pending), (goal.indexLevel, goal.giveReward));
        }

        [Fact]
        public void RatePromptShowsEveryCountShowCallsUntilAccepted()
        {
            NewScene();
            var rate = Add<Dalsaza.Controller.Rate.Rate>("Rate");
            (rate.accept_btn, rate.cancle_btn, rate.countShow) = (Add<Button>("Accept", rate.transform), Add<Button>("Later", rate.transform), 2);
            rate.gameObject.SetActive(false);
            EngineHost.EndScene();

            // Calls Show n times and records "+" when the prompt ended up active and "-" when it
            // did not.
            string Shows(int calls) => string.Concat(Enumerable.Range(0, calls).Select(_ => { rate.Show(); return rate.gameObject.activeSelf ? "+" : "-"; }));
            Assert.Equal("-+", Shows(2));
            // With countShow 2 the second call shows the prompt; after Later the next showing
            // comes only on the seventh call, and after Accept ten calls show nothing.
            Host.Click("Later");
            Assert.Equal("------+", Shows(7));
            Host.Click("Accept");
            Assert.Equal("----------", Shows(10));
            Assert.Contains("bazaar or myket nasb nist!", Play.Log);
        }

        [Fact]
        public void MessagePanelWorldButtonMoverAndCurrencyLabel()
        {
            NewScene();
            // The MainCamera tag makes this camera Camera.main, which the frame's click handling
            // needs before it tests any collider.
            var cam = Add<Camera>("Main Camera");
            (cam.tag, cam.transform.position) = ("MainCamera", new Vector3(0, 0, -10));
            var msg = Add<MessageController>("Message");
            msg.panel = new GameObject("Panel");
            var p = msg.panel.transform;
            (msg.message_txt, msg.submit_btn, msg.cancel_btn) = (Add<Text>("Text", p), Add<Button>("Submit", p), Add<Button>("Cancel", p));
            var button = Add<ButtonController>("WorldButton");
            (button.sr, button.box) = (button.gameObject.AddComponent<SpriteRenderer>(), button.gameObject.AddComponent<BoxCollider2D>());
            var mover = Add<ItemMoverController>("Mover");
            // The item starts at A (−1,0,0) and heads for B (1,0,0); after 0.1 s it is halfway at
            // x −0.5, and after 0.4 s in total it is exactly back at A, having reached B and
            // returned.
            Vector3 a = new Vector3(-1, 0, 0);
            (mover.item, mover.targetA, mover.targetB) = (new GameObject("Item").transform, new GameObject("A").transform, new GameObject("B").transform);
            (mover.targetA.localPosition, mover.targetB.localPosition) = (a, -a);
            var label = Add<TestShowCurrency>("GemLabel");
            (label.type, label.text) = (NameCurrency.Gem, label.gameObject.AddComponent<Text>());
            var currencies = Currencies();
            EngineHost.EndScene();

            Assert.Equal(a, mover.item.localPosition);
            EngineHost.Run(0.1f);
            Assert.Equal(-0.5f, mover.item.localPosition.x, 3);
            EngineHost.Run(0.3f);
            Assert.Equal(a, mover.item.localPosition);

            string said = "";
            // The first message takes both callbacks, and Cancel answers it; the second gives only
            // a submit action, so Cancel is hidden. The clicks add "no" and then "yes", and Submit
            // closes the panel.
            msg.Show("Buy?", () => said += "yes", true, () => said += "no");
            Host.Click("Cancel");
            msg.Show("Sure?", () => said += "yes");
            Assert.False(msg.cancel_btn.gameObject.activeSelf);
            Assert.Equal("Sure?", msg.message_txt.text);
            Host.Click("Submit");
            Assert.Equal(("noyes", false), (said, msg.panel.activeSelf));

            int fired = 0;
            button.Init(() => fired++);
            // A click counts only when both press and release land on the box: screen centre maps
            // to the origin where the box sits, and the zero corner misses, so of the three
            // press/release pairs only the first fires.
            Vector3 on = new Vector3(Screen.width / 2, Screen.height / 2), off = Vector3.zero;
            foreach (var (down, up) in new[] { (on, on), (off, on), (on, off) })
            {
                EngineHost.SetMouse(down, true);
                EngineHost.Frame();
                EngineHost.SetMouse(up, false);
                EngineHost.Frame();
            }
            Assert.Equal(1, fired);

            // The label shows 7 after one frame, so it picks up currency changes while frames run.
            currencies.AddCurrency("Gem", 7, "", "");
            EngineHost.Frame();
            Assert.Equal("7", label.text.text);
        }

        [Fact]
        public void UserDataRoundTripsCompressedAndDesignConfigsPersist()
        {
            NewScene();
            GameScene.Install();
            DataManager.DeleteAll();
            // Twenty thousand values of i × 7919 mod 10007 make a long, varied string that pushes
            // a large payload through the save and load.
            string longText = string.Concat(Enumerable.Range(0, 20000).Select(i => i * 7919 % 10007));
            DataManager.SetInt("i", 1);
            DataManager.SetString("s", longText);
            // SaveDataUserOnServer returns everything as a string; after DeleteAll the reads fall
            // to 0 and empty, and LoadDataUser must restore both values from it.
            string saved = DataManager.SaveDataUserOnServer();
            DataManager.DeleteAll();
            Assert.Equal((0, ""), (DataManager.GetInt("i"), DataManager.GetString("s")));
            DataManager.LoadDataUser(saved);
            Assert.Equal((1, longText), (DataManager.GetInt("i"), DataManager.GetString("s")));

            var config = new CurrencyManager.Data { name = "Currency", Currencyies = new[] { new CurrencyManager.Currency { name = "Gem" } } };
            // Save stores the config under its name, so Load on an object with the same name
            // returns the saved data, while a name never saved gives back the fallback object
            // itself.
            config.Save();
            Assert.Equal("Gem", new CurrencyManager.Data { name = "Currency" }.Load<CurrencyManager.Data>(null).Currencyies[0].name);
            Assert.Same(config, new CurrencyManager.Data { name = "Unsaved" }.Load(config));
            config.Currencyies[0].name = "Hint";
            // UpdateData takes a JSON array of key/value pairs; replacing the Currency entry makes
            // the next Load return the edited name Hint.
            DesignData.UpdateData(JsonConvert.SerializeObject(new[] { new DesignData.Data { Key = "Currency", Value = JsonConvert.SerializeObject(config) } }));
            Assert.Equal("Hint", new CurrencyManager.Data { name = "Currency" }.Load<CurrencyManager.Data>(null).Currencyies[0].name);
        }

        [Fact]
        public void GameAnalyticEventsReachTheSdk()
        {
            Play.Log.Clear();
            // Each call must log exactly one GameAnalytics line, in call order, with the score
            // after the level name.
            GameAnalytic.Init();
            GameAnalytic.StartProgression("L1");
            GameAnalytic.EndProgression("L1", 5);
            GameAnalytic.FailProgression("L2", 3);
            Assert.Equal(new[] { "GameAnalytics: Initialize", "GameAnalytics: Progression Start L1",
                "GameAnalytics: Progression Complete L1 score 5", "GameAnalytics: Progression Fail L2 score 3" }, Play.Log);
        }
    }
}
