/*
 * Runs stage 2 as a per-frame coroutine. Once every boss returned by getMarine3 has no HP left,
 * the boss finish plays and the stage is marked clear. After a clear, it waits out any slot, then
 * hands the remaining balls to the next stage and reserves stage 3. Losing the ball either waits
 * for other active balls, lets Marco put it back into play, or ends the stage and reserves stage
 * 1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// ステージ2フェーズ
/// </summary>
public class PhaseStage2 : PhaseStageBase
{
	private CharaMarco marco;
	private SlotTimer slotTimer;

	public override void onAwake()
	{
		stage_ = eStage.Num2;
	}

	public override void onSetup()
	{
		Debug.Log( "PhaseStage2 Setup" );

		marco = (CharaMarco)PinballResource.Instance.getCharaRoot( DataTable.eChara.Marco );

		setup();

        slotTimer = PinballResource.Instance.getSlotTimer();
        slotTimer.restart();
        cancelSlotTimerCrocodile();
        cancelSlotTimer();

		StartCoroutine( execute() );
	}

	private IEnumerator execute()
	{
		// Shared static value that CharaBuggy reads to pick its position table, so it is set
		// before the loop starts.
		CharaBase.pattern = DataTable.eCharaPattern.stage2;

		while( result_ == eResult.Play )
		{
			// 敵撃破によるステージクリア判定
			if( !status_.clear )
			{
				if( isAllKill() )
				{
                    cancelSlotTimerCrocodile();
					yield return StartCoroutine( finishBoss( DataTable.eEnemy.Aokiji ) );

					status_.clear = true;
				}
			}

			// クリア
			if( status_.clear )
			{
				GlobalGameData.SetTrophyInGame( GlobalGameData.TrophyType.No_02 );

				// スロット処理中はここで待つ
				while (PinballParameter.Instance.isSlot()) 
				{
					yield return null;
				}

				if( utility_.isStageClear( ref ball_ ) )
				{
					// モード=1と２で残っているボールを次ステージに持ち越し
					parameter_.addTransBall( ball_ );

					result_ = eResult.Clear;
					break;
				}
			}

			if( utility_.isStageEnd( true, ref ball_ ) )
			{
				if( utility_.getActiveBallNum() > 0 ) {
					yield return 0;
				} else if( marco.gameObject.active ) {
					ball_.gameObject.SetActiveRecursively( true );
					marco.startInvocation( ball_.gameObject.name );
				} else {
					cancelSlotTimer();
					parameter_.addTransBall( ball_ );

					result_ = eResult.Over;
					break;
				}
			}

			yield return 0;
		}

		cancelSlot();

		if( result_ == eResult.Clear ) {
			parameter_.reserveStageNum( eStage.Num3 );
		} else {
			parameter_.reserveStageNum( eStage.Num1 );
		}

		PhaseMng.Instance.nextPhase( PhaseMng.ePhase.Transition );
	}

	/// <summary>
	/// 全敵撃破判定
	/// </summary>
	/// <returns>true:全員撃破 false:残っている</returns>
	private bool isAllKill()
	{
		for( int index = 0; index < DataTable.MARINE_BOSS_MAX; ++index )
		{
			DataTable.eEnemy enemy = dataTbl_.getMarine3(index);
			if( resource_.getBossRoot (enemy).getHP() > 0 ) {
				return false;
			}
		}

		return true;
	}
}
