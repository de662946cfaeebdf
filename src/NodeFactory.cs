/*
 * Creates event nodes by type and runs InitNode on each before returning, so every result has
 * fresh NodeData with a random ID and its nodeType set. The generic form casts the created node to
 * T.
 */
using UnityEngine;

public class NodeFactory
{
	public static T CreateUnitNode<T>(EventUnitType eventUnitType)
	{
		return (T)(object)CreateUnitNode (eventUnitType);
	}

	/// <summary>
	/// 创建节点 
	/// </summary>
	/// <param name="eventUnitType">Event unit type.</param>
	public static IEventUnitNode CreateUnitNode(EventUnitType eventUnitType)
	{
		IEventUnitNode unitNode = null;
		// A type with no case leaves unitNode null, and the InitNode call below then throws
		// NullReferenceException.
		switch (eventUnitType) {
		case EventUnitType.BreakCycle:
			unitNode = new BreakCycleNode ();
			break;
		case EventUnitType.Condition:
			unitNode = new ConditionNode ();
			break;
		case EventUnitType.Cycle:
			unitNode = new CycleNode ();
			break;
		case EventUnitType.Option:
			unitNode = new OptionNode ();
			break;
		case EventUnitType.Root:
			// EventNodeRoot's constructor already calls InitNode, so here its nodeData is replaced
			// once more and DoInitNode sets the ID back to 1.
			unitNode = new EventNodeRoot ();
			break;
		case EventUnitType.ShowContext:
			unitNode = new ShowContextNode ();
			break;
		case EventUnitType.SwitchOperation:
			unitNode = new SwitchOperationNode ();
			break;
		case EventUnitType.VariableInput:
			unitNode = new VariableInputNode ();
			break;
		case EventUnitType.VariableOperation:
			unitNode = new VariableOperationNode ();
			break;
		case EventUnitType.Wait:
			unitNode = new WaitNode ();
			break;
		case EventUnitType.Paket:
			unitNode = new PaketNode ();
			break;
		}
		Debug.Log ("----- " + eventUnitType.ToString ());
		unitNode.InitNode ();
		return unitNode;
	}
}
