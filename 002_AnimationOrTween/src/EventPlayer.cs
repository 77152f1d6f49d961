/*
 * Runs event items as coroutines. startAutoEvent walks a list of objects one at a time, starting
 * every EventItemBase on an object together and waiting until all of them report they have stopped
 * before moving on. callPlayEvent takes one item through startPlay, an optional delay, its play
 * coroutine, an optional after-delay and stopPlay. Two public counters track how many sequences
 * and single items are in flight.
 */
using UnityEngine;
using System.Collections;

public class EventPlayer : MonoBehaviour {

	private static EventPlayer instance = null;
	
	public static EventPlayer Instance{
		get{ 
			if (instance == null) 
				return null;
			return instance;
		}
	}

	/// <summary>
	/// Only the first instance becomes Instance; later ones log a warning and stay unregistered.
	/// </summary>
	private void Awake(){
		if (instance == null) {
			instance = this;
		} else {
			Debug.LogWarning("Create 2 Time !!");
		}
	}

    public int hierarchyCnt = 0;

    public int playCnt = 0;

	//子下層のイベントアイテムを再生する
	public IEnumerator startAutoEvent( GameObject[] objs ){

        if( objs != null && objs.Length > 0 && objs[0] != null ){
            Debug.Log("startAutoEvent " + objs[0].name);
        }

        hierarchyCnt++;

        foreach (GameObject obj in objs)
        {
            if (obj == null)
            {
                continue;
            }

            EventItemBase[] events = obj.GetComponents<EventItemBase>();

            foreach (EventItemBase eve in events)
            {
                //並列再生
                StartCoroutine(callPlayEvent(eve));
            }

            // StartCoroutine runs callPlayEvent up to its first yield immediately, so startPlay
            // has already been called before this loop checks isPlayingEvent.
            foreach (EventItemBase eve in events)
            {
                //終了を待つ
                while (eve.isPlayingEvent())
                {
                    yield return null;
                }
            }
        }

        if (objs != null && objs.Length > 0 && objs[0] != null)
        {
            Debug.Log("Finish Auto Event " + objs[0].name);
        }

        hierarchyCnt--;

	}

	//パラメータに従ってイベントコールを制御する
	public IEnumerator callPlayEvent( EventItemBase item ){

        playCnt++;

		item.startPlay();

		//開始前の待ち時間
		if( item.WaitTime > 0.0f ){
			yield return new WaitForSeconds( item.WaitTime );
		}

        if (item.IsOutPutConsole)
        {
            Debug.Log("Play Event : " + item.name);
        }
		
		yield return StartCoroutine( item.play() );
		
		//終了後の待ち時間
		if( item.AfterWaitTime > 0.0f ){
			yield return new WaitForSeconds( item.AfterWaitTime );
		}
		
		item.stopPlay();

        if (item.IsOutPutConsole)
        {
            Debug.Log("End Event : " + item.name);
        }

        playCnt--;
	}


    public int getPlayCnt()
    {
        return playCnt;
    }

    public int getHierarchyCnt()
    {
        return hierarchyCnt;
    }
}
