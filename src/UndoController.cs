/*
 * Undoes the last board move when one exists, plays a sound, tells the hints manager a move was
 * cancelled and asks a hand hint found by tag to retrigger. It shows itself when a board loads,
 * resetting the snap helper, and hides when a level begins completing, through static events
 * subscribed in Start and removed in OnDestroy.
 */
using UnityEngine;

public class UndoController : MonoBehaviour
{
	public PlaySound soundToPlayOnUndo;
	public SnapToLastActivatedDispenser snapToLast;

	public bool CanPerformUndo()
	{
		return Board.board.CanPerformUndo();
	}
	
	public void PerformUndo()
	{
		if(CanPerformUndo())
		{
			Board.board.PerformUndo();
			soundToPlayOnUndo.Play();

			LevelHintsManager.instance.OnCancelLastMove();
			var handHint = GameObject.FindGameObjectWithTag("HandyHint");
			if(handHint != null)
			{
				HandyHint hand = handHint.GetComponentInChildren<HandyHint>();
				if(hand != null)
				{
					hand.CheckToRetriggerHandHint();
				}
			}
		}
	}
	
	protected void Start()
	{
		LevelBuilder.boardLoadedEvent += MakeActive;
		LevelProgressMonitor.levelBeganCompleting += MakeInactive;
	}
	
	protected void OnDestroy()
	{
		LevelBuilder.boardLoadedEvent -= MakeActive;
		LevelProgressMonitor.levelBeganCompleting -= MakeInactive;
	}
	
	private void MakeActive()
	{
		gameObject.SetActive(true);
		snapToLast.Reset();
	}
	
	private void MakeInactive()
	{
		gameObject.SetActive(false);
	}
}
