/*
 * Fades the screen by changing the alpha of the material on a child UITexture. Awake keeps the
 * first instance as a singleton that survives scene loads and hides the overlay; startFade stores
 * the alpha range and start time, then waits on updateFade, which sets the alpha each frame from
 * Time.time and hides the overlay if it ends at zero. bFade_ rejects a new fade while one runs.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 画面をフェードアウト/フェードインするスクリプト
/// </summary>
public class Fade : MonoBehaviour
{
	private static Fade instance_ = null;                   // インスタンスの参照先
    /// <summary>
    /// Logs an error but still returns null when no Fade has run Awake yet.
    /// </summary>
    public static Fade Instance {
		get {
			if (instance_ == null) {
				Debug.LogError("Fade instance Null");
			}
			return instance_;
		}
	}
	
	[SerializeField]
	private Camera		bgCamera_;
	
    private GameObject fadeObject_;                     // フェード表示用のゲームオブジェクト
    private Material fadeMaterial_;                     // フェードに使用しているマテリアル
    private float fromAlpha_;                           // 開始点のアルファ値
    private float toAlpha_;                             // 終了点のアルファ値
    private float fadeDuration_;                        // フェードさせている時間
    private float startTime_;                           // 開始時間
    private bool bFade_;                                // フェード中かどうか
    private Color defaultColor_ = new Color(Color.white.r, Color.white.g, Color.white.b, Color.white.a);
    public float FadeTime = 0.3f;

    void Awake ()
	{
		if( instance_ == null )
		{
			instance_ = this;
			DontDestroyOnLoad(this);
			// フェード有効・無効に必要な参照の取得を行う
	        UITexture texture = gameObject.GetComponentInChildren<UITexture>();
	        // マテリアルを取得
	        fadeMaterial_ = texture.material;
	        // This captured colour is what OnDestroy writes back, undoing the alpha left on the
	        // material by the last fade.
	        defaultColor_ = fadeMaterial_.color;
	        // フェード自体のオブジェクト
	        fadeObject_ = texture.gameObject;
	        // 非表示
	        fadeObject_.SetActiveRecursively(false);
		}
		else
		{	// 2重生成した場合は、先に生成したオブジェクトを優先
        	// A later duplicate destroys its own GameObject; its fadeMaterial_ stays null, so its
        	// OnDestroy skips the colour restore.
        	Destroy( gameObject );
		}
    }

	void OnDestroy()
	{
		if (fadeMaterial_ != null)
		{
			fadeMaterial_.color = defaultColor_;
		}
	}
	
    // フェードさせる
    private IEnumerator updateFade()
    {
        // フェード表示
        fadeObject_.SetActiveRecursively(true);
        // フェード中
        bFade_ = true;
        // 変数化
        Color color = fadeMaterial_.color;
        // 時間計測
        while (Time.time - startTime_ < fadeDuration_)
        {
            // アルファ値変更
            color.a = Mathf.Lerp(fromAlpha_, toAlpha_, (Time.time - startTime_) / fadeDuration_);
			// Example: from 0 to 1 with duration 0.3, at 0.15 s after startTime_ the lerp factor
			// is 0.5 and alpha is 0.5.
			fadeMaterial_.color = color;
            // 次フレームに
            yield return 0;
        }
        // アルファ値最終値変更
        color.a = toAlpha_;
        fadeMaterial_.color = color;
        // 最終的にアルファ値0なら非表示
        if (color.a <= 0.0f)
        {
            // 非表示
            fadeObject_.SetActiveRecursively(false);
        }
        // フェード完了
        bFade_ = false;
    }

    /// <summary>
    /// フェードの開始
    /// from	開始アルファ値		0：透明		1：不透明
    /// to		終了アルファ値		0：透明		1：不透明
    /// duration	効果時間[s]
    /// </summary>
    public IEnumerator startFade(float from, float to, float duration)
    {
        // A call during a running fade only warns and ends at once, so the caller's yield returns
        // without any fade.
        if (bFade_)
        {
            Debug.LogWarning("It is among fade now");
            yield break;
        }

        // 値設定
        fromAlpha_ = from;
        toAlpha_ = to;
        // With a duration of 0 the loop in updateFade never runs and the alpha jumps straight to
        // the target.
        fadeDuration_ = duration;
        startTime_ = Time.time;
		
		// 背景カメラをFade時の色で更新
		bgCamera_.backgroundColor = fadeMaterial_.color;
		
        // Yielding on the inner coroutine makes this one, and so startFadeIn or startFadeOut,
        // finish only when the fade is done.
        yield return StartCoroutine(updateFade());
    }

    /// <summary>
    /// フェードインの開始
    /// </summary>
    public IEnumerator startFadeIn()
    {
        // 呼び出し
        yield return StartCoroutine(startFade(1.0f, 0.0f, FadeTime));
    }

    /// <summary>
    /// フェードアウト
    /// </summary>
    public IEnumerator startFadeOut()
    {
        // 呼び出し
        yield return StartCoroutine(startFade(0.0f, 1.0f, FadeTime));
    }

    /// <summary>
    /// フェード中の問い合わせ
    /// </summary>
    public bool isFade()
    {
        return bFade_;
    }
}
