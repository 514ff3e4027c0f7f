/*
 * Deactivates the popup GameObject when MenuManager's static screenChanged event fires, when
 * OnClick is called, or when this component is disabled.
 */
using UnityEngine;

public class HidePopup : MonoBehaviour {
		public GameObject popupContainer;	//This represents the popup
		public bool shouldHide; 			//Made this public to a message might change it. 
		
		public HidePopup () {
		
		  }
	
	private void Awake() {
		MenuManager.screenChanged += HidePopupContainer;
	}
	
	private void OnDestroy() {
		// The static event keeps a reference to this handler, so removing it stops calls into a
		// destroyed component.
		MenuManager.screenChanged -= HidePopupContainer;
	}

	void Start () {
	}
	
	void Update () {


	}

	void HidePopupContainer () {
		shouldHide = true;
		Debug.Log("Heard the screen change post: " + popupContainer.gameObject.name);
		// shouldHide was just set true, so this always deactivates the popup.
		popupContainer.SetActive(!shouldHide);
}
	
	void OnClick () {
		HidePopupContainer();
	}
	
void OnDisable () {
		HidePopupContainer();	
	}
	
}
