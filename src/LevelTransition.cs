/*
 * Plays the in-game transition between two levels of a pack as a coroutine. It blocks game input,
 * fades in a panel showing the from and to buttons, and spends the fixed waits loading cached
 * objects incrementally. It then plays the star animation, loads the next level through
 * LevelSequenceController, fades out and restores input. Hack settings can skip every animation
 * while the waits and the load still happen. isTransitioning covers the whole run, and
 * levelTransitionComplete fires just before input returns.
 */
using UnityEngine;
using System;
using System.Collections;

public class LevelTransition : MonoBehaviour
{
	public UICamera levelTransitionCamera;
	public LevelSelectButton fromButton;
	public LevelSelectButton toButton;
	
	public Animation fadeInAndOut;
	public string fadeInAnim = "Trans In";
	public string fadeOutAnim = "Trans Out";
	
	public UISprite celebrationStar;
	public string justCompletedAnim = "Slam Star";
	public string alreadyCompletedAnim = "Slam Star";

	public float timeToWaitAfterFadeIn = 0.5f;
	public float timeToWaitAfterSuccess = 1.0f;
	
	public static event Action levelTransitionComplete;
	public static event Action levelAlreadyCompleted;
	
	private UIWidget[] childWidgets;
	
	private bool isTransitioning = false;
	public bool IsTransitioning
	{
		get
		{
			return isTransitioning;
		}
	}

	public IEnumerator GotoLevel(LevelSequence sequence, int fromLevel, int toLevel, bool justCompletedSuccessfully)
	{		
		isTransitioning = true;

		MenuManager.DisableGameInput();
		
		if(!HackUtils.WillHacksEnabledSkipLevelTransitions)
		{
			int fromLevelId = sequence.boardData[fromLevel].data.LevelId;
			int toLevelId = sequence.boardData[toLevel].data.LevelId;		
			
			BoardData.DifficultyRatingType fromDifficultyRating = sequence.boardData[fromLevel].data.DifficultyRating;
			BoardData.DifficultyRatingType toDifficultyRating = sequence.boardData[toLevel].data.DifficultyRating;
			
			// The from button shows as completed only when the player left without just finishing
			// it; a level that was just finished gets the star animation instead.
			bool fromCompleted = (!justCompletedSuccessfully && UserData.HasCompletedLevel(fromLevelId));
			bool toCompleted = UserData.HasCompletedLevel(toLevelId);
			
			if(justCompletedSuccessfully)
			{
				celebrationStar.enabled = false;
			}
			else
			{
				if(levelAlreadyCompleted != null)
				{
					levelAlreadyCompleted();
				}
			}
		
			fromButton.Init(sequence, fromLevel, fromCompleted, true, true, fromDifficultyRating);
			toButton.Init(sequence, toLevel, toCompleted, false, false, toDifficultyRating);
			
			levelTransitionCamera.gameObject.SetActive(true);
						
			fadeInAndOut.Play(fadeInAnim);
			while(fadeInAndOut.isPlaying)
			{
				yield return new WaitForEndOfFrame();
			}
		}	
		
		// For example, a 0.5 s wait with a 0.1 s load buffer asks for 0.4 s of incremental
		// loading, then waits whatever is left of 0.5 s, never less than zero.
		float startedWaitAfterFadeIn = Time.realtimeSinceStartup;
		if(timeToWaitAfterFadeIn > ObjectCache.LoadTimeBuffer)
		{
			ObjectCache.Instance.DoIncrementalLoadForSeconds(timeToWaitAfterFadeIn - ObjectCache.LoadTimeBuffer);
		}
		float timeToWait = (timeToWaitAfterFadeIn - (Time.realtimeSinceStartup - startedWaitAfterFadeIn));
		yield return new WaitForSeconds(Mathf.Clamp(timeToWait, 0.0f, timeToWaitAfterFadeIn));
		
		if(!HackUtils.WillHacksEnabledSkipLevelTransitions)
		{
			if(justCompletedSuccessfully)
			{
				celebrationStar.enabled = true;
				fadeInAndOut.Play(justCompletedAnim);
			}
			else
			{
				fadeInAndOut.Play(alreadyCompletedAnim);
			}
			
			while(fadeInAndOut.isPlaying)
			{
				yield return new WaitForEndOfFrame();
			}
		}
		
		float timeBeforeLoad = Time.realtimeSinceStartup;
		
		// Reads the target board through the controller's current pack rather than the sequence
		// argument.
		BoardData nextBoardData = LevelSequenceController.controller.CurrentLevelSequence.boardData[toLevel].data;

		bool showingActivityIndicator = false;
		// If the cache cannot hold the next level, it is loaded up front behind an activity
		// indicator; otherwise the post-success wait is spent on incremental loading.
		if (!ObjectCache.Instance.CanAccomodateLevel(nextBoardData))
		{
			ActivityIndicator.Show(false, 0.5f, 0.5f);
			ObjectCache.Instance.AccomodateLevel(nextBoardData);
			
			showingActivityIndicator = true;
		}
		else
		{
			if(timeToWaitAfterSuccess > ObjectCache.LoadTimeBuffer)
			{
				ObjectCache.Instance.DoIncrementalLoadForSeconds(timeToWaitAfterSuccess - ObjectCache.LoadTimeBuffer);
			}
		}
		
		LevelSequenceController.LoadLevelInSequence(sequence, toLevel);
		
		if(showingActivityIndicator)
		{
			ActivityIndicator.Hide();
		}
		
		float timeAfterLoad = Time.realtimeSinceStartup;
		float timeWaited = (timeAfterLoad - timeBeforeLoad);
		// Load time counts toward timeToWaitAfterSuccess. For example, a 0.3 s load leaves 0.7 s
		// of a 1.0 s wait, and a longer load adds no wait at all.
		if(timeWaited < timeToWaitAfterSuccess)
		{
			yield return new WaitForSeconds(Mathf.Clamp(timeToWaitAfterSuccess - timeWaited, 0.0f, timeToWaitAfterSuccess));
		}
		
		// Show transition out anim
		if(!HackUtils.WillHacksEnabledSkipLevelTransitions)
		{
			fadeInAndOut.Play(fadeOutAnim);
			while(fadeInAndOut.isPlaying)
			{
				yield return new WaitForEndOfFrame();
			}
		}

		isTransitioning = false;

		if(levelTransitionComplete != null)
		{
			levelTransitionComplete();
		}

		MenuManager.EnableGameInput();
	}
	
	protected void Update()
	{
		// Marks every child widget as changed each frame so the animated panel redraws; Start must
		// have filled childWidgets before this runs.
		foreach(UIWidget widget in childWidgets)
		{
			widget.MarkAsChanged();
		}
	}
	
	protected void Start()
	{
		childWidgets = GetComponentsInChildren<UIWidget>();
	}
}
