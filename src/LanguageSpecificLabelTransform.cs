/*
 * Rescales and offsets a UILabel for the current localisation language. Start records the label's
 * pixel-perfect scale and position once. A coroutine then waits to the end of the frame and
 * applies the language's factors, or unknownScale and unknownPos when the language isn't listed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(UILabel))]

public class LanguageSpecificLabelTransform : MonoBehaviour
{
	/// <summary>
	/// languages, scale and pos are parallel by index, so scale and pos need at least as many
	/// entries as languages.
	/// </summary>
	public SystemLanguage[]		languages;
	public Vector3[]			scale;
	public Vector3[]			pos;
	public Vector3				unknownScale;
	public Vector3				unknownPos;
	
	private UILabel				label;
	private Vector3				originalScale;
	private Vector3				originalPos;
	
	void Start()
	{
		// Only the first Start records the pixel-perfect scale and the position, so reruns do not
		// compound the scaling or the offset.
		if (label == null)
		{
			label = GetComponent<UILabel>();
			label.MakePixelPerfect();
			originalScale = label.transform.localScale;
			originalPos = label.transform.localPosition;
		}
		
		StartCoroutine(WaitUntilEndOfFrameAndApplyScale());
	}
	
	private IEnumerator WaitUntilEndOfFrameAndApplyScale()
	{
		yield return new WaitForEndOfFrame();
		UpdateScale();
	}
	
	private void UpdateScale()
	{
		int index = GetLanguageIndex();
		if (index != -1)
		{
			// Scale multiplies per axis: an original (20,20,1) with factor (0.8,0.8,1) gives
			// (16,16,1).
			label.transform.localScale = new Vector3(originalScale.x * scale[index].x, originalScale.y * scale[index].y, originalScale.z * scale[index].z);
			// pos offsets the label from the position it was laid out at.
			label.transform.localPosition = new Vector3(originalPos.x + pos[index].x, originalPos.y + pos[index].y, originalPos.z + pos[index].z);
		}
		else
		{
			label.transform.localScale = new Vector3(originalScale.x * unknownScale.x, originalScale.y * unknownScale.y, originalScale.z * unknownScale.z);
			label.transform.localPosition = new Vector3(originalPos.x + unknownPos.x, originalPos.y + unknownPos.y, originalPos.z + unknownPos.z);
		}
	}
	
	private int GetLanguageIndex()
	{
		for (int i = 0; i < languages.Length; i++)
		{
			if (languages[i] == Localisation.GetLanguage())
			{
				return i;
			}
		}
		return -1;
	}
	
}
