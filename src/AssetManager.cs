/*
 * A lazily created singleton that loads sprites, prefabs, audio clips and text through
 * Resources.Load, all routed through one generic Load method.
 */
using UnityEngine;

/// <summary>
/// 资源加载：name为资源名，path为Resources下的路径，path为空时按资源名加载
/// </summary>
public class AssetManager
{
    private static AssetManager instance;

    public static AssetManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new AssetManager();
            }
            return instance;
        }
    }

    public Sprite LoadSprite(string name, string path = "")
    {
        return Load<Sprite>(name, path);
    }

    /// <summary>
    /// 图集中的一张图，按图名加载
    /// </summary>
    public Sprite LoadMultiplySprite(string name)
    {
        return Load<Sprite>(name, "");
    }

    public GameObject LoadGameObject(string name, string path = "")
    {
        return Load<GameObject>(name, path);
    }

    public AudioClip LoadAudioClip(string name, string path = "")
    {
        return Load<AudioClip>(name, path);
    }

    public string LoadText(string name)
    {
        // If no TextAsset has this name, Load returns null and reading .text throws.
        return Load<TextAsset>(name, "").text;
    }

    private T Load<T>(string name, string path) where T : Object
    {
        // A non-empty path replaces name entirely, so LoadSprite("a", "UI/b") loads UI/b; name is
        // used only when path is null or empty.
        return Resources.Load<T>(string.IsNullOrEmpty(path) ? name : path);
    }
}
