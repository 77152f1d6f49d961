/*
 * Base for scene parts that replace one another. A part is built by calling load, then asyncLoad
 * if requested, then setup. setup clears the asset list after onSetup, so assets can be
 * instantiated only inside onSetup. startNextPart runs nextPart: it blocks input, fades out,
 * creates and loads the next part, and destroys this one after taking back its Anchor panels. It
 * then sets up the new part, frees unused assets and runs garbage collection, fades in and calls
 * setupAfterFadein. prevPart is static and keeps the name of the part that left last.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// ロード時に load() , asyncLoad() , setup() が呼ばれる
/// </summary>
public abstract class PartBase : LoadObjectsHolder {
	
    /// <summary>
    /// Set from this.name, which for parts created by BootPart or nextPart is the part's component
    /// name.
    /// </summary>
    public static string prevPart = string.Empty;
	
	/// <summary>
	/// Found in Start by name and switched on and off around each fade.
	/// </summary>
	GameObject PanelFade;
	
	// 非同期ロードを使用する場合記述
    private bool bUseAsyncLoad_ = false;
    
    /// <summary>
    /// 絶対に必要 (Resourceからロード:Loadするのみ)
    /// </summary>
    public abstract void load();
	
	/// <summary>
	/// setupの前に非同期処理が必要な場合 後に必要な場合は setupAfterFadein に実装する
	/// </summary>
    public virtual IEnumerator asyncLoad() { yield break; }
    
    /// <summary>
    /// ロードしたオブジェクトの操作や初期化
    /// </summary>
    /// <param name="args"></param>
	public abstract void onSetup(Hashtable args);
    /// <summary>
    /// フェード完了後に呼んでほしい処理
    /// </summary>
    protected virtual IEnumerator setupAfterFadein() { yield break; }
    
	public void setup(Hashtable args) {
		onSetup(args);
		// After this, instantiateObject indices are out of range, so subclasses instantiate only
		// within onSetup.
		clearLoadedObjects();
	}
	
	void Start(){
        //'Anchor'下でないのでフルパスで捕捉する
	    PanelFade = GameObject.Find("Fade");
    }

    /// <summary>
    /// 決定SE , キャンセルSE
    /// </summary>
    public void playDecideSE()
    {
        SoundPlayer.Instance.playSEDefault(eSE.SE_001_decide,  eSEAudio.OneShot1);
    }
    public void playCancelSE()
    {
        SoundPlayer.Instance.playSEDefault(eSE.SE_002_Cancel,  eSEAudio.OneShot1);
    }
    
    /// <summary>
    /// 非同期ロードを使用する場合この関数を使用して asyncLoad で非同期処理部分を記述する .
    /// </summary>
    public void useAsyncLoad()
    {
        bUseAsyncLoad_ = true;
    }

    /// <summary>
    /// 使用する/しないの取得
    /// </summary>
    public bool isUseAsyncLoad()
    {
        return bUseAsyncLoad_;
    }
    
    IEnumerator nextPart(string next_part_str, bool isFade, Hashtable args)
    {
        Input.enable = false;
        
        if (isFade)
        {
            //フェードアウト開始 ( 次パートがメインステージならNowLoadingを表示 )
            yield return EventPlayer.Instance.StartCoroutine(Fade.Instance.startFadeOut());
            // The Now Loading panel is shown only when the next part is MainStage, and only on the
            // fading path.
            if (Part.getPartName(ePart.MainStage) == next_part_str)
            {
                GameObject LoadObj = FindGameObject("Panel_Nowloading", false);
                if (LoadObj) {
                    LoadObj.SetActiveRecursively(true);
                    UIWidget[] widgets = LoadObj.GetComponentsInChildren<UIWidget>();
                    foreach (UIWidget widget in widgets) {
                        widget.enabled = true;
                    }
                }
                else {
                    Debug.LogWarning("Not Found Panel_Nowloading");
                }
            }
        }
        
        // Recorded before this object is destroyed, so the next part can read which part it came
        // from.
        prevPart = this.name;
		
        // 次のパート作成
        GameObject part_obj = new GameObject(next_part_str);
        // The next part is loaded while this part still exists, so both sets of objects are alive
        // until Destroy below.
        PartBase next_part = (PartBase)part_obj.AddComponent(next_part_str);

        if (next_part != null)
        {
            next_part.load();
            if (next_part.isUseAsyncLoad()) {
                yield return StartCoroutine(next_part.asyncLoad());
            }
        } else {
            Debug.LogWarning("Not Create Part !! Try Part is " + next_part_str);
        }

		// end runs after the next part's load and asyncLoad, but before this part's panels are
		// taken back and destroyed.
		end();

		// Anchorの子にしたパネルを自分の子に戻してから破棄
		foreach(GameObject o in uiAnchorList){
            o.transform.parent = this.transform;
		}
        // The coroutine keeps running after this because startNextPart starts it on EventPlayer,
        // not on this object. Later waits also go through EventPlayer.
        Destroy(this.gameObject);
        
        yield return new WaitForEndOfFrame();
		
        if (isFade)
        {
            PanelFade.SetActiveRecursively(true);
            yield return EventPlayer.Instance.StartCoroutine(Fade.Instance.startFade(1.0f, 0.0f, 0.0f));
            PanelFade.SetActiveRecursively(false);
        }
        
        if (isFade)
        {
            PanelFade.SetActiveRecursively(true);
            yield return EventPlayer.Instance.StartCoroutine(Fade.Instance.startFade(0.0f, 1.0f, 0.0f));
        }
        
        // 次のパートが作成されていたらsetupしてからフェードイン
        if (next_part != null)
        {
            // The new part's onSetup runs only after the old part has been destroyed and the frame
            // has ended.
            next_part.setup(args);
        }

        // 不要になったアセットとメモリを解放
        yield return Resources.UnloadUnusedAssets();
        System.GC.Collect(System.GC.MaxGeneration, System.GCCollectionMode.Forced);
        System.GC.WaitForPendingFinalizers();
        System.GC.Collect(System.GC.MaxGeneration, System.GCCollectionMode.Forced);
        yield return null;
		
        if (isFade)
        {
            // The Now Loading panel is hidden again only on the fading path, before the fade-in
            // starts.
            GameObject LoadObj = FindGameObject("Panel_Nowloading", false);
            if (LoadObj) {
                UIWidget[] widgets = LoadObj.GetComponentsInChildren<UIWidget>();
                foreach (UIWidget widget in widgets) {
                    widget.enabled = false;
                }
                LoadObj.SetActiveRecursively(false);
            }
            yield return EventPlayer.Instance.StartCoroutine(Fade.Instance.startFadeIn());
            PanelFade.SetActiveRecursively(false);
            if (next_part != null)
            {
                // setupAfterFadein starts only after the fade-in completes, and only when fading.
                yield return EventPlayer.Instance.StartCoroutine(next_part.setupAfterFadein());
            }
        }

        // Input stays blocked for the whole transition and comes back only here.
        Input.enable = true;
    }

    /// <summary>
    /// 次のパートの開始( フェードあり/args = null )
    /// </summary>
    public IEnumerator startNextPart(ePart part)
    {
        // Shorthand that passes null args, so the next part's onSetup receives null.
        yield return EventPlayer.Instance.StartCoroutine(startNextPart(part, null));
    }
    
    /// <summary>
    /// 次のパートの開始( フェードあり )
    /// </summary>
    public IEnumerator startNextPart(ePart part, Hashtable args)
    {
        // The fade object stays active for the whole nextPart run and is switched off once it
        // ends.
        PanelFade.SetActiveRecursively(true);
        yield return EventPlayer.Instance.StartCoroutine(nextPart(Part.getPartName(part), true, args));
        PanelFade.SetActiveRecursively(false);
    }
    
    /// <summary>
    /// 次のパートの開始前に呼ばれます
    /// </summary>
    protected virtual void end() {}
    
    /// <summary>
    /// 名前でGameObjectを検索する
    /// </summary>
    /// <param name="name">GameObjectの名前</param>
    /// <param name="activeOnly">falseにすると非アクティブなものも取れます</param>
    protected GameObject FindGameObject(string name, bool activeOnly) {
        if (activeOnly) {
            return GameObject.Find(name);
        }
        // activeOnly false scans every GameObject Resources knows about, including inactive
        // objects and prefab assets, and returns the first name match. activeOnly true uses
        // GameObject.Find, which sees only active objects.
        GameObject[] objs = Resources.FindObjectsOfTypeAll(typeof(GameObject)) as GameObject[];
        foreach (GameObject obj in objs)
        {
            if (obj.name == name)
            {
                return obj;
            }
        }
        return null;
    }
    protected GameObject FindGameObject(string name, string parentName, bool activeOnly)
    {
        if (activeOnly)
        {
            return GameObject.Find(name);
        }
        GameObject[] objs = Resources.FindObjectsOfTypeAll(typeof(GameObject)) as GameObject[];
        foreach (GameObject obj in objs)
        {
            // Only the direct parent's name is compared, so root objects never match.
            if (obj.name == name && obj.transform.parent != null && obj.transform.parent.gameObject.name == parentName)
            {
                return obj;
            }
        }
        return null;
    }
}
