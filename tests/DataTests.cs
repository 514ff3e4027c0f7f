/*
 * Tests the data layer without a board: level progress in UserData, localised Strings per
 * language, tamper checks in EncryptedPlayerPrefs, pack parsing in SavedBoardData.ReadSequence,
 * and bundle timing in PromoBundles. Play.Fresh and Host.Reset start each test clean, and reusing
 * a folder lets a test see values that outlive a new run.
 */
using System;
using UnityEngine;
using Xunit;

public class DataTests
{
	[Fact]
	public void UserDataKeepsProgressByLevelId()
	{
		Play.Fresh();
		int[] ids = { 7, 8, 9 };
		// The result is an index into ids, not an id: 0 while nothing is done, 1 once levels 7 and
		// 9 are done, and -1 once all three are.
		Assert.Equal(0, UserData.GetHighestUncompletedLevelInSequence(ids));
		UserData.MarkLevelCompleted(7);
		UserData.MarkLevelCompleted(9);
		Assert.Equal(1, UserData.GetHighestUncompletedLevelInSequence(ids));
		Assert.False(UserData.HasCompletedAllLevels(ids));
		UserData.MarkLevelCompleted(8);
		Assert.Equal(-1, UserData.GetHighestUncompletedLevelInSequence(ids));
		Assert.True(UserData.HasCompletedAllLevels(ids));
		UserData.MarkLevelIncomplete(8);
		Assert.False(UserData.HasCompletedLevel(8));
		Assert.False(UserData.HasSeenLevel(8));
		UserData.MarkLevelSeen(8);
		Assert.True(UserData.HasSeenLevel(8));
		Assert.Equal(0, UserData.GetLastLevelIdEntered());
		Assert.Null(UserData.GetLastPackVisitedShortNameId());
		UserData.SaveLastLevelNameEntered(8);
		Assert.Equal(8, UserData.GetLastLevelIdEntered());
		UserData.ClearLastLevelIdEntered();
		Assert.Equal(0, UserData.GetLastLevelIdEntered());
	}

	[Fact]
	public void StringsComeFromTheTableOfTheLanguage()
	{
		Play.Fresh();
		Assert.Equal("Cancel", Strings.Cancel);
		Assert.Equal("12 puzzles", string.Format(Strings.LevelPackNumPuzzles, 12));
		Assert.Equal("Welcome", Strings.LocalisedStringWithKey("{com.nordalia.puzzleretreat.welcome}"));
		Assert.Equal("Swipe the stack to lay its blocks.", Strings.HintLevel(1).SafeGet());
		// A level with no hint gives an empty string, and an unknown key in braces comes back
		// unchanged.
		Assert.Equal("", Strings.HintLevel(60).SafeGet());
		Assert.Equal("{NoSuchKey}", Strings.LocalisedStringWithKey("{NoSuchKey}"));
		Host.Reset(Play.NewFolder(), SystemLanguage.ChineseSimplified, RuntimePlatform.Android);
		Assert.Equal("取消", Strings.Cancel);
	}

	[Fact]
	public void EncryptedNumbersSurviveANewRunButNotAnEdit()
	{
		string folder = Play.NewFolder();
		Play.Fresh(folder);
		EncryptedPlayerPrefs.SetInt("Gold", 150);
		Assert.NotEqual("150", PlayerPrefs.GetString("Gold", null));
		Play.Fresh(folder);
		Assert.Equal(150, EncryptedPlayerPrefs.GetInt("Gold", 0));
		// A stored value has the form payload:checksum. A new payload under the old checksum, or a
		// bare number, both read back as the default 0.
		string checksum = PlayerPrefs.GetString("Gold", null).Split(':')[1];
		PlayerPrefs.SetString("Gold", Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("9999")) + ":" + checksum);
		Assert.Equal(0, EncryptedPlayerPrefs.GetInt("Gold", 0));
		PlayerPrefs.SetString("Gold", "150");
		Assert.Equal(0, EncryptedPlayerPrefs.GetInt("Gold", 0));
	}

	[Fact]
	public void APacksLinesBecomeLevels()
	{
		// Each line holds id, difficulty, name and cells, with rows split by slashes; the blank
		// line adds no level. A digit is a fire wall dispenser with that many blocks, a dot is an
		// empty cell, and a hash is an unusable cell with no objects.
		SavedBoardData[] levels = SavedBoardData.ReadSequence("7,2,first,3.#/...\n\n8,4,second,1\n");
		Assert.Equal(2, levels.Length);
		BoardData board = levels[0].data;
		Assert.Equal("first", levels[0].name);
		Assert.Equal(7, board.LevelId);
		Assert.Equal(BoardData.DifficultyRatingType.MID, board.DifficultyRating);
		Assert.Equal(2, board.Rows);
		Assert.Equal(3, board.Cols);
		Assert.Equal(CellObjectType.FireWallDispenser, board.GetCellData(0, 0).CellObjects[0].Type);
		Assert.Equal(3, board.GetCellData(0, 0).CellObjects[0].Blocks);
		Assert.Equal(CellObjectType.EmptyCell, board.GetCellData(1, 2).CellObjects[0].Type);
		Assert.False(board.GetCellData(0, 2).Useable);
		Assert.Empty(board.GetCellData(0, 2).CellObjects);
		Assert.Equal(BoardData.DifficultyRatingType.SUPER_HARD, levels[1].data.DifficultyRating);
		// Rows of unequal length, an unknown cell letter and a line without cells each throw
		// FormatException.
		Assert.Throws<FormatException>(() => SavedBoardData.ReadSequence("9,1,uneven,../."));
		Assert.Throws<FormatException>(() => SavedBoardData.ReadSequence("9,1,letter,.a"));
		Assert.Throws<FormatException>(() => SavedBoardData.ReadSequence("9,1,.."));
	}

	[Fact]
	public void ABundlesQueuedHideTimeIsKeptAndEndsItsNeedToShow()
	{
		Play.Fresh();
		string bundle = "com.nordalia.puzzleretreat.valuebundle2";
		PromoBundles.MarkNeedToShowBundle(bundle);
		Assert.True(PromoBundles.NeedToShowBundle(bundle));
		Assert.False(PromoBundles.HasQueuedBundleHideTimeBeenSet(bundle));
		PromoBundles.QueueBundleHideTime(bundle);
		// The hide time lies 86398 to 86399 seconds after the current epoch time, just under one
		// day ahead.
		Assert.InRange(PromoBundles.GetQueuedBundleHideTime(bundle) - DeviceUtils.SecondsSinceEpoch, 60 * 60 * 24 - 2, 60 * 60 * 24 - 1);
		Assert.False(PromoBundles.NeedToShowBundle(bundle));
	}
}
