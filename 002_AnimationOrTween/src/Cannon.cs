/*
 * A destructible cannon that fires its Bullet on a timer and breaks after a number of ball hits.
 * Start loads the stats for CannonType from DataTable and finds the bullet, the broken base, the
 * muzzle sprite and the explosion objects by name. Update counts down to rebirth while the cannon
 * is broken, or counts down the reload and fires while it is whole. Ball contacts cost one HP
 * each; at zero, CannonDestroy hides the cannon and shows the broken base. CannonReborn brings it
 * back only when the active ball is not close by.
 */
using UnityEngine;
using System.Collections.Generic;

public class Cannon : ObjectBase {

	public DataTable.eCannon	CannonType;

	/// <summary>
	/// RebornTime, Firelate and HP are live countdowns; each one is refilled from the cannon's
	/// DataTable entry when it runs out or when the cannon is reborn.
	/// </summary>
	private float		RebornTime;
	private Bullet		bullet_;
	private GameObject	Break;
	private float		Firelate;
	private int			HP;
	private float		Speed;
	private Explosion	Explosion;
	private tk2dAnimatedSprite Shoot;
	/// <summary>
	/// Balls currently in contact; a ball is counted once per contact and removed on exit, so it
	/// can hit again later.
	/// </summary>
	private	List<GameObject>	hitObjs_ = new List<GameObject>();

	private bool bPause_;
	private int pauseCnt_;

	public void	Start () {
		setup(DataTable.eObject.Cannon);
		RebornTime	= DataTable.Instance.getCannonData(CannonType).Reborn;
		Firelate	= DataTable.Instance.getCannonData(CannonType).Firelate;
		HP			= DataTable.Instance.getCannonData(CannonType).HP;
		Speed	= DataTable.Instance.getCannonData(CannonType).BulletDatas.Speed;

		// The bullet, the muzzle sprite and the explosion are looked up by the names stored in the
		// DataTable entry; the explosion becomes the bullet's Effect with the entry's attack
		// power.
		bullet_	= GameObject.Find( DataTable.Instance.getCannonData(CannonType).Bullet ).GetComponent<Bullet>();

		// The broken base must be named after this object with "_break" appended; it stays hidden
		// until CannonDestroy.
		Break	= GameObject.Find( name + "_break" );					// 壊れた台

		Break.renderer.enabled	= false;
		
		Shoot	= GameObject.Find( DataTable.Instance.getCannonData(CannonType).Shoot ).GetComponentInChildren<tk2dAnimatedSprite>();

		Shoot.gameObject.renderer.enabled	= false;
		Shoot.enabled	= false;

		bullet_.Effect	= GameObject.Find( DataTable.Instance.getCannonData(CannonType).Explosion ).GetComponentInChildren<Explosion>();
		bullet_.Effect.Power = DataTable.Instance.getCannonData(CannonType).BulletDatas.AttackPower;
	}
	
	/// <summary>
	/// A cannon with both renderer and collider off counts as broken. Pausing only stops the two
	/// countdowns from advancing.
	/// </summary>
	void Update () {
		// 壊れてる状態
		if(false == collider.enabled && false == renderer.enabled)
		{
			if(false == bPause_)
			{
				RebornTime	-= Time.deltaTime;
			}
			if( RebornTime <= 0.0f )
			{	// 復活
				CannonReborn();
			}
		}else{
			// 壊れているか
			if(false == bPause_)
			{
				Firelate	-= Time.deltaTime;
			}
			// A shot needs both an elapsed reload and the bullet's collider switched off.
			if(Firelate <= 0.0f && bullet_.collider.enabled == false)
			{
				playAnime();
				// The old motion is cleared before the bullet is repositioned, so its previous
				// velocity does not carry into the new shot.
				bullet_.rigidbody.velocity	= Vector3.zero;
				bullet_.rigidbody.angularVelocity	= Vector3.zero;
				bullet_.transform.position		= DataTable.Instance.getCannonData(CannonType).BulletDatas.StartPosition;
				bullet_.transform.localEulerAngles	= DataTable.Instance.getCannonData(CannonType).BulletDatas.StartRotation;
				// BulletActive is called by message on the bullet object with Speed as its
				// argument.
				bullet_.SendMessage( "BulletActive", Speed );
				Firelate	= DataTable.Instance.getCannonData(CannonType).Firelate;
			}
		}

		// Once the muzzle animation stops playing, its sprite is hidden and disabled until
		// playAnime shows it again.
		if(false == Shoot.Playing)
		{
			Shoot.gameObject.renderer.enabled	= false;
			Shoot.enabled	= false;
		}
	}
	

	/*! @brief コリジョン侵入時コールバック.
	 * @param[in]	collision	衝突情報.
	 */
	protected override void collisionEnterCB( Collision collision ) {

		hit(collision);
	}

