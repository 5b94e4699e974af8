/*
 * On Awake hides panels and test objects found in the scene by name, so they start inactive until
 * code shows them. GameObject.Find only sees active objects, so ones already hidden are skipped.
 * The button switcher panel is moved to x and y zero with the sign of its z flipped.
 */
using UnityEngine;

public class PreLoadSetting : MonoBehaviour {

    void Awake()
    {
        GameObject temp = null;
        temp = GameObject.Find("Panel-StageClear");
        if(null != temp)
        {
            temp.SetActive(false);
        }
        temp = GameObject.Find("Panel-PopupMenu");
        if (null != temp)
        {
            temp.SetActive(false);
        }
        temp = GameObject.Find("Panel-PopupMenu2");
		if (null != temp)
		{
			temp.SetActive(false);
		}
		temp = GameObject.Find("Panel-GameFinal");
		if (null != temp)
		{
			temp.SetActive(false);
		}
		temp = GameObject.Find("Panel-GameOver");
		if (null != temp)
		{
			temp.SetActive(false);
		}

		temp = GameObject.Find("__Panel-ButtonSwitcher");
		if (null != temp)
		{
			temp.transform.localPosition = new Vector3(0, 0, -(temp.transform.localPosition.z));
		}

		temp = GameObject.Find("Button_ByAnyTest");
		if (null != temp)
		{
			temp.SetActive(false);
		}
                temp = GameObject.Find("TestButtonsA");
		if (null != temp)
		{
			temp.SetActive(false);
		}
		temp = GameObject.Find("Panel-Log");
		if (null != temp)
		{
			temp.SetActive(false);
		}
    }
}
