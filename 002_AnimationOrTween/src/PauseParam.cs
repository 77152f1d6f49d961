using UnityEngine;

// 停止付情報クラス (SerializeField対策あり)
[System.Serializable()]
public class PauseParam
{
	private bool	bPause_		= false;
	private float	pauseTime_		= 0.0f;
	private float	pauseStartTime_	= 0.0f;
	private int		pauseCnt_		= 0;

	/// <summary>停止開始時間</summary>
	public float pauseStartTime { get { return this.pauseStartTime_; } set { this.pauseStartTime_ = value; } }
	/// <summary>停止時間</summary>
	public float pauseTime { get { return this.pauseTime_; } set { this.pauseTime_ = value; } }
	/// <summary>停止命令回数</summary>
	public int count { get { return this.pauseCnt_; } }

	/// <summary>停止</summary>
	public bool pause
	{
		get		{ return this.bPause_; }
		set
		{
			// A pause counter: each true adds one and each false takes one off, never below 0.
			// Playback resumes only when the count gets back to 0.
			pauseCnt_ = Mathf.Max( 0, pauseCnt_ + (value ? +1 : -1) );

			if ( this.pauseCnt_ > 0 )
			{
				// The start time is taken only on the first pause, so nested pauses do not restart
				// the clock.
				if ( value && bPause_ != value )
				{
					this.pauseStartTime_ = Time.time;
					this.bPause_	= true;
				}
			}
			else
			{
				if ( !value )
				{
					// Holds only the length of the last pause, not a running total, so callers
					// reset and read it inside their own timed loops.
					this.pauseTime_ = Time.time - this.pauseStartTime_;
					this.bPause_	= false;
				}
			}
		}
	}
}
