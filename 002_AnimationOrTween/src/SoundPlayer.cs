/*
 * Plays BGM and SE through a fixed pool of AudioSource components that the first instance adds to
 * its own GameObject in Awake: two BGM channels and eSEAudio.Max SE channels. The channels live in
 * static arrays, and each one records its volume cap and pause state. SE clips come from the
 * inspector SEList and go into a static dictionary, while BGM clips arrive through setBGM as
 * BGMResource objects. playBGM and playSE choose a channel, falling back to an idle one when the
 * requested channel is busy, then apply the volume cap and can fade through updateFade. The stop
 * overloads fade first and then stop or pause, running their coroutines on EventPlayer.Instance.
 * Start must have run first, because until then every cap is 0, and playSE sets the volume to that
 * cap.
 */
using UnityEngine;

using System.Collections;

using System.Collections.Generic;



/// <summary>

/// サウンドプレイヤー

/// 

/// 以下の仕様となる

/// * アプリ起動時に、利用するSoundAsssetをAudioClipとして、Loadしておく

/// * 同時に、BGM用、SE用のAudioSourceを作っておき、ソース自体を入れ替える

/// * これらの機能は、SE用クラス、BGM用クラスを作る必要はなく、このクラスでラップでき、

///   上記を吸収することが出来る

/// </summary>

public class SoundPlayer : MonoBehaviour {

	

	/// <summary>
	/// Copied into seDic_ in Awake; a later entry with the same SoundType overwrites an earlier
	/// one, because the dictionary indexer replaces the value.
	/// </summary>
	public SEConfig[]	SEList;

	

	/// <summary>

	/// 複数のAudioSourceをもつための、情報格納管理用構造体

	/// </summary>

	private struct AudioSourceConfig {

		public AudioSource source;

		/// <summary>
		/// Volume cap for this channel; every volume this class sets is clamped to it.
		/// </summary>
		public float userVolMax;

		/// <summary>
		/// Set by stopBGMAudio/stopSEAudio on pause; a later play of the same type on that channel
		/// resumes from where it stopped instead of loading the clip again.
		/// </summary>
		public bool isPause;

	};

	

	/// <summary>
	/// Pairs a BGM channel with the type last loaded into it; playBGM compares this type to decide
	/// whether a paused channel can resume.
	/// </summary>
	private struct BGMAudioInfo

	{

		public AudioSourceConfig config;

		public eBGM	      playBGM;

	}

	

	private struct SEAudioInfo

	{

		public AudioSourceConfig config;

		public eSE	  playSE;

	}

	

	/// <summary>
	/// Becomes true at the end of Start, once every channel has its cap and starting volume.
	/// </summary>
	private bool bStarted_ = false;

	/// <summary>
	/// getPlayingBGMType returns this only while some BGM channel is playing; with two channels, it
	/// holds whichever type was requested last.
	/// </summary>
	private eBGM lastPlayingBGM = eBGM.Invalid;

	

	/// <summary>
	/// Scratch list of channel indices gathered by stop(eAudio, ...); it is cleared near the start
	/// of each call.
	/// </summary>
	private List<int>	plyingIndexList_ = new List<int>();

	

	// staticはクラスが共有するもの、つまり単体のスクリプトだけで共有する物でなく、このクラスで生成されたインスタンスたちが共有する物になる

	// サウンドプレイヤーはアプリで一つだけで、これ以上インスタンスを所持していない　という前提で共有は簡易コード化の試みとして利用する

	#region member_value

	// インスタンス

	private static SoundPlayer	instance = null ;

	

	/// <summary>
	/// Indexed directly by eSEAudio values cast to int, as playSE and SESetting do.
	/// </summary>
	private static SEAudioInfo[]	SEAudios_ = new SEAudioInfo[(int)eSEAudio.Max] ;

	/// <summary>
	/// Several loops use the literal 2 in place of this length, so both must change together.
	/// </summary>
	private static BGMAudioInfo[]	BGMAudios_ = new BGMAudioInfo[2];

	// AudioClipのテーブルも別に単体のスクリプトだけで共有する物でなく、このクラスで生成されたインスタンスたちが共有する物になる

	//  ※このSoundPlayerが1つに特定された場合のシンプルな高速動作への試み

	private static Dictionary<eSE, AudioClip> seDic_ = new Dictionary<eSE, AudioClip>();

