using System;
using UnityEngine;

/// <summary>
/// A promotional bundle among the level packs: its name, price and time left, and connectors coloured like the
/// packs placed under it. When its hide time passes it has PromoPurchase raise the expiry, once.
/// </summary>
public class BundleDisplayButton : MonoBehaviour
{
	public static event Action onDestroyEvent;

	public string skuIdentifier;
	public bool requiresServerCheck;
	public string triggerLevelSequenceId;
	public ParticleSystem firstAppearParticles;
	public PlaySound playSound;
	public GameObject levelPackContainer;
	public UILabel nameLabel;
	public UILabel priceLabel;
	public UILabel timeLeftLabel;
	public UISprite[] connectors;

	private bool expired;

	public void SetPromotion(string bundleId)
	{
		skuIdentifier = bundleId;
		nameLabel.text = Strings.LocalisedStringWithKey("{" + bundleId + "}");
		UpdateLabels(bundleId);
	}

	public void UpdateConnectorColor(int index, Color color)
	{
		connectors[index].color = color;
	}

	public string GetProductIdentifier()
	{
		return skuIdentifier;
	}

	public void UpdateLabels(string productIdentifier)
	{
		string price = StoreKit.GetFormattedPrice(productIdentifier);
		priceLabel.text = string.IsNullOrEmpty(price) ? Strings.LevelPackUnavailable : price;
		long secondsLeft = PromoBundles.GetQueuedBundleHideTime(productIdentifier) - DeviceUtils.SecondsSinceEpoch;
		timeLeftLabel.text = PromoBundles.HasQueuedBundleHideTimeBeenSet(productIdentifier) ? TimeSpan.FromSeconds(Math.Max(0, secondsLeft)).ToString() : string.Empty;
	}

	private void Update()
	{
		if (!expired && PromoPurchase.HasExpired(skuIdentifier))
		{
			expired = true;
			PromoPurchase.RaiseExpired(skuIdentifier);
		}
		else
		{
			UpdateLabels(skuIdentifier);
		}
	}

	private void OnDestroy()
	{
		if (onDestroyEvent != null)
		{
			onDestroyEvent();
		}
	}
}
