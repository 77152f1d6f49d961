/*
 * Builds and serves the stage's event data. Awake instantiates a copy of every prefab in each
 * category list and maps each EventData entry's name to its EventItems. setupAllEvent must run
 * after Awake and after DataTable is loaded. It wraps InfoBar, StageStart and GameOver copies in
 * new EventItems roots. It gives Slot, BossKill and BossPopup copies their EventPlayAnimNGUI and
 * sound timings and swaps them into matching EventItems lists. It then reparents and hides every
 * copy. getEvents and getInfobarEvents look events up by name.
 */
using UnityEngine;
using System.Collections.Generic;

/*
 * イベント演出データベースの管理を行うクラス
 */

[System.Serializable] //unityEditorでの表示
public class PrefabResource{

	/// <summary>
	/// Instantiated in Awake and cast to GameObject, so it must be a GameObject prefab.
	/// </summary>
	public Object Prefab;
	
	public string comment = string.Empty;

}


[System.Serializable] //unityEditorでの表示
public class EventObject{
	
	public Object EventName;
	
	public EventItems PlayEvents;
	
}

public class StageEventDatabase : MonoBehaviour {

	/// <summary>
	/// Num follows the last real type, so it equals the count of types before it, eight. WallBreak
	/// and Special have no prefab list, so getResObject returns null for them.
	/// </summary>
	public enum eEventType{
		Slot = 0,
		InfoBar,
		StageStart,
		BossKill,
		BossPopup,
		WallBreak,
		Special,
		GameOver,

		Num,
	}

	//演出設定用のPrefabのマスタリストを格納する　// マスタPrefabをNewしてゴリゴリ設定してそれを配置
	public List<PrefabResource> SlotPrefab = new List<PrefabResource>(); 
	
	public List<PrefabResource> InfoBarPrefab = new List<PrefabResource>();
	
	public List<PrefabResource> StageStartPrefab = new List<PrefabResource>();
	
	public List<PrefabResource> BossKillPrefab = new List<PrefabResource>();

	public List<PrefabResource> BossPopupPrefab = new List<PrefabResource>();

	public List<PrefabResource> GameOverPrefab = new List<PrefabResource>();

	public List<EventObject> EventData = new List<EventObject>();

	//↓master　←　↑ prefabで生成　　辞書型配列　それぞれのカテゴリに対応する配列に名前をつける
	private Dictionary< eEventType, List<GameObject>> EventResourceObjectDic = new Dictionary< eEventType, List<GameObject>>();
	
	/// <summary>
	/// Keyed by EventName's name from EventData, and after setupAllEvent also by each InfoBar,
	/// StageStart and GameOver copy's name; an equal name overwrites the earlier entry.
	/// </summary>
	private Dictionary< string , EventItems > eventDataDic = new Dictionary<string,EventItems>();

	private static StageEventDatabase instance = null;
	
