/*
 * Static helpers used across scenes. They reset and reparent transforms, create empty child
 * objects, and gather the NGUI tween components under an object with optional bit-flag filters.
 * They also compute the longest delay plus duration among those tweens, and vibrate the device
 * when both a runtime switch and the saved vibration flag allow it.
 */
using UnityEngine;


using System.Collections.Generic;



/// <summary>

/// フィルタ用パラメータ

/// </summary>

public class FilterParam {

	public float UnderLineY;

}



/// <summary>

/// 汎用処理クラス

/// </summary>

public class Utility {

	/// <summary>
	/// Each value is a separate bit, so flags can be combined with | and isMatchFileter tests each
	/// one alone; NoFilter has no bits and matches nothing.
	/// </summary>
	public enum FilterType
	{
		NoFilter								= 0,
		Cut_Scale_Zero_To_One					= 1,
		Cut_Scale_One_To_Zero					= 2,
		Cut_Alpha_From_Zero						= 4,
		Cut_Alpha_From_Not_Zero					= 8,
		Cut_Position_From_Under_Line_Y			= 0x10,
		Cut_Position_From_Over_Line_Y			= 0x20,
	}

	/// <summary>

	/// オブジェクトのローカル座標をクリアする

	/// </summary>

	/// <param name="t"></param>

	public static void clearLocalTransform(Transform t) {

		t.localPosition = Vector3.zero;

		t.localRotation = Quaternion.identity;

		t.localScale    = Vector3.one;

		

	}

	

	//	create objectset asset.

	public static GameObject createObject( string name , GameObject parent )

	{

		return createObject( name , parent , true ) ;

	}

	

	//	create objectset asset.

	public static GameObject createObject( string name , GameObject parent , bool bClearForm )

	{

		GameObject go = new GameObject( name ) ;



		

		setParent( go , parent.transform , bClearForm ) ;

		return go ;

	}

	

	

	//	setparent object. 

	public static void	setParent( GameObject obj , Transform parent , bool bClearLocalTransform )

	{

		// Local values are saved first because assigning transform.parent keeps the world pose and
		// rewrites the local values; when they are restored, the object keeps the same local
		// offset under its new parent.
		Vector3 backupPosition = obj.transform.localPosition ;

		Quaternion backupRotation = obj.transform.localRotation ;

		Vector3 backupScale = obj.transform.localScale ;

		

		obj.transform.parent = parent ;

		

		if( bClearLocalTransform == true )

		{

			//Local情報をゼロ（オブジェクト分け情報）vector.zero, identity

			clearLocalTransform(obj.transform) ;

		}

		else

		{

			obj.transform.localPosition = backupPosition ;

			obj.transform.localRotation = backupRotation ;

			obj.transform.localScale = backupScale ;

		}

	}

	// GameObject内のNGUI Tween系のリストを取得する

	public static List<UITweener> getNGUIAnimationList(GameObject Obj){
		return getNGUIAnimationList(Obj, FilterType.NoFilter) ;
	}


	public static List<UITweener> getNGUIAnimationList(GameObject Obj , FilterType filter)
	{
		// param is null, so the position filters must not be used through this overload; with no
		// position flag set, the && short-circuits before param is read.
		return getNGUIAnimationListBase(Obj,filter,null) ;
	}
	


	/// <summary>

	/// Gets the NGU ianimation list.

	/// </summary>

	/// <returns>The NGU ianimation list.</returns>

	/// <param name="Obj">Obj.</param>

	public static List<UITweener> getNGUIAnimationListBase(GameObject Obj , FilterType filter ,FilterParam param)

