/*
 * Drives the game's full scene through the host and checks its economy: currency conversion with
 * an animated counter and a shop prompt on a shortfall, the prize wheel and its cooldown timer,
 * rewarded videos, shop purchases and saved packages, sounds and mixer volumes, camera fitting,
 * and the editor menu items. Each test starts with Play.Start, then acts through Host clicks,
 * waits, key presses and menu calls. It reads results from CurrencyManager counts or from the text
 * of named objects. Several tests call Play.Restart to check what persists across it.
 */
using System.Linq;
using CafeBazaar.Billing;
using Dalsaza.system.Spiner;
using LantaLin;
using LantaLin.Client.Sound;
using LantaLin.Currency;
using LantaLin.Money.ADS;
using LantaLin.Money.Shop;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static LantaLin.SpecialData.NameCurrency;
using static LantaLin.SpecialData.Sound.Category;

namespace Tests
{
    public class EconomyTests
    {
        /// <summary>
        /// Casts the enum to the int index that CountCurrency takes.
        /// </summary>
        static uint Count(SpecialData.NameCurrency type) => CurrencyManager.Instance.CountCurrency((int)type);
        /// <summary>
        /// Takes the first scene object with exactly this name; LINQ's First throws if there is
        /// none.
        /// </summary>
        static GameObject Obj(string name) => EngineHost.Objects.First(g => g.name == name);

        /// <summary>
        /// Descends from the named object through each first child until it meets a TMP_Text, so a
        /// label nested under a wrapper object is still read.
        /// </summary>
        static string Text(string name)
        {
            var t = Obj(name).transform;
            while (t.GetComponent<TMP_Text>() == null)
                foreach (Transform child in t) { t = child; break; }
            return t.GetComponent<TMP_Text>().text;
        }

        [Fact]
        public void CurrenciesConvertAnimateAndSaveAndAShortfallOpensTheShop()
        {
            Play.Start();
            // A single Convert click changes the counts at once (40 gems, 4 hints); only the
            // on-screen counter lags behind.
            Host.Click("Convert");
            Assert.Equal((40u, 4u), (Count(Gem), Count(PowerUp_Hint1)));
            // One second in, the counter is still above 40 on its way down, so any value from 41
            // to 49 passes; by 2.2 s it has settled on 40.
            Host.Wait(1);
            Assert.InRange(int.Parse(Text("GemCounter")), 41, 49);
            Host.Wait(1.2f);
            Assert.Equal("40", Text("GemCounter"));
            // Host.Screen also reports the GemLabel line with the settled value.
            Assert.Contains("GemLabel: 40", Host.Screen());
            // A change made on a paused frame (no time passes) still runs once time runs again.
            Time.deltaTime = 0;
            Host.Click("Convert");
            Time.deltaTime = 0.02f;
            Host.Wait(2.2f);
            Assert.Equal("30", Text("GemCounter"));
            // Of these five clicks the later ones lack gems, so the message box ends up showing
            // the shortage text, and its Submit opens the shop page.
            for (int i = 0; i < 5; i++)
                Host.Click("Convert");
            Assert.Equal("الماس کافی نیست", Text("MessageBox"));
            Host.Click("Submit");
            Assert.True(Obj("ShopPage").activeSelf);
            // The counters read after the restart come from saved data, so these values show that
            // the conversions were persisted.
            Play.Restart();
            Assert.Equal(("0", "8"), (Text("GemCounter"), Text("PowerUp_Hint1Counter")));
        }

