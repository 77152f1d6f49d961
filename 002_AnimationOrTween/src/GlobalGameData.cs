/*
 * Keeps sound options, a saved score, a top-three ranking and trophy states in Unity PlayerPrefs,
 * with copies of the options and flags held in one persistent instance that static methods reach
 * through instance. The first Awake stores that instance and keeps its GameObject across scene
 * loads, so every static method that touches instance needs that Awake to have run first. Start
 * reads the saved options, flags and score into memory. Update polls public reset flags each frame
 * and measures real frame time. Trophies are marked in a static bool array during play, then
 * merged into per-trophy integer keys whose states advance from New to Unregistered to Old.
 */
using UnityEngine;
using System;
using System.Text;

/// <summary>
/// グローバル変数管理.
/// シーンを跨いで保持する必要のあるデータを管理します.
/// </summary>
public class GlobalGameData : MonoBehaviour {
	// ゲーム基本 -->
	/// <summary>
	/// 名前.
	/// </summary>
	public const string Name = "GlobalGameData";

	// スコア/ランキング -->
	/// <summary>
	/// スコアの最大値
	/// </summary>
	public const ulong MaxScore = 9999999999;
	/// <summary>
	/// ランキング最大数.
	/// </summary>
	public const int RankingNumMax = 3;
	// <-- スコア/ランキング -->
	// <-- ゲーム基本 -->

	// プレファレンス定義 -->
	// セーブデータ -->
	/// <summary>
	/// プレファレンス：　ゲーム情報.
	/// </summary>
	public class PrefsScoreData
	{
		/// <summary>
		/// Rank for display; it stays -1 until SaveRanking assigns one, and LoadRanking returns -1
		/// when the key is missing.
		/// </summary>
		public int order;
		public ulong score;
		public System.DateTime time;
		
		public PrefsScoreData()
		{
			order = -1;
			score = 0;
			// Both constructors stamp the current local time; SaveRanking overwrites it again when
			// the entry is inserted.
			time = System.DateTime.Now;
		}
		public PrefsScoreData(ulong score)
		{
			order = -1;
			this.score = score;
			time = System.DateTime.Now;
		}
	}
	// <-- セーブデータ -->

	// オプション-->
	/// <summary>
	/// プレファレンス：　オプションデータ.
	/// </summary>
	[System.Serializable]
	public class OptionData
	{
		public float BGM_Volume = 1.0f;
		public float SE_Volume = 1.0f;
		public bool Sound_Active = true;
	}
	// オプション<--

	/// <summary>
	/// プレファレンス：	トロフィー管理.
	/// </summary>
	private const string PREFS_KEY_TROPHY				= "trophy_";
	/// <summary>
	/// プレファレンス : オプション(サウンド設定)
	/// </summary>
	private const string PREFS_KEY_OPTION_SOUNDACTIVE	= "Option_Sound_Active";
	/// <summary>
	/// プレファレンス : オプション(BGM音量)
	/// </summary>
	private const string PREFS_SOUND_BGM_VOLUME			= "Option_Sound_BGM_Volume";
	/// <summary>
	/// プレファレンス : オプション(SE音量)
	/// </summary>
	private const string PREFS_SOUND_SE_VOLUME			= "Option_Sound_SE_Volume";
	/// <summary>
	/// プレファレンス : 日時情報
	/// </summary>
	private const string DATETIME_FMT					= "yyyy/MM/dd HH:mm:ss";
	/// <summary>
	/// プレファレンス : スコア情報
	/// </summary>
	private const string PREFS_KEY_SCORE_000			= "Score_Score";
	/// <summary>
	/// プレファレンス : 時間情報
	/// </summary>
	private const string PREFS_KEY_SCORE_001			= "Score_Time";
	/// <summary>
	/// プレファレンス : ランキング情報
	/// </summary>
	private const string PREFS_KEY_RANKING_000			= "Ranking_";
	/// <summary>
	/// プレファレンス : 順位情報
	/// </summary>
	private const string PREFS_KEY_RANKING_001			= "_Order";
	/// <summary>
	/// プレファレンス : 得点情報
	/// </summary>
	private const string PREFS_KEY_RANKING_002			= "_Score";
	/// <summary>
	/// プレファレンス : 日時情報
	/// </summary>
	private const string PREFS_KEY_RANKING_003			= "_Time";
	/// <summary>
	/// プレファレンス : スコア送信
	/// </summary>
	private const string PREFS_KEY_SCORE_TRANSMISSON	= "Score_Transmission_Active";
	/// <summary>
	/// プレファレンス : チュートリアル表示
	/// </summary>
	public const string PREFS_TUTORIAL_ACTIVE			= "TutorialActive";
	/// <summary>
	/// プレファレンス : バイブレーション
	/// </summary>
	public const string PREFS_VIBRATION_ACTIVE			= "VibrationActive";
	// プレファレンス定義 <--

