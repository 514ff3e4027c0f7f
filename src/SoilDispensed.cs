using UnityEngine;

/// <summary>
/// A block laid by a dispenser.
/// </summary>
[RequireComponent(typeof(Animation))]
public class SoilDispensed : MonoBehaviour
{
	public string negativeFeedbackAnim = "Negative";

	public void PlayNegativeFeedbackAnimation()
	{
		GetComponent<Animation>().Play(negativeFeedbackAnim);
	}
}
