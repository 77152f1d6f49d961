/*
 * Runs a popup stage menu whose three panels (Option, HowToPlay, ReturnTitle) are switched without
 * hiding any GameObject. setup finds the popup root, the fade mask, the panels and each panel's
 * cursor object, and attaches the submenu components. It records each panel's scene position and
 * then parks the panel at x=2000. startMenu animates the root, the mask and the Option panel in
 * parallel and waits for all three. shortstartMenu reaches the same end state by disabling the
 * tweens and setting the values directly. changeMenu swaps panels by moving them between their
 * recorded position and the parked one, and endMenu plays the closing animations. currentType is
 * the shared state that indexes every per-menu array, and the update methods forward input to the
 * submenu components.
 */
using System.Collections;
using UnityEngine;
using static Utility;

/// <summary>
/// ステージメニュー制御スクリプト
/// </summary>
public class StageMenu : MonoBehaviour {
	// メニュー種別
	public enum eMenuTypes {
		/// <summary>
		/// The values index the per-menu arrays below; Num stays last and gives the array length of
		/// 3.
		/// </summary>
		Option,
        HowToPlay,
		ReturnTitle,
		Num
	}		
	
	// 各種類の画面の表示状態
	private eMenuTypes currentType = eMenuTypes.Option;
	
	// UIオブジェクト
	private GameObject rootMenuObj;
	private EventPlayAnimNGUI rootMenuAnim;
	
	private GameObject menuMuskObj;
	private EventPlayAnimNGUI menuMuskAnim;
	
	/// <summary>
	/// All four per-menu arrays hold Num entries and are indexed by (int)eMenuTypes.
	/// </summary>
	private GameObject[] menuItemObj = new GameObject[(int)eMenuTypes.Num];
	private EventPlayAnimNGUI[] menuItemAnim = new EventPlayAnimNGUI[(int)eMenuTypes.Num];
	/// <summary>
	/// The recorded scene position of each panel; setShow moves a panel here to show it and to
	/// (2000, 0, 0) to hide it.
	/// </summary>
	private Vector3[] menuItemInitPos = new Vector3[(int)eMenuTypes.Num];
	
	// 各メニュー毎のカーソル
	private GameObject[] selectedObj = new GameObject[(int)eMenuTypes.Num];	
	
	// オプションメニュー
	private SoundMenu soundMenu_ = null;
	private HowToMenu howToMenu_ = null;
	private Tutorial tutorial_ = null;
    private Vibration vibration_ = null;
	
