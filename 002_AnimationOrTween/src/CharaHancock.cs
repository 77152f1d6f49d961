/*
 * Places a sprite at the first position of the Hancock entry in the DataTable dispose data for the
 * current pattern, hides it at start and follows that position each frame. Pause and resume
 * requests nest through a counter, so the animation restarts only when the stops and starts
 * balance out.
 */
using UnityEngine;

public class CharaHancock : CharaBase
{
    bool bPause_;
    int pauseCnt_;
	
    void Start()
    {
        anime_ = GetComponentInChildren<tk2dAnimatedSprite>();
        gameObject.SetActiveRecursively(false);

        DataTable.CharaDispose[] dispose;
        dispose = DataTable.Instance.getCharaDispose(pattern);
     
        transform.localPosition = new Vector3(dispose[(int)DataTable.eChara.Hancock].Positions[0].x,
            dispose[(int)DataTable.eChara.Hancock].Positions[0].y,
            -2.0f);
    }

    void Update()
    {
        // The dispose lookup runs every Update, so the position always follows the current value
        // of pattern.
        DataTable.CharaDispose[] dispose = DataTable.Instance.getCharaDispose(pattern);
        transform.localPosition = new Vector3(dispose[(int)DataTable.eChara.Hancock].Positions[0].x,
            dispose[(int)DataTable.eChara.Hancock].Positions[0].y,
            -2.0f);
    }

    public void pause(bool bPause)
    {
        // Each true adds one and each false subtracts one. Pausing happens when the count is
        // positive and not yet paused, and resuming happens only on a false that brings the count
        // to zero or below. So true, true, false keeps the animation paused until one more false.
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
