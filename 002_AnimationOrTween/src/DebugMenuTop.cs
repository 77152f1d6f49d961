using UnityEngine;
using System.Collections;
/// <summary>
/// トップデバッグメニュークラス
/// </summary>
public class DebugMenuTop : DebugMenuBase {
	public	string	Name = "MenuTop";

	/// <summary>
	/// 初期化処理
	/// </summary>
	private	IEnumerator	Start() {
		// No item rows; the page carries only its title, Name, which can be set per instance.
		yield return StartCoroutine(onStart(0, Name));
	}

	/// <summary>
	/// デバッグメニュー画面表示
	/// </summary>
	public	override	void	draw() {
	}

	/// <summary>
	/// デバッグメニュー実処理
	/// </summary>
	public	override	void	execute() {
	}
}
