/*
 * Plays a shutter closing tween. Awake finds the SlotClosed child, records its TweenPosition
 * target x, and adds a PauseObject set up for UITweeners if none exists. playAnime restarts every
 * tweener and yields until the child's local x is at or below that target.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShutterClose : MonoBehaviour
{
	public enum eClose
	{
		ON = 0,
		OFF,
		MAX
	}

	private float		endLine_;
	private GameObject	moveObj_;

	void Awake() {
		moveObj_ = transform.FindChild( "SlotClosed" ).gameObject;
		endLine_ = moveObj_.GetComponent< TweenPosition >().to.x;

		// PauseObjectコンポーネントの無いオブジェクトには、ポーズするためにコンポーネントを付加。
		if( this.gameObject.GetComponent< PauseObject >() == null ) {
			PauseObject po	= this.gameObject.AddComponent< PauseObject >();
			po.IsTk2dAnimatedSprite	= false;
			po.IsUITweener			= true;
			po.setup();
		}
	}

	public IEnumerator playAnime() {
		// Animationを再生する
		PauseObject	pauseObj = this.gameObject.GetComponent< PauseObject >();
		foreach( UITweener t in pauseObj.getTweeners() ) {
			t.Reset();
			t.Play( true );
		}

		while ( moveObj_.transform.localPosition.x > endLine_ ) {
				yield return 0;
			}
	}
}
