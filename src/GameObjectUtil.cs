/*
 * Static helpers that clone a prefab under a parent or at another object's position, zero an
 * object's local X and Y, and destroy either all children of an object or its topmost ancestor.
 */
using UnityEngine;

public class GameObjectUtil : MonoBehaviour
{
	public static GameObject InstantiateItemAsChildOf(GameObject gizmoPrefab, GameObject parent)
	{
		GameObject item = Object.Instantiate(gizmoPrefab) as GameObject;
		item.transform.parent = parent.transform;
		// Parenting first and then copying the prefab's local values makes the clone sit relative
		// to the new parent as the prefab sat relative to its own.
		item.transform.localPosition = gizmoPrefab.transform.localPosition;
		item.transform.localScale = gizmoPrefab.transform.localScale;
		item.transform.localRotation = gizmoPrefab.transform.localRotation;
		
		return item;
	}
	
	public static GameObject InstantiateItemAtPosition(GameObject gizmoPrefab, GameObject obj)
	{
		GameObject item = Object.Instantiate(gizmoPrefab) as GameObject;
		item.transform.position = obj.transform.position;
		
		return item;
	}
	
	public static void SetTransformXYToZero(GameObject go)
	{
		var pos = go.transform.localPosition;
		pos.x = pos.y = 0f;
		go.transform.localPosition = pos;
	}
	
	public static void RemoveAllChildOf(GameObject go)
	{
		var count = go.transform.childCount;
		// Walks from the last index down, so each GetChild(i) stays within the count captured
		// before the loop.
		for(int i = count-1; i >=0; i--)
		{
			Object.Destroy(go.transform.GetChild(i).gameObject);
		}
	}
	
	public static void DestroyRootParentOf(GameObject go)
	{
		Transform root = go.transform;
		
		// Climbs parent links to the top; an object with no parent destroys itself.
		while( root != null)
		{
		    if (root.parent == null) break;
		    root = root.parent;
		}
		
		GameObject.Destroy(root.gameObject);
	}
}
