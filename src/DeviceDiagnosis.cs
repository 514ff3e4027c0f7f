using UnityEngine;

public class DeviceDiagnosis
{
	private static DeviceDiagnosis instance;

	public static DeviceDiagnosis Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new DeviceDiagnosis();
			}
			return instance;
		}
	}

	/// <summary>
	/// A drag longer than a hundredth of the screen's height is a drag, not a press.
	/// </summary>
	public float GetMinDragDistanceForDevice()
	{
		return Screen.height / 100f;
	}
}
