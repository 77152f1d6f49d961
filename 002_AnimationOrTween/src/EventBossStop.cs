/*
 * Crocodile's slot event coroutine. It fades the character in and waits for its attack animation
 * to finish. It then starts the slot timer's crocodile effect, damages all bosses, sets trophy
 * No_05 if any boss has fallen, and fades the character out. The slot timer's second crocodile
 * call runs only after the character is hidden, so the two timer calls come in a fixed order.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// ボスの移動を停止させる
/// </summary>
public class EventBossStop : EventItemBase {
	// Use this for initialization
	void Start () {
	
	}
    public override IEnumerator play()
    {
        var resource = PinballResource.Instance;
        var utility = PinballUtility.Instance;
        var dataTable = DataTable.Instance;

        var crocodile = (CharaCrocodile)resource.getCharaRoot(DataTable.eChara.Crocodile);
        crocodile.gameObject.SetActiveRecursively(true);

        // This resume request comes before the fade, so the sprite is animating while it appears,
        // as long as the pause counter reaches zero.
        crocodile.pause(false);
        yield return StartCoroutine(crocodile.alphaAnimation(true));

        crocodile.anime_.Play("crocodile_attack");
        SoundPlayer.Instance.playSEDefault(eSE.SE_017_crocodile, eSEAudio.OneShot1);

        // Polls once per frame until the attack clip stops playing, so the damage waits for the
        // full animation.
        while (crocodile.anime_.Playing)
        {
            yield return 0;
        }

        // startCrocodileEffect runs here, before the damage. startCrocodileEffectReal runs only at
        // the end, after the fade-out.
        PinballResource.Instance.getSlotTimer().startCrocodileEffect();
        utility.addDamageAllBosses(dataTable.getCrocodileDP());

        crocodile.anime_.Play("crocodile_idle");

        yield return new WaitForSeconds(0.2f);

        //群グラソーストロフィー05取得判定
        var bosses = resource.getBossRoot().GetComponentsInChildren<EnemyBase>();
        foreach (EnemyBase boss in bosses)
        {
            // The check follows the damage and a 0.2 second wait. Each fallen boss calls
            // SetTrophyInGame again.
            if (boss.getHP() <= 0)
            {
                GlobalGameData.SetTrophyInGame(GlobalGameData.TrophyType.No_05);

            }
        }



        yield return StartCoroutine(crocodile.alphaAnimation(false));

        crocodile.gameObject.SetActiveRecursively(false);

        PinballResource.Instance.getSlotTimer().startCrocodileEffectReal();
    }
}
