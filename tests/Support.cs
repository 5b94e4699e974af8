using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test gets its own data folder, the example's scenes and a clean error list.</summary>
public abstract class GameTest
{
	protected GameTest()
	{
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "fruit-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Application.persistentDataPath);
		Screen.SetResolution(480, 800, true);
		UnityEngine.Random.seed = 1;
		Engine.Errors.Clear();
		Engine.HasQuit = false;
		Scenes.Register();
		LevelManager.subLevelsUnlocked = new int[] { 1, 1, 1 };
		LoadingController.gameStatus = new GameStatus();
	}

	/// <summary>A typed line of the example, such as "click 75 682".</summary>
	protected static void Type(string line) { Program.Run(line.Split(' ')); }

	protected static int Count(string guiCall) { return GUI.calls.Count(c => c.StartsWith(guiCall)); }

	/// <summary>From the main menu's start to the level screen.</summary>
	protected static void OpenLevelScreen()
	{
		Engine.LoadScene("LevelMain");
		Engine.Frame();
		Send("MainMenu", "OnGameStart");
		Assert.True(RunUntil(() => Engine.SceneName == "LevelSelect", 1));
		Engine.Run(0.5f);
	}

	/// <summary>Taps level index on the first page, then the shop's buttons: 0 is "sure", 1 to 3 buy a bomb.</summary>
	protected static void TapLevel(int index, params int[] shopButtons)
	{
		float w = LevelManager.subLevelButtonWidth;
		float x = LevelManager.currentSubLevelLeft + (LevelManager.dX + w) * (index % 4) + w / 2;
		float y = Screen.height * 0.06f + (LevelManager.dY + w) * (index / 4) + LevelManager.dY + w / 2;
		Type("click " + x + " " + (Screen.height - y));
		Engine.Frame();
		foreach (int b in shopButtons)
			ClickShopButton(b);
	}

	/// <summary>Clicks a button of the level screen's shop: 0 is "sure", 1 to 3 add bomb A, B or C.</summary>
	protected static void ClickShopButton(int b)
	{
		ClickGui(GUI.calls.SkipWhile(c => !c.Contains("back_button")).Where(c => c.Contains("trans_button")).ElementAt(b));
		Engine.Run(0.1f);
	}

	/// <summary>Clicks inside the rectangle of a GUI call of the last frame.</summary>
	protected static void ClickGui(string call)
	{
		string[] r = Regex.Matches(call, @"-?\d+").Select(m => m.Value).ToArray();
		Type("click " + (int.Parse(r[0]) + 5) + " " + (Screen.height - int.Parse(r[1]) - 5));
	}

	/// <summary>Runs until the board is filled and settled and the game accepts touches.</summary>
	protected static void WaitForBoard()
	{
		Assert.True(RunUntil(() => Engine.SceneName == "EasyClixClassic" && LoadingController.gameStatus.playStatus == PlayStatus.Play && Settled(), 10));
	}

	protected static bool Settled()
	{
		BunTableController t = BunTableController.Instance;
		for (int c = 0; c < t.normalGridColumnCount; c++) {
			for (int r = 0; r < BunTableController.normalGridRowCount; r++) {
				if (t.gameLogic.BunGrid[c, r].Status != BunState.Yes) {
					return false;
				}
			}
		}
		return true;
	}

	/// <summary>Starts the game scene on level 0 and waits for its board.</summary>
	protected static void StartGame()
	{
		LoadingController.targetSceneName = "EasyClixClassic";
		Engine.LoadScene("Loading");
		WaitForBoard();
	}

	/// <summary>Reaches the target score; the game ends in a stage clear on the next frames.</summary>
	protected static void ClearStage()
	{
		LoadingController.gameStatus.totalScore = UserDataController.Instance.GameLevelScore;
		UserDataController.Instance.UpdateScoreInfo();
		Engine.Run(0.5f);
	}

	/// <summary>Builds and loads a scene of the test's own.</summary>
	protected static void Build(Action build)
	{
		Engine.RegisterScene("Test", build);
		Engine.LoadScene("Test");
	}

	protected static T Find<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }

	protected static void Send(string name, string method, object arg = null) { GameObject.Find(name).SendMessage(method, arg); }

	/// <summary>Runs frames until the condition holds, for at most the given game seconds.</summary>
	protected static bool RunUntil(Func<bool> condition, float seconds = 10)
	{
		for (int i = 0; i < seconds * 60 && !condition(); i++) {
			Engine.Frame();
		}
		return condition();
	}
}
