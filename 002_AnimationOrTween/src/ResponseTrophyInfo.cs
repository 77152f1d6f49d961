using UnityEngine;

/// <summary>
/// トロフィー情報取得取得.
/// </summary>
public class ResponseTrophyInfo : ResponseBodyInfo
{
	/// <summary>
	/// アプリケーション名.
	/// </summary>
	public string appName;
	
	/// <summary>
	/// 問題情報.
	/// </summary>
	public ResponseTrophyPuzzleInfo[] puzzleList;
	
	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public ResponseTrophyInfo()
	{
		appName = string.Empty;
		// Stays null until a reply fills it, so check it before iterating.
		puzzleList = null;
	}
}
