/*
 * Maps ePart values to part object names in two steps: getPartImp converts them to ePartImp with a
 * switch, and getPartName looks that up in a dictionary filled once by the static constructor.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// シーケンスの各パーツを取得できるオブジェクト
/// 第1引数で取得したいパーツ名を指定する
/// </summary>
public class Part
{
	private static Dictionary<ePartImp, string> partNameDic_;

	static Part()
	{
		Dictionary<ePartImp, string> dic = new Dictionary<ePartImp, string>();
		dic.Add(ePartImp.Logo,			"LogoPart");
		dic.Add(ePartImp.Title,			"TitlePart");
		dic.Add(ePartImp.MainStage,		"StagePart");
		dic.Add(ePartImp.Result,		"ResultPart");

		partNameDic_ = dic;
	}
	
	/// <summary>
	/// Unlisted ePart values log a warning and give ePartImp.Invalid, which has no dictionary
	/// entry, so getPartName returns string.Empty for them.
	/// </summary>
	public static ePartImp getPartImp(ePart part)
	{
		ePartImp	imp = ePartImp.Invalid;		// 無効であるためGameObject.Nameより生成されません
		
		switch(part)
		{
		case ePart.Logo:
			imp = ePartImp.Logo;
			break;
			
		case ePart.Title:
			imp = ePartImp.Title;
			break;
			
		case ePart.MainStage:
			imp = ePartImp.MainStage;
			break;
			
		case ePart.Result:
			imp = ePartImp.Result;
			break;
			
		default:
			Debug.LogWarning("Not Part Type " + part);
			break;
		}
		return imp;
	}
	
	/// <summary>
	/// パーツ名は辞書に登録された名前（末尾が"Part"）
	/// </summary>
	public static string getPartName(ePart part)
	{
		ePartImp imp = getPartImp(part);
		
		// 見つからない場合は空を返す
		if (partNameDic_.ContainsKey(imp))
		{
			return partNameDic_[imp];
		}
		else
		{
			return string.Empty;
		}
	}
}
