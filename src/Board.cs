using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The scene's board: the loaded level's cells, row 0 at the top and centred on the board's position, and the
/// dispensers activated in order, which undo and restart take back.
/// </summary>
public class Board : MonoBehaviour
{
	private static Board instance;

	public static Board board
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType(typeof(Board)) as Board;
			}
			return instance;
		}
	}

	public static event System.Action OnPerformRestart;

	public float cellSize = 64f;

	private BoardData data;
	private Cell[,] cells;
	private List<Dispenser> activated = new List<Dispenser>();

	public BoardData Data { get { return data; } }

	public Dispenser LastActivatedDispenser { get { return activated.Count > 0 ? activated[activated.Count - 1] : null; } }

	public void SetLevel(BoardData data, Cell[,] cells)
	{
		this.data = data;
		this.cells = cells;
	}

	/// <summary>
	/// x is the column and y the row.
	/// </summary>
	public Vector3 GetCellPosition(int x, int y)
	{
		float rows = data == null ? 1 : data.Rows, cols = data == null ? 1 : data.Cols;
		return transform.position + new Vector3((x - (cols - 1f) / 2f) * cellSize, ((rows - 1f) / 2f - y) * cellSize, 0f);
	}

	public Vector3 GetCellPosition(Coords coords)
	{
		return GetCellPosition(coords.x, coords.y);
	}

	/// <summary>
	/// null off the board.
	/// </summary>
	public ICell GetCell(int x, int y)
	{
		if (cells == null || x < 0 || y < 0 || y >= cells.GetLength(0) || x >= cells.GetLength(1))
		{
			return null;
		}
		return cells[y, x];
	}

	public List<T> GetCellObjectsOfType<T>()
	{
		List<T> found = new List<T>();
		if (cells != null)
		{
			foreach (Cell cell in cells)
			{
				foreach (MonoBehaviour cellObject in cell.Objects.Values)
				{
					if (cellObject is T)
					{
						found.Add((T)(object)cellObject);
					}
				}
			}
		}
		return found;
	}

	/// <summary>
	/// Gives the cells' objects back to the ObjectCache and clears the moves.
	/// </summary>
	public void TearDownBoard()
	{
		if (cells != null)
		{
			foreach (Cell cell in cells)
			{
				foreach (CellObjectType type in new List<CellObjectType>(cell.Objects.Keys))
				{
					ObjectCache.Instance.Return(type, cell.RemoveObject(type));
				}
				Destroy(cell.gameObject);
			}
		}
		data = null;
		cells = null;
		activated.Clear();
	}

	public void RecordMove(Dispenser dispenser)
	{
		activated.Add(dispenser);
	}

	public bool CanPerformUndo()
	{
		return activated.Count > 0;
	}

	public void PerformUndo()
	{
		Dispenser last = LastActivatedDispenser;
		activated.RemoveAt(activated.Count - 1);
		last.Undo();
	}

	public void PerformRestart()
	{
		while (CanPerformUndo())
		{
			PerformUndo();
		}
		if (OnPerformRestart != null)
		{
			OnPerformRestart();
		}
	}
}
