/*
 * LevelBuilder places each dispenser on a cell with its block count. A swipe walks outward from
 * that cell. Blocks are taken from the ObjectCache only when every block has a free cell; they are
 * then laid and recorded on the Board for undo. Otherwise the walked cells replay failure
 * feedback. Undo hands the laid blocks back and makes the dispenser usable again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A stack of blocks on a cell. A swipe lays them one a cell on the free cells in its direction, all or none: a cell
/// not usable, off the board or full ends the walk.
/// </summary>
public class Dispenser : MonoBehaviour
{
	public int blocks;
	public string swipeFeedbackClip = "Swipe";
	public PlaySound negativeSound;
	public float negativeDelayBetweenEachCell = 0.15f;
	public float delayDecayFactor = 0.8f;
	public float delayAfterLastNegativeFadeIn = 0.5f;
	public Vector3 touchedScale = new Vector3(1.1f, 1.1f, 1f);

	private Cell cell;
	private bool complete;
	/// <summary>
	/// The cells that received this dispenser's blocks in its one activation; the list is empty
	/// before that and again after Undo.
	/// </summary>
	private List<Cell> filled = new List<Cell>();

	public void Place(Cell cell, int blocks)
	{
		this.cell = cell;
		this.blocks = blocks;
		complete = false;
		filled.Clear();
		Released();
	}

	public bool Complete()
	{
		return complete;
	}

	public ICell GetCell()
	{
		return cell;
	}

	public void Touched()
	{
		transform.localScale = touchedScale;
	}

	public void Released()
	{
		transform.localScale = Vector3.one;
	}

	public bool FitsInDirection(CellDirection direction)
	{
		List<ICell> walked;
		return FreeCells(direction, out walked).Count == blocks;
	}

	private List<Cell> FreeCells(CellDirection direction, out List<ICell> walked)
	{
		List<Cell> free = new List<Cell>();
		walked = new List<ICell>();
		int x = cell.x, y = cell.y;
		// The walk stops once it has as many free cells as there are blocks. A 2-block dispenser
		// at column 2, row 3 swiping Right checks (3,3) and then (4,3); if (4,3) is already
		// covered, free holds one cell and walked holds two.
		while (free.Count < blocks)
		{
			x += direction == CellDirection.Right ? 1 : direction == CellDirection.Left ? -1 : 0;
			y += direction == CellDirection.Down ? 1 : direction == CellDirection.Up ? -1 : 0;
			ICell next = Board.board.GetCell(x, y);
			// Cells off the board are not added to walked, so the failure replay stops at the
			// edge.
			if (next == null)
			{
				break;
			}
			walked.Add(next);
			if (!next.Useable || next.AvailableDepth == 0)
			{
				break;
			}
			free.Add((Cell)next);
		}
		return free;
	}

	public void ActivateInDirection(CellDirection direction, float baseMoveTime)
	{
		if (complete)
		{
			return;
		}
		List<ICell> walked;
		List<Cell> free = FreeCells(direction, out walked);
		if (free.Count < blocks)
		{
			SwipeFeedback.PlayIncorrectSwipeFeedback(walked, direction, negativeSound, negativeDelayBetweenEachCell, delayDecayFactor, delayAfterLastNegativeFadeIn);
			return;
		}
		foreach (Cell target in free)
		{
			GameObject block = ObjectCache.Instance.Take(CellObjectType.SoilDispensed);
			target.AddObject(CellObjectType.SoilDispensed, block);
			// StartCoroutine runs MoveBlock up to its first yield at once, so the block jumps back
			// to the dispenser's position before the frame draws, even though AddObject put it on
			// the target cell.
			StartCoroutine(MoveBlock(block.transform, transform.position, target.transform.position, baseMoveTime));
		}
		filled = free;
		complete = true;
		Board.board.RecordMove(this);
		SwipeFeedback.PlaySwipeFeedback(swipeFeedbackClip, direction, transform.position);
		LevelHintsManager.instance.OnSuccessfulMove();
	}

	private IEnumerator MoveBlock(Transform block, Vector3 from, Vector3 to, float moveTime)
	{
		for (float time = 0f; time < moveTime; time += Time.deltaTime)
		{
			block.position = from + (to - from) * (time / moveTime);
			yield return null;
		}
		block.position = to;
	}

	/// <summary>
	/// Takes the blocks of the last activation back.
	/// </summary>
	public void Undo()
	{
		foreach (Cell target in filled)
		{
			ObjectCache.Instance.Return(CellObjectType.SoilDispensed, target.RemoveObject(CellObjectType.SoilDispensed));
		}
		filled = new List<Cell>();
		complete = false;
	}
}
