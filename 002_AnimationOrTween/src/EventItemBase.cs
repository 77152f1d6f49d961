using UnityEngine;
using System.Collections;

/// <summary>
/// EventItemの基底クラス
/// 
/// 概要）
///     ・このクラスはリスト内で、次のEventItemで管理されています
///     ・WaitTimeはここで待機され、これが終わったらPlay呼んでください
/// 
///     ・Playはループを内包 = コルーチン　順番にItemを再生したいのでありがたいですね
///        任意のItemがLoopをもっていない場合は、待機させる必要はありませんよ！
///     ・AfterWaitTimeはActiveを落とす前に待機、これは次のEventItemを呼ぶ連鎖も担ってるので落とさないと再度Play出来ない
///       出来ない → 連鎖が起動判定条件にエントリー中で破綻
///     ・動作の連鎖切ることができないと、その子供たちだけ生き残ります
///     ・EventItemだからって、独立してるわけでないのでイベント時中断したとき個別の子供だけ途中で生き残るとかするんじゃないよ
///     
///   
/// </summary>
public abstract class EventItemBase : MonoBehaviour
{
	public string			EventName = string.Empty ;
    /// <summary>
    /// Seconds waited before play is called.
    /// </summary>
    public  float			WaitTime;	// Playbackを呼ぶ前に待機する時間
	public float			AfterWaitTime;	// Playback 終わったあとに待機する時間
	
	// OutPutConsoleにOn → 詳しく出力 Off → シンプルに
	public bool				IsOutPutConsole ;
	
	/// <summary>
	/// Set and cleared only through startPlay and stopPlay; play itself never touches it.
	/// </summary>
	private	bool			bPlaying ;	// 再生中
	
	//	定義
	public abstract IEnumerator play ();

    //  イベント開始
    public void startPlay()
    {
        bPlaying = true;
    }

    //	イベント停止
    public void stopPlay()
    {
		bPlaying = false ;
    }

	//	イベント段
    public bool isPlayingEvent()
    {
        return bPlaying;
    }
}
