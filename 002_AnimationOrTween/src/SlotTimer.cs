/*
 * Drives three countdown panels that slide on screen while timed ball effects run. Each panel has
 * a small state machine in its seq field. A start*Effect method begins a panel and its effect, for
 * example enlarging balls through Ball.expandSetup and setSize. Update moves the panels, counts
 * their time down and, on timeout, calls the matching stop method to restore the balls and free
 * the display slot. timerDisp_ records which panel holds the upper slot (0) and the lower slot
 * (1): a new panel takes the upper slot and pushes the current one down, and when the upper one
 * ends the lower one rises. The crocodile panel waits in SEQ_WAIT until startCrocodileEffectReal
 * is called.
 */
using UnityEngine;
using System.Collections;


public class SlotTimer : ObjectBase {
	/// <summary>
	/// HOME_POS_X/Y is where idle panels are parked, COUNT_POS_X is the x where a panel stops to
	/// count, UPPER_POS and LOWER_POS are the y values of the two display slots, and HOME_POS is
	/// the y a panel rises to when it leaves through SEQ_UP.
	/// </summary>
	const int HOME_POS_X = -480;
	const int HOME_POS_Y =  320;
	const int COUNT_POS_X= -244;
	const int HOME_POS	= 415;
	const int UPPER_POS	= 320;
	const int LOWER_POS	= 250;

	enum eTimer{
		Ace,
		Crocodile,
		Luffy,
		Max,
	}
	/// <summary>
	/// time is the remaining seconds, seq the state, bCount whether time is counting down, and
	/// target the y that SEQ_DOWN and SEQ_UP move toward.
	/// </summary>
	struct SlotTimerInfo{
		public float	time;
		public Transform	Timer;
		public Transform	Timer_NUM;
		public int		seq;
		public int		disp;
		public bool		bMove;
		public bool		bCount;
		public int		target;
	}
	/// <summary>
	/// Paths between states: NOUSE to SLIDE_IN to EXEC; EXEC to DOWN and back to EXEC when pushed
	/// to the lower slot; UP to EXEC or NOUSE; SLIDE_OUT to NOUSE after a timeout; WAIT is used
	/// only by the crocodile panel.
	/// </summary>
	const int SEQ_NOUSE		= -1;
	const int SEQ_SLIDE_IN	= 0;
	const int SEQ_SLIDE_OUT	= 1;
	const int SEQ_DOWN		= 2;
	const int SEQ_UP		= 3;
	const int SEQ_EXEC		= 4;
	const int SEQ_WAIT		= 5;
	[SerializeField]
	bool		DEBUG;
	bool		bPanelMove_;
	/// <summary>
	/// Captured from the first ball passed to EffectStart; 0 means not yet captured.
	/// </summary>
	float		baseShine;	// シェーディングパラメータバックアップ

	/// <summary>
	/// SlotTimerInfo is a struct, so fields must be written through slotTimer_[i]; changing a local
	/// copy would not update the array.
	/// </summary>
	private SlotTimerInfo[] slotTimer_ = new SlotTimerInfo[(int)eTimer.Max];
	/// <summary>
	/// Index 0 is the upper slot and index 1 the lower slot; each holds an eTimer value, or -1 when
	/// empty.
	/// </summary>
	private int[]	timerDisp_	= new int[2];
	private Ball	aceBall_;	// the ball the Ace effect enlarged

	bool bPause_;
	private int pauseCnt_;
	public void pause( bool bPause )
	{
		// ポーズの個数管理
		pauseCnt_ += ((true==bPause) ? 1: -1);

		// With nested pauses, pause(true) twice gives 2 and it takes two pause(false) calls to
		// bring the count back to 0 and clear bPause_.
		if(0 < pauseCnt_)
		{
			if(true==bPause)
			{	// ポーズ設定されていなければ設定
				Debug.Log("slotTimer_->Pause" );
				bPause_ = true;
			}
		}
		else
		{
			if(false == bPause)
			{
				Debug.Log("slotTimer_->PauseOff" );
				bPause_ = false;
			}
		}
	}



