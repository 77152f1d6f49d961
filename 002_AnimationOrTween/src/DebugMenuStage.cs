using UnityEngine;
using System.Collections;

/// <summary>
/// デバッグメニューステージ.
/// </summary>
public class DebugMenuStage : DebugMenuBase
{
	/// <summary>
	/// Member order is the row order on the page, and Max must stay last because it is passed as
	/// the row count.
	/// </summary>
	private enum eItem {
		Unrivaled,
		Transition,
		Transition1_2,
		AutoFiring,
		Retry,
		BossHP,
		BallPower,
		BallSize,
		BallIncrease,
		BallPause,

		Max
	}

	private PinballParameter parameter_;
	private PinballResource resources_;
	private PinballUtility utility_;

	/// <summary>
	/// Static, so the chosen values and toggles survive when this menu object is recreated.
	/// </summary>
	private static Ball.eSize size_ = Ball.eSize.M;
	private static bool bUnrivaled_ = false;
	private static bool bTransition_ = false;
	private static bool bAutoFiring_ = false;

	private static int bossHP_ = 1;
	private static int atkPower_ = 10;

	private static int stageNum_ = 1;

	private static float autoFiringTime_ = 0.5f;

	IEnumerator Start()
	{
		// Without a PinballParameter the references stay null, and execute and draw then do
		// nothing.
		if( ! PinballParameter.IsInstance() )
			yield break;

		parameter_ = PinballParameter.Instance;
		resources_ = PinballResource.Instance;
		utility_ = PinballUtility.Instance;

		yield return StartCoroutine( base.onStart( (int)eItem.Max, "Stage" ) );
	}
	
	public override void execute()
	{
		if( parameter_ == null )
			return;

		// 無敵.
		if( isPressCenterButton( (int)eItem.Unrivaled ) )
		{
			// Turning off only clears the flag; the running loop sees it on its next frame and
			// ends.
			bUnrivaled_ = !bUnrivaled_;
			if( bUnrivaled_ )
				EventPlayer.Instance.StartCoroutine( unrivaled() );
		}

		// ステージ移行.
		varyInt( (int)eItem.Transition, ref stageNum_, 1, 0, 2 );
		// bTransition_ blocks a second transition while one is still running.
		if( isPressCenterButton( (int)eItem.Transition ) && ! bTransition_ )
			EventPlayer.Instance.StartCoroutine( forceTransition( stageNum_ ) );

		// ステージ1-2.
		if( isPressCenterButton( (int)eItem.Transition1_2 ) && ! bTransition_ )
			EventPlayer.Instance.StartCoroutine( forceTransition1_2() );

		// 自動打ち出し.
		varyFloat( (int)eItem.AutoFiring, ref autoFiringTime_, 0.1f, 0.1f, 10.0f );
		if( isPressCenterButton( (int)eItem.AutoFiring ) )
		{
			bAutoFiring_ = !bAutoFiring_;
			if( bAutoFiring_ )
				EventPlayer.Instance.StartCoroutine( autoFiring() );
		}

		// 残機固定.
		int retryNum = parameter_.getRetryNum();
		// Written back only when varyInt reports a change, so the game's own retry count is
		// otherwise left alone.
		if( varyInt( (int)eItem.Retry, ref retryNum, 1, 0, 9 ) )
			parameter_.setRetryNum( retryNum );

		// ボスHP.
		varyInt( (int)eItem.BossHP, ref bossHP_, 1, 0, 100 );
		if( isPressCenterButton( (int)eItem.BossHP ) )
		{
			EnemyBase[] bosses = resources_.getBossRoot().GetComponentsInChildren<EnemyBase>( true );
			foreach( EnemyBase boss in bosses )
				boss.setHP( bossHP_ );
		}

		// ボール威力.
		varyInt( (int)eItem.BallPower, ref atkPower_, 1, 0, 100 );
		if( isPressCenterButton( (int)eItem.BallPower ) )
		{
			Ball[] balls = resources_.getBall().GetComponentsInChildren<Ball>( true );
			foreach( Ball ball in balls )
				ball.setAtkPower( atkPower_ );
		}
		
		// ボールサイズ.
		int sizeIndex = (int)size_;
		// The new size applies only on a center press.
		varyInt( (int)eItem.BallSize, ref sizeIndex, 1, 0, (int)Ball.eSize.Max - 1 );
		size_ = (Ball.eSize)sizeIndex;
		if( isPressCenterButton( (int)eItem.BallSize ) )
		{
			Ball activeBall = PinballUtility.Instance.getActiveBall();
			// Sizes other than M go through expandSetup first; with no ball in play nothing is sized.
			if( activeBall == null )
				return;
			if( size_ == Ball.eSize.M )
				activeBall.setSize( size_ );
			else
				StartCoroutine( expandBall( activeBall ) );
		}

		// ボール増加.
		if( isPressCenterButton( (int)eItem.BallIncrease ) )
		{
			StartCoroutine( utility_.increaseBall() );
		}

		// ボールポーズ.
		Ball pauseBall = utility_.getActiveBall();
		if( pauseBall != null )
		{
			// Left calls pause(false) and right calls pause(true); the row shows the ball's pause
			// count.
			if( isPressLeftButton( (int)eItem.BallPause ) )
				pauseBall.pause( false );
			else if( isPressRightButton( (int)eItem.BallPause ) )
				pauseBall.pause( true );
		}
	}

