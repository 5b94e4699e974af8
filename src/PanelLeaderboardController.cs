/*
 * Fills a local leaderboard panel: a "Now" row with the current score at the top, then one row per
 * stored record. Rows reuse children named RecordItem, RecordItem1, RecordItem2 and so on, or
 * instantiate the prefab when one is missing. It also sends a score to the Android side for
 * upload. The time attack and nightmare buttons instead leave for the Loading scene with a target
 * scene set.
 */
using System;
using UnityEngine;

public class PanelLeaderboardController : MonoBehaviour
{
	public GameObject recordListRoot;
	public GameObject prefabByItem;
	private UILabel labSubTitle;
	private UIButton btnClassic;
	private UIButton btnTimeAttack;
	private UIButton btnNightmare;

	void Awake()
	{
		// Found here so that ButtonClickByClassic, run from Start, can tint them.
		btnTimeAttack = gameObject.transform.FindChild("Button-Leaderboard-TimeAttack").
				GetComponent<UIButton>();
		btnNightmare = gameObject.transform.FindChild("Button-Leaderboard-Nightmare").
						GetComponent<UIButton>();
	}

	// Use this for initialization
	void Start()
	{
		ButtonClickByClassic();
	}

	// Update is called once per frame
	void Update()
	{
	}

	void OnEnable()
	{
	}

	private void ButtonClickByClassic()
	{
		LoadRecordListByType(Const.FILE_LEADERBOARD_CLASSIC);
		btnTimeAttack.defaultColor = new Color(1, 0, 0, 1);
		btnNightmare.defaultColor = new Color(1, 0, 0, 1);
		btnTimeAttack.UpdateColor(true, true);
		btnNightmare.UpdateColor(true, true);
	}

	/// <summary>
	/// paramInt, currentLevel and targetSceneName are set before the switch so they are in place
	/// when the Loading scene runs.
	/// </summary>
	private void ButtonClickByTimeAttack()
	{
		LoadingController.paramInt = 1;
		LoadingController.gameStatus.currentLevel = 1;
		LoadingController.targetSceneName = "LevelMain";
		Application.LoadLevel("Loading");
	}

	private void ButtonClickByNightmare()
	{
		LoadingController.paramInt = 1;
		LoadingController.gameStatus.currentLevel = 1;
		LoadingController.targetSceneName = "EasyClixClassic";
		Application.LoadLevel("Loading");
	}

	/// <summary>
	/// Rows are placed 45 units apart below the Now row at y 200: rank 1 at 155, rank 3 at 65.
	/// </summary>
	private void LoadRecordListByType(string strConstStr)
	{
		currentGround();
		SyvolinLocalLeaderboard localLeaderboard = new SyvolinLocalLeaderboard(strConstStr, Const.RECORD_NUM);
		if (null != localLeaderboard.MyList)
		{
			for (int i = 0; i < localLeaderboard.MyList.Count; i++)
			{
				GameObject itemGameObject = null;
				int rank = i + 1;
				Transform tmpTran = recordListRoot.transform.FindChild("RecordItem" + rank);
				if (null == tmpTran)
				{
					itemGameObject = (GameObject)Instantiate(prefabByItem);
				}
				else
				{
					itemGameObject = tmpTran.gameObject;
				}
				if (null != itemGameObject)
				{
					itemGameObject.name = "RecordItem" + rank;
					itemGameObject.transform.parent = recordListRoot.transform;
					itemGameObject.transform.localPosition = new Vector3(0, 200 - 45 * rank, 0);
					itemGameObject.transform.localScale = new Vector3(1, 1, 1);
					RecordItemController recordItemController = itemGameObject.GetComponent<RecordItemController>();
					if (null != recordItemController)
					{
						recordItemController.SetInfo("" + (i + 1),
						localLeaderboard.MyList[i].UserName,
						localLeaderboard.MyList[i].UserScore,
						localLeaderboard.MyList[i].SubmitTime);
					}
					// At the second record, the larger of the current total score and that
					// record's score is uploaded; with fewer than two records nothing is uploaded.
					if (i == 1)//第二名
					{
						if (LoadingController.gameStatus.totalScore > localLeaderboard.MyList[i].UserScore)
						{
							UploadTopScore("" + LoadingController.gameStatus.totalScore);
						}
						else
						{
							UploadTopScore("" + localLeaderboard.MyList[i].UserScore);
						}
					}
				}
			}
		}
		
	}
	
	/// <summary>
	/// Runs first so the live row exists at y 200 before the ranked rows are placed below it.
	/// </summary>
	public void currentGround()
	{
		GameObject pro = null;
		Transform tmpProTran = recordListRoot.transform.FindChild("RecordItem");
		if(null== tmpProTran)
		{
			pro = (GameObject)Instantiate(prefabByItem);
		}
		else
		{
			pro = tmpProTran.gameObject;
		}
		if(null != pro)
		{
			pro.name = "RecordItem";
			pro.transform.parent = recordListRoot.transform;
			pro.transform.localPosition = new Vector3(0, 200, 0) ;
			pro.transform.localScale = new Vector3(1, 1, 1) ;
			RecordItemController recordItemController =pro.GetComponent<RecordItemController> () ;
			if(null != recordItemController)
			{
				recordItemController.SetInfo("Now",
			                             "Shark",
			                             LoadingController.gameStatus.totalScore,
			                     		System.DateTime.Now);
			}

		}
	}

	public void UploadTopScore(string score)
	{

		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		//获取Context
		AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
		currentActivity.Call("uploadScore", score);

	}
}
