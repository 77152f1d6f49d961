/*
 * Acts as a scene-wide registry that scene objects fill through the bind methods and gameplay code
 * reads through the matching get methods via the static Instance. Most slots are either one root
 * GameObject or an array or dictionary keyed by an enum, with the enum cast to int as the array
 * index. Enemy types below DataTable.OTHER_BOSS_ENEMY_MAX are treated as regular enemies and those
 * at or above it as bosses, a split that the enemy, boss and HP gauge methods all check. Getters
 * hand back null for anything not yet bound, so binding has to happen before use.
 */
using UnityEngine;
using System.Collections.Generic;


public class PinballResource : MonoBehaviour {
	private GameObject ballRoot_;
	private GameObject enemyRoot_;
	private GameObject bossRoot_;
	private GameObject charaRoot_;
	private GameObject bulletRoot_;
	/// <summary>
	/// Filled by bindBallRoot from the digit in each child's name.
	/// </summary>
	private Dictionary<eBall,Ball> ballDic_ = new Dictionary<eBall,Ball>();
	/// <summary>
	/// Indexed directly by regular enemy type, so its length equals the first boss value.
	/// </summary>
	private GameObject[] enemyTypeRoots_= new GameObject[DataTable.OTHER_BOSS_ENEMY_MAX];
	private GameObject[] otherCharas_ = new GameObject[(int)OtherCharaData.eOtherChara.Max];
	/// <summary>
	/// Bosses are stored at their int value minus OTHER_BOSS_ENEMY_MAX, so the first boss type
	/// lands at index 0.
	/// </summary>
	private EnemyBase[] bossTypes_ = new EnemyBase[(int)DataTable.eBoss.Num];
	private CharaBase[] charaTypes_ = new CharaBase[(int)DataTable.eChara.Num];
	/// <summary>
	/// Keeps the gauge GameObject; the HPGauge component is looked up on each getHPGauge call.
	/// </summary>
	private Dictionary<DataTable.eEnemy,GameObject> hpDic_ = new Dictionary<DataTable.eEnemy,GameObject>();
	private Dictionary<eBullet,Bullet> bulletDic_ = new Dictionary<eBullet,Bullet>();
	private BackKeyMenu backKeyMenu_;

	private FlipperController[] flippers_;

	private GameObject flameWall_;

	private GameObject stageRoot_;

	//Stage毎のプレファブ
	private GameObject[] stages_ = new GameObject[(int)eStage.Max];
	//Jackpot毎のプレファブ
	private Jackpot[] jackpots_ = new Jackpot[(int)eStage.Max];

	private Hole[] holes_ = new Hole[(int)eStage.Max];

	private GameObject hitEffectRoot_;
	private GameObject scoreEffectRoot_;

	private UICamera uiCamera_;
	private Camera persCamera_;
	private BonusLogo[] bonusLogos_ = new BonusLogo[(int)BonusLogo.eBonus.Max];
	private ShutterClose[] shutterClose_ = new ShutterClose[(int)ShutterClose.eClose.MAX];
	private Material stage1_2Mat_;
	private SlotTimer m_SlotTimer;

	private static PinballResource instance_ = null;
	/// <summary>
	/// Logs a warning but still returns null when no instance has woken yet, so callers need their
	/// own null check.
	/// </summary>
	public static PinballResource Instance {
		get{
			if(instance_ == null){
				Debug.LogWarning("PinballResource instance Null");
			}
			return instance_;
		}
	}

	private void Awake(){
		// The first instance wins and caches both cameras by GameObject name; if either object is
		// missing, Find returns null and the component access that follows throws
		// NullReferenceException.
		if(instance_ == null){
			instance_ = this;
			uiCamera_ = GameObject.Find("Camera").GetComponent<UICamera>();
			persCamera_ = GameObject.Find("StageCamera").camera;
		}else{
			// A later copy destroys its whole GameObject, including any other components on it.
			Destroy(gameObject);
		}
	}
	/// <summary>
	/// Clears the static reference so Instance reports null after the scene unloads. A duplicate
	/// destroyed in Awake leaves it to the first.
	/// </summary>
	private void OnDestroy(){
		if(instance_ == this){
			instance_ = null;
		}
	}

	public void bindFlipper(FlipperController[] flippers){
		flippers_ = flippers;
	}

