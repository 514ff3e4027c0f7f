/*
 * Any code can call BroadcastPopup to activate incompletePopup on every live instance through the
 * static event. In a language other than Chinese the component destroys itself in Start, and its
 * OnDestroy removes the subscription, so those instances ignore broadcasts.
 */
using System;

using UnityEngine;

public class LevelPackIncompletePopup : MonoBehaviour {

	public GameObject incompletePopup;
	
	public static event Action ShowPackIncompletePopup;
	
	// Use this for initialization
	private void Awake() {
		ShowPackIncompletePopup += ShowPopup;
	}
	
	private void OnDestroy() {
		ShowPackIncompletePopup -= ShowPopup;
	}
	
	// Use this for initialization
	private void Start() {
		if (Localisation.GetLanguage() != SystemLanguage.Chinese) {
			Destroy(this);
		}
	}
	
	// Update is called once per frame
	private void Update() {
		
	}
	
	private void ShowPopup() {
		if (incompletePopup) {
			incompletePopup.SetActive(true);			
		}
	}
	
	public static void BroadcastPopup() {
		if (null != ShowPackIncompletePopup) {
			ShowPackIncompletePopup();
		}
	}
}
