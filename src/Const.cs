/*
 * Shared game constants and lookup tables: file names for leaderboards, records and level data,
 * storage keys, maps from type letters and codes to image names, fruit groupings, sub-face corner
 * images, animation timings and Android call names. Every member is static, so other code reads it
 * straight through Const with no instance. The dictionaries and lists sit in non-readonly static
 * fields and are mutable collections, so a change made at run time is seen by every reader.
 */
using System;
using System.Collections.Generic;
static class Const{
	public static readonly int RECORD_NUM = 10; 
	public static readonly int MAX_ROWS_COUNT = 10;
	public static readonly int MAX_COLS_COUNT = 9;
	public static readonly int MAX_FINGER_COUNT = 10;
	public static readonly int MAX_USERTIP_COUNT = 10;
	public static readonly int MAX_AUTO_TIPTIME = 5;

	public static readonly string FILE_LEADERBOARD_CLASSIC = "LeaderBoardByClassic.leader";
	public static readonly string FILE_LEADERBOARD_TIMEATTACK = "LeaderBoardByTimeAttack.leader";
	public static readonly string FILE_LEADERBOARD_NIGHTMARE = "LeaderBoardByNightmare.leader";

	public static readonly string FILE_RECORD_CLASSIC = "RecordByClassic.record";
	public static readonly string FILE_RECORD_TIMEATTACK = "RecordByTimeAttack.record";
	public static readonly string FILE_RECORD_NIGHTMARE = "RecordByNightmare.record";

	/// <summary>
	/// GameStatusSaverLoader's constructors copy this into EasySave's static encryption settings
	/// before any save or load.
	/// </summary>
	public static readonly string FILE_ENCRYPT_PASSWD = "YOUR_ENCRYPTION_PASSWORD";//for easySave
	/// <summary>
	/// Not readonly, unlike the constants around it, so code can reassign it at run time.
	/// </summary>
	public static int BUN_TAG_BASE = 100;
	/// <summary>
	/// Storage keys for coins, the three bomb kinds, remaining score, level and scores; code that
	/// reads a value must use the same key text that wrote it.
	/// </summary>
	public static readonly string KEY_TOTAL_COIN = "key_coin";
	public static readonly string KEY_BOMB_XX = "key_bomb_brother";
	public static readonly string KEY_BOMB_3H3V = "key_bomb_crossing";
	public static readonly string KEY_BOMB_CROSS = "key_bomb_big";
	public static readonly string KEY_SCORE_REMIAN = "key_score_remian";
	public static readonly string KEY_LEVEL = "key_level";
	public static readonly string KEY_TOP_SCORE = "key_top_score";
	public static readonly string KEY_TOTAL_TOP_SCORE = "key_total_top_score";
	public static readonly string KEY_TOTAL_SCORE = "key_total_score";
	
	public static readonly string FILE_LEVEL_DATA = "level062318100.data";
	/// <summary>
	/// UInt64 like the score fields of GameStatus and GameStatusSaverLoader, and not readonly.
	/// </summary>
	public static UInt64 LEVEL_EXPRIENCE_UNIT = 10000;

