/*
 * Serializable layout of one DebugMenu side panel: area and button size in default-resolution
 * pixels, plus scroll position.
 */
using UnityEngine;

[System.Serializable]
public class MenuInfo
{
	public Rect    Area;			// 表示領域
	public Vector2 ButtonSize;	// ボタンサイズ

	[HideInInspector]
	public Vector2 scrollPos_;

	//--------------------------------Public---------------------------------//
	public MenuInfo( Rect area, Vector2 buttonSize )
	{
		this.Area		= area;
		this.ButtonSize	= buttonSize;
	}
    
}
