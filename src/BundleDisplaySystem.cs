using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Builds bundle buttons from the prefabs, moves each bundle's level pack buttons into the bundle's
/// container, and keeps them in step with store, iCloud and promo events.
/// </summary>
[RequireComponent(typeof(LevelPacksScreen))]
public class BundleDisplaySystem : MonoBehaviour {
	
	public BundleDisplayButton[] bundleDisplayButtonPrefabs; 
	
	private LevelPacksScreen levelPacksScreen;
	
	private List<BundleDisplayButton> bundleDisplayButtons;
	private List<BundleDisplayButton> bundleButtonsToShow;
	
	/// <summary>
	/// Layout spacing in local units, used only by CreateBundle. With these values each pack takes
	/// 176 + 20/2 = 186 units.
	/// </summary>
	private float verticalPackPadding = 20.0f;
	private float levelPackHeight = 176.0f; 
	
	/// <summary>
	/// Set by the first ShowBundleButton call and never cleared here, so afterwards Resync's
	/// first-load branch stays off.
	/// </summary>
	private bool willDelayBundleShow;	
	
	/// <summary>
	/// True only while Start runs, so Resync cannot start the first-load path at the same time.
	/// </summary>
	private bool isInitialising;
	//Index before the full store Key (eg. 01_KEY_FULL_STORE) so we can display the bundle in levelpack list in the correct place
	//This is only here because most of the time we add new levelpacks to bundles, those levelpacks sort index (01_LEVEL_PACK)
	//are after the keys (01_KEY_FULL_STORE) so we need to offset that sort index to make it a bit before the key for display
	private static string SORT_INDEX_TO_DISPLAY_AFTER_WELCOME_B = "02";
	
	/// <summary>
	/// The events are static, so subscriptions must be removed in OnDestroy or a destroyed instance
	/// would still be called.
	/// </summary>
	void Awake() {
		StoreKit.storeKitUpdated += Resync;
		iCloudSync.iCloudUpdated += Resync;
		PromoPurchase.promoPurchaseExpired += PromoPurchaseExpired;
		BundleDisplayButton.onDestroyEvent += BundleDestroyed;
	}
	
	void OnDestroy() {
		StoreKit.storeKitUpdated -= Resync;
		iCloudSync.iCloudUpdated -= Resync;
		PromoPurchase.promoPurchaseExpired -= PromoPurchaseExpired;
		BundleDisplayButton.onDestroyEvent -= BundleDestroyed;
	}
	
	/// <summary>
	/// A bundle with no trigger sequence counts as already triggered.
	/// </summary>
	private bool WasLastLevelJustCompletedInSequenceOrDoesNotHaveTriggerSequence(LevelSequence triggerSequence) {
		return triggerSequence==null || triggerSequence.completedLastLevelThisSession;	
	}
	
	/// <summary>
	/// True only while no hide time is queued, so a triggered bundle is treated as new just once
	/// per queue.
	/// </summary>
	private bool HasJustFinishedTriggerLevelAndNeedsToShow(LevelSequence triggerSequence, string bundleId) {
		return WasLastLevelJustCompletedInSequenceOrDoesNotHaveTriggerSequence(triggerSequence) && !PromoBundles.HasQueuedBundleHideTimeBeenSet(bundleId);
	}
	
	/// <summary>
	/// Creates a hidden bundle button. requiresServerCheck stays false when no prefab matches the
	/// id.
	/// </summary>
	private BundleDisplayButton EnableBundle(string bundleId, bool isFirstTime) {
		
		bool requiresServerCheck=false;
		foreach(var btn in bundleDisplayButtonPrefabs){
			if(btn.skuIdentifier==bundleId){
				requiresServerCheck=btn.requiresServerCheck;
				break;	
			}
		}
		
		// Tracking and queuing the hide time happen only on the first appearance and only for
		// bundles without a server check.
		if (isFirstTime && !requiresServerCheck) {
			PromoBundles.TrackBundleEvent("BundleAppeared", bundleId);
			PromoBundles.QueueBundleHideTime(bundleId);
		}
		
		BundleDisplayButton button = CreateBundle(bundleId);
		
		// This also reaches the level packs CreateBundle just moved into the container, so they
		// get disabled here too.
		UIWidget[] bundleWidgets = button.GetComponentsInChildren<UIWidget>();
		foreach (UIWidget bundleWidget in bundleWidgets) {
			bundleWidget.enabled = false;
		}
		
		string[] bundleContentIds = PromoBundles.GetBundleContents(bundleId);
		// Turns the packs back on, leaving only the bundle's own widgets hidden until
		// ShowBundleWithDelay. Every content id must resolve to a menu button, or this throws.
		for (int i = 0; i < bundleContentIds.Length; i++) {
			MenuButtonLevelPack levelPack = levelPacksScreen.GetMenuButtonWithProductIdentifier(bundleContentIds[i]);
			
			UIWidget[] levelPackWidgets = levelPack.gameObject.GetComponentsInChildren<UIWidget>();
			foreach (UIWidget levelPackWidget in levelPackWidgets) {
				levelPackWidget.enabled = true;
			}
		}
		
		return button;
	}
	
