// Engine stand-in: UnityEngine.Application (data folders and Quit).
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        // Stand-in only: where persistentDataPath points, before GAME_PERSISTENT_DATA_PATH.
        public static string persistentDataPathOverride;

        // Stand-in only: set by Quit(); the host ends its loop when it sees it.
        public static bool quitRequested;

        // persistentDataPathOverride, else GAME_PERSISTENT_DATA_PATH, else ~/.local/share/GameStandIn; created if missing.
        public static string persistentDataPath
        {
            get
            {
                string path = persistentDataPathOverride;
                if (string.IsNullOrEmpty(path))
                {
                    path = Environment.GetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH");
                }
                if (string.IsNullOrEmpty(path))
                {
                    string home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
                    path = Path.Combine(home, ".local", "share", "GameStandIn");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        // The StreamingAssets folder beside the build, created if missing (the game writes its capture there).
        public static string streamingAssetsPath => Directory.CreateDirectory(AppContext.BaseDirectory + "StreamingAssets").FullName;

        public static void Quit()
        {
            quitRequested = true;
        }
    }
}
