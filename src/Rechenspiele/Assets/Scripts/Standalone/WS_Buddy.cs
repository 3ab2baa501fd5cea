/*
 * Data holder for one buddy; the constructor copies its four arguments unchanged.
 */
using UnityEngine;

public class Buddy
{
	public string name;
	public int icon;
	public string filename;
	public string userId;

	public Buddy(string name, int icon, string filename, string userId)
	{
		this.name = name;
		this.icon = icon;
		this.filename = filename;
		this.userId = userId;
	}
}
