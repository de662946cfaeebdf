/*
 * Graph block that shows its node data's "context" text after the base class has taken the data.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowContextGraphBlock : GraphBlock
{
    public Text contentText;

    public override void PutData(NodeData nodeData)
    {
        base.PutData(nodeData);
        contentText.text = nodeData.GetMetaData("context");
    }

}