	/// <summary>
	/// The first call in a batch creates the pending list and turns on the delayed show. Each
	/// button goes into both lists.
	/// </summary>
	private void ShowBundleButton(string bundleId, bool isFirstTimeEver) {
		if (bundleButtonsToShow == null) {
			bundleButtonsToShow = new List<BundleDisplayButton>();
			willDelayBundleShow = true;
		}
		
		BundleDisplayButton bundleButton = EnableBundle(bundleId, isFirstTimeEver);
		
		bundleDisplayButtons.Add(bundleButton);
		bundleButtonsToShow.Add(bundleButton);
	}
	
	// Use this for initialization
	private void Start() {
		isInitialising = true;
		
		levelPacksScreen = GetComponent<LevelPacksScreen>();
		
		// Skipped when the list already exists.
		if (null == bundleDisplayButtons) {
			bundleDisplayButtons = new List<BundleDisplayButton>();
			foreach(BundleDisplayButton bundleBtn in bundleDisplayButtonPrefabs){
				string skuIdentifier = bundleBtn.skuIdentifier;//bundle id
				LevelSequence triggerSequence = ObjectCache.Instance.menuLevelSequences.GetLevelSequenceWithIdentifier(bundleBtn.triggerLevelSequenceId);
				
				// Prefab order decides which bundle wins when contents overlap. Bundles needing a
				// server check are never created here.
				if(!DoesBundleContentsConflictWithExistingAvailableBundleContents(bundleBtn, bundleDisplayButtons) && !bundleBtn.requiresServerCheck){
					if (PromoPurchase.IsShowable(skuIdentifier)) {
						if (NeedsToShowBundle(skuIdentifier, triggerSequence) && !bundleBtn.requiresServerCheck) {
							ShowBundleButton(skuIdentifier, true);
						} else if (IsBundleQueuedButNotExpired(skuIdentifier) || NeedsToShowBundle(skuIdentifier, triggerSequence) && bundleBtn.requiresServerCheck) {
							// A bundle still inside its hide window is rebuilt without the delayed
							// appearance. CreateBundle leaves its widgets enabled.
							bundleDisplayButtons.Add(CreateBundle(skuIdentifier));
						}
					} else if (HasJustFinishedTriggerLevelAndNeedsToShow(triggerSequence, skuIdentifier)) {
						// Case when the last bundle got replaced by something we should not see, and we want to push back into queue of displayable items
						PromoBundles.MarkNeedToShowBundle(skuIdentifier);
					}
				}
			}
			
			// Repositions once, after all buttons are inserted.
			levelPacksScreen.RepositionTable();
			
			if (willDelayBundleShow) {
				// The actual showing of the bundle is deferred
				StartCoroutine(ShowBundleWithDelay());
			}
		}

		isInitialising = false;
	}
	
	/// <summary>
	/// Returns true if any content id of the candidate is already in a listed bundle, e.g. {A,B}
	/// against {B,C} is true. Null contents count as no conflict.
	/// </summary>
	private bool DoesBundleContentsConflictWithExistingAvailableBundleContents(BundleDisplayButton bundleButtonInQuestion, List<BundleDisplayButton> dislayingBundleButtons){
		string skuIdentifier = bundleButtonInQuestion.skuIdentifier;
		string[] bundleContentIdsInQuestion = PromoBundles.GetBundleContents(skuIdentifier);
		if(bundleContentIdsInQuestion==null || bundleDisplayButtons==null){
			return false;	
		}
		
		//Compare against existing bundles
		foreach (string idInQuestion in bundleContentIdsInQuestion){
			foreach(BundleDisplayButton existingBundleButton in this.bundleDisplayButtons){
				string[] existingBundleContentIds = PromoBundles.GetBundleContents(existingBundleButton.skuIdentifier);
				if(existingBundleContentIds!=null){
					foreach(string contentId in existingBundleContentIds){
						if(contentId.Equals(idInQuestion)){
							return true;
							
						}	
					}
				}
			}
		}
			
		return false;
	}

