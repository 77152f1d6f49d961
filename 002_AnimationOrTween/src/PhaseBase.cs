/*
 * Base for phases. Each phase holds a PhaseMng.ePhase type tag and an async-start flag and offers
 * empty virtual lifecycle hooks for subclasses to override. The loaded asset list is cleared when
 * the object is destroyed.
 */
using UnityEngine;
using System.Collections;

public abstract class PhaseBase : LoadObjectsHolder {
	
	bool bAsyncStart_ = false;
	
	PhaseMng.ePhase phaseType_ = PhaseMng.ePhase.Invalid;
	
	/// <summary>
	/// 非同期ロードを使用する場合
	/// </summary>
	protected void useAsyncStart()
	{
		bAsyncStart_ = true;
	}
	
	/// <summary>
	/// 使用する/しないの取得
	/// </summary>
	public bool isAsyncStart()
	{
		return bAsyncStart_;
	}
	
	public void setPhaseType( PhaseMng.ePhase type )
	{
		phaseType_ = type;
	}
    public PhaseMng.ePhase getPhaseType()
    {
        return phaseType_;
    }
    
    public virtual void onAwake() {}
	public virtual void onStart() {}
	public virtual void onLoad() {}
	public virtual IEnumerator onAsyncStart() { yield break; }
	public virtual void onUpdate() {}
	public virtual void onQuit() {}
    public virtual void onSetup() {}

	/// <summary>
	/// 終了
	/// </summary>
	void OnDestroy()
	{
		// Only the reference list is cleared; objects already instantiated from it are left as
		// they are.
		clearLoadedObjects();
	}
}
