/*
 * Holds two serializable data classes and the SwitchLamp trigger. PercentInfo stores a percentage
 * with a comment, and PatternInfo groups an array of them. SwitchLamp turns a lamp on for the
 * current stage through SwitchLampMng when a Ball passes through it. It plays a sound and adds the
 * object's score only the first time, while the lamp is still off.
 */
using UnityEngine;

[System.Serializable]
public class PercentInfo
{
    public int percent = 0;				/// 出現率
    public string comment = string.Empty;	/// コメント
}

[System.Serializable]
public class PatternInfo
{
    public PercentInfo[] percentInfo;		/// 出現パーセント情報
    public string comment = string.Empty;	/// コメント
}

public class SwitchLamp : ObjectBase {
    public SwitchLamp()
	{
	}

	
	void Start()
	{
        setup(DataTable.eObject.SwitchLamp);
	}

    /// <summary>
    /// Returns early unless both singletons exist, the trigger is armed, and the collider has a
    /// Ball component.
    /// </summary>
    protected override void triggerEnterCB(Collider collision)
    {
        if (!SwitchLampMng.IsInstance())
        {
            return;
        }
        if (!PinballParameter.IsInstance())
        {
            return;
        }
        if (!bTrigger_)
        {
            return;
        }

        var ball = collision.GetComponent<Ball>();
        if (ball == null)
        {
            return;
        }

        var stage = PinballParameter.Instance.getStageNum();

        // After setEnable marks the lamp on for this stage, later hits skip this block, so score
        // and sound are given only once per stage.
        if (SwitchLampMng.Instance.isEnabled(stage, gameObject) == false)
        {
            SoundPlayer.Instance.playSEDefault(eSE.SE_019_lamp, eSEAudio.OneShot1);

            // A score of zero or less adds nothing and shows no mini score, but the lamp still
            // turns on.
            if (objectData_.ScoreData.Score > 0)
            {
                // スコア加算
                PinballParameter.Instance.addScore(objectData_.ScoreData.Score);
                ScoreEffect.Instance.GetMiniScore(gameObject, objectData_.ScoreData.Score, false);
            }


            SwitchLampMng.Instance.setEnable(stage, gameObject, true);
        }
    }
	
}
