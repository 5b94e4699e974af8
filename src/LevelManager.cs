/*
 * Runs a Unity level-select screen with a grid of sub-level tiles, a coin bar, and a popup shop
 * for buying three kinds of bomb. Start reads the coin balance from PlayerPrefs, sets the audio
 * state, derives a scale from the screen width and builds every shop view. The static LoadSubLevel
 * fills shared static grid state (unlocked counts, star counts, page count, tile sizes), which
 * Update reads for paging and OnGUI reads for drawing. Clicking a clickable tile opens the shop,
 * whose buttons all go through OnButtonClickHandle. Confirming saves coins and bought bombs to
 * PlayerPrefs, then loads the game scene through the "Loading" scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelManager : MonoBehaviour {
	/// <summary>
	/// Reference width for realScale. A 960-pixel-wide screen gives realScale 2, so every shop
	/// texture is drawn at twice its factor-scaled size.
	/// </summary>
	public float orginalTargetDeviceWidth = 480f;
	private float realScale = 1f;
	/// <summary>
	/// Coin prices of the three bombs. A purchase goes through only when the price is no more than
	/// totalCoin.
	/// </summary>
	private int BOMB_A_PRICE = 100;
	private int BOMB_B_PRICE = 200;
	private int BOMB_C_PRICE = 300;
	public GUISkin skin, skin480;
	public Texture2D[] backgrounds;
	/// <summary>
	/// Set to SubLevel by LoadSubLevel. Update handles paging input only in SubLevel, and OnDraw
	/// draws the grid and coin bar for every value except Null.
	/// </summary>
	public static ChooseLevel currentChoose;
	/// <summary>
	/// Zero-based index of the tile last clicked. The shop's confirm button passes it to StartGame.
	/// </summary>
	private int levelIndex;
	//----------------------------------------------------------------
	public Texture2D shopShadeBackground, coinBarBackground, coinBarXTxture, coinBarCoin;
	public Texture2D shopBackground, shopTitle, shopCoin, shopCoins, shopSure, addBombIcon, integralButton;
	public Texture2D[] bombIcons, shopNumber;
	private Rect shopBackgroundRect = new Rect();
	private Rect shopTitleRect = new Rect();
	private Rect shopSureRect = new Rect();
	//----------------------------------------------------------------
	private int totalCoin, bombANum, bombBNum, bombCNum;
	private GuiLinearLayout shopPrice1, shopPrice2, shopPrice3, shopCoinTotal, 
							shopBmobNumberA, shopBmobNumberB, shopBmobNumberC;
	private GuiView shopShadeBg, coinBar, shopBgView, shopTitleView, shopBombViewA, shopBombViewB, shopBombViewC;
	private GuiButton shopSureButton;
	private GuiLinearLayout totalCoinBar;
	private GuiLinearLayout chartLayout1, chartLayout2, chartLayout3;
	private GuiButton addBombButtonA, addBombButtonB, addBombButtonC, freeButton;
	private int[] cartPrice = new int[3];
	private GuiButton[] chartsArray = new GuiButton[3];
	private float top = 20f;
	/// <summary>
	/// False while the shop is open, which stops Update from calling InputHandleInSubLevels. Set
	/// false on a tile click and back to true by Escape.
	/// </summary>
	private bool isTouch = true;//处于点击状态
	
	public Texture2D[] levelIcons;
	public Texture2D[] starIcons;
	private float startLeft;
	/// <summary>
	/// Shop popup visibility. While true, grid tiles ignore clicks and Escape closes the popup
	/// instead of leaving the scene.
	/// </summary>
	private bool isShowingBox;
	/// <summary>
	/// Selects which subLevelsUnlocked entry decides whether tile numbers are drawn, and is handed
	/// to LoadingController.paramInt when a game starts.
	/// </summary>
	public static int clickedLevel;
	/// <summary>
	/// One star count per tile index, rebuilt from "Star_Number" by LoadSubLevel. A tile whose
	/// index is past the end of the list shows no stars.
	/// </summary>
	public static List<int> starNumbers = new List<int> ();
	public AudioClip audioClip;
	
	public float volume = 1f;
	public float pitch = 1f;
	private float touchTime;
	/// <summary>
	/// Stays false until "lastplay" parses, so Update retries the initial scroll every frame until
	/// it succeeds.
	/// </summary>
	private bool isDefaultScrolled;
	/// <summary>
	/// isNewGameStart makes StartGame start its coroutine once. isBackGame silences BackButtonSound
	/// after the first back press.
	/// </summary>
	private bool isNewGameStart, isBackGame;
	
	/// <summary>
	/// Unlocked sub-level count per parent level. LoadSubLevel can raise each entry from saved data
	/// but never lowers it.
	/// </summary>
	public static int[] subLevelsUnlocked = new int[] { 1, 1, 1 };//已经解锁的小关卡
	/// <summary>
	/// Tile count per parent level, copied into numberSubLevelItems by LoadSubLevel.
	/// </summary>
	public static int[] maxSubLevels = new int[] { 180, 180, 180};//每一个关卡的小关卡的数量
	public Texture2D[] sublevelIcons;
	public Texture2D[] pageIcons;
	public Texture2D BackButton;
	public Texture2D BigStar;
	
	/// <summary>
	/// Four tiles per row times five rows gives 20 tiles per page, the same 20 that Update divides
	/// "lastplay" by.
	/// </summary>
	public static int numberItemPerRow = 4;
	public static int numberRowPerPage = 5;
	public static int numberSubLevelItems = 280;
	public static float subLevelButtonWidth;
	
	public static int numberSubLevelPages;
	/// <summary>
	/// Pages sit side by side one screen width apart. currentSubLevelLeft is page 0's drawn x, and
	/// ScrollPage eases it toward nextSubLevelLeft, the target.
	/// </summary>
	public static int currentSubLevelPage = 0;
	public static float currentSubLevelLeft;
	public static float startSubLevelLeft;
	public static bool isMovingSubLevel = false;
	public static float nextSubLevelLeft;
	public static float dY;
	public static float dX;
	
	/// <summary>
	/// x positions of the first touch at Began and at Ended. A difference above 30 pixels counts as
	/// a swipe.
	/// </summary>
	private float touchBeginX;
	private float touchEndX;
	/// <summary>
	/// Indexes 0 to n-1 of the tiles that can be clicked, where n is the parent level's unlocked
	/// count.
	/// </summary>
	public static List<int> tmpUnlockedSubLevel = new List<int>();
	public static int totalStars = 0;
	//----------------------------------------------------------------
	private string TAG_SHOP_SURE = "sure";
	private string TAG_SHOP_BMOBA = "bmob_a";
	private string TAG_SHOP_BMOBB = "bmob_b";
	private string TAG_SHOP_BMOBC = "bmob_c";
	private string TAG_SHOP_INTEGRAL = "integral";
	private string TAG_SHOP_DOUBLE = CoinDbo.KEY_TOOL_DOUBLE;
	private string TAG_SHOP_ADD_STEP = CoinDbo.KEY_TOOL_STEP;
	private string TAG_SHOP_BOMB = CoinDbo.KEY_TOOL_BOMB;
	private string TAG_SHOP_THUNDER = CoinDbo.KEY_TOOL_THUNDER;
	private string TAG_SHOP_BALLOON = CoinDbo.KEY_TOOL_BALLOON;
	private string TAG_SHOP_BULLDOZER = CoinDbo.KEY_TOOL_BULLDOZER;
	//----------------------------------------------------------------
	void Start () {
		// PublicParamStart must run before ShopParamStart because every shop size uses realScale,
		// and totalCoin must be read first because the coin bar and shop total are built from it.
		LoadingController.currentCoinBuyUse = 0;
		// A missing key reads as 0 coins.
		totalCoin = PlayerPrefs.GetInt(Const.KEY_TOTAL_COIN, 0);
		SoundMusicStart();
		PublicParamStart();
		ShopParamStart();
	}
	
	private void OnGUI() {
		OnGUISkinChoose();
		OnDraw();
	}
	
	void Update() {
		if (!isDefaultScrolled) {
			try {
				// "lastplay" divided by 20 is passed to ScrollPage as a direction added to the
				// current page, then clamped. For example, "45" gives 2, so the view moves two
				// pages forward. A parse failure leaves isDefaultScrolled false, so the next frame
				// retries.
				int currentLastPlayLevel = int.Parse(PlayerPrefs.GetString("lastplay", "0"));
				ScrollPage(currentLastPlayLevel / 20);
				isDefaultScrolled = true;
			} catch (Exception) {
			}
		}
		
		// InputHandleInSubLevels calls ScrollPage every frame, even with no input, so the page
		// easing advances only on frames where this branch runs.
		if (currentChoose == ChooseLevel.SubLevel && isTouch) {
			InputHandleInSubLevels();
		}
		
		// With the shop closed, Escape loads "Loading" with "LevelMain" as its target. With the
		// shop open, it only closes the popup and restores input, leaving bought bombs and the
		// spent balance in the working totals.
		if (Input.GetKeyDown(KeyCode.Escape)) {
			Debug.Log("ESC");
			if (!isShowingBox) {
				LoadingController.targetSceneName = "LevelMain";
	        	Application.LoadLevel("Loading");
			} else {
				isTouch = true;
				isShowingBox = false;
				Debug.Log("ESC false");
			}
		}
	}
	
	/**
	* 背景播放音乐函数start
	*/
	private void SoundMusicStart() {
		// "isMutedBg" equal to 1 plays the background audio. A missing key reads 0, which pauses
		// it.
		if (PlayerPrefs.GetInt("isMutedBg") == 1) {
			audio.Play();
		} else {
			audio.Pause();
		}
		
		// "isMuted" equal to 0, or missing, gives full volume to button sounds; any other value
		// gives 0.
		if (PlayerPrefs.GetInt("isMuted") == 0) {
			volume = 1f;
		} else {
			volume = 0f; 
		}
	}
	
	private void ButtonSound() {
		NGUITools.PlaySound(audioClip, volume, pitch);
	}
	/******SoundMusicStart()end******/
	
	private void PublicParamStart() {
		// For example, a 720-wide screen gives 720 / 480 = 1.5.
		realScale = Screen.width / orginalTargetDeviceWidth;
	}
	
	private void ShopParamStart() {
		// Each shop view is its texture size times realScale times a fixed factor. Positions are
		// chained: title from the background, first row from the title, each next row from the
		// previous add button's bottom, and the total and free button from the third row. Resizing
		// one view therefore moves everything below it.
		shopShadeBg = new GuiView(shopShadeBackground.width * realScale * 1.2f, shopShadeBackground.height * realScale * 1.5f);
		shopShadeBg.Bacground = shopShadeBackground;
		
		coinBar = new GuiView(coinBarBackground.width * realScale * 0.75f, coinBarBackground.height * realScale * 0.65f);
		coinBar.Bacground = coinBarBackground;
		coinBar.ReDraw(0f, 0f);
		// Must come after coinBar is assigned, because CreateCoinBar reads coinBar.Height to
		// centre its icons vertically.
		totalCoinBar = CreateCoinBar(0f, 0f - Screen.height * 0.005f, totalCoin);
		
		shopBgView = new GuiView(shopBackground.width * realScale * 0.75f, shopBackground.height * realScale * 0.75f);
		shopBgView.Bacground = shopBackground;
		// Centres the shop background on screen. The title and confirm button are placed from its
		// edges, nudged right by 1% of screen width.
		shopBgView.ReDraw((Screen.width - shopBgView.Width) / 2, (Screen.height - shopBgView.Height) / 2);
		
		shopTitleView = new GuiView(shopTitle.width * realScale * 0.75f, shopTitle.height * realScale * 0.75f);
		shopTitleView.Bacground = shopTitle;
		shopTitleView.ReDraw(shopBgView.Left + (shopBgView.Width - shopTitleView.Width) / 2 + Screen.width * 0.01f, shopBgView.Top + shopTitleView.Height / 4);
		
		shopSureButton = new GuiButton(shopSure.width * realScale * 0.45f, shopSure.height * realScale * 0.45f);
		shopSureButton.ReDraw(shopBgView.Left + (shopBgView.Width - shopSureButton.Width) / 2 + Screen.width * 0.01f, shopBgView.Bottom - shopSureButton.Height * 1.25f);
		shopSureButton.Bacground = shopSure;
		shopSureButton.Tag = TAG_SHOP_SURE;
		shopSureButton.OnClick += new GuiButton.OnClickListener(OnButtonClickHandle);
		
		// Each row is a layout at 22% of screen width inside the background, holding one tagged
		// bomb icon. The tag is looked up again so the price can be placed at the icon's right
		// edge and the add button a further 30% of screen width along.
		chartLayout1 = new GuiLinearLayout(shopBgView.Left + Screen.width * 0.22f, shopTitleView.Bottom + Screen.height * 0.02f);
		chartLayout1.addView(CreateChartView("cart1", bombIcons[0], bombIcons[0].width * realScale * 0.5f, bombIcons[0].height * realScale * 0.5f));
		GuiView firstView = chartLayout1.findViewByTag("cart1");
		shopPrice1 = CreatePriceView(firstView.Right, firstView.Top + Screen.height * 0.02f, BOMB_A_PRICE);
		addBombButtonA = new GuiButton(addBombIcon.width * realScale * 0.45f, addBombIcon.height * realScale * 0.45f);
		addBombButtonA.ReDraw(firstView.Right + Screen.width * 0.3f, firstView.Top);
		addBombButtonA.Bacground = addBombIcon;
		addBombButtonA.Tag = TAG_SHOP_BMOBA;
		addBombButtonA.OnClick += new GuiButton.OnClickListener(OnButtonClickHandle);
		// The bought-count digits sit at the row's left, just above the add button's bottom. They
		// are rebuilt on every purchase because digit views are fixed at creation.
		shopBmobNumberA = CreateNumberView(shopBgView.Left + Screen.width * 0.22f, 
					addBombButtonA.Bottom - Screen.height * 0.04f, bombANum);
		
		chartLayout2 = new GuiLinearLayout(shopBgView.Left + Screen.width * 0.22f, addBombButtonA.Bottom + Screen.height * 0.015f);
		chartLayout2.addView(CreateChartView("cart2", bombIcons[1], bombIcons[1].width * realScale * 0.5f, bombIcons[1].height * realScale * 0.5f));
		GuiView secondView = chartLayout2.findViewByTag("cart2");
		shopPrice2 = CreatePriceView(secondView.Right, secondView.Top + Screen.height * 0.02f, BOMB_B_PRICE);
		addBombButtonB = new GuiButton(addBombIcon.width * realScale * 0.45f, addBombIcon.height * realScale * 0.45f);
		addBombButtonB.ReDraw(secondView.Right + Screen.width * 0.3f, secondView.Top);
		addBombButtonB.Bacground = addBombIcon;
		addBombButtonB.Tag = TAG_SHOP_BMOBB;
		addBombButtonB.OnClick += new GuiButton.OnClickListener(OnButtonClickHandle);
		shopBmobNumberB = CreateNumberView(shopBgView.Left + Screen.width * 0.22f, 
					addBombButtonB.Bottom - Screen.height * 0.04f, bombBNum);
		
		chartLayout3 = new GuiLinearLayout(shopBgView.Left + Screen.width * 0.22f, addBombButtonB.Bottom + Screen.height * 0.015f);
		chartLayout3.addView(CreateChartView("cart3", bombIcons[2], bombIcons[2].width * realScale * 0.5f, bombIcons[2].height * realScale * 0.5f));
		GuiView thirdView = chartLayout3.findViewByTag("cart3");
		shopPrice3 = CreatePriceView(thirdView.Right, thirdView.Top + Screen.height * 0.02f, BOMB_C_PRICE);
		addBombButtonC = new GuiButton(addBombIcon.width * realScale * 0.45f, addBombIcon.height * realScale * 0.45f);
		addBombButtonC.ReDraw(thirdView.Right + Screen.width * 0.3f, thirdView.Top);
		addBombButtonC.Bacground = addBombIcon;
		addBombButtonC.Tag = TAG_SHOP_BMOBC;
		addBombButtonC.OnClick += new GuiButton.OnClickListener(OnButtonClickHandle);
		shopBmobNumberC = CreateNumberView(shopBgView.Left + Screen.width * 0.22f, 
					addBombButtonC.Bottom - Screen.height * 0.04f, bombCNum);
		
		// The balance shown under the third row, rebuilt by purchases and by GetIntegral.
		shopCoinTotal = CreatePriceViews(shopBgView.Left + Screen.width * 0.22f, 
				addBombButtonC.Bottom + Screen.height * 0.03f, totalCoin);
		freeButton = new GuiButton(integralButton.width * realScale * 0.7f, integralButton.height * realScale * 0.7f);
		freeButton.ReDraw(addBombButtonC.Right - freeButton.Width, addBombButtonC.Bottom + Screen.height * 0.02f);
		freeButton.Bacground = integralButton;
		freeButton.Tag = TAG_SHOP_INTEGRAL;
		freeButton.OnClick += new GuiButton.OnClickListener(OnButtonClickHandle);
	}
	
	private void OnGUISkinChoose() {
		// Chosen on every OnGUI call, so screens 480 pixels wide or narrower always use skin480.
		if (Screen .width <= 480) {
			GUI.skin = skin480;
		} else {
			GUI.skin = skin;
		}
	}
	
	private void OnDraw() {
		// With Null, neither the grid nor the coin bar is drawn, but the shop still is while
		// isShowingBox is true.
		switch (currentChoose) {
		case ChooseLevel.Null:				
			break;
		default:
			DrawSubLevelButtons ();
			DrawCoinBar();
			break;
		}
		if (isShowingBox) {
			DrawShop();
		}
	}
	/****************************************
		商店
	*****************************************/
	/** Draw the shop to buy bombs */
	private void DrawShop() {
		// Saves GUI.depth, sets it to -2 for the shop, and restores it afterwards. Views are drawn
		// in order, shade first, so each later view paints over earlier ones.
		int depth = GUI.depth;
		GUI.depth = -2;
		shopShadeBg.OnDraw();
		shopBgView.OnDraw();		//底图
		shopTitleView.OnDraw();
		shopSureButton.OnDraw();	//go
		
		chartLayout1.OnDraw();
		shopPrice1.OnDraw();
		addBombButtonA.OnDraw();	//buy1
		chartLayout2.OnDraw();
		shopPrice2.OnDraw();
		addBombButtonB.OnDraw();	//buy2
		chartLayout3.OnDraw();
		shopPrice3.OnDraw();
		addBombButtonC.OnDraw();	//buy3
		
		shopCoinTotal.OnDraw();		//合计金额
		freeButton.OnDraw();		//免费按钮
		shopBmobNumberA.OnDraw();
		shopBmobNumberB.OnDraw();
		shopBmobNumberC.OnDraw();
		GUI.depth = depth;
	}
	/****************************
	 * ButtonClick Handle
	 ***************************/
	public void OnButtonClickHandle(GuiButton v, string tag) {
		// A null, empty or whitespace-only tag does nothing.
		if (tag == null || tag.Trim().Equals(string.Empty)) {
			return ;
		}
		if (tag.Equals(TAG_SHOP_SURE)) {
			ButtonSound();
			// StartGame ignores every call after the first, so repeated confirms start the game
			// once.
			StartGame(levelIndex);
		}  else if (tag.Equals(TAG_SHOP_BMOBA)) {
			// Example: with 250 coins, buying bomb B (200) leaves 50. A second press fails the 200
			// <= 50 test, so nothing changes and no sound plays. The count and total views are
			// rebuilt rather than updated.
			if (BOMB_A_PRICE <= totalCoin) {
				ButtonSound();
				bombANum++;
				shopBmobNumberA = CreateNumberView(shopBgView.Left + Screen.width * 0.22f, 
					addBombButtonA.Bottom - Screen.height * 0.04f, bombANum);
				
				totalCoin -= BOMB_A_PRICE;
				shopCoinTotal = CreatePriceViews(shopBgView.Left + Screen.width * 0.22f, 
				addBombButtonC.Bottom + Screen.height * 0.03f, totalCoin);
			}
		} else if (tag.Equals(TAG_SHOP_BMOBB)) {
			if (BOMB_B_PRICE <= totalCoin) {
				ButtonSound();
				bombBNum++;
				shopBmobNumberB = CreateNumberView(shopBgView.Left + Screen.width * 0.22f, 
					addBombButtonB.Bottom - Screen.height * 0.04f, bombBNum);
				
				totalCoin -= BOMB_B_PRICE;
				shopCoinTotal = CreatePriceViews(shopBgView.Left + Screen.width * 0.22f, 
				addBombButtonC.Bottom + Screen.height * 0.03f, totalCoin);
			}
		} else if (tag.Equals(TAG_SHOP_BMOBC)) {
			if (BOMB_C_PRICE <= totalCoin) {
				ButtonSound();
				bombCNum++;
				shopBmobNumberC = CreateNumberView(shopBgView.Left + Screen.width * 0.22f, 
					addBombButtonC.Bottom - Screen.height * 0.04f, bombCNum);
				
				totalCoin -= BOMB_C_PRICE;
				shopCoinTotal = CreatePriceViews(shopBgView.Left + Screen.width * 0.22f, 
				addBombButtonC.Bottom + Screen.height * 0.03f, totalCoin);
			}
		} else if (tag.Equals(TAG_SHOP_INTEGRAL)) {
			ButtonSound();
			// Opens the Android-side integral wall. Coins arrive later through GetIntegral.
			getIntegralWall();
		}
	}
	
	//===============================================================
	
	/** Create ProductView */
	public GuiButton CreateProductView(Texture2D texture) {
		// Button sized from its texture times realScale, routed to OnButtonClickHandle. It carries
		// no tag until one is set, and an untagged click is ignored.
		GuiButton button = new GuiButton(texture.width * realScale, texture.height * realScale);
		button.Bacground = texture;
		button.OnClick += new GuiButton.OnClickListener(OnButtonClickHandle);
		return button;
	}
	
	public GuiButton CreateProductView(Texture2D texture, float realScale) {
		GuiButton button = new GuiButton(120f, 120f);
		button.Bacground = texture;
		button.OnClick += new GuiButton.OnClickListener(OnButtonClickHandle);
		return button;
	}
	
	/// <summary>
	/// Splits price into ones (price % 100 % 10), tens ((price / 10) % 10, integer division) and
	/// hundreds (price / 100), then skips leading zeros: 7 shows "7", 40 shows "4","0", 305 shows
	/// "3","0","5". shopNumber must hold digits 0 to 9 in order, and prices of 0 to 999 keep every
	/// index in that range.
	/// </summary>
	public GuiLinearLayout CreateNumberView(float l, float t, int price) {
		GuiLinearLayout linear = new GuiLinearLayout(l, t);
		// Sizes come from the raw shopNumber[0] texture, without realScale.
		float scaleHeight = 0.4f * shopNumber[0].height;
		float scaleWidth = 0.35f * shopNumber[0].width;
		Rect margin = new Rect(0f, 0f, 0f, 0f);
		int perFirst = price % 100 % 10;
		int perSecond = Mathf.FloorToInt(price / 10) % 10;
		int perThird = Mathf.FloorToInt(price / 100);
		if (perThird > 0) {
			GuiView viewFirst = new GuiView(scaleWidth, scaleHeight);
			viewFirst.Bacground = shopNumber[perThird];
			viewFirst.Margin = margin;
			linear.addView(viewFirst);
		}
		
		if (perThird != 0 || perSecond != 0) {
			GuiView viewSecond = new GuiView(scaleWidth, scaleHeight);
			viewSecond.Bacground = shopNumber[perSecond];
			viewSecond.Margin = margin;
			linear.addView(viewSecond);
		}
		
		GuiView viewThird = new GuiView(scaleWidth, scaleHeight);
		viewThird.Bacground = shopNumber[perFirst];
		viewThird.Margin = margin;
		linear.addView(viewThird);
		return linear;
	}
	
	/** Create the single price view */
	public GuiLinearLayout CreatePriceView(float l, float t, int price) {
		// Digits are 80% of the coin icon's height and keep shopNumber[0]'s aspect ratio. For a
		// 40-pixel coin, digits are 32 high with a top margin of (40 - 32) / 2 = 4, minus 0.5% of
		// screen height. The coin is appended after the digits.
		GuiLinearLayout priceLinear = new GuiLinearLayout(l, t);
		GuiView coinView = new GuiView(shopCoin.width * realScale * 0.6f, shopCoin.height * realScale * 0.6f);
		coinView.Bacground = shopCoin;
		coinView.Margin = new Rect(1f * realScale + Screen.width * 0.03f, 0f - Screen.height * 0.005f, 0f, 0f);
		float scaleHeight = 0.8f * coinView.Height;
		float scaleWidth = 0.8f * (coinView.Height / shopNumber[0].height ) * shopNumber[0].width;
		Rect margin = new Rect(0f, (coinView.Height - scaleHeight) / 2 - Screen.height * 0.005f, 0f, 0f);
		int perFirst = price % 100 % 10;
		int perSecond = Mathf.FloorToInt(price / 10) % 10;
		int perThird = Mathf.FloorToInt(price / 100);
		if (perThird > 0) {
			GuiView viewFirst = new GuiView(scaleWidth, scaleHeight);
			viewFirst.Bacground = shopNumber[perThird];
			viewFirst.Margin = margin;
			priceLinear.addView(viewFirst);
		}
		
		if (perThird != 0 || perSecond != 0) {
			GuiView viewSecond = new GuiView(scaleWidth, scaleHeight);
			viewSecond.Bacground = shopNumber[perSecond];
			viewSecond.Margin = margin;
			priceLinear.addView(viewSecond);
		}
		
		GuiView viewThird = new GuiView(scaleWidth, scaleHeight);
		viewThird.Bacground = shopNumber[perFirst];
		viewThird.Margin = margin;
		priceLinear.addView(viewThird);
		
		priceLinear.addView(coinView);
		return priceLinear;
	}
	
	public GuiLinearLayout CreatePriceViews(float l, float t, int price) {
		// Same digit rules as CreatePriceView, but the coin icon comes first and digits are 60% of
		// its height.
		GuiLinearLayout priceLinear = new GuiLinearLayout(l, t);
		GuiView coinView = new GuiView(shopCoins.width * realScale * 0.65f, shopCoins.height * realScale * 0.65f);
		coinView.Bacground = shopCoins;
		coinView.Margin = new Rect(1f * realScale, 0f, 0f, 0f);
		priceLinear.addView(coinView);
		
		float scaleHeight = 0.6f * coinView.Height;
		float scaleWidth = 0.6f * (coinView.Height / shopNumber[0].height ) * shopNumber[0].width;
		Rect margin = new Rect(0f, (coinView.Height - scaleHeight) / 2f, 0f, 0f);
		int perFirst = price % 100 % 10;
		int perSecond = Mathf.FloorToInt(price / 10) % 10;
		int perThird = Mathf.FloorToInt(price / 100);
		if (perThird > 0) {
			GuiView viewFirst = new GuiView(scaleWidth, scaleHeight);
			viewFirst.Bacground = shopNumber[perThird];
			viewFirst.Margin = margin;
			priceLinear.addView(viewFirst);
		}
		
		if (perThird != 0 || perSecond != 0) {
			GuiView viewSecond = new GuiView(scaleWidth, scaleHeight);
			viewSecond.Bacground = shopNumber[perSecond];
			viewSecond.Margin = margin;
			priceLinear.addView(viewSecond);
		}
		
		GuiView viewThird = new GuiView(scaleWidth, scaleHeight);
		viewThird.Bacground = shopNumber[perFirst];
		viewThird.Margin = margin;
		priceLinear.addView(viewThird);
		
		return priceLinear;
	}
	
	public GuiLinearLayout CreateCoinBar(float l, float t, int total) {
		// Digits come from the decimal string of total, each char parsed to index levelIcons. A
		// negative total would put '-' through int.Parse, which throws.
		string number = string.Empty + total;
		GuiView coinView = new GuiView(coinBarCoin.width * realScale * 0.5f, coinBarCoin.height * realScale * 0.5f);
		coinView.Bacground = coinBarCoin;
		coinView.Margin = new Rect(5 * realScale, (coinBar.Height - coinView.Height) / 2f, 0, 0);
		
		float scaleHeight = 0.6f * coinView.Height;
		// Digit width keeps levelIcons[0]'s aspect ratio at half the coin icon's height scale.
		float scaleWidth = 0.5f * (coinView.Height / levelIcons[0].height) * levelIcons[0].width;
		char[] numberChars = number.ToCharArray();
		float total_width = coinView.Width + numberChars.Length * scaleWidth;
		// The x argument is computed so the coin plus all digits are centred on screen. For 1250,
		// the width is the coin width plus 4 digit widths.
		GuiLinearLayout coinBarLayout = new GuiLinearLayout((Screen.width - total_width) / 2, t);
		coinBarLayout.addView(coinView);
		
		for (int i = 0; i < numberChars.Length; i++) {
			GuiView numberView = new GuiView(scaleWidth, scaleHeight);
			numberView.Bacground = levelIcons[int.Parse(string.Empty + numberChars[i])];
			// Vertically centres each digit within coinBar's height, so coinBar must already
			// exist.
			numberView.Margin = new Rect(0f, (coinBar.Height - numberView.Height) / 2, 0, 0);
			coinBarLayout.addView(numberView);
		}
		return coinBarLayout;
	}
	
	public GuiLinearLayout CreateCoinBars(float l, float t, int total) {
		// Variant of CreateCoinBar placed at (l, t), using shopCoins and shopNumber textures with
		// digits shrunk to 90%.
		string number = string.Empty + total;
		GuiView coinView = new GuiView(shopCoins.width * realScale * 0.7f, shopCoins.height * realScale * 0.7f);
		coinView.Bacground = shopCoins;
		coinView.Margin = new Rect(5 * realScale, (coinBar.Height - coinView.Height) / 2, 0, 0);
		
		float scaleHeight = 0.5f * coinView.Height;
		float scaleWidth = 0.5f * (coinView.Height / shopNumber[0].height) * shopNumber[0].width;
		char[] numberChars = number.ToCharArray();
		GuiLinearLayout coinBarLayout = new GuiLinearLayout(l, t);
		coinBarLayout.addView(coinView);
		
		for (int i = 0; i < numberChars.Length; i++) {
			GuiView numberView = new GuiView(scaleWidth * 0.9f, scaleHeight * 0.9f);
			numberView.Bacground = shopNumber[int.Parse(string.Empty + numberChars[i])];
			numberView.Margin = new Rect(0, (coinBar.Height - numberView.Height) / 2, 0, 0);
			coinBarLayout.addView(numberView);
		}
		return coinBarLayout;
	}
	
	public GuiView CreateChartView(string tag, Texture2D texture, float width, float height) {
		GuiView chartView = new GuiView(width, height);
		chartView.Bacground = texture;
		// The tag lets findViewByTag locate this view in its layout.
		chartView.Tag = tag;
		return chartView;
	}
	
	public void DrawCoinBar() {
		// Background first, then the digit layout on top.
		coinBar.OnDraw();
		totalCoinBar.OnDraw();
	}
	
	/******************************
	* Load Sub Level of the game
	******************************/
	public static void LoadSubLevel(int parentLevel, int curLevel) {
		// A comma-separated list, one entry per parent level. "12,1,5" raises {1,1,1} to {12,1,5}.
		// subLevelsUnlocked has three slots, so the list can hold at most three entries, and a
		// non-numeric entry makes int.Parse throw.
		string subLevelsUnlockedString = PlayerPrefs.GetString("Sublevel_Unlocked");
		if (subLevelsUnlockedString != string.Empty) {
			string[] unlocks = subLevelsUnlockedString.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i < unlocks.Length; i++) {
				int num = int.Parse(unlocks[ i ]);
				if (num > subLevelsUnlocked[i]) {
					subLevelsUnlocked[i] = num;
				}
			}
		}
		
		// When present, replaces starNumbers and recomputes totalStars. When absent, the previous
		// values stay.
		string starNumbersString = PlayerPrefs.GetString("Star_Number");
		if (starNumbersString != string.Empty) {
			string[] stars = starNumbersString.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
			starNumbers.Clear();
			totalStars = 0;
			for (int i = 0; i < stars.Length; i++) {
				int num = int.Parse(stars[i]);
				starNumbers.Add(num);
				totalStars += num;
			}
		}
		
		// For 12 unlocked, the clickable tile indexes are 0 to 11.
		tmpUnlockedSubLevel.Clear();
		for (int i = 0; i < subLevelsUnlocked[parentLevel]; i++) {
			tmpUnlockedSubLevel.Add(i);
		}
		
		currentChoose = ChooseLevel.SubLevel;
		numberSubLevelItems = maxSubLevels[parentLevel];
		
		// The division is integer: 180 / 20 = 9 pages, so CeilToInt receives an already-whole
		// number.
		numberSubLevelPages = Mathf.CeilToInt(numberSubLevelItems / (numberItemPerRow * numberRowPerPage));
		// Width is Screen.width / 4.8. On a 480 x 800 screen this gives 100-pixel tiles, dY = (800
		// - 500) / 15 = 20 and dX = (480 - 400) / 6.5 ≈ 12.3.
		subLevelButtonWidth = Screen.width / (numberItemPerRow * (1 + 0.15f) + 0.2f);
		dY = (Screen.height - numberRowPerPage * subLevelButtonWidth) / (numberRowPerPage + 10);
		dX = (Screen.width - numberItemPerRow * subLevelButtonWidth) / (numberItemPerRow + 2.5f);
		
		// A quarter tile width, 25 pixels on that screen. This is page 0's resting x, and the back
		// button's x.
		startSubLevelLeft = subLevelButtonWidth * 0.25f;
		currentSubLevelLeft = startSubLevelLeft;
		nextSubLevelLeft = currentSubLevelLeft;
		currentSubLevelPage = 0;
		// Integer division: curLevel 45 gives page 2. Because the page was just reset to 0,
		// ScrollPage lands on page 2, clamped to the last page.
		int startPage = Mathf.CeilToInt(curLevel / (numberItemPerRow * numberRowPerPage));
		Debug.Log("MoveTo:" + startPage);
		ScrollPage(startPage);
	}
	
	/******************************
		input handler in SubLevels
	*******************************/
	private void InputHandleInSubLevels() {
		// Only the first touch counts. If the start x minus the end x is over 30, the finger moved
		// left and the view goes to the next page; the reverse goes to the previous page. Off
		// mobile, arrow keys do the same. Direction 0 still goes to ScrollPage to keep the easing
		// running.
		int directMove = 0;
		if (Application.platform == RuntimePlatform.Android || 
			Application.platform == RuntimePlatform.IPhonePlayer) {
			if (Input.touchCount > 0) {
				if (Input.touches[0].phase == TouchPhase.Began) {
					touchBeginX = Input.touches[0].position.x;
				}
				if (Input.touches[0].phase == TouchPhase.Ended) {
					touchEndX = Input.touches[0].position.x;
					if (touchBeginX - touchEndX > 30f) {
						directMove = 1;
					} else if (touchEndX - touchBeginX > 30f) {
						directMove = -1;
					}
				}
			}
		} else {
			if (Input.GetKeyDown(KeyCode.RightArrow)) {
				directMove = 1;
			}
			if (Input.GetKeyDown(KeyCode.LeftArrow)) {
				directMove = -1;
			}
		}
		ScrollPage(directMove);
	}
	
	public static void ScrollPage(int direct) {
		// A nonzero direction moves the target page. Then each call closes 3 × deltaTime of the
		// remaining gap (about 5% per frame at 60 fps) and stops moving once within 0.5 pixels.
		if (direct != 0) {
			nextSubLevelLeft = MoveSubLevelButtons(direct);
			direct = 0;
		}
		if (isMovingSubLevel) {
			currentSubLevelLeft = Mathf.Lerp(currentSubLevelLeft, nextSubLevelLeft, 3 * Time.deltaTime);
			if (Mathf.Abs(nextSubLevelLeft - currentSubLevelLeft) <= 0.5f) {
				isMovingSubLevel = false;
			}
		}
	}
	
	public static float MoveSubLevelButtons(int direct) {
		// The page is clamped to 0 through pages - 1. For page 2 on a 480-wide screen with a start
		// of 25, the target left is 25 - 960 = -935.
		isMovingSubLevel = true;
		currentSubLevelPage += direct;
		if (currentSubLevelPage < 0) 
			currentSubLevelPage = 0;
		if (currentSubLevelPage > numberSubLevelPages - 1) 
			currentSubLevelPage = numberSubLevelPages - 1;
		return startSubLevelLeft - currentSubLevelPage * Screen.width;
	}
	
	private bool Contains<T>(T[] ts, T t) {
		foreach (T te in ts) {
			if (t.Equals(te)) {
				return true;
			}
		}
		return false;
	}
	
	private void DrawSubLevelButtons() {
		//背景
        GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), backgrounds[0], ScaleMode.StretchToFill);
		
		int curLevel = 0;
		// Pages are laid out at currentSubLevelLeft + p × Screen.width, and only those with a left
		// edge between -Screen.width and 2 × Screen.width draw tiles. The index is p × 20 + i × 4
		// + j, so page 1, row 2, column 3 is tile 31.
		for(int p = 0; p < numberSubLevelPages; p++) {
			float pageLeft = currentSubLevelLeft + p * Screen.width;
			if (pageLeft > -Screen.width && pageLeft < 2 * Screen.width) {
				for(int i = 0; i < numberRowPerPage; i++) {
					for(int j = 0; j < numberItemPerRow; j++) {
						int index = p * numberItemPerRow * numberRowPerPage + i * numberItemPerRow + j;
						if (index < numberSubLevelItems) {
							Texture2D icon = sublevelIcons[0];
							// isEnabled false marks a clickable tile, which uses sublevelIcons[1];
							// the others use sublevelIcons[0].
							bool isEnabled = true;
							if (tmpUnlockedSubLevel.Contains(index)) {
								isEnabled = false;
								icon = sublevelIcons[1];
							}
							
							Rect rect = new Rect();
							rect.width = subLevelButtonWidth;
							rect.height = rect.width;
							// Rows start 6% down the screen plus dY and step by dY plus the tile
							// width.
							rect.y = Screen.height * 0.06f + (dY + rect.height) * i + dY;
							rect.x = pageLeft + (dX + rect.width) * j;
							// Tiles lying wholly off screen horizontally are skipped.
							if (rect.x > -rect.width && rect.x < Screen.width) {
								// GUI.Button is evaluated only while the shop is closed, and its
								// result counts only for clickable tiles. A click draws the icon
								// 20% larger, shifted back by 10% on each side to stay centred,
								// records the index, opens the shop and pauses paging input.
								if (!isShowingBox && GUI.Button(rect, string.Empty, "trans_button") && !isEnabled) {
									ButtonSound();
									touchTime = Time.time;
									float iconWidthDes = rect.width * 0.1f;
									float iconHeightDes = rect.height * 0.1f;
									rect.width = rect.width * 1.2f;
									rect.height = rect.height * 1.2f;
									rect.x = rect.x - iconWidthDes;
									rect.y = rect.y - iconHeightDes;
									GUI.DrawTexture(rect, icon);
									if (!isEnabled) {
										GUI.Label(rect, (index + 1).ToString(), "label_number");
									}
									levelIndex = index;
									isShowingBox = true;
									isTouch = false;
								} else {
									GUI.DrawTexture(rect, icon);
								}
								
								// The number is drawn for tiles below clickedLevel's unlocked
								// count, using digit icons from levelIcons. One digit shifts 1.5
								// widths right, two digits step 1 width each, three step 0.8.
								// Index 11 shows 12 as levelIcons[1] then levelIcons[2].
								if (index < subLevelsUnlocked[clickedLevel]) {
									Rect numberRect = new Rect();
									numberRect.width = rect.width / 3.5f;
									numberRect.height = rect.width / 2.8f;
									numberRect.x = rect.x - Screen.width * 0.02f;
									numberRect.y = rect.y + rect.height - rect.width / 1.48f;
									curLevel = index + 1;
									int levelFirst = curLevel % 100 % 10;
									int levelSecond = Mathf.FloorToInt(curLevel / 10) % 10;
									int levelThird = Mathf.FloorToInt(curLevel / 100);
									switch((curLevel + string.Empty).Length) {
									case 1:
										Texture2D levelIcon = levelIcons[levelFirst];
										numberRect.x += numberRect.width * 1.5f;
										GUI.DrawTexture(numberRect, levelIcon);
										break;
									case 2:
										levelIcon = levelIcons[levelSecond];
										numberRect.x += numberRect.width * 1f;
										GUI.DrawTexture(numberRect, levelIcon);
										
										levelIcon = levelIcons[levelFirst];
										numberRect.x += numberRect.width * 1f;
										GUI.DrawTexture(numberRect, levelIcon);
										break;
									case 3:
										levelIcon = levelIcons[levelThird];
										numberRect.x += numberRect.width * 0.8f;
										GUI.DrawTexture(numberRect, levelIcon);
										
										levelIcon = levelIcons[levelSecond];
										numberRect.x += numberRect.width * 0.8f;
										GUI.DrawTexture(numberRect, levelIcon);
										
										levelIcon = levelIcons[levelFirst];
										numberRect.x += numberRect.width * 0.8f;
										GUI.DrawTexture(numberRect, levelIcon);
										break;
									}
								}
								
								// Three stars are drawn only for tiles with a positive saved
								// count. Each steps right, and y alternates up, down, up by a
								// tenth of the tile width. Stars below the count use starIcons[0],
								// the rest starIcons[1].
								if (index < starNumbers.Count) {
									Rect starRect = new Rect();
									starRect.width = rect.width / 2.8f;
									starRect.height = rect.width / 2.8f;
									starRect.x = rect.x - rect.width / 3.5f;
									starRect.y = rect.y + rect.height - rect.width / 3.5f;
									if (starNumbers[index] > 0) {
										for(int s = 0; s < 3; s++) {
											starRect.x += starRect.width - rect.width / 20;
											if (s % 2 == 0) {
												starRect.y -= rect.width / 10;
											} else {
												starRect.y += rect.width / 10;
											}
											Texture2D starIcon = s < starNumbers[index] ? starIcons[0] : starIcons[1];
											GUI.DrawTexture(starRect, starIcon);
										}
									}
								}
							}
						}
					}
				}
			}

			// An indicator is drawn for every page, visible or not. Each is 9% of screen width,
			// starting at 10.5%, and the current page uses pageIcons[1].
			Rect pageRect = new Rect();
			pageRect.y = Screen.height * 0.04f + (dY + subLevelButtonWidth) * numberRowPerPage + dY;
			pageRect.x = Screen.width * 0.105f + Screen.width * 0.09f * p;
			pageRect.width = Screen.width * 0.09f;
			pageRect.height = Screen.height * 0.02f;
			Texture pageIcon = pageIcons[0];
			if (p == currentSubLevelPage) {
				pageIcon = pageIcons[1];
			}
			GUI.DrawTexture(pageRect, pageIcon);
		}
		
		// A square back button, 10% of screen height, below the grid. RepeatButton returns true on
		// every frame it is held; the press draws it 20% larger, sounds once through isBackGame
		// and starts GotoMain.
		Rect backRect = new Rect();
		backRect.width = Screen.height * 0.1f;
		backRect.height = backRect.width;
		backRect.x = startSubLevelLeft;
		backRect.y = Screen.height * 0.04f + (dY + subLevelButtonWidth) * numberRowPerPage + dY + Screen.height * 0.03f;
		GUI.DrawTexture(backRect, BackButton);
		if (GUI.RepeatButton(backRect, string.Empty, "back_button")) {
			float iconWidthDes = backRect.width * 0.1f;
			float iconHeightDes = backRect.height * 0.1f;
			backRect.width = backRect.width * 1.2f;
			backRect.height = backRect.height * 1.2f;
			backRect.x = backRect.x - iconWidthDes;
			backRect.y = backRect.y - iconHeightDes;
			GUI.DrawTexture(backRect, BackButton);
			
			BackButtonSound();
			isBackGame = true;
			StartCoroutine(GotoMain());
		}
		
		Rect bigStarRect = new Rect();
		bigStarRect.width = Screen.width * 0.175f;
		bigStarRect.height = Screen.width * 0.165f;
		bigStarRect.y = backRect.y + backRect.height - bigStarRect.height - Screen.height * 0.006f;
		// The total's digits are followed by four fixed icons: levelIcons' last entry, then 5, 4
		// and 0.
		int total = totalStars;
		int perFirst = total % 100 % 10;
		int perSecond = Mathf.FloorToInt(total / 10) % 10;
		int perThird = Mathf.FloorToInt(total / 100);
		Rect levelRect = new Rect();
		levelRect.width = Screen.width * 0.04f;
		levelRect.height = Screen.height * 0.035f;
		// Right-aligned: the star plus (digits + 4) icon widths end startSubLevelLeft from the
		// right edge. Digits come from the same ones, tens and hundreds split used for prices.
		bigStarRect.x = Screen.width - (startSubLevelLeft + ((total + string.Empty).Length + 4) * levelRect.width + bigStarRect.width);
		levelRect.x = bigStarRect.x + bigStarRect.width;
		levelRect.y = bigStarRect.y + (bigStarRect.height - levelRect.height) / 2;
		GUI.DrawTexture(bigStarRect, BigStar);
		switch((total + string.Empty).Length) {
		case 1:
			Texture2D levelIcon = levelIcons[perFirst];
			GUI.DrawTexture(levelRect, levelIcon);
			levelIcon = levelIcons[levelIcons.Length - 1];
			levelRect.x += levelRect.width;
			GUI.DrawTexture(levelRect, levelIcon);
			levelIcon = levelIcons[5];
			levelRect.x += levelRect.width;
			GUI.DrawTexture(levelRect, levelIcon);
			levelIcon = levelIcons[4];
			levelRect.x += levelRect.width;
			GUI.DrawTexture(levelRect, levelIcon);
			levelIcon = levelIcons[0];
			levelRect.x += levelRect.width;
			GUI.DrawTexture(levelRect, levelIcon);
			break;
		case 2:
			levelIcon = levelIcons[perSecond];
			GUI.DrawTexture(levelRect, levelIcon);
			levelIcon = levelIcons[perFirst];
			levelRect.x += levelRect.width;
			GUI.DrawTexture(levelRect, levelIcon);
			levelIcon = levelIcons[levelIcons.Length - 1];
			levelRect.x += levelRect.width;
			GUI.DrawTexture(levelRect, levelIcon);
			levelIcon = levelIcons[5];
			levelRect.x += levelRect.width;
			GUI.DrawTexture(levelRect, levelIcon);
			levelIcon = levelIcons[4];
			levelRect.x += levelRect.width;
			GUI.DrawTexture(levelRect, levelIcon);
			levelIcon = levelIcons[0];
			levelRect.x += levelRect.width;
			GUI.DrawTexture(levelRect, levelIcon);
			break;
		case 3:
			levelIcon = levelIcons[perThird];
			GUI.DrawTexture(levelRect, levelIcon);
			levelIcon = levelIcons[perSecond];
			levelRect.x += levelRect.width;
			GUI.DrawTexture(levelRect, levelIcon);
			levelIcon = levelIcons[perFirst];
			levelRect.x += levelRect.width;
			GUI.DrawTexture(levelRect, levelIcon);
			levelIcon = levelIcons[levelIcons.Length - 1];
			levelRect.x += levelRect.width;
			GUI.DrawTexture(levelRect, levelIcon);
			levelIcon = levelIcons[5];
			levelRect.x += levelRect.width;
			GUI.DrawTexture(levelRect, levelIcon);
			levelIcon = levelIcons[4];
			levelRect.x += levelRect.width;
			GUI.DrawTexture(levelRect, levelIcon);
			levelIcon = levelIcons[0];
			levelRect.x += levelRect.width;
			GUI.DrawTexture(levelRect, levelIcon);
			break;
		}
	}
	
	public void StartButtonSound() {
		// Only before a game starts: stops the scene audio, then plays audioClip through both the
		// AudioSource and NGUITools.
		if (!isNewGameStart) {
			audio.Stop();
			audio.maxDistance = 500f;
			audio.PlayOneShot(audioClip, 5f);
			NGUITools.PlaySound(audioClip, volume, 1f);
		}
	}
	
	public void BackButtonSound() {
		if (!isBackGame) {
			NGUITools.PlaySound(audioClip, volume, pitch);
		}
	}
	
	public void StartGame(int index) {
		// The flag is set before the coroutine starts, so later confirm presses return at once.
		if (!isNewGameStart) {
			isNewGameStart = true;
			StartCoroutine(GotoPlayGame(index));
		}
	}
	
	public IEnumerator GotoPlayGame(int index) {
		// After a 0.3-second wait, saves the working coin balance and adds this visit's bombs onto
		// the stored counts: A to KEY_BOMB_CROSS, B to KEY_BOMB_XX, C to KEY_BOMB_3H3V. It then
		// names the game scene as the target and loads "Loading".
		yield return new WaitForSeconds(0.3f);
		LoadingController.paramInt = clickedLevel;
		LoadingController.gameStatus.currentLevel = index;
		PlayerPrefs.SetInt(Const.KEY_TOTAL_COIN, totalCoin);
		PlayerPrefs.SetInt(Const.KEY_BOMB_CROSS, bombANum +
				PlayerPrefs.GetInt(Const.KEY_BOMB_CROSS, 0));
		PlayerPrefs.SetInt(Const.KEY_BOMB_XX, bombBNum +
				PlayerPrefs.GetInt(Const.KEY_BOMB_XX, 0));
		PlayerPrefs.SetInt(Const.KEY_BOMB_3H3V, bombCNum +
				PlayerPrefs.GetInt(Const.KEY_BOMB_3H3V, 0));
		LoadingController.targetSceneName = "EasyClixClassic";
	    Application.LoadLevel("Loading");
	}
	
	public IEnumerator GotoMain() {
		// Waits 0.3 seconds, then loads "Loading" with "LevelMain" as its target.
		yield return new WaitForSeconds(0.3f);
		LoadingController.targetSceneName = "LevelMain";
        Application.LoadLevel("Loading");
	}
	
	//==================================================
	public void getIntegralWall() {
		// Calls showIntegralWall on the current Android activity through the Unity player class,
		// passing a single empty string. This needs the Android player.
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("showIntegralWall", new string[] { string.Empty });
	}
	
	//======================================
	public void GetIntegral(string integral) {
		// The amount must be a decimal integer string, otherwise int.Parse throws. It is added
		// to the stored total and to the shop's working total, so bombs already chosen stay paid for.
		PlayerPrefs.SetInt(Const.KEY_TOTAL_COIN, 
				PlayerPrefs.GetInt(Const.KEY_TOTAL_COIN, 0) + int.Parse(integral));
		// Both the top coin bar and the shop total are rebuilt here. Purchases rebuild only the
		// shop total, so the top bar shows the balance from Start or from the last call to this
		// method.
		totalCoin += int.Parse(integral);
		totalCoinBar = CreateCoinBar(0f, 0f - Screen.height * 0.005f, totalCoin);
		shopCoinTotal = CreatePriceViews(shopBgView.Left + Screen.width * 0.22f, 
				addBombButtonC.Bottom + Screen.height * 0.03f, totalCoin);
	}
}
