/*
 * Slot event that activates the Buggy character and fades it in. It turns on the character's
 * collider only after the fade, then waits 0.2 seconds.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// バギーを表示するスロットイベント.
/// </summary>
public class EventShowBuggy : EventItemBase {
	// Use this for initialization
	void Start () {
	
	}


    public override IEnumerator play()
    {
        CharaBuggy buggy = (CharaBuggy)PinballResource.Instance.getCharaRoot(DataTable.eChara.Buggy);
        Debug.Log("EventShowBuggy->play");
        buggy.gameObject.SetActiveRecursively(true);

        yield return StartCoroutine(buggy.alphaAnimation(true));

        // The collider is enabled only once the fade-in has finished, so nothing collides with
        // Buggy while it is still appearing.
        buggy.collider.enabled = true;

        yield return new WaitForSeconds(0.2f);
    }
}
