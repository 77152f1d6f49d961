/*
 * A slot event coroutine that adds DataTable's life-up amount to the retry count straight away,
 * then holds for one second before it finishes.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// ライフアップスロットイベント.
/// </summary>
public class EventAddLife : EventItemBase {

	private DataTable		dataTbl_;
	private PinballParameter	parameter_;
	// Use this for initialization
	void Start () {
	
	}
	
	public override IEnumerator play()
    {
		dataTbl_ = DataTable.Instance;
		parameter_ = PinballParameter.Instance;
	
		int LifeUp = dataTbl_.getLifeup();			//ライフの増え量

		parameter_.addRetryNum(LifeUp);
        // The one-second wait makes whatever waits on this coroutine pause after the retries are
        // added.
        yield return new WaitForSeconds(1.0f);
	}
}
