/*
 * Exposes Unity's persistent data folder as the root for locally saved files.
 */
using UnityEngine;

/// <summary>
/// 本地存档的路径
/// </summary>
public class AssetPath
{
    public static string filepath
    {
        get { return Application.persistentDataPath; }
    }
}
