/*
 * Runs the title screen. load queues ten prefabs, and onSetup instantiates them by eObject index,
 * starts the title BGM if none is playing, builds every sub-menu hidden, then starts
 * waitAnimation. waitAnimation plays the button animation with input off and sets bSetuped_, which
 * Update needs before it handles Escape. Menu coroutines started from button() follow one pattern:
 * disable Input.enable, play a sound, fade out, swap which panel is active, fade in, and re-enable
 * input. Network dialogs go through the NetworkController singleton, which holds the communication
 * and trophy panels passed to it in onSetup.
 */
using UnityEngine;
using System.Collections;
using System.Security.Cryptography;

public class TitlePart : PartBase {
	
	private EventPlayAnim titleButtonsAnimation;
	private HighScoreMenu hiscoreMenu_;
	private SoundMenu optionMenu_;
	private HowToMenu howToMenu_;
	private Tutorial tutorial_;
	private Vibration vibration_;
	private GameObject PanelTitleObj = null;
	private GameObject PanelTitleBGFrameObj = null;
	private GameObject PanelFade = null;
	private AppEvaluateScript m_AppEva;
	private BackKeyMenu backKeyDialog_ = null;
	/// <summary>
	/// Stays false until the intro animation in waitAnimation ends, and Update ignores every key
	/// until then.
	/// </summary>
	private bool bSetuped_ = false;

	
	/// <summary>
	/// Its order matches the loadObject calls in load, and onSetup passes its values as ints to
	/// instantiateObject, so a new prefab needs its enum member inserted at the same position as
	/// its load call.
	/// </summary>
	private enum eObject {
		BGM = 0,
		Title,
		TitleBG,
		HotToPlay,
		Option,
		HighScore,
		Communication,
		Trophy,
		DlgEvaApp,
		QuitDialog,
	}
	
	public override void load() {
		loadObject("Prefabs/BGM/BGM_Title", typeof(GameObject));	// BGM
		loadObject("Prefabs/Panel_Title", typeof(GameObject));	// Title
		loadObject("Prefabs/Panel_Title_BG_Frame", typeof(GameObject));
		loadObject("Prefabs/Panel_HowToPlay2", typeof(GameObject));
		loadObject("Prefabs/Panel_Option", typeof(GameObject));
		loadObject("Prefabs/Panel_Score", typeof(GameObject));
		loadObject("Prefabs/Panel_Communication", typeof(GameObject));
		loadObject("Prefabs/Panel_Trophy", typeof(GameObject));
		loadObject("Prefabs/Panel_SystemDialog", typeof(GameObject));
		loadObject("Prefabs/Panel_close_APP", typeof(GameObject));
	}

