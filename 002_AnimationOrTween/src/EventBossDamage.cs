/*
 * Hancock's slot event coroutine. It shows and fades in the Hancock character, plays her attack,
 * and sends a heart sprite from her to each living boss with iTween. When the hearts arrive it
 * destroys them and applies Hancock's damage to all bosses. After a short wait it sets trophy
 * No_05 if any boss has fallen, then fades her out and hides her. Each step yields, so the caller
 * sees the whole sequence as one event.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// ボスへの攻撃スロットイベント
/// ハンコックのスロット効果.
/// </summary>
public class EventBossDamage : EventItemBase {
	// Use this for initialization
	void Start ()
    {
	
	}
    public override IEnumerator play()
    {
        var resource_ = PinballResource.Instance;
        var utility = PinballUtility.Instance;
        var dataTable = DataTable.Instance;

        // The cast assumes that the Hancock chara root holds a CharaHancock.
        var hancock = (CharaHancock)resource_.getCharaRoot(DataTable.eChara.Hancock);
        hancock.gameObject.SetActiveRecursively(true);

        // The fade-in finishes before the attack animation starts.
        yield return StartCoroutine(hancock.alphaAnimation(true));

        // This is a resume request on Hancock's nested pause counter. It resumes the animation
        // only if the count falls to zero or below.
        hancock.pause(false);
        hancock.anime_.Play("hancock_attack");
        yield return new WaitForSeconds(1.0f);

        // The boss list is taken before the damage, so the trophy check below looks at the same
        // bosses that the hearts flew to.
        var bosses = resource_.getBossRoot().GetComponentsInChildren<EnemyBase>();

        // Every heart is parented to this root, so the one Destroy call below removes them all
        // together.
        GameObject heartRoot = new GameObject("HeartRoot");
        heartRoot.transform.parent = hancock.transform;
        heartRoot.transform.position = hancock.transform.position;

        // The same duration drives both the iTween move and the wait below, so the hearts are
        // destroyed just as they reach their targets.
        float moveTime = 0.6f;
        foreach (EnemyBase boss in bosses)
        {
            // Only bosses still alive get a heart. A boss already at zero HP stays in the list for
            // the trophy check.
            if (boss.getHP() > 0)
            {
                // Each heart is a copy of Hancock's own sprite object, and it is given the
                // hancock_effect clip.
                GameObject heart = (GameObject)Instantiate(hancock.anime_.gameObject);
                tk2dAnimatedSprite anim = heart.GetComponent<tk2dAnimatedSprite>();
                anim.Play("hancock_effect");
                heart.transform.parent = heartRoot.transform;
                // The heart is offset by 0.3 along Vector3.back from the root, and the target is
                // offset the same way, so its depth matches during the whole flight.
                heart.transform.position = heartRoot.transform.position + Vector3.back*0.3f;

                iTween.MoveTo(heart, boss.transform.position + Vector3.back*0.3f, moveTime);
            }
           
        }
        

        SoundPlayer.Instance.playSEDefault(eSE.SE_010_heart, eSEAudio.OneShot1);
        yield return new WaitForSeconds(moveTime);
        Destroy(heartRoot);

        // Damage comes only after the hearts have arrived, so the hit lines up with the visual.
        utility.addDamageAllBosses(dataTable.getHancockDP());

        yield return new WaitForSeconds(0.2f);

        //群グラソーストロフィー05取得判定
        foreach (EnemyBase boss in bosses)
        {
            // Each boss at zero HP or below calls SetTrophyInGame again.
            if (boss.getHP() <= 0)
            {
                GlobalGameData.SetTrophyInGame(GlobalGameData.TrophyType.No_05);

            }
        }

        yield return StartCoroutine(hancock.alphaAnimation(false));

        hancock.gameObject.SetActiveRecursively(false);
    }
}
