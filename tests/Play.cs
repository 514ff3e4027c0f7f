using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game through the start's own session, in a fresh data folder, with the engine's log kept quiet, and
/// plays it the way the commands do.
/// </summary>
public static class Play
{
	/// <summary>The swipes that solve each welcome level.</summary>
	public static readonly string[][] Welcome =
	{
		new[] { "0 0 Right" }, new[] { "0 0 Down" }, new[] { "2 0 Left" }, new[] { "0 1 Up" },
		new[] { "0 0 Right", "1 1 Left" }, new[] { "0 0 Right" }, new[] { "0 0 Right", "2 1 Left" }, new[] { "0 0 Right", "2 1 Left" },
		new[] { "0 0 Right", "3 1 Left" }, new[] { "0 0 Right", "0 1 Right" }, new[] { "1 0 Left", "1 1 Left" }, new[] { "0 3 Up" },
	};

	public static Session Start(SystemLanguage language = SystemLanguage.English, string folder = null, RuntimePlatform platform = RuntimePlatform.Android)
	{
		Host.log = TextWriter.Null;
		return new Session(folder ?? NewFolder(), language, platform);
	}

	/// <summary>A new run with nothing loaded, for the rules that need only PlayerPrefs and Resources.</summary>
	public static void Fresh(string folder = null)
	{
		Host.log = TextWriter.Null;
		Host.Reset(folder ?? NewFolder(), SystemLanguage.English, RuntimePlatform.Android);
	}

	public static string NewFolder()
	{
		return Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
	}

	/// <summary>Swipes the title board and waits for the level packs.</summary>
	public static Session AtPacks(SystemLanguage language = SystemLanguage.English, string folder = null)
	{
		Session game = Start(language, folder);
		game.Do("swipe 0 0 Down");
		game.Do("wait 1");
		Assert.Equal(MenuManager.Screens.LevelPacks, MenuManager.CurrentScreen);
		return game;
	}

	/// <summary>From the packs, opens a welcome level (number from 1) and waits for it.</summary>
	public static void OpenWelcomeLevel(Session game, int number)
	{
		game.Do("tap 00PackButton");
		game.Do(string.Format("tap Level{0:00}", number));
		game.Do("wait 2");
		Assert.Equal(MenuManager.Screens.Game, MenuManager.CurrentScreen);
	}

	/// <summary>Plays the welcome level at that index and waits for the next to load.</summary>
	public static void Solve(Session game, int index)
	{
		foreach (string swipe in Welcome[index])
		{
			game.Do("swipe " + swipe);
		}
		game.Do("wait 3");
	}

	/// <summary>Plays the welcome pack from level 1 up to the level with this number.</summary>
	public static Session AtWelcomeLevel(int number, SystemLanguage language = SystemLanguage.English)
	{
		Session game = AtPacks(language);
		OpenWelcomeLevel(game, 1);
		for (int index = 0; index < number - 1; index++)
		{
			Solve(game, index);
		}
		Assert.Equal(number - 1, LevelSequenceController.controller.CurrentLevelIndex);
		return game;
	}
}
