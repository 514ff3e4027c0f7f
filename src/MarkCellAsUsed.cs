using System.Collections;
using UnityEngine;

/// <summary>
/// The markers of a failed swipe's replay on a cell: each fades in over the time given, then out.
/// </summary>
public class MarkCellAsUsed : MonoBehaviour
{
	public UIWidget positiveMarker;
	public UIWidget negativeMarker;
	public float fadeOutTime = 0.3f;

	public void FadeInPositiveMarker(float delay)
	{
		StartCoroutine(Fade(positiveMarker, delay));
	}

	public void FadeInNegativeMarker(float delay)
	{
		StartCoroutine(Fade(negativeMarker, delay));
	}

	private IEnumerator Fade(UIWidget marker, float fadeInTime)
	{
		for (float time = 0f; time < fadeInTime; time += Time.deltaTime)
		{
			marker.alpha = time / fadeInTime;
			yield return null;
		}
		for (float time = 0f; time < fadeOutTime; time += Time.deltaTime)
		{
			marker.alpha = 1f - time / fadeOutTime;
			yield return null;
		}
		marker.alpha = 0f;
	}
}
