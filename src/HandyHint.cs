using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// While the title board is up: after a few idle seconds a hand shows the swipe that lays the first incomplete
/// dispenser's stack.
/// </summary>
public class HandyHint : MonoBehaviour
{
	public GameObject hand;
	public float idleSeconds = 4f;

	private Dispenser dispenser;
	private CellDirection direction;

	public CellDirection Direction { get { return direction; } }
	public ICell StartCell { get { return dispenser == null ? null : dispenser.GetCell(); } }

	public void InteruptHandHint()
	{
		StopAllCoroutines();
		hand.SetActive(false);
	}

	/// <summary>
	/// Restarts the idle time when the title board has a dispenser whose stack fits; else does nothing.
	/// </summary>
	public void CheckToRetriggerHandHint()
	{
		if (FindObjectOfType(typeof(TitleScreenGameBuilder)) == null)
		{
			return;
		}
		foreach (Dispenser candidate in Board.board.GetCellObjectsOfType<Dispenser>())
		{
			foreach (CellDirection fits in Enum.GetValues(typeof(CellDirection)))
			{
				if (!candidate.Complete() && candidate.FitsInDirection(fits))
				{
					InteruptHandHint();
					dispenser = candidate;
					direction = fits;
					StartCoroutine(ShowAfterIdleTime());
					return;
				}
			}
		}
	}

	private IEnumerator ShowAfterIdleTime()
	{
		yield return new WaitForSeconds(idleSeconds);
		hand.transform.position = dispenser.transform.position;
		hand.SetActive(true);
	}
}