	// リセット管理　-->
	/// <summary>
	/// ゲーム情報リセット.
	/// </summary>
	public bool ScoreClear = false;
	/// <summary>
	/// オプション情報リセット.
	/// </summary>
	public bool OptionClear = false;
	// リセット管理　<--
	
	//***** データ保存用変数 *****//
	// オプション情報 -->
	public OptionData Option = new OptionData();
	/// <summary>
	/// In-memory copies of the saved flags; the Load methods pass these as the PlayerPrefs default,
	/// so a missing key keeps the value held here.
	/// </summary>
	public bool TutorialActive = true;
	public bool VibrationActive = true;
	// オプション情報 <--

	public ulong m_Score;

	/// <summary>
	/// Whether score posting is enabled; LoadRankingTransmissionActive fills it in Start.
	/// </summary>
	public bool ScoreTransmission;

	//トロフィー リセット管理　-->
	/// <summary>
	/// トロフィー状態を(インゲーム)リセットするか.
	/// </summary>
	public bool m_ClearTrophyInGame = false;
	/// <summary>
	/// トロフィー状態をリセットするか.
	/// </summary>
	public bool m_ClearTrophyInDevice = false;
	/// <summary>
	/// トロフィー状態のログを表示するか.
	/// </summary>
	public bool m_DispTrophyLog = false;
	//トロフィー リセット管理　<--
	
	//トロフィー情報格納
	private static bool[]	m_achievement				= null;

	public static bool pushResultBtnTitle;

	// トロフィー状態
	public enum TrophyState
	{
		None = 0,		// なし
		New,			// New：本体にトロフィーが登録されていないため、登録可能
		Unregistered,	// Unregistered：本体裏で登録予定中(登録完了していないが、本体登録可能)
		Old,			// Old：本体に登録されている
	}
	// トロフィー種類
	public enum TrophyType
	{
		No_01 = 0,
		No_02,
		No_03,
		No_04,
		No_05,
		No_06,
		No_07,
		No_08,
		No_09,
		No_10,
		No_11,
		No_12,
		No_13,
		No_14,
		No_15,
		No_16,
		No_Max
	}

	// トロフィーログ表示
	private static void DisplogTrophyInfo()
	{
		// インゲーム状態が初期化されているか
		if (null != m_achievement) {
			for(int i = 0; i < m_achievement.Length; i++)
			{
				// Keys are the prefix plus the array index, for example "trophy_3"; a missing key
				// reads as 0, which is None.
				int iTrophyState = PlayerPrefs.GetInt(PREFS_KEY_TROPHY + i, 0);
				Debug.Log ("Trophy : " + ((TrophyType)i).ToString() + " : In-Game[" + m_achievement[i] + "] state[" + ((TrophyState)iTrophyState).ToString() + "]");
			}
		} else {
			// 本体の状態のみ表示
			for(int i = 0; i < (int)TrophyType.No_Max; i++)
			{
				// Without an in-game array, every trophy is reported as not earned in play, and
				// only the saved state is read.
				int iTrophyState = PlayerPrefs.GetInt(PREFS_KEY_TROPHY + i, 0);
				Debug.Log ("Trophy : " + ((TrophyType)i).ToString() + " : In-Game[" + "false" + "] state[" + ((TrophyState)iTrophyState).ToString() + "]");
			}
		}
	}

