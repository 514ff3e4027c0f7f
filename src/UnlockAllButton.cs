/*
 * Drives the unlock-all purchase button, whose product id is the SKU prefix followed by a price
 * tier computed from the number of locked paid packs. UpdateButtonDisplay runs on StoreKit and
 * iCloud update events. It removes the button once the product is owned, hides it when no valid
 * tier exists, and otherwise shows the formatted price or an unavailable text. Clicks start a
 * purchase or, for a cancelled or refunded purchase, a confirmation dialog. Removal raises static
 * events that ShopScreen uses to re-lay out its table.
 */
using UnityEngine;
using System.Collections;

public class UnlockAllButton : MonoBehaviour {
    /// <summary>
    /// Valid tiers run from 1 to 9; 0 marks that no tier applies.
    /// </summary>
    public const int MIN_PRICE_TIER = 1;
    public const int MAX_PRICE_TIER = 9;
    private const int INVALID_PRICE_TIER = 0;

    public const string UNLOCK_ALL_SKU_PREFIX = "com.nordalia.puzzleretreat.unlockall";

    [HideInInspector]
    public LevelPacksScreen levelPacksScreen;

    public UILabel title;
    public UILabel price;
    public UILabel unavailableDescription;
    public UISlicedSprite availablePriceRibbon;

    public float availableTitleLabelPosY = 10;
    public float unavailableTitleLabelPosY = 34;

    private bool isDestroying;
    private bool isPurchased;

    public static event System.Action onUnlockAllButtonPurchased;
    public static event System.Action onUnlockAllButtonHide;

    public static bool IsShowable() {
        return PriceTier() != INVALID_PRICE_TIER;
    }

    public static bool IsValidPriceTier(int priceTier) {
        return (priceTier >= MIN_PRICE_TIER && priceTier <= MAX_PRICE_TIER);
    }

    private static string ProductIdentifier() {
        return string.Format("{0}{1}", UNLOCK_ALL_SKU_PREFIX, PriceTier());
    }

    private static int NumLockedPaidPacksAvailableForPurchase() {
        return ObjectCache.Instance.menuLevelSequences.GetNumLockedPaidPacksAvailableForPurchase();
    }

    private static bool IsPurchased() {
        return StoreKit.GetInstance().HasPurchasedProduct(ProductIdentifier());
    }

    void Awake() {
        StoreKit.storeKitUpdated += this.UpdateButtonDisplay;
        iCloudSync.iCloudUpdated += this.UpdateButtonDisplay;
    }

    void OnDestroy() {
        StoreKit.storeKitUpdated -= this.UpdateButtonDisplay;
        iCloudSync.iCloudUpdated -= this.UpdateButtonDisplay;
    }

    void OnClick() {
        // Acts only when menu input is enabled and the level packs screen is current; an owned,
        // unrefunded product makes the click do nothing.
        if (MenuManager.MenuInputEnabled && MenuManager.CurrentScreen == MenuManager.Screens.LevelPacks) {
            if (!IsPurchased()) {
                StartCoroutine(AttemptPurchaseUnlockAll());
            } else if (StoreKit.HasCancelledOrRefundedPurchase(ProductIdentifier())) {
                StartCoroutine(RepurchaseRefundedItemDialog());
            }
        }
    }

    private IEnumerator AttemptPurchaseUnlockAll() {
        // Does nothing when StoreKit reports it cannot transact.
        if (!StoreKit.GetInstance().CanPerformTransaction) {
            yield break;
        }

        // The object name and a handler method name are passed to StoreKit along with the product
        // id.
        StoreKit.GetInstance().TriggerPurchaseProductAttempt(ProductIdentifier(), this.name, "ProductUnavailableHandler");

    }

    private IEnumerator RepurchaseRefundedItemDialog() {
        if (!StoreKit.GetInstance().CanPerformTransaction) {
            yield break;
        }

        // Returns early if menu input is already disabled, so the dialog is not opened while
        // another flow holds input.
        if (!MenuManager.MenuInputEnabled) {
            yield break;
        }

        MenuManager.DisableMenuInput();
        SmartAlert handle = SmartAlert.CreateAlertDialog(
                    Strings.TransactionCancelledHeading,
                    Strings.TransactionCancelledMessage,
                    Strings.InfoDialogDismiss,
                    Strings.Cancel);
        yield return new WaitForEndOfFrame();
        handle.ShowAlert();

        // Polls once per frame until the dialog has a response.
        while (!handle.HasResponse()) {
            yield return new WaitForEndOfFrame();
        }

        SmartAlert.State response = handle.GetResponseAndDie();
        if (response == SmartAlert.State.OK) {
            // OK waits for the purchase attempt to finish before input is re-enabled; any other
            // response just re-enables it.
            yield return StartCoroutine(AttemptPurchaseUnlockAll());
        }
        MenuManager.EnableMenuInput();
    }

