/*
 * Plays a fixed set of background tracks, each on its own child AudioSource, and runs per-track
 * fade-in, fade-out and restart-from-sample behavior every frame. Awake builds one AudioSource per
 * m_BGMInfo entry plus parallel arrays of flags, fade timers and volumes that all share that
 * index, and Start resets the same state again. PlayBGM, PauseBGM and StopBGM only set flags,
 * timers and volumes, and Update turns those into volume changes each frame, sample restarts and
 * the final Stop of a fade-out. The static S-methods forward to the last instance that ran Awake
 * and do nothing when there is none.
 */
using UnityEngine;

public class BGMController : MonoBehaviour
{
	[System.Serializable]
	public class BGMInfo
	{
		public AudioClip	BGMClip;	//BGMのオーディオクリップ
		public float		BGMVolume;	//BGMのフェードボリューム
		public bool			BGMLoop;	//BGMの自動維持
		/// <summary>
		/// When not 0, the track is never looped by the AudioSource; Update instead jumps back to
		/// this sample offset near the clip end.
		/// </summary>
		public int			BGMSample;	//BGMの再スタート地点
	}
			
	public BGMInfo[]	m_BGMInfo;		//BGM音万情報構造体配列
	
	private AudioSource[] BGMSource;	//BGM再生用AudioSourceの参照
	private bool[]		BGMPlayFlag;	//再生中フラグ

	private bool[]		BGMPauseFlag;	//一時停止フラグ

	/// <summary>
	/// Remaining fade time in milliseconds: positive for a fade-in counting down to 0, negative for
	/// a fade-out counting up to 0.
	/// </summary>
	private int[]		BGMFadeTime;	//BGMのフェード時間
	/// <summary>
	/// Signed total fade length in milliseconds, 0 when no fade runs; its sign decides fade-in or
	/// fade-out in Update.
	/// </summary>
	private int[]		BGMFadeTimeMax;	//BGMのフェード最大時間
	private float[]		BGMFadeVolume;	//BGMのフェードボリューム
	/// <summary>
	/// Set by Awake to the latest instance; the static wrappers call through it.
	/// </summary>
	private static BGMController m_this = null;

	private AudioSource CreateAudioSource(AudioClip clip)
	{
		GameObject audioObj = new GameObject("audio_bgm");
		audioObj.transform.parent = transform;
		audioObj.transform.localPosition = Vector3.zero;
		audioObj.transform.localRotation = Quaternion.identity;

		audioObj.AddComponent(typeof(AudioSource));

		AudioSource audio = audioObj.audio;
		audio.playOnAwake	= false;
		audio.clip			= clip;
		
		return audio;
	}

	void Awake()
	{
		int count = m_BGMInfo.Length;

		BGMSource		= new AudioSource[count];
		BGMPlayFlag		= new bool[count];
		BGMPauseFlag	= new bool[count];
		BGMFadeTime		= new int[count];
		BGMFadeTimeMax	= new int[count];
		BGMFadeVolume	= new float[count];

		for(int i = 0; i < count; ++i)
		{
			//Controllerの子にAudioSourceを作成
			BGMSource[i] = CreateAudioSource(m_BGMInfo[i].BGMClip);
			
			//BGMの再生設定を読み込み
			if(m_BGMInfo[i].BGMSample == 0)
			{
				//ループ情報を読み込む
				BGMSource[i].loop = m_BGMInfo[i].BGMLoop;
			}
			else
			{
				//サンプル再生の場合、ループはなし
				BGMSource[i].loop = false;
			}
			BGMSource[i].Stop();
			BGMSource[i].volume = GlobalGameData.LoadOptionSoundBGMVolume();
			

			BGMFadeVolume[i]	= m_BGMInfo[i].BGMVolume;
			BGMPlayFlag[i]		= false;
			BGMPauseFlag[i]		= false;
			BGMFadeTime[i]		= 0;
			BGMFadeTimeMax[i]	= 0;
		}

		m_this = this;
	}
	
	void Start()
	{
		int count = m_BGMInfo.Length;
		
		//BGMAudioSourceの設定を読み込む
		for(int i = 0; i < count; ++i)
		{
			//BGMの再生設定を読み込み
			if(m_BGMInfo[i].BGMSample == 0)
			{
				//ループ情報を読み込む
				BGMSource[i].loop = m_BGMInfo[i].BGMLoop;
			}
			else
			{
				//サンプル再生の場合、ループはなし
				BGMSource[i].loop = false;
			}
			BGMSource[i].volume = GlobalGameData.GetOptionSoundBGMVolume();
			BGMSource[i].Stop();
			


			BGMFadeVolume[i]	= m_BGMInfo[i].BGMVolume;
			BGMPlayFlag[i]		= false;
			BGMPauseFlag[i]		= false;
			BGMFadeTime[i]		= 0;
			BGMFadeTimeMax[i]	= 0;
		}
	}
	
