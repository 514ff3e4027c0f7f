using System.Collections;
using UnityEngine;

/// <summary>
/// Runs the level transition between two levels of a sequence.
/// </summary>
public class TransitionsManager : MonoBehaviour
{
	private static TransitionsManager instance;

	public static TransitionsManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType(typeof(TransitionsManager)) as TransitionsManager;
			}
			return instance;
		}
	}

	public LevelTransition levelTransition;

	public bool LevelTransitionActive { get { return levelTransition.IsTransitioning; } }

	public void GotoLevel(LevelSequence sequence, int fromLevel, int toLevel, bool justCompletedSuccessfully)
	{
		StartCoroutine(Transition(sequence, fromLevel, toLevel, justCompletedSuccessfully));
	}

	private IEnumerator Transition(LevelSequence sequence, int fromLevel, int toLevel, bool justCompletedSuccessfully)
	{
		yield return StartCoroutine(levelTransition.GotoLevel(sequence, fromLevel, toLevel, justCompletedSuccessfully));
		levelTransition.levelTransitionCamera.gameObject.SetActive(false);
	}

	/// <summary>
	/// The current level counts as completed and the game goes on as after a solved level.
	/// </summary>
	public void ForceCompleteLevelHack()
	{
		UserData.MarkLevelCompleted(LevelSequenceController.controller.CurrentLevelData.LevelId);
		LevelSequenceController.controller.LoadNextLevel(true);
	}
}
