/*
 * Runs the main menu scene. On start it restores the music setting, adjusts cameras to the
 * screen's aspect ratio, installs an ad banner and syncs the mute checkbox with PlayerPrefs. Each
 * frame it sends Escape to the Android exit ad and polls the Google sign-in state about every half
 * second. UpdateGoogleLoginButton applies the answer to the login button. The bomb shop works on a
 * copy of the coin total that only OnShopBuy writes back, and both shop exits start the game
 * through LevelStart.
 */
using UnityEngine;

public class MainMenuController : MonoBehaviour
{
    public GameObject mainButtonGroup;
    public GameObject miniButtonGropu;
    public GameObject shop;
    public GameObject yesOrNoExitPanel;
    public GameObject googlePlusLogin;
    private UILabel equalA;
    private UILabel equalB;
    private UILabel equalC;
    private UILabel totalCoinLabel;
    /// <summary>
    /// Working copy of the coin total, loaded by OnOpenShop and written back only by OnShopBuy.
    /// </summary>
    private int totalCoin;
    /// <summary>
    /// Bombs picked in the current shop visit, added onto the stored counts on purchase and reset
    /// to 0 on exit.
    /// </summary>
    private int bombANum;
    private int bombBNum;
    private int bombCNum;
    private int BOMB_A_PRICE = 100;
    private int BOMB_B_PRICE = 200;
    private int BOMB_C_PRICE = 300;
    /// <summary>
    /// Seconds since the last Google state poll.
    /// </summary>
    private float checkTime = 0;

    void Awake()
    {
        Application.targetFrameRate = 60;
    }

