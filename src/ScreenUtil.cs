using UnityEngine;

public static class ScreenUtil
{
	/// <summary>
	/// Width over height, e.g. 0.625 for 800 by 1280.
	/// </summary>
	public static float CurrentRatio { get { return (float)Screen.width / Screen.height; } }
	public static Vector2 Size { get { return new Vector2(Screen.width, Screen.height); } }
}
