/*
 * After StartHovering, a coroutine drifts the local position between minPos and maxPos, picking a
 * random speed at each turn.
 */
using UnityEngine;
using System.Collections;

public class HoverSpriteAnim : MonoBehaviour {
	
	public Vector3 minPos;
	public Vector3 maxPos;
	public Vector3 targetPos;
	public Vector3 startPos;
	
	private bool isAnimating = false;
	private float speed = 2.5f;	
	
	 public void StartHovering() {

		if (!isAnimating) {
			isAnimating = true;
			StartCoroutine(Hover());
		}
	 }
	
	 private IEnumerator Hover(){
		
		while (isAnimating) {
			
			if (Vector3.Distance(transform.localPosition, targetPos) < 1f) {
				transform.localPosition = targetPos;
				if (targetPos == maxPos) {
					startPos = maxPos;
					targetPos = minPos;
				}
				else {
					startPos = minPos;
					targetPos = maxPos;
				}
				speed = Random.Range(0.5f, 1f);
			}
			else {
				// Covers a fraction of the remaining gap each frame, so the motion slows near the
				// target until the 1-unit snap.
				transform.localPosition += (targetPos- transform.localPosition) * Time.deltaTime * speed;
			}

			yield return new WaitForEndOfFrame();
		}
	}
}