	//トロフィーを初期化
	private static void InitTrophy()
	{
		// Lazily creates the shared array with one slot per TrophyType before No_Max, so callers
		// that index it go through here first; an existing array is left untouched.
		if (null == m_achievement) {
			//トロフィー数分初期化
			m_achievement = new bool[(int)TrophyType.No_Max];
			for(int i = 0; i < m_achievement.Length; i++)
			{
				m_achievement[i] = false;
			}
		}
	}
	/// <summary>
	/// トロフィー状態(インゲーム)をクリア
	/// </summary>
	public static void ClearTrophyInGame()
	{
		InitTrophy ();
		for(int i = 0; i < m_achievement.Length; i++)
		{
			m_achievement[i] = false;
		}
	}
	/// <summary>
	/// トロフィーを獲得したかどうかをセット(インゲーム)。
	/// </summary>
	public static void SetTrophyInGame(TrophyType tt)
	{
		InitTrophy ();
		// Only marks the trophy in memory; nothing reaches PlayerPrefs until SaveTrophyInGame
		// runs. Passing No_Max, or any value outside the array range, indexes past the array and
		// throws.
		m_achievement[(int)tt] = true;
	}
	/// <summary>
	/// インゲームで獲得したトロフィーをセーブ.
	/// </summary>
	///
	/// <remarks>
	/// トロフィー獲得データを管理.
	/// status 0:獲得なし、1:獲得済.
	/// </remarks>
	public static void SaveTrophyInGame()
	{
		InitTrophy ();
		for(int i = 0; i < m_achievement.Length; i++)
		{
			int iTrophyState = PlayerPrefs.GetInt(PREFS_KEY_TROPHY + i, 0);
			// Slots already holding New, Unregistered or Old keep their state, so a trophy earned
			// once is not downgraded here. Only None and any unknown stored number are replaced:
			// with New if the trophy was earned this session, otherwise with None.
			switch (iTrophyState) {
			case (int)TrophyState.New:
			case (int)TrophyState.Unregistered:
			case (int)TrophyState.Old:
				break;
			case (int)TrophyState.None:
			default:
				// 現トロフィーステータス情報を更新
				iTrophyState = (m_achievement [i] == true) ? (int)TrophyState.New:(int)TrophyState.None;
				break;
			}
			PlayerPrefs.SetInt(PREFS_KEY_TROPHY + i, iTrophyState);
		}
		PlayerPrefs.Save();

		// All keys are written and flushed before logging, so the log shows the merged state.
		DisplogTrophyInfo();
	}

	/// <summary>
	/// トロフィー状態をクリア
	/// </summary>
	public static void ClearTrophy()
	{
		InitTrophy ();
		for(int i = 0; i < m_achievement.Length; i++)
		{
			// Deletes only the saved states and leaves the in-game array as it is, so a later
			// SaveTrophyInGame can mark earned slots New again.
			PlayerPrefs.DeleteKey(PREFS_KEY_TROPHY + i);
		}
		PlayerPrefs.Save();
	}
	/// <summary>
	/// 指定状態のトロフィーがあるかどうかを取得.
	/// </summary>
	public static bool IsTrophyState(TrophyState ts)
	{
		bool bCheck = false;
		// Reads straight from PlayerPrefs rather than from the in-game array; asking for None
		// returns true whenever any trophy key is missing.
		for(int i = 0; i < (int)TrophyType.No_Max; i++)
		{
			int iTrophyState = PlayerPrefs.GetInt(PREFS_KEY_TROPHY + i, 0);
			if( iTrophyState == (int)ts){
				bCheck = true;
			}
		}
		return bCheck;
	}
	/// <summary>
	/// 指定状態のトロフィー本数を取得.
	/// </summary>
	public static int GetTrophyStateNum(TrophyState ts)
	{
		// Counts the slots whose saved state equals ts. With no keys saved, None counts all 16
		// trophies and the other states count zero.
		int iNo = 0;
		for(int i = 0; i < (int)TrophyType.No_Max; i++)
		{
			int iTrophyState = PlayerPrefs.GetInt(PREFS_KEY_TROPHY + i, 0);
			if( iTrophyState == (int)ts){
				iNo++;
			}
		}
		return iNo;
	}

