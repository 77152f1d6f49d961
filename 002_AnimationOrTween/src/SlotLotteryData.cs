/*
 * Draws a slot pattern for the current stage from PatternInfo tables set in the inspector.
 * getSlotLotteryResult picks a table and row by stage, lane kind and stage clear flags.
 * lotteryPattern01 or lotteryPattern02 then draws one number from 0 to 99 and walks cumulative
 * percents. Invalid means nothing was won.
 */
using UnityEngine;
using System;

public class SlotLotteryData : MonoBehaviour {
	[SerializeField]
    PatternInfo[] stage01_01_pattern01 = null;
    [SerializeField]
    PatternInfo[] stage01_01_pattern02 = null;
    [SerializeField]
    PatternInfo[] stage02_pattern01 = null;
    [SerializeField]
    PatternInfo[] stage02_pattern02 = null;
    [SerializeField]
    PatternInfo[] stage03_pattern01 = null;

    [SerializeField]
    PatternInfo[] stage01_02_pattern01 = null;
    [SerializeField]
    PatternInfo[] stage01_02_pattern02 = null;

    /// <summary>
    /// Fetched on the first call and kept.
    /// </summary>
    private PinballParameter pinballParameter;
	/// <summary>
	/// Created on the first draw and reused, so later draws continue one sequence.
	/// </summary>
	private System.Random random;
    
	public DataTable.eSlotPattern getSlotLotteryResult(bool isHole) {
		// デバッグ処理用のパッチ当て。
		if (pinballParameter == null) {
			pinballParameter = PinballParameter.Instance;
		}
		
		//何章にいるか
		switch (pinballParameter.getStageNum()) {
			// Stage 1 switches table sets on stage 3's clear flag. Its boss-lane row is
			// killBossNum while stage 1 is uncleared, then 3 until stage 2 is cleared, then 4.
			case eStage.Num1: {
				//１章
				if (!pinballParameter.getStageStatus((int)eStage.Num3).clear) {
					//２章クリアしてない場合
					if ( !isHole ) {
						//通常レーン
						return lotteryPattern01 (stage01_01_pattern01);
					} else {
						//ボスレーン
						if (!pinballParameter.getStageStatus((int)eStage.Num1).clear) {
							//２章ボス燃えるのを倒してない場合
							return lotteryPattern02 (stage01_01_pattern02, pinballParameter.getStageStatus((int)eStage.Num1).killBossNum);
						} else if (!pinballParameter.getStageStatus((int)eStage.Num2).clear) {
							//２章ボススノーのを倒してない場合
							return lotteryPattern02 (stage01_01_pattern02, 3);
						} else {
							//全ボスを倒した後……
							return lotteryPattern02 (stage01_01_pattern02, 4);
						}
					}
				} else {
					//２章クリアしてる場合
					if (! isHole ) {
						//通常レーン
						return lotteryPattern01 (stage01_02_pattern01);
					} else {
						//ボスレーン
						return lotteryPattern02 (stage01_02_pattern02, 0);
					}
				}
			}
			
			// Stage 2 boss lane uses row 0 until stage 2 is cleared, then row 1.
			case eStage.Num2: {
				//２章
				if ( !isHole ) {
					//通常レーン
					return lotteryPattern01 (stage02_pattern01);
				} else {
					//ボスレーン
					if (!pinballParameter.getStageStatus((int)eStage.Num2).clear) {
						//２章ボススノーのを倒してない場合(防衛戦)
						return lotteryPattern02 (stage02_pattern02, 0);
					} else {
						//２章ボススノーのを倒してる場合
						return lotteryPattern02 (stage02_pattern02, 1);
					}
				}
			}
			
			// Stage 3 uses only the normal table, whichever lane the ball took.
			case eStage.Num3: {
				//３章
				return lotteryPattern01 (stage03_pattern01);
			}
		// Any other stage returns Invalid without drawing.
		default:
				return DataTable.eSlotPattern.Invalid;
		}
	}

