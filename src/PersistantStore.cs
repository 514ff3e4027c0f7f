/*
 * Keeps values in PlayerPrefs: bools as the ints 1 or 0, and longs as decimal strings. Sync writes
 * pending changes out.
 */
using UnityEngine;

/// <summary>
/// Flags and numbers kept across runs in PlayerPrefs.
/// </summary>
public static class PersistantStore
{
	public static bool GetBool(string key)
	{
		return PlayerPrefs.GetInt(key, 0) == 1;
	}

	public static void SaveBool(string key, bool value)
	{
		PlayerPrefs.SetInt(key, value ? 1 : 0);
	}

	public static long GetLong(string key, long defaultValue)
	{
		long value;
		// A missing or unparsable value gives defaultValue.
		return long.TryParse(PlayerPrefs.GetString(key, null), out value) ? value : defaultValue;
	}

	public static void SaveLong(string key, long value)
	{
		PlayerPrefs.SetString(key, value.ToString());
	}

	public static void Sync()
	{
		PlayerPrefs.Save();
	}
}
