/*
 * Branch node that chooses between a true child and an optional else child. The condition is a
 * switch test, or a comparison of a variable against a constant or another variable, and
 * InitChildNode builds it into an IProcess<bool>. childrenNode[0] is the true branch and
 * childrenNode[1] the else branch; both are Paket containers, and AddChildNode routes ordinary
 * nodes into the true container. Execute bypasses the base child loop so only one branch runs.
 * RecoverData restores the settings from metas.
 */
using System;
using UnityEngine;

/// <summary>
/// 判断节点
/// </summary>
public class ConditionNode :AEventBranchNodeBase
{
	/// <summary>
	/// Holds one of the CONDITIONTYPE constants and selects which process CalcCondition evaluates.
	/// </summary>
	private int condidtionType;

	/// <summary>
	/// Shared by constant and variable comparisons.
	/// </summary>
	private IProcess<bool> vcProcess;

	/// <summary>
	/// Used only for switch conditions.
	/// </summary>
	private IProcess<bool> scProcess;

	private int switchID;

	private bool switchValue;

	private int variableID;
	private int compareVariableValue;
	private int compareVariableID;
	private VariableCompareOperation compareOperation;

	private const int CONDITIONTYPE_SWITCH = 0;
	private const int CONDITIONTYPE_CONST = 1;
	private const int CONDITIONTYPE_VARIABLE = 2;

    /// <summary>
    /// 设定只有真分支
    /// </summary>
    public const int HAS_TRUENODE = 0;

    /// <summary>
    /// 设定同时有真假分支
    /// </summary>
    public const int HAS_TURENODE_ELSENODE = 1;

    /// <summary>
    /// Also serves as a count bound in AddChildNode: 0 allows one direct Paket child, 1 allows two.
    /// </summary>
    private int isHasElseNode = HAS_TURENODE_ELSENODE;

    public ConditionNode()
    {
            
    }

   /// <summary>
   /// 开关类条件
   /// </summary>
   /// <param name="switchID">切换器ID</param>
   /// <param name="value">切换器的值</param>
    public ConditionNode(int switchID,bool value,int hasElseNode = HAS_TURENODE_ELSENODE):this()
    {
		condidtionType = CONDITIONTYPE_SWITCH;
        this.switchID = switchID;
        this.switchValue = value;
        isHasElseNode = hasElseNode;
        InitChildNode();
    }

   /// <summary>
   /// 常量类条件
   /// </summary>
    public ConditionNode(int variableID,VariableCompareOperation compareOperation,int compareVariableValue,int hasElseNode = HAS_TURENODE_ELSENODE):this()
    {
		condidtionType = CONDITIONTYPE_CONST;
        isHasElseNode = hasElseNode;
        this.compareOperation = compareOperation;
        this.variableID = variableID;
        this.compareVariableValue = compareVariableValue;
        InitChildNode();
    }

   /// <summary>
   /// 开关类条件
   /// </summary>
   /// <param name="switchID">切换器ID</param>
   /// <param name="switchValue">切换器的值</param>
    public void ConfigSwitchCondition(int switchID, bool switchValue,int hasElseNode = HAS_TURENODE_ELSENODE)
    {
		condidtionType = CONDITIONTYPE_SWITCH;

        this.switchID = switchID;
        this.switchValue = switchValue ;
        isHasElseNode = hasElseNode;
        InitChildNode();
    }

   /// <summary>
   /// hasElseNode reshapes the children through InitChildNode; switching to true-only removes the
   /// child at index 1.
   /// </summary>
   public void ConfigConstCondition(int variableID, VariableCompareOperation compareOperation, int compareVariableValue, int hasElseNode = HAS_TURENODE_ELSENODE)
    {
		condidtionType = CONDITIONTYPE_CONST;
        isHasElseNode = hasElseNode;
        this.compareOperation = compareOperation;
        this.variableID = variableID;
        this.compareVariableValue = compareVariableValue;
        InitChildNode();
    }

	public void ConfigVariableCondition(int variableID, VariableCompareOperation compareOperation, int compareVariableID, int hasElseNode = HAS_TURENODE_ELSENODE)
	{
		condidtionType = CONDITIONTYPE_VARIABLE;
		isHasElseNode = hasElseNode;
		this.variableID = variableID;
		this.compareOperation = compareOperation;
		this.compareVariableID = compareVariableID;
		InitChildNode();
	}

    /// <summary>
    /// Base ConfigNode merges the metas and calls RecoverData, which reloads the fields. The
    /// children and the process must then be rebuilt from those fields.
    /// </summary>
    public override void ConfigNode (NodeData nodeData)
    {
        base.ConfigNode (nodeData);
        InitChildNode();
    }

    protected override void OnEnter()
    {
        base.OnEnter();
    }

    /// <summary>
    /// Overridden so only DoExecute runs. The base loop would execute every child, including both
    /// branches.
    /// </summary>
    public override bool Execute()
    {
        return DoExecute();
    }

    protected override bool DoExecute()
    {
        // A true condition runs only the true Paket and returns its result. A false condition runs
        // the else Paket if there is one and otherwise returns true. Enter is not called on either
        // child here.
        if (CalcCondition())
        {
            return childrenNode[0].Execute();
        }
        else
        {
            bool result = true;
            if (childrenNode.Count > 1)
            {
                if(!childrenNode[1].Execute())
                    result =  false;
            }
            return result;
        }
    }

    
    private bool CalcCondition()
    {
        // Both processes being null means InitChildNode has not run yet, as after RecoverData
        // alone, so they are built here on first use.
        if (scProcess == null && vcProcess == null) InitChildNode();
        if (condidtionType == CONDITIONTYPE_SWITCH)
        {
            return scProcess.Execute();
        }
        else
        {
            return vcProcess.Execute();
        }
    }

