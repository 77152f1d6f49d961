/*
 * Drives an enemy along a list of route points where moving forward means lowering y. In Move mode
 * it walks from point to point, and at the last point it switches to Attack mode with full HP and
 * cycles between waiting and attacking. Damage counts only in Attack mode: each damage point
 * queues one knockback target, and updateRetrun walks the body back one route index per target
 * reached. Back at index 0 it enters Defense and shows its bonus enemies; after MoveStartTime it
 * fades them out and starts moving again. rootIndex_ compared with MarineShutterLine decides when
 * the jackpot shutter opens or closes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemyAkainuEx : EnemyBase
{
	private enum eMode
	{
		Invalid = 0,
		Attack,
		Defense,
		Move,
	}

	/// <summary>
	/// One knockback target: the route point to reach and the velocity used to get there.
	/// </summary>
	public class KnockBackParam
	{
		public Vector2 Pos;
		public Vector3 Speed;

		public KnockBackParam() {
		}

		public KnockBackParam( Vector2 pos, Vector3 speed ) {
			Pos = pos;
			Speed = speed;
		}
	}
	
	// メンバ
	private eMode mode_;
	private Vector3 moveSpeed_ = Vector3.zero;

	DataTable.AkainuExData	akainuData_;

	/// <summary>
	/// Copied from the data table, then padded in start until it holds at least HP + 1 points.
	/// </summary>
	private List<Vector2> rootList_ = new List<Vector2>();

	PinballResource	pinballResource_;

	/// <summary>
	/// Bonus enemies claimed in start, shown by popupEnemy and faded out by deadEnemy.
	/// </summary>
	List< EnemyBase >	enemyList_ = new List< EnemyBase >();

	/// <summary>
	/// Index of the route point the enemy last arrived at; calcMoveSpeed measures directions from
	/// this point.
	/// </summary>
	int	rootIndex_;

	/// <summary>
	/// Knockback targets in the order they must be reached; updateRetrun consumes them.
	/// </summary>
	Queue< KnockBackParam >	rootQueue_ = new Queue< KnockBackParam > ();

	/// <summary>
	/// True while the playMoveEvent move runs; while set, updateMove does nothing.
	/// </summary>
	bool bEvent_;

	protected override void start()
	{
		// セットアップ
		setup( DataTable.eObject.AkainuEx );

		akainuData_ = dataTbl_.getAkainuExData();

		pinballResource_ = PinballResource.Instance;

		// ボーナスエネミー登録
		foreach( DataTable.EnemyDispose enemy in akainuData_.BonusEnemys ) {
			DataTable.eEnemy	type = enemy.EnemyType;
			GameObject	enemyRoot = pinballResource_.getEnemyRoot( type );
			EnemyBase[]	bonusEnemys = enemyRoot.GetComponentsInChildren<EnemyBase>( true );
			int	nextIndex = 0;
			foreach( EnemyBase bonusEnemy in bonusEnemys ) {
				// Only inactive enemies are claimed. Each one takes at most one position, because
				// the while loop below breaks after one pass, and enemies left over after the
				// listed positions run out stay unclaimed.
				if( bonusEnemy.gameObject.active ) {
					continue;
				}
				// アクティブではないので使える
				while( nextIndex < enemy.Positions.Length ) {
					// 位置設定
					bonusEnemy.transform.localPosition = new Vector3( enemy.Positions[ nextIndex ].x, enemy.Positions[ nextIndex ].y, bonusEnemy.transform.localPosition.z );
					// 管理対象にする
					enemyList_.Add( bonusEnemy );
					nextIndex++;
					break;
				}
			}
		}

		// ルートコピー
		foreach( Vector2 root in akainuData_.Roots ) {
			rootList_.Add( root );
		}

		// HP分ルートを減らさないといけないのでその分を補う
		int RootAddCount = baseData().HP + 1 - rootList_.Count;
		int lastIndexPrev = 0;
		int lastIndexNext = 0;

		for( int i = 0; i < RootAddCount; i++ ) {
			getLongestRoot( ref lastIndexPrev , ref lastIndexNext );
			Vector2 addRoot = getInterpolateRoot( rootList_[ lastIndexPrev ], rootList_[ lastIndexNext ] );
			// Inserting at the later index of the pair puts the midpoint between the two ends of
			// the split segment.
			rootList_.Insert( lastIndexNext, addRoot );
		}

		// ゲージはまだ出さない
		hpGauge_.gameObject.SetActiveRecursively( false );

		// 移動から開始
		startActionType_ = eAction.Move;

		// 最初は当たり判定無し
		enableAttackCollision( false );
	}

	Vector2 getInterpolateRoot( Vector2 from , Vector2 to ) {
		return ( from + to ) / 2;
	}

	/// <summary>
	/// Picks the adjacent pair with the largest drop in y (earlier y minus later y). Ties keep the
	/// first pair, and if no pair drops, the ref values are left as they were passed in.
	/// </summary>
	void getLongestRoot( ref int from , ref int to ) {
		float longestLength = 0.0f;
		for( int i = 0; i < rootList_.Count - 1; i++ ) {
			float prevY = rootList_[ i ].y;
			float nextY = rootList_[ i + 1 ].y;
			float vectorLength = prevY - nextY;
			if( longestLength < vectorLength ) {
				from = i;
				to = i+1;
				longestLength = vectorLength;
			}
		}
	}

	// 攻撃
	protected override IEnumerator actionAttack()
	{
		if( !playAnime( eAction.Attack ) ) {
			changeAction( eAction.Wait );
			yield break;
		}

		SoundPlayer.Instance.playSEDefault( eSE.SE_009_slot_attack , eSEAudio.OneShot1 );

		StartCoroutine( attackCollisionCoroutine() );

		// Waits out the attack animation, and leaves early if HP reaches 0.
		while( anime_.Playing && data_.HP > 0 ) {
			yield return 0;
		}

		// 死んでなければ待機に戻る
		if( data_.HP > 0 ) {
			changeAction( eAction.Wait );
		}
	}
	
	// 待機
	protected override IEnumerator actionWait()
	{
		playAnime( eAction.Wait );

		// ゲージ出現
		hpGauge_.gameObject.SetActiveRecursively( true );

		// HP更新
		updateHPGauge();

		while( data_.HP >= baseData().Attack.HP ) {
			// HP設定値と同じならダメージの受け付け中
			yield return 0;
		}

		// ポーズ中
		while( pause_.pause || atkPause_.pause ) {
			yield return 0;
		}

		// 移動停止終了時間
		float startTime = Time.time;
		float duration = baseData().Attack.Interval;
		// pauseTime is zeroed so that only pauses during this wait extend it; for example, an
		// Interval of 3 with 1 second paused waits 4 seconds. The wait also ends once HP hits 0 or
		// the mode leaves Attack.
		pause_.pauseTime = 0.0f;
		atkPause_.pauseTime = 0.0f;
		
		// 一定時間待機
		while( ( Time.time - startTime ) < ( duration + pause_.pauseTime + atkPause_.pauseTime ) && data_.HP > 0 && mode_ == eMode.Attack ) {
			while( ( pause_.pause || atkPause_.pause ) && mode_ == eMode.Attack ) {
				yield return 0;
			}
			yield return 0;
		}

		// 死んでなければ攻撃に移る
		if( data_.HP > 0 ) {
			changeAction( eAction.Attack );
		}
	}
	
	// 防御
	protected override IEnumerator actionDefense()
	{
		playAnime( eAction.Wait );

		while( pause_.pause ) {
			yield return 0;
		}

		// 移動停止終了時間
		float startTime = Time.time;
		float duration = akainuData_.MoveStartTime;
		// Zeroed so that only pauses during this wait lengthen MoveStartTime.
		pause_.pauseTime = 0.0f;

		// 一定時間
		while( ( Time.time - startTime ) < ( duration + pause_.pauseTime ) ) {
			while( pause_.pause ) {
				yield return 0;
			}
			yield return 0;
		}

		// Bonus enemies fade out in parallel, and the move starts without waiting for them.
		StartCoroutine( deadEnemy() );
		StartCoroutine( playBonusAnime( BonusLogo.eBonus.Off ) );

		// 移動に移る
		changeAction( eAction.Move );
	}
	
	// 移動
	protected override IEnumerator actionMove()
	{
		// calcMoveSpeed(1) below aims from the current route point toward point 1.
		mode_ = eMode.Move;

		playAnime( eAction.Move );

		// 移動
		moveSpeed_ = calcMoveSpeed( 1 );

		// 移動終わり
		yield break;
	}

	/// <summary>
	/// Starts a scripted move straight to the last route point, carried out by updateMoveEvent in
	/// FixedUpdate.
	/// </summary>
	public void playMoveEvent() {
		bEvent_ = true;
		playAnime( eAction.Move );
	}

	public bool isPlayingMoveEvent() {
		return bEvent_;
	}

	void updateMoveEvent() {
		if( bEvent_ ) {
			// The collider stays off for the whole move and is turned back on at arrival.
			collider_.enabled = false;
			int lastRootIndex = getLastRootIndex();
			// Moves by the negated EventMoveSpeed until the last point's y is reached. Only y is
			// snapped on arrival, so x keeps whatever the move gave it.
			if( rigidbody.position.y > rootList_[ lastRootIndex ].y ) {
				// 移動
				rigidbody.MovePosition( rigidbody.position - akainuData_.EventMoveSpeed * Time.fixedDeltaTime );
			} else {
				// 次の座標に移動
				rigidbody.position = new Vector3( rigidbody.position.x, rootList_[ lastRootIndex ].y, rigidbody.position.z );
				rootIndex_ = lastRootIndex;
				// シャッター開け
				Jackpot	marineShatter = PinballResource.Instance .getJackpot( PinballParameter.Instance.getStageNum() );
				marineShatter.enableMarineShatter();

				// 最後なら終わり
				mode_ = eMode.Attack;
				// 待機フェーズに行かないといけない
				changeAction( eAction.Wait );
				// 移動終了
				bEvent_ = false;
				// 当たり判定オン
				collider_.enabled = true;
			}
		}
	}

	void updateMove() {
		if( !bEvent_ && mode_ == eMode.Move ) {
			// 移動可能
			int nextIndex = getNextRootIndex();
			// Each physics step either moves toward the next point and returns, or snaps to that
			// point once its y is reached; the code after this block runs only on arrival.
			if( nextIndex < rootList_.Count ) {
				if( rigidbody.position.y > rootList_[ nextIndex ].y ) {
					// 移動
					rigidbody.MovePosition( rigidbody.position + moveSpeed_ * Time.fixedDeltaTime );

					// HP更新
					updateHPGauge();
					return;
				} else {
					// 次の座標に移動
					rigidbody.position = new Vector3( rootList_[ nextIndex ].x, rootList_[ nextIndex ].y, rigidbody.position.z );
				}
			}
			rootIndex_ = nextIndex;
			// 一定の高さまで登るとシャッター開く
			if( rootIndex_ >= akainuData_.MarineShutterLine ) {
				Jackpot	marineShatter = pinballResource_ .getJackpot( PinballParameter.Instance.getStageNum() );
				marineShatter.enableMarineShatter();
				// shutterFlag makes the close animation play once per crossing of the line, not at
				// every later point.
				if( shutterFlag == false ) {
					StartCoroutine( playCloseAnime( ShutterClose.eClose.ON ) );
					shutterFlag = true;
				}
			}

			// 次が最後でなければ
			if( nextIndex + 1 < rootList_.Count ) {
				// 速度計算しなおし
				moveSpeed_ = calcMoveSpeed( nextIndex + 1 );
			} else {
				// 最後なら終わり
				mode_ = eMode.Attack;
				// 体力を最大まで戻す
				setHP( baseData().HP );
				// 待機フェーズに行かないといけない
				changeAction( eAction.Wait );
			}
		}
	}

	void updateRetrun() {
		// Knockback moves only while y is below the queue head, since retreating raises y.
		// rootIndex_ drops by one per target reached, which keeps the queue and the index in step.
		if( !pause_.pause && rootQueue_.Count > 0 ) {
			if( rigidbody.position.y < rootQueue_.Peek().Pos.y ) {
				// 移動
				rigidbody.MovePosition( rigidbody.position + rootQueue_.Peek().Speed * Time.fixedDeltaTime );

				// HP更新
				updateHPGauge();
				return;
			} else {
				// 次の座標に移動
				rigidbody.position = new Vector3( rootQueue_.Peek().Pos.x, rootQueue_.Peek().Pos.y, rigidbody.position.z );

				rootQueue_.Dequeue();
			}
			rootIndex_--;
			// 一定の高さより下がるとシャッター閉じる
			if( rootIndex_ < akainuData_.MarineShutterLine ) {
				Jackpot	marineShatter= pinballResource_ .getJackpot( PinballParameter.Instance.getStageNum() );
				marineShatter.disableMarineShatter();
				if( shutterFlag == true ) {
					StartCoroutine( playCloseAnime( ShutterClose.eClose.OFF ) );
					shutterFlag = false;
				}
			}
			// Reaching index 0 ends the retreat: the attack collision and gauge go off, and
			// Defense begins, whose timer later restarts the move.
			if( rootIndex_ <= 0 ) {
				enableAttackCollision( false );
				hpGauge_.gameObject.SetActiveRecursively( false );
				mode_ = eMode.Defense;
				changeAction( eAction.Defense );
				// 撤退終了なら雑魚出現
				popupEnemy();

				// ボーナスアニメ
				StartCoroutine( playBonusAnime( BonusLogo.eBonus.On ) );
			}
		}
	}

	// 移動
	void FixedUpdate()
	{
		// ポーズ中は行わない
		if( pause_.pause ) {
			return;
		}

		updateMoveEvent();
		updateMove();
		updateRetrun();
	}

	// 攻撃ターゲットからダメージを食らう
	public override void addDamage( int damage )
	{
		int tempDamage = damage;
		// Outside Attack mode the damage is zeroed, and the body shakes instead, along with the
		// gauge if it is shown.
		if( mode_ != eMode.Attack ) {
			tempDamage = 0;
			iTween.ShakePosition( this.gameObject, iTween.Hash( "amount", new Vector3 ( 0.3f, 0.3f, 0f ), "time", 0.3f, "isLocal", true ) );
			if( hpGauge_ && hpGauge_.gameObject.active ) {
				iTween.ShakePosition( hpGauge_.gameObject, new Vector3( 0.01f, 0.01f, 0f ), 0.3f );
			}
		}
		else
		{
			// Example: HP 5 and damage 2 queue route points 4 and then 3, each with the speed
			// toward it scaled by 2, so heavier hits retreat faster. Indices below 0 are not
			// queued.
			for( int i = 0; i < tempDamage; i++ ) {
				int index = data_.HP-1-i;
				if( index < 0 ) {
					break;
				}
				Vector2 speed = calcMoveSpeed( index ) * (float)tempDamage;
				entryMovePos( index, speed );
			}
		}
		// HP drops at once, while the queued points are walked afterwards by updateRetrun.
		setHP( data_.HP - tempDamage );
	}

	// 攻撃ターゲットへの当たり判定（当たり判定オブジェクトにアタッチされた側がコール）
	protected override void collisionEnterCB( Collision collision )
	{
		if( collision.gameObject.tag != TagName.BALL ) {
			return;
		}

		ContactPoint contact = collision.contacts[0];

		// The impulse is the ball's own direction times Bounce, plus the negated contact normal
		// times BumperPower.
		Vector3 addPower_Ball = collision.rigidbody.velocity.normalized * objectData_.Bounce;
		Vector3 addPower_Object = -contact.normal * objectData_.BumperPower;
		collision.collider.rigidbody.AddForce( addPower_Ball + addPower_Object, ForceMode.Impulse );
		SoundPlayer.Instance.playSEDefault( eSE.SE_006_hit , eSEAudio.OneShot1 );

		// In Attack mode, damage is the ball's attack power, falling back to 1 when the colliding
		// object has no Ball. Outside Attack mode, or once HP is 0, it is 0; outside Attack mode
		// addDamage still runs for its shake.
		int damage = 1;
		if( mode_ == eMode.Attack ) {
			Ball ball = collision.gameObject.GetComponent<Ball>();
			if( ball != null ) {
				damage = ball.getAtkPower();
			}
		} else {
			damage = 0;
		}
		if( data_.HP <= 0 ) {
			damage = 0;
		}
		addDamage( damage );

		// スコア加算
		if( mode_ == eMode.Defense ) {
			PinballParameter.Instance.addScore( objectData_.ScoreData.BonusScore );
			ScoreEffect.Instance.GetMiniScore( this.gameObject, objectData_.ScoreData.BonusScore, true );
		} else {
			PinballParameter.Instance.addScore( objectData_.ScoreData.Score );
			ScoreEffect.Instance.GetMiniScore( this.gameObject, objectData_.ScoreData.Score, false );
		}

		// 当たりエフェクト
		StartCoroutine(
			PinballUtility.Instance.playHitEffect( collision.contacts[0].point ) );
	}

	// アクションに割り当てたアニメーション名取得
	protected override string getAnimeName( eAction action )
	{
		switch( action ) {
		case eAction.Dead:		return string.Empty;
		case eAction.Reborn:	return string.Empty;
		case eAction.Wait:		return "akainu2_idle";
		case eAction.Attack:	return "akainu2_attack";
		case eAction.Move:		return "akainu2_walk";
		}
		return string.Empty;
	}

	Vector2 calcMoveSpeed( int index )
	{
		// Direction from the current route point toward point index, with each axis scaled by
		// MoveSpeed. The sign flip turns current-minus-target into a heading toward the target.
		Vector2 distanceNomalized = getCurrentRoot() - rootList_[ index ];
		distanceNomalized.Normalize();
		return new Vector2( distanceNomalized.x * -akainuData_.MoveSpeed.x, distanceNomalized.y * -akainuData_.MoveSpeed.y );
	}

	void entryMovePos( int index, Vector2 speed ) {
		rootQueue_.Enqueue( new KnockBackParam( new Vector3( rootList_[ index ].x, rootList_[ index ].y, 0.0f ), speed ) );
	}

	Vector2 getCurrentRoot() {
		return rootList_[ rootIndex_ ];
	}

	int getNextRootIndex() {
		return rootIndex_ + 1;
	}

	int getPrevRootIndex() {
		return rootIndex_ - 1;
	}

	int getLastRootIndex() {
		return rootList_.Count - 1;
	}

	int getKnockBackIndex( int damage ) {
		int	knockBackIndex = Mathf.Clamp( rootIndex_ - damage, 0, getLastRootIndex() );
		Debug.Log( "KnockBack : " + knockBackIndex ); 
		return knockBackIndex;
	}

	void popupEnemy() {
		// 撤退終わったら雑魚を出現
		foreach( EnemyBase enemy in enemyList_ ) {
			// Each bonus enemy is activated, restarted with begin and faded in.
			enemy.gameObject.SetActiveRecursively( true );
			enemy.begin();
			StartCoroutine( enemy.alphaAnimation( true ) );
		}
	}

	IEnumerator playBonusAnime( BonusLogo.eBonus type ) {
		BonusLogo	logo = pinballResource_.getBonusObj( type );
		// The logo is shown only while its animation plays.
		logo.gameObject.SetActiveRecursively( true );
		yield return StartCoroutine( logo.playAnime() );
		logo.gameObject.SetActiveRecursively( false );
	}

	IEnumerator deadEnemy() {
		//enemyの挙動停止フラグオン
		foreach( EnemyBase enemy in enemyList_ ) {
			StartCoroutine( enemy.alphaAnimation( false ) );
		}

		bool	bWait = true;
		// Polls each frame until no bonus enemy is still fading, then deactivates them all. It
		// yields at least once, even when nothing was fading.
		while( bWait ) {
			bWait = false;
			foreach( EnemyBase enemy in enemyList_ ) {
				if( enemy.isAlphaAnimation() ) {
					bWait = true;
					break;
				}
			}
			yield return 0;
		}

		foreach( EnemyBase enemy in enemyList_ ) {
			enemy.gameObject.SetActiveRecursively( false );
		}
	}

	IEnumerator playCloseAnime( ShutterClose.eClose type ) {
		ShutterClose	close = pinballResource_.getShutterObj( type );
		close.gameObject.SetActiveRecursively( true );
		yield return StartCoroutine( close.playAnime() );
		close.gameObject.SetActiveRecursively( false );
	}

	/// <summary>
	/// Starts true, so the first pass over MarineShutterLine in updateMove plays no ON animation,
	/// while the first drop below the line in updateRetrun plays OFF. After that the two alternate.
	/// </summary>
	bool	shutterFlag = true;
}
