/*
 * Each method sets one component of a transform's local position or scale. Vector3 is a struct, so
 * each reads a copy, changes it and writes it back.
 */
using UnityEngine;

public static class GeometryUtils
{
	public static void SetLocalX(this Transform t, float x)
	{
		Vector3 position = t.localPosition;
		position.x = x;
		t.localPosition = position;
	}

	public static void SetLocalY(this Transform t, float y)
	{
		Vector3 position = t.localPosition;
		position.y = y;
		t.localPosition = position;
	}

	public static void SetLocalScaleX(Transform t, float x)
	{
		Vector3 scale = t.localScale;
		scale.x = x;
		t.localScale = scale;
	}
}
