using UnityEngine;
using System;

/// <summary>
/// 受け取る問題情報.
/// </summary>
public class ResponseTrophyPuzzleInfo
{
	/// <summary>
	/// 更新日データのフォーマット.
	/// </summary>
	public const string UPDATE_FMT = "yyyyMMddHHmmss";
	
	/// <summary>
	/// 問題ID.
	/// </summary>
	public int puzzleID;
	
	/// <summary>
	/// 問題名.
	/// </summary>
	public string puzzleName;
	
	/// <summary>
	/// 画像URL.
	/// </summary>
	public string imageURL;
	
	/// <summary>
	/// 全実績完了フラグ.
	/// </summary>
	public bool compFlag;
	
	/// <summary>
	/// 更新日.
	/// </summary>
	public System.DateTime update;
	
	/// <summary>
	/// 実績表示テキスト.
	/// </summary>
	public string[] achieveText;
	
	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public ResponseTrophyPuzzleInfo()
	{
		puzzleID = 0;
		puzzleName = string.Empty;
		imageURL = string.Empty;
		compFlag = false;
		// Defaults to the local time at construction rather than a reply value. UPDATE_FMT runs
		// from year to second, fourteen digits.
		update = System.DateTime.Now;
		// Stays null, not empty, until a reply fills it.
		achieveText = null;
	}
}
