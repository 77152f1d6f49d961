/*
 * One panel of a speed-up floor. When a Ball enters its trigger, it hands the ball to the
 * SpeedUpFloor on its parent. LightUp adds score, shows the score effect and plays a sound, then
 * makes the panel visible and restarts its timer. Update hides the panel once it has been lit for
 * LightTimeMax seconds, and a nested pause counter stops that timer.
 */
using UnityEngine;

public class SpeedUpFloorParts : ObjectBase {
	private SpeedUpFloor	Parent;				//親スクリプト
	public float			LightTimeMax;		//消えるまでの時間
	private float			LightTime;			//ライトインカウント
    bool bPause_;
    int pauseCnt_;

	private void Start () {
		setup(DataTable.eObject.SFloor);
		LightTime = 0.0f;
	
		// The parent object must carry a SpeedUpFloor, since every ball hit is forwarded to it.
		Parent = transform.parent.gameObject.GetComponent<SpeedUpFloor>();
	}
	
	private void Update () 
	{
		// Time counts only while the panel is visible and not paused, so a pause stretches how
		// long it stays lit.
		if (renderer.enabled && bPause_ == false)
		{
			LightTime += Time.deltaTime; 	//時間カウント
			
			// For example, with LightTimeMax at 2, a panel lit at time 0 hides on the first frame
			// where the count reaches 2 seconds.
			if (LightTime >= LightTimeMax)
			{
				renderer.enabled = false;	//見えなくする
			}
		}
	}

    public void pause(bool bPause)
    {
        // Pause requests nest: true adds one and false removes one. The timer starts again only
        // when a false leaves the count at zero or below.
        pauseCnt_ += bPause ? 1 : -1;
        if (pauseCnt_ > 0)
        {
            // 停止
            if (bPause && bPause_ != bPause)
            {
                bPause_ = true;
            }
        }
        else if (!bPause)
        {
            // 開始
            bPause_ = false;
        }
    }

	public void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.GetComponent<Ball>() != null)
		{
			Parent.SpeedUp(gameObject, other);
		}
	}
	
	/// <summary>
	/// Every call resets LightTime, so lighting a panel that is already lit gives it the full
	/// LightTimeMax again.
	/// </summary>
	public void LightUp () 
	{
		//スコアエフェクトを出す
		PinballParameter.Instance.addScore(objectData_.ScoreData.Score);
		ScoreEffect.Instance.GetMiniScore(gameObject, objectData_.ScoreData.Score, false);
		SoundPlayer.Instance.playSEDefault(eSE.SE_007_, eSEAudio.OneShot1);

		//可視状態にする
		renderer.enabled = true;						
		
		//初期化
		LightTime = 0.0f;
	}
	
}
