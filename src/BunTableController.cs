/*
 * Singleton table controller for the bun grid: it works out where each cell sits on screen, spawns
 * buns, frames and corner markers from pools, turns taps or clicks into raycast hits on buns and
 * hands them to gameLogic, and plays the sound effects. Awake must run first because it builds the
 * pools. After that, SetGameTableSize fills GridPos, ShowGameTable lays out the frames and
 * StartGameTable spawns the buns. StartGameTable then starts a delayed coroutine that switches
 * LoadingController.gameStatus to Play, which is the state Update needs before it reads input.
 */
using UnityEngine;
using System.Collections;

public class BunTableController : MonoBehaviour
{
	public GameObject bunPrefab;
	public GameObject bunFramePrefab;
	public GameObject bunCorner;
	public GameObject effectTypeA;
	public GameObject effectType;
	public GameObject effectStageClear;
	public GameObject effectFlame;
	public GameObject effectExplode;
	public AudioClip audioClipTimeAlert;
	public AudioClip audioClipGameOverBegin;
	public AudioClip audioClipGameStart;
	public AudioClip audioClipSame;
	public AudioClip audioClipBomb;
	public AudioClip audioClipComboup;
	public AudioClip audioClipMaketee;
	public AudioClip audioClipPush;
	public AudioClip audioClipCoins;
	public GameObject[] fruitBombs;
	
	//bun & related pool init
    protected GameObjectPool poolSpriteBun;//init in Awake()
    protected GameObjectPool poolSpriteFrame;//init in Awake()
    protected GameObjectPool poolSpriteCorner;//init in Awake()
    protected GameObjectPool poolEffectTypeA;//init in Awake()
    protected GameObjectPool poolEffectTypeB;//init in Awake()
	
	/// <summary>
	/// Layout reference size. The cell scale is Screen.height / normalScreenHeight, so the screen
	/// width only affects horizontal centering.
	/// </summary>
	static public float normalScreenWidth = 640;
	static public float normalScreenHeight = 960;
	static public float normalGridWidth = 60; //a bun's width and height
	
	/// <summary>
	/// Overwritten by SetGameTableSize from the level's GameSizeItem, like normalGridWidth and
	/// normalBunTypeCount.
	/// </summary>
	static public int normalGridRowCount = 12; //ROW
	public int normalGridColumnCount = 10; //COL
	public GameLogic gameLogic = new GameLogic ();
	
	static public int normalBunTypeCount = 10; // how many bun type to play
	
	/// <summary>
	/// Indexed [column, row] with row 0 at the bottom. Its size comes from the Const maxima, so a
	/// level's columns and rows must not exceed them or the layout loops go out of range.
	/// </summary>
	private Vector3[,] GridPos = new Vector3[Const.MAX_COLS_COUNT, Const.MAX_ROWS_COUNT]; //grid is start from left/bottom to right/top
	
	//screen size and scale
	private float normalScale = 1;
	private float posLeft;
	private float posBottom;	
	
	private Camera myFrontCamera;
	private GameObject goCamera;
	
	private Vector3 bunTop = new Vector3 (0, 0, 0);
	private Vector3 bunBottom = new Vector3 (0, 0, 0);
	
	/// <summary>
	/// Replaced on each SetGameTableSize by the level's bunScale and applied to every spawned bun
	/// and frame.
	/// </summary>
	public static Vector3 normalScaleVector3 = new Vector3 (0.25f, 0.25f, 0.25f);
	private Vector3 normalBunScale = new Vector3 (0, 0, 0);
	
	/// <summary>
	/// Time of the last accepted input. Update shows a tip once the player has been idle longer
	/// than Const.MAX_AUTO_TIPTIME.
	/// </summary>
	private float lastTouchTime = 0;

	//if game is ppause or is ended
	public bool gameIsEnded = false;
	public bool gameIsPause = false;
	
	private static BunTableController instance = null;
	public static BunTableController Instance {
		get{ return instance;}
	}
	
