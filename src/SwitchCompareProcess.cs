/// <summary>
/// Reads the event switch with the stored ID on each Execute call and reports whether it equals the
/// expected value.
/// </summary>
public class SwitchCompareProcess : IProcess<bool> {
	public int switchID;  //待比较的开关ID

	public bool compareValue;  //需要等于的值

	//构造方法
	public SwitchCompareProcess(int switchID, bool compareValue){
		this.switchID = switchID;
		this.compareValue = compareValue;
	}
	public bool Execute(){
		return VariableAera.EventSwitch.GetValue(switchID) == compareValue;
	}
}
