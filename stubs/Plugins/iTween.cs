// Stand-in for the iTween plug-in: MoveTo and ShakePosition add an iTween component that moves the
// transform over simulated time and removes itself when done; hash keys ignore case.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	Hashtable mArgs;
	bool mShake, mLocal, mBegun;
	float mTime, mDelay, mElapsed;
	Vector3 mFrom, mTo;

	/// <summary>Keys and values alternate; the tween reads keys ignoring case.</summary>
	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) { h[args[i]] = args[i + 1]; }
		return h;
	}

	public static void MoveTo(GameObject target, Vector3 position, float time) { MoveTo(target, Hash("position", position, "time", time)); }
	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, false); }
	public static void ShakePosition(GameObject target, Vector3 amount, float time) { ShakePosition(target, Hash("amount", amount, "time", time)); }
	public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, args, true); }

	/// <summary>Paused tweens don't advance.</summary>
	public static void Pause(GameObject target) { foreach (iTween t in target.GetComponents<iTween>()) { t.enabled = false; } }
	public static void Resume(GameObject target) { foreach (iTween t in target.GetComponents<iTween>()) { t.enabled = true; } }

	static void Launch(GameObject target, Hashtable args, bool shake)
	{
		iTween t = target.AddComponent<iTween>();
		t.mArgs = new Hashtable(args, System.StringComparer.OrdinalIgnoreCase);
		t.mShake = shake;
		t.mLocal = t.mArgs["islocal"] is bool l && l;
		t.mTime = t.Num("time", 1f);
		t.mDelay = t.Num("delay", 0f);
	}

	float Num(string key, float def) { return mArgs[key] != null ? System.Convert.ToSingle(mArgs[key]) : def; }

	Vector3 position
	{
		get { return mLocal ? transform.localPosition : transform.position; }
		set { if (mLocal) { transform.localPosition = value; } else { transform.position = value; } }
	}

	// The start is taken when the delay is over; a move's target is "position" or the given axes.
	void Begin()
	{
		mBegun = true;
		mFrom = mTo = position;
		if (mShake) { return; }
		if (mArgs["position"] is Vector3) { mTo = (Vector3)mArgs["position"]; }
		mTo = new Vector3(Num("x", mTo.x), Num("y", mTo.y), Num("z", mTo.z));
		if (mArgs["speed"] != null) { mTime = Vector3.Distance(mFrom, mTo) / Num("speed", 1f); }
	}

	void Update()
	{
		mElapsed += Time.deltaTime;
		if (mElapsed < mDelay) { return; }
		if (!mBegun) { Begin(); }
		float p = mTime > 0f ? Mathf.Clamp01((mElapsed - mDelay) / mTime) : 1f;
		if (mShake) {
			Vector3 a = (Vector3)mArgs["amount"] * (1f - p);
			position = p < 1f ? mFrom + new Vector3(a.x * Random.Range(-1f, 1f), a.y * Random.Range(-1f, 1f), a.z * Random.Range(-1f, 1f)) : mFrom;
		} else {
			position = mFrom * (1f - p) + mTo * p;
		}
		if (p >= 1f) { Destroy(this); }
	}
}
