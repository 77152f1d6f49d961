/*
 * Event step that activates its object when needed, plays the named clip and, if WaitEndAnimation
 * is set, waits until playback stops.
 */
using UnityEngine;
using System.Collections;

public class EventPlayAnim : EventItemBase
{
	private Animation anim;

	public string AnimationName = string.Empty;		// アニメーション名
	public bool WaitEndAnimation = true;			// 再生終了待ち

	// セットアップ
	void Awake()
	{
		anim = this.animation;
	}

	// 再生
	public override IEnumerator play()
	{
		if ( !this.gameObject.active )
		{
			this.gameObject.SetActiveRecursively(true);
		}

		anim.Play(AnimationName);

		if ( this.WaitEndAnimation )
		{
			while ( anim.isPlaying ) { yield return null; }
		}
	}
}