	private float volume = 1;
	public float maxDistance = 500;
	/// <summary>
	/// Every Play* method sets the AudioSource range and then plays its clip once at the shared
	/// volume, so a volume of 0 from Start silences all of them.
	/// </summary>
	public void PlayEffectByGameOverBegin ()
	{
		audio.maxDistance = maxDistance;
		audio.PlayOneShot (this.audioClipGameOverBegin, volume);
	}
	public void PlayCoins ()
	{
		audio.maxDistance = maxDistance;
		audio.PlayOneShot (this.audioClipCoins, volume);
	}
	public void PlayTimeAlert ()
	{
		audio.maxDistance = maxDistance;
		audio.PlayOneShot (this.audioClipTimeAlert, volume);
	}
	public void PlayGameStart ()
	{
		audio.maxDistance = maxDistance;
		audio.PlayOneShot (this.audioClipGameStart, volume);
	}
	public void PlaySame ()
	{
		audio.maxDistance = maxDistance;
		audio.PlayOneShot (this.audioClipSame, volume);
	}
	public void PlayBomb ()
	{
		audio.maxDistance = maxDistance;
		audio.PlayOneShot (this.audioClipBomb, volume);
	}
	public void PlayComboup ()
	{
		audio.maxDistance = maxDistance;
		audio.PlayOneShot (this.audioClipComboup, volume);
	}
	public void PlayMaketee ()
	{
		audio.maxDistance = maxDistance;
		audio.PlayOneShot (this.audioClipMaketee, volume);
	}
	public void PlayPush ()
	{
		audio.maxDistance = maxDistance;
		audio.PlayOneShot (this.audioClipPush, volume);
	}
	
	/// <summary>
	/// A second controller removes only this component and returns before building pools, so
	/// Instance keeps pointing at the first one.
	/// </summary>
	void Awake ()
	{
		if (instance != null && instance != this) {
			Destroy (this);
			return;
		}
		instance = this;
		{
			// The bun pool holds twice the maximum cell count, while frames and corners get one
			// per cell. The two effect pools hold 64 objects each.
			this.poolSpriteBun = new GameObjectPool (bunPrefab, Const.MAX_COLS_COUNT * Const.MAX_ROWS_COUNT *2, null, true);// super optimized!
			this.poolSpriteFrame = new GameObjectPool (this.bunFramePrefab, Const.MAX_COLS_COUNT * Const.MAX_ROWS_COUNT, null, true);
			this.poolSpriteCorner = new GameObjectPool (this.bunCorner, Const.MAX_COLS_COUNT * Const.MAX_ROWS_COUNT, null, true);
			this.poolEffectTypeA = new GameObjectPool (this.effectTypeA, 64, null, true);
			this.poolEffectTypeB = new GameObjectPool (this.effectType, 64, null, true);
		}
	}
	
