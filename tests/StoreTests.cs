/*
 * Covers the store paths: a second Android pay method, the unlock-all purchase offered after the
 * first pack, what StoreKit keeps between runs and when it raises its update event, and the rules
 * for showing and expiring a promo bundle. Tests that keep one folder start a second run on it to
 * check persistence. Event handlers a test adds are removed in finally blocks, so later tests do
 * not count into them. Bundle is the product id that all the bundle checks share.
 */
using UnityEngine;
using Xunit;

public class StoreTests
{
	const string Bundle = "com.nordalia.puzzleretreat.valuebundle1";

	/// <summary>
	/// Once payMethod is switched, shop item 00 goes through the wrapper: an unpaid answer logs
	/// "not paid" and leaves 0 gold, and a paid one credits 100.
	/// </summary>
	[Fact]
	public void Wi360AnswersUnpaidWithAFailureCodeAndPaidWhenTheTestSaysSo()
	{
		Session game = Play.AtPacks();
		ChinaMarketManager.instance.payMethod = ChinaPayMethod.wi360;
		game.Do("tap ShopButton");
		game.Do("tap 00ShopItem");
		Assert.Contains("wi360 Pay 100 Gold 2: not paid", game.Show());
		Assert.Equal(0, UserResourceData.instance.GoldAmount);
		Android.Wi360PayWrapper.answerPaid = true;
		game.Do("tap 00ShopItem");
		Assert.Equal(100, UserResourceData.instance.GoldAmount);
		Assert.Empty(Host.exceptions);
	}

	/// <summary>
	/// Setting the static just-finished flags makes the back key from the welcome level list raise
	/// the unlock-all alert. hasJustFinishedLevel is set again before the second try. The paid
	/// purchase records the product under the bare prefix and sets haveBoughtUnlockAll, after which
	/// pack 03 opens its level list.
	/// </summary>
	[Fact]
	public void UnlockAllIsOfferedAfterTheFirstPackAndUnlocksEveryPackOncePaid()
	{
		Session game = Play.AtPacks();
		LevelPacksScreen.hasJustFinishedLevel = true;
		LevelPacksScreen.justFinishedLevelIndex = 0;
		game.Do("tap 00PackButton");
		game.Do("key Escape");
		game.Do("tap AlertOK");
		Assert.Contains("egame Buy 3 Unlock All Packs: not paid", game.Show());
		Assert.False(LevelSequence.haveBoughtUnlockAll);
		LevelPacksScreen.hasJustFinishedLevel = true;
		Android.EgamePayManager.answerPaid = true;
		game.Do("tap 00PackButton");
		game.Do("key Escape");
		game.Do("tap AlertOK");
		Assert.True(StoreKit.GetInstance().HasPurchasedProduct(UnlockAllButton.UNLOCK_ALL_SKU_PREFIX));
		Assert.True(LevelSequence.haveBoughtUnlockAll);
		Assert.Contains("AlertMessage: Your purchase succeeded.", game.Show());
		game.Do("tap AlertOK");
		game.Do("tap 03PackButton");
		Assert.Equal(MenuManager.Screens.LevelSelect, MenuManager.CurrentScreen);
		Assert.Empty(Host.exceptions);
	}

