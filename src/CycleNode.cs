/*
 * Branch node that repeats its children on a thread-pool thread until one returns false or the
 * node is disposed. Execute queues the loop and at once sends message 2 upward, so the parent's
 * EventWork waits through WaitAll. When the loop ends, ExecuteEnd sends message 3 so the parent
 * resumes through Set. Message 1 from a child stores a sleep in milliseconds that the loop applies
 * before its next child; messages 2 and 3 wait on and signal this node's own EventWork.
 */
using System;
using UnityEngine;
using System.Threading;


public class CycleNode:AEventBranchNodeBase,IDisposable,INodeMessageListener
{
    private EventWork eventWork = new EventWork();

    private bool isCycle = true;

    private void ExeciteChildNode(object state)
    {
        EventWork eventWorkk = (EventWork)state;
        while (isCycle)
        {
            for (int i = 0; i < childrenNode.Count; i++)
            {
                Debug.Log("执行循环体 " + i);
                // The sleep is used once and then reset to 0.
                if (eventWorkk.GetSleep() != 0)
                {
                    Thread.Sleep(eventWorkk.GetSleep());
                    eventWorkk.SetSleep(0);
                }
                childrenNode[i].Enter();
                if (!childrenNode[i].Execute())
                {
                    Debug.Log("循环结束 ");
                    childrenNode[i].ExeCuteEnd();
                    ExecuteEnd();
                    return;
                }
                childrenNode[i].ExeCuteEnd();
            }
        }
    }

    protected override void OnEnter()
	{
		base.OnEnter ();
	}

	//循环结束时唤醒父节点；不重写ExecuteEnd，父节点随后调用的ExeCuteEnd不再多唤醒一次
	private new void ExecuteEnd()
	{
		WhatObj whatObj = new WhatObj ();
		whatObj.what = 3;
		base.SendMessageToParent (whatObj);
	}

	protected override bool DoExecute ()
	{
		return true;
	}

	protected override void DoInitNode ()
	{
		nodeType = EventUnitType.Cycle;
	}

	public override bool Execute ()
	{
        ThreadPool.QueueUserWorkItem(ExeciteChildNode, eventWork);
		WhatObj whatObj = new WhatObj ();
		whatObj.what = 2;
		base.SendMessageToParent (whatObj);
		return true;
	}

	/// <summary>
	/// Left empty, so a call on this node sends nothing. Execute and ExecuteEnd reach the parent
	/// through base.SendMessageToParent.
	/// </summary>
	public override void SendMessageToParent (WhatObj whatObj)
	{
        
	}

	public void ReceiveMessage (WhatObj whatObj)
	{
        Debug.LogError(ToString() + "接受到消息 " + whatObj.what);
        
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

	public void Dispose ()
	{
        isCycle = false;
        Debug.Log("------------------>回收节点");
	}
}
