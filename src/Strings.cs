/*
 * Turns keys into display text through a table that the Table getter builds lazily from a
 * Resources text file and rebuilds whenever the device language maps to a different file. The
 * named properties wrap their key in braces through Get, and LocalisedStringWithKey does the
 * lookup. LocalisedString holds only a key and looks it up when SafeGet is called, so it follows a
 * later language change. The table and its file name are static state shared by every lookup.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's texts, looked up by key in the string table of the device's language, one "{Key}=text" a line: Chinese in
/// Resources/strings_zh.txt, any other language in Resources/strings.txt; "\n" in a text is a line break. A missing key
/// shows as itself.
/// </summary>
public static class Strings
{
	private static Dictionary<string, string> table;
	/// <summary>
	/// The file name the current table was built from; it is null until the first lookup, so the
	/// first access always loads.
	/// </summary>
	private static string tableName;

	private static Dictionary<string, string> Table
	{
		get
		{
			// The language is read on every access, so any lookup can trigger a reload.
			SystemLanguage language = Localisation.GetLanguage();
			string name = language == SystemLanguage.Chinese || language == SystemLanguage.ChineseSimplified ? "strings_zh" : "strings";
			// Two languages that share a file, such as English then French, keep the same table;
			// only a change of file rebuilds it.
			if (name != tableName)
			{
				table = new Dictionary<string, string>();
				tableName = name;
				TextAsset file = Resources.Load(name) as TextAsset;
				foreach (string line in file.text.Split('\n'))
				{
					// Only the first '=' splits a line, so a text may itself contain '='. For
					// example, "{Cancel}=Cancel\r" gives the key "{Cancel}" and the text "Cancel".
					int separator = line.IndexOf('=');
					// Lines with no '=' or with '=' first are skipped, so no empty key is stored.
					if (separator > 0)
					{
						// A repeated key keeps its last line. TrimEnd drops the '\r' that Windows
						// line ends leave after splitting on '\n'; the key itself is not trimmed.
						table[line.Substring(0, separator)] = line.Substring(separator + 1).TrimEnd('\r').Replace("\\n", "\n");
					}
				}
			}
			return table;
		}
	}

	public static string BuyItemSuccessContent { get { return Get("BuyItemSuccessContent"); } }
	public static string BuyItemSuccessTitle { get { return Get("BuyItemSuccessTitle"); } }
	public static string CanSkipLevelUseGold { get { return Get("CanSkipLevelUseGold"); } }
	public static string Cancel { get { return Get("Cancel"); } }
	public static string CannotConnectMessage { get { return Get("CannotConnectMessage"); } }
	public static string CannotConnectTitle { get { return Get("CannotConnectTitle"); } }
	public static string Confirm { get { return Get("Confirm"); } }
	public static string ConfirmSkipLevel { get { return Get("ConfirmSkipLevel"); } }
	public static string ConfirmSkipLevelTitle { get { return Get("ConfirmSkipLevelTitle"); } }
	public static string ConfirmUnlockAll { get { return Get("ConfirmUnlockAll"); } }
	public static string ConfirmUnlockAllTitle { get { return Get("ConfirmUnlockAllTitle"); } }
	public static string HintSystemComingSoonHeading { get { return Get("HintSystemComingSoonHeading"); } }
	public static string HintSystemComingSoonMessage { get { return Get("HintSystemComingSoonMessage"); } }
	public static string InfoDialogDismiss { get { return Get("InfoDialogDismiss"); } }
	public static string InstructionsTitle { get { return Get("InstructionsTitle"); } }
	public static string LevelCompletePreviousHeading { get { return Get("LevelCompletePreviousHeading"); } }
	public static string LevelCompletePreviousMessage { get { return Get("LevelCompletePreviousMessage"); } }
	public static string LevelPackNumPuzzles { get { return Get("LevelPackNumPuzzles"); } }
	public static string LevelPackUnavailable { get { return Get("LevelPackUnavailable"); } }
	public static string LevelPacksTitle { get { return Get("LevelPacksTitle"); } }
	public static string LevelProgressDisplayName { get { return Get("LevelProgressDisplayName"); } }
	public static string NeedMoreGoldToShowHint { get { return Get("NeedMoreGoldToShowHint"); } }
	public static string ShopPacksTitle { get { return Get("ShopPacksTitle"); } }
	public static string TitleStartCharacters { get { return Get("TitleStartCharacters"); } }
	public static string TransactionCancelledHeading { get { return Get("TransactionCancelledHeading"); } }
	public static string TransactionCancelledMessage { get { return Get("TransactionCancelledMessage"); } }

	private static string Get(string name)
	{
		// "Cancel" is looked up as "{Cancel}", and that braced key is what shows when the text is
		// missing.
		return LocalisedStringWithKey("{" + name + "}");
	}

	/// <summary>
	/// The key is given as written in the table, braces included.
	/// </summary>
	public static string LocalisedStringWithKey(string key)
	{
		string text;
		return Table.TryGetValue(key, out text) ? text : key;
	}

	/// <summary>
	/// The text hint of a welcome level, numbered from 1.
	/// </summary>
	public static LocalisedString HintLevel(int level)
	{
		// HintLevel(3) holds the key "{HintLevel3}".
		return new LocalisedString("{HintLevel" + level + "}");
	}

	public sealed class LocalisedString
	{
		private readonly string key;

		public LocalisedString(string key)
		{
			this.key = key;
		}

		/// <summary>
		/// The text, or "" when the table has none.
		/// </summary>
		public string SafeGet()
		{
			string text;
			// A missing key gives an empty string here, where LocalisedStringWithKey would return
			// the key.
			return Table.TryGetValue(key, out text) ? text : string.Empty;
		}
	}
}