	/// <summary>
	/// Each panel and its Timer_NUM child are found by name, parked at home and shown with 0. The
	/// whole object is then deactivated until a start method reactivates it.
	/// </summary>
	void Start () {
		slotTimer_[(int)eTimer.Ace].Timer		= gameObject.transform.Find("Slot_Timer_Ace");
		slotTimer_[(int)eTimer.Ace].Timer_NUM	= slotTimer_[(int)eTimer.Ace].Timer.Find("Timer_NUM");

		slotTimer_[(int)eTimer.Luffy].Timer		= gameObject.transform.Find("Slot_Timer_Liffy");
		slotTimer_[(int)eTimer.Luffy].Timer_NUM	= slotTimer_[(int)eTimer.Luffy].Timer.Find("Timer_NUM");

		slotTimer_[(int)eTimer.Crocodile].Timer		= gameObject.transform.Find("Slot_Timer_Crocodile");
		slotTimer_[(int)eTimer.Crocodile].Timer_NUM	= slotTimer_[(int)eTimer.Crocodile].Timer.Find("Timer_NUM");

		for(int i = 0; i < (int)eTimer.Max; i++) 
		{
			slotTimer_[i].time		= 0.0f;
			slotTimer_[i].seq		= SEQ_NOUSE;
			slotTimer_[i].bMove		= false;
			slotTimer_[i].Timer.transform.localPosition	= new Vector3(HOME_POS_X, HOME_POS_Y, 0.0f);
			updateTimer(slotTimer_[i].Timer_NUM, slotTimer_[i].time);
		}

		timerDisp_[0]= -1;
		timerDisp_[1]= -1;

		gameObject.SetActiveRecursively(false);
	}