	/// <summary>
	/// Every panel except the title and its frame is instantiated and then hidden here. Each one is
	/// shown only later, by the coroutine for its button.
	/// </summary>
	public override void onSetup(Hashtable args) {

		// -------------------
		//	BGM
		// -------------------
		if (!SoundPlayer.Instance.isPlaying(eAudio.BGM)) {
			// Runs only when no BGM is playing, so music still running from another part continues
			// instead of restarting.
			GameObject obj = instantiateObject( (int)eObject.BGM );
			BGMResource bgmData = obj.GetComponent< BGMResource >();
			SoundPlayer.Instance.setBGM(ref bgmData);
			SoundPlayer.Instance.playBGMDefault(eBGM.BGM_01_title);
		}

		// -------------------
		//	Title
		// -------------------
		PanelTitleObj = instantiateObject((int)eObject.Title);	// Setup
		PanelTitleBGFrameObj = instantiateObject((int)eObject.TitleBG);	// Setup
		// Vector3.back * 0.1 gives (0, 0, -0.1). The other panels below use z -20 and -30 for the
		// same depth layering.
		PanelTitleBGFrameObj.transform.localPosition = Vector3.back * 0.1f;

		// The button goes under the title's "Buttons" child at (0, -400, -10) with a 640 by 100
		// size, and this object is passed in as well.
		NetworkController.Instance.CreateAdmobButton(PanelTitleObj.transform.FindChild("Buttons"), new Vector3(0.0f, -400.0f, -10.0f), "button", gameObject, 640.0f, 100.0f);
		NetworkController.Instance.ChangeAdmobButton(true);

		titleButtonsAnimation = PanelTitleObj.AddComponent< EventPlayAnim >();
		titleButtonsAnimation.AnimationName = "motion_title_00";

		GameObject hotToPlayObj = instantiateObject((int)eObject.HotToPlay);
		howToMenu_ = hotToPlayObj.AddComponent< HowToMenu >();
		howToMenu_.setup();
		// setup runs while the panel is still active, and only then is the whole panel hidden.
		howToMenu_.gameObject.SetActiveRecursively(false);

		GameObject optionObj = instantiateObject((int)eObject.Option);
		optionMenu_ = optionObj.AddComponent< SoundMenu >();
		optionMenu_.gameObject.SetActiveRecursively(false);

		PanelFade = GameObject.Find("Fade");

		// Tutorial and Vibration sit on the option panel object, so they are hidden and shown with
		// optionMenu_. optionScreenEvent calls their setup each time the panel opens.
		tutorial_ = optionObj.AddComponent< Tutorial >();
		vibration_ = optionObj.AddComponent< Vibration >();

		GameObject hiscoreObject = instantiateObject((int)eObject.HighScore);
		hiscoreMenu_ = hiscoreObject.AddComponent< HighScoreMenu >();
		hiscoreObject.SetActiveRecursively(false);

		GameObject communicationObject = instantiateObject((int)eObject.Communication);
		communicationObject.transform.localPosition = new Vector3(0, 0, -30);
		communicationObject.SetActiveRecursively(false);

		GameObject trophyObject = instantiateObject((int)eObject.Trophy);
		trophyObject.transform.localPosition = new Vector3(0, 0, -20);
		trophyObject.SetActiveRecursively(false);

		// Both panels are already inactive when they are handed to NetworkController.
		NetworkController.Instance.SetWindow(communicationObject, trophyObject);

		// DlgEvaApp
		GameObject evaObject = instantiateObject((int)eObject.DlgEvaApp);
		evaObject.transform.localPosition = new Vector3(0, 0, -20);
		m_AppEva = evaObject.AddComponent<AppEvaluateScript>();
		m_AppEva.Setup();
		evaObject.SetActiveRecursively(false);

		// BackKeyMenu is read with GetComponent and not added, so the quit dialog prefab must
		// already carry that component.
		GameObject dialogObject = instantiateObject((int)eObject.QuitDialog, false);
		backKeyDialog_ = dialogObject.GetComponent<BackKeyMenu>();
		backKeyDialog_.gameObject.SetActiveRecursively(false);
		
		//	入力無効にして開始
		StartCoroutine(waitAnimation());

		//	トロフィー登録
		StartCoroutine(NetworkController.Instance.Example_RegistTrophy(true));
	}

	/// <summary>
	/// Input stays disabled until the title button animation finishes, and setup counts as done
	/// only after that.
	/// </summary>
	private IEnumerator waitAnimation() {
		Input.enable = false;
		
		yield return StartCoroutine(EventPlayer.Instance.callPlayEvent(titleButtonsAnimation));

		Input.enable = true;
		bSetuped_ = true;

			// サーバーエラー案内
			if( NetworkController.Instance.IsSreverCheck() == false )
			{
				StartCoroutine(serverErrorDialog());
			}

		// Because of &&, m_AppEva.ShowWindow() is called only when the flag is set, and trophy
		// registration is offered only if that call returns false.
		if (( GlobalGameData.pushResultBtnTitle == true ) &&
			( m_AppEva.ShowWindow() == false )){
				StartCoroutine(registTrophy());
		}
		// The flag is cleared whatever the outcome, so the check above runs once per return to the
		// title.
		GlobalGameData.pushResultBtnTitle = false;
				
		// When debug auto play is on, the game starts straight away with no button press.
		if( (Input.enable == true) && DebugMenuAutoPlay.IsAutoPlay() ){
			yield return EventPlayer.Instance.StartCoroutine( playStartEvent() );
			yield break;
		}
	}
	
