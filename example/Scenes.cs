/*
 * Registers one builder for each scene name with the engine; each builder creates GameObjects,
 * attaches components and fills their public fields in code. Make and Add create objects,
 * optionally parented or inactive. Art and Arts supply blank textures, and Prefab passes a new
 * object through Engine.Prefab. The game scene is the largest: it wires one set of stage-clear
 * objects into both GameLevelController and SuccessDialogLogic, builds the bun table with its
 * prefabs, and puts the label bar under an anchor tied to the front camera.
 */
using UnityEngine;

/// <summary>
/// Builds in code what each scene holds, as the Unity editor would: the objects, their components
/// and the fields set in the inspector, with blank placeholder art.
/// </summary>
public static class Scenes
{
	public static void Register()
	{
		// These are the names LoadScene accepts, both from Program and from the game's own loads,
		// such as LevelStart's "Loading".
		Engine.RegisterScene("LevelMain", BuildMainMenu);
		// Loading holds only its controller; LevelStart sets LoadingController.targetSceneName
		// before loading it.
		Engine.RegisterScene("Loading", delegate { Make("Loading").AddComponent<LoadingController>(); });
		Engine.RegisterScene("LevelSelect", BuildLevelSelect);
		Engine.RegisterScene("EasyClixClassic", BuildGame);
		Engine.RegisterScene("OverMenu", BuildLeaderboard);
	}