	/// <summary>
	/// NewからUnregistered、UnregisteredからOldへ上書き
	/// </summary>
	public static void ChgTrophyState(TrophyState ts)
	{
		//スコア取得状態のみ上書きする
		for(int i = 0; i < (int)TrophyType.No_Max; i++)
		{
			int iTrophyState = PlayerPrefs.GetInt(PREFS_KEY_TROPHY + i, 0);
			// Promotes one step per call. Asking for Unregistered moves New to Unregistered, and
			// asking for Old moves Unregistered to Old; other targets and other current states
			// change nothing. Calling with Old before Unregistered therefore leaves New trophies
			// at New.
			switch (ts) {
			case TrophyState.Unregistered:
				switch (iTrophyState) {
				case (int)TrophyState.New:
					iTrophyState = (int)ts;
					break;
				default:
					break;
				}
				break;
			case TrophyState.Old:
				switch (iTrophyState) {
				case (int)TrophyState.Unregistered:
					iTrophyState = (int)ts;
					break;
				default:
					break;
				}
				break;
			case TrophyState.New:
			case TrophyState.None:
			default:
				break;
			}
			// Every key is written back, unchanged ones included, so after this call each trophy
			// has an explicit key.
			PlayerPrefs.SetInt(PREFS_KEY_TROPHY + i, iTrophyState);
		}
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// トロフィー状態取得.
	/// </summary>
	public static TrophyState GetTrophyState(TrophyType tt)
	{
		int iTrophyState = PlayerPrefs.GetInt(PREFS_KEY_TROPHY + (int)tt, 0);
		// Clamps stored values into the enum range; for example, 9 becomes Old and -2 becomes
		// None.
		if (iTrophyState < 0) {
			iTrophyState = (int)TrophyState.None;
		} else if (iTrophyState > (int)TrophyState.Old) {
			iTrophyState = (int)TrophyState.Old;
		}
		return (TrophyState)iTrophyState;
	}
	
	/// <summary>
	/// 状態更新.
	/// </summary>
	public static void SetTrophyState(TrophyType tt,TrophyState ts)
	{
		// Sets the state directly, without the one-step order that ChgTrophyState keeps.
		PlayerPrefs.SetInt(PREFS_KEY_TROPHY + (int)tt,(int)ts);
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// オプション : サウンド設定を保存.
	/// </summary>
	public static void SaveOptionSoundActive(bool flag)
	{
		// Updates memory first, then stores 1 or 0 and flushes.
		instance.Option.Sound_Active = flag;
		if (flag == true) {
			PlayerPrefs.SetInt(PREFS_KEY_OPTION_SOUNDACTIVE, 1);
		} else {
			PlayerPrefs.SetInt(PREFS_KEY_OPTION_SOUNDACTIVE, 0);
		}
		PlayerPrefs.Save();
	}
	/// <summary>
	/// オプション : サウンド設定を読込.
	/// </summary>
	public static bool LoadOptionSoundActive()
	{
		// The current in-memory value is the fallback when no key exists; any stored nonzero
		// number reads as true.
		int iTmp = PlayerPrefs.GetInt(PREFS_KEY_OPTION_SOUNDACTIVE,( instance.Option.Sound_Active == true) ? 1 : 0);

		if (iTmp == 0) {
			instance.Option.Sound_Active = false;
		} else {
			instance.Option.Sound_Active = true;
		}

		return instance.Option.Sound_Active;
	}
	/// <summary>
	/// オプション : サウンド設定を取得.
	/// </summary>
	public static bool GetOptionSoundActive()
	{
		return instance.Option.Sound_Active;
	}
	/// <summary>
	/// オプション : サウンド設定をクリア.
	/// </summary>
	public static void ClearOptionSoundActive()
	{
		PlayerPrefs.DeleteKey(PREFS_KEY_OPTION_SOUNDACTIVE);
	}

	/// <summary>
	/// オプション : 保存.
	/// </summary>
	public static void SaveOptionSoundVolume(float bgmVol,float seVol)
	{
		instance.Option.BGM_Volume = bgmVol;
		instance.Option.SE_Volume = seVol;
		PlayerPrefs.SetFloat(PREFS_SOUND_BGM_VOLUME, bgmVol);
		PlayerPrefs.SetFloat(PREFS_SOUND_SE_VOLUME, seVol);
		PlayerPrefs.Save();
	}
	/// <summary>
	/// オプション:　BGM音量 : 読込.
	/// </summary>
	public static float LoadOptionSoundBGMVolume()
	{
		// A missing key keeps the in-memory volume, which starts at 1.0.
		instance.Option.BGM_Volume = PlayerPrefs.GetFloat(PREFS_SOUND_BGM_VOLUME, instance.Option.BGM_Volume);
		return instance.Option.BGM_Volume;
	}
	/// <summary>
	/// オプション:　SE音量 : 読込.
	/// </summary>
	public static float LoadOptionSoundSEVolume()
	{
		instance.Option.SE_Volume = PlayerPrefs.GetFloat(PREFS_SOUND_SE_VOLUME, instance.Option.SE_Volume);
		return instance.Option.SE_Volume;
	}
	/// <summary>
	/// オプション : BGM音量 : 取得.
	/// </summary>
	public static float GetOptionSoundBGMVolume()
	{
		return instance.Option.BGM_Volume;
	}
	/// <summary>
	/// オプション : SE音量 : 取得.
	/// </summary>
	public static float GetOptionSoundSEVolume()
	{
		return instance.Option.SE_Volume;
	}
	/// <summary>
	/// オプション : BGM : クリア.
	/// </summary>
	public static void ClearOptionBGMVolume()
	{
		// These clear methods remove keys without calling PlayerPrefs.Save and without touching
		// the in-memory Option values.
		PlayerPrefs.DeleteKey(PREFS_SOUND_BGM_VOLUME);
	}
	/// <summary>
	/// オプション : SE : クリア.
	/// </summary>
	public static void ClearOptionSEVolume()
	{
		PlayerPrefs.DeleteKey(PREFS_SOUND_SE_VOLUME);
	}
	
	
	/// <summary>
	/// スコアを初期化する.
	/// </summary>
	public static void ClearScore()
	{
		PlayerPrefs.DeleteKey(PREFS_KEY_SCORE_000);
		PlayerPrefs.DeleteKey(PREFS_KEY_SCORE_001);
	}
	
	/// <summary>
	/// スコア保存.
	/// </summary>
	public static void SaveScore(PrefsScoreData score)
	{
		// The score is stored as decimal text because PlayerPrefs has no 64-bit integer type; the
		// time saved is the moment of saving, not score.time.
		PlayerPrefs.SetString(PREFS_KEY_SCORE_000, score.score.ToString());
		PlayerPrefs.SetString(PREFS_KEY_SCORE_001, System.DateTime.Now.ToString(DATETIME_FMT));
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// スコア読込み
	/// </summary>
	public static PrefsScoreData LoadScore()
	{
		PrefsScoreData score = new PrefsScoreData();
		// A missing key gives score 0; stored text that ulong.Parse cannot read makes it throw.
		score.score = ulong.Parse(PlayerPrefs.GetString(PREFS_KEY_SCORE_000, "0"));
		score.time = System.DateTime.Parse(PlayerPrefs.GetString(PREFS_KEY_SCORE_001, "2000/01/01 00:00:00"));

		return score;
	}

	/// <summary>
	/// ランキング保存
	/// </summary>
	public static void SaveRanking(PrefsScoreData score)
	{
		// Works on a copy of all RankingNumMax saved entries, ordered highest first.
		PrefsScoreData[] inScore = new PrefsScoreData[RankingNumMax];
		for (int i = 0; i < RankingNumMax; i++) {
			inScore[i] = LoadRanking(i);
		}

		//入力値より大きくない場合は入力位置を探す
		int index = -1;
		// Walks from the lowest entry upward, shifting each smaller entry down one slot and
		// remembering it as the insertion point. It stops at the first entry greater than or equal
		// to the new score, so a tie ranks behind the older entry. Example: saved 500, 300, 100
		// and a new 400 give index 1 and the table 500, 400, 300, with 100 dropped.
		for (int i = RankingNumMax - 1; i >= 0; i--) {
			if (inScore[i].score >= score.score) {
				break;
			} else {
				index = i;
				if (i + 1 < RankingNumMax) {
					inScore[i + 1] = inScore[i];
				}
			}
		}
		// The new score did not beat the lowest entry, so nothing is written. Because empty slots
		// read as 0, a score of 0 never enters.
		if (index < 0) {
			return;
		}

		//入力位置に値を入力する
		inScore[index] = score;
		// The caller's object itself is placed in the table, so its time is overwritten here.
		inScore[index].time = System.DateTime.Now;
		
		//ソートしてTmpに保存する。内容が同じ場合は同じ順位にする。
		int order = 1;
		// Equal scores share a rank, and the next distinct score skips past them. numAdd counts
		// the entries at the current score and is added to order when the score drops. For
		// example, 500, 500, 300 gets the ranks 1, 1, 3.
		int numAdd = 0;
		ulong prevScore = inScore[0].score;
		
		for (int i = 0; i < RankingNumMax; i++) {
			if (inScore[i].score < prevScore) {
				order += numAdd;
				numAdd = 0;
			}
			numAdd++;
			
			inScore[i].order = order;
			prevScore = inScore[i].score;
			
		}
		//Prefsに保存する
		for (int i = 0; i < RankingNumMax; i++) {
			// Keys combine the prefix, the slot index and the field name, for example
			// "Ranking_0_Score"; slot 0 holds the highest score.
			PlayerPrefs.SetInt(PREFS_KEY_RANKING_000 + i + PREFS_KEY_RANKING_001, inScore[i].order);
			PlayerPrefs.SetString(PREFS_KEY_RANKING_000 + i + PREFS_KEY_RANKING_002, inScore[i].score.ToString());
			PlayerPrefs.SetString(PREFS_KEY_RANKING_000 + i + PREFS_KEY_RANKING_003, inScore[i].time.ToString(DATETIME_FMT));
			Debug.Log ("Score : " + inScore[i].score.ToString ());
		}
	}

	/// <summary>
	/// ランキング初期化
	/// </summary>
	public static void ClearRanking()
	{
		for (int i = 0; i < RankingNumMax; i++) {
			PlayerPrefs.DeleteKey(PREFS_KEY_RANKING_000 + i + PREFS_KEY_RANKING_001);
			PlayerPrefs.DeleteKey(PREFS_KEY_RANKING_000 + i + PREFS_KEY_RANKING_002);
			PlayerPrefs.DeleteKey(PREFS_KEY_RANKING_000 + i + PREFS_KEY_RANKING_003);
		}
	}

	/// <summary>
	/// ランキング読込み
	/// </summary>
	public static PrefsScoreData LoadRanking(int index)
	{
		PrefsScoreData score = new PrefsScoreData();
		// Reads the given slot; missing keys give order -1 and score 0.
		score.order = PlayerPrefs.GetInt(PREFS_KEY_RANKING_000 + index + PREFS_KEY_RANKING_001, -1);
		score.score = ulong.Parse(PlayerPrefs.GetString(PREFS_KEY_RANKING_000 + index + PREFS_KEY_RANKING_002, "0"));
		score.time = System.DateTime.Parse(PlayerPrefs.GetString(PREFS_KEY_RANKING_000 + index + PREFS_KEY_RANKING_003, "2000/01/01 00:00:00"));

		return score;
	}


	/// <summary>
	/// スコア投稿 : 端末の設定を保存.
	/// </summary>
	public static void SaveRankingTransmissionActive(bool flag)
	{
		instance.ScoreTransmission = flag;
		if (flag == true) {
			PlayerPrefs.SetInt(PREFS_KEY_SCORE_TRANSMISSON, 1);
		} else {
			PlayerPrefs.SetInt(PREFS_KEY_SCORE_TRANSMISSON, 0);
		}
		PlayerPrefs.Save();
	}
	/// <summary>
	/// スコア投稿 : 端末の設定を読込.
	/// </summary>
	public static bool LoadRankingTransmissionActive()
	{
		// As with the sound flag, a missing key keeps ScoreTransmission's current value, which is
		// false unless it was set earlier.
		int iTmp = PlayerPrefs.GetInt(PREFS_KEY_SCORE_TRANSMISSON,(instance.ScoreTransmission == true) ? 1 : 0);
		
		if (iTmp == 0) {
			instance.ScoreTransmission = false;
		} else {
			instance.ScoreTransmission = true;
		}
		
		return instance.ScoreTransmission;
	}


	/// <summary>
	/// チュートリアルフラグセーブ
	/// </summary>
	public static void SaveTutorialFlag(bool flag)
	{
		// The tutorial and vibration flags follow the same pattern: the field is set, 1 or 0 is
		// stored, and the change is flushed.
		instance.TutorialActive = flag;
		Debug.Log ("Flag  " + flag);
		if (flag == true) {
			PlayerPrefs.SetInt(PREFS_TUTORIAL_ACTIVE, 1);
		} else {
			PlayerPrefs.SetInt(PREFS_TUTORIAL_ACTIVE, 0);
		}
		PlayerPrefs.Save();
	}
	/// <summary>
	/// チュートリアルフラグ読込
	/// </summary>
	public static bool LoadTutorialFlag()
	{
		int iTmp = PlayerPrefs.GetInt(PREFS_TUTORIAL_ACTIVE,(instance.TutorialActive == true) ? 1 : 0);
		
		if (iTmp == 0) {
			instance.TutorialActive = false;
		} else {
			instance.TutorialActive = true;
		}
		
		return instance.TutorialActive;
	}


	public static void SaveVibrationFlag(bool flag)
	{
		instance.VibrationActive = flag;
		Debug.Log ("Flag  " + flag);
		if (flag == true) {
			PlayerPrefs.SetInt(PREFS_VIBRATION_ACTIVE, 1);
		} else {
			PlayerPrefs.SetInt(PREFS_VIBRATION_ACTIVE, 0);
		}
		PlayerPrefs.Save();
	}

	public static bool LoadVibrationFlag()
	{
		int iTmp = PlayerPrefs.GetInt(PREFS_VIBRATION_ACTIVE,(instance.VibrationActive == true) ? 1 : 0);
		
		if (iTmp == 0) {
			instance.VibrationActive = false;
		} else {
			instance.VibrationActive = true;
		}
		
		return instance.VibrationActive;
	}


	/// <summary>
	/// Assigned only in Awake, and only while still null; static methods that use it throw a
	/// NullReferenceException if none has been set.
	/// </summary>
	public static GlobalGameData instance
	{
		get;
		protected set;
	}

	/// <summary>
	/// ゲーム情報を初期化.
	/// </summary>
	public void Init()
	{
		// Clears the request flag and resets the score and the ranking both in memory and in
		// PlayerPrefs, so later LoadRanking calls return score 0.
		ScoreClear = false;
		
		//データの初期化
		m_Score = 0;
		
		// スコア情報を削除
		GlobalGameData.ClearScore();
		// ランキング情報を削除
		GlobalGameData.ClearRanking();
	}

	/// <summary>
	/// オプション情報を初期化.
	/// </summary>
	public void ClearOption()
	{
		// Removes the saved sound options; the values held in Option remain, so the Load methods
		// fall back to them.
		OptionClear = false;

		//データの初期化
		GlobalGameData.ClearOptionSoundActive();
		GlobalGameData.ClearOptionBGMVolume();
		GlobalGameData.ClearOptionSEVolume();
	}
	private void Awake()
	{
		// Only the first instance becomes the shared one and is kept across scene loads.
		if ( instance == null ) {
			DontDestroyOnLoad( gameObject );
			instance = this;
		}
		
		// 乱数をランダムで初期化
		UnityEngine.Random.seed = (int)(Time.realtimeSinceStartup * 255) & 0xffff;

		AwakeTimeMeasure();

		// Requests 60 frames per second for the whole application.
		Application.targetFrameRate = 60;
	}

	/// <summary>
	/// Loads the saved options and flags into this instance. The vibration flag is not read here,
	/// so VibrationActive keeps its field value until LoadVibrationFlag is called.
	/// </summary>
	void Start () {
		LoadOptionSoundBGMVolume();
		LoadOptionSoundSEVolume();
		LoadOptionSoundActive();
		LoadTutorialFlag();

		//スコアを取得
		m_Score = GlobalGameData.LoadScore ().score;
		
		//ランキングを取得
		for (int i = 1; i <= RankingNumMax; i++) {
			GlobalGameData.PrefsScoreData ranking = GlobalGameData.LoadRanking(i);
		}
		GlobalGameData.LoadRankingTransmissionActive();

		//時間計測開始
		StartTimeMeasure();
	}
	
	/// <summary>
	/// Each frame first measures elapsed time, then handles any reset requested through the public
	/// flags. Init and ClearOption clear their own flags, and the trophy flags are cleared after
	/// their action, so each request runs once.
	/// </summary>
	void Update () {
		//時間計測更新
		UpdateTimeMeasure();

		//スコアがリセットされていた場合
		if (ScoreClear)
		{
			Init();
		}

		//オプション設定がリセットされていた場合
		if (OptionClear)
		{
			ClearOption();
		}
		//トロフィー状態のインゲームリセットチェック
		if(m_ClearTrophyInGame)
		{
			GlobalGameData.ClearTrophyInGame();
			m_ClearTrophyInGame = false;
		}
		//トロフィー状態のリセットチェック
		if(m_ClearTrophyInDevice)
		{
			ClearTrophy();
			m_ClearTrophyInDevice = false;
		}
		if(m_DispTrophyLog)
		{
			DisplogTrophyInfo ();
			m_DispTrophyLog = false;
		}
	}

	/// <summary>
	/// 前回経過時間退避用.
	/// </summary>
	private float m_deltaTime;
	/// <summary>
	/// 起動時間
	/// </summary>
	private float m_oldTime;
	/// <summary>
	/// Real seconds between the last two time readings, not affected by Time.timeScale; it is 0
	/// from Awake until the first Update.
	/// </summary>
	public float deltaTime
	{
		get { return m_deltaTime; }
		protected set { m_deltaTime = value; }
	}

	/// <summary>
	/// 起動時間リセット
	/// </summary>
	private void AwakeTimeMeasure()
	{
		m_deltaTime = 0.0f;
	}

	/// <summary>
	/// 起動時間セット
	/// </summary>
	private void StartTimeMeasure()
	{
		//起動時間計測開始
		m_deltaTime = 0.0f;
		// Baseline for the first interval measured in Update.
		m_oldTime = Time.realtimeSinceStartup;
	}
	/// <summary>
	/// 経過時間を求める.
	/// </summary>
	private void UpdateTimeMeasure()
	{
		// For example, a previous reading of 10.000 and a current one of 10.016 give 0.016; a
		// negative result is clamped to 0.
		m_deltaTime = Time.realtimeSinceStartup - m_oldTime;
		if (m_deltaTime < 0.0f) {
			m_deltaTime = 0.0f;
		}
		m_oldTime = Time.realtimeSinceStartup;
	}
}
