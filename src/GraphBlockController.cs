/*
 * Holds one shared instance that loads a block prefab from Resources by path, instantiates it
 * under the prefab's own name and returns its GraphBlock component; currentSelectBlock holds the
 * block being dragged.
 */
using UnityEngine;

/// <summary>
/// 编辑器块的创建，以及正在拖动的块
/// </summary>
public class GraphBlockController
{
    public static readonly GraphBlockController Instance = new GraphBlockController();

    public GraphBlock currentSelectBlock;

    public GraphBlock CreateGraphBlock(string path)
    {
        GameObject prefab = Resources.Load(path) as GameObject;
        GameObject block = Object.Instantiate(prefab);
        block.name = prefab.name;
        return block.GetComponent<GraphBlock>();
    }
}
