// Stand-in for the NGUI UI plug-in's event camera: the host delivers taps through Click and Slide,
// gated like the real camera and the game's own Input.enable.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	static List<UICamera> mList = new List<UICamera>();

	void Awake() { mList.Add(this); }
	void OnDestroy() { mList.Remove(this); }

	/// <summary>Whether a tap reaches go now: a live UI camera, input on, go active with an enabled collider.</summary>
	static bool CanTouch(GameObject go)
	{
		if (!Input.enable || go == null || !go.active || go.collider == null || !go.collider.enabled) { return false; }
		foreach (UICamera c in mList) {
			if (c != null && c.enabled && c.gameObject.active) { return true; }
		}
		return false;
	}

	/// <summary>Taps go: sends it OnClick. Returns whether the tap was delivered.</summary>
	public static bool Click(GameObject go)
	{
		if (!CanTouch(go)) { return false; }
		go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
		return true;
	}

	/// <summary>Drags go's UISlider to value and releases it (OnClick). Returns whether it was delivered.</summary>
	public static bool Slide(GameObject go, float value)
	{
		if (!CanTouch(go) || go.GetComponent<UISlider>() == null) { return false; }
		go.GetComponent<UISlider>().sliderValue = value;
		return Click(go);
	}
}
