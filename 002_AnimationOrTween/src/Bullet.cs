/*
 * A projectile that stays hidden and collisionless until BulletActive gives it a speed, then moves
 * along its local right axis every frame. The collider's enabled flag serves as its live state:
 * Update only moves it while the collider is on and it is not paused. Hitting a Ball turns it
 * relative to that ball and awards score with a pop-up and a sound. Hitting anything else, or
 * rising past the clear line, restarts the Explosion at its position and disables it, while
 * falling past the game-over line disables it silently.
 */
using UnityEngine;

public class Bullet : ObjectBase {
    float speed;
    private Vector3 velocity_ = Vector3.zero;
    private Vector3 angularVelocity_ = Vector3.zero;
	// ポーズ
	private bool bPause_;
	private int pauseCnt_;
    public Explosion Effect;
	
	// Use this for initialization
	void Awake () {
        setup(DataTable.eObject.Bullet);
        collider.enabled = false;
        renderer.enabled = false;
        rigidbody.useGravity = false;
        rigidbody.freezeRotation = true;
	}
	
	// Update is called once per frame
	void Update () {
        if (collider.enabled && !bPause_)
        {
            // Translate works in local space, so a speed of 3 at 60 frames per second moves the
            // bullet 0.05 units per frame along its own right axis.
            transform.Translate(Vector3.right * speed * Time.deltaTime);
            isOverLine();
		}
		else
		{
			transform.Translate(Vector3.zero);
		}
	}

    public void BulletActive(float s)
    {
        speed = s;
        collider.enabled = true;
        renderer.enabled = true;
    }

	public void BulletDestroy()
	{
		collider.enabled = false;
		renderer.enabled = false;
        rigidbody.velocity = Vector3.zero;
        rigidbody.angularVelocity = Vector3.zero;
	}

	/// <summary>
	/// ボール、カニコンテナとの衝突処理
	/// </summary>
	protected override void collisionEnterCB(Collision other)
	{
		if (other.gameObject.GetComponent<Ball>() != null)
		{
			transform.position = new Vector3(
                transform.position.x,
                transform.position.y,
                other.transform.position.z
                );
            transform.LookAt(other.transform);
            // LookAt aims the forward axis at the ball; turning 90 degrees about y then leaves the
            // right axis, which Update moves along, pointing away from the ball.
            transform.Rotate(0, 90, 0);
            transform.Translate(0, 0, 0);
            PinballParameter.Instance.addScore(objectData_.ScoreData.Score);
            ScoreEffect.Instance.GetMiniScore(gameObject, objectData_.ScoreData.Score, false);
            SoundPlayer.Instance.playSEDefault(eSE.SE_005_collide_big, eSEAudio.OneShot1);
		}
		else
		{
            Effect.transform.localPosition = transform.localPosition;
            Effect.Reborn();
			BulletDestroy();
			SoundPlayer.Instance.playSEDefault(eSE.SE_022_hit_bullet, eSEAudio.OneShot1);
		}
	}

	private void isOverLine()
	{
		if (transform.position.y >=
            DataTable.Instance.getTransitionData().GameClearLine)
		{
            Effect.transform.localPosition = transform.localPosition;
            Effect.Reborn();
			BulletDestroy();
			SoundPlayer.Instance.playSEDefault(eSE.SE_006_hit, eSEAudio.OneShot1);
		}
		else if(transform.position.y <= 
            DataTable.Instance.getTransitionData().GameOverLine)
		{
			BulletDestroy();
		}
	}
    public void pause(bool bPause)
    {
        // Counted pause: only the first pause(true) stores the rigidbody velocities, and only a
        // pause(false) that brings the count to zero or below restores them and resumes movement.
        pauseCnt_ += bPause ? 1 : -1;
        if (pauseCnt_ > 0)
        {
            if (bPause &&
                bPause_ != bPause)
            {
                velocity_ = rigidbody.velocity;
                angularVelocity_ = rigidbody.angularVelocity;
                transform.Translate(0, 0, 0);
                bPause_ = true;
            }
        }
        else
        {
            if (!bPause)
            {
                rigidbody.velocity = velocity_;
                rigidbody.angularVelocity = angularVelocity_;
                transform.Translate(Vector3.right * speed * Time.deltaTime);
                bPause_ = false;
            }
        }
    }
}