	public override void draw()
	{
		if( parameter_ == null )
			return;

		drawItemCenterOnly( (int)eItem.Unrivaled, "MUTEKI : " + (bUnrivaled_?"TRUE":"FALSE") );
		drawItem( (int)eItem.Transition, "Transition : " + stageNum_ );
		drawItemCenterOnly( (int)eItem.Transition1_2, "Transition1-2" );
		drawItem( (int)eItem.AutoFiring, "AutoFiring : " + autoFiringTime_ );
		drawItem( (int)eItem.Retry, "Retry : " + parameter_.getRetryNum() );
		drawItem( (int)eItem.BossHP, "BossHP : " + bossHP_ );
		drawItem( (int)eItem.BallPower, "BallPower : " + atkPower_ );
		drawItem( (int)eItem.BallSize, "BallSize : " + size_ );
		drawItem( (int)eItem.BallIncrease, "BallIncrease" );
		Ball activeBall = utility_.getActiveBall();
		if( activeBall != null )
		{
			drawItem( (int)eItem.BallPause, "BallPause : " + activeBall.getPauseCount() );
		}
	}

	/// <summary>
	/// ボール膨張.
	/// </summary>
	/// <returns>The ball.</returns>
	/// <param name="ball">Ball.</param>
	private IEnumerator expandBall( Ball ball )
	{
		yield return StartCoroutine( ball.expandSetup() );
		ball.setSize( Ball.eSize.L );
	}

	/// <summary>
	/// 自動打ち出し.
	/// </summary>
	/// <returns>The firing.</returns>
	private IEnumerator autoFiring()
	{
		Ball ball = utility_.getActiveBall();
		float gameOverLine = DataTable.Instance.getTransitionData().GameOverLine;
		// The ball is captured once, so this ends when that ball is gone or the toggle is turned
		// off.
		while( bAutoFiring_ && ball != null )
		{
			float startTime = Time.time;
			// Read each cycle, so a changed interval applies from the next launch.
			float duration = autoFiringTime_;
			// ボールがライン外に出たか、もしくは一定時間経過するまで待ちます.
			while( (Time.time - startTime) < duration && ball != null && ball.transform.position.y > (gameOverLine + 0.5f) )
			{
				yield return 0;
			}

			if( ball == null )
				break;
			// ポーズ中は処理を回避.
			while( ball.isPause() )
				yield return 0;

			// Relaunches from a fixed spot with a fixed downward velocity.
			ball.transform.position = new Vector3( 1, 15, ball.transform.position.z );
			ball.rigidbody.velocity = new Vector3( 0, -200, 0 );

			yield return 0;
		}

		// LCからオフに切り替えられた場合は、ここで戻しておく..
		bAutoFiring_ = false;
	}

	/// <summary>
	/// 自機を無敵にします.
	/// </summary>
	/// <returns>The unrivaled.</returns>
	private IEnumerator unrivaled()
	{
		float gameOverLine = DataTable.Instance.getTransitionData().GameOverLine;
		Ball ball = utility_.getActiveBall();

		while( bUnrivaled_ && ball != null )
		{
			Vector3 pos = ball.transform.position;
			// Every frame, the ball is moved back up before it gets within 0.5 of the game-over
			// line.
			if( pos.y <= gameOverLine + 0.5f )
				ball.transform.position = new Vector3( 3, 12, pos.z );

			yield return 0;
		}
		// LCからオフに切り替えられた場合は、ここで戻しておく..
		bUnrivaled_ = false;
	}

