using UnityEngine;

public class NowTimeUILabel : MonoBehaviour
{
	private UILabel myLabel;
	
	// Use this for initialization
	void Start ()
	{
		myLabel = this.gameObject.GetComponent<UILabel>();
		InvokeRepeating("UpdateNowTime", 0, 0.25f);
	}
	
	void UpdateNowTime()
	{
		// "hh" is a 12-hour clock with no AM/PM mark; refreshed every 0.25 s.
		myLabel.text = System.DateTime.Now.ToString("hh:mm:ss");
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
