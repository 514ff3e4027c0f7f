/*
 * Runs paid, step-by-step hints for the current level. LoadLevelInSequence finds a hint JSON
 * resource from the sequence's product identifier and level index, and resets the counters. Each
 * ToggleShowHint reveals one more hint: it charges hintCost gold, spawns a hintPrefab child and
 * marks the newest hint current and older ones past. EndShowHint destroys the children and resets
 * the index, while OnSuccessfulMove and OnCancelLastMove keep a move count that the hint index is
 * compared against.
 */
using UnityEngine;
using System.Collections.Generic;
using JsonFx.Json;

public class LevelHintsManager : MonoBehaviour
{
	private static LevelHintsManager mInstance;
	/// <summary>
	/// Finds an existing instance in the scene, or creates a new GameObject carrying one.
	/// </summary>
	public static LevelHintsManager instance 
	{
		get 
		{
			if (mInstance == null) 
			{
				mInstance = FindObjectOfType (typeof(LevelHintsManager)) as LevelHintsManager;
				if (mInstance == null) 
				{
					GameObject obj = new GameObject ();
					obj.AddComponent<LevelHintsManager> ();
					mInstance = obj.GetComponent<LevelHintsManager> ();
				}
			}
			return mInstance;
		}
	}
	
	public GameObject hintPrefab;
	public TextAsset levelHintConfigText;
	public LevelSequence sequence;
	public int levelIndex;

	public int hintCost = 100;
	
	
	private LevelHintVO levelHintVO;
	private int currentHintIndex;
	private List<GameObject> hintObjs;
	
	private bool isShowing;
	
	private int successMoveInTheLevel;
	// Use this for initialization
	void Start()
	{
		// Keeps the manager, and with it the spawned hint children, alive across scene loads.
		DontDestroyOnLoad(gameObject);
	}
	
	// Update is called once per frame
	void Update()
	{
	
	}
	
	public void LoadLevelInSequence(LevelSequence sequence, int levelIndex)
	{
		this.sequence = sequence;
		this.levelIndex = levelIndex;
		
		levelHintVO = null;
		LoadHintConfig();
		
		successMoveInTheLevel = 0;
		currentHintIndex = 0;
	}
	
	private void LoadHintConfig()
	{
		// Example: identifier a.b.pack with levelIndex 3 gives hints/pack/pack3; with no dot
		// LastIndexOf returns -1, so the whole identifier is used.
		int index = sequence.productIdentifier.LastIndexOf(".");
		string lastName = sequence.productIdentifier.Substring (index+1);
		
		string path = "hints/"+lastName+"/"+lastName+levelIndex;
		
		UnityEngine.Debug.Log("LoadLevelInSequence:"+path);
		
		// Resources.Load gives null when no asset exists at the path, leaving levelHintVO null so
		// ShowNextHint shows nothing.
		levelHintConfigText = Resources.Load(path) as TextAsset;
		if(levelHintConfigText != null)
		{
			UnityEngine.Debug.Log(levelHintConfigText.text);
			
			levelHintVO = JsonReader.Deserialize<LevelHintVO>(levelHintConfigText.text);
			
			UnityEngine.Debug.Log("steps:"+levelHintVO.steps.Length);
		}
	}
	
	public void OnRestartLevel()
	{
		EndShowHint();
	}
	
	public void EndShowHint()
	{
		GameObjectUtil.RemoveAllChildOf(gameObject);
		
		hintObjs = null;
		currentHintIndex = 0;
		isShowing = false;
	}
	
	public void ToggleShowHint()
	{
		// The first toggle starts from hint 0; later toggles reveal the next hint and never hide
		// any.
		if(isShowing)
		{
			ShowNextHint();
		}
		else
		{
			StartShowHint();
		}
	}
	
	private void StartShowHint()
	{
		isShowing = true;
		currentHintIndex = 0;
		ShowNextHint();
	}
	
	
	public void OnSuccessfulMove()
	{
		successMoveInTheLevel++;
	}
	
	public void OnCancelLastMove()
	{
		successMoveInTheLevel--;
	}
	
	private void CheckIfNeedShowNext()
	{
		// After n hints currentHintIndex is n, so the next one appears once at least n successful
		// moves are counted.
		if(isShowing && successMoveInTheLevel >= currentHintIndex)
		{
			ShowNextHint();
		}
	}
	
	private bool ShowNextHint()
	{
		if(levelHintVO == null)
		{
			return false;
		}
		
		LevelStepHint step = levelHintVO.GetStep(currentHintIndex);
		if(step == null)
		{
			return false;
		}

		// Gold is checked and taken before the index advances, so a failed purchase leaves the
		// same hint to try again.
		if(hintCost > UserResourceData.instance.GoldAmount)
		{
			ShowNotice.ShowNoticeOfInfo(Strings.NeedMoreGoldToShowHint, 0);
			return false;
		}
		else
		{
			UserResourceData.instance.UpdateGold(-hintCost);
		}
		
		// Advanced before display, so the shown step number is 1-based: the hint at index 0 reads
		// 1.
		currentHintIndex ++;
		
		GameObject hintObj = GameObjectUtil.InstantiateItemAsChildOf(hintPrefab, gameObject);
		hintObj.GetComponent<LevelHintDisplay>().SetLevelStep(step, currentHintIndex);
		
		if(hintObjs == null)
		{
			hintObjs = new List<GameObject>();
		}
		
		hintObjs.Add(hintObj);
		UpdateHintHistoryStatus();
		
		return true;
	}
	
	private void UpdateHintHistoryStatus()
	{
		if(hintObjs != null && hintObjs.Count>0)
		{
			// The last added hint is marked current and every earlier one past.
			hintObjs[hintObjs.Count -1].GetComponent<LevelHintDisplay>().UpdateHistory(HintHistoryType.now);
			if(hintObjs.Count >1)
			{
				for(int i = hintObjs.Count -2; i>=0; i--)
				{
					hintObjs[i].GetComponent<LevelHintDisplay>().UpdateHistory(HintHistoryType.past);
				}
			}
		}
	}
	
	private void ShowHintsToCurrentMove()
	{
		// Each shown hint raises currentHintIndex, so the loop ends when the index passes the move
		// count or when ShowNextHint fails for lack of config, steps or gold.
		while(successMoveInTheLevel >= currentHintIndex)
		{
			if(!ShowNextHint())
			{
				break;
			}
		}
	}
}
