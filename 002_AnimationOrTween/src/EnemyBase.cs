/*
 * Runs an enemy as an action state machine. setup binds a resource object's sprite, colliders and
 * data-table entry. begin resets HP and the gauge, then starts execute, a coroutine that starts a
 * new action coroutine when changeAction has asked for one and runs it to the end. Actions chain
 * through changeAction: a boss loops Wait and Attack, a ball hit reaches addDamage, and 0 HP leads
 * to Dead. Dead fades the enemy out and, when Reborn is above zero, goes on to RebornWait, Reborn
 * and back to Wait. Timed waits add the last pause's length so a pause doesn't use up their time.
 * Subclasses supply clip names through getAnimeName.
 */
using UnityEngine;
using System.Collections;

public abstract class EnemyBase : ObjectBase
{
	public enum eAction
	{
		Invalid = 0,
		Wait,
		Dead,
		Reborn,
		RebornWait,
		Attack,
		Defense,
		EventDead,
		Move,
	}

	private DataTable.eEnemy etype_;		// データテーブルに紐づく敵の種別
	/// <summary>
	/// A separate counted pause that only holds back a boss's attack timer, through setAtkStop.
	/// pause_ also freezes the sprite animation.
	/// </summary>
	protected PauseParam atkPause_ = new PauseParam();
	protected PauseParam pause_ = new PauseParam();
	/// <summary>
	/// Holds this instance's changing values, such as current HP. baseData() reads the table entry
	/// again for the full values, such as maximum HP.
	/// </summary>
	protected DataTable.EnemyData data_;	// 敵のデータテーブル
	protected DataTable dataTbl_ = null;	// 敵のデータテーブル
	protected EnemyBase.eAction startActionType_ = EnemyBase.eAction.Wait;
											// 開始Action
	protected GameObject resource_ = null;	// 敵のリソース
	protected tk2dAnimatedSprite anime_ = null;
	protected Collider collider_ = null;
	protected BossAttack attackCollider_ = null;
	protected MeshRenderer render_ = null;
	protected tk2dAnimatedSprite sprite_ = null;
	protected HPGauge hpGauge_ = null;		// HPゲージ
	/// <summary>
	/// World-space offset added to the enemy's position before the HP gauge is projected. It stays
	/// zero for non-bosses.
	/// </summary>
	private Vector2 gaugePos_ = Vector3.zero;

	/// <summary>
	/// actionType_ is the action execute is running, and nextActionType_ is the one changeAction
	/// asked for. execute starts a new action only when the two differ.
	/// </summary>
	private EnemyBase.eAction actionType_ = EnemyBase.eAction.Invalid;	// アクション
	private EnemyBase.eAction nextActionType_ = EnemyBase.eAction.Invalid;	// 次のアクション

	private delegate IEnumerator ActionFunction();	// アクション実行
	/// <summary>
	/// The coroutine factory changeActionFunction picks for the requested action. execute calls it
	/// to start the action.
	/// </summary>
	private ActionFunction	action_			= null;

	private bool bAlphaAnim_ = false;
	protected abstract string getAnimeName(eAction action);

	private Camera orthoCamera_;
	private Camera persCamera_;

	protected EnemyBase()
	{
	}

	public DataTable.eEnemy getEnemyType() { return this.etype_; }