	void Update(){
		// With DEBUG set in the inspector, the Luffy panel and the Ace effect restart whenever the
		// Luffy panel is idle.
		if(DEBUG == true)
		{
			if(slotTimer_[(int)eTimer.Luffy].seq == SEQ_NOUSE)
			{	// ラフィー
				slotTimer_[(int)eTimer.Luffy].time	= getBallData().RevertSizeTime;
				slotTimer_[(int)eTimer.Luffy].seq	= SEQ_SLIDE_IN;
				EffectStart( GameObject.Find("Ball_Luffy_0"));
				startAceEffect();
			}
		}
		if(bPause_)
		{
			Debug.Log("slotTimer_->return" );
			return;
		}

		float	dt	= Time.deltaTime;
		// A negative dt is clamped to 0 so that timers never count back up.
		if( dt < 0.0f )
		{
			dt	= 0.0f;
		}

		int noUseNum = 0;
		for(int i = 0; i < (int)eTimer.Max; i++) 
		{
			switch(slotTimer_[i].seq)
			{
			case SEQ_NOUSE:
				noUseNum++;
				break;
			case SEQ_SLIDE_IN:

				// Moves along x at a fixed speed scaled by dt until x reaches COUNT_POS_X, then
				// snaps there, enters SEQ_EXEC and starts counting.
				slotTimer_[i].Timer.Translate( 0.59999996f * dt , 0, 0);

				if(slotTimer_[i].Timer.transform.localPosition.x >= COUNT_POS_X)
				{
					slotTimer_[i].Timer.transform.localPosition	= new Vector3(COUNT_POS_X, slotTimer_[i].Timer.transform.localPosition.y, 0.0f);
					slotTimer_[i].bMove			= false;
					slotTimer_[i].seq			= SEQ_EXEC;
					slotTimer_[i].bCount		= true;
				}
				updateTimer(slotTimer_[i].Timer_NUM, slotTimer_[i].time);
				break;
			case SEQ_SLIDE_OUT:
				slotTimer_[i].Timer.Translate(-0.59999996f * dt , 0, 0);

				if(slotTimer_[i].Timer.transform.localPosition.x <= HOME_POS_X)
				{
					slotTimer_[i].Timer.transform.localPosition	= new Vector3(HOME_POS_X, HOME_POS_Y, 0.0f);
					slotTimer_[i].bMove			= false;
					slotTimer_[i].seq			= SEQ_NOUSE;
					slotTimer_[i].bCount		= false;
				}
				updateTimer(slotTimer_[i].Timer_NUM, slotTimer_[i].time);
				break;
			case SEQ_DOWN:
				slotTimer_[i].Timer.Translate(0, -0.59999996f * dt , 0);
				// target is UPPER_POS or LOWER_POS as set by checkTimerAppear/checkTimerDisp; the
				// upper slot gets z -1 to sit in front. A panel pushed down while still sliding in
				// ends at the count position too.
				if(slotTimer_[i].Timer.transform.localPosition.y <= slotTimer_[i].target)
				{
					if(slotTimer_[i].target == UPPER_POS)
					{
						slotTimer_[i].Timer.transform.localPosition	= new Vector3(COUNT_POS_X, slotTimer_[i].target, -1.0f);
					}else{
						slotTimer_[i].Timer.transform.localPosition	= new Vector3(COUNT_POS_X, slotTimer_[i].target, 0.0f);
					}
					slotTimer_[i].bMove			= false;
					slotTimer_[i].seq			= SEQ_EXEC;
					slotTimer_[i].bCount		= true;
				}
				updateTimer(slotTimer_[i].Timer_NUM, slotTimer_[i].time);
				break;
			// Nothing moves while in EXEC; the countdown is handled below the switch.
			case SEQ_EXEC:
				break;
			case SEQ_UP:
				slotTimer_[i].Timer.Translate(0, 0.59999996f * dt , 0);
				// On reaching target, a panel that is still counting settles at the count position
				// in front (z -1) and goes back to SEQ_EXEC; one that is not counting parks at
				// HOME_POS and goes idle.
				if(slotTimer_[i].Timer.transform.localPosition.y >= slotTimer_[i].target)
				{
					Debug.Log ("slot effect end:" + i);
					slotTimer_[i].bMove			= false;
					if(slotTimer_[i].bCount)
					{
						slotTimer_[i].Timer.transform.localPosition	= new Vector3(COUNT_POS_X, slotTimer_[i].target, -1.0f);
						slotTimer_[i].seq			= SEQ_EXEC;
					}else{
						slotTimer_[i].Timer.transform.localPosition	= new Vector3(slotTimer_[i].Timer.transform.localPosition.x, HOME_POS, 0.0f);
						slotTimer_[i].seq			= SEQ_NOUSE;
					}
				}
				break;
			case SEQ_WAIT:
				break;
			}

			// 全部見えてなかったら消えて
			if(noUseNum >= (int)eTimer.Max)
			{
				// noUseNum reaches Max only once all three panels in this pass are idle, and then
				// the whole object deactivates.
				gameObject.SetActiveRecursively(false);
			}

			if( (false == bPause_) && (true == slotTimer_[i].bCount) && (slotTimer_[i].time > 0.0f) )
			{	// 演出カウント中
				slotTimer_[i].time	-= dt;

				// 点滅演出中か
				if(	// ラフィー
					(i == (int)eTimer.Luffy && slotTimer_[i].time < DataTable.Instance.getBallFlashTime())||
					// マルコ
					(i == (int)eTimer.Ace && slotTimer_[i].time < DataTable.Instance.getBallFlashTime()))	
				{	// ボールの点滅演出
					// During the last getBallFlashTime seconds of the Luffy or Ace countdown, only
					// the active ball from PinballUtility flashes.
					Ball ball = PinballUtility.Instance.getActiveBall();
					if( ball != null ){
						ballSizeEffectFlash(ball);
					}
				}

				// カウント終了タイミング
				if(slotTimer_[i].time <= 0.0f )
				{
					// On timeout the panel slides out and the matching stop method undoes its
					// effect.
					Debug.Log ("slot timer timeup:" + i);
					slotTimer_[i].seq		= SEQ_SLIDE_OUT;
					slotTimer_[i].bCount	= false;
					if(i == (int)eTimer.Ace)
					{
						stopAceEffect();	// エフェクトをもとに戻す
					}
					else if(i == (int)eTimer.Crocodile)
					{
						stopCrocodileEffect();
					}
					else if(i == (int)eTimer.Luffy)
					{
						stopLuffyEffect();	// エフェクトをもとに戻す
					}

					// Zeroing the time makes the panel show 0 and stops further counting, because
					// counting requires time > 0.
					slotTimer_[i].time	= 0;
				}
				updateTimer(slotTimer_[i].Timer_NUM, slotTimer_[i].time);
			}
		}
	}



