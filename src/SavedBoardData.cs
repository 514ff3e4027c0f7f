using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A level as a pack holds it: its board, an optional thumbnail and its file name.
/// </summary>
[Serializable]
public class SavedBoardData
{
	public BoardData data;
	public Texture2D thumbnail;
	public string name;

	/// <summary>
	/// Reads a pack's CSV, one level a line: "levelId,difficulty,name,row/row/...". A cell is '.' when empty, '#'
	/// when not usable, or a digit: a dispenser holding that many blocks.
	/// </summary>
	public static SavedBoardData[] ReadSequence(string csv)
	{
		List<SavedBoardData> levels = new List<SavedBoardData>();
		foreach (string line in csv.Split('\n'))
		{
			if (line.Trim().Length == 0)
			{
				continue;
			}
			string[] fields = line.Trim().Split(',');
			string[] rows = fields.Length == 4 ? fields[3].Split('/') : null;
			if (rows == null || Array.Exists(rows, row => row.Length != rows[0].Length))
			{
				throw new FormatException("Not a level: " + line);
			}
			CellData[,] cells = new CellData[rows.Length, rows[0].Length];
			for (int row = 0; row < rows.Length; row++)
			{
				for (int col = 0; col < rows[row].Length; col++)
				{
					cells[row, col] = ReadCell(rows[row][col]);
				}
			}
			BoardData.DifficultyRatingType difficulty = (BoardData.DifficultyRatingType)int.Parse(fields[1]);
			levels.Add(new SavedBoardData { data = new BoardData(int.Parse(fields[0]), difficulty, cells), name = fields[2] });
		}
		return levels.ToArray();
	}

	private static CellData ReadCell(char cell)
	{
		if (cell == '#')
		{
			return new CellData(false);
		}
		if (cell == '.')
		{
			return new CellData(true, new CellObjectData(CellObjectType.EmptyCell, 0));
		}
		if (cell >= '1' && cell <= '9')
		{
			return new CellData(true, new CellObjectData(CellObjectType.FireWallDispenser, cell - '0'));
		}
		throw new FormatException("Not a cell: " + cell);
	}
}
