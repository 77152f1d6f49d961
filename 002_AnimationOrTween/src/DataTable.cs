/*
 * Holds tuned game data for the pinball scenes in serialized inspector fields and exposes it
 * through a static singleton. In Awake, the first instance registers itself, sets the global
 * physics gravity, and copies several serialized arrays into dictionaries keyed by enum type. Any
 * later instance destroys its own GameObject. Other code reads values through getter methods.
 * Keyed lookups log a warning and return null, an empty string, zero or a default enum when a key
 * is absent. Per-stage arrays are indexed directly by the stage value. Getters return the stored
 * references themselves, so a caller that edits a returned object changes what every other reader
 * sees.
 */
using UnityEngine;
using System.Collections.Generic;

public class DataTable : MonoBehaviour
{
		#region class
		#region public

		/// <summary>
		/// getStageInfo indexes StageInfos by the stage's numeric value and never reads the Stage
		/// field, so array order must follow eStage.
		/// </summary>
		[System.Serializable]
		public class StageInfo
		{	
				public eStage Stage;
				public eEnemyPattern[] Patterns;
		}
	
		[System.Serializable]
		public class BallData
		{
				public Vector3 StartPosition;
				public Vector3 SizeL;
				public float RevertSizeTime;
				public float ExpandTime;
				public float MaxSpeed;
				/// <summary>
				/// Starts with one slot per eStage value, so each stage's number can index its own
				/// entry.
				/// </summary>
				public Vector2[] ExpandPos = new Vector2[(int)eStage.Max];
				/// <summary>
				/// errorCheck warns unless this holds exactly EVENT_VISIBLE_BALL_MAX (2) entries.
				/// </summary>
				public EventBallDisposeData[] EventDisposes;
		}

		[System.Serializable]
		public class AkainuEventData
		{
				public Vector3 Velocity;
				public Vector3 AngularVelocity;
				public float AkainuMoveDelay;
				public float FlameWallDelay;
		}

		[System.Serializable]
		public class TransitionData
		{
				public float GameOverLine;
				public float GameClearLine;
				/// <summary>
				/// Has one transition entry per stage, indexed by the stage's numeric value.
				/// </summary>
				public StageTransitionData[] StageData = new StageTransitionData[(int)eStage.Max];
		}

		[System.Serializable]
		public class EventBallDisposeData
		{
				public string Comment;
				public eBall Type;
				public Vector3 Pos;
		}

		[System.Serializable]
		public class StageTransitionData
		{
				public Vector2 StartPosition;
				public Vector2 Power;
				public float FreeLine;
				public Vector2 FallPower;
		}

		[System.Serializable]
		public class ObjectData
		{
				public string Comment;
				public eObject Type;
				public ScoreDatas ScoreData;
				public float Bounce;
				public float BumperPower;
		}

		[System.Serializable]
		public class ScoreDatas
		{
				public int Score;
				public int BonusScore;
		}

		[System.Serializable]
		public class CannonData
		{
				public string Bullet;
				public string Explosion;
				public string Shoot;
				public eCannon Type;
				public int HP;
				public int Reborn;
				public float Firelate;
				public BulletData BulletDatas;
		}

		[System.Serializable]
		public class BulletData
		{
				public Vector3 StartPosition;
				public Vector3 StartRotation;
				public float Speed;
				public int AttackPower;
		}

		[System.Serializable]
		public class CharaDispose
		{
				public string Commnet;
				public eChara CharaType;
				public Vector2[] Positions;
		}

		[System.Serializable]
		public class CharaData
		{
				public string Comment;
				public eChara Type;
		
				public CharaData ()
				{
				}

				/// <summary>
				/// Copies only Type, so the new object's Comment stays null.
				/// </summary>
				public CharaData (CharaData data)
				{
						Type = data.Type;
				}
		}

		[System.Serializable]
		public class CharaDisposePattern
		{
				public string Comment;
				public eCharaPattern Pattern;
				public CharaDispose[] Dispose;
		}

		[System.Serializable]
		public class EnemyAttackData
		{
				public float Interval;
				public int HP;
				public float AttackEnableTime;
				public float AttackDisableTime;
		}

		[System.Serializable]
		public class EnemyData
		{
				public string Comment;
				public eEnemy Type;
				public int HP;
				public float Reborn;
				public bool IsBoss;
				public EnemyAttackData Attack;
				
