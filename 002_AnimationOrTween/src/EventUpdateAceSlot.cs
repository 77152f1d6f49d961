using UnityEngine;
using System.Collections;

/// <summary>
/// エースリールを出すスロットイベント.
/// </summary>
public class EventUpdateAceSlot : EventItemBase {
	// Use this for initialization
	void Start () {
	
	}

    /// <summary>
    /// Hands off to the slot timer's Ace effect and waits one second.
    /// </summary>
    public override IEnumerator play()
    {
        PinballResource.Instance.getSlotTimer().startAceEffect();

        yield return new WaitForSeconds(1.0f);
    }
}