    // Use this for initialization
    void Start()
    {
        // The exit panel is centered and hidden until ExitDialogShow brings it up.
        yesOrNoExitPanel.transform.localPosition = Vector3.zero;
        yesOrNoExitPanel.SetActive(false);

        float myFov = 60f;
        float zPos = 0f;
        // A value of 1 means music plays: OnMuteActivate stores 0 when muted. With no saved value
        // this pauses, but the checkbox block below counts it as playing, plays and stores 1.
        if (PlayerPrefs.GetInt("isMutedBg") == 1)
        {
            this.audio.Play();
        }
        else
        {
            this.audio.Pause();
        }
        // Only some ratios change the defaults; for 3:2, 4:3, 5:4 and unknown screens the NGUI 3D
        // camera gets 60 degrees and no camera moves. For a 1280x720 screen the 16:9 case gives
        // 68.8 degrees and moves every other camera 84 units toward negative z.
        ScreenAspectRatio ar = SyvolinHelper.GetScreenAspectRatio();
        switch (ar)
        {
            case ScreenAspectRatio.AR_16_10_1920x1200:
                myFov = 63.25f;
                zPos = -30.6f;
                break;
            case ScreenAspectRatio.AR_16_9_1024x600:
                myFov = 66.5f;
                zPos = -62f;
                break;
            case ScreenAspectRatio.AR_16_9_854x480_960x540_1280x720_1920x1080_1024x576:
                myFov = 68.8f;
                zPos = -84f;
                break;
            case ScreenAspectRatio.AR_3_2_480x320_960x640:
                break;
            case ScreenAspectRatio.AR_4_3_640x480_1024x768:
                break;
            case ScreenAspectRatio.AR_5_4_1280x1024:
                break;
            case ScreenAspectRatio.AR_5_3_800x480:
                myFov = 65.4f;
                zPos = -52f;
                break;
            case ScreenAspectRatio.AR_Unknown:
            default:
                break;
        }
        Camera[] allCamera = Camera.allCameras;
        foreach (Camera mC in allCamera)
        {
            // Only the NGUI 3D camera is matched by name; every other camera is shifted along z
            // instead.
            if (mC.name.Equals("Camera-NGUI3D"))
            {
                mC.fieldOfView = myFov;
            }
            else
            {
                Vector3 mPos = mC.transform.position;
                mC.transform.position = new Vector3(mPos.x, mPos.y, mPos.z + zPos);
            }
        }
        // Installs the banner only when the native side reports none installed.
        if (!XCodeFunctionCaller.ElleLia_IsAdInstalled())
        {
            XCodeFunctionCaller.ElleLia_InstallAdBanner();
        }
        GameObject btn = GameObject.Find("Checkbox-Mute");
        if (null != btn)
        {
            UICheckbox ck = btn.GetComponent<UICheckbox>();
            if (null != ck)
            {
                // The default of 1 here means a fresh install plays music and stores 1.
                int isMutedBg = PlayerPrefs.GetInt("isMutedBg", 1);
                if (isMutedBg == 1)
                {
                    ck.isChecked = false;
                    OnMuteActivate(false);
                }
                else
                {
                    ck.isChecked = true;
                    OnMuteActivate(true);
                }
                // Both prefs drive the same checkbox, so after this block its state follows
                // isMuted, not the music setting.
                int isMuted = PlayerPrefs.GetInt("isMuted", 0);
                if (isMuted == 0)
                {
                    ck.isChecked = false;
                    OnMuteActivate2(false);
                }
                else
                {
                    ck.isChecked = true;
                    OnMuteActivate2(true);
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            showExitAD();
        }
        // The frame that polls adds no time, so polls come slightly more than 0.5 s apart.
        if (checkTime > 0.5)
        {
            getGoogleState();
            checkTime = 0;
        }
        else
        {
            checkTime += Time.deltaTime;
        }
    }

    /// <summary>
    /// Re-reads the coin total each time, so coins spent in an abandoned visit come back. The bomb
    /// counts shown are those picked so far, 0 after OnShopExit.
    /// </summary>
    void OnOpenShop()
    {
        Animation anim = shop.GetComponent<Animation>();
        anim.Play("ShowTargetBar");
        totalCoin = PlayerPrefs.GetInt(Const.KEY_TOTAL_COIN, 0);
        totalCoinLabel = shop.transform.Find("TotalCoin").GetComponent<UILabel>();
        totalCoinLabel.text = "" + totalCoin;
        equalA = shop.transform.Find("PriceEqual1").GetComponent<UILabel>();
        equalA.text = "" + bombANum + "";
        equalB = shop.transform.Find("PriceEqual2").GetComponent<UILabel>();
        equalB.text = "" + bombBNum + "";
        equalC = shop.transform.Find("PriceEqual3").GetComponent<UILabel>();
        equalC.text = "" + bombCNum + "";
    }

    // 音乐开关控制
    void OnMuteActivate(bool isMuted)
    {
        // 0 stores muted and 1 stores playing, the values Start reads back.
        if (isMuted)
        {
            this.audio.Pause();
            PlayerPrefs.SetInt("isMutedBg", 0);
        }
        else
        {
            this.audio.Play();
            PlayerPrefs.SetInt("isMutedBg", 1);
        }
    }
    // 音乐开关控制
    void OnMuteActivate2(bool isMuted)
    {
        // Only stores the flag; nothing in this class plays or stops sound from it.
        if (isMuted)
        {
            PlayerPrefs.SetInt("isMuted", 1);
        }
        else
        {
            PlayerPrefs.SetInt("isMuted", 0);
        }
    }
    // 登陆Google+
    void OnOpenGPlus()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call(Const.ANDROID_CALL_GOOGLE_PLUS_SIGN_IN, "");
    }

    // 登陆Google+Rank
    void OnOpenGPlusRank()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call(Const.ANDROID_CALL_GOOGLE_PLUS_RANK, "");
    }

