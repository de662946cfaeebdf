// The host's typed commands and the screen it prints. Each command runs, then the frame loop runs a few frames.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;

public class Host
{
    private List<string> lastScreen = new List<string>();

    /// <summary>
    /// This runs once, before the first Host exists, so the describers and hiders are in place for
    /// the first screen.
    /// </summary>
    static Host()
    {
        UiCommands.Register();
        EditorScreen.Register();
        PlayScreen.Register();
    }

    /// <summary>Finds an active object by its hierarchy path from a root, e.g. "Canvas_UserLogin/panel_login/btn_login";
    /// a part "name#n" is the n-th active child of that name (from 1), for lists of like items.</summary>
    public static GameObject FindPath(string path)
    {
        string[] parts = path.Split('/');
        // Several roots may share a name: when the path fails under one, the next is tried.
        foreach (GameObject root in Engine.RootObjects())
        {
            if (root.name == parts[0] && root.activeInHierarchy)
            {
                Transform found = root.transform;
                for (int i = 1; i < parts.Length && found != null; i++)
                {
                    int hash = parts[i].LastIndexOf('#');
                    // The split is at the last '#'. "row#2" skips one match. "#0" or a negative
                    // number skips nothing and gives the first. A number that doesn't parse throws
                    // FormatException, which Run reports as a bad command.
                    found = hash < 0 ? found.Cast<Transform>().FirstOrDefault(c => c.name == parts[i] && c.gameObject.activeSelf) : found.Cast<Transform>()
                        .Where(c => c.name == parts[i].Substring(0, hash) && c.gameObject.activeSelf)
                        .Skip(int.Parse(parts[i].Substring(hash + 1)) - 1).FirstOrDefault();
                }
                if (found != null)
                {
                    return found.gameObject;
                }
            }
        }
        return null;
    }

    /// <summary>Runs one command line; returns what to print, or null on quit.</summary>
    public string Run(string line)
    {
        // There are at most three words, and the third keeps its spaces: "type field hello world"
        // gives "type", "field", "hello world".
        string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return "";
        }
        string command = words[0].ToLowerInvariant();
        try
        {
            switch (command)
            {
                case "quit":
                    return null;
                case "screen":
                    // The count is taken before the frame, so requests answered during it are
                    // still waited on.
                    int answered = WebRequests.Finished;
                    Engine.Tick();
                    FinishRequests(answered);
                    lastScreen = ScreenLines();
                    return string.Join("\n", lastScreen);
                case "wait":
                    Engine.Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
                    return Changes();
                case "key":
                    // The key is down for exactly one frame.
                    Input.SetKey(ParseKey(words[1]), true);
                    Engine.Tick();
                    Input.SetKey(ParseKey(words[1]), false);
                    return Settle();
                case "hold":
                    Input.SetKey(ParseKey(words[1]), true);
                    return Settle();
                case "release":
                    Input.SetKey(ParseKey(words[1]), false);
                    return Settle();
                case "click":
                case "press":
                case "lift":
                case "type":
                case "toggle":
                case "tap":
                case "drag":
                case "swipe":
                    string error = Interact(command, words);
                    // An error replaces the screen changes.
                    return error ?? Settle();
                default:
                    return "unknown command: " + command;
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
        {
            return "bad command: " + line + " (" + e.Message + ")";
        }
    }

    /// <summary>The UI and pointer commands; null when done, else what went wrong.</summary>
    private static string Interact(string command, string[] words)
    {
        return command == "tap" ? PointerCommands.Tap(words) : command == "swipe" ? PointerCommands.Swipe(words) : command == "drag" ? DragCommand.Run(words) : UiCommands.Run(command, words);
    }

    private static KeyCode ParseKey(string name)
    {
        return (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
    }

    private string Settle()
    {
        int answered = WebRequests.Finished;
        Engine.Tick(3);
        FinishRequests(answered);
        return Changes();
    }

    /// <summary>Lets the web requests in flight finish (real time, up to 10 s each round), running frames for what
    /// answers them, until none is in flight and none was answered since the count given without frames after it.</summary>
    public static void FinishRequests(int answered)
    {
        // The loop goes on while anything finished since the last count, because a reply's
        // handlers may start new requests in the frames run. A timeout stops the waiting.
        while (WebRequests.InFlight > 0 || WebRequests.Finished != answered)
        {
            answered = WebRequests.Finished;
            if (!WebRequests.WaitAll(10000))
            {
                break;
            }
            Engine.Tick(3);
        }
    }

    /// <summary>The screen lines that are new since the last print.</summary>
    private string Changes()
    {
        List<string> now = ScreenLines();
        // A line that also appeared on the previous screen is not printed, even if it moved. Lines
        // that vanished are not reported.
        var previous = new HashSet<string>(lastScreen);
        lastScreen = now;
        return string.Join("\n", now.Where(l => !previous.Contains(l)));
    }

    /// <summary>The active root objects and what they show, one line each, indented by depth.</summary>
    public static List<string> ScreenLines()
    {
        var lines = new List<string>();
        foreach (GameObject root in Engine.RootObjects().Where(r => r.activeInHierarchy))
        {
            Describe(root.transform, 0, lines);
        }
        return lines;
    }

    private static void Describe(Transform t, int depth, List<string> lines)
    {
        if (!t.gameObject.activeInHierarchy || ScreenText.IsHidden(t.gameObject))
        {
            return;
        }
        string shown = ScreenText.Describe(t.gameObject);
        int start = lines.Count;
        foreach (Transform child in t)
        {
            // An object below the root that shows nothing adds no indent: its children stay at its
            // depth.
            Describe(child, shown == null && depth > 0 ? depth : depth + 1, lines);
        }
        // A silent object prints no line of its own. A root still prints its name when something
        // under it printed, inserted ahead of its children.
        if (shown != null || depth == 0 && lines.Count > start)
        {
            lines.Insert(start, new string(' ', depth * 2) + t.name + (string.IsNullOrEmpty(shown) ? "" : ": " + shown));
        }
    }
}

/// <summary>What one object shows on screen; the UI parts of the stand-in add their describers.</summary>
public static class ScreenText
{
    public static readonly List<Func<GameObject, string>> Describers = new List<Func<GameObject, string>>();

    /// <summary>Tests for an object that shows nothing of itself or its children (a disabled canvas, a faded-out group).</summary>
    public static readonly List<Func<GameObject, bool>> Hiders = new List<Func<GameObject, bool>>();

    public static bool IsHidden(GameObject go)
    {
        // One hider is enough to hide the object and all under it.
        return Hiders.Any(hidden => hidden(go));
    }

    public static string Describe(GameObject go)
    {
        string shown = null;
        foreach (Func<GameObject, string> describer in Describers)
        {
            string part = describer(go);
            if (part != null)
            {
                // The parts are joined with spaces in registration order. The result is null only
                // when no describer had anything.
                shown = shown == null ? part : shown + " " + part;
            }
        }
        return shown;
    }
}