    /// <summary>
    /// Returns the price tier of the button depending on the number of locked paid packs available for purchase.
    /// </summary>
    /// <returns>INVALID_PRICE_TIER | MIN_PRICE_TIER - MAX_PRICE_TIER</returns>
    public static int PriceTier() {
        // With minPrice 0 and discPct 0, numPurchasedPacks equals the pack count, e.g. 4 packs
        // gives min(4, ceil(4 - 0)) = 4, and the check 4 < 4 fails, so the result is
        // INVALID_PRICE_TIER.
        int minPrice = 0;
        float discPct = 0.0f;
        int packsAvailableForPurchase = NumLockedPaidPacksAvailableForPurchase();
        int maxNumPurchasedPacks = packsAvailableForPurchase - minPrice;
        int fullPriceNumPurchasedPacks = Mathf.CeilToInt(packsAvailableForPurchase - discPct * packsAvailableForPurchase);
        int numPurchasedPacks = Mathf.Min(maxNumPurchasedPacks, fullPriceNumPurchasedPacks);
        bool isPurchasedPackNumIsGreaterThanZero = numPurchasedPacks >= MIN_PRICE_TIER;
        bool isPurchasedPackNumIsLessThanMaxNumPacks = numPurchasedPacks < packsAvailableForPurchase;
        
        bool isValidPrice = isPurchasedPackNumIsGreaterThanZero && isPurchasedPackNumIsLessThanMaxNumPacks && IsValidPriceTier(numPurchasedPacks);
        return isValidPrice ? numPurchasedPacks : INVALID_PRICE_TIER;
    }

    public void UpdateButtonDisplay() {
        // isPurchased stops repeated update events from running the purchase removal more than
        // once.
        if (!isPurchased && StoreKit.GetInstance().HasPurchasedProduct(ProductIdentifier())) {
            DestroyFromPurchase();
            isPurchased = true;
            return;
        }
        
        if (!IsShowable()) {
            Hide();
            return;
        }
        
        // A non-empty price selects the available layout and is cached in StoreKit; an empty or
        // null price selects the unavailable layout.
        string formattedPrice = StoreKit.GetFormattedPrice(ProductIdentifier());
        bool formattedPriceIsNotNull = !string.IsNullOrEmpty(formattedPrice);
        if (formattedPriceIsNotNull) {
            if (title != null) {
                Vector3 titleLocalPosition = title.transform.localPosition;
                titleLocalPosition.y = availableTitleLabelPosY;
                title.transform.localPosition = titleLocalPosition;
            }
            
            if (price != null) {
                price.text = formattedPrice;
                price.MakePixelPerfect();
                
                if (unavailableDescription != null) {
                    unavailableDescription.text = string.Empty;
                    unavailableDescription.MakePixelPerfect();
                }
            }
            
            if (availablePriceRibbon != null) {
                availablePriceRibbon.enabled = true;
            }
            
            StoreKit.GetInstance().SetCachedPrice(ProductIdentifier(), formattedPrice);
        }
        else {
            if (unavailableDescription != null) {
                unavailableDescription.text = Strings.LevelPackUnavailable;
                unavailableDescription.MakePixelPerfect();
            }
            
            if (title != null) {
                Vector3 titleLocalPosition = title.transform.localPosition;
                titleLocalPosition.y = unavailableTitleLabelPosY;
                title.transform.localPosition = titleLocalPosition;
            }
            
            if (price != null) {
                price.text = string.Empty;
                price.MakePixelPerfect();
            }
            
            if (availablePriceRibbon != null) {
                availablePriceRibbon.enabled = false;
            }
        }
    }

    private void DestroyFromPurchase() {
        // isDestroying is shared with Hide, so only the first of the two removal paths acts.
        if (!isDestroying) {
            isDestroying = true;
            // Asks the level packs screen to unlock the remaining packs, with animation.
            levelPacksScreen.CheckToUnlockAllRemainingPacks(true);
            // Destroy takes effect only at the end of the frame, so detaching first removes the
            // button from its container before event listeners reposition a table.
            transform.parent = null;
            Destroy(gameObject);

            if (onUnlockAllButtonPurchased != null) {
                onUnlockAllButtonPurchased();
            }
        }
    }

    private void Hide() {
        if (!isDestroying) {
            isDestroying = true;
            Destroy(gameObject);
            // Also detached before the event fires, so repositioning listeners no longer see this
            // button.
            transform.parent = null;

            if (onUnlockAllButtonHide != null) {
                onUnlockAllButtonHide();
            }
        }
    }
}
