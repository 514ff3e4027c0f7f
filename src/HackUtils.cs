/// <summary>
/// Debug switches; all off in the game.
/// </summary>
public static class HackUtils
{
	public static bool IsUnlockAllPacksEnabled { get { return false; } }
	public static bool IsForceCompleteLevelHackEnabled { get { return false; } }
	public static bool WillHacksEnabledSkipLevelTransitions { get { return false; } }
	public static bool WillShowLevelFileNameEnabled { get { return false; } }
	public static bool IsLevelPhotoShootEnabled { get { return false; } }
}