				public EnemyData ()
				{
				}
				
				/// <summary>
				/// Copies every field except Comment. Attack is a class, so the copy shares the
				/// same EnemyAttackData object, and edits made through either one show in both.
				/// </summary>
				public EnemyData (EnemyData data)
				{
						Type = data.Type;
						HP = data.HP;
						Reborn = data.Reborn;
						IsBoss = data.IsBoss;
						Attack = data.Attack;
				}
		}

		[System.Serializable]
		public class AkainuExData
		{
				public float MoveStartTime;
				public Vector3 EventMoveSpeed;
				public Vector3 MoveSpeed;
				public float KnockBackSpeed;
				public Vector2 AkainuAttackPos;
				public Vector2 AkainuDefensePos;
				public Vector2[] Roots;
				public int MarineShutterLine;
				public EnemyDispose[] BonusEnemys;
		}
	
		[System.Serializable]
		public class EnemyDispose
		{
				public string Comment;
				public eEnemy EnemyType;
				public Vector2[] Positions;
		}
	
		[System.Serializable]
		public class BossDispose
		{
				public string Comment;
				public eEnemy EnemyType;
				public Vector2 Position;
		}
	
		[System.Serializable]
		public class EnemyResourceInfo
		{
				public string Comment;
				public eEnemy EnemyType;
				public int Num;
		}
	
		[System.Serializable]
		public class EnemyDisposePattern
		{
				public string Comment;
				public eEnemyPattern Pattern;
				public EnemyDispose[] Dispose;
		}
	
		[System.Serializable]
		public class HoleData
		{
				public Vector2 Velocity;
				/// <summary>
				/// アカイヌ溶岩波が来るまでの時間
				/// </summary>
				public float MarineShatterWaitSecond = 1f;
		}
	
		[System.Serializable]
		public class PlungerData
		{
				public float Power;
				public float ReversePower;
		}
	
		[System.Serializable]
		public class FlipperData
		{
				public string Comment;
				public float spring;
				public float damper;
				public float angle;
		}
	
		[System.Serializable]
		public class BossGaugeData
		{
				public string Comment;
				public eEnemy Type;
				public Vector2 PosOffset;
		}
	
		[System.Serializable]
		public class SpeedUpFloor
		{
				public float Acceleration;
				public float LightTime;
		}
	
		[System.Serializable]
		public class AddBallData
		{
				public Vector2[] Velocity;
				public float Firelate;
		}
	
		[System.Serializable]
		public class SlotMarcoData
		{
				public Vector2 InjectionVec;
				/// <summary>
				/// インジェクションを開始するライン
				/// </summary>
				public float InjectionLine;
				/// <summary>
				/// ボールを画面外へ押し出すライン
				/// </summary>
				public float OutLine;
		}
	
		[System.Serializable]
		public class TouchLineData
		{
				public float MenuLine;
				public float LeftFlipperLine;
				public float RightFlipperLine;
		}

		[System.Serializable]
		public class SwitchLampData
		{
				public int Score;
				public Vector3 PopUpPos;
		}
		#endregion
		#endregion

		#region enum

		public enum eCannon
		{
				Stage1_1,
				Stage1_2,
				Stage2_1,
				Stage2_2,
				Stage2_3,
				Stage2_4,
				Stage2_5,
				Stage2_6,
				Stage3_1,
				Stage3_2,
				Stage3_3,
				Stage3_4,
				Stage12_1,
				Stage12_2,
				MAX
		}

		public enum eChara
		{
				Iwan,
				Jinbei,
				Hancock,
				Crocodile,
				Marco,
				Buggy,
				JinbeiAbility,
				Num,
		}

		public enum eCharaPattern
		{
				Iwan,
				Jinbei,
				Hancock,
				Crocodile,
				Marco,
				Buggy,
				JinbeiAbility,
				stage1_1,
				stage2,
				stage3,
				stage1_2,
				Max
		}
	
		public enum eBoss
		{
				Moria,
				Smoker,
				Akainu,
				Aokiji,
				Kizaru,
				Mihawk,
				Garp,
				Sengoku,
				AkainuEx,
				Num
		}

