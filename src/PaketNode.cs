/*
 * Plain container branch: its own step does nothing and returns true, so executing it runs its
 * children in order. index round-trips through the "index" meta and is 0 when that meta is
 * missing.
 */
using UnityEngine;

public class PaketNode:AEventBranchNodeBase
{
	public int index;

	protected override bool DoExecute ()
	{
		return true;
	}

	protected override void DoInitNode ()
	{
		nodeType = EventUnitType.Paket;
	}

	public override void RecoverData (NodeData nodeData)
	{
		base.RecoverData (nodeData);
		string value = nodeData.GetMetaData ("index");
		index = value == ""? 0:int.Parse (value);
	}

	public override NodeData ToNodeData ()
	{
		NodeData  nodeData = base.ToNodeData ();
		nodeData.PutMeta ("index", ""+index);
		return nodeData;
	}
}
