/*
 * Runs one play session in the game scene and keeps a single instance of itself. Awake sizes the
 * shared board-size table and finds the star widgets. Start then fits the cameras to the screen's
 * aspect ratio and calls EnterGameNextLevel, which picks a size entry and five fruit types and
 * hands them to BunTableController to start the table. The pause, game-over and stage-clear
 * handlers switch the front UI camera on, set the pause flags in BunTableController and
 * LoadingController, fill score labels from PlayerPrefs, award coins and write the score to a
 * local leaderboard. Counters in LoadingController make the Android activity's showTableScreen
 * call fire on every third pause or finished game, and the dialog handlers either reload the game
 * scene, go to the level list through LevelStart, or load the Loading scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using System.Xml.Serialization;
using System.Text;

/// <summary>
/// Only one instance is kept, because later copies remove themselves in Awake; the static Instance
/// stays null until the first copy's Awake has run.
/// </summary>
public class GameLevelController : MonoBehaviour
{
    public int normalBoardBottomPos = 0;

    public Camera gameCamera2D;

    public Camera GameCamera
    {
        get { return gameCamera2D; }
    }

    private static GameLevelController instance = null;

    /// <summary>
    /// Index into gsItems for the current board; Start and EnterGameNextLevel both assign it before
    /// gsItems is read, so the initial 2 is replaced at startup.
    /// </summary>
    public int nowGridIndex = 2;
    /// <summary>
    /// Static, so all instances share it. Awake overwrites gridWidth and bunScale in every entry
    /// from the width fields below, replacing whatever the constructor set for them.
    /// </summary>
    public static GameSizeItem[] gsItems = new GameSizeItem[]{
        new GameSizeItem(5,5,120,0.46875f,3),
        new GameSizeItem(7,7,100,0.390625f,7),
        new GameSizeItem(5,5,85.71429f,0.33482143f,5),
        new GameSizeItem(6,6,85.71429f,0.33482143f,5),
        new GameSizeItem(7,7,85.71429f,0.33482143f,7),
        new GameSizeItem(5,5,85.71429f,0.33482143f,6),
        new GameSizeItem(6,6,85.71429f,0.33482143f,7)
        };

    /// <summary>
    /// normalBunWidth, normalScreenWidth and normalBoardWidth are read only in Awake, to derive
    /// each size entry's gridWidth and bunScale.
    /// </summary>
    public int normalBunWidth = 82;
    public int normalScreenWidth = 640;
    public int normalBoardWidth = 5;
    public GameObject panelStageClear = null;

    public GameObject panelGameMenu = null;

    public GameObject panelGameOver = null;

    public GameObject panelGameFinal = null;

    /// <summary>
    /// Cached by SetEnableMenuButton on first use and read by Update and OnGameStageClear.
    /// OnGameStageClear uses it without a null check, so SetEnableMenuButton must have run before a
    /// stage clear.
    /// </summary>
    private GameObject goBtnMenu = null;

    public UILabel GameWinHighScore;
    public UILabel GameOverHighScore;
    public UILabel PauseHighScore;

    public UILabel GameWinScore;
    public UILabel GameWinCoins;

    /// <summary>
    /// Found in Awake under panelStageClear/GradeStar; OnGameStageClear swaps their sprites, and
    /// StarEffect places particle effects at their positions.
    /// </summary>
    private UIWidget firstStar;
    private UIWidget secondStar;
    private UIWidget thirdStar;

    public UIButton firstBtn;
    public UIButton secondBtn;
    public UIButton thirdBtn;

    /// <summary>
    /// Stage-clear widgets that StarEffect scales up once the star effects are done.
    /// </summary>
    public GameObject starLabel;
    public GameObject starText;
    public GameObject starTextbg;
    public GameObject coinLabel;
    public GameObject coinText;
    public GameObject coinTextbg;
    public GameObject highscoreLable;
    public GameObject highscoreText;
    public GameObject google;


    /// <summary>
    /// Fruit types for the current game, refilled with five entries by InitTypeList.
    /// </summary>
    public List<BunType> typeList = new List<BunType>();

    private void Awake()
    {
        // A second controller removes only this component, not its GameObject, and returns before
        // it touches the shared size table or the star lookups.
        if (instance != null && instance != this)
        {
            Destroy(this);
            return;
        }
        instance = this;
        // gridWidth = (normalScreenWidth - 2 * normalBoardWidth) / columns. With the defaults 640
        // and 5, columns 5 gives 630 / 5 = 126 and columns 7 gives 630 / 7 = 90. bunScale is then
        // gridWidth divided by normalBunWidth (82).
        for (int i = 0; i < gsItems.Length; i++)
        {
            gsItems[i].gridWidth = (normalScreenWidth - normalBoardWidth * 2) / gsItems[i].columns;
            gsItems[i].bunScale = gsItems[i].gridWidth / normalBunWidth;
        }
        Application.targetFrameRate = 60;
        // Needs panelStageClear to be assigned and to contain GradeStar with LabelStar1 to
        // LabelStar3; a missing child makes FindChild return null and the chained call throw.
        firstStar = panelStageClear.transform.FindChild("GradeStar").transform.FindChild("LabelStar1").GetComponent<UIWidget>();
        secondStar = panelStageClear.transform.FindChild("GradeStar").transform.FindChild("LabelStar2").GetComponent<UIWidget>();
        thirdStar = panelStageClear.transform.FindChild("GradeStar").transform.FindChild("LabelStar3").GetComponent<UIWidget>();
    }

    public static GameLevelController Instance
    {
        get
        {
            return instance;
        }
    }

    public int NowGridLevel
    {
        get { return nowGridIndex; }
    }

    // Use this for initialization
    void Start()
    {
        // Start picks a field of view and a 3D camera depth from the aspect ratio, applies them,
        // then begins the first game. The debug label is optional: when no active TestNumberC
        // object exists, the screen text is built but not shown.
        GameObject oTestNumberC = GameObject.Find("TestNumberC");
        UILabel debugLB = null;
        if (null != oTestNumberC)
        {
            debugLB = oTestNumberC.GetComponent<UILabel>();
        }
        // These defaults stay in force for the 3:2, 4:3, 5:4 and unknown ratios, whose cases only
        // set the debug text. A 16:9 screen, for example, gives fov 68.8 and z -84.
        float fov = 60.0f;
        float zCameraPos = 0.0f;
        string strScreen = null;

        ScreenAspectRatio sar = SyvolinHelper.GetScreenAspectRatio();
        switch (sar)
        {
            case ScreenAspectRatio.AR_16_10_1920x1200:
                strScreen = string.Format("Android 16:10 W={0} H={1}", Screen.width, Screen.height);
                if (null != debugLB)
                {
                    debugLB.text = strScreen;
                }
                fov = 63.25f;
                zCameraPos = -30.6f;
                break;
            case ScreenAspectRatio.AR_16_9_1024x600:
                strScreen = string.Format("Android 1024x600 W={0} H={1}", Screen.width, Screen.height);
                if (null != debugLB)
                {
                    debugLB.text = strScreen;
                }
                fov = 66.5f;
                zCameraPos = -62.0f;
                break;
            case ScreenAspectRatio.AR_16_9_854x480_960x540_1280x720_1920x1080_1024x576:
                strScreen = string.Format("Android 16:9 W={0} H={1}", Screen.width, Screen.height);
                if (null != debugLB)
                {
                    debugLB.text = strScreen;
                }
                fov = 68.8f;
                zCameraPos = -84.0f;
                break;
            case ScreenAspectRatio.AR_3_2_480x320_960x640:
                strScreen = string.Format("Android 3:2 W={0} H={1}", Screen.width, Screen.height);
                if (null != debugLB)
                {
                    debugLB.text = strScreen;
                }
                break;
            case ScreenAspectRatio.AR_4_3_640x480_1024x768:
                strScreen = string.Format("Android 4:3 W={0} H={1}", Screen.width, Screen.height);
                if (null != debugLB)
                {
                    debugLB.text = strScreen;
                }
                break;
            case ScreenAspectRatio.AR_5_4_1280x1024:
                strScreen = string.Format("Android 5:4 W={0} H={1}", Screen.width, Screen.height);
                if (null != debugLB)
                {
                    debugLB.text = strScreen;
                }
                break;
            case ScreenAspectRatio.AR_5_3_800x480:
                strScreen = string.Format("Android 5:3 W={0} H={1}", Screen.width, Screen.height);
                if (null != debugLB)
                {
                    debugLB.text = strScreen;
                }
                fov = 65.4f;
                zCameraPos = -52.0f;
                break;
            case ScreenAspectRatio.AR_Unknown:
            default:
                strScreen = string.Format("Android Unknown W={0} H={1}", Screen.width, Screen.height);
                SyvolinDebug.Log("Screen = " + strScreen);
                if (null != debugLB)
                {
                    debugLB.text = strScreen;
                }
                break;
        }
        // The camera named Camera-Game-3D keeps its field of view and only moves along z; every
        // other camera gets the new field of view and keeps its position. Camera.allCameras lists
        // only enabled cameras, so a camera disabled at this point is left unchanged.
        Camera[] allcamera = Camera.allCameras;
        foreach (var cam in allcamera)
        {
            if (cam.name.Equals("Camera-Game-3D"))
            {
                Vector3 temp = cam.transform.position;
                cam.transform.position = new Vector3(temp.x, temp.y, zCameraPos);
            }
            else
            {
                cam.fieldOfView = fov;
            }
        }

        nowGridIndex = 1;
        EnterGameNextLevel();

    }


    /// <summary>
    /// Maps the hardware Menu and Back (Escape) keys to UI buttons by passing button names to
    /// SyvolinHelper.CallAnimationOnClickWihtUIButton.
    /// </summary>
    void Update()
    {
        // Menu does nothing until SetEnableMenuButton has cached goBtnMenu.
        if (Input.GetKeyDown(KeyCode.Menu))
        {
            if (null != goBtnMenu)
            {
                SyvolinHelper.CallAnimationOnClickWihtUIButton("Button_ShowMenu");
            }
        }
        else if (Input.GetKeyDown(KeyCode.Escape) && UserDataController.Instance.timeRemain > 0)
        {
            // Back is ignored once timeRemain reaches 0. GameObject.Find returns only active
            // objects, so a found popup means the pause menu is open and Back closes it; otherwise
            // Back opens the menu.
            GameObject goPause = GameObject.Find("Panel-PopupMenu");
            if (null != goPause)
            {
                if (goPause.activeSelf)
                {
                    SyvolinHelper.CallAnimationOnClickWihtUIButton("Button-Continue-CloseX");
                }
            }
            else
            {
                if (null != goBtnMenu)
                {
                    SyvolinHelper.CallAnimationOnClickWihtUIButton("Button_ShowMenu");
                }
            }
        }

        if (LoadingController.gameStatus.playStatus == PlayStatus.Play)
        {

        }
    }


    /// <summary>
    /// Does nothing when the front camera object or its Camera component is missing.
    /// </summary>
    public void SetEnableFrontCamera(bool isEnabled)
    {
        GameObject goCamera = GameObject.Find("Camera-UIRoot3D-Front");
        if (null != goCamera)
        {
            Camera cameraFront = goCamera.GetComponent<Camera>();
            if (null != cameraFront)
            {
                cameraFront.enabled = isEnabled;
            }
        }
    }

    /// <summary>
    /// Returns false both when the camera is disabled and when it cannot be found.
    /// </summary>
    public bool GetFrontCameraEnable()
    {
        GameObject goCamera = GameObject.Find("Camera-UIRoot3D-Front");
        if (null != goCamera)
        {
            Camera cameraFront = goCamera.GetComponent<Camera>();
            if (null != cameraFront)
            {
                return cameraFront.enabled;
            }
        }
        return false;
    }

    public void OnGameTableLoaded()
    {
        SetEnableFrontCamera(true);
        SetEnableMenuButton(true);
    }

    /// <summary>
    /// The button is looked up once through Panel-ScoreBar and then cached. Transform.FindChild
    /// also finds inactive children, so re-enabling a hidden button works. Panel-ScoreBar must
    /// exist and be active on the first call, or the lookup throws.
    /// </summary>
    public void SetEnableMenuButton(bool isEnable)
    {
        if (null == goBtnMenu)
        {
            goBtnMenu = GameObject.Find("Panel-ScoreBar").transform.FindChild("Button_ShowMenu").gameObject;
        }

        if (null != goBtnMenu)
        {
            goBtnMenu.SetActive(isEnable);
        }
    }

    /// <summary>
    /// Opens the pause popup and sets both pause flags, BunTableController.gameIsPause and
    /// playStatus Pause; OnPauseDialogHide clears the same two.
    /// </summary>
    public void OnPauseClick()
    {
        Debug.Log("gameIsPause=" + BunTableController.Instance.gameIsPause);
        SetEnableFrontCamera(true);
        GameObject goPause = GameObject.Find("Panel-PopupMenu");
        if (null != goPause)
        {
            goPause.SetActive(true);
        }

        BunTableController.Instance.gameIsPause = true;
        LoadingController.gameStatus.playStatus = PlayStatus.Pause;
        // The label shows the stored top-score string, or "0" when none has been saved.
        PauseHighScore.text = PlayerPrefs.GetString(Const.KEY_TOP_SCORE, "0");
        // currentGameStopCount is static in LoadingController, so the 3rd, 6th, 9th pause and so
        // on call showTableScreen.
        LoadingController.currentGameStopCount++;
        if (LoadingController.currentGameStopCount % 3 == 0)
        {
			showTableScreen();
		}


    }

    /// <summary>
    /// Reverses OnPauseClick's flags and hides the front camera; it does not deactivate the popup
    /// itself.
    /// </summary>
    public void OnPauseDialogHide()
    {
        SetEnableFrontCamera(false);
		
		
        BunTableController.Instance.gameIsPause = false;
		
        LoadingController.gameStatus.playStatus = PlayStatus.Play;
    }

    /// <summary>
    /// Same steps as OnOverDialogGotoMainMenu: paramInt 0, currentChoose SubLevel and clickedLevel
    /// 0 are set before LevelStart.Start is called.
    /// </summary>
    private void OnPauseDialogQuit()
    {
        LoadingController.paramInt = 0;
        LevelManager.currentChoose = ChooseLevel.SubLevel;
        LevelManager.clickedLevel = 0;
        LevelStart level = new LevelStart();
        level.Start();
    }

    /// <summary>
    /// The show animation is guarded by the panel's active state, so a second call does not replay
    /// it. Everything after the guard runs on each call, including the counter, the 5-coin award
    /// and the leaderboard write.
    /// </summary>
    public void OnGameOver()
    {
        if (!panelGameOver.activeSelf)
        {
            SetEnableFrontCamera(true);
			
			
            SyvolinHelper.CallAnimationOnClickWihtUIButton("Button-GameOver_Show");
        }
        
		GameOverHighScore.text = PlayerPrefs.GetString(Const.KEY_TOP_SCORE, "0");
        UserDataController.Instance.levelInit();
        // currentGameCount is shared with OnGameStageClear, so wins and losses together trigger
        // showTableScreen on every third finished game; adCount also rises with each finished
        // game.
        LoadingController.currentGameCount++;
        if (LoadingController.currentGameCount % 3 == 0)
        {
            showTableScreen();
        }
        LoadingController.adCount++;
        UserDataController.Instance.AwardCoin(5);
        RecordScore();

    }

    /// <summary>
    /// SaveUserDataAndLevelStar runs first, and GameStar then picks the sprites: each earned star
    /// gets its coloured sprite and the rest stay grey, so 2 gives star1, star2 and star_grey3. A
    /// value outside 0 to 3 leaves the sprites as they were.
    /// </summary>
    public void OnGameStageClear()
    {
        Debug.Log("OnGameStageClear123");
        UserDataController.Instance.SaveUserDataAndLevelStar();

        switch (UserDataController.Instance.GameStar)
        {
            case 0:
                firstStar.GetComponent<UISprite>().spriteName = "star_grey1";
                secondStar.GetComponent<UISprite>().spriteName = "star_grey2";
                thirdStar.GetComponent<UISprite>().spriteName = "star_grey3";
                break;
            case 1:
                firstStar.GetComponent<UISprite>().spriteName = "star1";
                secondStar.GetComponent<UISprite>().spriteName = "star_grey2";
                thirdStar.GetComponent<UISprite>().spriteName = "star_grey3";
                break;
            case 2:
                firstStar.GetComponent<UISprite>().spriteName = "star1";
                secondStar.GetComponent<UISprite>().spriteName = "star2";
                thirdStar.GetComponent<UISprite>().spriteName = "star_grey3";
                break;
            case 3:
                firstStar.GetComponent<UISprite>().spriteName = "star1";
                secondStar.GetComponent<UISprite>().spriteName = "star2";
                thirdStar.GetComponent<UISprite>().spriteName = "star3";
                break;
        }

        // Both coroutines run alongside the rest of this method; their timings are described at
        // their definitions.
        StartCoroutine(soundStar());
        StartCoroutine(StarEffect());
        if (!panelStageClear.activeSelf)
        {
			
            SetEnableFrontCamera(true);
            SyvolinHelper.CallAnimationOnClickWihtUIButton("Button-StageClear_Show");
        }
        GameWinScore.text = LoadingController.gameStatus.totalScore.ToString();
        // The coin label is read from PlayerPrefs here, before AwardCoin runs below.
        GameWinCoins.text = PlayerPrefs.GetInt(Const.KEY_TOTAL_COIN, 0).ToString();
        UserDataController.Instance.levelSave();
        GameWinHighScore.text = PlayerPrefs.GetString(Const.KEY_TOP_SCORE, "0");
        // Stops the table and disables the menu button's play-animation component, so the button
        // no longer triggers its animation from here on; goBtnMenu must already be cached.
        BunTableController.Instance.gameIsPause = true;
        goBtnMenu.GetComponent<UIButtonPlayAnimation>().enabled = false;
        LoadingController.currentGameCount++;
        if (LoadingController.currentGameCount % 3 == 0)
        {
			
            showTableScreen();
        }
        LoadingController.adCount++;
        // A stage clear awards 30 coins, against 5 for a game over.
        UserDataController.Instance.AwardCoin(30);
        RecordScore();
    }

    /// <summary>
    /// Puts the finished game's total score and level on the classic leaderboard.
    /// </summary>
    private void RecordScore()
    {
        // A new leaderboard object is built on each call from the file-name and record-count
        // constants, and the record is added and written back at once, so nothing is held between
        // games.
        SyvolinLocalLeaderboard leaderboard = new SyvolinLocalLeaderboard(Const.FILE_LEADERBOARD_CLASSIC, Const.RECORD_NUM);
        leaderboard.AddNewRecord(LoadingController.gameStatus.totalScore, LoadingController.gameStatus.currentLevel);
        leaderboard.SaveDataToFile();
    }

    /// <summary>
    /// Plays the coin sound three times whatever the star count. The waits are 0.65, 0.75 and 0.85
    /// seconds, so the sounds fall about 0.65, 1.4 and 2.25 seconds after the start.
    /// </summary>
    IEnumerator soundStar()
    {
        for (int i = 1; i < 4; i++)
        {
            yield return new WaitForSeconds(0.55f + i * 0.1f);
            BunTableController.Instance.PlayCoins();
        }
    }

    /// <summary>
    /// For 1 to 3 stars, spawns a "ring 19" and an "Explosion 15" prefab from Resources at each
    /// earned star, one star at a time. The first comes after 1.55 s. With two stars the second
    /// follows 0.55 s later; with three, the second follows 0.6 s later and the third 0.85 s after
    /// that. With 0 stars there is no wait at all. Both prefabs must load, since Instantiate on
    /// null throws.
    /// </summary>
    IEnumerator StarEffect()
    {
        if (UserDataController.Instance.GameStar == 1)
        {
            yield return new WaitForSeconds(1.55f);
            GameObject prefab1 = Resources.Load("ring 19") as GameObject;
            GameObject efA1 = (GameObject)Instantiate(prefab1);
            efA1.transform.position = firstStar.transform.position;
            efA1.SetActive(true);
            GameObject prefab2 = Resources.Load("Explosion 15") as GameObject;
            GameObject efA2 = (GameObject)Instantiate(prefab2);
            efA2.transform.position = firstStar.transform.position;
            efA2.SetActive(true);
        }
        else if (UserDataController.Instance.GameStar == 2)
        {
            yield return new WaitForSeconds(1.55f);
            GameObject prefab1 = Resources.Load("ring 19") as GameObject;
            GameObject efA1 = (GameObject)Instantiate(prefab1);
            efA1.transform.position = firstStar.transform.position;
            efA1.SetActive(true);
            GameObject prefab2 = Resources.Load("Explosion 15") as GameObject;
            GameObject efA2 = (GameObject)Instantiate(prefab2);
            efA2.transform.position = firstStar.transform.position;
            efA2.SetActive(true);
            yield return new WaitForSeconds(0.55f);
            GameObject prefab3 = Resources.Load("ring 19") as GameObject;
            GameObject efA3 = (GameObject)Instantiate(prefab3);
            efA3.transform.position = secondStar.transform.position;
            efA3.SetActive(true);
            GameObject prefab4 = Resources.Load("Explosion 15") as GameObject;
            GameObject efA4 = (GameObject)Instantiate(prefab4);
            efA4.transform.position = secondStar.transform.position;
            efA4.SetActive(true);
        }
        else if (UserDataController.Instance.GameStar == 3)
        {
            yield return new WaitForSeconds(1.55f);
            GameObject prefab1 = Resources.Load("ring 19") as GameObject;
            GameObject efA1 = (GameObject)Instantiate(prefab1);
            efA1.transform.position = firstStar.transform.position;
            efA1.SetActive(true);
            GameObject prefab2 = Resources.Load("Explosion 15") as GameObject;
            GameObject efA2 = (GameObject)Instantiate(prefab2);
            efA2.transform.position = firstStar.transform.position;
            efA2.SetActive(true);
            yield return new WaitForSeconds(0.6f);
            GameObject prefab3 = Resources.Load("ring 19") as GameObject;
            GameObject efA3 = (GameObject)Instantiate(prefab3);
            efA3.transform.position = secondStar.transform.position;
            efA3.SetActive(true);
            GameObject prefab4 = Resources.Load("Explosion 15") as GameObject;
            GameObject efA4 = (GameObject)Instantiate(prefab4);
            efA4.transform.position = secondStar.transform.position;
            efA4.SetActive(true);
            yield return new WaitForSeconds(0.85f);
            GameObject prefab5 = Resources.Load("ring 19") as GameObject;
            GameObject efA5 = (GameObject)Instantiate(prefab5);
            efA5.transform.position = thirdStar.transform.position;
            efA5.SetActive(true);
            GameObject prefab6 = Resources.Load("Explosion 15") as GameObject;
            GameObject efA6 = (GameObject)Instantiate(prefab6);
            efA6.transform.position = thirdStar.transform.position;
            efA6.SetActive(true);
        }
        // After the effects, each listed widget's scale is divided by 0.0001, that is multiplied
        // by 10000, so a widget at scale 0.0001 ends at 1. The three buttons are set directly to
        // scale 1.
        starLabel.gameObject.transform.localScale = starLabel.gameObject.transform.localScale / 0.0001f;
        starText.gameObject.transform.localScale = starText.gameObject.transform.localScale / 0.0001f;
        starTextbg.gameObject.transform.localScale = starTextbg.gameObject.transform.localScale / 0.0001f;
        coinLabel.gameObject.transform.localScale = coinLabel.gameObject.transform.localScale / 0.0001f;
        coinText.gameObject.transform.localScale = coinText.gameObject.transform.localScale / 0.0001f;
        coinTextbg.gameObject.transform.localScale = coinTextbg.gameObject.transform.localScale / 0.0001f;
        highscoreLable.gameObject.transform.localScale = highscoreLable.gameObject.transform.localScale / 0.0001f;
        highscoreText.gameObject.transform.localScale = highscoreText.gameObject.transform.localScale / 0.0001f;
        google.gameObject.transform.localScale = google.gameObject.transform.localScale / 0.0001f;
        firstBtn.gameObject.transform.localScale = new Vector3(1, 1, 1);
        secondBtn.gameObject.transform.localScale = new Vector3(1, 1, 1);
        thirdBtn.gameObject.transform.localScale = new Vector3(1, 1, 1);
    }
    /// <summary>
    /// Resets the level to 1 and stores paramInt 1 and OverMenu as targetSceneName in
    /// LoadingController, then loads the Loading scene synchronously.
    /// </summary>
    public void OnOverDialogShow()
    {
        LoadingController.paramInt = 1;
        LoadingController.gameStatus.currentLevel = 1;
        LoadingController.targetSceneName = "OverMenu";
        Application.LoadLevel("Loading");
    }

    public void OnOverDialogGotoMainMenu()
    {
        LoadingController.paramInt = 0;
        LevelManager.currentChoose = ChooseLevel.SubLevel;
        LevelManager.clickedLevel = 0;
        LevelStart level = new LevelStart();
        level.Start();

    }

    /// <summary>
    /// Saves the star data first; otherwise it takes the same steps as OnOverDialogGotoMainMenu.
    /// </summary>
    public void OnStageClearDialogGotoMainMenu()
    {
        UserDataController.Instance.SaveGameStar();
        UserDataController.Instance.SaveStarData();
        LoadingController.paramInt = 0;
        LevelManager.currentChoose = ChooseLevel.SubLevel;
        LevelManager.clickedLevel = 0;
        LevelStart level = new LevelStart();
        level.Start();
    }

    /// <summary>
    /// Reloads EasyClixClassic at the same level. LoadLevelAsync returns at once and the scene
    /// switches in a later frame, so KillAllBunForNext still acts on the current table.
    /// </summary>
    public void OnOverDialogGotoRePlay()
    {
        UserDataController.Instance.SaveGameStar();
        Application.LoadLevelAsync("EasyClixClassic");
        BunTableController.Instance.gameLogic.KillAllBunForNext();
    }

    /// <summary>
    /// Same as replay, except that currentLevel is raised by one. EnterGameNextLevel adds another
    /// one only when playStatus is Clear.
    /// </summary>
    public void OnOverDialogGoto()
    {
        Application.LoadLevelAsync("EasyClixClassic");
        LoadingController.gameStatus.currentLevel = LoadingController.gameStatus.currentLevel + 1;
        BunTableController.Instance.gameLogic.KillAllBunForNext();
    }

    /// <summary>
    /// Saves stars and hides the front camera before moving on to the next level.
    /// </summary>
    public void OnOverDialogHide()
    {
        UserDataController.Instance.SaveGameStar();
        SetEnableFrontCamera(false);
		
        OnOverDialogGoto();
    }

    /// <summary>
    /// Builds a new game in a fixed order: the level number, the size entry, the fruit types, the
    /// table size, the user data for the level, and then showing and starting the table.
    /// </summary>
    public void EnterGameNextLevel()
    {
        if (LoadingController.gameStatus.playStatus == PlayStatus.Clear)
        {
            LoadingController.gameStatus.currentLevel = LoadingController.gameStatus.currentLevel + 1;
        }
        nowGridIndex = LoadingController.paramInt + 2;
        nowGridIndex = 1;
        // lastplay stores the level number as a string in PlayerPrefs.
        PlayerPrefs.SetString("lastplay", LoadingController.gameStatus.currentLevel.ToString());
        // Awake has already filled this entry's gridWidth and bunScale, and
        // LoadingController.gameSize now refers to the same entry.
        GameSizeItem newSize = gsItems[nowGridIndex];
        LoadingController.gameSize = newSize;
        Debug.Log("Cursize:" + newSize.bunScale);
        InitTypeList();
        BunTableController.Instance.SetGameTableSize(newSize);

        UserDataController.Instance.BeginNewGame(LoadingController.gameStatus.currentLevel);

        BunTableController.Instance.ShowGameTable();
        BunTableController.Instance.StartGameTable();

        // A missing or non-numeric top score makes ulong.Parse throw; the exception is swallowed
        // and topScore stays 0.
        ulong topScore = 0;
        string strTopScore = PlayerPrefs.GetString(Const.KEY_TOP_SCORE);
        try
        {
            topScore = ulong.Parse(strTopScore);
        }
        catch
        {
        }
        if (topScore > 0)
        {
        }
    }
    /// <summary>
    /// Reaches the current Android activity through UnityPlayer.currentActivity and calls its
    /// showTableScreen method with an empty string.
    /// </summary>
    public void showTableScreen()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("showTableScreen", string.Empty);
    }
    /// <summary>
    /// Both upload methods pass the score string unchanged to an activity method whose name comes
    /// from a Const value.
    /// </summary>
    public void UploadTotalScore(string score)
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call(Const.ANDROID_CALL_GOOGLE_PLUS_TotalScore, score);
    }
    public void UploadTotalTopScore(string score)
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call(Const.ANDROID_CALL_GOOGLE_PLUS_TotalHighScore, score);
    }

    /// <summary>
    /// getFriut returns exactly five types, one per group, and the loop draws all five without
    /// repeats, so typeList ends up holding those five in random order. Random.Range with int
    /// bounds excludes the upper bound, so index always stays within lType.
    /// </summary>
    public void InitTypeList()
    {
        List<BunType> lType = new List<BunType>();

        lType.AddRange(getFriut());
        typeList.Clear();
        for (int i = 0; i < 5; i++)
        {
            int index = UnityEngine.Random.Range(0, lType.Count);
            typeList.Add(lType[index]);
            lType.RemoveAt(index);
        }
    }
    /// <summary>
    /// Asks the activity to run the method named by Const.ANDROID_CALL_GOOGLE_PLUS_RANK, passing an
    /// empty string.
    /// </summary>
    void OnOpenGPlus()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call(Const.ANDROID_CALL_GOOGLE_PLUS_RANK, string.Empty);
    }

    /// <summary>
    /// Picks one entry at random from each of Const.Fruits1 to Fruits5, in that order. Each list
    /// must be non-empty, since Range(0, 0) returns 0 and indexing an empty list throws.
    /// </summary>
    private List<BunType> getFriut()
    {
        List<BunType> bunlist = new List<BunType>();
        bunlist.Clear();
        int index = UnityEngine.Random.Range(0, Const.Fruits1.Count);
        bunlist.Add(Const.Fruits1[index]);
        index = UnityEngine.Random.Range(0, Const.Fruits2.Count);
        bunlist.Add(Const.Fruits2[index]);
        index = UnityEngine.Random.Range(0, Const.Fruits3.Count);
        bunlist.Add(Const.Fruits3[index]);
        index = UnityEngine.Random.Range(0, Const.Fruits4.Count);
        bunlist.Add(Const.Fruits4[index]);
        index = UnityEngine.Random.Range(0, Const.Fruits5.Count);
        bunlist.Add(Const.Fruits5[index]);
        return bunlist;
    }
}
