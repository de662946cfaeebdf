//事件比较进程
public class VariableCompareProcess : IProcess<bool> {
	public int variableID;  //变量ID

	public int variableValue;  //变量值

	public VariableCompareOperation compareOperation;  //比较操作

	/// <summary>
	/// Any ID other than -1 makes Execute compare against that variable's current value rather than
	/// the fixed variableValue.
	/// </summary>
	public int anotherVariableID = -1;  //另一个变量ID，-1的时候代表这个变量无效

	//构造方法
	public VariableCompareProcess(int variableID,int variableValue,VariableCompareOperation operation){
		this.variableID = variableID;
		this.variableValue  = variableValue;
		compareOperation = operation;
	}
	//出现另一个变量时的构造方法
	public VariableCompareProcess(int variableID,VariableCompareOperation operation,int anotherVariabelID){
		this.variableID = variableID;
		anotherVariableID = anotherVariabelID;
		compareOperation = operation;
	}


	public bool Execute(){
		if (anotherVariableID != -1) {
			// Overwrites the field on each call, so a later read sees the other variable's last
			// value; e.g. with variable 3 at 7 and Greater, Execute returns whether variable
			// variableID exceeds 7.
			variableValue = VariableAera.EventVariable.GetValue (anotherVariableID);
		}
		// Stays false if compareOperation matches none of the cases below.
		bool isReturn = false;
		switch (compareOperation) {
		case VariableCompareOperation.Equal:  //等于
			isReturn = VariableAera.EventVariable.GetValue (variableID) == variableValue;
			break;
		case VariableCompareOperation.Greater:  //大于 
			isReturn = VariableAera.EventVariable.GetValue (variableID) > variableValue;
			break;
		case VariableCompareOperation.Less:  //小于
			isReturn = VariableAera.EventVariable.GetValue (variableID) < variableValue;
			break;
		case VariableCompareOperation.GreaterOrEqual:
			isReturn = VariableAera.EventVariable.GetValue (variableID) >= variableValue;
			break;
		case VariableCompareOperation.LessOrEqual:  //小于或等于
			isReturn = VariableAera.EventVariable.GetValue (variableID) <= variableValue;
			break;
		case VariableCompareOperation.Unequal:  // 不等于
			isReturn =!(VariableAera.EventVariable.GetValue (variableID) == variableValue);
			break;
		}
		return isReturn;
	}
}
