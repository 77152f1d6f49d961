/*
 * Keeps the per-run state of a pinball session in a scene singleton. This covers the current,
 * previous and reserved stage numbers, the score, the retry count, menu and dialog flags, a slot
 * flag, a ball list and one status record per stage. Awake makes the first instance the singleton
 * and creates its stage records, and any later copy destroys its own GameObject. Changing stage
 * takes two calls: reserveStageNum and then changeStage. Score and retry changes are pushed to a
 * StagePart component on the same GameObject, so one must be present.
 */
using UnityEngine;
using System.Collections.Generic;

public class PinballParameter : MonoBehaviour
{
    #region Singleton
    private static PinballParameter instance_ = null;
    /// <summary>
    /// Logs a warning and returns null when no instance exists; IsInstance checks without logging.
    /// </summary>
    public static PinballParameter Instance
    {
        get {
            if(instance_ == null) {
                Debug.LogWarning("PinballParameter instance Null");
            }

            return instance_;
        }
    }
    public static bool IsInstance() { return (instance_ == null) ? false : true; }
    #endregion

    private int  stage_ = 0;
	private int	prevStage_ = 0;
	private int	nextStage_ = 0;
    private ulong score_ = 0;
    private int retryNum_ = 0;
	private bool bOpenMenu_ = false;
	private bool bOpenDialog_ = false;

	[SerializeField]
	private StageStatus []			stageStatus_ = new StageStatus[(int)eStage.Max];

	private bool		bSlot_ = false;

	[System.Serializable]
	public class StageStatus
	{
		[SerializeField]
		private bool				bFirstIn_ = false;
		[SerializeField]
		private bool				bClear_ = false;
		[SerializeField]
		private int					killBossNum_ = 0;
		[SerializeField]
		private DataTable.eEnemyPattern		pattern_;
		[SerializeField]
		private DataTable.eCharaPattern		Cpattern_;

		/// <summary>
		/// Not serialized, unlike the fields above it.
		/// </summary>
		private int				bossIndex_ = 0;

		public bool clear
		{
			get
			{
				return bClear_;
			}

			set
			{
				bClear_ = value;
			}
		}

		public int killBossNum
		{
			get
			{
				return killBossNum_;
			}

			set
			{
				killBossNum_ = value;
			}
		}

		public bool firstIn
		{
			get
			{
				return bFirstIn_;
			}

			set
			{
				bFirstIn_ = value;
			}
		}

		public DataTable.eEnemyPattern	pattern
		{
			get
			{
				return pattern_;
			}

			set
			{
				pattern_ = value;
			}
		}

		public DataTable.eCharaPattern Cpattern
		{
			get
			{
				return Cpattern_;
			}
			
			set
			{
				Cpattern_ = value;
			}
		}

		public int bossIndex
		{
			get
			{
				return bossIndex_;
			}

			set
			{
				bossIndex_ = value;
			}
		}
	}

    void Awake() {
        if (instance_ == null) {
            instance_ = this;

			for(int i = 0; i < (int)eStage.Max; ++i) {
				stageStatus_[i] = new StageStatus();
			}
        } else {
            // Destroys the duplicate's whole GameObject, with every component on it.
            Destroy(gameObject);
        }
    }

    void OnDestroy() {
        // Only the registered instance clears the static, so destroying a duplicate leaves the
        // singleton in place.
        if (instance_ == this) {
            instance_ = null;
        }
    }

	public StageStatus getStageStatus(int stage)
	{
		// Valid indices run from 0 to eStage.Max-1; eStage.Max itself logs a warning and yields
		// null, and getCurrentStatus passes that null on.
		if(stage < 0 || (int)eStage.Max <= stage) {
			Debug.LogWarning("Invalid StageStatus : "+stage);
			return null;
		}

		return stageStatus_[stage];
	}

	public StageStatus getCurrentStatus()
	{
		return getStageStatus(stage_);
	}

    public void addScore (int value)
    {
        score_ += (ulong)value;
        // Capped at GlobalGameData.MaxScore, so anything added past the cap is dropped.
        if (score_ >= GlobalGameData.MaxScore) {
            score_ = GlobalGameData.MaxScore;
        }
        // Compared with the stored best score, showNewRecord runs on every call while the score is
        // above it, not only the first time.
        if (score_ > GlobalGameData.instance.m_Score)
        {
            GetComponent<StagePart>().showNewRecord();
        }
        GetComponent<StagePart>().updateScore(score_);

        ScoreEffect.Instance.LightUpScore();
    }

    public void setScore(ulong score)
    {
        // Replaces the score rather than adding to it, then follows the same cap, record and
        // display steps as addScore.
        score_ = score;
        if (score_ >= GlobalGameData.MaxScore)
        {
            score_ = GlobalGameData.MaxScore;
        }
        if (score_ > GlobalGameData.instance.m_Score)
        {
            GetComponent<StagePart>().showNewRecord();
        }
        GetComponent<StagePart>().updateScore(score_);

        ScoreEffect.Instance.LightUpScore();
    }

    public ulong getScore()
    {
        return score_;
    }

    public void addRetryNum(int value)
    {

        retryNum_ += value;
        GetComponent<StagePart>().updateRetryNum(retryNum_);
    }

    public int getRetryNum()
    {
        return retryNum_;
    }

	// ステージ番号セット
	public void reserveStageNum(eStage stage)
	{
		// Has no effect on the current stage until changeStage is called.
		nextStage_ = (int)stage;
	}

	// ステージ切り替え
	public void changeStage()
	{
		// The old stage is saved before being overwritten. Calling changeStage twice without a new
		// reservation makes previous and current equal.
		prevStage_ = stage_;
		stage_ = nextStage_;
	}

	// ステージ番号ゲット
	public eStage getStageNum()
	{
		return (eStage)stage_;
	}

	public eStage getNextStageNum()
	{
		return (eStage)nextStage_;
	}

	public eStage getPrevStageNum()
	{
		return (eStage)prevStage_;
	}

	private List<Ball>			transBalls_ = new List<Ball>();

	public void addTransBall(Ball ball)
	{
		transBalls_.Add(ball);
	}

	public void clearTransBall()
	{
		transBalls_.Clear();
	}

	public List<Ball> getTransBall()
	{
		// Returns the live list, not a copy, so callers' changes alter the stored balls.
		return transBalls_;
	}

	// リトライ回数設定
	public void setRetryNum(int num)
	{
		retryNum_ = num;
		GetComponent<StagePart>().updateRetryNum(retryNum_);
	}

	// メニュー開閉状態取得
	public bool isOpenMenu()
	{
		return bOpenMenu_;
	}

	// ダイアログ開閉状態取得
	public bool isOpenDialog()
	{
		return bOpenDialog_;
	}

	// メニュー開閉状態設定
	public void setOpenMenuFlg(bool bOpen)
	{
		bOpenMenu_ = bOpen;
	}

	// ダイアログ開閉状態設定
	public void setOpenDialogFlg(bool bOpen)
	{
		bOpenDialog_ = bOpen;
	}

	// メニューまたはダイアログ開閉状態取得
	public bool isOpenMenus()
	{
		if(bOpenMenu_ || bOpenDialog_) {
			return true;
		}

		return false;
	}

	public void setSlot(bool bPlay)
	{
		bSlot_ = bPlay;
	}

	public bool isSlot()
	{
		return bSlot_;
	}

	public bool isStage1_2()
	{
		// True only when stage Num3 is cleared and the current stage is Num1.
		if(stageStatus_[(int)eStage.Num3].clear == true && stage_ == (int)eStage.Num1	) {
			return true;
		}

		return false;
	}
}
