/*
 * Shows a game-over popup: enabling the object plays a clip through NGUITools, writes the stored
 * total-coin count into a label and moves the group on screen, while disabling it parks the group
 * far to the left. The first component to run Awake becomes the static Instance. OnSubmit waits
 * briefly, stops iTween and loads the Loading scene with LevelMain as its target.
 */
using UnityEngine;
using System.Collections;

public class DialogGameOverController : MonoBehaviour {

	private static DialogGameOverController instance = null;
	public static DialogGameOverController Instance
	{
		get {
			return instance;
		}
	}
	
	private void Awake()
	{
		// A second copy removes only this component, not its GameObject, and returns before the
		// child lookups run.
		if(null != instance && instance != this)
		{
			Destroy (this);
			return;
		}
		
		instance = this;

		/* Use to find appropriate object's children component to show some information. */
		transGameOver	= gameObject.transform.FindChild("Group-NormalGameOver");
		labScore		= transGameOver.FindChild("Label-CoinsInfo").GetComponent<UILabel>();
	}
	
	/* Sound & Flash */
	public  AudioClip audioClip;
	
	public float volume = 1.0f;
	public float pitch = 1.0f;
	
	public void PlayGameOverSound()
	{
		NGUITools.PlaySound(audioClip, volume, pitch);
	}
	
	
	/* UI Object */
	UILabel labLevel;
	UILabel labScore;	
	UILabel labTotalTime;
	
	Transform transGameOver;
	
	void Start () {
	}
	
	void Update () {
	}
	
	void OnDisable()
	{
		/* Ugly way but enough to show */
		if (null != transGameOver) {
			transGameOver.localPosition = new Vector3(-5000.0f, 0.0f, 0.0f);			
		}
	}
	
	void OnEnable()
	{
		// Only when the popup is active, to show it's information.
		if (null != UserDataController.Instance)
		{
			PlayGameOverSound();

			// PlayerPrefs gives 0 when the key has never been saved, so the label then reads 0.
			labScore.text 		= PlayerPrefs.GetInt(Const.KEY_TOTAL_COIN, 0).ToString();
			
			transGameOver.localPosition = Vector3.zero;			
		}
	}
	
	
	IEnumerator OnSubmitScoreAndQuitGame()
	{	
		yield return new WaitForSeconds (0.12345f);
		
		// Stopping tweens before the scene load keeps running iTween animations from carrying over
		// into the load.
		iTween.Stop();

		LoadingController.targetSceneName = "LevelMain";
		Application.LoadLevel("Loading");		
	}
	
	void OnSubmit()
	{
		StartCoroutine(OnSubmitScoreAndQuitGame());
	}
}
