/// <summary>
/// ステージ１までのシーンを作る
/// </summary>
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PhaseStage1 : PhaseStageBase
{

	private Firing firing_;
	private CharaMarco marco;

	private GameObject ballLostObj_;
	private EventPlayAnimNGUI ballLostAnim;
	

    private SlotTimer slotTimer;   //スロットタイマー
	
	/// <summary>
	/// 初期化
	/// </summary>
	public PhaseStage1() { }

	public override void onAwake()
	{
		stage_ = eStage.Num1;
	}

	public override void onSetup() {
		// In stage 1-2, bullets, flippers, slot characters and SFloors start paused.
		// playEnterEventStage1_2 unpauses them when its entrance finishes.
		if(parameter_.isStage1_2()) {
			pause(true);
		}
		Debug.Log("PhaseStage1 Setup");
		// The lost panel is looked up and hidden only once. The added player is set to hide it
		// again when its animation ends.
		if(ballLostObj_ == null) {
			ballLostObj_ = GameObject.Find("Panel_Lost");
			if(ballLostObj_) {
				ballLostObj_.SetActiveRecursively(false);
				ballLostAnim = ballLostObj_.gameObject.AddComponent<EventPlayAnimNGUI>();
				ballLostAnim.HiddenWhenEnd = true;
			}
		}

		marco = (CharaMarco)PinballResource.Instance.getCharaRoot(DataTable.eChara.Marco);

		firing_ = GameObject.Find("Rack").GetComponent<Firing>();
		
		setup();

		slotTimer = PinballResource.Instance.getSlotTimer();
		slotTimer.restart();
		cancelSlotTimer();
		cancelSlotTimerCrocodile();

		StartCoroutine(execute());
	}

	private IEnumerator execute()
	{
		firing_.reset();
		
		bool bRetry = false;
		
		// An opening launch is run here only when the previous phase was Begin.
		if(PhaseMng.Instance.getPrevPhase() == PhaseMng.ePhase.Begin) {
			yield return StartCoroutine(firing(true));
		}
		if(parameter_.isStage1_2()) {
			// CharaBase.pattern is static, so this choice selects the placement table that every
			// character, Marco included, reads each frame.
			CharaBase.pattern = DataTable.eCharaPattern.stage1_2;
			yield return StartCoroutine(playEnterEventStage1_2());
		}
		else {
			CharaBase.pattern = DataTable.eCharaPattern.stage1_1;
		}
		
		// Loops once per frame until result_ leaves Play. normalUpdate sets Clear, and this loop
		// sets Over when no retries remain.
		while(result_ == eResult.Play)
		{
			// リトライ判定
			if(bRetry) {
				// A retry waits until the ball is unpaused. It then resets the ball to medium
				// size, at rest, at the start position before launching again.
				while(ball_.isPause()) {
					yield return null;
				}
				ball_.gameObject.SetActiveRecursively(true);
				ball_.setSize(Ball.eSize.M);
				ball_.rigidbody.velocity = Vector3.zero;
				ball_.rigidbody.angularVelocity = Vector3.zero;
				ball_.transform.localPosition = dataTbl_.getBall().StartPosition;
				yield return StartCoroutine(firing(true));

				bRetry = false;
			}
			
			// 赤犬のステージでなければ
			if(!parameter_.isStage1_2()) {
				// In stage 1-2, the boss and clear checks are skipped, and the loop only watches
				// for ball loss.
				yield return StartCoroutine(normalUpdate());
			}
			
			// ステージ終了判定
			if( utility_.isStageEnd(true, ref ball_) ) {

				if(utility_.getActiveBallNum() <= 0) {
					// When no balls remain and Marco is active, his invocation fires the lost ball
					// back into play instead of spending a retry.
					if(marco.gameObject.active == true)
					{
						ball_.gameObject.SetActiveRecursively(true);
						marco.startInvocation(ball_.gameObject.name);
					}
					else {
						// Each loss spends one retry. For example, with 2 retries, two relaunches
						// are allowed, and the next loss after that ends the game.
						if(parameter_.getRetryNum() > 0) {
							cancelSlot();
							cancelSlotTimer();
							
							// リトライ
							yield return StartCoroutine(executLost());
							
							parameter_.addRetryNum(-1);
							
							bRetry = true;
						}
						else {
							// ゲームオーバー
							cancelSlot();
							cancelSlotTimer();
							
							yield return StartCoroutine(executLost());
							result_ = eResult.Over;
							break;
						}
					}
				}
			}
			
			yield return 0;
		}
		
		// Clear reserves stage 2 and moves to the transition phase. Over, or any other value,
		// moves to the game-over phase.
		if(result_ == eResult.Clear) {
			parameter_.reserveStageNum(eStage.Num2);
			PhaseMng.Instance.nextPhase(PhaseMng.ePhase.Transition);
		}
		else {
			PhaseMng.Instance.nextPhase(PhaseMng.ePhase.GameOver);
		}
	}
	
	private IEnumerator normalUpdate()
	{
		// 赤犬のステージクリアしていなければ
		if(!status_.clear) {
			DataTable.eEnemy boss = dataTbl_.getBoss(status_.pattern);
			if(resource_.getBossRoot(boss).getHP() <= 0) {
				yield return new WaitForSeconds(0.1f);
				cancelSlotTimerCrocodile();
				if(info_.Patterns.Length - 3 == status_.bossIndex) {
					yield return StartCoroutine(finishBoss(boss));
				}
				else {
					yield return StartCoroutine(nextBoss(boss));
				}
			}
		}
		
		// Once the stage is cleared, it is won only after any running slot ends and isStageClear
		// reports the ball. The ball is then handed over through addTransBall.
		if(status_.clear) {
			GlobalGameData.SetTrophyInGame(GlobalGameData.TrophyType.No_01);
			// スロットを待つ
			while(PinballParameter.Instance.isSlot()) {
				yield return null;
			}
			
			if(utility_.isStageClear(ref ball_)) {
				
				parameter_.addTransBall( ball_ );
				result_ = eResult.Clear;
				cancelSlot();
				yield break;
			}
		}
	}
	
	/// <summary>
	/// Entrance for stage 1-2. Event balls appear just below the clear line with collision off and
	/// the event velocities, the enemy starts its move event with attacks stopped, and the flame
	/// wall appears after a delay.
	/// </summary>
	private IEnumerator playEnterEventStage1_2() {
		Input.enable = false;
		
		DataTable.AkainuEventData event_data = dataTbl_.getAkainuEventData();
		DataTable.TransitionData trans_data = dataTbl_.getTransitionData();
		List<Ball> balls = new List<Ball>();

		DataTable.BallData ball_data = dataTbl_.getBall();
		for(int i = 0; i < DataTable.EVENT_VISIBLE_BALL_MAX; ++i) {
			DataTable.EventBallDisposeData dispose = ball_data.EventDisposes[i];
			Ball ball = resource_.getBall(dispose.Type);
			Vector3 pos = ball.transform.position;
			ball.gameObject.SetActiveRecursively(true);
			ball.collider.enabled = false;
			ball.gameObject.transform.position = new Vector3(pos.x, trans_data.GameClearLine-0.5f, dispose.Pos.z);
			ball.rigidbody.velocity = event_data.Velocity;
			ball.rigidbody.angularVelocity = event_data.AngularVelocity;
			ball.setPress(false);
			balls.Add(ball);
		}

		EnemyAkainuEx enemy = resource_.getBossRoot(DataTable.eEnemy.AkainuEx).GetComponent<EnemyAkainuEx>();
		enemy.begin();
		enemy.playMoveEvent();
		enemy.setActiveRender(true);
		enemy.setAtkStop(true);
		
		yield return new WaitForSeconds(event_data.FlameWallDelay);

		GameObject flame_wall = resource_.getFlameWall();
		flame_wall.SetActiveRecursively(true);
		flame_wall.animation.Play("motion_flamewall_00");

		// In list order, each event ball is hidden and gets its collider and press restored once
		// it crosses the game-over line.
		foreach(Ball ball in balls) {
			while(!utility_.isOverGameOverLine(ball.gameObject)) {
				yield return 0;
			}
			ball.gameObject.SetActiveRecursively(false);
			ball.setPress(true);
			ball.collider.enabled = true;
		}
		while(flame_wall.animation.isPlaying) {
			yield return 0;
		}
		flame_wall.animation.Play("motion_flamewall_01");

		while(enemy.isPlayingMoveEvent()) {
			yield return 0;
		}

		// After the enemy's move event, the wall is shown. The code then waits for the jackpot
		// shutter animation, plays the close shutter and shows any info-bar message before the Ace
		// ball starts from the stage 1 transition data.
		wall_.SetActiveRecursively(true);

		Jackpot jackpot = PinballResource.Instance.getJackpot(PinballParameter.Instance.getStageNum());
		while(!jackpot.isStopMarineShatterAnim()) {
			yield return null;
		}
		yield return StartCoroutine(StartCloseAnime(ShutterClose.eClose.ON));


		StartStageEventInfo event_info = dataTbl_.Event.getLastStageStege();
		if(event_info != null && event_info.InfobarMessage > 0) {
			yield return StartCoroutine(utility_.playInfobarEvent(event_info.InfobarMessage));
		}

		ball_ = resource_.getBall(eBall.Ace);
		ball_.gameObject.SetActiveRecursively(true);

		DataTable.StageTransitionData stage_data = trans_data.StageData[(int)eStage.Num1];
		ball_.transform.position = new Vector3(stage_data.StartPosition.x, stage_data.StartPosition.y, ball_.transform.position.z);
		ball_.rigidbody.velocity = new Vector3(stage_data.Power.x, stage_data.Power.y, 0.0f);
		
		// The ball travels on its initial velocity until it rises above FreeLine. Then FallPower
		// is added and the enemy may attack again.
		while(ball_.transform.position.y <= stage_data.FreeLine) {
			yield return 0;
		}
		ball_.rigidbody.AddForce(stage_data.FallPower.x, stage_data.FallPower.y, 0.0f);
		enemy.setAtkStop(false);

		Input.enable = true;
		// Undoes the pause applied in onSetup and also unpauses the cannons.
		pause(false);
		utility_.allCannonPause(false);
	}

	void pause(bool bPause)
	{
		utility_.allBulletPause(bPause);
		utility_.allFlipperPause(bPause);
		utility_.allSlotCharaPause(bPause);
		utility_.allSFloorPause(bPause);
	}

	IEnumerator firing(bool bEntryCheck)
	{
		utility_.allFlipperOperate(false);
		firing_.reset();

		// Flippers stay disabled during the launch. launchCoroutine is repeated until it reports
		// Lauched, which it leaves unset when the ball falls back in or is kinematic.
		while(!firing_.isLunched()) {
			yield return StartCoroutine(firing_.launchCoroutine(ball_, bEntryCheck));
		}
		
		utility_.allFlipperOperate(true);
	}

	/// <summary>
	/// リトリーの演出
	/// </summary>
	IEnumerator executLost()
	{
		Utility.vibrate();
		SoundPlayer.Instance.playSEDefault(eSE.SE_007_, eSEAudio.OneShot1);
		// The lost-panel animation is awaited only if the panel was found in onSetup.
		if(ballLostAnim) {
			yield return StartCoroutine(EventPlayer.Instance.callPlayEvent(ballLostAnim));
		}
		yield return 0;
	}
	
	IEnumerator StartCloseAnime(ShutterClose.eClose type)
	{
		// The shutter is active only while its animation plays.
		ShutterClose close = PinballResource.Instance.getShutterObj(type);
		close.gameObject.SetActiveRecursively(true);
		yield return StartCoroutine(close.playAnime());
		close.gameObject.SetActiveRecursively(false);
	}
}