	private void updateTimer(Transform timer_num, float timef)
	{
		// Adding 0.99 before truncation rounds any fraction above 0.01 up: 12.3 gives 13, while
		// 3.0 stays 3. num01 gets the ones digit (13 % 10 = 3) and num02 the tens digit (13 % 100
		// / 10 = 1); each digit replaces the last character of the sprite name, so 100 or more
		// shows only the last two digits.
		ulong	getTime	= (ulong)(timef + 0.99f);
		if(timer_num == null)
		{
			return;
		}else{
			ulong divNum = 1;
			for(int j = 1; j <= 2; j++)
			{
				UISprite s = timer_num.Find("num" + j.ToString("00")).GetComponent<UISprite>();

				s.spriteName	= s.spriteName.Substring(0,s.spriteName.Length-1) + ((getTime%(divNum*10))/divNum);		// 画像番号を変えて
				s.MakePixelPerfect();		// サイズ再計算
				divNum	*=10;
			}
		}
	}

	/////////////////////////////////////////////////////////
	// ボールエフェクト関連
	/////////////////////////////////////////////////////////
	/// <summary>
	/// Starts the ball size effect.
	/// </summary>
	public void EffectStart(GameObject obj)
	{
		// Starts the ball's expand move, then sets size L, which gives the enlarged scale and
		// double attack power.
		StartCoroutine( obj.GetComponent<Ball>().expandSetup() );

		Ball.eSize size = Ball.eSize.L;
		// シェイダー対応
		if(baseShine == 0.0f)
		{
			// Shininess is read only once, from the first ball, and is reapplied to every later
			// ball.
			baseShine = obj.GetComponent<Ball>().renderer.material.GetFloat("_Shininess");
		}

		obj.GetComponent<Ball>().renderer.material.SetFloat("_Shininess", baseShine);
		obj.GetComponent<Ball>().setSize(size);
	}

	/// <summary>
	/// 点滅演出のエフェクトの。
	/// @note 通常時は光度で設定しているが、演出時は発色で設定している為違う表現で対応する.
	/// </summary>
	private void ballSizeEffectFlash( Ball ball )
	{
		ball.Shine	= true;
		// 点滅とする
		// PingPong swings between 0 and 0.1 every 0.1 s, giving the flash.
		ball.renderer.material.SetFloat("_Shininess", Mathf.Abs(Mathf.PingPong(Time.time,0.1f)));
	}


	// 光度を解除.
	/// <summary>
	/// Stop the ball size effect.
	/// </summary>
	private void ballSizeEffectStop( GameObject obj )
	{
		// Restores the captured shininess, clears the flash flag and returns the ball to size M
		// with base attack power.
		obj.renderer.material.SetFloat("_Shininess", baseShine);
		obj.GetComponent<Ball>().Shine	= false;

		obj.GetComponent<Ball>().setSize(Ball.eSize.M);
		Debug.Log ("Ball Size Down");
	}

	////////////////////////////////////////////////////////////////
	//Perform::<slotTimer_::Luffy>                                //
	////////////////////////////////////////////////////////////////

