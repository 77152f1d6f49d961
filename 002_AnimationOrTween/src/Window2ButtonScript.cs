/*
 * Handles the OK and Cancel buttons of the trophy-registration windows. button picks a path by the
 * clicked object's name. Either path blocks touch, plays a sound, fades out whichever of the three
 * registration windows are still shown, hides all three, disables this window's colliders through
 * SetFlag and, if its flag says so, hides BACKGROUND2. stateEndDispOff records that the window has
 * closed, so later clicks do nothing until ResetFlag clears it and turns the colliders back on.
 */
using UnityEngine;
using System.Collections;

public class Window2ButtonScript : MonoBehaviour {

	// 終了演出OFFフラグ
	public bool stateEndDispOff						= false;
	
	// OKボタンを押したときの背景を始末するか(false:背景残す、true:背景削除)
	public bool flagBtnOk_BgOff						= true;
	
	// キャンセルボタンを押したときの背景を始末するか(false:背景残す、true:背景削除)
	public bool flagBtnCancel_BgOff					= true;
	
	// OKボタンを押したときのフェードアウトフラグ(false:フェードアウトしない、true:フェードアウトする)
	public bool flagEndDispOff_OK					= true;
	
	// ｷｬﾝｾﾙボタンを押したときのフェードアウトフラグ(false:フェードアウトしない、true:フェードアウトする)
	public bool flagEndDispOff_Cancel				= true;
	
	/// <summary>
	/// フラグのリセットを行う
	/// </summary>
	public void ResetFlag() {
		SetFlag( false );
	}
	
	/// <summary>
	/// フラグの状態により、BoxColliderをＯＦＦ(False)・ＯＮ(true)する.
	/// </summary>
	private void SetFlag( bool flag ) {
		stateEndDispOff	= flag;
		// GetComponentsInChildren includes this object and, by default, only active children, so
		// colliders on inactive children keep their current state.
		BoxCollider[] colliders	= gameObject.GetComponentsInChildren<BoxCollider> ();
		foreach ( BoxCollider childCollider in colliders ) {		// 子オブジェクトのすべてのコリダーに適用
			childCollider.enabled = !flag;							// BoxColliderを有効・無効にする
		}
	}
	
	private void Start() {
	}
	
	private void Update() {
	}
	
	/// <summary>
	/// OKボタン押下時
	/// </summary>
	private IEnumerator EndWindow() {
		
		//タッチを受け付けない
		Input.enable = false;
		
		// SE:決定
		SoundPlayer.Instance.playSEDefault( eSE.SE_001_decide, eSEAudio.OneShot1 );
		
		// フェードアウトをONの場合
		if ( flagEndDispOff_OK ) {
			// ウィンドウを消す
			//シーン終了時にまだウィンドウ表示が終わってない場合の対処
			//nguiはすぐに閉じる時があるので同じウィンドウを閉じるのはやめる
			if ( NetworkController.Instance.IsShowWindow( NetworkController.WindowType.RESULT_REGISTTROPHY_OK ) ) {
				// Each fade is awaited before the next check, so the windows close one after
				// another. A window that is not shown is skipped.
				yield return EventPlayer.Instance.StartCoroutine( NetworkController.Instance.FadeOutWindow( NetworkController.WindowType.RESULT_REGISTTROPHY_OK ) );
			}
			if ( NetworkController.Instance.IsShowWindow( NetworkController.WindowType.RESULT_REGISTTROPHY_ERROR ) ) {
				yield return EventPlayer.Instance.StartCoroutine( NetworkController.Instance.FadeOutWindow( NetworkController.WindowType.RESULT_REGISTTROPHY_ERROR ) );
			}
			if ( NetworkController.Instance.IsShowWindow( NetworkController.WindowType.CONFIRM_REGISTTROPHY ) ) {
				yield return EventPlayer.Instance.StartCoroutine( NetworkController.Instance.FadeOutWindow( NetworkController.WindowType.CONFIRM_REGISTTROPHY ) );
			}
			// All three are hidden whether or not they were faded above.
			NetworkController.Instance.ShowWindow( NetworkController.WindowType.RESULT_REGISTTROPHY_OK, false );
			NetworkController.Instance.ShowWindow( NetworkController.WindowType.RESULT_REGISTTROPHY_ERROR, false );
			NetworkController.Instance.ShowWindow( NetworkController.WindowType.CONFIRM_REGISTTROPHY, false );
		}

		// Runs after the fades, so stateEndDispOff becomes true only once the windows are gone;
		// until then touch stays disabled.
		SetFlag( true );	// OKボタンを押したら、BoxCollider無効

		//ウインドウ終了
		if( flagBtnOk_BgOff ) {
			NetworkController.Instance.ShowWindow( NetworkController.WindowType.BACKGROUND2, false );
		}

		//タッチを受け付ける
		Input.enable = true;
	}

