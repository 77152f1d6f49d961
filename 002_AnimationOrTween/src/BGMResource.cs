/*
 * Holds a BGM config and clears its audio clip reference when destroyed.
 */
using UnityEngine;

public class BGMResource : MonoBehaviour {
	
	public BGMConfig BGM;

	void OnDestroy()
	{
		//キャッシュをクリアする
		if (this.BGM != null && this.BGM.Clip != null)
		{
			this.BGM.Clip = null;
		}
    }

}