	// ラフィー演出開始.
	public void startLuffyEffect(){

		// The object is reactivated because Start or Update may have deactivated it.
		if(gameObject.active == false)
		{
			gameObject.SetActiveRecursively(true);
		}

		// The time is refreshed on every call, so calling again while the effect runs extends the
		// countdown.
		slotTimer_[(int)eTimer.Luffy].time	= DataTable.Instance.getLuffyTime();
		if(slotTimer_[(int)eTimer.Luffy].seq == SEQ_NOUSE)
		{	// ラフィー
			slotTimer_[(int)eTimer.Luffy].seq			= SEQ_SLIDE_IN;
			slotTimer_[(int)eTimer.Luffy].target		= UPPER_POS;
			slotTimer_[(int)eTimer.Luffy].bCount		= false;
			// ラフィーだけキャラが一緒だからボールを大きく
			for(int i = 0; i < (int)eBall.MAX; i++)
			{
				// Every active ball except LUFFY_WIND is enlarged, and only on the first start.
				if(i != (int)eBall.LUFFY_WIND)	//風はスピードが遅い為使用禁止としておく
				{
					Ball ball = PinballResource.Instance.getBall((eBall)i);
					if(ball.gameObject.active)
					{
						EffectStart( ball.gameObject);
					}
				}
			}

			// ピン沈めるが
			checkTimerAppear(eTimer.Luffy);
		}else{
			// 延長はボールの見た目を変えない
			for(int i = 0; i < (int)eBall.MAX; i++)
			{
				// On an extension the balls are not enlarged again; their flash from the ending
				// countdown is cleared instead.
				if(i != (int)eBall.LUFFY_WIND)	//風はスピードが遅い為使用禁止としておく
				{
					Ball ball = PinballResource.Instance.getBall((eBall)i);
					if(ball.gameObject.active)
					{
						ball.Shine	= false;
						ball.renderer.material.SetFloat("_Shininess", baseShine);
					}
				}
			}
		}
	}

	public bool isLuffyEffect()
	{
		if(slotTimer_[(int)eTimer.Luffy].seq == SEQ_NOUSE)
		{	// 演出中ではないので
			return false;
		}
		return true;
	}

	private void stopLuffyEffect(){
		Debug.Log ("slotTimer_->stopLuffyEffect");
		for(int i = 0; i < (int)eBall.MAX; i++)
		{
			if(i != (int)eBall.LUFFY_WIND)	//風はスピードが遅い為使用禁止としておく
			{
				Ball ball = PinballResource.Instance.getBall((eBall)i);
				ballSizeEffectStop(ball.gameObject);
			}
		}
		// ピン表示解除
		checkTimerDisp(eTimer.Luffy);
	}


	////////////////////////////////////////////////////////////////
	//Perform::<slotTimer_::Ace>                                  //
	////////////////////////////////////////////////////////////////

	public void startAceEffect()
	{
		if(gameObject.active == false)
		{
			gameObject.SetActiveRecursively(true);
		}

		// Only an idle Ace panel starts the effect; a call while it runs just refreshes the time.
		slotTimer_[(int)eTimer.Ace].time	= DataTable.Instance.getAceTime();
		if(slotTimer_[(int)eTimer.Ace].seq == SEQ_NOUSE)
		{
			slotTimer_[(int)eTimer.Ace].seq			= SEQ_SLIDE_IN;
			slotTimer_[(int)eTimer.Ace].target		= UPPER_POS;
			slotTimer_[(int)eTimer.Ace].bCount		= false;

			// マルコはステージ中で選択されている状態のボールを取得して大きく
			Hole hole = PinballResource.Instance.getHole(PinballParameter.Instance.getStageNum());
			if(hole == null )
			{
				Debug.LogWarning("Not Found Hole Object ");
				return;
			}
			Ball ball = hole.getCurrentBall();
			if(ball == null)
			{
				Debug.LogWarning("Not Set Hole Ball !!");
				return;
			}

			EffectStart(ball.gameObject);
			// The ball is kept so that stopAceEffect can shrink that same ball later.
			aceBall_	= ball;
			hole.resetCurrentBall();

			// ピン沈めるが
			checkTimerAppear(eTimer.Ace);
		}
	}

