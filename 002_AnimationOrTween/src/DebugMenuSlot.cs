/*
 * Adds a "Slot" page to the debug menu. Its rows hit the reel lamps, force or cancel slot effects,
 * start the hole reel pattern, toggle cancel and pause, and switch Marine Shatter. Start waits for
 * PinballParameter and registers the rows through onStart. After that, execute reacts to button
 * presses and draw labels each row with the Jackpot's live state. The force states and chosen
 * patterns are static, so other code can read them through isUseForce1, isUseForce2 and the
 * ForceSlotPattern fields.
 */
using UnityEngine;
using System.Collections;

public class DebugMenuSlot : DebugMenuBase
{
    /// <summary>
    /// Member order gives the row indices used with isPressCenterButton and drawItem, and Max is
    /// the row count passed to onStart, so a new row must go before Max.
    /// </summary>
    enum eItem : int
    {
        Hit_Lamp_Left = 0,
        Hit_Lamp_Center,
        Hit_Lamp_Right,

        Force_Slot_Effect1,

        Force_Hole,

        Force_Slot_Effect2,

        Cancel_All,

        Pause_On,
        Pause_Off,

        Marine_Shatter_ON,
        Marine_Shatter_OFF,


        Max,
    }

    /// <summary>
    /// The states of a forced effect row. A center press moves NotUse to ForceEffect, ForceEffect
    /// to ForceInvalid, and ForceInvalid back to NotUse.
    /// </summary>
    enum eState
    {
        NotUse = 0,
        ForceInvalid,
        ForceEffect,
    }

    private PinballParameter parameter_;

    /// <summary>
    /// These are static, so the forced state lasts beyond any one menu object and can be read
    /// through the static isUseForce methods.
    /// </summary>
    static private eState state1_;
    static private eState state2_;
    /// <summary>
    /// Both patterns start at Pattern01_Num until the menu changes them.
    /// </summary>
    static public DataTable.eSlotPattern ForceSlotPattern1 = DataTable.eSlotPattern.Pattern01_Num;
    static public DataTable.eSlotPattern ForceSlotPattern2 = DataTable.eSlotPattern.Pattern01_Num;

    /// <summary>
    /// True while the first forced row is in ForceEffect or ForceInvalid.
    /// </summary>
    static public bool isUseForce1()
    {
        return state1_ != eState.NotUse;
    }
    /// <summary>
    /// Because execute turns ForceInvalid back into NotUse for the second row at once, this is true
    /// only while that row is in ForceEffect.
    /// </summary>
    static public bool isUseForce2()
    {
        return state2_ != eState.NotUse;
    }

    public DebugMenuSlot()
	{
	}

    IEnumerator Start()
    {
        parameter_ = PinballParameter.Instance;
        // Without PinballParameter the coroutine ends before onStart, so the page is never set up,
        // and execute and draw both return early.
        if (parameter_ == null)
        {
            yield break;
        }

        yield return StartCoroutine(onStart((int)eItem.Max, "Slot"));
    }
    /// <summary>
    /// Expects a GameObject named "Slot" with a Jackpot component; like draw, it does nothing
    /// without the Slot object.
    /// </summary>
    public override void execute()
    {
        if (parameter_ == null)
        {
            return;
        }
        // The Slot object is looked up on every call, so the menu works only while that object
        // exists in the scene.
        GameObject root = GameObject.Find("Slot");
        if (root == null)
        {
            return;
        }

        var slot = root.GetComponent<Jackpot>();

        if (isPressCenterButton((int)eItem.Hit_Lamp_Left))
        {
            slot.hitLamp((int)Jackpot.eReelTypes.Left);
        }
        if (isPressCenterButton((int)eItem.Hit_Lamp_Center))
        {
            slot.hitLamp((int)Jackpot.eReelTypes.Center);
        }
        if (isPressCenterButton((int)eItem.Hit_Lamp_Right))
        {
            slot.hitLamp((int)Jackpot.eReelTypes.Right);
        }

        // The first row can pick any pattern value from Buggy_01 to Marco_01.
        executePattern(ref state1_, (int)eItem.Force_Slot_Effect1, ref ForceSlotPattern1, (int)DataTable.eSlotPattern.Buggy_01, (int)DataTable.eSlotPattern.Marco_01);

        if (isPressCenterButton((int)eItem.Force_Hole))
        {
            // The coroutine runs on EventPlayer, so it belongs to that object and not to this
            // menu.
            EventPlayer.Instance.StartCoroutine(slot.playReelPattern2(0));
        }

        // The second row can pick any pattern value from Ace_02 to WhiteBeard_02.
        executePattern(ref state2_, (int)eItem.Force_Slot_Effect2, ref ForceSlotPattern2, (int)DataTable.eSlotPattern.Ace_02, (int)DataTable.eSlotPattern.WhiteBeard_02);
        // Resetting ForceInvalid straight away makes the second row switch only between NotUse and
        // ForceEffect.
        if(state2_== eState.ForceInvalid)
        {
            state2_ = eState.NotUse;
        }

        if (isPressCenterButton((int)eItem.Cancel_All))
        {
            // Each press flips the current cancel flag.
            slot.setCancel(!slot.isCancel());
        }
        if (isPressCenterButton((int)eItem.Pause_On))
        {
            slot.setPause(true);
        }
        if (isPressCenterButton((int)eItem.Pause_Off))
        {
            slot.setPause(false);
        }
        if (isPressCenterButton((int)eItem.Marine_Shatter_ON))
        {
            slot.enableMarineShatter();
        }
        if (isPressCenterButton((int)eItem.Marine_Shatter_OFF))
        {
            slot.disableMarineShatter();
        }

    }

