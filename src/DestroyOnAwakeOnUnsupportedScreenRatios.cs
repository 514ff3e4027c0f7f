/*
 * Destroys the whole object when the screen ratio is at or below a fixed cutoff; otherwise removes
 * only this component.
 */
using UnityEngine;

public class DestroyOnAwakeOnUnsupportedScreenRatios : MonoBehaviour
{
	void Awake()
	{
		float currentScreenRatio = ScreenUtil.CurrentRatio;
		float replacedScreenRatio = 0.625323f;
		if (currentScreenRatio <= replacedScreenRatio)
		{
			Destroy (gameObject);
		}
		else
		{
			Destroy (this);
		}
	}
}
