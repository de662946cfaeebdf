/*
 * Graph block for a variable operation whose label names the target variable, the operation and
 * the right-hand operand. Enter and exit handling is left to the base class.
 */
using UnityEngine;
using UnityEngine.UI;

public class VariableOperationBlock : GraphBlock
{
    public Text textVeriable;

    public override void OnGraphBlockEnter(GraphBlock graphBlock)
    {
        base.OnGraphBlockEnter(graphBlock);
    }

    public override void OnGraphBlockExit(GraphBlock graphBlock)
    {
        base.OnGraphBlockExit(graphBlock);
    }

    public override void PutData(NodeData nodeData)
    {
        base.PutData(nodeData);
        // "type" picks the operand: "1" is a constant, "2" is another variable and "3" is a random
        // value; any other type leaves the label unchanged.
        switch(nodeData.GetMetaData("type")){
            case "1":
                // "variableOperation" is parsed as an int and shown by its VariableOperationType
                // name; a non-numeric value throws, and a number with no matching member prints as
                // the number itself.
                this.textVeriable.text = $"将变量{nodeData.GetMetaData("variableID")}," +
                ((VariableOperationType)int.Parse(nodeData.GetMetaData("variableOperation"))).ToString()+ $",常量{nodeData.GetMetaData("constVeriable")}";
            break;
            case "2":
                this.textVeriable.text =  $"将变量{nodeData.GetMetaData("variableID")},"+ 
                    ((VariableOperationType)int.Parse(nodeData.GetMetaData("variableOperation"))).ToString() + $",变量{nodeData.GetMetaData("variableOperationID")}";
            break;
            case "3":
                this.textVeriable.text =  $"将变量{nodeData.GetMetaData("variableID")},"+ 
                    ((VariableOperationType)int.Parse(nodeData.GetMetaData("variableOperation"))).ToString() + $",随机数{nodeData.GetMetaData("random")}";
            break;
        }
    }
}
