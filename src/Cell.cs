using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One board position and the objects on it: its empty tile, a dispenser, or a block laid on the tile. Each object
/// stands in the cell as its first behaviour.
/// </summary>
public class Cell : MonoBehaviour, ICell
{
	public int x;
	public int y;
	public bool useable;

	private readonly Dictionary<CellObjectType, MonoBehaviour> objects = new Dictionary<CellObjectType, MonoBehaviour>();

	public bool Useable { get { return useable; } }

	/// <summary>
	/// 1 while an empty tile is uncovered, else 0.
	/// </summary>
	public int AvailableDepth { get { return GetCellObjectOfType(CellObjectType.EmptyCell) != null ? 1 : 0; } }

	/// <summary>
	/// A laid block covers the empty tile, so the tile is not returned under it.
	/// </summary>
	public object GetCellObjectOfType(CellObjectType type)
	{
		MonoBehaviour found;
		if (type == CellObjectType.EmptyCell && objects.ContainsKey(CellObjectType.SoilDispensed))
		{
			return null;
		}
		return objects.TryGetValue(type, out found) ? found : null;
	}

	public T GetCellObject<T>() where T : Component
	{
		return GetComponentInChildren<T>();
	}

	public void AddObject(CellObjectType type, GameObject cellObject)
	{
		cellObject.transform.parent = transform;
		cellObject.transform.localPosition = Vector3.zero;
		objects[type] = cellObject.GetComponent<MonoBehaviour>();
	}

	public GameObject RemoveObject(CellObjectType type)
	{
		GameObject cellObject = objects[type].gameObject;
		objects.Remove(type);
		return cellObject;
	}

	public Dictionary<CellObjectType, MonoBehaviour> Objects { get { return objects; } }
}
