/// <summary>
/// ステージのフェーズの基底クラス。
/// ステージの状態管理に関する共通処理
/// </summary>
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public abstract class PhaseStageBase : PhaseBase 
{
	/// <summary>
	/// Outcome of the stage loop: Play keeps the loop running, and Clear or Over ends it.
	/// </summary>
	public enum eResult
	{	
		Play,
		Clear,
		Over,
	};

	protected eStage stage_;
	protected PinballUtility utility_;
	protected PinballParameter parameter_;
	protected PinballResource resource_;
	protected PinballParameter.StageStatus status_;
	protected DataTable.StageInfo info_;
	protected DataTable dataTbl_;
	protected eResult result_;
	protected Ball ball_;
	protected Ball transBall_;
	protected GameObject wall_;
	
	protected PhaseStageBase() {}
	
	/// <summary>
	/// Caches the singletons and this stage's status and info, using stage_, which subclasses set
	/// in onAwake. The current pattern is re-derived from the stored boss index.
	/// </summary>
	public override void onLoad()
	{
		dataTbl_ = DataTable.Instance;
		utility_ = PinballUtility.Instance;
		parameter_ = PinballParameter.Instance;
		resource_ = PinballResource.Instance;
		status_ = parameter_.getStageStatus((int)stage_);
		info_ = dataTbl_.getStageInfo(stage_);
		status_.pattern = info_.Patterns[status_.bossIndex];
	}

	protected void setup()
	{
		ball_ = utility_.getActiveBall();
		// Stages other than stage 3 search the stage root's children for one named Wall. If
		// several match, the last one wins; if none does, wall_ is left unchanged.
		if(stage_ != eStage.Num3) {
			// 崩落の壁なら取得する
			GameObject stageRoot = resource_.getStage(stage_);
			for(int i = 0; i < stageRoot.transform.childCount; ++i) {
				Transform element = resource_.getStage(stage_).transform.GetChild(i);
				if(element.name == "Wall") {
					wall_ = element.gameObject;
				}
			}
		}
		
		result_ = eResult.Play;
		// The next-stage lamp is lit only when this stage is cleared and stage 3 is not.
		utility_.setNextStageLamp(stage_, parameter_.getStageStatus((int)stage_).clear && !parameter_.getStageStatus((int)eStage.Num3).clear);
	}

	protected virtual void OnDestroy() {
		clearLoadedObjects();
	}

	protected bool checkGameClearLine() {
		if(status_.clear && utility_.isOverGameClearLine(ball_.gameObject)) {
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Waits for free operation, then freezes input and play while the kill event runs. It then
	/// moves to the next pattern and plays that pattern's popup event, if one exists, before
	/// resuming.
	/// </summary>
	protected IEnumerator nextBoss(DataTable.eEnemy type) {
		yield return StartCoroutine(utility_.waitFreeOperate());
		
		Input.enable = false;
		utility_.allPause(true);
		
		yield return StartCoroutine(playDeadEvent(type));
		
		status_.bossIndex++;
		status_.pattern = info_.Patterns[status_.bossIndex];
		PopupEventInfo popup_info = dataTbl_.Event.getPopupEvent(status_.pattern);
		if(popup_info != null) {
			EventItems events = StageEventDatabase.Instance.getEvents(popup_info.EventKey);
			yield return StartCoroutine(EventPlayer.Instance.startAutoEvent(events.getEvents()));
		}

		utility_.allPause(false);
		Input.enable = true;
	}
	
	protected IEnumerator finishBoss(DataTable.eEnemy type) {
		yield return StartCoroutine(finishBoss(type, true));
	}
	
	/// <summary>
	/// Works like nextBoss, but the next pattern is read only while bossIndex stays inside
	/// Patterns. If the stage has a wall and a crash event exists, the wall then fades out, and
	/// finally the stage is marked cleared.
	/// </summary>
	protected IEnumerator finishBoss(DataTable.eEnemy type, bool bWait) {
		if(bWait) {
			yield return StartCoroutine(utility_.waitFreeOperate());
		}

		Input.enable = false;
		utility_.allPause(true);
		
		yield return StartCoroutine(playDeadEvent(type));
		
		status_.bossIndex++;
		if(status_.bossIndex < info_.Patterns.Length) {
			status_.pattern = info_.Patterns[status_.bossIndex];
			PopupEventInfo popup_info = dataTbl_.Event.getPopupEvent(status_.pattern);
			if(popup_info != null) {
				EventItems events = StageEventDatabase.Instance.getEvents(popup_info.EventKey);
				yield return StartCoroutine(EventPlayer.Instance.startAutoEvent(events.getEvents()));
			}
		}

		if(wall_ != null) {
			WallCrashEventInfo wall_info = dataTbl_.Event.getWallCrashEvent(parameter_.getStageNum());
			if(wall_info != null) {
				StartCoroutine(utility_.playInfobarEvent(wall_info.InfobarMessage));

				yield return new WaitForSeconds(0.5f);
				//透明化アニメーション
				float start_time = 0.5f;
				float anim_time = start_time;
				Color color = wall_.renderer.material.color;
				// Fades alpha from 1 to 0 over 0.5 s. For example, 0.25 s in, the rate is 0.5 and
				// alpha is 0.5.
				while(anim_time >= 0.0f) {
					anim_time -= Time.deltaTime;
					float rate = Mathf.Clamp((start_time - anim_time) / start_time, 0, 1);
					color.a = Mathf.Lerp(1.0f, 0.0f, rate);
					wall_.renderer.material.color = color;
					yield return null;
				}
				wall_.SetActiveRecursively(false);
				// Waits for the info-bar message started above, which runs alongside the fade.
				while(utility_.isPlayingInfobarEvent(wall_info.InfobarMessage)) {
					yield return null;
				}
				wall_.SetActiveRecursively(false);
			}
		}

		utility_.setNextStageLamp(stage_, true);
		utility_.allPause(false);
		Input.enable = true;
		// clear is set last, after input returns, and normalUpdate reads it to start the
		// stage-clear check.
		status_.clear = true;
	}
	
	IEnumerator playDeadEvent(DataTable.eEnemy type) {
		KillEventInfo kill_info = dataTbl_.Event.getKillEvent(type);
		// Only when a kill event exists is it played and the kill count raised. The count is read
		// from the current status and written, plus one, to this stage's status.
		if(kill_info != null) {
			EventItems events = StageEventDatabase.Instance.getEvents(kill_info.getEventKey());
			yield return StartCoroutine(EventPlayer.Instance.startAutoEvent(events.getEvents()));
			int kill_num = PinballParameter.Instance.getCurrentStatus().killBossNum;
			status_.killBossNum = kill_num + 1;
		}
	}

	protected void cancelSlot() {
		// Each cancel helper tests the looked-up object with Unity's implicit bool before
		// cancelling it.
		Jackpot jackpot = resource_.getJackpot(parameter_.getStageNum());
		if(jackpot) {
			jackpot.cancel();
		}
	}

	protected void cancelSlotTimer() {
		SlotTimer slot_timer = PinballResource.Instance.getSlotTimer();
		if(slot_timer) {
			slot_timer.cancel();
		}
	}

	protected void cancelSlotTimerCrocodile() {
		SlotTimer slot_timer = PinballResource.Instance.getSlotTimer();
		if(slot_timer) {
			slot_timer.cancelCrocodile();
		}
	}
	
	public void debugForceResult(eResult result)
	{
		// The stage loop ends at its next check if result is anything other than Play.
		result_ = result;
	}
	
	public eStage getStageNumber()
	{
		return stage_;
	}
}
