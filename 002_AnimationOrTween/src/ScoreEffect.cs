/*
 * Drives two score effects: a flash that swaps the score display's sprites for their lit variants
 * for half a second, and a pool of small floating score popups. Popups are GameObjects found by
 * name in Start and kept inactive while free. findFreeScore claims the first inactive one, or slot
 * 0 when all are busy, and sets its digit sprites from the points. MiniScoreDraw then moves it up
 * with iTween and deactivates it when the tween ends. Popups for world objects are placed by
 * projecting through the perspective camera to the screen and back through the UI camera.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// スコアエフェクト.
/// </summary>
public class ScoreEffect : MonoBehaviour
{
	//------------------------------------------------------------
	// 点滅
	//------------------------------------------------------------
	private UISprite Berry;
	/// <summary>
	/// The score digit sprites, inactive ones included.
	/// </summary>
	private UISprite[] ScoreSprites;
	private ulong Score;
	private bool LightUp;
	private float LightUpTimer;
    private bool bPause_ = false;
	//------------------------------------------------------------
	// 飛ぶスコア
	//------------------------------------------------------------
	private GameObject[] MiniScores = new GameObject[DataTable.SCORE_EFFECT_MAX];
	/// <summary>
	/// Seconds a popup takes to rise. cache lowers it to 0.1 while it runs, and getMoveTime returns
	/// whatever value it holds at that moment.
	/// </summary>
	[SerializeField]
	private float MoveTime = 0.5f;
	/// <summary>
	/// Local distance a popup rises.
	/// </summary>
	[SerializeField]
	private float MoveValue = 10;
    private Camera orthoCamera_ = null;
    private Camera persCamera_ = null;

    //--------------------------------
    /// <summary>
    /// インスタンス.
    /// </summary>
	private static ScoreEffect instance_ = null;
	public static ScoreEffect Instance
	{
		get {
			// Logs a warning but still returns null when no instance has woken.
			if (instance_ == null) {
				Debug.LogWarning("ScoreEffect instance Null");
			}
			return instance_;
		}
	}
	//--------------------------------
	/// <summary>
	/// Awake()
	/// 初期化.
	/// </summary>
	private void Awake()
	{
		instance_ = this;
	}

	//--------------------------------
	/// <summary>
	/// Start()
	/// 選択オブジェクト取得.
	/// </summary>
	private void Start()
	{
		GetScoreSprite();
        // The cameras are fetched here, so the GameObject-target GetMiniScore overload needs Start
        // to have run.
        persCamera_ = PinballResource.Instance.getPersCamera();
        orthoCamera_ = PinballResource.Instance.getUICamera().camera;
    }
    //--------------------------------
    /// Update()
    //--------------------------------
    private void Update()
    {
        if (LightUp && !bPause_)
        {
            LightUpTimer += Time.deltaTime;

            // A flash lasts 0.5 s of unpaused time, and then the normal sprites come back.
            if (LightUpTimer >= 0.5)
            {
                EndLightUpScore();
            }
        }

        // スコアエフェクトを破壊
        if (Berry == null)
        {
            foreach (GameObject mini in MiniScores)
            {
                if (mini.active) break;
                Destroy(this.gameObject);
            }
        }
    }
	//----------------------------------------
	/// <summary>
	/// GetScoreSprite()
	/// オブジェクト取得.
	/// </summary>
	private void GetScoreSprite()
	{
		Berry = GameObject.Find("logo03_berry").GetComponent<UISprite>() ;
		ScoreSprites = GameObject.Find("Score_NUM").GetComponentsInChildren<UISprite>(true);
		
		// スコアエフェクト
		for(int i = 0; i < DataTable.SCORE_EFFECT_MAX; ++i)
		{
			MiniScores[i] = GameObject.Find("Panel_Points2_0" + i);
			// Free slots are the inactive ones, so every slot starts inactive.
			MiniScores[i].SetActiveRecursively(false);
		}
	}
	
	//----------------------------------------
	/// <summary>
	/// LightUpScore()
	/// エレベータギミック用.
	/// </summary>
	public void LightUpScore()
	{
		// Restoring first keeps a repeat call from adding 100 to names that were already raised.
		if (LightUp) {
			EndLightUpScore();
		}
		Berry.spriteName = "Score_font_103";
		Berry.MakePixelPerfect();
		foreach(UISprite us in ScoreSprites)
		{
			string strName = us.spriteName;
			// The number is everything from index 13 on. Example: a tail of "007" becomes 107, and
			// EndLightUpScore turns 107 back into "007" with D3 padding.
			string strNum = strName.Substring(13);
			strName = strName.Replace(strNum, string.Empty);
			int intNum = int.Parse(strNum) + 100;
			us.spriteName = strName + intNum;
			us.MakePixelPerfect();
		}

		LightUp = true;
	}

	//----------------------------------------
	/// <summary>
	/// EndLightUpScore()
	/// エレベータギミック用.
	/// </summary>
	public void EndLightUpScore()
	{
		Berry.spriteName = "Score_font_003";
		Berry.MakePixelPerfect();
		foreach(UISprite us in ScoreSprites)
		{
			string strName = us.spriteName;
			string strNum = strName.Substring(13);
			strName = strName.Replace(strNum, string.Empty);
			int intNum = int.Parse(strNum) - 100;
			us.spriteName = strName + intNum.ToString("D3");
			us.MakePixelPerfect();
		}

		LightUpTimer = 0.0f;
		LightUp = false;
	}

	//----------------------------------------
	/// <summary>
	/// GetMiniScore()
	/// 獲得スコア.
	/// </summary>
	/// <param name="Target">ターゲット.</param>
	/// <param name="addScore">加点数.</param>
	public void GetMiniScore(GameObject Target, int addScore, bool bonus)
	{
		// The default offset is 2 world units above the target, applied before projection.
		GetMiniScore(Target, addScore, new Vector2(0.0f, 2.0f), bonus);
	}

    //----------------------------------------
    /// <summary>
    /// GetMiniScore()
    /// 獲得スコア.
    /// </summary>
    /// <param name="Target">ターゲット.</param>
    /// <param name="addScore">加点数.</param>
    /// <param name="Offset">オフセット.</param>
    public void GetMiniScore(GameObject Target, int addScore, Vector2 Offset, bool bonus)
	{
		GameObject score = findFreeScore(addScore, bonus);

		Vector3 offsetPos = new Vector3(Offset.x, Offset.y, 0);
        // Obj::pos	  => persCamera::world  => persCamera:screen => orthoCameta:world
        // Obj::world => persCamera::screen => orthoCameta:world
        Vector3 posScreen = persCamera_.WorldToScreenPoint(Target.transform.position + offsetPos);
        Vector3 objWorld  = orthoCamera_.ScreenToWorldPoint(posScreen);
        // スコアポイントは手前に表示する
        objWorld.z = score.transform.localPosition.z;

        // Every popup placed here uses slot 0's local z as its world z.
        score.transform.position = new Vector3(objWorld.x, objWorld.y, MiniScores[0].transform.localPosition.z);

		StartCoroutine("MiniScoreDraw", score);
	}

	//----------------------------------------
	/// <summary>
	/// GetMiniScore()
	/// 獲得スコア.
	/// </summary>
	/// <param name="targetPos">ターゲット座標.</param>
	/// <param name="addScore">加点数.</param>
	public void GetMiniScore(Vector3 targetPos, int addScore, bool bonus)
	{
		GameObject score = findFreeScore(addScore, bonus);
		
		score.transform.localPosition = targetPos;
		
		StartCoroutine("MiniScoreDraw", score);
	}
	//----------------------------------------------
	// キャッシュ処理
	//----------------------------------------------
	public IEnumerator cache()
	{
		// Runs one 1000-point popup at the origin with a 0.1 s move and waits for it to finish
		// before restoring MoveTime. Popups started meanwhile also move in 0.1 s.
		float tmpMoveTime = MoveTime;
		MoveTime = 0.1f;

		GameObject score = findFreeScore(1000, false);
		
		score.transform.localPosition = Vector3.zero;
		
		yield return StartCoroutine("MiniScoreDraw", score);

		MoveTime = tmpMoveTime;
	}

	//----------------------------------------------
	/// <summary>
	/// findFreeScore()
	/// </summary>
	private GameObject findFreeScore(int addScore, bool bonus)
	{
		int i    = 0;
		string unitName = null;
		
		// スコア配列のオブジェクト使用権を探し、割り当てる
		foreach(GameObject miniScore in MiniScores)
		{
			// i ends at the first inactive slot. When every slot is active it reaches
			// SCORE_EFFECT_MAX, and slot 0 is taken over.
			if (miniScore.active) {
				i++;
				continue;
			}
			break;
		}

		if (i >= DataTable.SCORE_EFFECT_MAX) {
			i = 0;
		}
		
		MiniScores[i].active = true;
		
		// unitName becomes the largest power of ten from 1,000,000 down to 10 that addScore
		// reaches. Example: 2500 gives "1000". Below 10 it stays null, so no group matches.
		for(int n = 6; n > 0; n--)
		{
			if(addScore >= (int)Mathf.Pow(10, n) && unitName == null)
			{
				unitName = ((int)Mathf.Pow(10, n)).ToString();
			}
		}
		
		UISprite[] us = MiniScores[i].GetComponentsInChildren<UISprite>(true);
		foreach(UISprite u in us)
		{
			if(u.transform.parent.name == unitName)
			{
				u.gameObject.active = true;
			}
			else
			{
				u.gameObject.active = false;
			}
			
			if(u.gameObject.name.Length >= 9)
			{
				// Characters 4 to 10 of the sprite name give its place divisor. With 2500, a
				// divisor of 1000 shows 2, 100 shows 5, and 10000 is hidden. A sprite ends active
				// only if it sits under the unitName group and its divisor is reached.
				string suji = u.gameObject.name.Substring(4, 7) ;
				if(addScore >= int.Parse(suji))
				{
					u.spriteName = "damage_number_00" + (addScore / int.Parse(suji)) % 10;
					u.MakePixelPerfect() ;
				}
				else
				{
					u.gameObject.active = false;
				}
			}
			else
			{
				u.gameObject.active = false;
			}
		}
		
		// bonus
		if (bonus) {
			// The loop above hid the first child named "bonus" because its name is shorter than 9
			// characters, and it is switched on again here.
			foreach(UISprite u in us) {
				if (u.gameObject.name == "bonus") {
					u.gameObject.active = true;
					break;
				}
			}
		}

		return MiniScores[i];
	}

	//----------------------------------------
	/// <summary>
	/// MiniScoreDraw()
	/// </summary>
	private IEnumerator MiniScoreDraw(GameObject mScore)
	{
		iTween.MoveTo(mScore, iTween.Hash("y", mScore.transform.localPosition.y + MoveValue, "time", MoveTime, "islocal", true ));
		
		// iTween removes its component when the move ends. This loop polls each frame until then
		// and afterwards frees the slot by deactivating it.
		while(mScore.GetComponent<iTween>())
		{
			yield return 0;
		}
		
		mScore.SetActiveRecursively(false);
	}

	public void ScoreEffectReset()
	{
		foreach (GameObject mini in MiniScores)
		{
			mini.active = false;
		}
	}

    public void pause(bool bPause)
    {
    }

    public float getMoveTime()
    {
        return MoveTime ;
    }
}
