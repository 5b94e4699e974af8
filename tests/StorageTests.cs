/*
 * Tests the game's saved data: level records, a capped local leaderboard, the encrypted game
 * status file, coin purchases stored in PlayerPrefs, and the screen aspect-ratio helper. Each test
 * runs in the fresh data folder that GameTest creates. The file tests write through one instance
 * and read back through a new one, so they check what was stored rather than what is in memory.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The game's files and stores, which need no frame loop.</summary>
public class StorageTests : GameTest
{
	[Fact]
	public void LevelsDataSeedsKeepsTheBestAndLoadsBack()
	{
		LevelsData data = new LevelsData(Const.FILE_LEVEL_DATA);
		data.InitLevelData();
		Assert.Equal(540, data.MyList.Count);
		data.SetNewItem(0, 5, 1000, 2);
		// A lower score with fewer stars for the same level must not replace the record, so level
		// 5 keeps 1000 and 2 stars.
		data.SetNewItem(0, 5, 500, 1);
		data.SaveDataToFile();

		LevelsData.dataItem item = new LevelsData(Const.FILE_LEVEL_DATA).GetDataItem(5);
		Assert.Equal(1000UL, item.score);
		Assert.Equal(2, item.star);

		// After the saved file is overwritten with unreadable text, seeding must still yield all
		// 540 entries.
		System.IO.File.WriteAllText(Application.persistentDataPath + "/" + Const.FILE_LEVEL_DATA, "Edamaged");
		LevelsData reseeded = new LevelsData(Const.FILE_LEVEL_DATA);
		reseeded.InitLevelData();
		Assert.Equal(540, reseeded.MyList.Count);
	}

	[Fact]
	public void LeaderboardSortsCapsRanksDeletesAndLoadsBack()
	{
		SyvolinLocalLeaderboard board = new SyvolinLocalLeaderboard("board.leader", 3);
		// The capacity is 3, so of four scores only 30, 20 and 10 stay and 5 is dropped.
		foreach (ulong score in new ulong[] { 10, 30, 20, 5 }) {
			board.AddNewRecord(score, 1);
		}
		Assert.Equal(new ulong[] { 30, 20, 10 }, board.MyList.Select(r => r.UserScore));
		// Ranks are zero-based: 25 would land at index 1, while 10 beats no kept score on a full
		// board and gets -1.
		Assert.Equal(1, board.GetRankWithScore(25));
		Assert.Equal(-1, board.GetRankWithScore(10));
		board.DeleteRecordById(0);
		// Deleting index 0 leaves 20 and 10 with a free slot, so even 1 ranks, at index 2.
		Assert.Equal(2, board.GetRankWithScore(1));
		Assert.Equal(10UL, board.GetScoreByIndex(1));
		Assert.Equal(0UL, board.GetScoreByIndex(2));
		Assert.Equal(0UL, board.GetScoreByIndex(-1));
		board.SaveDataToFile("other.leader");

		Assert.Equal(new ulong[] { 20, 10 }, new SyvolinLocalLeaderboard("other.leader", 3).MyList.Select(r => r.UserScore));
	}

	[Fact]
	public void GameStatusLoadsBackOnlyUnderItsOwnPassword()
	{
		GameStatusSaverLoader saver = new GameStatusSaverLoader("status.dat");
		saver.myData.nowLevel = 7;
		saver.myData.nowScore = 1234;
		// Passing true sets isStageSuccessed, which is checked after loading back.
		Assert.True(saver.SaveGameStatusToFile(true));
		Assert.DoesNotContain("1234", System.IO.File.ReadAllText(Application.persistentDataPath + "/status.dat"));

		GameStatusSaverLoader loader = new GameStatusSaverLoader("status.dat");
		Assert.True(loader.LoadGameStatusFromFile());
		Assert.Equal(7, loader.myData.nowLevel);
		Assert.Equal(1234UL, loader.myData.nowScore);
		Assert.True(loader.myData.isStageSuccessed);

		EasySave.encryptionPassword = "another password";
		saver.SaveGameStatusToFile();
		// A save made after the shared password changes cannot be loaded by a new loader, and a
		// missing file also loads as false.
		Assert.False(new GameStatusSaverLoader("status.dat").LoadGameStatusFromFile());
		Assert.False(new GameStatusSaverLoader("missing.dat").LoadGameStatusFromFile());
	}

	[Fact]
	public void CoinDboSpendsThePlayersCoinsOncePerPurchase()
	{
		PlayerPrefs.SetInt(Const.KEY_TOTAL_COIN, 250);
		CoinDbo coins = new CoinDbo();
		// Two bombs take 250 down to 150 coins, so each costs 50.
		Assert.True(coins.BuyTool(CoinDbo.KEY_TOOL_BOMB, 2));
		Assert.Equal(150, PlayerPrefs.GetInt(Const.KEY_TOTAL_COIN, 0));
		Assert.Equal(2, PlayerPrefs.GetInt(CoinDbo.KEY_TOOL_BOMB, 0));

		// A balloon costs more than the 150 coins left, so the purchase fails and neither the
		// coins nor the balloon count change.
		Assert.False(coins.BuyTool(CoinDbo.KEY_TOOL_BALLOON, 1));
		Assert.Equal(150, coins.CoinNum());
		Assert.Equal(0, PlayerPrefs.GetInt(CoinDbo.KEY_TOOL_BALLOON, 0));
	}

	[Fact]
	public void ScreenAspectRatioFollowsTheScreen()
	{
		// The base class sets the screen to 480x800, which gives 5:3; 1080x1920 gives 16:9.
		Assert.Equal(ScreenAspectRatio.AR_5_3_800x480, SyvolinHelper.GetScreenAspectRatio());
		Screen.SetResolution(1080, 1920, true);
		Assert.Equal(ScreenAspectRatio.AR_16_9_854x480_960x540_1280x720_1920x1080_1024x576, SyvolinHelper.GetScreenAspectRatio());
	}
}
