/*
 * Captures one M-size ball that enters the trigger and runs a bonus sequence on it. The ball is
 * tweened to the hole and paused. Once the tween ends, the stage's Jackpot either plays a reel
 * pattern with the bonus score or, for the marine shatter case, a configured wait passes. The ball
 * is then unpaused and launched with the stage's configured velocity.
 */
using UnityEngine;
using System.Collections;

public class Hole : ObjectBase
{
	private Ball		ball_;

	/// <summary>
	/// Set while this hole holds a pause on ball_, so resetCurrentBall releases only a pause this
	/// hole took.
	/// </summary>
	private bool		bCallPause_;
	[SerializeField]
	private Renderer	lamp_;  // 穴ぼこを照らすランプ
	private PinballResource resource_;
	private PinballParameter parameter_;

	public Ball getCurrentBall()
	{
		return this.ball_;
	}

	public void resetCurrentBall()
	{
		if(this.ball_ == null)	return;

		if(this.bCallPause_)
		{
			this.ball_.pause( false );
			this.bCallPause_ = false;
		}

		this.ball_	= null;
	}

	void Start()
	{
		this.setup( DataTable.eObject.Hole );
		this.resource_ = PinballResource.Instance;
		this.parameter_ = PinballParameter.Instance;
	}

	IEnumerator execute()
	{
		if( this.lamp_ )	{ this.lamp_.enabled = true; }

		SoundPlayer.Instance.playSEDefault( eSE.SE_007_, eSEAudio.OneShot1 );

		// 穴にボールが飛び込む処理
		float   speed	= this.ball_.rigidbody.velocity.magnitude;
		
		// 穴付近でボールが突然止まった場合はスピードが0になるので、
		// スピードが小さい時は下駄を履かす
		if( speed < 10.0f ) { speed = 10.0f;}
		
		// Speed is floored at 10 just above, so a ball that stopped near the hole (speed 0) still
		// moves in at speed 10.
		iTween.MoveTo( this.ball_.gameObject, iTween.Hash( "x", this.transform.position.x,
		                                                 "y", this.transform.position.y,
		                                                 "speed", speed ) );
		
		// ボールおよび、タッチ操作の停止
		this.ball_.pause( true );
		this.bCallPause_        = true;

		// ボールが穴に入った事を告げる
		while( this.ball_.gameObject.GetComponent<iTween>() != null)	{ yield return 0; }

		// スコア付与
		int bonus_score = getBonusScore();

		if (this.resource_ == null || this.parameter_ == null) {
			Debug.LogWarning("Not Setting PinballResource or PinballParameter !!!");
			this.resource_ = PinballResource.Instance;
			this.parameter_ = PinballParameter.Instance;
		}

		Jackpot pot = this.resource_.getJackpot(this.parameter_.getStageNum());
		if (!pot.isMarineShatter()) {
			// 海底の水槽以外
			yield return base.StartCoroutine (pot.playReelPattern2 (bonus_score));
			GlobalGameData.SetTrophyInGame( GlobalGameData.TrophyType.No_14 );
		} else {
			// 海底の水槽の場合
			eStage stage = PinballParameter.Instance.getStageNum();
			yield return new WaitForSeconds(DataTable.Instance.getHoleData(stage).MarineShatterWaitSecond);
		}
		
		// ランプ点灯制御
		if( this.lamp_ )	{ this.lamp_.enabled	= false; }	
		
		// 穴から飛び出る処理
		if( this.ball_ != null )
		{
			// 一時停止を解除
			this.ball_.pause( false );
			this.bCallPause_	= false;

			// The launch velocity is set only once the ball reports itself unpaused.
			while( this.ball_.isPause() )	{ yield return null; }

			eStage stage	= PinballParameter.Instance.getStageNum();
			this.ball_.rigidbody.velocity = (Vector3)DataTable.Instance.getHoleData(stage).Velocity;
			
			this.ball_	= null;

			SoundPlayer.Instance.playSEDefault( eSE.SE_007_, eSEAudio.OneShot1 );
		}
	}

	void OnDisable()
	{
		this.resetCurrentBall();
	}

	void OnTriggerEnter( Collider other )
	{
		// A hole already holding a ball ignores further entries.
		if(this.ball_ != null)	{ return; }
		
		// ボールとの接触
		this.ball_	= other.gameObject.GetComponent<Ball>();
		if(this.ball_ == null)	{ return; }
		
		// 中ボールがきたら実行
		if( this.ball_.getSize() != Ball.eSize.M )
		{
			// Clearing the field for other sizes lets the next ball be captured.
			this.ball_	= null;
			return; 
		}

		StartCoroutine( this.execute() );
	}
}