		public enum eEnemy
		{
				Zombie,
				Marine,
				Pacifista,
				SmokeWall,
				Moria,
				Smoker,
				Akainu,
				Aokiji,
				Kizaru,
				Mihawk,
				Garp,
				Sengoku,
				AkainuEx,
				Max
		}
	
		public enum eEnemyPattern
		{
				Moria,
				Smoker,
				Marine3,
				Garp,
				Sengoku,
				AkainuEx,
				Mihawk,
				Stage1Clear,
				Stage2Clear,
				Max
		}
	
		public enum eObject
		{
				Zombie,
				Marine,
				Pacifista,
				Moby,
				Gecko,
				Smoker,
				SmokerAbility,
				Akainu,
				Aokiji,
				Kizaru,
				Spring,
				Mihawk,
				Garp,
				Sengoku,
				AkainuEx,
				Jackpot,
				Bumper,
				Hole,
				Moria,
				JackpotLamp,
				Cannon,
				SFloor,
				Bullet,
				HelpButton,
				Iwan,
				Jinbei,
				Hancock,
				Crocodile,
				Marco,
				Buggy,
				JinbeiAbility,
				AttackAkainu,
				AttackAokiji,
				AttackKizaru,
				AttackMihawk,
				AttackGarp,
				AttackSengoku,
				AttackAkainuEx,
				SwitchLamp,
				WhatButton,
				Max
		}

		/// <summary>
		/// Buggy_01 = 0 restarts the numbering, so Crocodile_01 is 1 and so on up to Marco_01 = 6,
		/// Ace_02 = 7, WhiteBeard_02 = 12, Marco_01_Cutin = 13 and Max = 14. As a result,
		/// Pattern01_Num (7) has the same value as Ace_02, and Pattern02_Num (6) has the same value
		/// as Marco_01. The seven _01 entries and the six _02 entries match those counts.
		/// </summary>
		public enum eSlotPattern
		{
				Invalid = -1,
				Pattern01_Num = 7,
				Pattern02_Num = 6,
				Buggy_01 = 0,
				Crocodile_01,
				Hancock_01,
				Iwancov_01,
				Jinbei_01,
				Luffy_01,
				Marco_01,
				Ace_02,
				Buggy_02,
				Hancock_02,
				Jinbei_02,
				Luffy_02,
				WhiteBeard_02,
				Marco_01_Cutin,
				Max,
		}

		#endregion

		/// <summary>
		/// These are plain static fields rather than const, except MARINE_BOSS_MAX, so other code
		/// can change them at runtime. BULLET_MAX (14) equals eCannon.MAX.
		/// </summary>
		public static int BULLET_MAX = 14;
		/// <summary>
		/// This is the count of non-boss eEnemy members (Zombie, Marine, Pacifista, SmokeWall),
		/// which is also Moria's index. errorCheck compares EnemyInfos.Length with it, and
		/// bindBossDisposeTbl uses it as an offset.
		/// </summary>
		public static int OTHER_BOSS_ENEMY_MAX = 4;
		public const int MARINE_BOSS_MAX = 3;
		public static int RETRY_MAX = 9;
		public static int BALL_MAX = 5;
		public static int SLOT_CHARA_MAX = 7;
		public static int SMOKE_WALL_MAX = 3;
		public static int HIT_EFFECT_MAX = 10;
		public static int EVENT_VISIBLE_BALL_MAX = 2;
		public static int SCORE_EFFECT_MAX = 10;
	