    private void InitChildNode()
    {
        // Brings the children into the layout that isHasElseNode asks for and keeps any existing
        // children. For a true-only node, one Paket is added if the node is empty, and the child
        // at index 1 is removed if there is more than one child.
        if (isHasElseNode==HAS_TRUENODE)
        {
            if (childrenNode.Count == 0)
            {

				base.AddChildNode(NodeFactory.CreateUnitNode(EventUnitType.Paket));
            }
            if (childrenNode.Count >1)
            {
                childrenNode.RemoveAt(1);
            }
        }
        if (isHasElseNode == HAS_TURENODE_ELSENODE)
        {
            if (childrenNode.Count == 0)
            {
				base.AddChildNode(NodeFactory.CreateUnitNode(EventUnitType.Paket));
				base.AddChildNode(NodeFactory.CreateUnitNode(EventUnitType.Paket));
            }
            // Runs after the block above, so a node that started empty already has two children;
            // this only adds a child when exactly one existed.
            if (childrenNode.Count <= 1)
            {
				base.AddChildNode(NodeFactory.CreateUnitNode(EventUnitType.Paket));
            }
        }
        // Rebuilds only the process that matches condidtionType from the current fields. The other
        // field is left as it was, and CalcCondition reads only the matching one.
        if (condidtionType == CONDITIONTYPE_CONST)
        {
            vcProcess = new VariableCompareProcess(variableID, compareVariableValue, compareOperation);
        }
        else if(condidtionType == CONDITIONTYPE_SWITCH)
        {
            scProcess = new SwitchCompareProcess(switchID, switchValue);
        }
		else if(condidtionType == CONDITIONTYPE_VARIABLE)
		{
			vcProcess = new VariableCompareProcess(variableID, compareOperation,compareVariableID);
		}
    }

    public override void AddChildNode(IEventUnitNode unitNode)
    {
        // A Paket is accepted directly only while Count is at most isHasElseNode, that is, while a
        // branch slot is still free. Anything else is appended inside the true Paket. Example:
        // with isHasElseNode 1 and two children, a third Paket goes into childrenNode[0].
        if (unitNode.nodeType == EventUnitType.Paket && childrenNode.Count <= isHasElseNode) { base.AddChildNode(unitNode); return; }
        (childrenNode[0] as AEventBranchNodeBase).AddChildNode(unitNode);
    }

    /// <summary>
    /// Does nothing for a true-only node.
    /// </summary>
    public void AddElseNode(IEventUnitNode unitNode)
    {
        if (isHasElseNode == HAS_TURENODE_ELSENODE)
        {
            (childrenNode[1] as AEventBranchNodeBase).AddChildNode(unitNode);
        }
    }

    /// <summary>
    /// Does nothing, so removal requests leave the branch containers in place.
    /// </summary>
    public override void RemoveChildNode(IEventUnitNode unitNode)
    {

    }

    protected override void DoInitNode()
    {
        nodeType = EventUnitType.Condition;
    }

    public override void RecoverData(NodeData nodeData)
    {
        // Only reloads the fields. The children and the process are updated by ConfigNode, or on
        // first use by CalcCondition.
        base.RecoverData(nodeData);

		// Each meta is optional. A missing key comes back from GetMetaData as an empty string and
		// maps to 0, false or Equal.
		string condidtionTypeObj  = nodeData.GetMetaData ("condidtionType");

		condidtionType = condidtionTypeObj == ""? 0:int.Parse(condidtionTypeObj);

        // switchInfo holds the switch ID and its value joined by an underscore. For example,
        // "5_true" gives switchID 5 and switchValue true, and a missing second part gives false.
        string[] switchInfos = nodeData.GetMetaData("switchInfo").Split(new char[] { '_' });

        switchID = switchInfos[0]==""? 0:int.Parse(switchInfos[0]);

        switchValue = switchInfos.Length < 2 || switchInfos[1] == "" ? false : bool.Parse(switchInfos[1]);

        string constVariableinfo = nodeData.GetMetaData("variableID");
        variableID = constVariableinfo == "" ? 0 : int.Parse(constVariableinfo);

        string compareVariableValueObj = nodeData.GetMetaData("compareVariableValue");
        compareVariableValue = compareVariableValueObj == "" ? 0 : int.Parse(compareVariableValueObj);

		string compareVariableIDObj = nodeData.GetMetaData("compareVariableID");
		compareVariableID = compareVariableIDObj == "" ? 0 : int.Parse(compareVariableIDObj);

        string isHasElseNodeObj = nodeData.GetMetaData("isHasElseNode");

        // A missing key restores to 0, true-only, unlike the constructors' default of true/else.
        isHasElseNode = isHasElseNodeObj == "" ? 0 : int.Parse(isHasElseNodeObj);

		string compareOperationObj = nodeData.GetMetaData("compareOperation");

		// compareOperation is stored by its enum name, not by number.
		compareOperation = compareOperationObj == "" ? VariableCompareOperation.Equal : (VariableCompareOperation)Enum.Parse(typeof(VariableCompareOperation), compareOperationObj);
    }

    public override NodeData ToNodeData()
    {
        return base.ToNodeData();
    }
}
