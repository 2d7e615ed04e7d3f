// The host's part: starts the game server stand-in, loads the scene, then reads commands, one a line.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

public static class Program
{
    /// <summary>
    /// Returned for unknown commands and for missing or malformed arguments.
    /// </summary>
    const string Help = "commands: tap X Y | drag X1 Y1 X2 Y2 | click NAME | key K | wait SECONDS | menu OBJECT ITEM | pause | quit | screen";

    public static void Main()
    {
        Directory.CreateDirectory(Application.dataFolderSetting);
        using var server = GameServer.Server.Start(Path.Combine(Application.dataFolderSetting, "server.json"));
        UnityWebRequest.hostMap["games-hub.example"] = server.BaseUrl;
        UnityWebRequest.hostMap["ip-api.com"] = server.BaseUrl;
        Console.WriteLine("data folder: " + Application.dataFolderSetting);
        GameScene.Load();
        Host.Frame();
        Console.WriteLine(Help);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Empty entries are dropped, so repeated spaces make no empty words and a blank line
            // gives zero words.
            var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                continue;
            if (words[0] == "quit")
                break;
            // Run returns null for wait, for pause and when a menu split succeeds; these print an
            // empty line.
            Console.WriteLine(Run(words) ?? "");
        }
        // Reached on "quit" or when ReadLine returns null at end of input.
        Host.Quit();
    }

    static string Run(string[] w)
    {
        try
        {
            switch (w[0])
            {
                case "tap": return Host.Tap(int.Parse(w[1]), int.Parse(w[2]));
                case "drag": return Host.Drag(int.Parse(w[1]), int.Parse(w[2]), int.Parse(w[3]), int.Parse(w[4]));
                case "click": return Host.Click(w[1]);
                case "key": return Host.Key(w[1]);
                // The invariant culture makes "0.5" parse the same under any locale.
                case "wait": Host.Wait(float.Parse(w[1], CultureInfo.InvariantCulture)); return null;
                case "menu": return Menu(w);
                case "pause": Host.Pause(); return null;
                case "screen": return Host.Screen();
                default: return Help;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
        {
            return Help;
        }
    }

    /// <summary>Object names may have spaces (Main Camera): tries each split of the words into object and item.</summary>
    static string Menu(string[] w)
    {
        string result = Help;
        // For "menu Main Camera Copy", i=2 tries "Main"/"Camera Copy", then i=3 tries "Main
        // Camera"/"Copy". The loop stops at the first null from Host.Menu, otherwise it returns
        // the last try's result, or Help if there are fewer than three words.
        for (int i = 2; i < w.Length; i++)
            if ((result = Host.Menu(string.Join(" ", w, 1, i - 1), string.Join(" ", w, i, w.Length - i))) == null)
                break;
        return result;
    }
}
