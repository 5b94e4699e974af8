/*
 * Shows one icon in a bar. The icon has a count on a child label, face and expression sprites
 * chosen by a type index, and a frame that blinks while the count is 1. The NumberCount setter
 * compares the old and new count to start or stop an iTween colour loop, then writes the label.
 * StartBlinkFrame saves the frame's colour and StopBlinkFrame restores it, with isBlinked guarding
 * both. SetBunType picks the sprite naming scheme from imageType: 0 gives a lettered face plus a
 * fixed expression per type, and 1 gives a numbered shape with a per-type tint.
 */
using UnityEngine;

public class BunIconController : MonoBehaviour {

	public int  numberCount = 0;
	public int  bunType = 0;
	public int	imageType = 0;
	/// <summary>
	/// Set only by SetBunType and passed to SetExpressionType.
	/// </summary>
	private	int expressionType = 0;
	

    protected	UISprite   spriteFace = null;
    protected	UISprite   spriteExpr = null;
    protected	UILabel    labelNumber = null;
	/// <summary>
	/// Captured when blinking starts and written back when it stops.
	/// </summary>
	private Color baseColorFrame;
	/// <summary>
	/// Makes start and stop run only once each, so a second start can't save a mid-blink colour as
	/// the base colour.
	/// </summary>
	private bool isBlinked;


	void Awake()
	{
		isBlinked = false;
	}
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public int NumberCount
	{
		get
		{
			return numberCount;
		}
		set
		{
			if(null == labelNumber)
			{
				// The label is found on the first set and cached, so later sets skip the search.
				GameObject gameLabel = gameObject.transform.Find("LabelNumber").gameObject;
				if(null != gameLabel)
				{
					labelNumber = gameLabel.GetComponent<UILabel>();
				}
			}
			// Blinking starts on a change to 1 and stops on any change away from 1.
			if(numberCount == 1 && value != 1)
			{
				StopBlinkFrame();
			}
			else if(numberCount != 1 && value == 1)
			{
				StartBlinkFrame();
			}
			else
			{
				
			}
			// Stored after the transition check because that check compares the old value with the
			// new one. For example, 2 to 1 starts blinking, 1 to 1 changes nothing, and 1 to 0
			// stops it.
			numberCount = value;
			if(null != labelNumber)
			{
				labelNumber.text = string.Empty+numberCount;
			}
		}
	}

	public bool IsBlink
	{
		get
		{
			return isBlinked;
		}
	}

	public void StopBlinkFrame()
	{
		if(!isBlinked)
			return;
		// This stops every iTween on this object, not just the blink.
		iTween.Stop(gameObject);
		gameObject.transform.Find("SlicedSpritePanel").GetComponent<UISlicedSprite>().color = baseColorFrame;
		isBlinked = false;
	}
	public void StartBlinkFrame()
	{
		if(isBlinked)
			return;
		baseColorFrame = gameObject.transform.Find("SlicedSpritePanel").GetComponent<UISlicedSprite>().color;
		Color temp0=new Color(1,0,1,1),temp1=new Color(1,1,1,1);
		// Ping-pongs linearly between the two colours every 0.165 s until StopBlinkFrame is
		// called. iTween calls SetSpriteColor by name with each interpolated colour.
		iTween.ValueTo(this.gameObject,iTween.Hash("Time",0.165f,"From",temp0,"To",temp1,"LoopType",iTween.LoopType.pingPong,"EaseType",iTween.EaseType.linear,"onUpdate","SetSpriteColor"));	
		isBlinked = true;
	}


	void SetSpriteColor(Color newColor)
	{
		gameObject.transform.Find("SlicedSpritePanel").GetComponent<UISlicedSprite>().color = newColor;
	}


	public void SetBunType(int t)
	{
        if(null == spriteFace)
		{
            spriteFace = gameObject.transform.Find("SpriteFace").GetComponent<UISprite>();
		}
		bunType = t;
		// For any imageType other than 0 or 1, only bunType is stored and the sprites stay as they
		// are.
		if(imageType == 0)
		{
	        // The index is offset from 'A', so bunType 2 gives "bun-C".
	        spriteFace.spriteName = "bun-"+(char)('A'+bunType);
			switch(t)
			{
			case 0:expressionType =3;break;
			case 1:expressionType =6;break;
			case 2:expressionType =11;break;
			case 3:expressionType =7;break;
			case 4:expressionType =4;break;
			case 5:expressionType =9;break;
			case 6:expressionType =12;break;
			case 7:expressionType =10;break;
			case 8:expressionType =1;break;
			// Type 9 and any other value share expression 5.
			case 9:
			default:expressionType =5;break;
			}
			SetExpressionType(expressionType);
		}
		else if(imageType == 1)
		{
			// For example, t = 3 gives "shape3". Indexes above 12 or below 0 take the default
			// tint.
			spriteFace.spriteName = "shape"+t;
			switch(t)
			{
			case 0:spriteFace.color = new Color(1f,0.65f,0);break;
			case 1:spriteFace.color = new Color(0.847f,0,1);break;
			case 2:spriteFace.color = new Color(0,0.243f,1);break;
			case 3:spriteFace.color = new Color(0.863f,0,0);break;
			case 4:spriteFace.color = new Color(0.337f,1,0);break;
			case 5:spriteFace.color = new Color(0,1,1);break;
			case 6:spriteFace.color = new Color(1,0.412f,0.412f);break;
			case 7:spriteFace.color = new Color(1,0,0.431f);break;
			case 8:spriteFace.color = new Color(1,0.9921f,0.3921f);break;
			case 9:spriteFace.color = new Color(0.784f,1,1);break;
			case 10:spriteFace.color = new Color(0.0235f,0.455f,0);break;
			case 11:spriteFace.color = new Color(1,0.49f,0);break;
			case 12:
			default:spriteFace.color = new Color(0.0784f,0.0784f,1);break;
			}
		}
    }

    public void SetExpressionType(int t)
	{     
		if (null == spriteExpr)
        {
            spriteExpr = gameObject.transform.Find("SpriteExp").GetComponent<UISprite>();
		}
        // For example, t = 3 gives "expression-D-0".
        spriteExpr.spriteName = "expression-" + (char)('A' + t) + "-0";
    }



}
