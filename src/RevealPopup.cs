using UnityEngine;

public class RevealPopup : MonoBehaviour {
	
	public GameObject popupContainer;
	
	// Use this for initialization
	private void Start () {
		
	}
	
	// Update is called once per frame
	private void Update() {
		
	}
	
	private void OnClick() {
		// Toggles the popup's own active state.
		popupContainer.SetActive(!popupContainer.activeSelf);
	}
	
	private void OnDisable() {
		// Closes the popup whenever this button is disabled.
		popupContainer.SetActive(false);
	}
}