	/// <summary>
	/// Stores the BGMResource component, not its clip, so a resource whose GameObject was destroyed
	/// compares equal to null here, which cleanupDictionary checks for.
	/// </summary>
	private static Dictionary<eBGM, BGMResource> bgmDic_ = new Dictionary<eBGM, BGMResource>();

	

	

	public bool	isStarted()

	{

		return	bStarted_;

	}

	#endregion

	

	/// <summary>
	/// Logs an error when no SoundPlayer has run Awake yet, but still returns null in that case.
	/// </summary>
	public static SoundPlayer Instance

	{

		get

		{

			if( instance == null )

			{

				Debug.LogError("SoundPlayer instance Null");

			}

	

			return instance;

		}

	}

	

	/// <summary>

	/// Awakeは個人的にはインスタンス生成時に初期化が必要な物を積んでいく場所

	/// </summary>

	void	Awake()

	{

		// Only the first instance becomes the singleton and creates AudioSources; a later instance
		// only logs an error, yet the loop below still merges its own SEList into the shared
		// seDic_.
		if( instance == null )

		{

			// アプリ初回

			// インスタンスが作られていなければ＝nullならインスタンスを生成

			// ※static参照先は、staticフィールドに限られるので、instance = this; は、staticフィールドにアクセスしている

			instance = this ;

			

			// 指定個数数分のAudioClipを再生出来るAudioSourceを現在追加したアプリ用可変長オブジェクトに作成

			// AddComponentは追加したアドレスを返してくれるのでそれを保持しておくことで、多対応としてます

			for( int i = 0 ; i < (int)eSEAudio.Max ; i++ )

			{

				// AddComponent returns the new source, and this stored reference is the only way
				// the class reaches the channel later.
				SEAudios_[i].config.source = this.gameObject.AddComponent<AudioSource>() ;

				// With playOnAwake off, a new source stays silent until playBGM or playSE gives it
				// a clip.
				SEAudios_[i].config.source.playOnAwake = false ;

				SEAudios_[i].config.isPause = false ;

			}

			for( int i = 0 ; i < 2 ; i++ )

			{

				BGMAudios_[i].config.source = this.gameObject.AddComponent<AudioSource>() ;

				BGMAudios_[i].config.source.playOnAwake = false ;

				BGMAudios_[i].config.isPause = false ;

			}

		}

		else

		{

			Debug.LogError( "Not Support Multi Scene " );

		}

		

		// このシーン内でのAudioClipを保持しておくテーブルにも追加

		for( int i = 0 ; i < SEList.Length ; i++ )

		{

			seDic_[SEList[i].SoundType] = SEList[i].Clip;

		}

	}

	

	/// <summary>

	/// Startは初回アプリ時間だけを考えた場合にScene内の初期を行うので、シーン用データ

	/// 変数という、1回だけ初期化しておく物に利用

	/// </summary>

	void Start()

	{

		// 初期音量を決める

		for( int i = 0 ; i < SEAudios_.Length ; i++ )

		{

			// Every SE channel starts at userVolMax 1.
			SEAudios_[i].config.userVolMax = 1f ;

			SEAudios_[i].config.source.volume = 1f ;

		}

			for( int i = 0 ; i < 2 ; i++ )

		{

			BGMAudios_[i].config.userVolMax = 1f ;

			BGMAudios_[i].config.source.volume = 1f ;

		}

		

		bStarted_ = true ;

	}

	

	#region private_method

	// デストロイによりnullになる参照を一掃

	public void cleanupDictionary()

	{

		// Keys are collected first and removed afterwards, because removing from a Dictionary
		// while enumerating its Keys throws.
		var removeKeyList = new List<BGMResource>();

		foreach(var key in bgmDic_.Keys)

		{

			if(bgmDic_[key] == null)

			{

				removeKeyList.Add(bgmDic_[key]);

			}

		}

		foreach(var key in removeKeyList)

		{

			bgmDic_.Remove(key.BGM.SoundType);

		}

	}	

	// BGMを再生前に、BGM Resourceを使って、データを渡しておく

	public void setBGM(ref BGMResource res)

	{

		// Prunes entries whose resource object has been destroyed, so that type can be registered
		// again.
		cleanupDictionary();

		

		// The first registration of a type wins. A later resource with a different clip has its
		// GameObject destroyed; one with the same clip is neither stored nor destroyed.
		if(bgmDic_.ContainsKey(res.BGM.SoundType) == false)

		{

			Debug.Log("Regist BGM = " + res.BGM.SoundType);

			bgmDic_[res.BGM.SoundType] = res;

		}

		else if(bgmDic_[res.BGM.SoundType].BGM.Clip != res.BGM.Clip)

		{

			Debug.LogWarning("Already Registed !!!! Destroy " + res.gameObject.name);

			Destroy(res.gameObject);

		}

	}

	

