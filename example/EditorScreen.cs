// The host's view of the level editor's world in the screen print: the grid's extent, its enlarge buttons, and each
// item placed on it, with its position, rotation and sprite (the brick tiling shows in the sprite's name).
using System.Linq;
using UnityEngine;

public static class EditorScreen
{
    static EditorScreen()
    {
        ScreenText.Describers.Add(Describe);
    }

    /// <summary>Adds the editor's describer to the screen (the static constructor does it, once).</summary>
    public static void Register()
    {
    }

    private static string Describe(GameObject go)
    {
        if (go.GetComponent<EditMesh>() is EditMesh mesh && mesh.meshRoot.activeInHierarchy)
        {
            Vector2[] cells = mesh.meshRoot.GetComponentsInChildren<MeshItem>().Select(c => c.index).ToArray();
            return cells.Length == 0 ? "[grid]" : "[grid] cells (" + cells.Min(c => c.x) + "," + cells.Min(c => c.y) + ")-(" + cells.Max(c => c.x) + "," + cells.Max(c => c.y) + ")";
        }
        if (go.GetComponent<SpriteButton>() != null)
        {
            return "[enlarge] at (" + go.transform.position.x + "," + go.transform.position.y + ")";
        }
        SceneItemBase item = go.GetComponent<SceneItemBase>();
        if (item == null || EditMesh.Instance == null || EditMesh.Instance.GetSceneItemOne(item.mScenePos) != item)
        {
            return null;
        }
        float angle = Mathf.Round(go.transform.eulerAngles.z);
        Sprite sprite = go.GetComponent<SpriteRenderer>() is SpriteRenderer r ? r.sprite : null;
        return "[item " + item.ID + "] (" + item.mScenePos.x + "," + item.mScenePos.y + ")" + (angle != 0 ? " " + angle + "°" : "") + (sprite != null ? " " + sprite.name : "");
    }
}