	public static StageEventDatabase Instance{
		
		get{ 
			if (instance == null) 	
				return null;
			
			return instance;
		}
	}
	/// <summary>
	/// Both dictionaries are filled only for the first instance; a second instance logs a warning,
	/// keeps them empty and is not exposed through Instance.
	/// </summary>
	private void Awake(){
		if (instance == null) {
			
			setupDictionary( SlotPrefab,       eEventType.Slot );
			setupDictionary( InfoBarPrefab,    eEventType.InfoBar );
			setupDictionary( StageStartPrefab, eEventType.StageStart );
			setupDictionary( BossKillPrefab,   eEventType.BossKill );
			setupDictionary( BossPopupPrefab,  eEventType.BossPopup );
			setupDictionary( GameOverPrefab,   eEventType.GameOver);
	
			
			foreach( EventObject obj in EventData ){

				eventDataDic[ obj.EventName.name ]  = obj.PlayEvents;
			
			}
			instance = this;

		} else {
			Debug.LogWarning("Create 2 Time !!");
		}
	}
	
	
	/// <summary>
	/// Replaces any earlier list for the type, then instantiates one live copy per prefab, warning
	/// when its comment is empty.
	/// </summary>
	private void setupDictionary( List<PrefabResource> prefabs_list , eEventType type ){
		
		EventResourceObjectDic[ type ] = new List<GameObject>();
			
		foreach( PrefabResource res in prefabs_list ){
            if (res.comment == string.Empty)
            {
                Debug.LogWarning("Not Set Comment " + res.Prefab.name);
            }
			
			GameObject obj = (GameObject)Instantiate( res.Prefab );
            // Removing the suffix Instantiate appends gives the copy the prefab's own name again,
            // which setupAllEvent relies on when matching copies to EventItems entries by name.
            obj.name = obj.name.Replace("(Clone)", string.Empty);

			EventResourceObjectDic[type].Add( obj );
			
		}
	}
	
	
	private void OnDestroy(){
		
		foreach(eEventType key in EventResourceObjectDic.Keys ){
			
			List<GameObject> list = EventResourceObjectDic[key];
			
			foreach( GameObject res in list ){
				Destroy(res);
			}
		}
	}


	/// <summary>
	/// Returns the live list, so callers share the copies; null for a type setupDictionary never
	/// filled.
	/// </summary>
	public List<GameObject> getResObject( eEventType type ){
		if( EventResourceObjectDic.ContainsKey( type ) ){
			return EventResourceObjectDic[ type ];		
		}
		return null;
	}

	// key = 演出種別　プレハブの名前　
	public EventItems getEvents( string key ){
		
		if( eventDataDic.ContainsKey( key ) ){

			return eventDataDic[ key ];		

		}
		
		Debug.LogWarning("Not Found Event Key = " + key );
		
		return null;
	}


	/// <summary>
	/// Unlike getEvents, a missing key returns null without a warning. On a hit, every UILabel
	/// under the first event object, inactive ones included, gets the message for msgID, so the
	/// entry must hold at least one object.
	/// </summary>
	public EventItems getInfobarEvents( string key ,int msgID ){
        
		EventItems items = null;

		if( eventDataDic.ContainsKey( key ) ){
			
			items =  eventDataDic[ key ];		
			
			//データのセット
			GameObject[] list = items.getEvents();
			
			UILabel[] labels = list[0].GetComponentsInChildren<UILabel>(true);

			foreach( UILabel label in labels ){
				label.text = MessageResource.Instance.getMessage( msgID );
			}


		}
		
		return items;

	}

