/*
 * Replaces a UILabel's text with the localised string for key when the object wakes.
 */
using UnityEngine;

[RequireComponent (typeof(UILabel))]

public class LocalisedLabel : MonoBehaviour {
	
	public string key;
	
	protected UILabel targetLabel;
	
	virtual protected void Awake() {
		targetLabel=GetComponent<UILabel>();
		targetLabel.text=Strings.LocalisedStringWithKey(key);
	}
}