	public void bindFlameWall(GameObject flameWall){
		flameWall_ = flameWall;
	}
	public void bindStage1_2Mat(Material mat){
		stage1_2Mat_ = mat;
	}
	public void bindBackKeyMenu(BackKeyMenu menu){
		backKeyMenu_ = menu;
	}
	public void bindBonus(BonusLogo.eBonus type, BonusLogo obj) {
		bonusLogos_[(int)type] = obj;
	}
	public void bindClose(ShutterClose.eClose type, ShutterClose obj) {
		shutterClose_[(int)type] = obj;
	}

	public void bindBallRoot(GameObject root){
		// The root is bound once; later calls log and keep the first root and its dictionary.
		if(ballRoot_ != null){
			Debug.LogWarning("Already Setting BallRoot");
			return;
		}
		ballRoot_ = root;

		// Passing true includes inactive children, so balls disabled in the hierarchy are still
		// registered.
		Ball[] balls = ballRoot_.GetComponentsInChildren<Ball>(true);
		foreach(Ball ball in balls){
			if(ball.name.Contains("root")){
                continue;
			}
			// Only the single character after the last underscore is parsed: "ball_3" gives 3, but
			// "ball_12" gives 1. With no underscore LastIndexOf returns -1, so the first character
			// is read, and a non-digit throws FormatException. A repeated number overwrites the
			// earlier ball.
			int ballNo = int.Parse(ball.name.Substring(ball.name.LastIndexOf("_") + 1,1));
			ballDic_[(eBall)ballNo] = ball;
		}
	}
	public Ball getBall(eBall type){
		// Returns null with a warning for a type no child name supplied.
		if(!ballDic_.ContainsKey(type)){
			Debug.LogWarning("None BallType : " + type);
			return null;
		}
		return ballDic_[type];
	}
	public GameObject getBall(){
		return ballRoot_;
	}
	public void bindChara(DataTable.eChara type,GameObject obj){
		// Stores the CharaBase component, which is null if obj has none.
		charaTypes_[(int)type] = obj.GetComponent<CharaBase>();
	}
	public void bindChara(GameObject root){
		charaRoot_ = root;
	}
	public void bindEnemy(DataTable.eEnemy type,GameObject root){
		// Boss types are rejected here; bindBoss takes them instead.
		if((int)type >= DataTable.OTHER_BOSS_ENEMY_MAX){
			Debug.LogWarning("Not Repop Enemt : " + type);
			return;
		}
		enemyTypeRoots_[(int)type] = root;
	}
	public void bindEnemy(GameObject root){
		enemyRoot_ = root;
	}
	public void bindOtherChara(OtherCharaData.eOtherChara type,GameObject obj){
		otherCharas_[(int)type] = obj;
	}
	public void bindBoss(DataTable.eEnemy type,GameObject obj){
		if((int)type < DataTable.OTHER_BOSS_ENEMY_MAX){
			Debug.LogWarning("Not Boss : " + type);
			return;
		}
		// Example: if OTHER_BOSS_ENEMY_MAX were 5, enemy type 7 would go to bossTypes_[2].
		bossTypes_[(int)type-DataTable.OTHER_BOSS_ENEMY_MAX] = obj.GetComponent<EnemyBase>();
	}
	public void bindBoss(GameObject root){
		bossRoot_ = root;
	}
	/// <summary>
	/// Same one-time binding and name-digit parsing as bindBallRoot, applied to Bullet children.
	/// </summary>
	public void bindBulletRoot(GameObject root){
		if(bulletRoot_ != null){
			Debug.LogWarning("Already Setting BulletRoot");
			return;
		}
		bulletRoot_ = root;

		Bullet[] bullets = bulletRoot_.GetComponentsInChildren<Bullet>(true);
		foreach(Bullet bullet in bullets){
			if(bullet.name.Contains("root")){
                continue;
			}
			int bulletNo = int.Parse(bullet.name.Substring(bullet.name.LastIndexOf("_") + 1, 1));
			bulletDic_[(eBullet)bulletNo] = bullet;
		}
	}
	public void bindHPGauge(DataTable.eEnemy boss,GameObject root){
		// Only boss types get a gauge; binding the same boss again replaces the earlier root.
		if((int)boss < DataTable.OTHER_BOSS_ENEMY_MAX){
			Debug.LogWarning("Not BOSS : " + boss);
			return;
		}
		hpDic_[boss] = root;
	}
	public Bullet getBullet(eBullet type){
		if(!bulletDic_.ContainsKey(type)){
			Debug.LogWarning("None BulletType : " + type);
			return null;
		}
		return bulletDic_[type];
	}
	public GameObject getBullet(){
		return bulletRoot_;
	}
	public void bindExplosionRoot(GameObject root){
	}
	public void bindShootRoot(GameObject root){
	}
	/// <summary>
	/// Enum-indexed setters and getters like this throw IndexOutOfRangeException for a value at or
	/// beyond the array length, here eStage.Max.
	/// </summary>
	public void bindStage(eStage stage,GameObject root){
		stages_[(int)stage] = root;
	}
	public void bindStage(GameObject root){
		stageRoot_ = root;
	}
	public void bindJackpot(eStage stage,Jackpot script){
		jackpots_[(int)stage] = script;
	}
	public Jackpot getJackpot(eStage stage){
		return jackpots_[(int)stage];
	}
	public void bindHole(eStage stage,Hole script){
		holes_[(int)stage] = script;
	}
	public Hole getHole(eStage stage){
		return holes_[(int)stage];
	}
	public GameObject getEnemyRoot(DataTable.eEnemy type){
		int t = (int)type;
		// Mirrors the bindEnemy bound; boss types give null, as does a regular type that was never
		// bound.
		if(t >= DataTable.OTHER_BOSS_ENEMY_MAX){
			Debug.LogWarning("Not Enemy : " + type);
			return null;
		}
		return enemyTypeRoots_[t];
	}
	public GameObject getEnemyRoot(){
		return enemyRoot_;
	}
	public EnemyBase getBossRoot(DataTable.eEnemy type){
		if((int)type < DataTable.OTHER_BOSS_ENEMY_MAX){
			Debug.LogWarning("Not Boss : " + type);
			return null;
		}
		// Uses the same offset as bindBoss, so a boss never bound returns null.
		return bossTypes_[(int)type-DataTable.OTHER_BOSS_ENEMY_MAX];
	}
	public GameObject getBossRoot(){
		return bossRoot_;
	}
	public CharaBase getCharaRoot(DataTable.eChara type){
		return charaTypes_[(int)type];
	}
	public GameObject getCharaRoot(){
		return charaRoot_;
	}
	public FlipperController[] getFlippers() {
		return flippers_;
	}

