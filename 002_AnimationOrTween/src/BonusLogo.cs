/*
 * Plays a logo's entrance tween and lets a caller wait for it. Awake records the x at which the
 * Bonustime child's TweenPosition ends. playAnime restarts each collected UI tweener, then yields
 * frames until the child's local x is no greater than that value.
 */
using UnityEngine;
using System.Collections;

public class BonusLogo : MonoBehaviour {
	public enum eBonus
	{
		On,
		Off,
		Max,
	}

	private float 			endLine_;
	private GameObject 	    moveObj_;

	void Awake () 
	{
		moveObj_	= this.transform.FindChild("Bonustime").gameObject;
		endLine_	= moveObj_.GetComponent<TweenPosition>().to.x;
		
        if(this.gameObject.GetComponent<PauseObject>() == null)
		{
			var param               = this.gameObject.AddComponent<PauseObject>();
			param.IsTk2dAnimatedSprite = false;
			param.IsUITweener          = true;
			param.setup();
		}
	}

	/// <summary>
	/// 登場アニメ再生
	/// </summary>
	public IEnumerator playAnime()
	{
		var pauseObj	= this.gameObject.GetComponent<PauseObject>();
		foreach(var t in pauseObj.getTweeners()){
			t.Reset();
			t.Play( true );
		}

		for( ;moveObj_.transform.localPosition.x > endLine_; ){ yield return 0; }
	}
}