	/// <summary>

	/// FadeAudioPlay

	/// </summary>

	/// <returns>The fade audio play.</returns>

	/// <param name="source">Source.</param>

	/// <param name="volume">Volume.</param>

	/// <param name="time">Time.</param>

	private IEnumerator updateFade(AudioSource source, float volume, float time)

	{

		// Moves the volume linearly from its current value to the target over time seconds of
		// Time.time, one step per frame, then sets the exact target. For example, fading from 1 to
		// 0 over 2 s gives 0.75 at 0.5 s. When time is 0 or less, the loop is skipped.
		float startTime = Time.time ;

		float from = source.volume ;

		float to = volume ;

		

		while( Time.time - startTime < time )

		{

			source.volume = Mathf.Lerp(from , to, (Time.time - startTime) / time ) ;

			yield return null ;

		}

		source.volume = volume ;

	}

	#endregion

	

	#region controll_method

	

	//	PLAY

	public void playBGMDefault(eBGM type)

	{

		// 0chで再生 ループ、フェードなし

		playBGM(type , 0 , true , false , 0f , 1f , 2f) ;

	}

	/// <summary>
	/// Plays on channel idx, or on the first idle channel counting from 0 if idx is busy. When both
	/// channels are busy, the requested channel keeps its source and is restarted with the new
	/// clip.
	/// </summary>
	public void playBGM(eBGM type , int idx , bool isLoop , bool isFade, float from , float to , float time)

	{

		// type存在しないと、PlayされないのでConsoleにだけだす

		if( (int)type < 0 || (int)type >= 3 )

		{

			Debug.LogError( "func : playBGM type Invalid : " + type );

		}

		

		AudioSource source = BGMAudios_[idx].config.source ;

		int currentIdx = idx;

		//再生中のチャンネルに発音しようとしたら、開いているチャンネルを検索して再生する

		if(isPlaying(eAudio.BGM , currentIdx))

		{

			Debug.Log("SE Audio is Playing : " + currentIdx) ;

			for(int i = 0; i < BGMAudios_.Length;i ++)

			{

				if(!isPlaying(eAudio.BGM,i))

				{

					source = BGMAudios_[i].config.source;

					currentIdx = i;

					break;

				}

			}

		}

		else

		{

			source = BGMAudios_[currentIdx].config.source;

		}

		if( source == null )

		{

			Debug.LogWarning( "BGMAudios_ is Insufficient" ) ;

			return ;

		}

		

		lastPlayingBGM = type;

		

		// A paused channel asked for the same type keeps its clip and position, so Play below
		// resumes it; otherwise the registered clip and the loop flag are loaded.
		if( BGMAudios_[currentIdx].config.isPause && BGMAudios_[currentIdx].playBGM == type )

		{

			// Stop terget re Play

			Debug.Log( "Restart BGM = " + type ) ;

		}

		else

		{

			// A type never passed to setBGM is not played.
			if(!bgmDic_.ContainsKey(type))

			{

				Debug.LogWarning("Now Setup BGM = " + type);

				return ;

			}

			Debug.Log( "Play BGM = " + type ) ;

			source.clip = bgmDic_[type].BGM.Clip;

			source.loop = isLoop ;

			

			BGMAudios_[currentIdx].playBGM = type ;

		}

		

		source.Play() ;

		// Each play resets the volume to the channel cap. With isFade, that volume is replaced by
		// the clamped from value and faded to the clamped to value; with a cap of 0.8, from 0 and
		// to 1, the channel fades from 0 to 0.8.
		source.volume = BGMAudios_[currentIdx].config.userVolMax ;

		BGMAudios_[currentIdx].config.isPause = false ;

		if( isFade )

		{

			// getUserVolMax reads only channel 0's cap; setUserVolMax writes one cap to every
			// channel of a kind, so they agree.
			source.volume = Mathf.Clamp( from , 0 , getUserVolMax(eAudio.BGM))  ;

			to = Mathf.Clamp( to , 0 , getUserVolMax(eAudio.BGM)) ;

			Debug.LogWarning("PlayBGM TO = " + to);

			StartCoroutine( updateFade( source , to , time) ) ;

		}

	}

