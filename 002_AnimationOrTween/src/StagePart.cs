/*
 * Loads and runs the pinball stage part. asyncLoad loads 47 assets in eObject order, yielding a
 * frame between batches. It then instantiates them into inactive groups of objects (enemies,
 * bosses, balls, bullets, effects), registers each group with PinballResource, and finishes by
 * running cache. onSetup starts execute, which drives the phase manager, handles Escape for the
 * menu and quit dialog, then waits for the BGM to stop before passing the score to the next part.
 * Update, button and closeMenu share Input.enable, the menu and dialog flags in parameter_, and
 * the menu button collider to keep taps off the stage while overlays are up.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class StagePart : PartBase {
	
	/// <summary>
	/// Values serve as indices for instantiateObject, instantiate3dObject and loaded_objects. There
	/// are 47 values and asyncLoad makes 47 loadObject calls, so inserting or moving a value means
	/// moving the matching load call too.
	/// </summary>
	public enum eObject
	{
		BGM = 0,
		DataTable,
		StagePanel,
		StagePanel_Dilog,
		Stage1,
		Stage2,
		Stage3,
		Camera,
		Event,
		BallLuffy,
		BallAce,
		EnemyZombie,
		EnemyMarine,
		EnemyPacifista,
		EnemySmokeWall,
		BossMoria,
		BossSmoker,
		BossAkainu,
		BossAokiji,
		BossKizaru,
		BossMihawk,
		BossGarp,
		BossSengoku,
		BossAkainuExp,
		SlotJinbei,
		SlotHancock,
		SlotMarco,
		SlotCrocodile,
		SlotBuggy,
		SlotJinbeiAblity,
		Bullet,
		Explosion,
		Shoot,
		HPGauge,
		HitEffect,
		FlameWall,
		DirectionalLight,
		SlotTimer,
		PanelLost,
		ScoreEffect,
		Stage1_2Material,
		PanelTutorial,
		PanelBonusOn,
		PanelBonusOff,
		PanelCloseOn,
		PanelCloseOff,
		TitleDialog,
	}

	private PhaseMng phaseMng_;
	private DataTable dataTbl_;

	private PinballParameter parameter_;
	private PinballResource resource_;
	private PinballUtility utility_;

	private GameObject stageCamera_;
	
	// パラメータを渡すためのプロパティ.
	private Hashtable resultParameter_ = new Hashtable();

	/// <summary>
	/// Component added to the menu dialog at load; button routes menu page, slider and checkbox
	/// taps to it.
	/// </summary>
	private StageMenu stageMenu_;

	/// <summary>
	/// Added to the tutorial panel at load and played at most once per stage entry, from
	/// setupAfterFadein.
	/// </summary>
	TutorialController tutorialcontroller_ = null;

	/// <summary>
	/// Parent of the digit sprites num01..num10 rewritten by updateScore.
	/// </summary>
	private Transform Score_NUM;
	/// <summary>
	/// Parent of the single num01 digit sprite rewritten by updateRetryNum.
	/// </summary>
	private Transform Ball_NUM;

	/// <summary>
	/// Menu button whose collider setEnableMenuTop turns on and off.
	/// </summary>
	UIButton menuTop_;

	// スコア更新時に表示するラベル.
	private GameObject newRecord_;

	// メニュー最前面の判定リスト.
	GameObject[] menuTopCheckList;

	// 終了確認ダイアログ.
	private BackKeyMenu backKeyDialog_;

	/// <summary>
	/// Only switches to the coroutine path; all loading and building is done in asyncLoad.
	/// </summary>
	public override void load()
	{
		useAsyncLoad();
    }

	/// <summary>
	/// Steps after the loads depend on order: the BGM is registered before the data table, the
	/// stage panel exists before its digit sprites are looked up, resource_ exists before anything
	/// is bound to it, and cache runs last once everything is bound.
	/// </summary>
	public override System.Collections.IEnumerator asyncLoad()
    {
		// BGM.
		loadObject("Prefabs/BGM/BGM_Stage", typeof(GameObject));
		// DataTable.
		loadObject("Prefabs/DataTble", typeof(GameObject));
		// ステージ用パネル.
		loadObject("Prefabs/Panel_Stage", typeof(GameObject));
		// ステージメニュー用パネル.
		loadObject("Prefabs/Panel_Stage_Dialog2", typeof(GameObject));
		// ステージ1.
		loadObject("Prefabs/Stage_01", typeof(GameObject));
		// Each bare yield lets one frame pass between load batches.
		yield return null;
		// ステージ2.
		loadObject("Prefabs/Stage_02", typeof(GameObject));
		yield return null;
		// ステージ3.
		loadObject("Prefabs/Stage_03", typeof(GameObject));
		yield return null;
		// カメラ.
		loadObject("Prefabs/StageCamera", typeof(GameObject));
		// 演出データ.
		loadObject("Prefabs/StageEventData", typeof(GameObject));
		yield return null;

		// ボール.
		loadObject("Prefabs/Ball_Luffy", typeof(GameObject));
		// ボール.
		loadObject("Prefabs/Ball_Ace", typeof(GameObject));
		// 敵.
		loadObject("Prefabs/SpriteAnimation/spr_Zombie", typeof(GameObject));
		// 敵.
		loadObject("Prefabs/SpriteAnimation/spr_Marine", typeof(GameObject));
		// 敵.
		loadObject("Prefabs/SpriteAnimation/spr_Pacipista", typeof(GameObject));
		// 敵.
		loadObject("Prefabs/SpriteAnimation/spr_Smoke_eff", typeof(GameObject));
		// ボス.
		loadObject("Prefabs/SpriteAnimation/spr_Moria", typeof(GameObject));
		// ボス.
		loadObject("Prefabs/SpriteAnimation/spr_Smoker", typeof(GameObject));
		// ボス.
		loadObject("Prefabs/SpriteAnimation/spr_Akainu", typeof(GameObject));
		// ボス.
		loadObject("Prefabs/SpriteAnimation/spr_Aokiji", typeof(GameObject));
		// ボス.
		loadObject("Prefabs/SpriteAnimation/spr_Kizaru", typeof(GameObject));
		// ボス.
		loadObject("Prefabs/SpriteAnimation/spr_Mihawk", typeof(GameObject));
		// ボス.
		loadObject("Prefabs/SpriteAnimation/spr_Garp", typeof(GameObject));
		// ボス.
		loadObject("Prefabs/SpriteAnimation/spr_Sengoku2", typeof(GameObject));
		// ボス.
		loadObject("Prefabs/SpriteAnimation/spr_Akainu2", typeof(GameObject));
		yield return null;
		// スロットキャラクター.
		loadObject("Prefabs/SpriteAnimation/spr_Jinbei", typeof(GameObject));
		// スロットキャラクター.
		loadObject("Prefabs/SpriteAnimation/spr_Hancock", typeof(GameObject));
		// スロットキャラクター.
		loadObject("Prefabs/SpriteAnimation/spr_CrocoDile", typeof(GameObject));
		// スロットキャラクター.
		loadObject("Prefabs/SpriteAnimation/spr_Marco", typeof(GameObject));
		// スロットキャラクター.
		loadObject("Prefabs/SpriteAnimation/spr_Buggy", typeof(GameObject));
		// スロットキャラクターの能力.
		loadObject("Prefabs/SpriteAnimation/spr_Jinbei_eff", typeof(GameObject));
		yield return null;

		// 弾.
		loadObject("Prefabs/Cannon_ball", typeof(GameObject));
		// 敵やられ爆発.
		loadObject("Prefabs/SpriteAnimation/spr_eff_explosion", typeof(GameObject));
		// 敵発射.
		loadObject("Prefabs/SpriteAnimation/spr_eff_shoot", typeof(GameObject));

		// HPゲージ.
		loadObject("Prefabs/Panel_HPgauge", typeof(GameObject));

		// ヒットエフェクト.
		loadObject("Prefabs/SpriteAnimation/spr_Collision", typeof(GameObject));

		// ビームウォール.
		loadObject("Prefabs/SpriteAnimation/spr_flamewall", typeof(GameObject));
		yield return null;

		// 平行光源.
		loadObject("Prefabs/Main_light", typeof(GameObject));
		// スロット時間表示.
		loadObject("Prefabs/Panel_Slot_Timer", typeof(GameObject));

		// ロストパネル.
		loadObject("Prefabs/Panel_Lost", typeof(GameObject));
		// スコア取得演出.
		loadObject("Prefabs/Panel_Points2", typeof(GameObject));

		// ステージのMaterial.
		loadObject("Models/Materials/stage1_2", typeof(Material));
		yield return null;

		//チュートリアルパネル.
		loadObject("Prefabs/Panel_Tutorials2", typeof(GameObject));

		// ボーナスタイム表示
		loadObject("Prefabs/Panel_Bonustime_On", typeof(GameObject));

		// ボーナスタイム非表示
		loadObject("Prefabs/Panel_Bonustime_Off", typeof(GameObject));

		// シャッター閉鎖表示
		loadObject("Prefabs/Panel_SlotClosed_On", typeof(GameObject));

		// シャッター閉鎖非表示
		loadObject("Prefabs/Panel_SlotClosed_Off", typeof(GameObject));

		// 終了確認ダイアログ
		loadObject("Prefabs/Panel_close_APP_ingame", typeof(GameObject));

		///////////////////////////////////////////////
		parameter_ = gameObject.AddComponent<PinballParameter>();
		utility_ = gameObject.AddComponent<PinballUtility>();

		phaseMng_ = gameObject.AddComponent<PhaseMng>();

		// 通常BGM以外の永続化BGMを永続パラメータ設定前に追加する必要がある
		GameObject bgm = instantiateObject((int)eObject.BGM);

		// GetComponentsInChildren also returns nested BGMResource components, so every BGM under
		// the prefab is registered, each passed by reference.
		BGMResource[] ress = bgm.GetComponentsInChildren<BGMResource>();
		for(int i = 0; i < ress.Length; ++i) {
			SoundPlayer.Instance.setBGM(ref ress[i]);
		}

		// データテーブル.
		instantiateObject((int)eObject.DataTable);
		// createEnemy, createBoss and bindOtherChara all read from dataTbl_ later, so it must be
		// set before they run.
		dataTbl_ = DataTable.Instance;

		// Seeds the retry count from the data table before the ball counter is first drawn a few
		// lines below.
		parameter_.setRetryNum(dataTbl_.getRetryNum());

		// ステージ画面.
		Transform panel_stage = instantiateObject((int)eObject.StagePanel,false).transform;
		// Throws if the panel lacks this path, because Find returns null and .gameObject is then
		// read from it.
		menuTop_		= panel_stage.Find("BG_Frame/Button_Menu").gameObject.GetComponent<UIButton>();
		// テキスト関連.
		Transform Scoreboard = panel_stage.Find("BG_Frame/Scoreboard");
		Score_NUM	= Scoreboard.Find("Score_NUM");
		Ball_NUM	= Scoreboard.Find("Ball_NUM");
		// Draws the starting retry count as soon as Ball_NUM has been found.
		updateRetryNum( PinballParameter.Instance.getRetryNum() );

		// メニュー画面.
		GameObject menu_dialog = instantiateObject((int)eObject.StagePanel_Dilog,false);
		stageMenu_ = menu_dialog.AddComponent<StageMenu>();
		// StageMenu receives both the dialog and this part's object.
		stageMenu_.setup(menu_dialog, gameObject);
		// チュートリアル画面.
		GameObject tutorial_obj = instantiateObject((int)eObject.PanelTutorial,false);
		tutorialcontroller_ = tutorial_obj.AddComponent<TutorialController>();

		// Kept in a field so that end can destroy it.
		stageCamera_ = instantiate3dObject((int)eObject.Camera);

		resource_ = gameObject.AddComponent<PinballResource>();
		// createStage binds every stage, jackpot and hole into resource_, so resource_ must be
		// created first.
		createStage();

		backKeyDialog_ = instantiateObject((int)eObject.TitleDialog, false).GetComponent<BackKeyMenu>();
		// The quit dialog stays hidden until Escape opens it in execute.
		backKeyDialog_.gameObject.SetActiveRecursively(false);
		resource_.bindBackKeyMenu(backKeyDialog_);

		// includeInactive is true because createStage has already deactivated the stage root.
		resource_.bindFlipper( resource_.getStage().GetComponentsInChildren<FlipperController>(true));

		// スイッチランプ管理.
		gameObject.AddComponent<SwitchLampMng>();


		//////////////////////////////////////////////////////
		// ORDER:Enemy→Ball→Bullet→HP→HitEffectの順番で生成すること.
		createEnemy();
		createBall();
		createBullet();
		createExplosion();
		createShoot();
		// createBoss and createHPGauge walk the same enemy range, OTHER_BOSS_ENEMY_MAX through
		// AkainuEx, so each boss gets exactly one gauge.
		createBoss();
		createHPGauge();
		createHitEffect();
		createSlotChara();
		createScoreEffect();
		//////////////////////////////////////////////////////

		phaseMng_.load();

		// 演出予約データの生成と設定.
		GameObject event_data = instantiateObject((int)eObject.Event);
		StageEventDatabase database = event_data.GetComponent<StageEventDatabase>();
		GameObject ui_anchor = GameObject.Find("Anchor");
		// GameObject.Find only returns active objects, so the UI object named Anchor must be
		// active at this point.
		database.setupAllEvent(ui_anchor.transform);

		GameObject flameWall = instantiate3dObject((int)eObject.FlameWall);
		flameWall.SetActiveRecursively(false);
		// The flame wall is bound hidden; whatever shows it later goes through resource_.
		resource_.bindFlameWall(flameWall);

		// スロットタイマー
		GameObject slotTimer = instantiateObject((int)eObject.SlotTimer);
		slotTimer.AddComponent<SlotTimer>();
		// The SlotTimer is added first and then read back with GetComponent, so it is bound to
		// resource_.
		resource_.bindSlotTimer(slotTimer.GetComponent<SlotTimer>());

		GameObject ballLost = instantiateObject((int)eObject.PanelLost);
		// Unlike most panels here, the lost panel is explicitly left active.
		ballLost.SetActiveRecursively(true);

		instantiateObject((int)eObject.DirectionalLight);

		// The material is never instantiated; the loaded asset itself is bound.
		resource_.bindStage1_2Mat( loaded_objects[(int)eObject.Stage1_2Material] as Material );

		// ラベル.
		newRecord_ = GameObject.Find("logo05_newrecord");
		// newRecord_ is found by name, so the label must still be active here; it stays hidden
		// until showNewRecord.
		newRecord_.SetActiveRecursively(false);

		// Bonusロゴ
		GameObject bonusOn  = instantiateObject((int)eObject.PanelBonusOn);
		GameObject bonusOff = instantiateObject((int)eObject.PanelBonusOff);
		// Both bonus logos get their component and are bound before being hidden, so resource_ can
		// show either one later.
		resource_.bindBonus( BonusLogo.eBonus.On,  bonusOn .AddComponent<BonusLogo>() );
		resource_.bindBonus( BonusLogo.eBonus.Off, bonusOff.AddComponent<BonusLogo>() );
		bonusOff.SetActiveRecursively(false);
		bonusOn.SetActiveRecursively(false);

		// Closeロゴ
		GameObject closeOn  = instantiateObject((int)eObject.PanelCloseOn);
		GameObject closeOff = instantiateObject((int)eObject.PanelCloseOff);
		// The shutter logos follow the same pattern as the bonus logos: bound first, then both
		// hidden.
		resource_.bindClose( ShutterClose.eClose.ON,   closeOn .AddComponent<ShutterClose>() );
		resource_.bindClose( ShutterClose.eClose.OFF,  closeOff.AddComponent<ShutterClose>() );
		closeOn.SetActiveRecursively(false);
		closeOff.SetActiveRecursively(false);

		// Only the first four of the 34 slots are filled; Update skips the null entries.
		menuTopCheckList = new GameObject[34];
		menuTopCheckList[0] = FindGameObject("Texture","Fade",false);
		menuTopCheckList[1] = FindGameObject("Start","Panel_Start",false);
		menuTopCheckList[2] = FindGameObject("Panel_Tutorials2",false);
		menuTopCheckList[3] = FindGameObject("Panel_Stage_Dialog2",false);

		// Run last, once every object that cache touches has been created and bound.
		yield return StartCoroutine (cache ());
	}

	public override void onSetup(Hashtable args)
	{
		// args is not read; the part starts execute as its main loop.
		StartCoroutine( execute() );
	}

	/// <summary>
	/// Recomputes the menu button's state every frame.
	/// </summary>
	void Update()
	{
		// メニューテキストのColliderにタッチしないように制御.
		if (menuTopCheckList != null)
		{
			// Worked case: while Panel_Tutorials2 is active, the loop breaks with enable false,
			// and setEnableMenuTop(false) is called on every frame until it hides.
			bool enable = true;
			// menuTopCheckList is assigned after backKeyDialog_ in asyncLoad, so the null check
			// above also keeps isOpen from being called before the dialog exists.
			for (int i = 0; i < menuTopCheckList.Length; i++)
			{
				//管理漏れでチェックされたらリリースバージョンではスルー
				if (menuTopCheckList[i] == null)
				{
					continue;
				}

				//当該 Gameobject が表示されていたらタップしない
				if (menuTopCheckList[i].active == true)
				{
					enable = false;
					break;
				}
			}

			if (Input.enable == false)
			{
				enable = false;
			}

			//キャンセルボタンパネルダイアログが表示またはアクティブな場合
			if (backKeyDialog_.isOpen() == true)
			{
				enable = false;
			}

			//メニューのタップ処理
			setEnableMenuTop(enable);
		}

	}
	
	/// <summary>
	/// Runs each effect path once during load: a hit effect at the origin, the first stage's
	/// jackpot cache, the score effect cache, and a short fade on one zombie.
	/// </summary>
	System.Collections.IEnumerator cache()
	{
	    // heapサイズ拡張のため、非同期で使われる可能性のある要素はキャッシュする.
		yield return StartCoroutine( utility_.playHitEffect(Vector3.zero) );
		yield return StartCoroutine( resource_.getJackpot(eStage.Num1).cache() );
		yield return StartCoroutine(ScoreEffect.Instance.cache());

		// Taking element 0 requires at least one zombie instance, so getEnemyMax for Zombie must
		// be at least 1. includeInactive is needed because the enemy root is deactivated.
		EnemyBase enemy = resource_.getEnemyRoot( DataTable.eEnemy.Zombie ).GetComponentsInChildren<EnemyBase>(true)[0];
		// The enemy is activated only for the length of the fade and then deactivated again,
		// leaving the enemy roots as createEnemy left them.
		enemy.gameObject.SetActiveRecursively(true);
		yield return StartCoroutine(enemy.alphaAnimationWithDuration( false,0.1f ));
		enemy.gameObject.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Waits for the phase manager's start, sets up its current phase, then polls Escape each frame
	/// until the phases finish.
	/// </summary>
	System.Collections.IEnumerator execute()
	{
		yield return StartCoroutine( phaseMng_.asyncStart() );
		phaseMng_.getCurrentPhase().onSetup();

		while( phaseMng_.IsFinish() == false)
		{

			// EscapeKeyの処理.
			if( Input.GetKeyUp(KeyCode.Escape) )
			{

				// Escape closes the open menu first. Otherwise it opens the quit dialog, but only
				// if that dialog is neither paused nor already open.
				if( parameter_.isOpenMenu() )
				{
					yield return StartCoroutine( closeMenu() );
				}
				else if( backKeyDialog_.isPause() == false && 
						 backKeyDialog_.isOpen()  == false)
				{
					//終了ダイアログ使用フラグを使用する
					parameter_.setOpenDialogFlg(true);

					// Not awaited, so the loop keeps polling Escape while the dialog animates.
					StartCoroutine( backKeyDialog_.open() );
				}
			}

			// Yielding 0 waits one frame, like yield return null.
			yield return 0;
		}

		// ポーズ.
		Input.enable = false;
		// Input and every pausable object are frozen while the BGM fades out.
		PinballUtility.Instance.allPause(true);
		
		// BGM停止
		StartCoroutine(SoundPlayer.Instance.stopDefault(eAudio.BGM));
		
		//BGMストップ待ち
		while (SoundPlayer.Instance.isPlaying(eAudio.BGM))
		{
			// Polls once per frame until SoundPlayer reports the BGM has stopped.
			yield return null;
		}

		// 再開.
		PinballUtility.Instance.allPause(false);
		// Pause and input are restored before the switch, so the next part starts with input
		// enabled.
		Input.enable = true;

		// パラメータ設定.
		resultParameter_["score"] = PinballParameter.Instance.getScore();

		// The next part is whatever the phase manager recorded, for example Title after
		// Button_totitle or Button_ok.
		ePart next = phaseMng_.getNextPart();
		// Started on EventPlayer's MonoBehaviour, so the coroutine is tied to that object rather
		// than to this part's object.
		yield return EventPlayer.Instance.StartCoroutine( startNextPart(next, resultParameter_) );
	}

	/// <summary>
	/// Everything below runs only on the first entry: firstIn is false until the end of this block
	/// sets it.
	/// </summary>
	protected override System.Collections.IEnumerator setupAfterFadein()
	{
		// チュートリアル表示の処理
		if( !PinballParameter.Instance.getCurrentStatus().firstIn )
		{
			Input.enable = false;
			PinballUtility.Instance.allPause(true);

			// The tutorial plays only when the saved tutorial flag is set; otherwise the panel is
			// just hidden.
			if(GlobalGameData.LoadTutorialFlag()){
				int cnt = 0;
				// Input.enable is set to true until enableCount is above zero, with cnt counting
				// the calls, so the tutorial can take taps while the game is paused.
				while( Input.enableCount <= 0)
				{
					cnt++;
					Input.enable = true;
				}
				yield return StartCoroutine(tutorialcontroller_.play ());
				// Sets enable false cnt times to undo the loop above. If enableCount was already
				// positive, cnt is 0 and nothing changes.
				for (int i=0; i<cnt; i++){
					Input.enable = false;
				}
			}
			// The tutorial panel is hidden whether or not it was played.
			tutorialcontroller_.gameObject.SetActiveRecursively( false );
			SoundPlayer.Instance.playBGMDefault(eBGM.BGM_02_stage);

			// 演出.
			EventItems start_events = StageEventDatabase.Instance.getEvents("Panel_Start");
			yield return StartCoroutine( EventPlayer.Instance.startAutoEvent( start_events.getEvents() ) );
			GameObject StartObj = GameObject.Find("Start");
			// Found by name, so Start must still be active after the start events; it is hidden
			// for the rest of the stage.
			StartObj.gameObject.SetActiveRecursively(false);
			
			// インフォバーテキスト設定.
			StartStageEventInfo info = DataTable.Instance.Event.getStartStageEvent(eStage.Num1);
			yield return StartCoroutine( PinballUtility.Instance.playInfobarEvent(info.InfobarMessage) );

			// Once firstIn is set, this block is skipped on later calls, and OnApplicationPause is
			// allowed to open the menu.
			PinballParameter.Instance.getCurrentStatus().firstIn = true;
			PinballUtility.Instance.allPause(false);
			Input.enable = true;
		}
	}

	// 以降にシーン終了時の処理(必要ならば).
	protected override void end()
	{
		// stageCamera_ is the only object this part destroys explicitly here.
		GameObject.Destroy(stageCamera_);
	}

	/// <summary>
	/// Dispatches on the tapped object's name; names not listed only log a warning.
	/// </summary>
	IEnumerator button(GameObject trg)
	{
		switch( trg.name )
		{
			case "Button_Menu":
                // Opening pauses the game and disables the menu button. Input comes back after
                // startMenu finishes, but the pause stays until closeMenu.
                if( !parameter_.isOpenMenu() )
                {
					Input.enable = false;
					PinballUtility.Instance.allPause(true);
                    playDecideSE();
                    parameter_.setOpenMenuFlg(true);
					setEnableMenuTop(false);
					yield return StartCoroutine( stageMenu_.startMenu() );
					Input.enable = true;
                } break;

			case "Button_01":
                playDecideSE();
                yield return StartCoroutine( stageMenu_.changeMenu(StageMenu.eMenuTypes.Option) );
                break;
			case "Button_02":
                playDecideSE();
                yield return StartCoroutine( stageMenu_.changeMenu(StageMenu.eMenuTypes.HowToPlay) );
                break;
			case "Button_03":
                playDecideSE();
                yield return StartCoroutine( stageMenu_.changeMenu(StageMenu.eMenuTypes.ReturnTitle) );
                break;

            case "Button_totitle":
                playDecideSE();
                // finish with ePart.Title ends the phase loop in execute, which then moves on to
                // the title part.
                PhaseMng.Instance.finish(ePart.Title);
                break;

			case "BGM_Slider":
				stageMenu_.updateBGMVolume();
				break;

			case "SE_Slider":
				stageMenu_.updateSEVolume();
				break;

			case "Button_Left":
				stageMenu_.updatePageLeft();
				break;

			case "Button_Right":
				stageMenu_.updatePageRight();
				break;
			
			case "TutoCheckbox":
				stageMenu_.updateTutorial();
				break;

			case "VibCheckbox":
				stageMenu_.updateVibration();
				break;

			case "Button_close":
				// Ignored when the menu is not open, so a stray close tap cannot unpause the game.
				if( parameter_.isOpenMenu() )
				{
					yield return StartCoroutine( closeMenu() );
				}
				break;

			//アプリケーション終了ダイアログ「はい、いいえ」 ////////////////////////
			//Cancel
			case "Button_cancel":
                // The open dialog flag is reset only after the close animation finishes.
                if ( backKeyDialog_ != null && backKeyDialog_.isOpen() == true)
                {
                	//モーダルを閉じる
                    yield return StartCoroutine(backKeyDialog_.close());

					//終了ダイアログ使用フラグを戻す
					parameter_.setOpenDialogFlg(false);
                }
				break;
				//Ok
			case "Button_ok":
				playDecideSE();
				// Same path as Button_totitle: the phase manager finishes toward Title.
				PhaseMng.Instance.finish(ePart.Title);
				break;
			///////////////////////////////////////////////////////////////

            default :
                Debug.LogWarning("Not update button func !! Object = " + trg.name);
                break;
		}
	}

	/// <summary>
	/// Undoes Button_Menu in reverse: input is blocked during endMenu, then the button, the menu
	/// flag, the pause and input are restored in that order.
	/// </summary>
	IEnumerator closeMenu()
	{
		Input.enable = false;
		playCancelSE();
		yield return StartCoroutine( stageMenu_.endMenu() );
		setEnableMenuTop(true);
		parameter_.setOpenMenuFlg(false);
		PinballUtility.Instance.allPause(false);
		Input.enable = true;
	}

	/// <summary>
	/// Stage i uses prefab Stage1+i, so eStage.Max must not exceed the three stage entries in
	/// eObject. Each stage's first Jackpot and Hole are bound by stage, and the root is deactivated
	/// once all are bound.
	/// </summary>
	private void createStage()
	{
		GameObject stage_root = Utility.createObject("stage_root", gameObject);

		for (int i = 0; i < (int)eStage.Max; i++) 
		{
			GameObject stage = instantiate3dObject((int)eObject.Stage1+i);
			Utility.setParent(stage, stage_root.transform, false);
			resource_.bindStage((eStage)i, stage);
			
			// ジャックポット、穴をリソースに登録.
			resource_.bindJackpot((eStage)i, resource_.getStage((eStage)i).GetComponentInChildren<Jackpot>());
			resource_.bindHole((eStage)i, resource_.getStage((eStage)i).GetComponentInChildren<Hole>());
			bindOtherChara(stage, i);
		}

		stage_root.SetActiveRecursively(false);
		resource_.bindStage(stage_root);
	}

	/// <summary>
	/// For each extra character type of this stage, binds the first PauseObject, inactive ones
	/// included, whose name equals that type's hierarchy name. A type with no match is not bound.
	/// </summary>
	private void bindOtherChara(GameObject stageRoot, int stage)
	{
		OtherCharaData otherCharaData = dataTbl_.getOtherCharaData();
		OtherCharaData.eOtherChara[] charaTypes = otherCharaData.getOtherCharaTypes((eStage)stage);

		foreach (OtherCharaData.eOtherChara type in charaTypes)
		{
			PauseObject[] gimmickObjects = stageRoot.GetComponentsInChildren<PauseObject>(true);
			string hierachyName = otherCharaData.getOtherCharaName(type);
			foreach (PauseObject gimmick in gimmickObjects)
			{
				if (gimmick.name == hierachyName)
				{
					resource_.bindOtherChara(type, gimmick.gameObject);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Enemy types 0 up to OTHER_BOSS_ENEMY_MAX-1 use prefabs EnemyZombie+i. getEnemyMax copies of
	/// each go under a root named after the type, each with a component added by the name the data
	/// table gives. Everything is then hidden.
	/// </summary>
	private void createEnemy()
	{
		GameObject enemies = Utility.createObject("enemy_root", gameObject);
		resource_.bindEnemy(enemies);

		for (int i = 0; i < DataTable.OTHER_BOSS_ENEMY_MAX; i++) 
		{
			DataTable.eEnemy type = (DataTable.eEnemy)i;
			int max = dataTbl_.getEnemyMax(type);
			string component = dataTbl_.getEnemyComponent(type);
			GameObject root = Utility.createObject(type.ToString()+"_root", enemies);

			for (int j = 0; j < max; j++) {
				GameObject new_object = instantiate3dObject((int)eObject.EnemyZombie + i);
				Utility.setParent(new_object, root.transform, false);

				// AddComponent by name returns Component; the as cast gives null if that component
				// is not an EnemyBase.
				EnemyBase enemy = new_object.gameObject.AddComponent(component) as EnemyBase;
				enemy.setup(type, new_object);
			}

			resource_.bindEnemy(type, root);
		}
		enemies.SetActiveRecursively(false);
	}

	/// <summary>
	/// One instance per boss type. Type OTHER_BOSS_ENEMY_MAX maps to BossMoria, the next type to
	/// the next enum entry, through AkainuEx.
	/// </summary>
	private void createBoss()
	{
		GameObject boss = Utility.createObject("boss_root", gameObject);
		resource_.bindBoss(boss);

		for (int i = DataTable.OTHER_BOSS_ENEMY_MAX; i <= (int)DataTable.eEnemy.AkainuEx; i++) 
		{
			DataTable.eEnemy type = (DataTable.eEnemy)i;
			string component = dataTbl_.getEnemyComponent(type);

			GameObject gm = instantiate3dObject((int)eObject.BossMoria + (i- DataTable.OTHER_BOSS_ENEMY_MAX));
			Utility.setParent(gm, boss.transform, false);

			EnemyBase enemy = gm.gameObject.AddComponent(component) as EnemyBase;
			enemy.setup(type, gm);
			resource_.bindBoss(type, gm);
		}
		boss.SetActiveRecursively(false);
	}

	/// <summary>
	/// Binds SLOT_CHARA_MAX-1 characters. The type is one ahead of the prefab offset, so i=0 binds
	/// eChara value 1 to the SlotJinbei prefab and eChara value 0 gets nothing.
	/// </summary>
	private void createSlotChara()
	{
		GameObject chara = Utility.createObject("chara_root", gameObject);
		resource_.bindChara(chara);

		for (int i = 0; i < DataTable.SLOT_CHARA_MAX-1; i++) 
		{
			DataTable.eChara type = (DataTable.eChara)(i+1);
			GameObject gm = instantiate3dObject((int)eObject.SlotJinbei + i);
			Utility.setParent(gm, chara.transform, false);
			resource_.bindChara(type, gm);
		}
		
		// ジンベエのアビリティエフェクトはスロットキャラとは違う初期化情報を持たせるため別で生成
		{
			// Parented under the character root but not bound to resource_.
			GameObject jinbeiAblity = instantiate3dObject((int)eObject.SlotJinbeiAblity);
			Utility.setParent(jinbeiAblity, chara.transform, false);
		}

		// Only the root's own active flag is cleared; the children keep theirs.
		chara.active = false;
	}

	/// <summary>
	/// Creates BALL_MAX copies named with suffixes _0 to _(BALL_MAX-1) under luffy_ball_root, plus
	/// one Ace ball with suffix _BALL_MAX directly under ball_root, so every ball name is distinct.
	/// </summary>
	private void createBall()
	{
		GameObject ball = Utility.createObject("ball_root", gameObject);

		GameObject luffiBallObject = Utility.createObject("luffy_ball_root", ball);
		for (int i = 0; i < DataTable.BALL_MAX; i++) 
		{
			GameObject ballObject = instantiate3dObject((int)eObject.BallLuffy);
			ballObject.name += "_"+i;
			Utility.setParent(ballObject, luffiBallObject.transform, false);
		}

		GameObject aceBallObject = instantiate3dObject((int)eObject.BallAce);
		aceBallObject.name += "_" + DataTable.BALL_MAX;
		Utility.setParent(aceBallObject, ball.transform, false);

		resource_.bindBallRoot(ball);
		ball.SetActiveRecursively(false);
	}

	/// <summary>
	/// Bullets, explosions and shoot effects each get BULLET_MAX instances under their own root.
	/// </summary>
	private void createBullet()
	{
		GameObject bullet = Utility.createObject("bullet_root", gameObject);
		for (int i = 0; i < DataTable.BULLET_MAX; i++) 
		{
			GameObject b = instantiate3dObject((int)eObject.Bullet);
			b.name += "_"+i;
			Utility.setParent(b, bullet.transform, false);
		}
		resource_.bindBulletRoot(bullet);
		bullet.active = false;
	}

	public void createExplosion()
	{
		GameObject explosionRoot = Utility.createObject("explosion_root", gameObject);
		for (int i = 0; i < DataTable.BULLET_MAX; i++) 
		{
			GameObject b = instantiate3dObject((int)eObject.Explosion);
			b.name += "_"+i;
			Utility.setParent(b, explosionRoot.transform, false);
		}
		resource_.bindExplosionRoot(explosionRoot);
		explosionRoot.active = false;
	}

	public void createShoot()
	{
		GameObject shootRoot = Utility.createObject("shoot_root", gameObject);
		for (int i = 0; i < DataTable.BULLET_MAX; i++) 
		{
			GameObject b = instantiate3dObject((int)eObject.Shoot);
			// 初期状態はメッシュエラーが起きてしまうためオフにしておく.
			b.GetComponentInChildren<tk2dAnimatedSprite>().enabled = false;
			// Throws if the shoot prefab has no child named AS_spr_shoot.
			b.transform.FindChild("AS_spr_shoot").renderer.enabled = false;

			b.name += "_"+i;
			Utility.setParent(b, shootRoot.transform, false);
		}
		resource_.bindShootRoot(shootRoot);
		shootRoot.active = false;
	}

	/// <summary>
	/// Gauges are named by boss offset from 0 and placed under a root that sits under the UI
	/// Anchor, not under this object.
	/// </summary>
	public void createHPGauge()
	{
		GameObject hp = Utility.createObject("hp_root", gameObject);
		GameObject ui_anchor = GameObject.Find("Anchor");
		Utility.setParent(hp, ui_anchor.transform, true);
		for (int i = DataTable.OTHER_BOSS_ENEMY_MAX; i <= (int)DataTable.eEnemy.AkainuEx; i++) 
		{
			int bossIndex = i - DataTable.OTHER_BOSS_ENEMY_MAX;
			GameObject hp_gauge = instantiate3dObject((int)eObject.HPGauge);
			hp_gauge.name += "_"+bossIndex;
			Utility.setParent(hp_gauge, hp.transform, false);
			resource_.bindHPGauge((DataTable.eEnemy)i, hp_gauge);
		}
		hp.SetActiveRecursively(false);
	}
	
	public void createHitEffect()
	{
		GameObject hit_effect = Utility.createObject("hit_effect_root", gameObject);
		for (int i = 0; i < DataTable.HIT_EFFECT_MAX; i++)
		{
			GameObject gm = instantiate3dObject((int)eObject.HitEffect);
			// The 00 format pads the index, e.g. 7 becomes _07.
			gm.name += "_" + i.ToString("00");
			Utility.setParent(gm, hit_effect.transform, false);
		}
		resource_.bindHitEffectRoot(hit_effect);
		hit_effect.SetActiveRecursively(false);
	}


	// スコア演出.
	public void createScoreEffect()
	{
		GameObject score_effect = Utility.createObject("score_effect_root", gameObject);
		GameObject ui_anchor = GameObject.Find("Anchor");
		// Added by name; cache later reaches it through ScoreEffect.Instance.
		score_effect.AddComponent("ScoreEffect");
		Utility.setParent(score_effect, ui_anchor.transform, true);
		
		for (int i = 0; i < DataTable.SCORE_EFFECT_MAX; ++i)
		{
			GameObject gm = instantiate3dObject((int)eObject.ScoreEffect);
			gm.name += "_"+i.ToString("00");
			Utility.setParent(gm, score_effect.transform, false);
		}
		
		resource_.bindScoreEffectRoot(score_effect);
	}
	
	private GameObject instantiate3dObject(int index)
	{
		return instantiate3dObject(index, false);
	}
	
	/// <summary>
	/// Names the copy after the asset, which drops the (Clone) suffix Unity adds, and parents it to
	/// this object. Most callers then move it under a group root.
	/// </summary>
	private GameObject instantiate3dObject(int index, bool bClearLocalTransform)
	{
		GameObject obj = Instantiate(loaded_objects[index]) as GameObject;
		obj.name = loaded_objects[index].name;
		Utility.setParent(obj, transform, bClearLocalTransform);
		return obj;
	}


	/// <summary>
	/// Writes ten digits, least significant first: num10 gets score%10, num09 gets (score%100)/10,
	/// and so on up to num01. For 1234, num10..num07 show 4, 3, 2, 1 and num06..num01 show 0. Each
	/// digit replaces the last character of the sprite name.
	/// </summary>
	public void updateScore(ulong score)
	{
		if (Score_NUM == null)
		{
			return;
		}

		ulong nShifit = 1;
		for(int i=10; i>0; --i)
		{
			UISprite spr = Score_NUM.Find("num"+i.ToString("00")).GetComponent<UISprite>();
			spr.spriteName = spr.spriteName.Substring( 0, spr.spriteName.Length - 1 ) + ( (score%(nShifit*10))/nShifit ).ToString();
			spr.MakePixelPerfect();
			// nShifit reaches 10^9 and its last product, 10^10, still fits in a ulong.
			nShifit = nShifit * 10;
		}
	}

	// ハイスコア更新時ラベル表示.
	public void showNewRecord()
	{
		//ラベル.
		if( ! newRecord_.active )
		{
			// Only activates the label; nothing in this class hides it again.
			newRecord_.SetActiveRecursively(true);
		}
	}

	public void updateRetryNum(int retryNum)
	{
		if (Ball_NUM == null)
		{
			return;
		}

		// Replaces the last character of the num01 sprite name with retryNum's text, e.g. 3 makes
		// the name end in 3.
		UISprite spriteNum = Ball_NUM.Find("num01").GetComponent<UISprite>();
		spriteNum.spriteName = spriteNum.spriteName.Substring( 0, spriteNum.spriteName.Length - 1 ) + retryNum.ToString();
		spriteNum.MakePixelPerfect();
	}
	
	/// <summary>
	/// Turns the collider on or off so the button can or cannot be tapped. SendMessage calls
	/// OnHover(true) or OnEnable on the button's object. A missing button only logs a warning.
	/// </summary>
	public void setEnableMenuTop(bool enable)
	{
		if (menuTop_ == null)
		{
			Debug.LogWarning("Not Found UIButton !");
		}
		else if (enable)
		{
			menuTop_.gameObject.collider.enabled = true;
			menuTop_.SendMessage("OnHover", true);
		}
		else
		{
			menuTop_.gameObject.collider.enabled = false;
			menuTop_.SendMessage("OnEnable");
		}
	}

	/// <summary>
	/// Does nothing before load has created parameter_ or before the first-entry intro has
	/// finished.
	/// </summary>
	void OnApplicationPause(bool bPause)
	{
		if(parameter_ != null)
		{
			if( PinballParameter.Instance.getCurrentStatus().firstIn)
			{
				StartCoroutine( startMenu(bPause) );
			}
		}
	}

	/// <summary>
	/// Opens the short menu only when bPause is false, the menu button is tappable and no menu is
	/// open. It follows the same pause steps as Button_Menu, so closeMenu later undoes it.
	/// </summary>
	IEnumerator startMenu( bool bPause)
	{
		if( !bPause &&						// フォーカスアウト時.
			menuTop_.gameObject.collider.enabled &&
			!parameter_.isOpenMenu() )
		{

			Input.enable = false;
			PinballUtility.Instance.allPause(true);
			playDecideSE();
			parameter_.setOpenMenuFlg(true);
			setEnableMenuTop(false);
			yield return StartCoroutine( stageMenu_.shortstartMenu() );
			Input.enable = true;

			yield return 0;
		}
	}
}