	//演出の親を決める　SE配置
    public void setupAllEvent(Transform parent)
    {
        {
            List<GameObject> list = getResObject(eEventType.Slot);

            //SelfRoot用のEventItemsを配置する
            list = getResObject(eEventType.InfoBar);

            // Each InfoBar copy gets its own EventItems root under this object, registered by the
            // copy's name so getInfobarEvents can find it; it also hides itself when its animation
            // ends.
            foreach (GameObject obj in list)
            {
                //イベント単位のCategoryのルート
                GameObject cat_root = new GameObject(obj.name);
                cat_root.transform.parent = this.transform;
                EventItems entry = cat_root.AddComponent<EventItems>();
                entry.entryEventObject(obj);

                eventDataDic[entry.name] = entry;

                obj.AddComponent<EventPlayAnimNGUI>();
                obj.GetComponent<EventPlayAnimNGUI>().HiddenWhenEnd = true;

                //親の再接続
                Utility.setParent(obj, parent, false);

                obj.SetActiveRecursively(false);
            }

            //SelfRoot用のEventItemsを配置する
            list = getResObject(eEventType.StageStart);
            // Same wrapping as for InfoBar, but HiddenWhenEnd is left at its default.
            foreach (GameObject obj in list)
            {
                //イベント単位のCategoryのルート
                GameObject cat_root = new GameObject(obj.name);
                cat_root.transform.parent = this.transform;
                EventItems entry = cat_root.AddComponent<EventItems>();
                entry.entryEventObject(obj);

                eventDataDic[entry.name] = entry;

                obj.AddComponent<EventPlayAnimNGUI>();

                //親の再接続
                Utility.setParent(obj, parent, false);

                obj.SetActiveRecursively(false);
            }


        }


        {

            // These copies are not wrapped; they are matched by name against the objects already
            // listed in each EventItems.
            List<GameObject> list = new List<GameObject>();

            //子供のせっていを変更した場合は親Objectを弄って同期を取ってください
            //ScreenRootの子供用のEventItemsリストを作る
            foreach (GameObject obj in getResObject(eEventType.Slot))
            {
                list.Add(obj);
            }
            foreach (GameObject obj in getResObject(eEventType.BossKill))
            {
                list.Add(obj);
            }
            foreach (GameObject obj in getResObject(eEventType.BossPopup))
            {
                list.Add(obj);
            }

            //DataTableが読みこまれているかどうか
            DataTable _DataTable = DataTable.Instance;
            // The Event table of DataTable supplies the sound timings and slot flags used below.
            if (_DataTable == null)
            {
                Debug.LogError("Not Create DataTable Instance!! Please Before Load DataTable ");
            }

            foreach (GameObject obj in list)
            {

                //必要な数だけ参照を渡す
                foreach (string key in this.eventDataDic.Keys)
                {

                    // getEevntListRef replaces this fresh list with the EventItems' own list, so
                    // assigning eventlist_[i] below writes into that EventItems.
                    List<GameObject> eventlist_ = new List<GameObject>();
                    eventDataDic[key].getEevntListRef(ref eventlist_);
                    for (int i = 0; i < eventlist_.Count; i++)
                    {
                        if (obj.name == eventlist_[i].name)
                        {
                            // The component and its sounds are added only on the first matching
                            // entry; later matches for the same copy only swap the reference.
                            if (obj.GetComponent<EventPlayAnimNGUI>() == null)
                            {

                                EventPlayAnimNGUI component = obj.AddComponent<EventPlayAnimNGUI>();

                                //CutInSE

                                CutInSE se_data = _DataTable.Event.getCutInSE(obj.name);

                                if (se_data != null)
                                {
                                    //開演出にサウンドがあるかどうか
                                    foreach (CutInSEParam Param in se_data.SE)
                                    {
                                        // Only entries with a timing of zero or more become
                                        // sounds; negative timings are skipped.
                                        if (Param.Timing >= 0.0f)
                                        {
                                            AnimSyncSound entry = new AnimSyncSound();
                                            entry.Timing = Param.Timing;
                                            entry.Type = Param.Type;

                                            component.Sound.Add(entry);
                                        }
                                    }
                                }
                                // Whether the copy hides itself at its end depends on the key of
                                // the EventItems that first matched it.
                                if ( _DataTable.Event.isSlotEvent(key) )
                                {
                                    component.HiddenWhenEnd = true;
                                }

                            }
                            //参照を同期させる
                            eventlist_[i] = obj;

                        }

                    }


                }


                //親の再接続
                Utility.setParent(obj, parent, false);
                
                //初期設定として全てを非表示にする
                obj.SetActiveRecursively(false);

            }
        }
        //GameOverの演出用
        {
            // GameOver copies are wrapped and registered like StageStart ones.
            List<GameObject> list = getResObject(eEventType.GameOver);

            foreach (GameObject obj in list)
            {
                //イベント単位のCategoryのルート
                GameObject cat_root = new GameObject(obj.name);
                cat_root.transform.parent = this.transform;
                EventItems entry = cat_root.AddComponent<EventItems>();
                entry.entryEventObject(obj);

                eventDataDic[entry.name] = entry;

                obj.AddComponent<EventPlayAnimNGUI>();

                //親の再接続
                Utility.setParent(obj, parent, false);

                obj.SetActiveRecursively(false);
            }
        }

    }


}
