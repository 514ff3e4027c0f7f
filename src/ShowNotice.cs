/*
 * Drives a notice popup through two static events: ShowNoticeOfInfo shows a message with one
 * chosen button, and HideNoticeOfThis hides it. Instances subscribe in Awake, but Start removes
 * the component unless the language is Simplified Chinese, and OnDestroy then unsubscribes.
 */
using UnityEngine;

public class ShowNotice : MonoBehaviour {

    public static event System.Action<string, int> ShowNoticeOf;
    public static event System.Action HideNotice;
    public GameObject noticePopup;
    public UILabel noticeLabel;
    
    public GameObject[] btnObject;

    private bool isShowing = false;

	void Awake () {
        ShowNoticeOf += ShowPopup;
        HideNotice += HidePopup;
	}	
	
	void OnDestroy () {
        ShowNoticeOf -= ShowPopup;
        HideNotice -= HidePopup;
	}
	
	// Use this for initialization
	void Start () {
	    if (Localisation.GetLanguage() != SystemLanguage.ChineseSimplified) {
			Destroy(this);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void ShowPopup(string info,int showBtn){
		// A show request while already showing acts as a toggle: it hides the popup and drops the
		// new text.
		if (isShowing) {
			HidePopup();
			return;
		}
		
		if (noticePopup) {
			noticePopup.SetActive(true);
			Vector3 localPos = noticeLabel.transform.localPosition;
			noticeLabel.text = info;
			noticeLabel.transform.localPosition = localPos;
			isShowing = true;
            
            foreach (GameObject obj in btnObject)
            {
                obj.SetActive(false);
            }
            // showBtn indexes btnObject and must be within its range; only that button stays
            // active.
            btnObject[showBtn].SetActive(true);
		}
		try	{
			// Each call replaces any pending auto-hide with one five seconds from now.
			CancelInvoke("HidePopup");
			Invoke("HidePopup",5f);
		}
		catch(System.Exception){
			
		}
	}
	void HidePopup () {
		if (noticePopup) {
			noticePopup.SetActive(false);
			isShowing = false;
		}
	}

	public static void ShowNoticeOfInfo(string info,int showBtn=0)  
	{
	    if( ShowNoticeOf != null ) {
			ShowNoticeOf(info,showBtn);
	    }
	}
	
	public static void HideNoticeOfThis(){
		if (HideNotice != null) {
			HideNotice();	
		}
	}
}
