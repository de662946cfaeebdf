// The host's part of what Unity's scene files would hold: for each scene name the code loads, the root objects
// of that scene, as prefab descriptions under Resources/Scenes/<scene>/.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class SceneTable
{
    /// <summary>Each scene's root objects, by prefab path; a path whose description is not there yet is passed over.</summary>
    public static readonly Dictionary<string, string[]> Scenes = new Dictionary<string, string[]>
    {
        { "Start", new[] { "Scenes/Start/GameCenter", "Scenes/Start/AudioManager", "Scenes/EventSystem", "Windows/Canvas_UserLogin", "Windows/Canvas_Tip" } },
        { "Loading", new[] { "Scenes/EventSystem", "Scenes/Loading/Canvas_Loading" } },
        { "Main", new[] { "Scenes/EventSystem", "Windows/Canvas_Tip", "Scenes/Main/Canvas_newMain", "Windows/Canvas_MainSet", "Windows/Canvas_Main",
            "Windows/Canvas_AllLevel", "Windows/Canvas_MineLevel", "Windows/Canvas_MineUpLoad", "Windows/Canvas_Rank", "Windows/Canvas_Achievement",
            "Windows/Canvas_Email", "Windows/Canvas_Store", "Windows/Canvas_Character" } },
        { "EditScene", new[] { "Scenes/EventSystem", "Windows/Canvas_Tip", "Windows/CanvasMain", "Windows/CanvasOptionEditingWindow", "Scenes/EditScene", "Windows/Canvas_Control", "Windows/Canvas_LevelFinish", "Windows/Canvas_EditSet" } },
    };

    public static void Register()
    {
        foreach (KeyValuePair<string, string[]> scene in Scenes)
        {
            string[] roots = scene.Value;
            SceneManager.RegisterScene(scene.Key, () =>
            {
                foreach (string path in roots)
                {
                    if (Resources.HasPrefab(path))
                    {
                        Unpack(Prefabs.CreateSceneObject(path));
                    }
                }
            });
        }
    }

    /// <summary>A description named "Scene" holds several root objects that refer to each other: its children become the roots.</summary>
    private static void Unpack(GameObject root)
    {
        if (root.name != "Scene")
        {
            return;
        }
        foreach (Transform child in root.transform.Cast<Transform>().ToList())
        {
            child.SetParent(null);
        }
        Object.Destroy(root);
    }
}