	public void playSEDefault( eSE type, eSEAudio idx)

	{

		// isFade is false, so the from, to and time arguments here have no effect.
		playSE(type , idx, false , 0f , 1f , 2f) ;

	}

	/// <summary>
	/// An unregistered type or an out-of-range channel returns early with a warning. OneShot1 and
	/// OneShot2 layer clips with PlayOneShot on their own fixed source. Every other channel holds
	/// one clip, and when the requested channel is busy, the first idle channel from index 2 upward
	/// is used.
	/// </summary>
	public void playSE(eSE type , eSEAudio idx, bool isFade , float from , float to, float time )

	{

		// Dictionaryに登録されていないSEは、指定をミスったのでNG

		if( seDic_.ContainsKey(type) == false )

		{

			Debug.LogWarning( "func : playSE type Invalid : " + type );

			return ;

		}

		if( checkSEIndex( (int)idx ) == false )

		{

			return ;

		}

		

		AudioSource source = null ;

		int	currentIdx = (int)idx ;

		// WAVEなどの軽い効果音はOneShotにして、音同士対立することになるTrackを増やさないようにします

		if( idx == eSEAudio.OneShot1 || idx == eSEAudio.OneShot2 )

		{

			source = SEAudios_[currentIdx].config.source ;

			// PlayOneShot leaves source.clip and playSE unchanged, so the resume check below never
			// applies to these two channels.
			source.PlayOneShot( seDic_[type] ) ;

		}

		else

		{

			if( isPlaying( eAudio.SE , currentIdx ) )

			{

				Debug.Log( "SE Audio is Playing : " + idx ) ;

				// Channels below index 2 are never chosen as a substitute; if none from 2 upward
				// is idle, source stays null and the null check below returns with a warning.
				for( int i = 2 ; i < SEAudios_.Length ; i++ )

				{

					if( isPlaying( eAudio.SE , i ) == false )

					{

						source = SEAudios_[i].config.source ;

						currentIdx = i ;

						break ;

					}

				}

			}

			else

			{

				source = SEAudios_[currentIdx].config.source ;

			}

			

			// 一応あるかもしれないし、またAudioのデザインが1つのみで見落としている可能性もあるので

			if( source == null )

			{

				Debug.LogWarning( "SEAudio is Insufficient" ) ;

				return ;

			}

			

			if( SEAudios_[currentIdx].config.isPause && SEAudios_[currentIdx].playSE == type )

			{

				// Stop terget re Play

				Debug.Log( "Restart SE = " + type ) ;

			}

			else

			{

				Debug.Log( "Play SE = " + type ) ;

				source.clip = seDic_[type];

				// Only Loop2 is set to loop; any other channel that reaches here plays once.
				if( idx == eSEAudio.Loop2 )

				{

					source.loop = true ;

				}

				else

				{

					source.loop = false ;

				}

				

				SEAudios_[currentIdx].playSE = type ;

			}

			

			source.Play() ;

		}

		

		// Also runs for one-shot channels; with isFade, the clamped from/to values then replace
		// this volume, as in playBGM.
		source.volume = getUserVolMax(eAudio.SE) ;

		if( isFade )

		{

			source.volume = Mathf.Clamp( from , 0 , getUserVolMax(eAudio.SE))  ;

			to = Mathf.Clamp( to , 0 , getUserVolMax(eAudio.SE)) ;

			StartCoroutine( updateFade( source , to , time) ) ;

		} 

	}

	

	//	STOP

	public IEnumerator stopDefault(int idx ,  eAudio type )

	{

		// isFade is false, so the channel stops at once and the 1→0 over 2 s arguments are
		// ignored.
		yield return EventPlayer.Instance.StartCoroutine( stop(idx , type, false , 1f , 0f , 2f,false) );

	}

	/// <summary>
	/// Stops or pauses one channel. All returns immediately without acting, and an idle channel
	/// only logs a warning. If a fade is requested, it finishes before the stop.
	/// </summary>
	public IEnumerator stop(int idx, eAudio type , bool isFade , float from , float to , float time,bool isPause )

