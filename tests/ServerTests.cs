using System.Linq;
using System.Net;
using System.Net.Sockets;
using Dalsaza.system.Server;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;

namespace Tests
{
    public class ServerTests
    {
        static LeaderBord Bord => GameCenter.instance.leaderBord;

        /// <summary>
        /// Returns the name, score and rank texts in that order, so index 1 is the score and index
        /// 2 the rank.
        /// </summary>
        static string[] Row(LeaderBordShower r) => new[] { r.name_txt.text, r.score_txt.text, r.rank_txt.text };

        /// <summary>Opens the leaderboard and returns the shown rows, then the player's own row.</summary>
        static (string[][] rows, string[] me) ShowLeaderBord()
        {
            // The short wait lets the request finish before the panel and the active pooled rows
            // are read; rows come back in pool order.
            Host.Menu("GameCenter", "Show Leader Bord");
            Host.Wait(0.1f);
            Assert.Contains("LeaderBordPanel", Host.Screen());
            var rows = Bord.poolShower.Items.Where(r => r.gameObject.activeSelf).Select(Row).ToArray();
            return (rows, Row(Bord.userShower));
        }

        static int FreePort()
        {
            // Port 0 makes the OS pick a free port. The listener is stopped at once, so
            // connections to that port are then refused.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>
        /// Substring(9) skips the nine characters of "HScore : ". Last throws if no such line was
        /// logged.
        /// </summary>
        static int SentScore() => int.Parse(Play.Log.Last(l => l.StartsWith("HScore : ")).Substring(9));

        [Fact]
        public void GuestSignsInOnce_AndLeaderBordShowsRankedRowsAndMe()
        {
            Play.Start();
            Host.Wait(0.1f);
            // The first start registers the guest, stores a non-empty token and logs "Key
            // updated". After a restart (which clears the log) the line must not come back and the
            // token must be unchanged.
            string token = PlayerPrefs.GetString("ldknawoin_159");
            Assert.NotEmpty(token);
            Assert.Contains("Key updated", Play.Log);
            Play.Restart();
            Host.Wait(0.1f);
            Assert.DoesNotContain("Key updated", Play.Log);
            Assert.Equal(token, PlayerPrefs.GetString("ldknawoin_159"));

            // The menu label has a trailing space, which must match. The player's row must show
            // "ME" and 500, and row rank−1 must hold the sent score; rank 3, for example, is
            // rows[2].
            Host.Menu("GameCenter", "Send Score ");
            Host.Wait(0.1f);
            var (rows, me) = ShowLeaderBord();
            Assert.Equal("ME", me[0]);
            Assert.Equal("500", me[1]);
            int rank = int.Parse(me[2]);
            Assert.Equal(SentScore().ToString(), rows[rank - 1][1]);
            // Ranks must run 1..n down the rows, and scores must not rise from one row to the
            // next.
            Assert.Equal(Enumerable.Range(1, rows.Length).Select(i => i.ToString()), rows.Select(r => r[2]));
            var scores = rows.Select(r => int.Parse(r[1])).ToList();
            Assert.Equal(scores.OrderByDescending(s => s), scores);

            // A pooled row shown again for a user with data gets that user's name.
            Bord.poolShower.Items[0].Show(new LeaderBord.LeagueLeaderBord { user = new LeaderBord.UserLeaderBord { username = "guest9", data = "{}" } }, 1);
            Assert.Equal("guest9", Bord.poolShower.Items[0].name_txt.text);

            // A best above the top league's upper bound counts as the top league.
            Bord.leages[^1].score = new Vector2Int(2000, 10000);
            // 20000 is above the top league's new upper bound of 10000, yet the league must be
            // Diamond and the loading panel must close.
            Bord.ShowLeaderBord(20000, LeaderBord.ScoreType.score_1);
            Host.Wait(0.1f);
            Assert.Equal("Diamond", Bord.leage.name);
            Assert.False(Bord.loading_Panel.activeSelf);
        }

        [Fact]
        public void ServerUnreachable_SignInAndLeaderBordEndWithoutHanging()
        {
            string before = UnityWebRequest.hostMap["games-hub.example"];
            // With nothing listening, sign-in must end not loading and not registered; sending a
            // score and opening the leaderboard must not leave the loading panel up or log an
            // exception.
            UnityWebRequest.hostMap["games-hub.example"] = "http://127.0.0.1:" + FreePort();
            try
            {
                Play.Start();
                Host.Wait(0.1f);
                Assert.False(GameCenter.loading);
                Assert.False(GameCenter.IsRegister);
                Host.Menu("GameCenter", "Send Score ");
                Host.Menu("GameCenter", "Show Leader Bord");
                Host.Wait(0.1f);
                Assert.False(Bord.loading_Panel.activeSelf);
                Assert.DoesNotContain(Play.Log, l => l.StartsWith("Exception"));
            }
            finally
            {
                UnityWebRequest.hostMap["games-hub.example"] = before;
            }
        }

        [Fact]
        public void ComboDropAfterNewBest_SendsBestToLeaderBord()
        {
            Play.Start();
            Host.Wait(0.1f);
            Host.Click("Play");
            Host.Click("PlayLevel");
            var board = Play.Board;
            // Cells are listed column by column, since x is the outer loop. Two correct taps make
            // the best non-zero, and a wrong tap then drops the combo to "0" and sends the best.
            var cells = from x in Enumerable.Range(0, board.size.x) from y in Enumerable.Range(0, board.size.y) select (x, y);
            foreach (var (x, y) in cells.Where(c => board.matris[c.x, c.y]).Take(2))
                Host.Tap(x, y);
            string best = GameManager.UI.hud.bestRecord_txt.text;
            Assert.NotEqual("0", best);
            var (wx, wy) = cells.First(c => !board.matris[c.x, c.y] && board.showers[c.x, c.y].state == PlaceController.Type.Fill);
            Host.Tap(wx, wy);
            Host.Wait(0.1f);
            Assert.Equal("0", GameManager.UI.hud.combo_txt.text);
            Assert.Equal(best, SentScore().ToString());
            var (rows, me) = ShowLeaderBord();
            // The leaderboard row at the player's rank must show that sent best.
            Assert.Equal(best, rows[int.Parse(me[2]) - 1][1]);
        }

        [Fact]
        public void CheckCountry_LogsReservedRangeAndCallsBack()
        {
            Play.Start();
            var ads = Object.FindObjectOfType<AdsHandler>();
            AdsHandler.CountryData got = null;
            ads.StartCoroutine(ads.CheckCountry(d => got = d));
            Host.Wait(0.1f);
            Assert.Equal("fail", got.status);
            Assert.Equal("127.0.0.1", got.query);
            Assert.Contains(Play.Log, l => l.Contains("\"reserved range\""));
        }

        [Fact]
        public void CheckCountry_RequestFails_LogsErrorAndCallsNothing()
        {
            Play.Start();
            string before = UnityWebRequest.hostMap["ip-api.com"];
            // When the lookup cannot connect, the callback must never run, and the connection
            // error text is logged instead.
            UnityWebRequest.hostMap["ip-api.com"] = "http://127.0.0.1:" + FreePort();
            try
            {
                var ads = Object.FindObjectOfType<AdsHandler>();
                bool called = false;
                ads.StartCoroutine(ads.CheckCountry(d => called = true));
                Host.Wait(0.1f);
                Assert.False(called);
                Assert.Contains("Cannot connect to destination host", Play.Log);
            }
            finally
            {
                UnityWebRequest.hostMap["ip-api.com"] = before;
            }
        }
    }
}