	// Use this for initialization
	void Start ()
	{
		//start music
		if (PlayerPrefs.GetInt ("isMutedBg") == 1) {
			// Background music plays only when the stored "isMutedBg" value is 1.
			audio.Play ();
		} else {
			audio.Pause ();
		}
		
		// Effect volume is 1 only when "isMuted" is 0 or unset, and 0 otherwise.
		if (PlayerPrefs.GetInt ("isMuted") == 0) {
			volume = 1;
		} else {
			volume = 0;
		}
		PlayGameStart ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Input is read only in the Play state. In the Clear state the branch runs once, because
		// it switches the status to Die.
		if (LoadingController.gameStatus.playStatus == PlayStatus.Play) {
			//if user no actions
			if (Time.time - lastTouchTime > Const.MAX_AUTO_TIPTIME) {
				// Called every frame for as long as the player stays idle past the limit.
				gameLogic.ShowTipBun ();
			}
			
			if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
				// On mobile the first touch is tested every frame while a finger is down, so
				// holding or dragging keeps feeding buns to TouchLogic.
				if (Input.touchCount > 0) {
					Debug.Log ("Touch1");
					SpriteBun bun = FindOneBunWithPosition (Input.touches [0].position);
					if (bun != null) {
						Debug.Log ("Touch2");
						gameLogic.TouchLogic (bun, 0);
						lastTouchTime = Time.time;
					}
				}
			} else {
				//PC test
				if (Input.GetButtonDown ("Fire1")) {
					// A press resets the idle timer even when it misses every bun. Holding or
					// releasing the button still forwards hits, but it does not reset the timer.
					lastTouchTime = Time.time;
					SpriteBun bun = FindOneBunWithPosition (Input.mousePosition);
					if (bun != null) {
						gameLogic.TouchLogic (bun, 0);
					}
				} else {
					if (Input.GetButton ("Fire1")) {
						SpriteBun bun = FindOneBunWithPosition (Input.mousePosition);
						if (bun != null) {
							gameLogic.TouchLogic (bun, 0);
						}
					} else if (Input.GetButtonUp ("Fire1")) {
						SpriteBun bun = FindOneBunWithPosition (Input.mousePosition);
						if (bun != null) {
							gameLogic.TouchLogic (bun, 0);
						}
					}
				}
			}
		} else if (LoadingController.gameStatus.playStatus == PlayStatus.Clear) {
			// Stops pending invokes and coroutines before reporting the clear, then sets Die so
			// the next frame does not report it again.
			CancelInvoke ("UpdateByCheckGameStatus");
			StopAllCoroutines ();
			GameLevelController.Instance.OnGameStageClear ();
			LoadingController.gameStatus.playStatus = PlayStatus.Die;
		}
	}
	
	//The table set by game level
	public void SetGameTableSize (GameSizeItem curSize)
	{
		// Waiting blocks input while the grid is rebuilt.
		LoadingController.gameStatus.playStatus = PlayStatus.Waiting;
		gameLogic.GameSize = curSize;
		// gameLogic receives this controller's GridPos array before the loop below fills it.
		gameLogic.GridPos = GridPos;
		Debug.Log ("Grid width:" + curSize.gridWidth);
		normalGridWidth = curSize.gridWidth;
		normalGridColumnCount = curSize.columns;
		normalGridRowCount = curSize.rows;
		normalBunTypeCount = curSize.bunTypeCount;
		
		// Example: a 640x960 screen with gridWidth 60 and 10 columns gives normalScale 1 and
		// posLeft (640 - 600) / 2 + 30 = 50. Column 2 is then at x = 50 + 2 * 60 = 170. posBottom
		// is half a cell above the scaled board bottom.
		normalScale = Screen.height / normalScreenHeight;
		//left --> from includes Board's border.
		posLeft = (Screen.width - normalGridWidth * normalGridColumnCount * normalScale) / 2 + normalGridWidth * normalScale / 2;
		posBottom = normalGridWidth * normalScale / 2 
			+ GameLevelController.Instance.normalBoardBottomPos * normalScale;
		normalScaleVector3 = new Vector3 (curSize.bunScale, curSize.bunScale, curSize.bunScale);
		for (int c=0; c<normalGridColumnCount; c++) {
			for (int r=0; r<normalGridRowCount; r++) {
				float x = posLeft + c * normalGridWidth * normalScale;
				float y = posBottom + r * normalGridWidth * normalScale;
				// Screen pixels become world points at the controller's own z, so every cell
				// centre lies in the table's plane.
				GridPos [c, r] = GameLevelController.Instance.GameCamera.ScreenToWorldPoint (new Vector3 (x, y, this.gameObject.transform.position.z));	
			}
		}
	}
	
	public void ShowGameTable ()
	{
		// Clears the previous round first: bun cells are marked Empty and frame references are
		// dropped. Every pooled bun, corner and frame is then reset and deactivated through
		// DisableGameObject before new frames are spawned.
		for (int c=0; c<normalGridColumnCount; c++) {
			for (int r=0; r<normalGridRowCount; r++) {
				if (null != gameLogic.BunGrid [c, r]) {
					gameLogic.BunGrid [c, r].Status = BunState.Empty;
				}
				if (null != gameLogic.BackGrid [c, r]) {
					gameLogic.BackGrid [c, r] = null;
				}
			}
		}
		poolSpriteBun.ForEach (DisableGameObject, false);
		poolSpriteCorner.ForEach (DisableGameObject, false);
		poolSpriteFrame.ForEach (DisableGameObject, false);
		
		gameIsEnded = false;
		
		for (int c=0; c<normalGridColumnCount; c++) {
			for (int r=0; r<normalGridRowCount; r++) {
				GameObject go = CreateNewFrameWithGridXY (c, r);
				go.transform.localScale = normalScaleVector3;
				gameLogic.BackGrid [c, r] = go.GetComponent<SpriteBunFrame> ();
				gameLogic.BackGrid [c, r].transform.localScale = normalScaleVector3;//try scale for crash info show
			}
		}
		
		//Background type like table normal show
		for (int c=0; c<normalGridColumnCount; c++) {
			// The start row alternates by column parity, giving a checkerboard. Column 0 flags
			// rows 0, 2, 4 and so on, and column 1 flags rows 1, 3, 5 and so on.
			for (int r=(c%2); r<normalGridRowCount; r+=2) {
				gameLogic.BackGrid [c, r].IsEmptyBackground = true;
			}
		}
	}
	
	public void StartGameTable ()
	{
		// Needs GridPos from SetGameTableSize. Each cell gets a bun in BunGrid and a corner
		// sprite.
		for (int c=0; c<normalGridColumnCount; c++) {
			for (int r=0; r<normalGridRowCount; r++) {
				GameObject go = this.CreateNewBunWithGridXY (c, r);	
				SpriteBun bun = go.GetComponent<SpriteBun> ();
				gameLogic.BunGrid [c, r] = bun;
				gameLogic.BunGrid [c, r].transform.localScale = normalScaleVector3;
				//bun Corner.
				GameObject corner = this.CreateNewCornerWithGridXY (c, r);
				//add corner to bun
				corner.transform.localScale = new Vector3 (.3f, 0.3f, 0.3f);
				// Parented to the bun, so the corner moves and deactivates along with it.
				corner.transform.parent = bun.transform;
				gameLogic.BunGrid [c, r].CornerSprite = corner.GetComponent<tk2dSprite> ();
			}
		}
		
		// Types are assigned after every cell holds a bun, and only then does the delayed switch
		// to Play start.
		gameLogic.InitTableBunTypes ();
		StartCoroutine (LoadTableToFullScreenWithDelay ());
	}

	
	public void OnBunHit (SpriteBun bun)
	{
		if (LoadingController.gameStatus.playStatus == PlayStatus.Play) {
		}
	}
	
	public void ExchangeBunData (SpriteBun a, SpriteBun b)
	{
		gameLogic.ExchangeBunData (a, b);
	}
	
	public void FallBunInColumn (int col)
	{
		gameLogic.FallBunInColumn (col);
	}
	
	public void CheckAndScore (int col)
	{
		gameLogic.CheckAndGetScore (col);
	}
	
	public void FindBrother (SpriteBun bun)
	{
		// The score from FindBrother is shown at the bun's cell position.
		this.AddScore (gameLogic.GridPos [bun.Col, bun.Row],  gameLogic.FindBrother (bun));
	}
	
	public void AddScore (Vector3 pos, ulong score)
	{
		// A zero score shows no label but still goes through the (no-op) add to the total.
		if (score > 0) {
			BunLabelBarController.Instance.AddScoreLabel (pos, score);
		}
		LoadingController.gameStatus.totalScore += score;
	}
	
	public void FourShake (int c, int r)
	{
		gameLogic.KillRowOrColumn (c, r);
	}
	
	public void Sound3X3Shake ()
	{
		gameLogic.Sound3X3Shake ();
	}
	
	public Vector3 GetPosByXy (int x, int y)
	{
		return gameLogic.GridPos [x, y];
	}
	
	public void JetJuice (int x, int y)
	{
		gameLogic.JetJuiceToWall (x, y);
	}
	
	//Pause and replay
	public void PauseGame ()
	{
		gameIsPause = true;
	}
	
	public void ResumeGame ()
	{
		gameIsPause = false;
	}
	
	/// <summary>
	/// Clears the buns, restarts the time bar and unpauses, in that order.
	/// </summary>
	public void ReplayGame ()
	{
		gameLogic.KillAllBun ();
		UserDataController.Instance.ReStartTimeBar ();
		ResumeGame ();
	}
	
	//finally fire all bomb bun(s).
	public IEnumerator AllBombFire ()
	{
		// Scans from the top-right cell down to the bottom-left one. Each bun with Status Yes is
		// hit once; scoring buns get a label and a one-second pause, so the chain plays out on
		// screen. The stage result is decided at cell (0, 0), after every other cell has been
		// handled.
		for (int c=normalGridColumnCount -1; c >= 0; c--) {
			for (int r=normalGridRowCount - 1; r >= 0; r--) {
				var bun = gameLogic.BunGrid [c, r];
				if (bun.Status == BunState.Yes) {
					ulong ret = gameLogic.OnBunHit (bun);
					//采用 -- 无分不再放炸弹，只放一次的方式。
					if (ret <= 0) {
						// Reached only when OnBunHit scored nothing, since ret is unsigned.
						// Crystal and T_Shape buns use the same 3x3 kill as Bombo_3X3.
						switch (bun.Effect) {
						case BunEffect.Bombo_3X3:
							ret += gameLogic.Kill3X3 (bun);
							break;
						case BunEffect.Bombo_Brother:
							ret += gameLogic.KillBrothers (bun);
							break;
						case BunEffect.Bombo_Cross:
							ret += gameLogic.KillCross (bun);
							break;
						case BunEffect.Bombo_Crystal:
							ret += gameLogic.Kill3X3 (bun);
							break;
						case BunEffect.Bombo_Five:
							ret += gameLogic.Kill5X5 (bun);
							break;
						case BunEffect.Bombo_T_Shape:
							ret += gameLogic.Kill3X3 (bun);
							break;
						default:
							break;
						}
					}
					
					if (ret > 0) {
						this.AddScore (gameLogic.GridPos [bun.Col, bun.Row], ret);
						yield return new WaitForSeconds (1.0f);
					}
				}
				// Clears the stage when totalScore meets the level target. Otherwise the game ends
				// unless it is paused, and the game-over sound plays in both cases.
				if (0 == c && 0 == r) {
					if (LoadingController.gameStatus.totalScore >= UserDataController.Instance.GameLevelScore) {
						GameLevelController.Instance.OnGameStageClear ();
					} else if (LoadingController.gameStatus.playStatus != PlayStatus.Pause) {
						LoadingController.gameStatus.playStatus = PlayStatus.Die;
						GameLevelController.Instance.OnGameOver ();
					}
					Instance.PlayEffectByGameOverBegin ();
				}
			}
		}
	}
	
	IEnumerator LoadTableToFullScreenWithDelay ()
	{
		// Waits 0.1 s per row, for example 1.2 s for 12 rows, before enabling play.
		yield return new WaitForSeconds (0.1f * normalGridRowCount);
		LoadingController.gameStatus.playStatus = PlayStatus.Pause;
		
		// Takes the middle column's top two buns, for example column 5 of 10.
		Vector3 vt = gameLogic.BunGrid [normalGridColumnCount / 2, normalGridRowCount - 1].gameObject.transform.position;
		Vector3 ve = gameLogic.BunGrid [normalGridColumnCount / 2, normalGridRowCount - 2].gameObject.transform.position;
		bunTop = new Vector3 (vt.x, vt.y, vt.z);
		bunBottom = new Vector3 (ve.x, ve.y, ve.z);
		
		LoadingController.gameStatus.playStatus = PlayStatus.Play;
		GameLevelController.Instance.OnGameTableLoaded ();
	}
	
	private GameObject CreateNewBunWithGridXY (int x, int y)
	{
		Vector3 pos = GridPos [x, y];
		GameObject go = this.poolSpriteBun.Spawn (pos, Quaternion.identity);
		go.transform.parent = this.gameObject.transform;
		// The bottom and top rows sit at z -3 and the others at 0, so the edge rows render in
		// front.
		if (y == 0 || y == normalGridRowCount - 1) {
			go.transform.localPosition = new Vector3 (pos.x, pos.y, -3f); //the first and last line will show in higher render 1 graph
		} else {
			go.transform.localPosition = new Vector3 (pos.x, pos.y, 0f);
		}
		
		go.transform.localRotation = new Quaternion (0, 0, 0, 0);
		
		return go;
	}
	
	public SpriteBun CreateBunWithPosition (Vector3 pos)
	{
		GameObject go = this.poolSpriteBun.Spawn (pos, Quaternion.identity);
		go.transform.parent = this.gameObject.transform;
		go.transform.localPosition = new Vector3 (pos.x, pos.y, 0f); 
		go.transform.localRotation = new Quaternion (0, 0, 0, 0);
		SpriteBun bun = go.GetComponent<SpriteBun> ();
		return bun;
	}
	
	private GameObject CreateNewFrameWithGridXY (int x, int y)
	{
		Vector3 pos = GridPos [x, y];
		GameObject go = this.poolSpriteFrame.Spawn (pos, Quaternion.identity);
		go.transform.parent = this.gameObject.transform;
		// Frames sit behind the buns: z 10 on the edge rows and 5 elsewhere.
		if (y == 0 || y == normalGridRowCount - 1) {
			go.transform.localPosition = new Vector3 (pos.x, pos.y, 10f); 
		} else {
			go.transform.localPosition = new Vector3 (pos.x, pos.y, 5f);
		}
		
		go.transform.localRotation = new Quaternion (0, 0, 0, 0);
		
		return go;
	}
	
	private GameObject CreateNewBunEffectBackWithGridXY (int x, int y)
	{
		Vector3 pos = GridPos [x, y];
		GameObject go = this.poolSpriteCorner.Spawn (pos, Quaternion.identity);
		go.transform.parent = this.gameObject.transform;
		go.transform.localPosition = new Vector3 (pos.x, pos.y, 1f);
		go.transform.localRotation = new Quaternion (0, 0, 0, 0);
		return go;
	}

	private GameObject CreateNewCornerWithGridXY (int x, int y)
	{
		Vector3 pos = GridPos [x, y];
		GameObject go = poolSpriteCorner.Spawn (pos, Quaternion.identity);
		go.transform.parent = this.gameObject.transform;
		// Offset 10 units left and up and brought forward to z -10, so the corner draws over its
		// bun's upper-left area.
		go.transform.localPosition = new Vector3 (pos.x - 10, pos.y + 10, -10);
		go.transform.localRotation = new Quaternion (0, 0, 0, 0);
		return go;
	}
	
	//Hit test
	SpriteBun FindOneBunWithPosition (Vector2 pos)
	{
		if (null == myFrontCamera) {
			GameObject cameraFront = GameObject.Find ("Camera-UIRoot3D-Front");
			if (null != cameraFront) {
				myFrontCamera = cameraFront.GetComponent<Camera> ();
			}
		}
		RaycastHit hit = new RaycastHit ();
		Ray ray = GameLevelController.Instance.GameCamera.ScreenPointToRay (pos);
		// The ray uses the game camera and only its culling-mask layers. It returns null when
		// nothing is hit or the hit object has no SpriteBun.
		if (Physics.Raycast (ray, out hit, Mathf.Infinity, GameLevelController.Instance.GameCamera.cullingMask)) {
			SpriteBun bun = hit.transform.GetComponent<SpriteBun> ();
			return bun;
		}
		return null;
	}

	//Dispose functions
	void DisableGameObject (GameObject go)
	{
		// Resets a pooled bun to Die, Unknown type, Normal effect and no target, so a reused bun
		// carries nothing over from the last table, then deactivates it.
		SpriteBun spriteBun = go.GetComponent<SpriteBun> ();
		SpriteBunFrame spriteFrame = go.GetComponent<SpriteBunFrame> ();
		if (null != spriteBun) {
			spriteBun.Status = BunState.Die;
			spriteBun.Type = BunType.Unknown;
			spriteBun.Effect = BunEffect.Normal; //show them all.
			spriteBun.TargetBun = null; //reset everty show table time.
		}
		
		if (null != spriteFrame) {
		}
		
		go.SetActive (false);
	}
	
	public void DestroyGameObject (GameObject obj)
	{
		GameObject.DestroyImmediate (obj);
	}
	
	public BunType getRandomBunType ()
	{
		return gameLogic.getRandomBunType ();
	}
	
	public BunSubFace getRandomSubFace (BunType type) 
	{
		return gameLogic.GetRandomBunSubFace(type);
	}
}
