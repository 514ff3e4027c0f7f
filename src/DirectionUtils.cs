using UnityEngine;

public static class DirectionUtils
{
	/// <summary>
	/// The direction of the larger move, x or y; world y grows upwards.
	/// </summary>
	public static CellDirection DirectionBetweenPoints(Vector3 from, Vector3 to)
	{
		float dx = to.x - from.x, dy = to.y - from.y;
		if (Mathf.Abs(dx) > Mathf.Abs(dy))
		{
			return dx > 0f ? CellDirection.Right : CellDirection.Left;
		}
		return dy > 0f ? CellDirection.Up : CellDirection.Down;
	}
}
