/*
 * IMGUI button on GuiView that shows an enlarged press overlay while held and raises OnClick with
 * its Tag after release. Every ReDraw variant re-places PressView around the new rect, and the
 * background setter feeds both views. Click detection counts OnDraw calls, so OnDraw must run on
 * every GUI pass.
 */
using UnityEngine;

public class GuiButton : GuiView {
	public delegate void OnClickListener(GuiButton v, string message);
	public event OnClickListener OnClick;

	private bool isPress = false;
	private float downTime = 0;
	private float upTime = 0; 
	private GuiView pressView;
	private Texture2D bacground;
	

	public GuiButton(float width, float height):base(width,height){
		PressView = new GuiView (width, height);
	}

	public GuiView PressView {
		get {
			return pressView;
		}
		set {
			pressView = value;
		}
	}

	public override Texture2D Bacground {
		get {
			return base.Bacground;
		}
		set {
			base.Bacground = value;
			PressView.Bacground = value;
		}
	}

	public void SetBackground(Texture2D texture){
		this.Bacground = texture;
		this.PressView.Bacground = texture;
	}

	public override void ReDraw (float l, float t){
		base.ReDraw (l, t);
		ReDrawOnPress ();
	}

	public override void ReDraw (Rect rect){
		base.ReDraw (rect);
		ReDrawOnPress ();
	}

	public override void ReDrawByCenter (Vector2 center){
		base.ReDrawByCenter (center);
		ReDrawOnPress ();
	}

	/// <summary>
	/// Grows the rect by 20% and shifts it back by 10% so the overlay stays centred: 100×50 at
	/// (10,20) becomes 120×60 at (0,15).
	/// </summary>
	public void ReDrawOnPress(){
		Rect rect = new Rect (this.ViewRect);
		float addWidth = rect.width * 0.1f;
		float addHeight = rect.height * 0.1f;

		rect.width = rect.width * 1.2f;
		rect.height = rect.height * 1.2f;

		rect.x = rect.x - addWidth;
		rect.y = rect.y - addHeight;
		this.PressView.ReDraw (rect);
	}
	
	public override void OnDraw(){
		// downTime counts calls while held. After release the first call lifts upTime to downTime;
		// the next finds them equal and non-zero, fires OnClick and resets both. Held 3 calls:
		// downTime 3, upTime 3, then the click.
		if(GUI.RepeatButton(this.ViewRect, "", "trans_button")){
			this.PressView.OnDraw();

			this.downTime += 1;
			Debug.Log("PressTime:"+this.downTime);
		}
		else{
			if(this.upTime > 0 && this.downTime == this.upTime){
				if(OnClick != null){
					this.OnClick(this, this.Tag);
				}
				this.downTime = 0;
				this.upTime = 0;
			}
				
			if(this.downTime > this.upTime){
				this.upTime = this.downTime;
			}

			base.OnDraw();
		}
	}

	
}
