using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Runs the game as the example joins it: a fresh data folder, the server stand-in, the scene.</summary>
    public static class Play
    {
        static readonly GameServer.Server server = GameServer.Server.Start();
        public static readonly List<string> Log = new List<string>();

        static Play()
        {
            UnityWebRequest.hostMap["games-hub.example"] = server.BaseUrl;
            UnityWebRequest.hostMap["ip-api.com"] = server.BaseUrl;
            Debug.output = line => Log.Add(line);
        }

        public static string NewFolder() => Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

        /// <summary>Starts the game on a new install, or on the given data folder to resume it.</summary>
        public static void Start(string folder = null)
        {
            Application.dataFolderSetting = folder ?? NewFolder();
            Log.Clear();
            // Boards are random; a fixed seed makes each run of a test play the same board.
            UnityEngine.Random.InitState(7);
            GameScene.Load();
            Host.Frame();
        }

        /// <summary>Closes the game as a player would and starts it again on the same data.</summary>
        public static void Restart()
        {
            Host.Quit();
            EngineHost.Unload();
            Start(Application.dataFolderSetting);
        }

        public static GamePlayController Board => GameManager.Instance.GamePlay();
    }
}
