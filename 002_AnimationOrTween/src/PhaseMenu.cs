/*
 * Menu phase with no setup work of its own: onSetup only logs and starts an empty coroutine.
 * Destroying the object releases loaded objects through clearLoadedObjects.
 */
using UnityEngine;
/// <summary>
/// Menu 演出を初期化/制御するクラス
/// </summary>
public class PhaseMenu : PhaseBase
{

	public PhaseMenu() {}
	
	public override void onAwake()
	{
	}
	
	public override void onLoad()
	{
	}

	public override void onSetup() {
		Debug.Log("PhaseMenu Setup");
		StartCoroutine(execute());
	}
	
	public override void onStart()
	{
	}
	
	public override System.Collections.IEnumerator onAsyncStart()
	{
		yield break;
	}


	private System.Collections.IEnumerator execute()
	{
		yield break;
	}

	public override void onQuit()
	{
	}
	
	void OnDestroy() {
		clearLoadedObjects();
	}
}
