/*
 * Describes one level pack: its store product id, its ordered list of saved boards and how it is
 * sold and unlocked on each platform. Most queries turn the boards into level ids and ask UserData
 * about completed or seen state. Player progress therefore lives in UserData, and this component
 * holds only pack data plus a few cached flags. Unlock checks go through the scene's
 * LevelSequenceController to find the previous pack in the menu list. The static unlock-all flag
 * is read from StoreKit in Awake.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelSequence : MonoBehaviour 
{
	public const string WELCOME_PACK = "com.nordalia.puzzleretreat.welcome";
	public const string WELCOME_PACK_A = "com.nordalia.puzzleretreat.welcomea";
	public const string WELCOME_PACK_B = "com.nordalia.puzzleretreat.welcomeb";
	
	/// <summary>
	/// Placeholder id. Name treats this exact value as "no product" and falls back to the
	/// GameObject's name.
	/// </summary>
	public string productIdentifier = "com.nordalia.puzzleretreat.?????";
	public ResourceReference atlasReference;
	public string backgroundName;
	public string packBackingName;
	public bool completedLastLevelThisSession = false;
	
	/// <summary>
	/// Latches to true the first time completion is detected, so HasCompletedSequence stops asking
	/// UserData after that.
	/// </summary>
	private bool hasCompletedAllLevels = false;
	/// <summary>
	/// Raised together with hasCompletedAllLevels on that first detection; nothing in this class
	/// clears it.
	/// </summary>
	[HideInInspector] public bool didJustCompleteSequence = false;
	
	[SerializeField]
	public TextAsset csvSequenceFile;
	
	[SerializeField]
	public SavedBoardData[] boardData;

	public IAP_STATE iapStateAndroid;
	public IAP_STATE iapStateIPhone;
	
	/// <summary>
	/// Picks the sale state for the running platform, so a pack can be free on one platform and
	/// paid on the other.
	/// </summary>
	public IAP_STATE iapState
	{
		get
		{
			return (DeviceUtils.IsAndroid) ? (iapStateAndroid) : (iapStateIPhone);
		}
	}
	
	public ObjectCacheTargets[] minCacheSettings;
	public ObjectCacheTargets[] maxCacheSettings;

	/// <summary>
	/// Static, so it is shared by all packs; each instance's Awake rewrites it from the store.
	/// </summary>
	public static bool haveBoughtUnlockAll = false;
	
	public enum IAP_STATE
	{
		FREE_UNLOCKED,
		FREE_LOCKED,
		PAID_LOCKED,
		PAID_LOCKED_INORDER	// paid, cannot access sequence if previouis pack is not complete
	}
	
	void Awake()
	{
		haveBoughtUnlockAll = StoreKit.GetInstance().HasPurchasedProduct("com.nordalia.puzzleretreat.unlockall");
	}

	public bool IsWelcomePack()
	{
		return (productIdentifier.Equals(WELCOME_PACK) || productIdentifier.Equals(WELCOME_PACK_A) || productIdentifier.Equals(WELCOME_PACK_B));
	}
	
	public bool IsWelcomePackA()
	{
		return (productIdentifier.Equals(WELCOME_PACK_A));
	}
	
	public bool IsWelcomePackB()
	{
		return (productIdentifier.Equals(WELCOME_PACK_B));
	}
	
	public bool IsSequentialUnlock()
	{
		return (iapState == IAP_STATE.PAID_LOCKED_INORDER);
	}
	
	public bool isLevelPackFree
	{
		get
		{
			// The unlock-all-packs hack short-circuits both the free check and the
			// unlocked-by-default check.
			if (HackUtils.IsUnlockAllPacksEnabled)
			{
				return true;
			}
			else
			{
				// FREE_LOCKED counts as free here, but it fails isLevelPackUnlockedByDefault,
				// which accepts only FREE_UNLOCKED.
				return (iapState == IAP_STATE.FREE_UNLOCKED || iapState == IAP_STATE.FREE_LOCKED);
			}
		}
	}
	
	public bool isLevelPackUnlockedByDefault
	{
		get
		{
			if (HackUtils.IsUnlockAllPacksEnabled)
			{
				return true;
			}
			else
			{
				return (iapState == IAP_STATE.FREE_UNLOCKED);
			}
		}
	}
	
	public string ShortNameIdentifier
	{
		get
		{
			return RetrieveShortNameIdentifier(productIdentifier);
		}
	}
	
	/// <summary>
	/// Strips everything up to and including the bundle prefix, so
	/// "com.nordalia.puzzleretreat.welcomea" gives "welcomea"; an id without the prefix is returned
	/// whole.
	/// </summary>
	public static string RetrieveShortNameIdentifier(string longProductId)
	{
		int bundleIdStartIndex = longProductId.IndexOf("com.nordalia.puzzleretreat.");
		if (bundleIdStartIndex >= 0)
		{
			return longProductId.Substring(bundleIdStartIndex + "com.nordalia.puzzleretreat.".Length);
		}
		else
		{
			return longProductId;
		}
	}
	
	public string Name
	{
		get
		{
			if (!productIdentifier.Equals("com.nordalia.puzzleretreat.?????"))
			{
				// The localisation key is the full product id wrapped in braces.
				return Strings.LocalisedStringWithKey("{" + productIdentifier + "}");
			}
			else
			{
				return this.name;
			}
		}
	}
	
	/// <summary>
	/// -1 marks a number that has not been assigned yet. The getter asserts on it, so packNumber
	/// must be set before it is read.
	/// </summary>
	private int _packNumber = -1;
	public int packNumber
	{
		get
		{
			D.Assert(_packNumber != -1, "Pack number is being used before its assigned");
			return _packNumber;
		}
		set
		{
			_packNumber = value;
		}
	}
	
	/// <summary>
	/// levelIndex is a zero-based position in boardData, not a level id.
	/// </summary>
	public string GetLevelName(int levelIndex)
	{
		return boardData[levelIndex].name;
	}
	
	/// <summary>
	/// Copies the csv reference and fills a new array with the same board entries. Product, IAP and
	/// cache fields are left untouched.
	/// </summary>
	public void CloneSequence(LevelSequence other)
	{
		csvSequenceFile = other.csvSequenceFile;
		boardData = new SavedBoardData[other.boardData.Length];
		other.boardData.CopyTo(boardData, 0);
	}
	
	/// <summary>
	/// Matches by reference and returns -1 when the board is not in this pack.
	/// </summary>
	public int GetBoardDataIndex(SavedBoardData findBoardData)
	{
		for (int i = 0; i < boardData.Length; ++i)
		{
			if (boardData[i] == findBoardData)
			{
				return i;
			}
		}
		return -1;
	}
	
	public int GetLevelSequenceIndex()
	{
		return LevelSequenceController.controller.menuLevelSequences.GetLevelSequenceIndex(this);
	}
	
	/// <summary>
	/// The first pack in the menu list always counts as having a completed predecessor. Any other
	/// pack needs the pack at its index minus one to be fully completed.
	/// </summary>
	public bool HasCompletedPreviousLevelSequence()
	{
		if (GetLevelSequenceIndex() == 0)
		{
			return true;
		}
		
		LevelSequence previousSequence = LevelSequenceController.controller.menuLevelSequences.levelSequences[GetLevelSequenceIndex()-1];
		return UserData.HasCompletedAllLevels(previousSequence);
	}
	
	/// <summary>
	/// Compares the csv file, then the boards one by one by reference. Two packs with the same csv
	/// and no board arrays are equal.
	/// </summary>
	public bool Equals(LevelSequence other)
	{
		if (csvSequenceFile != other.csvSequenceFile)
		{
			return false;
		}
		else if (boardData == null && other.boardData != null)
		{
			return false;
		}
		else if (boardData == null && other.boardData == null)
		{
			return true;
		}
		else if (boardData.Length != other.boardData.Length)
		{
			return false;
		}
		else
		{
			for (int i = 0; i < boardData.Length; ++i)
			{
				if (boardData[i] != other.boardData[i])
				{
					return false;
				}
			}
		}
		return true;

	}
	
	public bool areUndosLevelSpecific = false;
	
	public bool isPackHard = false;
	
	public bool AreUndosLevelSpecific
	{
		get
		{
			return areUndosLevelSpecific;
		}
	}
	
	public bool IsPackHard
	{
		get
		{
			return isPackHard;
		}
	}
	
	private bool isUnlocked = false;
	
	/// <summary>
	/// Recomputes isUnlocked on every call: unlock-all wins, otherwise completion of the previous
	/// pack decides.
	/// </summary>
	public bool HasUnlockedPack()
	{
		if (haveBoughtUnlockAll)
		{
			isUnlocked = true;
		}
		else
		{
			isUnlocked = HasCompletedPreviousLevelSequence();
		}
		return isUnlocked;
	}
	
	public void ForceUnlockPurchasedPack()
	{
		if (!isUnlocked)
		{
			isUnlocked = true;
		}
	}
	
	public int LevelCount
	{
		get
		{
			return this.boardData.Length;
		}
	}
	
	public int CompletedLevelCount
	{
		get
		{
			// Counts every id in boardData that UserData reports as completed.
			int numCompleted = 0;
			int[] allLevelIds = GetAllLevelIds();
			foreach (int id in allLevelIds)
			{
				if (UserData.HasCompletedLevel(id))
				{
					numCompleted += 1;
				}
			}
			return numCompleted;
		}
	}
	
	public bool HasCompletedLevel(int levelIndex)
	{
		return UserData.HasCompletedLevel(boardData[levelIndex].data.LevelId);
	}
	
	/// <summary>
	/// Returns true as soon as any level has been either completed or merely seen.
	/// </summary>
	public bool HasPlayedAnyLevelInSequence()
	{
		int[] allLevelIds = GetAllLevelIds();
		foreach (int id in allLevelIds)
		{
			if (UserData.HasCompletedLevel(id) || UserData.HasSeenLevel(id))
			{
				return true;
			}
		}
		return false;
	}

	private bool showingActivityIndicator = false;

	/// <summary>
	/// Restores menu input and hides the indicator only while the flag is set, so a second call
	/// does nothing.
	/// </summary>
	public void CancelPurchase()
	{
		if (showingActivityIndicator)
		{
			MenuManager.EnableMenuInput();
			ActivityIndicator.Hide();
			showingActivityIndicator = false;
		}
	}

	public IEnumerator AttemptPurchasePack(MenuButtonLevelPack updateButton)
	{
		yield return new WaitForSeconds(0.0f);
	}
	
	public string GetPackDescription(bool ignoreAvailability)
	{
		// Shows the puzzle count when availability is ignored or the store can display a price for
		// this product. That text ends with a newline.
		if(ignoreAvailability || StoreKit.GetInstance().CanDisplayProductWithPrice(productIdentifier))
		{
			return (string.Format(Strings.LevelPackNumPuzzles, boardData.Length) + "\n");
		}
		else
		{
			return Strings.LevelPackUnavailable;
		}
	}

	/// <summary>
	/// Ids come out in boardData order, so a position in this array is also a position in
	/// boardData.
	/// </summary>
	public int[] GetAllLevelIds()
	{
		List<int> levelIds = new List<int>();
		foreach (SavedBoardData savedBoardData in boardData)
		{
			levelIds.Add(savedBoardData.data.LevelId);
		}
		return levelIds.ToArray();
	}
	
	public bool HasCompletedSequence()
	{
		// Once UserData reports every id complete, the result stays true for this instance and
		// didJustCompleteSequence is raised.
		if (hasCompletedAllLevels == false && UserData.HasCompletedAllLevels(GetAllLevelIds()))
		{
			hasCompletedAllLevels = true;
			didJustCompleteSequence = true;
		}
		
		return hasCompletedAllLevels;
	}
	
	public bool IsLevelInSequence(int levelId)
	{
		foreach (SavedBoardData savedBoardData in boardData)
		{
			if (savedBoardData.data.LevelId == levelId)
			{
				return true;
			}
		}
		return false;
	}
	
	public SavedBoardData GetHighestUncompletedLevelInSequence()
	{
		int levelIndex = UserData.GetHighestUncompletedLevelInSequence(GetAllLevelIds());
		// UserData returns a position in the id array, which lines up with boardData; -1 gives
		// null.
		return (levelIndex != -1) ? (boardData[levelIndex]) : (null);
	}
}
