/*
 * Shows tutorial pages one at a time over a dimming mask, advancing on each left click, or without
 * waiting when debug auto-play is on. Awake sorts its direct children by name into the tap prompt,
 * the mask and a page table keyed by the last character of each page name, and hides all of them.
 * play then walks that table from page 1 and plays the decide sound on each advance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TutorialController : MonoBehaviour {
	
	private GameObject tapObj_;
	private GameObject mask_;
	
	private Dictionary<int, GameObject> pageDict_ = new Dictionary<int, GameObject>();
	
	//---------------------------------------------
	//初期化
	//---------------------------------------------
	void Awake()
	{
		//座標移動先、フェードオブジェクトの取得
		for( int i=0;i<transform.childCount;i++ )
		{
			GameObject obj = transform.GetChild(i).gameObject;
			if( tapObj_ == null && obj.name.Contains("tap_screen") ) tapObj_ = obj;
			else if( mask_ == null && obj.name == "BG_fade" ) mask_ = obj;
			else if( obj.name.Contains("page") )
			{
				int pgNo = int.Parse( obj.name.Substring(obj.name.Length-1) );
				pageDict_[pgNo] = obj;
			}
			obj.gameObject.SetActiveRecursively(false);
		}
	}
	
	public IEnumerator play()
	{
		mask_.SetActiveRecursively(true);		//マスク表示
		int currentPage = 1;
		// Pages are read as 1, 2, 3 and so on while the count allows, so their numbers must run
		// from 1 with no gaps; a single-digit suffix limits this to pages 1 through 9.
		while( pageDict_.Keys.Count >= currentPage )
		{
			GameObject page = pageDict_[currentPage];
			page.SetActiveRecursively(true);		//ページ表示
			yield return new WaitForSeconds(0.5f);	//0.5秒待機
			
			tapObj_.SetActiveRecursively(true);		//tapscreen表示
			//両クリック完了まで待機
			if( !DebugMenuAutoPlay.IsAutoPlay() )
			{
				while( !Input.GetMouseButtonDown(0) ) yield return 0;		//左クリックまで待機
				while( !Input.GetMouseButtonUp(0) ) yield return 0;
			}
			SoundPlayer.Instance.playSEDefault(eSE.SE_001_decide,eSEAudio.OneShot1);
			
			//次ページ表示
			page.SetActiveRecursively(false);		//現在のページ非表示
			tapObj_.SetActiveRecursively(false);	//tapscreen非表示
			currentPage++;
		}
		mask_.SetActiveRecursively(false);		//マスク非表示
	}
}
