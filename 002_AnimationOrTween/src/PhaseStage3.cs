/*
 * Runs stage 3 as a boss sequence. Each frame it checks the boss for the current pattern; on that
 * boss's defeat it either advances to the next boss or, after the last pattern, hides the buggies
 * and Marcos and plays the closing event. That event pauses the game, releases a set of event
 * balls, carries them over, advances stage 1's boss index and sets the result to Clear. A clear
 * reserves stage 1, while a lost ball with no Marco ends the stage and reserves stage 2.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// ステージ3フェーズ
/// </summary>
public class PhaseStage3 : PhaseStageBase
{
	private CharaMarco marco;
	private SlotTimer slotTimer;

	public override void onAwake()
	{
		stage_ = eStage.Num3;
	}

	public override void onSetup()
	{
		setup();

		marco = (CharaMarco)PinballResource.Instance.getCharaRoot( DataTable.eChara.Marco );

		slotTimer = PinballResource.Instance.getSlotTimer();
		slotTimer.restart();
		cancelSlotTimer();
		cancelSlotTimerCrocodile();


		StartCoroutine( execute() );
	}

	private IEnumerator execute()
	{
		CharaBase.pattern = DataTable.eCharaPattern.stage3;

		while( result_ == eResult.Play )
		{
			// ボス撃破判定
			if( !status_.clear )
			{
				DataTable.eEnemy eBoss = dataTbl_.getBoss( status_.pattern );

				// ボスが倒された時
				if( resource_.getBossRoot( eBoss ).getHP() <= 0 )
				{
					GlobalGameData.SetTrophyInGame( GlobalGameData.TrophyType.No_03 );

					yield return new WaitForSeconds( 0.1f );

					cancelSlotTimerCrocodile();

					// 次のボス戦へ移行
					if( info_.Patterns.Length - 1 != status_.bossIndex )
					{
						// A bossIndex equal to the last pattern index means the boss just defeated
						// was the final one.
						yield return StartCoroutine( nextBoss( eBoss ) );
					}
					// ステージ3で勝利した場合キャラたちを見えなくする
					else {
						GlobalGameData.SetTrophyInGame( GlobalGameData.TrophyType.No_04 );

						CharaBuggy[] buggys = resource_.getCharaRoot( DataTable.eChara.Buggy ).GetComponentsInChildren<CharaBuggy> ( true );
						
						foreach( CharaBuggy buggy in buggys ) {		
							buggy.BuggyHidden();
						}
						CharaMarco[] marcos = resource_.getCharaRoot( DataTable.eChara.Marco ).GetComponentsInChildren<CharaMarco> ( true );		
						
						foreach( CharaMarco marco in marcos ) {		
							marco.MarcoHidden();
						}

						yield return StartCoroutine( playTrans1_2( eBoss ) );
						// playTrans1_2 has set result_ to Clear, so breaking here reserves stage 1
						// below.
						break;
					}
				}
			}

			if( utility_.isOverGameOverLine( ball_.gameObject ) )
			{
				if( marco.gameObject.active ) {
					ball_.gameObject.SetActiveRecursively( true );
					marco.startInvocation( ball_.gameObject.name );
				} else {
					parameter_.addTransBall( ball_ );

					result_ = eResult.Over;
					break;
				}
			}

			yield return 0;
		}
		
		cancelSlot();

		if( result_ == eResult.Clear ) {
			parameter_.reserveStageNum( eStage.Num1 );
		} else {
			parameter_.reserveStageNum( eStage.Num2 );
		}
		
		PhaseMng.Instance.nextPhase( PhaseMng.ePhase.Transition );
	}

	/// <summary>
	/// 2stage以降にクリア通知する処理
	/// </summary>
	private IEnumerator playTrans1_2( DataTable.eEnemy boss )
	{
		// 自由に操作できるのを待つ
		yield return StartCoroutine( utility_.waitFreeOperate() );

		// 入力無効
		Input.enable = false;
		// ポーズ
		pause( true );

		// 敵はすぐに消滅させる
		yield return StartCoroutine( finishBoss( boss, false ) );

		// 全ボールの大きさを元に戻して非アクティブにする
		Ball[] balls = resource_.getBall().GetComponentsInChildren<Ball>( true );
		// Every ball, active or not, is hidden and reset to size M before the event balls are
		// placed.
		foreach( Ball ball in balls ) {
			ball.gameObject.SetActiveRecursively( false );
			ball.setSize( Ball.eSize.M );
		}

		// 2stage移行ボールデータ取得
		DataTable.AkainuEventData	eventData = dataTbl_.getAkainuEventData();
		DataTable.BallData			ballData = dataTbl_.getBall();
		// 最大個数分のボールを取得して動作させる
		for( int i = 0; i < DataTable.EVENT_VISIBLE_BALL_MAX; ++i )
		{
			DataTable.EventBallDisposeData	dispose = ballData.EventDisposes[ i ];
			Ball	ball = resource_.getBall( dispose.Type );
			ball.gameObject.SetActiveRecursively( true );
			ball.transform.position = dispose.Pos;
			// The event balls fly with their colliders off, so they hit nothing until each one
			// crosses the game-over line.
			ball.collider.enabled = false;
			ball.setPress( false );			// 下スイッチ押下中フラグオフ
			ball.rigidbody.velocity = eventData.Velocity;
			ball.rigidbody.angularVelocity = eventData.AngularVelocity;
		}

		// 全ボールが下に移動するのを待つ
		List< Ball >	ballList = new List< Ball >();
		utility_.getActiveBall( ref ballList );
		// Only the event balls are active at this point, since every ball was deactivated above.
		// The balls are checked in turn, and one that has already crossed is passed at once, so
		// the wait ends when the slowest ball has crossed.
		foreach( Ball ball in ballList )
		{
			while( !utility_.isOverGameOverLine( ball.gameObject ) ) {
				yield return 0;
			}
		}

		foreach( Ball ball in ballList )
		{
			// モード3はステージを超えて残り続けるので
			parameter_.addTransBall( ball );
			ball.setPress( true );			// 下スイッチ押下中フラグオン
			ball.collider.enabled = true;
		}
		// 残ったボールはすぐにシリンダーに移動するのでシリンダーは一時停止
		utility_.allCannonPause( true );

		// ボス指定変更
		parameter_.getStageStatus( (int)eStage.Num1 ).bossIndex++;

		result_ = eResult.Clear;

		// ポーズ解除
		pause( false );
		// 入力有効
		Input.enable = true;
	}

	/// <summary>
	/// Applies the same pause state to every group the utility can pause. It is called in a pair
	/// around the event so that everything stops and resumes together.
	/// </summary>
	private void pause( bool bPause )
	{
		utility_.allEnemyPause( bPause );
		utility_.allBulletPause( bPause );
		utility_.allFlipperPause( bPause );
		utility_.allSlotCharaPause( bPause );
		utility_.allSFloorPause( bPause );
		utility_.allCannonPause( bPause );
		utility_.allSlotPause(bPause);
	}
}
