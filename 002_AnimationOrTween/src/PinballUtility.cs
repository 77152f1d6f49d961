/*
 * Gathers the game's shared pinball helpers on one scene-wide instance: pausing each kind of game
 * object, counting and spawning balls, checking the stage end and clear lines, placing and fading
 * enemies and bosses, reading touches, and playing info-bar and hit effects. Nearly every helper
 * reaches scene objects through PinballResource.Instance and tuning values through
 * DataTable.Instance, so both must exist before these calls. allPause passes one flag to each
 * pause helper in a fixed order. The info-bar coroutine wraps an event in allPause(true) and
 * allPause(false) with Input.enable switched off.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//ピンボールで使用する汎用的な処理をまとめるスクリプト
public class PinballUtility : MonoBehaviour
{

    //シングルトンインスタンス-------------------
	static private PinballUtility instance_ = null;
	/// <summary>
	/// When no instance has been stored yet, the getter logs an error and still returns null, so
	/// callers that run before Awake receive null.
	/// </summary>
	static public PinballUtility Instance{
		get {
			if(instance_ == null)
			{
				Debug.LogError("PinballParameter instance Null");
			}
			return instance_;
		}
	}
	//--------------------------------------------	
	
	//インスタンスフラグ
	static public bool IsInstance(){
		// Returns true once Awake has stored an instance, and unlike Instance it logs nothing when
		// there is none.
		return (instance_==null)?false:true;
	}
	//インスタンス設定
	void Awake(){
		// The first Awake keeps its instance. A later one destroys its whole GameObject, not just
		// this component, so every other component on that object goes too.
		if(instance_==null){
			instance_ = this;
		}
		else{
			//既にインスタンスがあったら消えてもらう
			Destroy(this.gameObject);
		}
	}


	//ポーズ処理
	public void allPause(bool bPause){

		// The steps run in this order, and an exception in one leaves the later ones unrun.
		allBallPause(bPause);
		allEnemyPause(bPause);
		allFlipperPause(bPause);
		allSlotCharaPause(bPause);
		allCannonPause(bPause);
		allBulletPause(bPause);
		allSFloorPause(bPause);
		allSlotPause(bPause);
		allOtherCharaPause(bPause);
		addBallPause(bPause);
		pauseBackKeyMenu(bPause);
		pauseBonusAnime(bPause);
		pauseShutterCloseAnime(bPause);
		ScoreEffect.Instance.pause(bPause);
		SpringPause(bPause);
		// The menu top is disabled while paused and enabled on resume, so this GameObject needs a
		// StagePart component.
		gameObject.GetComponent<StagePart>().setEnableMenuTop(!bPause);
	}

	public void addBallPause(bool bPause){
		// GameObject.Find searches by the name AddBall on every call and finds only active
		// objects.
		GameObject addBallObj = GameObject.Find("AddBall");
		EventAddBall addball = addBallObj.GetComponent<EventAddBall>();
		addball.pause(bPause);
	}

	public void pauseBackKeyMenu(bool bPause){
		BackKeyMenu backMenu = PinballResource.Instance.getBackKeyMenu();
		// The back-key menu may be absent, and a null menu is skipped.
		if(backMenu!=null){
			backMenu.pause(bPause);
		}
	}

	public void pauseBonusAnime(bool bPause){
		// Visits one object per BonusLogo.eBonus value below Max, and each must carry a
		// PauseObject.
		for(int i=0;i<(int)BonusLogo.eBonus.Max;++i){
			PauseObject bonusPause = PinballResource.Instance.getBonusObj((BonusLogo.eBonus)i).GetComponent<PauseObject>();
			bonusPause.pause(bPause);
		}
	}

	public void pauseShutterCloseAnime(bool bPause){
		for(int i=0;i<(int)ShutterClose.eClose.MAX;++i){
			PauseObject shutterPause = PinballResource.Instance.getShutterObj((ShutterClose.eClose)i).GetComponent<PauseObject>();
			shutterPause.pause(bPause);
		}
	}

	public void allOtherCharaPause(bool bPause){
		for(int i=0;i<(int)OtherCharaData.eOtherChara.Max;++i){
			PauseObject partner_chara = PinballResource.Instance.getOtherChara((OtherCharaData.eOtherChara)i).GetComponent<PauseObject>();
			// Characters whose object has no PauseObject are skipped. The object returned by
			// getOtherChara itself is used directly.
			if(partner_chara!=null){
				partner_chara.pause(bPause);
			}
		}
	}

	public void allBallPause(bool bPause){
		// Visits every ball slot from 0 to eBall.MAX-1, active or not, so inactive balls get the
		// flag as well.
		for(int i=0;i<(int)eBall.MAX;++i){
			Ball ball = PinballResource.Instance.getBall((eBall)i);
			ball.pause(bPause);
		}
	}

	public void allSlotCharaPause(bool bPause){

		//特殊キャラへの対応
		CharaJinbei[] jinbei_component = PinballResource.Instance.getCharaRoot().GetComponentsInChildren<CharaJinbei>(true);
		foreach(CharaJinbei component in jinbei_component){
			component.pause(bPause);
		}

		CharaIwan[] iwan_component = PinballResource.Instance.getCharaRoot().GetComponentsInChildren<CharaIwan>(true);
		foreach(CharaIwan component in iwan_component){
			component.pause(bPause);
		}

		CharaBuggy[] buggy_component = PinballResource.Instance.getCharaRoot().GetComponentsInChildren<CharaBuggy>(true);
		foreach(CharaBuggy component in buggy_component){
			component.pause(bPause);
		}

		CharaCrocodile[] croco_component = PinballResource.Instance.getCharaRoot().GetComponentsInChildren<CharaCrocodile>(true);
		foreach(CharaCrocodile component in croco_component){
			component.pause(bPause);
		}

		CharaHancock[] han_component = PinballResource.Instance.getCharaRoot().GetComponentsInChildren<CharaHancock>(true);
		foreach(CharaHancock component in han_component){
			component.pause(bPause);
		}

		CharaMarco[] marco_component = PinballResource.Instance.getCharaRoot().GetComponentsInChildren<CharaMarco>(true);
		foreach(CharaMarco component in marco_component){
			component.pause(bPause);
		}

		//特殊キャラ用演出
		CharaJinbei_eff[] jinbei_eff_component = PinballResource.Instance.getCharaRoot().GetComponentsInChildren<CharaJinbei_eff>(true);
		foreach(CharaJinbei_eff component in jinbei_eff_component){
			component.pause(bPause);
		}

		//タイマー
		SlotTimer slot = PinballResource.Instance.getSlotTimer();
        slot.pause(bPause);
	}

	public void allEnemyPause(bool bPause){
		EnemyBase[] enemys = PinballResource.Instance.getEnemyRoot().GetComponentsInChildren<EnemyBase>(true);
		foreach(EnemyBase enemy in enemys){
			enemy.pause(bPause);
		}
		// Bosses sit under their own root, so they are walked separately from regular enemies.
		EnemyBase[] boss = PinballResource.Instance.getBossRoot().GetComponentsInChildren<EnemyBase>(true);
		foreach(EnemyBase enemy in boss){
			enemy.pause(bPause);
		}
	}

	public void allFlipperPause(bool bPause){
		FlipperController[] flippers = PinballResource.Instance.getFlippers();
		foreach(FlipperController flipper in flippers){
			flipper.pause(bPause);
		}
	}

	/// <summary>
	/// Unlike the pause helpers, this switches whether the player can operate each flipper.
	/// </summary>
	public void allFlipperOperate(bool bOperate){
		FlipperController[] flippers = PinballResource.Instance.getFlippers();
		foreach(FlipperController flipper in flippers){
			flipper.setOperateFlg(bOperate);
		}
	}

	public void allCannonPause(bool bPause){
		Cannon[] cannons = PinballResource.Instance.getStage().GetComponentsInChildren<Cannon>(true);
		foreach(Cannon cannon in cannons){
			cannon.pause(bPause);
		}
	}

	public void allBulletPause(bool bPause){
		Bullet[] bullets = PinballResource.Instance.getBullet().GetComponentsInChildren<Bullet>(true);
		foreach(Bullet bullet in bullets){
            // The search includes inactive bullets, but only bullets whose own GameObject is
            // active are paused.
            if (bullet.gameObject.active) {
    			bullet.pause(bPause);
            }
		}
	}

	public void allSFloorPause(bool bPause){
		SpeedUpFloorParts[] sfloors = PinballResource.Instance.getStage().GetComponentsInChildren<SpeedUpFloorParts>(true);
		foreach(SpeedUpFloorParts floor in sfloors){
			floor.pause(bPause);
		}
	}

	public void SpringPause(bool bPause){
		Spring[] springs = PinballResource.Instance.getStage().GetComponentsInChildren<Spring>(true);
		foreach(Spring spring in springs){
			spring.pause(bPause);
		}
	}

	public void allSlotPause(bool bPause){
		// Only the jackpot of the current stage number is paused, and a missing one fails Unity's
		// object bool test and is skipped.
		Jackpot jp = PinballResource.Instance.getJackpot(PinballParameter.Instance.getStageNum());
		if(jp){
			jp.setPause(bPause);
		}
	}


	//有効なボールのオブジェクトリストを返す
	public void getActiveBall(ref List<Ball> balls){
		for(int i=0;i<(int)eBall.MAX;++i){
			Ball ball = PinballResource.Instance.getBall((eBall)i);
			if(ball.gameObject.active){
				balls.Add(ball);
			}
		}
	}

	//有効なボールオブジェクトを1つ返す
	public Ball getActiveBall(){
		// Returns the first active ball in slot order, or null when no ball is active.
		for(int i=0;i<(int)eBall.MAX;++i){
			Ball ball = PinballResource.Instance.getBall((eBall)i);
			if(ball.gameObject.active){
				return ball;
			}
		}
		return null;
	}

	//有効なボールの数を求める
	public int getActiveBallNum(){
		int ret = 0;
		for(int i=0;i<(int)eBall.MAX;++i){
			Ball ball = PinballResource.Instance.getBall((eBall)i);
			if(ball.gameObject.active){
				ret++;
			}
		}
		return ret;
	}

	//今ステージでのボール増加処理
	public IEnumerator increaseBall(){
		// Asks for DataTable.BALL_MAX-1 extra balls. For example, if BALL_MAX were 3, it would ask
		// for two more.
		yield return StartCoroutine(increaseBall(DataTable.BALL_MAX-1));
	}
	public IEnumerator increaseBall(int addNum){
		int count = 0;
		for(int i=0;i<(int)eBall.MAX;++i){
			Ball ball = PinballResource.Instance.getBall((eBall)i);
			// Only inactive slots are reused, so fewer balls are added when fewer slots are free.
			if(ball.gameObject.active) continue;
			count++;
            ball.gameObject.SetActiveRecursively(true);
			// Each added ball is stacked above the field at x 1 and z -2: the first at y 12, the
			// second at y 14.
			ball.transform.position = new Vector3(1.0f,10.0f+count*2,-2);
			// The check follows the add, so an addNum of zero or less still adds one ball if any
			// slot is free.
			if(count>=addNum) break;
		}
		// All work happens before the first yield, so the coroutine finishes in the frame it
		// starts.
		yield break;
	}

    /// <summary>
    /// ステージ終了判定
    /// </summary>
    /// <param name="bInvisible">判定後に消すか？</param>
    /// <param name="transBall">該当Ball</param>
    /// <returns>判定</returns>
    public bool isStageEnd(bool bInvisible, ref Ball transBall) {
        bool ret = false;
        int ball_num = 0;
        Ball overBall = null;

        // Every active ball at or below the game-over line is counted. With bInvisible it is also
        // deactivated at once, so a later call no longer sees it.
        for (int i = 0; i < (int)eBall.MAX; ++i) {
            Ball ball = PinballResource.Instance.getBall((eBall)i);
            if (!ball.gameObject.active) continue;

            if (isOverGameOverLine(ball.gameObject)) {
                if (bInvisible) {
                    ball.gameObject.SetActiveRecursively(false);
                }
                overBall = ball;
                ball_num++;
            }
        }

        // True when a ball has fallen this call; with two at once, the last one found is passed back.
        if (ball_num > 0) {
            transBall = overBall;
            ret = true;
        }

        // When no ball is below the line, transBall keeps whatever value the caller passed in.
        return ret;
    }


	//1つでも出たらステージクリア
	//ステージクリア可能ならtrue
	public bool isStageClear(ref Ball transBall){
		bool ret = false;
		
		// Stops at the first active ball at or above the clear line, and transBall is left
		// untouched when none is found.
		for(int i=0;i<(int)eBall.MAX;++i){
			Ball ball = PinballResource.Instance.getBall((eBall)i);
			if(!ball.gameObject.active) continue;

			if(isOverGameClearLine(ball.gameObject)){
				ret = true;
				transBall = ball;
				break;
			}
		}
		
		return ret;
	}

	//ステージクリアラインを超えているか調べる
    public bool isOverGameClearLine(GameObject ball) {
        // The comparison is inclusive, so a ball exactly on GameClearLine counts as cleared.
        if (ball.transform.position.y >=
            DataTable.Instance.getTransitionData().GameClearLine) {
            return true;
        }

        return false;
    }

	//ステージクリアできなくなるラインを超えているかどうか調べる
	public bool isOverGameOverLine(GameObject ball){
		// The comparison is inclusive, so a ball exactly on GameOverLine counts as fallen.
		if(ball.transform.position.y <= 
		   DataTable.Instance.getTransitionData().GameOverLine){
			return true;
		}
		
		return false;
	}

	//キャラクター生成
	public void setupCharaDispose(DataTable.eChara chara){
		setupCharaDispose(chara,true);
	}
	public void setupCharaDispose(DataTable.eChara chara, bool bBeginAI){
	}

	//敵生成
	public void setupEnemyDispose(DataTable.eEnemyPattern pattern){
		// The one-argument overload always starts the enemies' AI.
		setupEnemyDispose(pattern, true);
	}
	public void setupEnemyDispose(DataTable.eEnemyPattern pattern, bool bBeginAI){
		// For each dispose entry, the Nth position goes to the Nth EnemyBase under that enemy
		// type's root, inactive ones included. The root therefore needs at least as many children
		// as the entry has positions.
		DataTable.EnemyDispose[] disposes = DataTable.Instance.getEnemyDispose(pattern);
		Debug.Log("Enemy Dispose Pattern ["+pattern+"]");
		foreach(DataTable.EnemyDispose dispose in disposes){
			DataTable.eEnemy type = dispose.EnemyType;
			GameObject enemyRoot = PinballResource.Instance.getEnemyRoot(type);
			EnemyBase[] enemys = enemyRoot.GetComponentsInChildren<EnemyBase>(true);
			for(int i=0;i<dispose.Positions.Length;++i){
				EnemyBase enemy = enemys[i];
				// Reactivating the enemy and setting alpha back to 1 undoes an earlier fade-out
				// before the enemy is moved.
				enemy.gameObject.SetActiveRecursively(true);
				enemy.setAlpha(1.0f);
				// Only x and y come from the table, and the enemy keeps its current local z.
				Vector3 save_pos = enemy.transform.localPosition;				
				enemy.transform.localPosition 
					= new Vector3(dispose.Positions[i].x,dispose.Positions[i].y,save_pos.z);
				if(bBeginAI){
					enemy.begin();
				}
			}
		}
	}

	public IEnumerator alphaAnimationEnemy(DataTable.eEnemyPattern pattern,bool show){
		DataTable.EnemyDispose[] disposes = DataTable.Instance.getEnemyDispose(pattern);
		List<EnemyBase> waitList = new List<EnemyBase>();
		foreach(DataTable.EnemyDispose dispose in disposes){
			DataTable.eEnemy type = dispose.EnemyType;
			GameObject enemyRoot = PinballResource.Instance.getEnemyRoot(type);
			EnemyBase[] enemys = enemyRoot.GetComponentsInChildren<EnemyBase>(true);
			// Selects the same children by index as setupEnemyDispose, but starts a fade only for
			// enemies whose HP is above zero.
			for(int i=0;i<dispose.Positions.Length;++i){
				EnemyBase enemy = enemys[i];
				if(enemy.getHP() > 0){
					// All fades start at once. The loop below then waits on each one in turn, so
					// the coroutine ends when the longest fade ends.
					StartCoroutine(enemy.alphaAnimation(show));
					waitList.Add(enemy);
				}
			}
		}

		foreach(EnemyBase ene in waitList){
			while(ene.isAlphaAnimation()){
				yield return null;
			}
		}
	}

	//Boss用キャラ出現
	public void setupBossDispose(DataTable.eEnemy enemy){
		setupBossDispose(enemy,true);
	}
	public void setupBossDispose(DataTable.eEnemy enemy, bool bBeginAI){
		// The boss position comes from the table for this enemy type, and the boss's current local
		// z is kept.
		Vector2 pos = DataTable.Instance.getBossDispose(enemy);
		EnemyBase e = PinballResource.Instance.getBossRoot(enemy);
		e.gameObject.SetActiveRecursively(true);
		Vector3 save_pos = e.transform.localPosition;
		e.transform.localPosition = new Vector3(pos.x,pos.y,save_pos.z);
		if(bBeginAI){
			e.begin();
		}
	}

	//Boss用キャラのアルファアニメ
	public void startAnimationBoss(DataTable.eEnemy enemy, bool show){
		EnemyBase e = PinballResource.Instance.getBossRoot(enemy);
		// The boss is activated for both show and hide before any animation starts.
		e.gameObject.SetActiveRecursively(true);

		EnemySmoker smoke = null;
		// Only when a Smoker is hidden are its wall clouds ended. If the EnemySmoker script is
		// missing, a warning is logged instead.
		if(!show && e.getEnemyType()==DataTable.eEnemy.Smoker){
			smoke = e.gameObject.GetComponent<EnemySmoker>();
			if(smoke==null){
				Debug.LogWarning("Not Found Smoker Script...");
			}
			else{
				smoke.endWallCloud();
			}
		}

		// Hiding plays the kill sound, adds the bonus score, and shakes the boss locally by 0.3 on
		// x and y. The shake and the fade both use the table's boss-kill duration. Showing uses
		// the enemy's own fade timing.
		if(!show){
			SoundPlayer.Instance.playSEDefault(eSE.SE_007_,eSEAudio.OneShot1);
			e.addBonusScore();
			float duration = DataTable.Instance.Event.getBossKillAnimation(); 
			iTween.ShakePosition(e.gameObject,iTween.Hash("amount",new Vector3(0.3f,0.3f,0),"time",duration,"isLocal",true));
			StartCoroutine(e.alphaAnimationWithDuration(show,duration));
		}
		else{
			StartCoroutine(e.alphaAnimation(show));
		}
	}

	public bool isAnimationBoss(DataTable.eEnemy enemy){
		EnemyBase e = PinballResource.Instance.getBossRoot(enemy);
		// A missing boss reports no animation.
		if(e == null)
			return false;
		// The boss counts as animating while a Smoker's wall clouds fade, while any iTween
		// component is attached to it (such as the kill shake), or while its own alpha fade runs.
		if(e.getEnemyType()==DataTable.eEnemy.Smoker){
			EnemySmoker smoke = e.gameObject.GetComponent<EnemySmoker>();
			if(smoke!=null && smoke.isAlphaAnimationAllWallCloud()) 
				return true;
		}
		if(e.gameObject.GetComponent<iTween>()!=null)
			return true;
		return e.isAlphaAnimation();
	}

    //タッチしているかどうか
    public bool getTouchStage(int index) {
        // True only while touch index is held in the Stationary or Moved phase and lies outside
        // the menu strip.
        if (!getTouchButton(index)) {
            return false;
        }

        // This is reached only after getTouchButton has checked the index against touchCount.
        Vector3 pos = getTouchPosition(index);

        return isTouchStage(pos);
    }

    //タッチした瞬間(ステージ上)
    public bool getTouchDownStage(int index) {
        if (!getTouchButtonDown(index)) {
            return false;
        }

        Vector3 pos = getTouchPosition(index);

        return isTouchStage(pos);
    }

    //タッチ座標取得
    public Vector3 getTouchPosition(int index) {
        return Input.GetTouch(index).position;
    }
    //タッチしているかどうか調べる
    public bool getTouchButton(int index) {

        //タッチ数不足
        if (Input.touchCount <= index) {
            return false;
        }

        Touch touch = Input.GetTouch(index);
        // A touch that has just begun, ended or been canceled does not count as held.
        // getTouchButtonDown and getTouchButtonUp cover those phases.
        if ((touch.phase != TouchPhase.Stationary) &&
            (touch.phase != TouchPhase.Moved)) {
            return false;
        }

        return true;
    }

    //タッチを離した瞬間
    public bool getTouchButtonUp(int index) {
        if (Input.touchCount <= index) {
            return false;
        }

        Touch touch = Input.GetTouch(index);
        // Both Ended and Canceled count as a release.
        if ((touch.phase != TouchPhase.Ended) &&
            (touch.phase != TouchPhase.Canceled)) {
            return false;
        }

        return true;
    }

    //タッチした瞬間
    public bool getTouchButtonDown(int index) {
        if (Input.touchCount <= index) {
            return false;
        }

        Touch touch = Input.GetTouch(index);
        if (touch.phase != TouchPhase.Began) {
            return false;
        }

        return true;
    }

    //ステージタッチ判定
    public bool isTouchStage(Vector3 inputPos) {
        float menuLine = DataTable.Instance.getTouchLine().MenuLine;

        // Touch y starts at the bottom of the screen. For example, with a height of 1280 and a
        // MenuLine of 100, any y under 1180 is stage, and y 1180 itself belongs to the menu.
        if (inputPos.y < Screen.height - menuLine) {
            return true;
        }

        return false;
    }

    //情報バーイベント再生
    public IEnumerator playInfobarEvent(int msg_id) {
        yield return StartCoroutine(playInfobarEventBase(msg_id));
    }

    private IEnumerator playInfobarEventBase(int msg_id) {
        // Input stays disabled and every object stays paused for the whole event, and both are
        // restored once it completes.
        Input.enable = false;

        //操作無効
        Instance.allPause(true);

        //サウンド
        SoundPlayer.Instance.playSEDefault(eSE.JINGLE_001_game_start, eSEAudio.OneShot1);

        // The events are looked up under the Panel_Infobar key by message id.
        EventItems events = StageEventDatabase.Instance.getInfobarEvents("Panel_Infobar", msg_id);

        yield return StartCoroutine(EventPlayer.Instance.startAutoEvent(events.getEvents()));

        //操作
        Instance.allPause(false);
        Input.enable = true;
    }

    //スタートジングル
    private IEnumerator playFirstJingle() {
        var player = SoundPlayer.Instance;
        // The BGM volume read for track 0 is divided by three; for example, 0.9 becomes 0.3.
        // Before the jingle it is passed to volumeFade together with 1.0, and afterwards the same
        // two values are passed in reverse order.
        float bgm_volume = player.getVolume(eAudio.BGM, 0);
        bgm_volume /= 3.0f;
        yield return EventPlayer.Instance.StartCoroutine(player.volumeFade(eAudio.BGM, 0, 1.0f, bgm_volume,0.5f));

        //「GAME START」イベントコール
        player.playSEDefault(eSE.JINGLE_001_game_start, eSEAudio.EnableEnd);
        // Polls once per frame while SE channel 2 is playing, then stops the SE.
        while (player.isPlaying(eAudio.SE, 2)) {

            yield return null;
        }
        player.stop(eAudio.SE, false, 0.0f,0.0f, 0f, false);
        yield return EventPlayer.Instance.StartCoroutine(player.volumeFade(eAudio.BGM, 0, bgm_volume, 1.0f, 0.1f));
    }

    public bool isPlayingInfobarEvent(int msg_id) {
        EventItems events = StageEventDatabase.Instance.getInfobarEvents("Panel_Infobar", msg_id);
        // Reports the playing state of the same event set that playInfobarEvent looks up for this
        // id.
        return events.isPlayingEvent();
    }

    //ヒットエフェクト再生
    public IEnumerator playHitEffect(Vector3 pos) {

        GameObject root = PinballResource.Instance.getHitEffectRoot();
        Transform playEffect = null;
        // The first inactive child under the hit-effect root serves as a pool slot. When every
        // child is active, the hit shows no effect.
        foreach (Transform effect in root.transform) {
            if (!effect.gameObject.active) {
                playEffect = effect;
                break;
            }
        }

        if (playEffect == null) {
            yield break;
        }

        playEffect.gameObject.SetActiveRecursively(true);
        // The effect takes the hit's x and y and keeps its own z.
        playEffect.position = new Vector3(pos.x, pos.y, playEffect.position.z);
        tk2dAnimatedSprite sprite = playEffect.GetComponentInChildren<tk2dAnimatedSprite>();
        sprite.Play("collision_effect");
        // Waits frame by frame until the sprite stops, then deactivates the slot so the next hit
        // can reuse it.
        while (sprite.Playing) {
            yield return 0;
        }

        playEffect.gameObject.SetActiveRecursively(false);
    }

    public void setNextStageLamp(eStage stage,bool enabled) {
        // The child path uses the stage index plus one, padded to two digits; for example, stage
        // index 0 gives Field_01/arrow_05. If the path is missing, the lamp is left as it is.
        Transform field = PinballResource.Instance.getStage(stage).transform.Find("Field_" + ((int)stage+1).ToString("00")+"/arrow_05");      
		Debug.Log(PinballResource.Instance.getStage(stage).name);
		Debug.Log("Field_" + ((int)stage).ToString("00")+"/arrow_05");
        if (field) {
            Renderer arrow = field.GetComponentInChildren<Renderer>();
            arrow.enabled = enabled;
            // The arrow's animation plays or stops together with the renderer flag.
            if (arrow.animation) {
                if (enabled) {
                    arrow.animation.Play();
                }
                else {
                    arrow.animation.Stop();
                }
            }
        }
    }

    public void addDamageAllEnemies(int damage) {
        // Bosses are damaged before regular enemies. GetComponentsInChildren without true finds
        // only active enemies here.
        addDamageEnemies(PinballResource.Instance.getBossRoot().GetComponentsInChildren<EnemyBase>(), damage);
        addDamageEnemies(PinballResource.Instance.getEnemyRoot().GetComponentsInChildren<EnemyBase>(), damage);
    }

    private void addDamageEnemies(EnemyBase[] enemies, int damage) {
        foreach (EnemyBase enemy in enemies) {
            // Skips enemies already at zero HP or in the middle of a fade. Each hit plays the hit
            // sound and adds the enemy's score, and adds its bonus score too if this damage brings
            // HP to zero or below. For example, HP 3 and damage 5 award both.
            if (enemy.getHP() > 0&&!enemy.isAlphaAnimation()) {
                SoundPlayer.Instance.playSEDefault(eSE.SE_006_hit,eSEAudio.OneShot1);
                enemy.addDamage(damage);
                PinballParameter.Instance.addScore(enemy.getScore());         
            	ScoreEffect.Instance.GetMiniScore(enemy.gameObject, enemy.getScore(), false);
				if(enemy.getHP()<=0){
					PinballParameter.Instance.addScore(enemy.getBonusScore());
				}
                StartCoroutine(playHitEffect(enemy.transform.position));
            }
        }
    }

    public void addDamageAllBosses(int damage) {
        addDamageEnemies(PinballResource.Instance.getBossRoot().GetComponentsInChildren<EnemyBase>(), damage);
    }

    public void setAtkStopAllBosses(bool pause) {
        // As in addDamageAllEnemies, only active bosses are found.
        EnemyBase[] bosses = PinballResource.Instance.getBossRoot().GetComponentsInChildren<EnemyBase>();
        foreach (EnemyBase boss in bosses) {
            boss.setAtkStop(pause);
        }
    }

    //全フリッパー強制下降
    public IEnumerator allLowerFlipper() {
        FlipperController[] flippers = PinballResource.Instance.getFlippers();
        foreach (FlipperController flipper in flippers) {
            // Flippers are lowered one after another, each waiting for the previous one to finish.
            yield return StartCoroutine(flipper.forceLower());
        }
    }

    //操作が安全になるまで待つ
    public IEnumerator waitFreeOperate() {
        // Checked once per frame. The coroutine resumes only when no menu is open, EventPlayer has
        // no playing or nested events, and Input is enabled.
        while (PinballParameter.Instance.isOpenMenus()||
            EventPlayer.Instance.getPlayCnt()>0||
            EventPlayer.Instance.getHierarchyCnt() > 0 ||
            !Input.enable) {
            yield return 0;
        }
    }
}
