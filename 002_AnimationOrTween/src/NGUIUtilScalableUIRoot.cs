/*
 * Every frame, and in the editor as well, switches the UIRoot on this object to manual scaling.
 * Its height comes from the reference size, so screens that are taller than the reference aspect
 * get a larger virtual height.
 */
using UnityEngine;

//==========================================================================
/// <summary>
/// NGUI Android用スクリプト
/// </summary>
[ExecuteInEditMode]
public class NGUIUtilScalableUIRoot : MonoBehaviour
{
	#region パブリック変数
	public int manualWidth = 640;
	public int manualHeight = 960;
	#endregion
	#region プライベート変数
	private UIRoot uiRoot_;
	#endregion

	#region 初期化
	//--------------------------------------------------------------------------
	/// <summary>
	/// 開始
	/// </summary>
    void Awake()
    {
        // If there is no UIRoot here, Update does nothing.
        uiRoot_ = GetComponent<UIRoot>();
    }
	#endregion

	#region 更新
	//--------------------------------------------------------------------------
	/// <summary>
	/// 毎フレーム更新
	/// </summary>
    void Update()
    {
        // The positive-size check keeps manualHeight from making the divisor zero.
        if ((uiRoot_ != null) && (0 < manualWidth) && (0 < manualHeight))
        {
            int mh = manualHeight;
            // For example, a 1080x1920 screen against 640x960 gives r = 1228800/1036800 ≈ 1.185,
            // so mh = 1137. When r ≤ 1, mh stays 960.
            float r = ((float)(Screen.height * manualWidth)) / ((float)(Screen.width * manualHeight));
            if (1.0f < r)
            {
                mh = (int)(mh * r);
            }
			// 自動縮小設定されていたら、手動に切り替える
            if (uiRoot_.automatic)
            {
                uiRoot_.automatic = false;
            }
			// 縮尺を変更
            if (uiRoot_.manualHeight != mh)
            {
                uiRoot_.manualHeight = mh;
            }

            // Sets the minimum and maximum heights to their widest range.
            if (1 < uiRoot_.minimumHeight)
            {
                uiRoot_.minimumHeight = 1;
            }
            if (uiRoot_.maximumHeight < int.MaxValue)
            {
                uiRoot_.maximumHeight = int.MaxValue;
            }
        }
    }
	#endregion

}
