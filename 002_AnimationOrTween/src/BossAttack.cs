/*
 * Pushes balls downward while they stay inside the attack trigger after enable(true). Each
 * enable(true) clears the list of balls already struck, so a ball is hit at most once per enabled
 * attack. Vibration and the damage sound play at most once per enable call, on the first ball hit
 * after it.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ボスの行動によるアタック判定系クラス
/// </summary>
public class BossAttack : ObjectBase {
	[SerializeField]
	private DataTable.eObject	ObjectType;

	private bool bEnable_		= false;
	/// <summary>
	/// Balls already struck during the current enabled attack; only enable(true) empties it.
	/// </summary>
	private List<Ball>	hitBallList_ = new List<Ball>();
	/// <summary>
	/// Set by every enable call, even enable(false), and cleared by the first hit, so there is one
	/// vibration and sound per call.
	/// </summary>
	private bool vib = false;
	
	public void Awake() {
		setup(ObjectType);
	}

	//---------------------------------------------
	//! @brief アタックの有効・無効
	//---------------------------------------------
	public void enable(bool bEnable) {
		bEnable_ = bEnable;
		if( bEnable_ == true ) {
			hitBallList_.Clear();
		}
		vib = true;
	}

	//---------------------------------------------
	//! @brief オブジェクトのトリガーコントローラー接触時に呼ばれる
	//! @param[in] collision 接触したコントローラー
	//---------------------------------------------
	protected override void triggerEnterCB(Collider collision) {

	}

	//---------------------------------------------
	//! @brief オブジェクトのトリガーコントローラー接触時に呼ばれる
	//! @param[in] collision 接触したコントローラー
	//---------------------------------------------
	void OnTriggerStay(Collider collision) {
		if( bEnable_ == false )return;
		Ball ball = collision.gameObject.GetComponent<Ball>();

		//ボールへのダメージ処理
		if( ball != null && ball.isPause() == false &&
			hitBallList_.Contains(ball) == false){
			if(vib == true)
			{
				Utility.vibrate();
				SoundPlayer.Instance.playSEDefault(eSE.SE_011_damage,eSEAudio.OneShot1);
				vib = false;
			}
			
			// Zeroing the velocity first means the impulse of Bounce along Vector3.down alone sets
			// the rebound, whatever speed the ball came in with.
			ball.rigidbody.velocity = Vector3.zero;
			collision.collider.rigidbody.AddForce(Vector3.down * objectData_.Bounce, ForceMode.Impulse);
			// Only medium-size balls that are not shining play the damage animation; other balls
			// are still pushed.
			if (ball.getSize() == Ball.eSize.M && ball.isShine() == false) {
				ball.startDamageAnim();
			}
			hitBallList_.Add(ball);
		}
	}

}
