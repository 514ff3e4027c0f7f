/*
 * LoadLevel returns the old board's objects to the ObjectCache and installs the new data. It then
 * makes one Cell per grid position with its objects and places dispensers with their block counts.
 * Last, it raises boardLoadedEvent, so LevelProgressMonitor sees a complete board.
 */
using UnityEngine;

/// <summary>
/// Builds a level on its board: a cell at each position and the cell's objects, taken from the ObjectCache.
/// </summary>
public class LevelBuilder : MonoBehaviour
{
	public static event System.Action boardLoadedEvent;

	public void LoadLevel(BoardData data)
	{
		Board board = Board.board;
		board.TearDownBoard();
		Cell[,] cells = new Cell[data.Rows, data.Cols];
		// This must come before the loop, because GetCellPosition centres on data's Rows and Cols;
		// after the teardown those would otherwise count as a 1 by 1 board.
		board.SetLevel(data, cells);
		for (int row = 0; row < data.Rows; row++)
		{
			for (int col = 0; col < data.Cols; col++)
			{
				CellData cellData = data.GetCellData(row, col);
				Cell cell = new GameObject("Cell " + col + "," + row).AddComponent<Cell>();
				cell.transform.parent = board.transform;
				cell.transform.position = board.GetCellPosition(col, row);
				cell.x = col;
				cell.y = row;
				cell.useable = cellData.Useable;
				cells[row, col] = cell;
				foreach (CellObjectData objectData in cellData.CellObjects)
				{
					GameObject cellObject = ObjectCache.Instance.Take(objectData.Type);
					cell.AddObject(objectData.Type, cellObject);
					Dispenser dispenser = cellObject.GetComponent<Dispenser>();
					if (dispenser != null)
					{
						dispenser.Place(cell, objectData.Blocks);
					}
				}
			}
		}
		if (boardLoadedEvent != null)
		{
			boardLoadedEvent();
		}
	}
}
