/*
 * Each test builds a small scene with Build, or loads one of the game's scenes, attaches a single
 * effect or dialog, then steps simulated time and checks the colour, text or position it should
 * have.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>The small effects and dialogs, each run frame by frame in a scene the test builds.</summary>
public class EffectTests : GameTest
{
	[Fact]
	public void LoadingLoadsTheTargetScene()
	{
		Build(delegate { });
		LoadingController.targetSceneName = "Test";
		Engine.LoadScene("Loading");
		Assert.True(RunUntil(() => Engine.SceneName == "Test", 1));
	}

	[Fact]
	public void LightCyclesRedMagentaBlue()
	{
		Build(delegate { new GameObject("Light").AddComponent<Light>().gameObject.AddComponent<LightAnimationEffectController>(); });
		Light light = Find<Light>("Light");
		// At 60 frames a second, 3/60 s is three frames; the colour is expected to change every
		// three frames.
		Engine.Run(3 / 60f);
		Assert.Equal(new Color(1, 0, 1), light.color);
		Engine.Run(3 / 60f);
		Assert.Equal(new Color(0, 0, 1), light.color);
	}

	[Fact]
	public void BlinkChangesTheLabelColourAndStopBringsItBack()
	{
		Color original = new Color(0.2f, 0.3f, 0.4f, 1);
		Build(delegate {
			UILabel label = new GameObject("Title").AddComponent<UILabel>();
			label.color = original;
			EffectByBinkMyColor blink = label.gameObject.AddComponent<EffectByBinkMyColor>();
			blink.blinkWithLoad = true;
			// The class name tells the effect which component's colour to blink.
			blink.gameObjectClassName = "UILabel";
		});
		Engine.Run(0.1f);
		EffectByBinkMyColor effect = Find<EffectByBinkMyColor>("Title");
		Assert.True(effect.IsBlinked);
		Assert.NotEqual(original, Find<UILabel>("Title").color);
		effect.StopBlinkMe();
		Engine.Run(0.1f);
		Assert.Equal(original, Find<UILabel>("Title").color);
	}

	[Fact]
	public void ClockLabelShowsTheTime()
	{
		Build(delegate { new GameObject("Clock").AddComponent<UILabel>().gameObject.AddComponent<NowTimeUILabel>(); });
		Engine.Run(0.1f);
		// Only the shape hh:mm:ss is checked, since the time itself depends on the clock.
		Assert.Matches(new Regex(@"^\d\d:\d\d:\d\d$"), Find<UILabel>("Clock").text);
	}

	[Fact]
	public void FpsLabelShowsTheFrameRate()
	{
		Build(delegate { new GameObject("Fps").AddComponent<UILabel>().gameObject.AddComponent<FpsNGUI>(); });
		Engine.Run(0.6f);
		// The frame rate is averaged over 0.6 s of frames run at a steady 60 a second.
		Assert.Equal("60.00", Find<UILabel>("Fps").text);
	}

	[Fact]
	public void PreLoadSettingHidesThePanels()
	{
		Build(delegate {
			new GameObject("Panel-StageClear");
			new GameObject("Panel-GameOver");
			new GameObject("Panel-Score");
			new GameObject("PreLoad").AddComponent<PreLoadSetting>();
		});
		Assert.Null(GameObject.Find("Panel-StageClear"));
		Assert.Null(GameObject.Find("Panel-GameOver"));
		Assert.NotNull(GameObject.Find("Panel-Score"));
	}

	[Fact]
	public void StageClearDialogBringsItsButtonsBackAfterItsSequence()
	{
		Build(delegate {
			GameObject panel = new GameObject("Panel-StageClear");
			panel.AddComponent<AudioSource>();
			new GameObject("Group-StageClear-Buttons").transform.parent = panel.transform;
			panel.AddComponent<DialogStageClearController>();
		});
		GameObject dialog = GameObject.Find("Panel-StageClear");
		Transform buttons = dialog.transform.Find("Group-StageClear-Buttons");
		dialog.SetActive(false);
		// Turning the panel off and on again makes it run its enable-time setup, which pushes the
		// buttons far back on z.
		dialog.SetActive(true);
		Assert.Equal(-8310f, buttons.localPosition.z);
		dialog.SendMessage("OnDialogAnimationStop");
		Engine.Run(1.2f);
		// After the animation ends, the buttons stay hidden through 1.2 s and are back by 1.3 s.
		Assert.Equal(-8310f, buttons.localPosition.z);
		Engine.Run(0.1f);
		Assert.Equal(Vector3.zero, buttons.localPosition);
	}

	[Fact]
	public void ShowTipMovesTowardTheTargetAndStopTipPutsItBack()
	{
		Build(delegate {
			new GameObject("Bun").AddComponent<SpriteBun>().Status = BunState.Yes;
			new GameObject("Target").AddComponent<SpriteBun>().transform.position = new Vector3(100, 0, 0);
		});
		SpriteBun bun = Find<SpriteBun>("Bun");
		bun.TargetBun = Find<SpriteBun>("Target");
		bun.ShowTip();
		Engine.Run(0.25f);
		// The target is 100 units away, so after 0.25 s the bun should be only part of the way
		// there.
		Assert.InRange(bun.transform.position.x, 5f, 25f);
		bun.StopTip();
		Engine.Run(0.25f);
		Assert.Equal(Vector3.zero, bun.transform.position);
	}
}
