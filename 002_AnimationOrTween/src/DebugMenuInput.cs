using UnityEngine;
using System.Collections;
/// <summary>
/// 入力デバッグメニュークラス
/// </summary>
public class DebugMenuInput : DebugMenuBase {
	enum eItem {
		Enable = 0,
		Max
	}

	/// <summary>
	/// 初期化処理
	/// </summary>
	private	IEnumerator	Start() {
		yield return StartCoroutine(onStart((int)eItem.Max, "Input"));
	}

	/// <summary>
	/// デバッグメニュー実処理	
	/// </summary>
	public override	void	execute() {
		// マイナス動作
		if(isPressLeftButton((int)eItem.Enable)) {
			// Left disables input and right enables it; nothing changes on a center press.
			Input.enable = false;
		}
		// プラス動作
		if(isPressRightButton((int)eItem.Enable)) {
			Input.enable = true;
		}
	}

	/// <summary>
	/// デバッグメニュー画面表示
	/// </summary>
	public	override	void	draw() {
		// This row shows Input.enableCount, not the flag that is set above.
		drawItem(			(int)eItem.Enable,			"Enable : "	+ Input.enableCount);
	}
}