	void Update ()
	{
		float option_volume = GlobalGameData.GetOptionSoundBGMVolume();
		for(int ii = BGMSource.Length, i = 0; i < ii; ++i)
		{
			BGMInfo bi = m_BGMInfo[i];
			AudioSource bs = BGMSource[i];

			//音声が未登録の場合は飛ばす
			if(bs == null) continue;
			
			//再生しておらず、一時停止中の場合は飛ばす
			if(bs.isPlaying == false && BGMPauseFlag[i])
				continue;
			
			//再生フラグが立っている場合
			if(BGMPlayFlag[i])
			{
				//フレーズのみ再生中断から維持再生
				if(bs.isPlaying == false && bs.time <= 0 && bs.timeSamples <= 0)
				{
					// Only a track with a restart sample that should keep playing is restarted
					// here: its AudioSource loop was set false, so once it ends it is started
					// again from BGMSample with a half-second fade-in.
					if(bi.BGMSample != 0 && bs.loop == false && bi.BGMLoop)
					{
						bs.timeSamples = bi.BGMSample;
						PlayBGM(i, 0.5f);
						continue;
					}
				}
				//フレーズのみ一定時間経過後の再生処理
				else if(bs.isPlaying && bs.time > bi.BGMClip.length - 1 && bi.BGMSample != 0 && bs.loop == false && bi.BGMLoop)
				{
					// Within the final second, go back to the restart sample.
					bs.timeSamples = bi.BGMSample;
					// Skipping the rest leaves this frame's volume unchanged.
					continue;
				}
			}
			
			//再生していない場合は飛ばす
			if(bs.isPlaying == false)
				continue;
			
			//フェードタイムを継続している場合
			if(BGMFadeTimeMax[i] != 0)
			{
				//負時は増加
				if(BGMFadeTime[i] < 0)
				{
					// Time.deltaTime is in seconds, so times 1000 gives milliseconds; a 1 s
					// fade-out starts at -1000 and, at about 16 ms a frame, reaches 0 after
					// roughly 63 frames.
					BGMFadeTime[i] += (int)(Time.deltaTime*1000);
					//正になったら終了値
					if(BGMFadeTime[i] >= 0) BGMFadeTime[i] = 0;
				}
				//正時は減算
				else
				{
					BGMFadeTime[i] -= (int)(Time.deltaTime*1000);
					//負になったら終了値
					if(BGMFadeTime[i] <= 0) BGMFadeTime[i] =0;
				}
				
				//フェードを完了していた場合の処理
				if(BGMFadeTime[i] == 0)
				{
					//フェードアウト処理時は再生停止
					if(BGMFadeTimeMax[i] < 0)
					{
						// A zero fade time makes StopBGM stop the source at once and clear all
						// flags and fade state.
						StopBGM(i, 0);
					}
					//フェードイン処理は小細工なしの通常再生
					else
					{
						bs.volume = BGMFadeVolume[i] * option_volume;
					}
				}
				else
				{
					//何％フェードしているか
					float per = (float)BGMFadeTime[i] / (float)BGMFadeTimeMax[i];
					// per is the share of the fade still left: a fade-out at -250 of -1000 gives
					// 0.25 and plays at a quarter volume, while a fade-in with 250 of 1000 left
					// plays at 1 - 0.25 = 0.75.
					if(per < 0) per = -per;
					//負の場合はフェードアウト処理
					if(BGMFadeTime[i] < 0)
					{
						bs.volume = BGMFadeVolume[i] * per * option_volume;
					}
					//正の場合はフェードイン処理
					else
					{
						bs.volume = BGMFadeVolume[i] * (1.0f - per) * option_volume;
					}
				}
			}
			//フェード処理をしていない場合は通常通りの音量設定
			else
			{
				// Applying option_volume every frame makes changes to the BGM option take effect
				// at once on playing tracks.
				bs.volume = BGMFadeVolume[i] * option_volume;
			}
		}
	}
	
	public void PlayBGM(int bgmIndex, float fadeTime)
	{
		PlayBGM(bgmIndex, 0, fadeTime);
	}
	