	/// <summary>
	/// The button function is cleared with null before the OK window fades in over the background
	/// window.
	/// </summary>
	private IEnumerator serverErrorDialog()
	{
		NetworkController.Instance.ShowWindow(NetworkController.WindowType.BACKGROUND, true);
		NetworkController.Instance.ShowWindow(NetworkController.WindowType.SERVER_ERROR_OK, true);
		NetworkController.Instance.SetWindowBtnFunc(null);

		yield return EventPlayer.Instance.StartCoroutine(NetworkController.Instance.FadeInWindow(NetworkController.WindowType.SERVER_ERROR_OK));
	}
	/// <summary>
	/// Same sequence as serverErrorDialog, but used when the linked button is pressed with no
	/// network or with EnvSwitch off.
	/// </summary>
	private IEnumerator connectErrorDialog()
	{
		NetworkController.Instance.ShowWindow(NetworkController.WindowType.BACKGROUND, true);
		NetworkController.Instance.ShowWindow(NetworkController.WindowType.CONNECT_ERROR_OK, true);
		NetworkController.Instance.SetWindowBtnFunc(null);

		yield return EventPlayer.Instance.StartCoroutine(NetworkController.Instance.FadeInWindow(NetworkController.WindowType.CONNECT_ERROR_OK));
	}

	/// <summary>
	/// Escape is handled in priority order. An open sub-menu is closed unless BACKGROUND is
	/// showing. While BACKGROUND, BACKGROUND2 or the m_AppEva panel is showing, the key does
	/// nothing. Otherwise the quit dialog opens, but only if it is neither paused nor already open.
	/// </summary>
	void Update() {
		if (!bSetuped_) {
			return;
		}
		
		if (Input.GetKeyUp(KeyCode.Escape)) {
			if (howToMenu_.gameObject.active || optionMenu_.gameObject.active || hiscoreMenu_.gameObject.active) {
				if (!NetworkController.Instance.IsShowWindow(NetworkController.WindowType.BACKGROUND)) {
					StartCoroutine(closeDialog());
				}
			}
			else if (NetworkController.Instance.IsShowWindow(NetworkController.WindowType.BACKGROUND)) {
			}
			else if (NetworkController.Instance.IsShowWindow(NetworkController.WindowType.BACKGROUND2)) {
			} else if (m_AppEva.gameObject.active) {
			} else {
				if (!backKeyDialog_.isPause() && !backKeyDialog_.isOpen()) {
					StartCoroutine(backKeyDialog_.open());
				}
			}
		}
	}

	/// <summary>
	/// Chooses the action from the name of the pressed object. Cases that yield end only after
	/// their event coroutine finishes. Cases that call StartCoroutine directly, or update a menu
	/// directly, return at once.
	/// </summary>
	private IEnumerator button(GameObject trg) {
		switch (trg.name) {
		case "Button01_Start":
			yield return EventPlayer.Instance.StartCoroutine(playStartEvent());
			break;
		case "Button02_score":
			yield return EventPlayer.Instance.StartCoroutine(highScoreEvent());
			break;
		case "Button06_howtoplay":
			yield return EventPlayer.Instance.StartCoroutine(howToPlayScreenEvent());
			break;
		case "Button05_mojack":
			// An unreachable network or EnvSwitch set to false both lead to the connection error
			// dialog, and mojaEvent is not run.
			if (( Application.internetReachability == NetworkReachability.NotReachable )||
				( NetworkController.Instance.EnvSwitch == false )){
				StartCoroutine(connectErrorDialog());
			} else {
				yield return EventPlayer.Instance.StartCoroutine(mojaEvent());
			}
			break;
		case "Button03_option":
			yield return EventPlayer.Instance.StartCoroutine(optionScreenEvent());
			break;
		case "Button04_rules":
			yield return EventPlayer.Instance.StartCoroutine(UserPolicyEvent());
			break;
		case "Button_Back":
			yield return EventPlayer.Instance.StartCoroutine(closeDialog());
			break;

		case "Button_cancel":
			if (backKeyDialog_ != null && backKeyDialog_.isOpen()) {
				StartCoroutine(backKeyDialog_.close());
			}
			break;
		case "Button_ok":
			StartCoroutine(AppQuit());
			break;
		
		case "Button_Left":
			howToMenu_.updatePageLeft();
			break;
		
		case "Button_Right":
			howToMenu_.updatePageRight();
			break;
		case "BGM_Slider":
			optionMenu_.updateBGMVolume();
			break;
		case "SE_Slider":
			optionMenu_.updateSEVolume();
			break;
		case "TutoCheckbox":
			tutorial_.updateTutorial();
			break;
		case "VibCheckbox":
			vibration_.updateVibration();
			break;
		case "Button_Send_Score":
			StartCoroutine(hiscoreMenu_.sendScore());
			break;
		case "button_AdMob":
			yield return EventPlayer.Instance.StartCoroutine(admobEvent());
			break;
		}
	}

