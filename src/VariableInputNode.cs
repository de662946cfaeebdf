/*
 * Leaf that asks for a number through the command queue and stores it in an event variable.
 * Executing queues a "variableInput" command with this node's NodeData and sends message 2 so the
 * parent waits. OnCommandExecuted writes the bundle's result into variable variableID and sends
 * message 3 to resume the parent.
 */
using UnityEngine;


public class VariableInputNode:AEventAtomNodeBase,ICommandListener
{
    private int variableID;

	public VariableInputNode()
    {
            
    }

   public VariableInputNode(int variableID)
    {
        this.variableID = variableID;
    }

   public void ConfigNode(int variableID)
    {
        this.variableID = variableID;
    }

	public void OnCommandExecuted (Bundle bundle)
	{
		VariableAera.EventVariable.SetValue (variableID, bundle.GetInt ("result"));
		WhatObj whatObj = new WhatObj ();
		whatObj.what = 3;
		SendMessageToParent (whatObj);
	}

    protected override bool DoExecute()
    {
        CommandBundle commandBundle = new CommandBundle (this);
		commandBundle.PutString("commandType","infomation");
		commandBundle.PutString ("command","variableInput");
		commandBundle.PutNodeData ("data", nodeData);
        CommandQueue.Instance.Insert(commandBundle);
		WhatObj what = new WhatObj();
		what.what = 2;
		SendMessageToParent (what);//让父节点休眠
		return true;
    }

    protected override void DoInitNode()
    {
        nodeType = EventUnitType.VariableInput;
    }

	public override void RecoverData (NodeData nodeData)
	{
		base.RecoverData (nodeData);
		string value = nodeData.GetMetaData ("variableID");
		// A missing variableID meta restores to 0.
		variableID = value == "" ? 0 : int.Parse (value);
	}
}
