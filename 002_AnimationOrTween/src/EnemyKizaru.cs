/*
 * Enemy bound to the Kizaru object data. Wait and Attack map to its idle and attack clips, and
 * every other action gets an empty name. On death it runs the base handling and then starts
 * waitAndAddBounus on EventPlayer.
 */
using UnityEngine;

/// <summary>
/// 「黄猿」
/// </summary>
public class EnemyKizaru : EnemyBase {
	//---------------------------------------------
	//! @brief 対応するオブジェクトタイプを設定
	//---------------------------------------------
	protected override void start() {
		setup(DataTable.eObject.Kizaru);
	}

	//---------------------------------------------
	//! @brief actionごとのアニメーション名を取得
	//! @param[in] actionプレイするアニメーションのaction
	//---------------------------------------------
	protected override string getAnimeName(eAction action) {
		switch (action) {
		case eAction.Dead:
			return string.Empty;
		case eAction.Reborn:
			return string.Empty;
		case eAction.Wait:
			return "kizaru_idle";
		case eAction.Attack:
			return "kizaru_attack";
		}
		return string.Empty;
	}

	protected override void eventDeadCB() {
		base.eventDeadCB();
		// Hosted on EventPlayer, so the coroutine keeps running if this enemy's object is
		// deactivated.
		EventPlayer.Instance.StartCoroutine( waitAndAddBounus() );
	}
}
