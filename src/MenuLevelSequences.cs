/*
 * Keeps per-platform level-sequence arrays and answers queries over them. The levelSequences
 * property picks the array for the current device on every access, so every lookup here searches
 * only that platform's packs. Queries include which pack to open next, lookups by product id,
 * level or last-visited short name, counts of locked paid packs, and display text for the current
 * level.
 */
using UnityEngine;

public class MenuLevelSequences : MonoBehaviour {
	
	public LevelSequence[] iPhoneLevelSequences;
	
	public LevelSequence[] androidLevelSequences;
	
	public LevelSequence[] windowsPhoneEightLevelSequences;
		
	public string[] activeBuyAllProductIds;

	public RuntimePlatform[] platformsNotSupportingBuyAllProductIdentifiers;
	
	[HideInInspector]
	public string seperator = "-";


	#region Public methods
	/// <summary>
	/// Checks in order: the pack holding the last entered level, the first unlocked incomplete
	/// pack, the first locked pack, and finally pack 0.
	/// </summary>
	public LevelSequence GetNextLevelSequence() {
		
		int id=UserData.GetLastLevelIdEntered();
		LevelSequence seq=null;
		// A stored id of 0 is treated as no level entered yet.
		if(id!=0) {
			seq=GetLevelSequenceForLevel(id);
			if(seq!=null) return seq;
		}
		
		seq=GetHighestAvailableIncompleteSequence();
		if(seq==null) {
			seq=GetHighestUnpurchasedSequence();
			if(seq==null) {
				seq=levelSequences[0];
			}
		}
		return seq;
	}

	public void InitialiseSequences() {
		foreach(LevelSequence s in levelSequences) {
			if(s.HasUnlockedPack() && s.HasCompletedSequence()) {
				// Clears the just-completed flag on each unlocked, completed pack so that the
				// completion is not reported again.
				s.didJustCompleteSequence=false;
			}
		}
	}

	public LevelSequence GetLevelSequenceWithIdentifier(string productIdentifier)
	{
		foreach (LevelSequence sequence in levelSequences)
		{
			// Returns the first pack whose productIdentifier matches, or null when none does.
			if (sequence.productIdentifier.Equals(productIdentifier))
			{
				return sequence;
			}
		}

        return null;
	}

	public string[] GetActiveBuyAllProductIdentifiers() {
		foreach(RuntimePlatform platform in platformsNotSupportingBuyAllProductIdentifiers) {
			if(platform == Application.platform) {
				return activeBuyAllProductIds;
			}
		}
	    return new string[0];
	}
	
	/// <summary>
	/// Counts packs that are neither free nor unlocked. For example, a free pack, an unlocked paid
	/// pack and a locked paid pack give 1.
	/// </summary>
	public int GetNumLockedPaidPacksAvailableForPurchase()
    {
        int count = 0;
        foreach(LevelSequence sequence in levelSequences)
        {
            bool isFree = sequence.isLevelPackFree;
            bool unlocked = sequence.HasUnlockedPack();
            
            if(!isFree && !unlocked)
            {
                count++;    
            }
        }
		return count;
	}

	#endregion Public methods


	#region Level progress text

	public string GetCurrentPackName(){
		return LevelSequenceController.controller.CurrentLevelSequence.Name;
	}
		
	public string GetLevelNumberForCurrentLevel()
	{
		// CurrentLevelIndex is zero-based, so index 2 is shown as level 3.
		int levelNum = (LevelSequenceController.controller.CurrentLevelIndex + 1);
		return levelNum.ToString();
	}

    public string GetDisplayNameForCurrentLevel()
    {
        int levelNum = (LevelSequenceController.controller.CurrentLevelIndex + 1);

        // With the debug flag on, the text is the level file name with the number in brackets,
        // such as "name (3)".
        if(HackUtils.WillShowLevelFileNameEnabled)
        {
            string levelName = LevelSequenceController.controller.CurrentLevelFilename;
            return string.Format("{0} ({1})", levelName, levelNum);
        }

        return string.Format(Strings.LevelProgressDisplayName,LevelSequenceController.controller.CurrentLevelSequence.Name, levelNum);
    }

	#endregion Level progress text
	
	#region Get Level Sequence
    public int GetLevelSequenceIndex(LevelSequence seq)
    {
        for(int i = 0; i < levelSequences.Length; i++)
        {
            if(seq == levelSequences[i])
            {
                return i;
            }
        }

        // A sequence that is not in the array also yields 0, the same as the first pack.
        return 0;
    }

	
	public LevelSequence GetLevelSequenceForLevel(int levelId) {
		
		foreach(LevelSequence seq in levelSequences) {
			if(seq.IsLevelInSequence(levelId)) {
				return seq;
			}
		}
		return null;
	}
	
	
	/// <summary>
	/// Returns the first match in array order, not a ranked one.
	/// </summary>
	public LevelSequence GetHighestAvailableIncompleteSequence() {
		foreach(LevelSequence seq in levelSequences) {
			if(seq.HasUnlockedPack() && !seq.HasCompletedSequence()) {
				return seq;
			}
		}
		
		return null;
	}
	
	public LevelSequence GetHighestUnpurchasedSequence() {
		foreach(LevelSequence seq in levelSequences) {
			if(!seq.HasUnlockedPack()) {
				return seq;
			}
		}
		return null;
	}
	
	public LevelSequence GetLastPackVisitedLevelSequence()
    {
		LevelSequence[] seqArray=levelSequences;
		string lastVisitedId=UserData.GetLastPackVisitedShortNameId();
		
		// A null or empty stored id returns null without searching.
		if(string.IsNullOrEmpty(lastVisitedId)) {
			return null;
		}
		
		for(int i=0;i<seqArray.Length;i++) {
			if(seqArray[i].ShortNameIdentifier.Equals(lastVisitedId)) {
				return seqArray[i];
			}
		}
		
		return null;
	}
	#endregion Get Level Sequence

	
	/// <summary>
	/// Android and WP8 get their own arrays. Every other platform, including the editor, falls back
	/// to the iPhone array.
	/// </summary>
	public LevelSequence[] levelSequences
	{
		get{
			if(DeviceUtils.IsAndroid) {
				return androidLevelSequences;
			} else if(DeviceUtils.IsWP8) {
				return windowsPhoneEightLevelSequences;
			}
				
			return iPhoneLevelSequences;
		}
	}
}
