// Stand-in for the NGUI UI plug-in's tweens: each interpolates from/to over simulated time after its
// delay, stays enabled while it runs and disables itself when a Once tween ends.
using UnityEngine;

/// <summary>
/// A factor in UITweener moves between 0 and 1 at a rate of 1/duration and is handed to each
/// subclass's OnUpdate, which blends its from and to values. IgnoreTimeScale is empty in this stub
/// and the factor advances by Time.deltaTime, so these tweens follow the time scale, unlike NGUI's,
/// which run on real time. The factor also changes linearly, with no easing curve.
/// </summary>
public class IgnoreTimeScale : MonoBehaviour { }

public abstract class UITweener : IgnoreTimeScale
{
	public enum Style { Once, Loop, PingPong }

	public Style style = Style.Once;
	public float delay;
	public float duration = 1f;

	float mFactor, mWait;
	float mDir = 1f;
	bool mStarted;

	/// <summary>Rewinds to the start of the current direction; the delay counts again.</summary>
	public void Reset()
	{
		mStarted = false;
		mFactor = mDir < 0f ? 1f : 0f;
		OnUpdate(mFactor);
	}

	public void Play(bool forward)
	{
		mDir = forward ? 1f : -1f;
		enabled = true;
	}

	void Update()
	{
		float dt = Time.deltaTime;
		if (!mStarted) { mStarted = true; mWait = delay; }
		if (mWait > 0f) {
			mWait -= dt;
			if (mWait > 0f) { return; }
			dt = -mWait;
		}
		mFactor += mDir * (duration > 0f ? dt / duration : 1f);

		if (style == Style.Loop) {
			mFactor -= Mathf.Floor(mFactor);
		} else if (style == Style.PingPong && (mFactor > 1f || mFactor < 0f)) {
			mFactor = mFactor > 1f ? 2f - mFactor : -mFactor;
			mDir = -mDir;
		} else if (style == Style.Once && (mDir > 0f ? mFactor >= 1f : mFactor <= 0f)) {
			mFactor = mDir > 0f ? 1f : 0f;
			OnUpdate(mFactor);
			enabled = false;
			return;
		}
		OnUpdate(mFactor);
	}

	/// <summary>Applies the value at factor f (0 = from, 1 = to, both exact).</summary>
	protected abstract void OnUpdate(float f);
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;

	protected override void OnUpdate(float f) { transform.localPosition = from * (1f - f) + to * f; }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;

	protected override void OnUpdate(float f) { transform.localScale = from * (1f - f) + to * f; }
}

public class TweenRotation : UITweener
{
	public Vector3 from, to;

	protected override void OnUpdate(float f) { transform.localRotation = Quaternion.Slerp(Quaternion.Euler(from), Quaternion.Euler(to), f); }
}

public class TweenTransform : UITweener
{
	public Transform from, to;

	protected override void OnUpdate(float f)
	{
		if (from == null || to == null) { return; }
		transform.position = from.position * (1f - f) + to.position * f;
		transform.rotation = Quaternion.Slerp(from.rotation, to.rotation, f);
		transform.localScale = from.localScale * (1f - f) + to.localScale * f;
	}
}

/// <summary>Fades the widget on its own object.</summary>
public class TweenAlpha : UITweener
{
	public float from = 1f, to = 1f;

	protected override void OnUpdate(float f)
	{
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) { w.alpha = from * (1f - f) + to * f; }
	}
}

public class TweenColor : UITweener
{
	public Color from = Color.white, to = Color.white;

	protected override void OnUpdate(float f)
	{
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) { w.color = Color.Lerp(from, to, f); }
	}
}

public class TweenVolume : UITweener
{
	public float from = 1f, to = 1f;

	protected override void OnUpdate(float f)
	{
		if (audio != null) { audio.volume = from * (1f - f) + to * f; }
	}
}

public class TweenFOV : UITweener
{
	public float from, to;

	protected override void OnUpdate(float f)
	{
		if (camera != null) { camera.fieldOfView = from * (1f - f) + to * f; }
	}
}