	/// <summary>
	/// After the decide sound, the BGM stop coroutine runs on its own. The loop checks once per
	/// frame until the BGM has stopped, so in-game trophies are cleared and MainStage starts only
	/// after the music ends.
	/// </summary>
	private IEnumerator playStartEvent() {
		Input.enable = false;
		
		SoundPlayer.Instance.playSEDefault(eSE.SE_014_decide2, eSEAudio.OneShot1);
		StartCoroutine(SoundPlayer.Instance.stop(eAudio.BGM, true, 1.0f, 0.0f, 0.8f, false));
		
		while (SoundPlayer.Instance.isPlaying(eAudio.BGM)) {
			yield return null;
		}
		
		GlobalGameData.ClearTrophyInGame();
		yield return EventPlayer.Instance.StartCoroutine(startNextPart(ePart.MainStage));
		
		// Input is turned back on only after startNextPart has finished.
		Input.enable = true;
	}

	private IEnumerator howToPlayScreenEvent() {
		Input.enable = false;
		
		playDecideSE();
		PanelFade.SetActiveRecursively(true);
		
		yield return EventPlayer.Instance.StartCoroutine(Fade.Instance.startFadeOut());

		// The title panel is found by name. If nothing matches, that step is skipped, but the
		// how-to panel is still shown.
		GameObject title = GameObject.Find("Panel_Title");
		if (title)
			title.SetActiveRecursively(false);
		howToMenu_.gameObject.SetActiveRecursively(true);

		// The reset runs after activation, on every opening.
		howToMenu_.HowToReset();

		yield return EventPlayer.Instance.StartCoroutine(Fade.Instance.startFadeIn());

		PanelFade.SetActiveRecursively(false);
		Input.enable = true;
	}

	private IEnumerator optionScreenEvent() {
		Input.enable = false;
		
		playDecideSE();
		PanelFade.SetActiveRecursively(true);
		
		yield return EventPlayer.Instance.StartCoroutine(Fade.Instance.startFadeOut());

		GameObject title = GameObject.Find("Panel_Title");
		if (title)
			title.SetActiveRecursively(false);
		optionMenu_.gameObject.SetActiveRecursively(true);

		// Unlike howToMenu_, which is set up once in onSetup, the option panel and its two
		// components are set up on every opening, after activation.
		optionMenu_.setup (gameObject);
		tutorial_.setup();
		vibration_.setup();

		yield return EventPlayer.Instance.StartCoroutine(Fade.Instance.startFadeIn());

		PanelFade.SetActiveRecursively(false);
		Input.enable = true;
	}

