/*
 * Tests the board through scripted sessions. Each test opens a level with the Play helpers and
 * drives it with text commands such as swipe, tap and wait. It then checks the board text from
 * Show and static state on Board, UserData, RestartController and the ObjectCache transform. Every
 * test ends by asserting that Host.exceptions is empty, so an exception Host records during any
 * step still fails the test.
 */
using UnityEngine;
using Xunit;

public class BoardTests
{
	[Fact]
	public void ASwipeOffTheBoardOrIntoAnUnusableCellLaysNothing()
	{
		Session game = Play.AtWelcomeLevel(7);
		game.Do("swipe 0 0 Left");
		game.Do("swipe 0 0 Down");
		Assert.Contains("board:\n  1.#\n  #.1\n", game.Show());
		Assert.False(Board.board.CanPerformUndo());
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void CompletionIsAnnouncedOnceAndMarksTheLevel()
	{
		Session game = Play.AtPacks();
		Play.OpenWelcomeLevel(game, 1);
		int began = 0, activated = 0;
		System.Action countBegan = () => began++, countActivated = () => activated++;
		// The events are static, so the finally block removes the handlers; if they stayed
		// attached they would keep counting in later tests.
		LevelProgressMonitor.levelBeganCompleting += countBegan;
		LevelProgressMonitor.allDispensersActivated += countActivated;
		try
		{
			Assert.True(UserData.HasSeenLevel(1001));
			Assert.False(UserData.HasCompletedLevel(1001));
			game.Do("swipe 0 0 Right");
			Assert.False(RestartController.Instance.CanRestart());
			game.Do("wait 1");
			Assert.Equal(1, began);
			Assert.Equal(1, activated);
			Assert.True(UserData.HasCompletedLevel(1001));
			Assert.False(UserData.HasSeenLevel(1002));
			game.Do("wait 3");
			Assert.Equal(1, activated);
			Assert.True(UserData.HasSeenLevel(1002));
		}
		finally
		{
			LevelProgressMonitor.levelBeganCompleting -= countBegan;
			LevelProgressMonitor.allDispensersActivated -= countActivated;
		}
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void ARestartWithNothingToTakeBackCountsNoAttempt()
	{
		Session game = Play.AtPacks(SystemLanguage.ChineseSimplified);
		Play.OpenWelcomeLevel(game, 1);
		for (int attempt = 0; attempt < 3; attempt++)
		{
			game.Do("tap RestartButton");
		}
		Assert.DoesNotContain("NoticeText", game.Show());
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void ATornDownBoardGivesItsObjectsBackAndIsBuiltAgain()
	{
		Session game = Play.AtWelcomeLevel(5);
		game.Do("swipe 0 0 Right");
		Transform cache = ObjectCache.Instance.transform;
		int pooled = cache.childCount;
		game.Do("tap BackButton");
		Assert.Null(Board.board.GetCell(0, 0));
		Assert.False(Board.board.CanPerformUndo());
		// Leaving level 5 returns five objects to the cache, and reopening it takes four back, so
		// the cache ends with one more child than before.
		Assert.Equal(pooled + 5, cache.childCount);
		game.Do("tap Level05");
		game.Do("wait 2");
		Assert.Contains("board:\n  1.\n  .1\n", game.Show());
		Assert.Equal(pooled + 1, cache.childCount);
		Assert.Empty(Host.exceptions);
	}
}
