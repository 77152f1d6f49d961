/*
 * Opens and closes the debug menu. A single persistent instance calls OnCommandTrigger on its own
 * GameObject every frame through SendMessage, and a component there that calls SetTrigger(true)
 * toggles the menu. Opening loads the "debug" scene additively. The DebugMenu it contains is then
 * looked up and kept, and closing destroys that object. With IsDebugOnly set, the factory removes
 * itself outside debug builds, and a corner label marks that it is active.
 */
using UnityEngine;

public class DebugMenuFactory : MonoBehaviour
{
    //--------------------------------Consts------------------------------//
	public enum eTextPos
	{
		/// <summary>
		/// Invalid skips the corner label; the other values pick the corner where addGUIText places
		/// it.
		/// </summary>
		Invalid = -1,
		TopRight,
		TopLeft,
		ButtomRight,
		ButtomLeft,
	}

    //--------------------------------Public変数----------------------------//

    // デバックビルド時以外は消す
    public bool IsDebugOnly		= true;
	public eTextPos TextPos		= eTextPos.ButtomLeft;

    //--------------------------------Private,Protedメンバ変数------------------------//
	// 呼び出し中ﾌﾗｸﾞ
    bool		isCreate_	    = false;
	/// <summary>
	/// Reset each Update before OnCommandTrigger runs, so a SetTrigger call counts only for the
	/// frame in which it is made.
	/// </summary>
	bool		isTrigger_		= false;

    /// <summary>
    /// The DebugMenu's GameObject, found after the additive load. It is null until found and again
    /// after closing.
    /// </summary>
    GameObject debugScene_      = null;     // ﾗﾝﾀｲｱｾｯﾄ
    //--------------------------------Public関数----------------------------//

	// シングルトンｲﾝｽﾀﾝｽ
	static DebugMenuFactory instance_ = null;
	public static DebugMenuFactory Instance
	{
		get{ return instance_; }
	}

	//==================================================
	/// <summary>
	/// つぎのｳﾌﾞｼﾞｪｸﾄを再生時にメニューをtrueにするかどうか。
	/// </summary>
	/// <param name="bTrigger">If set to <c>true</c> the menu is toggled.</param>
	//==================================================
	public void SetTrigger( bool bTrigger )
	{
		isTrigger_ = bTrigger;
	}

	//==================================================
	/// <summary>
	/// 初期化
	/// </summary>
	//==================================================
	void Awake()
	{
		if (isCreateInstance())
		{
			createInstance();
		} 
		else {
			// Outside debug builds with IsDebugOnly set, the factory removes itself, so no trigger
			// can open the menu.
			Destroy(this.gameObject);
		}
	}

    //==================================================
    /// <summary>
    /// インスタンス化
    /// </summary>
    //==================================================
    void createInstance()
    {
        if( instance_ == null )
        {
			if( this.TextPos != eTextPos.Invalid )
			{
				addGUIText();
			}

		    instance_ = this;
		    DontDestroyOnLoad(this);

        }else {
		    Destroy( this.gameObject );
        }
    }

    //==================================================
    /// <summary>
    /// デバックメニュー作成可能かどうか。
    /// </summary>
    /// <returns>実行可能かどうか。</returns>
    //==================================================
    bool isCreateInstance()
    {
		if( !IsDebugOnly )
		{
			return true;
		}

		if( Debug.isDebugBuild )
		{
			return true;
		}

		return false;
    }
    //==================================================
    /// <summary>
    /// 破棄
    /// </summary>
    //==================================================
    void OnDestroy()
    {
		// Closing here means the menu goes away together with the factory.
		destroyDebugMenu();
    }