	/// <summary>
	/// セットアップ
	/// </summary>
	public void setup(DataTable.eEnemy type, GameObject resource)
	{
		this.etype_ = type;

		this.resource_ = resource;
		this.anime_ = resource.GetComponentInChildren<tk2dAnimatedSprite>();

		// Each collider whose name lacks "Attack" becomes the body collider, so the last one found
		// wins. The others provide the BossAttack hitbox.
		var colliders = resource.GetComponentsInChildren<Collider>(true);
		foreach ( var col in colliders )
		{
			if ( !col.name.Contains("Attack") )
			{
				this.collider_ = col;
			}
			else
			{
				this.attackCollider_ = col.GetComponent<BossAttack>();
			}
		}

		this.render_ = resource.GetComponentInChildren<MeshRenderer>();
		this.sprite_ = resource.GetComponentInChildren<tk2dAnimatedSprite>();

		// 非表示
		this.render_.enabled	= false;		// cshrp(メッシュレンダラー)
		this.sprite_.enabled	= false;		// cshrp(スプライトレンダラー)

		this.dataTbl_ = DataTable.Instance;				// テーブル
		this.data_	= new DataTable.EnemyData(dataTbl_.getEnemyData(etype_));

		this.persCamera_ = PinballResource.Instance.getPersCamera();
		this.orthoCamera_ = PinballResource.Instance.getUICamera().camera;

		// Only bosses read a gauge offset, because only bosses get an HP gauge in begin.
		if ( this.data_.IsBoss )
		{
			this.gaugePos_ = this.dataTbl_.getBossGaugeData(this.etype_).PosOffset;
		}
	}

	protected virtual void start()
	{
	}

	#region アクションコルーチン
	/// <summary>
	/// 移動
	/// </summary>
	protected virtual IEnumerator actionMove()
	{
		yield break;
	}

	/// <summary>
	/// 防御
	/// </summary>
	protected virtual IEnumerator actionDefense()
	{
		yield break;
	}

	/// <summary>
	/// 攻撃
	/// </summary>
	protected virtual IEnumerator actionAttack()
	{
		// When no Attack clip resolves, the enemy goes straight back to Wait.
		if ( !this.playAnime(eAction.Attack) )
		{
			this.changeAction(eAction.Wait);

			yield break;
		}

		SoundPlayer.Instance.playSEDefault(eSE.SE_009_slot_attack, eSEAudio.OneShot1);

		// The hitbox timing runs alongside the animation rather than after it.
		StartCoroutine(this.attackCollisionCoroutine());

		// The loop ends early if HP reaches 0. Wait is then skipped so it doesn't overwrite the
		// Dead request that addDamage made.
		while ( anime_.Playing && data_.HP > 0 )
		{
			yield return 0;	// 1フレーム待つ
		}

		// 死んだら撃たなくする
		if ( data_.HP > 0 )
		{
			this.changeAction(eAction.Wait);
		}
	}

	/// <summary>
	/// 攻撃中の当り判定コルーチン
	/// </summary>
	protected IEnumerator attackCollisionCoroutine()
	{
		// The hitbox turns on AttackEnableTime after the attack starts. It stays on for
		// AttackDisableTime plus the length of the last pause. For example, 1.0 s with a 0.5 s
		// pause keeps it on for about 1.5 s.
		yield return new WaitForSeconds(this.baseData().Attack.AttackEnableTime);
		this.enableAttackCollision(true);

		var stime = Time.time;
		// Reset so a pause from an earlier action doesn't stretch this window.
		this.pause_.pauseTime = 0.0f;

		while ( (Time.time - stime) < this.baseData().Attack.AttackDisableTime + this.pause_.pauseTime && data_.HP > 0 )
		{
			while ( this.pause_.pause && data_.HP > 0 )
			{
				yield return 0;
			}

			yield return 0;
		}

		this.enableAttackCollision(false);
	}

	/// <summary>
	/// 死亡特殊
	/// </summary>
	protected virtual IEnumerator actionEventDead()
	{
		this.setActiveCollider(false);
		yield break;
	}

	/// <summary>
	/// 死亡
	/// </summary>
	protected virtual IEnumerator actionDead()
	{
		// The fade below runs to the end before the renderer and collider are switched off.
		SoundPlayer.Instance.playSEDefault(eSE.SE_007_, eSEAudio.OneShot1);
		yield return StartCoroutine(this.alphaAnimation(false));
		this.setActive(false);

		// With Reborn at zero or below, no new action is requested, so execute idles with Dead as
		// the current action.
		if ( this.data_.Reborn > 0.0f )
		{
			this.changeAction(eAction.RebornWait);
		}
	}

