/*
 * Copies a graph block's GameObject, gives the copy the same event node and the same parent block,
 * and returns the copy's GraphBlock.
 */
using UnityEngine;

public class GraphBlockUtils
{
    public static GraphBlock CopyBlock(GraphBlock graphBlock){
        var copyBlock = GameObject.Instantiate(graphBlock.gameObject).GetComponent<GraphBlock>();
        copyBlock.InitNodeInfo(graphBlock.eventUnitNode);
        copyBlock.parent = graphBlock.parent;
        Debug.Log(copyBlock.eventUnitNode);
        return copyBlock;
    }
}
