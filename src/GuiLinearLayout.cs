/*
 * Places views one after another from a start point and keeps them for drawing and tag lookup.
 * Each view's position is fixed when it is added, so later size changes do not move its
 * neighbours.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
public class GuiLinearLayout {
	public List<GuiView> subViewList = new List<GuiView> ();
	private float leftPos;
	private float topPos;

	private float cursorLeftPos;
	private float cursorTopPos;

	private int orientation;

	public GuiLinearLayout(float left, float top){
		this.leftPos = left;
		this.topPos = top;
		this.cursorLeftPos = left;
		this.cursorTopPos = top;
	}

	/// <summary>
	/// With orientation at 0 views run left to right; the cursor moves by width plus left margin,
	/// so from 0 a 50-wide view with xMin 5 sits at 5 and the cursor goes to 55.
	/// </summary>
	public void addView(GuiView v){
		v.ReDraw (cursorLeftPos + v.Margin.xMin, cursorTopPos + v.Margin.yMin);

		if (orientation == 0) {
			cursorLeftPos = cursorLeftPos + v.Width + v.Margin.xMin;
		} else {
			cursorTopPos = cursorTopPos + v.Height + v.Margin.yMin;
		}
		subViewList.Add (v);
	}

	public void OnDraw(){
		int count = subViewList.Count;
		for (int i=0; i<count; i++) {
			this.subViewList[i].OnDraw();
		}
	}

	/// <summary>
	/// Returns the first match or null; a view with a null Tag throws inside the inner try and is
	/// skipped.
	/// </summary>
	public GuiView findViewByTag(string tag){
		try{
			int count = subViewList.Count;

			for(int i=0; i<count; i++){
				try{
					if(subViewList[i].Tag.Equals(tag)){
						return subViewList[i];
					}
				}catch(Exception e){
					e.ToString();
				}
			}
		}catch(Exception e){
			e.ToString();
		}

		return null;
	}
}
