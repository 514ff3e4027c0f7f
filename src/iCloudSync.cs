/// <summary>
/// The cloud copy of the player's purchases; there is no cloud here, so it never updates.
/// </summary>
public static class iCloudSync
{
#pragma warning disable 67
	public static event System.Action iCloudUpdated;
#pragma warning restore 67
}
