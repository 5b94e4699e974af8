using UnityEngine;

/// <summary>
/// Opens the level screen: prepares the pages of LevelManager.clickedLevel and loads the screen
/// through the Loading scene.
/// </summary>
public class LevelStart
{
	public void Start()
	{
		// Page 0 here: LevelManager.Update then scrolls to the page of "lastplay".
		LevelManager.LoadSubLevel(LevelManager.clickedLevel, 0);
		LoadingController.targetSceneName = "LevelSelect";
		Application.LoadLevel("Loading");
	}
}