    /// <summary>
    /// Row 0 entries are read in a fixed order: Luffy, Iwancov, Jinbei, Hancock, Buggy, Crocodile,
    /// Marco, so the row needs at least seven entries. A candidate ruled out by board state is
    /// skipped without adding its percent, which moves the ranges of later candidates down.
    /// </summary>
    private DataTable.eSlotPattern lotteryPattern01(PatternInfo[] pattern){	
		if (random == null) {
			random = new System.Random();
		}
		// One draw serves every candidate. A candidate wins when the draw is below the running
		// total, so the percents act as back-to-back ranges.
		int slotRnd = random.Next(100);        
		int percent = 0;
		int index = 0;        
		PercentInfo[] percentPattern = pattern[0].percentInfo;

		PinballResource pinballRes = PinballResource.Instance;
		PinballUtility pinballUtility = PinballUtility.Instance;
		SlotTimer slotTimer= PinballResource.Instance.getSlotTimer();

		// While that effect runs, or two or more balls are active, this candidate is skipped and
		// its percent is not added.
		if( slotTimer.isLuffyEffect() || pinballUtility.getActiveBallNum() >= 2){
			Debug.Log("lotteryPattern01->isLuffyEffect");
		}else{
			// Example: percents 10, 5, 20 and a draw of 12. Luffy's range 0–9 misses and Iwancov's
			// 10–14 wins. If Luffy is skipped, Iwancov shrinks to 0–4 and Jinbei's 5–24 wins
			// instead.
			percent += percentPattern[index].percent;
			if( slotRnd < percent ) {
				return DataTable.eSlotPattern.Luffy_01;
			}		
		}
		
		// index advances even for a skipped candidate, so each entry stays tied to its pattern.
		index++;

		//最大リトライ数を確認
		if(pinballParameter.getRetryNum() < DataTable.RETRY_MAX){
			// Offered only while the retry count is below RETRY_MAX.
			percent += percentPattern[index].percent;
			//リトライ回数が（合計４回が）超えない場合はリトライ回数を増やせる
			if( slotRnd < percent ) {
				return DataTable.eSlotPattern.Iwancov_01;
			}		
		}

		index++;
		bool bSpiral = false;
		CharaJinbei_eff[] jinbeiEffect = null;
		// Includes inactive children; the first two found are checked, and if either is active,
		// Jinbei is skipped.
		jinbeiEffect = pinballRes.GetComponentsInChildren<CharaJinbei_eff>(true);

		// スパイラルエフェクト

		for( int spiral = 0; spiral < 2; ++spiral ) {
			CharaJinbei_eff jinbei = jinbeiEffect[spiral];
			if(jinbei.gameObject.active){
				bSpiral  = true;
				break;
			}
		}
		if(bSpiral){
			Debug.Log("lotteryPattern01->bSpiral");
		}else{
			percent += percentPattern[index].percent;
			if( slotRnd < percent ) {
				return DataTable.eSlotPattern.Jinbei_01;
			}		
		}
        
		index++;
		bool isEnemy = false;
		// Without the true flag, only active enemies are returned. One with HP above zero allows
		// Hancock and, further down, Crocodile.
		EnemyBase[] enemy = PinballResource.Instance.getBossRoot().GetComponentsInChildren<EnemyBase>();

		// ボスが存在しているかどうか。
		foreach (EnemyBase e in enemy) {
			if (e.getHP() > 0) {
				isEnemy = true;
				break;
			}
		}

		if (isEnemy == false) {
		} else {
			percent += percentPattern[index].percent;
			if( slotRnd < percent ) {
				return DataTable.eSlotPattern.Hancock_01;
			}
		}

		index++;
		// Buggy is offered only while its character object is inactive.
		CharaBuggy buggy = (CharaBuggy)pinballRes.getCharaRoot(DataTable.eChara.Buggy);
		if(buggy.gameObject.active){
			Debug.Log("lotteryPattern01->buggy.gameObject.active");
		}else{
			percent += percentPattern[index].percent;
			if( slotRnd < percent ) {
				return DataTable.eSlotPattern.Buggy_01;
			}		
		}
        
		index++;
		//クロコダイル以外ボスが存在するかどうか。
		if (isEnemy == false || slotTimer.isCrocodileEffect () == true) {
		} else {
			// Crocodile also needs a live boss and no running crocodile effect.
			percent += percentPattern[index].percent;
			if( slotRnd < percent ) {
				return DataTable.eSlotPattern.Crocodile_01;
			}		
		}

		index++;
		CharaMarco marco = (CharaMarco)pinballRes.getCharaRoot(DataTable.eChara.Marco);
		// Marco is offered only while its character object is inactive.
		if(marco.gameObject.active){
			Debug.Log("lotteryPattern01->marco.gameObject.active");
		}else{
			percent += percentPattern[index].percent;
			if( slotRnd < percent ) {
				return DataTable.eSlotPattern.Marco_01;
			}		
		}
		// Reached when the draw lands past every offered range, for example when offered percents
		// sum below 100 or candidates were skipped.
		return DataTable.eSlotPattern.Invalid;
    }
    
	/// <summary>
	/// Uses the row at index; entry i of that row maps to eslot[i].
	/// </summary>
	private DataTable.eSlotPattern lotteryPattern02(PatternInfo[] pattern, int index){
		if (random == null) {
			random = new System.Random();
		}
		int slotRnd = random.Next(100);          
		int percent = 0;            
		
		PinballUtility pinballUtility = PinballUtility.Instance;
		PercentInfo[] percentPattern = pattern[index].percentInfo;

		DataTable.eSlotPattern[] eslot;

		eslot = new DataTable.eSlotPattern[]{
		DataTable.eSlotPattern.Jinbei_02,
		DataTable.eSlotPattern.Hancock_02,
		DataTable.eSlotPattern.Buggy_02,
		DataTable.eSlotPattern.WhiteBeard_02,
		DataTable.eSlotPattern.Luffy_02,
		DataTable.eSlotPattern.Ace_02
		};


		// With two or more balls there is no draw: the first entry with a positive percent wins,
		// so a row of 0, 0, 15 gives Buggy_02.
		if( pinballUtility.getActiveBallNum() >= 2){
			// ボールが2つ以上存在しているかどうか 存在している場合はpercentに値が入っていたら処理を返す
			for(int i = 0; i < percentPattern.Length; ++i){
				if( percentPattern[i].percent > 0 && i != 11){
					return eslot[i];
				}
			}
		}else{
			// With fewer balls, the draw is matched against running totals; for a row of 40, 60, a
			// draw of 45 gives Hancock_02.
			for(int i = 0; i < percentPattern.Length; ++i){
				percent += percentPattern[i].percent;
				if( slotRnd < percent ) {
					return eslot[i];
				}		
			}
		}
		// Returned when no entry is positive in the multi-ball case, or when the draw is at or
		// above the row's total.
		return DataTable.eSlotPattern.Invalid;
    }
}
