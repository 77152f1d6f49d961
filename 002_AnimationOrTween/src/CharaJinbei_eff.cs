/*
 * An ability effect whose object data comes from the JinbeiAbility entry; it starts inactive and,
 * once shown, plays its attack clip with the base bounce handling and a sound when an object whose
 * name contains "Ball" hits it. As soon as its sprite animation stops playing it deactivates
 * itself and queues the idle clip, and a counted pause pauses and resumes that animation.
 */
using System;
using UnityEngine;

public class CharaJinbei_eff : CharaBase
{
	// ポーズ
	private bool bPause_;
	private int pauseCnt_;

    // Use this for initialization
    private void Start ()
	{
		objectData_ = DataTable.Instance.getObjectData(DataTable.eObject.JinbeiAbility);
		anime_ = GetComponentInChildren<tk2dAnimatedSprite>();
		gameObject.SetActiveRecursively(false);
	}

	// Update is called once per frame
	private void Update ()
    {
        if (!anime_.Playing)
        {
            gameObject.SetActiveRecursively(false);
            anime_.Play("jinbei_effect_idle");
        }
	}

	private void OnCollisionEnter(Collision collision)
	{
		if(collision.gameObject.name.Contains("Ball"))
		{
			collisionEnterCB(collision);
			anime_.Play("jinbei_effect_attack");
            SoundPlayer.Instance.playSEDefault(eSE.SE_005_collide_big, eSEAudio.OneShot1);
		}
	}

	protected override void collisionEnterCB(Collision collision)
	{
		if (collision.gameObject.name.Contains("Ball")) {
			base.collisionEnterCB(collision);
			Debug.Log("objectData_.Bounce"+objectData_.Bounce);
		}
	}
    public void pause(bool bPause)
    {
		pauseCnt_ += bPause ? 1 : -1;
		if (pauseCnt_ > 0) {
			if (bPause &&
				bPause_ != bPause) {
                anime_.Pause();
				bPause_ = true;
			}
		} else {
			if (!bPause) {
                anime_.Resume();
				bPause_ = false;
			}
		}
    }

    public void JinbeiEff_Hidden()
    {
        gameObject.SetActiveRecursively(false);
    }
}
