using UnityEngine;

public static class D
{
	/// <summary>
	/// Logs an error when the condition is false; the game goes on.
	/// </summary>
	public static void Assert(bool condition, string message)
	{
		if (!condition)
		{
			Debug.LogError("Assertion failed: " + message);
		}
	}
}
