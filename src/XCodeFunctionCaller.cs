using UnityEngine;

/// <summary>
/// Every member returns without doing anything, and ElleLia_IsAdInstalled always returns false.
/// </summary>
public class XCodeFunctionCaller : MonoBehaviour {

	// Public Section
	public static void ElleLia_InstallAdBanner()
	{
	}

	public static void ElleLia_UninstallAdBanner()
	{
	}
	
	public static bool ElleLia_IsAdInstalled()
	{
		return false;
	}
}
