/*
 * Runs a stage-clear popup. Enabling it plays a clip through NGUITools, calls SetGameStar and
 * keeps the button group hidden, and disabling hides the buttons the same way. When
 * OnDialogAnimationStop is called, a coroutine plays the score effect twice, then brings the
 * buttons back and plays the clear effect. Only the first component to run Awake becomes Instance.
 */
using UnityEngine;
using System.Collections;

public class DialogStageClearController : MonoBehaviour {

	private static DialogStageClearController instance = null;
	public static DialogStageClearController Instance
	{
		get {
			return instance;
		}
	}
	
	private void Awake()
	{
		if(null != instance && instance != this)
		{
			Destroy (this);
			return;
		}
		
		instance = this;
		
		/* Use to find appropriate object's children component to show some information. */
		goButtons			= GameObject.Find("Group-StageClear-Buttons");
	}

	/* Sound & Flash */
	public  AudioClip audioClipStageClear;
	public  AudioClip audioClipGotScore;
	public  AudioClip audioClip;

	public float volume = 1.0f;
	public float pitch = 1.0f;
	
	public void PlayEffectByGotScore()
	{
		// PlayOneShot on the component's AudioSource layers clips at 0.95 volume, so the two score
		// hits overlap if the clip lasts longer than the wait between them.
		audio.PlayOneShot(audioClipGotScore, 0.95f);
	}

	public void PlayEffectByStageClear()
	{
		audio.PlayOneShot(audioClipStageClear, 0.95f);
	}

	public void PlayGameClearSound()
	{	
		NGUITools.PlaySound(audioClip, volume, pitch);
	}
	
	
	/* UI Object */
	UIWidget	firstStar	= null;
	UIWidget	secondStar	= null;
	UIWidget 	thirdStar	= null;

	GameObject 	goButtons;

	int			intTimeRate;
	
	void Start () {
	}
	
	void Update () {
	}

	void OnDisable()
	{
		/* Hide the user control buttons */
		SetButtonEnable(false);
	}

	void OnEnable()
	{
		// Only when the popup is active, to show it's information.
		if (null != UserDataController.Instance)
		{		
			PlayGameClearSound();
			
			// Open interface to update UI control/object/anytheing.
			SetGameStar();
			SetButtonEnable(false);
		}
	}
	
	public void SetGameStar()
	{
	}
	
	private void SetButtonEnable(bool isEnabled = true)
	{
		if(null != goButtons)
		{
			if(isEnabled == false)
			{
				// A z of -8310 keeps the group active in the hierarchy but out of view; passing
				// true puts it back at its local origin.
				goButtons.transform.localPosition = new Vector3(0.0f, 0.0f, -8310.0f);
				
			} else {
				goButtons.transform.localPosition = Vector3.zero;
				
			}
		}
	}

	public void OnDialogAnimationStop()
	{
		StartCoroutine (PreLoadButtonsToShow());
	}

	IEnumerator PreLoadButtonsToShow() 
	{
		// Buttons appear about 0.35 + 2 × 0.4567 ≈ 1.26 s after the call; the final 1.2345 s wait
		// only delays the end of the coroutine.
		yield return new WaitForSeconds (0.35f);

		var stepWaitting	= 0.4567f;
		
		PlayEffectByGotScore ();

		yield return new WaitForSeconds (stepWaitting);
		PlayEffectByGotScore ();

		yield return new WaitForSeconds(stepWaitting);

		SetButtonEnable(true);
		PlayEffectByStageClear ();

		yield return new WaitForSeconds(1.2345f);
	}

	void PuchScoreToUser()
	{
	}
}
