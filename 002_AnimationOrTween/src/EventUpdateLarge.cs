using UnityEngine;
using System.Collections;

/// <summary>
/// ラージのボールが生成される.
/// </summary>
public class EventUpdateLarge : EventItemBase
{
	// Use this for initialization
	void Start ()
    {
	}

    /// <summary>
    /// Hands off to the slot timer's Luffy effect and waits one second.
    /// </summary>
    public override IEnumerator play()
    {
        PinballResource.Instance.getSlotTimer().startLuffyEffect();

        yield return new WaitForSeconds(1.0f);
    }
}
