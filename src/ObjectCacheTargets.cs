/*
 * Per-cell-type object count used in a pack's cache settings.
 */
using System;
using UnityEngine;

[Serializable]
public class ObjectCacheTargets
{
	[HideInInspector] public string resourceName;
	
	public CellObjectType forType;
	public int count;
}
