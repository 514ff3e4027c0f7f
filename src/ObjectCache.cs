/*
 * Builds pools of cell objects before play and lends them to the board. targets and prefabs are
 * parallel arrays: Make finds a type's index in targets and instantiates the prefab at that index.
 * Loading runs either in a coroutine, objectsPerFrame objects a frame, or in timed bursts from
 * DoIncrementalLoadForSeconds, and both stop once every target count is met. Take and Return move
 * objects between the free lists and the board. AccomodateLevel tops the free lists up to a
 * board's needs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pools of ready cell objects per CellObjectType, made from the prefabs (paired by index with the targets), filled
/// towards the targets behind the loading bar and lent to the board. Kept across scene loads.
/// </summary>
public class ObjectCache : MonoBehaviour
{
	private static ObjectCache instance;

	public static ObjectCache Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType(typeof(ObjectCache)) as ObjectCache;
			}
			return instance;
		}
	}

	/// <summary>
	/// Seconds kept back from a wait so that loading does not overrun it.
	/// </summary>
	public static float LoadTimeBuffer { get { return 0.05f; } }

	public MenuLevelSequences menuLevelSequences;
	public ObjectCacheTargets[] targets;
	public GameObject[] prefabs;
	public int objectsPerFrame = 5;

	private Dictionary<CellObjectType, List<GameObject>> free = new Dictionary<CellObjectType, List<GameObject>>();
	/// <summary>
	/// Counts every object ever made per type, whether free or lent out; progress is measured on
	/// this count, not on the free lists.
	/// </summary>
	private Dictionary<CellObjectType, int> made = new Dictionary<CellObjectType, int>();
	/// <summary>
	/// True from BeginLoadingSequence until the coroutine has met every target.
	/// </summary>
	private bool loading;

	private void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	public void BeginLoadingSequence()
	{
		loading = true;
		StartCoroutine(LoadSequence());
	}

	private IEnumerator LoadSequence()
	{
		while (!IsFull())
		{
			for (int i = 0; i < objectsPerFrame && !IsFull(); i++)
			{
				MakeTowardsTargets();
			}
			yield return null;
		}
		loading = false;
	}

	public bool IsLoading()
	{
		return loading;
	}

	public float GetPercentComplete()
	{
		int wanted = 0, done = 0;
		foreach (ObjectCacheTargets target in targets)
		{
			wanted += target.count;
			// Capping at the target keeps objects made on demand from pushing progress past 1. For
			// example, targets of 10 and 30 with 10 and 15 made give 25/40 = 0.625.
			done += Mathf.Min(Made(target.forType), target.count);
		}
		// With no targets, loading counts as complete and ends at once.
		return wanted == 0 ? 1f : (float)done / wanted;
	}

	public void DoIncrementalLoadForSeconds(float seconds)
	{
		float start = Time.realtimeSinceStartup;
		// The time is checked only between objects, so a call can overrun seconds by one
		// Instantiate.
		while (!IsFull() && Time.realtimeSinceStartup - start < seconds)
		{
			MakeTowardsTargets();
		}
	}

	public bool CanAccomodateLevel(BoardData data)
	{
		foreach (KeyValuePair<CellObjectType, int> need in Needs(data))
		{
			// Only free objects count; those already lent to the board do not.
			if (Free(need.Key).Count < need.Value)
			{
				return false;
			}
		}
		return true;
	}

	public void AccomodateLevel(BoardData data)
	{
		foreach (KeyValuePair<CellObjectType, int> need in Needs(data))
		{
			// This may make objects beyond the targets. They are added to made, but
			// GetPercentComplete caps them.
			while (Free(need.Key).Count < need.Value)
			{
				Make(need.Key);
			}
		}
	}

	/// <summary>
	/// A ready object of the type, made at once when none is free.
	/// </summary>
	public GameObject Take(CellObjectType type)
	{
		List<GameObject> pool = Free(type);
		if (pool.Count == 0)
		{
			// Make puts the new object into this same pool list, so the removal below finds it.
			Make(type);
		}
		GameObject cellObject = pool[pool.Count - 1];
		pool.RemoveAt(pool.Count - 1);
		cellObject.SetActive(true);
		return cellObject;
	}

	public void Return(CellObjectType type, GameObject cellObject)
	{
		cellObject.SetActive(false);
		// Reparenting under this object keeps pooled objects alive across scene loads along with
		// the cache.
		cellObject.transform.parent = transform;
		Free(type).Add(cellObject);
	}

	private Dictionary<CellObjectType, int> Needs(BoardData data)
	{
		Dictionary<CellObjectType, int> needs = new Dictionary<CellObjectType, int>();
		for (int row = 0; row < data.Rows; row++)
		{
			for (int col = 0; col < data.Cols; col++)
			{
				foreach (CellObjectData cellObject in data.GetCellData(row, col).CellObjects)
				{
					// Each cell object needs one of its own type, and one with blocks also needs
					// that many SoilDispensed. A cell holding 3 blocks adds 1 of its type and 3
					// SoilDispensed.
					needs[cellObject.Type] = needs.GetValueOrDefault(cellObject.Type) + 1;
					if (cellObject.Blocks > 0)
					{
						needs[CellObjectType.SoilDispensed] = needs.GetValueOrDefault(CellObjectType.SoilDispensed) + cellObject.Blocks;
					}
				}
			}
		}
		return needs;
	}

	private bool IsFull()
	{
		return GetPercentComplete() >= 1f;
	}

	private void MakeTowardsTargets()
	{
		foreach (ObjectCacheTargets target in targets)
		{
			if (Made(target.forType) < target.count)
			{
				// One object is made per call, from the first type still under its target, so
				// targets fill in array order.
				Make(target.forType);
				return;
			}
		}
	}

	private void Make(CellObjectType type)
	{
		int index = System.Array.FindIndex(targets, target => target.forType == type);
		GameObject cellObject = Instantiate(prefabs[index]) as GameObject;
		made[type] = Made(type) + 1;
		Return(type, cellObject);
	}

	private int Made(CellObjectType type)
	{
		return made.GetValueOrDefault(type);
	}

	private List<GameObject> Free(CellObjectType type)
	{
		if (!free.ContainsKey(type))
		{
			free[type] = new List<GameObject>();
		}
		return free[type];
	}
}
