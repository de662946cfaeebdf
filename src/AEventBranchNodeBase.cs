/*
 * Base for nodes that own an ordered list of children. Execute runs the node's own DoExecute,
 * ignores its result, then runs each child in order with Enter before Execute. It stops at the
 * first child that returns false and passes that false upward. AddChildNode attaches children and
 * sets their parentNode, so SendMessageToParent can reach the nearest ancestor that implements
 * INodeMessageListener. FindChildNode searches the subtree by nodeID.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public abstract class AEventBranchNodeBase : IEventUnitNode
{
	protected List<IEventUnitNode> childrenNode = new List<IEventUnitNode>();
	abstract protected bool DoExecute();
	abstract protected void DoInitNode();
    public IEventUnitNode parentNode { get; set; }

	public EventUnitType nodeType { get; set;}

	public NodeData nodeData { get ;set ;}

	public void InitNode()
	{
		nodeData = new NodeData ();
		nodeData.nodeID = Guid.NewGuid ().GetHashCode ();
		DoInitNode ();
	}

	public virtual bool Execute()
	{
		DoExecute ();
		return ExecuteChildNode ();
	}

	/// <summary>
	/// Returns true for an empty list, and ExeCuteEnd is not called on children here. Example: with
	/// children A, B and C where B returns false, C never runs and the result is false.
	/// </summary>
	protected  bool ExecuteChildNode()
	{
		bool result = true;
		for (int i = 0; i < childrenNode.Count; i++) {
			childrenNode [i].Enter ();
			if (!childrenNode [i].Execute ()) {
				result = false;
				break;
			}
		}
		return result;
	}

	public virtual void AddChildNode(IEventUnitNode unitNode)
	{
		childrenNode.Add (unitNode);
		unitNode.parentNode = this;
	}

	public virtual IEventUnitNode FindChildNode(int id)
	{
		// Direct children are checked first. Only if none matches does the search descend into
		// branch children, returning the first hit in list order; atom children are not searched.
		IEventUnitNode result = childrenNode.Find ((v) => {
			return v.nodeData.nodeID == id;
		});

		if (result == null) {
			for (int i = 0; i < childrenNode.Count; i++) {
				result = (childrenNode [i] is AEventBranchNodeBase) ? (childrenNode [i] as AEventBranchNodeBase).FindChildNode (id) : null;
				if (result != null)
					break;
			}
		}
		return result;
	}

	public virtual void RemoveChildNode(IEventUnitNode unitNode)
	{
		// The parent link is cleared even when the node is not in this list.
		unitNode.parentNode = null;
		if (childrenNode.Contains (unitNode))
		{
			childrenNode.Remove (unitNode);
		}
	}

    public void InsertChildIndex(int index,IEventUnitNode node)
    {
        Debug.LogError(index + "-" + childrenNode.Count);
        // Indices that are negative or past the end append the node instead of inserting it.
        if (index >= childrenNode.Count||index<0)
        {
            AddChildNode(node);
        }
        else
        {
            childrenNode.Insert(index, node);
            node.parentNode = this;
        }
    }

	public virtual void SendMessageToParent(WhatObj whatObj)
	{
		Debug.Log ("发送消息 " + parentNode);
		if (parentNode == null)
			return;
		if (parentNode is INodeMessageListener) {
			(parentNode as INodeMessageListener).ReceiveMessage (whatObj);
		} else {
			parentNode.SendMessageToParent (whatObj);
		}
	}

	virtual protected void OnEnter()
	{

	}

	virtual protected void ExecuteEnd()
	{

	}

	public void Enter()
	{
		OnEnter ();
	}

	public void ExeCuteEnd()
	{
		ExecuteEnd ();
	}

	public void DisposeNode()
	{
		for (int i = 0; i < childrenNode.Count; i++) {
			if (childrenNode [i] is IDisposable) {
				(childrenNode [i] as IDisposable).Dispose ();
			}
		}
	}

	public virtual void RecoverData(NodeData nodeData)
	{
		this.nodeData = nodeData;
		if (!string.IsNullOrEmpty (nodeData.nodeType)) {
			nodeType = (EventUnitType)Enum.Parse (typeof(EventUnitType), nodeData.nodeType);
		}
	}

	public virtual NodeData ToNodeData()
	{
		nodeData.nodeType = nodeType.ToString ();
		return nodeData;
	}

    public List<IEventUnitNode> GetEventUnitNodes()
    {
        return childrenNode;
    }

    public virtual void ConfigNode(NodeData nodeData)
    {
        this.nodeData.PutAll(nodeData);
        RecoverData(this.nodeData);
    }
}
