/*
 * Drives the ball launcher. Collision callbacks set flag bits when a Ball enters, stays in or
 * leaves it. launchCoroutine waits for the ball, opens the gate and cycles the arrow lamps while
 * waiting for a touch. It then draws the plunger animation back for as long as the touch is held,
 * turns the animation's progress into an upward impulse and plays it in reverse. Finally it waits
 * for the ball to leave and pass the gate before closing it. If the ball falls back in, the
 * Lauched flag is cleared so the caller repeats the launch.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 発射台スクリプト
/// </summary>
public class Firing : MonoBehaviour {

	[SerializeField]
	GameObject Gate;
	[SerializeField]
	GameObject Plunger;

	/// <summary>
	/// Bit set of eState values. Collision callbacks OR bits into it, and launchCoroutine and reset
	/// clear them.
	/// </summary>
	private int state_ = 0;
	
	private Animation anime_;
	private float animeSpeed_;
	private AnimationState animeState_;
	private DataTable dataTbl_;
	private PinballUtility utility_;
	private PinballParameter parameter_;

	[SerializeField]
	private Renderer[] arrows;
	float lampCurrentTime_ = 0.0f;
	[SerializeField]
	private float lampWaitTime_ = 0.1f;
	private int lampIndex_ = 3;
	
	private enum eState {
		Lauched = 1 << 0,
		Enter = 1 << 1,//ボールが発射台に入った「ものすごく一瞬」
		Stay = 1 << 2,
		Exit = 1 << 3,
	};
	
	void Awake() {
		anime_ = Plunger.animation;
		animeState_ = anime_["plunger"];
		animeSpeed_ = animeState_.speed;
	}
	
	void Start() {
		dataTbl_ = DataTable.Instance;
		utility_ = PinballUtility.Instance;
		parameter_ = PinballParameter.Instance;
	}

	void OnCollisionExit(Collision col) {
		Ball ball = col.gameObject.GetComponent<Ball>();
		if(ball == null) {
			return;
		}
		state_ |= (int)eState.Exit;
	}

	void OnCollisionStay(Collision col) {
		Ball ball = col.gameObject.GetComponent<Ball>();
		if(ball == null) {
			return;
		}
		state_ |= (int)eState.Stay;
	}
	
	void OnCollisionEnter(Collision col) {
		Ball ball = col.gameObject.GetComponent<Ball>();
		if(ball == null) {
			return;
		}
		state_ |= (int)eState.Enter;
	}
	
	public bool isLunched() {
		return (state_ & (int)eState.Lauched) != 0 ? true : false;
	}

	public bool isBallEntry() {
		return (state_ & (int)eState.Enter) != 0 ? true : false;
	}

	public void reset() {
		state_ = 0;
	}

	public IEnumerator launchCoroutine(Ball ball, bool bEntryCheck) {
		while(bEntryCheck && !isBallEntry()) {
			yield return 0;
		}

		Gate.SetActiveRecursively(false);

		lampIndex_ = 0;
		lampCurrentTime_ = 0.0f;

		if(DebugMenuAutoPlay.IsAutoPlay()) {
			while(!Input.enable || !isEnable(ball)) {
				updateLamp();
				yield return 0;
			}
		}
		else {
			while(!utility_.getTouchStage(0) || !isEnable(ball)) {
				updateLamp();
				yield return 0;
			}
		}
		
		anime_.Play();
		// Lets the pull-back run past 0.1 s before release is checked, so even a short tap
		// produces some power.
		while(anime_.isPlaying && animeState_.time <= 0.1f) {
			yield return 0;
		}

		if(DebugMenuAutoPlay.IsAutoPlay()) {
			yield return new WaitForSeconds(1.0f);
		}
		else {
			// While the touch is held, the plunger keeps drawing back. An open menu or a paused
			// ball freezes it by setting the speed to 0.
			while(utility_.getTouchStage(0) || !isEnable(ball)) {
				if(!isEnable(ball)) {
					animeState_.speed = 0.0f;
				}
				else {
					animeState_.speed = 1.0f;
				}
				updateLamp();
				yield return 0;
			}
		}

		animeState_.speed = 1.0f;
		state_ = 0;//必要かも
		// Power scales with how far the animation got; for example, time 0.4 with Power 20 gives
		// 8. If the animation has already ended, its full length is used and it is restarted just
		// before its end so it can play backwards.
		float power = animeState_.time * dataTbl_.getPlunger().Power;
		if(!anime_.isPlaying) {
			power = animeState_.length * dataTbl_.getPlunger().Power;
			animeState_.time = animeState_.length - 0.01f;
			anime_.Play();
		}
		SoundPlayer.Instance.playSEDefault(eSE.SE_012_spring, eSEAudio.OneShot1);
		// A negative speed plays the animation in reverse, returning the plunger to rest at
		// ReversePower times its current speed.
		animeState_.speed *= -dataTbl_.getPlunger().ReversePower;
		while(animeState_.time > 0.0f) {
			updateLamp();
			yield return 0;
		}

		animeState_.time = 0.0f;
		animeState_.speed = animeSpeed_;

		// The ball may have been replaced while waiting, so the currently active one is fetched.
		if(!ball.gameObject.active) {
			ball = utility_.getActiveBall();
		}
		
		// A kinematic ball gets no force. The coroutine ends without setting Lauched, so a caller
		// looping on isLunched runs it again.
		if(ball.rigidbody.isKinematic) {
			yield break;
		}
		ball.rigidbody.velocity = new Vector3(0f, 0f, 0f);
		ball.rigidbody.AddForce(Vector3.up * power, ForceMode.Impulse);
		state_ |= (int)eState.Lauched;

		hideLampAll();

		//↓ここで発射台から出たかを確認する
		state_ &= ~(int)eState.Exit;
		// Exit is cleared just before this loop, so only a collision exit after the shot counts as
		// leaving the launcher.
		while((state_ & (int)eState.Exit) == 0) {//Exitが無いとだめ
			yield return 0;
		}
		state_ &= ~(int)eState.Enter;
		// Until the ball is 1 unit left of the gate, a new Enter means it fell back in. Lauched is
		// then cleared so the launch is repeated.
		while(ball.transform.position.x >= Gate.transform.position.x - 1.0f) {
			if((state_ & (int)eState.Enter) != 0) {
				state_ &= ~(int)eState.Lauched;
				break;
			}
			yield return 0;
		}

		Gate.SetActiveRecursively(true);
	}

	void hideLampAll() {
		foreach(Renderer arrow in arrows) {
			arrow.enabled = false;
		}
	}

	/// <summary>
	/// Every lampWaitTime_ seconds, all arrows are hidden, then arrows 0, 1 and 2 light in turn,
	/// followed by one blank step. Subtracting the wait time instead of zeroing keeps the leftover,
	/// so the rhythm does not drift with frame time.
	/// </summary>
	void updateLamp() {
		lampCurrentTime_ += Time.deltaTime;
		if(lampCurrentTime_ > lampWaitTime_) {
			hideLampAll();
			if(lampIndex_ < 3) {
				arrows[lampIndex_].enabled = true;
				++lampIndex_;
			}
			else {
				lampIndex_ = 0;
			}
			lampCurrentTime_ -= lampWaitTime_;
		}
	}

	bool isEnable(Ball ball) {
		if(parameter_.isOpenMenus() || ball.isPause()) {
			return false;
		}
		return true;
	}
}
