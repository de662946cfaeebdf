/*
 * Leaf whose execution always returns false, so the enclosing branch stops running further
 * children.
 */
using UnityEngine;


public class BreakCycleNode:AEventAtomNodeBase
{
	protected override bool DoExecute ()
	{
		return false;
	}

	protected override void DoInitNode ()
	{
		nodeType = EventUnitType.BreakCycle;
	}
}
