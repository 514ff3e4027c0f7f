// Stand-in for the Java side of Unity's Android player (com.unity3d.player.UnityPlayer and its activity): the
// activity runs what is handed to its UI thread at once.
using UnityEngine;

namespace Android
{
	public static class UnityPlayer
	{
		public static readonly Activity currentActivity = new Activity();
	}

	public class Activity
	{
		public void runOnUiThread(AndroidJavaRunnable runnable)
		{
			runnable();
		}
	}
}
