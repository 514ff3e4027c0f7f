/*
 * Drives the game through a Session's text commands (swipe, tap, key, wait) and checks which menu
 * screen is current, the two input switches and the live objects after each step. Each test begins
 * its own run through Play in a new data folder, and each ends by asserting that the host
 * collected no exceptions. The last two tests work on objects directly: one adds a sequence
 * controller to an otherwise empty run, and the other grows the object cache for a board read from
 * a sequence string.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// Checks the screen and both input flags together, and ties the Game screen to the object
	/// named "Game HUD": on every other screen that object must be absent.
	/// </summary>
	static void AssertScreen(MenuManager.Screens screen, bool menuInput, bool gameInput)
	{
		Assert.Equal(screen, MenuManager.CurrentScreen);
		Assert.Equal(menuInput, MenuManager.MenuInputEnabled);
		Assert.Equal(gameInput, MenuManager.GameInputEnabled);
		Assert.Equal(screen == MenuManager.Screens.Game, GameObject.Find("Game HUD") != null);
	}

	[Fact]
	public void EachScreenLeavesItsInputSwitches()
	{
		Session game = Play.Start();
		// The title is the only screen in this walk with both flags on; the packs, level list and
		// shop keep menu input only, and the game keeps game input only.
		AssertScreen(MenuManager.Screens.TitleScreen, true, true);
		game.Do("swipe 0 0 Down");
		game.Do("wait 1");
		AssertScreen(MenuManager.Screens.LevelPacks, true, false);
		game.Do("tap 00PackButton");
		AssertScreen(MenuManager.Screens.LevelSelect, true, false);
		// With no level entered yet in this run, no live level tile may have its outline enabled.
		Assert.DoesNotContain(Host.LiveObjects(), go => go.GetComponent<LevelSelectButton>() != null && go.GetComponent<LevelSelectButton>().outline.enabled);
		Assert.Equal("welcome", UserData.GetLastPackVisitedShortNameId());
		game.Do("tap Level01");
		// Menu input is already off right after the tap, before the two-second wait lets the level
		// finish loading.
		Assert.False(MenuManager.MenuInputEnabled);
		game.Do("wait 2");
		AssertScreen(MenuManager.Screens.Game, false, true);
		game.Do("tap AddGold");
		AssertScreen(MenuManager.Screens.Shop, true, false);
		// Opening the shop from inside a level leaves the board with no data.
		Assert.Null(Board.board.Data);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void TheBackKeyLeavesTheShopAndTheLevelListForThePacks()
	{
		Session game = Play.AtPacks();
		game.Do("tap ShopButton");
		Assert.Equal(MenuManager.Screens.Shop, MenuManager.CurrentScreen);
		// The back key from the shop and from the welcome pack's level list both return to the
		// pack list.
		game.Do("key Escape");
		Assert.Equal(MenuManager.Screens.LevelPacks, MenuManager.CurrentScreen);
		game.Do("tap 00PackButton");
		game.Do("key Escape");
		Assert.Equal(MenuManager.Screens.LevelPacks, MenuManager.CurrentScreen);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void ALockedPackOpensThePopupOnlyInChinese()
	{
		Session game = Play.AtPacks();
		game.Do("tap 01PackButton");
		// In English the locked pack shows no popup and the screen stays on the packs; only the
		// Chinese run shows the popup text, and its close button hides it again.
		Assert.DoesNotContain("IncompletePackText", game.Show());
		Assert.Equal(MenuManager.Screens.LevelPacks, MenuManager.CurrentScreen);
		game = Play.AtPacks(SystemLanguage.Chinese);
		game.Do("tap 01PackButton");
		Assert.Contains("IncompletePackText: 完成前一个关卡包才能解锁这一个。", game.Show());
		game.Do("tap IncompletePackClose");
		Assert.DoesNotContain("IncompletePackText", game.Show());
		game.Do("tap 00PackButton");
		game.Do("tap Level02");
		Assert.DoesNotContain("AlertTitle", game.Show());
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void InSimplifiedChineseUnlockedPacksAndLevelsThaw()
	{
		Session game = Play.AtPacks(SystemLanguage.ChineseSimplified);
		Assert.False(GameObject.Find("00PackButton(Clone)").GetComponent<UpdateLevelPackFrozenLock>().lockGO.activeSelf);
		Assert.True(GameObject.Find("01PackButton(Clone)").GetComponent<UpdateLevelPackFrozenLock>().lockGO.activeSelf);
		game.Do("tap 00PackButton");
		Assert.False(GameObject.Find("Level01").GetComponent<UpdateLevelSelectFrozenOverlay>().overlayGO.activeSelf);
		Assert.True(GameObject.Find("Level02").GetComponent<UpdateLevelSelectFrozenOverlay>().overlayGO.activeSelf);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void AControllerWithoutItsSequencesStarts()
	{
		Play.Fresh();
		new GameObject("Controller").AddComponent<LevelSequenceController>();
		Host.Step(Session.FrameTime);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void TheCacheMakesWhatABoardNeedsBeyondItsTargets()
	{
		Play.Start();
		ObjectCache cache = ObjectCache.Instance;
		Assert.Equal(1f, cache.GetPercentComplete());
		Assert.True(cache.CanAccomodateLevel(LevelSequenceController.controller.CurrentLevelData));
		// A one-entry sequence string whose board repeats the same row five times; the cache
		// cannot hold it until AccomodateLevel makes the missing objects, after which it still
		// reports itself complete.
		BoardData big = SavedBoardData.ReadSequence("1,1,big," + string.Join("/", Enumerable.Repeat("9........", 5)))[0].data;
		Assert.False(cache.CanAccomodateLevel(big));
		cache.AccomodateLevel(big);
		Assert.True(cache.CanAccomodateLevel(big));
		Assert.Equal(1f, cache.GetPercentComplete());
		Assert.Empty(Host.exceptions);
	}
}
