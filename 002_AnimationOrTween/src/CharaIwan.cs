/*
 * Shows a sprite that is placed from the stage1_1 dispose data when it starts and is then hidden.
 * Each frame it may start the iwan_attack animation, and once no animation is playing it switches
 * back to iwan_idle and deactivates itself. Its pause() uses the same nested counter as the other
 * characters to stop and resume the sprite animation.
 */
using UnityEngine;

public class CharaIwan : MonoBehaviour {
	
	private PinballParameter			parametr_;
	
	private tk2dAnimatedSprite  anime_;
	bool bPause_;
	int pauseCnt_;

	// Use this for initialization
	void Start () {
		anime_ = GetComponentInChildren<tk2dAnimatedSprite>();
		DataTable.CharaDispose[] dispose;
		
		dispose = DataTable.Instance.getCharaDispose(DataTable.eCharaPattern.stage1_1);
		gameObject.SetActiveRecursively(false);
		// Every pass overwrites localPosition, so the object ends up at the first position of the
		// last entry in the dispose array.
		foreach( DataTable.CharaDispose d in dispose){
			
			transform.localPosition = new Vector3(d.Positions[0].x,
			                                      d.Positions[0].y,
			                                      -2.0f);
		}
	}
	
	// Update is called once per frame
	void Update () {
		
		if(gameObject){
			Debug.Log("effect");
			// The attack starts only on frames whose count is a multiple of 550, such as frame 550
			// or 1100.
			if(Time.frameCount % 550 == 0)
				anime_.Play("iwan_attack");
			// When the current clip has finished, the object returns to idle and deactivates,
			// which also stops this Update until something activates it again.
			if(anime_.Playing == false){
				anime_.Play("iwan_idle");
				gameObject.SetActiveRecursively(false);
			}

		}

	}
	public void pause(bool bPause)
	{
	    // Stops and starts nest: the count goes up on true and down on false. The animation pauses
	    // only on the first true while the count is positive, and it resumes only when a false
	    // drops the count to zero or below.
	    pauseCnt_ += bPause ? 1 : -1;
	    if (pauseCnt_ > 0)
	    {
	        // 停止
	        if (bPause && bPause_ != bPause)
	        {
                anime_.Pause();
	            bPause_ = true;
	        }
	    }
	    else if (!bPause)
	    {
	        // 開始
            anime_.Resume();
	        bPause_ = false;
	    }
	}
}
