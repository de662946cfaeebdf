// The start: what Unity would do when the game launches. Loads "Start", runs the frame loop, and reads
// commands from standard input, one a line, printing what changed on screen.
using System;
using System.IO;
using System.Net;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static int Main(string[] args)
    {
        // The game-server stand-in, keeping what it is sent beside the game's saved data, on the loopback port of the last
        // start when it is free (the level addresses the game keeps name it), else on a free one.
        string state = Path.Combine(Application.persistentDataPath, "GameServer.json");
        GameServer server;
        try
        {
            server = new GameServer(new Uri(PlayerPrefs.GetString(HttpUrls.ServerSetting, "http://127.0.0.1:0/")).Port, null, state);
        }
        catch (HttpListenerException)
        {
            server = new GameServer(0, null, state);
        }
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
