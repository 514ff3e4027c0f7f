/*
 * ShowAddGoldOfAmount always adds 10 gold through UserResourceData and then raises a static event.
 * Each live instance shows its popup reading "+ 10" and hides it after hideTime seconds. The gold
 * is added even when no instance listens, for example in languages other than Chinese, where
 * instances destroy themselves in Start.
 */
using System;

using UnityEngine;

public class ShowAddGoodOfPassLevel : MonoBehaviour {

	public GameObject noticePopup;
	
	public UILabel noticeLabel;
	
	public float hideTime = 1.0f;
	
	public static event Action<int> ShowAddGoldOf;
	
	// Use this for initialization
	private void Awake() {
		ShowAddGoldOf += ShowAddGold;
	}
	
	private void OnDestroy() {
		ShowAddGoldOf -= ShowAddGold;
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
	
	private void ShowAddGold(int amount) {
		
		if (noticePopup != null) {
			noticePopup.SetActive(true);	
			noticeLabel.text = "+ " + amount;	
			Debug.Log("+ " + amount);
			// Invoke finds HideNotice by its name string, so renaming that method stops the popup
			// from hiding.
			Invoke("HideNotice", hideTime);
		}
	}
	
	private void HideNotice() {
		if (noticePopup != null) {
			noticePopup.SetActive(false);				
		}
	}
	
	public static void ShowAddGoldOfAmount() {
		int amount = 10;
		
		UserResourceData.instance.UpdateGold(amount);
		
		if (null != ShowAddGoldOf) {		
			ShowAddGoldOf(amount);
		}
	}
}
