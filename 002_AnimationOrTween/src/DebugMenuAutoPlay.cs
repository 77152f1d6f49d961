/*
 * Adds a single debug menu item that flips a static auto-play flag each time its center button is
 * pressed and shows the flag as TRUE or FALSE. Other code reads the flag through IsAutoPlay.
 */
using UnityEngine;

using System.Collections;



/// <summary>

/// デバッグ用自動プレイ項目

/// </summary>

public class DebugMenuAutoPlay : DebugMenuBase {

	

	enum eItem{

		Enable = 0,

		Max

	}

	

	/// <summary>
	/// Static, so TutorialController can read it without holding a reference to this menu.
	/// </summary>
	private static bool isAutoPlay_ = false;

	

	/// <summary>

	/// メニュー表示のための初期化

	/// </summary>

	IEnumerator Start() {

		yield return StartCoroutine ( onStart ((int)eItem.Max, "AutoPlay") );

		

	}

	

	/// <summary>

	/// メニュー内の項目の管理

	/// </summary>

	public override void execute () {

		if( isPressCenterButton((int)eItem.Enable) )

		{

			isAutoPlay_ = !isAutoPlay_;

		}

	}



	/// <summary>

	/// メニュー内容表示処理

	/// </summary>

	public override void draw () {

		drawItemCenterOnly( (int)eItem.Enable, "Enable : " +  (isAutoPlay_ ? "TRUE" : "FALSE")   );

	}

	

	/// <summary>

	/// 自動プレイ機能ON/OFF取得

	/// </summary>

	public static bool IsAutoPlay()

	{

		return isAutoPlay_;

	}

}
