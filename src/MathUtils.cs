using UnityEngine;

public static class MathUtils
{
	/// <summary>
	/// The distance in x and y from the point to the line through the two points (to lineStart when they are one).
	/// </summary>
	public static float PointToLineDistance(Vector3 lineStart, Vector3 lineEnd, Vector3 point)
	{
		Vector3 line = lineEnd - lineStart, toPoint = point - lineStart;
		float length = ((Vector2)line).magnitude;
		if (length == 0f)
		{
			return ((Vector2)toPoint).magnitude;
		}
		return Mathf.Abs(line.x * toPoint.y - line.y * toPoint.x) / length;
	}
}
