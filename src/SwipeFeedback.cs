/*
 * Plays swipe feedback through one scene instance reached by static methods. A good swipe plays a
 * bone animation clip with a direction suffix at a given position. A bad swipe plays a sound, then
 * a coroutine walks the visited cells. Each usable cell gets a positive mark, or a negative one
 * when it is a dead end or closes a loop, and the wait between cells is multiplied by a decay
 * factor after every cell. A new bad swipe, a FadeOut call or a board restart stops the running
 * walk.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SwipeFeedback : MonoBehaviour 
{
	/// <summary>
	/// Set by the first Awake and cleared in that object's OnDestroy; the static methods need an
	/// instance that has already awoken.
	/// </summary>
	private static SwipeFeedback instance = null;
	
	public SmoothMoves.BoneAnimation feedbackAnim;
	
	private bool isPlayingNegativeFeedback = false;
	
	public static void PlaySwipeFeedback(string clip, CellDirection direction, Vector3 pos)
	{
		instance.PlayFeedback(clip, direction, pos);
	}

	public static void PlayIncorrectSwipeFeedback(List<ICell> allCellsVisited, CellDirection direction, PlaySound negativeSound, float negativeDelayBetweenEachCell, float delayDecayFactor, float delayAfterLastNegativeFadeIn)
	{
		instance.PlayNegativeFeedback(allCellsVisited, direction, negativeSound, negativeDelayBetweenEachCell, delayDecayFactor, delayAfterLastNegativeFadeIn);
	}
	
	public static void FadeOutAnimatingNegativeFeedback()
	{
		instance.CancelAndFadeOutAnimatingNegativeFeedback();
	}
	
	private string GetAnimClipForDirection(string clip, CellDirection direction)
	{
		// A direction outside the four cases leaves the suffix empty, so the bare clip name is
		// played.
		string suffix = string.Empty;
		switch(direction)
		{
		case CellDirection.Up:
			suffix = "Up";
			break;
		case CellDirection.Down:
			suffix = "Down";
			break;
		case CellDirection.Left:
			suffix = "Left";
			break;
		case CellDirection.Right:
			suffix = "Right";
			break;
		}
		return clip + suffix;
	}
	
	private void PlayFeedback(string clip, CellDirection direction, Vector3 pos)
	{
		transform.position = pos;
		// Stops the current animation before playing the new clip.
		feedbackAnim.Stop();
		feedbackAnim.Play(GetAnimClipForDirection(clip, direction));
	}
	
	private void PlayNegativeFeedback(List<ICell> allCellsVisited, CellDirection direction, PlaySound negativeSound, float negativeDelayBetweenEachCell, float delayDecayFactor, float delayAfterLastNegativeFadeIn)
	{
		// An empty list plays nothing, not even the sound, and leaves any running walk alone.
		if(allCellsVisited.Count > 0)
		{
			// Cancels a running walk first so two walks never overlap.
			CancelAndFadeOutAnimatingNegativeFeedback();
			negativeSound.Play();
			StartCoroutine(NegativeFeedbackCoroutine(allCellsVisited, negativeDelayBetweenEachCell, delayDecayFactor, delayAfterLastNegativeFadeIn));
		}
	}
	
	private void CancelAndFadeOutAnimatingNegativeFeedback()
	{
		// The flag guards StopAllCoroutines, so a call with nothing playing does nothing; clearing
		// it also makes a walk's loops exit.
		if(isPlayingNegativeFeedback)
		{
			isPlayingNegativeFeedback = false;
			StopAllCoroutines();
		}
	}
	
	private IEnumerator NegativeFeedbackCoroutine(List<ICell> allCellsVisited, float negativeDelayBetweenEachCell, float delayDecayFactor, float delayAfterLastNegativeFadeIn)
	{
		isPlayingNegativeFeedback = true;
		
		float delayBetweenEachCell = negativeDelayBetweenEachCell;
		for(int i = 0; i < allCellsVisited.Count && isPlayingNegativeFeedback; i++)
		{
			ICell cell = allCellsVisited[i];
			if(cell.Useable)
			{
				// A dead end has no depth left and holds neither an EmptyCell nor a
				// DirectionalBlock object.
				bool isDeadEnd = cell.AvailableDepth == 0
					&& cell.GetCellObjectOfType(CellObjectType.EmptyCell) == null
					&& cell.GetCellObjectOfType(CellObjectType.DirectionalBlock) == null;
				
				// Usable cells are cast to Cell to reach their CellDisplay; cells without a
				// display or MarkCellAsUsed get no mark but still wait their delay.
				Cell realCell = cell as Cell;
				CellDisplay display = realCell.GetCellObject<CellDisplay>();
				MarkCellAsUsed marker = display != null ? display.GetComponent<MarkCellAsUsed>() : null;
				if(marker != null)
				{
					// A loop closes when the last visited cell is the first one and has no depth
					// left.
					bool closesLoop = i == allCellsVisited.Count - 1 && cell == allCellsVisited[0] && cell.AvailableDepth == 0;
					if(isDeadEnd || closesLoop)
					{
						PlayNegativeFeedbackOnCell(realCell, marker, delayBetweenEachCell);
					}
					else
					{
						marker.FadeInPositiveMarker(delayBetweenEachCell);
					}
				}
			}
			
			float elapsed = 0f;
			while(elapsed < delayBetweenEachCell && isPlayingNegativeFeedback)
			{
				elapsed += Time.deltaTime;
				yield return new WaitForEndOfFrame();
			}
			
			// Example: start delay 0.2 and factor 0.5 give waits of 0.2, 0.1, 0.05 and so on.
			delayBetweenEachCell *= delayDecayFactor;
		}
		
		// Keeps the flag set for delayAfterLastNegativeFadeIn after the last cell, so a cancel in
		// that window still stops this coroutine.
		float elapsedAfterLast = 0f;
		while(elapsedAfterLast < delayAfterLastNegativeFadeIn && isPlayingNegativeFeedback)
		{
			elapsedAfterLast += Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
		
		isPlayingNegativeFeedback = false;
	}
	
	private void PlayNegativeFeedbackOnCell(Cell cell, MarkCellAsUsed marker, float delayBetweenEachCell)
	{
		bool useMarker = true;
		// A cell holding both a SoilDispensed and a LeapDispensed plays the soil's negative
		// animation in place of the marker.
		SoilDispensed soil = cell.GetCellObjectOfType(CellObjectType.SoilDispensed) as SoilDispensed;
		if(soil != null)
		{
			LeapDispensed leap = cell.GetCellObjectOfType(CellObjectType.LeapDispensed) as LeapDispensed;
			if(leap != null)
			{
				useMarker = false;
			}
		}
		
		if(useMarker)
		{
			marker.FadeInNegativeMarker(delayBetweenEachCell);
		}
		else
		{
			soil.PlayNegativeFeedbackAnimation();
		}
	}
	
	private void Awake()
	{
		// Only the first instance registers and subscribes; later ones are never used.
		if(instance == null)
		{
			instance = this;
			Board.OnPerformRestart += OnPerformRestart;
		}
	}
	
	private void OnDestroy()
	{
		if(instance == this)
		{
			// Unsubscribes so the static event stops calling a destroyed instance.
			Board.OnPerformRestart -= OnPerformRestart;
			instance = null;
		}
	}
	
	private void OnPerformRestart()
	{
		CancelAndFadeOutAnimatingNegativeFeedback();
	}
}
