/*
 * Plain state holder that pairs a GameObject with an idle or active flag. setup must run before
 * show or isShow, since both use obj_. The flag and visibility are separate: setIdling and
 * setActive change only the state, while show toggles the object and its children.
 */
using UnityEngine;

/// <summary>
/// ランプ常態クラス
/// </summary>
public class LampObject {
	//! ランプの状態
	private enum eLampState {
		Ideing,		//!< 待機中
		Active,		//!< 点灯中
		Fanfare,	//!< 放送中
	}

	//---------------------------------------------
	// メンバ変数
	//---------------------------------------------
	private eLampState	state_;			//!<現在の状態
	private GameObject	obj_;			//!<ゲームオブジェクト

	public void setup( GameObject obj ) {
		obj_ = obj;
		// setup always resets the state to idle, whatever it was before.
		state_ = eLampState.Ideing;
	}

	//---------------------------------------------
	//! @brief 待機状態を取得
	//---------------------------------------------
	public bool isIdling() {
		return state_ == eLampState.Ideing;
	}
	//---------------------------------------------
	//! @brief 点灯状態を取得
	//---------------------------------------------
	public bool isActive() {
		return state_ == eLampState.Active;
	}
	//---------------------------------------------
	//! @brief 待機状態に設定
	//---------------------------------------------
	public void	setIdling()	{
		state_ = eLampState.Ideing;
	}
	//---------------------------------------------
	//! @brief 点灯状態に設定
	//---------------------------------------------
	public void	setActive()	{
		state_ = eLampState.Active;
	}
	//---------------------------------------------
	//! @brief 表示・非表示を設定
	//! @parma[in] active trueで表示
	//---------------------------------------------
	public void	show(bool active)	{
		// Changes the active flag of the whole hierarchy, which isShow then reports.
		obj_.SetActiveRecursively( active );	// 子供も含めて表示を切り替え
		// Enabled regardless of the active argument, so a renderer turned off elsewhere draws
		// again once the object is active.
		obj_.renderer.enabled = true;			// 自身のrendererを有効に
	}
	//---------------------------------------------
	//! @brief 表示状態を取得
	//---------------------------------------------
	public bool isShow() {
		// Reads the object's own active flag, not the lamp state.
		return obj_.active;
	}
}
