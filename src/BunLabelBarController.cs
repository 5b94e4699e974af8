/*
 * Singleton controller for a UI bar. It manages the child icons named "BunIcon_<idx>", floating
 * score labels from a pool, a start guide made of a tip and a moving finger, and a combo tip
 * animation. To place things, a world point goes through GameLevelController's game camera to the
 * screen, then through the parent UIAnchor's uiCamera at depth 830 into UI space, and is then
 * offset by the grandparent's world x. Score labels are spawned, animated, and sent back to the
 * pool by a coroutine that then refreshes score info. The combo tip runs two chained scale tweens
 * through oncomplete callbacks and then hides itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class BunLabelBarController : MonoBehaviour {

	public GameObject labelFontWithScore;
	public GameObject guidTipPrefab;
	public GameObject fingerPrefab;
	public GameObject comboTip;
	/// <summary>
	/// Created in Awake; HideOneLabel returns spawned labels to it.
	/// </summary>
	protected GameObjectPool poolLabelScore;
	private Transform barFrame;
	public int iconWidth = 66;
	public float iconScale = 0.24f;
	/// <summary>
	/// Read from the parent the first time any positioning method needs it. Its uiCamera maps
	/// screen points into UI space.
	/// </summary>
	private UIAnchor	myAnchor;
	public float bottomPos = 340;
	public int iconCount = 6;
	private static BunLabelBarController instance = null;
	public static BunLabelBarController Instance
	{
		get{return instance;}
	}
	void Awake()
	{
		// A duplicate destroys only this component, not its GameObject. It returns before creating
		// a pool, and Instance keeps pointing at the first one.
		if(instance != null && instance != this)
		{
			Destroy(this);
			return;
		}
		instance = this;
		poolLabelScore = new GameObjectPool(this.labelFontWithScore,32,null,true);
	}
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public int GetIconNumberByIndex(int idx)
	{
		return 0;
	}

	/// <summary>
	/// Icons are found by child name, so idx 2 looks up "BunIcon_2".
	/// </summary>
	public GameObject GetIconLabelGameObjectWithIndex(int idx)
	{
		GameObject result = gameObject.transform.Find("BunIcon_"+idx).gameObject;
		return result;
	}

	public void AddScoreLabel(Vector3 pos, ulong score) //pos in uion
	{
		GameObject labelScore = poolLabelScore.Spawn(pos,Quaternion.identity);
		// If the pool yields nothing, no label is shown and no hide coroutine starts.
		if(null == labelScore)
		{
			return;
		}


		if(null == myAnchor)
		{
			myAnchor = gameObject.transform.parent.GetComponent<UIAnchor>();
		}
		labelScore.transform.parent = gameObject.transform.parent;
		// The label starts 80 below the given point at z 831 and is later moved 150 up. For pos.y
		// = 200, it goes from 120 to 270.
		labelScore.transform.localPosition = new Vector3(pos.x,pos.y-80,831);
		labelScore.transform.localRotation = new Quaternion(0,0,0,0);
		labelScore.gameObject.transform.localScale  = new Vector3(32,32,1);
		UILabel tempLable = labelScore.GetComponent<UILabel>();
		tempLable.text = "+"+score;
		iTweenExtensions.Init(labelScore);
		// A reused pooled label could still be running tweens from an earlier spawn, so they are
		// stopped before the new punch and move.
		iTween.Stop(labelScore.gameObject);
		iTweenExtensions.PunchScale(labelScore,new Vector3(32,32,1),0.6f,0);
		iTweenExtensions.MoveTo(labelScore,new Vector3(pos.x,pos.y-80+150,831),0.6f,0.6f,EaseType.easeInQuart);
		// After 1.4 s the label goes back to the pool.
		StartCoroutine(HideOneLabel(labelScore.gameObject,1.4f));
	}

	public  void ShowStartGuid(SpriteBun bun)
	{
		Debug.Log("in");
		int colCnt = BunTableController.Instance.normalGridColumnCount;
		Vector3 startPos = bun.gameObject.transform.position;
		Vector3 endPos = bun.TargetBun.gameObject.transform.position;
		if(null == myAnchor)
		{
			myAnchor = gameObject.transform.parent.GetComponent<UIAnchor>();
		}
		Debug.Log("in1");
		endPos = GameLevelController.Instance.GameCamera.WorldToScreenPoint(endPos);
		startPos = GameLevelController.Instance.GameCamera.WorldToScreenPoint(startPos);
		Debug.Log("in1.5");
		Vector3 tempPos1 = myAnchor.uiCamera.ScreenToWorldPoint(new Vector3(startPos.x,startPos.y,830));
		Vector3 tempPos2 = myAnchor.uiCamera.ScreenToWorldPoint(new Vector3(endPos.x,endPos.y,830));

		Debug.Log("in2");
		Debug.Log("P1:"+tempPos1.ToString()+",P2:"+tempPos2.ToString());
		guidTipPrefab =  (GameObject)GameObject.Instantiate(guidTipPrefab,startPos,Quaternion.identity);
		guidTipPrefab.transform.parent = gameObject.transform.parent;
		guidTipPrefab.GetComponent<UISprite>().pivot = UISprite.Pivot.Bottom;
		// A bun whose Col is at least colCnt-2 anchors the tip on its right, and a Col below 2
		// anchors it on its left. With colCnt 8, columns 6–7 get BottomRight, 0–1 get BottomLeft,
		// and the rest get Bottom. If both tests hold, BottomLeft wins.
		if(colCnt - bun.Col < 3)
		{
			guidTipPrefab.GetComponent<UISprite>().pivot = UISprite.Pivot.BottomRight;
		}
		if(colCnt - bun.Col > colCnt-2)
		{
			guidTipPrefab.GetComponent<UISprite>().pivot = UISprite.Pivot.BottomLeft;
		}
		// The tip sits 50 units above the start bun, with x taken relative to the grandparent's
		// world x.
		guidTipPrefab.transform.localPosition = new Vector3(tempPos1.x-gameObject.transform.parent.parent.position.x,tempPos1.y+50,tempPos1.z);
		guidTipPrefab.transform.localRotation = new Quaternion(0,0,0,0); 
		guidTipPrefab.gameObject.transform.localScale  = new Vector3(368.2f,210.7f,1);
		guidTipPrefab.SetActive(true);
		//finger
		fingerPrefab =  (GameObject)GameObject.Instantiate(fingerPrefab,startPos,Quaternion.identity);
		fingerPrefab.transform.parent = gameObject.transform.parent.parent;
		fingerPrefab.transform.localPosition = new Vector3(tempPos1.x-gameObject.transform.parent.parent.position.x-10,tempPos1.y+10,tempPos1.z);
		fingerPrefab.transform.localRotation = new Quaternion(0,0,0,0); 
		fingerPrefab.gameObject.transform.localScale  = new Vector3(171f,256f,1);
		fingerPrefab.SetActive(true);
		// This second finger is placed at the target bun and shrunk to 0.01 so it acts as an
		// invisible destination. The visible finger then loops back and forth toward its world
		// position.
		GameObject tempGo = (GameObject)GameObject.Instantiate(fingerPrefab,startPos,Quaternion.identity);
		tempGo.transform.parent = gameObject.transform.parent.parent;
		tempGo.transform.localPosition = new Vector3(tempPos2.x-gameObject.transform.parent.parent.position.x-10,tempPos2.y+10,tempPos2.z);
		tempGo.transform.localRotation = new Quaternion(0,0,0,0); 
		tempGo.gameObject.transform.localScale  = new Vector3(0.01f,0.01f,0.01f);
		tempGo.SetActive(true);
		iTweenExtensions.MoveTo(fingerPrefab,tempGo.transform.position,1,0,EaseType.linear,LoopType.pingPong);
	}


	public void ShowComboTip(Vector3 bunTop, Vector3 bunBottom, string comboNum)
	{	
		Debug.Log("ShowComboTip>>>>>>>>>>>>>>>>.");

		Vector3 startPos = bunTop;
		Vector3 endPos = bunBottom;

		if(null == myAnchor)
		{
			myAnchor = gameObject.transform.parent.GetComponent<UIAnchor>();
		}
		endPos = GameLevelController.Instance.GameCamera.WorldToScreenPoint(endPos);
		startPos = GameLevelController.Instance.GameCamera.WorldToScreenPoint(startPos);
		Vector3 tempPos1 = myAnchor.uiCamera.ScreenToWorldPoint(new Vector3(startPos.x,startPos.y,830));
		Vector3 tempPos2 = myAnchor.uiCamera.ScreenToWorldPoint(new Vector3(endPos.x,endPos.y,830));
		// Midpoint of the top and bottom points in UI space, where the tip is centred.
		Vector3 tempPos3 = (tempPos1+tempPos2)/2;

		Debug.Log("Combo P1:"+tempPos1.ToString()+",P2:"+tempPos2.ToString()+",Center:"+tempPos3.ToString());
		comboTip.transform.parent = gameObject.transform.parent.parent;
		comboTip.transform.localPosition = new Vector3(tempPos3.x-gameObject.transform.parent.parent.position.x,tempPos3.y,830);
		comboTip.transform.localRotation = new Quaternion(0,0,0,0); 
		comboTip.gameObject.transform.localScale  = new Vector3(38,38,1);
		comboTip.GetComponent<UILabel>().text = comboNum;
		comboTip.SetActive(true);
		// Scales to (13,15.5,1) in 0.333 s, then ShowComboLabelCompleted runs. oncompletetarget
		// sends the callback to this object, because the tween itself runs on comboTip.
		iTween.ScaleTo(comboTip.gameObject,iTween.Hash("scale",new Vector3(13,15.5f,1),"time",0.333f,"oncomplete","ShowComboLabelCompleted",	"oncompletetarget", gameObject));
	}
	void ShowComboLabelCompleted()
	{
		// Grows to (41.6,49.6,1) over 0.555 s, then HideComboLabel runs.
		iTween.ScaleTo(comboTip.gameObject,iTween.Hash("scale",new Vector3(32f*1.3f,32f*1.55f,1),"time",0.555f,"oncomplete","HideComboLabel",	"oncompletetarget", gameObject));
	}

	void HideComboLabel()
	{
		// The tip is deactivated rather than destroyed, so the next ShowComboTip can reuse it.
		comboTip.gameObject.SetActive(false);
	}


	IEnumerator HideOneLabel(GameObject go, float delay)
	{
		yield return new WaitForSeconds(delay);
		poolLabelScore.Destroy(go);

		// Score info is refreshed once per label, after that label has left the screen.
		UserDataController.Instance.UpdateScoreInfo();
	}


	public void UpdateAllLableNumber()
	{
		for(int i=0;i<iconCount;i++)
		{
		}
	}

	public void SetLableNumber(int n,int idx)
	{
		GameObject gameLabel = gameObject.transform.Find("BunIcon_"+idx).gameObject;
		if(null != gameLabel)
		{
			BunIconController tempBun = gameLabel.GetComponent<BunIconController>();
			if(null != tempBun)
			{
				// The icon's NumberCount setter updates the text and starts or stops the blinking.
				// If the icon has no BunIconController, nothing happens.
				tempBun.NumberCount = n;
			}
		}
	}
}
