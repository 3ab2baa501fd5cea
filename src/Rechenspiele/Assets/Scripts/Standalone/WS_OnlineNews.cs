/*
 * Plain news item with hash, headline and text; all three fields start null.
 */
using UnityEngine;

public class OnlineNews
{
	public string hash;
	public string headline;
	public string text;
}
