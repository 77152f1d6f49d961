/*
 * Handles OK and Cancel on the score-send result window. Both fade out and hide
 * RESULT_SENDSCORE_OK and, depending on their flags, hide BACKGROUND, with touch blocked
 * meanwhile. OK first opens the jumpURL page.
 */
using UnityEngine;
using System.Collections;

public class WindowButtonScript : MonoBehaviour {

	// 遷移先URL(0以外なら遷移する)
	public NetworkUtility.TypeURL jumpURL			= NetworkUtility.TypeURL.URL_NewsDetail;

	// OKボタンを押したときの背景を始末するか(false:背景残す、true:背景削除)
	public bool flagBtnOk_BgOff						= true;
	
	// キャンセルボタンを押したときの背景を始末するか(false:背景残す、true:背景削除)
	public bool flagBtnCancel_BgOff					= true;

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
		// ウィンドウを消す
		yield return EventPlayer.Instance.StartCoroutine( NetworkController.Instance.FadeOutWindow( NetworkController.WindowType.RESULT_SENDSCORE_OK ) );
		// Unlike Window2ButtonScript, there is no IsShowWindow check, so the fade is always
		// requested.
		NetworkController.Instance.ShowWindow( NetworkController.WindowType.RESULT_SENDSCORE_OK, false );

		//ウインドウ終了
		if( flagBtnOk_BgOff ) {
			NetworkController.Instance.ShowWindow( NetworkController.WindowType.BACKGROUND, false );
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
		// ウィンドウを消す
		yield return EventPlayer.Instance.StartCoroutine( NetworkController.Instance.FadeOutWindow( NetworkController.WindowType.RESULT_SENDSCORE_OK ) );
		NetworkController.Instance.ShowWindow( NetworkController.WindowType.RESULT_SENDSCORE_OK, false );

		//ウインドウ終了
		if( flagBtnCancel_BgOff ) {
			NetworkController.Instance.ShowWindow( NetworkController.WindowType.BACKGROUND, false );
		}

		//タッチを受け付ける
		Input.enable = true;
	}
	
	/// <summary>
	/// ボタンのクリックで実行される関数.
	/// </summary>
	private IEnumerator button( GameObject trg ) {

		switch( trg.name ) {
		case "Button_OK":
			// URL_NewsDetail has the value 0 and means "no jump" here, so that kind can never be
			// opened from this button. Any other kind is opened before the window fades out.
			if( jumpURL != 0 ) {
				Application.OpenURL( NetworkUtility.GetURL( jumpURL ) );
			}
			yield return EventPlayer.Instance.StartCoroutine( EndWindow() );
			break;
		case "Button_cancel":
			yield return EventPlayer.Instance.StartCoroutine( EndWindow2() );
			break;
		default:
			yield return null;
			break;
		}
	}
}