	/// <summary>
	/// Maps type letters to codes 1 to 15; codes 4 to 15 are the keys of the twelve fruit entries
	/// in ImageSetting, so "A" resolves through both tables to "fruit_watermelon".
	/// </summary>
	public static Dictionary<string,int> TypeSetting = new Dictionary<string, int>{
		{"X",1},
		{"Y",2},
		{"Z",3},

		{"A",4},
		{"B",5},
		{"C",6},
		{"D",7},
		{"E",8},
		{"F",9},
		{"G",10},
		{"H",11},
		{"I",12},
		{"J",13},
		{"K",14},
		{"L",15}
    };
    /// <summary>
    /// Maps type codes 0 to 19 to image names; TypeSetting's letters X, Y and Z land on codes 1, 2
    /// and 3, and codes 0 and 16 to 19 have no letter in TypeSetting.
    /// </summary>
    public static Dictionary<int,string> ImageSetting = new Dictionary<int, string>{
    		{0,"empty"},
    		{1,"empty"},
    		{2,"locked"},
    		{3,"pet"},
    		{4,"fruit_watermelon"},
    		{5,"fruit_apple"},
    		{6,"fruit_pear"},
    		{7,"fruit_grape"},
    		{8,"fruit_pitaya"},
    		{9,"fruit_strawberry"},
    		{10,"fruit_lemon"},
    		{11,"fruit_orange"},
    		{12,"fruit_plum"},
    		{13,"fruit_hamimelon"},
    		{14,"fruit_pomegranate"},
    		{15,"fruit_cherry"},
    		{16,"bomb_cross"},
    		{17,"bomb_brother"},
    		{18,"bomb_big"},
    		{19,"bomb_cross"}
    };
    /// <summary>
    /// Numbered 1 to 6, the same count as CountBunColor.
    /// </summary>
    public static Dictionary<int,string> FruitImage = new Dictionary<int, string>{
    		{1,"fruit_1"},
    		{2,"fruit_2"},
    		{3,"fruit_3"},
    		{4,"fruit_4"},
    		{5,"fruit_5"},
    		{6,"fruit_6"},
    };
    /// <summary>
    /// Keys 0 to 2 line up with the order of Faces (ScoreX2, ScoreX4, TimeAdd), so a face's index
    /// in Faces matches its corner image key here.
    /// </summary>
    public static Dictionary<int,string> CornerImage = new Dictionary<int, string>{
    		{0,"x2"},
    		{1,"x4"},
    		{2,"clock"},
            {3,string.Empty},
    };
    /// <summary>
    /// All twelve fruit kinds, in the same order as the fruit entries of ImageSetting, watermelon
    /// first and cherry last.
    /// </summary>
    public static List<BunType> Fruits = new List<BunType>{
    	 BunType.Watermelon,
    	 BunType.Apple,
    	 BunType.Pear,
    	 BunType.Grape,
    	 BunType.Pitaya,
    	 BunType.Strawberry,
    	 BunType.Lemon,
    	 BunType.Orange,
    	 BunType.Plum,
    	 BunType.HamiMelon,
    	 BunType.Pomegranate,
    	 BunType.Cherry
    };

    /// <summary>
    /// Fruits1 to Fruits5 split the twelve fruits into five disjoint groups of 3, 2, 3, 2 and 2
    /// that together hold each entry of Fruits exactly once.
    /// </summary>
    public static List<BunType> Fruits1 = new List<BunType>{
    	 BunType.Apple,
    	 BunType.Pitaya,
    	 BunType.Plum
    };

    public static List<BunType> Fruits2 = new List<BunType>{
    	 BunType.Grape,
    	 BunType.HamiMelon
    };
    
    public static List<BunType> Fruits3 = new List<BunType>{

    	 BunType.Lemon,
    	 BunType.Pomegranate,
    	 BunType.Cherry
    };

    public static List<BunType> Fruits4 = new List<BunType>{

    	  BunType.Pear,
    	 BunType.Strawberry
    };

    public static List<BunType> Fruits5 = new List<BunType>{

    	 BunType.Watermelon,
    	 BunType.Orange
    };
    public static List<BunSubFace> Faces = new List<BunSubFace>{
    	BunSubFace.ScoreX2,
    	BunSubFace.ScoreX4,
    	BunSubFace.TimeAdd
    };

	public static int CountBunColor=6;
	
	/*
	 * for bun run through
	 */
	public static float TimeByRemoveBun=0.0001f;
	public static float TimeByMoveToPosition=0.228f;

	/// <summary>
	/// String identifiers for sign-in, sign-out, score submission, rank lookup and the rate action.
	/// </summary>
	public static readonly string ANDROID_CALL_GOOGLE_PLUS_SIGN_IN = "loginGooglePlus";
	public static readonly string ANDROID_CALL_GOOGLE_PLUS_SIGN_OUT = "outGooglePlus";
	public static readonly string ANDROID_CALL_GOOGLE_PLUS_TotalHighScore = "submitGooglePlusTotalHighScore";
	public static readonly string ANDROID_CALL_GOOGLE_PLUS_TotalScore = "submitGooglePlusTotalScore";
	public static readonly string ANDROID_CALL_GOOGLE_PLUS_RANK = "getGooglePlusRank";
	public static readonly string ANDROID_CALL_RATE = "openRate";
}