	private void stopAceEffect(){
		Debug.LogWarning ("Slot Timer->stopAceEffect");
		ballSizeEffectStop(aceBall_.gameObject);
			
		// ピン表示解除
		checkTimerDisp(eTimer.Ace);
	}

	////////////////////////////////////////////////////////////////
	//Perform::<slotTimer_::Crocodile>                            //
	////////////////////////////////////////////////////////////////
	public bool isCrocodileEffect(){
		if(slotTimer_[(int)eTimer.Crocodile].seq == SEQ_NOUSE)
		{	// 演出中ではないので
			return false;
		}
		return true;
	}

	public void startCrocodileEffect()
	{
		if(gameObject.active == false)
		{
			gameObject.SetActiveRecursively(true);
		}

		// Starting takes two steps: the first call only parks the panel in SEQ_WAIT with no time
		// and stops all bosses from attacking; startCrocodileEffectReal shows it. Later calls
		// refresh the time.
		if(slotTimer_[(int)eTimer.Crocodile].seq == SEQ_NOUSE)
		{	// ワニがでる
			slotTimer_[(int)eTimer.Crocodile].seq		= SEQ_WAIT;
			slotTimer_[(int)eTimer.Crocodile].time		= 0.0f;							// 時間は表示と共にもらう
			slotTimer_[(int)eTimer.Crocodile].target	= UPPER_POS;
			slotTimer_[(int)eTimer.Crocodile].bCount	= false;

			// ワニが全部画面外まで移動するまでは攻撃を禁止
			PinballUtility.Instance.setAtkStopAllBosses(true);
		}else{
			// カウンタはもらう
			slotTimer_[(int)eTimer.Crocodile].time = DataTable.Instance.getCrocodileTime();
		}
	}

	public void startCrocodileEffectReal(){
		// Has effect only in SEQ_WAIT, so calling it twice or without a prior startCrocodileEffect
		// does nothing.
		if(slotTimer_[(int)eTimer.Crocodile].seq == SEQ_WAIT)
		{	// ワニがでる
			slotTimer_[(int)eTimer.Crocodile].seq		= SEQ_SLIDE_IN;
			slotTimer_[(int)eTimer.Crocodile].time		= DataTable.Instance.getCrocodileTime();	// 時間も貰う
																							// 時間カウントを始める
			// ピン沈めるが
			checkTimerAppear(eTimer.Crocodile);
		}
	}

	private void stopCrocodileEffect()
	{
		Debug.Log ("stopCrocodileEffect" );
		// ワニアタック開始
		PinballUtility.Instance.setAtkStopAllBosses(false);

		// ピン表示解除
		checkTimerDisp(eTimer.Crocodile);
	}

	private DataTable.BallData getBallData()
	{
		return DataTable.Instance.getBall();
	}


	////////////////////////////////////////////////////////////////
	//SetPerform                                                  //
	////////////////////////////////////////////////////////////////
	private IEnumerator slotTest(){
		// Plays the event list registered for the Marco_01_Cutin slot pattern and finishes when
		// that event run finishes.
		SlotEventInfo slot_info	= DataTable.Instance.Event.getSlotEvent(DataTable.eSlotPattern.Marco_01_Cutin);
		EventItems    events    = StageEventDatabase.Instance.getEvents(slot_info.EventKey);
		yield return StartCoroutine(EventPlayer.Instance.startAutoEvent(events.getEvents()));
	}

