/*
 * On Awake, when the running platform is in platforms, removes the object this sits on and moves
 * each neighbour to its listed local x so the row closes the gap. With no platforms listed, only
 * this component is removed.
 */
using System;
using UnityEngine;

public class DestroyMoreGamesButtonOnPlatforms : MonoBehaviour
{
	public RuntimePlatform[]    platforms;
	public GameObject[]         neighbours;
	/// <summary>
	/// Matched to neighbours by index. The two arrays must be non-empty and of equal length, or
	/// only a warning is logged and no neighbour moves.
	/// </summary>
	public float[]              neighbourLocalXPositionsToSetOnDestroy;
	
	void Awake()
	{
		if (platforms == null || platforms.Length == 0)
		{
			Destroy(this);
		}
		else
		{
			foreach (RuntimePlatform platform in platforms)
			{
				if (platform == Application.platform)
				{
					DestroyAndRepositionNeighbours();
				}
			}
		}
	}
	
	private void DestroyAndRepositionNeighbours()
	{
		Destroy (gameObject);
		if (neighbours == null || neighbours.Length == 0 ||
		    neighbourLocalXPositionsToSetOnDestroy == null ||
		    neighbourLocalXPositionsToSetOnDestroy.Length == 0 ||
		    (neighbours.Length != neighbourLocalXPositionsToSetOnDestroy.Length))
		{
			Debug.LogWarning ("Unable to reposition More Games Button's neighbours of type Game Object because the neighbours haven't been set correctly!");
		}
		else
		{
			for (int i = 0; i < neighbours.Length; i++)
			{
				Vector3 newPosition = neighbours[i].transform.localPosition;
				newPosition.x = neighbourLocalXPositionsToSetOnDestroy[i];
				neighbours[i].transform.localPosition = newPosition;
			}
		}
	}
}
