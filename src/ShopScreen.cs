/*
 * Builds the shop menu from a JSON item list each time it is enabled, with one button per item.
 * Hidden items are skipped, as are the unlock-all pack once owned and, under the egame pay method,
 * items whose alias is 0. Purchases go through ChinaMarketManager: success and failure handlers
 * are subscribed per purchase and removed when either fires. A successful gold purchase adds gold,
 * and an unlock-all purchase records the product and hides its button. The panel's scroll position
 * is saved in static fields on destroy and restored once by the next instance's Start.
 */
using UnityEngine;
using System;
using JsonFx.Json;

[RequireComponent(typeof(MenuObject))]
public class ShopScreen : MonoBehaviour {

    public static bool needBackToGame = false;
    public static LevelSequence seq = null;
    public static int levelIndex = 0;

    public static event System.Action loadedShopItemsScreen;

    public TextAsset shopItemConfigTxt;
    public MenuButtonShopItem shopItemButtonPrefab;
    public GameObject levelPackButtonContainer;

    public GameObject railsPrefab;

    public int promoButtonIndexInMenu = 2;

    public UISprite packTickPrefab;
    public Vector3 packTickPosition = new Vector3(185, -20, -2);

    public UISprite purchasedOverlayPrefab;
    public UISprite unpurchasedOverlayPrefab;
    public LevelSequenceColors seqColors;

    public Vector3 purchasedOverlayPosition = new Vector3(0,0,-2);
    public Vector3 unpurchasedOverlayPosition = new Vector3(0,0,-2);
	
	public float restoreButtonsVerticalOffset = -800;

    /// <summary>
    /// Static so a saved scroll state outlives this instance; set in OnDestroy, consumed in Start,
    /// reset by ClearScrollPosition.
    /// </summary>
    private static bool hasSavedClipRange = false;
    private static Vector4 savedClipedRange = Vector4.zero;
    private static Vector3 savedDrapPosition = Vector3.zero;
    private UIDraggablePanel panel;
    private UITable table;
    private MenuButtonShopItem[] menuButtons;
    private ShopItemConfig[] shopItemConfigs;

    private MenuButtonShopItem unlockAllObj;


    public static void ClearScrollPosition() {
        hasSavedClipRange = false;
        savedClipedRange = Vector4.zero;
        savedDrapPosition = Vector3.zero;
    }

    #region MonoBehaviour Implementation
    void OnEnable() {
        GetComponent<MenuObject>().OverrideTitle(Strings.ShopPacksTitle, string.Empty);
        // The JSON must be an object with an items array, matching ShopItemsConfigTxt.
        shopItemConfigs = JsonReader.Deserialize<ShopItemsConfigTxt>(shopItemConfigTxt.text).items;

        table = GetComponentInChildren<UITable>();
        // Subscribed here and removed in OnDisable, so the handler is attached only while enabled.
        table.onReposition += OnRepositionTable;

        panel = GetComponentInChildren<UIDraggablePanel>();

        int numItems = shopItemConfigs.Length;
        // Sized to every config, so slots for skipped items stay null.
        menuButtons = new MenuButtonShopItem[numItems];

		bool isChina = ChinaMarketManager.instance.payMethod == ChinaPayMethod.egame;

        for (int i = 0; i < numItems; ++i) {

            if (this.shopItemConfigs[i].type == ShopItemType.UnlockAllPack && HaveUnlockAll) {
                continue;
            }
            if (this.shopItemConfigs[i].hide) {
                continue;
            }

			if(isChina){
				if (this.shopItemConfigs[i].alias == 0) {
                	continue;
            	}
			}
			
			
            menuButtons[i] = Instantiate(shopItemButtonPrefab) as MenuButtonShopItem;

            if (this.shopItemConfigs[i].type == ShopItemType.UnlockAllPack) {
                unlockAllObj = menuButtons[i];
            }

            Transform trans = menuButtons[i].transform;
            trans.parent = levelPackButtonContainer.transform;
            // Rows are placed 200 units apart by config index, e.g. index 3 at y = 600, keeping
            // the prefab's z.
            trans.localPosition = new Vector3(0, 200 * i, trans.localPosition.z);
            // Prefixes a two-digit index to the clone's name, e.g. 3 becomes "03".
            menuButtons[i].name = string.Format("{0:00}", i) + menuButtons[i].transform.name;
            menuButtons[i].SetShopItemConfig(this.shopItemConfigs[i]);
        }

        this.BuildRails();

        if (loadedShopItemsScreen != null) {
            loadedShopItemsScreen();
        }
    }

    void Awake() {
        UnlockAllButton.onUnlockAllButtonPurchased += this.HandleonUnlockAllButtonPurchased;
        UnlockAllButton.onUnlockAllButtonHide += this.HandleonUnlockAllButtonHide;
    }

