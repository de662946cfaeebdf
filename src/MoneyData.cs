/// <summary>
/// Plain record pairing two integers, id and moneyNum, with no behavior.
/// </summary>
public class MoneyData
{
	public int id;

	public int moneyNum;
}
