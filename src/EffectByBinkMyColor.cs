/*
 * Starts or stops a colour-blink effect on its own GameObject, optionally as soon as the object
 * starts. The isBlinked flag keeps start and stop paired, so repeated calls do nothing.
 */
using UnityEngine;

public class EffectByBinkMyColor : MonoBehaviour
{
	public bool blinkWithLoad = false;
	
	public float colorStepValue = 0.25f;
	public float colorAlpha = 1;
	
	public string gameObjectClassName = string.Empty;
	
	private bool isBlinked = false;
	
	// Use this for initialization
	void Start ()
	{
		if(blinkWithLoad)
		{
			this.StartBlinkMe();
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	public bool IsBlinked
	{
		get 
		{
			return isBlinked;	
		}	
	}
	
	public void StartBlinkMe()
	{
		if(isBlinked)
		{
			return;
		}
		
		// With an empty class name nothing is attached and the flag stays false, so a later call
		// can try again.
		if(string.Empty != gameObjectClassName)
		{
			SyvolinEffectByBlinkColor.SyvolinEffectAttachAndBlinkColorToObject(this.gameObject, colorStepValue, colorAlpha, gameObjectClassName);
			isBlinked = true;
		}
		
	}
	
	public void StopBlinkMe()
	{
		if(!isBlinked)
		{
			return;
		}
		
		SyvolinEffectByBlinkColor.SyvolinEffectStopAndRemoveFromObject(this.gameObject, true);
		isBlinked = false;
	}
}