    void Start() {
        // Start runs after OnEnable, so panel is already assigned here; the saved state is applied
        // once and then cleared.
        if (hasSavedClipRange) {
            panel.GetComponent<UIPanel>().clipRange = savedClipedRange;
            panel.transform.position = savedDrapPosition;
            hasSavedClipRange = false;
        }
        StoreKit.GetInstance().UpdateProductListIfDirty();
        this.RepositionTable();
    }

    void OnDestroy() {
        UnlockAllButton.onUnlockAllButtonPurchased -= this.HandleonUnlockAllButtonPurchased;
        UnlockAllButton.onUnlockAllButtonHide -= this.HandleonUnlockAllButtonHide;

        if (panel != null) {
            savedClipedRange = panel.GetComponent<UIPanel>().clipRange;
            savedDrapPosition = panel.transform.position;
            hasSavedClipRange = true;
        }
    }

    void OnDisable() {
        table.onReposition -= this.OnRepositionTable;
    }

    #endregion

    #region Shop ItemClick Handler

    public void CheckToUnlockAllRemainingPacks(bool willAnimate) {
        string[] skus = StoreKit.GetInstance().GetUnlockAllSkus();
        // The first purchased SKU triggers the unlock and ends the loop; if none is purchased,
        // nothing happens.
        foreach(string sku in skus) {
            Debug.Log("UnlockAllPacksSKU " + sku);
            if(StoreKit.GetInstance().HasPurchasedProduct(sku)) {
                Debug.Log("UnlockAllPacks");
                UnlockAllPacks(willAnimate);
                return;
            }
        }
    }
    #endregion

    public void BuyItem(ShopItemConfig config) {
        this.PayForItem(config);
    }

    private ShopItemConfig payingItem = null;
    private ChinaMarketManager pm = null;
    private void PayForItem(ShopItemConfig config) {
        // The item is remembered so the success handler knows what was bought.
        payingItem = config;
        pm = ChinaMarketManager.instance;
        pm.PurchaseSuccessEvent += HandlePurchaseSuccessEvent;
        pm.PurchaseFailEvent += HandlePurchaseFailEvent;

        pm.Pay(config);
    }
    
    private void HandlePurchaseSuccessEvent(object sender, EventArgs e) {
        ShowBuyItemSuccess.ShowNoticeOfInfo();
        // Handlers are removed before acting, so later market events no longer reach this screen.
        ClearPayEvents();

        if (payingItem.type == ShopItemType.Gold) {
            UserResourceData.instance.UpdateGold(payingItem.amount);
        }else if (payingItem.type == ShopItemType.UnlockAllPack) {
		    // Records the bare prefix as purchased, the same id HaveUnlockAll checks.
		    StoreKit.GetInstance().MarkHasPurchasedProduct(UnlockAllButton.UNLOCK_ALL_SKU_PREFIX);
            LevelSequence.haveBoughtUnlockAll = true;
            CheckToUnlockAllRemainingPacks(false);
            if (unlockAllObj != null) {
                unlockAllObj.gameObject.SetActive(false);
            }
        }
    }

    private void HandlePurchaseFailEvent(object sender, EventArgs e) {
        ClearPayEvents();
    }

    private void ClearPayEvents() {
        pm.PurchaseSuccessEvent -= HandlePurchaseSuccessEvent;
        pm.PurchaseFailEvent -= HandlePurchaseFailEvent;
    }

    public bool HaveUnlockAll {
        get {
            return StoreKit.GetInstance().HasPurchasedProduct(UnlockAllButton.UNLOCK_ALL_SKU_PREFIX);
        }
    }

    private void UnlockAllPacks(bool willAnimate) {
    }
    
    void BuildRails() {
        int numTracks = 2;
        float spacing = 250;
        // With 2 tracks and spacing 250, xOffset is -250 + 125 = -125, placing tracks at x = -125
        // and 125, centered on this object.
        float xOffset = -(numTracks / 2.0f) * spacing + spacing/2.0f;
        for (int i = 0; i < numTracks; ++i) {
            GameObject railTrack = Instantiate(railsPrefab) as GameObject;
            railTrack.transform.parent = transform;
            railTrack.transform.localScale = Vector3.one;
            railTrack.transform.localPosition = new Vector3(xOffset + spacing * i, 0, 16);
        }
    }

    public void RepositionTable() {
        if (table != null) {
            table.Reposition();
        }
    }

    private void OnRepositionTable() {
        if (table != null) {
            // Sets the table's local x to minus half its measured width, e.g. extents.x of 300
            // puts it at x = -300, centering it horizontally.
            Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(transform, table.transform);
            GeometryUtils.SetLocalX(table.transform, -bounds.extents.x);
        }
    }

    private void HandleonUnlockAllButtonPurchased() {
        this.RepositionTable();
        // Drops any saved scroll state before scrolling, so the next Start does not restore an
        // outdated position.
        ClearScrollPosition();
        panel.Scroll(50);
    }

    private void HandleonUnlockAllButtonHide() {
        this.RepositionTable();
    }
}

/// <summary>
/// Wrapper type for JSON deserialization; its public items field receives the array.
/// </summary>
internal class ShopItemsConfigTxt {
    public ShopItemConfig[] items;
}
