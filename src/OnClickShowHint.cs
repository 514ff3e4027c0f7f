using UnityEngine;

public class OnClickShowHint : MonoBehaviour {
	
	// Use this for initialization
	void Start ()
	{	
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	void OnClick ()
	{
		// Each tap switches the level hint between shown and hidden.
		LevelHintsManager.instance.ToggleShowHint();
	}
}
