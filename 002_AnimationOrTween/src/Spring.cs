/*
 * A launch spring: the first ball to touch it is paused while the plunger animation plays forward.
 * The ball is then moved to the spring's position plus Offset, its velocity is cleared, and it is
 * fired with impulse Power while the plunger plays backward at ten times the speed. Target holds
 * the captured ball and blocks any other capture until the return reaches time 0 and AnimetionEnd
 * clears it. The coroutines chain as StartAnimationCheck, BallShoot, EndAnimationCheck, and
 * pauseSpeed keeps the speed the plunger resumes at after a pause.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ボールを発射台に移動させるスクリプト
/// </summary>
public class Spring : ObjectBase
{
    private GameObject Target;
    [SerializeField] Vector2 Offset = Vector3.zero;
    [SerializeField] GameObject Plunger;
    public float Power;
    private Vector3 velocity_;
    private Vector3 angularVelocity_;
    private Animation anime_;
    private float animeSpeed_;
    private AnimationState animeState_;
    // ポーズ
    private bool bPause_;
    private int pauseCnt_;
    private float pauseSpeed;

	private void Awake()
	{
        setup(DataTable.eObject.Spring);
        anime_ = Plunger.animation;
        animeState_ = anime_["plunger"];
        animeSpeed_ = animeState_.speed;
	}
	
	private void OnCollisionEnter(Collision other)
	{
        if (!other.gameObject.name.Contains("Ball"))
        {
            return;
        }

        if (Target != null)
        {
            return;
        }

        Target = other.gameObject;
        Target.GetComponent<Ball>().pause(true);
        if (anime_ == null)
        {
            anime_ = Plunger.animation;
            animeState_ = anime_["plunger"];
            animeSpeed_ = animeState_.speed;
        }
        // Forward playback at the authored speed; BallShoot left the state running backward.
        animeState_.speed = animeSpeed_;
        pauseSpeed = animeSpeed_;
        anime_.Play();
        StartCoroutine(StartAnimationCheck());
	}

    private IEnumerator StartAnimationCheck()
    {
        if (bPause_)
        {
            animeState_.speed = 0;
        }
        else
        {
            animeState_.speed = pauseSpeed;
        }

        while (anime_.animation.isPlaying)
        {
            yield return null;
        }

        StartCoroutine(BallShoot());
    }

    private IEnumerator BallShoot()
    {
        // The shot waits for the pause to end, and the ball stays paused until then.
        while (bPause_)
        {
            yield return null;
        }
        Target.GetComponent<Ball>().pause(false);
        addBonusScore();
        Vector3 up = new Vector3(0,0,-1);
        // output is the spring's local -z in world space, with its z then replaced by the ball's z
        // position before being scaled by Power.
        Vector3 output = transform.localToWorldMatrix.MultiplyVector(up);
        output.z = Target.transform.position.z;
        Target.transform.position = new Vector3(transform.position.x+Offset.x, transform.position.y+Offset.y, Target.transform.position.z);
        Target.rigidbody.velocity = Vector3.zero;
        Target.rigidbody.AddForce(output*Power,ForceMode.Impulse);
        animeState_.time = animeState_.length-0.01f;
        // Plays backward ten times as fast: an authored speed of 1 becomes -10, running from just
        // before the end down to time 0.
        animeState_.speed = -animeState_.speed*10;
        pauseSpeed = animeState_.speed;
        anime_.Play();

		SoundPlayer.Instance.playSEDefault(
			eSE.SE_012_spring,
			eSEAudio.OneShot1);

        StartCoroutine(EndAnimationCheck());
    }

    private IEnumerator EndAnimationCheck()
    {
        if (bPause_)
        {
            animeState_.speed = 0;
        }
        else
        {
            animeState_.speed = pauseSpeed;
        }

        while (animeState_.time > 0)
        {
            yield return null;
        }
        AnimetionEnd();
    }

    public bool isActive()
    {
        if (Target != null) return true;
        return false;
    }

    public void AnimetionEnd()
    {
        animeState_.time = 0.0f;
        Target = null;
    }

    public void Reset()
    {
        // With no captured ball, nothing happens and any running coroutine continues.
        if (Target != null)
        {
            // The launch coroutines would still use Target.
            StopAllCoroutines();
            Target.GetComponent<Ball>().pause(false);
            Target = null;
        }
    }

    public void restart()
    {
        animeState_.time = 0.0f;
        animeState_.speed = -10.0f;
        pauseSpeed = animeState_.speed;
        anime_.Play();

        // Time is already 0, so EndAnimationCheck finds its loop finished at once and AnimetionEnd
        // clears Target during this call.
        StartCoroutine(EndAnimationCheck());
    }

    public void pause(bool bPause)
    {
        // Pause is reference-counted. The spring resumes only when the count returns to zero, so
        // each pause(true) needs a matching pause(false). The plunger stops meanwhile and goes on
        // at pauseSpeed.
        pauseCnt_ += bPause ? 1 : -1;
        if (pauseCnt_ > 0)
        {
            if (bPause &&
                bPause_ != bPause)
            {
                bPause_ = true;
                animeState_.speed = 0;
            }
        }
        else
        {
            if (!bPause )
            {
                bPause_ = false;
                animeState_.speed = pauseSpeed;
            }
        }
    }
}