	/// <summary>
	/// With no parent the object sits at the scene root; the parent is set before SetActive.
	/// </summary>
	static GameObject Make(string name, GameObject parent = null, bool active = true)
	{
		GameObject go = new GameObject(name);
		if (parent != null) {
			go.transform.parent = parent.transform;
		}
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// Each call makes a new object of its own, so two Adds never share an object; to put several
	/// components on one object, use Make then AddComponent.
	/// </summary>
	static T Add<T>(string name, GameObject parent = null) where T : Component
	{
		return Make(name, parent).AddComponent<T>();
	}

	/// <summary>
	/// Only the size is set; the name stays unset unless Arts gives one.
	/// </summary>
	static Texture2D Art(int width, int height) { return new Texture2D(width, height); }

	/// <summary>Placeholders, named when the screen should show them: `show` prints named images.</summary>
	static Texture2D[] Arts(int count, int width, int height, params string[] names)
	{
		Texture2D[] arts = new Texture2D[count];
		for (int i = 0; i < count; i++) {
			arts[i] = Art(width, height);
			// Example: Arts(2, 40, 40, "star", "star_grey") names both, while Arts(3, 120, 120)
			// leaves all three null; names past count are ignored.
			arts[i].name = i < names.Length ? names[i] : null;
		}
		return arts;
	}

	/// <summary>A button whose click shows (Forward) or hides (Reverse) a panel, then calls receiver's method.</summary>
	static void PanelButton(string name, GameObject parent, GameObject panel, AnimationOrTween.Direction direction, GameObject receiver, string method)
	{
		UIButtonPlayAnimation b = Add<UIButtonPlayAnimation>(name, parent);
		// An Animation already on the panel is reused, so the pause menu's show button and its
		// close button drive the same Animation.
		b.target = panel.GetComponent<Animation>() ?? panel.AddComponent<Animation>();
		b.playDirection = direction;
		b.eventReceiver = receiver;
		b.callWhenFinished = method;
	}

	static void BuildMainMenu()
	{
		Make("Camera-NGUI3D").AddComponent<Camera>();
		Make("Camera-Main").AddComponent<Camera>();
		GameObject menu = Make("MainMenu");
		menu.AddComponent<AudioSource>();
		MainMenuController controller = menu.AddComponent<MainMenuController>();
		controller.mainButtonGroup = Make("Group-MainButtons");
		controller.miniButtonGropu = Make("Group-MiniButtons");
		controller.shop = Make("Panel-Shop");
		controller.shop.AddComponent<Animation>();
		foreach (string label in new string[] { "TotalCoin", "PriceEqual1", "PriceEqual2", "PriceEqual3" }) {
			Add<UILabel>(label, controller.shop);
		}
		controller.yesOrNoExitPanel = Make("Panel-YesOrNoExit");
		controller.googlePlusLogin = Make("Button-GooglePlus");
		controller.googlePlusLogin.AddComponent<UIButton>();
		// The sprite name sits on the child object, so show lists it under Background.
		Add<UISprite>("Background", controller.googlePlusLogin).spriteName = "index_button_google+";
		Make("Checkbox-Mute").AddComponent<UICheckbox>();
		Add<UILabel>("Label-NowTime").gameObject.AddComponent<NowTimeUILabel>();
		Add<UILabel>("Label-Fps").gameObject.AddComponent<FpsNGUI>();
		Add<Light>("Light").gameObject.AddComponent<LightAnimationEffectController>();
		UILabel title = Add<UILabel>("Label-Title");
		// Label text is what show prints for this widget.
		title.text = "Fruit";
		EffectByBinkMyColor blink = title.gameObject.AddComponent<EffectByBinkMyColor>();
		blink.blinkWithLoad = true;
		blink.gameObjectClassName = "UILabel";
	}

	static void BuildLevelSelect()
	{
		GameObject go = Make("LevelManager");
		go.AddComponent<AudioSource>();
		LevelManager m = go.AddComponent<LevelManager>();
		m.skin = new GUISkin();
		m.skin480 = new GUISkin();
		m.backgrounds = Arts(1, 480, 800);
		m.shopShadeBackground = Art(400, 533);
		m.coinBarBackground = Art(320, 80);
		m.coinBarXTxture = Art(32, 32);
		m.coinBarCoin = Art(64, 64);
		m.shopBackground = Art(560, 800);
		m.shopTitle = Art(320, 80);
		m.shopCoin = Art(48, 48);
		m.shopCoins = Art(64, 64);
		m.shopSure = Art(320, 120);
		m.addBombIcon = Art(120, 120);
		m.integralButton = Art(200, 80);
		m.bombIcons = Arts(3, 120, 120);
		m.shopNumber = Arts(10, 40, 50);
		// The digit icons 0 to 9 and '/', the two star states and the locked and open sub-level
		// icons get names; the background, bomb, shop digit and page icons stay unnamed.
		m.levelIcons = Arts(11, 40, 50, "0", "1", "2", "3", "4", "5", "6", "7", "8", "9", "/");
		m.starIcons = Arts(2, 40, 40, "star", "star_grey");
		m.sublevelIcons = Arts(2, 100, 100, "level_locked", "level_open");
		m.pageIcons = Arts(2, 40, 20);
		m.BackButton = Art(80, 80);
		m.BigStar = Art(80, 80);
		m.audioClip = new AudioClip();
	}

	static GameObject Prefab(string name)
	{
		// Callers add components to what this returns.
		return Engine.Prefab(new GameObject(name));
	}

	static void BuildGame()
	{
		// UserDataController starts first: GameLevelController.Start uses the labels it finds.
		Make("UserData").AddComponent<UserDataController>();
		Camera gameCamera = Make("Camera-Game-2D").AddComponent<Camera>();
		Camera front = Make("Camera-UIRoot3D-Front").AddComponent<Camera>();
		// The front camera is kept disabled; below it serves only as the UI anchor's camera.
		front.enabled = false;

		GameObject level = Make("GameLevel");
		GameLevelController g = level.AddComponent<GameLevelController>();
		g.gameCamera2D = gameCamera;
		g.normalBoardBottomPos = 120;

		GameObject scoreBar = Make("Panel-ScoreBar");
		Add<UILabel>("Label-TargetScoreNumber", scoreBar);
		Add<UILabel>("Label-ScoreNumber", scoreBar);
		// TimeRemainBar is a slider with a sliced sprite child named Foreground.
		Add<UISlicedSprite>("Foreground", Add<UISlider>("TimeRemainBar", scoreBar).gameObject);
		Add<UISlider>("Level-ExpValueBar", scoreBar);

		GameObject clear = Make("Panel-StageClear");
		clear.AddComponent<AudioSource>();
		GameObject grade = Make("GradeStar", clear);
		for (int i = 1; i <= 3; i++) {
			Add<UISprite>("LabelStar" + i, grade);
		}
		Make("Group-StageClear-Buttons", clear);
		g.GameWinScore = Add<UILabel>("Label-WinScore", clear);
		g.GameWinCoins = Add<UILabel>("Label-WinCoins", clear);
		g.GameWinHighScore = Add<UILabel>("Label-WinHighScore", clear);
		SuccessDialogLogic success = clear.AddComponent<SuccessDialogLogic>();
		// Each of these objects is given to both controllers, so both reach the same children of
		// the stage-clear panel.
		g.starLabel = success.starLabel = Make("StarLabel", clear);
		g.starText = success.starText = Make("StarText", clear);
		g.starTextbg = success.starTextbg = Make("StarTextBg", clear);
		g.coinLabel = success.coinLabel = Make("CoinLabel", clear);
		g.coinText = success.coinText = Make("CoinText", clear);
		g.coinTextbg = success.coinTextbg = Make("CoinTextBg", clear);
		g.highscoreLable = success.highscoreLable = Make("HighscoreLabel", clear);
		g.highscoreText = success.highscoreText = Make("HighscoreText", clear);
		g.google = success.google = Make("Google", clear);
		g.firstBtn = Add<UIButton>("Button-Rate1", clear);
		g.secondBtn = Add<UIButton>("Button-Rate2", clear);
		g.thirdBtn = Add<UIButton>("Button-Rate3", clear);
		clear.AddComponent<DialogStageClearController>();
		g.panelStageClear = clear;

		GameObject pause = Make("Panel-PopupMenu");
		g.PauseHighScore = Add<UILabel>("Label-PauseHighScore", pause);
		PanelButton("Button-Continue-CloseX", pause, pause, AnimationOrTween.Direction.Reverse, level, "OnPauseDialogHide");
		g.panelGameMenu = pause;

		GameObject over = Make("Panel-GameOver");
		Add<UILabel>("Label-CoinsInfo", Make("Group-NormalGameOver", over));
		g.GameOverHighScore = Add<UILabel>("Label-OverHighScore", over);
		over.AddComponent<DialogGameOverController>();
		g.panelGameOver = over;
		g.panelGameFinal = Make("Panel-GameFinal");

		PanelButton("Button_ShowMenu", scoreBar, pause, AnimationOrTween.Direction.Forward, level, "OnPauseClick");
		// Neither show button has a parent; the stage-clear one calls OnDialogAnimationStop on the
		// panel itself, and the game-over one names no receiver or method.
		PanelButton("Button-StageClear_Show", null, clear, AnimationOrTween.Direction.Forward, clear, "OnDialogAnimationStop");
		PanelButton("Button-GameOver_Show", null, over, AnimationOrTween.Direction.Forward, null, null);

		GameObject table = Make("BunTable");
		table.AddComponent<AudioSource>();
		BunTableController t = table.AddComponent<BunTableController>();
		t.bunPrefab = Prefab("Bun");
		t.bunPrefab.AddComponent<SpriteBun>();
		t.bunPrefab.AddComponent<tk2dSprite>();
		t.bunFramePrefab = Prefab("BunFrame");
		t.bunFramePrefab.AddComponent<SpriteBunFrame>();
		t.bunFramePrefab.AddComponent<tk2dSprite>();
		// The frame prefab gets a child board sprite besides its own sprite.
		Add<tk2dSprite>("SpriteBunBoard", t.bunFramePrefab);
		t.bunCorner = Prefab("BunCorner");
		t.bunCorner.AddComponent<tk2dSprite>();
		t.effectTypeA = Prefab("Effect");
		t.fruitBombs = new GameObject[12];
		// Twelve bomb prefabs, named FruitBomb0 to FruitBomb11.
		for (int i = 0; i < 12; i++) {
			t.fruitBombs[i] = Prefab("FruitBomb" + i);
		}

		GameObject anchor = Make("Anchor", Make("UIRoot"));
		anchor.AddComponent<UIAnchor>().uiCamera = front;
		BunLabelBarController bar = Add<BunLabelBarController>("BunLabelBar", anchor);
		bar.labelFontWithScore = Prefab("Label-Score");
		bar.labelFontWithScore.AddComponent<UILabel>();
		bar.guidTipPrefab = Prefab("GuideTip");
		bar.guidTipPrefab.AddComponent<UISprite>();
		bar.fingerPrefab = Prefab("Finger");
		bar.fingerPrefab.AddComponent<UISprite>();
		// The combo label is created inactive, unlike every other object here.
		bar.comboTip = Make("Label-Combo", null, false);
		bar.comboTip.AddComponent<UILabel>();

		Make("PreLoadSetting").AddComponent<PreLoadSetting>();
	}

	static void BuildLeaderboard()
	{
		GameObject panel = Make("Panel-Leaderboard");
		// Each leaderboard tab is a label and a button on one object.
		Add<UILabel>("Button-Leaderboard-TimeAttack", panel).gameObject.AddComponent<UIButton>();
		Add<UILabel>("Button-Leaderboard-Nightmare", panel).gameObject.AddComponent<UIButton>();
		PanelLeaderboardController p = panel.AddComponent<PanelLeaderboardController>();
		p.recordListRoot = Make("RecordList", panel);
		// The row template carries four named labels and then its RecordItemController.
		p.prefabByItem = Prefab("RecordItem");
		foreach (string label in new string[] { "Label-Item-No", "Label-Item-Name", "Label-Item-ScoreLevel", "Label-Item-Date" }) {
			Add<UILabel>(label, p.prefabByItem);
		}
		p.prefabByItem.AddComponent<RecordItemController>();
	}
}
