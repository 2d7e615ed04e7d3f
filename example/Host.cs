// The host's part: typed commands a player gives (tap, drag, click, key, wait, menu, pause, quit)
// and the text screen of what a player sees.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using LantaLin.Currency;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    static readonly Dictionary<ShowAddCount, float> popups = new Dictionary<ShowAddCount, float>();

    /// <summary>Runs one frame and notes the "+N" popups that appeared in it.</summary>
    public static void Frame()
    {
        EngineHost.Frame();
        foreach (var go in EngineHost.Objects)
        {
            var popup = go.GetComponent<ShowAddCount>();
            if (popup != null && go.activeInHierarchy && !popups.ContainsKey(popup))
                popups[popup] = Time.time;
        }
    }

    public static void Wait(float seconds)
    {
        int frames = (int)Math.Ceiling(seconds / Time.deltaTime - 1e-4);
        for (int i = 0; i < frames; i++)
            Frame();
    }

    static GamePlayController Board => GameManager.Instance.GamePlay();

    static Vector3 CellOnScreen(int x, int y) => Camera.main.WorldToScreenPoint(Board.showers[x, y].transform.position);

    public static string Tap(int x, int y)
    {
        if (!Board.gameObject.activeInHierarchy)
            return "no board is open";
        if (x < 0 || y < 0 || x >= Board.size.x || y >= Board.size.y)
            return "no such cell";
        EngineHost.SetMouse(CellOnScreen(x, y), true);
        Frame();
        EngineHost.SetMouse(CellOnScreen(x, y), false);
        Frame();
        return null;
    }

    /// <summary>Presses on one cell, slides to another and holds until the finger's trail gets there, then lifts.</summary>
    public static string Drag(int x1, int y1, int x2, int y2)
    {
        if (!Board.gameObject.activeInHierarchy)
            return "no board is open";
        if (Math.Min(Math.Min(x1, y1), Math.Min(x2, y2)) < 0 || Math.Max(x1, x2) >= Board.size.x || Math.Max(y1, y2) >= Board.size.y)
            return "no such cell";
        EngineHost.SetMouse(CellOnScreen(x1, y1), true);
        Frame();
        float distance = Vector3.Distance(Board.showers[x1, y1].transform.position, Board.showers[x2, y2].transform.position);
        EngineHost.SetMouse(CellOnScreen(x2, y2), true);
        int frames = (int)Math.Ceiling(distance / (Board.speedMove * Time.deltaTime)) + 3;
        for (int i = 0; i < frames; i++)
            Frame();
        EngineHost.SetMouse(CellOnScreen(x2, y2), false);
        Frame();
        return null;
    }

    /// <summary>Clicks an active, interactable UI button by object name, or presses on a world object's collider.</summary>
    public static string Click(string name)
    {
        var button = EngineHost.Objects.Where(g => g.name == name && g.activeInHierarchy).Select(g => g.GetComponent<Button>()).FirstOrDefault(b => b != null);
        if (button != null)
        {
            if (!button.interactable || !button.enabled)
                return name + " is not interactable";
            button.onClick.Invoke();
            Frame();
            return null;
        }
        var box = EngineHost.Objects.Where(g => g.name == name && g.activeInHierarchy).Select(g => g.GetComponent<BoxCollider2D>()).FirstOrDefault(b => b != null);
        if (box == null)
            return "no active button or object named " + name;
        Vector3 point = Camera.main.WorldToScreenPoint(box.transform.position);
        EngineHost.SetMouse(point, true);
        Frame();
        EngineHost.SetMouse(point, false);
        Frame();
        return null;
    }

    public static string Key(string key)
    {
        if (!Enum.TryParse(key, true, out KeyCode code))
            return "no such key";
        EngineHost.PressKey(code);
        Frame();
        return null;
    }

    /// <summary>Runs an editor menu item ([ContextMenu]) of a scene object's script.</summary>
    public static string Menu(string objectName, string item)
    {
        foreach (var go in EngineHost.Objects.Where(g => g.name == objectName))
            foreach (var component in go.GetComponents<MonoBehaviour>())
                foreach (var method in component.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (method.GetCustomAttributes<ContextMenu>().Any(m => m.menuItem.Trim() == item.Trim()))
                    {
                        try
                        {
                            method.Invoke(component, null);
                        }
                        catch (TargetInvocationException e)
                        {
                            Debug.LogException(e.InnerException);
                        }
                        Frame();
                        return null;
                    }
        return "no menu item '" + item + "' on " + objectName;
    }

    /// <summary>The app goes to the background and comes back.</summary>
    public static void Pause()
    {
        EngineHost.SendMessage("OnApplicationFocus", false);
        EngineHost.SendMessage("OnApplicationPause", true);
        PlayerPrefs.Save();
        EngineHost.SendMessage("OnApplicationPause", false);
        EngineHost.SendMessage("OnApplicationFocus", true);
        Frame();
    }

    public static void Quit() => EngineHost.Quit();

    // ---- The screen

    public static string Screen()
    {
        var sb = new StringBuilder();
        var canvas = EngineHost.Objects.First(g => g.name == "Canvas");
        foreach (Transform child in canvas.transform)
            Widgets(child.gameObject, 0, sb);
        var board = Board;
        if (board.gameObject.activeInHierarchy)
            BoardText(board, sb);
        else if (GameManager.Season.gameObject.activeInHierarchy && GameManager.UI.selectLevel.gameObject.activeInHierarchy)
            MapText(GameManager.Season, sb);
        var sounds = EngineHost.Objects.SelectMany(g => g.GetComponents<AudioSource>()).Where(a => a.isPlaying && a.clip != null).Select(a => a.clip.name);
        if (sounds.Any())
            sb.AppendLine("playing: " + string.Join(", ", sounds));
        var shown = popups.Where(p => p.Key != null && p.Key.gameObject.activeInHierarchy && Time.time - p.Value <= 1f).Select(p => p.Key.text.text);
        if (shown.Any())
            sb.AppendLine("popups: " + string.Join(" ", shown.Select(t => "+" + t)));
        return sb.ToString().TrimEnd();
    }

    static void Widgets(GameObject go, int depth, StringBuilder sb)
    {
        if (!go.activeInHierarchy)
            return;
        string indent = new string(' ', depth * 2);
        var lines = new StringBuilder();
        var button = go.GetComponent<Button>();
        string text = go.GetComponent<Text>()?.text ?? go.GetComponent<TMP_Text>()?.text;
        if (string.IsNullOrEmpty(text) && go.GetComponent<Image>()?.sprite != null)
            text = "<" + go.GetComponent<Image>().sprite.name + ">";
        var hud = go.GetComponent<HUDController>();
        if (hud != null)
            lines.AppendLine(indent + "  hearts: " + string.Concat(hud.hearts.Select(h => h.GetBool("Fill") ? "♥" : "♡")) + " " + hud.extraLifeTxt.text + "  refill: " + hud.timerHeartTxt.text);
        if (button != null)
            sb.AppendLine(indent + "[" + go.name + "]" + (string.IsNullOrEmpty(text) ? "" : " " + text) + (button.interactable ? "" : " (disabled)"));
        else if (!string.IsNullOrEmpty(text))
            sb.AppendLine(indent + go.name + ": " + text);
        foreach (Transform child in go.transform)
            if (hud == null || !hud.hearts.Contains(child.GetComponent<Animator>()))
                Widgets(child.gameObject, depth + 1, lines);
        if (button == null && string.IsNullOrEmpty(text) && lines.Length > 0)
            sb.AppendLine(indent + go.name);
        sb.Append(lines);
    }

    static string Clue(TMP_Text text) => text.color == ThemeManager.theme.falseNumberColor ? "(" + text.text + ")" : text.text;

    static List<string> Clues(ShowCountTrueController shower)
        => shower.texts.Where(t => t.gameObject.activeSelf).Select(Clue).Reverse().ToList();

    static void BoardText(GamePlayController board, StringBuilder sb)
    {
        int n = board.size.x;
        string mode = board.state == GamePlayController.State.True ? "fill" : board.state == GamePlayController.State.False ? "mark" : "hint";
        sb.AppendLine("board " + n + "x" + n + "  mode: " + mode + "   (# covered, O opened, F flag, X wrong)   column clues top to bottom, row clues left to right");
        var columns = Enumerable.Range(0, n).Select(i => Clues(board.showersColum[i])).ToList();
        var rowClues = Enumerable.Range(0, n).Select(j => string.Join(" ", Clues(board.showersRow[j]))).ToList();
        int pad = Math.Max(8, rowClues.Max(r => r.Length) + 1);
        for (int k = 0; k < columns.Max(c => c.Count); k++)
            sb.AppendLine(new string(' ', pad + 5) + string.Concat(columns.Select(c => (k < c.Count ? c[k] : "").PadLeft(4))));
        sb.AppendLine(new string(' ', pad + 5) + string.Concat(Enumerable.Range(0, n).Select(i => i.ToString().PadLeft(4))));
        for (int j = n - 1; j >= 0; j--)
        {
            var row = Enumerable.Range(0, n).Select(i => board.showers[i, j].state switch
            {
                PlaceController.Type.Fill => "#",
                PlaceController.Type.Empety => "O",
                PlaceController.Type.Flag => "F",
                _ => "X",
            });
            sb.AppendLine(rowClues[j].PadLeft(pad) + " " + j.ToString().PadLeft(3) + " " + string.Concat(row.Select(c => c.PadLeft(4))));
        }
        if (board.photo.gameObject.activeInHierarchy)
            sb.AppendLine("picture: " + board.photo.sr.sprite?.name);
    }

    static void MapText(SeasonManager seasons, StringBuilder sb)
    {
        foreach (var season in seasons.seasons.Where(s => s.gameObject.activeInHierarchy))
        {
            sb.AppendLine(season.name + "  progress " + season.progesbar.text.text + (season.ani.GetBool("Show") ? "  (completed)" : ""));
            sb.AppendLine("  " + string.Join("  ", season.levels.Select(l => l.text.text.PadLeft(2) + ":" + l.type + " "
                + (l.lockSr.enabled ? "locked" : l.ani.GetBool("Show") ? "done" : "current"))));
        }
    }
}
