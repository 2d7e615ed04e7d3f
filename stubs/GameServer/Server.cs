// Stand-in for the game's web server and IP-lookup service: answers on loopback from what it was sent and
// stored, kept in memory and, when a store file is given, in that file across restarts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public class Server : IDisposable
    {
        private static readonly string[] Keys = { "score_1", "score_2", "score_3", "score_4", "score_5" };

        private class User
        {
            public int Id;
            public string DeviceId;
            public string Token;
        }

        private class Entry
        {
            public int Game;
            public int UserId;
            public Record Record;
        }

        private class Stored
        {
            public List<User> Users;
            public List<Entry> Entries;
        }

        private class Record
        {
            public int[] Scores = new int[5];
            public DateTime UpdatedAt;
        }

        private readonly object gate = new object();
        private readonly List<User> users = new List<User>();
        private readonly Dictionary<(int game, int user), Record> records = new Dictionary<(int game, int user), Record>();
        private readonly HttpListener listener = new HttpListener();
        private string storeFile;

        public int Port { get; private set; }
        public string BaseUrl => "http://127.0.0.1:" + Port + "/";

        public static Server Start(string storeFile = null)
        {
            for (int attempt = 0; ; attempt++)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                var server = new Server { Port = ((IPEndPoint)probe.LocalEndpoint).Port, storeFile = storeFile };
                if (storeFile != null && File.Exists(storeFile))
                {
                    var stored = JsonConvert.DeserializeObject<Stored>(File.ReadAllText(storeFile));
                    server.users.AddRange(stored.Users);
                    foreach (var e in stored.Entries)
                    {
                        server.records[(e.Game, e.UserId)] = e.Record;
                    }
                }
                probe.Stop();
                server.listener.Prefixes.Add(server.BaseUrl);
                try
                {
                    server.listener.Start();
                }
                catch (HttpListenerException) when (attempt < 5)
                {
                    continue; // the port was taken between probe and start
                }
                new Thread(server.Loop) { IsBackground = true, Name = "GameServer" }.Start();
                return server;
            }
        }

        public void Dispose()
        {
            listener.Close();
        }

        private void Loop()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return; // stopped
                }
                ThreadPool.QueueUserWorkItem(_ => Handle(context));
            }
        }

        private void Handle(HttpListenerContext context)
        {
            int code;
            object reply;
            try
            {
                string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                lock (gate)
                {
                    code = Route(context.Request, body, out reply);
                    if (storeFile != null && context.Request.HttpMethod != "GET")
                    {
                        var entries = records.Select(r => new Entry { Game = r.Key.game, UserId = r.Key.user, Record = r.Value }).ToList();
                        File.WriteAllText(storeFile, JsonConvert.SerializeObject(new Stored { Users = users, Entries = entries }));
                    }
                }
            }
            catch (Exception e)
            {
                bool bad = e is JsonException || e is FormatException || e is InvalidCastException || e is ArgumentException || e is OverflowException;
                code = bad ? 422 : 500;
                reply = Failed((bad ? "invalid body: " : "server error: ") + e.Message);
            }
            try
            {
                byte[] bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(reply));
                context.Response.StatusCode = code;
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
            catch (Exception)
            {
                // The caller went away or the server was stopped.
            }
        }

        private int Route(HttpListenerRequest request, string body, out object reply)
        {
            string route = request.HttpMethod + " " + request.Url.AbsolutePath.TrimEnd('/');
            if (route == "GET /json")
            {
                reply = Lookup(request.RemoteEndPoint.Address);
                return 200;
            }
            if (route == "POST /auth/login/guest")
            {
                return Login(JObject.Parse(body), out reply);
            }
            if (route != "PUT /games/score" && route != "GET /games/leader-boards")
            {
                reply = Failed("not found");
                return 404;
            }
            string auth = request.Headers["Authorization"] ?? "";
            string token = auth.StartsWith("Bearer ") ? auth.Substring(7).Trim() : "";
            User user = users.FirstOrDefault(u => token != "" && u.Token == token);
            if (user == null)
            {
                reply = Failed("Unauthenticated");
                return 401;
            }
            if (route == "PUT /games/score")
            {
                return PutScore(user, JObject.Parse(body), out reply);
            }
            // The league parameter is accepted and ignored: each game has one board.
            var query = request.QueryString;
            int key = Array.IndexOf(Keys, query["order_by_key"] ?? "score_1");
            if (key < 0)
            {
                reply = Failed("order_by_key must be one of score_1..score_5");
                return 422;
            }
            int gameId = int.TryParse(query["game_id"], out int g) ? g : 0;
            int count = int.TryParse(query["count"], out int c) && c >= 0 ? c : 10;
            reply = new { status = "successful", message = "leader board", data = Board(user, gameId, count, key) };
            return 200;
        }

        private int Login(JObject sent, out object reply)
        {
            string device = (string)sent["device_id"];
            if (string.IsNullOrEmpty(device))
            {
                reply = Failed("The device_id field is required.");
                return 422;
            }
            int gameId = (int?)sent["game_id"] ?? 0;
            User user = users.FirstOrDefault(u => u.DeviceId == device);
            if (user == null)
            {
                string token = Convert.ToHexString(RandomNumberGenerator.GetBytes(24)).ToLowerInvariant();
                user = new User { Id = users.Count + 1, DeviceId = device, Token = token};
                users.Add(user);
            }
            var shown = new { id = user.Id, username = "guest" + user.Id, device_id = device, data = "" };
            reply = new { status = "successful", message = "logged in", data = new { access_token = user.Token, user = shown, game = new { id = gameId } } };
            return 200;
        }

        private int PutScore(User user, JObject sent, out object reply)
        {
            int gameId = (int?)sent["game_id"] ?? 0;
            if (!records.TryGetValue((gameId, user.Id), out var record))
            {
                records[(gameId, user.Id)] = record = new Record();
            }
            for (int i = 0; i < 5; i++)
            {
                record.Scores[i] = Math.Max(record.Scores[i], (int?)sent[Keys[i]] ?? 0);
            }
            record.UpdatedAt = DateTime.UtcNow;
            reply = new { status = "successful", message = "score saved", data = Board(user, gameId, 10, 0) };
            return 200;
        }

        private object Board(User caller, int gameId, int count, int key)
        {
            var ranked = records.Where(r => r.Key.game == gameId)
                .OrderByDescending(r => r.Value.Scores[key]).ThenBy(r => r.Key.user).ToList();
            var league = ranked.Take(count).Select(r => new JObject
            {
                ["user"] = new JObject { ["id"] = r.Key.user, ["username"] = "guest" + r.Key.user, ["data"] = "" },
                ["score_1"] = r.Value.Scores[0],
                [Keys[key]] = r.Value.Scores[key]
            }).ToList();
            DateTime updated = ranked.Count == 0 ? DateTime.UtcNow : ranked.Max(r => r.Value.UpdatedAt);
            int rank = ranked.FindIndex(r => r.Key.user == caller.Id) + 1;
            return new { league, updated_at = updated, userRank = rank };
        }

        private static object Lookup(IPAddress address)
        {
            address = address.IsIPv4MappedToIPv6 ? address.MapToIPv4() : address;
            byte[] b = address.GetAddressBytes();
            bool reserved = IPAddress.IsLoopback(address) || (b.Length == 4 &&
                (b[0] == 10 || (b[0] == 172 && b[1] >= 16 && b[1] <= 31) || (b[0] == 192 && b[1] == 168)));
            if (reserved)
            {
                return new { status = "fail", message = "reserved range", query = address.ToString() };
            }
            // No geography is made up: the other fields are left out, so they read as empty.
            return new { status = "success", query = address.ToString() };
        }

        private static object Failed(string message)
        {
            return new { status = "failed", message };
        }
    }
}
