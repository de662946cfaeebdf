/*
 * Plain record with one integer id field and four string fields.
 */
using UnityEngine;
public class Level
{
	public int LID;

	public string LName;

	public string LDate;

	public string LUrl;

	public string LUUID;
}
