/*
 * Boss whose attack places smoke wall enemies at positions from the data table. start caches every
 * EnemySmokeWall under the SmokeWall root. actionAttack plays the attack clip, waits for it, then
 * activates and fades in each inactive wall and restores hidden active ones. endWallCloud fades
 * out the visible walls, and isAlphaAnimationAllWallCloud reports whether any wall is still
 * fading.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 「スモーカー」
/// </summary>
public class EnemySmoker : EnemyBase {
	/// <summary>
	/// Filled in start; null before it, which both public wall methods check.
	/// </summary>
	private EnemySmokeWall[] walls_;

	//---------------------------------------------
	//! @brief 対応するオブジェクトタイプを設定
	//---------------------------------------------
	protected override void start() {
		setup(DataTable.eObject.Smoker);
		// Passing true includes inactive children, which the attack needs because it activates
		// walls that are switched off.
		walls_ = PinballResource.Instance.getEnemyRoot(DataTable.eEnemy.SmokeWall).GetComponentsInChildren<EnemySmokeWall>(true);
	}

	protected override IEnumerator actionAttack() {
		// If the attack clip can't play, the boss goes back to Wait and places no walls.
		if( playAnime(eAction.Attack) == false ) {
			changeAction( eAction.Wait );
			yield break;
		}
		//SE
		SoundPlayer.Instance.playSEDefault(eSE.SE_009_slot_attack,eSEAudio.OneShot1);

		// Waits frame by frame until the clip ends. The HP check cuts the wait short once the boss
		// is down, yet the walls are still placed after it.
		while( anime_.Playing == true && data_.HP > 0 ) {
			yield return 0;
		}

		// Indexes walls_ up to SMOKE_WALL_MAX, so the SmokeWall root must hold at least that many
		// walls.
		for( int i = 0; i < DataTable.SMOKE_WALL_MAX; ++i ) {
			EnemySmokeWall wall = walls_[i];

			if( wall.gameObject.active == false ) {
				// 穴の座標
				Vector3 pos = (Vector3)dataTbl_.getSmokeWallPos( i );
				// x and y come from the table entry for this index, while z keeps the wall's
				// current depth.
				wall.transform.localPosition = new Vector3( pos.x, pos.y, walls_[i].transform.localPosition.z );
				wall.gameObject.SetActiveRecursively(true);
				wall.begin();
				StartCoroutine(wall.alphaAnimation(true));
			} else {
				// 有効化できなかった空きリソースは状態をもどしておく
				if( wall.isRender() == false ) {
					// An active wall that isn't rendering is set back to Wait and faded in where
					// it is, without being moved.
					wall.changeAction(EnemyBase.eAction.Wait);
					StartCoroutine(wall.alphaAnimation(true));
				}
			}
		}

		// 待機状態に戻す
		changeAction( eAction.Wait );
	}

	//---------------------------------------------
	//! @brief actionごとのアニメーション名を取得
	//! @param[in] actionプレイするアニメーションのaction
	//---------------------------------------------
	protected override string getAnimeName(eAction action) {
		switch (action) {
		case eAction.Dead:
			return string.Empty;
		case eAction.Reborn:
			return string.Empty;
		case eAction.Wait:
			return "smoker_idle";
		case eAction.Attack:
			return "smoker_attack";
		}
		return string.Empty;
	}

	protected override void eventDeadCB() {
		changeAction( eAction.EventDead );
	}
	
	//---------------------------------------------
	//! @brief スモーク仕切りの煙を消去
	//---------------------------------------------
	public void endWallCloud() {
		// Nothing to fade before start has cached the walls.
		if( walls_ == null ) {
			return;
		}

		for( int i = 0; i < DataTable.SMOKE_WALL_MAX; ++i ) {
			EnemySmokeWall wall = walls_[i];

			// Only walls that are active and rendered get EventDead and a fade-out.
			if(	wall.gameObject.active == false || wall.isRender() == false ) continue;
			wall.changeAction( eAction.EventDead );
			StartCoroutine(wall.alphaAnimation(false));
		}
	}
	
	//---------------------------------------------
	//! @brief スモーク仕切りの煙がアルファアニメーション中か取得
	//---------------------------------------------
	public bool isAlphaAnimationAllWallCloud() {
		if( walls_ == null ) {
			return false;
		}
		
		for( int i = 0; i < DataTable.SMOKE_WALL_MAX; ++i ) {
			EnemySmokeWall wall = walls_[i];
			
			// Returns true at the first wall still fading, in either direction; false means every
			// wall is settled.
			if( wall.isAlphaAnimation() == true ) {
				return true;
			}
		}
		return false;
	}
}