	/// <summary>
	/// ステージメニューのセットアップ
	/// </summary>
	/// <param name='top_root'>
	/// ルートオブジェクト
	/// </param>
	/// <param name='callback_obj'>
	/// Callback object.
	/// </param>
	public void setup(GameObject top_root, GameObject callback_obj) {
		
		// メインのメニュー
		rootMenuObj = top_root.transform.Find("Popup_menu").gameObject;
		
		// The result includes the root itself and only active objects; names are matched by
		// substring, so any object whose name contains "Button_01" counts, and the last match with
		// a "selected" child wins.
		Transform[] selected_tr = rootMenuObj.GetComponentsInChildren<Transform>();
		foreach (Transform tr in selected_tr) {
			GameObject menu_obj = tr.gameObject;
			
			// オプションのメニュー
			if (menu_obj.name.IndexOf("Button_01") >= 0) {
				// FindChild looks only among the matched object's direct children; a button
				// without a "selected" child leaves its cursor slot null.
				Transform select_tr = menu_obj.transform.FindChild("selected");
				if (select_tr != null) {
					selectedObj[(int)eMenuTypes.Option] = select_tr.gameObject;
				}
			}
			// 遊び方メニュー
			else if (menu_obj.name.IndexOf("Button_02") >= 0) {
				Transform select_tr = menu_obj.transform.FindChild("selected");
				if (select_tr != null) {
					selectedObj[(int)eMenuTypes.HowToPlay] = select_tr.gameObject;
				}
			}
			// 諦めるメニュー
			else if (menu_obj.name.IndexOf("Button_03") >= 0) {
				Transform select_tr = menu_obj.transform.FindChild("selected");
				if (select_tr != null) {
					selectedObj[(int)eMenuTypes.ReturnTitle] = select_tr.gameObject;
				}
			}
		}
		
		// フェードマスク
		menuMuskObj = top_root.transform.Find("BG_Fade").gameObject;

		// オプションメニュー
		menuItemObj[(int)eMenuTypes.Option] = top_root.transform.Find("Option").gameObject;
				
		// 遊び方メニュー
		menuItemObj[(int)eMenuTypes.HowToPlay] = top_root.transform.Find("Howtoplay").gameObject;
		
		// 諦めるメニュー
		menuItemObj[(int)eMenuTypes.ReturnTitle] = top_root.transform.Find("Retire").gameObject;
		
		if (rootMenuObj == null || menuMuskObj == null) {
			Debug.LogWarning("not Found Menu Objects!!!");
		}
		
		for (int i = 0; i < (int)eMenuTypes.Num; i++) {
			if (menuItemObj[i] == null) {
				Debug.LogWarning("not Found MenuItem Objects!!!");
			}
		}
		
		// オプションメニューのセットアップ
		soundMenu_ = menuItemObj[(int)eMenuTypes.Option].AddComponent<SoundMenu>(); 
		// The sound, tutorial and vibration components all live on the Option panel.
		tutorial_ = menuItemObj[(int)eMenuTypes.Option].AddComponent<Tutorial>();
		vibration_ = menuItemObj[(int)eMenuTypes.Option].AddComponent<Vibration>();
		howToMenu_ = menuItemObj[(int)eMenuTypes.HowToPlay].AddComponent<HowToMenu>(); 
		
		// Only the sound menu receives callback_obj; the other submenus set up with no arguments.
		soundMenu_.setup(callback_obj);
		howToMenu_.setup();
		tutorial_.setup();
		vibration_.setup();
		
		// 諦めるメニュー
		UILabel[] labels = menuItemObj[(int)eMenuTypes.ReturnTitle].GetComponentsInChildren<UILabel>();
		foreach (UILabel label in labels) {
			// Labels are matched by a substring of their name, and each matching label gets its
			// retire message text.
			if (label.name.IndexOf("Label01") >= 0) {
				// ※警告：失敗する可能性を含む
				label.text = MessageResource.Instance.getMessage((int)MESSAGE.retire_01);
			}
			else if (label.name.IndexOf("Label02") >= 0) {
                // ※警告：失敗する可能性を含む
                label.text = MessageResource.Instance.getMessage((int)MESSAGE.retire_02);
			}
		}
		
		// イベント再生用のオブジェクトを生成
		rootMenuAnim = rootMenuObj.AddComponent<EventPlayAnimNGUI>();
		menuMuskAnim = menuMuskObj.AddComponent<EventPlayAnimNGUI>();
		
		// The root and the mask stay hidden until startMenu activates them.
		rootMenuObj.SetActiveRecursively(false);
		menuMuskObj.SetActiveRecursively(false);
		
		// イベント再生用のオブジェクトを生成
		for (int i = (int)eMenuTypes.Option; i < (int)eMenuTypes.Num; i++) {
			menuItemAnim[i] = menuItemObj[i].AddComponent<EventPlayAnimNGUI>();
			// The position is recorded before the panel is moved to x=2000, so setShow can restore
			// it later.
			menuItemInitPos[i] = menuItemObj[i].transform.localPosition;
			menuItemObj[i].transform.localPosition = new Vector3(2000f, 0f, 0f);
		}
		
		// The whole menu stays inactive until startMenu or shortstartMenu runs.
		this.gameObject.SetActiveRecursively(false);
	}

