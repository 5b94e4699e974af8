using UnityEngine;

public class FpsNGUI : MonoBehaviour
{
	public float updateInterval = 0.5f;

	float accum = 0.0f; // FPS accumulated over the interval
	int frames = 0; // Frames drawn over the interval
	float timeLeft; // Left time for current interval

	void Awake ()
	{
		// Locks the target to 60 fps, so the shown value should top out near 60.
		Application.targetFrameRate = 60;
	}
	
	void Start ()
	{
		timeLeft = updateInterval;
	}

	void Update ()
	{
		timeLeft -= Time.deltaTime;
		// Adds the instant fps of each frame; the label shows their mean over the interval, scaled
		// by timeScale.
		accum += Time.timeScale / Time.deltaTime;
		++frames;
		
		// Interval ended - update GUI text and start new interval
		if (timeLeft <= 0.0) {
            // Assumes a UILabel on the same object; the value has two decimals, e.g. 59.87.
            gameObject.GetComponent<UILabel>().text =	string.Empty + (accum/frames).ToString("f2") ;
			timeLeft = updateInterval;
			accum = 0.0f;
			frames = 0;
		}
	}
}