		[SerializeField]
		private CharaDisposePattern[] CharaDisposes;
		[SerializeField]
		private EnemyData[] EnemyDatas = new EnemyData[(int)eBoss.AkainuEx + 1 + OTHER_BOSS_ENEMY_MAX];
		[SerializeField]
		private StageInfo[] StageInfos;
		[SerializeField]
		private EnemyDisposePattern[] EnemyDisposes;
		[SerializeField]
		private BossDispose[] BossDisposes = new BossDispose[(int)eBoss.Num];
		[SerializeField]
		private BallData Ball;
		[SerializeField]
		private PlungerData Plunger;
		[SerializeField]
		private FlipperData[] Flipper;
		[SerializeField]
		private EnemyResourceInfo[] EnemyInfos;
		[SerializeField]
		private Vector3 Gravity;
		[SerializeField]
		private ObjectData[] ObjectDatas;
		[SerializeField]
		private HoleData[] HoleDatas;
		[SerializeField]
		private CannonData[] CannonDatas = new CannonData[(int)eCannon.MAX];
		[SerializeField]
		private SpeedUpFloor SFloorData;
		[SerializeField]
		private AddBallData ABallData;
		[SerializeField]
		private TouchLineData TouchLine;
		[SerializeField]
		private TransitionData Transition;
		[SerializeField]
		private Vector2[] SmokeWallPos = new Vector2[SMOKE_WALL_MAX];
		[SerializeField]
		private int RetryNum = 5;
		[SerializeField]
		private BossGaugeData[] BossGauges = new BossGaugeData[(int)eBoss.Num];
		[SerializeField]
		private SlotMarcoData SMarcoData;
		[SerializeField]
		private int LuffyTime = 30;
		[SerializeField]
		private int BallFlashStartTime = 5;
		[SerializeField]
		private int IwanLifeup = 1;
		[SerializeField]
		private int SlotDP = 5;
		[SerializeField]
		private int HancockDP = 5;
		[SerializeField]
		private int CrocodileDP = 5;
		[SerializeField]
		private int StageReturn = 5;
		[SerializeField]
		private int AceTime = 30;
		[SerializeField]
		private int CrocodileTime = 20;
		[SerializeField]
		private int BuggyCollision = 10;
		[SerializeField]
		private AkainuEventData AkainuEvent;
		[SerializeField]
		private AkainuExData AkainuData;
		[SerializeField]
		private SwitchLampData[] LampDatas = new SwitchLampData[(int)eStage.Max];

		/// <summary>
		/// These are the three enemies that getMarine3 hands out by index, 0 to 2.
		/// </summary>
		private eEnemy[] Marine3 = {
				eEnemy.Akainu,
				eEnemy.Aokiji,
				eEnemy.Kizaru
		};
		/// <summary>
		/// These lookup tables start empty and are filled only by the bind steps in Awake. Until
		/// then, every keyed getter reports a missing key.
		/// </summary>
		private Dictionary<eObject, ObjectData> objectDataDic_ = new Dictionary<eObject, ObjectData> ();
		private Dictionary<eCannon, CannonData> cannonDataDic_ = new Dictionary<eCannon, CannonData> ();
		private Dictionary<eChara, CharaData> charaDataDic = new Dictionary<eChara, CharaData> ();
		private Dictionary<eCharaPattern, CharaDispose[]> charaDisposeDic = new Dictionary<eCharaPattern, CharaDispose[]> ();
		private Dictionary<eEnemy, EnemyData> enemyDataDic_ = new Dictionary<eEnemy, EnemyData> ();
		private Dictionary<eEnemyPattern, EnemyDispose[]> enemyDisposeDic_ = new Dictionary<eEnemyPattern, EnemyDispose[]> ();
		private Dictionary<eEnemy, Vector2> bossDisposeDic_ = new Dictionary<eEnemy, Vector2> ();
		/// <summary>
		/// Only six patterns have a boss here. Marine3, Stage1Clear and Stage2Clear are absent, so
		/// getBoss warns and returns Moria for them.
		/// </summary>
		private Dictionary<eEnemyPattern, eEnemy> bossPatternDic_ = new Dictionary<eEnemyPattern, eEnemy> () {
				// boss
				{ eEnemyPattern.Moria, eEnemy.Moria },
				{ eEnemyPattern.Smoker, eEnemy.Smoker },
				{ eEnemyPattern.Mihawk, eEnemy.Mihawk },
				{ eEnemyPattern.Garp, eEnemy.Garp },
				{ eEnemyPattern.AkainuEx, eEnemy.AkainuEx },
				{ eEnemyPattern.Sengoku, eEnemy.Sengoku }
		};
		/// <summary>
		/// Maps every eEnemy member except Max to a component name string.
		/// </summary>
		private Dictionary<eEnemy, string> enemyComponentDic_ = new Dictionary<eEnemy, string> ()
		{
				{eEnemy.Zombie, "EnemyZombie"},
				{eEnemy.Marine, "EnemyMarine"},
				{eEnemy.Pacifista, "EnemyPacifista"},
				{eEnemy.SmokeWall, "EnemySmokeWall" },
				// 伝説
				{ eEnemy.Moria, "EnemyMoria" },
				{ eEnemy.Smoker, "EnemySmoker" },
				{ eEnemy.Akainu, "EnemyAkainu" },
				{ eEnemy.Aokiji, "EnemyAokiji" },
				{ eEnemy.Kizaru, "EnemyKizaru" },
				{ eEnemy.Mihawk, "EnemyMihawk" },
				{ eEnemy.Garp, "EnemyGarp" },
				{ eEnemy.Sengoku, "EnemySengoku" },
				{ eEnemy.AkainuEx, "EnemyAkainuEx" }
		};
		/// <summary>
		/// Maps every eChara member except Num to a component name string.
		/// </summary>
		private Dictionary<eChara, string> charaComponentDic_ = new Dictionary<eChara, string> ()
		{
				{eChara.Iwan, "CharaIwan"},
				{eChara.Jinbei, "CharaJinbei"},
				{eChara.Hancock, "CharaHancock"},
				{eChara.Crocodile, "CharaCrocodile"},
				{eChara.Marco, "CharaMarco"},
				{eChara.Buggy, "CharaBuggy"},
				{eChara.JinbeiAbility, "CharaJibei_eff"}
		};
		private Dictionary<eEnemy, BossGaugeData> bossGaugeDataDic_ = new Dictionary<eEnemy, BossGaugeData> ();
		/// <summary>
		/// Event.setup() is called in Awake, and only on the first instance.
		/// </summary>
		public PinballEvent Event = new PinballEvent ();
	
