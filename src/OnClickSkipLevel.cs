/*
 * On click, asks the player to confirm skipping the level, then finds the skip-level item in the
 * shop config and pays for it through the market manager. A successful payment shows a notice and
 * completes the level, and either outcome unsubscribes both payment handlers.
 */
using UnityEngine;
using System.Collections;
using JsonFx.Json;
using System;

public class OnClickSkipLevel : MonoBehaviour {

	public TextAsset shopItemConfigTxt;

	private ChinaMarketManager pm;
	private ShopItemConfig payingItem;

	void Start ()
	{	
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	void OnClick ()
	{
		StartCoroutine(showConfirm());
	}

	private IEnumerator showConfirm() 
	{	
		SmartAlert alert = SmartAlert.CreateAlertDialog (Strings.ConfirmSkipLevelTitle, Strings.ConfirmSkipLevel, Strings.Confirm, Strings.Cancel);

		yield return new WaitForSeconds(0.5f);
		alert.ShowAlert ();
		while (!alert.HasResponse ()) {
			yield return new WaitForEndOfFrame ();
		} 
		yield return new WaitForSeconds(0.5f);
		if (alert.GetResponseAndDie () == SmartAlert.State.OK) {
			PayForItem();
		}
		
	}

	private void PayForItem()
	{	
		// The JSON config is parsed again on every purchase, and only the first item of type
		// SkipLevel is used.
		ShopItemConfig[] shopItemList = JsonReader.Deserialize<ShopItemsConfigTxt>(shopItemConfigTxt.text).items;
		foreach (ShopItemConfig item in shopItemList) {
			if (item.type == ShopItemType.SkipLevel) {
				payingItem = item;
				break;
			}
		}

		if (payingItem == null) {
			return;
		}

		pm = ChinaMarketManager.instance;

		// The handlers are added before Pay so that a result raised during the call is still
		// caught; ClearPayEvents removes both after either outcome.
		pm.PurchaseSuccessEvent += HandlePurchaseSuccessEvent;
		pm.PurchaseFailEvent += HandlePurchaseFailEvent;
		pm.Pay(payingItem);
	}

	private void HandlePurchaseSuccessEvent (object sender, EventArgs e) 
	{
		ShowBuyItemSuccess.ShowNoticeOfInfo ();
		ClearPayEvents ();
		TransitionsManager.Instance.ForceCompleteLevelHack();
	}

	private void HandlePurchaseFailEvent (object sender, EventArgs e) 
	{
		ClearPayEvents ();
	}

	private void ClearPayEvents ()
	{	
		pm.PurchaseSuccessEvent -= HandlePurchaseSuccessEvent;
		pm.PurchaseFailEvent -= HandlePurchaseFailEvent;
	}


}
