/*
 * When this object is destroyed, it asks the NetworkController singleton, if one exists, to remove
 * the ad button registered under this object's instance ID.
 */
using UnityEngine;

//*************************************************************************************
//*
//*	AdMobButtonScriptクラス
//*	[AdMob]用のボタンスクリプト
//*
//*************************************************************************************
public class AdMobButtonScript : MonoBehaviour {

	//-------------------------------------------------------------------------------------
	//+	OnDestroy
	//	オブジェクト終了
	//-------------------------------------------------------------------------------------
	void OnDestroy()
	{
		// The null check skips removal when no controller instance is present.
		if( NetworkController.Instance != null )
		////////////////////
		{
			NetworkController.Instance.DeleteAdmobButton( GetInstanceID() );
		}
		////////////////////
	}
}