	/// <summary>
	/// 復活待ち
	/// </summary>
	protected virtual IEnumerator actionRebornWait()
	{
		var stime = Time.time;
		var duration = this.baseData().Reborn;
		this.pause_.pauseTime = 0.0f;

		// The deadline grows by the length of the last pause. For example, Reborn 3 s with a 2 s
		// pause ends after about 5 s.
		while ( (Time.time - stime) < (duration + this.pause_.pauseTime) )
		{
			while ( this.pause_.pause )
			{
				yield return 0;
			}

			yield return 0;
		}

		this.changeAction(eAction.Reborn);
	}

	/// <summary>
	/// 復活
	/// </summary>
	protected virtual IEnumerator actionReborn()
	{
		this.setActiveRender(true);
		yield return StartCoroutine(this.alphaAnimation(true));

		// 死亡待ちのところと復活が被った場合
		this.data_.HP = this.baseData().HP;
		this.changeAction(eAction.Wait);
	}

	/// <summary>
	/// 待機
	/// </summary>
	protected virtual IEnumerator actionWait()
	{
		// Wait shows the enemy and turns its collider on again, which also covers the end of a
		// Reborn.
		this.setActive(true);
		this.playAnime(eAction.Wait);

		// Non-bosses stop here. execute then keeps looping without a new action until something
		// calls changeAction.
		if ( !this.data_.IsBoss )
		{
			yield break;
		}

		// ボスの場合

		while ( this.data_.HP >= this.baseData().Attack.HP && this.data_.HP > 0 )
		{
			yield return 0;
		}

		// Any attack stop or general pause is waited out before the interval timer starts.
		while ( (this.atkPause_.pause || this.pause_.pause) && data_.HP > 0 )
		{
			yield return 0;
		}

		var stime = Time.time;
		var duration = this.baseData().Attack.Interval;
		this.pause_.pauseTime = 0.0f;
		this.atkPause_.pauseTime = 0.0f;

		// The attack interval is extended by the last pause of both pause sources.
		while ( (Time.time - stime) < (duration + this.pause_.pauseTime + this.atkPause_.pauseTime) && data_.HP > 0 )
		{
			while ( (this.pause_.pause || this.atkPause_.pause) && data_.HP > 0 )
			{
				yield return 0;
			}

			yield return 0;
		}

		// A boss that died during the wait doesn't attack.
		if ( data_.HP > 0 )
		{
			this.changeAction(eAction.Attack);
		}
		else
		{
			while ( this.atkPause_.pause )
			{
				// Each false removes one count from PauseParam's counter, so the loop repeats
				// until every pending attack stop is released.
				this.atkPause_.pause = false;
			}
		}
	}

	/// <summary>
	/// 死亡イベント
	/// </summary>
	protected virtual void eventDeadCB()
	{
		// The default death goes to Dead. Subclasses can override this to pick another death
		// action.
		this.changeAction(eAction.Dead);
	}
	#endregion

	/// <summary>
	/// 開始(呼び出し元で更新されるまで休みにしておく)
	/// </summary>
	public void begin()
	{
		// 当り判定を無しに
		this.enableAttackCollision(false);

		// A boss that is already at 0 HP deactivates its whole object and is not restarted.
		if ( data_.IsBoss && data_.HP <= 0 )
		{
			// ボスが生きていない場合は全てを止める
			this.gameObject.SetActiveRecursively(false);
		
			return;
		}

		// HPゲージ所得
		if ( this.data_.IsBoss && PinballResource.Instance != null )
		{
			this.hpGauge_ = PinballResource.Instance.getHPGauge(this.data_.Type);
			this.hpGauge_.gameObject.SetActiveRecursively(true);

			// HPゲージ更新
			this.updateHPGauge();
		}

		// Non-bosses refill HP on every begin, while bosses keep their HP between begins.
		if ( !this.data_.IsBoss )
		{
			this.data_.HP = this.baseData().HP;
		}

		// Resetting to Invalid makes execute treat the start action as a change, even when it
		// matches the last action run.
		this.actionType_ = EnemyBase.eAction.Invalid;
		this.start();
		StartCoroutine(this.execute(this.startActionType_));
	}

