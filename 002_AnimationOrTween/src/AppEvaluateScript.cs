/*
 * Shows a rate-this-app popup with two flows that share one background fade. Setup must run first.
 * It adds an animation component to each of the three child panels, routes every child button to
 * the button handler and hides the panels. ShowWindow shows the rating panel at most once every
 * ten days, and never again once the rated flag is stored in PlayerPrefs. ShowErrorCoordination
 * skips those checks and opens the store-link panel instead. In both flows the fade plays first,
 * then the panel. The button handler runs the matching close coroutine in reverse order before the
 * whole window is deactivated.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class AppEvaluateScript : MonoBehaviour {

	//オリジナルのアプリ評価ウインドウ

	//定数==============================================================
	const string	PREFS_KEY_RATED_FLAG		= "EvaluateApp_Flag";
	/// <summary>
	/// Stored as a string in DATETIME_FMT and read back with DateTime.Parse in ShowWindow, so the
	/// format and the parse must stay compatible.
	/// </summary>
	const string	PREFS_KEY_LAST_SHOWN_TIME		= "EvaluateApp_Time";
	const string	DATETIME_FMT		= "yyyy/MM/dd HH:mm:ss";
	/// <summary>
	/// 10*24*60*60 = 864000 seconds, that is ten days between displays.
	/// </summary>
	const double	NEXT_DISPTIME_MAX	= 10*24*60*60;
	//==================================================================



	//メンバー==========================================================
	private EventPlayAnimNGUI				m_anim1;
	/// <summary>
	/// m_anim2 is the background fade used by both flows; m_anim1 belongs to the rating flow and
	/// m_anim3 to the store-link flow.
	/// </summary>
	private EventPlayAnimNGUI				m_anim2;
	private EventPlayAnimNGUI				m_anim3;
	//==================================================================
	

	//--------------------------------------------------------------------------
	//	Setup
	//	初期化
	//--------------------------------------------------------------------------
	public void Setup()
	{
		// Each Find must succeed, or the .gameObject access throws; a second call to Setup would
		// add a second component to each panel.
		m_anim1 = transform.Find ("AskToRate").gameObject.AddComponent<EventPlayAnimNGUI>();
		m_anim2 = transform.Find ("BG_fade").gameObject.AddComponent<EventPlayAnimNGUI>();
		m_anim3 = transform.Find ("LinkToStore").gameObject.AddComponent<EventPlayAnimNGUI>();
		
		//ボタン設定
		UIButton[] buttons = gameObject.GetComponentsInChildren<UIButton> ();
		// The buttons are collected before the panels are hidden below, because
		// GetComponentsInChildren without arguments skips inactive objects.
		foreach(UIButton button in buttons) {
			UIButtonMessage bm =  button.gameObject.GetComponent<UIButtonMessage>();
			if (bm == null) {
				bm = button.gameObject.AddComponent<UIButtonMessage>();
			}
			bm.target = this.gameObject;
			// UIButtonMessage sends this message to the window with the clicked button's
			// GameObject, and the handler switches on that object's name.
			bm.functionName = "button";
		}

		//初期化
		m_anim1.gameObject.SetActiveRecursively(false);
		m_anim2.gameObject.SetActiveRecursively(false);
		m_anim3.gameObject.SetActiveRecursively(false);
	}

	//--------------------------------------------------------------------------
	//	InitStartup
	//	起動直後の初期化
	//--------------------------------------------------------------------------
	static public void InitStartup()
	{
	}


	//--------------------------------------------------------------------------
	//	ShowWindow
	//	アプリ評価ウインドウ起動
	//--------------------------------------------------------------------------
	public bool ShowWindow()
	{
		// Stays false on every path that leaves the window hidden.
		bool ret = false;

		//このアプリを既に評価済みである？
		bool alreadyRated = ( ( PlayerPrefs.GetInt( PREFS_KEY_RATED_FLAG, 0 ) != 0 ) ? true : false );
		// "Button_01_rate" and "Button_03_dont_rate" set this flag; "later" lets the prompt return
		// after ten days.
		if( alreadyRated )
		////////////////////
		{
			//二度とこの処理は行われない
			gameObject.SetActiveRecursively(false);
			return(ret);
		}
		////////////////////

		//前回時刻
		System.DateTime time = System.DateTime.Parse( PlayerPrefs.GetString( PREFS_KEY_LAST_SHOWN_TIME, "2000/01/01 00:00:00" ) );
		// Example: with no stored time, the default of 2000/01/01 is far more than 864000 seconds
		// ago, so the first call shows the window; if it was last shown three days ago, 259200 <
		// 864000 and the call returns false.
		if( ( System.DateTime.Now - time ).TotalSeconds < NEXT_DISPTIME_MAX )
		////////////////////
		{
			//不本意だがまだ表示しない
			gameObject.SetActiveRecursively(false);
			return(ret);
		}
		////////////////////

		//今回時刻を記録
		PlayerPrefs.SetString( PREFS_KEY_LAST_SHOWN_TIME, System.DateTime.Now.ToString( DATETIME_FMT ) );
		// The timestamp is written and saved before the popup opens, so the next ten-day wait
		// counts from this display whichever button is pressed.
		PlayerPrefs.Save();

		// Activating the root recursively also activates all three panels, so they are hidden
		// again before the open animation begins.
		gameObject.SetActiveRecursively(true);

		//初期化
		m_anim1.gameObject.SetActiveRecursively(false);
		m_anim2.gameObject.SetActiveRecursively(false);
		m_anim3.gameObject.SetActiveRecursively(false);

		//ポップアップ表示
		StartCoroutine( OpenedWindow() );

		//displayed!
		ret = true;

		// True only when the popup is actually opened.
		return(ret);
	}
	
	//評価実施フロー
	public void	ShowErrorCoordination()
	{
		// No flag or time check here; this entry always opens the store-link flow.
		gameObject.SetActiveRecursively(true);

		//初期化
		m_anim1.gameObject.SetActiveRecursively(false);
		m_anim2.gameObject.SetActiveRecursively(false);
		m_anim3.gameObject.SetActiveRecursively(false);
		
		//ポップアップ表示
		StartCoroutine( OpenedWindow2() );
	}

	//============================================================
	//private メソッド
	//============================================================
	//ポップアップオープン
	private IEnumerator OpenedWindow()
	{	
		// Input.enable is held false across both animations, and each yield waits for
		// EventPlayer's coroutine to finish, so the fade completes before the panel starts.
		Input.enable = false;

		m_anim2.gameObject.SetActiveRecursively(true);
		m_anim2.Filter = Utility.FilterType.Cut_Alpha_From_Not_Zero;
		GameObject[] go = new GameObject[] { m_anim2.gameObject };
		// The animation runs as a coroutine on EventPlayer.Instance; a fresh one-element array
		// names the single object to animate.
		yield return EventPlayer.Instance.StartCoroutine( EventPlayer.Instance.startAutoEvent( go ) );

		m_anim1.gameObject.SetActiveRecursively(true);
		m_anim1.Filter = Utility.FilterType.Cut_Scale_One_To_Zero;
		go = new GameObject[] { m_anim1.gameObject };
		yield return EventPlayer.Instance.StartCoroutine( EventPlayer.Instance.startAutoEvent( go ) );

		Input.enable = true;
	}

	//ポップアップ開始２
	private IEnumerator OpenedWindow2()
	{	
		Input.enable = false;

		m_anim2.gameObject.SetActiveRecursively(true);
		m_anim2.Filter = Utility.FilterType.Cut_Alpha_From_Not_Zero;
		GameObject[] go = new GameObject[] { m_anim2.gameObject };
		yield return EventPlayer.Instance.StartCoroutine( EventPlayer.Instance.startAutoEvent( go ) );

		m_anim3.gameObject.SetActiveRecursively(true);
		m_anim3.Filter = Utility.FilterType.Cut_Scale_One_To_Zero;
		go = new GameObject[] { m_anim3.gameObject };
		yield return EventPlayer.Instance.StartCoroutine( EventPlayer.Instance.startAutoEvent( go ) );

		Input.enable = true;
	}

	//ポップアップ終了
	private IEnumerator ClosedWindow()
	{
		// Closing reverses the open order: the panel shrinks and is deactivated first, then the
		// fade plays out and is deactivated.
		Input.enable = false;

		m_anim1.Filter = Utility.FilterType.Cut_Scale_Zero_To_One;
		GameObject[] go = new GameObject[] { m_anim1.gameObject };
		yield return EventPlayer.Instance.StartCoroutine( EventPlayer.Instance.startAutoEvent( go ) );
		m_anim1.gameObject.SetActiveRecursively(false);

		m_anim2.Filter = Utility.FilterType.Cut_Alpha_From_Zero;
		go = new GameObject[] { m_anim2.gameObject };
		yield return EventPlayer.Instance.StartCoroutine( EventPlayer.Instance.startAutoEvent( go ) );
		m_anim2.gameObject.SetActiveRecursively(false);

		Input.enable = true;
	}

	//ポップアップ終了２
	private IEnumerator ClosedWindow2()
	{
		// Same close sequence as ClosedWindow, but for the store-link panel of the second flow.
		Input.enable = false;

		m_anim3.Filter = Utility.FilterType.Cut_Scale_Zero_To_One;
		GameObject[] go = new GameObject[] { m_anim3.gameObject };
		yield return EventPlayer.Instance.StartCoroutine( EventPlayer.Instance.startAutoEvent( go ) );
		m_anim3.gameObject.SetActiveRecursively(false);

		m_anim2.Filter = Utility.FilterType.Cut_Alpha_From_Zero;
		go = new GameObject[] { m_anim2.gameObject };
		yield return EventPlayer.Instance.StartCoroutine( EventPlayer.Instance.startAutoEvent( go ) );
		m_anim2.gameObject.SetActiveRecursively(false);

		Input.enable = true;
	}

	//===================================================
	//	イベントハンドラ
	//=================================================
	private IEnumerator button( GameObject trg )
	{
		// trg is the clicked button's GameObject; a name not listed here falls through to yield
		// break and leaves the window open.
		switch(trg.name)
		{
		case "Button_01_rate":		//「ぜひアプリを評価したい!」
			// The store URL opens before the close animation runs; the app is then rated.
			PlayerPrefs.SetInt( PREFS_KEY_RATED_FLAG, 1 );
			PlayerPrefs.Save();
			Application.OpenURL(NetworkUtility.GetURL(NetworkUtility.TypeURL.URL_StoreMyApp));
			// The handler waits for the close animation before deactivating the root, so the
			// deactivation does not cut the animation short.
			yield return EventPlayer.Instance.StartCoroutine( ClosedWindow() );
			gameObject.SetActiveRecursively(false);
			break;

		case "Button_02_remind_later":		//「またの機会に・・・」
			// Neither the flag nor the timestamp is touched here; the time already saved in
			// ShowWindow delays the next prompt by ten days.
			yield return EventPlayer.Instance.StartCoroutine( ClosedWindow() );
			gameObject.SetActiveRecursively(false);
			break;

		case "Button_03_dont_rate":			//「評価せずに使い続ける。」
			PlayerPrefs.SetInt( PREFS_KEY_RATED_FLAG, 1 );
			PlayerPrefs.Save();
			yield return EventPlayer.Instance.StartCoroutine( ClosedWindow() );
			gameObject.SetActiveRecursively(false);
			break;

		case "Button_close":
			// These two buttons belong to the ShowErrorCoordination flow, so they close with
			// ClosedWindow2.
			yield return EventPlayer.Instance.StartCoroutine( ClosedWindow2() );
			gameObject.SetActiveRecursively(false);
			break;
		case "Button_store_link":
			Application.OpenURL(NetworkUtility.GetURL(NetworkUtility.TypeURL.URL_StorePortalApp));
			yield return EventPlayer.Instance.StartCoroutine( ClosedWindow2() );
			gameObject.SetActiveRecursively(false);
			break;
		}
		yield break;
	}
}
