/*
 * Game-clear phase: onSetup starts a coroutine that simply waits for a click. The other hooks are
 * empty, and OnDestroy clears the loaded objects.
 */
using UnityEngine;
using System.Collections;

//================================================================================
// ゲームクリアフェイズ
//================================================================================

public class PhaseGameClear : PhaseBase
{
	public override void onAwake()
	{
	
	}

	public override void onLoad()
	{
	
	}

	public override void onSetup()
	{
		Debug.Log("PhaseGameClear Setup");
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
		// Finishes on the first frame the primary mouse button (index 0) is held down.
		while(!Input.GetMouseButton(0)) 
		{
			yield return 0;
		}
	}

	public override void onQuit()
	{
	
	}

	void OnDestroy()
	{
		clearLoadedObjects();
	}
}
