using UnityEngine;

public class GraphBlockUtils
{
    public static GraphBlock CopyBlock(GraphBlock graphBlock){
        var copyGameObject = GameObject.Instantiate(graphBlock.gameObject).GetComponent<GraphBlock>();
        copyGameObject.InitNodeInfo(graphBlock.eventUnitNode);
        copyGameObject.parent = graphBlock.parent;
        Debug.Log(copyGameObject.eventUnitNode);
        return copyGameObject;
    }
}
