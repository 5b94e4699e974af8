/*
 * Walks the screens before and after play: main menu, level select, shop, pause, game over and
 * leaderboard. Messages are sent to the scene objects by name, keys and GUI clicks are simulated,
 * and simulated time runs until the expected scene loads. The tests then check saved player prefs,
 * labels and game state.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The way into a game and back: main menu, level screen, shop, pause and leaderboard.</summary>
public class StartTests : GameTest
{
	[Fact]
	public void MainMenuStartReachesTheLevelScreenWithLevelOnePlayable()
	{
		OpenLevelScreen();
		Assert.Equal(1, Count("image level_open"));
		// One open and nineteen locked icons make twenty levels on the first page.
		Assert.Equal(19, Count("image level_locked"));
	}

	[Fact]
	public void MainMenuShopBuysBombsAndStartsTheGame()
	{
		PlayerPrefs.SetInt(Const.KEY_TOTAL_COIN, 350);
		Engine.LoadScene("LevelMain");
		Engine.Frame();
		foreach (string method in new string[] { "OnOpenShop", "AddBombA", "AddBombB", "AddBombC" }) {
			Send("MainMenu", method);
		}
		// 350 coins less the three bombs chosen leaves 50; the coins themselves are only spent
		// when the purchase is made.
		Assert.Equal("50", Find<UILabel>("TotalCoin").text);
		Send("MainMenu", "OnShopBuy");
		Assert.True(RunUntil(() => Engine.SceneName == "LevelSelect", 1));
		Assert.Equal(50, PlayerPrefs.GetInt(Const.KEY_TOTAL_COIN, 0));
		Assert.Equal(1, PlayerPrefs.GetInt(Const.KEY_BOMB_CROSS, 0));
		Assert.Equal(1, PlayerPrefs.GetInt(Const.KEY_BOMB_XX, 0));
		Assert.Equal(0, PlayerPrefs.GetInt(Const.KEY_BOMB_3H3V, 0));
	}

	[Fact]
	public void MainMenuSwitchesExitDialogAndActivityCallbacks()
	{
		// Loading the menu twice shows that the music and its saved flag stay on across visits.
		for (int start = 0; start < 2; start++) {
			Engine.LoadScene("LevelMain");
			Engine.Frame();
			Assert.True(Find<AudioSource>("MainMenu").isPlaying);
			Assert.Equal(1, PlayerPrefs.GetInt("isMutedBg"));
		}
		Send("MainMenu", "OnMuteActivate", true);
		Send("MainMenu", "OnMuteActivate2", true);
		Engine.LoadScene("LevelMain");
		Engine.Frame();
		Assert.False(Find<AudioSource>("MainMenu").isPlaying);
		Assert.Equal(0, PlayerPrefs.GetInt("isMutedBg"));
		Assert.Equal(1, PlayerPrefs.GetInt("isMuted"));
		Send("MainMenu", "UpdateGoogleLoginButton", "yes");
		// A "yes" from the platform greys the Google+ button and disables it.
		Assert.Equal("index_button_google+gray", Find<UISprite>("Background").spriteName);
		Assert.False(Find<UIButton>("Button-GooglePlus").isEnabled);
		Send("MainMenu", "ExitDialogShow");
		Assert.Null(GameObject.Find("Group-MainButtons"));
		Send("MainMenu", "DialogOnContinue");
		Assert.NotNull(GameObject.Find("Group-MainButtons"));
		Send("MainMenu", "DialogOnExit");
		Assert.True(Engine.HasQuit);
	}

	[Fact]
	public void LevelScreenPagesTakesWallCoinsAndGoesBack()
	{
		OpenLevelScreen();
		Engine.PressKey(KeyCode.RightArrow);
		Engine.Run(2);
		Assert.Equal(1, LevelManager.currentSubLevelPage);
		Send("LevelManager", "GetIntegral", "50");
		Assert.Equal(50, PlayerPrefs.GetInt(Const.KEY_TOTAL_COIN, 0));
		// The back button is found among the recorded GUI calls by its image name.
		ClickGui(GUI.calls.Single(c => c.Contains("back_button")));
		Assert.True(RunUntil(() => Engine.SceneName == "LevelMain", 1));
	}

	[Fact]
	public void LevelTapAndSureReachTheGameWithTheBombsBought()
	{
		PlayerPrefs.SetInt(Const.KEY_TOTAL_COIN, 500);
		OpenLevelScreen();
		TapLevel(0, 1, 3);
		// Coins from the free-coins wall leave the bombs already chosen paid for.
		Send("LevelManager", "GetIntegral", "30");
		Engine.Frame();
		ClickShopButton(0);
		WaitForBoard();
		Assert.Equal(0, LoadingController.gameStatus.currentLevel);
		// 500 coins, less 100 and 300 for the two bombs chosen, plus the 30 from the wall, gives
		// 130.
		Assert.Equal(500 - 100 - 300 + 30, PlayerPrefs.GetInt(Const.KEY_TOTAL_COIN, 0));
		SpriteBun[] buns = BunTableController.Instance.gameLogic.BunGrid.Cast<SpriteBun>().Where(b => b != null).ToArray();
		Assert.Single(buns, b => b.Type == BunType.BombCross);
		Assert.Single(buns, b => b.Type == BunType.Bomb3H3V);
		// A bomb placed on the board is taken from the saved count, so none is left.
		Assert.Equal(0, PlayerPrefs.GetInt(Const.KEY_BOMB_CROSS, -1));
	}

	[Fact]
	public void StageClearShowsItsStarsAndUnlocksTheNextLevel()
	{
		OpenLevelScreen();
		TapLevel(0, 0);
		WaitForBoard();
		ClearStage();
		Assert.Equal("star3", Find<UISprite>("LabelStar3").spriteName);
		// 30 for the clear and 20 for the experience level it reached.
		Assert.Equal(30 + 20, PlayerPrefs.GetInt(Const.KEY_TOTAL_COIN, 0));
		Assert.Equal("2", PlayerPrefs.GetString(Const.KEY_LEVEL));
		// The first clear makes this stage's score the top score.
		Assert.Equal(LoadingController.gameStatus.totalScore.ToString(), PlayerPrefs.GetString(Const.KEY_TOP_SCORE));
		Engine.Run(3.5f);
		Assert.Equal(Vector3.one, GameObject.Find("StarLabel").transform.localScale);
		Send("GameLevel", "OnStageClearDialogGotoMainMenu");
		Assert.True(RunUntil(() => Engine.SceneName == "LevelSelect", 1));
		Engine.Run(0.2f);
		Assert.Equal(2, Count("image level_open"));
		// Counting "image star " finds the three stars shown for level one.
		Assert.Equal(3, Count("image star "));
		Assert.Equal("0", PlayerPrefs.GetString("lastplay"));
	}

	[Fact]
	public void LevelScreenOpensOnThePageOfTheLastPlayedLevel()
	{
		PlayerPrefs.SetString("lastplay", "45");
		OpenLevelScreen();
		Engine.Run(2);
		// lastplay counts from 0; at twenty levels to a page, level 45 falls on page 2 (45 / 20 =
		// 2), and the row has moved two screen widths left.
		Assert.Equal(2, LevelManager.currentSubLevelPage);
		Assert.Equal(LevelManager.startSubLevelLeft - 2 * Screen.width, LevelManager.currentSubLevelLeft, 0);
	}

	[Fact]
	public void PauseStopsTheClockAndContinueResumesIt()
	{
		StartGame();
		Send("Button_ShowMenu", "OnClick");
		float paused = UserDataController.Instance.timeRemain;
		Engine.Run(1);
		Assert.Equal(paused, UserDataController.Instance.timeRemain);
		Assert.Equal(PlayStatus.Pause, LoadingController.gameStatus.playStatus);
		Send("Button-Continue-CloseX", "OnClick");
		Engine.Run(1);
		Assert.Null(GameObject.Find("Panel-PopupMenu"));
		// After Continue, one second of play should take about one second off the clock.
		Assert.InRange(UserDataController.Instance.timeRemain, paused - 1.1f, paused - 0.9f);
	}

	[Fact]
	public void GameOverAwardsFiveCoinsAndReplayStartsTheLevelAgain()
	{
		StartGame();
		UserDataController.Instance.timeRemain = 0;
		Assert.True(RunUntil(() => GameObject.Find("Panel-GameOver") != null, 20));
		Assert.Equal(5, PlayerPrefs.GetInt(Const.KEY_TOTAL_COIN, 0));
		Send("GameLevel", "OnOverDialogGotoRePlay");
		Engine.Run(0.1f);
		WaitForBoard();
		Assert.Equal(0, LoadingController.gameStatus.currentLevel);
		// The replay restores a fresh clock in the level's range, not the zero it ended on.
		Assert.InRange(UserDataController.Instance.timeRemain, 100, 120);
	}

	[Fact]
	public void LeaderboardShowsTheNowRow()
	{
		LoadingController.gameStatus.totalScore = 1234;
		Engine.LoadScene("OverMenu");
		Engine.Frame();
		Transform now = GameObject.Find("RecordList").transform.Find("RecordItem");
		// The current game's score shows in the extra "Now" row, separate from the ranked rows.
		Assert.Equal("Now", now.Find("Label-Item-No").GetComponent<UILabel>().text);
		Assert.Equal("1234", now.Find("Label-Item-ScoreLevel").GetComponent<UILabel>().text);
	}
}