	{

		if( isPause == false )

		{

			Debug.Log( "Sound Stop  " + idx + " : " + type ) ;

		}

		else

		{

			Debug.Log( "Sound Pause " + idx + " : " + type ) ;

		}

		

		if(type == eAudio.All)

		{

			yield break;

		}

		

		// A paused channel reports not playing, so pausing it again or stopping it through this
		// overload does nothing.
		if( isPlaying( type , idx ) == false )

		{

			Debug.LogWarning( "Not Playing : " + type + idx) ;

			yield break ;

		}

		if(isFade)

		{

			if( type == eAudio.BGM )

			{

				// stopFade receives a copy of the config struct, but its AudioSource is a
				// reference, so the fade still changes the real channel.
				yield return  EventPlayer.Instance.StartCoroutine( stopFade(BGMAudios_[idx].config , eAudio.BGM , from , to , time) );

			}

			else

			{

				yield return EventPlayer.Instance.StartCoroutine( stopFade(SEAudios_[idx].config ,eAudio.SE, from , to , time) ) ;

			}

		}

		

		if( type == eAudio.BGM )

		{

			stopBGMAudio( idx , isPause ) ;

		}

		else

		{

			stopSEAudio( idx , isPause ) ;

		}

	}

	// idx 停止にいれません

	public IEnumerator stopDefault(eAudio type)

	{

		// Unlike the indexed stopDefault, this version fades every playing channel of the type
		// from 1 to 0 over 2 s before stopping it.
		yield return EventPlayer.Instance.StartCoroutine( stop(type, true , 1f , 0f , 2f,false ) );

	}

	

	/// <summary>
	/// Collects the indices of the playing channels, fades them if asked, then stops or pauses
	/// every collected index.
	/// </summary>
	public IEnumerator stop(eAudio type, bool isFade , float from , float to , float time,bool isPause )

	{

		Debug.Log( "Sound Stop " + type ) ;

		

		if( isPlaying( type ) == false )

		{

			Debug.LogWarning( "Not Playing : " + type) ;

			yield break ;

		}

		

		plyingIndexList_.Clear();

		if(type == eAudio.All)

		{

			for(int i = 0 ; i < BGMAudios_.Length ; i ++)

			{

				if(isPlaying(eAudio.BGM,i))

				{

					plyingIndexList_.Add(i);

				}

			}

			for(int i = 0 ; i < SEAudios_.Length ; i ++)

			{

				if(isPlaying(eAudio.SE,i))

				{

					// BGM and SE indices go into one list, so the All branch below stops both
					// kinds of channel at every collected index that has one.
					plyingIndexList_.Add(i);

				}

			}

		}

		else if(type == eAudio.BGM)

		{

			for(int i = 0 ; i < BGMAudios_.Length ; i ++)

			{

				if(isPlaying(eAudio.BGM,i))

				{

					plyingIndexList_.Add(i);

				}

			}

		}

		else

		{

			for(int i = 0 ; i < SEAudios_.Length ; i ++)

			{

				if(isPlaying(eAudio.SE,i))

				{

					plyingIndexList_.Add(i);

				}

			}

		}

		

		if(isFade)

		{

			// Each fade is awaited before the next one starts, so three playing channels with a 2
			// s fade take about 6 s in all.
			foreach(int idx in plyingIndexList_)

			{

				if( type == eAudio.BGM )

				{

					yield return EventPlayer.Instance.StartCoroutine( stopFade(BGMAudios_[idx].config , eAudio.BGM , from , to , time) );

				}

				else

				{

					yield return  EventPlayer.Instance.StartCoroutine( stopFade(SEAudios_[idx].config ,eAudio.SE, from , to , time) );

				}

			}

		}

		

		if(type == eAudio.All)

		{

			foreach(int idx in plyingIndexList_)

			{

				// SE channels 2 and 3 have no BGM channel.
				if( idx < BGMAudios_.Length ) stopBGMAudio( idx , isPause ) ;

				stopSEAudio( idx , isPause );

			}

		}

		else if(type == eAudio.BGM)

		{

			foreach(int idx in plyingIndexList_)

			{

				stopBGMAudio( idx,isPause ) ;

			}

		}

		else

		{

			foreach(int idx in plyingIndexList_)

			{

				stopSEAudio(idx,isPause ) ;

			}

		}

	}

	

	/// <summary>
	/// Sets the volume to the clamped from value at once, then waits until updateFade reaches the
	/// clamped to value.
	/// </summary>
	private IEnumerator stopFade( AudioSourceConfig config , eAudio type, float from , float to , float time )

	{

		config.source.volume = Mathf.Clamp( from , 0 , getUserVolMax(type)) ;

		to = Mathf.Clamp( to , 0 , getUserVolMax(type)) ;

		yield return  EventPlayer.Instance.StartCoroutine( updateFade( config.source , to , time)) ;

	}

