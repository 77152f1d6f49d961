/*
 * Places a character at the first position listed for it in the disposition table for the current
 * CharaBase.pattern, and reapplies that position every frame. It counts every collision it
 * receives, and each hit plays the attack animation and a sound, though only balls get the base
 * bounce. Once the count reaches the table's collision limit, the object fades out, deactivates
 * and resets its count. Pausing is counted, so animation resumes only after as many unpause calls
 * as pause calls.
 */
using UnityEngine;
using System.Collections;

public class CharaBuggy : CharaBase 
{
	/// <summary>
	/// Reset to 0 whenever the object is hidden, by the fade or by BuggyHidden.
	/// </summary>
	int count;	 	// ぶつかった合計回数

	private bool bPause_;	 	// ポーズが呼ばれたかどうかのフラグ
	private int pauseCnt_;	 	// ポーズが呼ばれた回数


	private void Start()
	{
		dataTbl_ = DataTable.Instance;
		anime_ = GetComponentInChildren<tk2dAnimatedSprite>();

		objectData_ = DataTable.Instance.getObjectData( DataTable.eObject.Buggy );
		// Starts hidden, along with all its children, until something reactivates it.
		gameObject.SetActiveRecursively( false );
	
		DataTable.CharaDispose[] disposes = DataTable.Instance.getCharaDispose( CharaBase.pattern );

	
		Debug.Log( "disposes.Positions[0].x;" + disposes.Length);
		Debug.Log("disposes[0].Positions[0].x:" + disposes[(int)DataTable.eChara.Buggy].Positions[0]);

		transform.localPosition =
			new Vector3( disposes[ (int)DataTable.eChara.Buggy ].Positions[ 0 ].x,
			             disposes[ (int)DataTable.eChara.Buggy ].Positions[ 0 ].y,
			             -2.0f );
	}

	private void OnCollisionEnter( Collision collision )
	{
		// Counts every collision, balls or not; collisionEnterCB filters only the bounce.
		count++;

		collisionEnterCB( collision );
		anime_.Play("buggy_attack");
		SoundPlayer.Instance.playSEDefault( eSE.SE_007_, eSEAudio.OneShot1 );
	}

	//ボールだけを弾くように
	protected override void collisionEnterCB( Collision collision )
	{
		if( collision.gameObject.GetComponent< Ball >() != null ) {
				base.collisionEnterCB( collision );
			Debug.Log("objectData_.Bounce" + objectData_.Bounce);
		}
	}

	// 更新
	void Update()
	{
	
		DataTable.CharaDispose[] disposes = DataTable.Instance.getCharaDispose( CharaBase.pattern );
		
		transform.localPosition =
			new Vector3( disposes[ (int)DataTable.eChara.Buggy ].Positions[ 0 ].x,
			             disposes[ (int)DataTable.eChara.Buggy ].Positions[ 0 ].y,
			             -2.0f );

		// アニメーションが終了したらバギー君状態に戻します
		if( anime_.Playing == false ) {
			anime_.Play( "buggy_idle" );
		}

		// 条件回数ボールとぶつかったら消える (the collider goes off with the first fade, so it starts once)
		if( count >= dataTbl_.getBuggyCollision() && collider.enabled ) {
			StartCoroutine( BuggyAlpha() );
			collider.enabled = false;
		}
	}

	private IEnumerator BuggyAlpha()
	{
		anime_.Play( "buggy_idle" );
		yield return StartCoroutine( alphaAnimation( false ) );

		gameObject.SetActiveRecursively( false );
		count = 0;
	}

	// ポーズ
	public void pause( bool bPause )
	{
		// Example: pause(true) twice, then pause(false), gives counts 1, 2, 1, so the animation
		// stays paused until a second pause(false) brings the count to 0 and resumes it.
		pauseCnt_ += bPause ? 1 : -1;
		if( pauseCnt_ > 0 ) {
			if( bPause && bPause_ != bPause ) {
				anime_.Pause();
				bPause_ = true;
			}
		} else {
			if( !bPause ) {
				anime_.Resume();
				bPause_ = false;
			}
		}
	}
		public void BuggyHidden()
	{
				gameObject.SetActiveRecursively( false );
		count = 0;
	}
}
