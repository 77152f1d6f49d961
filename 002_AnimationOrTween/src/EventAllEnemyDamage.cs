/*
 * A slot event that applies DataTable's slot damage to every enemy through PinballUtility. It then
 * sets trophy No_06 if any boss under the boss root is at zero HP or less, and ends without
 * waiting.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 敵全員への攻撃スロットイベント.
/// </summary>
public class EventAllEnemyDamage : EventItemBase {
	// Use this for initialization
	void Start () {
	
	}
    public override IEnumerator play()
    {
        var resource = PinballResource.Instance;
        var utility = PinballUtility.Instance;
        var dataTable = DataTable.Instance;

        utility.addDamageAllEnemies(dataTable.getSlotDP());

        //群グラソーストロフィー06取得判定
        var bosses = resource.getBossRoot().GetComponentsInChildren<EnemyBase>();
        // The check runs after the damage is applied. Each boss found at zero HP or below calls
        // SetTrophyInGame again.
        foreach (EnemyBase boss in bosses)
        {
            if (boss.getHP() <= 0)
            {
                GlobalGameData.SetTrophyInGame(GlobalGameData.TrophyType.No_06);

            }
        }



        yield break;
    }
}
