/*
 * Sets the attached camera's viewport once at start so the ScreenSize design aspect is kept: Start
 * runs a coroutine that assigns camera.rect from calcAspect.
 */
using UnityEngine;
using System.Collections;

public class AspectRatioController2 : MonoBehaviour 
{
	// ゲーム画面のサイズ指定
	[SerializeField]
    private Vector2	ScreenSize = new Vector2(640f, 960f);
	
    void Start ()
    {
        StartCoroutine(adjustmentViewPort());
    }
    
    void  Update ()
    {
    
    }
    
    private IEnumerator adjustmentViewPort()
    {
		camera.rect = calcAspect(ScreenSize.x, ScreenSize.y);
        yield break;
    }

	// 画面のアスペクト比からWidth / Heightの画面ではViewportRectがどうなるべきかを計算する
	// 戻り値	表示するべきViewport領域
	private Rect calcAspect( float width, float height )
	{
		// Width / Heightの値が大きくなるほど横長
		// 30 / 40 = 0.75 < 1 < 24 / 12 = 2
		float screenAspect = width / height;			// 原稿のアスペクト比

		float currentWindowAspect = (float)Screen.width / (float)Screen.height;	// 現在の画面のアスペクト比
		float viewPortAspect = currentWindowAspect / screenAspect;				// 原稿との差のアスペクト比

		Rect viewRect = new Rect( 0f, 0f, 1f, 1f );					// 画面外に表示する場合はここを変更する。

		// Example: a 640x960 design (0.667) on a 720x1280 window (0.5625) gives 0.84375, so a
		// height of 0.84375 and a y of 0.078125 centre the band with equal bars above and below;
		// at a ratio of 1 or more the full rect is kept.
		if( 1.0f > viewPortAspect )
		{
			viewRect.x = 0;
			viewRect.y = ( 1.0f - viewPortAspect ) / 2;
			viewRect.width = 1.0f;
			viewRect.height = viewPortAspect;
		}
			
		return viewRect;
	}
}
