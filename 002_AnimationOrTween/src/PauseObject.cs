/*
 * Pauses and resumes the animations under a GameObject. setup collects child tk2dAnimatedSprite
 * and UITweener components, inactive ones included, as the public flags select. pause stops or
 * restarts them only when the pause state actually changes. Tweeners are paused by disabling them
 * and resumed to their saved enabled state.
 */
using UnityEngine;

public class PauseObject : MonoBehaviour
{
	/////////////////
	//
	// フィールド
	//
	/////////////////
	protected PauseParam	param_	= new PauseParam();
	public 	bool	IsTk2dAnimatedSprite   = true;
	public	bool	IsUITweener            = false;

 	private tk2dAnimatedSprite[] 	spriteAnimes_;
	private UITweener[]				uiTweeners_;
	private bool[]					runningTweeners_;	// which tweeners the pause stopped


	/////////////////
	//
	// コールバック
	//
	/////////////////
	void Awake()
	{
		this.setup();
	}


	public void setup()
	{
		// Each list is gathered only once, so setup can run again after the flags change to
		// collect the other kind.
		if( IsTk2dAnimatedSprite && spriteAnimes_ == null )
		{
			this.spriteAnimes_ = this.GetComponentsInChildren<tk2dAnimatedSprite>(true);
		}
		
		if( IsUITweener	&& uiTweeners_ == null )
		{
			this.uiTweeners_ = this.GetComponentsInChildren<UITweener>(true);
			// Holds one saved enabled flag per tweener, indexed like uiTweeners_.
			this.runningTweeners_ = new bool[this.uiTweeners_.Length];
		}
	}

	
	/// <summary>
	/// ポーズ設定
	/// </summary>
	public void	pause( bool bPause )
	{
		bool oldFlg = param_.pause;
		
		param_.pause = bPause;
		
		// Acting only on a change keeps repeated pause(true) calls from overwriting the saved
		// states with all false.
		if( param_.pause != oldFlg )
		{
			pauseTk2dSpriteAnimation( param_.pause );
			pauseUITweener          ( param_.pause );
		}
	}


	/// <summary>
	/// ポーズ回数取得
	/// </summary>
	/// <returns>The pause count.</returns>
	public int	getPauseCnt()
	{
		return param_.count;
	}

	
	public bool IsPause()
	{
		return param_.pause;
	}


	private void pauseTk2dSpriteAnimation(bool bPause)
	{
		if( this.spriteAnimes_ == null ){ return; }

		for( int i = 0; i < this.spriteAnimes_.Length; ++i )
		{
			tk2dAnimatedSprite anime = this.spriteAnimes_[i];

			if( bPause )
			{
				anime.Pause();
			}else
			{
				anime.Resume();
			}
		}
	}


	private void pauseUITweener( bool bPause )
	{
		if( this.uiTweeners_ == null ){ return; }
		
		for( int i = 0; i < this.uiTweeners_.Length; ++i )
		{
			UITweener tweener = this.uiTweeners_[i];
			
			if( bPause )
			{
				// Pausing disables the tweeners and resuming re-enables the ones that were running.
				this.runningTweeners_[i] = tweener.enabled;
				tweener.enabled    = false;
			}else
			{
				tweener.enabled    = this.runningTweeners_[i];	
			}
		}
	}
	
	
	/// <summary>
	/// Null unless IsUITweener was true when setup ran.
	/// </summary>
	public UITweener[]		getTweeners(){ return this.uiTweeners_; }
	public tk2dAnimatedSprite[] getSpriteAnimes(){  return this.spriteAnimes_;  }
}
