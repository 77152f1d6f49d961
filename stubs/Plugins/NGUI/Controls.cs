// Stand-in for the NGUI UI plug-in's controls: buttons, checkbox and slider react to the messages
// the UI camera and the game send them.
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	public GameObject tweenTarget;
	public Color hover = new Color(0.8f, 0.8f, 0.8f, 1f);

	Color mColor = Color.white;

	public Color defaultColor { get { return mColor; } set { mColor = value; } }

	void Awake()
	{
		if (tweenTarget == null) { tweenTarget = gameObject; }
		UIWidget w = tweenTarget.GetComponent<UIWidget>();
		if (w != null) { mColor = w.color; }
	}

	// The game also sends these two to force a button's look.
	void OnEnable() { SetColor(mColor); }
	void OnHover(bool isOver) { SetColor(isOver ? hover : mColor); }

	void SetColor(Color c)
	{
		UIWidget w = tweenTarget != null ? tweenTarget.GetComponent<UIWidget>() : null;
		if (w != null) { w.color = c; }
	}
}

public class UIButton : UIButtonColor { }

public class UIButtonOffset : MonoBehaviour
{
	public Transform tweenTarget;
	public Vector3 hover, pressed;
	public float duration;
}

public class UIButtonScale : MonoBehaviour
{
	public Transform tweenTarget;
	public Vector3 hover, pressed;
	public float duration;
}

/// <summary>On a click, sends functionName with the clicked object to target (or to its own object).</summary>
public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	void OnClick()
	{
		if (enabled) { (target != null ? target : gameObject).SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver); }
	}
}

/// <summary>Toggles on a click; checkSprite shows the state (alpha 1 on, 0 off).</summary>
public class UICheckbox : MonoBehaviour
{
	public UISprite checkSprite;

	bool mChecked;

	public bool isChecked
	{
		get { return mChecked; }
		set
		{
			mChecked = value;
			if (checkSprite != null) { checkSprite.alpha = value ? 1f : 0f; }
		}
	}

	void OnClick()
	{
		if (enabled) { isChecked = !mChecked; }
	}
}

public class UISlider : MonoBehaviour
{
	float mValue = 1f;

	public float sliderValue { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}