        [Fact]
        public void WheelSpinsFreeThenForAVideoThenWaitsForItsTimer()
        {
            Play.Start();
            var spiner = Object.FindObjectOfType<Spiner>(true);
            // With Prize2 as the only package with a nonzero chance, every spin must land on it.
            foreach (var package in spiner.packages)
                package.Chance = package.name == "Prize2" ? 1 : 0;
            Host.Click("Wheel");
            Random.InitState(3);
            Host.Click("SpinWheel");
            Host.Wait(4.1f);
            Assert.Equal(50u, Count(Gem));
            Host.Wait(2);
            Assert.Equal(100u, Count(Gem));
            // This spin takes the total to 150, and afterwards the spin button must no longer be
            // interactable.
            Host.Click("SpinWheel");
            Host.Wait(6);
            Assert.Equal(150u, Count(Gem));
            Assert.False(spiner.spin_btn.interactable);
            // After the restart the wheel waits in the SeeAds state and shows a two-digit mm:ss
            // style countdown; 121 s of frames later the label shows the text compared below, and
            // a further restart keeps it.
            Play.Restart();
            spiner = Object.FindObjectOfType<Spiner>(true);
            Assert.Equal(Spiner.State.SeeAds, spiner.state);
            Assert.Matches(@"^\d\d:\d\d$", Text("WheelTimer"));
            Host.Wait(121);
            Assert.Equal("آماده", Text("WheelTimer"));
            Play.Restart();
            Assert.Equal("آماده", Text("WheelTimer"));

            // 150 s away with a 60 s period: two fire, and the 30 s already passed are kept.
            CodeStage.AntiCheat.Storage.ObscuredPrefs.SetString("OldTimeDaily", Newtonsoft.Json.JsonConvert.SerializeObject(System.DateTime.Now.AddSeconds(-150)));
            int fired = 0;
            // 150 = 2 × 60 + 30, so the first Init reports n = 2 and 60 − 30 = 30 s remain; fired
            // must still be 2 on the second pass, so the second timer counts no new whole period
            // while giving the same 30 s.
            for (int start = 0; start < 2; start++)
            {
                var timer = new GameObject("Daily").AddComponent<Dalsaza.Tool.Timer.Timer>();
                timer.period = 60;
                timer.Init(n => fired += n);
                Assert.Equal((2, 30f), (fired, (float)timer.timeRemind));
            }
        }

        [Fact]
        public void RewardedVideosCreditTheirRewards()
        {
            Play.Start();
            Host.Click("Video");
            Host.Wait(3);
            Assert.InRange(Count(Gem), 55u, 65u);
            bool rewarded = false;
            // Show must run the reward callback before it returns, because the assert follows
            // immediately.
            AdsController.Instance.Show(SpecialData.Ads.Main, () => rewarded = true);
            Assert.True(rewarded);
            var gems = Count(Gem);
            // Load wires the new button, so a click shows an offer whose first word is the gem
            // amount; gems change only once Submit accepts it.
            Object.FindObjectOfType<Admob>().Load(new GameObject("AdmobVideo").AddComponent<Button>());
            Host.Click("AdmobVideo");
            uint offered = uint.Parse(Text("MessageBox").Split(' ')[0]);
            Assert.Equal(gems, Count(Gem));
            Host.Click("Submit");
            Assert.Equal(gems + offered, Count(Gem));
        }

        [Fact]
        public void ShopShowsSavedPackagesCreditsPaidBuysAndBlocksTheBoard()
        {
            Play.Start();
            // The first package is renamed and saved through the ShopPage menu item, so after the
            // restart the shop lists it under the new title.
            Object.FindObjectOfType<ShopController>(true).data.packages[0].packageName = "gem_sale";
            Host.Menu("ShopPage", "SaveData");
            Play.Restart();
            // The finally block turns paid answers off again and saves the default package name
            // back, so the static flag and the stored shop config are reset for other tests.
            try
            {
                Host.Click("Shop");
                Assert.Contains("Title: gem_sale", Host.Screen());
                // The first Buy1 runs while BazaarBilling.answerPaid is still false and leaves the
                // count at 50; once the flag is true the same button adds 100, giving 150.
                Host.Click("Buy1");
                Assert.Equal(50u, Count(Gem));
                BazaarBilling.answerPaid = true;
                Host.Click("Buy1");
                Assert.Equal(150u, Count(Gem));
            }
            finally
            {
                BazaarBilling.answerPaid = false;
                Object.FindObjectOfType<ShopController>(true).data.packages[0].packageName = "gem_small";
                Host.Menu("ShopPage", "SaveData");
            }
            Host.Click("CloseShop");
            Host.Click("Play");
            Host.Click("PlayLevel");
            // While the shop is shown, a tap on cell (0,0) leaves it in the Fill state, which
            // means the tap was ignored; after Hide the same tap changes it.
            GameManager.shop.Show();
            Host.Tap(0, 0);
            Assert.Equal(PlaceController.Type.Fill, Play.Board.showers[0, 0].state);
            GameManager.shop.Hide();
            Host.Tap(0, 0);
            Assert.NotEqual(PlaceController.Type.Fill, Play.Board.showers[0, 0].state);
        }

