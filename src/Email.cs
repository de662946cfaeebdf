/*
 * Plain, field-only record with integer ids and states, strings, and a list of EmailReward
 * entries.
 */
using System.Collections.Generic;
public class Email
{
	public int faId;

	public int shouId;

	public string faTime;

	public string message;

	public List<EmailReward> rewards;

	public int stateRead;

	public int mailClass;

	public int youTime;

	public string zhutiName;

	public int stateIcon;
}
