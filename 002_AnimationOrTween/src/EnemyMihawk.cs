/*
 * Boss bound to the Mihawk data, with idle and attack clips for Wait and Attack. Its actionAttack
 * override only runs the base attack as a nested coroutine and waits for it to finish. Its death
 * handler skips the base handling and switches to EventDead.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 全身鏡方向でアタックする boss 
/// </summary>
public class EnemyMihawk : EnemyBase {
	//---------------------------------------------
	//! @brief 対応するオブジェクトタイプを設定
	//---------------------------------------------
	protected override void start() {
		setup(DataTable.eObject.Mihawk);
	}

	protected override IEnumerator actionAttack() {
		// Waiting on the nested coroutine ends this one only when the base attack ends.
		yield return StartCoroutine(base.actionAttack());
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
			return "mihawk_idle";
		case eAction.Attack:
			return "mihawk_attack";
		}
		return string.Empty;
	}

	protected override void eventDeadCB() {
		changeAction( eAction.EventDead );
	}
}
