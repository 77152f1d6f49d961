/*
 * Controls one pinball ball's rigidbody. Awake caches the ball's default scale and material, the
 * Ground layer mask and the data-table maximum speed. FixedUpdate caps the speed and, while the
 * ball is pressed, keeps its z against the ground found by a forward raycast. pause freezes the
 * body by making it kinematic and later restores the saved velocities; expandSetup relies on this
 * to tween the ball with collisions off. setSize changes scale and attack power together, and the
 * damage flash toggles a darkened material until its timer runs out.
 */
using UnityEngine;
using System.Collections;


/*! @brief ボール.
 * @note ボールの追加を想定.
 */
public class Ball : MonoBehaviour {
#region val

	/*! @brief サイズ.
	 */
	public enum eSize {
		Non = -1,		//!< none
		L = 0,			//!< L
		M = 1,			//!< M
		Max,			//!< count
	};

	private int			groundLayer_;					//!< アタリ判定対象のレイヤー
	private float		maxSpeed_;						//!< 最大スピード

	static int DEFAULT_ATTACK_POWER = 1;
	public bool			Shine;
	private Material	defaultMaterial_;
	private Vector3 defaultSize_ = Vector3.zero;
	#endregion

	/// <summary>
	/// True while damageAnimation runs; startDamageAnim checks it so only one flash coroutine
	/// exists at a time.
	/// </summary>
	private bool		bAnimation_;
	private eSize		size_								=	eSize.M;	//!< 半径.最初は標準サイズ

	private Vector3		velocity_							=	Vector3.zero;	//!< 停止時の速力保存.
	private Vector3		angularVelocity_					=	Vector3.zero;	//!< 角速度.

	private int			atkPower_							=	DEFAULT_ATTACK_POWER;	//!< 攻撃力
	private bool		bPress_								=	true;	//!< ボールを抑えているか.
	/// <summary>
	/// Kept squared so FixedUpdate can compare it with sqrMagnitude without a square root; a
	/// MaxSpeed of 20 gives 400.
	/// </summary>
	private float		sqrMaxSpeed_;		//!< 2乗マックススピード

	private float		animationSec_		= 0.5f;

	private PauseParam	pause_								=	new PauseParam();	//!< ポーズ

	/// <summary>
	/// Puts the default material back and clears the flag, so a flash cut short by disabling leaves
	/// no dark tint and the next startDamageAnim starts a new coroutine.
	/// </summary>
	void OnDisable(){
		setShaderColor(true);
		bAnimation_	= false;
	}
	void Awake () {
		//ボールの初期サイズを保存
		defaultSize_	= transform.localScale;
		// groundLayer_ is a bit mask rather than a layer index: the Ground layer's bit is ORed in
		// so the raycasts only hit that layer.
		groundLayer_	|= (1 << LayerMask.NameToLayer("Ground"));
		maxSpeed_		= getBallData().MaxSpeed;
		sqrMaxSpeed_	= maxSpeed_ * maxSpeed_;
		defaultMaterial_ = renderer.sharedMaterial;
	}

	/*! 毎フレーム更新.
	 */
	void Update() {
		rigidbody.WakeUp();		//!< とりあえず起こしておこう
	}

	void FixedUpdate() {
		if(rigidbody.isKinematic)
		{	//	スリープ中はそのまま終了
			return;
		}

		// マックススピードより大きいならマックススピードに調整
		if( rigidbody.velocity.sqrMagnitude > sqrMaxSpeed_ )
		{
			// Keeps the direction and shortens the vector: with a max of 20, velocity (30,0,0) has
			// sqrMagnitude 900 > 400 and becomes (20,0,0).
			rigidbody.velocity = rigidbody.velocity.normalized * maxSpeed_;
		}
		if(!rigidbody.isKinematic && bPress_)
		{
			RaycastHit rayInfo;
			// The ray is cast forward from 0.3 units behind the ball; if it misses, it is cast
			// again from 10 units behind, so a surface lying between the two start points is still
			// found.
			if(Physics.Raycast(transform.position + Vector3.back * 0.3f, Vector3.forward, out rayInfo, Mathf.Infinity, groundLayer_))
				;
			else
				Physics.Raycast(transform.position + Vector3.back * 10.0f, Vector3.forward, out rayInfo, Mathf.Infinity, groundLayer_);
			
			Vector3 pos = transform.position;
			// Places the ball's centre half its z scale in front of the hit point: ground at z 5
			// with a z scale of 1 gives z 4.5.
			pos.z = rayInfo.point.z - transform.localScale.z * 0.5f;
			transform.position = pos;
		}
	}

	public void	pause( bool bPause ) {
		pause_.pause	= bPause;
		if( pause_.pause ) {
			// Velocities are saved only when the body is not yet kinematic, so a second
			// pause(true) cannot overwrite them with the frozen state.
			if(!rigidbody.isKinematic)
			{
				// 動いてたら場所記録して固定
				velocity_		= rigidbody.velocity;
				angularVelocity_= rigidbody.angularVelocity;
				rigidbody.isKinematic	= true;
			}
		} else {
			// Velocities are restored only if the body is kinematic, so unpausing a ball that was
			// never frozen leaves its motion unchanged.
			if(rigidbody.isKinematic)
			{
				rigidbody.isKinematic	= false;
				rigidbody.velocity	= velocity_;
				rigidbody.angularVelocity	= angularVelocity_;
			}
		}
	}

