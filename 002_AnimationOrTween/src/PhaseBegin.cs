/*
 * Resets stage one for play when PhaseMng switches to this phase: onSetup starts a coroutine that
 * blocks input, shows the stage and ball, places enemies and the boss, restarts the jackpot and
 * slot timer, and hides stage-1-2 cannons before requesting Stage1. The request only records the
 * next phase; PhaseMng's Update makes the switch on a later frame.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Begin.
/// </summary>
public class PhaseBegin : PhaseBase {

	public override void onAwake(){

	}

	public override void onLoad(){

	}

	public override void onStart(){
		
	}

	public override void onSetup(){

		Debug.Log("PhaseBegin Setup");
		// The coroutine never yields before its end, so every step finishes inside this
		// StartCoroutine call.
		StartCoroutine(execute());
	}

	public override IEnumerator onAsyncStart(){
		yield break;
	}

	private IEnumerator execute(){

		// 操作禁止.
		Input.enable = false;

		DataTable dataTbl = DataTable.Instance;
		PinballUtility utility = PinballUtility.Instance;
		PinballResource resource = PinballResource.Instance;

		// ステージ表示.
		resource.getStage(eStage.Num1).SetActiveRecursively(true);

		// ステージ初期設定.
		DataTable.StageInfo info = dataTbl.getStageInfo(eStage.Num1);
		utility.setupEnemyDispose(info.Patterns[0]);
		utility.setupBossDispose(DataTable.eEnemy.Moria);

		// ボール表示.
		GameObject ball = resource.getBall(eBall.Luffy1).gameObject;
		ball.SetActiveRecursively(true);
		ball.transform.localPosition = dataTbl.getBall().StartPosition;

		// ジャックポット..
		Jackpot pot = resource.getJackpot(eStage.Num1);
		if ( pot ){
			pot.restart();
		}

		Cannon[] cannons = resource.getStage(eStage.Num1).GetComponentsInChildren<Cannon>();
		foreach( Cannon cannon in cannons ){
			if ( DataTable.isStage1_2Cannon(cannon.CannonType) == true ){
				// Start is called by hand before the cannon is hidden, because Unity does not run
				// Start on an inactive object.
				cannon.Start();
				cannon.gameObject.SetActiveRecursively(false);
			}
		}

		SlotTimer slotTimer = PinballResource.Instance.getSlotTimer();
		if ( slotTimer ) {
			slotTimer.restart();
		}

		// 操作再開.
		Input.enable = true;

		// ステージ1へ.
		PhaseMng.Instance.nextPhase(PhaseMng.ePhase.Stage1);
		
		yield break;
	}

	public override void onQuit(){
		
	}

	void OnDestroy(){
		clearLoadedObjects();
	}
}
