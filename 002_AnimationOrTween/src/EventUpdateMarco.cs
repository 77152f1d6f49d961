/*
 * Slot event that activates the Marco character and yields until its fade-in coroutine finishes.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// マルコ生成する
/// </summary>
public class EventUpdateMarco : EventItemBase {
	// Use this for initialization
	void Start () {
	
	}

    public override IEnumerator play()
    {
        CharaMarco marco= (CharaMarco)PinballResource.Instance.getCharaRoot(DataTable.eChara.Marco);
        Debug.Log("EventShowBuggy->play");
        marco.gameObject.SetActiveRecursively(true);

        // No wait follows the fade, so the event ends as soon as the character is fully shown.
        yield return StartCoroutine(marco.alphaAnimation(true));
	}
}