	public void setAtkPower(int power)
	{
		if(power < 0)
		{
			Debug.LogWarning ("Attack Power Minus!");
			return;
		}
		atkPower_	= power;
	}

	public int getAtkPower()
	{
		return atkPower_;
	}

	public void setSize(eSize size) {
		Debug.Log ("SET Seize : " + size);
		size_ = size;
		// Non and Max match no case: size_ is still recorded, but the scale and attack power stay
		// as they were.
		switch(size) {
		case eSize	.L:
			transform.localScale = getBallData().SizeL;
			// Twice the base power, however often L is set.
			setAtkPower(DEFAULT_ATTACK_POWER * 2);
			break;
		case eSize	.M:
			transform.localScale = defaultSize_ ;
			setAtkPower(DEFAULT_ATTACK_POWER);
			break;
		}
	}

	public eSize getSize() {
		return size_;
	}

	/// <summary>
	/// Freezes the ball with pause(true) and turns its collider off, tweens x and y to the
	/// ExpandPos entry for the current stage over ExpandTime, then restores physics; z is not
	/// tweened.
	/// </summary>
	public IEnumerator expandSetup() {
		// ｺﾘｼﾞｮﾝを切りつつﾎﾟｼﾞｼｮﾝ案外して戻る
		pause(true);
		collider.enabled = false;
		int stage = (int)PinballParameter.Instance.getStageNum();
		Vector2 pos = getBallData().ExpandPos[stage];
		iTween.MoveTo(gameObject, iTween.Hash("x", pos.x, "y", pos.y, "time", getBallData().ExpandTime));
		// Polls once per frame and treats the absence of an iTween component on the object as the
		// move having finished.
		while(gameObject.GetComponent<iTween>() == true) {
			yield return 0;
		}
		pause(false);
		collider.enabled = true;
		// pause(false) has just restored the velocities saved before the move; zeroing them makes
		// the ball start at rest at its new place.
		rigidbody.velocity			=	Vector3.zero;
		rigidbody.angularVelocity	=	Vector3.zero;
	}

	private DataTable.BallData getBallData()
	{
		return DataTable.Instance.getBall();
	}

	/*! @brief ポーズカウント取得.
	 * @return ポーズカウント.
	 */
	public int	getPauseCount() {
		return pause_.count;
	}

	/*! @brief 押さえているか設定.
	 * @param[in]	bPress	押さえているか.
	 */
	public void	setPress(bool bPress) {
		bPress_	= bPress;
	}

	//	喰らったりしたときの赤点滅
	public bool isShine()
	{
		return Shine;	// シェイダー対応
	}
	public bool isPause()
	{
		return pause_.pause;
	}

	public void startDamageAnim(){
		// A call during a running flash only resets the remaining time to 0.5 s, extending the
		// flash without starting a second coroutine.
		if(bAnimation_ == false) {
			animationSec_ = 0.5f;
			StartCoroutine(damageAnimation());
		} else {
			animationSec_ = 0.5f;
		}
	}

	// ダメージ時にあかくする関数
	IEnumerator damageAnimation(){

		bAnimation_ = true;
		float current_switch = 0.03f;

		bool bDark = false;
		// Both timers lose the frame time on each pass. The colour flips each time the 0.03 s
		// switch timer expires, starting with the dark state because bDark starts false, so a 0.5
		// s flash makes about 16 flips.
		while(animationSec_ >= 0){
			// While paused neither timer advances, so the flash continues where it stopped.
			while(pause_.pause == true) {	yield return null; }
			animationSec_ -= Time.deltaTime;
			current_switch -= Time.deltaTime;
			if(current_switch < 0){
				setShaderColor(bDark);

				bDark = !bDark;
				current_switch = 0.03f;
			}
			yield return null;
		}
		setShaderColor(true);

		bAnimation_ = false;
	}

	private void	setShaderColor(bool bDef) {

		// シェイダー対応
		if(bDef) {
			// Restores the shared default material and destroys the instance that the dark tint
			// created.
			if(renderer.sharedMaterial != defaultMaterial_)	Destroy(renderer.sharedMaterial);
			renderer.material		= defaultMaterial_;
		} else {
			// HasProperty is checked on the shared material so that only properties the shader has
			// are set; both colours become 0.4 grey with full alpha on the renderer's own material
			// instance.
			if(renderer.sharedMaterial.HasProperty("_Color")) 		renderer.material.SetColor("_Color",	 new Color(0.4f, 0.4f, 0.4f, 1.0f));
			if(renderer.sharedMaterial.HasProperty("_SpecColor"))	renderer.material.SetColor("_SpecColor", new Color(0.4f, 0.4f, 0.4f, 1.0f));
		}
	}
}
