/*
 * Leaf that asks the command queue to show text. Executing queues a "showContext" command carrying
 * this node's NodeData, then sends message 2 so the parent waits. When the command finishes,
 * OnCommandExecuted sends message 3 to let the parent continue.
 */
using UnityEngine;


/// <summary>
/// 信息节点
/// </summary>
public class ShowContextNode :AEventAtomNodeBase,ICommandListener
{
    private string context;

    public ShowContextNode()
    {
            
    }


   public ShowContextNode(string context)
    {
        this.context = context;
    }

   public void ConfigNode(string context)
    {
        this.context = context;
    }

    public override void ConfigNode(NodeData nodeData)
    {
        base.ConfigNode(nodeData);
        // The text is read from the "context" meta, and a missing key yields an empty string.
        context = nodeData.GetMetaData("context");
        Debug.LogError(context);
    }

	public void OnCommandExecuted (Bundle bundle)
	{
		WhatObj whatObj = new WhatObj ();
		whatObj.what = 3;
		SendMessageToParent (whatObj);
	}

    protected override bool DoExecute()
    {
       CommandBundle  commandBundle = new CommandBundle (this);
		commandBundle.PutString("commandType","infomation");
		commandBundle.PutString ("command","showContext");
		commandBundle.PutNodeData ("data", nodeData);
        CommandQueue.Instance.Insert(commandBundle);
		WhatObj what = new WhatObj();
		what.what = 2;
		SendMessageToParent (what);//让父节点休眠
		return true;
    }

    protected override void DoInitNode()
    {
        nodeType = EventUnitType.ShowContext;
    }

	public override void RecoverData (NodeData nodeData)
	{
		base.RecoverData (nodeData);
	}
}
