using UnityEngine;

/// <summary>
/// Analytics events; with no analytics service here they are logged.
/// </summary>
public static class GameMetrics
{
	public static void SendEvent(string eventName, string[] parameters)
	{
		Debug.Log("Metric " + eventName + " " + string.Join(" ", parameters));
	}
}