		/// <summary>
		/// getSlotLotteryResult looks up its SlotLotteryData component on every call.
		/// </summary>
		public GameObject slotLotteryData;
		[SerializeField]
		private GameObject OtherCharaData;

		private static DataTable instance_;

		/// <summary>
		/// Returns true only for Stage12_1 and Stage12_2. Every other cannon type falls through the
		/// switch and returns false.
		/// </summary>
		public static bool isStage1_2Cannon (eCannon c_type)
		{
				bool isComp = false;
		
				switch (c_type) {
				case DataTable.eCannon.Stage12_1:
				case DataTable.eCannon.Stage12_2:
						isComp = true;
						break;
				}
		
				return isComp;
		}

		/// <summary>
		/// A null instance is only logged: the getter still returns null, for example before the
		/// first Awake or after OnDestroy clears it, so callers must handle that case.
		/// </summary>
		public static DataTable Instance {  
				get {
						if (instance_ == null) {
								Debug.LogWarning ("DataTable instance Null");
						}
						return instance_;
				}
		}

		private void Awake ()
		{
				// Because instance_ is assigned before the bind steps, Instance already returns
				// this object while those steps and the setup calls run. Physics.gravity is
				// global, so this object's Gravity value applies to the whole physics scene.
				if (instance_ == null) {
						instance_ = this;
						this.errorCheck ();
						Physics.gravity = this.Gravity;
						this.bindAbilityTbl ();
						this.bindEnemyTbl ();
						this.bindEnemyDisposeTbl ();
						this.bindObjectTbl ();
						this.bindCannonTbl ();
						this.bindBossDisposeTbl ();
						this.bindBossGaugeTbl ();
						this.bindCharaDisposeTbl ();
						this.OtherCharaData.GetComponent<OtherCharaData> ().bind ();
						this.Event.setup ();
				} else {
						// Destroying the whole GameObject also removes any other components on
						// that duplicate object. Its OnDestroy leaves instance_ unchanged.
						GameObject.Destroy (this.gameObject);
				}
		}

		/// <summary>
		/// Clearing the instance lets a DataTable in a newly loaded scene take over. A duplicate
		/// being destroyed leaves it to the first.
		/// </summary>
		private void OnDestroy ()
		{
				if (instance_ == this) {
						instance_ = null;
				}
		}

		/// <summary>
		/// Every check here only logs a warning. Awake keeps going and binds whatever data is
		/// present.
		/// </summary>
		private void errorCheck ()
		{
				if (EnemyInfos.Length != OTHER_BOSS_ENEMY_MAX) {
						Debug.LogWarning ("Invalid EnemyInfo Length Not equal Enemy Type Max");
				}

				if (SmokeWallPos.Length != SMOKE_WALL_MAX) {
						Debug.LogWarning ("Invalid SmokeWallPos Length Not equal 3");
				}

				if (this.Ball.EventDisposes.Length != EVENT_VISIBLE_BALL_MAX) {
						Debug.LogWarning ("Invalid Ball EventDisposes Length Not equal 2");
				}
		}

