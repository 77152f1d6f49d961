/*
 * Game-end phase: onSetup starts a coroutine that blocks input while the stage BGM fades out, then
 * re-enables it. The remaining phase hooks are empty, and OnDestroy clears the loaded objects.
 */
using UnityEngine;
using System.Collections;

//================================================================================
// ゲームエンドフェイズ
//================================================================================

public class PhaseEnd : PhaseBase
{
	public override void onAwake()
	{
	
	}

	public override void onLoad()
	{
	
	}

	public override void onSetup()
	{
		Debug.Log("PhaseEnd Setup");
		StartCoroutine(execute());
	}

	public override void onStart()
	{
	
	}

	public override IEnumerator onAsyncStart()
	{
		yield break;
	}

	IEnumerator execute()
	{
		// ステージBGM停止
		Input.enable = false;
		StartCoroutine(SoundPlayer.Instance.stopDefault(eAudio.BGM));

		// stopDefault runs as its own coroutine; this loop waits each frame until the BGM reports
		// it has stopped.
		while(SoundPlayer.Instance.isPlaying(eAudio.BGM))
			yield return null;

		Input.enable = true;

		yield break;
	}

	public override void onQuit()
	{
	
	}

	void OnDestroy()
	{
		clearLoadedObjects();
	}
}
