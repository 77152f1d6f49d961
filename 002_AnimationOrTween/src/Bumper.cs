/*
 * Pushes balls away on contact, plays a collision sound and lights its lamp for lightingTime_
 * seconds. Enter and Stay contacts both go through hit, which only reacts to a ball not already in
 * hitBalls_. A ball leaves that list on collision exit or when the bumper is disabled, so a ball
 * resting on the bumper is pushed and scored once per contact.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// そのまんま〜　バンパー オブジェクト
/// プロジェクトにより変更
/// </summary>
public class Bumper : ObjectBase {
	//
	[SerializeField]
	private Renderer 	lamp_ = null;
	[SerializeField]
	private float		lightingTime_ = 0.2f;

	/// <summary>
	/// Seconds of lamp time left; zero or below means no countdown. With the default 0.2, the lamp
	/// goes off on the first frame the summed deltaTime reaches 0.2.
	/// </summary>
	private float remainingTime_ = -1;

	private List<Ball>	hitBalls_ = new List<Ball>();
	
	void Start () {
		setup( DataTable.eObject.Bumper );

		// スコアターゲットはランプ
		scoreTarget_ = lamp_.gameObject;
	}

	void Update () {
		if( remainingTime_ > 0 ) {
			remainingTime_ -= Time.deltaTime;
			if( remainingTime_ <= 0 ) {
				lamp_.enabled = false;
			}
		}
	}

	protected override void collisionEnterCB(Collision collision) {
		hit(collision);
	}
	/// <summary>
	/// Stay also calls hit; for a ball already listed it does nothing.
	/// </summary>
	void OnCollisionStay(Collision collision) {
		hit(collision);
	}
	void OnCollisionExit(Collision collision) {
		Ball collBall = collision.gameObject.GetComponent<Ball>();
		if( collBall == null ) {
			return;
		}

		// 当たり判定から抜けたら削除
		hitBalls_.Remove( collBall );
	}

	// 有効・無効切り替えを行ったときは、当たり判定に使われたobjectの参照を外しておかないと、
	// 新しいボールでも既存の当たり判定ツール内の参照を削除する必要がある 
	void OnDisable() {
		// After a re-enable, balls still touching count as new hits because the list is empty.
		hitBalls_.Clear();
	}

	private void hit(Collision collision) {
		Ball collBall = collision.gameObject.GetComponent<Ball>();
		if( collBall == null ) {
			return;
		}

		// リストに含まれないボールは基底クラスの処理を呼び出す
		// リストに含まれていたら何度も当たったボールを除外する
		if( hitBalls_.Contains(collBall) == false ) {
			SoundPlayer.Instance.playSEDefault(eSE.SE_005_collide_big, eSEAudio.OneShot1);
			// Calls the base push directly, bypassing this class's override, so the ball gets the
			// impulse and score.
			base.collisionEnterCB( collision );

			// 当たり判定後ライトON
			lamp_.enabled = true;
			// A new hit restarts the countdown, which keeps the lamp lit.
			remainingTime_ = lightingTime_;

			hitBalls_.Add( collBall );
		}
	}
}
