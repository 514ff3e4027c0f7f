using UnityEngine;
using System.Collections;
using System;
using com.sylelix.arrows.state;

/// <summary>
/// Base for link buttons. Subclasses must override OpenExternalLink, because the base throws.
/// </summary>
public class OpenExternalLinkButton : MonoBehaviour {
	
	private HandyHint handyHint;
	
	private void TryAndFindHandyHint() {
		if(handyHint == null) {
			handyHint = FindObjectOfType(typeof(HandyHint)) as HandyHint;
		}
	}
	
	private void StopHandyHintIfFound() {
		if(handyHint != null) {
			handyHint.InteruptHandHint();
		}
	}
	
	void Start()
	{
		TryAndFindHandyHint();
	}
	
	private void OnApplicationPause(bool paused)
	{ // as much as it is possible to be paused right after selecting the open link button, we still need to cover that eventuality.
		if(paused == false && handyHint != null) {
			handyHint.CheckToRetriggerHandHint();
		}
	}
	
	void OnClick()
	{
		if(MenuManager.AnyTouchesEnabled) {
            // Without a connection, the player gets an alert and no link is opened.
            if(DeviceUtils.IsInternetReachable() == false) {
                Alert.ShowInfoAlert(Strings.CannotConnectTitle,Strings.CannotConnectMessage,Strings.InfoDialogDismiss);
                return;
            }

			// Drops any pending open, so quick repeated taps open the link once.
			StopAllCoroutines();
			StartCoroutine(OpenExternalLinkCoroutine());
		}
	}
	
	private IEnumerator OpenExternalLinkCoroutine() {
		TryAndFindHandyHint();
		StopHandyHintIfFound();
		
		int framesToWait = 3; // we wait for a number of frames because it seems the hint doesn't get the first or second frame.
		while(framesToWait > 0) {
			// Waits on physics steps rather than rendered frames.
			yield return new WaitForFixedUpdate();
			framesToWait--;
		}
		
		OpenExternalLink();
	}
	
	protected virtual void OpenExternalLink() {
		throw new Exception("OpenExternalLink must be overridden in child class");
	}
}
