/*
 * Graph block for a variable input node, labelled with 变量ID: followed by the node's "variableID".
 */
using UnityEngine;
using UnityEngine.UI;

public class VariableInputBlock : GraphBlock
{

    public Text textContext;
    public override void OnCreate()
    {
        base.OnCreate();
    }

    public override void PutData(NodeData nodeData)
    {
        base.PutData(nodeData);
        textContext.text = "变量ID:"+nodeData.GetMetaData("variableID");
    }

}
