/*
 * Covers hearts, hints, the best combo and league, finishing levels and seasons, and leaving and
 * resuming a board, all by playing real boards through Host. The helpers share one board: Cell
 * finds a covered cell of a given truth, Mistake taps a true cell in mark mode, and Solve taps
 * every true cell that is still covered. StartAtLastLevel writes ObscuredPrefs into a new data
 * folder before Play.Start loads it, so a test can begin late in a season. Resume tests close the
 * game with Host.Pause and Play.Restart, or with EngineHost.Unload, and start again on the same
 * folder.
 */
using System;
using System.Linq;
using CodeStage.AntiCheat.Storage;
using LantaLin.Currency;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>Hearts, hints, best combo and league, finishing levels and seasons, leaving and resuming.</summary>
    public class ProgressTests
    {
        /// <summary>
        /// CountCurrency takes the currency enum cast to int.
        /// </summary>
        static uint Count(LantaLin.SpecialData.NameCurrency type) => CurrencyManager.Instance.CountCurrency((int)type);
        static uint Hearts => Count(LantaLin.SpecialData.NameCurrency.Heart);
        /// <summary>
        /// Counts the heart icons apart from the heart currency, so tests can check that both
        /// agree.
        /// </summary>
        static int HeartIcons => GameManager.UI.hud.hearts.Count(h => h.GetBool("Fill"));

        static void OpenBoard()
        {
            Host.Click("Play");
            Host.Click("PlayLevel");
        }

        /// <summary>
        /// Scans n from 0 to width·height−1 and maps it to (n % width, n / width), so row 0 comes
        /// first, left to right; with width 5, n = 7 gives (2, 1). Throws if no covered cell of
        /// that truth is left.
        /// </summary>
        static (int, int) Cell(bool truth) => Enumerable.Range(0, Play.Board.size.x * Play.Board.size.y)
            .Select(n => (n % Play.Board.size.x, n / Play.Board.size.x))
            .First(c => Play.Board.matris[c.Item1, c.Item2] == truth && Play.Board.showers[c.Item1, c.Item2].state == PlaceController.Type.Fill);

        /// <summary>A mistake: mark mode on a true cell.</summary>
        static void Mistake()
        {
            // Marking a true cell is what costs a heart (see the first test). The mode is switched
            // back so that later taps reveal cells again.
            Host.Click("ModeSwitch");
            var (x, y) = Cell(true);
            Host.Tap(x, y);
            Host.Click("ModeSwitch");
        }

        /// <summary>
        /// Rows form the outer loop; each cell's state is read at the moment it is reached, so
        /// cells that an earlier tap auto-completed are skipped.
        /// </summary>
        static void Solve()
        {
            var board = Play.Board;
            for (int j = 0; j < board.size.y; j++)
                for (int i = 0; i < board.size.x; i++)
                    if (board.matris[i, j] && board.showers[i, j].state == PlaceController.Type.Fill)
                        Host.Tap(i, j);
        }

        /// <summary>Starts on a saved game that is at the last level of the given season.</summary>
        static void StartAtLastLevel(int season, int levelSeason, int level)
        {
            // The data folder is pointed at a new one before the prefs are written, and they are
            // saved, so Play.Start on that same folder loads them.
            Application.dataFolderSetting = Play.NewFolder();
            ObscuredPrefs.SetInt("Season", season);
            ObscuredPrefs.SetInt("levelSeason", levelSeason);
            ObscuredPrefs.SetInt("level", level);
            PlayerPrefs.Save();
            Play.Start(Application.dataFolderSetting);
        }

        [Fact]
        public void MistakeCostsAHeartThatRefillsOnTimerAndForTimeAway()
        {
            Play.Start();
            OpenBoard();
            // A correct tap comes first so the combo is above zero before the mistake sets it to
            // "0". The two Cell calls return the same cell because nothing changes between them.
            Host.Tap(Cell(true).Item1, Cell(true).Item2);
            Mistake();
            Assert.Equal(4u, Hearts);
            Assert.Equal(4, HeartIcons);
            Assert.Equal("0", GameManager.UI.hud.combo_txt.text);
            Assert.Equal(1, PlayerPrefs.GetInt("Hs"));
            Host.Wait(1);
            // After 1 s the timer reads 00:18 or 00:19, which fits a refill period of about 20 s;
            // waiting 19.1 s more (20.1 s in all) brings the fifth heart back, and the timer shows
            // its full text.
            Assert.Matches("^00:1[89]$", GameManager.UI.hud.timerHeartTxt.text);
            Host.Wait(19.1f);
            Assert.Equal(5u, Hearts);
            Assert.Equal("پر", GameManager.UI.hud.timerHeartTxt.text);

            // Three more mistakes leave two hearts. Four refills would make six, but the count
            // must stop at five.
            Mistake();
            Mistake();
            Mistake();
            Host.Pause();
            // The game was closed 90 seconds ago: four refill periods have passed, with room for three.
            ObscuredPrefs.SetString("Time", JsonConvert.SerializeObject(DateTime.Now.AddSeconds(-90)));
            // Unlike Play.Restart, no Host.Quit runs between writing the back-dated "Time" and
            // starting again.
            EngineHost.Unload();
            Play.Start(Application.dataFolderSetting);
            Assert.Equal(5u, Hearts);
        }

        [Fact]
        public void WithNoHeartsATapOpensTheBuyPrompt()
        {
            Play.Start();
            OpenBoard();
            // Five mistakes use up all five starting hearts. The next tap must leave the cell
            // covered and open the message box with the expected text.
            for (int i = 0; i < 5; i++)
                Mistake();
            Assert.Equal(0u, Hearts);
            var (x, y) = Cell(true);
            Host.Tap(x, y);
            Assert.Equal(PlaceController.Type.Fill, Play.Board.showers[x, y].state);
            Assert.True(GameManager.UI.messageBox.gameObject.activeSelf);
            Assert.Equal("جان کافی نیست", GameManager.UI.messageBox.messageTxt.text);
        }

        [Fact]
        public void HintRevealsTruthAndSpendsOneUntilNoneLeft()
        {
            Play.Start();
            OpenBoard();
            // Cell(n != 1) picks a true, then a false, then a true cell, so a hint must uncover
            // both kinds without an explosion. The hint count goes 2, 1, 0 from three, and no
            // heart is spent.
            for (int n = 0; n < 3; n++)
            {
                Host.Click("Hint");
                Assert.Equal(GamePlayController.State.Hint1, Play.Board.state);
                var (x, y) = Cell(n != 1);
                Host.Tap(x, y);
                Assert.NotEqual(PlaceController.Type.Fill, Play.Board.showers[x, y].state);
                Assert.NotEqual(PlaceController.Type.Explotion, Play.Board.showers[x, y].state);
                Assert.Equal(GamePlayController.State.True, Play.Board.state);
                Assert.Equal((2 - n).ToString(), GameManager.UI.hud.countHintTxt.text);
            }
            Assert.Equal(5u, Hearts);
            // With no hints left, the click does not enter the hint state; it opens the message
            // box.
            Host.Click("Hint");
            Assert.Equal(GamePlayController.State.True, Play.Board.state);
            Assert.True(GameManager.UI.messageBox.gameObject.activeSelf);
        }

        [Fact]
        public void NewBestAfterMistakePlaysEffectAndLeagueRisesWithBest()
        {
            Play.Start();
            OpenBoard();
            // After the mistake sets the combo to zero, one correct tap is a new best: the effect
            // plays, the best text equals the combo, and the league is bronze.
            Mistake();
            Host.Tap(Cell(true).Item1, Cell(true).Item2);
            Assert.True(Play.Board.highScoreEffect.activeSelf);
            Assert.Equal("Best", GameManager.UI.hud.bestComboAni.state);
            Assert.Equal(GameManager.UI.hud.combo_txt.text, GameManager.UI.hud.bestRecord_txt.text);
            Assert.Equal("<bronze>", "<" + GameManager.UI.hud.leageImage_img.sprite.name + ">");

            // A new install with the two stored values set to 99 starts at multiplier 1x, and a
            // single correct tap must raise the league to silver and the multiplier to 2x.
            Application.dataFolderSetting = Play.NewFolder();
            ObscuredPrefs.SetInt("dwadawdawd212123as", 99);
            ObscuredPrefs.SetInt("dlwqfonoiwqnfhqu", 99);
            PlayerPrefs.Save();
            Play.Start(Application.dataFolderSetting);
            OpenBoard();
            Assert.Equal("1x", GameManager.UI.hud.multiplie_txt.text);
            Host.Tap(Cell(true).Item1, Cell(true).Item2);
            Assert.Equal("<silver>", "<" + GameManager.UI.hud.leageImage_img.sprite.name + ">");
            Assert.Equal("2x", GameManager.UI.hud.multiplie_txt.text);
        }

        [Fact]
        public void FinishingALevelPaysShowsResultDoublesAfterVideoAndMovesMapOn()
        {
            Play.Start();
            OpenBoard();
            uint gems = Count(LantaLin.SpecialData.NameCurrency.Gem);
            // The true cells are counted before solving; every payout check below is a multiple of
            // this count.
            int trueCells = Play.Board.matris.Cast<bool>().Count(t => t);
            Solve();
            // The wait lets the end-of-level sequence finish. With 12 true cells, for example,
            // gems rise by 24 here and by 36 in all after Double.
            Host.Wait(4);
            // One coin per correct tap, then the level's reward per true cell.
            Assert.Equal(gems + 2 * (uint)trueCells, Count(LantaLin.SpecialData.NameCurrency.Gem));
            // A board solved without mistakes must end with no cell in the explosion state.
            Assert.DoesNotContain(Play.Board.showers.Cast<PlaceController>(), p => p.state == PlaceController.Type.Explotion);
            Assert.Equal("+" + trueCells, GameManager.UI.resultPage.count_txt.text);
            Assert.True(Play.Board.photo.gameObject.activeSelf);
            // A picture whose renderer sits on a scaled child starts its move from that scale.
            var picture = new GameObject("Picture").AddComponent<PhotoController>();
            picture.sr = new GameObject("Sprite").AddComponent<SpriteRenderer>();
            picture.sr.transform.parent = picture.transform;
            // The sprite starts at scale 2 and is born toward scale 1, so after one frame its x
            // scale must still lie between 1.9 and 2.
            picture.SetPos(Vector2.zero, Vector2.one * 2);
            picture.Born(new Vector2(10, 0), Vector2.one);
            Host.Frame();
            Assert.InRange(picture.sr.transform.localScale.x, 1.9f, 2f);
            Host.Click("Double");
            Host.Wait(4);
            Assert.Equal(gems + 3 * (uint)trueCells, Count(LantaLin.SpecialData.NameCurrency.Gem));
            // The map moves on to level 2, and its progress reads 4/1.
            Assert.Equal("مرحله2", GameManager.UI.selectLevel.title_txt.text);
            string screen = Host.Screen();
            Assert.Contains("progress 4/1", screen);
            Assert.Contains("1:Easy done   2:Normal current", screen);
        }

        [Fact]
        public void FinishingASeasonOffersRewardThenNextSeasonThenEndScreen()
        {
            // Saved at season 0, levelSeason 3, level 3, the board is the fourth level of the
            // first season; after Continue, the map title turns to the reward title.
            StartAtLastLevel(0, 3, 3);
            OpenBoard();
            Solve();
            Host.Wait(4);
            Host.Click("Continue");
            Host.Wait(4);
            Assert.Equal("دریافت جایزه", GameManager.UI.selectLevel.title_txt.text);
            Assert.Contains("4:Hard done", Host.Screen());
            Host.Click("PlayLevel");
            // The first Claim does not pay; the reward page count is read with its '+' stripped,
            // and only the second Claim adds that amount to the gems.
            Host.Click("Claim");
            uint gems = Count(LantaLin.SpecialData.NameCurrency.Gem);
            uint reward = uint.Parse(GameManager.UI.rewardPage.countReward_txt.text.TrimStart('+'));
            Host.Click("Claim");
            Assert.Equal(gems + reward, Count(LantaLin.SpecialData.NameCurrency.Gem));
            Host.Wait(4);
            // The camera must have moved one season's distance on x (to three decimal places),
            // showing season 2 with level 5 current.
            Assert.Equal(GameManager.Season.distanceX, Camera.main.transform.position.x, 3);
            Assert.Contains("Season2  progress 3/0", Host.Screen());
            Assert.Contains("5:Normal current", Host.Screen());

            // Finishing the last level of the second season leads from PlayLevel to the end screen
            // instead of a new season.
            StartAtLastLevel(1, 2, 6);
            OpenBoard();
            Solve();
            Host.Wait(4);
            Host.Click("Continue");
            Host.Wait(4);
            Assert.Contains("7:Easy done", Host.Screen());
            Host.Click("PlayLevel");
            Host.Wait(2);
            Assert.True(EngineHost.Objects.First(g => g.name == "EndScreen").activeSelf);
        }

        [Fact]
        public void BackSavesBoardAndPlayOrRestartRestoresIt()
        {
            Play.Start();
            OpenBoard();
            Host.Tap(Cell(true).Item1, Cell(true).Item2);
            Mistake();
            // Cell states and the solution are saved so that both Back and a full restart can be
            // checked to bring back the same board, not a new one.
            var states = Play.Board.showers.Cast<PlaceController>().Select(p => p.state).ToList();
            var solution = Play.Board.matris.Cast<bool>().ToList();
            Host.Click("Back");
            Assert.False(Play.Board.gameObject.activeSelf);
            Assert.True(GameManager.UI.selectLevel.gameObject.activeSelf);
            Host.Click("PlayLevel");
            Assert.Equal(solution, Play.Board.matris.Cast<bool>());
            Assert.Equal(states, Play.Board.showers.Cast<PlaceController>().Select(p => p.state));
            Host.Pause();
            Play.Restart();
            // The lost heart must survive the restart as well.
            Assert.Equal(4u, Hearts);
            OpenBoard();
            Assert.Equal(solution, Play.Board.matris.Cast<bool>());
            Assert.Equal(states, Play.Board.showers.Cast<PlaceController>().Select(p => p.state));

            // Closed after the last cell but before the end sequence: the restored board still ends.
            Solve();
            // Restarting right after Solve, with no wait, closes the game before the end sequence
            // runs; waiting after reopening must still show the result page.
            Play.Restart();
            OpenBoard();
            Host.Wait(4);
            Assert.True(GameManager.UI.resultPage.gameObject.activeSelf);
        }
    }
}
