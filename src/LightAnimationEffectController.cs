/*
 * Cycles a Light's color around the hue wheel while blinking is on: red, magenta, blue, cyan,
 * green, yellow and back to red. Each phase raises or lowers one channel per frame. With the
 * default step of 0.45 a channel goes 0, 0.45, 0.9, then clamps at 1 on the third frame, so each
 * phase lasts three frames and a full cycle eighteen.
 */
using UnityEngine;

public class LightAnimationEffectController : MonoBehaviour {

	private bool isBlinked;
	private float red = 1;
	public float stepColor = 0.45f;
	private int stepBlink;

	private float blue;
	private float green;
	private Light myLight;
	// Use this for initialization
	void Start () {
		isBlinked = false;
		stepBlink = 0;
		StartBlink();
		myLight = this.gameObject.GetComponent<Light>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(isBlinked)
		{
			switch(stepBlink)
			{
			case 0:
				blue += stepColor;
				if(blue > 1.0)
				{
					blue = 1.0f;
					stepBlink = 1;
				}
				break;
			case 1:
				red -= stepColor;
				if(red < 0.0)
				{
					red = 0.0f;
					stepBlink = 2;
				}
				break;
			// green + ,blue
			case 2:
				green += stepColor;
				if(green > 1.0)
				{
					green = 1.0f;
					stepBlink = 3;
				}
				break;
			case 3:
				blue -= stepColor;
				if(blue < 0.0)
				{
					blue = 0.0f;
					stepBlink = 4;
				}
				break;
			// red +, green
			case 4:
				red += stepColor;
				if(red > 1.0)
				{
					red = 1.0f;
					stepBlink = 5;
				}
				break;
			case 5:
				green -= stepColor;
				if(green < 0.0)
				{
					green = 0.0f;
					stepBlink = 0;
				}
				break;
			default:
				break;
			}
			if(null != myLight)
			{
				myLight.color = new Color(red,green,blue);
			}
		}
	}

	public void StartBlink()
	{
		if(isBlinked)
		{
			return;
		}
		red = 1.0f;
		blue = 0.0f;
		green = 0.0f;
		stepBlink = 0;
		isBlinked = true;
	}

	public void StopBlink()
	{
		if(!isBlinked)
		{
			return;
		}
		// Stopping leaves the last color on the light; a later StartBlink restarts from red.
		isBlinked = false;
	}

}
