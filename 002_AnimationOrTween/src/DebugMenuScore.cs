/*
 * Score debug page. SetScore stages a value and writes it to the score on a center press. AddScore
 * adds a value to the current score, and GainDigit sets the step both use by powers of ten.
 * ScoreDataClear resets the global game data.
 */
using UnityEngine;
using System.Collections;
/// <summary>
/// スコアデバッグメニュークラス
/// </summary>
public class DebugMenuScore : DebugMenuBase {
	enum eItem {
		Score = 0,
		AddScore,
		GainDigit,
		Clear,
		Max
	}
	private PinballParameter	parameter_;						// パラメータインスタンス
	private ulong	setValue = 0;									// セットするスコア
	private int		addValue = 100;									// 加算するスコア
	private int		gainValue = 100;									// スコアの増減量

	/// <summary>
	/// 初期化処理
	/// </summary>
	private	IEnumerator	Start() {
		// ゲームシーンでない場合は処理をしない
		if(!PinballParameter.IsInstance()) {
			yield break;
		}

		parameter_ = PinballParameter.Instance;
		setValue = parameter_.getScore();
		yield return StartCoroutine(onStart((int)eItem.Max, "Score"));
	}

	/// <summary>
	/// デバッグメニュー実処理	
	/// </summary>
	public override	void	execute() {
		// Retries fetching the singleton each frame until it exists, seeding setValue from the
		// score and skipping input that frame.
		if(parameter_ == null) {
			parameter_ = PinballParameter.Instance;
			if(parameter_ != null) {
				setValue = parameter_.getScore();
			}
			return;
		}

		// 現在のスコア設定値
		if(isPressRightButton((int)eItem.Score)) {
			setValue += (ulong)gainValue;
		}
		else if(isPressLeftButton((int)eItem.Score)) {
			// setValue is unsigned, so subtracting past zero would wrap; it is floored at 0
			// instead, e.g. 50 minus a step of 100 gives 0.
			if(setValue < (ulong)gainValue) {
				setValue = 0;
			}
			else {
				setValue -= (ulong)gainValue;
			}
		}
		else if(isPressCenterButton((int)eItem.Score)) {
			parameter_.setScore(setValue);
		}
		// Caps the staged value at GlobalGameData.MaxScore after this frame's edits.
		if(setValue >= GlobalGameData.MaxScore) {
			setValue = GlobalGameData.MaxScore;
		}

		// 現在のスコア加算値
		if(isPressRightButton((int)eItem.AddScore)) {
			addValue += gainValue;
		}
		else if(isPressLeftButton((int)eItem.AddScore)) {
			addValue -= gainValue;
		}
		else if(isPressCenterButton((int)eItem.AddScore)) {
			parameter_.addScore(addValue);
		}
		// A decrement below zero is undone here, e.g. 100 minus a step of 1000 gives 0.
		addValue = Mathf.Clamp(addValue, 0, 1000000000);

		// 現在のスコアゲイン値
		if(isPressRightButton((int)eItem.GainDigit)) {
			gainValue *= 10;
		}
		else if(isPressLeftButton((int)eItem.GainDigit)) {
			gainValue /= 10;
		}
		// Dividing 1 by 10 gives 0, which the clamp lifts back to 1, e.g. 100 goes to 1000 or 10.
		gainValue = Mathf.Clamp(gainValue, 1, 1000000000);

		// スコアデータクリア
		if(isPressCenterButton((int)eItem.Clear)) {
			GlobalGameData.instance.Init();
		}
	}

	/// <summary>
	/// デバッグメニュー画面表示
	/// </summary>
	public	override	void	draw() {
		if(parameter_ == null) {
			return;
		}

		drawItem(			(int)eItem.Score,			"SetScore: "	+ setValue);
		drawItem(			(int)eItem.AddScore,		"AddScore: "	+ addValue);
		drawItem(			(int)eItem.GainDigit,		"GainDigit: "	+ gainValue);
		drawItemCenterOnly(	(int)eItem.Clear,			"ScoreDataClear");
	}
}
