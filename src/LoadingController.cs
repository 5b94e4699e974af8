/*
 * Loads the target scene asynchronously at start. Its static fields hold the game status, level,
 * scores and counters, which last for the whole session across scene changes.
 */
using UnityEngine;
using System.Collections;

public class LoadingController : MonoBehaviour
{
	public static string targetSceneName = "LevelMain";	
	
	public static int paramInt = 1;

	public static int currentGameCount = 0;
	
	public static int currentGameOverCount = 0;
	
	public static int currentGameStopCount = 0;
	
	public static int currentGameStageClearCount = 0;
	
	public static int currentLevel = 0;
	public static ulong totalScore = 0;
	public static int adCount = 0;
	
	public static string shortFileName = Const.FILE_LEVEL_DATA;
	public static string filePathName = Application.persistentDataPath + "/" + shortFileName;
	
	public static GameStatus gameStatus;
	public static GameSizeItem gameSize;
	
	public static int currentCoinBuyUse = 0;

	// Use this for initialization
	void Start ()
	{
		StartCoroutine (LoadScene ());
	}
	
	IEnumerator LoadScene ()
	{
		// The coroutine finishes when the asynchronous load completes.
		AsyncOperation async = Application.LoadLevelAsync (targetSceneName);
		yield return async;
	}
}