	private void PlayBGM(int bgmIndex, int delay, float fadeTime)
	{
		if(bgmIndex >= BGMSource.Length) return;
		
		if(BGMSource[bgmIndex] == null) return;

		// -1 means no volume was chosen, which is the case when resuming from pause, so the source
		// keeps its current volume after Play.
		float playVolume = -1.0f;
		//一時停止からの再開でないならフェード・ボリューム設定
		if(BGMPauseFlag[bgmIndex] == false)
		{
			//フェード時間が0以下ならば瞬時の音量設定
			if(fadeTime <= 0)
			{
				BGMFadeVolume[bgmIndex]		= m_BGMInfo[bgmIndex].BGMVolume;
				BGMSource[bgmIndex].volume	= m_BGMInfo[bgmIndex].BGMVolume;
				playVolume = m_BGMInfo[bgmIndex].BGMVolume;
				BGMFadeTime[bgmIndex]		= 0;
				BGMFadeTimeMax[bgmIndex]	= 0;
			}
			//最大値がそれ以上ならフェードを計算
			else
			{
				BGMFadeVolume[bgmIndex]		= m_BGMInfo[bgmIndex].BGMVolume;
				BGMSource[bgmIndex].volume	= 0;
				playVolume = 0;
				// For example, fadeTime 2.0 gives 2000; Update counts BGMFadeTime from 2000 down
				// to 0 while the volume rises from 0 to BGMFadeVolume.
				BGMFadeTimeMax[bgmIndex]	=(int)(fadeTime*1000);
				BGMFadeTime[bgmIndex]		= BGMFadeTimeMax[bgmIndex];
			}
		}
		
		

		BGMPlayFlag[bgmIndex]  = true;
		BGMPauseFlag[bgmIndex] = false;
		
		if(delay == 0)
		{
			BGMSource[bgmIndex].Play();
		}
		else
		{
			BGMSource[bgmIndex].Play((ulong)delay);
		}

		if(playVolume >= 0.0f)
		{
			BGMSource[bgmIndex].volume = playVolume;
		}
	}
	
	public bool IsPlayBGM(int bgmIndex)
	{
		if(bgmIndex >= BGMSource.Length) return false;
		
		if(BGMSource[bgmIndex] == null) return false;
		
		return BGMSource[bgmIndex].isPlaying;
	}
	
	public void PauseBGM(int bgmIndex)
	{
		//オーバーインデックスは判定を除外する
		if(bgmIndex >= BGMSource.Length) return;
		
		//AudioClipが読み込まれていないものは判定を除外する
		if(BGMSource[bgmIndex] == null) return;
		
		//フラグを立てて再生中断
		BGMPauseFlag[bgmIndex] = true;
		// The pause flag makes Update skip this track while it is not playing, and makes the next
		// PlayBGM resume without resetting the volume or fade.
		BGMSource[bgmIndex].Pause();
	}
	
	public bool IsPauseBGM(int bgmIndex)
	{
		//オーバーインデックスは判定を除外する
		if(bgmIndex >= BGMSource.Length) return false;
		
		//AudioClipが読み込まれていないものは判定を除外する
		if(BGMSource[bgmIndex] == null) return false;
		
		//再生中の場合は一時停止状態ではない（停止という概念はないので無視）
		if(BGMSource[bgmIndex].isPlaying) return false;
		
		//ポーズフラグの返却
		return BGMPauseFlag[bgmIndex];
	}
	
	//FadeOut有り終了
	public void StopBGM(int bgmIndex, float fadeTime)
	{
		//オーバーインデックスは判定を除外する
		if(bgmIndex >= BGMSource.Length) return;
		
		//AudioClipが読み込まれていないものは判定を除外する
		if(BGMSource[bgmIndex] == null) return;
		
		// A paused track stops at once even with a fade time, since Update never runs fades for a
		// source that is not playing.
		if(fadeTime <= 0 || BGMPauseFlag[bgmIndex])
		{
			//フラグもトラックの移動（演奏停止）も初期化
			BGMFadeVolume[bgmIndex]		= 0.0f;
			BGMSource[bgmIndex].volume	= 0.0f;
			BGMFadeTime[bgmIndex]		= 0;
			BGMFadeTimeMax[bgmIndex]	= 0;
			BGMPauseFlag[bgmIndex]		= false;
			BGMPlayFlag[bgmIndex]		= false;
			BGMSource[bgmIndex].Stop();
		}
		//指定時間がある場合は、フェードアウト方式に移行
		else
		{
			//フェードタイムの最大値を設定、負の数で停止時間
			BGMFadeTimeMax[bgmIndex]	= -(int)(fadeTime*1000);
			BGMFadeTime[bgmIndex]		= BGMFadeTimeMax[bgmIndex];
		}
	}
	
	/***************************************************/
	/*****           static メソッド               *****/
	/***************************************************/
	
	//BGMを再生する
	public static void SPlayBGM(int bgmIndex, float fadeTime)
	{
		// Calls made before any instance has run Awake are ignored.
		if(m_this == null) return;
		m_this.PlayBGM(bgmIndex, fadeTime);
	}
	
	//BGM再生を完了したか、止まっているか見る
	public static bool SIsPlayBGM(int bgmIndex)
	{
		if(m_this == null) return false;
		
		return m_this.IsPlayBGM(bgmIndex);
	}
	
	//BGMを一時停止にする
	public static void SPauseBGM(int bgmIndex)
	{
		if(m_this == null) return;
		
		m_this.PauseBGM(bgmIndex);
	}
	
	//BGMを一時停止しているか見る
	public static bool SIsPauseBGM(int bgmIndex)
	{
		if(m_this == null) return false;
		
		return m_this.IsPauseBGM(bgmIndex);
	}
	
	//BGMを停止する
	public static void SStopBGM(int bgmIndex, float fadeTime)
	{
		if(m_this == null) return;
		
		m_this.StopBGM(bgmIndex, fadeTime);
	}
	
	
}
