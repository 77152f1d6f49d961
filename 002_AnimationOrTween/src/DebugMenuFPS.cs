using UnityEngine;
using System.Collections;

/// <summary>
/// FPS表示デバッグメニュークラス
/// </summary>
public class DebugMenuFPS : DebugMenuBase {
	enum eItem {
		Load = 0,
		Max
	}

	private GameObject		fpsObj_ = null;		// FPSオブジェクトインスタンス
	private bool			isLoaded_ = false;	// FPSオブジェクトが作成されたかどうかのフラグ

	/// <summary>
	/// 初期化処理
	/// </summary>
	private	IEnumerator	Start() {
		yield return StartCoroutine(onStart((int)eItem.Max, "FPS"));

		// FPSオブジェクトが既に存在するかチェック
		fpsObj_ = GameObject.Find("FPS");
		if(fpsObj_ != null) {
			isLoaded_ = true;
		}
	}

	/// <summary>
	/// デバッグメニュー実処理	
	/// </summary>
	public	override	void	execute() {
		// LOAD判定
		if(!isLoaded_) {
			// One row toggles: it loads the fps scene additively, or destroys the object it found,
			// depending on isLoaded_.
			if(isPressCenterButton((int)eItem.Load)) {
				Application.LoadLevelAdditive("fps");
				isLoaded_ = true;
			}
		}
		// UNLOAD判定
		else {
			if(isPressCenterButton((int)eItem.Load)) {
				// Destroy用に取得 (the additive load completes after the frame it was asked in)
				fpsObj_ = GameObject.Find("FPS");
				Destroy(fpsObj_);
				isLoaded_ = false;
			}
		}
	}

	/// <summary>
	/// デバッグメニュー画面表示
	/// </summary>
	public	override	void	draw() {
		// LOAD状態判定
		if(!isLoaded_) {
			drawItemCenterOnly((int)eItem.Load, "Load");
		}
		// UNLOAD状態判定
		else {
			drawItemCenterOnly((int)eItem.Load, "UnLoad");
		}
	}
}
