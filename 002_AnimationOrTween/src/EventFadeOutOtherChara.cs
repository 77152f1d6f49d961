/*
 * Fades one other character's animated sprite out over half a second and then deactivates it, as
 * one step of an event. Start caches the shared singletons, and play fetches any still null, so
 * play also works if it runs before Start.
 */
using UnityEngine;
using System.Collections;

public class EventFadeOutOtherChara : EventItemBase {
	public OtherCharaData.eOtherChara Target;

    private PinballParameter	parameter_ = null;
	private PinballResource		resource_ = null;
	private PinballUtility		utility_ = null;
	private DataTable			dataTbl_ = null;

	private void Start() {
		dataTbl_ = DataTable.Instance;

		parameter_ = PinballParameter.Instance;
		
		utility_ = PinballUtility.Instance;
		resource_ = PinballResource.Instance;
	}

	public override IEnumerator play() {
		if(dataTbl_ == null) {
			dataTbl_ =  DataTable.Instance;
		}

		if(parameter_ == null) {
			parameter_ = PinballParameter.Instance;
		}

		if(resource_ == null) {
			resource_ = PinballResource.Instance;
		}

		if(utility_ == null) {
			utility_ = PinballUtility.Instance;
		}

		var anime = resource_.getOtherChara(Target).GetComponentInChildren<tk2dAnimatedSprite>();

		var color = anime.color;
		var startTime = Time.time;
		var duration = 0.5f;
		while(Time.time-startTime <= duration) {
			// Alpha falls linearly from 1 to 0 over the duration; 0.25 s in, it is 0.5. The sprite
			// is deactivated right after the loop, whatever alpha the last frame set.
			color.a = Mathf.Lerp(1.0f, 0.0f, (Time.time-startTime)/duration);
			anime.color = color;

			yield return 0;
		}

		anime.gameObject.SetActiveRecursively(false);
	}
}
