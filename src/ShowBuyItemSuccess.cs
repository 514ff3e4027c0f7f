/*
 * Shows a purchase success alert whenever the static ShowNoticeOfInfo is called. Each live
 * instance subscribes in Awake and runs a coroutine that creates, shows and waits on the alert,
 * then destroys it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShowBuyItemSuccess : MonoBehaviour {
	
	public static event System.Action ShowNoticeOf;
	public GameObject successPrefab;
	
	void Awake(){
		ShowNoticeOf += ShowPopup;
	}
	void OnDestroy(){
		ShowNoticeOf -= ShowPopup;
	}
	
	void ShowPopup () {
		StartCoroutine(showConfirm());
	}
	
	IEnumerator showConfirm(){
		SmartAlert alert = SmartAlert.CreateAlertDialog(Strings.BuyItemSuccessTitle,
		                                                Strings.BuyItemSuccessContent,
		                                                Strings.Confirm);
		yield return new WaitForSeconds(0.5f);
		alert.ShowAlert();
		// Checks once per frame until the user answers, then waits half a second before destroying
		// the dialog.
		while (!alert.HasResponse()) {
			yield return new WaitForEndOfFrame();
		}
		
		yield return new WaitForSeconds(0.5f);
		Destroy(alert.gameObject);
		
	}
	
	public static void ShowNoticeOfInfo()  
	{
		if( ShowNoticeOf != null ) {
			ShowNoticeOf();
		}
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
