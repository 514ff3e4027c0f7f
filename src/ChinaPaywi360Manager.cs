/*
 * Starts a purchase through a static Java wrapper class and turns the numeric result string it
 * sends back into success or fail events. Each Pay call looks up the wrapper class and the current
 * activity again. It then calls the wrapper's Pay on the UI thread with the product name, sum,
 * alias, seller id and the callback target, which is this object's name and "OnPayResult".
 */
using UnityEngine;
using System;

public class ChinaPaywi360Manager : MonoBehaviour {
	
	private static ChinaPaywi360Manager mInstance;
	
	public static AndroidJavaClass iapManagerClass = null;
	public static AndroidJavaObject activity = null;
	
	/// <summary>
	/// Both inspector values are handed to the Java Pay call unchanged.
	/// </summary>
	public string sellerUserId = "uc-demoseller";
	public string alias = "test";
	
	public event EventHandler<EventArgs> PurchaseSuccessEvent;
	public event EventHandler<EventArgs> PurchaseFailEvent;
	
	public static ChinaPaywi360Manager instance{
		get{
			mInstance = FindObjectOfType(typeof(ChinaPaywi360Manager)) as ChinaPaywi360Manager;
			if(mInstance == null)
			{
				mInstance = new GameObject() {
					name = typeof(ChinaPaywi360Manager).ToString(),
				}.AddComponent<ChinaPaywi360Manager>();
			}
			return mInstance;
		}
	}
	
	// Use this for initialization
	void Start () {
		DontDestroyOnLoad(gameObject);
	}
	
	public void Pay(string productName, int sum){
		iapManagerClass = new AndroidJavaClass("com.wi360.pay.sdk.Wi360PayWrapper");
        
		AndroidJavaClass unityObject  = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		activity = unityObject.GetStatic<AndroidJavaObject>("currentActivity");
		activity.Call("runOnUiThread", new AndroidJavaRunnable(() => {    
			Debug.Log("runOnUiThread Pay");
			// The two string arguments name the GameObject and method to call back; they only
			// match if the object was created by the instance getter.
			iapManagerClass.CallStatic("Pay", activity, productName, sum, alias, sellerUserId, "ChinaPaywi360Manager", "OnPayResult");
		}));
	}
	
	public void OnPayResult(string code)
	{
		// A code of "0" counts as success, and any other number such as "1" or "-1" counts as
		// failure. Text that isn't a number makes int.Parse throw, so no event is raised.
		int result = int.Parse(code);
		Debug.Log("OnPayResult " + code);
		if(result==0){
			OnPurchaseSuccess(String.Empty);
		}else{
			OnPurchaseFail(String.Empty);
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
