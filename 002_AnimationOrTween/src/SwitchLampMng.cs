/*
 * Keeps, for each stage, the set of SwitchLamp objects found under it, and awards a bonus when all
 * of a stage's lamps are lit. A lamp counts as lit when its renderer is enabled, so no other lamp
 * state is stored. setEnable changes one lamp, and when that turn-on completes the set,
 * allLightingEvent adds the stage's lamp score, shows a bonus popup at that lamp and plays a
 * sound. It then turns every lamp of the current stage off so the set starts over. The first
 * instance to wake becomes the singleton, and later ones destroy their GameObject.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ギミックロジック
/// </summary>
public class SwitchLampMng : MonoBehaviour
{
    //----------------------------------------
    // Singleton
    //----------------------------------------
    private static SwitchLampMng instance_ = null;
    public static SwitchLampMng Instance
    {
        get
        {
            if (instance_ == null)
            {
                Debug.LogError("SwitchLampMng Instance NULL");
            }
            return instance_;
        }
    }
    /// <summary>
    /// Lets callers test for the instance without the error log that Instance writes.
    /// </summary>
    public static bool IsInstance()
    {
        if (instance_ == null)
            return false;
        else
            return true;
    }

    //----------------------------------------
    // Lamp 情報
    //----------------------------------------
    public class LampParam
    {
        //----------------------------------------
        // Lamp Object
        //----------------------------------------
        private List<GameObject> lamps_ = new List<GameObject>();

        //----------------------------------------
        /// <summary>
        /// LampParam.enable()
        /// </summary>
        /// <param name="lamp">ランプオブジェクト</param>
        /// <param name="bEnable">点滅状態</param>
        public void enable(GameObject lamp, bool bEnable)
        {
            // Lamps not registered through addLamp are ignored with a warning.
            if (!lamps_.Contains(lamp))
            {
                Debug.LogWarning("Not Contains Key : " + lamp);
                return;
            }
            lamp.renderer.enabled = bEnable;
        }
        //----------------------------------------
        /// <summary>
        /// LampParam.isEnabled()
        /// </summary>
        /// <param name="lamp">ランプオブジェクト</param>
        public bool isEnabled(GameObject lamp)
        {
            // Unregistered lamps read as unlit.
            if (!lamps_.Contains(lamp))
            {
                Debug.LogWarning("Not Contains Key : " + lamp);
                return false;
            }
            return lamp.renderer.enabled;
        }
        //----------------------------------------
        /// <summary>
        /// LampParam.addLamp()
        /// </summary>
        /// <param name="lamp">ランプオブジェクト</param>
        public void addLamp(GameObject lamp)
        {
            if (lamps_.Contains(lamp))
            {
                Debug.LogWarning("Already Contains Key : " + lamp);
                return;
            }
            lamps_.Add(lamp);
        }
        //----------------------------------------
        // 全ての点滅状態を取得
        //----------------------------------------
        public bool isAllEnabled()
        {
            // With no lamps registered this returns true.
            foreach (GameObject lamp in lamps_)
            {
                if (!isEnabled(lamp))
                {
                    return false;
                }
            }
            return true;
        }
        //----------------------------------------
        // 全ての点滅状態
        //----------------------------------------
        public void allEnable(bool bEnable)
        {
            foreach (GameObject lamp in lamps_)
            {
                enable(lamp, bEnable);
            }
        }
        //----------------------------------------
        // 点滅状態更新処理
        //----------------------------------------
        public void update()
        {
            foreach (GameObject lamp in lamps_)
            {
                bool bEnable = isEnabled(lamp);
                enable(lamp, bEnable);
            }
        }
    };

    // key, lamp paramater
    // 全灯時のステージランプスイッチON
    LampParam[] enableLamps_ = new LampParam[ (int)eStage.Max ];

    //----------------------------------------
    void Awake()
    {
        if (instance_ == null)
        {
            instance_ = this;

            PinballResource prs = PinballResource.Instance;

            for (int i = 0; i < (int)eStage.Max; i++)
            {
                // One list per stage, holding every SwitchLamp under that stage's root, inactive
                // ones included. PinballResource must already hold the stages at this point.
                enableLamps_[i] = new LampParam();

                // エレベータに紐付けされてるオブジェクトの探し方
                SwitchLamp[] sls = prs.getStage((eStage)i).GetComponentsInChildren<SwitchLamp>( true );
                foreach (SwitchLamp sl in sls)
                {
                    enableLamps_[i].addLamp(sl.gameObject) ;
                }
            }
        }
        else
        {
            Destroy(this.gameObject) ;
        }
    }

    //----------------------------------------
    /// <summary>
    /// SwitchLampMng.allLightingEvent()
    /// 全点灯アニメと加算処理
    /// </summary>
    /// <param name="lamp">リセットされるランプ</param>
    private void allLightingEvent(GameObject lamp)
    {
        // 増えるスコア
        eStage stage = PinballParameter.Instance.getStageNum();
        // The stage comes from PinballParameter's current stage, not from setEnable's argument.
        // Both the score and the reset use it.
        DataTable.SwitchLampData data = DataTable.Instance.getLampData(stage);
        ScoreEffect.Instance.GetMiniScore(lamp, data.Score, true);

        PinballParameter.Instance.addScore(data.Score);
        // SE
        SoundPlayer.Instance.playSEDefault(eSE.SE_020_complete, eSEAudio.OneShot1);

        // With every lamp off, the full set must be lit again before the next bonus.
        enableLamps_[(int)stage].allEnable(false);
    }

	
    //----------------------------------------
    /// <summary>
    /// SwitchLampMng.setEnable()
    /// ランプ表示設定
    /// </summary>
    /// <param name="stage">ステージ</param>
    /// <param name="lamp">ランプオブジェクト</param>
    /// <param name="enable">点灯状態</param>
    public void setEnable(eStage stage, GameObject lamp, bool bEnable)
    {
        // Only a turn-on can award the bonus. Example: with three lamps and two lit, lighting the
        // third makes isAllEnabled true and triggers allLightingEvent. If a stage has no
        // registered lamps, every turn-on call awards it.
        enableLamps_[(int)stage].enable(lamp, bEnable);

        // 全てのランプが点いたら
        if (bEnable && enableLamps_[(int)stage].isAllEnabled())
        {
            // 全点灯アニメと加算処理
            allLightingEvent(lamp);
        }
    }
    //----------------------------------------
    /// <summary>
    /// SwitchLampMng.setup()
    /// 表示設定(特にステージ変更後に使用)
    /// </summary>
    /// <param name="stage">ステージ</param>
    public void setup(eStage stage)
    {
        enableLamps_[(int)stage].update();
    }
    //----------------------------------------
    // isEnabled
    //----------------------------------------
    public bool isEnabled(eStage stage, GameObject lamp)
    {
        // Returns false for a lamp not registered to that stage.
        return enableLamps_[(int)stage].isEnabled(lamp);
    }
    //----------------------------------------
    void OnDestroy()
    {
        // Only the registered instance clears the field, so a duplicate destroyed in Awake leaves
        // it set.
        if (instance_ == this)
            instance_ = null;
    }
}
