/*
 * Static helpers for Unity scene objects: setting a layer through a whole hierarchy, classifying
 * the screen's height-to-width ratio and triggering a named button's click animation; the
 * remaining members return at once or return false.
 */
using UnityEngine;
using System;

/* 各種UNITY環境輔助函數集合 */
public sealed class SyvolinHelper
{
	/* 修改GameObject底下全部的Layer */
	public static void SetGameObjectLayerRecursively(GameObject obj, int newLayer)
	{
		// Depth-first: each child's subtree is handled by the recursive call, so grandchildren
		// change too; a null root does nothing.
		if (null == obj)
			return;
		
		obj.layer = newLayer;

		foreach(Transform child in obj.transform)
		{
			if (null == child)
				continue;
			
			SetGameObjectLayerRecursively(child.gameObject, newLayer);
		}
	}

	/* 依螢幕高度寬度比例判斷長寬比 */
	public static ScreenAspectRatio GetScreenAspectRatio()
	{
		var deviceHeight	= Screen.height;
		var deviceWidth		= Screen.width;
		// Height over width, so only portrait screens reach values above 1: 1080 wide by 1920 high
		// gives 1.778 and the first case, while a landscape screen gives a value below 1 and
		// AR_Unknown.
		var deviceRatio		= (float)deviceHeight / deviceWidth;
		
		if (deviceRatio >  1.77f && deviceRatio <  1.80f) return ScreenAspectRatio.AR_16_9_854x480_960x540_1280x720_1920x1080_1024x576;
		if (deviceRatio >  1.69f && deviceRatio <  1.76f) return ScreenAspectRatio.AR_16_9_1024x600;
		if (deviceRatio >  1.55f && deviceRatio <  1.65f) return ScreenAspectRatio.AR_16_10_1920x1200;
		if (deviceRatio >= 1.45f && deviceRatio <  1.55f) return ScreenAspectRatio.AR_3_2_480x320_960x640;
		if (deviceRatio >= 1.31f && deviceRatio <  1.40f) return ScreenAspectRatio.AR_4_3_640x480_1024x768;
		if (deviceRatio >= 1.24f && deviceRatio <  1.29f) return ScreenAspectRatio.AR_5_4_1280x1024;
		// Checks run in order, so a ratio from 1.60 to under 1.65 already returned the 16:10 value
		// above; this line catches 1.65 to just under 1.70, for example 480 wide by 800 high
		// giving 1.667.
		if (deviceRatio >= 1.60f && deviceRatio <  1.70f) return ScreenAspectRatio.AR_5_3_800x480;
		
		return ScreenAspectRatio.AR_Unknown;
	}

	public static void CallAnimationOnClickWihtUIButton(String buttonName)
	{
		var btn = GameObject.Find(buttonName);
		if(null != btn)
		{
			var btnAni = btn.GetComponent<UIButtonPlayAnimation>();
			if(null != btnAni)
			{
				// SendMessage calls an OnClick method on the button's scripts, as a real click
				// would.
				btnAni.SendMessage("OnClick");
			}
		}
	}

	public static bool DeviceIsiPad()
	{ 
		return false;
	}

	public static void GotoAllGameByElleLia()
	{
	}

	public static void SetOneLocalNotificationBy24hours()
	{
	}	
}