    /// <summary>
    /// Runs one state of a forced effect row per frame. A center press moves the state forward one
    /// step. Without a press, ForceEffect lets the row's value change through varyInt, with step 1
    /// and the given min and max. ForceInvalid writes Invalid into ForceSlotPattern1 on every call,
    /// whichever pattern was passed in.
    /// </summary>
    void executePattern(ref eState state, int item_id, ref DataTable.eSlotPattern pattern, int min, int max)
    {
        switch (state)
        {
        case eState.NotUse:
            if(isPressCenterButton(item_id))
            {
                state = eState.ForceEffect;
            }
            break;
        case eState.ForceEffect:
            if(isPressCenterButton(item_id))
            {
                state = eState.ForceInvalid;
            }
            else 
            {
                // The enum goes through an int because varyInt works on a ref int. It is cast back
                // after the change.
                int enum_int = (int)pattern;
                varyInt(item_id, ref enum_int, 1, min, max);
                pattern = (DataTable.eSlotPattern)enum_int;
            }
            break;
        case eState.ForceInvalid:
            if (isPressCenterButton(item_id))
            {
                state = eState.NotUse;
            }
            else
            {
                // Only the first row ever stays in ForceInvalid across calls, because execute
                // resets the second row.
                ForceSlotPattern1 = DataTable.eSlotPattern.Invalid;
            }
            break;
        }
    }

    public override void draw()
    {
        if (parameter_ == null)
        {
            return;
        }
        // Unlike execute, draw also returns when the Slot object has no Jackpot component.
        GameObject root = GameObject.Find("Slot");
        if (root == null)
        {
            return;
        }
        var slot = root.GetComponent<Jackpot>();
        if (slot == null)
        {
            return;
        }

        drawItemCenterOnly((int)eItem.Hit_Lamp_Left, "Hit Lamp Left[ " + slot.isActiveReel(Jackpot.eReelTypes.Left) + " ]");
        drawItemCenterOnly((int)eItem.Hit_Lamp_Center, "Hit Lamp Center[ " + slot.isActiveReel(Jackpot.eReelTypes.Center) + " ]");
        drawItemCenterOnly((int)eItem.Hit_Lamp_Right, "Hit Lamp Right[ " + slot.isActiveReel(Jackpot.eReelTypes.Right) + " ]");

        drawPattern(ref state1_, (int)eItem.Force_Slot_Effect1,ForceSlotPattern1);

        drawItemCenterOnly((int)eItem.Force_Hole, "Into Hole");

        drawPattern(ref state2_, (int)eItem.Force_Slot_Effect2, ForceSlotPattern2);

        drawItemCenterOnly((int)eItem.Cancel_All, "Cancel [ " + slot.isCancel() + " ]");
        // Both pause rows show the same flag and count, so a tester can watch the effect of each
        // press.
        drawItemCenterOnly((int)eItem.Pause_On, "Pause On [ " + slot.isPause() + " "+slot.pauseCnt()+"]");
        drawItemCenterOnly((int)eItem.Pause_Off, "Pause Off [ " + slot.isPause() + " " + slot.pauseCnt() +"]");

        drawItemCenterOnly((int)eItem.Marine_Shatter_ON, "Marine Shatter On");
        drawItemCenterOnly((int)eItem.Marine_Shatter_OFF, "Marine Shatter Off");
    }

    /// <summary>
    /// Chooses the label from the row's state. Only ForceEffect shows the current pattern, and only
    /// it uses drawItem instead of drawItemCenterOnly, which matches execute, where only that state
    /// changes the value.
    /// </summary>
    private void drawPattern(ref eState state,int item_id,DataTable.eSlotPattern pattern)
    {
        switch (state)
        {
        case eState.NotUse:
            drawItemCenterOnly(item_id, "Effect [Not Use Force] : ");
            break;
        case eState.ForceEffect:
            drawItem(item_id, "Force Effect: " + pattern);
            break;
        case eState.ForceInvalid:
            drawItemCenterOnly(item_id, "Effect [Force Miss ] : ");
            break;
        }
    }
}