	/// <summary>
	/// Pausing keeps the clip and playBGM so playBGM can resume the same type; a full stop clears
	/// both, so the next play must load the clip again.
	/// </summary>
	private void	stopBGMAudio( int idx , bool isPause )

	{

		BGMAudios_[idx].config.isPause = isPause ;

		if( isPause == true )

		{

			BGMAudios_[idx].config.source.Pause() ;

		}

		else

		{

			BGMAudios_[idx].config.source.Stop() ;

			BGMAudios_[idx].config.source.clip = null;

			BGMAudios_[idx].playBGM = eBGM.Invalid ;

		}

	}

	/// <summary>
	/// A full stop resets playSE to Invalid, so a later playSE never treats this channel as
	/// resumable.
	/// </summary>
	private void	stopSEAudio( int idx , bool isPause )

	{

		SEAudios_[idx].config.isPause = isPause ;

		

		if( isPause == true )

		{

			SEAudios_[idx].config.source.Pause() ;

		}

		else

		{

			SEAudios_[idx].config.source.loop = false ; // Loopしている場合をかんがえて

			SEAudios_[idx].config.source.Stop() ;

			SEAudios_[idx].config.source.clip = null;

			SEAudios_[idx].playSE = eSE.Invalid ;

		}

	}

	/// <summary>
	/// Runs the indexed stop on every channel of one kind.
	/// </summary>
	private void	stopBGMAudio( bool isPause )

	{

		for( int i = 0 ; i < BGMAudios_.Length ; i++ )

		{

			stopBGMAudio( i , isPause ) ;

		}

	}

	private void	stopSEAudio( bool isPause )

	{

		for( int i = 0 ; i < SEAudios_.Length ; i++ )

		{

			stopSEAudio( i , isPause ) ;

		}

	}

	

	//	SET VALUE

	// 音量設定

	public void		setVolume( eAudio type , float volume )

	{

		// Max is rejected, and All sets both kinds. Each channel is clamped to its own cap, so
		// asking for 1.0 with a cap of 0.6 gives 0.6, and negative values become 0.
		if( type == eAudio.Max )

		{

			Debug.LogWarning( "setVolume type is Invalid :" + type ) ;

			return ;

		}

		if( type == eAudio.All )

		{

			setBGMVolume( volume ) ;

			setSEVolume( volume ) ;

		}

		else if( type == eAudio.BGM )

		{

			setBGMVolume( volume ) ;

		}

		else

		{

			setSEVolume( volume ) ;

		}

	}

	private void	setBGMVolume( float volume )

	{

		// BGMの全音

		for( int i = 0 ; i < BGMAudios_.Length ; i++ )

		{

			BGMAudios_[i].config.source.volume = Mathf.Clamp( volume , 0 , BGMAudios_[i].config.userVolMax ) ;

		}

	}

	private void	setSEVolume( float volume )

	{

		// SEの全音

		for( int i = 0 ; i < SEAudios_.Length ; i++ )

		{

			SEAudios_[i].config.source.volume = Mathf.Clamp( volume , 0 , SEAudios_[i].config.userVolMax ) ;

		}

	}

	

	/// <summary>
	/// Any type other than BGM selects the SE channel at idx. The fade runs on this component,
	/// while the stop methods use EventPlayer.
	/// </summary>
	public IEnumerator volumeFade(eAudio type , int idx , float from , float to , float time)

	{

		AudioSource src = null ;

		

		if( type == eAudio.BGM )

		{

			src = BGMAudios_[idx].config.source;

		}

		else

		{

			src = SEAudios_[idx].config.source ;

		}

		

		src.volume = Mathf.Clamp( from , 0 , getUserVolMax(type)) ;

		to = Mathf.Clamp( to , 0 , getUserVolMax(type)) ;

		yield return StartCoroutine ( updateFade(src , to , time) );

	}

	

	

	// 指定したタイプ、位置のサウンドPlayerの音量

	public void		setVolume( eAudio type , float volume , int idx )

	{

		// All is refused because a single index addresses only one kind of channel.
		if( type == eAudio.Max || type == eAudio.All )

		{

			Debug.LogWarning( "setVolume type is Invalid :" + type ) ;

			return ;

		}

		

		// 内部で最大数超えるIndex指定したら、自動排除

		if( checkIndex(type , idx) == false )

		{

			return ;

		}

		

		if( type == eAudio.SE )

		{

			SEAudios_[idx].config.source.volume = Mathf.Clamp( volume , 0 , SEAudios_[idx].config.userVolMax ) ;

		}

		else

		{

			BGMAudios_[idx].config.source.volume = Mathf.Clamp( volume , 0 , BGMAudios_[idx].config.userVolMax ) ;

		}

	}

	

