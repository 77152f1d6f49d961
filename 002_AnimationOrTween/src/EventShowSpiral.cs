/*
 * Jinbei's slot event coroutine. It fades Jinbei in and plays the attack, with a sound effect 0.4
 * seconds in. After another 0.4 seconds it shows the first two CharaJinbei_eff objects at the
 * positions the JinbeiAbility dispose entry gives for the current pattern. Then it waits one
 * second, fades Jinbei out and hides him, while the effect objects stay.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 渦潮を表示するスロットイベント.
/// ジンベエ.
/// </summary>
public class EventShowSpiral : EventItemBase {
	// Use this for initialization
	void Start () {
	
	}

    public override IEnumerator play()
    {
        CharaJinbei jinbei = (CharaJinbei)PinballResource.Instance.getCharaRoot(DataTable.eChara.Jinbei);
        jinbei.gameObject.SetActiveRecursively(true);

        yield return StartCoroutine(jinbei.alphaAnimation(true));

        jinbei.pause(false);
        // Resume comes first, so the attack clip plays whenever the nested pause count has dropped
        // to zero.
        jinbei.anime_.Play("jinbei_attack");
        yield return new WaitForSeconds(0.4f);

        SoundPlayer.Instance.playSEDefault(eSE.SE_009_slot_attack, eSEAudio.OneShot1);
        yield return new WaitForSeconds(0.4f);

        CharaJinbei_eff[] jinbei_eff = null;
        // Passing true includes inactive children, so hidden effect objects are found and can be
        // shown.
        jinbei_eff = PinballResource.Instance.GetComponentsInChildren<CharaJinbei_eff>(true);

        // Only indices 0 and 1 are used, and each is paired with the position at the same index in
        // the JinbeiAbility entry.
        for (int i = 0; i < 2; ++i)
        {
            var eff = jinbei_eff[i];

            // Only an inactive effect is activated and faded in. One that is already showing is
            // just moved to its position.
            if(eff.gameObject.active == false)
            {
                eff.gameObject.SetActiveRecursively(true);
                // The fade is started without a yield, so both effects fade in together while the
                // loop goes on.
                StartCoroutine(eff.alphaAnimation(true));
            }

            DataTable.CharaDispose[] dispose = DataTable.Instance.getCharaDispose(CharaBase.pattern);

            eff.transform.localPosition = new Vector3(dispose[(int)DataTable.eChara.JinbeiAbility].Positions[i].x,
                                                      dispose[(int)DataTable.eChara.JinbeiAbility].Positions[i].y,
                                                      -2.0f);
        }

        yield return new WaitForSeconds(1.0f);

        yield return StartCoroutine(jinbei.alphaAnimation(false));

        jinbei.gameObject.SetActiveRecursively(false);
    }
}
