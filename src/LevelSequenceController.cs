/*
 * Owns the pack currently in play and the index of the level being played across the scene. Static
 * helpers reach the single instance through a reference that is found lazily. Loading a level
 * tears down the board, stores the index, saves the last level id and raises levelLoadedEvent.
 * LoadNextLevel steps by an offset and either hands off to a level transition or returns to the
 * menu when the step leaves the pack. Changing the pack raises sequenceLoadedEvent, which
 * PackSounds listens to.
 */
using System;
using UnityEngine;

public class LevelSequenceController : MonoBehaviour
{
	/// <summary>
	/// Passed to MenuManager.GotoMenu in place of a level index.
	/// </summary>
	public const int UNLIMITED = -1;
		
	private static LevelSequenceController instance = null;
	public MenuLevelSequences menuLevelSequences;
	
	public static event System.Action levelLoadedEvent;
	public static event System.Action<LevelSequence> sequenceLoadedEvent;
	
	public static void SetLevelSequence(LevelSequence sequence)
	{
		// Goes through the private setter, so listeners hear of the change only when the pack
		// differs.
		controller.levelSequence = sequence;
	}

	public static void LoadLevelInSequence(LevelSequence sequence, int levelIndex)
	{
		controller.levelSequence = sequence;
		controller.LoadLevel(levelIndex);
		// Hints are told about the level after LoadLevel has already updated the index.
		LevelHintsManager.instance.LoadLevelInSequence(sequence, levelIndex);
	}
	
	public static void JumpToLevel(int levelIndex)
	{
		controller.LoadLevel(levelIndex);
	}
	
	public static bool HasController()
	{
		return (instance != null);
	}

	public static LevelSequenceController controller
	{
		get
		{			
			// Found once by searching the scene. OnDestroy clears it, so a later controller is
			// found afresh.
			if(instance == null) 
			{
				instance = FindObjectOfType(typeof(LevelSequenceController)) as LevelSequenceController;
			}
			
			return instance;
		}
	}
	
	private LevelSequence _levelSequence = null;
	
	public int NumLevels 
	{
		get 
		{
			return levelSequence.boardData.Length;
		}
	}
	
	private LevelSequence levelSequence
	{
		get
		{
			// With no pack set, falls back to a LevelSequence on this same GameObject.
			if(_levelSequence == null)
			{
				_levelSequence = GetComponent<LevelSequence>();
			}
			return _levelSequence;
		}
		set
		{
			// Assigning the pack already held is ignored and raises no event.
			if(_levelSequence != value)
			{
				_levelSequence = value;
				if(sequenceLoadedEvent != null)
				{
					sequenceLoadedEvent(_levelSequence);
				}
			}
		}
	}
	
	private int currentLevelIndex = 0;
	
	/// Added offset option in case we want to jump around levels
	public void LoadNextLevel(bool justCompletedLevelSuccessfully, int levelIndexOffset = 1)
	{
		LevelHintsManager.instance.EndShowHint();
		SkipManager.instance.ResetAmount();
		ShowNotice.HideNoticeOfThis();
		
		Debug.Log("LoadNextLevel");
		
		// For example, index 9 of a 10-level pack with the default offset gives 10, which is past
		// the end and returns to the menu.
		int index = currentLevelIndex + levelIndexOffset;
		if (index >= NumLevels || index < 0)
		{
			// A negative index, or leaving without success, returns to the menu without marking
			// the pack finished.
			if (justCompletedLevelSuccessfully && index >= NumLevels)
			{
				CurrentLevelSequence.completedLastLevelThisSession = true;
				
				LevelPacksScreen.hasJustFinishedLevel = true;
				LevelPacksScreen.justFinishedLevelIndex = CurrentLevelSequence.GetLevelSequenceIndex();
			}
			
			MenuManager.GotoMenu(CurrentLevelSequence, UNLIMITED);
		}
		else
		{
			if(TransitionsManager.Instance.LevelTransitionActive)
			{
				Debug.LogError("Level transition is already active and I want to transition!");
			}
		
			if(HackUtils.IsForceCompleteLevelHackEnabled)
			{
				MenuManager.GotoMenu(CurrentLevelSequence, currentLevelIndex);
			}
			else
			{
				// currentLevelIndex still holds the old level here; it changes only when LoadLevel
				// runs.
				TransitionsManager.Instance.GotoLevel(CurrentLevelSequence, currentLevelIndex, index, justCompletedLevelSuccessfully);
				ShowAddGoodOfPassLevel.ShowAddGoldOfAmount();
			}
		}
	}
	
	public int CurrentLevelIndex
	{
		get
		{
			return currentLevelIndex;
		}
	}
		
	public LevelSequence CurrentLevelSequence
	{
		get
		{
			return levelSequence;
		}
	}
	
	public string CurrentLevelFilename
	{
		get
		{
			return levelSequence.boardData[currentLevelIndex].name;
		}
	}
	
	public BoardData CurrentLevelData
	{
		get
		{
			return levelSequence.boardData[currentLevelIndex].data;
		}
	}
	
	public SavedBoardData CurrentSavedBoardData
	{
		get
		{
			return levelSequence.boardData[currentLevelIndex];
		}
	}
	
	public bool IsLastLevel()
	{
		// Zero-based: true at index Length-1 or above.
		return currentLevelIndex >= levelSequence.boardData.Length - 1;
	}
	
	private void LoadLevel(int index)
	{
		LevelHintsManager.instance.EndShowHint();
		SkipManager.instance.ResetAmount();
		
		// The old board is torn down before the index moves, so CurrentLevelData below already
		// reads the new level.
		Board.board.TearDownBoard();
		
		currentLevelIndex = index;
		UserData.SaveLastLevelNameEntered(CurrentLevelData.LevelId);

		if (levelLoadedEvent != null)
		{
			levelLoadedEvent();
		}
	}
	
	void Start()
	{
		if (menuLevelSequences != null)
		{
			menuLevelSequences.InitialiseSequences();
			// Starts on the pack last visited. This raises sequenceLoadedEvent unless that same
			// pack is already stored.
			levelSequence = menuLevelSequences.GetLastPackVisitedLevelSequence();
		}
	}
	
	void OnDestroy()
	{
		CleanUp();
	}
	
	void CleanUp ()
	{
		instance = null;
	}
}
