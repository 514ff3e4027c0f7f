/*
 * Holds a level's fixed layout as LevelBuilder reads it. The layout is a grid of CellData indexed
 * [row, col], and each cell marks whether it can be used and lists the objects to place on it,
 * with their block counts.
 */
using System.Collections.ObjectModel;

/// <summary>
/// One level's grid of cells, row 0 at the top.
/// </summary>
public class BoardData
{
	public enum DifficultyRatingType
	{
		EASY = 1,
		MID = 2,
		HARD = 3,
		SUPER_HARD = 4
	}

	private readonly CellData[,] cells;

	public BoardData(int levelId, DifficultyRatingType difficultyRating, CellData[,] cells)
	{
		LevelId = levelId;
		DifficultyRating = difficultyRating;
		this.cells = cells;
	}

	public int LevelId { get; private set; }
	public DifficultyRatingType DifficultyRating { get; private set; }
	public int Rows { get { return cells.GetLength(0); } }
	public int Cols { get { return cells.GetLength(1); } }

	/// <summary>
	/// Takes the row first and then the column, the reverse of Board.GetCellPosition; an index out
	/// of range throws, as the array does.
	/// </summary>
	public CellData GetCellData(int row, int col)
	{
		return cells[row, col];
	}
}

public class CellData
{
	public CellData(bool useable, params CellObjectData[] cellObjects)
	{
		Useable = useable;
		CellObjects = new ReadOnlyCollection<CellObjectData>(cellObjects);
	}

	public bool Useable { get; private set; }
	public ReadOnlyCollection<CellObjectData> CellObjects { get; private set; }
}

public class CellObjectData
{
	public CellObjectData(CellObjectType type, int blocks)
	{
		Type = type;
		Blocks = blocks;
	}

	public CellObjectType Type { get; private set; }

	/// <summary>The number of blocks a dispenser holds.</summary>
	public int Blocks { get; private set; }
}