	/// <summary>
	/// ステージメニューの開始
	/// </summary>
	public IEnumerator startMenu() {
		
		// Recursive activation also turns on every cursor object, which is why the loop below
		// hides them again.
		this.gameObject.SetActiveRecursively(true);		
		
		// The menu always opens on the Option panel, whichever panel was shown last.
		currentType = eMenuTypes.Option;
		
		// ポップアップ表示を開始		
		rootMenuAnim.Filter = FilterType.Cut_Position_From_Under_Line_Y;
		rootMenuAnim.FilterParam_.UnderLineY = 400f;
		// The root, mask and panel animations are started in parallel on this object and are not
		// awaited one by one; the loop below polls all three.
		StartCoroutine(EventPlayer.Instance.callPlayEvent(rootMenuAnim));
		
		// 各カーソルの表示を消す。
		for (int i = (int)eMenuTypes.Option; i < (int)eMenuTypes.Num; i++) {
			if (selectedObj[i] != null) {
				selectedObj[i].SetActiveRecursively(false);
			}
		}
		
		// フェードマスクの表示を開始
		menuMuskAnim.Filter = FilterType.Cut_Alpha_From_Not_Zero;
		StartCoroutine(EventPlayer.Instance.callPlayEvent(menuMuskAnim));
		
		// メニュー表示を開始
		EventPlayAnimNGUI menu = menuItemAnim[(int)currentType];		
		// setShow moves the panel from x=2000 to its recorded position before its scale animation
		// starts.
		setShow(true, currentType);
		menu.Filter = FilterType.Cut_Scale_One_To_Zero;
		StartCoroutine(EventPlayer.Instance.callPlayEvent(menu));
		
		// イベントの再生が終了するまで待つ
		while (rootMenuAnim.isPlayingEvent() || menuMuskAnim.isPlayingEvent() || menu.isPlayingEvent()) {
			// Waits one frame at a time until none of the three events is playing.
			yield return null;
		}
		
		// The cursor is shown only after every opening animation has finished.
		updateCursor();
	}
	
	/// <summary>
	/// ステージメニューの開始(アニメーションなし)
	/// </summary>
	public IEnumerator shortstartMenu() {
		this.gameObject.SetActiveRecursively(true);		
		
		currentType = eMenuTypes.Option;
		
		// ポップアップ表示を開始		
		TweenPosition[] rootAnimes = rootMenuAnim.transform.Find ("Buttons").GetComponents<TweenPosition>();
		
		for (int i = 0; i < rootAnimes.Length; i++)
		{
			// The tweens are disabled so they cannot overwrite the final values set directly
			// below.
			rootAnimes[i].enabled = false;
		}
		
		rootMenuAnim.transform.Find ("Buttons").localPosition = new Vector3 (0,335,0);
		
		
		// 各カーソルの表示を消す。
		for (int i = (int)eMenuTypes.Option; i < (int)eMenuTypes.Num; i++) {
			if (selectedObj[i] != null) {
				selectedObj[i].SetActiveRecursively(false);
			}
		}
		
		
		// フェードマスクの表示を開始
		TweenAlpha[] MuskAnimes = menuMuskAnim.GetComponents<TweenAlpha>();
		
		for (int i = 0; i < MuskAnimes.Length; i++)
		{
			MuskAnimes[i].enabled = false;
		}
		
		menuMuskAnim.GetComponent<UISlicedSprite>().alpha = 0.5f;
		
		// メニュー表示を開始
		EventPlayAnimNGUI menu = menuItemAnim[(int)currentType];	
		
		TweenScale[] menuAnimes = menu.GetComponents<TweenScale>();
		
		for (int i = 0; i < menuAnimes.Length; i++)
		{
			menuAnimes[i].enabled = false;
		}
		
		menu.gameObject.transform.localScale = Vector3.one;
		// Same placement as setShow(true, currentType), done here together with the scale.
		menu.gameObject.transform.localPosition = menuItemInitPos[(int)currentType];
		
		
		updateCursor();
		// Returns after one frame, so a caller that yields on this coroutine resumes on the next
		// frame.
		yield return 0;
	}
	