	/// <summary>
	/// キャンセルボタン押下時
	/// </summary>
	private IEnumerator EndWindow2() {
		
		//タッチを受け付けない
		Input.enable = false;
		
		// SE:キャンセル
		SoundPlayer.Instance.playSEDefault( eSE.SE_002_Cancel, eSEAudio.OneShot1 );

		// フェードアウトをONの場合
		if ( flagEndDispOff_Cancel ) {
			// ウィンドウを消す
			//シーン終了時にまだウィンドウ表示が終わってない場合の対処
			//nguiはすぐに閉じる時があるので同じウィンドウを閉じるのはやめる
			if ( NetworkController.Instance.IsShowWindow( NetworkController.WindowType.RESULT_REGISTTROPHY_OK ) ) {
				yield return EventPlayer.Instance.StartCoroutine( NetworkController.Instance.FadeOutWindow( NetworkController.WindowType.RESULT_REGISTTROPHY_OK ) );
			}
			if ( NetworkController.Instance.IsShowWindow( NetworkController.WindowType.RESULT_REGISTTROPHY_ERROR ) ) {
				yield return EventPlayer.Instance.StartCoroutine( NetworkController.Instance.FadeOutWindow( NetworkController.WindowType.RESULT_REGISTTROPHY_ERROR ) );
			}
			if ( NetworkController.Instance.IsShowWindow( NetworkController.WindowType.CONFIRM_REGISTTROPHY ) ) {
				yield return EventPlayer.Instance.StartCoroutine( NetworkController.Instance.FadeOutWindow( NetworkController.WindowType.CONFIRM_REGISTTROPHY ) );
			}
			NetworkController.Instance.ShowWindow( NetworkController.WindowType.RESULT_REGISTTROPHY_OK, false );
			NetworkController.Instance.ShowWindow( NetworkController.WindowType.RESULT_REGISTTROPHY_ERROR, false );
			NetworkController.Instance.ShowWindow( NetworkController.WindowType.CONFIRM_REGISTTROPHY, false );
		}

		// Same order as the OK path; only the sound, the fade flag and the background flag differ.
		SetFlag( true );	// キャンセルボタンを押したら、BoxCollider無効
		
		//ウインドウ終了
		if( flagBtnCancel_BgOff ) {
			NetworkController.Instance.ShowWindow( NetworkController.WindowType.BACKGROUND2, false );
		}

		//タッチを受け付ける
		Input.enable = true;
	}
	
	/// <summary>
	/// ボタンのクリックで実行される関数.
	/// </summary>
	private IEnumerator button( GameObject trg ) {
		// Names other than Button_OK and Button_cancel just wait one frame. Each end sequence runs
		// on EventPlayer.Instance, so deactivating this object does not stop it.
		switch( trg.name ) {
		case "Button_OK":
			if( !stateEndDispOff ) {
				yield return EventPlayer.Instance.StartCoroutine( EndWindow() );
			}
			break;
		case "Button_cancel":
			if( !stateEndDispOff ) {
				yield return EventPlayer.Instance.StartCoroutine( EndWindow2() );
			}
			break;
		default:
			yield return null;
			break;
		}
	}
	
}
