/*
 * Enemy bound to the Garp object data. Only Wait has a clip, garp_idle, so Attack and every other
 * action get an empty name. Its death handler skips the base handling and switches straight to
 * EventDead.
 */
using UnityEngine;

/// <summary>
/// 「ガープ」
/// </summary>
public class EnemyGarp : EnemyBase {
	//---------------------------------------------
	//! @brief 対応するオブジェクトタイプを設定
	//---------------------------------------------
	protected override void start() {
		setup(DataTable.eObject.Garp);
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
			return "garp_idle";
		}
		return string.Empty;
	}

	protected override void eventDeadCB() {
		changeAction( eAction.EventDead );
	}
}
