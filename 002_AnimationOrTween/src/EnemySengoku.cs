/*
 * Boss bound to the Sengoku object data. Wait and Attack use the sengoku2 idle and attack clips,
 * and every other action gets an empty name. Its death handler skips the base handling and
 * switches to EventDead.
 */
using UnityEngine;

/// <summary>
/// 「センゴク」
/// </summary>
public class EnemySengoku : EnemyBase {
	//---------------------------------------------
	//! @brief 対応するオブジェクトタイプを設定
	//---------------------------------------------
	protected override void start() {
		setup(DataTable.eObject.Sengoku);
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
			return "sengoku2_idle";
		case eAction.Attack:
			return "sengoku2_attack";
		}
		return string.Empty;
	}

	protected override void eventDeadCB() {
		changeAction( eAction.EventDead );
	}
}