	/// <summary>
	/// ステージ強制移行.
	/// </summary>
	/// <returns>The transition.</returns>
	private IEnumerator forceTransition( int stage )
	{
		// Only forward jumps are allowed; the current or an earlier stage is ignored.
		if( stage <= (int)parameter_.getStageNum() )
			yield break;

		// ボールなしの場合は切り上げ.
		if( utility_.getActiveBall() == null )
			yield break;

		// 演出中の場合:切り上げ.
		if( EventPlayer.Instance.getPlayCnt() > 0 )
			yield break;

		bTransition_ = true;
		yield return EventPlayer.Instance.StartCoroutine( phaseTransition( stage ) );
		bTransition_ = false;
	}

	private IEnumerator forceTransition1_2()
	{
		// ボールなしの場合は切り上げ.
		if( utility_.getActiveBall() == null )
			yield break;

		// 演出中の場合:切り上げ.
		if( EventPlayer.Instance.getPlayCnt() > 0 )
			yield break;

		// Set before forceTransition(2) and cleared only after the bosses are zeroed.
		bTransition_ = true;
		yield return EventPlayer.Instance.StartCoroutine( forceTransition( 2 ) );

		EnemyBase[] bosses = resources_.getBossRoot().GetComponentsInChildren<EnemyBase>( true );
		foreach( EnemyBase boss in bosses )
		{
			// AkainuEx keeps its HP; every other boss is set to 0.
			if( boss.getEnemyType() == DataTable.eEnemy.AkainuEx )
				continue;
			boss.setHP( 0 );
		}

		bTransition_ = false;
	}
	
	/// <summary>
	/// フェーズ遷移.
	/// </summary>
	private IEnumerator phaseTransition( int stage )
	{
		DataTable tbl = DataTable.Instance;
		int currentStage = (int)parameter_.getStageNum();
		
		// 現在位置から設定ステージまでの処理を行う.
		for( int i=currentStage;i<stage;++i )
		{
			// ステージクリア扱いにする.
			parameter_.addTransBall( utility_.getActiveBall() );
			PinballParameter.StageStatus status = parameter_.getStageStatus( i );
			// この段階でステージクリア扱いにします.
			PhaseStageBase[] stageBases = PhaseMng.Instance.gameObject.GetComponents<PhaseStageBase>();
			foreach( PhaseStageBase stageBase in stageBases )
			{
				if( (int)stageBase.getStageNumber() == i )
				{
					stageBase.debugForceResult( PhaseStageBase.eResult.Clear );
					break;
				}
			}
			
			// 一度もクリアしたことがないステージの場合、バトルを強制クリア扱いにします.
			if( ! status.clear )
			{
				DataTable.StageInfo info = tbl.getStageInfo( (eStage)i );
				// 1-1:2ボス,1-1・2-1:1ボス.
				if( i == 0 )
				{
					// With 5 patterns, stage 0 gets bossIndex 3 and killBossNum 2; other stages
					// need 4 patterns for the same result.
					status.bossIndex = info.Patterns.Length - 2;
					status.killBossNum = info.Patterns.Length - 3;	// 雑魚+1ボス.
				}
				else
				{
					status.bossIndex = info.Patterns.Length - 1;
					status.killBossNum = info.Patterns.Length - 2;	// 雑魚+1ボス.
				}
				status.pattern = info.Patterns[status.bossIndex];
				status.clear = true;
			}

			// トランジションまで待つ.
			while( PhaseMng.Instance.getCurrentPhase().getPhaseType() != PhaseMng.ePhase.Transition )
				yield return 0;

			// トランジションから遷移するのを待つ.
			PhaseMng.ePhase nextPhase = (PhaseMng.ePhase)((int)PhaseMng.ePhase.Stage1 + i + 1);
			while( PhaseMng.Instance.getCurrentPhase().getPhaseType() != nextPhase )
				yield return 0;

			// その際に演出が発生する可能性があるので終了を待っておく.
			while( EventPlayer.Instance.getPlayCnt() > 0 )
				yield return 0;
		}
	}
}
