/*
 * Enables the mute button's collider only while the menu shows a listed screen. It checks once at
 * Start and again on each screen change, and unsubscribes on destroy.
 */
using UnityEngine;

public class EnableMuteButtonOnScreenChange : MonoBehaviour
{
	public Collider muteButtonCollider;
	public MenuManager.Screens[] screensToEnableOn;

	void Start()
	{
		MenuManager.screenChanged += ScreenChanged;
		ScreenChanged ();
	}
	
	void OnDestroy()
	{
		MenuManager.screenChanged -= ScreenChanged;
	}
	
	private bool CanEnableOnCurrentScreen()
	{
		foreach (MenuManager.Screens screen in screensToEnableOn)
		{
			if (screen == MenuManager.CurrentScreen)
			{
				return true;
			}
		}
		return false;
	}
	
	private void ScreenChanged() {
		// Writes only on a change of state: enabling when allowed but off, disabling when on but
		// not allowed.
		if (!muteButtonCollider.enabled && CanEnableOnCurrentScreen()) {
			muteButtonCollider.enabled = true;
			muteButtonCollider.gameObject.transform.collider.enabled = true;
		} else if (muteButtonCollider.enabled && !CanEnableOnCurrentScreen()) {
			muteButtonCollider.enabled = false;
			muteButtonCollider.gameObject.transform.collider.enabled = false;
		}
	}
}
