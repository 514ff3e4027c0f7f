using System.Collections;
using System.Collections.Generic;
using Store;
using UnityEngine;

/// <summary>
/// The app store's products: purchases are recorded in PersistantStore, prices are cached when the store gives them.
/// </summary>
public class StoreKit : MonoBehaviour
{
	private const string PURCHASED_KEY = "PURCHASED_";
	private const string PRICE_KEY = "PRICE_";
	private const string CURRENCY_KEY = "CURRENCY_";

	public static event System.Action storeKitUpdated;

	private static StoreKit instance;
	private bool productListDirty = true;

	public static StoreKit GetInstance()
	{
		if (instance == null)
		{
			instance = FindObjectOfType(typeof(StoreKit)) as StoreKit;
			if (instance == null)
			{
				instance = new GameObject("StoreKit").AddComponent<StoreKit>();
				DontDestroyOnLoad(instance.gameObject);
			}
		}
		return instance;
	}

	/// <summary>
	/// The store's price, else the cached one, else null.
	/// </summary>
	public static string GetFormattedPrice(string productIdentifier)
	{
		return AppStore.GetFormattedPrice(productIdentifier) ?? PlayerPrefs.GetString(PRICE_KEY + productIdentifier, null);
	}

	public static string GetCurrencyCode(string productIdentifier)
	{
		return AppStore.GetCurrencyCode(productIdentifier) ?? PlayerPrefs.GetString(CURRENCY_KEY + productIdentifier, null);
	}

	public static bool HasCancelledOrRefundedPurchase(string productIdentifier)
	{
		return AppStore.IsRefunded(productIdentifier);
	}

	public bool CanPerformTransaction { get { return AppStore.CanMakePayments; } }

	public void SetCachedPrice(string productIdentifier, string price)
	{
		PlayerPrefs.SetString(PRICE_KEY + productIdentifier, price);
	}

	public void SetCachedCurrencyCode(string productIdentifier, string currencyCode)
	{
		PlayerPrefs.SetString(CURRENCY_KEY + productIdentifier, currencyCode);
	}

	/// <summary>
	/// The unlock-all product alone and with each price tier.
	/// </summary>
	public string[] GetUnlockAllSkus()
	{
		List<string> skus = new List<string> { UnlockAllButton.UNLOCK_ALL_SKU_PREFIX };
		for (int tier = UnlockAllButton.MIN_PRICE_TIER; tier <= UnlockAllButton.MAX_PRICE_TIER; tier++)
		{
			skus.Add(UnlockAllButton.UNLOCK_ALL_SKU_PREFIX + tier);
		}
		return skus.ToArray();
	}

	public bool HasPurchasedProduct(string productIdentifier)
	{
		return PersistantStore.GetBool(PURCHASED_KEY + productIdentifier);
	}

	public void MarkHasPurchasedProduct(string productIdentifier)
	{
		PersistantStore.SaveBool(PURCHASED_KEY + productIdentifier, true);
		PersistantStore.Sync();
		Updated();
	}

	/// <summary>
	/// Asks the store for its products once; its answer, a frame later, caches their prices.
	/// </summary>
	public void UpdateProductListIfDirty()
	{
		if (productListDirty)
		{
			productListDirty = false;
			StartCoroutine(RequestProducts());
		}
	}

	private IEnumerator RequestProducts()
	{
		yield return null;
		foreach (string productIdentifier in AppStore.Products)
		{
			SetCachedPrice(productIdentifier, AppStore.GetFormattedPrice(productIdentifier));
			SetCachedCurrencyCode(productIdentifier, AppStore.GetCurrencyCode(productIdentifier));
		}
		Updated();
	}

	public bool CanDisplayProductWithPrice(string productIdentifier)
	{
		return !string.IsNullOrEmpty(GetFormattedPrice(productIdentifier));
	}

	/// <summary>
	/// A product the store does not sell sends the callback method to the named object; a declined purchase only
	/// updates.
	/// </summary>
	public void TriggerPurchaseProductAttempt(string productIdentifier, string callbackObjectName, string callbackMethodName)
	{
		if (!AppStore.Sells(productIdentifier))
		{
			GameObject.Find(callbackObjectName).SendMessage(callbackMethodName, productIdentifier);
		}
		else if (AppStore.Purchase(productIdentifier))
		{
			MarkHasPurchasedProduct(productIdentifier);
		}
		else
		{
			Updated();
		}
	}

	private static void Updated()
	{
		if (storeKitUpdated != null)
		{
			storeKitUpdated();
		}
	}
}