	{
		
		//NGUIのアニメーションをリスト化して返す
		
		List<UITweener> animList = new List<UITweener>();
		
		
		// GetComponentsInChildren includes Obj itself and, by default, only active children; the
		// list comes back grouped by tween type in this order.
		TweenAlpha[] tweenAlphas = Obj.GetComponentsInChildren<TweenAlpha>();
		foreach(TweenAlpha alpha in tweenAlphas){
			if(enableAddAlpha(alpha , filter))
			{
				animList.Add(alpha);
			}
		}
		
		// Only alpha, position and scale tweens consult the filter; the other types are always
		// added, except colors whose parent has a checkbox.
		TweenColor[] tweenColor = Obj.GetComponentsInChildren<TweenColor>();
		foreach(TweenColor color in tweenColor){
			//Radioボタンの制御からは排する
			if(color.transform.parent != null && color.transform.parent.GetComponent<UICheckbox>() != null) continue;
			animList.Add(color);
		}
		
		TweenFOV[] tweenFOV = Obj.GetComponentsInChildren<TweenFOV>();
		foreach(TweenFOV fov in tweenFOV){
			animList.Add( fov );
		}
		
		TweenPosition[] tweenPosition = Obj.GetComponentsInChildren<TweenPosition>();
		foreach(TweenPosition position in tweenPosition){
			if(enableAddPosition(position , filter , param))
			{
				animList.Add(position);
			}
		}
		
		TweenRotation[] tweenRotation = Obj.GetComponentsInChildren<TweenRotation>();
		foreach(TweenRotation rotation in tweenRotation){
			animList.Add(rotation);
		}
		TweenScale[] tweenScale = Obj.GetComponentsInChildren<TweenScale>();
		foreach(TweenScale scale in tweenScale){
			if(enableAddScale(scale , filter))
			{
				animList.Add(scale);
			}
		}
		
		TweenTransform[] tweenTransform = Obj.GetComponentsInChildren<TweenTransform>();
		foreach(TweenTransform transform in tweenTransform){
			animList.Add(transform);
		}
		
		TweenVolume[] tweenVolumes = Obj.GetComponentsInChildren<TweenVolume>();
		foreach(TweenVolume volume in tweenVolumes){
			animList.Add(volume);
		}
		
		return animList;
	}

	/// <summary>
	/// Gives the time the slowest tween finishes: a duration of 0.5 with a 0.2 delay and a duration
	/// of 1.0 with no delay give 1.0. An empty list gives 0.
	/// </summary>
	public static float getMaxAnimationTime(List<UITweener> animList){
		float maxduration = 0;
		foreach(UITweener item in animList){
			
			float duration = item.duration;
			float delay = item.delay;
			
			if(maxduration < duration + delay){
				maxduration = duration + delay ;
			}
		}
		
		return maxduration;
	}

	private static bool isMatchFileter( FilterType my_type ,FilterType check_type)
	{
		return (( ((long)my_type & (long)check_type) != 0 )) ;
	}


	/// <summary>
	/// With both alpha flags set, every alpha tween is cut, since one test or the other always
	/// applies.
	/// </summary>
	private static bool enableAddAlpha(TweenAlpha t , FilterType filter)
	{
		bool ret = true ;

		if( isMatchFileter(filter , FilterType.Cut_Alpha_From_Zero ) && t.from == 0 )
		{
			ret = false;
		}

		if( isMatchFileter(filter , FilterType.Cut_Alpha_From_Not_Zero ) && t.from != 0 )
		{
			ret = false;
		}
		return ret;
	}
	
	
	private static bool enableAddScale(TweenScale t , FilterType filter)
	{
		bool ret = true ;
		
		// Only x and y are compared, so a scale from (0,0,5) to (1,1,5) still counts as zero to
		// one.
		if( isMatchFileter(filter , FilterType.Cut_Scale_Zero_To_One ) && t.from.x == 0 && t.from.y == 0 && t.to.x == 1 && t.to.y == 1 )
		{
			ret = false;
		}
		
		if( isMatchFileter(filter , FilterType.Cut_Scale_One_To_Zero) && t.from.x == 1 && t.from.y == 1 && t.to.x == 0 && t.to.y == 0 )
		{
			ret = false;
		}
		return ret;
	}

	private static bool enableAddPosition(TweenPosition t , FilterType filter ,FilterParam param)
	{
		bool ret = true ;
		
		// Both position flags compare from.y with the same UnderLineY, so a tween that starts
		// exactly on the line is kept by either.
		if( isMatchFileter(filter , FilterType.Cut_Position_From_Under_Line_Y ) && t.from.y < param.UnderLineY)
		{
			ret = false;
		}
		
		if( isMatchFileter(filter , FilterType.Cut_Position_From_Over_Line_Y ) && t.from.y > param.UnderLineY )
		{
			ret = false;
		}
		return ret;
	}

	// 端末バイブレーションスイッチ
	private static bool	bEnbaleVibrate_ = true ;

	public static bool	enableVibrate
	{
		set
		{
			bEnbaleVibrate_ = value ;
		}
		get
		{
			return bEnbaleVibrate_ ;
		}
	}


	public static void	vibrate()
	{
		if(enableVibrate && GlobalGameData.LoadVibrationFlag()){
		    Handheld.Vibrate() ;
		}
	}

}
