/*
 * Branch node that offers a choice and runs the child that matches the chosen option. The option
 * texts are kept in optionTags, and InitChildNode gives each one a Paket child. Executing queues
 * an "option" command with the first two texts on CommandQueue and sends message 2 to the parent.
 * OnCommandExecuted later stores the chosen number and sends message 3. The texts are saved as the
 * metas "option1", "option2" and so on.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


public class OptionNode:AEventBranchNodeBase,ICommandListener
{
    private int option;

	private List<string> optionTags = new List<string>();

    public OptionNode()
    {
            
    }

	public OptionNode(string option1,string option2)
    {
		optionTags.Add (option1);
		optionTags.Add (option2);
        InitChildNode();
    }

	public void ConfigNode(string option1, string option2)
	{
		optionTags.Clear ();
		optionTags.Add (option1);
		optionTags.Add (option2);
		InitChildNode();
	}

	/// <summary>
	/// Each longer overload calls the one below it and then appends its last text.
	/// </summary>
	public void ConfigNode(string option1, string option2,string option3)
	{
		ConfigNode (option1,option2);
		optionTags.Add (option3);
	}

	public void ConfigNode(string option1, string option2,string option3,string option4)
	{
		ConfigNode (option1,option2,option3);
		optionTags.Add (option4);
	}

	public void ConfigNode(string option1, string option2,string option3,string option4,string option5)
	{
		ConfigNode (option1,option2,option3,option4);
		optionTags.Add (option5);
	}

	public void ConfigNode(string option1, string option2,string option3,string option4,string option5,string option6)
	{
		ConfigNode (option1,option2,option3,option4,option5);
		optionTags.Add (option6);
	}

	public void OnCommandExecuted (Bundle bundle)
	{
		// The chosen number comes from the bundle's "result" entry; 1 and 2 select children 0 and
		// 1.
		option = bundle.GetInt ("result");
		WhatObj whatObj = new WhatObj {what = 3};
		SendMessageToParent (whatObj);
	}

    public override bool Execute()
    {
        return DoExecute();
    }

    public override void AddChildNode(IEventUnitNode unitNode)
    {
        base.AddChildNode(unitNode);
    }

    /// <summary>
    /// index selects a Paket child, and the node goes inside that child, not into this node's list.
    /// </summary>
    public void AddChildNode(int index,IEventUnitNode unitNode)
    {
        (childrenNode[index] as AEventBranchNodeBase).AddChildNode(unitNode);
    }

    protected override bool  DoExecute()
    {
        CommandBundle commandBundle = new CommandBundle (this);
		commandBundle.PutString("commandType","infomation");
		commandBundle.PutString ("command","option");
		commandBundle.PutString ("option1",optionTags[0]);
		commandBundle.PutString ("option2",optionTags[1]);
        CommandQueue.Instance.Insert(commandBundle);

		WhatObj what = new WhatObj ();
		what.what = 2;
		SendMessageToParent (what);//让父节点休眠
        Debug.Log (">>>>>>>>>" +option);
        // option holds the value last stored by OnCommandExecuted, 0 until one arrives. Only 1 and
        // 2 run a child, and only if that child exists.
        switch (option)
        {
            case 1: Debug.Log("选择了第一项 " + childrenNode.Count); if (childrenNode.Count > 0) childrenNode[0].Execute(); break;
            case 2: Debug.Log("选择了第二项 " + childrenNode.Count); if (childrenNode.Count > 1) childrenNode[1].Execute(); break;
        }
        return true;
    }

	private void InitChildNode()
	{
		for (int i = 0; i < optionTags.Count; i++) {
			AddChildNode (NodeFactory.CreateUnitNode (EventUnitType.Paket));
		}
	}

    protected override void DoInitNode()
    {
        nodeType = EventUnitType.Option;
    }


	public override NodeData ToNodeData ()
	{
		NodeData nodeData = base.ToNodeData ();
		// Keys are numbered from 1, so optionTags[0] is saved as option1.
		for (int i = 0; i < optionTags.Count; i++) {
			nodeData.PutMeta ("option" + (1 + i), optionTags [i]);
		}
		return nodeData;
	}

	public override void RecoverData (NodeData nodeData)
	{
		base.RecoverData (nodeData);
		optionTags.Clear ();
		// Every meta whose key contains "option" is restored, in list order.
		List<NodeMeta> options = nodeData.nodeMetas.FindAll (delegate(NodeMeta v) {
			return v.key.Contains ("option");
		});
		for (int i = 0; i < options.Count; i++) {
			optionTags.Add (options [i].value);
		}
	}
}
