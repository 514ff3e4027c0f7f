/*
 * Fades a sprite overlay in while a button is held and out on release, click or a long enough
 * drag. Each fade is a coroutine, and CancelAllFades stops every running coroutine before a new
 * fade starts. Overlays are cleared instantly when a level or game-load transition finishes.
 */
using UnityEngine;
using System.Collections;

public class OnClickFadeOverlay : MonoBehaviour
{
	public UISprite overlay;
	public float maxAlpha = 0.3f;
	public float fadeOutSpeed = 0.2f; // in seconds
	private bool isFading = false;
	private float alphaValue;
	/// <summary>
	/// Zero makes every fade-in length zero, so pressing jumps straight to maxAlpha.
	/// </summary>
	private float fadeInSpeed = 0f;
	
	private float totalDragDist = 0f;
	/// <summary>
	/// Awake replaces this default with the device's minimum drag distance.
	/// </summary>
	private float unhighlightDragDist = 10f;
	private bool pressCancelled = false;

	protected virtual void Awake() {
		unhighlightDragDist = DeviceDiagnosis.Instance.GetMinDragDistanceForDevice();	
	}
	
	protected virtual void Start()
	{
		ClearDragDistance();
		LevelTransition.levelTransitionComplete += ClearOverlay;
		MenuManager.loadGameTransitionComplete += ClearOverlay;
	}
	
	protected void ClearDragDistance() {
		totalDragDist = 0f;
	}
	
	protected virtual void OnDestroy()
	{
		LevelTransition.levelTransitionComplete -= ClearOverlay;
		MenuManager.loadGameTransitionComplete -= ClearOverlay;
	}
	
	protected void ClearOverlay()
	{
		CancelAllFades();
		alphaValue = 0f;
		Color temp = this.overlay.color;
		temp.a = 0.0f;
		this.overlay.color = temp;
	}
	
	protected virtual void OnPress(bool isPressed)
	{
		// Each press or release restarts drag tracking, so only drags during the current press
		// count.
		totalDragDist = 0;
		pressCancelled = false;
		
		if (isPressed)
		{
			if(MenuManager.GameInputEnabled || MenuManager.MenuInputEnabled)
			{
				CancelAllFades();
				OnPressDown();
			}
		}
		else
		{
			CancelAllFades();
			OnPressUp();
		}
	}
	
	protected void OnPressDown()
	{
		StartCoroutine(StartFade(this.maxAlpha));
	}
	
	protected void OnPressUp()
	{
		StartCoroutine(StartFade(0));
	}
	
	
	protected void OnDrag(Vector2 delta) {
		
		if(!pressCancelled) {
		
			totalDragDist += delta.magnitude;
			
			// Once the total drag passes the threshold, the highlight fades out and further drags
			// are ignored until the next press.
			if(totalDragDist > unhighlightDragDist) {
				pressCancelled = true;
				CancelAllFades();
				StartCoroutine(StartFade(0));	
			}	
		}
		
	}
	
	private void CancelAllFades()
	{
		// Stops every coroutine on this component, not only fades, and isFading = false ends any
		// loop still checking it.
		StopAllCoroutines();
		isFading = false;
	}
	
	private IEnumerator StartFade(float alphaTarget)
	{
		isFading = true;
		float t=0;
		float initAlpha=alphaValue;
		// The duration scales with the distance left to travel. Fading out from 0.3 with
		// fadeOutSpeed 0.2 takes 0.3 × 0.2 = 0.06 s.
		float fadeTime=Mathf.Abs(alphaTarget-alphaValue)*(alphaTarget==0?fadeOutSpeed:fadeInSpeed);
		Color newColor = this.overlay.color;
		while(t<fadeTime && isFading)
		{
			this.alphaValue = Mathf.Lerp(initAlpha,alphaTarget,t/fadeTime);
			newColor.a = this.alphaValue;
			this.overlay.color = newColor;
			overlay.MarkAsChanged();
			
			t+=Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
		
		// Snaps to the exact target only if the fade was not cancelled, because Lerp steps can
		// stop short of it.
		if(isFading) {
			alphaValue=alphaTarget;

			newColor.a = this.alphaValue;
			this.overlay.color = newColor;
			overlay.MarkAsChanged();
		}
		isFading = false;
	}
	
	protected virtual void OnClick()
	{
		CancelAllFades();
		// Coroutines cannot start on an inactive object, so the fade-out is skipped when the
		// object is inactive.
		if(gameObject.activeInHierarchy){
			StartCoroutine(StartFade(0));   
		}
	}
}
