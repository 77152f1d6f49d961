using UnityEngine;

/// <summary>
/// スマートフォンでのアスペクト比可変アプリケーションにおける強制固定ビューポートの算出＆調整を行うスクリプト
/// アタッチされたカメラのビューポートを調整することで全体的な黒帯の出現を抑制・汎用表示エリアを拡大する
/// 非対応比率端末が現れる可能性がある場合は余白を具備すること推奨（空きは背景で埋める）
/// </summary>
[ExecuteInEditMode]
public class AspectRatioController : MonoBehaviour
{
    // シーン上にギズモを描画するか
    public bool IsDrawLayoutGizmos = true;

    // アプリケーションの縦横画素数
    public Vector2 ScreenSize = new Vector2(800f, 480f);

    // 算出などに利用するための正規ビューポートサイズ
    // この値がカメラのビューポートと不整合を起こす場合、
    // 頻繁にカメラビューポートの下書きをすることで整合性を取る必要がある
    private Rect defaultNormalizeViewPortRect = new Rect(0f, 0f, 1f, 1f);

    // Use this for initialization
    void Awake()
    {
        // Keep the rect set on the camera in the scene before it is overwritten; both branches
        // build from it, so a plain 0,0,1,1 rect means the whole screen.
        defaultNormalizeViewPortRect = camera.rect;
        adjustmentViewPort();
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// 現在のスクリーンサイズを取得する
    /// アスペクト比表示アプリケーションの場合、幅・高さどちらかが0になることがあるので注意
    /// </summary>
    public Vector2 getNowScreenSize()
    {
        // This is the camera's viewport in pixels, not the screen, so after letterboxing it is
        // smaller than Screen.width and Screen.height.
        Vector2 size = new Vector2(camera.pixelRect.width, camera.pixelRect.height);
        return size;
    }

    /// <summary>
    /// ビューポートを調整する
    /// </summary>
    private void adjustmentViewPort()
    {
        float scrW = (float)Screen.width;
        float scrH = (float)Screen.height;
        float scrA = scrW / scrH;

        float aspect = ScreenSize.x / ScreenSize.y; // アプリアスペクト比

        // Narrower screen: keep full width and shrink height. Example: design 800x480 on a 480x800
        // screen gives newH 288 and y 256, with bars above and below.
        if (scrA < aspect)
        {
            // スクリーンサイズの横幅とアプリアスペクト比から出す
            float newH = Screen.width * ScreenSize.y / ScreenSize.x;

            // カメラビューポートのピクセルを指定する
            // ビューポート矩形の場合は、 defaultNormalizeViewPortRect の値を参考にする
            Rect vp = new Rect(
                0,  // スクリーン横の基点
                ((Screen.height - newH) / 2f) + (newH * defaultNormalizeViewPortRect.y), // スクリーンのセンター + (正規化ビューポート後の新しい高さを指定しビューポートYの基点を調整する)
                Screen.width, // スクリーン横幅表示
                newH * defaultNormalizeViewPortRect.height); // 新しい高さ
            // This branch sets pixels, while the else branch sets a normalized rect.
            gameObject.camera.pixelRect = vp;
        }
        else // スクリーンの高さA > アプリのアスペクト比の場合
        {
            // 調整しない場合は、下書きしたビューポートで置き換える
            camera.rect = defaultNormalizeViewPortRect;
        }
    }
}
