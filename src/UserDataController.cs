/*
 * Drives one timed round's on-screen display and saves its results to PlayerPrefs. Awake keeps one
 * instance reachable through Instance. Start looks up the labels, sliders and menu button by scene
 * name, and Update, BeginNewGame and levelInit then use them. Each unpaused frame counts the time
 * down, plays the ten-second alert and, at zero, pauses the table and starts its bomb sequence.
 * SaveUserDataAndLevelStar sets the star count that SaveGameStar writes, so it has to run first;
 * levelSave adds the round score to the stored totals, experience and coins.
 */
using UnityEngine;
using System.Collections;
using System;

public class UserDataController : MonoBehaviour {

    private UILabel labelTargetScoreNumber;
    private UILabel labelLevelScoreNumber;
    private UILabel labelScoreNumber;
    private UILabel labelLevelNumber;
    private UILabel labelTarget;

    private UISlider sliderTimeRemain;
    private UISlider sliderExp;

    private UISlicedSprite sliderBar;
    private UISlicedSprite expSliderBar;

    /// <summary>
    /// Target score for the round, set by BeginNewGame; reaching it moves play status to Clear.
    /// </summary>
    private ulong gameLevelScore = 0;

    private int gameLevel = 0;

    /// <summary>
    /// Rating from the last SaveUserDataAndLevelStar call; SaveGameStar writes this field, not
    /// gameStar.
    /// </summary>
    private int star = 0;
    private int gameStar = 0;

    private ulong gameScore = 0;

    /// <summary>
    /// Round length in seconds and the divisor for the time bar.
    /// </summary>
    private float timeFull = 120;
    public float timeRemain = 120;

    private static UserDataController instance = null;

    private GameObject goBtnMenu;

    /// <summary>
    /// Seconds actually played this round, counted only while unpaused; the star rating compares
    /// timeRemain against it.
    /// </summary>
    private float timeTotal = 0;

    public UILabel LabelScoreNumber
    {
        get { return labelScoreNumber; }
        set { labelScoreNumber = value; }
    }

    public ulong GameLevelScore
    {
        get { return gameLevelScore; }
        set { gameLevelScore = value; }
    }

    public int GameStar
    {
        get { return gameStar; }
        set { gameStar = value; }
    }

    public ulong GameScore
    {
        get { return gameScore; }
        set { gameScore = value; }
    }

    public float TimeFull
    {
        get { return timeFull; }
        set { timeFull = value; }
    }

    public float TimeRemain
    {
        get { return timeRemain; }
        set { timeRemain = value; }
    }

