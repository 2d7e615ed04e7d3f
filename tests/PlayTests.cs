/*
 * Drives the game through its UI from a new install, checking the main menu, the sound toggle, the
 * settings, contact and shop panels, the level map and a first board. Each test first calls
 * Play.Start, which clears the log, picks a new data folder and fixes the random seed, so the same
 * board comes up on every run. Tests then click named buttons and tap or drag cells by (x, y), and
 * read the results from GameManager.UI, the board controller and the text that Host.Screen
 * renders. One test calls private clue-row methods by reflection to give a row more numbers than
 * it has texts.
 */
using System.Linq;
using System.Reflection;
using LantaLin.Client.Sound;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>Start, main menu, level map, playing a board.</summary>
    public class PlayTests
    {
        /// <summary>
        /// Matches the exact object name and returns the first match; First throws if no object has
        /// that name, which fails the test at that point.
        /// </summary>
        static GameObject Find(string name) => EngineHost.Objects.First(g => g.name == name);

        [Fact]
        public void StartShowsMainMenuPlaysStartSoundAndDrawsCounters()
        {
            Play.Start();
            Assert.True(GameManager.UI.mainMenu.gameObject.activeSelf);
            Assert.False(GameManager.UI.hud.gameObject.activeSelf);
            // The start sound must be on the first sound player; the check passes if any of its
            // sources is playing a clip named "Main".
            Assert.Contains(SoundController.Instance.players[0].audioSources, a => a.isPlaying && a.clip.name == "Main");
            // A new install starts with five hearts, counted as heart animators whose "Fill" flag
            // is set.
            Assert.Equal(5, GameManager.UI.hud.hearts.Count(h => h.GetBool("Fill")));
            string screen = Host.Screen();
            Assert.Contains("[Play]", screen);
            Assert.Contains("Count: 50", screen);
        }

        [Fact]
        public void MainMenuSoundSettingsContactAndShop()
        {
            Play.Start();
            // SoundOn turns sound off: the stored "sound" value goes to 0 and the master mixer to
            // -80; SoundOff then sets it back to 20 and 1.
            Assert.Null(Host.Click("SoundOn"));
            Assert.Equal(0, PlayerPrefs.GetInt("sound"));
            SoundController.Instance.mainMixer.GetFloat("Master", out float volume);
            Assert.Equal(-80, volume);
            Assert.Null(Host.Click("SoundOff"));
            SoundController.Instance.mainMixer.GetFloat("Master", out volume);
            Assert.Equal(20, volume);
            Assert.Equal(1, PlayerPrefs.GetInt("sound"));
            Host.Click("Setting");
            Assert.True(Find("SettingPanel").activeInHierarchy);
            Host.Click("ContactUs");
            // The URL open is seen in Play.Log because Play sends all Debug output there.
            Assert.Contains("OpenURL: links.example/contact", Play.Log);
            Host.Click("Shop");
            Assert.True(Find("ShopPage").activeSelf);
            Host.Click("CloseShop");
            Assert.False(Find("ShopPage").activeSelf);
        }

        [Fact]
        public void LevelMapShowsTilesProgressAndNextLevel()
        {
            Play.Start();
            Host.Click("Play");
            Assert.False(GameManager.UI.mainMenu.gameObject.activeSelf);
            Assert.True(GameManager.UI.selectLevel.gameObject.activeSelf);
            Assert.Equal("مرحله1", GameManager.UI.selectLevel.title_txt.text);
            string screen = Host.Screen();
            // On a new install progress reads 4/0; after the first level is won it reads 4/1 (see
            // ProgressTests).
            Assert.Contains("progress 4/0", screen);
            Assert.Contains("1:Easy current   2:Normal locked", screen);
        }

        [Fact]
        public void BoardRevealsByTapDragAndMarkWithCombo()
        {
            Play.Start();
            Host.Click("Play");
            Host.Click("PlayLevel");
            var board = Play.Board;
            Assert.True(board.gameObject.activeSelf);
            Assert.Equal(5, board.size.x);
            // For each row, the visible clue texts must equal ResultRow's numbers in order; hidden
            // texts are left out of the comparison.
            for (int i = 0; i < 5; i++)
                Assert.Equal(board.ResultRow(i).Select(n => n.ToString()), board.showersRow[i].texts.Where(t => t.gameObject.activeSelf).Select(t => t.text));
            // A column with two or more true cells next to each other, dragged from the bottom.
            int x = Enumerable.Range(0, 5).First(i => board.matris[i, 0] && board.matris[i, 1]);
            // Covered cells are counted before the drag so that the cells opened by it can be
            // worked out afterwards.
            int covered = board.showers.Cast<PlaceController>().Count(p => p.state == PlaceController.Type.Fill);
            Assert.Null(Host.Drag(x, 0, x, 1));
            Assert.NotEqual(PlaceController.Type.Fill, board.showers[x, 0].state);
            Assert.NotEqual(PlaceController.Type.Fill, board.showers[x, 1].state);
            // Easy counts each cell once: the two dragged over and any that auto-complete with them.
            int opened = covered - board.showers.Cast<PlaceController>().Count(p => p.state == PlaceController.Type.Fill);
            // For example, 25 covered before and 22 after gives 3 opened, and the combo text must
            // read "3".
            Assert.Equal(opened.ToString(), GameManager.UI.hud.combo_txt.text);
            // ModeSwitch puts the board in the False state, and the screen text then shows mark
            // mode.
            Host.Click("ModeSwitch");
            Assert.Equal(GamePlayController.State.False, board.state);
            Assert.Contains("mode: mark", Host.Screen());
        }

        [Fact]
        public void FinishedRowAutoCompletesAndGreysItsClue()
        {
            Play.Start();
            Host.Click("Play");
            Host.Click("PlayLevel");
            var board = Play.Board;
            // Picks the first row that has at least one false cell and whose first cell is still
            // covered. Tapping only its true cells must then uncover the false ones as well.
            int y = Enumerable.Range(0, 5).First(j => Enumerable.Range(0, 5).Any(i => !board.matris[i, j]) && board.showers[0, j].state == PlaceController.Type.Fill);
            foreach (int i in Enumerable.Range(0, 5).Where(i => board.matris[i, y]))
                Host.Tap(i, y);
            Assert.All(Enumerable.Range(0, 5), i => Assert.NotEqual(PlaceController.Type.Fill, board.showers[i, y].state));
            // Only visible clue texts are checked; each must take the theme's colour for finished
            // numbers.
            Assert.All(board.showersRow[y].texts.Where(t => t.gameObject.activeSelf), t => Assert.Equal(ThemeManager.theme.falseNumberColor, t.color));

            // A clue row given more numbers than it has texts shows what fits and greys it all.
            var clue = board.showersRow[y];
            // The list is two longer than the row's texts. Show and HideShower are private, so
            // they are called by reflection, and HideShower gets a true flag for every number.
            var numbers = Enumerable.Repeat(1, clue.texts.Length + 2).ToList();
            typeof(ShowCountTrueController).GetMethod("Show", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(clue, new object[] { numbers });
            typeof(ShowCountTrueController).GetMethod("HideShower", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(clue, new object[] { numbers.Select(n => true).ToList() });
            clue.HideAllNumber();
            Assert.All(clue.texts, t => Assert.Equal(ThemeManager.theme.falseNumberColor, t.color));
            // A pool made with a count alone waits for its prefab.
            Assert.Equal(3, new LantaLin.Helper.ObjectPool<ShowCountTrueController>(3).Items.Length);
        }
    }
}