    // 评分
    void OnOpenRate()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call(Const.ANDROID_CALL_RATE, "");
    }

    /// <summary>
    /// Writes the reduced total and adds this visit's bombs onto the stored counts: 2 stored cross
    /// bombs plus 1 picked gives 3. The picked counts are not reset here.
    /// </summary>
    void OnShopBuy()
    {
        PlayerPrefs.SetInt(Const.KEY_TOTAL_COIN, totalCoin);
        PlayerPrefs.SetInt(Const.KEY_BOMB_CROSS, bombANum + PlayerPrefs.GetInt(Const.KEY_BOMB_CROSS, 0));
        PlayerPrefs.SetInt(Const.KEY_BOMB_XX, bombBNum + PlayerPrefs.GetInt(Const.KEY_BOMB_XX, 0));
        PlayerPrefs.SetInt(Const.KEY_BOMB_3H3V, bombCNum + PlayerPrefs.GetInt(Const.KEY_BOMB_3H3V, 0));

        OnGameStart();
    }

    /// <summary>
    /// Discards the picked bombs; the coin total in PlayerPrefs was never changed, so there is
    /// nothing to refund.
    /// </summary>
    void OnShopExit()
    {
        bombCNum = 0;
        bombBNum = 0;
        bombANum = 0;
        OnGameStart();
    }

    /// <summary>
    /// Sets the shared LoadingController and LevelManager state before LevelStart runs.
    /// </summary>
    void OnGameStart()
    {
        LoadingController.paramInt = 0;
        LevelManager.currentChoose = ChooseLevel.SubLevel;
        LevelManager.clickedLevel = 0;
        LevelStart ls = new LevelStart();
        ls.Start();
    }

    /// <summary>
    /// Buys only when the copy covers the price: with 250 coins one A leaves 150, and a B at 200 is
    /// then refused. equalA is the label OnOpenShop fetched, so the shop must have been opened
    /// first.
    /// </summary>
    void AddBombA()
    {
        if (BOMB_A_PRICE <= totalCoin)
        {
            bombANum++;
            totalCoin -= BOMB_A_PRICE;
            equalA.text = "" + bombANum + "";
            totalCoinLabel.text = "" + totalCoin;
        }
        else
        {
        }
    }

    void AddBombB()
    {
        if (BOMB_B_PRICE <= totalCoin)
        {
            bombBNum++;
            totalCoin -= BOMB_B_PRICE;
            equalB = shop.transform.Find("PriceEqual2").GetComponent<UILabel>();
            equalB.text = "" + bombBNum + "";
            totalCoinLabel.text = "" + totalCoin;
        }
        else
        {
        }
    }

    void AddBombC()
    {
        if (BOMB_C_PRICE <= totalCoin)
        {
            bombCNum++;
            totalCoin -= BOMB_C_PRICE;
            equalC = shop.transform.Find("PriceEqual3").GetComponent<UILabel>();
            equalC.text = "" + bombCNum + "";
            totalCoinLabel.text = "" + totalCoin;
        }
        else
        {
        }
    }

    public void coinNeedTip()
    {

    }

    /// <summary>
    /// num is only logged; the label is refreshed from the stored total. Before the shop has been
    /// opened the label is null, the exception is caught, and the call does nothing.
    /// </summary>
    public void AddCoin(string num)
    {
        Debug.Log("Num:" + num);
        // 如果购买界面显示，那么更新总硬币数
        try
        {
            if (totalCoinLabel.gameObject.activeSelf)
            {
                int i = PlayerPrefs.GetInt(Const.KEY_TOTAL_COIN, 0);
                totalCoinLabel = shop.transform.Find("TotalCoin").GetComponent<UILabel>();
                totalCoinLabel.text = "" + i;
            }
        }
        catch (System.Exception)
        {
        }
    }

    public void InviteFriendGetCoin()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("ShowQQWeiboInviteView", "");
    }

    private void DialogOnExit()
    {
        Application.Quit();
    }

    /// <summary>
    /// Undoes ExitDialogShow, restoring both button groups.
    /// </summary>
    private void DialogOnContinue()
    {
        mainButtonGroup.SetActive(true);
        miniButtonGropu.SetActive(true);
        yesOrNoExitPanel.SetActive(false);
    }

    private void ExitDialogShow()
    {
        mainButtonGroup.SetActive(false);
        miniButtonGropu.SetActive(false);
        yesOrNoExitPanel.SetActive(true);
        yesOrNoExitPanel.transform.localPosition = Vector3.zero;
    }

    public void showBanner()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        //获取Context
        AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("showBanner", "");
    }

    public void showExitAD()
    {

        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        //获取Context
        AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("showExitAD", "");
    }
    /// <summary>
    /// Skipped off Android, since Update calls it every half second on any platform.
    /// </summary>
    public void getGoogleState()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
            currentActivity.Call("getGoogleState", "");
        }
    }
    //yes no
    public void UpdateGoogleLoginButton(string flag)
    {
        if (googlePlusLogin != null)
        {
            UIButton but = googlePlusLogin.GetComponent<UIButton>();
            if (flag.Equals("yes"))
            {
                Debug.Log("yes");
                but.isEnabled = false;
                but.transform.Find("Background").GetComponent<UISprite>().spriteName = "index_button_google+gray";
            }
            else
            {
                but.isEnabled = true;
                but.transform.Find("Background").GetComponent<UISprite>().spriteName = "index_button_google+";
            }
        }
    }

}
