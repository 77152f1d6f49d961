/*
 * Event step that plays its sound effect once and finishes immediately.
 */
using UnityEngine;
using System.Collections;

// SE再生クラス
public class EventPlaySE : EventItemBase 
{
	public eSE SE;		// 再生SE

	// 再生
	public override IEnumerator play()
	{
		SoundPlayer.Instance.playSEDefault(this.SE, eSEAudio.OneShot1);
		yield break;
	}
}
