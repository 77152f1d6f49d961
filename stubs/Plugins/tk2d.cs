// Stand-in for the 2D Toolkit sprite plug-in: sprites keep a colour; the animated sprite plays the
// clips of its tk2dSpriteAnimation over simulated time.
using UnityEngine;

public class tk2dSpriteCollectionData : MonoBehaviour { }

public class tk2dBaseSprite : MonoBehaviour
{
	public Color color = Color.white;
}

public class tk2dSprite : tk2dBaseSprite { }

/// <summary>A clip lasts frameCount / fps seconds; a Once clip then ends, a Loop clip plays on.</summary>
[System.Serializable]
public class tk2dSpriteAnimationClip
{
	public enum WrapMode { Loop, Once }

	public string name;
	public int frameCount = 1;
	public float fps = 30f;
	public WrapMode wrapMode = WrapMode.Loop;
}

public class tk2dAnimatedSprite : tk2dSprite
{
	public tk2dSpriteAnimation anim;
	public int clipId;
	public bool playAutomatically;

	tk2dSpriteAnimationClip mClip;	// null when stopped
	float mTime;
	bool mPaused;

	/// <summary>From Play until a Once clip ends, paused or not; an unknown clip does not play.</summary>
	public bool Playing { get { return mClip != null; } }

	void Start()
	{
		if (playAutomatically && mClip == null) { Play(clipId); }
	}

	public void Play() { Play(clipId); }
	public void Play(string name) { Play(anim != null ? anim.GetClipIdByName(name) : -1); }
	public void Play(int id)
	{
		mClip = anim != null && id >= 0 && id < anim.clips.Length ? anim.clips[id] : null;
		if (mClip != null) { clipId = id; }
		mTime = 0f;
		mPaused = false;
	}

	public void Pause() { mPaused = true; }
	public void Resume() { mPaused = false; }

	void Update()
	{
		if (mClip == null || mPaused) { return; }
		mTime += Time.deltaTime;
		if (mClip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Once && mTime * mClip.fps >= mClip.frameCount) { mClip = null; }
	}
}
