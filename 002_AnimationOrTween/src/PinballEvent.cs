/*
 * Holds event settings edited in the inspector for the pinball game. These cover kill events per
 * enemy, popup events per pattern, start and wall-crash events per stage, slot events, cut-in
 * sound lists and a few timing values. Each lookup scans its list and returns the first entry
 * whose key matches, or null. Most lookups also log a warning when nothing matches. AnimSyncSound
 * turns a timing and a sound-effect id into a delayed one-shot.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class CutInSE {
	[SerializeField]
	private Object CutInObj;
	public List<CutInSEParam> SE = new List<CutInSEParam>();

	public string getCutInObjName()
	{
		// getCutInSE matches entries by this name, so if two entries have objects with the same
		// name, the first one wins.
		return CutInObj.name;
	}
}

[System.Serializable]
public class CutInSEParam {
	public float Timing = -1.0f;
	public eSE Type = eSE.SE_008_cut_in;
}

[System.Serializable]
public class AnimSyncSound {
	/// <summary>
	/// A negative timing (the default) plays nothing, 0 plays at once, and a positive value waits
	/// that many seconds first.
	/// </summary>
	public float Timing = -1.0f;
	public eSE Type = eSE.Invalid;

	public IEnumerator play()
	{
		if(Timing > 0.0f) {
			yield return new WaitForSeconds(Timing);
			SoundPlayer.Instance.playSEDefault(Type, eSEAudio.OneShot1);
		} else if(Timing == 0.0f) {
			SoundPlayer.Instance.playSEDefault(Type, eSEAudio.OneShot1);
		}
	}
}

[System.Serializable]
public class PinballEvent {
	[SerializeField]
	private List<KillEventInfo> KillEvent = new List<KillEventInfo>();
	[SerializeField]
	private List<PopupEventInfo> PopupEvent = new List<PopupEventInfo>();
	[SerializeField]
	private List<StartStageEventInfo> StartStage = new List<StartStageEventInfo>();
	/// <summary>
	/// A single entry kept apart from the per-stage StartStage list; getLastStageStege returns it
	/// without any lookup.
	/// </summary>
	[SerializeField]
	private StartStageEventInfo LastStageStege = new StartStageEventInfo();
	[SerializeField]
	private List<WallCrashEventInfo> WallCrash = new List<WallCrashEventInfo>();
	[SerializeField]
	private List<SlotEventInfo> SlotEvent = new List<SlotEventInfo>();
	[SerializeField]
	private List<CutInSE> CutInSE_List = new List<CutInSE>();
	[SerializeField]
	private float BossKillAnimation = 1.0f;
	[SerializeField]
	private float	ReelTime_Normal = 3.0f;
	[SerializeField]
	private float 	ReelTime_Hole = 3.0f;
	[SerializeField]
	private float 	FanfareTime_Normal = 1.0f;
	[SerializeField]
	private float 	FanfareTime_Hole = 1.0f;

	[SerializeField]
	private Vector2 SlotScorePopupPos = new Vector2(0, 2);

	public void setup()
	{
	}

	public KillEventInfo getKillEvent(DataTable.eEnemy enemy)
	{
		// Returns null without logging a warning, unlike the pattern and stage lookups.
		foreach(var k in KillEvent) {
			if(k.Type == enemy) {
				return k;
			}
		}
		return null;
	}

	public PopupEventInfo getPopupEvent(DataTable.eEnemyPattern pattern)
	{
		foreach(var p in PopupEvent) {
			if(p.Pattern == pattern) {
				return p;
			}
		}
		Debug.LogWarning("Invalid Pattern = "+pattern);
		return null;
	}

	public StartStageEventInfo getStartStageEvent(eStage stage)
	{
		foreach(var s in StartStage) {
			if(s.Stage == stage) {
				return s;
			}
		}
		Debug.LogWarning("Invalid Stage = "+stage);
		return null;
	}

	public StartStageEventInfo getLastStageStege()
	{
		return LastStageStege;
	}

	public WallCrashEventInfo getWallCrashEvent(eStage stage)
	{
		foreach(var w in WallCrash) {
			if(w.Stage == stage) {
				return w;
			}
		}
		Debug.LogWarning("Invalid Stage = "+stage);
		return null;
	}

	public SlotEventInfo getSlotEvent(DataTable.eSlotPattern type)
	{
		foreach(var s in SlotEvent) {
			if(s.Type == type) {
				return s;
			}
		}
		Debug.LogWarning("Invalid pattern = "+type);
		return null;
	}

	public float getBossKillAnimation()
	{
		return BossKillAnimation;
	}

	public float getReelTime_Normal()
	{
		return ReelTime_Normal;
	}

	public float getReelTime_Hole()
	{
		return ReelTime_Hole;
	}

	public float getFanfareTime_Normal()
	{
		return FanfareTime_Normal;
	}

	public float getFanfareTime_Hole()
	{
		return FanfareTime_Hole;
	}

	public Vector2 getSlotScorePopupPos()
	{
		return SlotScorePopupPos;
	}

	/// <summary>
	/// When no object name matches, it returns null without logging, so callers must check for
	/// null.
	/// </summary>
	public CutInSE getCutInSE(string cut_in_name)
	{
		foreach(var c in CutInSE_List) {
			if(c.getCutInObjName() == cut_in_name) {
				return c;
			}
		}

		return null;
	}

	/// <summary>
	/// Matches on EventKey rather than on the slot pattern Type used by getSlotEvent.
	/// </summary>
	public bool isSlotEvent(string event_key)
	{
		foreach(var s in SlotEvent) {
			if(s.EventKey == event_key) {
				return true;
			}
		}

		return false;
	}
}