	/// <summary>
	/// Because hit skips balls already in hitObjs_, calling it on every Stay frame costs no extra
	/// HP.
	/// </summary>
	protected void OnCollisionStay(Collision collision) {
		hit(collision);	// 未処理通過防止対策
	}

	protected void OnCollisionExit(Collision collision) {
		if(collision.gameObject.tag != TagName.BALL)
		{
			return;
		}
		// Removing the ball here lets its next contact count as a new hit.
		hitObjs_.Remove(collision.gameObject);
	}

	protected void hit(Collision collision) {
		if(collision.gameObject.tag != TagName.BALL)
		{	// ボールのぶつかっていなければはじく
			return;
		}

		// ぶつかっているボールが登録されていなかったら登録
		if(hitObjs_.Contains(collision.gameObject))
		{	// 追加済み
			return;
		}

		// With HP 3, three separate contacts break the cannon; the hit effect and sound still play
		// on the breaking hit.
		hitObjs_.Add(collision.gameObject);

		// 被りコールバック
		base.collisionEnterCB( collision );

		// 被りダメージ
		HP--;
		if(HP<=0)
		{	// 被り過ぎで壊れる
			CannonDestroy();
		}

		// The effect is placed at the first contact point of the collision.
		StartCoroutine(PinballUtility.Instance.playHitEffect(collision.contacts[0].point));
		SoundPlayer.Instance.playSEDefault(eSE.SE_006_hit, eSEAudio.OneShot1);
	}

	protected void OnDisable()
	{
		hitObjs_.Clear();
	}


	//	ポーズ設定
	public void pause( bool bPause )
	{
		// ポーズの個数管理
		pauseCnt_ += ((true==bPause) ? 1: -1);

		// Pauses are counted: pause(true) twice gives 2, the first pause(false) leaves 1 and the
		// cannon stays paused, and only the second one clears bPause_.
		if(0 < pauseCnt_)
		{
			if( (true==bPause) && (bPause_ != bPause) )
			{	// ポーズ設定されていなければ設定
				bPause_ = true;
			}
		}
		else
		{
			if(false == bPause)
			{
				bPause_ = false;
			}
		}
	}


	//	大砲壊れる
	public void CannonDestroy()
	{
		// Cleared so that balls touching at the moment of destruction count as new hits after
		// rebirth.
		hitObjs_.Clear();

		renderer.enabled	= false;						// 大砲外見
		collider.enabled	= false;						// コリジョン

		Break.renderer.enabled	= true;						// 壊れた台
	}

	// 大砲の復帰
	public void CannonReborn()
	{
		// If a ball is too close, RebornTime is refilled, so the next attempt waits another full
		// Reborn period.
		if(BallCheck())
		{
			renderer.enabled	= true;						// 大砲外見
			collider.enabled	= true;						// コリジョン
			Break.renderer.enabled	= false;				// 壊れた台
			RebornTime			= DataTable.Instance.getCannonData(CannonType).Reborn;	// 復活時間
			HP					= DataTable.Instance.getCannonData(CannonType).HP;		// HP

			Firelate			= DataTable.Instance.getCannonData(CannonType).Firelate;			// リロード
		}else{
			RebornTime			= DataTable.Instance.getCannonData(CannonType).Reborn;			// 復活時間が近づいたら再度試してみる
		}
	}

	//	ボール探し
	public bool BallCheck()
	{
		Ball	pBall	= PinballUtility.Instance.getActiveBall();

		if(pBall != null)
		{	// 近すぎたらダメ
			Vector3	ballPos		= pBall.transform.position;
			Vector3 cannonPos	= transform.position ;
			// The test uses an open square of 3 units in x and y: a ball 2.5 units to the right
			// blocks rebirth, one exactly 3 units away does not. With no active ball, rebirth is
			// allowed.
			if( ballPos.x > cannonPos.x - 3 && ballPos.x < cannonPos.x + 3 && ballPos.y > cannonPos.y - 3 && ballPos.y < cannonPos.y + 3 )
			{
				return false;
			}else{
				return true;
			}
		}
		// 見つからなかったらいい感じに
		return true;
	}


	//	発射アニメーション
	public void playAnime()
	{
		SoundPlayer.Instance.playSEDefault(eSE.SE_005_collide_big, eSEAudio.OneShot1);
		SoundPlayer.Instance.playSEDefault(eSE.SE_021_firing_bullet, eSEAudio.OneShot1);

		Vector3 startPos	= DataTable.Instance.getCannonData(CannonType).BulletDatas.StartPosition;
		// The muzzle sprite uses the bullet's start x and y with z fixed at -1.5, and the bullet's
		// start rotation.
		Shoot.transform.position		= new Vector3(startPos.x,startPos.y,-1.5f);
		Shoot.transform.localEulerAngles	= DataTable.Instance.getCannonData(CannonType).BulletDatas.StartRotation;

		Shoot.gameObject.renderer.enabled	= true;
		Shoot.enabled	= true;
		Shoot.Play();
	}
}
