/*
 * A button that hides itself once its Target has an enabled collider. When a ball-tagged object
 * collides with it, it runs the base collision handling, shows Target, hides itself and plays a
 * sound.
 */
using UnityEngine;

public class WhatButton : ObjectBase {

    [SerializeField]
    private GameObject Target;
	// Use this for initialization
	void Awake ()
    {
		// Setup runs in Awake, so the object data is ready before Start and before any collision.
		setup(DataTable.eObject.WhatButton);
	}
    void Start()
    {
        collider.enabled = true;
        renderer.enabled = true;
    }
	// Update is called once per frame
	void Update ()
    {
        // Checked every frame, so the button also disappears if something else enables Target's
        // collider.
        if (Target.collider.enabled)
        {
            collider.enabled = false;
            renderer.enabled = false;
        }
	}

    protected override void collisionEnterCB(Collision collision)
    {
         // Collisions from anything not tagged as a ball are ignored, and for them the base
         // handler never runs.
         if ( collision.gameObject.tag != TagName.BALL ){
             return;
         }
        base.collisionEnterCB(collision);
        // Target's collider is now on, so from the next frame Update keeps this button hidden.
        Target.collider.enabled = true;
        Target.renderer.enabled = true;
        collider.enabled = false;
        renderer.enabled = false;
        SoundPlayer.Instance.playSEDefault(eSE.SE_004_colilde_small, eSEAudio.OneShot1);
    }
}
