/*
 * Builds the level-pack menu the first time it is enabled: one button per platform level sequence,
 * stacked 200 units apart, then optional unlock-all and restore-purchases buttons below them, then
 * two background rails. The draggable panel's scroll position is kept in static fields. OnDestroy
 * saves it, and the next instance's Start restores it once. After a player finishes the first
 * level without owning the unlock-all product, Start runs an alert coroutine. Confirming that
 * alert starts a purchase through ChinaMarketManager, whose success handler marks the product
 * bought and reloads this screen. Static UnlockAllButton events make the table lay out again when
 * that button is bought or hidden.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using JsonFx.Json;
using com.sylelix.arrows.state;

[RequireComponent(typeof(MenuObject))]
public class LevelPacksScreen : MonoBehaviour {

	/// <summary>
	/// Set by other code when a level ends. Start reads it once, clears it, and checks
	/// justFinishedLevelIndex to decide whether to offer unlock-all.
	/// </summary>
	public static bool hasJustFinishedLevel;
	public static int justFinishedLevelIndex;
	
	public MenuButtonLevelPack levelPackButtonPrefab;
	public RestorePurchases restorePurchasesPrefab;
	public UnlockAllButton unlockAllButtonPrefab;
	public bool showRestorAllBtn;
	public GameObject levelPackButtonContainer;
	public MenuLevelSequences menuLevelSequences;
	public GameObject railsPrefab;
	public UISprite packTickPrefab;
	public UISprite purchasedOverlayPrefab;
	public UISprite unpurchasedOverlayPrefab;
	
	public LevelSequenceColors seqColors;

    public TextAsset shopItemConfigTxt;

	public Vector3 packTickPosition=new Vector3(185,-20,-2);
	public Vector3 purchasedOverlayPosition = new Vector3(0, 0, -2);
	public Vector3 unpurchasedOverlayPosition = new Vector3(0,0,-2);
	public int promoButtonIndexInMenu=2;	
	public float restoreButtonsVerticalOffset = -800;

	private UIDraggablePanel panel;
	private UITable table;

	/// <summary>
	/// Stays null until the first OnEnable. Its non-null value tells later enables that the buttons
	/// already exist.
	/// </summary>
	private MenuButtonLevelPack[] menuButtons;
	
	private RestorePurchases restorePurchasesBtn;
	private UnlockAllButton unlockAllButton;
	
    private ChinaMarketManager pm;
    private ShopItemConfig payingItem;


	public static event System.Action loadedLevelPacksScreen;

	/// <summary>
	/// Static so the scroll state outlives this instance. OnDestroy sets it and Start consumes it
	/// once.
	/// </summary>
	static bool hasSavedClipRange = false;
	static Vector4 savedClipedRange = Vector4.zero;
	static Vector3 savedDrapPosition = Vector3.zero;


	public static void ClearScrollPosition() {
		hasSavedClipRange = false;
		savedClipedRange = Vector4.zero;
		savedDrapPosition = Vector3.zero;
	}

    public MenuButtonLevelPack GetMenuButtonWithProductIdentifier(string productIdentifier)
    {
        foreach (MenuButtonLevelPack levelPackButton in menuButtons)
        {
            if (levelPackButton.GetLevelSequence != null && levelPackButton.GetLevelSequence.productIdentifier.Equals(productIdentifier))
            {
                return levelPackButton;
            }
        }

        return null;
    }
	
	void OnEnable() {
		
		table=GetComponentInChildren<UITable>();
		// Each enable adds this handler and OnDisable removes it, so enable/disable cycles keep
		// exactly one subscription.
		table.onReposition+=OnRepositionTable;
		
		panel=GetComponentInChildren<UIDraggablePanel>();
		// The buttons and rails are built on the first enable only.
		if(menuButtons != null) {
			return;
		}
		int num=menuLevelSequences.levelSequences.Length;
		
		menuButtons=new MenuButtonLevelPack[num];
		
		for(int i=0;i<num;i++) {
			menuButtons[i]=Instantiate(levelPackButtonPrefab) as MenuButtonLevelPack;
			Transform t=menuButtons[i].transform;
			t.parent=levelPackButtonContainer.transform;	
			// Each button sits 200 units above the previous one. Index 3, for example, lands at y
			// = 600.
			t.localPosition=new Vector3(0,200f*i,t.localPosition.z);	
			// The two-digit index prefix (3 gives "03") makes the names sort in index order for up
			// to 100 packs.
			menuButtons[i].name = string.Format("{0:00}", i) + menuButtons[i].transform.name;
			
			//just to make sure pack numbers are properly calculated
			menuLevelSequences.levelSequences[i].packNumber=i+1;
			
			//add the level sequence stuff.
			menuButtons[i].SetLevelSequence(menuLevelSequences.levelSequences[i]);
			menuButtons[i].SetupCompletionTick(packTickPrefab,packTickPosition);
			menuButtons[i].SetUpColorBadge(seqColors, unpurchasedOverlayPrefab,unpurchasedOverlayPosition,purchasedOverlayPrefab,purchasedOverlayPosition);
			menuButtons[i].Sync();
		}
		// Runs after every button has synced, so owning any unlock-all SKU overrides each pack's
		// own purchase state.
		CheckToUnlockAllRemainingPacks(false);

		// A/B case for unlock all button		
		if(UnlockAllButton.IsShowable() && menuLevelSequences.activeBuyAllProductIds.Length > 0) {
			unlockAllButton=Instantiate(unlockAllButtonPrefab) as UnlockAllButton;
			// Prefixing with num, one past the last pack index, makes this name sort after every
			// pack button.
			unlockAllButton.name = string.Format("{0:00}", num) + unlockAllButton.transform.name;
			unlockAllButton.transform.parent=levelPackButtonContainer.transform;
			// The button sits one offset below the last pack. With 5 packs the last is at y = 800,
			// and the default offset of -800 places it at y = 0.
			unlockAllButton.transform.SetLocalY(menuButtons[num-1].transform.localPosition.y+restoreButtonsVerticalOffset);
			unlockAllButton.levelPacksScreen = this;
			unlockAllButton.UpdateButtonDisplay();
		}
		
		// buttons added here because they will need to be below the pack buttons and these buttons
		// are only added on certian platforms. Not on android or if in china market. And restore button should always
		// be below unlock all button
		if(showRestorAllBtn) {
			restorePurchasesBtn=Instantiate(restorePurchasesPrefab) as RestorePurchases;
			restorePurchasesBtn.transform.parent=levelPackButtonContainer.transform;
			
			float buttonsYOffset = restoreButtonsVerticalOffset; // start with offsetting from the pack buttons
			if (unlockAllButton != null)
			{ // if there is an unlock all button, restore should be offset from that instead
				buttonsYOffset += unlockAllButton.transform.localPosition.y;
			}
			else
			{ // if no unlock all button, strore purchas bttn is be offset from last pack button
				buttonsYOffset += menuButtons[num-1].transform.localPosition.y;
			}

			restorePurchasesBtn.transform.SetLocalY(buttonsYOffset);
		}
		
		BuildRails();
		
		// can be used by the tutorial manager to know when to show messages over this screen.
		if(loadedLevelPacksScreen != null) {
			// Fires only on the enable that builds the screen, because later enables return early.
			loadedLevelPacksScreen();
		}
	}

	/// <summary>
	/// Stops at the first purchased unlock-all SKU. Calling UnlockAllPacks more than once would
	/// change nothing further.
	/// </summary>
	public void CheckToUnlockAllRemainingPacks(bool willAnimate) {
		string[] unlockAllSkus = StoreKit.GetInstance().GetUnlockAllSkus();
		foreach(string sku in unlockAllSkus) {
			if (StoreKit.GetInstance().HasPurchasedProduct(sku)) {
				UnlockAllPacks(willAnimate);
				break;
			}
		}
	}

	private void UnlockAllPacks(bool willAnimate){
		foreach(MenuButtonLevelPack button in menuButtons){
            // Skips packs already owned, so only newly marked buttons get re-synced.
            if(!StoreKit.GetInstance().HasPurchasedProduct(button.GetLevelSequence.productIdentifier))
            {
                StoreKit.GetInstance().MarkHasPurchasedProduct(button.GetLevelSequence.productIdentifier);
                button.Sync();
            }
		}
	}

	void OnDisable() {
		table.onReposition-=OnRepositionTable;
	}

	void Start() {
		// The flag is cleared after the restore, so a saved position is applied only once.
		if(hasSavedClipRange) {
			panel.GetComponent<UIPanel>().clipRange = savedClipedRange;
			panel.transform.position = savedDrapPosition;
			hasSavedClipRange = false;
		}
		//call this when we return from a level.
		StoreKit.GetInstance().UpdateProductListIfDirty();
		
		RepositionTable();
		
		if(hasJustFinishedLevel) {
			hasJustFinishedLevel=false;
			// Only a finished level index of 0 triggers the offer, and only while this unlock-all
			// product is not owned.
			if(justFinishedLevelIndex==0 && !StoreKit.GetInstance().HasPurchasedProduct("com.nordalia.puzzleretreat.unlockall")) {
				StartCoroutine(ShowUnlockAll());
			}
		}
	}

	
	IEnumerator ShowUnlockAll() {
		
		// The alert is created first but shown only after a half-second delay.
		SmartAlert alert=SmartAlert.CreateAlertDialog(Strings.ConfirmUnlockAllTitle,Strings.ConfirmUnlockAll,Strings.Confirm,Strings.Cancel);
		yield return new WaitForSeconds(.5f);
		alert.ShowAlert();
		
		// Polls once per frame until the player answers. GetResponseAndDie then reads that answer
		// and disposes of the alert.
		while(!alert.HasResponse()) {
			yield return new WaitForEndOfFrame();
		}
		yield return new WaitForSeconds(.5f);
	
		if(alert.GetResponseAndDie()==SmartAlert.State.OK) {
            PayForItem();
		}
	}

    private void PayForItem()
    {
        // The config is parsed again on every call. The first item of type UnlockAllPack becomes
        // payingItem.
        ShopItemConfig[] items = JsonReader.Deserialize<ShopItemsConfigTxt>(shopItemConfigTxt.text).items;

        foreach (ShopItemConfig item in items)
        {
            if (item.type == ShopItemType.UnlockAllPack)
            {
                payingItem = item;

                break;
            }
        }

        // When no item matches, no handlers are subscribed and nothing is paid.
        if (payingItem == null)
        {
            return;
        }

        this.pm = ChinaMarketManager.instance;
        // Both handlers are added before Pay is called. Whichever one fires calls ClearPayEvents,
        // so each purchase attempt removes its own pair.
        this.pm.PurchaseSuccessEvent += HandlePurchaseSuccessEvent;
        this.pm.PurchaseFailEvent += HandlePurchaseFailEvent;

        this.pm.Pay(this.payingItem);
    }

    void HandlePurchaseSuccessEvent(object sender, EventArgs e)
    {
        ShowBuyItemSuccess.ShowNoticeOfInfo();
        ClearPayEvents();

        StoreKit.GetInstance().MarkHasPurchasedProduct("com.nordalia.puzzleretreat.unlockall");

        // Sets the static flag as well as the StoreKit record, then reloads the screen so each
        // button shows the new state.
        LevelSequence.haveBoughtUnlockAll = true;

        MenuManager.LoadMenu(MenuManager.Screens.LevelPacks);
    }

    void HandlePurchaseFailEvent(object sender, EventArgs e)
    {
        ClearPayEvents();
    }

    void ClearPayEvents()
    {
        // Uses the pm captured in PayForItem, so it must only run after PayForItem has subscribed.
        this.pm.PurchaseSuccessEvent -= HandlePurchaseSuccessEvent;
        this.pm.PurchaseFailEvent -= HandlePurchaseFailEvent;
    }

	void HandleonUnlockAllButtonPurchased() {
		RepositionTable();
		// The saved scroll position is discarded so that the next load does not restore a layout
		// from before the purchase.
		ClearScrollPosition();
		panel.Scroll(50);	
	}

	void HandleonUnlockAllButtonHide() {
		RepositionTable();
	}

	void Awake() {
		// These static subscriptions are paired with removals in OnDestroy, so a destroyed screen
		// receives no further callbacks.
		UnlockAllButton.onUnlockAllButtonPurchased += HandleonUnlockAllButtonPurchased;
		UnlockAllButton.onUnlockAllButtonHide += HandleonUnlockAllButtonHide;
	}

	void OnDestroy() {
		UnlockAllButton.onUnlockAllButtonPurchased -= HandleonUnlockAllButtonPurchased;
		UnlockAllButton.onUnlockAllButtonHide -= HandleonUnlockAllButtonHide;

		if(panel != null) {
			// panel is set only in OnEnable, so a screen that was never enabled saves nothing.
			savedClipedRange=panel.GetComponent<UIPanel>().clipRange;
			savedDrapPosition=panel.transform.position;
			hasSavedClipRange = true;
		}
	}

	private void BuildRails() {
		int numRails=2;
		
		float railWidth=250;
		
		
		
		// Centres the rails around x = 0. With 2 rails of width 250 the start is -(1 × 250) + 125
		// = -125, which puts the rails at -125 and 125.
		float railStartPosition = -((numRails / 2f) * railWidth) + (railWidth / 2f);
		
		for(int i=0;i<numRails;i++) {
			GameObject rail=Instantiate(railsPrefab) as GameObject;
			rail.transform.parent=transform;										
			rail.transform.localScale=Vector3.one;
			// Rails are children of this screen, not of the button container, and are pushed back
			// to z = 16.
			rail.transform.localPosition=new Vector3(railStartPosition + railWidth * i,0,16);
		}
	}

	
	public void RepositionTable() {
		if(table!=null) {
			table.Reposition();
		}
	}

	
	/// <summary>
	/// Moves the table left by half its measured width after each reposition, so the content is
	/// centred horizontally.
	/// </summary>
	void OnRepositionTable() {
		if(table!=null) {
			
			Bounds bounds=NGUIMath.CalculateRelativeWidgetBounds(transform, table.transform);
			table.transform.SetLocalX(-bounds.extents.x);	
		}		
	}
}
