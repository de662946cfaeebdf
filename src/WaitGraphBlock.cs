/*
 * Graph block for a wait node that shows the "waittime" metadata text as stored.
 */
using UnityEngine;
using UnityEngine.UI;

public class WaitGraphBlock : GraphBlock
{
    public Text textTime;
    public override void PutData(NodeData nodeData)
    {
        base.PutData( nodeData );
        textTime.text = nodeData.GetMetaData("waittime");
    }
}
