/// <summary>
/// Which promotional bundles may show, and their expiry.
/// </summary>
public static class PromoPurchase
{
	public static event System.Action<string> promoPurchaseExpired;

	/// <summary>
	/// The store shows it with a price, it is not bought, not removed with force, and its hide time has not passed.
	/// </summary>
	public static bool IsShowable(string productIdentifier)
	{
		StoreKit storeKit = StoreKit.GetInstance();
		return storeKit.CanDisplayProductWithPrice(productIdentifier) && !storeKit.HasPurchasedProduct(productIdentifier)
			&& !PromoBundles.WasBundleRemovedWithForce(productIdentifier) && !HasExpired(productIdentifier);
	}

	public static bool HasExpired(string productIdentifier)
	{
		return PromoBundles.HasQueuedBundleHideTimeBeenSet(productIdentifier) && DeviceUtils.SecondsSinceEpoch >= PromoBundles.GetQueuedBundleHideTime(productIdentifier);
	}

	public static void RaiseExpired(string productIdentifier)
	{
		if (promoPurchaseExpired != null)
		{
			promoPurchaseExpired(productIdentifier);
		}
	}
}
