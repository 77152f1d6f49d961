/*
 * Sample debug page that exercises the base widgets. It holds seven int counters, eight bool flags
 * and a text field, each bound to consecutive item indices. execute edits them and draw labels
 * them with matching indices.
 */
using UnityEngine;
using System.Collections;
/// <summary>
/// サンプルデバッグメニュークラス
/// </summary>
public class DebugMenuSample : DebugMenuBase {
	enum eItem {
		item1 = 0,
		item2,
		item3,
		item4,
		item5,
		item6,
		item7,
		item8,
		item9,
		item10,
		item11,
		item12,
		item13,
		item14,
		item15,
		itemString,
		Max
	}
	private string		text_;
	private int[]		counts_ = new int[7];
	private bool[]		flgs_ = new bool[8];

	/// <summary>
	/// 初期化処理
	/// </summary>
	private	IEnumerator	Start() {
		yield return StartCoroutine(onStart((int)eItem.Max, "Sample"));
	}

	/// <summary>
	/// デバッグメニュー実処理	
	/// </summary>
	public override	void	execute() {
		// int	型のデバッグ処理
		for(int i = 0; i < counts_.Length; i++) {
			// Counters use indices 0 to 6; each step is 1, kept within 0 to 200.
			varyInt((int)eItem.item1 + i, ref counts_[i], 1, 0, 200);
		}
		// bool	型のデバッグ処理
		for(int i = 0; i < flgs_.Length; i++) {
			// Flags follow the counters at indices 7 to 14 (item8 to item15), leaving itemString
			// at 15.
			varyBool((int)eItem.item1 + counts_.Length + i, ref flgs_[i]);
		}
		// string	型のデバッグ処理
		varyString((int)eItem.itemString,	ref text_);
	}
	/// <summary>
	/// デバッグメニュー画面表示
	/// </summary>
	public	override	void	draw() {
		for(int i = 0; i < counts_.Length; i++) {
			// The label's number is the loop index, so both groups restart numbering at 0.
			drawItem(		(int)eItem.item1 + i,	"12345678901234567890" + i + " : "	+ counts_[i]);
		}
		for(int i = 0; i < flgs_.Length; i++) {
			drawItem(		(int)eItem.item1 + counts_.Length + i,	"12345678901234567890" + i + " : "	+ flgs_[i]);
		}
		drawItemCenterOnly((int)eItem.itemString,	"Input:",			DebugMenuBase.eItemType.TextField);
	}
}
