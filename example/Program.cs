// The start: what Unity would do when the game launches. Loads "Start", runs the frame loop, and reads
// commands from standard input, one a line, printing what changed on screen.
using System;
using System.IO;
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