    public static UserDataController Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        // A second copy destroys only this component, leaving its GameObject alive.
        if (instance != null && instance != this)
        {
            Destroy(this);
        }
        else
        {
            instance = this;
        }
    }

    void Start()
    {
        // GameObject.Find only sees active objects with these exact names; Update, BeginNewGame
        // and levelInit rely on what is cached here.
        labelTargetScoreNumber = GameObject.Find("Label-TargetScoreNumber").GetComponent<UILabel>();
        labelScoreNumber = GameObject.Find("Label-ScoreNumber").GetComponent<UILabel>();
        sliderTimeRemain = GameObject.Find("TimeRemainBar").GetComponent<UISlider>();
        sliderBar = sliderTimeRemain.transform.FindChild("Foreground").GetComponent<UISlicedSprite>();
        sliderExp = GameObject.Find("Level-ExpValueBar").GetComponent<UISlider>();
        goBtnMenu = GameObject.Find("Panel-ScoreBar").transform.FindChild("Button_ShowMenu").gameObject;
    }

    void Update()
    {
        // While the table is paused nothing counts down and the score label isn't refreshed.
        if (!BunTableController.Instance.gameIsPause)
        {
            if (timeRemain > 0)
            {
                timeRemain -= Time.deltaTime;
                if (timeRemain < 0)
                {
                    timeRemain = 0;
                }
                else if (timeRemain <= 10f && timeRemain + Time.deltaTime > 10f)
                {
                    // Fires only on the frame that crosses 10 seconds: from 10.02 with a 0.03 s
                    // frame, remain becomes 9.99 and 9.99 + 0.03 is above 10, so the alert plays
                    // once.
                    BunTableController.Instance.PlayTimeAlert();
                }
                // Added only while time is left, so timeTotal stops growing once the clock reaches
                // zero.
                timeTotal += Time.deltaTime;
                sliderTimeRemain.sliderValue = timeRemain / timeFull;
            }
            else
            {
                // Runs on the frame after timeRemain is clamped to 0; setting gameIsPause stops
                // this branch from running again while the pause holds.
                goBtnMenu.GetComponent<UIButtonPlayAnimation>().enabled = false;
                BunTableController.Instance.gameIsPause = true;
                BunTableController.Instance.StartCoroutine(BunTableController.Instance.AllBombFire());
            }
            labelScoreNumber.text = LoadingController.gameStatus.totalScore.ToString();
        }

    }



    /// <summary>
    /// Shrinks to minScale over two thirds of duration, then grows back over the last third: a
    /// duration of 0.9 gives 0.6 s down and 0.3 s up. It must be started as a coroutine for the
    /// wait to take effect.
    /// </summary>
    IEnumerator DiminishGameObject(GameObject go, float normalScale, float minScale, float duration)
    {
        go.transform.localScale = new Vector3(normalScale, normalScale, 1);
        iTween.ScaleTo(go, new Vector3(minScale, minScale, 1), duration * 2 / 3);

        yield return new WaitForSeconds(duration * 2 / 3);

        iTween.ScaleTo(go, new Vector3(normalScale, normalScale, 1), duration * 1 / 3);
    }

    /// <summary>
    /// Mirror of DiminishGameObject with the split reversed: one third growing to maxScale, two
    /// thirds coming back.
    /// </summary>
    IEnumerator ExpansionGameObject(GameObject go, float normalScale, float maxScale, float duration)
    {
        go.transform.localScale = new Vector3(normalScale, normalScale, 1);
        iTween.ScaleTo(go, new Vector3(maxScale, maxScale, 1), duration * 1 / 3);

        yield return new WaitForSeconds(duration * 1 / 3);

        iTween.ScaleTo(go, new Vector3(normalScale, normalScale, 1), duration * 2 / 3);

    }

    public void BeginNewGame(int level)
    {
        gameLevel = level;
        // The target rises 1000 per paramInt step plus a natural-log term: paramInt 0 and level 0
        // give 25000 + ceil(1000 × ln 2) = 25694; paramInt 1 and level 2 give 25000 + 1000 +
        // ceil(1000 × ln 12) = 28485.
        gameLevelScore = (ulong)(25000 + 1000 * LoadingController.paramInt + Mathf.CeilToInt(1000f * Mathf.Log(2 * (LoadingController.paramInt + 1) * (level + 1))));
        labelTargetScoreNumber.text = gameLevelScore.ToString();

        // Clears the shared game status counters before levelInit redraws the experience bar.
        LoadingController.gameStatus.playStatus = PlayStatus.Loading; 
        LoadingController.gameStatus.moves = 0; 
        LoadingController.gameStatus.totalMoves = 0;
        LoadingController.gameStatus.saves = 0; 
        LoadingController.gameStatus.pets = 0;
        LoadingController.gameStatus.stars = 0; 
        LoadingController.gameStatus.totalScore = 0;
        levelInit();
    }

    public void SaveUserDataAndLevelStar()
    {
        // Stars come from time left against time played: with timeTotal 50, 30 or more left gives
        // 3, 20 up to 30 gives 2, and anything from 0 up gives 1.
        if (timeRemain >= timeTotal * 0.6)
        {
            star = 3;
        }
        else if (timeRemain >= timeTotal * 0.4)
        {
            star = 2;
        }
        else if (timeRemain >= 0)
        {
            star = 1;
        }
        else
        {
            star = 0;
        }
        GameStar = star;
    }

    public void levelInit()
    {
        // When a key is missing or fails to parse, the round uses level 1 and no experience.
        ulong currentLevel = 1;
        ulong currentExp = 0;
        string levelInMem = PlayerPrefs.GetString(Const.KEY_LEVEL);
        string expInMem = PlayerPrefs.GetString(Const.KEY_SCORE_REMIAN);
        if (null != levelInMem && !levelInMem.Equals( string.Empty))
        {
            try
            {
                currentLevel = ulong.Parse(levelInMem);
            } catch (Exception)
            {
            }
        }
        if (null != expInMem && !expInMem.Equals(string.Empty))
        {
            try
            {
                currentExp = ulong.Parse(expInMem);
            } catch (Exception)
            {
            }
        }

        // The bar's denominator is the currentLevel * unit that levelSave levels up against.
        float sliderValue = (float)currentExp / (currentLevel * Const.LEVEL_EXPRIENCE_UNIT);
        sliderExp.sliderValue = sliderValue;
    }

    public bool levelSave()
    {
        // The round score from the shared status feeds the total score, the top score and
        // experience below.
        ulong curTotalScore = LoadingController.gameStatus.totalScore;

        ulong currentLevel = 1 ;
        ulong currentExp = 0;
        ulong topScore = 0;

        string topScoreInMem = PlayerPrefs.GetString(Const.KEY_TOP_SCORE);
        string levelInMem = PlayerPrefs.GetString(Const.KEY_LEVEL);
        string expInMem = PlayerPrefs.GetString(Const.KEY_SCORE_REMIAN);

        if (null != topScoreInMem && !topScoreInMem.Equals(string.Empty))
        {
            try
            {
                topScore = ulong.Parse(topScoreInMem);
            }
            catch(Exception)
            {
            }
        }

        if (null != levelInMem && !levelInMem.Equals(string.Empty))
        {
            try
            {
                currentLevel = ulong.Parse(levelInMem);
            }
            catch (Exception)
            {
            }
        }

        if (null != expInMem && !expInMem.Equals(string.Empty))
        {
            try
            {
                currentExp = ulong.Parse(expInMem);
            }
            catch (Exception)
            {
            }
        }

        ulong totalScore = ulong.Parse( PlayerPrefs.GetString(Const.KEY_TOTAL_SCORE,"0"));
        totalScore += curTotalScore;    //加上当前分数
        PlayerPrefs.SetString(Const.KEY_TOTAL_SCORE, totalScore+"");

        // Top score and total top score are both set to this round's score, and only when it beats
        // the stored top.
        if (curTotalScore > topScore)
        {
            PlayerPrefs.SetString(Const.KEY_TOP_SCORE, string.Empty + curTotalScore);

            ulong totalTopScore = ulong.Parse(PlayerPrefs.GetString(Const.KEY_TOTAL_TOP_SCORE, "0"));
            totalTopScore = curTotalScore;
            PlayerPrefs.SetString(Const.KEY_TOTAL_TOP_SCORE, totalTopScore + "");
        }

        // Experience must strictly exceed level × unit to level up, and each call gains at most
        // one level plus 20 coins, carrying the surplus over; at level 2, exactly 2 × unit stays
        // at level 2.
        currentExp += LoadingController.gameStatus.totalScore;
        if (currentExp > currentLevel * Const.LEVEL_EXPRIENCE_UNIT)
        {
            currentExp -= currentLevel * Const.LEVEL_EXPRIENCE_UNIT;
            currentLevel++;
            AwardCoin(20);
        }
        PlayerPrefs.SetString(Const.KEY_SCORE_REMIAN, string.Empty + currentExp);
        PlayerPrefs.SetString(Const.KEY_LEVEL, string.Empty + currentLevel);

        return true;
    }

    public int CurrentGameLevel
    {
        get
        {
            return gameLevel;
        }
        set
        {
            gameLevel = value;
        }
    }
    public ulong CurrentGameScore
    {
        get
        {
            return gameScore;
        }
        set
        {
            gameScore = value;
        }
    }

    public void SaveGameStar()
    {
        //创建关卡分数文件并保存星星数
        LevelsData levelsData = new LevelsData(Const.FILE_LEVEL_DATA);
        // InitLevelData runs before SetNewItem so the new entry goes into loaded level data.
        levelsData.InitLevelData();
        // star must already hold this round's rating from SaveUserDataAndLevelStar, or an older
        // value is stored.
        levelsData.SetNewItem(LoadingController.paramInt,gameLevel, LoadingController.gameStatus.totalScore,star);
        levelsData.SaveDataToFile(string.Empty);

        levelsData.GetDataItem(gameLevel);
        SaveStarData(levelsData);
    }

    /// <summary>
    /// Hands the stars kept in LevelsData to the level screen: "Star_Number" holds each level's
    /// stars, and "Sublevel_Unlocked" opens every level up to the one after the last starred one.
    /// </summary>
    public void SaveStarData()
    {
        LevelsData levelsData = new LevelsData(Const.FILE_LEVEL_DATA);
        levelsData.InitLevelData();
        SaveStarData(levelsData);
    }

    private void SaveStarData(LevelsData levelsData)
    {
        string stars = string.Empty;
        // Stays 1 when no level has stars yet.
        int unlocked = 1;
        // Walks the first group's sublevels: stars 3,2,0,1,0 give the string "3,2,0,1,0," with a
        // trailing comma, and unlocked 5, since the last starred index is 3.
        for (int i = 0; i < LevelManager.maxSubLevels[0]; i++)
        {
            int levelStar = levelsData.GetDataItem(i).star;
            stars += levelStar + ",";
            if (levelStar > 0)
            {
                unlocked = i + 2;
            }
        }
        PlayerPrefs.SetString("Star_Number", stars);
        PlayerPrefs.SetString("Sublevel_Unlocked", string.Empty + unlocked);
    }

    public void CheckGameIsLevelCompleted()
    {
        // 过关检查
        if (LoadingController.gameStatus.totalScore >= gameLevelScore && LoadingController.gameStatus.playStatus == PlayStatus.Play)
        {
            // Only a round still in Play moves to Clear, so checks after clearing change nothing.
            LoadingController.gameStatus.playStatus = PlayStatus.Clear;
        }
    }

    public void UpdateScoreInfo()
    {
        labelScoreNumber.text = LoadingController.gameStatus.totalScore.ToString();
        // Keeps gameScore in step with the shared total before the clear check.
        gameScore = LoadingController.gameStatus.totalScore;
        CheckGameIsLevelCompleted();
    }

    public void ReStartTimeBar()
    {
        // Resets to the full time and starts the played time again.
        timeRemain = timeFull;
        timeTotal = 0;
        // Redraws the full bar at once instead of waiting for the next unpaused Update.
        sliderTimeRemain.sliderValue = timeRemain / timeFull;
    }

    /*
     *奖励金币
     */
    public void AwardCoin(int count)
    {
        // Coins are stored as a PlayerPrefs int apart from the string-stored scores; a missing key
        // starts at 0.
        int totalCoin = PlayerPrefs.GetInt(Const.KEY_TOTAL_COIN, 0);
        totalCoin += count;
        PlayerPrefs.SetInt(Const.KEY_TOTAL_COIN, totalCoin);
    }
}
