// The start: what Unity would do when the game launches. Loads "Start", runs the frame loop, and reads
// commands from standard input, one a line, printing what changed on screen.
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static int Main(string[] args)
    {
        // The game-server stand-in, keeping what it is sent beside the game's saved data, on the loopback port of the last
        // start when it is free (the level addresses the game keeps name it), else on a free one.
        string stateFile = Path.Combine(Application.persistentDataPath, "GameServer.json");
        GameServer server;
        try
        {
            // The saved setting's default gives port 0, which means a free port.
            server = new GameServer(new Uri(PlayerPrefs.GetString(HttpUrls.ServerSetting, "http://127.0.0.1:0/")).Port, null, stateFile);
        }
        catch (HttpListenerException)
        {
            server = new GameServer(0, null, stateFile);
        }
        // Saving the address lets the next start reuse the same port.
        PlayerPrefs.SetString(HttpUrls.ServerSetting, server.Url);
        SceneTable.Register();
        SceneManager.LoadScene("Start");
        // One frame lets the loaded scene start before the first screen is printed.
        Engine.Tick();
        var host = new Host();
        Console.WriteLine(host.Run("screen"));
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // an event script's wait sleeps on a worker thread in real time: wait N lets N seconds of real time pass too
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // The sleep happens before the command runs. A zero, negative or unparsable time
            // sleeps nothing and is left to Run to report.
            if (words.Length > 1 && words[0] == "wait" && double.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out double seconds) && seconds > 0)
            {
                Thread.Sleep(TimeSpan.FromSeconds(seconds));
            }
            string output = host.Run(line);
            // Either quit or a quit requested by the game ends the loop.
            if (output == null || Application.quitRequested)
            {
                break;
            }
            if (output.Length > 0)
            {
                Console.WriteLine(output);
            }
        }
        return 0;
    }
}
