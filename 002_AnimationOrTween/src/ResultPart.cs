/*
 * Runs the result screen after a play. onSetup builds the game-over panel from the passed "score"
 * and the stored best. Update slides the menu in, then counts the shown score up from zero over a
 * few seconds, or jumps to it on a tap, and saves the ranking, best score and trophies once. When
 * the count ends the menu buttons appear, and button sends their presses to the title change, the
 * score send or the closing of its result window. The label and send-button states are set in
 * onSetup by whether the score beats the best, and again in sendScoreEnd by the stored
 * transmission flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// リザルトパート.
/// </summary>
public class ResultPart : PartBase
{
	//------------------------------------------------------------
	/// <summary>
	/// スコアのオブジェクト列挙型.
	/// </summary>
	private enum eObject {
		/// <summary>
		/// The values 0 and 1 match the order of the two loadObject calls in load, and onSetup
		/// passes them to instantiateObject.
		/// </summary>
		GameOver = 0,
		Communication,
	};
	
	//------------------------------------------------------------
	private Transform Scores;
	private GameObject Menu;
	private GameObject Newrecord;
	private UIButton[] Buttons;
	/// <summary>
	/// The TweenPosition on the game-over root. Update waits for it to be disabled before counting,
	/// and reads its y position to time the result sound.
	/// </summary>
	private TweenPosition MenuMove;
	private float Timer;
	/// <summary>
	/// The value shown while counting. It starts at 0, rises in steps of 100 and is capped at
	/// score.
	/// </summary>
	private ulong CountUpScore;
	/// <summary>
	/// Seconds the count-up lasts, one for each power of ten from 100 to 10,000,000 that the score
	/// reaches. Timer is compared with it.
	/// </summary>
	private float CountUpTime;
	/// <summary>
	/// Points per second the count should gain, score / CountUpTime.
	/// </summary>
	private float CountUpLate;
	private ulong score;
	/// <summary>
	/// Best score stored before this run, read in onSetup. The new-record checks compare against
	/// it.
	/// </summary>
	private ulong HiScore;
	/// <summary>
	/// Set once the count finishes or is skipped. After that the save steps cannot run again and
	/// the buttons stay shown.
	/// </summary>
	private bool CountEnd;
    private bool bSetuped_;
    /// <summary>
    /// Arms the one-shot result sound in Update.
    /// </summary>
    private bool seon;

	//------------------------------------
	/// <summary>
	/// type_lists
	/// </summary>
	static private Dictionary<string, int> typeLists;

    //----------------------------------------------------
    /// <summary>
    /// リソースをロードする.
    /// </summary>
    public override void load()
    {
		loadObject("Prefabs/Panel_GameOver2", typeof(GameObject)) ;
        loadObject("Prefabs/Panel_Communication", typeof(GameObject));
	}
	
	//------------------------------------------------------------
	/// <summary>
	/// パート処理開始時に呼ばれる。.
	/// </summary>
	/// <param name="args">パラメータ郡.</param>
    public override void onSetup(Hashtable args)
    {
		GameObject mod = instantiateObject((int)eObject.GameOver);
		Transform GameOver = mod.transform.Find("Gameover_menu");
		Menu = GameOver.gameObject;
		TweenPosition t  = Menu.GetComponent<TweenPosition>();
		Menu.transform.localPosition = t.from;

		GlobalGameData.PrefsScoreData data = GlobalGameData.LoadScore();

		// Without a "score" entry, score keeps its current value, 0 on a fresh instance. The value
		// is parsed from its string form.
		if( (args != null) && args.ContainsKey("score") )
		{
			score = ulong.Parse (args["score"].ToString()) ;
		}

		// カウントアップ時間設定
		for(int i = 2; i < 8; ++i)
		{
			// Example: 12345 reaches 100, 1,000 and 10,000, so CountUpTime becomes 3 and
			// CountUpLate 4115 points a second.
			if(score >= (ulong)Mathf.Pow(10, i))
			{
				CountUpTime++ ;
			}
		}
		
		// カウントアップペース設定
		CountUpLate = (float)score / CountUpTime ;

		// スコア設定
		HiScore = data.score;
		
		// Newrecord must be found before Message runs below, because Message(true) reads it and
		// hides it.
		Newrecord = GameOver.transform.Find("Newrecord").gameObject;
		GameOver.transform.Find("Newrecord").gameObject.SetActiveRecursively(false);

		// 初期化
		Menu.transform.Find("Button_sendscore").gameObject.GetComponent<UIButton>().defaultColor = Color.white;
        // ランキング送信
        if (NetworkController.Instance.BrisanexMember)
        {
            // With this NetworkController flag set, a score not above the stored best shows
            // message 550 and calls sendButtonActive(true). A higher score empties that label,
            // calls sendButtonActive(false) and sends the button OnHover(true). Both cases hide
            // the MessageMojack label.
            if (score <= HiScore)
            {
                Message(true);
                sendButtonActive(true);
                Menu.transform.Find("Button_sendscore").gameObject.SendMessage("OnEnable");
                MessageMojack(false);
            }
            else
            {
                Message(false);
                sendButtonActive(false);
                Menu.transform.Find("Button_sendscore").gameObject.SendMessage("OnHover", true);
                MessageMojack(false);
            }
        }
        else
        {
            // Without the flag, both cases call sendButtonActive(true) and show the MessageMojack
            // label. Only the message text differs.
            if (score <= HiScore)
            {
                Message(true);
                sendButtonActive(true);
                Menu.transform.Find("Button_sendscore").gameObject.SendMessage("OnEnable");
                MessageMojack(true);
            }
            else
            {
				Message(false) ;
                sendButtonActive(true);
                Menu.transform.Find("Button_sendscore").gameObject.SendMessage("OnEnable");
                MessageMojack(true);
            }
        }

        // Passing true collects inactive buttons too, so the end of the count can switch them all
        // on.
        Buttons    = GameOver.GetComponentsInChildren<UIButton>(true);
        MenuMove   = GameOver.GetComponent<TweenPosition>();
        Scores     = GameOver.transform.Find("Scores");
		
        // ハイスコア反映
        setScore(Scores.Find("Highscore"), data.score);
        // Set only after Buttons, MenuMove and Scores are assigned, because Update uses them as
        // soon as this is true. The Highscore digits drawn just above start at the stored best,
        // and Update overwrites them once the count passes it.
        bSetuped_  = true;
        seon = true;

        // 通信用ウインドウ
        GameObject windowRoot = instantiateObject((int)eObject.Communication);
        // The window is hidden and handed to NetworkController. sendScore later shows it by window
        // type.
        windowRoot.transform.localPosition = new Vector3(0.0f, 0.0f, -20.0f);
        windowRoot.SetActiveRecursively(false);
        NetworkController.Instance.SetWindow(windowRoot);

        AppEvaluateScript.InitStartup();    //AppEvalにゲーム起動を通知(初回ダイアログ表示用)
    }
	
	//----------------------------------------
	/// <summary>
	/// Update()
	/// カウントアップ.
	/// </summary>
	private void Update()
	{
        if (!bSetuped_)
        {
            return;
        }

        if (seon)
        {
            // The sound plays on the first frame the sliding menu's local y is below 50. Clearing
            // seon keeps it from repeating.
            if (MenuMove.transform.localPosition.y < 50)
            {
                SoundPlayer.Instance.playSEDefault(eSE.SE_015_result, eSEAudio.OneShot1);
                seon = false;
            }
        }


        // Counting starts only once the TweenPosition is disabled. Each frame adds to Timer, which
        // setCountUpScore compares with CountUpTime.
        if (!CountEnd && !MenuMove.enabled)
		{
			Timer += Time.deltaTime;
			if(CountUpScore > HiScore)
			{
			    // Once the counting value passes the old best, the high-score display shows it
			    // too; the count goes up once a frame, below.
			    setScore(Scores.Find("Highscore"), CountUpScore);
			}
			// スコア反映
		    setCountUpScore(Scores.Find("score"), score);

			// setCountUpScore may have set CountEnd this frame. In debug auto-play the screen then
			// moves to the title by itself.
			if (CountEnd && DebugMenuAutoPlay.IsAutoPlay()) {
				EventPlayer.Instance.StartCoroutine(toTitle());
			}
		}
		if(!CountEnd)
		{
		    // A click or touch before the count ends skips it. The same save steps that end
		    // setCountUpScore run here, and then the final score is drawn.
		    if(Input.GetMouseButtonDown(0) || Input.touchCount > 0)
		    {
			    GlobalGameData.PrefsScoreData	data;

			    // ローカル
				data = GlobalGameData.LoadScore() ;
				// The run's score is always added to the ranking. It replaces the stored best only
				// when it is above HiScore.
				data.score = score ;
			    GlobalGameData.SaveRanking(data);
			    if(score > HiScore)
			    {
					GlobalGameData.SaveScore(data);
					// A new best clears the transmission flag, which sendScoreEnd reads to choose
					// the send-button state.
					GlobalGameData.SaveRankingTransmissionActive(false) ;
					GlobalGameData.instance.m_Score = score;
			        setScore(Scores.Find("Highscore"), data.score);
			        Newrecord.SetActiveRecursively(true);

					// 誇る
					if( score >= 500000 )
					{
						GlobalGameData.SetTrophyInGame( GlobalGameData.TrophyType.No_15 );
					}
					// Both checks run, so a score of 1,000,000 or more sets No_15 and No_16.
					if( score >= 1000000 )
					{
						GlobalGameData.SetTrophyInGame( GlobalGameData.TrophyType.No_16 );
					}
				}
				// Called whether or not a trophy was set.
				GlobalGameData.SaveTrophyInGame() ;

			    setScore(Scores.Find("score"), score);
			    CountEnd = true;
			    foreach(UIButton b in Buttons)
			    {
			        b.gameObject.active = true;
			    }
			}
		}
	}
	//----------------------------------------
	/// <summary>
	/// setScore()
	/// スコア反映.
	/// </summary>
	/// <param name="parent">親オブジェクト</param>
	/// <param name="score">スコア</param>
	private void setScore(Transform parent, ulong score)
	{
		// Writes ten digit sprites under parent, with num01 holding the ones digit. Each name
		// keeps all but its last character, which becomes the digit. Example: 4072 gives num01
		// "2", num02 "7", num03 "0", num04 "4", and "0" from num05 on. Digits above the tenth are
		// not shown.
		ulong intNum = 1;
		for(int i = 1; i <= 10; ++i)
		{
			UISprite u = parent.Find("num" + i.ToString("00")).GetComponent<UISprite>();
			// Sprite names must end in one digit character, since exactly one character is
			// replaced.
			u.spriteName = u.spriteName.Substring(0, u.spriteName.Length - 1) + ((score % (intNum * 10)) / intNum).ToString();
			u.MakePixelPerfect();
			intNum *= 10;
		}
	}
	//--------------------------------
	/// <summary>
	/// setCountUpScore()
	/// カウントアップ.
	/// </summary>
	/// <param name="parent">親オブジェクト</param>
	/// <param name="score">スコア</param>
	private void setCountUpScore(Transform parent, ulong score)
	{
		// Draws CountUpScore rather than the score argument. The argument only caps the count.
		ulong intNum = 1;
		for(int i = 1; i <= 10; ++i)
		{
			UISprite u = parent.Find("num"+ i.ToString("00")).GetComponent<UISprite>();
			u.spriteName = u.spriteName.Substring(0, u.spriteName.Length - 1) + ((CountUpScore % (intNum * 10)) / intNum).ToString();
			u.MakePixelPerfect();
			intNum *= 10;
		}
		
		// Newrecord appears as soon as the shown count passes the stored best.
		if(HiScore < CountUpScore)
		{
			Newrecord.SetActiveRecursively(true);
		}
		
		// The step is CountUpLate per second, rounded up to whole hundreds per frame, so each
		// frame adds at least 100 while CountUpLate is positive. Example: CountUpLate 4115 and a
		// 0.016 s frame give 0.66, which rounds up to 1, so the count gains 100.
		CountUpScore += (100 * (ulong)Mathf.Ceil(CountUpLate / 100.0f * Time.deltaTime));
		
		// The digits were drawn before this increment, so the new value shows on the next call or
		// is replaced by the final draw below.
		if(score < CountUpScore)
		{
			CountUpScore = score;
		}
		
		// When Timer reaches CountUpTime, the full score is drawn even if the count has not
		// reached it yet.
		if(Timer >= CountUpTime)
		{
		    setScore(Scores.Find("score"), score);
			if(!CountEnd)
			{
				GlobalGameData.PrefsScoreData	data = GlobalGameData.LoadScore();
			    data.score = score;
			    GlobalGameData.SaveRanking(data);
			    if(score > HiScore)
			    {
					GlobalGameData.SaveScore(data);
					GlobalGameData.SaveRankingTransmissionActive(false) ;
					GlobalGameData.instance.m_Score = score;
			        Newrecord.SetActiveRecursively(true);
					
					// 誇る
					if( score >= 500000 )
					{
						GlobalGameData.SetTrophyInGame( GlobalGameData.TrophyType.No_15 );
					}
					if( score >= 1000000 )
					{
						GlobalGameData.SetTrophyInGame( GlobalGameData.TrophyType.No_16 );
					}
			    }
				GlobalGameData.SaveTrophyInGame() ;
			}
			CountEnd = true;
			foreach(UIButton b in Buttons)
			{
				b.gameObject.active = true;
			}
		}
	}

	//----------------------------------------------------
	/// <summary>
	/// ボタイベント処理.
	/// </summary>
	/// <param name="trg">ボタンオブジェクト.</param>
	private IEnumerator button(GameObject trg)
	{
        // The case is chosen by the pressed object's name. Any other name does nothing.
        Debug.Log(trg.name) ;
		switch(trg.name)
		{
		case "Button_toTitle":
            // The flag is set before the title change starts.
            GlobalGameData.pushResultBtnTitle = true;
			yield return EventPlayer.Instance.StartCoroutine(toTitle());
			break;
		case "Button_sendscore":
            yield return EventPlayer.Instance.StartCoroutine(sendScore());
			break;
		case "Button_OK":
			yield return EventPlayer.Instance.StartCoroutine(sendScoreEnd());
			break;
		}

        yield break;
	}

	//----------------------------------------
	/// <summary>
	/// SendButton 表示/非表示
	/// </summary>
	public void sendButtonActive(bool active)
    {
        GameObject Send = Menu.transform.Find("Button_sendscore").gameObject;
        if (active)
        {
            Send.gameObject.collider.enabled = false;
        }
        else
        {
            Send.gameObject.collider.enabled = true;
        }
    }

    //----------------------------------------
    private void Message(bool flag)
    {
        UILabel msg = Menu.transform.Find("Label_Newrecord").GetComponent<UILabel>() ;
        if (flag)
        {
	        msg.text = MessageResource.Instance.getMessage(550 /* 新記録！でランキングに送信する。 */ ) ;
            if (Newrecord.active)
            {
                Newrecord.gameObject.SetActiveRecursively(false);
            }
        }
        else
        {
            msg.text = string.Empty ; 
        }
    }

    //----------------------------------------
    private void MessageMojack(bool flag)
    {
        GameObject msgObj = Menu.transform.Find("Label_Mojack").gameObject ;
        UILabel msg = msgObj.GetComponent<UILabel>();
        if (flag == true)
        {
            msg.text = MessageResource.Instance.getMessage(503) ;   // ランキング送信ログイン促進
            msgObj.SetActiveRecursively(true);
        }
        else
        {
            msg.text = string.Empty;
            msgObj.SetActiveRecursively(false);
        }
    }

	//----------------------------------------
	/// <summary>
	/// toTitle()
	/// タイトル画面へ
	/// </summary>
	private IEnumerator toTitle()
	{
		// Input stays off for the whole part change and is turned back on only after startNextPart
		// finishes.
		Input.enable = false;

		playDecideSE() ;
		yield return EventPlayer.Instance.StartCoroutine( startNextPart(ePart.Title) );

		Input.enable = true;
	}

    //----------------------------------------------------
    /// <summary>
    /// スコア送信ボタンアクション
    /// </summary>
    private IEnumerator sendScore()
    {
        // The background window stays up after this coroutine ends. sendScoreEnd hides it.
        SoundPlayer.Instance.playSEDefault(eSE.SE_014_decide2, eSEAudio.OneShot1);
        NetworkController.Instance.ShowWindow(NetworkController.WindowType.BACKGROUND, true);
        NetworkController.Instance.ShowWindow(NetworkController.WindowType.COMMUNICATION, true);

        //----------------------------------------------------------
        // スコア送信リクエスト
        //----------------------------------------------------------
        yield return EventPlayer.Instance.StartCoroutine(NetworkController.Instance.Example_SendScore(GlobalGameData.LoadRanking(0).score));
        // The send uses the stored ranking entry 0, not the score field. The response is read only
        // after the send coroutine has finished.
        NetworkController.ResponseData res = NetworkController.Instance.Response_SendScore();

        NetworkController.Instance.ShowWindow(NetworkController.WindowType.COMMUNICATION, false);

        //----------------------------------------------------------
        // スコア送信結果フェードイン
        //----------------------------------------------------------
        if (res.errorCode == 0)
        {
			// An errorCode of 0 marks the score as sent, and sendScoreEnd reads that flag back.
			GlobalGameData.SaveRankingTransmissionActive( true ) ;

            NetworkController.Instance.ShowWindow(NetworkController.WindowType.RESULT_SENDSCORE_OK, true);
            NetworkController.Instance.SetWindowBtnFunc(gameObject);
            yield return EventPlayer.Instance.StartCoroutine(NetworkController.Instance.FadeInWindow(NetworkController.WindowType.RESULT_SENDSCORE_OK));
        }
        else
        {
            NetworkController.Instance.ShowWindow(NetworkController.WindowType.RESULT_SENDSCORE_ERROR, true);
            NetworkController.Instance.SetWindowBtnFunc(gameObject);
            yield return EventPlayer.Instance.StartCoroutine(NetworkController.Instance.FadeInWindow(NetworkController.WindowType.RESULT_SENDSCORE_ERROR));
        }
    }

    //----------------------------------------------------
    /// <summary>
    /// スコア送信終了
    /// </summary>
    private IEnumerator sendScoreEnd()
    {
        SoundPlayer.Instance.playSEDefault(eSE.SE_001_decide, eSEAudio.OneShot1);
        yield return EventPlayer.Instance.StartCoroutine(NetworkController.Instance.FadeOutWindow(NetworkController.WindowType.RESULT_SENDSCORE_OK));
        NetworkController.Instance.ShowWindow(NetworkController.WindowType.RESULT_SENDSCORE_OK, false);
        NetworkController.Instance.ShowWindow(NetworkController.WindowType.BACKGROUND, false);

		// The stored transmission flag takes the place of onSetup's score <= HiScore test. Each
		// branch below sets the same label and button states as its counterpart there.
		bool send = GlobalGameData.LoadRankingTransmissionActive() ;
		// ランキング送信
		if( NetworkController.Instance.BrisanexMember )
		{
			if( send )
			{
				Message( true );
				sendButtonActive(true);
				Menu.transform.Find("Button_sendscore").gameObject.SendMessage("OnEnable");
		        MessageMojack(false);
			}
			else
			{
				Message( false );
				sendButtonActive(false);
				Menu.transform.Find("Button_sendscore").gameObject.SendMessage("OnHover", true);
			    MessageMojack(false);
			}
		}
		else
		{
			if( send )
			{
				Message( true );
				sendButtonActive(true);
				Menu.transform.Find("Button_sendscore").gameObject.SendMessage("OnEnable");
		        MessageMojack(true);
			}
			else
			{
				Message( false );
				sendButtonActive(true);
				Menu.transform.Find("Button_sendscore").gameObject.SendMessage("OnEnable");
		        MessageMojack(true);
			}
		}
	}
}
