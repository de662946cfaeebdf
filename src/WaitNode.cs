/*
 * Leaf that asks its parent to pause. Executing sends message 1 with ms as its payload, which
 * CycleNode and EventNodeRoot store as a sleep applied before their next child.
 */
using UnityEngine;

public class WaitNode:AEventAtomNodeBase
{
    private int ms;

    public WaitNode()
    {

    }

    public WaitNode(int ms)
    {
        this.ms = ms;
    }

    public void ConfigNode(int seconds)
    {
        // Takes seconds, not milliseconds, so 2 becomes 2000.
        this.ms = seconds * 1000;
    }

    public override void ConfigNode(NodeData nodeData)
    {
        base.ConfigNode(nodeData);
        // waittime is in seconds. It is parsed after RecoverData has set ms from the "ms" meta, so
        // waittime wins; a missing waittime makes int.Parse throw FormatException.
        ConfigNode(int.Parse(nodeData.GetMetaData("waittime")));
    }

    protected override bool DoExecute()
    {
        WhatObj what = new WhatObj ();
		what.what = 1;
        what.msg = ms;
		SendMessageToParent (what);//让父节点休眠
		return true;
    }

    protected override void DoInitNode()
    {
        nodeType = EventUnitType.Wait;
    }

    public override void RecoverData(NodeData nodeData)
    {
        base.RecoverData(nodeData);
        string ms = nodeData.GetMetaData("ms");
        this.ms = ms == ""? 0:int.Parse(ms);
    }

    public override NodeData ToNodeData()
    {
        NodeData nodeData = base.ToNodeData();
        nodeData.PutMeta("ms", "" + ms);
        return nodeData;
    }
}
