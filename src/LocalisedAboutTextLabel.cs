/*
 * Fills a label with a localised format string whose {0} and {1} become the version and subversion
 * identifiers.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class LocalisedAboutTextLabel : LocalisedLabel
{
	/// <summary>
	/// Replaces the base Awake without calling it, so the plain localised text is never set first.
	/// </summary>
	override protected void Awake() {
		targetLabel=GetComponent<UILabel>();
		targetLabel.text=String.Format(Strings.LocalisedStringWithKey(key),
			GameConfiguration.GetVersionIdentifier(),GameConfiguration.GetSubversionIdentifier());
	}
}
