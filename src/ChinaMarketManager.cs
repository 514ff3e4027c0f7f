/*
 * Sends a purchase to one of two payment backends, chosen by payMethod, and re-raises that
 * backend's outcome as its own success or fail event. The egame backend is initialised in Start,
 * while wi360 is only fetched when Pay is called. Pay subscribes both handlers on the chosen
 * backend, and the first result unsubscribes them again, so each payment reports back once. With
 * successForTest set, Pay raises success at once and never touches a backend. Any other payMethod
 * value makes Pay do nothing, and no event is raised.
 */
using UnityEngine;
using System;

public class ChinaMarketManager : MonoBehaviour {

	public ChinaPayMethod payMethod;
	public bool successForTest;
	
	private static ChinaMarketManager mInstance;
	private ChinaPaywi360Manager wi360;
	private ChinaEgamePurchaseManager egame;
	
	public event EventHandler<EventArgs> PurchaseSuccessEvent;
	public event EventHandler<EventArgs> PurchaseFailEvent;
	
	public static ChinaMarketManager instance{
		get{
			mInstance = FindObjectOfType(typeof(ChinaMarketManager)) as ChinaMarketManager;
			if(mInstance == null)
			{
				mInstance = new GameObject() {
					name = typeof(ChinaMarketManager).ToString(),
				}.AddComponent<ChinaMarketManager>();
			}
			return mInstance;
		}
	}
	
	// Use this for initialization
	void Start () {
		DontDestroyOnLoad(gameObject);
		// Only egame needs setup ahead of time; wi360 does all its Java setup inside each Pay
		// call.
		if(payMethod==ChinaPayMethod.egame){
			egame = ChinaEgamePurchaseManager.instance;
			egame.Init();
		}
	}
	
	public void Pay(ShopItemConfig payingItem){
		if(successForTest){
			OnPurchaseSuccess(String.Empty);
			return;
		}
		if(payMethod==ChinaPayMethod.wi360){
			wi360 = ChinaPaywi360Manager.instance;
			wi360.PurchaseSuccessEvent += HandlePurchaseSuccessEvent;
			wi360.PurchaseFailEvent += HandlePurchaseFailEvent;
			wi360.Pay(payingItem.Name, payingItem.price);
		}else if(payMethod==ChinaPayMethod.egame){
			egame = ChinaEgamePurchaseManager.instance;
			egame.PurchaseSuccessEvent += HandlePurchaseSuccessEvent;
			egame.PurchaseFailEvent += HandlePurchaseFailEvent;
			// Concatenating String.Empty makes sure a string is passed as the alias; the item's
			// Name goes in as the description.
			egame.Buy(payingItem.alias + String.Empty, payingItem.Name);
		}
	}

    
	private void HandlePurchaseSuccessEvent(object sender, EventArgs e) {
        ClearPayEvents();
		OnPurchaseSuccess(String.Empty);
	}
	
	private void HandlePurchaseFailEvent(object sender, EventArgs e) {
        ClearPayEvents();
		OnPurchaseFail(String.Empty);
	}
	
	/// <summary>
	/// Picks the backend by the current payMethod, so that it undoes the same subscriptions Pay
	/// made.
	/// </summary>
	private void ClearPayEvents() {
		if(payMethod==ChinaPayMethod.wi360){
			wi360.PurchaseSuccessEvent -= HandlePurchaseSuccessEvent;
			wi360.PurchaseFailEvent -= HandlePurchaseFailEvent;
		}else if(payMethod==ChinaPayMethod.egame){
			egame.PurchaseSuccessEvent -= HandlePurchaseSuccessEvent;
			egame.PurchaseFailEvent -= HandlePurchaseFailEvent;
		}
	}
	
	public void OnPurchaseSuccess(string info)
	{
		Debug.Log(this +" OnPurchaseSuccess");
		OnPurchaseSuccessEvent(EventArgs.Empty);
	}
	
	protected virtual void OnPurchaseSuccessEvent(EventArgs e) {
		if (PurchaseSuccessEvent != null)
            PurchaseSuccessEvent(this, e);
    }
	
	public void OnPurchaseFail(string info)
	{
		Debug.Log(this +" OnPurchaseFail");
		OnPurchaseFailEvent(EventArgs.Empty);
	}
	
	protected virtual void OnPurchaseFailEvent(EventArgs e) {
		if (PurchaseFailEvent != null)
            PurchaseFailEvent(this, e);
    }
}