		public CharaData getCharaData (eChara chara)
		{
				if (!charaDataDic.ContainsKey (chara)) {
						Debug.LogWarning ("None CharaData : " + chara);
						return null;
				}
				return charaDataDic [chara];
		}

		/// <summary>
		/// Unlike the other keyed getters, this returns null without logging a warning.
		/// </summary>
		public CharaDispose[] getCharaDispose (eCharaPattern pattern)
		{
				if (!charaDisposeDic.ContainsKey (pattern)) {
						return null;
				}
				return charaDisposeDic [pattern];
		}

		/// <summary>
		/// Needs exactly four entries. With any other length, nothing is bound and every
		/// getCharaDispose call returns null. Here a repeated Pattern silently overwrites the
		/// earlier entry instead of being skipped with a warning.
		/// </summary>
		private void bindCharaDisposeTbl ()
		{
				if (CharaDisposes.Length != 4) {
						Debug.LogWarning ("Invalid CharaDisposes Length");
						return;
				}

				for (int i = 0; i < 4; ++i) {
						charaDisposeDic [CharaDisposes [i].Pattern] = CharaDisposes [i].Dispose;
				}
		}

		public string getCharaComponent (eChara type)
		{
				if (!charaComponentDic_.ContainsKey (type)) {
						Debug.LogWarning ("None EnemyType : " + type);
						return string.Empty;
				}
				return charaComponentDic_ [type];
		}

		private void bindAbilityTbl ()
		{
		}

		/// <summary>
		/// For each Type, the first entry wins, and later duplicates are skipped with a warning.
		/// bindObjectTbl, bindBossGaugeTbl and bindCannonTbl follow the same rule.
		/// </summary>
		private void bindEnemyTbl ()
		{
				foreach (EnemyData i in EnemyDatas) {
						if (enemyDataDic_.ContainsKey (i.Type)) {
								Debug.LogWarning ("Already Contains Enemy : " + i.Type);
								continue;
						}
						enemyDataDic_ [i.Type] = i;
				}
		}

		private void bindObjectTbl ()
		{
				foreach (ObjectData i in ObjectDatas) {
						if (objectDataDic_.ContainsKey (i.Type)) {
								Debug.LogWarning ("Already Contains Object : " + i.Type);
								continue;
						}
						objectDataDic_ [i.Type] = i;
				}
		}

		private void bindBossGaugeTbl ()
		{
				foreach (BossGaugeData i in BossGauges) {
						if (bossGaugeDataDic_.ContainsKey (i.Type)) {
								Debug.LogWarning ("Already Contains Boss : " + i.Type);
								continue;
						}
						bossGaugeDataDic_ [i.Type] = i;
				}
		}

		private void bindCannonTbl ()
		{
				foreach (CannonData i in CannonDatas) {
						if (cannonDataDic_.ContainsKey (i.Type)) {
								Debug.LogWarning ("Already Contains Object : " + i.Type);
								continue;
						}
						cannonDataDic_ [i.Type] = i;
				}
		}
	
		/// <summary>
		/// Needs exactly eEnemyPattern.Max (9) entries, otherwise none are bound. Keys come from
		/// each entry's Pattern field, so array order is free. However, a repeated Pattern
		/// overwrites the earlier one and leaves another pattern unbound, and getEnemyDispose then
		/// warns and returns null for it.
		/// </summary>
		private void bindEnemyDisposeTbl ()
		{
				if (EnemyDisposes.Length != (int)eEnemyPattern.Max) {
						Debug.LogWarning ("Invalid EnemyDisposes Length");
						return;
				}
		
				for (int i = 0; i < (int)eEnemyPattern.Max; ++i) {
						enemyDisposeDic_ [EnemyDisposes [i].Pattern] = EnemyDisposes [i].Dispose;
				}
		}