    //==================================================
    /// <summary>
    /// アタッチされた、ｵﾌﾞｼﾞｪｸトに GUITextを追加する
    ///  初期化済みの場合、それのｺﾝﾎﾟｰﾈﾝﾄを取得する。
    /// </summary>
    //==================================================
	void addGUIText()
	{
		GUIText guiText;

		guiText = base.gameObject.GetComponent<GUIText>();
		if( guiText == null )
		{
			guiText = base.gameObject.AddComponent<GUIText>();
			// The text is set only on a newly added label; an existing GUIText keeps its own text.
			guiText.text = "Debug Menu";
		}


		Vector3 pos	= Vector3.zero;
		TextAlignment	textAlignment	= TextAlignment.Left;
		TextAnchor		textAnchor		= TextAnchor.UpperCenter;
		switch( TextPos )
		{
		case eTextPos.ButtomLeft:
			textAlignment	= TextAlignment.Left;
			textAnchor		= TextAnchor.LowerLeft;
			// GUIText is placed by the transform's x and y as fractions of the screen. The values
			// 0.01 and 0.99 keep the label just inside the corner, and the matching anchor makes
			// it extend inward.
			pos				= new Vector3( 0.01f, 0.01f, 0.0f );
			break;
		case eTextPos.ButtomRight:
			textAlignment	= TextAlignment.Right;
			textAnchor		= TextAnchor.LowerRight;
			pos				= new Vector3( 0.99f, 0.01f, 0.0f );
			break;
		case eTextPos.TopLeft:
			textAlignment	= TextAlignment.Left;
			textAnchor		= TextAnchor.UpperLeft;
			pos				= new Vector3( 0.01f, 0.99f, 0.0f );
			break;
		case eTextPos.TopRight:
			textAlignment	= TextAlignment.Right;
			textAnchor		= TextAnchor.UpperRight;
			pos				= new Vector3( 0.99f, 0.99f, 0.0f );
			break;
		}

		guiText.anchor = textAnchor;
		guiText.alignment = textAlignment;
		this.transform.position = pos;
	}

    //==================================================
    /// <summary>
    /// 派生クラスの実行
    /// </summary>
	//==================================================
	void Update()
	{

        // デバックメニューノ存在チェック
        if(isCreate_ && debugScene_ == null)
        {
            // The additive load finishes later, so this lookup repeats each frame until a
            // DebugMenu exists.
            DebugMenu menu = FindObjectOfType(typeof(DebugMenu)) as DebugMenu;
            debugScene_ = ( menu == null )? null : menu.gameObject;
        }


		// フラグ初期化
		isTrigger_ = false;

		// 派生クラスの実行
		SendMessage( "OnCommandTrigger" );


		// トリガーがﾌﾟﾚｲされていない。
		if( !isTrigger_ ){ return ; }

        // デバックメニューが作られていない
        if( !isCreate_ )
        {
			// メニューを開く
            createDebugMenu();

        } else {

            // もしものため。
            if (debugScene_ != null)
            {
				// メニューを閉じる
                destroyDebugMenu();
            }
            // If no DebugMenu has been found yet, nothing is destroyed and only the flag is
            // cleared.
            isCreate_ = false;
        }
    }

    //==================================================
    /// <summary>
    /// デバッグメニューを作成する
    /// </summary>
    //==================================================
    public void createDebugMenu()
    {
        // isCreate_ is set at once, before the scene has loaded, so isOpenMenu reports true from
        // here on.
        Application.LoadLevelAdditive("debug");
        isCreate_ = true;
    }
    //==================================================
    /// <summary>
    /// デバッグメニューを破棄する
    /// </summary>
    //==================================================
    public void destroyDebugMenu()
    {
        if (debugScene_ != null)
        {
            // Destroying the DebugMenu object runs its OnDestroy, which restores the skin's font
            // sizes.
            Destroy(debugScene_);
            debugScene_ = null;
        }

        isCreate_ = false;
    }

    //==================================================
    /// <summary>
    /// メニューが起動中か
    /// </summary>
    /// <returns>判定値</returns>
    //==================================================
    public bool isOpenMenu()
    {
        return isCreate_;
    }

}
