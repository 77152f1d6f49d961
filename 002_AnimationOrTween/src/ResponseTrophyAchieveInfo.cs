using UnityEngine;

/// <summary>
/// 実績情報取得応答.
/// </summary>
public class ResponseTrophyAchieveInfo : ResponseBodyInfo
{
	/// <summary>
	/// 問題ID.
	/// </summary>
	public int puzzleID;
	
	/// <summary>
	/// 実績番号配列.
	/// </summary>
	public int[] achieveID;
	
	/// <summary>
	/// 実績解除配列.
	/// </summary>
	public bool[] achieveConfFlag;
	
	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public ResponseTrophyAchieveInfo()
	{
		puzzleID = 0;
		// Both arrays stay null until a reply fills them, so check them before indexing.
		achieveID = null;
		achieveConfFlag = null;
	}
}
