/*
 * Root of the event tree. Its constructor initializes it with nodeID 1 and makes it its own
 * parent. Execute runs each child once, in order, on a thread-pool thread and returns at once.
 * Child results are ignored, so a false does not stop the sequence. Before each child, a pending
 * sleep set by message 1 is applied and cleared; messages 2 and 3 make the worker wait and resume
 * through EventWork.
 */
using UnityEngine;
using System.Threading;

public class EventNodeRoot : AEventBranchNodeBase, INodeMessageListener
{
	private EventWork eventWork = new EventWork();

    public EventNodeRoot()
    {
        InitNode();
    }

	private void ExecuteChildNode(object state)
	{
		EventWork eventWorkk = (EventWork)state;
		for (int i = 0; i < childrenNode.Count; i++) {
			Debug.Log ("是否可延时执行" + eventWorkk.GetSleep ());
			if (eventWorkk.GetSleep() != 0) {
				Debug.Log ("延迟执行");
				Thread.Sleep (eventWorkk.GetSleep());
				eventWorkk.SetSleep (0);
			}
			childrenNode [i].Enter ();
			childrenNode [i].Execute ();
			childrenNode [i].ExeCuteEnd ();
			Debug.Log ("延时执行后 " +  i +" "+ eventWorkk.GetSleep ()+" "+VariableAera.EventVariable.GetValue(1));
		}
		Debug.Log ("执行结果  " + childrenNode.Count +VariableAera.EventVariable.GetValue(1)+VariableAera.EventVariable.GetValue(2));
	}

    public override bool Execute()
	{
		ThreadPool.QueueUserWorkItem(ExecuteChildNode,eventWork);
		return true;
	}

	public override void SendMessageToParent (WhatObj whatObj)
	{
	}

	protected override void DoInitNode ()
	{
		Debug.Log ("初始化根节点");
        nodeData.nodeID = 1;
        nodeType = EventUnitType.Root;
        parentNode = this;
    }

    protected override bool DoExecute()
    {
        return true;
    }

	public void ReceiveMessage (WhatObj whatObj)
	{
		Debug.LogError (ToString()+"接受到消息 " + whatObj.what);
		if (whatObj.what == 1) {
			eventWork.SetSleep ((int)(whatObj.msg));
		}

		if (whatObj.what == 2) {
			eventWork.WaitAll ();
		}

		if (whatObj.what == 3) {
			eventWork.Set ();
		}
	}
}
