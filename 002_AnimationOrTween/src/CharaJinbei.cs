/*
 * Places a sprite at the first position of the Jinbei entry in the dispose data for the current
 * pattern. It caches the DataTable, hides the object at start and places it again every Update.
 * The nested pause counter pauses and resumes the tk2d animation.
 */
using UnityEngine;

public class CharaJinbei : CharaBase
{
    bool bPause_;
    int pauseCnt_;
	
    void Start()
    {
        dataTbl_ = DataTable.Instance;
        anime_ = GetComponentInChildren<tk2dAnimatedSprite>();

        DataTable.CharaDispose[] dispose;
        dispose = DataTable.Instance.getCharaDispose(pattern);
        gameObject.SetActiveRecursively(false);
     
        transform.localPosition = new Vector3(dispose[(int)DataTable.eChara.Jinbei].Positions[0].x,
            dispose[(int)DataTable.eChara.Jinbei].Positions[0].y,
            -2.0f);
    }

    void Update()
    {
       DataTable.CharaDispose[] dispose;
       // The lookup repeats every frame, so the sprite follows any change to pattern.
       dispose = DataTable.Instance.getCharaDispose(pattern);
        
       transform.localPosition = new Vector3(dispose[(int)DataTable.eChara.Jinbei].Positions[0].x,
       dispose[(int)DataTable.eChara.Jinbei].Positions[0].y,
       -2.0f);
    }

    public void pause(bool bPause)
    {
        // The count rises on true and falls on false, so matched requests cancel out. For example,
        // true, false, true pauses twice at most but calls Pause only once, because bPause_ is
        // already true. Resume happens only on a false that leaves the count at zero or below.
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
