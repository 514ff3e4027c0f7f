/*
 * Shows the loading overlay used when a level is entered from the menu. The work is split into
 * coroutine steps: BeginLoadLevel sets up the level button and fades in, ShowLoading plays the
 * loading animation, WaitWhileLoading pads to a minimum time, and FinishLoadLevel fades out.
 */
using System.Collections;
using UnityEngine;

public class MenuTransition : MonoBehaviour
{
	public UICamera menuTransitionCamera;
	public LevelSelectButton button;
	
	public float minWaitTime = 2.0f;
	
	public Animation fadeInAndOut;
	public string fadeInAnim = "Menu Loading Trans In";
	public string fadeOutAnim = "Menu Loading Trans Out";
	public string showLoadingAnim = "Show Loading";
	
	private UIWidget[] childWidgets;
	
	public IEnumerator BeginLoadLevel(LevelSequence sequence, int level)
	{
		int levelId = sequence.boardData[level].data.LevelId;
		
		BoardData.DifficultyRatingType difficultyRating = sequence.boardData[level].data.DifficultyRating;

		bool completed = UserData.HasCompletedLevel(levelId);
		
		button.Init(sequence, level, completed, completed, true, difficultyRating);
		
		menuTransitionCamera.gameObject.SetActive(true);
						
		fadeInAndOut.Play(fadeInAnim);
		while(fadeInAndOut.isPlaying)
		{
			yield return new WaitForEndOfFrame();
		}
	}
	
	public IEnumerator ShowLoading()
	{
		fadeInAndOut.Play(showLoadingAnim);
		while(fadeInAndOut.isPlaying)
		{
			yield return new WaitForEndOfFrame();
		}
	}
	
	public IEnumerator WaitWhileLoading(float timeAlreadyWaited)
	{
		// Pads the overlay to minWaitTime. For example, 0.5 s already spent with the 2 s default
		// waits another 1.5 s, while negative or longer times add no wait.
		if(timeAlreadyWaited < minWaitTime && timeAlreadyWaited >= 0.0f)
		{
			yield return new WaitForSeconds(minWaitTime - timeAlreadyWaited);
		}
	}
	
	public IEnumerator FinishLoadLevel()
	{			
		fadeInAndOut.Play(fadeOutAnim);
		while(fadeInAndOut.isPlaying)
		{
			yield return new WaitForEndOfFrame();
		}		
	}
	
	protected void Update()
	{
		// Forces every child widget to redraw each frame while the overlay animates.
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
