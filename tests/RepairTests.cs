/*
 * Runs whole pieces of the game through its own scenes and messages: a finished game into the
 * leaderboard, the splash and icon effects, the way back from game over, star totals, next-level
 * numbering, replay timing and experience kept across a stage.
 */
using UnityEngine;
using Xunit;

/// <summary>Parts that nothing started and slips that gave wrong results, each through the game's own joins.</summary>
public class RepairTests : GameTest
{
	[Fact]
	public void AFinishedGameAppearsInTheLeaderboard()
	{
		StartGame();
		LoadingController.gameStatus.totalScore = 4321;
		UserDataController.Instance.timeRemain = 0;
		Assert.True(RunUntil(() => GameObject.Find("Panel-GameOver") != null, 20));
		Send("GameLevel", "OnOverDialogShow");
		Assert.True(RunUntil(() => Engine.SceneName == "OverMenu", 1));
		Engine.Frame();
		Transform first = GameObject.Find("RecordList").transform.Find("RecordItem1");
		Assert.Equal("4321", first.Find("Label-Item-ScoreLevel").GetComponent<UILabel>().text);
		// Reading the file back should show a full table of RECORD_NUM rows.
		Assert.Equal(Const.RECORD_NUM, new SyvolinLocalLeaderboard(Const.FILE_LEADERBOARD_CLASSIC, Const.RECORD_NUM).MyList.Count);
	}

	[Fact]
	public void ASplashFades()
	{
		Build(delegate {
			GameObject frame = new GameObject("Frame");
			frame.AddComponent<tk2dSprite>();
			frame.AddComponent<SpriteBunFrame>();
		});
		Engine.Frame();
		Find<SpriteBunFrame>("Frame").JuiceJet(BunType.Apple);
		Engine.Run(0.5f);
		// Halfway through the fade the splash should be about half transparent; at 1.1 s it is
		// gone.
		Assert.InRange(Find<tk2dSprite>("Frame").color.a, 0.4f, 0.6f);
		Engine.Run(0.6f);
		Assert.Equal(0, Find<tk2dSprite>("Frame").color.a);
	}

	[Fact]
	public void AnIconWithOneLeftBlinks()
	{
		Build(delegate {
			GameObject icon = new GameObject("BunIcon_0");
			icon.AddComponent<BunIconController>();
			new GameObject("LabelNumber").AddComponent<UILabel>().transform.parent = icon.transform;
			new GameObject("SlicedSpritePanel").AddComponent<UISlicedSprite>().transform.parent = icon.transform;
		});
		BunIconController controller = Find<BunIconController>("BunIcon_0");
		UISlicedSprite panel = controller.transform.Find("SlicedSpritePanel").GetComponent<UISlicedSprite>();
		controller.NumberCount = 1;
		Engine.Run(0.1f);
		// A count of one makes the panel blink away from white; zero restores plain white.
		Assert.True(panel.color.g < 0.9f);
		controller.NumberCount = 0;
		Engine.Run(0.1f);
		Assert.Equal(new Color(1, 1, 1, 1), panel.color);
	}

	[Fact]
	public void GameOverSubmitReturnsToTheMainMenu()
	{
		StartGame();
		UserDataController.Instance.timeRemain = 0;
		Assert.True(RunUntil(() => GameObject.Find("Panel-GameOver") != null, 20));
		Send("Panel-GameOver", "OnSubmit");
		Assert.True(RunUntil(() => Engine.SceneName == "LevelMain", 1));
	}

	[Fact]
	public void TheStarTotalStaysTheSameWhenTheLevelScreenOpensTwice()
	{
		// The saved stars 3 and 2 add to 5; opening the screen again must not add them twice.
		PlayerPrefs.SetString("Star_Number", "3,2,");
		OpenLevelScreen();
		OpenLevelScreen();
		Assert.Equal(5, LevelManager.totalStars);
	}

	[Fact]
	public void NextLevelAfterClearingLevelNIsNPlusOne()
	{
		StartGame();
		ClearStage();
		Send("GameLevel", "OnOverDialogHide");
		Engine.Run(0.1f);
		WaitForBoard();
		// Levels count from 0, so clearing the first level leads to level 1.
		Assert.Equal(1, LoadingController.gameStatus.currentLevel);
		Assert.Equal(1, UserDataController.Instance.CurrentGameLevel);
	}

	[Fact]
	public void StarsAfterAReplayCountOnlyTheReplayedTime()
	{
		StartGame();
		// Five seconds are spent before the replay; only the time of the replayed round should
		// count toward the stars.
		Engine.Run(5);
		BunTableController.Instance.ReplayGame();
		WaitForBoard();
		UserDataController.Instance.timeRemain = 3;
		ClearStage();
		Assert.Equal(3, UserDataController.Instance.GameStar);
	}

	[Fact]
	public void ExperienceSurvivesAStage()
	{
		PlayerPrefs.SetString(Const.KEY_LEVEL, "3");
		PlayerPrefs.SetString(Const.KEY_SCORE_REMIAN, "500");
		StartGame();
		ClearStage();
		ulong score = LoadingController.gameStatus.totalScore;
		Send("GameLevel", "OnStageClearDialogGotoMainMenu");
		Assert.Equal("3", PlayerPrefs.GetString(Const.KEY_LEVEL));
		// The level is kept, and the stage's score is added to the 500 already saved.
		Assert.Equal((500 + score).ToString(), PlayerPrefs.GetString(Const.KEY_SCORE_REMIAN));
	}
}
