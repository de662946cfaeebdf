/*
 * Leaf that sets one event switch to a fixed value when executed and always returns true. switchID
 * and value come from the constructors, ConfigNode or the "switchInfo" meta.
 */
using System;
using UnityEngine;



public class SwitchOperationNode:AEventAtomNodeBase
{
    private int switchID;

    private bool value;

    public SwitchOperationNode()
    {
            
    }

   public SwitchOperationNode(int switchID,bool value)
    {
        this.switchID = switchID;
        this.value = value;
    }

    public void ConfigNode(int switchID,bool value)
    {
        this.switchID = switchID;
        this.value = value;
    }

    protected override bool DoExecute()
    {
        VariableAera.EventSwitch.SetValue(switchID,value);
        return true;
    }

    protected override void DoInitNode()
    {
        nodeType = EventUnitType.SwitchOperation;
    }

    public override void RecoverData(NodeData nodeData)
    {
        base.RecoverData(nodeData);
        Debug.LogError(nodeType + " - " + nodeData.nodeMetas[0].key + "____" + nodeData.nodeMetas[0].value);

        Debug.Log("=--->" + nodeData.nodeMetas.Count);
        // switchInfo holds the ID and the value separated by an underscore. For example, "3_false"
        // sets switch 3 to false.
        string[] switchInfos = nodeData.GetMetaData("switchInfo").Split(new char[] { '_' });

        switchID = switchInfos[0] == "" ? 0 : int.Parse(switchInfos[0]);

        value = switchInfos[1] == "" ? false : Boolean.Parse(switchInfos[1]);
    }
}
