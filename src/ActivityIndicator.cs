using UnityEngine;

/// <summary>
/// The device's busy spinner, shown while a level's objects are made at once.
/// </summary>
public static class ActivityIndicator
{
	public static void Show(bool large, float x, float y)
	{
		Debug.Log("Activity indicator shown");
	}

	public static void Hide()
	{
		Debug.Log("Activity indicator hidden");
	}
}
