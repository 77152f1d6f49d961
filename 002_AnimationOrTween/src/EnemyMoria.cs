/*
 * Enemy bound to the Moria object data. Only Wait has a clip, moria_idle, and Attack is explicitly
 * given an empty name like every other action. Its death handler skips the base handling and
 * switches to EventDead.
 */
using UnityEngine;

/// <summary>
/// 「モリア」
/// </summary>
public class EnemyMoria : EnemyBase {
	//---------------------------------------------
	//! @brief 対応するオブジェクトタイプを設定
	//---------------------------------------------
	protected override void start() {
		setup(DataTable.eObject.Moria);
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
			return "moria_idle";
		case eAction.Attack:
			return string.Empty;
		}
		return string.Empty;
	}

	protected override void eventDeadCB() {
		changeAction( eAction.EventDead );
	}
}
