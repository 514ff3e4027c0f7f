/*
 * Shows or hides a level button's frozen overlay by its locked state. It re-checks on store
 * updates, iCloud updates and the button's post-init event. Outside Simplified Chinese, Start
 * removes the component and OnDestroy unsubscribes all three.
 */
using UnityEngine;

[RequireComponent(typeof(LevelSelectButton))]

public class UpdateLevelSelectFrozenOverlay : MonoBehaviour {

	public LevelSelectButton lsb;
	public GameObject overlayGO;
	public bool showOverlay = true;

	protected void Awake() {
		StoreKit.storeKitUpdated += Resync;
		iCloudSync.iCloudUpdated += Resync;
		// Looked up here when the inspector leaves it unset, since Awake subscribes before Start.
		if (!lsb) {
			lsb = gameObject.GetComponent<LevelSelectButton>();
		}
		lsb.OnPostInit += Resync;
	}
	
	protected void OnDestroy() {
		StoreKit.storeKitUpdated -= Resync;
		iCloudSync.iCloudUpdated -= Resync;
		lsb.OnPostInit -= Resync;
	}

	// Use this for initialization
	void Start () {
		if (Localisation.GetLanguage() == SystemLanguage.ChineseSimplified) {
			if (!lsb) {
				lsb = gameObject.GetComponent<LevelSelectButton>();
			}
			if (!lsb) {
				Debug.Log ("Can't find component. do nothing");
			} else {
			}
		}
		if (Localisation.GetLanguage() != SystemLanguage.ChineseSimplified) {
			Destroy(this);
		}
	}
	
	void Resync(){
		if (lsb != null) {
			// Unlocked hides the overlay and clears showOverlay. Locked shows it again but leaves
			// showOverlay as it was.
			if (!lsb.IsLevelLocked()) {
				overlayGO.SetActive(false);
				showOverlay = false;
			}
			else
			{
				overlayGO.SetActive(true);
			}
		} else {
			Debug.Log("level select button should do nothing");	
		}
	}

	// Update is called once per frame
	void Update () {
	
	}
}