	/// <summary>
	/// ステージメニューの終了
	/// </summary>
	public IEnumerator endMenu() {
		
		// ポップアップ表示を終了		
		rootMenuAnim.Filter = FilterType.Cut_Position_From_Over_Line_Y;
		// Uses the same UnderLineY as startMenu, so the popup leaves along the line it entered by.
		rootMenuAnim.FilterParam_.UnderLineY = 400f;
		// The three closing animations run in parallel, as in startMenu.
		StartCoroutine(EventPlayer.Instance.callPlayEvent(rootMenuAnim));
		
		// フェードマスクの表示を終了
		menuMuskAnim.Filter = FilterType.Cut_Alpha_From_Zero;
		StartCoroutine(EventPlayer.Instance.callPlayEvent(menuMuskAnim));
		
		// メニュー表示を終了
		EventPlayAnimNGUI menu = menuItemAnim[(int)currentType];
		menu.Filter = FilterType.Cut_Scale_Zero_To_One;
		StartCoroutine(EventPlayer.Instance.callPlayEvent(menu));
		
		// イベントの再生が終了するまで待つ
		while (rootMenuAnim.isPlayingEvent() || menuMuskAnim.isPlayingEvent() || menu.isPlayingEvent()) {
			yield return null;
		}
		
		// The root and the mask are deactivated only after every closing event has stopped.
		rootMenuAnim.gameObject.SetActiveRecursively(false);
		menuMuskAnim.gameObject.SetActiveRecursively(false);
		
		// 選択状態を初期化
		currentType = eMenuTypes.Option;
		
		// Deactivating the whole menu hides it until the next start call.
		this.gameObject.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// ステージメニューの各種メニューのタイプの変更
	/// </summary>
	/// <param name='type'>
	/// Type.
	/// </param>
	public IEnumerator changeMenu(eMenuTypes type) {
		
		// Choosing the panel that is already shown changes nothing, and its cursor stays on.
		if (currentType == type) {
			yield break;
		}
		
		// The old panel is parked and its cursor hidden before currentType changes, because both
		// are found through currentType.
		setShow(false, currentType);
		if (selectedObj[(int)currentType] != null) {
			selectedObj[(int)currentType].SetActiveRecursively(false);
		}
		
		currentType = type;
		
		EventPlayAnimNGUI new_menu = menuItemAnim[(int)currentType];
		// The swap has no open animation, so the scale is set to 1 and the new panel appears at
		// full size at once.
		new_menu.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
		setShow(true, currentType);
		
		updateCursor();
		
		if (type == eMenuTypes.HowToPlay) {
			// The how-to-play pages are reset each time that panel is switched to.
			howToMenu_.HowToReset();
		}
	}
	
	/// <summary>
	/// BGMの音量の更新
	/// </summary>
	public void updateBGMVolume() {
		// Each forwarder relies on setup having created its submenu component; before setup these
		// fields are null.
		soundMenu_.updateBGMVolume();
	}
	
	/// <summary>
	/// SEの音量の更新
	/// </summary>
	public void updateSEVolume() {
		soundMenu_.updateSEVolume();
	}
	
	/// <summary>
	/// ページめくり（戻る）
	/// </summary>
	public void updatePageLeft() {
		howToMenu_.updatePageLeft();
	}
	
	/// <summary>
	/// ページめくり（進める）
	/// </summary>
	public void updatePageRight() {
		howToMenu_.updatePageRight();
	}
	
	/// <summary>
	/// チュートリアル
	/// </summary>
	public void updateTutorial() {
		tutorial_.updateTutorial();
	}
	
	/// <summary>
	/// バイブレーション
	/// </summary>
	public void updateVibration() {
		vibration_.updateVibration();
	}
	
	/// <summary>
	/// 選択状態の描画を更新
	/// </summary>
	private void updateCursor() {
		// A slot is null when its menu button has no "selected" child.
		if (selectedObj[(int)currentType] != null) {
			selectedObj[(int)currentType].SetActiveRecursively(true);
		}
	}
	
	/// <summary>
	/// カレントメニューの表示を更新
	/// </summary>
	/// <param name='show'>
	/// Show.
	/// </param>
	/// <param name='type'>
	/// Type.
	/// </param>
	private void setShow(bool show, eMenuTypes type) {
		EventPlayAnimNGUI anim = menuItemAnim[(int)type];
		// The Unity bool conversion is false both for a null slot (before setup) and for a
		// destroyed component.
		if (anim) {
			if (show) {
				anim.transform.localPosition = menuItemInitPos[(int)type];
			}
			else {
				// The same parked position setup uses, with the panel pushed off along x.
				anim.transform.localPosition = new Vector3(2000f, 0f, 0f);
			}
		}
	}
}