	private bool NeedsToShowBundle(string bundleId, LevelSequence triggerSequence) {
		return HasJustFinishedTriggerLevelAndNeedsToShow(triggerSequence, bundleId) ||
			PromoBundles.NeedToShowBundle(bundleId);
	}

	/// <summary>
	/// Compares the stored hide time with the current seconds since epoch.
	/// </summary>
	private bool IsBundleQueuedButNotExpired(string bundleId) {
		return PromoBundles.HasQueuedBundleHideTimeBeenSet(bundleId) &&
			DeviceUtils.SecondsSinceEpoch < PromoBundles.GetQueuedBundleHideTime(bundleId);
	}
	
	/// <summary>
	/// Waits 1 second, then plays the effects and enables the widgets. The sound plays only when
	/// particles exist. Clearing the list lets the next ShowBundleButton start a new batch.
	/// </summary>
	IEnumerator ShowBundleWithDelay() {
		yield return new WaitForSeconds(1.0f);
		
		if (bundleButtonsToShow != null) {
			foreach (BundleDisplayButton bundleButton in bundleButtonsToShow) {
				if (bundleButton.firstAppearParticles != null) {
					bundleButton.firstAppearParticles.Play();
					if (bundleButton.playSound != null) {
						bundleButton.playSound.Play();
					}
				}
				
				UIWidget[] widgets = bundleButton.GetComponentsInChildren<UIWidget>();
				foreach (UIWidget widget in widgets) {
					widget.enabled = true;
				}
			}
			
			levelPacksScreen.RepositionTable();
			
			bundleButtonsToShow = null;
		}
	}
	
