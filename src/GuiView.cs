/*
 * Base drawable rectangle for the IMGUI layer, holding a size, tag, margin, background texture and
 * the Rect it draws into. ReDraw and ReDrawByCenter place the view, and OnDraw stretches the
 * background over ViewRect, so it must be called from Unity's OnGUI. Subclasses override these to
 * keep extra views in step.
 */
using UnityEngine;

public class GuiView {
	
	private string tag;
	
	private float width;
	private float height;
	private float left;
	private float top;
	private float right;
	private float bottom;
	private Rect viewRect;
	private Rect margin = new Rect(0,0,0,0);
	private Texture2D bacground;

	public GuiView(float width, float height){
		this.width = width;
		this.height = height;
		
		this.left = 0;
		this.top = 0;
		this.right = width;
		this.bottom = height;
		
		this.viewRect = new Rect (0, 0, width, height);
	}
	
	public string Tag {
		get {
			return tag;
		}
		set {
			tag = value;
		}
	}
	
	/// <summary>
	/// Changing Width or Height does not resize ViewRect until the next ReDraw or ReDrawByCenter.
	/// </summary>
	public float Width {
		get {
			return width;
		}
		set {
			width = value;
		}
	}
	
	public float Height {
		get {
			return height;
		}
		set {
			height = value;
		}
	}
	
	public float Left {
		get {
			return left;
		}
		set {
			left = value;
		}
	}
	
	public float Top {
		get {
			return top;
		}
		set {
			top = value;
		}
	}
	
	public float Right {
		get {
			return right;
		}
		set {
			right = value;
		}
	}
	
	public float Bottom {
		get {
			return bottom;
		}
		set {
			bottom = value;
		}
	}
	
	public virtual Texture2D Bacground {
		get {
			return bacground;
		}
		set {
			bacground = value;
		}
	}

	public Rect ViewRect {
		get {
			return viewRect;
		}
		set {
			viewRect = value;
		}
	}

	public Rect Margin {
		get {
			return margin;
		}
		set {
			margin = value;
		}
	}

	/// <summary>
	/// The edges are shifted by the offset, not set, so they add up over calls: a 50×20 view after
	/// ReDraw(10,5) twice has left 20 while ViewRect starts at x 10.
	/// </summary>
	public virtual void ReDraw(float l, float t){
		this.viewRect = new Rect(l, t, this.width, this.height);
		
		this.left += l;
		this.top += t;
		this.right += l;
		this.bottom += t;
	}

	/// <summary>
	/// The rect's size replaces the drawn size, but Width and Height keep their old values.
	/// </summary>
	public virtual void ReDraw(Rect rect){
		this.viewRect = rect;
		
		this.left += rect.xMin;
		this.top += rect.yMin;
		this.right += rect.xMax;
		this.bottom += rect.yMax;
	}

	/// <summary>
	/// Right and Bottom are left unchanged; at centre (100,50) a 40×20 view gets left 80 and top
	/// 40.
	/// </summary>
	public virtual void ReDrawByCenter(Vector2 center){
		this.left = center.x - this.Width / 2;
		this.top = center.y - this.Height / 2 ;

		this.viewRect = new Rect (left, top, this.Width, this.Height);
	}

	public virtual void OnDraw(){
		GUI.DrawTexture (this.ViewRect, this.Bacground);
	}

	/// <summary>
	/// Virtual dispatch means a GuiButton moved this way also moves its PressView.
	/// </summary>
	public virtual void MoveTo(Vector2 centerPos){
		ReDrawByCenter (centerPos);
	}




}
