/*
 * Base for character objects: holds the static character-pattern selector and references to the
 * data table, sprite, collider and renderer. It also supplies a half-second coroutine that fades
 * the tk2d sprite's alpha in or out, driven by elapsed time.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// キャラ用の基底クラス
/// </summary>
public abstract class CharaBase : ObjectBase
{
	/// <summary>
	/// キャラクターパターン
	/// </summary>
	public static DataTable.eCharaPattern pattern = DataTable.eCharaPattern.stage1_1;
	
	protected DataTable dataTbl_;
	protected GameObject resource_;
	
	/// <summary>
	/// tk2dアニメ
	/// </summary>	
	public tk2dAnimatedSprite anime_;

	// コライダー
	protected Collider	collider_;
	
	protected MeshRenderer render_;

	public enum eAction {
		Wait,				// 待機
		Dead,			    // 死亡
		Reborn,				// 再出現
		RebornWait,			// 再出現まち
		Attack,				// 攻撃
		EventDead,//	의도적인 죽음
	};	

	private delegate IEnumerator ActionFunction();
	
	/// <summary>
	/// 半透明<-->表示アニメ用コルーチン
	/// </summary>
	public IEnumerator alphaAnimation(bool show) {
		Color color = anime_.color;
		
		// Alpha is recomputed from elapsed time on each frame. The loop ends once more than 0.5 s
		// has passed, so the last value written comes from the final frame inside that window; for
		// example, a fade-in frame at 0.48 s leaves alpha at 0.96.
		float startTime = Time.time;
		float duration  = 0.5f;
		
		while (Time.time - startTime <= duration) {
			if(show) {
				color.a = Mathf.Lerp(0,1,(Time.time - startTime) / duration);
			}
			else {
				color.a = Mathf.Lerp(1,0,(Time.time - startTime) / duration);
			}
			
			anime_.color = color;
			
			yield return 0;
		}
	}
}
