/// <summary>
/// Plain key/value pair of two integers, with no methods or validation.
/// </summary>
public class Reward
{
	public int key;

	public int value;
}