        [Fact]
        public void SoundsPlayAndStopByIdAndKeysSetTheVolume()
        {
            Play.Start();
            var sound = SoundController.Instance;
            // Id 1001 plays the clip named True on one source of player 1 at pitch 1.5; 1004 adds
            // Hint, and stopping 1001 leaves only Hint playing.
            sound.Play(1001, 1.5f);
            var source = sound.players[1].audioSources.Single(a => a.isPlaying);
            Assert.Equal(("True", 1.5f), (source.clip.name, source.pitch));
            sound.Play(1004);
            sound.Stop(1001);
            Assert.Equal(new[] { "Hint" }, sound.players[1].audioSources.Where(a => a.isPlaying).Select(a => a.clip.name));
            // Keys A, S and D set the Master mixer value to −80, 0 and 20 respectively.
            foreach (var (key, volume) in new[] { ("A", -80f), ("S", 0f), ("D", 20f) })
            {
                Host.Key(key);
                Assert.True(sound.mainMixer.GetFloat("Master", out float value) && value == volume);
            }
            sound.SetVolumeCategoryMixer(SFX, -10);
            Assert.True(sound.mainMixer.GetFloat("SFX", out float sfx) && sfx == -10);
            // SetMixer for the SFX category must route every source of player 1 to the given
            // group.
            var group = new UnityEngine.Audio.AudioMixerGroup();
            sound.SetMixer(SFX, group);
            Assert.All(sound.players[1].audioSources, a => Assert.Same(group, a.outputAudioMixerGroup));
        }

        [Fact]
        public void CameraFitsTheScreen()
        {
            Screen.SetResolution(2160, 4680, true);
            Play.Start();
            Screen.SetResolution(1080, 1920, true);
            // Expected size is 10 × (9/16) / (2160/4680) = 10 × 0.5625 / 0.4615 ≈ 12.19, using the
            // resolution set before Start; the switch to 1080×1920 is made without running a frame
            // and must not change it.
            Assert.Equal(10f * (9f / 16) / (2160f / 4680), Camera.main.orthographicSize, 3);
        }

        [Fact]
        public void EditorMenuItemsRunWithoutExceptions()
        {
            Play.Start();
            // The Count Level item logs the season total, which must read 7 here.
            Host.Menu("Seasons", "Count Level");
            Assert.Contains("Total Level = 7", Play.Log);
            var bar = Object.FindObjectOfType<ProgesBar>();
            // Each Fill item sets the bar, and half a second later its x scale is fill/10 and its
            // text reads 10/fill; for example, Fill 5 gives 0.5 and "10/5".
            foreach (var fill in new[] { 0, 5, 10 })
            {
                Host.Menu("ProgressBar", "Fill " + fill);
                Host.Wait(0.5f);
                Assert.Equal((fill / 10f, "10/" + fill), (bar.item.localScale.x, bar.text.text));
            }
            Host.Click("Wheel");
            Host.Menu("Spiner", "test Roll");
            Host.Wait(7);
            Assert.NotEqual(58u, Count(Gem) + Count(PowerUp_Hint1) + Count(Heart));
            Host.Menu("Main Camera", "Set Value");
            Assert.Equal(new Vector2(1080, 1920), Object.FindObjectOfType<CameraController>().resolation);
            Host.Menu("ShopPage", "SaveData");
            Assert.Contains("gem_small", LantaLin.Data.DesignData.GetConfig("Shop"));
            Assert.Null(Host.Menu("Currency", "SaveData"));
            // The expected total is the count after the first Claim plus the N of the "+N"
            // RewardCount label, so the second Claim must credit exactly N.
            Host.Menu("RewardPage", "Show Test");
            Host.Click("Claim");
            uint gems = Count(Gem) + uint.Parse(Text("RewardCount").TrimStart('+'));
            Host.Click("Claim");
            Assert.Equal(gems, Count(Gem));
            Host.Click("CloseWheel");
            Host.Click("Play");
            Host.Click("PlayLevel");
            Host.Menu("GamePlay5", "TestEnd");
            Host.Wait(4);
            Assert.Contains("مرحله2", Host.Screen());
            var season = Obj("Season1").GetComponent<SeasonController>();
            var old = season.levels[1];
            // Make Levels replaces the season's levels: the old second entry must now compare
            // equal to null, and every new level must be Easy.
            Host.Menu("Season1", "Make Levels");
            Assert.True(old == null && season.levels.All(l => l.type == SeasonManager.TypeLevel.Easy));
            // Delete Data must remove the obscured spin-state key from PlayerPrefs, and no line
            // logged during the test may start with "Exception:".
            Host.Menu("GameManager", "Delete Data");
            Assert.False(PlayerPrefs.HasKey("ObscuredPrefs:SpinStateSpiner"));
            Assert.DoesNotContain(Play.Log, l => l.StartsWith("Exception:"));
        }
    }
}
