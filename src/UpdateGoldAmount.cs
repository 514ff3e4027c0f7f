/*
 * Copies the player's gold total into a label every frame, falling back to this object's own
 * UILabel if none is assigned.
 */
using UnityEngine;

public class UpdateGoldAmount : MonoBehaviour {
	
	public UILabel label;

	void Start ()
	{
		if (label == null) {
			label = GetComponent<UILabel>();
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (label != null) {
			label.text = UserResourceData.instance.GoldAmount + string.Empty;
		}
	}
}