	public GameObject getFlameWall() {
		return flameWall_;
	}

	public GameObject getStage(eStage stage){
		return stages_[(int)stage];
	}
	public GameObject getStage(){
		return stageRoot_;
	}

	public HPGauge getHPGauge(DataTable.eEnemy boss){
		if(!hpDic_.ContainsKey(boss)){
			Debug.LogWarning("Not Contains Enemy :" + boss);
			return null;
		}
		// GetComponent runs on every call and yields null if the bound root carries no HPGauge.
		return hpDic_[boss].GetComponent<HPGauge>();
	}
	/// <summary>
	/// Both cameras come from Awake rather than a bind method.
	/// </summary>
	public UICamera getUICamera(){
		return uiCamera_;
	}
	public Camera getPersCamera(){
		return persCamera_;
	}
	public void bindHitEffectRoot(GameObject root){
		hitEffectRoot_ = root;
	}
	public GameObject getHitEffectRoot(){
		return hitEffectRoot_;
	}
	public void bindScoreEffectRoot(GameObject root){
		scoreEffectRoot_ = root;
	}
	public GameObject getScoreEffectRoot(){
		return scoreEffectRoot_;
	}
	public GameObject getOtherChara(OtherCharaData.eOtherChara type){
		return otherCharas_[(int)type];
	}
	public Material getStage1_2Mat(){
		return stage1_2Mat_;
	}

	public BackKeyMenu getBackKeyMenu(){
		return backKeyMenu_;
	}

	public void bindSlotTimer(SlotTimer slotTimer)
	{
		m_SlotTimer = slotTimer;
	}

	public SlotTimer getSlotTimer()
	{
		return m_SlotTimer;
	}

	public BonusLogo getBonusObj(BonusLogo.eBonus type) {
		return bonusLogos_[(int)type];
	}

	public ShutterClose getShutterObj(ShutterClose.eClose type) {
		return shutterClose_[(int)type];
	}
}
