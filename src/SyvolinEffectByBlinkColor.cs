/*
 * Cycles the colour of another component on the same GameObject through a rainbow each frame,
 * reaching its Color property named color by reflection. The static helpers attach and start the
 * component by name, stop and remove it, or report whether it is cycling. StartEffect saves the
 * original colour and sets the flag that Update checks; StopEffect clears the flag and can write
 * the saved colour back.
 */
using UnityEngine;
using System;
using System.Reflection;

public class SyvolinEffectByBlinkColor : MonoBehaviour
{
    /// <summary>
    /// Target component and its color property, both set in StartEffect; Update writes through them
    /// and stays idle while either is null.
    /// </summary>
    private Component	objColorOwner = null;
    private PropertyInfo objOwnerColor = null;
	
	/// <summary>
	/// Original colour captured once per start and written back by StopEffect.
	/// </summary>
	private Color 		backBaseColor;
	private bool 		isBlinkedColor = false;

    /// <summary>
    /// Index 0 to 5 of the hue leg in progress; red, green and blue hold the current mix, starting
    /// at pure red.
    /// </summary>
    private int     stepBlink = 0;
    private float   red = 1.0f;
    private float   green = 0.0f;
    private float   blue = 0.0f;
    private float   mColorAlpha = 1.0f;
    /// <summary>
    /// Amount added or removed per frame, not per second, so the cycle speed depends on frame rate.
    /// </summary>
    private float   stepColor = 0.45f;


    /* static function */
    public static void SyvolinEffectAttachAndBlinkColorToObject(GameObject gobj, float colorStep, String colorClassName)
    {
        // Returns without changes if the component is already attached, so a repeat call keeps the
        // earlier step and class; after AddComponent by name, the typed lookup fetches the new
        // instance to start it, with alpha left at 1.
        if (null == gobj)
            return;

        if (null != gobj.GetComponent("SyvolinEffectByBlinkColor"))
            return; /* already attach it */

        gobj.AddComponent("SyvolinEffectByBlinkColor");        
        SyvolinEffectByBlinkColor script = gobj.GetComponent<SyvolinEffectByBlinkColor>();
        script.StartEffect(colorStep, colorClassName);
    }

    /// <summary>
    /// Same as the other overload but also sets the alpha used for every colour written while
    /// cycling.
    /// </summary>
    public static void SyvolinEffectAttachAndBlinkColorToObject(GameObject gobj, float colorStep, float colorAlpha, String colorClassName)
    {
        if (null == gobj)
            return;

        if (null != gobj.GetComponent("SyvolinEffectByBlinkColor"))
            return; /* already attach it */

        gobj.AddComponent("SyvolinEffectByBlinkColor");
        SyvolinEffectByBlinkColor script = gobj.GetComponent<SyvolinEffectByBlinkColor>();
        script.StartEffect(colorStep, colorAlpha, colorClassName);
    }

    /// <summary>
    /// Stops before destroying so the saved colour can be restored while the component still
    /// exists; DestroyImmediate removes it at once, so an attach call later in the same frame sees
    /// it gone.
    /// </summary>
    public static void SyvolinEffectStopAndRemoveFromObject(GameObject gobj, bool needToRestoreOldColor = true)
    {
        if (null == gobj)
            return;

        SyvolinEffectByBlinkColor script = gobj.GetComponent<SyvolinEffectByBlinkColor>();
        if(null != script)
        {
            script.StopEffect(needToRestoreOldColor);
            DestroyImmediate(script);
        }
    }
        
    /// <summary>
    /// Gives false both when the component is absent and when it is present but stopped.
    /// </summary>
    public static bool SyvolinEffectIsColorBlinkedWithObject(GameObject gobj)
    {
        if (null == gobj)
            return false;

        SyvolinEffectByBlinkColor script = gobj.GetComponent<SyvolinEffectByBlinkColor>();
        if (null != script)
            return script.IsColorBlinked;
        
        return false;
    }

    // IMPORTANT!!! Call this function first!!!
    public void StartEffect(float step, String colorClassName)
    {
        // The early return keeps the first captured colour, so a second start cannot replace the
        // saved original with a blink colour. If no component of that type name exists,
        // GetComponent returns null and the GetType call throws.
        if (isBlinkedColor)
            return; /* color already blinked */

        objColorOwner	= this.gameObject.GetComponent(colorClassName);
        objOwnerColor	= objColorOwner.GetType().GetProperty("color");
        backBaseColor	= (Color)objOwnerColor.GetValue(objColorOwner, null);

        this.stepColor	= step;
        this.isBlinkedColor = true;
    }

    public void StartEffect(float step, float alpha, String colorClassName)
    {
        if(isBlinkedColor)
            return; /* color already blinked */
        
        mColorAlpha		= alpha;
        objColorOwner	= this.gameObject.GetComponent(colorClassName);
        objOwnerColor	= objColorOwner.GetType().GetProperty("color");
        backBaseColor	= (Color)objOwnerColor.GetValue(objColorOwner, null);
     
        this.stepColor = step;
        this.isBlinkedColor = true;
    }

    public void StopEffect(bool needToRestoreOldColor)
    {
        if (false == isBlinkedColor)
            return; /* color not blinked */

        this.isBlinkedColor = false;
        // Restoring needs the property found by StartEffect; with false the owner keeps the last
        // blink colour written.
        if (needToRestoreOldColor && null != objOwnerColor)
            objOwnerColor.SetValue(objColorOwner, backBaseColor, null);
    }

    public bool IsColorBlinked
    {
        get {
            return isBlinkedColor;
        }
    }

	void Start()
	{
	}

	void Update()
	{
        if (isBlinkedColor && null != objOwnerColor && null != objColorOwner)
        {
            /* FF0000 -> FF00FF -> 0000FF -> 00FFFF -> 00FF00 -> FFFF00 */
            switch (stepBlink)
            {
            // With step 0.45, blue goes 0.45, 0.9, then 1.35 clamped to 1.0, so each leg takes
            // three frames and a full cycle eighteen; a step of 0 stays on this leg.
            case 0:
                blue += stepColor;
                if(blue > 1.0f)
                {
                    blue = 1.0f;
                    stepBlink = 1;
                }
                break;
            case 1:
                red -= stepColor;
                if (red < 0.0f)
                {
                    red = 0.0f;
                    stepBlink = 2;
                }
                break;
            case 2:
                green += stepColor;
                if (green > 1.0f)
                {
                    green = 1.0f;
                    stepBlink = 3;
                }
                break;
            case 3:
                blue -= stepColor;
                if (blue < 0.0f)
                {
                    blue = 0.0f;
                    stepBlink = 4;
                }
                break;
            case 4:
                red += stepColor;
                if (red > 1.0f)
                {
                    red = 1.0f;
                    stepBlink = 5;
                }
                break;
            case 5:
                green -= stepColor;
                if (green < 0.0f)
                {
                    green = 0.0f;
                    stepBlink = 0 ;
                }
                break;
            default:
                break;
            }
            
            // Alpha comes from mColorAlpha, not the saved colour, so the owner's original
            // transparency is replaced while cycling.
            objOwnerColor.SetValue(objColorOwner, new Color(red, green, blue, mColorAlpha), null);
        }
	}
}
