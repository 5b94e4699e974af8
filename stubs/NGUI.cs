// Stand-in for the NGUI widgets, button, checkbox, slider, anchor and button-animation trigger the game uses; nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	public Color color { get; set; } = new Color(1, 1, 1, 1);
	public Pivot pivot = Pivot.Center;
}

public class UILabel : UIWidget
{
	public string text = string.Empty;
}

public class UISprite : UIWidget
{
	public string spriteName = string.Empty;
}

public class UISlicedSprite : UISprite { }

public class UISlider : MonoBehaviour
{
	public float sliderValue = 1;
}

public class UICheckbox : MonoBehaviour
{
	public bool isChecked;
}

public class UIAnchor : MonoBehaviour
{
	public Camera uiCamera;
}

public class UIButton : MonoBehaviour
{
	public Color defaultColor = new Color(1, 1, 1, 1);
	public bool isEnabled = true;

	/// <summary>Applies defaultColor to the widget of this button when shouldBeEnabled.</summary>
	public void UpdateColor(bool shouldBeEnabled, bool immediate)
	{
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null && shouldBeEnabled) {
			widget.color = defaultColor;
		}
	}
}

namespace AnimationOrTween
{
	public enum Direction { Reverse = -1, Toggle = 0, Forward = 1 }
}

/// <summary>On a click it shows (Forward) or hides (Reverse) the target's object, then sends callWhenFinished to eventReceiver.</summary>
public class UIButtonPlayAnimation : MonoBehaviour
{
	public Animation target;
	public AnimationOrTween.Direction playDirection = AnimationOrTween.Direction.Forward;
	public GameObject eventReceiver;
	public string callWhenFinished;

	void OnClick()
	{
		if (!enabled) {
			return;
		}
		if (target != null) {
			GameObject go = target.gameObject;
			go.SetActive(playDirection == AnimationOrTween.Direction.Toggle ? !go.activeSelf : playDirection == AnimationOrTween.Direction.Forward);
			target.Play(null);
		}
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished)) {
			eventReceiver.SendMessage(callWhenFinished);
		}
	}
}

public static class NGUITools
{
	/// <summary>No sound is made.</summary>
	public static AudioSource PlaySound(AudioClip clip, float volume, float pitch) { return null; }
}
