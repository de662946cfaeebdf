// The start: what Unity would do when the game launches. Loads "Start", runs the frame loop, and reads
// commands from standard input, one a line, printing what changed on screen.
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static int Main(string[] args)
    {
        // The game-server stand-in on a free loopback port, keeping what it is sent beside the game's saved data.
        var server = new GameServer(0, null, Path.Combine(Application.persistentDataPath, "GameServer.json"));
        PlayerPrefs.SetString(HttpUrls.ServerSetting, server.Url);
        SceneTable.Register();
        SceneManager.LoadScene("Start");
        Engine.Tick();
        var host = new Host();
        Console.WriteLine(host.Run("screen"));
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // an event script's wait sleeps on a worker thread in real time: wait N lets N seconds of real time pass too
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length > 1 && words[0] == "wait" && double.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out double seconds) && seconds > 0)
            {
                Thread.Sleep(TimeSpan.FromSeconds(seconds));
            }
            string output = host.Run(line);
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
