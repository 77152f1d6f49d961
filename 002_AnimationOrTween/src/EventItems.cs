/*
 * Keeps an inspector-set list of event objects that can be added to, copied out, or shared by
 * reference, and reports whether any EventItemBase component on those objects is still playing.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable] //unityEditorでの表示
public class EventItems : MonoBehaviour {


	[SerializeField]
    List<GameObject> EventList = new List<GameObject> ();
	
	public EventItems(){}

	public void entryEventObject( GameObject obj ){
		EventList.Add( obj );
	}

	public GameObject[] getEvents(){

		return EventList.ToArray();
	}

	/// <summary>
	/// Hands out this object's own list, not a copy, so writes to its elements change these events.
	/// </summary>
	public void getEevntListRef( ref List<GameObject> list ){
		list = EventList;
	}
	
	public bool isPlayingEvent(){

        foreach (GameObject ob in EventList) {

            EventItemBase[] eves = ob.GetComponents<EventItemBase>();

            foreach (EventItemBase item in eves) {
                if (item.isPlayingEvent()) {
                    return true;
                }
            }
        }

		return false;
	}
}
