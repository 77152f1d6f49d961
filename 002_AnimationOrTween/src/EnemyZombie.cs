/*
 * Enemy bound to the Zombie object data. Only Wait has a clip, zombie_idle, so every other action
 * gets an empty name. It keeps the base death handling.
 */
using UnityEngine;

/// <summary>
/// 「ブルック」
/// </summary>
public class EnemyZombie : EnemyBase {
	//---------------------------------------------
	//! @brief 対応するオブジェクトタイプを設定
	//---------------------------------------------
	protected override void start() {
		setup(DataTable.eObject.Zombie);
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
			return "zombie_idle";
		}
		return string.Empty;
	}
}
