/*
 * A trigger lamp on a Jackpot reel. Setup must first give it the owning Jackpot and a reel type.
 * After that, any collider whose name contains "Ball_" reports a hit for that reel.
 */
using UnityEngine;

public class JackpotLamp : ObjectBase {

    private Jackpot jackpot_;
    private Jackpot.eReelTypes reelType_;

    public void setup(Jackpot parent, Jackpot.eReelTypes type)
    {
        jackpot_ = parent;
        reelType_ = type;
    }

    void OnTriggerEnter(Collider collider)
    {
        // IndexOf matches "Ball_" anywhere in the name, not only at the start.
        if (collider.name.IndexOf("Ball_") >= 0)
        {
            jackpot_.hitLamp((int)reelType_);
        }
    }
}