		/// <summary>
		/// Needs exactly eBoss.Num (9) entries, otherwise none are bound.
		/// </summary>
		private void bindBossDisposeTbl ()
		{
				if (BossDisposes.Length != (int)eBoss.Num) {
						Debug.LogWarning ("Invalid BossDisposes Length");
						return;
				}
		
				// i runs from 4 to 12, so index runs from 0 to 8, covering all nine entries. Keys
				// are taken from each entry's EnemyType rather than from i, and a repeated
				// EnemyType overwrites silently.
				for (int i = OTHER_BOSS_ENEMY_MAX; i < (int)eEnemy.Max; ++i) {
						int index = i - OTHER_BOSS_ENEMY_MAX;
						bossDisposeDic_ [BossDisposes [index].EnemyType] = BossDisposes [index].Position;
				}
		}

		public EnemyData getEnemyData (eEnemy enemy)
		{
				if (!enemyDataDic_.ContainsKey (enemy)) {
						Debug.LogWarning ("None EnemyData : " + enemy);
						return null;
				}
				return enemyDataDic_ [enemy];
		}

		public string getEnemyComponent (eEnemy type)
		{
				if (!enemyComponentDic_.ContainsKey (type)) {
						Debug.LogWarning ("None EnemyType : " + type);
						return string.Empty;
				}
				return enemyComponentDic_ [type];
		}

		public EnemyDispose[] getEnemyDispose (eEnemyPattern pattern)
		{
				if (!enemyDisposeDic_.ContainsKey (pattern)) {
						Debug.LogWarning ("None EnemyPattern : " + pattern);
						return null;
				}
				return enemyDisposeDic_ [pattern];
		}

		/// <summary>
		/// An unknown enemy gets Vector2.zero, which cannot be told apart from a real position at
		/// the origin.
		/// </summary>
		public Vector2 getBossDispose (eEnemy enemy)
		{
				if (!bossDisposeDic_.ContainsKey (enemy)) {
						Debug.LogWarning ("None Boss : " + enemy);
						return Vector2.zero;
				}
				return bossDisposeDic_ [enemy];
		}

		public BallData getBall ()
		{
				return Ball;
		}

		/// <summary>
		/// There is no bounds check: a stage value past the end of HoleDatas throws
		/// IndexOutOfRangeException.
		/// </summary>
		public HoleData getHoleData (eStage stage)
		{
				return HoleDatas [(int)stage];
		}

		public CannonData getCannonData (eCannon type)
		{
				if (!cannonDataDic_.ContainsKey (type)) {
						Debug.LogWarning ("None Object : " + type);
						return null;
				}
				return cannonDataDic_ [type];
		}

		public SpeedUpFloor getSFloorData ()
		{
				return SFloorData;
		}

		public PlungerData getPlunger ()
		{
				return Plunger;
		}

		public BossGaugeData getBossGaugeData (eEnemy type)
		{
				if (!bossGaugeDataDic_.ContainsKey (type)) {
						Debug.LogWarning ("None Boss : " + type);
						return null;
				}
				return bossGaugeDataDic_ [type];
		}

		/// <summary>
		/// Scans EnemyInfos linearly and returns Num from the first matching entry. A type with no
		/// entry logs a warning and returns 0.
		/// </summary>
		public int getEnemyMax (eEnemy type)
		{
				foreach (DataTable.EnemyResourceInfo i in EnemyInfos) {
						if (i.EnemyType == type) {
								return i.Num;
						}
				}
		
				Debug.LogWarning ("Invalid Enemy Type : " + type);
		
				return 0;
		}

		public AddBallData getABallData ()
		{
				return ABallData;
		}

		public TransitionData getTransitionData ()
		{
				return Transition;
		}

		public TouchLineData getTouchLine ()
		{
				return TouchLine;
		}

		/// <summary>
		/// Indexed by position, not by StageInfo.Stage, so a stage beyond the array's length throws
		/// IndexOutOfRangeException.
		/// </summary>
		public StageInfo getStageInfo (eStage stage)
		{
				return StageInfos [(int)stage];
		}

		public ObjectData getObjectData (eObject type)
		{
				if (!objectDataDic_.ContainsKey (type)) {
						Debug.LogWarning ("None Object : " + type);
						return null;
				}
				return objectDataDic_ [type];
		}

		public int getRetryNum ()
		{
				return RetryNum;
		}

