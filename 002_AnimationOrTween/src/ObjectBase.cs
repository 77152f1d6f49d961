/*
 * Base for board objects that push and score balls. A subclass calls setup with its type to load
 * ObjectData and record whether its collider is a trigger. Unity collision and trigger events then
 * go to two virtual callbacks, and only the one matching the collider kind acts. A ball tagged
 * BALL gets an impulse from Bounce and BumperPower and adds score, shown at scoreTarget_ or at
 * this object.
 */
using UnityEngine;

/// <summary>
/// オブジェクト基底クラス
/// </summary>
public abstract class ObjectBase : MonoBehaviour {
	//オブジェクトスコアの表示位置
	protected GameObject scoreTarget_ = null;

	private DataTable.eObject type_;
	/// <summary>
	/// Null until setup runs; getScore and getBonusScore need setup to have run first.
	/// </summary>
	protected DataTable.ObjectData objectData_;
	// 当たり判定タイプ
	protected bool bTrigger_ = false;

	//---------------------------------------------
	//! @brief オブジェクトのコントローラー接触時に呼ばれる
	//! @param[in] collision 接触したコントローラー
	//---------------------------------------------
	protected virtual void collisionEnterCB(Collision collision) {
		// Trigger colliders skip the physics push; their scoring goes through triggerEnterCB.
		if( bTrigger_ == true ) {
			// トリガータイプで反応したくない場合はプロジェクト内で継承して処理
			return;
		}
		
		//ボールの場合
		if( collision.gameObject.tag == TagName.BALL ){
			//ボールにかかるベクトルを求める。
			ContactPoint contactPoint = collision.contacts[0];				//着弾座標の取得	
			// Only the direction of the ball's velocity is used, so the push does not grow with
			// speed.
			Vector3 addPower_Ball = collision.rigidbody.velocity.normalized * objectData_.Bounce;		//入射ベクトルの計算
			// The impulse is Bounce times the velocity direction minus BumperPower times the
			// contact normal. With Bounce 2, BumperPower 3 and the ball moving along d, the force
			// is 2d − 3n.
			Vector3 addPower_Object = -contactPoint.normal * objectData_.BumperPower;					//反射ベクトルの計算
			
			//ボールにベクトルを与える。
			collision.collider.rigidbody.AddForce(addPower_Ball + addPower_Object,ForceMode.Impulse);
			
			//スコア判定
			if(objectData_.ScoreData.Score != 0){
				// A zero score skips both the score and the popup.
				PinballParameter.Instance.addScore(objectData_.ScoreData.Score);
				//スコア表示
				if (scoreTarget_ == null) {
					// With no scoreTarget_, the popup appears at this object.
					ScoreEffect.Instance.GetMiniScore(gameObject, objectData_.ScoreData.Score, false);
				} else {
					ScoreEffect.Instance.GetMiniScore(scoreTarget_, objectData_.ScoreData.Score, false);
				}
			}
		}
	}

	//---------------------------------------------
	//! @brief オブジェクトのトリガーコントローラー接触時に呼ばれる
	//! @param[in] collision 接触したコントローラー
	//---------------------------------------------
	protected virtual void triggerEnterCB(Collider collision) {
		if( bTrigger_ == false ) {
			// トリガータイプでない場合はプロジェクト内で継承して処理
			return;
		}

		//ボールの場合
		if( collision.tag == TagName.BALL ){
			// Unlike the collision path, this adds score and shows the popup even when the score
			// is zero.
			PinballParameter.Instance.addScore(objectData_.ScoreData.Score);
			//スコア表示
			if (scoreTarget_ == null) {
				ScoreEffect.Instance.GetMiniScore(gameObject, objectData_.ScoreData.Score, false);
			} else {
				ScoreEffect.Instance.GetMiniScore(scoreTarget_, objectData_.ScoreData.Score, false);
			}
		}	
	}

	protected void setup(DataTable.eObject type) {
		objectData_ = DataTable.Instance.getObjectData( type );
		type_ = type;
		// isTrigger is read once, so changing the collider later does not switch which callback
		// acts.
		bTrigger_ = collider.isTrigger;
	}

	//---------------
	// ゲッター
	//---------------
	public DataTable.eObject	getObjectType()	{
		return type_;
	}
	public int	getScore()	{
		return objectData_.ScoreData.Score;
	}
	public int getBonusScore() {
		return objectData_.ScoreData.BonusScore;
	}

	public void addBonusScore() {
		// Before setup there is no data, so no bonus is added.
		if( objectData_ == null ) {
			return;
		}

		//スコアの上昇処理
		PinballParameter.Instance.addScore(objectData_.ScoreData.BonusScore);
		//スコア表示
		ScoreEffect.Instance.GetMiniScore(gameObject, objectData_.ScoreData.BonusScore, true);
	}
	

	//---------------
	// collision処理
	//---------------
	void OnTriggerEnter(Collider collider) {
		// トリガータイプの当たり判定はこっち
		triggerEnterCB(collider);
	}
	/// <summary>
	/// Unity's entry points only forward to the virtual callbacks, so subclasses override those.
	/// </summary>
	void OnCollisionEnter(Collision collision) {
		// 物理判定はこっちでOK
		collisionEnterCB(collision);
	}
}
