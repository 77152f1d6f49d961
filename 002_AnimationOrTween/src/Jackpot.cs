/*
 * Runs a pinball table's jackpot slot machine: three lamps, three shutters and three reels, plus a
 * second set of marine shutters that close over the machine. Each hitLamp call for a reel index
 * lights that lamp and opens its shutter onto a normal reel. Once all three are lit,
 * playReelPattern1 draws a result, spins the reels, stops them on angles from SlotReelPattern1
 * and, on a hit, pauses play, adds score and runs the slot's events. playReelPattern2, started
 * from outside, does the same with the hole reels and SlotReelPattern2. Both runs and the marine
 * shutter share the reservation, cancel and pause flags, and a normal run ends by closing the
 * shutters and returning the lamps to their idle animation. Nearly all waiting is done in
 * coroutines that poll iTween components, reel states and the pause counter every frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Must sit on the root of the jackpot hierarchy, because setupObjects finds every part among this
/// object's children by name.
/// </summary>
public class Jackpot : MonoBehaviour
{
    /// <summary>
    /// スロット絵柄のスロット1用
    /// </summary>
    readonly Dictionary<DataTable.eSlotPattern, float> SlotReelPattern1 = new Dictionary<DataTable.eSlotPattern, float>(){
        {DataTable.eSlotPattern.Buggy_01,           205.71428f}, 
        {DataTable.eSlotPattern.Crocodile_01,       257.14285f}, 
        {DataTable.eSlotPattern.Hancock_01,         154.2857f},
        {DataTable.eSlotPattern.Iwancov_01,         51.42857f}, 
        {DataTable.eSlotPattern.Jinbei_01,          102.85714f}, 
        {DataTable.eSlotPattern.Luffy_01,           0},
        {DataTable.eSlotPattern.Marco_01,      308.5714f},
                        };

    /// <summary>
    /// スロット絵柄のスロット2用
    /// </summary>
    readonly Dictionary<DataTable.eSlotPattern, float> SlotReelPattern2 = new Dictionary<DataTable.eSlotPattern, float>(){
        {DataTable.eSlotPattern.Ace_02,      60f},
        {DataTable.eSlotPattern.Buggy_02,           240f}, 
        {DataTable.eSlotPattern.Hancock_02,         180f}, 
        {DataTable.eSlotPattern.Jinbei_02,          120f}, 
        {DataTable.eSlotPattern.Luffy_02,           0},
        {DataTable.eSlotPattern.WhiteBeard_02,      300f},
                                    };
        
    public enum eSlotAction
    {
		Wait,				// 待機状態
        ShatterOpenAnime,
		ShatterOpen,		// シャッター開いている
        ReelRotate,         // リール回転中
        ReelSlow,           // リール徐々に減速
        ReelStop,           // リール停止
        ShatterCloseAnime,
    };

    /// <summary>
    /// Left, Center and Right share their index values with eReelTypes, so LampObj is indexed with
    /// either enum. Under is the bar that lights while a slot runs, and Num sizes the arrays.
    /// </summary>
    public enum eLampTypes
    {
        Left,
        Center,
        Right,
        Under,

        Num,
    };

    /// <summary>
    /// Num sizes every per-reel array, but setupObjects fills only indices 0 to 2 by name, so a
    /// different count needs matching children there.
    /// </summary>
    public enum eReelTypes
    {
		Left,
        Center,
        Right,

		Num,
    };

    /// <summary>
    /// 絵柄の種類。スロット1の順番と合わせること
    /// </summary>
    enum eReelPicturePattern1 
    {
        Luffy,
        Iwancov,
        Jinbei,
        Hancock,
        Buggy,
        Crocodile,
        Marco,
        Num,
    };

    /// <summary>
    /// 絵柄の種類。スロット2の順番と合わせること
    /// </summary>
    enum eReelPicturePattern2 
    {
        Luffy,
        Ace,
        Jinbei,
        Hancock,
        Buggy,
        WhiteBeard,
        Num,

    };


	// スロットの停止処理をキャンセルするフラグ
	bool bReserveReel_;
	/// <summary>
	/// Together with bReserveReel_, this blocks hitLamp. It also makes isCancelPattern1 true, so
	/// starting slot 2 makes a running slot 1 cancel itself at its next check.
	/// </summary>
	bool bReserveReal2_;
	/// <summary>
	/// Read by both runs' cancel checks and cleared when a run leaves through cancelProcess. The
	/// exception is slot 1's earliest exit, which leaves it set.
	/// </summary>
	bool bCancel_;
	/// <summary>
	/// Nesting counter for setPause: play stays paused until every setPause(true) has been matched
	/// by a setPause(false).
	/// </summary>
	int PauseCnt_;

	/// <summary>
	/// True while the marine shutters are closed or closing; hitLamp and playReelPattern2 refuse to
	/// start while it is set.
	/// </summary>
	bool bMarineShatter_;
	/// <summary>
	/// Set for the whole slot 2 run, so releasing the last pause restarts the reel loop sound even
	/// though bReserveReel_ is false.
	/// </summary>
	bool sePause;

    DataTable dataTbl_;

    /// <summary>
    /// Filled with fresh LampObject instances in setupObjects before their GameObjects are
    /// attached.
    /// </summary>
    LampObject[] LampObj = new LampObject[(int)eLampTypes.Num];
    /// <summary>
    /// Holds the JackpotLamp components that setupObjects adds to the three collision children,
    /// each told its reel index.
    /// </summary>
    JackpotLamp[] LampCol = new JackpotLamp[(int)eReelTypes.Num];
    /// <summary>
    /// An inactive normal shutter counts as open: openNormalShatter deactivates it after raising
    /// it, and closeAllNormalShatter lowers only inactive ones.
    /// </summary>
    GameObject[] ShatterObj = new GameObject[(int)eReelTypes.Num];
    /// <summary>
    /// World positions captured at setup and restored by restart.
    /// </summary>
    Vector3[] ShatterDefaultPos = new Vector3[(int)eReelTypes.Num];
    GameObject[] ShatterMarineObj = new GameObject[(int)eReelTypes.Num];
    Vector3[] ShatterMarineDefaultPos = new Vector3[(int)eReelTypes.Num];
    ReelObject[] ReelNormalObj = new ReelObject[(int)eReelTypes.Num];
    /// <summary>
    /// Reels shown by slot 2; openNormalShatter activates one of the two reel sets at a position
    /// and hides the other.
    /// </summary>
    ReelObject[] ReelHoleObj = new ReelObject[(int)eReelTypes.Num];
    /// <summary>
    /// Only index 0 is assigned, from the child named effect_00.
    /// </summary>
    GameObject[] ReelEffctObj = new GameObject[3];
    /// <summary>
    /// Lamp idle animation motion_ramp, started by setIdleLamp and stopped by cutIdleLamp.
    /// </summary>
    Animation idlingAnim;
    /// <summary>
    /// Win effect, played as motion_slot_eff on a hit.
    /// </summary>
    Animation reelEffct;
    /// <summary>
    /// True while slot 1 shows its win fanfare and events; playReelPattern2 waits on it before
    /// spinning.
    /// </summary>
    bool WaitFlag;

    // スロットキャンセル意味→cancel()参照


	public void cancel()
	{
		// Raises the flag only while a slot is reserved, so a cancel with nothing spinning is
		// dropped instead of making hitLamp ignore the next hits.
		if(bReserveReel_ || bReserveReal2_)
		{
			bCancel_ = true;
		}
	}

	/// <summary>
	/// Sets the flag unconditionally, unlike cancel(); setCancel(false) lets a caller clear it.
	/// </summary>
	public void setCancel(bool on)
	{
		bCancel_ = on;
	}

	public bool isCancel()
	{
		return bCancel_;
	}
	
	
	/// <summary>
	/// Only the 0 to 1 step pauses the shutter tweens, and only the 1 to 0 step resumes them, so
	/// nested pauses act once. Every pause-on call also fades the reel loop sound if it is playing.
	/// </summary>
	public void setPause(bool on)
	{
		if (on)
		{
			PauseCnt_++;
            if (PauseCnt_ == 1)
            {
                // ポーズ
                shatterAnimPause(true);
            }
			if (SoundPlayer.Instance.isPlaying(eAudio.SE, (int)eSEAudio.Loop2))
			{
                StartCoroutine(SoundPlayer.Instance.stop((int)eSEAudio.Loop2, eAudio.SE, false, 1f, 0f, 2f, false));
			}
		}
		else
		{
			// An unmatched setPause(false) leaves the count negative. isPause then reports false,
			// and a later setPause(true) pauses the tweens only once the count climbs back to 1.
			PauseCnt_--;
            if (PauseCnt_ == 0)
            {
                // ポーズ解除
                shatterAnimPause(false);
				// Restarts the reel loop when slot 1 is reserved and the loop isn't already
				// playing, or whenever sePause marks a slot 2 run.
				if((!SoundPlayer.Instance.isPlaying(eAudio.SE,(int)eSEAudio.Loop2) && bReserveReel_) || sePause)
				{
					SoundPlayer.Instance.playSEDefault(eSE.SE_016_reel, eSEAudio.Loop2);
				}
            }
		}
	}

	public bool isPause()
	{
		return PauseCnt_ > 0;
	}

	public int pauseCnt()
	{
		return PauseCnt_;
	}
	
	
	/// <summary>
	/// Does nothing if the shutters are already closed. closeMarineShatter sets bMarineShatter_
	/// before StartCoroutine returns, because a coroutine runs synchronously up to its first yield.
	/// </summary>
	public void enableMarineShatter()
	{
		if(bMarineShatter_)
		{
			return;
		}
		
		SoundPlayer.Instance.playSEDefault(eSE.SE_018_marine_shutter, eSEAudio.OneShot1);
		
        StartCoroutine(closeMarineShatter());
    }

	/// <summary>
	/// Clears the flag at once, so hitLamp and playReelPattern2 can start again while the marine
	/// shutters are still rising.
	/// </summary>
	public void disableMarineShatter()
	{
		if(!bMarineShatter_)
		{
			return;
		}
		
		SoundPlayer.Instance.playSEDefault(eSE.SE_018_marine_shutter, eSEAudio.OneShot1);
		
		bMarineShatter_ = false;
		
        StartCoroutine(openMarineShatter());
        
		
	}
	
	public bool isMarineShatter()
	{
		return bMarineShatter_;
	}


	/// <summary>
	/// パターン1がキャンセルかどうか
	/// </summary>
	/// <returns>true キャンセル中</returns>
	private bool isCancelPattern1()
	{
		// Slot 1 also treats a slot 2 reservation as a cancel, which lets slot 2 take over the
		// machine.
		return (bReserveReal2_ || bCancel_);
	}

	/// <summary>
	/// パターン2がキャンセルかどうか
	/// </summary>
	/// <returns>true キャンセル中</returns>
    private bool isCancelPattern2()
    {
		// Slot 2 stops only on an explicit cancel request.
		return (bCancel_);
	}



    /// <summary>
    /// Resets the run flags and destroys every iTween in the hierarchy, inactive children included,
    /// so no half-done shutter move continues on re-enable. PauseCnt_ and sePause keep their
    /// values.
    /// </summary>
    void OnDisable()
    {
		bReserveReel_ = false;
		bReserveReal2_ = false;
		bCancel_ = false;
		bMarineShatter_ = false;
		WaitFlag = false;
        foreach (iTween tween in GetComponentsInChildren<iTween>(true))
        {
            Destroy(tween);
        }
    }

    // Use this for initialization
    void Awake()
    {
        // Must be set before any reel time, fanfare time or popup position is read from dataTbl_.
        dataTbl_ = DataTable.Instance;

        // オブジェクトのセットアップ
        setupObjects();
        // restart reads the shutters, default positions and idle animation found by setupObjects,
        // so it has to come second.
        restart();

    }

    void Start()
    {
        // Looks up the character root and logs its waitFlag; the cast throws InvalidCastException
        // if that root is not a CharaMarco.
        CharaMarco marco = (CharaMarco)PinballResource.Instance.getCharaRoot(DataTable.eChara.Marco);
        Debug.Log(marco.waitFlag);
    }
    
    void Update()
    {
		// サウンドのストップが処理貯まるので、空サウンドを流してフレッシュする
		if(SoundPlayer.Instance.isPlaying(eAudio.SE, (int)eSEAudio.Loop2) && !bReserveReel_ && !bReserveReal2_)
		{
			// While the condition holds, a new stop coroutine starts every frame, so several may
			// be running until isPlaying turns false.
			StartCoroutine(SoundPlayer.Instance.stop((int)eSEAudio.Loop2, eAudio.SE, false, 1f, 0f, 2f, false));
		}
    }

    /// <summary>
    /// Returns the machine to rest: idle lamps, normal shutters shown at their stored positions,
    /// marine shutters hidden at theirs, and the reel loop sound stopped.
    /// </summary>
    public void restart()
    {
        setIdleLamp();
        for (int i = 0; i < (int)eReelTypes.Num; ++i)
        {
            ShatterObj[i].SetActiveRecursively(true);
            ShatterObj[i].transform.position = ShatterDefaultPos[i];
            ShatterMarineObj[i].SetActiveRecursively(false);
            ShatterMarineObj[i].transform.position = ShatterMarineDefaultPos[i];
        }

		StartCoroutine(SoundPlayer.Instance.stop((int)eSEAudio.Loop2, eAudio.SE, false, 1f, 0f, 2f, false));
    }

    /// <summary>
    /// Creates the lamp and reel wrappers, then binds them to children, inactive ones included, by
    /// substring match on the name. The first matching branch wins, so specific names such as
    /// ramp_left and effect_00 must stay ahead of the generic ramp and effect tests. If several
    /// children pass a generic test, the last one visited is kept.
    /// </summary>
    void setupObjects()
    {
        for (int i = 0; i < (int)eLampTypes.Num; ++i)
        {
            LampObj[i] = new LampObject();
        }

        for (int i = 0; i < (int)eReelTypes.Num; ++i)
        {
            ReelNormalObj[i] = new ReelObject();
        }
        for (int i = 0; i < (int)eReelTypes.Num; ++i)
        {
            ReelHoleObj[i] = new ReelObject();
        }
        Transform[] children = gameObject.GetComponentsInChildren<Transform>(true);
        foreach (var child in children)
        {

           if (child.name.IndexOf("ramp_left") >= 0)
            {
				LampObj[(int)eLampTypes.Left].setup(child.gameObject);
           }
			else if (child.name.IndexOf("ramp_center") >= 0)
			{
				 LampObj[(int)eLampTypes.Center].setup(child.gameObject);
			}
			else if (child.name.IndexOf("ramp_right") >= 0)
			{
				 LampObj[(int)eLampTypes.Right].setup(child.gameObject);
			}
			else if (child.name.IndexOf("ramp_under") >= 0)
			{
				 LampObj[(int)eLampTypes.Under].setup(child.gameObject);
			}
			else if (child.name.IndexOf("collision01_left") >= 0)
			{
				LampCol[0] = child.gameObject.AddComponent<JackpotLamp>();
			}
			else if (child.name.IndexOf("collision02_center") >= 0)
			{
				LampCol[1] = child.gameObject.AddComponent<JackpotLamp>();
			}
			else if (child.name.IndexOf("collision03_right") >= 0)
			{
				LampCol[2] = child.gameObject.AddComponent<JackpotLamp>();
			}
			else if (child.name.IndexOf("shatter_left") >= 0)
			{
				ShatterObj[0] = child.gameObject;
			}
			else if (child.name.IndexOf("shatter_center") >= 0)
			{
				ShatterObj[1] = child.gameObject;
			}
			else if (child.name.IndexOf("shatter_right") >= 0)
			{
				ShatterObj[2] = child.gameObject;
			}
			else if (child.name.IndexOf("shatter_marine_left") >= 0)
			{
				ShatterMarineObj[0] = child.gameObject;
			}
			else if (child.name.IndexOf("shatter_marine_center") >= 0)
			{
				ShatterMarineObj[1] = child.gameObject;
			}
			else if (child.name.IndexOf("shatter_marine_right") >= 0)
			{
				ShatterMarineObj[2] = child.gameObject;
			}
			else if (child.name.IndexOf("reel_normal_left") >= 0)
			{
                ReelNormalObj[0].obj_ = child.gameObject;
			}
			else if (child.name.IndexOf("reel_normal_center") >= 0)
			{
				 ReelNormalObj[1].obj_ = child.gameObject;
			}
			else if (child.name.IndexOf("reel_normal_right") >= 0)
			{
				 ReelNormalObj[2].obj_ = child.gameObject;
			}
			else if (child.name.IndexOf("reel_hole_left") >= 0)
			{
				 ReelHoleObj[0].obj_ = child.gameObject;
			}
			else if (child.name.IndexOf("reel_hole_center") >= 0)
			{
				 ReelHoleObj[1].obj_ = child.gameObject;
			}
			else if (child.name.IndexOf("reel_hole_right") >= 0)
			{
				 ReelHoleObj[2].obj_ = child.gameObject;
            }
            else if(child.name.IndexOf("ramp") >= 0)
            {
                idlingAnim = child.gameObject.animation;
            }
            else if (child.name.IndexOf("effect_00") >= 0)
            {
                ReelEffctObj[0] = child.gameObject;
            }
            else if (child.name.IndexOf("effect") >= 0)
            {
                reelEffct = child.gameObject.animation;
            }
        }

        // Every shutter and marine shutter must have been found, or these reads throw
        // NullReferenceException.
        for (int i = 0; i < (int)eReelTypes.Num; ++i)
        {
            ShatterDefaultPos[i] = ShatterObj[i].transform.position; // 扉の位置
            ShatterMarineDefaultPos[i] = ShatterMarineObj[i].transform.position; // 扉の位置
        }

        // All three collision children must exist, and each gets this component and its reel
        // index.
        for (int i = 0; i < (int)eReelTypes.Num; ++i)
        {
            LampCol[i].setup(this, (eReelTypes)i);
        }
    }


    /// <summary>
    /// iTween adds a component to the object for a running tween and destroys it when the tween
    /// ends, so no component means the shutter is still.
    /// </summary>
    bool isStopShatterAnim(eReelTypes type)
    {
        return (ShatterObj[(int)type].GetComponent<iTween>() == null);
    }

    void shatterAnimPause(bool pause)
    {
        for (int i = 0; i < (int)eReelTypes.Num; i++)
        {
            // A shutter that is not tweening is skipped; the others are still paused or resumed.
            if (isStopShatterAnim((eReelTypes)i))
            {
                continue;
            }

            if (pause)
            {
                iTween.Pause(ShatterObj[i]);
            }
            else
            {
                iTween.Resume(ShatterObj[i]);
            }
        }
    }

    /// <summary>
    /// True only when none of the three normal shutters has a tween running.
    /// </summary>
    bool isAllStopShatterAnim()
    {
        for (int i = 0; i < (int)eReelTypes.Num; i++)
        {
            if (!isStopShatterAnim((eReelTypes)i))
            {
                return false;
            }
        }
        return true;
    }
	
	/// <summary>
	/// Same test for the marine shutters, public so callers can wait for them to settle.
	/// </summary>
	public bool isStopMarineShatterAnim()
	{
		for (int i = 0; i < (int)eReelTypes.Num; i++)
		{
			if(ShatterMarineObj[i].GetComponent<iTween>())
			{
				return false;
			}
		}
		return true;
	}

    /// <summary>
    /// Reel state lives in the lamp objects, indexed by the reel enum's value.
    /// </summary>
    public bool isIdlingReel(eReelTypes type)
    {
        return LampObj[(int)type].isIdling();
    }

    void allIdlingReel()
    {
        for (int i = 0; i < (int)eReelTypes.Num; i++)
        {
            LampObj[i].setIdling();
        }
    }

    public bool isActiveReel(eReelTypes type)
    {
        return LampObj[(int)type].isActive();
    }

    void activeReel(eReelTypes type)
    {
        LampObj[(int)type].setActive();
    }

    /// <summary>
    /// Becomes true once all three reel lamps are active; hitLamp uses this to start slot 1.
    /// </summary>
    bool isAllReelActive()
    {
        for (int i = 0; i < (int)eReelTypes.Num; i++)
        {
            if (!isActiveReel((eReelTypes)i))
            {
                return false;
            }
        }
        return true;
    }

    void showLamp(eLampTypes type, bool show)
    {
        LampObj[(int)type].show(show);
    }

    bool isShowLamp(eLampTypes type)
    {
        return LampObj[(int)type].isShow();
    }

    /// <summary>
    /// The bar is the Under lamp.
    /// </summary>
    void showBar(bool show)
    {
        LampObj[(int)eLampTypes.Under].show(show);
    }

    bool isShowBar()
    {
        return LampObj[(int)eLampTypes.Under].isShow();
    }

    void showAllLamp(bool show)
    {
        for (int i = 0; i < (int)eLampTypes.Num; ++i)
        {
            showLamp((eLampTypes)i, show);
        }
    }

    bool isAllDeactiveReelLamp()
    {
        for (int i = 0; i < (int)eReelTypes.Num; ++i)
        {
            if (LampObj[i].isActive())
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Handles a hit on one of the three lamp colliders, where n is a reel index. Hits are ignored
    /// while either slot is reserved, a cancel is pending or the marine shutters are closed.
    /// </summary>
    public void hitLamp(int n)
    {
        if (bReserveReel_)
        {
            return;
        }

        if (bReserveReal2_)
        {
            return;
        }

		if(bCancel_)
		{
			return;
		}
		
		if (bMarineShatter_)
        {
            return;
        }

        // Blanks the lamps only on the first hit after idling, because cutIdleLamp acts only while
        // the idle animation is playing.
        cutIdleLamp();

		// A repeat hit on an already active reel changes nothing here.
		if (isIdlingReel((eReelTypes)n))
		{
			activeReel((eReelTypes)n);
			showLamp((eLampTypes)n, true);
			SoundPlayer.Instance.playSEDefault(eSE.SE_019_lamp, eSEAudio.OneShot1);
            StartCoroutine(openNormalShatter((eReelTypes)n,false));
		}

        // Example: hits on 0, 2 and 1 light each lamp in turn, and the third makes all three
        // active. playReelPattern1 sets bReserveReel_ (or bCancel_) before its first yield, so
        // later hits return at the top.
        if (isAllReelActive())
        {
            // The bonus comes from the jackpot object's score data and is passed through to the
            // win sequence.
            int add_score = DataTable.Instance.getObjectData(DataTable.eObject.Jackpot).ScoreData.BonusScore;
            StartCoroutine(playReelPattern1(add_score));
        }
    }

    /// <summary>
    /// シャッターを開けてから、リールを表示する
    /// </summary>
    /// <param name="type">左ランプorセンターランプorライトランプ</param>
    /// <returns></returns>
    IEnumerator openNormalShatter(eReelTypes type, bool hole)
    {
        // An inactive shutter is already open, so its reels are left as they are.
        if (!ShatterObj[(int)type].active)
        {
            yield break;
        }

        // Slot 2 path: swaps in the hole reel, turned to the 0-degree face.
        if (hole)
        {
            ReelHoleObj[(int)type].obj_.SetActiveRecursively(true);
            ReelNormalObj[(int)type].obj_.SetActiveRecursively(false);

            Vector3 init_angle = new Vector3(SlotReelPattern2[DataTable.eSlotPattern.Luffy_02], 0.0f, 0.0f);
            ReelHoleObj[(int)type].obj_.transform.eulerAngles = init_angle;
        }
        else
        {
            ReelNormalObj[(int)type].obj_.SetActiveRecursively(true);

            // Each normal reel starts on a fixed face: left at 0, center at 102.857 and right at
            // 51.429 degrees.
            Vector3 init_angle = new Vector3();
            // リールパターンチェンジ
            if (type == eReelTypes.Left)
            {
                init_angle = new Vector3(SlotReelPattern1[DataTable.eSlotPattern.Luffy_01], 0.0f, 0.0f);
                ReelNormalObj[(int)type].obj_.transform.eulerAngles = init_angle;
            }
            if (type == eReelTypes.Center)
            {
                init_angle = new Vector3(SlotReelPattern1[DataTable.eSlotPattern.Jinbei_01], 0.0f, 0.0f);
                ReelNormalObj[(int)type].obj_.transform.eulerAngles = init_angle;
            }
            if (type == eReelTypes.Right)
            {
                init_angle = new Vector3(SlotReelPattern1[DataTable.eSlotPattern.Iwancov_01], 0.0f, 0.0f);
                ReelNormalObj[(int)type].obj_.transform.eulerAngles = init_angle;
            }

            ReelHoleObj[(int)type].obj_.SetActiveRecursively(false);
        }


        // Raises the shutter 6 units in local y over 1 second and then hides it. It keeps that
        // raised position, which closeAllNormalShatter relies on when it lowers it by 6.
        iTween.MoveTo(ShatterObj[(int)type], iTween.Hash("y", ShatterObj[(int)type].transform.localPosition.y + 6.0f,
                                                             "time", 1.0f,
                                                             "isLocal", true
                                                             ));
        while (!isStopShatterAnim(type))
        {
            yield return null;
        }
        ShatterObj[(int)type].SetActiveRecursively(false);
    }


    /// <summary>
    /// Waits for any shutter move, skips one more frame, then lowers every open (inactive) shutter
    /// by 6 units and waits for those moves to end.
    /// </summary>
    IEnumerator closeAllNormalShatter()
    {
        while (!isAllStopShatterAnim())
        {
            yield return null;
        }

        

        yield return null;

        for (int i = 0; i < (int)eReelTypes.Num; ++i)
        {
            if (!ShatterObj[i].active)
            {
                ShatterObj[i].SetActiveRecursively(true);

                iTween.MoveTo(ShatterObj[i], iTween.Hash("y", ShatterObj[i].transform.localPosition.y - 6.0f,
                                                                   "time", 1.0f,
                                                                   "isLocal", true
                                                                   ));
            }
        }


        while (!isAllStopShatterAnim())
        {
            yield return null;
        }

       
    }
	
	/// <summary>
	/// After any earlier marine move ends, raises the visible marine shutters 6 units over 1
	/// second, then hides each one once its move is over.
	/// </summary>
	IEnumerator openMarineShatter()
	{
		// アニメーション待ち
		for (int i = 0; i < (int)eReelTypes.Num; ++i)
        {
			while(ShatterMarineObj[i].GetComponent<iTween>())
			{
				yield return null;
			}
		}
		
		for (int i = 0; i < (int)eReelTypes.Num; ++i)
        {
            if (ShatterMarineObj[i].active)
            {
                iTween.MoveTo(ShatterMarineObj[i],
                              iTween.Hash("y", ShatterMarineObj[i].transform.localPosition.y + 6.0f,
                                          "time", 1.0f,
                                          "isLocal", true));
            }
		}
		
		// アニメーション待ち
		for (int i = 0; i < (int)eReelTypes.Num; ++i)
        {
			while(ShatterMarineObj[i].GetComponent<iTween>())
			{
				yield return null;
			}
			ShatterMarineObj[i].SetActiveRecursively(false);
		}
        
	}
	
	
	/// <summary>
	/// Sets bMarineShatter_ and cancels any reserved slot. Each hidden marine shutter is then
	/// placed 6 units above its stored position and lowered into place over 1 second.
	/// </summary>
	IEnumerator closeMarineShatter()
	{
		bMarineShatter_ = true;
        if (bReserveReel_ || bReserveReal2_)
        {
            bCancel_ = true;
        }

		// アニメーション待ち
		for (int i = 0; i < (int)eReelTypes.Num; ++i)
        {
			while(ShatterMarineObj[i].GetComponent<iTween>())
			{
				yield return null;
			}
		}
		
		for (int i = 0; i < (int)eReelTypes.Num; ++i)
        {
            if (!ShatterMarineObj[i].active)
            {
                ShatterMarineObj[i].SetActiveRecursively(true);
				
				ShatterMarineObj[i].transform.position = new Vector3(ShatterMarineDefaultPos[i].x,
							                                    ShatterMarineDefaultPos[i].y + 6.0f,
							                                    ShatterMarineDefaultPos[i].z);
				
                iTween.MoveTo(ShatterMarineObj[i],
                              iTween.Hash("y", ShatterMarineObj[i].transform.localPosition.y - 6.0f,
                                          "time", 1.0f,
                                          "isLocal", true));
            }
		}
		
		// アニメーション待ち
		for (int i = 0; i < (int)eReelTypes.Num; ++i)
        {
			while(ShatterMarineObj[i].GetComponent<iTween>())
			{
				yield return null;
			}
		}
	}



    
    /// <summary>
    /// Shows marine shutter 0, raises it 6 units in 0.1 second, resets it to 6 above its stored
    /// position and lowers it 6 in 0.1 second, waiting out each move. The shutter is left visible.
    /// </summary>
    public IEnumerator cache()
    {
        ShatterMarineObj[0].SetActiveRecursively(true);

        iTween.MoveTo(ShatterMarineObj[0],
                      iTween.Hash("y", ShatterMarineObj[0].transform.localPosition.y + 6.0f,
                                  "time", 0.1f,
                                  "isLocal", true));


        while (ShatterMarineObj[0].GetComponent<iTween>())
        {
            yield return null;
        }

        ShatterMarineObj[0].transform.position = new Vector3(ShatterMarineDefaultPos[0].x,
                                                    ShatterMarineDefaultPos[0].y + 6.0f,
                                                    ShatterMarineDefaultPos[0].z);

        iTween.MoveTo(ShatterMarineObj[0],
                      iTween.Hash("y", ShatterMarineObj[0].transform.localPosition.y - 6.0f,
                                  "time", 0.1f,
                                  "isLocal", true));

        while (ShatterMarineObj[0].GetComponent<iTween>())
        {
            yield return null;
        }

    }

    /// <summary>
    /// ジャックポットスロット1のリールを行う
    /// </summary>
    /// <param name="add_score">追加スコア</param>
    /// <returns></returns>
    IEnumerator playReelPattern1(int add_score)
    {
		// キャンセル判定
		if(isCancelPattern1())
		{
			// On this exit before reserving, bCancel_ is set rather than cleared, so hitLamp keeps
			// returning until the flag is cleared elsewhere.
			yield return StartCoroutine(cancelProcess());
			bCancel_ = true;
			yield break;
		}

        showBar(true); // 舞台照明点灯

        // このフラグを立てると、他の箱に入れなくなる
		bReserveReel_ = true;

        // Waits for the shutters opened by hitLamp to finish rising.
        while (!isAllStopShatterAnim())
        {
            yield return null;
        }

		// キャンセル判定
		if(isCancelPattern1())
		{
			yield return StartCoroutine(cancelProcess());
			bReserveReel_ = false;
			bCancel_ = false;
			yield break;
		}

        // false selects the slot 1 lottery; Invalid means a miss, and the debug menu can force a
        // result.
        DataTable.eSlotPattern pattern = DataTable.Instance.getSlotLotteryResult(false);

        // スロットを固定にできる
        if (DebugMenuSlot.isUseForce1())
        {
            pattern = DebugMenuSlot.ForceSlotPattern1;
        }
		
		// On a hit, all three reels share the drawn pattern.
		DataTable.eSlotPattern[] pattern_array = new DataTable.eSlotPattern[(int)eReelTypes.Num];
		
		for(int i = 0; i < (int)eReelTypes.Num; ++i)
		{
			pattern_array[i] = pattern;
		}
		
		// はずれの場合は、その表示をする
        if (pattern == DataTable.eSlotPattern.Invalid)
        {
            // Builds a miss. The left reel takes a random slot 1 face, which is then removed from
            // the list, so center and right can't both match it and no three-of-a-kind appears.
            // Enum values 0 to Pattern01_Num-1 must all be keys of SlotReelPattern1.
            var miss_list = new List<DataTable.eSlotPattern>();
            for (int i = 0; i < (int)DataTable.eSlotPattern.Pattern01_Num;++i )
            {
                miss_list.Add((DataTable.eSlotPattern)i);
            }
            int sel = Random.Range(0, miss_list.Count);
            pattern_array[0] = miss_list[sel];

            miss_list.Remove(miss_list[sel]);

            sel = Random.Range(0, miss_list.Count);

            // A coin flip picks whether center or right gets sel. The other reel is drawn freely
            // from the same list, so those two may match each other.
            if (Random.Range(0, 2) == 0)
            {
                pattern_array[1] = miss_list[sel];
                pattern_array[2] = miss_list[Random.Range(0, miss_list.Count)];
            }
            else
            {
                pattern_array[2] = miss_list[sel];
                pattern_array[1] = miss_list[Random.Range(0, miss_list.Count)];
            }
        }
		
		// 回転の結果を決定済み
		
		// 回転を開始
		for (int i = 0; i < (int)eReelTypes.Num;++i)
		{
            // SlotReelPattern1 places seven faces 360/7 ≈ 51.43 degrees apart in
            // eReelPicturePattern1 order, so index k sits at k × 51.43 (Jinbei_01, index 2, at
            // 102.857). A pattern missing from the table throws KeyNotFoundException here.
            float target_angle_x = SlotReelPattern1[pattern_array[i]];
            Vector3 target = new Vector3(target_angle_x, 0f, 0f);
			StartCoroutine(reel(ReelNormalObj[i],target, target_angle_x));
		}
        

        // While paused, the loop isn't started; setPause(false) starts it later because
        // bReserveReel_ is now set.
        if (!isPause() && !SoundPlayer.Instance.isPlaying(eAudio.SE, (int)eSEAudio.Loop2))
        {
            SoundPlayer.Instance.playSEDefault(eSE.SE_016_reel,eSEAudio.Loop2);
        }


        // Minimum spin time in seconds; time spent paused doesn't count toward it.
        float wait_time = dataTbl_.Event.getReelTime_Normal();

        // リールが止まるまで
        while (wait_time >= 0f)
        {
            while (isPause())
            {
                yield return null;
            }

			// On cancel, the reels are set to Stop so their coroutines snap to target and end.
			if(isCancelPattern1())
			{
				yield return StartCoroutine(cancelProcess());
				foreach (var ro in ReelNormalObj)
				{
					ro.action_ = ReelObject.eReelAction.Stop;
				}
				bReserveReel_ = false;
				bCancel_ = false;
				yield break;
			}
			
            wait_time -= Time.deltaTime;
            yield return null;
        }

        CharaMarco marco = (CharaMarco)PinballResource.Instance.getCharaRoot(DataTable.eChara.Marco);
        // Keeps the reels spinning while the character's waitFlag is set.
        while (marco.waitFlag)
        {
			if(isCancelPattern1())
			{
				yield return StartCoroutine(cancelProcess());
				foreach (var ro in ReelNormalObj)
				{
					ro.action_ = ReelObject.eReelAction.Stop;
				}
				bReserveReel_ = false;
				bCancel_ = false;
				yield break;
			}
            yield return null;
        }


        eStage nowStage = PinballParameter.Instance.getStageNum();
        // Also waits, one by one, until no Spring on the current stage is active.
        Spring[] springs = PinballResource.Instance.getStage(nowStage).GetComponentsInChildren<Spring>(true);
        foreach (var spring in springs)
        {
            while (spring.isActive())
            {
                yield return null;
            }

        }

        // 画面が動かなくなるまで
        foreach (var ro in ReelNormalObj)
        {
            // Stops the reels in turn, waiting out any pause between them.
            ro.action_ = ReelObject.eReelAction.Stop;
            while (isPause())
            {
                yield return null;
            }
            
        }

        // リールが止まるまで
        foreach (var ro in ReelNormalObj)
        {
            // reel() sets Wait once a reel has snapped to its target.
            while (ro.action_ != ReelObject.eReelAction.Wait)
            {
                yield return null;
            }
        }

		// キャンセル判定
		if(isCancelPattern1())
		{
			yield return StartCoroutine(cancelProcess());
			bReserveReel_ = false;
			bCancel_ = false;
			yield break;
		}


        // はずれる余地があるかどうか
        // パターンがマッチした場合
        if (pattern != DataTable.eSlotPattern.Invalid)
        {
                // Marks the slot win in PinballParameter until the events finish.
                PinballParameter.Instance.setSlot(true);
                // ターゲパターン処理
                // 次の作業のウェイト
                yield return StartCoroutine(PinballUtility.Instance.waitFreeOperate());

                // Input is blocked and play paused while the win is shown; both are undone after
                // the events.
                Input.enable = false;
                PinballUtility.Instance.allPause(true);
                if (!reelEffct.isPlaying) { reelEffct.Play("motion_slot_eff"); }
                PinballParameter.Instance.addScore(add_score);
                ScoreEffect.Instance.GetMiniScore(gameObject, add_score, dataTbl_.Event.getSlotScorePopupPos(), true);
                // Keeps a slot 2 run from spinning until this win sequence ends.
                WaitFlag = true;
                // 当たり時の音（仮）
                SoundPlayer.Instance.playSEDefault(eSE.JINGLE_002_slot_hit, eSEAudio.OneShot1); // ラップ

                yield return StartCoroutine(playFanfare(dataTbl_.Event.getFanfareTime_Normal()));

                // どのイベントが当たったか決まる
                SlotEventInfo slot_info = dataTbl_.Event.getSlotEvent(pattern);

               
                // The drawn pattern selects which event set plays; trophies are checked only on
                // slot 1 wins.
                EventItems events = StageEventDatabase.Instance.getEvents(slot_info.EventKey);
                SlotTrophyCheck(pattern);

                yield return StartCoroutine(EventPlayer.Instance.startAutoEvent(events.getEvents()));

                
                Input.enable = true;
                PinballUtility.Instance.allPause(false);

                WaitFlag = false;
                PinballParameter.Instance.setSlot(false);
				
				// キャンセル判定
				if(isCancelPattern1())
				{
					yield return StartCoroutine(cancelProcess());
					bReserveReel_ = false;
					bCancel_ = false;
			        yield break;
				}
        }

		// キャンセル判定
		if(isCancelPattern1())
		{
			yield return StartCoroutine(cancelProcess());
			bReserveReel_ = false;
			bCancel_ = false;
			yield break;
		}

        while (isPause())
        {
            yield return null;
        }

        // The loop sound's fade runs as an EventPlayer coroutine, so it doesn't belong to this
        // object's coroutines.
        EventPlayer.Instance.StartCoroutine(SoundPlayer.Instance.stop((int)eSEAudio.Loop2, eAudio.SE, false, 1f, 0f, 2f, true));
        // The shutters close fully before the lamps return to idle.
        yield return StartCoroutine(closeAllNormalShatter());

		// キャンセル判定
		if(isCancelPattern1())
		{
			yield return StartCoroutine(cancelProcess());
			bReserveReel_ = false;
			bCancel_ = false;
			yield break;
		}

        setIdleLamp();

		// Released here on the normal path; each cancel exit clears it too.
		bReserveReel_ = false;
	}

    /// <summary>
    /// ジャックポットスロット2のリールを行う
    /// </summary>
    /// <param name="add_score">追加スコア</param>
    /// <returns></returns>
    public IEnumerator playReelPattern2(int add_score)
    {

        // Only one slot 2 run at a time, and none while the marine shutters are closed.
        if (bReserveReal2_)
        {
            yield break;
        }

		if(bMarineShatter_)
		{
			yield break;
		}

        // Reserving makes a running slot 1 cancel at its next check and blocks hitLamp.
        bReserveReal2_ = true;
		sePause = true;

        // Lights the three reel lamps for the slot 2 run.
        cutIdleLamp();

        for (int i = 0; i < (int)eReelTypes.Num; ++i)
        {
            showLamp((eLampTypes)i, true);
        }


        // Closes any shutters slot 1 left open before the hole reels are shown.
        yield return StartCoroutine(closeAllNormalShatter());

        while (WaitFlag)
        {
            Debug.Log("waitflag"+ WaitFlag);
            yield return null;
 
        }

		// キャンセル判定
		if(isCancelPattern2())
		{
			yield return StartCoroutine(cancelProcess());
			bReserveReal2_ = false;
			sePause = false;
			bCancel_ = false;
			yield break;
		}

		if(isCancelPattern2())
		{
			yield return StartCoroutine(cancelProcess());
			bReserveReal2_ = false;
			sePause = false;
			bCancel_ = false;
			yield break;
		}

        showBar(true); // 舞台照明点灯

        // スロットの設定を行う
        DataTable.eSlotPattern pattern = DataTable.Instance.getSlotLotteryResult(true);

        // true selects the slot 2 lottery; the debug menu can force a result.
        if (DebugMenuSlot.isUseForce2())
        {
            pattern = DebugMenuSlot.ForceSlotPattern2;
        }
		
        // Short 0.1 second delay before the reels start.
        float wait_time = 0.1f;

        while (wait_time >= 0f)
        {
            wait_time -= Time.deltaTime;
            yield return null;
        }
		
		// キャンセル判定
		if(isCancelPattern2())
		{
			yield return StartCoroutine(cancelProcess());
			bReserveReal2_ = false;
			sePause = false;
			bCancel_ = false;
			yield break;
		}


        if (!isPause() &&
            !SoundPlayer.Instance.isPlaying(eAudio.SE, (int)eSEAudio.Loop2))
        {
            SoundPlayer.Instance.playSEDefault(eSE.SE_016_reel, eSEAudio.Loop2);
        }
		
		for (int i = 0; i < (int)eReelTypes.Num; ++i)
		{
			// Each shutter, closed above, is raised with its hole reel swapped in at the 0-degree
			// face.
			StartCoroutine(openNormalShatter((eReelTypes)i,true));
		}


		// 回転を開始
		for (int i = 0; i < (int)eReelTypes.Num; ++i)
		{
            // All three hole reels stop on the won face; a miss stops them on three different faces.
            float target_angle_x = SlotReelPattern2[pattern == DataTable.eSlotPattern.Invalid ? DataTable.eSlotPattern.Ace_02 + i : pattern];
            // SlotReelPattern2 spaces six faces 60 degrees apart in eReelPicturePattern2 order, so
            // index 3 sits at 180.
            Vector3 target = new Vector3(target_angle_x, 0f, 0f);
            StartCoroutine(reel(ReelHoleObj[i], target, target_angle_x));
		}

        // Spin time starts counting only after the shutters finish rising.
        while (!isAllStopShatterAnim())
        {
            yield return null;
        }


		// キャンセル判定
		if(isCancelPattern2())
		{
			yield return StartCoroutine(cancelProcess());
			foreach (var ro in ReelHoleObj)
			{
				ro.action_ = ReelObject.eReelAction.Stop;
			}

			bReserveReal2_ = false;
			sePause = false;
			bCancel_ = false;
			yield break;
		}


        // Slot 2 uses the hole reel time.
        wait_time = dataTbl_.Event.getReelTime_Hole();

        while (wait_time >= 0f)
        {
            while (isPause())
            {
                yield return null;
            }

			if(isCancelPattern2())
			{
				yield return StartCoroutine(cancelProcess());
				foreach (var ro in ReelHoleObj)
				{
					ro.action_ = ReelObject.eReelAction.Stop;
				}

				bReserveReal2_ = false;
				sePause = false;
				bCancel_ = false;
				yield break;
			}
			
            wait_time -= Time.deltaTime;
            yield return null;
        }

        CharaMarco marco = (CharaMarco)PinballResource.Instance.getCharaRoot(DataTable.eChara.Marco);
        while (marco.waitFlag)
        {
            if (isCancelPattern2())
            {
                yield return StartCoroutine(cancelProcess());
                foreach (var ro in ReelHoleObj)
                {
                    ro.action_ = ReelObject.eReelAction.Stop;
                }

                bReserveReal2_ = false;
                sePause = false;
                bCancel_ = false;
                yield break;
            }
            yield return null;
        }

        // 画面が動かなくなるまで
        foreach (var ro in ReelHoleObj)
        {
            ro.action_ = ReelObject.eReelAction.Stop;
        }

        // リールが止まるまで
        foreach (var ro in ReelHoleObj)
        {
            while (ro.action_ != ReelObject.eReelAction.Wait)
            {
				// Unlike slot 1, cancel is also checked while waiting for each reel to settle.
				if(isCancelPattern2())
				{
					yield return StartCoroutine(cancelProcess());
					bReserveReal2_ = false;
					sePause = false;
					bCancel_ = false;
					yield break;
				}

                yield return null;
            }
        }

        // はずれる余地があるかどうか
        // パターンがマッチした場合
		if (pattern != DataTable.eSlotPattern.Invalid)
        {         
                // 次の作業のウェイト
                yield return StartCoroutine(PinballUtility.Instance.waitFreeOperate());

                // Same win sequence as slot 1, but without the slot flag, WaitFlag or the trophy
                // check.
                Input.enable = false;
                PinballUtility.Instance.allPause(true);
                if (!reelEffct.isPlaying) { reelEffct.Play("motion_slot_eff"); }
                PinballParameter.Instance.addScore(add_score);
                ScoreEffect.Instance.GetMiniScore(gameObject, add_score, dataTbl_.Event.getSlotScorePopupPos(), true);

                // 当たり時の音（仮）
				SoundPlayer.Instance.playSEDefault(eSE.JINGLE_002_slot_hit, eSEAudio.OneShot1); // ラップ


                yield return StartCoroutine(playFanfare(dataTbl_.Event.getFanfareTime_Hole()));

                // どのイベントが当たったか決まる
                SlotEventInfo slot_info = dataTbl_.Event.getSlotEvent(pattern);


                EventItems events = StageEventDatabase.Instance.getEvents(slot_info.EventKey);
                yield return StartCoroutine(EventPlayer.Instance.startAutoEvent(events.getEvents()));
				

                Input.enable = true;
                PinballUtility.Instance.allPause(false);
				// Cleared once the events end, so a later unpause no longer restarts the reel loop
				// for this run.
				sePause = false;
				
				// キャンセル判定
				if(isCancelPattern2())
				{
					yield return StartCoroutine(cancelProcess());
					bReserveReal2_ = false;
					sePause = false;
					bCancel_ = false;
					yield break;
				}
        }
        

        while (isPause())
        {
            yield return null;
        }

        
        EventPlayer.Instance.StartCoroutine(SoundPlayer.Instance.stop((int)eSEAudio.Loop2, eAudio.SE, false, 1f, 0f, 2f, true));

        yield return StartCoroutine(closeAllNormalShatter());

		// キャンセル判定
		if(isCancelPattern2())
		{
			yield return StartCoroutine(cancelProcess());
			bReserveReal2_ = false;
			sePause = false;
			bCancel_ = false;
			yield break;
		}

        

        setIdleLamp();

		// Released on the normal path; the cancel exits clear both flags too.
		bReserveReal2_ = false;
		sePause = false;
    }

    /// <summary>
    /// リールを回転させる
    /// </summary>
    /// <param name="reel">リールを示すインスタンス</param>
    /// <param name="target_vec">止まるべきベクトル</param>
    /// <param name="stop_angle_x">止まる近くの角度</param>
    /// <returns></returns>
    IEnumerator reel(ReelObject reel, Vector3 target_vec, float stop_angle_x)
    {
        // Speed is in degrees per frame and negative. It starts at -0.01 and grows by -deltaTime
        // each frame up to -0.3; at 60 fps that takes about 18 frames (0.29 / 0.0167).
        const float start_speed = -0.01f;
        const float max_speed = -0.3f;
        float move_angle = start_speed;
        // Reel means spinning; the slot runs later set Stop, and this coroutine answers by setting
        // Wait.
        reel.action_ = ReelObject.eReelAction.Reel;

        bool spinning = true;
        while (spinning)
        {
            // 一時停止
            if (isPause())
            {
                // While paused, the reel holds its angle and its speed.
                while (isPause())
                {
                    yield return null;
                }
            }


            // Turns the reel about the x axis by move_angle degrees.
            reel.obj_.transform.RotateAround(new Vector3(1, 0, 0), move_angle);
            move_angle -= Time.deltaTime;
            move_angle = Mathf.Clamp(move_angle, max_speed, 0f);

            if (reel.action_ == ReelObject.eReelAction.Stop)
            {
                const float STOP_IGNORE_RAE = 10f;
                float now_x = reel.obj_.transform.eulerAngles.x;
                // When this test passes, the reel snaps straight to its target, because Slerp with
                // t = 1 returns the target rotation itself.
                if (stop_angle_x - STOP_IGNORE_RAE < now_x ||
                    now_x < stop_angle_x + STOP_IGNORE_RAE)
                {
                    Quaternion target = Quaternion.Euler(target_vec);
                    reel.obj_.transform.rotation = Quaternion.Slerp(reel.obj_.transform.rotation, target, 1.0f);
                    reel.action_ = ReelObject.eReelAction.Wait;
                    spinning = false;
                }

            }


            yield return null;
        }

    }

    /// <summary>
    /// スロットのキャンセルをする
    /// </summary>
    /// <returns></returns>
    IEnumerator cancelProcess()
    {

        

        // Skips one frame, then runs the loop sound stop on EventPlayer and waits for it.
        yield return null;
        yield return EventPlayer.Instance.StartCoroutine(SoundPlayer.Instance.stop((int)eSEAudio.Loop2, eAudio.SE, false, 1f, 0f, 2f, false));

        // Closes the shutters and restores the idle lamps only if no shutter is moving at this
        // moment; otherwise it just waits for the moves to end.
        if (isAllStopShatterAnim()) // 既に開いている場合は、閉める必要がある
        {

           
            yield return StartCoroutine(closeAllNormalShatter());
            setIdleLamp();
        }

        while (!isAllStopShatterAnim())
        {
            yield return null;
        }


    }
    /// <summary>
    /// Idle animation on, all four lamps shown, and the three reel lamps reset to idling so hitLamp
    /// can activate them again.
    /// </summary>
    void setIdleLamp()
    {
        if (!idlingAnim.isPlaying)
        {
            idlingAnim.Play("motion_ramp");
        }
        showAllLamp(true);
        allIdlingReel();
    }
    /// <summary>
    /// Acts only while the idle animation plays, so repeated calls don't hide lamps lit after the
    /// first.
    /// </summary>
    void cutIdleLamp()
    {
        if (idlingAnim.isPlaying)
        {
            idlingAnim.Stop("motion_ramp");
            showAllLamp(false);
        }
    }

    /// <summary>
    /// 当たり時の演出
    /// </summary>
    /// <returns></returns>
    IEnumerator playFanfare(float time)
    {
        // Blinks the bar and the three reel lamps for time seconds, toggling each time the
        // accumulated frame time passes 0.07 seconds.
        float playing_time_sec = time;
        #region //--- 当たり時のイベントを行う ---//
        const float POSSIBLE_SWITCH_TIME = 0.07f;
        float switch_time = 0f;
        while (playing_time_sec > 0f)
        {
            switch_time += Time.deltaTime;
            if (switch_time > POSSIBLE_SWITCH_TIME)
            {
                // Subtracting keeps the remainder so the blink rate doesn't drift: at 60 fps the
                // fifth frame reaches 0.083, toggles, and carries 0.013 over.
                switch_time -= POSSIBLE_SWITCH_TIME;
                showBar(!isShowBar());
                // Indices below Under are Left, Center and Right.
                for (int i = 0; i < (int)eLampTypes.Under; ++i)
                {
                    showLamp((eLampTypes)i, !isShowLamp((eLampTypes)i));
                }
            }


            playing_time_sec -= Time.deltaTime;
            yield return null;
        }
        #endregion

		// The three reel lamps are left on unless a cancel is pending; the bar keeps the state its
		// last toggle gave it.
		for (int i = 0; i < (int)eLampTypes.Under; ++i)
        {
            showLamp((eLampTypes)i, !bCancel_);
        }
    }

    /// <summary>
    /// Awards one trophy per slot 1 winning pattern; any other value, slot 2 patterns included,
    /// awards none.
    /// </summary>
    void SlotTrophyCheck( DataTable.eSlotPattern pat )
    {

        Debug.Log(pat);
        switch (pat)
        {
            case DataTable.eSlotPattern.Luffy_01:
                GlobalGameData.SetTrophyInGame(GlobalGameData.TrophyType.No_07);
                break;
            case DataTable.eSlotPattern.Iwancov_01:
                GlobalGameData.SetTrophyInGame(GlobalGameData.TrophyType.No_08);
                break;
            case DataTable.eSlotPattern.Jinbei_01:
                GlobalGameData.SetTrophyInGame(GlobalGameData.TrophyType.No_09);
                break;
            case DataTable.eSlotPattern.Hancock_01:
                GlobalGameData.SetTrophyInGame(GlobalGameData.TrophyType.No_10);
                break;
            case DataTable.eSlotPattern.Buggy_01:
                GlobalGameData.SetTrophyInGame(GlobalGameData.TrophyType.No_11);
                break;
            case DataTable.eSlotPattern.Crocodile_01:
                GlobalGameData.SetTrophyInGame(GlobalGameData.TrophyType.No_12);
                break;    
            // Marco_01 is used as a slot 1 face, at 308.57 degrees in the reel table.
            case DataTable.eSlotPattern.Marco_01:
                GlobalGameData.SetTrophyInGame(GlobalGameData.TrophyType.No_13);
                break;
            default:
                break;
        }
    }
}
