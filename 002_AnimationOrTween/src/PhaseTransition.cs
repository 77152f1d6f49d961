/*
 * Moves play from the current stage to the next as a phase of the phase manager. onLoad caches the
 * singletons and transition data, onStart finds the fade panel and slot timer, and onSetup reads
 * both stages, disables input and starts execute. Under a black fade, execute pauses everything,
 * tears down the current stage and builds the next. It then either throws the carried balls in
 * from the next stage's start position or places them just below the clear line, restores pause
 * and input state, and switches to the next stage's phase. The move from stage 3 back to stage 1
 * takes a separate path flagged by bStage1_2_.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 遷移フェーズクラス
/// </summary>
public class PhaseTransition : PhaseBase
{
    private PinballResource resource_;
    private PinballUtility utility_;
    private PinballParameter parameter_;
    private DataTable dataTbl_;
    private DataTable.TransitionData data_;
    private eStage nowStage_;
    private eStage nextStage_;
    private DataTable.StageTransitionData nextStageData_;
    private DataTable.StageInfo nextStageInfo_;
    private SlotTimer slotTimer;
    /// <summary>
    /// Set only for the move from stage 3 to stage 1, which swaps the BGM, filters the stage 1
    /// cannons, sets up the boss differently and swaps stage materials.
    /// </summary>
    private bool bStage1_2_;
    private GameObject PanelFade;

	public override void onAwake()
	{
	}

	public override void onLoad()
	{
        dataTbl_ = DataTable.Instance;
        utility_ = PinballUtility.Instance;
        resource_ = PinballResource.Instance;
        parameter_ = PinballParameter.Instance;
        data_ = dataTbl_.getTransitionData();
    }

	public override void onSetup()
	{
        // Input stays off for the whole transition; execute turns it back on only when the active
        // ball is paused and no menu is open, and onQuit always does.
        Input.enable = false;
        nowStage_ = parameter_.getStageNum();
        nextStage_ = parameter_.getNextStageNum();
        nextStageInfo_ = dataTbl_.getStageInfo(nextStage_);
        nextStageData_ = data_.StageData[(int)nextStage_];

        if (nowStage_ == eStage.Num3 &&
            nextStage_ == eStage.Num1)
        {
            bStage1_2_ = true;
        }

        // execute shows PanelFade before its first yield, so onStart must already have set it when
        // this runs.
        StartCoroutine(execute());
    }

	public override void onStart()
	{
        PanelFade = GameObject.Find("Fade");
        slotTimer = PinballResource.Instance.getSlotTimer();
    }

    public override IEnumerator onAsyncStart()
    {
        yield break;
    }

    private void finalizeNowStage()
    {
        if (nowStage_ == eStage.Num3)
        {
            GameObject helpSwitch = GameObject.Find("switch_03");
            helpSwitch.GetComponentInChildren<HelpButton>().ButtonReset();
        }
        // The Cannon search omits inactive objects and GameObject.Find sees only active ones, so
        // these lookups run before the stage tree is deactivated below.
        Cannon[] cannons = resource_.getStage(nowStage_).GetComponentsInChildren<Cannon>();
        foreach (Cannon cannon in cannons)
        {
            cannon.CannonReborn();
        }
        Spring[] springs = resource_.getStage(nowStage_).GetComponentsInChildren<Spring>(true);
        foreach (Spring spring in springs)
        {
            spring.Reset();
        }
        // The add-ball event is reset for every stage except stage 3.
        if (nowStage_ != eStage.Num3)
        {
            EventAddBall eventaddball = GameObject.Find("AddBall").GetComponent<EventAddBall>();
            eventaddball.AddBallReset();
        }
        SpeedUpFloor U_SpUpFloor = GameObject.Find("arrow_02").GetComponent<SpeedUpFloor>();
        U_SpUpFloor.SFloorReset();
        resource_.getStage(nowStage_).SetActiveRecursively(false);
        resource_.getEnemyRoot().SetActiveRecursively(false);
        resource_.getBossRoot().SetActiveRecursively(false);

        // Bullets, balls and characters are searched including inactive ones, so hidden leftovers
        // are reset as well.
        Bullet[] bullets = resource_.getBullet().GetComponentsInChildren<Bullet>(true);
        foreach (Bullet bullet in bullets)
        {
            bullet.BulletDestroy();
        }
        Ball[] balls = resource_.getBall().GetComponentsInChildren<Ball>(true);
        foreach (Ball ball in balls)
        {
            ball.gameObject.SetActiveRecursively(false);
        }
        CharaBuggy[] buggys = resource_.getCharaRoot(DataTable.eChara.Buggy).GetComponentsInChildren<CharaBuggy>(true);
        foreach (CharaBuggy Buggy in buggys)
        {
            Buggy.BuggyHidden();
        }
        CharaJinbei_eff[] Jinbei_Effs = PinballParameter.Instance.GetComponentsInChildren<CharaJinbei_eff>(true);
        foreach (CharaJinbei_eff Jinbei_Eff in Jinbei_Effs)
        {
            Jinbei_Eff.JinbeiEff_Hidden();
        }
        CharaMarco[] Marcos = resource_.getCharaRoot(DataTable.eChara.Marco).GetComponentsInChildren<CharaMarco>(true);
        foreach (CharaMarco Marco in Marcos)
        {
            Marco.MarcoHidden();
        }

        if (slotTimer)
        {
            slotTimer.restart();
        }
        ScoreEffect.Instance.ScoreEffectReset();
        // With a menu open, the global and slot pauses are released here.
        if (parameter_.isOpenMenu())
        {
            Debug.Log("openmenu::::::::::::::::::::");
            utility_.allPause(false);
            utility_.allSlotPause(false);

        }
    }

    private void initializeNextStage()
    {
        resource_.getStage(nextStage_).SetActiveRecursively(true);
        PinballParameter.StageStatus stage_info 
            = parameter_.getStageStatus((int)nextStage_);
        if (stage_info.clear && nextStage_ != eStage.Num3)
        {
            // A cleared stage other than stage 3 drops its Wall object, looked up only after the
            // stage above has been activated.
            GameObject.Find("Wall").SetActiveRecursively(false);
        }

        Spring[] springs = resource_.getStage(nextStage_).GetComponentsInChildren<Spring>(true);
        foreach (Spring spring in springs)
        {
            spring.restart();
        }
        DataTable.eEnemyPattern pattern =
            nextStageInfo_.Patterns[stage_info.bossIndex];
        utility_.setupEnemyDispose(pattern);
        Jackpot jackpot = resource_.getJackpot(nextStage_);
        if (jackpot)
        {
            jackpot.restart();
        }
        SwitchLampMng.Instance.setup(nextStage_);
        // Coming from stage 3, only the Stage1_2 cannons stay active on stage 1; otherwise only
        // the others do. Each removed cannon runs Start once before it is deactivated.
        if (nextStage_ == eStage.Num1)
        {
            Cannon[] cannons = resource_.getStage(nextStage_).GetComponentsInChildren<Cannon>();
            foreach (Cannon cannon in cannons)
            {
                if (bStage1_2_)
                {
                    if (!DataTable.isStage1_2Cannon(cannon.CannonType))
                    {
                        cannon.Start();
                        cannon.gameObject.SetActiveRecursively(false);
                    }
                }
                else
                {
                    if (DataTable.isStage1_2Cannon(cannon.CannonType))
                    {
                        cannon.Start();
                        cannon.gameObject.SetActiveRecursively(false);
                    }
                }
            }
        }

        if (bStage1_2_)
        {
            DataTable.eEnemy bossEnemy = dataTbl_.getBoss(pattern);
            utility_.setupBossDispose(bossEnemy, false);
            // 蟹が暗転中にバトル背景を使用するので マテリアル変更する
            MeshRenderer[] meshRenderers = resource_.getStage(nextStage_).GetComponentsInChildren<MeshRenderer>(true);
            foreach (MeshRenderer meshRenderer in meshRenderers)
            {
                // Only renderers whose shared material name contains "stage" get the stage 1_2
                // material, assigned as the shared material.
                if (meshRenderer.sharedMaterial.name.Contains("stage"))
                {
                    meshRenderer.sharedMaterial = resource_.getStage1_2Mat();
                }
            }

        }
        else
        {
            // ボスの初期設定
            if (!stage_info.clear)
            {
                    // An uncleared stage 2 sets up the three Marine3 entries 0 to 2 instead of the
                    // pattern's boss.
                    if (nextStage_ == eStage.Num2)
                    {
                        utility_.setupBossDispose(dataTbl_.getMarine3(0));
                        utility_.setupBossDispose(dataTbl_.getMarine3(1));
                        utility_.setupBossDispose(dataTbl_.getMarine3(2));
                    }
                    else
                    {
                        utility_.setupBossDispose(
                            dataTbl_.getBoss(pattern));
                    }
            }

            // On stage 3 the Sengoku character is shown unless the stage's pattern is the Sengoku
            // one.
            if (nextStage_ == eStage.Num3 &&
                stage_info.pattern != DataTable.eEnemyPattern.Sengoku)
            {
                GameObject Sengoku = resource_.getOtherChara(OtherCharaData.eOtherChara.Sengoku);
                Sengoku.gameObject.SetActiveRecursively(true);

            }
        }


    }
	
    private IEnumerator execute()
    {
        utility_.allPause(true);
        // The carried balls are reset to size M and hidden for the whole fade.
        List<Ball> balls = parameter_.getTransBall();
        foreach (Ball ball in balls)
        {
            ball.setSize(Ball.eSize.M);
            ball.gameObject.SetActiveRecursively(false);
        }
        // 黒フェードイン
        PanelFade.SetActiveRecursively(true);

        // The order is: fade to black, lower the flippers, stop the BGM on the 3 to 1 path, tear
        // down, then start the new BGM and build the next stage while the screen is dark.
        yield return StartCoroutine(Fade.Instance.startFadeOut());
        // フリッパーを下げる
        yield return StartCoroutine(utility_.allLowerFlipper());
        // 1-2専用処理
        if (bStage1_2_)
        {
            yield return StartCoroutine(
                SoundPlayer.Instance.stopDefault(eAudio.BGM));
        }
        // ステージごとの終了処理
        finalizeNowStage();
        // 1-2専用処理
        if (bStage1_2_)
        {
            SoundPlayer.Instance.playBGMDefault(
                eBGM.BGM_03_stage_last);
        }
        // 次ステージの初期化
        initializeNextStage();
        utility_.allBallPause(false);

        // 初めてインの再生
        if (nowStage_ < nextStage_)
        {
            // ステージ遷移後の画面の暗転状態を下の遷移経路にあわせる
            yield return StartCoroutine(Fade.Instance.startFadeIn());
            PanelFade.SetActiveRecursively(false);

            // ステージの初入り演出の随時再生
            if(!PinballParameter.Instance.getStageStatus((int)nextStage_).firstIn)
            {
                StartStageEventInfo event_info = 
                    dataTbl_.Event.getStartStageEvent(nextStage_);
                if (event_info != null &&
                    event_info.InfobarMessage > 0)
                {
                    yield return StartCoroutine(
                        utility_.playInfobarEvent(event_info.InfobarMessage));

                    PinballParameter.Instance.getStageStatus(
                        (int)nextStage_).firstIn = true;
                }
            }

            //ボールを落とす
            foreach (Ball ball in balls)
            {
                Vector3 pos = ball.gameObject.transform.position;
                ball.gameObject.SetActiveRecursively(true);
                // Each ball keeps its own z and is placed at the next stage's start position with
                // Power as its velocity.
                ball.transform.position = new Vector3(
                    nextStageData_.StartPosition.x,
                    nextStageData_.StartPosition.y,
                    pos.z
                    );
                ball.rigidbody.velocity = new Vector3(
                    nextStageData_.Power.x,
                    nextStageData_.Power.y,
                    0.0f);
            }
            foreach (Ball ball in balls)
            {
                // Balls are waited on in order: each must rise above FreeLine before it gets
                // FallPower, and a later ball is checked only after the earlier ones have crossed.
                while (ball.transform.position.y <= nextStageData_.FreeLine)
                {
                    yield return 0;
                }
                ball.rigidbody.AddForce(
                    nextStageData_.FallPower.x,
                    nextStageData_.FallPower.y,
                    0.0f);
            }
        }
        else
        {
            // ステージ遷移後の画面の暗転状態を下の遷移経路にあわせる
            yield return StartCoroutine(Fade.Instance.startFadeIn());
            // ボスステ遷移時のボール移動
            if (bStage1_2_ == false)
            {
                foreach (Ball ball in balls)
                {
                    Vector3 pos = ball.gameObject.transform.position;
                    ball.gameObject.SetActiveRecursively(true);
                    // Each ball keeps its x and z and is put 0.5 below the clear line, for example
                    // y 9.5 for a line at 10. On the 3 to 1 path the balls stay inactive here.
                    ball.gameObject.transform.position = new Vector3(
                        pos.x,
                        data_.GameClearLine - 0.5f,
                        pos.z
                        );
                }
            }
        }

        utility_.allBallPause(true);
        utility_.allPause(false);
        // With a menu open, everything is paused again, along with the next stage's jackpot.
        if (parameter_.isOpenMenu())
        {
            Debug.Log("openmenu::::::::::::::::::::");
            utility_.allPause(true);
            Jackpot jackpot = resource_.getJackpot(nextStage_);
            if (jackpot)
            {
                jackpot.setPause(true);
            }
        }

        if (!bStage1_2_)
        {
            // Otherwise, a paused active ball with no menu open lifts the global pause and gives
            // input back.
            if (utility_.getActiveBall().isPause() == true &&
                !(PinballParameter.Instance.isOpenMenu()))
            {
                Debug.Log("cancel_allPause");
                PinballUtility.Instance.allPause(false);
                Input.enable = true;
            }
        }
        // The carried-ball list is emptied before the stage number changes and the next phase
        // starts.
        parameter_.clearTransBall();
        // The phase is Stage1 offset by the next stage's enum value, so the stage phases must
        // follow Stage1 in eStage order.
        PhaseMng.ePhase phase = (PhaseMng.ePhase)((int)PhaseMng.ePhase.Stage1 + (int)nextStage_);
        parameter_.changeStage();
        PhaseMng.Instance.nextPhase(phase);
    }

	public override void onQuit()
	{
        Input.enable = true;
    }
	private void OnDestroy()
	{
		clearLoadedObjects();
	}
}