	void OnEnable()
	{
		// Turns the body collider back on, since addDamage switches it off on death.
		if ( this.collider_ != null )
		{
			this.collider_.enabled = true;
		}
	}

	void OnDisable()
	{
		// Hides the HP gauge together with the enemy.
		if ( this.hpGauge_ != null )
		{
			this.hpGauge_.gameObject.SetActiveRecursively(false);
		}
	}

	public EnemyBase.eAction getAction() { return this.actionType_; }

	// HPゲージ更新
	public void updateHPGauge()
	{
		if ( hpGauge_ != null )
		{
			var offset = new Vector3(this.gaugePos_.x, this.gaugePos_.y, 0);
			// The offset world point is projected to the screen with the perspective camera, then
			// back into the UI camera's world. The gauge keeps its own z.
			var v = this.persCamera_.WorldToScreenPoint(transform.position + offset);
	    	v = this.orthoCamera_.ScreenToWorldPoint(v);
			v.z = this.hpGauge_.transform.localPosition.z;
	    	this.hpGauge_.transform.position = v;

			hpGauge_.setValue(data_.HP, baseData().HP);
		}
	}

	#region アクション実行 /////////////////////////////////////////////////////////////

	/// <summary>
	/// アクション実行
	/// </summary>
	private IEnumerator execute(EnemyBase.eAction startAction)
	{
		// actionType_ is Invalid at this point, so the loop picks up the start action in this same
		// frame.
		this.changeAction(startAction);

		while ( true )
		{
			if ( this.nextActionType_ != this.actionType_ )
			{
				this.actionType_ = this.nextActionType_;

				if ( this.action_ != null )
				{
					// The action runs to completion. A changeAction call made during it only
					// records the next action, which starts on a later pass.
					yield return StartCoroutine(this.action_());
				}
			}

			yield return 0;	// 1フレーム待つ
		}
	}

	// 衝突コールバック
	protected override void triggerEnterCB(Collider collision)
	{
		// 破りガ
		if ( collision.gameObject.tag != TagName.BALL )
		{
			return;
		}

		base.triggerEnterCB(collision);

		// Damage defaults to 1 when the colliding object has no Ball component.
		var damage = 1;
		var ball = collision.gameObject.GetComponent<Ball>();
		
		SoundPlayer.Instance.playSEDefault(eSE.SE_006_hit, eSEAudio.OneShot1);

		if ( ball != null )
		{
			damage = ball.getAtkPower();
		}

		this.addDamage(damage);
		StartCoroutine(PinballUtility.Instance.playHitEffect(this.transform.position));
	}

	// 衝突コールバック
	protected override void collisionEnterCB(Collision collision) 
	{
		// 破りガ
		if ( collision.gameObject.tag != TagName.BALL )
		{
			return;
		}

		base.collisionEnterCB(collision);

		var damage = 1;
		var ball = collision.gameObject.GetComponent<Ball>();
		
		SoundPlayer.Instance.playSEDefault(eSE.SE_006_hit, eSEAudio.OneShot1);

		if ( ball != null )
		{
			damage = ball.getAtkPower();
		}

		this.addDamage(damage);
		// The hit effect is placed at the first contact point, whereas the trigger callback uses
		// the enemy's own position.
		StartCoroutine(PinballUtility.Instance.playHitEffect(collision.contacts[0].point));
	}

