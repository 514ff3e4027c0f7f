/*
 * GameBuilder arms the monitor through StartMonitoring. Each frame Update polls the board's
 * dispensers, and once all are complete it disarms and runs CompleteLevel. On LevelBuilder's
 * event, BoardLoaded compares references to decide whether the board holds the sequence's current
 * level, and that choice gates the seen, completed and next-level steps.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Watches the board it is armed for: when every dispenser is complete it raises levelBeganCompleting, then
/// allDispensersActivated, once. On a level of the current sequence the level is marked seen when loaded and
/// completed when done, and the next level follows.
/// </summary>
public class LevelProgressMonitor : MonoBehaviour
{
	public static event System.Action allDispensersActivated;
	public static event System.Action levelBeganCompleting;

	public float timeForLastMove = 0.4f;
	public float pauseBeforeNextLevel = 1.0f;

	private bool armed;
	private bool completing;
	private BoardData gameLevel;

	public bool IsCompleting { get { return completing; } }

	public static bool HasSeenLevel(int levelId)
	{
		return UserData.HasSeenLevel(levelId);
	}

	public static void MarkLevelIncomplete(int levelId)
	{
		UserData.MarkLevelIncomplete(levelId);
	}

	private void Awake()
	{
		LevelBuilder.boardLoadedEvent += BoardLoaded;
	}

	private void OnDestroy()
	{
		LevelBuilder.boardLoadedEvent -= BoardLoaded;
	}

	public void StartMonitoring()
	{
		// Drops a completion still waiting from the previous board, so it can neither raise events
		// nor load a next level.
		StopAllCoroutines();
		armed = true;
		completing = false;
	}

	private void BoardLoaded()
	{
		LevelSequenceController controller = LevelSequenceController.controller;
		bool isGameLevel = controller != null && controller.CurrentLevelSequence != null && Board.board.Data == controller.CurrentLevelData;
		gameLevel = isGameLevel ? Board.board.Data : null;
		if (isGameLevel)
		{
			UserData.MarkLevelSeen(gameLevel.LevelId);
		}
	}

	private void Update()
	{
		if (!armed || Board.board.Data == null)
		{
			return;
		}
		System.Collections.Generic.List<Dispenser> dispensers = Board.board.GetCellObjectsOfType<Dispenser>();
		// A board with no dispensers never completes. Disarming keeps the check from firing again
		// each frame after the first success.
		if (dispensers.Count > 0 && dispensers.TrueForAll(dispenser => dispenser.Complete()))
		{
			armed = false;
			completing = true;
			StartCoroutine(CompleteLevel(Board.board.Data));
		}
	}

	private IEnumerator CompleteLevel(BoardData level)
	{
		if (levelBeganCompleting != null)
		{
			levelBeganCompleting();
		}
		if (level == gameLevel)
		{
			UserData.MarkLevelCompleted(level.LevelId);
		}
		yield return new WaitForSeconds(timeForLastMove);
		if (allDispensersActivated != null)
		{
			allDispensersActivated();
		}
		if (level == gameLevel)
		{
			yield return new WaitForSeconds(pauseBeforeNextLevel);
			// Checks that the board still holds the same level after the waits, so a level loaded
			// during them is not skipped.
			if (Board.board.Data == level)
			{
				LevelSequenceController.controller.LoadNextLevel(true);
			}
		}
	}
}
