/*
 * Draws the debug menu's fixed panels with Unity's immediate-mode GUI and hosts the currently
 * selected DebugMenuBase, which draws its own items in MenuArea. A single instance survives scene
 * loads. Awake records the skin's base font sizes, and while IsRatioConsider is set, every OnGUI
 * pass rescales fonts and layout by the ratio of the screen to DefaultResolution. Start picks the
 * first child menu as current. The floor panel then switches to submenus, and the option panel
 * returns to the parent, toggles repeat mode (read by DebugMenuBase through isRepeat) and closes
 * the menu through DebugMenuFactory. OnDestroy puts the shared skin's font sizes back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DebugMenu : MonoBehaviour
{
    //--------------------------------Public変数----------------------------//
    public Vector2 DefaultResolution = new Vector2( 960.0f, 640.0f );	// デフォルト解像度

	public GUISkin Skin = null;		// GUIのスキン
	/// <summary>
	/// Floor panel: shows the current menu's name and one button for each of its submenus. Its Area
	/// and ButtonSize are in DefaultResolution pixels and are scaled in OnGUI.
	/// </summary>
	public MenuInfo FloorMenu = new MenuInfo(new Rect(  0, 0, 275, 385 ), new Vector2( 250, 50 ));
	/// <summary>
	/// Option panel holding Return, Repeat and Closed. At a ratio of (2,2) its area (0,460,275,170)
	/// becomes (0,920,550,340).
	/// </summary>
	public MenuInfo OptionMenu = new MenuInfo(new Rect( 0, 460, 275, 170 ), new Vector2( 250, 50 ) );
	/// <summary>
	/// Handed to the current DebugMenuBase through getMenuArea, which scales it; the submenu lays
	/// out its item rows inside it.
	/// </summary>
	public Rect MenuArea	=	new Rect( 270, 0, 680, 620 );	// メニュー表示領域
	/// <summary>
	/// DebugMenuBase reads these three values scaled, through the get methods. A full item row is
	/// side + center + side wide, so 640 at ratio 1.
	/// </summary>
	public float CenterButtonWidth	=	480;	// センターボタン幅
	public float SideButtonWidth	=	80;	// サイドボタン幅
	public float ButtonHeight		=	50;	// ボタン高さ
	/// <summary>
	/// When false, resolutionRate_ is never updated and stays (1,1), the font sizes are left alone,
	/// and every area and size is used as authored.
	/// </summary>
	public bool	IsRatioConsider		=	true;	// 解像度を考慮するか

	/// <summary>
	/// Shared Width/Height options for both panels. setLayoutOption overwrites both entries before
	/// each panel, so controls take the size of the panel they are in.
	/// </summary>
	private GUILayoutOption[]	tmpOptions_ = new GUILayoutOption[2];

    //----------------------------Private,Protectedメンバ変数------------------------//
    // メニューリスト
    List<DebugMenuBase>	menuList_	= new List<DebugMenuBase>();

	// 現在のメニュー
    DebugMenuBase	currentMenu_= null;

    // 初期フォントサイズ
    float	initButtonFontSize_	= 0.0f;
    float	initBoxFontSize_	= 0.0f;

    // 解像度比
    Vector2	resolutionRate_		= new Vector2( 1.0f, 1.0f );

    // リピートボタン
    bool	isRepeat_ = false;

    //--------------------------------Public関数----------------------------//
	static DebugMenu instance = null;

	// シングルトンｲﾝｽﾀﾝｽ
	public static DebugMenu Instance
	{
		get { return instance;}
	}

	//==================================================
	void Awake()
	{

		// Without a skin the object neither registers as instance nor destroys itself, and
		// OnDestroy then skips the restore because instance is not this.
		if( Skin == null )
		{
			Debug.LogError("Skin NULL !!" );
		}
		else if( instance == null ) 
		{
            // Unscaled sizes. Scaling always starts from these so repeated OnGUI passes don't
            // compound, and OnDestroy writes them back.
            initButtonFontSize_ = Skin.button.fontSize;
            initBoxFontSize_ = Skin.box.fontSize;

            if (IsRatioConsider)
            {
                // Scaled once here so fonts are already right on the first OnGUI pass.
                updateResolutionRate();
                updateFontSize();
            }
			instance = this;
			// Keeps the menu alive across scene loads; it goes away when DebugMenuFactory destroys
			// its GameObject.
			DontDestroyOnLoad( this.gameObject );

        } else {
			Debug.LogWarning("loaded instance");
			// A second copy removes its whole GameObject, child menus included, so only the first
			// instance's menus are shown.
			Destroy(this.gameObject);
		}
	}

	//==================================================
	IEnumerator Start()
	{
        // 管理されているメニューリストを作成
		for( int i=0; i<transform.GetChildCount(); i++ )
		{
			// Only direct children are scanned, and only the first DebugMenuBase on each. Deeper
			// menus are reached through each menu's own getMenus list.
			Transform child = transform.GetChild( i );
			DebugMenuBase menu = child.GetComponent<DebugMenuBase>();
			if( menu != null )
			{
                menuList_.Add( menu );
			}

		}

        // With no child menus currentMenu_ stays null and OnGUI draws only the option buttons.
        if (menuList_.Count > 0)
        {
		    // The first child in hierarchy order is the page shown when the menu opens.
		    currentMenu_ = menuList_[0];
        }

        yield break;
	}

	//==================================================
	/// <summary>
	/// 破棄
	/// </summary>
	//==================================================
	void OnDestroy()
	{
		// The skin is a shared asset, so scaled font sizes would otherwise persist after the menu
		// is closed. Only the instance read them; a copy without a skin, or a second one, has none.
		if( instance != this )
		{
			return;
		}
		Skin.button.fontSize = (int)initButtonFontSize_;
		Skin.box.fontSize = (int)initBoxFontSize_;
	}

	//==================================================
	/// <summary>
	/// GUI
	/// </summary>
	//==================================================
	void OnGUI()
	{
        // OnGUI runs several times per frame for layout, repaint and input events. Recomputing on
        // each pass lets a resize take effect at once.
        if( IsRatioConsider )
        {
            updateResolutionRate();
            updateFontSize();
        }

		if( currentMenu_ != null )
		{
			// The current page draws and runs its items first, in MenuArea, before the side panels
			// are laid out.
			currentMenu_.drawMenuItems();
		}

        // 解像度比の取得
        Vector2 ratio   = getResolutionRate();

        // BG表示
        Rect    floorArea   = FloorMenu.Area;
        Vector2 fbtnSize    = FloorMenu.ButtonSize;
        if( IsRatioConsider ) 
        {
            // Example at ratio (1.5,1): button size (250,50) becomes (375,50), and area
            // (0,0,275,385) becomes (0,0,412.5,385).
            fbtnSize = multiplyVec2(fbtnSize, ratio);
            floorArea   = multiplyRect(floorArea, ratio);
        }
        // Must come before the panel's controls, because tmpOptions_ still holds the option
        // panel's sizes from the previous pass.
        setLayoutOption(fbtnSize);
        GUILayout.BeginArea(floorArea);
        // The scroll position is kept in the MenuInfo so it persists between OnGUI passes.
        FloorMenu.scrollPos_ = GUILayout.BeginScrollView(FloorMenu.scrollPos_, Skin.scrollView);

        // BGメニュー表示
        if (currentMenu_ != null)
        {
            GUILayout.Box(currentMenu_.getMenuName(), Skin.box, tmpOptions_ );
        }

        // BGメニュー変更
        if (currentMenu_ != null)
        {
            // The list being enumerated belongs to the old page, so assigning currentMenu_ inside
            // the loop does not disturb it. The break stops drawing the remaining buttons for this
            // event, and the new page's buttons appear on the next pass.
            foreach( DebugMenuBase mMenu in currentMenu_.getMenus() )
            {
                if( GUILayout.Button(mMenu.getMenuName(), Skin.button, tmpOptions_ ) )
                {
                    currentMenu_ = mMenu;
                    break;
                }
            }
        }

		GUILayout.EndScrollView();
        GUILayout.EndArea();

        // Option 描画
        Rect oArea   = OptionMenu.Area;
        Vector2 oBtnSize = OptionMenu.ButtonSize;
        if (IsRatioConsider )
        {
            oBtnSize = multiplyVec2(oBtnSize, ratio);
            oArea   = multiplyRect(oArea, ratio);
        }
        setLayoutOption(oBtnSize);
        GUILayout.BeginArea(oArea);

        OptionMenu.scrollPos_ = GUILayout.BeginScrollView(OptionMenu.scrollPos_, Skin.scrollView);

        // オプションメニュー
        DebugMenuBase pMenu = (currentMenu_ != null) ? currentMenu_.getParent() : null;
        // Top-level pages have no parent. An empty box takes the Return button's place so Repeat
        // and Closed stay in the same spot.
        if (pMenu != null)
        {
            if (GUILayout.Button("Return", Skin.button, tmpOptions_))
            {
                currentMenu_ = pMenu;
            }
        } else {
			GUILayout.Box( "", Skin.box, tmpOptions_ );
		}

        // Repeat mode makes DebugMenuBase.drawItem use RepeatButton for its arrows, so holding an
        // arrow keeps changing the value.
        if (GUILayout.Button(isRepeat_ ? "Repeated" : "Repeat", Skin.button, tmpOptions_))
        {
            isRepeat_ = !isRepeat_;
        }

        if( GUILayout.Button("Closed", Skin.button, tmpOptions_) )
        {
			// Destroys this menu's GameObject through the factory, which runs OnDestroy and
			// restores the fonts. DebugMenuFactory.Instance must exist.
			DebugMenuFactory.Instance.destroyDebugMenu();
        }

		GUILayout.EndScrollView();
        GUILayout.EndArea();
    }


    //==================================================
    /// <summary>
    /// リピートボタンかどうか
    /// </summary>
    /// <returns>判定値</returns>
    //==================================================
    public bool isRepeat()
    {
        return isRepeat_;
    }

    //==================================================
    /// <summary>
    /// 解像度比を取得
    /// </summary>
    /// <returns>解像度比</returns>
    //==================================================
    public Vector2 getResolutionRate()
    {
        return resolutionRate_;
    }

    //==================================================
    /// <summary>
    /// メニュー表示領域の取得
    /// </summary>
    /// <returns>メニュー表示領域</returns>
    //==================================================
    public Rect getMenuArea()
    {
        // Example at ratio (2,2): (270,0,680,620) becomes (540,0,1360,1240).
        Rect area = MenuArea;

        Vector2 rate = getResolutionRate();
        if (IsRatioConsider)
        {
            area = multiplyRect(area, rate);
        }

        return area;
    }

    //==================================================
    /// <summary>
    /// センターボタン幅を取得
    /// </summary>
    /// <returns>センターボタン幅</returns>
    //==================================================
    public float getCenterButtonWidth()
    {
        float width = CenterButtonWidth;
        
        if (IsRatioConsider)
        {
            Vector2 rate = getResolutionRate();
            // At an x ratio of 1.5, the center width 480 becomes 720, and the side width 80
            // becomes 120.
            width = multiplyWidth(width, rate.x);
        }

        return width;
    }

    //==================================================
    /// <summary>
    /// サイドボタン幅を取得
    /// </summary>
    /// <returns>サイドボタン幅</returns>
    //==================================================
    public float getSideButtonWidth()
    {
        float width = SideButtonWidth;

        if (IsRatioConsider)
        {
            Vector2 rate = getResolutionRate();
            width = multiplyWidth(width, rate.x);
        }

        return width;
    }

    //==================================================
    /// <summary>
    /// ボタン高さを取得
    /// </summary>
    /// <returns>ボタン高さ</returns>
    //==================================================
    public float getButtonHeight()
    {
        float height = ButtonHeight;

        if (IsRatioConsider)
        {
            Vector2 rate = getResolutionRate();
            // Height scales by the y ratio, like the font sizes, while widths use x.
            height = multiplyHeigth(height, rate.y);
        }

        return height;
    }

    //==================================================
    /// <summary>
    /// 解像度比を更新
    /// </summary>
    //==================================================
    void updateResolutionRate()
    {
        Vector2 current = new Vector2(Screen.width, Screen.height);
        Vector2 def = DefaultResolution;
        // Example: a 1440x640 screen with the default 960x640 gives (1.5, 1.0).
        resolutionRate_ = new Vector2(current.x / def.x, 
									  current.y / def.y);
    }

    //==================================================
    /// <summary>
    /// フォントサイズの更新
    /// </summary>
    //==================================================
    void updateFontSize()
    {
        // Only the y ratio is used, and the result is truncated to int: a base size of 15 at y
        // ratio 1.5 becomes 22.
        Skin.button.fontSize = (int)(initButtonFontSize_ * resolutionRate_.y );
        Skin.box.fontSize = (int)(initBoxFontSize_ * resolutionRate_.y );
    }

    //==================================================
    /// <summary>
    /// レイアウトオプションを設定
    /// </summary>
    /// <param name="size">ボタンサイズ</param>
    //==================================================
    void setLayoutOption( Vector2 size )
    {
        tmpOptions_[0] = GUILayout.Width( size.x);
        tmpOptions_[1] = GUILayout.Height( size.y );
    }

    //==================================================
    /// <summary>
    /// 横幅計算
    /// </summary>
    /// <param name="width">Width</param>
    /// <param name="rate">割合</param>
    //==================================================
    float multiplyWidth(float width, float rate)
    {
        float result = width;
        // IsRatioConsider is checked again here, so calling this while it is false returns the
        // width unchanged.
        if (IsRatioConsider)
        {
            result *= rate;
        }
        
        return result;
    }

    //==================================================
    /// <summary>
    /// 高さ計算
    /// </summary>
    /// <param name="height">高さ</param>
    /// <param name="rate">割合</param>
    //==================================================
    float multiplyHeigth(float height, float rate)
    {
        float result = height;
        if (IsRatioConsider)
        {
            result *= rate;
        }

        return result;
    }

    //==================================================
    /// <summary>
    /// Rect * Vec
    /// </summary>
    //==================================================
    Rect multiplyRect(Rect rect, Vector2 vec)
    {
        // Both position and size are scaled, so a panel keeps its place relative to the screen: x
        // and width use vec.x, y and height use vec.y.
        Rect ret = rect;
        ret.x *= vec.x;
        ret.y *= vec.y;
        ret.width *= vec.x;
        ret.height *= vec.y;

        return ret;
    }

    //==================================================
    /// <summary>
    /// Vec * Vec
    /// </summary>
    //==================================================
    Vector2 multiplyVec2(Vector2 vec1, Vector2 vec2)
    {
        // Component-wise product, not a dot product.
        Vector2 ret = vec1;
        ret.x = ret.x * vec2.x;
        ret.y = ret.y * vec2.y;

        return ret;
    }
}
