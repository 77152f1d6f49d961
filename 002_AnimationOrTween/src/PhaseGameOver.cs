/// <summary>
/// Game Over 演出を初期化/制御するクラス
/// </summary>
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PhaseGameOver : PhaseBase
{
	
	public PhaseGameOver() {}
	
	public override void onAwake()
	{
	}
	
	public override void onLoad()
	{
	}

	public override void onSetup() {
		Debug.Log("PhaseGameOver Setup");
		
		StartCoroutine(execute());
	}
	
	public override void onStart()
	{
	}

	public override System.Collections.IEnumerator onAsyncStart()
	{
		yield break;
	}

	private IEnumerator execute()
	{
		// Waits for any open menu and then any open dialog before taking over. Input then stays
		// disabled and everything stays paused until the result part is requested.
		while(PinballParameter.Instance.isOpenMenu()) {//メニュー表示中なら待つ
			yield return 0;
		}
		while(PinballParameter.Instance.isOpenDialog()) {//ダイアログ表示中なら待つ
			yield return 0;
		}

		Input.enable = false;

		PinballUtility.Instance.allPause(true);
		
		// The BGM stop is awaited before the game-over jingle starts.
		yield return EventPlayer.Instance.StartCoroutine(SoundPlayer.Instance.stop(eAudio.BGM, true, 1.0f, 0.0f, 0.3f, false));
		SoundPlayer.Instance.playSEDefault(eSE.JINGLE_004_game_over, eSEAudio.OneShot1);

		EventItems events;
		// The cut-in depends on stage 3: Cutin10 if it has not been cleared, Cutin11 if it has.
		if(!PinballParameter.Instance.getStageStatus((int)eStage.Num3).clear) {
			events = StageEventDatabase.Instance.getEvents("Cutin10");
		}
		else {
			events = StageEventDatabase.Instance.getEvents("Cutin11");
		}
		yield return StartCoroutine(EventPlayer.Instance.startAutoEvent(events.getEvents()));

		if(!DebugMenuAutoPlay.IsAutoPlay()) {
			// Outside auto-play, a mouse press and then a release must both be seen, in that
			// order, before moving on.
			while(!UnityEngine.Input.GetMouseButtonDown(0)) {
				yield return 0;
			}
			while(!UnityEngine.Input.GetMouseButtonUp(0)) {
				yield return 0;
			}
		}

		SoundPlayer.Instance.playSEDefault(eSE.SE_001_decide, eSEAudio.OneShot1);
		// Input is re-enabled only after the switch to the result part has been requested.
		PhaseMng.Instance.finish(ePart.Result);
		Input.enable = true;
	}
	
	public override void onQuit()
	{
	}
	
	void OnDestroy() {
		clearLoadedObjects();
	}

	private IEnumerator playGameOverJingle()
	{
		SoundPlayer player = SoundPlayer.Instance;
		
		// For example, a BGM volume of 0.9 fades to 0.3 while the jingle plays on SE channel 2.
		// Once that channel stops, the BGM fades back up to 1.0.
		float bgm_volume = player.getVolume(eAudio.BGM, 0);
		bgm_volume /= 3.0f;

		yield return EventPlayer.Instance.StartCoroutine(player.volumeFade(eAudio.BGM, 0, 1.0f, bgm_volume, 0.5f));
		player.playSEDefault(eSE.JINGLE_004_game_over, eSEAudio.EnableEnd);
		while(player.isPlaying(eAudio.SE, 2)) {
			yield return null;
		}
		player.stop(eAudio.SE, false, 0, 0, 0, false);
		yield return EventPlayer.Instance.StartCoroutine(player.volumeFade(eAudio.BGM, 0, bgm_volume, 1.0f, 0.1f));
	}
}
