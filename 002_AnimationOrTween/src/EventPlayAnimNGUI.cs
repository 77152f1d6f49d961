/*
 * Plays the filtered NGUI tweens under this object as one event step, along with timed sound
 * effects. play activates the object and starts each sound coroutine. It then gathers the tweens
 * through Utility's filter and restarts them. It can wait for the longest animation time and can
 * then hide the object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EventPlayAnimNGUI : EventItemBase {
	public Utility.FilterType Filter;
	public bool HiddenWhenEnd;

	public FilterParam FilterParam_ = new FilterParam();
	public bool WaitEndAnimation = true;
	public List<AnimSyncSound> Sound = new List<AnimSyncSound>();

	private List<UITweener> tweenList = new List<UITweener>();

	public override IEnumerator play()
	{
		if(this.gameObject.active == false) {
			this.gameObject.SetActiveRecursively(true);
		}

		foreach(var s in Sound) {
			StartCoroutine(s.play());
		}

		List<UITweener> temp_list = Utility.getNGUIAnimationListBase(this.gameObject, Filter, FilterParam_);

		float max_time = Utility.getMaxAnimationTime(temp_list);

		tweenList.Clear();
		for(int i = 0; i < temp_list.Count; ++i) {
			float delay = temp_list[i].delay;
			int insert_pos = -1;

			// Each tween goes in front of the first entry with a smaller delay, so the list ends
			// in descending delay order. Delays 0.2, 0.5, 0.1 become [0.5, 0.2, 0.1], and equal
			// delays keep arrival order.
			for(int j = 0; j < tweenList.Count; ++j) {
				if(tweenList[j].delay < delay) {
					insert_pos = j;
					break;
				}
			}
			if(insert_pos < 0) {
				tweenList.Add(temp_list[i]);
			} else {
				tweenList.Insert(insert_pos, temp_list[i]);
			}
		}

		foreach(var t in tweenList) {
			t.Reset();
			t.Play(true);
		}

		if(WaitEndAnimation == true) {
			// Without this wait, HiddenWhenEnd hides the object in the same frame the tweens
			// start.
			yield return new WaitForSeconds(max_time);
		}

		if(HiddenWhenEnd == true) {
			this.gameObject.SetActiveRecursively(false);
		}
	}
}
