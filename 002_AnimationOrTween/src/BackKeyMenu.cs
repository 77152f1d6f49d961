/*
 * Shows and hides a menu panel with paired open and close animations. Awake sorts the child
 * EventPlayAnimNGUI components into open and close sets, with a dialog slot and a mask slot in
 * each, so it has to run before open or close. open blocks input, pauses the pinball game,
 * activates the panel, then waits until both open events stop before giving input back. close runs
 * the same steps in reverse and deactivates the panel last. isOpen reads the panel's active state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BackKeyMenu : MonoBehaviour
{
	private UILabel[] labels_ = null;

	// ラベルのインデックス
	public enum eLabel
	{
		Top		= 0,
		Bottom	= 1,
	}

	[System.Serializable]
	public class NGUIEvent
	{
		public EventPlayAnimNGUI Dialog	= null;
		public EventPlayAnimNGUI Musk	= null;
	}
	private NGUIEvent openEvent_ = new NGUIEvent();
	private NGUIEvent closeEvent_= new NGUIEvent();

	[SerializeField]
	private bool IsAppQuitMenu = false;

	private PauseParam	pause_ = new PauseParam();

	void Awake()
	{
		var events = this.GetComponentsInChildren<EventPlayAnimNGUI>(true);
		foreach ( var item in events )
		{
			NGUIEvent e = null;
			// A name containing "Open" goes to the open set and any other name to the close set.
			// Within a set, "Musk" selects the mask slot and any other name the dialog slot. When
			// two components map to the same slot, the one found later wins.
			if ( item.EventName.Contains("Open") ) { e = this.openEvent_; } else { e = this.closeEvent_; }
			if ( item.EventName.Contains("Musk") ) { e.Musk = item; } else { e.Dialog = item; }
		}

		if ( !IsAppQuitMenu )
		{
			// The array GetComponentsInChildren returns is reused, and only slots 0 and 1 are
			// overwritten with the labels named Label01 and Label02, so the eLabel values index
			// them.
			labels_ = this.GetComponentsInChildren<UILabel>(true);
			foreach ( var item in labels_ )
			{
				switch ( item.name )
				{
				case "Label01":	labels_[(int)eLabel.Top] = item;		break;
				case "Label02":	labels_[(int)eLabel.Bottom] = item;		break;
				}
			}
		}
	}

	/// <summary>
	/// 開く
	/// </summary>
	public IEnumerator open()
	{
		// The parameterless overload runs open(false) on EventPlayer's coroutine host.
		yield return EventPlayer.Instance.StartCoroutine(this.open( false ));
	}
	public IEnumerator open(bool bResultPart)
	{
		Input.enable = false;
		SoundPlayer.Instance.playSEDefault(eSE.SE_001_decide, eSEAudio.OneShot1);

		if ( PinballUtility.IsInstance() ) PinballUtility.Instance.allPause(true);

		this.gameObject.SetActiveRecursively(true);

		// 特定のラベルだけ表示OFF
		if ( !IsAppQuitMenu && bResultPart )
		{
			// This runs after the recursive activation above, which has just switched the bottom
			// label back on.
			this.labels_[(int)eLabel.Bottom].gameObject.SetActiveRecursively(false);
		}

		//-- アニメ開始
		EventPlayer.Instance.StartCoroutine( EventPlayer.Instance.callPlayEvent(this.openEvent_.Dialog) );
		// Both events are started without waiting, so the dialog and mask animations play
		// together.
		EventPlayer.Instance.StartCoroutine( EventPlayer.Instance.callPlayEvent(this.openEvent_.Musk) );

		//-- アニメ完了待ち
		while ( this.openEvent_.Musk.isPlayingEvent() || this.openEvent_.Dialog.isPlayingEvent() ){ yield return 0; }

		// Input comes back only after both open events have stopped playing.
		Input.enable = true;
	}

	/// <summary>
	/// 閉じる
	/// </summary>
	public IEnumerator close()
	{
		Input.enable = false;
		SoundPlayer.Instance.playSEDefault(eSE.SE_002_Cancel, eSEAudio.OneShot1);

		//-- アニメ開始
		EventPlayer.Instance.StartCoroutine(EventPlayer.Instance.callPlayEvent(this.closeEvent_.Musk));
		EventPlayer.Instance.StartCoroutine(EventPlayer.Instance.callPlayEvent(this.closeEvent_.Dialog));

		//-- アニメ完了待ち
		while ( this.closeEvent_.Musk.isPlayingEvent() || this.closeEvent_.Dialog.isPlayingEvent() ){ yield return 0; }

		// The game is unpaused only after the close animations finish.
		if ( PinballUtility.IsInstance() ) PinballUtility.Instance.allPause(false);

		Input.enable = true;
		// Deactivation comes last, because isOpen reports the panel's active state.
		this.gameObject.SetActiveRecursively(false);
	}

	/// <summary>
	/// 開いているか所得
	/// </summary>
	public bool isOpen()	{ return this.gameObject.active; }
	/// <summary>バックキーの更新を一時停止する</summary>
	public void pause(bool bPause)	{ this.pause_.pause	= bPause; }
	/// <summary>バックキーの更新一時停止中か所得</summary>
	public bool isPause()	{ return this.pause_.pause; }
}
