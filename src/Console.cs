using UnityEngine;

/// <summary>
/// Diagnostic output of the Game Center screens; each line goes to the log.
/// </summary>
public static class Console
{
	public static void Out(string s)
	{
		Debug.Log(s);
	}
}
