/*
 * Data shapes read from a level's hint JSON; GetStep gives null when there are no steps or the
 * index is past the end.
 */
using UnityEngine;

public class LevelHintVO
{
	public LevelStepHint[] steps;
	
	public LevelStepHint GetStep(int index)
	{
		if(steps != null && steps.Length > index)
		{
			return steps[index];
		}
		
		return null;
	}
}

public class LevelStepHint
{
	public int index;
	public int direction;
	public int x;
	public int y;
}