	/// <summary>
	/// Returns 0 for All, Max or an out-of-range index, so callers cannot tell these cases from a
	/// silent channel.
	/// </summary>
	public float getVolume(eAudio type , int idx )

	{

		if(type == eAudio.BGM || type == eAudio.SE)

		{

			// 内部で最大数超えるIndex指定したら、自動排除

			if( checkIndex(type , idx) == false )

			{

				return 0;

			}

		

			if(type == eAudio.BGM)

			{

				return BGMAudios_[idx].config.source.volume;

			}

			else

			{

				return SEAudios_[idx].config.source.volume;

			}

		}

		else

		{

			Debug.LogWarning( "getVolume type is Invalid :" + type );

			return 0;

		}

	}

	

	/// <summary>
	/// Writes the new cap to every channel of the kind and lowers any volume above it. Raising the
	/// cap leaves volumes where they are: a volume of 0.9 with a new cap of 0.5 drops to 0.5, and a
	/// cap set back to 1 keeps 0.5.
	/// </summary>
	public void		setUserVolMax( eAudio type , float volume )

	{

		if( type == eAudio.Max )

		{

			Debug.LogWarning( "setUserVolMax type is Invalid :" + type ) ;

			return ;

		}

		if( type == eAudio.All )

		{

			setBGMUserVolMax( volume ) ;

			setSEUserVolMax( volume ) ;

		}

		else if( type == eAudio.BGM )

		{

			setBGMUserVolMax( volume ) ;

		}

		else

		{

			setSEUserVolMax( volume ) ;

		}

	}

	private void	setBGMUserVolMax( float volume )

	{

		for( int i = 0 ; i < BGMAudios_.Length ; ++i )

		{

			BGMAudios_[i].config.userVolMax = volume ;

			BGMAudios_[i].config.source.volume = Mathf.Clamp( BGMAudios_[i].config.source.volume , 0 , BGMAudios_[i].config.userVolMax ) ;

		}

	}

	private void	setSEUserVolMax( float volume )

	{

		for( int i = 0 ; i < SEAudios_.Length ; ++i )

		{

			SEAudios_[i].config.userVolMax = volume ;

			SEAudios_[i].config.source.volume = Mathf.Clamp( SEAudios_[i].config.source.volume , 0 , SEAudios_[i].config.userVolMax ) ;

		}

	}

	// Get VALUE

	public float getUserVolMax( eAudio type )

	{

		// Reads channel 0 only, relying on the setters to keep every cap of one kind equal.
		if( type == eAudio.Max || type == eAudio.All )

		{

			Debug.LogWarning( "getUserVolMax type is Invalid :" + type ) ;

			return 0 ;

		}

		

		if( type == eAudio.BGM )

		{

			return BGMAudios_[0].config.userVolMax ;

		}

		else

		{

			return SEAudios_[0].config.userVolMax ;

		}

	}

	// Is VALUE

	public bool	isPlaying( eAudio type )

	{

		// True if any channel of the kind, or of either kind for All, reports isPlaying; paused
		// channels count as not playing.
		if( type == eAudio.Max )

		{

			Debug.LogWarning( "setUserVolMax type is Invalid :" + type ) ;

			return false ;

		}

		

		if( type == eAudio.All )

		{

			for( int i = 0 ; i < BGMAudios_.Length ; ++i )

			{

				if( BGMAudios_[i].config.source.isPlaying == true )

				{

					return true ;

				}

			}

			for( int i = 0 ; i < SEAudios_.Length ; ++i )

			{

				if( SEAudios_[i].config.source.isPlaying == true )

				{

					return true ;

				}

			}

		}

		else

		{

			if( type == eAudio.BGM )

			{

				for( int i = 0 ; i < BGMAudios_.Length ; ++i )

				{

					if( BGMAudios_[i].config.source.isPlaying == true )

					{

						return true ;

					}

				}

			}

			else

			{

				for( int i = 0 ; i < SEAudios_.Length ; ++i )

				{

					if( SEAudios_[i].config.source.isPlaying == true )

					{

						return true ;

					}

				}

			}

		}

		

		return false ;

	}

	public bool	isPlaying( eAudio type , int idx )