		/// <summary>
		/// An unknown pattern returns Moria after the warning, so callers get a real boss type
		/// rather than an error value.
		/// </summary>
		public eEnemy getBoss (eEnemyPattern pattern)
		{
				if (!bossPatternDic_.ContainsKey (pattern)) {
						Debug.LogWarning ("None Boss Pattern : " + pattern);
						return eEnemy.Moria;
				}
				return bossPatternDic_ [pattern];
		}

		/// <summary>
		/// A negative or out-of-range index logs a warning and returns Moria. For example, 3 falls
		/// outside the three-entry Marine3 array.
		/// </summary>
		public eEnemy getMarine3 (int index)
		{
				if (index < 0 || index >= Marine3.Length) {
						Debug.LogWarning ("Index Over : " + index);
						return eEnemy.Moria;
				}
				return Marine3 [index];
		}

		/// <summary>
		/// 煙の壁の座標を渡す
		/// </summary>
		/// <param name="index">
		///  相対位置(左から0,1,2)
		/// </param>
		public Vector2 getSmokeWallPos (int index)
		{
				// The index is checked against SMOKE_WALL_MAX, not the array's real length. The
				// Vector3.zero returned on a bad index converts implicitly to a zero Vector2.
				if (index < 0 || index >= SMOKE_WALL_MAX) {
						Debug.LogWarning ("Index Over : " + index);
						return Vector3.zero;
				}
				return SmokeWallPos [index];
		}

		public SlotMarcoData getMarcoData ()
		{
				return SMarcoData;
		}

		/// <summary>
		/// フリッパーの回転情報引き渡し用公開関数
		/// </summary>
		/// <param name="stage">指定ステージ名</param>
		/// <param name="isLeft">
		/// 指定ステージの左右どちらのフリッパーか
		/// </param>
		public FlipperData getFlipperData (string stage, bool isLeft)
		{
				int index = 0;
		
				// Compares only the first eight characters. For example, "Stage_02_Boss" with
				// isLeft false becomes "Stage_02" and gives index 3. A name shorter than eight
				// characters throws ArgumentOutOfRangeException.
				switch (stage.Substring (0, 8)) {
				case "Stage_01":
						if (isLeft) {
								index = 0;
						} else {
								index = 1;
						}
			
						break;
			
				case "Stage_02":
						if (isLeft) {
								index = 2;
						} else {
								index = 3;
						}
			
						break;
			
				case "Stage_03":
						// Stage_03 uses index 4 whether isLeft is true or false, so both of its
						// flippers share one entry, and Flipper needs at least five entries.
						index = 4;
		
						break;
				}

				// An unmatched stage name falls back to index 0, the left Stage_01 flipper,
				// without any warning.
				return Flipper [index];
		}

		public int getLuffyTime ()
		{
				return LuffyTime;
		}

		public int getBallFlashTime ()
		{
				return BallFlashStartTime;
		}

		public int getLifeup ()
		{
				return IwanLifeup;
		}

		public int getSlotDP ()
		{
				return SlotDP;
		}

		public int getHancockDP ()
		{
				return HancockDP;
		}

		public int getCrocodileDP ()
		{
				return CrocodileDP;
		}

		public int getStageReturn ()
		{
				return StageReturn;
		}

		public int getAceTime ()
		{
				return AceTime;
		}

		public int getCrocodileTime ()
		{
				return CrocodileTime;
		}

		public int getBuggyCollision ()
		{
				return BuggyCollision;
		}

		public AkainuEventData getAkainuEventData ()
		{
				return AkainuEvent;
		}

		public eSlotPattern getSlotLotteryResult (bool isHole)
		{
				// Delegates the lottery to the SlotLotteryData component on slotLotteryData,
				// passing isHole through unchanged.
				return this.slotLotteryData.GetComponent<SlotLotteryData> ().getSlotLotteryResult (isHole);
		}
	
		public AkainuExData getAkainuExData ()
		{
				return AkainuData;
		}

		public OtherCharaData getOtherCharaData ()
		{
				// Gets the component afresh on each call. It is the same component whose bind()
				// Awake calls.
				return this.OtherCharaData.GetComponent<OtherCharaData> ();
		}

		public SwitchLampData getLampData (eStage stage)
		{
				// Indexed by the stage's numeric value. A stage beyond LampDatas' length throws
				// IndexOutOfRangeException.
				return LampDatas [(int)stage];
		}
}
