using UnityEngine;

/// <summary>
/// A background tile under each usable cell of the loaded board.
/// </summary>
public class CellBackgrounds : MonoBehaviour
{
	public GameObject tilePrefab;

	public void LevelLoaded()
	{
		GameObjectUtil.RemoveAllChildOf(gameObject);
		Board board = Board.board;
		for (int row = 0; row < board.Data.Rows; row++)
		{
			for (int col = 0; col < board.Data.Cols; col++)
			{
				if (board.Data.GetCellData(row, col).Useable)
				{
					GameObject tile = GameObjectUtil.InstantiateItemAsChildOf(tilePrefab, gameObject);
					tile.transform.position = board.GetCellPosition(col, row) + new Vector3(0f, 0f, 1f);
				}
			}
		}
	}
}
