/*
 * Fills one record-list row with a rank text, a player name, a score and a two-line date and time.
 * It writes them into four UILabel children, which it finds by name on this object.
 */
using System;
using UnityEngine;

public class RecordItemController : MonoBehaviour
{
    private UILabel labNo;
    private UILabel labName;
    private UILabel labScoreLevel;
    private UILabel labDate;

    private void Awake()
    {
        // Caches the four child labels by their exact names. A missing child makes FindChild
        // return null, and the following GetComponent call then throws.
        labNo = gameObject.transform.FindChild("Label-Item-No").GetComponent<UILabel>();
        labName = gameObject.transform.FindChild("Label-Item-Name").GetComponent<UILabel>();
        labScoreLevel = gameObject.transform.FindChild("Label-Item-ScoreLevel").GetComponent<UILabel>();
        labDate = gameObject.transform.FindChild("Label-Item-Date").GetComponent<UILabel>();
    }

    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }

    /// <summary>
    /// Any label still null is looked up here first, so SetInfo also works when it runs before
    /// Awake has cached the labels.
    /// </summary>
    public void SetInfo(string n, string uname, ulong score, DateTime date)
    {
        if (null == labNo)
        {
            labNo = gameObject.transform.FindChild("Label-Item-No").GetComponent<UILabel>();
        }
        if (null == labName)
        {
            labName = gameObject.transform.FindChild("Label-Item-Name").GetComponent<UILabel>();
        }
        if (null == labScoreLevel)
        {
            labScoreLevel = gameObject.transform.FindChild("Label-Item-ScoreLevel").GetComponent<UILabel>();
        }
        if (null == labDate)
        {
            labDate = gameObject.transform.FindChild("Label-Item-Date").GetComponent<UILabel>();
        }
        labNo.text = n;
        labName.text = uname;
        labScoreLevel.text = score.ToString();
        // Both parts use the current culture's short formats, with the date on the first line and
        // the time on the second.
        labDate.text = date.ToShortDateString() + "\n" + date.ToShortTimeString();
    }
}
