/*
 * Keeps a sprite at the position the DataTable dispose data gives for the Crocodile entry of the
 * current pattern. Start hides the object and places it, and Update places it again every frame.
 * pause() nests stop and start requests through a counter so that the animation pauses and resumes
 * in step with them.
 */
using UnityEngine;

public class CharaCrocodile : CharaBase
{
    bool bPause_;
    int pauseCnt_;
	
    void Start()
    {
        anime_ = GetComponentInChildren<tk2dAnimatedSprite>();
        DataTable.CharaDispose[] dispose;
        dispose = DataTable.Instance.getCharaDispose(pattern);
        gameObject.SetActiveRecursively(false);
        transform.localPosition = new Vector3(dispose[(int)DataTable.eChara.Crocodile].Positions[0].x,
            dispose[(int)DataTable.eChara.Crocodile].Positions[0].y,
            -2.0f);
        
    }

    void Update()
    {
        DataTable.CharaDispose[] dispose;
        dispose = DataTable.Instance.getCharaDispose(pattern);
        // The position is read again every frame, so a change to pattern moves the sprite on the
        // next Update, even while it is shown.
        transform.localPosition = new Vector3(dispose[(int)DataTable.eChara.Crocodile].Positions[0].x,
            dispose[(int)DataTable.eChara.Crocodile].Positions[0].y,
            -2.0f);
    }
	
    public void pause(bool bPause)
    {
        // Requests nest: each true adds one and each false takes one away, and only a false that
        // leaves the count at zero or below resumes the animation. For example, true, true, false
        // leaves 1, so the sprite stays paused; a second false brings the count to 0 and resumes
        // it. bPause_ stops a repeated true from calling Pause again.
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