	/// <summary>
	/// Preconditions: the bundle has at least one content id, a prefab matches the id, and the
	/// first content pack exists.
	/// </summary>
	private BundleDisplayButton CreateBundle(string bundleId) {	
		string[] bundleContentIds = PromoBundles.GetBundleContents(bundleId);
		
		//The contents of this bundle does not exist! Usually because Localisation was removed
		D.Assert(bundleContentIds!=null && bundleContentIds.Length>=1, "Contents of Bundle with productId ["+bundleId+"] must not be null or empty!");
		
		//Get the first levelpack in bundle for parenting the bundle above. Remember, we need to override the SortIndex for this bundle
		//to make it appear in the correct place in the levelpack list. This is for OLDER levelpacks
		MenuButtonLevelPack levelPack = levelPacksScreen.GetMenuButtonWithProductIdentifier(bundleContentIds[0]);
		
		//Find the button prefab that corresponds to this bundle.
		BundleDisplayButton bundleButtonPrefab=null;
		foreach(BundleDisplayButton bundleDisplayButtonPrefab in bundleDisplayButtonPrefabs){
			if(bundleDisplayButtonPrefab.skuIdentifier==bundleId){
				bundleButtonPrefab = bundleDisplayButtonPrefab;	
				break;
			}
		}
		
		D.Assert(bundleButtonPrefab!=null, "Button prefab does not exist for bundle id "+bundleId);
		
		//Create the actual button prefab of the chosen bundle
		BundleDisplayButton bundleButton = Instantiate(bundleButtonPrefab, Vector3.zero, Quaternion.identity) as BundleDisplayButton;
		//Put this bundle into the levelpack list.
		bundleButton.transform.parent = levelPack.transform.parent;
		
		//Find the MenuButtonLevelPack this showable bundle is being anchored to by its triggerSequence. The show bundle will take
		//on a sort index value that is very slightly less than the first MenuButtonLevelPack's of the bundle to order the bundle in the correct
		//place. MODEL: [PackThis + Anchored Bundle(s) + PackThat]
		MenuButtonLevelPack anchorLevelPack = levelPacksScreen.GetMenuButtonWithProductIdentifier(bundleButton.triggerLevelSequenceId);
		
		string sortIndex = string.Empty;
		if(anchorLevelPack!=null){
			//Copy the sort index by the anchor level pack for this bundle so the bundle sits "on top of the anchorlevel pack".
			//If the bundle is at the top of the list, it inserts itself above it.
			sortIndex = anchorLevelPack.name.Substring(0, 2);
			
		} else{
			//Handle the case where the triggerlevelsequenceID points to a levelpack
			//It isn't showing for some reason in which case we can be safe and just put it after the WelcomeB bundle packs, so we'll give it 02_Sortindex
			
			sortIndex = SORT_INDEX_TO_DISPLAY_AFTER_WELCOME_B;
		}
		
		// The prefix goes in front of the instance name, e.g. "05" + "Bundle(Clone)" gives
		// "05Bundle(Clone)".
		bundleButton.transform.name = string.Format("{0}{1}", sortIndex, bundleButton.transform.name);//Only OVERRIDES the sortindex for older bundle
		bundleButton.SetPromotion(bundleId); //this sets the mip up label fortuitously	
		
		// Assigning transform.parent keeps the world scale, so the local scale has to be reset.
		bundleButton.transform.localScale = Vector3.one;// Otherwise it'll have a strange scale
		
		float packYStart = bundleButton.levelPackContainer.transform.localPosition.y;
		
		List<MenuButtonLevelPack> levelPacks = new List<MenuButtonLevelPack>();
		for (int i = 0; i < bundleContentIds.Length; i++) {
			MenuButtonLevelPack levelPackBtn = levelPacksScreen.GetMenuButtonWithProductIdentifier(bundleContentIds[i]);
			levelPacks.Add(levelPackBtn);
			// The packs now belong to the bundle. DeparentLevelPacksAndDestroy moves them back
			// before destroying it.
			levelPackBtn.transform.parent = bundleButton.levelPackContainer.transform;
			
			bundleButton.UpdateConnectorColor(i, levelPackBtn.GetSpriteColor());
			
			// Layout level pack under UIScrollView
			Vector3 packPos = levelPackBtn.transform.localPosition;
			packPos.x = 0.0f;
			// Centres pack i: packYStart - 186*i - 88. For example i=0 gives packYStart-88 and i=1
			// gives packYStart-274.
			packPos.y = packYStart - (levelPackHeight + verticalPackPadding / 2.0f) * i - levelPackHeight / 2.0f;
			levelPackBtn.transform.localPosition = packPos;
		}
		
		return bundleButton;
	}

	/// <summary>
	/// When the list exists, it may add one new bundle, then drops buttons that are no longer
	/// showable and refreshes the labels of the rest.
	/// </summary>
	private void Resync() {
		if (null != bundleDisplayButtons) {
			CheckToShowNewBundlesFromResync();
			
			for (int i = 0; i < bundleDisplayButtons.Count; i++) {
				if (!PromoPurchase.IsShowable(bundleDisplayButtons[i].GetProductIdentifier())) {
					DeparentLevelPacksAndDestroy(bundleDisplayButtons[i]);
					bundleDisplayButtons.RemoveAt(i);
					// Steps back after RemoveAt so the element that shifted into i is not skipped.
					i--;
				} else {
					bundleDisplayButtons[i].UpdateLabels(bundleDisplayButtons[i].GetProductIdentifier());
				}
			}			
		} else if (!willDelayBundleShow && !isInitialising) {
			// Case when first load, and we do not have any bundles displayable, but we just found from StoreKit and iCloud that we need to show one
			CheckToShowBundleFromResync();			
		}
	}
	
