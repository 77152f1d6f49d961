/*
 * Runs Marco's summoning effect. Start hides him and parks him 50 units right of his placement.
 * After he is activated, Update slides him left into place. startInvocation then arms a six-step
 * sequence that EffInvocation advances each frame while he is not paused. The steps are: a cut-in,
 * leaving left, rising from below, firing the named ball up with an impulse, and fading out. After
 * the fade, init restores the parked state so a new invocation can start. The pause method counts
 * nested pause requests.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// マルコ
/// </summary>
public class CharaMarco : CharaBase
{
	string Ball_name = "Ball_Luffy_0";
	bool Slide = true;

	/// <summary>
	/// -1 means idle, and startInvocation accepts a request only then. Values 0 to 5 are the steps
	/// of EffInvocation, and Cutin jumps the step from 1 straight to 2.
	/// </summary>
	int effSeq_ = -1;											//演出のシーケンス
	const int SPEED = 50;										//スライドの速度
	const int SPEED2 = 10;										//降下の速度



	bool eff_Invocation;
	GameObject ballObj_;										//ゴムルフィを格納する変数
	float invocationY_;											//降下中のY座標を格納する変数
	public bool waitFlag;										//降下させるためのフラグ

	
	void Start()
	{
		this.dataTbl_ = DataTable.Instance;
		anime_ = GetComponentInChildren<tk2dAnimatedSprite>();
		
		DataTable.CharaDispose[] chara_dispose = DataTable.Instance.getCharaDispose(pattern);
		
		// Marco starts inactive and 50 units right of his placement, so each activation begins
		// with the slide-in done in Update.
		gameObject.SetActiveRecursively(false);
		transform.localPosition = new Vector3(50+chara_dispose [(int)DataTable.eChara.Marco].Positions[0].x, chara_dispose [(int)DataTable.eChara.Marco].Positions[0].y, -8);
		
		effSeq_ = -1;
		invocationY_ = 0.0f;
	}

	void Update()
	{
		DataTable.CharaDispose[] chara_dispose = DataTable.Instance.getCharaDispose(pattern);
		
		if(Slide == true)
		{
			// Marco moves left at SPEED (50 units/s) until he is within 0.5 of the target x, then
			// snaps exactly onto it. The invocation steps do not advance until this slide has
			// finished.
			if(transform.position.x > chara_dispose[(int)DataTable.eChara.Marco].Positions[0].x + 0.5f)
			{
				transform.position += Vector3.left * SPEED * Time.deltaTime;
			}
			else
			{
				transform.position = new Vector3(chara_dispose[(int)DataTable.eChara.Marco].Positions[0].x, transform.position.y, transform.position.z);
				invocationY_ = 0.0f;
				Slide = false;
			}
		}
		else if(eff_Invocation == true  && bPause_ == false)
		{
			EffInvocation(ballObj_);
		}

	}

	//召喚の演出
	void EffInvocation(GameObject ball)
	{
		if(ballObj_ == null) {
			return;
		}
		DataTable.SlotMarcoData slotMarco = DataTable.Instance.getMarcoData();
		Vector2 vec = slotMarco.InjectionVec;
		float lineY = slotMarco.InjectionLine;
		float outY = slotMarco.OutLine;
		switch(effSeq_)
		{
			// Step 0 runs once. It launches the cut-in, which pauses everything and later sets the
			// step to 2, and it places the ball at local (0,-2).
			case 0:
				StartCoroutine(Cutin());
				anime_.Play("marco_attack");
				ball.transform.localPosition = new Vector3(0.0f,-2.0f,0);
				effSeq_++;
				break;
			case 1:
				// Keeps the ball pinned on every frame while the cut-in coroutine plays.
				ball.transform.localPosition = new Vector3(0.0f,-2.0f,0);
				break;
			case 2: 
				transform.Translate(Vector3.left * SPEED * Time.deltaTime);
				// Marco leaves to the left, and passing x = -60 moves on to rising from below.
				if(transform.position.x < -60)
				{
					effSeq_++;
				}
				break;
			case 3:
				// Marco rises from invocationY_ = 0 at SPEED2 (10 units/s). For example, with an
				// injection line of 5, the ball is fired after about 0.5 s.
				invocationY_ += Time.deltaTime * SPEED2;
				transform.localPosition = new Vector3(0.0f,invocationY_,-5);
				if(invocationY_ > lineY)
				{
					Debug.Log("EffInvocationd->overLineY:" + vec.x + "," + vec.y);
					// The ball's motion is zeroed and it is placed on the injection line before
					// the impulse, so every launch starts from rest with the InjectionVec impulse.
					ball.rigidbody.velocity = Vector2.zero;
					ball.rigidbody.angularVelocity = Vector2.zero;
					ball.transform.localPosition = new Vector3(0,lineY, 0);
					
					ball.rigidbody.AddForce(vec.x,vec.y, 0,ForceMode.Impulse);
					waitFlag = false;
					effSeq_++;
				}
				break;
			case 4: 
				invocationY_ += Time.deltaTime * SPEED2;
				transform.localPosition = new Vector3(0.0f,invocationY_,-5);
				// Marco fades out when he rises past OutLine or when the ball drops below local y
				// = -2, whichever comes first.
				if(invocationY_ > outY)
				{
					Debug.Log("EffInvocationd->outLineY");
					StartCoroutine(Alpha());
					effSeq_++;
				}
				else if(ball.transform.localPosition.y < -2)
				{
					StartCoroutine(Alpha());
					effSeq_++;
				}
				break;
			case 5: 
				// Marco keeps rising while Alpha fades him. Alpha then deactivates him, and init
				// sets the step back to -1.
				invocationY_ += Time.deltaTime * SPEED2;
				transform.localPosition = new Vector3(0.0f,invocationY_,-5);
				break;
			default:
					break;
		}
	}
	
	/// <summary>
	/// 初期化
	/// </summary>
	void init()
	{
		Debug.Log("EffInvocationd->init");
		DataTable.CharaDispose[] chara_dispose = DataTable.Instance.getCharaDispose(pattern);
		
		// Restores what Start set up: another slide-in on the next activation, an idle step, and
		// the idle animation.
		Slide = true;
		eff_Invocation = false;
		effSeq_ = -1;
		anime_.Play("marco_idle");
		transform.localPosition = new Vector3(50+chara_dispose [(int)DataTable.eChara.Marco].Positions[0].x, chara_dispose [(int)DataTable.eChara.Marco].Positions[0].y, -8);
	}
	
	IEnumerator Cutin()
	{
		// Waits until free operation is allowed, then blocks input and pauses everything while the
		// cut-in event plays. Afterwards it resumes play and sets step 2 directly.
		yield return StartCoroutine(PinballUtility.Instance.waitFreeOperate());
		Debug.Log("EffInvocationd->Cutin");
		Input.enable = false;
		PinballUtility.Instance.allPause(true);
		waitFlag = true;
		SlotEventInfo slot_info = dataTbl_.Event.getSlotEvent(DataTable.eSlotPattern.Marco_01_Cutin);
		EventItems events = StageEventDatabase.Instance.getEvents(slot_info.EventKey);
		yield return StartCoroutine(EventPlayer.Instance.startAutoEvent(events.getEvents()));
		Input.enable = true;
		PinballUtility.Instance.allPause(false);
		effSeq_ = 2;
		
	}

	IEnumerator Alpha()
	{
		yield return StartCoroutine(alphaAnimation(false));
		gameObject.SetActiveRecursively(false);
		init ();
	}

	int pauseCnt_ = 0;
	private bool bPause_ = false;
	/// <summary>
	/// マルコのポーズ処理
	/// </summary>
	/// <param name="bPause">true = ON, false = OFF</param>
	public void pause(bool bPause) {
		// Pause requests nest. For example, pause(true), pause(true), pause(false) leaves the
		// count at 1, so the sprite stays paused and EffInvocation stays blocked until one more
		// pause(false).
		pauseCnt_ += bPause ? 1 : -1;
		if(pauseCnt_ > 0) {
			if(bPause && bPause_ != bPause) {
				anime_.Pause();
				bPause_ = true;
			}
		}
		else {
			if(!bPause) {
				anime_.Resume();
				bPause_ = false;
			}
		}
	}
	
	public void MarcoHidden()
	{
		gameObject.SetActiveRecursively(false);
		init ();
	}
	
	public void startInvocation(string name)
	{
		if(effSeq_ != -1)
		{
			return;
		}
		else
		{
			Ball_name = name;
			// The ball is found by name. While ballObj_ is null, EffInvocation returns at once
			// without advancing.
			ballObj_ =  GameObject.Find(Ball_name);
			eff_Invocation = true;
			effSeq_ = 0;
		}
	}
}
