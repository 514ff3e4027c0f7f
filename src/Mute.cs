using UnityEngine;

/// <summary>
/// One switch for music and sounds, kept in PlayerPrefs.
/// </summary>
public static class Mute
{
	private const string MUTE_KEY = "Mute";

	public static bool AreSoundsEnabled()
	{
		return PlayerPrefs.GetInt(MUTE_KEY, 0) == 0;
	}

	public static bool CanPlayMusic()
	{
		return AreSoundsEnabled();
	}

	public static void ToggleMute()
	{
		PlayerPrefs.SetInt(MUTE_KEY, AreSoundsEnabled() ? 1 : 0);
	}
}