	public void cancel()
	{
		Debug.Log ("slotTimer_->Cancel" );
		// The Ace and Luffy panels slide out and their effects are undone at once; the crocodile
		// panel is left alone here and is handled by cancelCrocodile.
		for(int i = 0; i < (int)eTimer.Max; i++)
		{
			if(slotTimer_[i].seq != SEQ_NOUSE)
			{
				if(i != (int)eTimer.Crocodile)
				{
					slotTimer_[i].seq		= SEQ_SLIDE_OUT;
					slotTimer_[i].target	= HOME_POS;
					slotTimer_[i].bCount	= false;
					slotTimer_[i].bMove		= true;
				}
				if(i == (int)eTimer.Ace)
				{
					stopAceEffect();	// エフェクトをもとに戻す
				}
				else if(i == (int)eTimer.Crocodile)
				{
					continue;
				}
				else if(i == (int)eTimer.Luffy)
				{
					stopLuffyEffect();	// エフェクトをもとに戻す
				}
			}
		}
	}
	public void cancelCrocodile(){
		Debug.Log ("slotTimer_->cancelCrocodile" );
		int i = (int)eTimer.Crocodile;
		// Unlike cancel, this snaps the crocodile panel straight home with no slide and lets the
		// bosses attack again.
		if(slotTimer_[i].seq != SEQ_NOUSE)
		{
			stopCrocodileEffect();	// エフェクトをもとに戻す
			slotTimer_[i].Timer.transform.localPosition	= new Vector3(HOME_POS_X, HOME_POS_Y, 0.0f);
			slotTimer_[i].seq			= SEQ_NOUSE;
			slotTimer_[i].bCount		= false;
			slotTimer_[i].time			= 0.0f;
		}
	}

	public void restart()
	{
		Debug.Log ("slotTimer_->restart" );
		// Any running effect is undone first; then every panel is set to idle at home with no
		// slide, including panels that were already idle.
		for(int i = 0; i < (int)eTimer.Max; i++)
		{
			if(slotTimer_[i].seq != SEQ_NOUSE)
			{
				Debug.Log("slotTimer_[i].seq:" + i + ":" + slotTimer_[i].seq);
				// 更新中状態だったので元に戻す
				if(i == (int)eTimer.Ace)
				{
					stopAceEffect();	// エフェクトをもとに戻す
				}
				else if(i == (int)eTimer.Crocodile)
				{
					stopCrocodileEffect();	// エフェクトをもとに戻す
				}
				else if(i == (int)eTimer.Luffy)
				{
					stopLuffyEffect();	// エフェクトをもとに戻す
				}

			}
			slotTimer_[i].seq			= SEQ_NOUSE;
			slotTimer_[i].time			= 0.0f;
			slotTimer_[i].bMove			= false;
			slotTimer_[i].Timer.transform.localPosition	= new Vector3(HOME_POS_X, HOME_POS_Y, 0.0f);
		}
	}

	// 表示クリア
	private void checkTimerDisp(eTimer ev){
		// If the ending panel is the lowered one, only the lower slot is freed; if it is the upper
		// one, the upper slot is freed and any lowered panel moves back up into it; one in neither
		// (the crocodile still waiting) frees nothing.
		if(timerDisp_[1] == (int)ev)
		{	// 表示中ではない
			timerDisp_[1]	= -1;
			return;
		}else if(timerDisp_[0] == (int)ev){
			timerDisp_[0]	= -1;
		}else{
			return;
		}

		if(timerDisp_[1] == -1)
		{
			return;
		}
		// Example: with timerDisp_ {2,0} and Luffy ending, the upper slot is freed, Ace is found
		// in the lower slot, the result is {0,-1} and Ace rises to UPPER_POS through SEQ_UP.
		for(int i = 0; i < (int)eTimer.Max; i++)
		{
			if(timerDisp_[1] == i)
			{
				timerDisp_[0]	= i;		// 表示
				timerDisp_[1]	= -1;
				slotTimer_[i].seq		= SEQ_UP;
				slotTimer_[i].target	= UPPER_POS;
				break;
			}
		}
	}

	private void	checkTimerAppear( eTimer ev ){

		// Example: with Ace shown ({0,-1}) and Luffy appearing, Ace moves down to LOWER_POS and
		// the result is {2,0}.
		for(int i = 0; i < (int)eTimer.Max; i++)
		{
			if(timerDisp_[0] == i)
			{
				timerDisp_[1]	= i;	// 表示
				slotTimer_[i].seq		= SEQ_DOWN;
				slotTimer_[i].target	= LOWER_POS;
				break;
			}
		}

		timerDisp_[0]	= (int)ev;
	}

	private void setActive(bool active_) {
	}
}
