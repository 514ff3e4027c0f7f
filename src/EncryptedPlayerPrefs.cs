using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// Numbers kept in PlayerPrefs as an encoded text with a checksum of key and value, so an entry edited by hand reads
/// as the default.
/// </summary>
public static class EncryptedPlayerPrefs
{
	public static int GetInt(string key, int defaultValue)
	{
		string[] parts = PlayerPrefs.GetString(key, string.Empty).Split(':');
		try
		{
			int value = int.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(parts[0])));
			return parts.Length == 2 && parts[1] == Checksum(key, value) ? value : defaultValue;
		}
		catch (FormatException)
		{
			return defaultValue;
		}
	}

	public static void SetInt(string key, int value)
	{
		PlayerPrefs.SetString(key, Convert.ToBase64String(Encoding.UTF8.GetBytes(value.ToString())) + ":" + Checksum(key, value));
	}

	private static string Checksum(string key, int value)
	{
		return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(key + ":" + value))).Substring(0, 16);
	}
}
