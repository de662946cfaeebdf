/*
 * Finds a descendant by name with a depth-first search, testing each child before that child's own
 * children.
 */
using UnityEngine;

/// <summary>
/// 列表项：按名字取其中的子物体
/// </summary>
public class LuaUIItem : MonoBehaviour
{
    public GameObject GetItem(string name)
    {
        // Throws when no descendant has the name, because Find then returns null.
        return Find(transform, name).gameObject;
    }

    private static Transform Find(Transform parent, string name)
    {
        foreach (Transform child in parent)
        {
            // The root itself is never tested; the first match in child order wins.
            Transform found = child.name == name ? child : Find(child, name);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }
}
