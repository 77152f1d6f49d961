/*
 * Event step that starts the fade-in of the current stage's enemies. Unless OnlyFreeEnemy is set,
 * it then brings in that stage's boss. After one second it looks up the boss for the stage
 * pattern, prepares its disposal, starts its entrance animation and yields until that animation
 * ends. The enemy fade-in is started without being waited on.
 */
using UnityEngine;
using System.Collections;

// ボス登場演出
public class EventPopupBoss : EventItemBase
{
	public bool				OnlyFreeEnemy = false;
	private PinballParameter	parameter_	= null;
	private PinballResource		resource_	= null;
	private PinballUtility		utility_	= null;
	private DataTable			dataTbl_ = null;

	private PinballParameter.StageStatus	status_ = null;

	// セットアップ
	private void Start()
	{
		dataTbl_ = DataTable.Instance;
		parameter_	= PinballParameter.Instance;
		utility_	= PinballUtility.Instance;
		resource_	= PinballResource.Instance;
	}

	// 再生
	public override IEnumerator play()
	{
		// play can run before Start has set these references, so each missing one is fetched here.
		if ( this.dataTbl_ == null )
		{
			this.dataTbl_ = DataTable.Instance;
		}

		if ( this.parameter_ == null )
		{
			this.parameter_ = PinballParameter.Instance;
		}

		if ( this.resource_ == null )
		{
			this.resource_	= PinballResource.Instance;
		}

		if ( this.utility_ == null )
		{
			this.utility_	= PinballUtility.Instance;
		}

		this.status_ = parameter_.getCurrentStatus();

		// disposeを用意しておく
		this.utility_.setupEnemyDispose(status_.pattern);

		// 落とす
		StartCoroutine(this.utility_.alphaAnimationEnemy(status_.pattern, true));

		if ( !this.OnlyFreeEnemy )
		{
			yield return new WaitForSeconds(1);

			// ボス取得
			var nextBoss = this.dataTbl_.getBoss(this.status_.pattern);

			// boss用にdisposeを用意しておく
			this.utility_.setupBossDispose(nextBoss);

			// ボス登場アニメを開始
			this.utility_.startAnimationBoss( nextBoss, true );

			// ボスアニメの完了待ち
			while ( this.utility_.isAnimationBoss(nextBoss) )
			{
				yield return null;
			}			
		}
	}
}
