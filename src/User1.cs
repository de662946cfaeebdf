/*
 * Internal record holding a name, an integer age and a list of integers.
 */
using System.Collections.Generic;
internal class User1
{
	public string name;

	public int age;

	public List<int> arrays;
}