	/// <summary>
	/// Removes only the first button with this id.
	/// </summary>
	private void PromoPurchaseExpired(string bundleIdentifier) {
		if (null != bundleDisplayButtons) {
			for (int i = 0; i < bundleDisplayButtons.Count; i++) {
				if (bundleDisplayButtons[i].GetProductIdentifier().Equals(bundleIdentifier)) {
					DeparentLevelPacksAndDestroy(bundleDisplayButtons[i]);
					
					// Remove the key from iCloud and NSUserDefaults lists
					PromoBundles.MarkBundleRemovedWithForce(bundleIdentifier);
					
					bundleDisplayButtons.RemoveAt(i);
					
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Replaces the list and shows at most one bundle: the first showable, needed one in prefab
	/// order.
	/// </summary>
	private void CheckToShowBundleFromResync() {
		bundleDisplayButtons = new List<BundleDisplayButton>();
		
	
		//Find first bundle that can be shown and needs to be shown which could have been marked by event
		foreach(BundleDisplayButton bundleBtn in this.bundleDisplayButtonPrefabs){
			string skuIdentifier = bundleBtn.skuIdentifier;
			if (PromoPurchase.IsShowable(skuIdentifier) && PromoBundles.NeedToShowBundle(skuIdentifier)) {
				bool isFirstTimeEver = !PromoBundles.HasQueuedBundleHideTimeBeenSet(skuIdentifier);
				ShowBundleButton(skuIdentifier, isFirstTimeEver);
				break;
			}
		}
		
		levelPacksScreen.RepositionTable();
		
		if (willDelayBundleShow) {
			// The actual showing of the bundle is deferred
			StartCoroutine(ShowBundleWithDelay());
		}
	}

	/// <summary>
	/// Caches the price only when it is non-empty. The currency code is cached only together with a
	/// price.
	/// </summary>
	private static void TryCacheBundlePrice(string bundleId) {
		string bundlePrice = StoreKit.GetFormattedPrice(bundleId);
		// Update price in cache too
		if (!string.IsNullOrEmpty(bundlePrice)) {
			StoreKit.GetInstance().SetCachedPrice(bundleId, bundlePrice);
			
			var currencyCode = StoreKit.GetCurrencyCode(bundleId);
			if (!string.IsNullOrEmpty(currencyCode)) {
				StoreKit.GetInstance().SetCachedCurrencyCode(bundleId, currencyCode);
			}
		}
	}

	/// <summary>
	/// Adds at most one bundle per resync. Prices are cached only for prefabs visited before the
	/// break.
	/// </summary>
	private void CheckToShowNewBundlesFromResync() {

		//Find first bundle that can be shown and needs to be shown which could have been marked by event
		foreach(BundleDisplayButton bundleBtn in this.bundleDisplayButtonPrefabs){
			string skuIdentifier = bundleBtn.skuIdentifier;
			
			TryCacheBundlePrice(skuIdentifier);
			if(!DoesBundleDisplayButtonExistAlready(skuIdentifier)){
				if (PromoPurchase.IsShowable(skuIdentifier) && PromoBundles.NeedToShowBundle(skuIdentifier)) {
					//Skuidentifier NEEDS to BE THE BUNDLE ID HERE VERY VERY IMPORTANT
					bool isFirstTimeEver = !PromoBundles.HasQueuedBundleHideTimeBeenSet(skuIdentifier);
					ShowBundleButton(skuIdentifier, isFirstTimeEver);
					break;
				}
			}
		}
		
		levelPacksScreen.RepositionTable();

		
		if (willDelayBundleShow) {
			// The actual showing of the bundle is deferred
			StartCoroutine(ShowBundleWithDelay());
		}
		
	}

	private bool DoesBundleDisplayButtonExistAlready(string bundleId){
		foreach(BundleDisplayButton bundleButton in this.bundleDisplayButtons){
			if(bundleButton.GetProductIdentifier().Equals(bundleId)){
				return true;	
			}
		}
		
		return false;
	}
	
	private void DeparentLevelPacksAndDestroy(BundleDisplayButton bundleButton) {
		string[] contentIds = PromoBundles.GetBundleContents(bundleButton.GetProductIdentifier());
		
		// Destroy removes every child too, so the packs must leave the container first.
		foreach (string id in contentIds) {
			MenuButtonLevelPack levelPackBtn = levelPacksScreen.GetMenuButtonWithProductIdentifier(id);
			
			//Only DEPARENT the level pack if it's currently parented by a bundle
			if (bundleButton.transform.parent != null) {
				levelPackBtn.transform.parent = bundleButton.transform.parent;	
			}
		}
		
		Destroy(bundleButton.gameObject);
	}
	
	/// <summary>
	/// Runs for any bundle button's destruction, because the event is static.
	/// </summary>
	private void BundleDestroyed() {
		// Make sure we adjust the layout properly
		if (null != levelPacksScreen) {
			levelPacksScreen.RepositionTable();
		}
	}
}
