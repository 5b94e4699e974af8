/*
 * Hides a result dialog's star, coin, high-score and google pieces as soon as the component wakes
 * by shrinking each to a tiny fraction of its scale; Start and Update do nothing.
 */
using UnityEngine;

public class SuccessDialogLogic : MonoBehaviour 
{
    public GameObject starLabel;
    public GameObject starTextbg;
    public GameObject starText;
    public GameObject coinLabel;
    public GameObject coinTextbg;
    public GameObject coinText;
    public GameObject highscoreLable;
    public GameObject highscoreText;
    public GameObject google;

    void Awake()
    {
        //初始化时设置缩放为原来等比0.0001倍
        starLabel.gameObject.transform.localScale = starLabel.gameObject.transform.localScale * 0.0001f;
        starTextbg.gameObject.transform.localScale = starTextbg.gameObject.transform.localScale * 0.0001f;
        starText.gameObject.transform.localScale = starText.gameObject.transform.localScale * 0.0001f;
        coinLabel.gameObject.transform.localScale = coinLabel.gameObject.transform.localScale * 0.0001f;
        coinTextbg.gameObject.transform.localScale = coinTextbg.gameObject.transform.localScale * 0.0001f;
        coinText.gameObject.transform.localScale = coinText.gameObject.transform.localScale * 0.0001f;
        highscoreLable.gameObject.transform.localScale = highscoreLable.gameObject.transform.localScale * 0.0001f;
        highscoreText.gameObject.transform.localScale = highscoreText.gameObject.transform.localScale * 0.0001f;
        google.gameObject.transform.localScale = google.gameObject.transform.localScale * 0.0001f;
    }

	// Use this for initialization
	void Start () 
    {

	}
	
	// Update is called once per frame
	void Update () 
    {

	}
}
