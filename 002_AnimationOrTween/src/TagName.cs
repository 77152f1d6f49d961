using UnityEngine;

/// <summary>
/// Object に付けられたTag名を定数にする
///
/// タグ名が無効になった場合の対策 (GameObjectが消失する)
/// コード内で直接タグの文字列が記述されていた場合、
/// 見つからないエラーなどは出ず静かに異常動作するためこのクラスを利用しています
/// </summary>

public class TagName
{
	/// <summary>
	/// Must match the tag name in the project exactly, or lookups by tag find nothing.
	/// </summary>
	public static string BALL = "Ball";
}
