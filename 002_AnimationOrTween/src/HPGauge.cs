/*
 * Drives the child slider named HP; setValue sets it to value divided by max, so 30 of 120 shows
 * 0.25.
 */
using UnityEngine;

/// <summary>
/// ボスのHPを表示するオブジェクトにつけるクラス
/// </summary>
public class HPGauge : MonoBehaviour {
	private UISlider	gauge_;
	
	void Awake () {
		gauge_ = transform.FindChild("HP").GetComponent<UISlider>();
	}

	public void setValue(int value, int max) {
		gauge_.sliderValue = (float)value / (float)max;
	}
}
