using UnityEngine;

/// <summary>
/// The player's progress, kept in PersistantStore: completed and seen levels by id, the last level entered and the
/// last pack visited.
/// </summary>
public static class UserData
{
	private const string COMPLETED_KEY = "COMPLETED_";
	private const string SEEN_KEY = "SEEN_";
	private const string LAST_LEVEL_KEY = "LAST_LEVEL_ID";
	private const string LAST_PACK_KEY = "LAST_PACK";

	public static bool HasCompletedLevel(int levelId)
	{
		return PersistantStore.GetBool(COMPLETED_KEY + levelId);
	}

	public static void MarkLevelCompleted(int levelId)
	{
		PersistantStore.SaveBool(COMPLETED_KEY + levelId, true);
	}

	public static void MarkLevelIncomplete(int levelId)
	{
		PersistantStore.SaveBool(COMPLETED_KEY + levelId, false);
	}

	public static bool HasSeenLevel(int levelId)
	{
		return PersistantStore.GetBool(SEEN_KEY + levelId);
	}

	public static void MarkLevelSeen(int levelId)
	{
		PersistantStore.SaveBool(SEEN_KEY + levelId, true);
	}

	public static bool HasCompletedAllLevels(LevelSequence sequence)
	{
		return HasCompletedAllLevels(sequence.GetAllLevelIds());
	}

	public static bool HasCompletedAllLevels(int[] levelIds)
	{
		return GetHighestUncompletedLevelInSequence(levelIds) == -1;
	}

	/// <summary>
	/// The index of the first level not completed, or -1 when all are.
	/// </summary>
	public static int GetHighestUncompletedLevelInSequence(int[] levelIds)
	{
		for (int i = 0; i < levelIds.Length; i++)
		{
			if (!HasCompletedLevel(levelIds[i]))
			{
				return i;
			}
		}
		return -1;
	}

	public static void SaveLastLevelNameEntered(int levelId)
	{
		PlayerPrefs.SetInt(LAST_LEVEL_KEY, levelId);
	}

	/// <summary>
	/// 0 when no level was entered.
	/// </summary>
	public static int GetLastLevelIdEntered()
	{
		return PlayerPrefs.GetInt(LAST_LEVEL_KEY, 0);
	}

	public static void ClearLastLevelIdEntered()
	{
		PlayerPrefs.DeleteKey(LAST_LEVEL_KEY);
	}

	public static void SaveLastPackVisited(string shortNameId)
	{
		PlayerPrefs.SetString(LAST_PACK_KEY, shortNameId);
	}

	/// <summary>
	/// null when no pack was visited.
	/// </summary>
	public static string GetLastPackVisitedShortNameId()
	{
		return PlayerPrefs.GetString(LAST_PACK_KEY, null);
	}
}
