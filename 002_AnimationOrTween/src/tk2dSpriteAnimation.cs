using UnityEngine;

// SPRITE ANIMATION START

/// <summary>
/// Sprite animation, keeps collection of clips together
/// </summary>
[AddComponentMenu("2D Toolkit/Backend/tk2dSpriteAnimation")]
public class tk2dSpriteAnimation : MonoBehaviour
{
	/// <summary>
	/// Array for collection of clips.
	/// </summary>
	public tk2dSpriteAnimationClip[] clips;
	
	/// <summary>
	/// Find clip id given name
	/// </summary>
	public int GetClipIdByName(string name)
	{
		// Linear search on exact name; the first match wins when names repeat.
		for (int i = 0; i < clips.Length; ++i)
			if (clips[i].name == name) return i;
		
		// -1 when no clip matches; callers must check for it before indexing clips.
		return -1;
	}
}
