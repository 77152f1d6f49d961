/*
 * Moves one pinball flipper through its HingeJoint spring. Awake reads spring, damper and angle
 * from DataTable and opens the joint limit on the side the flipper swings to. Each frame, Update
 * aims the spring at the pressed or rest angle, depending on isTouchFripper. That check reads
 * screen touches, or in debug auto-play the distance to active balls. It also plays the flip sound
 * when a press starts just after a fast ball left the flipper, which OnCollisionExit records in
 * ball_hit. Pauses are counted, and the transform stays frozen while any pause is held.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// デバック用自動プレイ対応オプション追加
/// </summary>

public class FlipperController : MonoBehaviour
{
	public enum eSide
	{
		Right,
		Left,
	};

	////////////////////////////////////////////////
	// フィールド
	////////////////////////////////////////////////
	private float restPosition;
	/// <summary>
	/// Replaced in Awake by the DataTable angle, negated for the left flipper; restPosition keeps
	/// its default of 0.
	/// </summary>
	private float pressedPosition = 66f;
	private JointSpring spring = new JointSpring();

	[SerializeField]
	private eSide side;

	private bool bOperate_ = true;

	private bool bPause_;
	/// <summary>
	/// Count of pause(true) calls minus pause(false) calls; the flipper stays frozen while it is
	/// above zero.
	/// </summary>
	private int pauseCnt_;
	private Vector3 pos_;
	private Vector3 rot_;

	private float pressedTime;
	private bool ball_hit;
	private PinballUtility utility_;

	//初期値格納用
	private Vector3 beginPos_;
	private Vector3 beginRot_;

	private System.Random debugRand_;

	/// <summary>
	///  デバックオプションでに自動で押すためのタイミングを算出する変数
	/// </summary>
	private float reactAreaOffsetMax_ = 0.0f;
	private float reactAreaOffsetMin_ = 0.0f;

	////////////////////////////////////////////////
	// コールバック
	////////////////////////////////////////////////
	void Awake()
	{
		beginPos_ = transform.localPosition;
		beginRot_ = transform.localEulerAngles;

		// フリッパー制御
		this.hingeJoint.useSpring = true;
		DataTable.FlipperData data = DataTable.Instance.getFlipperData(this.transform.parent.name, this.name.Contains("FlipperL"));
		this.spring.spring = data.spring;
		this.spring.damper = data.damper;
        this.pressedPosition = (this.side == eSide.Left) ? -data.angle : data.angle;

		// 左右は角度の増減方向が変わるので、ここで仕分け
		JointLimits limits = this.hingeJoint.limits;
		// Only the limit in the press direction changes: with angle 30, a right flipper gets
		// limits.max = 30 and a left one gets limits.min = -30.
		if( this.pressedPosition > 0.0f )	{ limits.max = this.pressedPosition; }
		else								{ limits.min = this.pressedPosition; }
		this.hingeJoint.limits = limits;
	}

    // Use this for initialization
	void Start()
	{
		this.utility_ = PinballUtility.Instance;
	}

	// Update is called once per frame
	void Update()
	{
		// ポーズ時以外で制御実行
		if( !this.bPause_ )
		{
			// タッチ状態を判定
			if( this.isTouchFripper( this.side ) )
			{
				this.spring.targetPosition = this.pressedPosition;
			}
			else
			{
				this.spring.targetPosition = this.restPosition;
			}
			// JointSpring is a struct, so the whole value is reassigned; editing hingeJoint.spring
			// in place would change only a copy.
			this.hingeJoint.spring = this.spring;
		}
		else
		{
			// While paused, the physics result is overwritten every frame, pinning the flipper
			// where the pause began.
			this.transform.localPosition = pos_;
			this.transform.localEulerAngles = rot_;
		}
	}

	public void pause( bool bPause )
	{
		pauseCnt_ += bPause ? 1 : -1;

		if ( pauseCnt_ > 0 ) {
			// The snapshot is taken only on the first pause; nested pause(true) calls just raise
			// the count.
			if( bPause && this.bPause_ != bPause )
			{
				pos_ = this.transform.localPosition;
				rot_ = this.transform.localEulerAngles;

				this.bPause_ = true;
			}
		}
		else if( !bPause )
		{
			this.bPause_ = false;
		}
	}

	// タッチ操作がフリッパーの動作指定エリアかの判定
	private bool isTouchFripper( eSide side )
	{
		if ( !bOperate_ ) {
			return false;
		}

		if (DebugMenuAutoPlay.IsAutoPlay ()) {
			return this.debugAutoPlay ();
		}

		DataTable.TouchLineData data = DataTable.Instance.getTouchLine();
		bool            touch   = false;

		for( int i = 0; i < 2/*タッチポイント数*/; i++ )
		{
			if( !this.utility_.getTouchStage( i ) )	{ continue; }


			Vector3 h_pos   = this.utility_.getTouchPosition( i );

			if( side == eSide.Left )
			{
				// Uses integer half width plus an offset: with width 960 and LeftFlipperLine 40,
				// touches at x up to 520 press the left flipper, while the right flipper needs x
				// of at least 480 minus RightFlipperLine.
				if( h_pos.x <= (Screen.width / 2) + data.LeftFlipperLine )	{ touch = true; }
			}
			else if( h_pos.x >= (Screen.width / 2) - data.RightFlipperLine )
			{
				touch = true;
			}
		}

		// フリッパーが開いている間の計測
		if( this.side == eSide.Left)
		{
			// pressedTime counts how long the target has been at the pressed limit (the left one's
			// is the lower) and resets to zero as soon as it is not.
			if(this.hingeJoint.spring.targetPosition <= this.hingeJoint.limits.min)
			{
				// The target read here is the one applied on the previous frame, because Update
				// sets the new target only after this check returns.
				this.pressedTime += Time.deltaTime;
			}else
			{
				this.pressedTime = 0;
			}
		}else
		{
			if(this.hingeJoint.spring.targetPosition >= this.hingeJoint.limits.max)
			{
				this.pressedTime += Time.deltaTime;
			}else
			{
				this.pressedTime = 0;
			}
		}

		if(touch)
		{
			// フリッパーが下がっていれば、SE再生
			if( this.side == eSide.Left){
	            // The sound plays only within the first 0.1 s at the pressed limit, and only if a
	            // fast ball has just left the flipper.
	            if(this.pressedTime < 0.1f && this.ball_hit){
	                SoundPlayer.Instance.playSEDefault( eSE.SE_003_flip, eSEAudio.OneShot1 );
				}
	        }else
			{
	            if(this.pressedTime < 0.1f && this.ball_hit){
	                SoundPlayer.Instance.playSEDefault( eSE.SE_003_flip, eSEAudio.OneShot1 );
	            }
	        }

			// ボールとの接触判定を切る
			this.ball_hit = false;

			return true;
		}else
		{
			// ボールとの接触判定を切る
			this.ball_hit = false;

			return false;
		}
	}

	public IEnumerator forceLower()
	{
		spring.targetPosition = restPosition;
		hingeJoint.spring = spring;

		while (hingeJoint.spring.targetPosition != restPosition)
		{
			yield return 0;
			spring.targetPosition = restPosition;
			hingeJoint.spring = spring;
		}
	}

	void OnDisable()
	{
		//初期値に戻す
		transform.localPosition = beginPos_;
		transform.localEulerAngles = beginRot_;
	}

	public void setOperateFlg( bool bOperate )
	{
		// When false, isTouchFripper reports no touch, so Update returns the flipper to rest.
		bOperate_ = bOperate;
	}

	// ぶつかった時の処理
	void OnCollisionEnter(Collision collision)
	{
		if(collision.gameObject.GetComponent<Ball>() != null)
		{
            if (collision.gameObject.rigidbody.velocity.magnitude >= 3.4f)
            {
                SoundPlayer.Instance.playSEDefault(eSE.SE_004_colilde_small, eSEAudio.OneShot1);
            }
		}
	}

	// 物が離れた時の処理
	void OnCollisionExit(Collision collision)
	{
		// ボールと衝突
		if(collision.gameObject.GetComponent<Ball>() != null)
		{
			bool hit = false;

			// ボールのスピードが速い場合
			if (collision.gameObject.rigidbody.velocity.magnitude > 10.0f)
			{
				// ヒットバネ起動
				float angle = Vector3.Angle((-this.transform.forward), collision.gameObject.rigidbody.velocity);

				// フリッパーが、打ち込む方向に背を向けている場合は、ヒット判定OFF
				if((-90.0f < angle) && (angle < 90.0f))
				{
					// Vector3.Angle returns 0 to 180, so this holds whenever the ball's velocity
					// has a component along -transform.forward.
					hit = true;
				}
			}

			if(hit)
			{
				// ボールと衝突したFlag
				this.ball_hit = true;
			}
		}
	}

	private bool debugAutoPlay()
	{
		for (int i = 0; i < (int)eBall.MAX; i++) {
			Ball ball = PinballResource.Instance.getBall ((eBall)i);

			if (!ball.gameObject.active) {
				continue;
			}

			float distance = Vector3.Distance (ball.transform.position, this.transform.position);
			// Sets the auto-press distance band: an M ball with offsets 0.5 and -0.3 triggers
			// between 1.7 and 4.5 units, and other sizes use 3 as the base minimum.
			float max_distance = ((ball.getSize () == Ball.eSize.M) ? 4.0f : 4.0f) + this.reactAreaOffsetMax_;
			float min_distance = ((ball.getSize () == Ball.eSize.M) ? 2.0f : 3.0f) + this.reactAreaOffsetMin_;

			if (distance <= max_distance && distance >= min_distance) {
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// 有効化時に呼び出し
	/// </summary>
	private void OnEnable()
	{
		if (DebugMenuAutoPlay.IsAutoPlay ()) {
			if(this.debugRand_ == null)	this.debugRand_ = new System.Random(System.Environment.TickCount);
			StartCoroutine (this.debugCreateReactArea ());
		}
	}


	/// <summary>
	/// 0.5秒～2.0秒の間隔で可動範囲を変化させてバリエーションを持たせる
	/// </summary>
	private IEnumerator debugCreateReactArea()
	{
		while (DebugMenuAutoPlay.IsAutoPlay()) {
			// Next(5, 20) excludes 20, so waits run from 0.5 to 1.9 seconds, and offsets from -1.0
			// to 1.9.
			float waitTime = this.debugRand_.Next(5,20)/ 10.0f;
			yield return new WaitForSeconds(waitTime);

			this.reactAreaOffsetMax_ = this.debugRand_.Next(-10,20)/ 10.0f;
			this.reactAreaOffsetMin_ = this.debugRand_.Next(-10,20)/ 10.0f;
		}
	}
}