	public virtual void addDamage( int damage )
	{
		// setHP clamps the result to 0 and above. For example, 3 HP with 5 damage gives 0.
		this.setHP(data_.HP - damage);
		iTween.ShakePosition(this.gameObject, iTween.Hash("amount", new Vector3(0.3f, 0.3f, 0), "time", 0.3f, "isLocal", true));
		// The gauge shakes only while it is shown.
		if ( hpGauge_ && hpGauge_.gameObject.active )
		{
			iTween.ShakePosition(this.hpGauge_.gameObject, new Vector3(0.01f, 0.01f, 0), 0.3f);
		}

		if ( data_.HP <= 0 )
		{
			// At 0 HP both the hitbox and the body collider turn off before death is requested.
			this.enableAttackCollision(false);
			collider_.enabled = false;
			this.eventDeadCB();
		}
	}

	/// <summary>
	/// 攻撃用当り判定の有効化
	/// </summary>
	protected void enableAttackCollision(bool bEnable)
	{
		if ( this.attackCollider_ != null )
		{
			this.attackCollider_.enable(bEnable);
		}
	}

	/// <summary>
	/// HP取得
	/// </summary>
	public int getHP() { return this.data_.HP; }

	/// <summary>
	/// HP設定
	/// </summary>
	public void setHP(int hp)
	{
		// HP is clamped to the range 0 to the table maximum, and the gauge is updated when one
		// exists.
		data_.HP = Mathf.Clamp(hp, 0, this.baseData().HP);
		if ( this.hpGauge_ != null )
		{
			this.hpGauge_.setValue(data_.HP, baseData().HP);
		}
	}

	/// <summary>
	/// 共通データ取得
	/// </summary>
	protected DataTable.EnemyData baseData()
	{
		return dataTbl_.getEnemyData(etype_);
	}

	/// <summary>
	/// アクティブ
	/// </summary>
	private void setActive( bool bActive )
	{
		this.setActiveRender(bActive);
		this.setActiveCollider(bActive);
	}

	/// <summary>
	/// 描画判定
	/// </summary>
	public bool isRender()
	{
		if ( this.render_ ) { return this.render_.enabled; }

		return false;
	}

	/// <summary>
	/// アクティブ
	/// </summary>
	public void setActiveRender( bool bActive )
	{
		if ( this.render_ )	{ this.render_.enabled = bActive; this.sprite_.enabled = bActive; }
	}

	/// <summary>
	/// 衝突判定のアクティブ
	/// </summary>
	private void setActiveCollider( bool bActive )
	{
		if ( this.collider_ )	{ this.collider_.enabled = bActive; }
	}

	/// <summary>
	/// アクション設定
	/// </summary>
	public void changeAction(EnemyBase.eAction action)
	{
		// This only records the request and picks its coroutine. execute starts it on its next
		// check.
		this.nextActionType_ = action;
		this.changeActionFunction(this.nextActionType_);
	}

	/// <summary>
	/// アクション関数設定
	/// </summary>
	private void changeActionFunction(EnemyBase.eAction actionType)
	{
		// Coroutineのため直接メソッドを呼び出さない
		switch ( actionType )
		{
		// Invalid has no case, so requesting it leaves the previous coroutine factory in place.
		case EnemyBase.eAction.Dead:		this.action_ = new ActionFunction(this.actionDead);			break;
		case EnemyBase.eAction.Reborn:		this.action_ = new ActionFunction(this.actionReborn);		break;
		case EnemyBase.eAction.RebornWait:	this.action_ = new ActionFunction(this.actionRebornWait);	break;
		case EnemyBase.eAction.Wait:		this.action_ = new ActionFunction(this.actionWait);			break;
		case EnemyBase.eAction.Attack:		this.action_ = new ActionFunction(this.actionAttack);		break;
		case EnemyBase.eAction.Defense:		this.action_ = new ActionFunction(this.actionDefense);		break;
		case EnemyBase.eAction.Move:		this.action_ = new ActionFunction(this.actionMove);			break;
		case EnemyBase.eAction.EventDead:	this.action_ = new ActionFunction(this.actionEventDead);	break;
		}
	}

