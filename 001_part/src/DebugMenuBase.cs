/*
 * Base for one page of the debug menu. DebugMenu calls drawMenuItems on the current page each GUI
 * pass. That call clears the per-item button flags, lets the derived draw() lay out rows with
 * drawItem or drawItemCenterOnly, and then calls the derived execute(), which reads this pass's
 * presses through the vary and isPress methods. A derived class must run onStart as a coroutine.
 * It links the page to its parent and child pages in the hierarchy, waits until DebugMenu.Instance
 * exists and sizes the per-item state; until then nothing is drawn. Item IDs index that state and
 * must lie between 0 and itemMax minus 1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public abstract class DebugMenuBase : MonoBehaviour
{
    //--------------------------------Consts------------------------------//
    public enum eItemType
    {
        /// <summary>
        /// Button draws the center as a clickable label. TextField draws it as an editable field
        /// whose typed text is kept per item.
        /// </summary>
        Button,
        TextField
    }

    //--------------------------------Private,Protedメンバ変数------------------------//
    // 現在のボタンの状態
    ButtonInfo[] buttonInfos_ = null;

    // メニュー
    protected DebugMenu     menu_           = null; 

    // メニュー名
    string      menuName_       = "";

    // 表示アイテム数
	int         itemMax_        = 0;
    
    // 処理開始ﾌﾗｸﾞ
	bool        isStarted_      = false;

    // LayoutOptioin
    GUILayoutOption[] centerBtnOptions_ = new GUILayoutOption[2];  // センターボタン
    /// <summary>
    /// Width/Height options rebuilt on every drawItem call from DebugMenu's scaled sizes, so rows
    /// follow resolution changes.
    /// </summary>
    GUILayoutOption[] sideBtnOptions_   = new GUILayoutOption[2];  // サイドボタン

    /// <summary>
    /// Each page keeps its own scroll position, so coming back to a page restores where it was.
    /// </summary>
    Vector2     scrollPos_      = Vector2.zero; // スクロール

    // メニューリスト
    List<DebugMenuBase>     menuList_       = new List<DebugMenuBase>();

    // 親
    DebugMenuBase           parent_         = null;
    //--------------------------------Public関数----------------------------//
    protected IEnumerator onStart(int itemMax, string name)
    {   
        // 親の情報ならば取得
        Transform parent = this.transform.parent;
        // The parent page is a DebugMenuBase on the direct parent object. DebugMenu is not one, so
        // a page directly under it gets null unless that object also carries a DebugMenuBase.
        if (parent != null)
        {
	        parent_ = parent.GetComponent<DebugMenuBase>();
        }

        // 子の情報を取得
        for (int i = 0; i < this.transform.GetChildCount(); i++)
        {
	        Transform child = this.transform.GetChild(i);
	        // Every DebugMenuBase on each direct child is added, so one child object can
	        // contribute several pages. Grandchildren belong to those pages.
	        DebugMenuBase[] menus = child.GetComponents<DebugMenuBase>();
            foreach( DebugMenuBase menu in menus )
	        {
                menuList_.Add(menu);
	        }

        }

		// Name and count are stored before the wait, so getMenuName already works while the page
		// is still waiting.
		menuName_ = name;
		itemMax_ = itemMax;
		menu_    = DebugMenu.Instance;

        // 初期化待ち
        while( menu_ == null )
        {
			// Polls once a frame until DebugMenu.Instance is set.
			yield return null;
			menu_ 	  = DebugMenu.Instance;
        }

        // An itemMax of zero gives an empty array, and checkIndex then rejects every ID.
        buttonInfos_ = new ButtonInfo[itemMax];
        for (int i = 0; i < buttonInfos_.Length; i++)
        {
            buttonInfos_[i] = new ButtonInfo();
        }

		// Set last, so drawItem and drawMenuItems only proceed once buttonInfos_ exists.
		isStarted_ = true;
    }

    //==================================================
    /// <summary>
    /// 押しフラグを下す
    /// </summary>
    //==================================================
    void setup()
    {
        // The left, right and center flags last for one GUI pass only. Text is not cleared, so
        // typed text stays.
        for (int i = 0; i < buttonInfos_.Length; i++)
        {
            buttonInfos_[i].LButton = false;
            buttonInfos_[i].RButton = false;
            buttonInfos_[i].CButton = false;
        }
    }

    //==================================================
    /// <summary>
    /// メニューアイテムの描画
    /// </summary>
    //==================================================
    public void drawMenuItems()
    {
        if (!isStarted()) { return; }
        setup();

        // 表示位置を取得
        Rect menuArea = menu_.getMenuArea();

        // 描画
        GUILayout.BeginArea(menuArea);
        // Uses DebugMenu's skin, so a page needs no skin of its own.
        scrollPos_ = GUILayout.BeginScrollView(scrollPos_, menu_.Skin.scrollView );
        
        // 派生クラスの描画
        this.draw();

        // スクロールビュー終了
        GUILayout.EndScrollView();

        // execute runs after draw() so the derived logic sees the flags that draw() just recorded
        // in this same pass.
        GUILayout.EndArea();

        //派生クラスの実行
		this.execute();
    }

    //=================================================
    /// <summary>
    /// ﾒﾆｭｰﾘｽﾄを取得
    /// </summary>
    /// <returns>ﾒﾆｭｰﾘｽﾄ</returns>
    //=================================================
    public List<DebugMenuBase> getMenus()
    {
        // The live list is returned; DebugMenu enumerates it to build the floor panel buttons.
        return menuList_;
    }

    //==================================================
    /// <summary>
    /// 値を変更
    /// </summary>
    /// <param name="itemID">アイテムID</param>
    /// <param name="val">値</param>
    /// <param name="vary">毎フレーム変更量</param>
    /// <param name="min">最小値</param>
    /// <param name="max">最大値</param>
    //==================================================
    protected bool varyInt(int itemID, ref int val, int vary, int min, int max)
    {
        return varyInt( itemID, ref val, vary, min, max, false );
    }

    protected bool varyInt( int itemID, ref int val, int vary, int min, int max, bool bLoop)
    {
        // An out-of-range ID logs a warning and leaves val untouched.
        if (!checkIndex(itemID)) { return false; }

        bool isPush = false;

        // Left wins if both arrows report a press in the same pass.
        if (buttonInfos_[itemID].LButton)
        {
            val -= vary;
            isPush = true;
        }
        else if (buttonInfos_[itemID].RButton)
        {
            val += vary;
            isPush = true;
        }

        if (bLoop)
        {
            // Looping jumps to the opposite end instead of carrying the remainder. With min 0, max
            // 10 and vary 3, a right press at 9 gives 12, which becomes 0, not 1.
            if (val < min ) val = max;
            if (val > max) val = min;
        }
        else {
            // Clamping runs even with no press, so a val already outside min..max is pulled in on
            // the first call: 15 with max 10 becomes 10.
            val = Mathf.Clamp(val, min, max);
        }

        return isPush;
    }

    protected bool varyFloat(int itemID, ref float val, float vary, float min, float max)
    {
        return varyFloat(itemID, ref val, vary, min, max, false);
    }

    /// <summary>
    /// Same steps as varyInt, for floats. With vary 0.1, min 0, max 1 and no loop, a right press at
    /// 0.95 gives 1.05, which is clamped to 1.
    /// </summary>
    protected bool varyFloat(int itemID, ref float val, float vary, float min, float max, bool bLoop)
    {
        if (!checkIndex(itemID)) { return false; }

        bool isPush = false;

        if (buttonInfos_[itemID].LButton)
        {
            val -= vary;
            isPush = true;
        } else if (buttonInfos_[itemID].RButton) {
            val += vary;
            isPush = true;
        }

        if (bLoop)
        {
            if (val < min) val = max;
            if (val > max) val = min;
        } else {
            val = Mathf.Clamp(val, min, max);
        }

        return isPush;
    }

    protected bool varyBool(int itemID, ref bool val)
    {
        if (!checkIndex(itemID)) { return false; }

        bool isPush = false;

        // The arrows set the value rather than toggling it: left always gives false, right always
        // gives true.
        if (buttonInfos_[itemID].LButton)
        {
            val = false;
            isPush = true;
        } else if (buttonInfos_[itemID].RButton) {
            val = true;
            isPush = true;
        }

        return isPush;
    }

	protected void varyString( int itemID, ref string text )
	{
        if (!checkIndex(itemID)) { return ; }

		// Copies the item's typed text, without the label that drawCenterButton shows in front of
		// it. The caller gets no signal of whether it changed.
		text = buttonInfos_[itemID].Text;
	}

    protected bool isPressLeftButton(int itemID)
    {
        if (!checkIndex(itemID)) { return false; }

        return buttonInfos_[itemID].LButton;
    }

    protected bool isPressRightButton(int itemID)
    {
        if (!checkIndex(itemID)) { return false; }

        return buttonInfos_[itemID].RButton;
    }

	protected bool isPressCenterButton( int itemID )
	{
		if (!checkIndex(itemID)) { return false; }

		// True only in the pass where the center button was clicked, and only for items drawn as
		// eItemType.Button.
		return buttonInfos_[itemID].CButton;
	}

    //==================================================
    /// <summary>
    /// アイテムの描画
    /// </summary>
    /// <param name="itemID">アイテムID</param>
    /// <param name="text">項目名</param>
    //==================================================
    protected void drawItem(int itemID, string text)
    {
		drawItem(itemID, text, eItemType.Button );
    }

    //==================================================
    /// <summary>
    /// アイテムの描画(センター押しボタンのみ)
    /// </summary>
    /// <param name="itemID">アイテムID</param>
    /// <param name="text">項目名</param>
    //==================================================
    protected void drawItemCenterOnly(int itemID, string text)
    {
		drawItemCenterOnly(itemID, text, eItemType.Button );
    }

    //==================================================
    /// <summary>
    /// アイテムの描画
    /// </summary>
    /// <param name="itemID">アイテムID</param>
    /// <param name="text">項目名</param>
    /// <param name="type">アイテム描画のﾀｲﾌﾟ</param>
    //==================================================
    protected void drawItem( int itemID, string text, eItemType type )
    {
        // itemID is not range-checked in this method, so it must be below itemMax.
        if (!isStarted_) { return; }

        // ボタンの高さ指定
        float height = menu_.getButtonHeight();
        // Sizes are fetched on each call so rows follow the current resolution ratio.
        setOptions(ref centerBtnOptions_, new Vector2(menu_.getCenterButtonWidth(), height));
        setOptions(ref sideBtnOptions_, new Vector2(menu_.getSideButtonWidth(), height));

        GUIStyle style = menu_.Skin.button;

        // 変更ボタン描画
        GUILayout.BeginHorizontal();
        // Repeat mode comes from DebugMenu's option panel. RepeatButton reports true on each pass
        // while it is held, so the value keeps changing; Button reports only the click.
        if (menu_.isRepeat())   // リピートボタン描画
        {
            buttonInfos_[itemID].LButton = GUILayout.RepeatButton("<<", style, sideBtnOptions_);
            // The center is drawn between the arrows, giving a horizontal row of side, center,
            // side.
            drawCenterButton( itemID, type, text );
            buttonInfos_[itemID].RButton = GUILayout.RepeatButton(">>", style, sideBtnOptions_);
        } else {
            buttonInfos_[itemID].LButton = GUILayout.Button("<", style, sideBtnOptions_ );
			drawCenterButton( itemID, type, text );
            buttonInfos_[itemID].RButton = GUILayout.Button(">", style, sideBtnOptions_ );
        }

        GUILayout.EndHorizontal();
    }

    //==================================================
    /// <summary>
    /// アイテムの描画（センターボタンのみ）
    /// </summary>
    /// <param name="itemID">アイテムID</param>
    /// <param name="text">項目名</param>
    /// <param name="type">アイテム描画のﾀｲﾌﾟ</param>
    //==================================================
    protected void drawItemCenterOnly(int itemID, string text, eItemType type)
    {
        if (!isStarted_) { return; }

        // ボタンの高さ指定
        float height = menu_.getButtonHeight();
        // The single center control spans the width of a full row: at ratio 1 that is 480 + 2*80 +
        // 8 = 648.
        float sideWidth = menu_.getSideButtonWidth() * 2;
	    float spacerSize = 8;
        setOptions(ref centerBtnOptions_, new Vector2(menu_.getCenterButtonWidth() + sideWidth + spacerSize, height));

        // No horizontal group and no arrows are drawn, so the L and R flags stay false and the
        // vary methods report no press for this item.
        drawCenterButton(itemID, type, text);
    }

    //==================================================
    /// <summary>
    /// センターボタンの描画
    /// </summary>
    /// <param name="itemID">アイテムID</param>
    /// <param name="type">アイテム描画のﾀｲﾌﾟ</param>
    /// <param name="text">項目名</param>
    //==================================================
    void drawCenterButton( int itemID, eItemType type, string text )
    {
        switch (type)
        {
            case eItemType.TextField:
                {
                    // With a label, the field shows the label plus the typed text, and only the
                    // part after the label is stored. For example, label "Name:" with Text "ab"
                    // shows "Name:ab", and typing c stores "abc".
                    if (text.Length > 0)
                    {
                        string newStr = GUILayout.TextField(text + buttonInfos_[itemID].Text, menu_.Skin.textField, centerBtnOptions_);
                        // Deleting into the label, as in "Name" (shorter than "Name:"), restores
                        // the bare label and so clears the stored text.
                        if (newStr.Length < text.Length) { newStr = text; }
                        // An edit inside the label itself is dropped. Every occurrence of the label
                        // is removed, so typed text that contains the label text loses it as well.
                        if (newStr.StartsWith(text)) { buttonInfos_[itemID].Text = newStr.Replace(text, ""); }
                    }
                    else {
                        // Without a label, the field edits the stored text directly.
                        buttonInfos_[itemID].Text = GUILayout.TextField(buttonInfos_[itemID].Text, menu_.Skin.textField, centerBtnOptions_);
                    }
                    break;
                }

			case eItemType.Button:
				buttonInfos_[itemID].CButton = GUILayout.Button(text, menu_.Skin.button, centerBtnOptions_);
				break;
        }

    }

    //==================================================
    /// <summary>
    /// メニュー名取得
    /// </summary>
    /// <returns>パネル名</returns>
    //==================================================
    public string getMenuName()
    {
        return menuName_;
    }

    //==================================================
    /// <summary>
    /// デバックメニューが初期化されているかどうか
    /// </summary>
    //==================================================
	public bool isStarted()
	{
		return isStarted_;
	}

    //=================================================
    /// <summary>
    /// 親メニューを取得
    /// </summary>
    //=================================================
    public DebugMenuBase getParent()
    {
        // Null for a top-level page; DebugMenu shows Return only when this is non-null.
        return parent_;
    }


    //==================================================
    /// <summary>
    /// サイズを設定
    /// </summary>
    /// <param name="options">オプション</param>
    /// <param name="size">サイズ</param>
    //==================================================
    void setOptions(ref GUILayoutOption[] options, Vector2 size )
    {
        // The array is filled in place; both callers pass arrays of length 2.
        options[0] = GUILayout.Width(size.x);
        options[1] = GUILayout.Height(size.y);
    }

    //--------------------------------Virtual関数----------------------------//
	public abstract void execute();
    /// <summary>
    /// Derived pages lay out their rows in draw() and act on the results in execute(). Both run on
    /// every GUI pass while the page is current.
    /// </summary>
    public abstract void draw();

    //--------------------------------Private関数----------------------------//
    //==================================================
    /// <summary>
    /// インデックス値が正常か判定
    /// </summary>
    /// <param name="itemID">アイテムID</param>
    /// <returns>判定値</returns>
    //==================================================
    bool checkIndex(int itemID)
    {
        // Valid IDs are 0 to itemMax_-1: with itemMax 3, IDs 0, 1 and 2 pass, and 3 logs a
        // warning.
        if (itemID >= itemMax_ || itemID < 0)
        {
            Debug.LogWarning("itemID Over : " + itemID);

            return false;
        }

        return true;
    }

    //--------------------------------private クラス----------------------------//

    // ボタン情報
    private class ButtonInfo
    {
        /// <summary>
        /// Per-item state. setup resets the three press flags every pass, while Text keeps the
        /// typed text across passes.
        /// </summary>
        public bool LButton = false;
        public bool RButton = false;
        public bool CButton = false;
        public string Text = "";
    }

}