	{	

		if( type == eAudio.Max )

		{

			Debug.LogWarning( "setUserVolMax type is Invalid :" + type ) ;

			return false ;

		}

		

		// 内部で最大数超えるIndex指定したら、自動排除

		if( checkIndex(type , idx) == false )

		{

			return false ;

		}

		

		// For All, checkIndex requires idx to be valid for both arrays, so only indices below the
		// BGM count get here.
		if( type == eAudio.All )

		{

			if( BGMAudios_[idx].config.source.isPlaying == true || SEAudios_[idx].config.source.isPlaying ==true)

			{

				return true ;

			}

		}

		else

		{

			if( type == eAudio.BGM )

			{

				return BGMAudios_[idx].config.source.isPlaying ;

			}

			else

			{

				return SEAudios_[idx].config.source.isPlaying ;

			}

		}

		return false ;

	}

	

	public eBGM getPlayingBGMType()

	{

		if(isPlaying(eAudio.BGM))

		{

			return lastPlayingBGM;

		}

		else

		{

			return eBGM.Invalid;

		}

	}

	

	/// <summary>
	/// Returns the full clip length of the first playing BGM channel, not the playback position,
	/// and 0 when none is playing.
	/// </summary>
	public float getPlayingBGMTime()

	{

		//先頭から順番に調べて

		for(int i = 0; i < 2 ;i ++)

		{ 

			if(isPlaying(eAudio.BGM, i))

			{

				return BGMAudios_[i].config.source.clip.length;

			}

		}

		return 0f;

	}

	#endregion

	

	#region error_check_func

	/// <summary>
	/// Max passes this check unchecked; every caller rejects Max before reaching it.
	/// </summary>
	private bool checkIndex( eAudio type , int idx )

	{

		if( type == eAudio.BGM )

		{

			if( checkBGMIndex( idx ) == false )

			{

				return false ;

			}

		}

		else if( type == eAudio.SE )

		{

			if( checkSEIndex( idx ) == false )

			{

				return false ;

			}

		}

		else if( type == eAudio.All )

		{

			if( checkBGMIndex( idx ) == false || checkSEIndex( idx ) == false )

			{

				return false ;

			}

		}

		return true ;

	}

	

	private bool checkBGMIndex( int idx )

	{

		if( BGMAudios_.Length <= idx || idx < 0 )

		{

			Debug.LogWarning( "BGMAudios idx is Over :" + idx) ;

			return false ;

		}

		

		return true ;

	}

	

	private bool checkSEIndex( int idx )

	{

		if( SEAudios_.Length <= idx || idx < 0 )

		{

			Debug.LogWarning( "SEAudios idx is Over :" + idx) ;

			return false ;

		}

		

		return true ;

	}

	

	#endregion

}

/// <summary>
/// BGM音源設定.
/// </summary>
[System.Serializable]
public class BGMConfig
{
    public eBGM SoundType;
    public AudioClip Clip;
}

/// <summary>
/// SE音源設定.
/// </summary>
[System.Serializable]
public class SEConfig
{
    /// <summary>
    /// Key under which Awake stores Clip in the shared SE table.
    /// </summary>
    public eSE SoundType;
    public AudioClip Clip;
}

/// <summary>
/// アニメーションオブジェクトの音源設定.
/// </summary>
[System.Serializable]
public class SESetting
{
    public eSE SeType;			//流す音のタイプ
    /// <summary>
    /// Passed to playSEDefault as the channel, and cast to int for stopDefault.
    /// </summary>
    public eSEAudio UseAudio;	//AudioListener処理のid 

    public bool isPlaySE;
    public bool isStopSE;

    public SESetting() { }
    public SESetting(bool isPlaySE, eSE SeType)
    {
        this.isPlaySE = isPlaySE;
        this.SeType = SeType;
    }

    /// <summary>
    /// Does nothing unless isPlaySE is set; the channel is then chosen by playSE's rules.
    /// </summary>
    public void play()
    {
        if (isPlaySE)
            SoundPlayer.Instance.playSEDefault(SeType, UseAudio);
    }

    /// <summary>
    /// Waits for an immediate stop of the UseAudio channel only when isStopSE is set; otherwise the
    /// coroutine ends at once.
    /// </summary>
    public IEnumerator stop()
    {
        if (isStopSE)
            yield return EventPlayer.Instance.StartCoroutine(SoundPlayer.Instance.stopDefault((int)UseAudio, eAudio.SE));
    }
}