	private IEnumerator highScoreEvent() {
		Input.enable = false;
		
		playDecideSE();
		PanelFade.SetActiveRecursively(true);
		
		yield return EventPlayer.Instance.StartCoroutine(Fade.Instance.startFadeOut());

		GameObject title = GameObject.Find("Panel_Title");
		if (title)
			title.SetActiveRecursively(false);
		// The panel is activated before setup. The frame skip below separates the two steps.
		hiscoreMenu_.gameObject.SetActiveRecursively(true);

		yield return 0;	// フレームスキップ(通信中のUIのAwake対策)
		hiscoreMenu_.setup();

		yield return EventPlayer.Instance.StartCoroutine(Fade.Instance.startFadeIn());

		PanelFade.SetActiveRecursively(false);
		Input.enable = true;
	}

	/// <summary>
	/// Input stays off until the NetworkController coroutine for this link ends, with m_AppEva
	/// passed to it.
	/// </summary>
	private IEnumerator mojaEvent() {
		Input.enable = false;
		
		playDecideSE();

		yield return EventPlayer.Instance.StartCoroutine(NetworkController.Instance.Example_ClickLinkMoja(m_AppEva));

		Input.enable = true;
	}

	/// <summary>
	/// The result window fades out before it and the background are hidden. Fading needs the window
	/// still visible.
	/// </summary>
	private IEnumerator mojaCloseEvent() {
		Input.enable = false;
		
		playCancelSE();

		yield return EventPlayer.Instance.StartCoroutine(NetworkController.Instance.FadeOutWindow(NetworkController.WindowType.RESULT_SENDSCORE_OK));

		NetworkController.Instance.ShowWindow(NetworkController.WindowType.RESULT_SENDSCORE_OK, false);
		NetworkController.Instance.ShowWindow(NetworkController.WindowType.BACKGROUND, false);

		Input.enable = true;
	}

	private IEnumerator UserPolicyEvent() {
		Input.enable = false;
		
		playDecideSE();

		// Input is re-enabled only when the policy link coroutine completes.
		yield return EventPlayer.Instance.StartCoroutine(NetworkController.Instance.Example_ClickLinkUserPolicy());

		Input.enable = true;
	}

	/// <summary>
	/// No sound is played here, unlike the other link events.
	/// </summary>
	private IEnumerator admobEvent() {
		Input.enable = false;

		yield return EventPlayer.Instance.StartCoroutine(NetworkController.Instance.Example_ClickAdmobButton());

		Input.enable = true;
	}

	/// <summary>
	/// Everything is hidden while the screen is faded out: the active sub-menus and the
	/// communication, result and background windows. The title panel and its frame are then
	/// restored before the fade in, so the swap stays out of sight.
	/// </summary>
	private IEnumerator closeDialog() {
		playCancelSE();
		Input.enable = false;

		NetworkController.Instance.ChangeAdmobButton(false);
		PanelFade.SetActiveRecursively(true);

		yield return EventPlayer.Instance.StartCoroutine(Fade.Instance.startFadeOut());

		// Only panels that are currently active are turned off, so this works whichever menu was
		// open.
		if (howToMenu_.gameObject.active)
			howToMenu_.gameObject.SetActiveRecursively(false);
		if (optionMenu_.gameObject.active)
			optionMenu_.gameObject.SetActiveRecursively(false);
		if (hiscoreMenu_.gameObject.active)
			hiscoreMenu_.gameObject.SetActiveRecursively(false);

        NetworkController.Instance.ShowWindow(NetworkController.WindowType.COMMUNICATION, false);
        NetworkController.Instance.ShowWindow(NetworkController.WindowType.RESULT_SENDSCORE_OK, false);
        NetworkController.Instance.ShowWindow(NetworkController.WindowType.BACKGROUND, false);

		PanelTitleObj.SetActiveRecursively(true);
		PanelTitleBGFrameObj.SetActiveRecursively(true);

		yield return EventPlayer.Instance.StartCoroutine(Fade.Instance.startFadeIn());

		PanelFade.SetActiveRecursively(false);
		Input.enable = true;
	}

	/// <summary>
	/// The fade panel is enabled and a fade runs, followed by a 0.2 second wait, before
	/// Application.Quit.
	/// </summary>
	private IEnumerator AppQuit() {
		playCancelSE();
		Input.enable = false;

		PanelFade.SetActiveRecursively(true);
		yield return EventPlayer.Instance.StartCoroutine(Fade.Instance.startFade(0.0f, 1.0f, 0.1f));
		yield return new WaitForSeconds(0.2f);

		Application.Quit();

		Input.enable = true;
	}
	
