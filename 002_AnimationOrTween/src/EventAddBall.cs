/*
 * Fires extra balls out of the hole: play() collects every ball whose name contains "Ball_Luffy_",
 * disables the hole's collider and arms the launcher, and Update then launches one collected ball
 * every FireLate seconds. After the last launch the list is cleared and the hole's collider is
 * re-enabled 0.1 seconds later. The launch timer holds while paused, and AddBallReset stops it,
 * re-enables the hole and drops the cached hole.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EventAddBall : EventItemBase {

    private GameObject Hole_;
    private List<GameObject> ballobj = new List<GameObject>();
    int ballID;
    bool ballShoot;
    float FireLate;
    float FireLateCount;

	// ポーズ
	private bool bPause_;
	private int pauseCnt_;
	// Use this for initialization
	void Start () {
        ballID = 0;
        ballShoot = false;
        FireLateCount = 0;
        FireLate = DataTable.Instance.getABallData().Firelate;
	}
	
	// Update is called once per frame
	void Update () {
        if (!bPause_)
        {
            if (ballShoot)
            {
                FireLateCount += Time.deltaTime;
                // With FireLate 0.5 and three collected balls, shots come at about 0.5, 1.0 and
                // 1.5 seconds, each one resetting the counter and advancing ballID.
                if (FireLateCount >= FireLate)
                {
                    Shoot();
                    FireLateCount = 0;
                    ballID++;
                    if (ballID >= ballobj.Count)
                    {
                        ballShoot = false;
                        ballobj.Clear();
                        StartCoroutine(HoleActive(true, 0.1f));
                    }
                }
            }
        }
	}

    public override IEnumerator play()
    {
        if (Hole_ == null)
        {
            Hole_ = GameObject.Find("hole_01");
        }

        Ball[] balls = PinballResource.Instance.getBall().GetComponentsInChildren<Ball>(true);
        Hole_.GetComponentInChildren<Hole>().resetCurrentBall();
        StartCoroutine(HoleActive(false, 0.0f));
        foreach (Ball ball in balls)
        {
            // Every ball is left inactive here; collected ones are switched on only when Shoot
            // fires them.
            ball.gameObject.active = true;
            if (ball.name.IndexOf("Ball_Luffy_") >= 0)
            {
                ballobj.Add(ball.gameObject);
            }
            ball.gameObject.active = false;
        }
        ballID = 0;
        ballShoot = true;
        FireLateCount = 0;
        yield return 0;
    }

    private void Shoot()
    {
        Vector3 POS = Hole_.transform.localPosition;
        eStage stagnum = PinballParameter.Instance.getStageNum();
        Vector2 VEC = DataTable.Instance.getABallData().Velocity[(int)stagnum];

        if(!bPause_)
        {
            ballobj[ballID].active = true;
            ballobj[ballID].transform.position = new Vector3(POS.x, POS.y, -0.5f);
            ballobj[ballID].rigidbody.velocity = Vector3.zero;
            // Velocity is zeroed before the impulse so the launch does not depend on the speed the
            // ball already had; VEC is picked per stage by the stage's enum value.
            ballobj[ballID].rigidbody.AddForce(VEC, ForceMode.Impulse);
        }
    }

    private IEnumerator HoleActive(bool active_, float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        Hole_.GetComponentInChildren<Hole>().gameObject.collider.enabled = active_;
    }

    public void AddBallReset()
    {
        ballShoot = false;
        ballobj.Clear();
        if (Hole_ != null)
        {
            Hole_.GetComponentInChildren<Hole>().gameObject.collider.enabled = true;
            Hole_ = null;
        }
    }
    public void pause(bool bPause)
	{
		pauseCnt_ += bPause ? 1 : -1;
		if (pauseCnt_ > 0) {
			if (bPause &&
				bPause_ != bPause) {
				bPause_ = true;
			}
		} else {
			if (!bPause) {
				bPause_ = false;
			}
		}
	}
}