	/// <summary>
	/// The price is known only after AddProduct. The title swipe raises one update, an unpaid
	/// purchase attempt a second, and marking the product purchased a third. The next run on the
	/// same folder still has the purchase, the price and the currency code.
	/// </summary>
	[Fact]
	public void StoreKitKeepsPurchasesAndPricesAcrossRuns()
	{
		string folder = Play.NewFolder();
		Session game = Play.Start(folder: folder);
		StoreKit storeKit = StoreKit.GetInstance();
		Assert.Null(StoreKit.GetFormattedPrice(Bundle));
		Assert.False(storeKit.CanDisplayProductWithPrice(Bundle));
		Store.AppStore.AddProduct(Bundle, "$4.99", "USD");
		Assert.Equal("$4.99", StoreKit.GetFormattedPrice(Bundle));
		int updates = 0;
		System.Action count = () => updates++;
		StoreKit.storeKitUpdated += count;
		try
		{
			game.Do("swipe 0 0 Down");
			game.Do("wait 1");
			Assert.Equal(1, updates);
			storeKit.TriggerPurchaseProductAttempt(Bundle, "Menus", "Unused");
			Assert.False(storeKit.HasPurchasedProduct(Bundle));
			Assert.Equal(2, updates);
			storeKit.MarkHasPurchasedProduct(Bundle);
			Assert.Equal(3, updates);
		}
		finally
		{
			StoreKit.storeKitUpdated -= count;
		}
		Play.Start(folder: folder);
		Assert.True(StoreKit.GetInstance().HasPurchasedProduct(Bundle));
		Assert.Equal("$4.99", StoreKit.GetFormattedPrice(Bundle));
		Assert.Equal("USD", StoreKit.GetCurrencyCode(Bundle));
		Assert.Empty(Host.exceptions);
	}

	/// <summary>
	/// A bundle needs a price to show. Queueing a hide time leaves it showable, but a hide time of
	/// now hides it. Each fresh run then checks that forced removal and a purchase each hide it.
	/// </summary>
	[Fact]
	public void ABundleShowsOnlyWithAPriceUnboughtUnremovedAndUnexpired()
	{
		Play.Start();
		Assert.False(PromoPurchase.IsShowable(Bundle));
		Store.AppStore.AddProduct(Bundle, "$4.99", "USD");
		Assert.True(PromoPurchase.IsShowable(Bundle));
		PromoBundles.QueueBundleHideTime(Bundle);
		Assert.True(PromoPurchase.IsShowable(Bundle));
		PersistantStore.SaveLong("HIDE_TIME_" + Bundle, DeviceUtils.SecondsSinceEpoch);
		Assert.False(PromoPurchase.IsShowable(Bundle));
		Play.Start();
		Store.AppStore.AddProduct(Bundle, "$4.99", "USD");
		PromoBundles.MarkBundleRemovedWithForce(Bundle);
		Assert.False(PromoPurchase.IsShowable(Bundle));
		Play.Start();
		Store.AppStore.AddProduct(Bundle, "$4.99", "USD");
		StoreKit.GetInstance().MarkHasPurchasedProduct(Bundle);
		Assert.False(PromoPurchase.IsShowable(Bundle));
	}

	/// <summary>
	/// Two seconds after the title swipe the bundle is on screen. Setting its hide time to now
	/// raises promoPurchaseExpired exactly once within a second. The bundle button is then
	/// destroyed and the bundle is marked as force-removed, while its packs stay, leaving 4 pack
	/// buttons under Container.
	/// </summary>
	[Fact]
	public void AShownBundleThatExpiresIsRemovedOnceAndItsPacksStay()
	{
		Session game = Play.Start();
		Store.AppStore.AddProduct(Bundle, "$4.99", "USD");
		PromoBundles.MarkNeedToShowBundle(Bundle);
		game.Do("swipe 0 0 Down");
		game.Do("wait 2");
		int expired = 0;
		System.Action<string> count = id => expired++;
		PromoPurchase.promoPurchaseExpired += count;
		try
		{
			PersistantStore.SaveLong("HIDE_TIME_" + Bundle, DeviceUtils.SecondsSinceEpoch);
			game.Do("wait 1");
			Assert.Equal(1, expired);
		}
		finally
		{
			PromoPurchase.promoPurchaseExpired -= count;
		}
		Assert.Null(Object.FindObjectOfType(typeof(BundleDisplayButton)));
		Assert.True(PromoBundles.WasBundleRemovedWithForce(Bundle));
		Assert.Contains("PackName: Nature Walk", game.Show());
		Assert.Equal(4, System.Linq.Enumerable.Count(Host.LiveObjects(), go => go.GetComponent<MenuButtonLevelPack>() != null && go.transform.parent.name == "Container"));
		Assert.Empty(Host.exceptions);
	}
}
