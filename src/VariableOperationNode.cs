/*
 * Leaf that changes one event variable when executed. type picks the operand: a constant, the
 * current value of another variable, or a random number. CalcOperation combines that operand with
 * the target's current value according to variableOperation, and the result is written back.
 * Settings come from the constructors, the ConfigNode overloads, or the metas through RecoverData.
 */
using System;
using UnityEngine;


public class VariableOperationNode : AEventAtomNodeBase
{
    private int variableID;

    /// <summary>
    /// Source variable for VARIABEL_OPERATION. Only the "variableOperationID" meta sets it, so the
    /// constructors leave it 0.
    /// </summary>
    private int variableOperationID;

    private int constVeriable;

    private VariableOperationType variableOperation;

    private int randomMin;

    private int randomMax;

    /// <summary>
    /// Holds one of the three operation constants. Any other value, including the 0 from a missing
    /// meta, makes DoExecute change nothing.
    /// </summary>
    private int type;

    public const int CONST_OPERATION = 1;
    public const int VARIABEL_OPERATION = 2;
    public const int RANDOM_OPERAION = 3;

    public VariableOperationNode()
    {

    }

    public VariableOperationNode(int variableID, VariableOperationType Operation, int type, int value)
    {
        this.variableID = variableID;
        this.variableOperation = Operation;
        this.constVeriable = value;
        this.type = type;
    }

    public VariableOperationNode(int variableID, VariableOperationType operationType, int type, int min, int max)
    {
        this.variableID = variableID;
        this.variableOperation = operationType;
        randomMin = min;
        randomMax = max;
        this.type = type;
    }

    public void ConfigNode(int variableID, VariableOperationType Operation, int type, int value)
    {
        this.variableID = variableID;
        this.variableOperation = Operation;
        this.constVeriable = value;
        this.type = type;
    }

    public void ConfigNode(int variableID, VariableOperationType operationType, int type, int min, int max)
    {
        this.variableID = variableID;
        this.variableOperation = operationType;
        randomMin = min;
        randomMax = max;
        this.type = type;
    }


    /// <summary>
    /// base.ConfigNode already calls RecoverData after merging, so the fields are read twice from
    /// the same merged data.
    /// </summary>
    public override void ConfigNode(NodeData nodeData)
    {
        base.ConfigNode(nodeData);
        RecoverData(this.nodeData);
    }

    protected override bool DoExecute()
    {
        if (type == CONST_OPERATION)
        {
            VariableAera.EventVariable.SetValue(variableID, CalcOperation(constVeriable));
        }
        else if (type == VARIABEL_OPERATION)
        {
            VariableAera.EventVariable.SetValue(variableID, CalcOperation(VariableAera.EventVariable.GetValue(variableOperationID)));
        }
        else if (type == RANDOM_OPERAION)
        {
            System.Random random = new System.Random();
            // Next excludes the upper bound, so min 1 and max 6 give an operand from 1 to 5. Next
            // throws ArgumentOutOfRangeException when min is greater than max.
            int value = random.Next(randomMin, randomMax);
            VariableAera.EventVariable.SetValue(variableID, CalcOperation(value));
            Debug.Log("type:" + type + " " + variableOperation + " " + value + "--" + VariableAera.EventVariable.GetValue(variableID));
        }
        return true;
    }

    protected override void DoInitNode()
    {
        nodeType = EventUnitType.VariableOperation;
    }

    //计算操作结果
    private int CalcOperation(int value)
    {
        // Example with target 10 and operand 3: SetValue gives 3, Addition 13, Substraction 7,
        // Multiplication 30, Division 3 and Modulo 1. An operation with no case returns the
        // operand unchanged, as SetValue does.
        int result = value;
        switch (variableOperation)
        {
            case VariableOperationType.SetValue:
                result = value;
                break;
            case VariableOperationType.Addition:
                result = VariableAera.EventVariable.GetValue(variableID) + value;
                break;
            case VariableOperationType.Substraction:
                result = VariableAera.EventVariable.GetValue(variableID) - value;
                break;
            case VariableOperationType.Multiplication:
                result = VariableAera.EventVariable.GetValue(variableID) * value;
                break;
            //除数为0时变量不变
            case VariableOperationType.Division:
                // Integer division truncates toward zero, so -7 / 2 gives -3.
                result = value == 0 ? VariableAera.EventVariable.GetValue(variableID) : VariableAera.EventVariable.GetValue(variableID) / value;
                break;
            case VariableOperationType.Modulo:
                // The remainder takes the sign of the dividend, so -7 % 3 gives -1.
                result = value == 0 ? VariableAera.EventVariable.GetValue(variableID) : VariableAera.EventVariable.GetValue(variableID) % value;
                break;
        }
        return result;
    }

    public override void RecoverData(NodeData nodeData)
    {
        base.RecoverData(nodeData);
        string variableinfo = nodeData.GetMetaData("variableID");
        variableID = variableinfo == "" ? 0 : int.Parse(variableinfo);

		string constVeriableinfo = nodeData.GetMetaData("constVeriable");
		constVeriable = constVeriableinfo == "" ? 0 : int.Parse(constVeriableinfo);

		string variableOperation = nodeData.GetMetaData("variableOperation");
        // The operation is stored as the enum's number.
        this.variableOperation = (VariableOperationType)(variableOperation == "" ? 0 : int.Parse(variableOperation));

        string randomInfo = nodeData.GetMetaData("random");
		// random holds min and max joined by an underscore, for example "1_6". Without this meta
		// the previous bounds are kept.
		if (randomInfo != "") {
			string[] randoms = randomInfo.Split (new char[]{ '_' });
			randomMin = int.Parse (randoms [0]);
			randomMax = int.Parse (randoms [1]);
		}

        string variableOperationIDObj = nodeData.GetMetaData("variableOperationID");
        variableOperationID = variableOperationIDObj == "" ? 0 : int.Parse(variableOperationIDObj);

        string typeInfo = nodeData.GetMetaData("type");
        type = typeInfo == "" ? 0 : int.Parse(typeInfo);
    }
}
