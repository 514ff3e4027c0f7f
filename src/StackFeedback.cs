using UnityEngine;

/// <summary>
/// Lifts a dispenser's stack while it is touched.
/// </summary>
public class StackFeedback : MonoBehaviour
{
	public Transform stack;
	public float lift = 6f;

	public void RespondToTouchBegan()
	{
		stack.localPosition = new Vector3(0f, lift, 0f);
	}

	public void RespondToTouchCancelled()
	{
		stack.localPosition = Vector3.zero;
	}
}
