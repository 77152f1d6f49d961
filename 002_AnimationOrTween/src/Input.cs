using UnityEngine;

/// <summary>
/// Stands in front of UnityEngine.Input. enable is a nesting counter: true raises it, false lowers
/// it, and while it is not positive touches, mouse buttons and keys read as nothing.
/// </summary>
public static class Input {

	private static int enableCount_ = 1;

	public static bool enable {
		get { return enableCount_ > 0; }
		set { enableCount_ += value ? 1 : -1; }
	}

	public static int enableCount {
		get { return enableCount_; }
	}

	public static bool GetMouseButton(int button) {
		return enable && UnityEngine.Input.GetMouseButton(button);
	}

	public static bool GetMouseButtonDown(int button) {
		return enable && UnityEngine.Input.GetMouseButtonDown(button);
	}

	public static bool GetMouseButtonUp(int button) {
		return enable && UnityEngine.Input.GetMouseButtonUp(button);
	}

	public static bool GetKeyDown(KeyCode key) {
		return enable && UnityEngine.Input.GetKeyDown(key);
	}

	public static bool GetKeyUp(KeyCode key) {
		return enable && UnityEngine.Input.GetKeyUp(key);
	}

	public static Vector3 mousePosition {
		get { return UnityEngine.Input.mousePosition; }
	}

	public static int touchCount {
		get { return enable ? UnityEngine.Input.touchCount : 0; }
	}

	public static Touch GetTouch(int index) {
		return UnityEngine.Input.GetTouch(index);
	}
}
