/*
 * Turns a Java-side payment manager, reached through Unity's Android bridge, into C# success and
 * failure events. Init must run before Buy or ShowMoreGame, because it fills the static Java
 * handles those methods call into; without it they hit null references. Every call into the Java
 * manager is posted to the Android UI thread through runOnUiThread. Results come back as calls on
 * the OnPurchaseSuccess and OnPurchaseFail methods, whose names Buy hands to the Java side, and
 * each of these raises the matching event with EventArgs.Empty.
 */
using System;

using UnityEngine;

public class ChinaEgamePurchaseManager : MonoBehaviour {

	private static ChinaEgamePurchaseManager mInstance;
	
	public static AndroidJavaClass iapManagerClass = null;
	public static AndroidJavaObject iapManagerObject = null;
	public static AndroidJavaObject activity = null;
	
	static AndroidJavaRunnable fo;
	static AndroidJavaRunnable fp;

	public event EventHandler<EventArgs> PurchaseSuccessEvent;
	public event EventHandler<EventArgs> PurchaseFailEvent;

	/// <summary>
	/// FindObjectOfType runs on every access; the cached field is only overwritten. An object
	/// created here is named after the type, which matches the object name that Buy passes to
	/// SetPurchaseCallback.
	/// </summary>
	public static ChinaEgamePurchaseManager instance{
		get{
			mInstance = FindObjectOfType(typeof(ChinaEgamePurchaseManager)) as ChinaEgamePurchaseManager;
			if(mInstance == null)
			{
				mInstance = new GameObject() {
					name = typeof(ChinaEgamePurchaseManager).ToString(),
				}.AddComponent<ChinaEgamePurchaseManager>();
			}
			return mInstance;
		}
	}
	
	// Use this for initialization
	void Start () {
		// Keeps the object alive across scene loads so the callback target named in Buy still
		// exists when a result arrives.
		DontDestroyOnLoad(gameObject);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void Init(){
		iapManagerClass = new AndroidJavaClass("cn.legame.EgamePayManager");
        iapManagerObject = iapManagerClass.CallStatic<AndroidJavaObject>("GetInstance");
        Debug.Log("iapManagerObject -- "+iapManagerObject.GetRawObject());
		
		AndroidJavaClass unityObject  = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		activity = unityObject.GetStatic<AndroidJavaObject>("currentActivity");
		Debug.Log("activity -- "+activity);
		
		activity.Call("runOnUiThread", new AndroidJavaRunnable(() => {    
			Debug.Log("runOnUiThread of "+activity+"-- "+activity.GetRawObject()+ "  -- "+iapManagerObject.GetRawObject());
            // The activity is passed as both arguments of SetupEgame.
            iapManagerObject.Call("SetupEgame", activity, activity);
        }));
	}
	
	public void Buy(string alias, string desc){
		// This registration runs right away on the calling thread, while the purchase itself is
		// queued for the UI thread, so the callback names are set before Buy executes on the Java
		// side.
		iapManagerObject.Call("SetPurchaseCallback", "ChinaEgamePurchaseManager", "OnPurchaseSuccess", "OnPurchaseFail");
		
		activity.Call("runOnUiThread", new AndroidJavaRunnable(() => {    
            iapManagerObject.Call("Buy", alias, desc);
        }));
	}
	
	public void ShowMoreGame(){
		activity.Call("runOnUiThread", new AndroidJavaRunnable(() => {    
            iapManagerObject.Call("ShowMoreGame");
        }));
	}
	
	public void OnPurchaseSuccess(string info)
	{
		// The info string from the Java side is only passed in; the event carries no details.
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