	/// <summary>
	/// Does something only when the trophy state is New. It waits until Input.enable is true, so
	/// the prompt waits for the intro animation and for any running menu event.
	/// </summary>
	private IEnumerator registTrophy() {
		//	トロフィー登録
		if (GlobalGameData.IsTrophyState(GlobalGameData.TrophyState.New)) {
			while (!Input.enable) {
				yield return 0;
			}

			NetworkController.Instance.ShowWindow(NetworkController.WindowType.BACKGROUND2, true);
			NetworkController.Instance.ShowWindow(NetworkController.WindowType.CONFIRM_REGISTTROPHY, true);
			NetworkController.Instance.SetWindowBtnFunc(null, NetworkController.WindowType.CONFIRM_REGISTTROPHY);

			yield return StartCoroutine(NetworkController.Instance.FadeInWindow(NetworkController.WindowType.CONFIRM_REGISTTROPHY));

			// Polls each frame until the confirm window is no longer shown.
			while (true) {
				if (!NetworkController.Instance.IsShowWindow(NetworkController.WindowType.CONFIRM_REGISTTROPHY, false)) {
					break;
				}
				yield return 0;
			}

			// The state leaves New before any network call, so the check at the top will not pass
			// again whichever way the dialog closed.
			GlobalGameData.ChgTrophyState(GlobalGameData.TrophyState.Unregistered);
				
			// Registration goes ahead only if BACKGROUND2 is still showing after the confirm
			// window has closed.
			if (NetworkController.Instance.IsShowWindow(NetworkController.WindowType.BACKGROUND2)) {
				NetworkController.Instance.ShowWindow(NetworkController.WindowType.BACKGROUND, true);
				NetworkController.Instance.ShowWindow(NetworkController.WindowType.COMMUNICATION, true);

				yield return StartCoroutine(NetworkController.Instance.Example_RegistTrophy(false));

				// The response is read right after Example_RegistTrophy(false) completes, and its
				// errorCode chooses the result window below.
				NetworkController.ResponseData data = NetworkController.Instance.Response_RegistTrophy();

				NetworkController.Instance.ShowWindow(NetworkController.WindowType.COMMUNICATION, false);

	 			// The result window appears only if BACKGROUND is still showing after the request.
	 			// The confirm window is faded out first if it is still visible.
	 			if (NetworkController.Instance.IsShowWindow(NetworkController.WindowType.BACKGROUND)) {
					NetworkController.Instance.ShowWindow(NetworkController.WindowType.BACKGROUND, false);
					
					if (NetworkController.Instance.IsShowWindow(NetworkController.WindowType.CONFIRM_REGISTTROPHY)) {
						yield return EventPlayer.Instance.StartCoroutine(NetworkController.Instance.FadeOutWindow(NetworkController.WindowType.CONFIRM_REGISTTROPHY));
					}
					NetworkController.Instance.ShowWindow(NetworkController.WindowType.CONFIRM_REGISTTROPHY, false);

					// An errorCode of 0 shows the OK result. Any other value shows the error
					// window.
					if(data.errorCode == 0) {
						NetworkController.Instance.ShowWindow(NetworkController.WindowType.RESULT_REGISTTROPHY_OK, true);
						NetworkController.Instance.SetWindowBtnFunc(null);

						yield return StartCoroutine(NetworkController.Instance.FadeInWindow(NetworkController.WindowType.RESULT_REGISTTROPHY_OK));
					} else {
						NetworkController.Instance.ShowWindow(NetworkController.WindowType.RESULT_REGISTTROPHY_ERROR, true);
						NetworkController.Instance.SetWindowBtnFunc(null);

						yield return StartCoroutine(NetworkController.Instance.FadeInWindow(NetworkController.WindowType.RESULT_REGISTTROPHY_ERROR));
					}
				}
			}
		}
	}	
}
