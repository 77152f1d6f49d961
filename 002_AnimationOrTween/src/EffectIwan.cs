/*
 * When it starts, it takes the life-up amount from DataTable and adds it to PinballParameter's
 * retry count.
 */
using UnityEngine;

public class EffectIwan : MonoBehaviour
{
	private DataTable dataTbl_;
	private PinballParameter parameter_;
	// Use this for initialization
	void Start ()
    {
		dataTbl_ = DataTable.Instance;
		parameter_ = PinballParameter.Instance;
		effect();
	}
    void effect()
    {
		//効果対象へのライフ増え量
		parameter_.addRetryNum(dataTbl_.getLifeup());

    }
}
