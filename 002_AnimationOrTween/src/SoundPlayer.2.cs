using UnityEngine;
using System.Collections;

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
    public eSEAudio UseAudio;	//AudioListener処理のid 

    public bool isPlaySE;
    public bool isStopSE;

    public SESetting() { }
    /// <summary>
    /// UseAudio keeps its default here, so it must be set separately if another channel is wanted.
    /// </summary>
    public SESetting(bool isPlaySE, eSE SeType)
    {
        this.isPlaySE = isPlaySE;
        this.SeType = SeType;
    }

    public void play()
    {
        if (isPlaySE)
            SoundPlayer.Instance.playSEDefault(SeType, UseAudio);
    }

    /// <summary>
    /// Does nothing unless isStopSE is set; runs the stop on EventPlayer so it does not depend on
    /// the caller being active.
    /// </summary>
    public IEnumerator stop()
    {
        if (isStopSE)
            yield return EventPlayer.Instance.StartCoroutine(SoundPlayer.Instance.stopDefault((int)UseAudio, eAudio.SE));
    }
}
