/*
 * Runs a boss-defeat step. play() looks up the boss for the current stage pattern, starts its
 * animation, polls each frame until that animation stops, then deactivates the boss hierarchy.
 * When OnlyBoss is false, the regular enemies are also faded through alphaAnimationEnemy and their
 * shared root is deactivated as well.
 */
using UnityEngine;
using System.Collections;

public class EventKillBoss : EventItemBase
{
    public bool OnlyBoss = false;
    
    private PinballParameter parameter_ = null;
    private PinballResource resource_ = null;
    private PinballUtility utility_ = null;
    private DataTable dataTbl_ = null;
    
    private PinballParameter.StageStatus status_ = new PinballParameter.StageStatus();

    void Start()
    {
        dataTbl_ = DataTable.Instance;
        parameter_ = PinballParameter.Instance;
        utility_ = PinballUtility.Instance;
        resource_ = PinballResource.Instance;
    }

    public override IEnumerator play()
    {
        // References are fetched again in case play() runs before Start has assigned them.
        if (null == dataTbl_)
        {
            dataTbl_ = DataTable.Instance;
        }
        if (null == parameter_)
        {
            this.parameter_ = PinballParameter.Instance;
        }
        if (null == resource_)
        {
            this.resource_ = PinballResource.Instance;
        }
        if (null == utility_)
        {
            this.utility_ = PinballUtility.Instance;
        }
        
        this.status_ = parameter_.getCurrentStatus();
        DataTable.eEnemy boss = dataTbl_.getBoss(status_.pattern);
        
        if (true == OnlyBoss)
        {
            utility_.startAnimationBoss(boss, false);
            // Polls once per frame; the coroutine stays here as long as isAnimationBoss keeps
            // returning true.
            while (true == utility_.isAnimationBoss(boss)){
                yield return null;
            }
            resource_.getBossRoot(boss).gameObject.SetActiveRecursively(false);
        }
        else
        {
            utility_.startAnimationBoss(boss, false);
            // The boss animation keeps running while this alpha coroutine is awaited, so the poll
            // below may end at once if the boss has already finished.
            yield return StartCoroutine(utility_.alphaAnimationEnemy(status_.pattern, false));
            
            while (true == utility_.isAnimationBoss(boss)){
                yield return null;
            }
            resource_.getEnemyRoot().SetActiveRecursively(false);
            resource_.getBossRoot(boss).gameObject.SetActiveRecursively(false);
        }
        
        yield break;
    }
}
