/*
 * Base for leaf nodes of the event tree. InitNode creates fresh NodeData with a random ID and lets
 * the subclass set its type, and Execute defers to DoExecute. Messages climb parentNode links
 * until a node implementing INodeMessageListener receives them. Serialization stores nodeType in
 * nodeData by its enum name and parses it back.
 */
using UnityEngine;
using System;

public abstract class AEventAtomNodeBase : IEventUnitNode
{
    abstract protected bool DoExecute();

    abstract protected void DoInitNode();

    public EventCommand command { get; set; }

	public IEventUnitNode parentNode{ get ;set; }

	public EventUnitType nodeType { get; set;}

	public NodeData nodeData { get ;set ;}

	public void Enter()
	{

	}

	public bool Execute()
	{
		return DoExecute ();
	}

	public void ExeCuteEnd()
	{
		
	}

	public void InitNode()
	{
		nodeData = new NodeData ();
		nodeData.nodeID = Guid.NewGuid ().GetHashCode ();
		DoInitNode ();
	}

	public virtual void RecoverData(NodeData nodeData)
	{
		this.nodeData = nodeData;
		if (!string.IsNullOrEmpty (nodeData.nodeType)) {
			nodeType = (EventUnitType)Enum.Parse (typeof(EventUnitType), nodeData.nodeType);
		}
	}

	public void SendMessageToParent(WhatObj whatObj)
	{
		if (parentNode == null)
			return;
		if (parentNode is INodeMessageListener) {
			(parentNode as INodeMessageListener).ReceiveMessage (whatObj);
		} else {
			parentNode.SendMessageToParent (whatObj);
		}
	}

	public virtual NodeData ToNodeData()
	{
		nodeData.nodeType = nodeType.ToString ();
		return nodeData;
	}

	public virtual void ConfigNode(NodeData nodeData)
	{
		// Incoming metas overwrite ones with the same key and new keys are appended. RecoverData
		// then re-reads the fields from the merged set.
		this.nodeData.PutAll (nodeData);
		RecoverData (this.nodeData);
	}
}
