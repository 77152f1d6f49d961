/*
 * Smoke wall enemy bound to the SmokerAbility object data, not a type of its own. Its Wait action
 * plays the smoke_eff clip, and every other action gets an empty name. EnemySmoker activates,
 * places and fades these walls.
 */
using UnityEngine;

/// <summary>
/// 「スモーカー」の煙の仕切り
/// </summary>
public class EnemySmokeWall : EnemyBase {
	//---------------------------------------------
	//! @brief 対応するオブジェクトタイプを設定
	//---------------------------------------------
	protected override void start() {
		setup(DataTable.eObject.SmokerAbility);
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
			return "smoke_eff";
		case eAction.Attack:
			return string.Empty;
		}
		return string.Empty;
	}
}
