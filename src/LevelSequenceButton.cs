/*
 * Exposes a level sequence to a LevelIconBuilder in this object's children. Each call looks the
 * builder up again and does nothing if the builder or levelSequence is missing.
 */
using UnityEngine;
using com.sylelix.arrows.state;

public class LevelSequenceButton : MonoBehaviour {

	public LevelSequence levelSequence;

	public static LevelSequence lastSelectedLevelSequence = null;

	public void BuildIcons(){
		LevelIconBuilder iconBuilder=gameObject.GetComponentInChildren<LevelIconBuilder>();
		if(iconBuilder!=null && levelSequence!=null)iconBuilder.BuildIconsForLevelSequence(levelSequence);
	}

	public void RefreshIcons(){
		LevelIconBuilder iconBuilder=gameObject.GetComponentInChildren<LevelIconBuilder>();
		if(iconBuilder!=null && levelSequence!=null)iconBuilder.RefreshIconsForLevelSequence(levelSequence);
	}
}
