/*
 * Plays the game end to end through a Session's command strings, grouped by area: start-up, board
 * moves, level flow, gold, the store, device features, menu screens and display helpers. Most
 * tests reach their starting point through Play's helpers and then read the result from the text
 * dump Show returns, from static managers, or from scene objects found by name. Tests that keep
 * one folder start a second run on it to check what persists between runs. Each test ends by
 * asserting that the host collected no exceptions.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// One test for each thing the player does, played through the start the way the commands do.
/// </summary>
public class StartPlayTests
{
	/// <summary>
	/// After start-up the preloader object no longer exists, the cache reports itself full, and the
	/// dump shows the title board's letters.
	/// </summary>
	[Fact]
	public void StartUpLoadsTheScenesFillsTheCacheAndOpensTheTitle()
	{
		Session game = Play.Start();
		Assert.Equal(MenuManager.Screens.TitleScreen, MenuManager.CurrentScreen);
		Assert.Equal(1f, ObjectCache.Instance.GetPercentComplete());
		Assert.Null(Object.FindObjectOfType(typeof(Preloader)));
		Assert.Contains("Letter: S", game.Show());
		Assert.Empty(Host.exceptions);
	}

	/// <summary>
	/// The four-second wait lets the title show its swipe hint (the "hand:" line) before the test
	/// performs that swipe itself; one second after it, the title label is at zero alpha and the
	/// packs banner is shown.
	/// </summary>
	[Fact]
	public void TitleSwipeLaysTheLettersFadesTheButtonsAndOpensThePacks()
	{
		Session game = Play.Start();
		game.Do("wait 4");
		Assert.Contains("hand: swipe 0 0 Down", game.Show());
		UILabel title = GameObject.Find("Title").GetComponent<UILabel>();
		game.Do("swipe 0 0 Down");
		game.Do("wait 1");
		Assert.Equal(0f, title.alpha);
		Assert.Equal(MenuManager.Screens.LevelPacks, MenuManager.CurrentScreen);
		Assert.Contains("BannerTitle: Level Packs", game.Show());
		Assert.Empty(Host.exceptions);
	}

	/// <summary>
	/// Solving level 1 and starting a second run on the same folder checks that progress persists:
	/// Resume then opens index 1, the second welcome level, and shows no swipe hand.
	/// </summary>
	[Fact]
	public void ResumeGoesToTheNextIncompleteLevel()
	{
		string folder = Play.NewFolder();
		Session game = Play.AtPacks(folder: folder);
		Play.OpenWelcomeLevel(game, 1);
		Play.Solve(game, 0);
		game = Play.Start(folder: folder);
		game.Do("wait 5");
		game.Do("tap Resume");
		game.Do("wait 2");
		Assert.Equal(MenuManager.Screens.Game, MenuManager.CurrentScreen);
		Assert.Equal(1, LevelSequenceController.controller.CurrentLevelIndex);
		Assert.DoesNotContain("hand:", game.Show());
		Assert.Empty(Host.exceptions);
	}
}

public class BoardPlayTests
{
	/// <summary>
	/// Level 5 is solved by "0 0 Right" then "1 1 Left". The "1 1 Up" swipe in between is the wrong
	/// one: it changes only the top-right marker of the dump, and the correct swipe still completes
	/// the level. 1005 is the id this test expects for welcome level 5, as other tests expect 1001
	/// for level 1.
	/// </summary>
	[Fact]
	public void SwipesLayStacksAWrongOneReplaysItsPathAndTheLastCompletesTheLevel()
	{
		Session game = Play.AtWelcomeLevel(5);
		game.Do("swipe 0 0 Right");
		Assert.Contains("board:\n  *o\n  .1\n", game.Show());
		game.Do("swipe 1 1 Up");
		Assert.Contains("board:\n  *x\n  .1\n", game.Show());
		game.Do("swipe 1 1 Left");
		game.Do("wait 1");
		Assert.True(UserData.HasCompletedLevel(1005));
		Assert.Empty(Host.exceptions);
	}

	/// <summary>
	/// Undo brings back the starting rows "1." and ".1". The first back key, pressed while a move
	/// is still on the board, takes that move back as Undo does; only the second, after a
	/// one-second wait, leaves for the level list.
	/// </summary>
	[Fact]
	public void UndoTakesTheLastMoveBackAndTheBackKeyThenLeavesForTheMenu()
	{
		Session game = Play.AtWelcomeLevel(5);
		game.Do("swipe 0 0 Right");
		game.Do("tap Undo");
		Assert.Contains("board:\n  1.\n  .1\n", game.Show());
		game.Do("swipe 0 0 Right");
		game.Do("key Escape");
		Assert.Contains("board:\n  1.\n  .1\n", game.Show());
		game.Do("wait 1");
		game.Do("key Escape");
		Assert.Equal(MenuManager.Screens.LevelSelect, MenuManager.CurrentScreen);
		Assert.Empty(Host.exceptions);
	}

	/// <summary>
	/// "where SliderKnob" answers with the knob's position as "x y"; the press, the moves through x
	/// 300, 380, 460 and 520 on that row, and the release drag the slider to restart the level.
	/// </summary>
	[Fact]
	public void RestartsBySliderAndButtonAndTheThirdOffersTheSkip()
	{
		Session game = Play.AtWelcomeLevel(5, SystemLanguage.ChineseSimplified);
		game.Do("swipe 0 0 Right");
		string[] knob = game.Do("where SliderKnob").Split(' ');
		game.Do("down " + knob[0] + " " + knob[1]);
		foreach (int x in new[] { 300, 380, 460, 520 })
		{
			game.Do("move " + x + " " + knob[1]);
		}
		game.Do("up");
		game.Do("wait 1");
		Assert.Contains("board:\n  1.\n  .1\n", game.Show());
		// Attempts 2 and 3 each make one swipe and then restart by button, so three restarts have
		// been made in all; only after the third does the notice offer the skip, together with a
		// NoticeSkip button.
		for (int attempt = 2; attempt <= 3; attempt++)
		{
			game.Do("swipe 0 0 Right");
			game.Do("tap RestartButton");
		}
		string screen = game.Show();
		Assert.Contains("board:\n  1.\n  .1\n", screen);
		Assert.Contains("NoticeText: 卡住了？您可以跳过这一关。", screen);
		Assert.Contains("NoticeSkip", screen);
		Assert.Empty(Host.exceptions);
	}
}

public class LevelFlowPlayTests
{
	/// <summary>
	/// Each solved welcome level adds 10 gold: ten solves bring the player to level 11 with 100,
	/// and solving it gives 110 with a "+ 10" popup. During the first 1.5 seconds the popup shows
	/// and the celebration star is off. After another 1.5 seconds the popup is gone and the star is
	/// on. Solving index 11, the pack's last level, returns to the level list with the sequence
	/// flagged as completed this session, and the back key then offers to unlock every pack.
	/// </summary>
	[Fact]
	public void FinishingTheFirstPackEarnsGoldReturnsToItsLevelsAndOffersUnlockAll()
	{
		Session game = Play.AtWelcomeLevel(11, SystemLanguage.Chinese);
		game.Do("swipe 1 0 Left");
		game.Do("swipe 1 1 Left");
		game.Do("wait 1.5");
		Assert.Equal(110, UserResourceData.instance.GoldAmount);
		Assert.Contains("GoldPopupText: + 10", game.Show());
		Assert.False(TransitionsManager.Instance.levelTransition.celebrationStar.enabled);
		game.Do("wait 1.5");
		Assert.DoesNotContain("GoldPopupText", game.Show());
		Assert.True(TransitionsManager.Instance.levelTransition.celebrationStar.enabled);
		Play.Solve(game, 11);
		Assert.Equal(MenuManager.Screens.LevelSelect, MenuManager.CurrentScreen);
		Assert.True(LevelSequenceController.controller.CurrentLevelSequence.completedLastLevelThisSession);
		game.Do("key Escape");
		Assert.Contains("AlertMessage: 现在解锁所有关卡包？", game.Show());
		Assert.Empty(Host.exceptions);
	}

	/// <summary>
	/// Leaving level 1 through BackButton returns to the welcome level list with Level01 outlined
	/// and clears the board's data.
	/// </summary>
	[Fact]
	public void BackFromALevelOpensItsPacksLevelListWithTheLevelOutlined()
	{
		Session game = Play.AtPacks();
		Play.OpenWelcomeLevel(game, 1);
		game.Do("tap BackButton");
		Assert.Equal(MenuManager.Screens.LevelSelect, MenuManager.CurrentScreen);
		Assert.True(GameObject.Find("Level01").GetComponent<LevelSelectButton>().outline.enabled);
		Assert.Null(Board.board.Data);
		Assert.Empty(Host.exceptions);
	}

	/// <summary>
	/// The text hint is in the dump as soon as level 1 opens and is gone six seconds later.
	/// </summary>
	[Fact]
	public void AWelcomeLevelsTextHintFadesInThenOut()
	{
		Session game = Play.AtPacks();
		Play.OpenWelcomeLevel(game, 1);
		Assert.Contains("TextHint: Swipe the stack to lay its blocks.", game.Show());
		game.Do("wait 6");
		Assert.DoesNotContain("TextHint:", game.Show());
		Assert.Empty(Host.exceptions);
	}
}

public class GoldPlayTests
{
	/// <summary>
	/// Reaching level 11 leaves the player with 100 gold, and one hint step costs all of it. It
	/// places one marker labelled "1" at cell (1, 0), where the level's first swipe "1 0 Left"
	/// starts. A second tap with 0 gold shows the not-enough-gold notice and adds no marker.
	/// </summary>
	[Fact]
	public void HintStepsAreBoughtWithGoldAndWithoutItANoticeShows()
	{
		Session game = Play.AtWelcomeLevel(11, SystemLanguage.ChineseSimplified);
		Assert.Equal(100, UserResourceData.instance.GoldAmount);
		game.Do("tap HintButton");
		Assert.Equal(0, UserResourceData.instance.GoldAmount);
		LevelHintDisplay[] steps = LevelHintsManager.instance.GetComponentsInChildren<LevelHintDisplay>();
		Assert.Single(steps);
		Assert.Equal("1", steps[0].stepTextMesh.text);
		Assert.Equal(Board.board.GetCellPosition(1, 0), steps[0].transform.position);
		game.Do("tap HintButton");
		Assert.Contains("NoticeText: 金币不足，无法获得提示。", game.Show());
		Assert.Single(LevelHintsManager.instance.GetComponentsInChildren<LevelHintDisplay>());
		Assert.Empty(Host.exceptions);
	}

	/// <summary>
	/// One solve leaves 10 gold, shown in the level's HUD with the popup already gone and the icon
	/// to the right of the label. A second run on the same folder loads the same 10 gold and lists
	/// it in the title dump.
	/// </summary>
	[Fact]
	public void GoldIsShownAndKeptBetweenRuns()
	{
		string folder = Play.NewFolder();
		Session game = Play.AtPacks(folder: folder);
		Play.OpenWelcomeLevel(game, 1);
		Play.Solve(game, 0);
		string level = game.Show();
		Assert.Contains("Gold: 10", level);
		Assert.DoesNotContain("GoldPopupText", level);
		Assert.True(GameObject.Find("GoldIcon").transform.localPosition.x > GameObject.Find("Gold").transform.localPosition.x);
		game = Play.Start(folder: folder);
		Assert.Equal(10, UserResourceData.instance.GoldAmount);
		Assert.Contains("gold: 10", game.Show());
		Assert.Empty(Host.exceptions);
	}
}

public class StorePlayTests
{
	/// <summary>
	/// The shop opened from level 1 lists a 500 Gold item but no skip item. Item 00 buys the 100
	/// gold product through the Android pay manager: while answerPaid is false the dump logs "not
	/// paid" and gold stays 0, and once it is true the same tap credits 100 and raises the success
	/// alert. The back key and a two-second wait then return to level index 0.
	/// </summary>
	[Fact]
	public void TheShopPaysThroughEgameAndGoesBackToTheLevel()
	{
		Session game = Play.AtPacks();
		Play.OpenWelcomeLevel(game, 1);
		game.Do("tap AddGold");
		string shop = game.Show();
		Assert.Contains("ItemName: 500 Gold", shop);
		Assert.DoesNotContain("ItemName: Skip Level", shop);
		game.Do("tap 00ShopItem");
		Assert.Contains("billing: egame Buy 1 100 Gold: not paid", game.Show());
		Assert.Equal(0, UserResourceData.instance.GoldAmount);
		Android.EgamePayManager.answerPaid = true;
		game.Do("tap 00ShopItem");
		Assert.Equal(100, UserResourceData.instance.GoldAmount);
		Assert.Contains("AlertMessage: Your purchase succeeded.", game.Show());
		game.Do("key Escape");
		game.Do("wait 2");
		Assert.Equal(MenuManager.Screens.Game, MenuManager.CurrentScreen);
		Assert.Equal(0, LevelSequenceController.controller.CurrentLevelIndex);
		Assert.Empty(Host.exceptions);
	}

	/// <summary>
	/// Skipping needs the alert's confirmation before any payment is asked for. An unpaid answer
	/// leaves level 1001 incomplete. A paid answer marks it complete, and two seconds later the
	/// game is on index 1.
	/// </summary>
	[Fact]
	public void SkippingALevelIsConfirmedPaidAndCountsItCompleted()
	{
		Session game = Play.AtPacks();
		Play.OpenWelcomeLevel(game, 1);
		game.Do("tap SkipButton");
		Assert.Contains("AlertMessage: Skip this level?", game.Show());
		game.Do("tap AlertOK");
		Assert.Contains("billing: egame Buy 4 Skip Level: not paid", game.Show());
		Assert.False(UserData.HasCompletedLevel(1001));
		Android.EgamePayManager.answerPaid = true;
		game.Do("tap SkipButton");
		game.Do("tap AlertOK");
		game.Do("wait 2");
		Assert.True(UserData.HasCompletedLevel(1001));
		Assert.Equal(1, LevelSequenceController.controller.CurrentLevelIndex);
		Assert.Empty(Host.exceptions);
	}

	/// <summary>
	/// With price tier 0 the packs screen places no unlock-all button. The test marks the tier-0
	/// product as purchased and refunded, creates the button from the screen's prefab by hand, and
	/// links it to the screen. A tap then opens the cancelled-purchase dialog.
	/// </summary>
	[Fact]
	public void UnlockAllIsNotOfferedAtFullPriceAndARefundedOneOffersItsDialog()
	{
		Session game = Play.AtPacks();
		Assert.Equal(0, UnlockAllButton.PriceTier());
		Assert.Null(GameObject.Find("UnlockAll(Clone)"));
		StoreKit.GetInstance().MarkHasPurchasedProduct(UnlockAllButton.UNLOCK_ALL_SKU_PREFIX + "0");
		Store.AppStore.MarkRefunded(UnlockAllButton.UNLOCK_ALL_SKU_PREFIX + "0");
		LevelPacksScreen packs = Object.FindObjectOfType(typeof(LevelPacksScreen)) as LevelPacksScreen;
		UnlockAllButton button = Object.Instantiate(packs.unlockAllButtonPrefab) as UnlockAllButton;
		button.levelPacksScreen = packs;
		game.Do("tap UnlockAll");
		Assert.Contains("AlertTitle: Purchase cancelled", game.Show());
		Assert.Empty(Host.exceptions);
	}
}

public class DevicePlayTests
{
	/// <summary>
	/// The title starts the intro music. While muted, the dump lists nothing played. After
	/// unmuting, tapping a level gives the button's press, release and click sounds and puts the
	/// pack's music on PackMusic. In the level the mute button's collider is off, and 20 seconds
	/// later the music loop plays.
	/// </summary>
	[Fact]
	public void MuteMenuSoundsAndMusic()
	{
		Session game = Play.Start();
		Assert.Contains("played: music intro", game.Show());
		game.Do("tap MuteButton");
		game.Show();
		Assert.False(Mute.AreSoundsEnabled());
		Assert.True(GameObject.Find("MuteButton").GetComponent<MuteButton>().muted.activeSelf);
		game.Do("swipe 0 0 Down");
		game.Do("wait 1");
		game.Do("tap 00PackButton");
		Assert.DoesNotContain("played", game.Show());
		game.Do("tap MuteButton");
		game.Do("tap Level01");
		Assert.Contains("press, release, click", game.Show());
		Assert.Equal("welcome music", GameObject.Find("PackMusic").GetComponent<AudioSource>().clip.name);
		game.Do("wait 2");
		Assert.False(GameObject.Find("MuteButton").GetComponent<Collider>().enabled);
		game.Do("wait 20");
		Assert.Contains("played: music loop", game.Show());
		Assert.Empty(Host.exceptions);
	}

	/// <summary>
	/// The dump records the addresses the device was asked to open and the pay manager's more-games
	/// call. With internetReachable false, a link tap raises the no-connection alert instead; the
	/// flag is set back before the walk continues to level 1's puzzle link.
	/// </summary>
	[Fact]
	public void LinksOpenThroughTheDeviceOrAlert()
	{
		Session game = Play.Start();
		game.Do("tap FacebookButton");
		game.Do("tap MoreGamesButton");
		game.Do("tap EgameMoreGames");
		string title = game.Show();
		Assert.Contains("opened: http://www.facebook.com/pages/ExampleGamePage/000000000000000?v=wall, http://moregames.example/", title);
		Assert.Contains("egame ShowMoreGame", title);
		Host.internetReachable = false;
		game.Do("tap FacebookButton");
		Assert.Contains("AlertTitle: No connection", game.Show());
		game.Do("tap AlertOK");
		Host.internetReachable = true;
		game.Do("swipe 0 0 Down");
		game.Do("wait 1");
		Play.OpenWelcomeLevel(game, 1);
		game.Do("tap PuzzleLinkButton");
		Assert.Contains("AlertTitle: Coming soon", game.Show());
		Assert.Empty(Host.exceptions);
	}

	/// <summary>
	/// A short wait lets the labels localise. In English the title keeps its link button and has no
	/// ChinaLogo. In Chinese the link button is removed, ChinaLogo appears and the title is scaled
	/// to 0.8.
	/// </summary>
	[Fact]
	public void LabelsAreLocalisedAndChineseObjectsShowOnlyInChinese()
	{
		Session game = Play.Start();
		game.Do("wait 0.1");
		string title = game.Show();
		Assert.Contains("Title: Puzzle Game", title);
		Assert.Contains("About: Version 1.0.1", title);
		Assert.True(GameObject.Find("FacebookButton") != null);
		Assert.Null(GameObject.Find("ChinaLogo"));
		Assert.Equal(new Vector3(0f, 320f, 0f), GameObject.Find("Title").transform.localPosition);
		game = Play.Start(SystemLanguage.Chinese);
		game.Do("wait 0.1");
		Assert.Contains("Title: 益智游戏", game.Show());
		Assert.Null(GameObject.Find("FacebookButton"));
		Assert.True(GameObject.Find("ChinaLogo") != null);
		Assert.Equal(new Vector3(0.8f, 0.8f, 1f), GameObject.Find("Title").transform.localScale);
		Assert.Empty(Host.exceptions);
	}
}

public class ScreenPlayTests
{
	/// <summary>
	/// The welcome button shows its Purchased sprite in the button's own sprite colour, with no
	/// lock or tick, while pack 01 shows its lock. Turning the screen off and on must still leave
	/// exactly 4 pack buttons. A drag from y 500 to 600 moves the panel, and visiting a pack and
	/// coming back with the back key keeps that scroll position.
	/// </summary>
	[Fact]
	public void PacksShowTheirBadgeAndLockAndKeepTheirScrollAcrossVisits()
	{
		Session game = Play.AtPacks();
		string packs = game.Show();
		Assert.Contains("PackName: Welcome", packs);
		Assert.Contains("PackDescription: 12 puzzles", packs);
		Assert.Contains("PackDescription: Unavailable", packs);
		MenuButtonLevelPack welcome = GameObject.Find("00PackButton(Clone)").GetComponent<MenuButtonLevelPack>();
		Assert.True(Part(welcome, "Purchased(Clone)").enabled);
		Assert.False(Part(welcome, "Locked(Clone)").enabled);
		Assert.False(Part(welcome, "Tick(Clone)").enabled);
		Assert.Equal(welcome.GetSpriteColor(), Part(welcome, "Purchased(Clone)").color);
		Assert.True(Part(GameObject.Find("01PackButton(Clone)").GetComponent<MenuButtonLevelPack>(), "Locked(Clone)").enabled);
		GameObject screen = (Object.FindObjectOfType(typeof(LevelPacksScreen)) as LevelPacksScreen).gameObject;
		screen.SetActive(false);
		screen.SetActive(true);
		Assert.Equal(4, screen.GetComponentsInChildren<MenuButtonLevelPack>().Length);
		GameObject panel = (Object.FindObjectOfType(typeof(UIDraggablePanel)) as UIDraggablePanel).gameObject;
		game.Do("down 320 500");
		game.Do("move 320 540");
		game.Do("move 320 600");
		game.Do("up");
		Vector3 scrolled = panel.transform.position;
		Assert.NotEqual(0f, scrolled.y);
		game.Do("tap 00PackButton");
		game.Do("key Escape");
		Assert.Equal(scrolled, (Object.FindObjectOfType(typeof(UIDraggablePanel)) as UIDraggablePanel).transform.position);
		Assert.Empty(Host.exceptions);
	}

	/// <summary>
	/// Finds the first child sprite with exactly this name; LINQ's First throws if the pack has
	/// none.
	/// </summary>
	static UISprite Part(MenuButtonLevelPack pack, string name)
	{
		return pack.GetComponentsInChildren<UISprite>().First(sprite => sprite.name == name);
	}

	/// <summary>
	/// A product with a price that is marked to show appears after the title swipe as a bundle
	/// button among the packs, with its price, three packs in its container and its first-appear
	/// particles playing.
	/// </summary>
	[Fact]
	public void BundlesShowAmongThePacksWhenTheStoreSellsThem()
	{
		Session game = Play.Start();
		Store.AppStore.AddProduct("com.nordalia.puzzleretreat.valuebundle1", "$4.99", "USD");
		PromoBundles.MarkNeedToShowBundle("com.nordalia.puzzleretreat.valuebundle1");
		game.Do("swipe 0 0 Down");
		game.Do("wait 3");
		string screen = game.Show();
		Assert.Contains("BundleName: Value Bundle", screen);
		Assert.Contains("BundlePrice: $4.99", screen);
		BundleDisplayButton bundle = Object.FindObjectOfType(typeof(BundleDisplayButton)) as BundleDisplayButton;
		Assert.Equal(3, bundle.levelPackContainer.transform.childCount);
		Assert.True(bundle.firstAppearParticles.isPlaying);
		Assert.Empty(Host.exceptions);
	}

	/// <summary>
	/// Level 1's tile has a board texture and the "Easy" difficulty sprite, while level 2 is locked
	/// and shows its lock sprite. Tapping the locked tile raises an alert instead of loading.
	/// Tapping level 1 shows the loading label, which is gone once the game screen is up two
	/// seconds later.
	/// </summary>
	[Fact]
	public void LevelTilesShowTheirBoardLockAndDifficultyAndOpenThroughTheLoadingTransition()
	{
		Session game = Play.AtPacks();
		game.Do("tap 00PackButton");
		LevelSelectButton first = GameObject.Find("Level01").GetComponent<LevelSelectButton>();
		LevelSelectButton second = GameObject.Find("Level02").GetComponent<LevelSelectButton>();
		Assert.NotNull(first.icon.material.mainTexture);
		Assert.Equal("Easy", first.difficulty.spriteName);
		Assert.False(first.IsLevelLocked());
		Assert.True(second.IsLevelLocked());
		Assert.True(second.lockSprite.enabled);
		game.Do("tap Level02");
		Assert.Contains("AlertMessage: Complete the previous level first.", game.Show());
		game.Do("tap AlertOK");
		game.Do("tap Level01");
		Assert.Contains("LoadingLabel: Loading...", game.Show());
		game.Do("wait 2");
		Assert.Equal(MenuManager.Screens.Game, MenuManager.CurrentScreen);
		Assert.DoesNotContain("LoadingLabel", game.Show());
		Assert.Empty(Host.exceptions);
	}
}

public class DisplayPlayTests
{
	/// <summary>
	/// On a 560-wide iPhone screen the title drops Motif and MoreGamesButton, centres the link
	/// button at x 0 and scales the notice. In the shop, InfoLine sits 1 + 4 below InfoTitle and
	/// carries no PixelPerfectLabel. The finally block puts the width back to 640 for the tests
	/// that follow.
	/// </summary>
	[Fact]
	public void LayoutHelpersPlaceLabelsAndDropWhatTheScreenOrPlatformCannotShow()
	{
		Host.screenWidth = 560;
		try
		{
			Session game = Play.Start(platform: RuntimePlatform.IPhonePlayer);
			Assert.Null(GameObject.Find("Motif"));
			Assert.Null(GameObject.Find("MoreGamesButton"));
			Assert.Equal(0f, GameObject.Find("FacebookButton").transform.localPosition.x);
			Assert.Equal(819.2f, GameObject.Find("Notice").transform.localScale.x, 2);
			game.Do("swipe 0 0 Down");
			game.Do("wait 1");
			game.Do("tap ShopButton");
			Transform title = GameObject.Find("InfoTitle").transform, line = GameObject.Find("InfoLine").transform;
			Assert.Equal(title.localPosition.y - 1f - 4f, line.localPosition.y);
			Assert.Null(line.GetComponent<PixelPerfectLabel>());
			Assert.True(GameObject.Find("InfoEgame") != null);
			Assert.Empty(Host.exceptions);
		}
		finally
		{
			Host.screenWidth = 640;
		}
	}

	/// <summary>
	/// HelpButton toggles the help text. At level 1, with no gold yet, a hint tap shows the notice
	/// with an add-gold button but no skip, and five seconds later the notice is gone. A second run
	/// in Chinese checks that tapping another pack closes the locked-pack popup.
	/// </summary>
	[Fact]
	public void NoticesTimeOutAndPopupsHideRevealAndStartHidden()
	{
		Session game = Play.AtPacks(SystemLanguage.ChineseSimplified);
		Play.OpenWelcomeLevel(game, 1);
		Assert.DoesNotContain("HelpText", game.Show());
		game.Do("tap HelpButton");
		Assert.Contains("HelpText", game.Show());
		game.Do("tap HelpButton");
		Assert.DoesNotContain("HelpText", game.Show());
		game.Do("tap HintButton");
		string notice = game.Show();
		Assert.Contains("NoticeText: 金币不足，无法获得提示。", notice);
		Assert.Contains("NoticeAddGold", notice);
		Assert.DoesNotContain("NoticeSkip", notice);
		game.Do("wait 5");
		Assert.DoesNotContain("NoticeText", game.Show());

		game = Play.AtPacks(SystemLanguage.Chinese);
		game.Do("tap 01PackButton");
		Assert.Contains("IncompletePackText", game.Show());
		game.Do("tap 00PackButton");
		Assert.DoesNotContain("IncompletePackText", game.Show());
		Assert.Empty(Host.exceptions);
	}

	/// <summary>
	/// Within three seconds the cloud has moved and the sparkle is gone. Pressing the shop button
	/// fades its overlay to 0.3 within 0.1 seconds, and releasing it fades the overlay back to 0
	/// within 0.2 seconds.
	/// </summary>
	[Fact]
	public void OverlaysFadeOnPressSpritesHoverAndEffectsEnd()
	{
		Session game = Play.Start();
		Vector3 cloud = GameObject.Find("Cloud").transform.localPosition;
		Assert.True(GameObject.Find("Sparkle") != null);
		game.Do("wait 3");
		Assert.NotEqual(cloud, GameObject.Find("Cloud").transform.localPosition);
		Assert.Null(GameObject.Find("Sparkle"));
		game.Do("swipe 0 0 Down");
		game.Do("wait 1");
		GameObject shop = GameObject.Find("ShopButton");
		shop.SendMessage("OnPress", true);
		game.Do("wait 0.1");
		Assert.Equal(0.3f, shop.GetComponent<OnClickFadeOverlay>().overlay.alpha);
		shop.SendMessage("OnPress", false);
		game.Do("wait 0.2");
		Assert.Equal(0f, shop.GetComponent<OnClickFadeOverlay>().overlay.alpha);
		Play.OpenWelcomeLevel(game, 1);
		Transform transition = GameObject.Find("LevelTransition").GetComponent<LevelTransition>().levelTransitionCamera.transform;
		// Searches only the transition camera's direct children for StarParticles; those particles
		// play while level 1 is open and stop once it is solved.
		ParticleSystem particles = Enumerable.Range(0, transition.childCount).Select(transition.GetChild).First(t => t.name == "StarParticles").GetComponent<ParticleSystem>();
		Assert.True(particles.isPlaying);
		Play.Solve(game, 0);
		Assert.False(particles.isPlaying);
		Assert.Empty(Host.exceptions);
	}

	/// <summary>
	/// The reset command clears level 1001's completion and sets the last level entered back to 0.
	/// </summary>
	[Fact]
	public void ResetClearsTheProgressOfSeenLevels()
	{
		Session game = Play.AtPacks();
		Play.OpenWelcomeLevel(game, 1);
		Play.Solve(game, 0);
		Assert.True(UserData.HasCompletedLevel(1001));
		game.Do("reset ResetGameProgress");
		Assert.False(UserData.HasCompletedLevel(1001));
		Assert.Equal(0, UserData.GetLastLevelIdEntered());
		Assert.Empty(Host.exceptions);
	}
}
