/*
 * Graph block that shows a switch node's "switchInfo" as a readable line.
 */
using UnityEngine;
using UnityEngine.UI;

public class SwitchGraphBlock : GraphBlock
{
    public Text textContext;
    public override void PutData(NodeData nodeData)
    {
        base.PutData(nodeData);
        // The value is split on '_' into the switch and its new value; for example, "3_1" displays
        // 开关,3,设为1, and text without '_' throws on contents[1].
        var contents= nodeData.GetMetaData("switchInfo").Split('_');
        textContext.text = $"开关,{contents[0]}," +$"设为{contents[1]}";
    }
}