	/// <summary>
	/// 攻撃停止
	/// </summary>
	public void setAtkStop(bool bPause)
	{
		this.atkPause_.pause = bPause;			// 攻撃停止
	}
	#endregion /////////////////////////////////////////////////////////////////////

	/// <summary>
	/// アニメID所得
	/// </summary>
	private int getAnimeID(eAction action)
	{
		string name = this.getAnimeName(action);

		// An empty clip name returns -1, which playAnime treats as having no clip.
		if ( name.Length <= 0 )
		{
			Debug.LogWarning("None Anime : " + name);
			return -1;
		}
		
		return anime_.anim.GetClipIdByName(name);
	}

	/// <summary>
	/// アニメ再生
	/// </summary>
	protected bool playAnime(eAction action)
	{
		int id = this.getAnimeID(action);
		if ( id == -1 )
		{
			Debug.LogWarning("Not Play Anime : " + action);
			return false;
		}

		this.anime_.Play(id);
		return true;
	}
	#region タイムストップ

	/// <summary>
	/// 停止
	/// </summary>
	public void pause(bool bPause)
	{
		// The counted PauseParam decides the resulting state, so the animation resumes only after
		// every pause has been released.
		this.pause_.pause	= bPause;			// 停止

		if ( this.pause_.pause )
		{
			this.anime_.Pause();
		}
		else
		{
			this.anime_.Resume();
		}
	}

	#endregion////////////////////////////////////////////////////////////////

	#region アニメーション

	/// <summary>
	/// アルファアニメーション(時間指定)
	/// </summary>
	public IEnumerator alphaAnimationWithDuration(bool show, float duration)
	{
		yield return StartCoroutine(this.alphaAnimationCommon(show, duration));
	}

	/// <summary>
	/// アルファアニメーション
	/// </summary>
	public IEnumerator alphaAnimation(bool show)
	{
		// The default fade lasts 0.5 s.
		yield return StartCoroutine(this.alphaAnimationCommon(show, 0.5f));
	}

	/// <summary>
	/// アルファアニメーション共通処理
	/// </summary>
	private IEnumerator alphaAnimationCommon(bool show, float duration)
	{
		this.bAlphaAnim_ = true;
		// The collider stays off during both fade directions and is turned back on only after a
		// fade-in.
		this.setActiveCollider(false);

		if ( !show )
		{
			// A fade-out hides the HP gauge at its start.
			if ( this.hpGauge_ ) { this.hpGauge_.gameObject.SetActiveRecursively(false); }
		}

		var c = this.anime_.color;
		var stime = Time.time;

		while ( (Time.time - stime) <= duration )
		{
			if (show)
			{
				// Alpha follows elapsed time over duration. For example, 0.25 s into a 0.5 s
				// fade-in gives alpha 0.5.
				c.a = Mathf.Lerp(0, 1, (Time.time - stime) / duration);
			}
			else
			{
				c.a = Mathf.Lerp(1, 0, (Time.time - stime) / duration);
			}

			this.anime_.color = c;
			yield return 0;
		}
		// The fade ends at its target alpha.
		c.a = show ? 1 : 0;
		this.anime_.color = c;

		// 当り判定再開
		if ( show )
		{
			this.setActiveCollider(true);
		}

		this.bAlphaAnim_ = false;
	}

	public bool isAlphaAnimation() { return bAlphaAnim_; }

	public void setAlpha(float alpha)
	{
		var c = this.anime_.color;
		c.a = alpha;
		this.anime_.color = c;
	}
	#endregion //アニメーション

	#region ボーナス加算

	protected IEnumerator waitAndAddBounus()
	{
		// The bonus is added 0.5 s after this coroutine starts.
		yield return new WaitForSeconds(0.5f);
		this.addBonusScore();
	}
	#endregion //ボーナス加算
}
