/*
 * Reads commands from standard input, one line at a time split on spaces, and runs each one until
 * input ends or the game quits. wait advances time. click and drag play a mouse press over three
 * frames. key presses a key for one frame. send calls a method on a named active object. show
 * prints the widgets, the board and the recorded gui calls. prefs prints the stored preferences.
 * Numbers are parsed in the invariant culture.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Does the host's part: registers the scenes, starts the main menu and turns typed lines into
/// frames and input. An optional argument names the folder for saved data.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		// Float formatting and parsing then use '.' whatever the machine's locale, so output and
		// saved numbers look the same everywhere.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		if (args.Length > 0) {
			// Saved data goes under this folder; with no argument the default path is kept.
			Application.persistentDataPath = args[0];
		}
		Scenes.Register();
		Engine.LoadScene("LevelMain");
		string line;
		while (!Engine.HasQuit && (line = Console.ReadLine()) != null) {
			string[] w = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length > 0) {
				Run(w);
			}
		}
	}

	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	public static void Run(string[] w)
	{
		// A command with too few words throws IndexOutOfRangeException, which nothing here
		// catches.
		switch (w[0]) {
		case "wait":
			Engine.Run(F(w[1]));
			break;
		case "click":
			Press(new Vector2(F(w[1]), F(w[2])), new Vector2(F(w[1]), F(w[2])));
			break;
		case "drag":
			Press(new Vector2(F(w[1]), F(w[2])), new Vector2(F(w[3]), F(w[4])));
			break;
		case "key":
			Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1]));
			Engine.Frame();
			break;
		case "send":
			GameObject go = GameObject.Find(w[1]);
			if (go == null) {
				Console.WriteLine("no active object " + w[1]);
			} else {
				// A fourth word "true" or "false" becomes a bool and any other word stays a
				// string; with no fourth word the method gets null.
				go.SendMessage(w[2], w.Length < 4 ? null : w[3] == "true" ? true : w[3] == "false" ? (object)false : w[3]);
			}
			break;
		case "show":
			Show();
			break;
		case "prefs":
			foreach (KeyValuePair<string, object> kv in PlayerPrefs.All) {
				Console.WriteLine(kv.Key + " = " + kv.Value);
			}
			break;
		default:
			Console.WriteLine("unknown command " + w[0]);
			break;
		}
	}

	static void Press(Vector2 from, Vector2 to)
	{
		// Down at from, move to to while held, then release at to, one frame each; click passes
		// the same point twice.
		Engine.SetMouse(from, true);
		Engine.Frame();
		Engine.SetMouse(to, true);
		Engine.Frame();
		Engine.SetMouse(to, false);
		Engine.Frame();
	}

	static void Show()
	{
		Console.WriteLine("scene " + Engine.SceneName);
		foreach (UIWidget w in UnityEngine.Object.FindObjectsOfType<UIWidget>()) {
			UILabel label = w as UILabel;
			UISprite sprite = w as UISprite;
			Console.WriteLine("  " + w.name + ": " + (label != null ? label.text : sprite != null ? sprite.spriteName : string.Empty));
		}
		BunTableController table = BunTableController.Instance;
		if (table != null && UserDataController.Instance != null) {
			GameLogic logic = table.gameLogic;
			// Rows print top first; each cell shows its fruit sprite name, or - when there is
			// none, and its screen position rounded to whole pixels.
			for (int r = BunTableController.normalGridRowCount - 1; r >= 0; r--) {
				string row = "  ";
				for (int c = 0; c < table.normalGridColumnCount; c++) {
					SpriteBun bun = logic.BunGrid[c, r];
					Vector3 p = GameLevelController.Instance.GameCamera.WorldToScreenPoint(logic.GridPos[c, r]);
					row += string.Format("{0}@{1:F0},{2:F0} ", bun == null || bun.BunSprite == null ? "-" : bun.BunSprite.SpriteName, p.x, p.y);
				}
				Console.WriteLine(row);
			}
			Console.WriteLine(string.Format("  score {0} time {1:F1} target {2}", LoadingController.gameStatus.totalScore, UserDataController.Instance.timeRemain, UserDataController.Instance.GameLevelScore));
		}
		foreach (string call in GUI.calls) {
			Console.WriteLine("  gui " + call);
		}
	}
}
