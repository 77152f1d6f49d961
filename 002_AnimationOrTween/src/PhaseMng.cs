using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// フェーズ管理クラス.
/// </summary>
public class PhaseMng : MonoBehaviour {
	
	public enum ePhase {
		Invalid = -1,
		Begin,			///< ステージ開始.
		Stage1,			///< ステージ1.
		Stage2,			///< ステージ2.
		Stage3,			///< ステージ3.
		GameOver,		///< ゲームオーバー.
		GameClear,		///< ゲームクリア.
		Transition,		///< 遷移中.
	}

	private ePhase beginPhase_ = ePhase.Begin;		///< 初期ステップ.
	private ePhase prevPhase_ = ePhase.Invalid;		///< 前ステップ.
	private ePhase nextPhase_ = ePhase.Invalid;		///< 次ステップ番号.

	/// <summary>
	/// Keys must be component class names; Awake adds each by name, and a name that resolves to no
	/// PhaseBase is skipped with a warning.
	/// </summary>
	private Dictionary<string, PhaseMng.ePhase> bindDic_ = new Dictionary<string, ePhase>() {
			{ "PhaseBegin", ePhase.Begin },
			{ "PhaseStage1", ePhase.Stage1 },
			{ "PhaseStage2", ePhase.Stage2 },
			{ "PhaseStage3", ePhase.Stage3 },
			{ "PhaseGameOver", ePhase.GameOver },
			{ "PhaseGameClear", ePhase.GameClear },
			{ "PhaseTransition", ePhase.Transition },
	};

	private Dictionary<ePhase, PhaseBase> phaseDic_ = new Dictionary<ePhase, PhaseBase>();			///< フェーズディレクトリ.
	private PhaseBase currentPhase_;				///< 現在フェーズ.
	
	private bool bStarted_ = false;				///< スタートフラグ.
	private static PhaseMng instance_ = null;		///< インスタンス参照.
	
	/// <summary>
	/// インスタンス取得.
	/// </summary>
	/// <value>The instance.</value>
	
	public static PhaseMng Instance {
		get { return instance_; }
	}
	
	/// <summary>
	/// 次フェーズ設定.
	/// </summary>
	/// <param name='phase'>Phase.</param>
	
	public void nextPhase( ePhase phase ){
		// The previous phase is taken at request time, so a second request before the next Update
		// overwrites the target but records the same previous phase.
		prevPhase_ = currentPhase_.getPhaseType();
		nextPhase_ = phase;
	}

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake () {
		// A second manager destroys its GameObject but still runs phase setup below for that
		// frame.
		if ( instance_ == null ){
			instance_ = this;
		} else {
			GameObject.Destroy( gameObject );
		}

		// フェーズセットアップ.
		foreach (string name in bindDic_.Keys){
			PhaseBase phase = gameObject.AddComponent(name) as PhaseBase;
			if (phase == null){
				Debug.LogWarning("Phase NULL!! : "+name);
				continue;
			}

			ePhase phase_type = bindDic_[name];
			phase.setPhaseType(phase_type);
			phaseDic_.Add(phase_type, phase);

			phase.onAwake();
		}

		// ターゲットフェーズ設定.
		currentPhase_ = phaseDic_[beginPhase_];
	}

	/// <summary>
	/// ロード.
	/// </summary>
	public void load(){

		foreach( ePhase phaseType in phaseDic_.Keys ){
			PhaseBase phase = phaseDic_[phaseType];
			phase.onLoad();
		}
	}

	/// <summary>
	/// 非同期スタート.
	/// </summary>
	/// <returns>The start.</returns>

	public IEnumerator asyncStart(){

		foreach( ePhase phaseType in phaseDic_.Keys ){
			PhaseBase phase = phaseDic_[phaseType];
			phase.onStart();

			if (phase.isAsyncStart()){
				// Phases start in dictionary order, each waiting for the previous async start
				// before the next begins.
				yield return StartCoroutine(phase.onAsyncStart());
			}
		}
		
		// スタート.
		bStarted_ = true;
	}

	/// <summary>
	/// 現在アクティブになっているフェーズ取得.
	/// </summary>
	
	public PhaseBase getCurrentPhase(){
		return currentPhase_;
	}
	
	private ePart nextPart = ePart.Invalid;

	/// <summary>
	/// Determines if this instance is finished.
	/// </summary>
	/// <returns><c>true</c> if a next part has been set; otherwise, <c>false</c>.</returns>

	public bool IsFinish(){
		return nextPart != ePart.Invalid;
	}

	/// <summary>
	/// Finish with the specified next part.
	/// </summary>
	/// <param name="next_part">Part.</param>

	public void finish( ePart next_part ){
		nextPart = next_part;
	}

	public ePart getNextPart(){
		return nextPart;
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	public void start(){
		bStarted_ = true;
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update () {
		if (bStarted_ == false)return;
		// Once a next part is set, no phase updates or switches again.
		if (IsFinish())return;
	
		if (currentPhase_ == null)return;
		
		// フェーズ実行.
		currentPhase_.onUpdate();
		
		// フェーズ遷移.
		if ( nextPhase_ != ePhase.Invalid ){
			currentPhase_.onQuit();    				// 終了.
			currentPhase_  = phaseDic_[nextPhase_];	// 切り替え.
			// Cleared before onSetup so a phase that requests a switch during setup is honoured on
			// the following frame.
			nextPhase_ = ePhase.Invalid;
			currentPhase_.onSetup();				// セットアップ.
		}
	}

	/// <summary>
	/// ひとつ前の状態取得.
	/// </summary>
	public ePhase getPrevPhase(){
		return prevPhase_;
	}
}
