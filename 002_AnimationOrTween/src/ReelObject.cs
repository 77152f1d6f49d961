/*
 * Pairs a reel GameObject with its Wait, Reel or Stop state.
 */
using UnityEngine;

public class ReelObject {
	//リールの状態
	public eReelAction action_;
	//ゲームオブジェクト
	public GameObject obj_;

	//リールのアクション!!
	public enum eReelAction{
		Wait,
		Reel,
		Stop
	}
}
