/*
 * Debug menu page for the pinball ball. Start does nothing outside the game scene; otherwise it
 * caches the parameter, resource and utility singletons and registers four items through onStart.
 * execute toggles a mouse-drag mode and edits the launch velocity. It also spawns one pooled ball
 * per press. The toggle and velocity are static fields shared with the forceMove coroutine, which
 * runs only while the toggle stays on. Both execute and draw do nothing until parameter_ has been
 * set.
 */
using UnityEngine;
using System.Collections;
/// <summary>
/// ボールデバッグメニュークラス
/// </summary>
public class DebugMenuBall : DebugMenuBase {
	enum eItem {
		Enable = 0,
		VelocityX,
		VelocityY,
		Transition,
		Max
	}

	private	PinballParameter	parameter_;							// パラメータインスタンス
	private PinballResource		resources_;							// リソースインスタンス
	private PinballUtility		utility_;							// ユーティリティインスタンス
	/// <summary>
	/// Static, so every instance of this menu shares one toggle and one velocity, and forceMove
	/// re-reads the toggle each frame; switching it off ends the drag loop on the next frame.
	/// </summary>
	private static bool			bEnable_ = false;					// マウス移動のON・OFF判定
	private static Vector2		velocity_ = Vector2.zero;			// ボールを打ち出す時の速度


	/// <summary>
	/// 初期化処理
	/// </summary>
	private	IEnumerator	Start() {
		// ゲームシーンでない場合は処理をしない
		if(!PinballParameter.IsInstance()) {
			yield break;
		}

		parameter_ = PinballParameter.Instance;
		resources_ = PinballResource.Instance;
		utility_ = PinballUtility.Instance;

		yield return StartCoroutine(onStart((int)eItem.Max, "Ball"));
	}

	/// <summary>
	/// デバッグメニュー実処理	
	/// </summary>
	public	override	void	execute() {
		if(parameter_ == null) {
			return;
		}

		float	val = 0.0f;

		// マウス移動のON・OFF切り替え
		if(isPressCenterButton((int)eItem.Enable)) {
			bEnable_ = !bEnable_;
			if(bEnable_) {
				// The drag coroutine is started on EventPlayer's instance, not on this component,
				// so it runs on that object's coroutine scheduler.
				EventPlayer.Instance.StartCoroutine(forceMove());
			}
		}

		// ボール速度設定
		// X
		val = velocity_.x;
		// Each step changes the component by 10, and the value stays within -1000 to 1000.
		if(varyFloat((int)eItem.VelocityX, ref val, 10.0f, -1000.0f, 1000.0f)) {
			velocity_ = new Vector2(val, velocity_.y);
		}
		// Y
		val = velocity_.y;
		if(varyFloat((int)eItem.VelocityY, ref val, 10.0f, -1000.0f, 1000.0f)) {
			velocity_ = new Vector2(velocity_.x, val);
		}

		// ボール召喚
		if(isPressCenterButton((int)eItem.Transition)) {
			// イベント中またはポーズ中または入力無効またはメニュー表示中はイベントを飛ばす
			if(EventPlayer.Instance.getPlayCnt() > 0 || EventPlayer.Instance.getHierarchyCnt() > 0 || !Input.enable || PinballParameter.Instance.isOpenMenus()) {
				return;
			}

			// ゲームオーバー時は処理をしない
			if(parameter_.getStageNum() == eStage.Num3) {
				return;
			}

			// ボールが発射できない場合は処理をしない
			Ball	currentBall = utility_.getActiveBall();
			// A ball whose size is Non blocks spawning; a null active ball does not.
			if(currentBall != null && currentBall.getSize() == Ball.eSize.Non) {
				return;
			}

			// Scans the pool in eBall order and activates the first inactive ball, placing it at a
			// fixed point with an upward impulse. The break limits each press to one ball, and if
			// all are active nothing happens.
			for(int i = 0; i < (int)eBall.MAX; i++) {
				Ball ball = resources_.getBall((eBall)i);

				// 使用中のボールかどうか
				if(ball.gameObject.active) {
					continue;
				}

				ball.gameObject.SetActiveRecursively(true);
				ball.transform.position = new Vector3(0.0f, 30.0f, -0.45f);
				ball.rigidbody.AddForce(new Vector3(0.0f, 100.0f, 0.0f), ForceMode.Impulse);
				break;
			}
		}
	}

	/// <summary>
	/// デバッグメニュー画面表示
	/// </summary>
	public	override	void	draw() {
		if(parameter_ == null) {
			return;
		}

		drawItemCenterOnly((int)eItem.Enable,			"Enable : "	+ (bEnable_ ? "TRUE" : "FALSE"));
		drawItem(		(int)eItem.VelocityX,			"VelocityX : "	+ velocity_.x);
		drawItem(		(int)eItem.VelocityY,			"VelocityY : "	+ velocity_.y);
		drawItemCenterOnly((int)eItem.Transition,		"Transition");
	}

	/// <summary>
	/// ボールをドラッグした時の処理
	/// </summary>
	private	IEnumerator	forceMove() {
		Ball	activeBall = null;								// 現在アクティブ中のボール

		while(bEnable_ && utility_ != null && resources_ != null) {
			// マウス押下中は処理を行う
			if(Input.GetMouseButton(0)) {
				// 現在アクティブ中のボールを取得
				activeBall = utility_.getActiveBall();
				if(activeBall) {
					Vector3	pos = Input.mousePosition;
					float	posZ = activeBall.transform.position.z;

					// ScreenToWorldPoint treats z as distance from the camera, so this projects
					// the cursor onto the ball's depth; with the ball at z -0.45 and the camera at
					// z -20, z becomes 19.55.
					pos.z = posZ - resources_.getPersCamera().transform.position.z;
					pos = resources_.getPersCamera().ScreenToWorldPoint(pos);		// 現在マウス座標からワールド座標に変換
					// Keeps the dragged ball from moving to a larger z than it had.
					if(pos.z > posZ) {
						pos.z = posZ;
					}

					activeBall.transform.position = new Vector3(pos.x, pos.y, pos.z);
				}
			}

			// マウスカーソルを戻した時に移動可能であれば処理を行う
			if(Input.GetMouseButtonUp(0) && activeBall != null) {
				if(!activeBall.isPause()) {
					// The Vector2 becomes a Vector3 with z 0, replacing the ball's velocity on
					// release.
					activeBall.rigidbody.velocity = velocity_;
				}
				activeBall = null;				// nullにクリア
			}

			// Waits one frame per loop pass.
			yield return	0;
		}
	}
}
