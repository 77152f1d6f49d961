/*
 * Animated sprite effect with a collider, hidden at Awake and shown again by Reborn. While it is
 * enabled, anything entering its trigger that has no Ball component receives addDamage with Power.
 * Update hides the renderer, sprite and collider once playback stops.
 */
using UnityEngine;

public class Explosion : MonoBehaviour {
    public int Power = 0;
    private tk2dAnimatedSprite Effect;
    public Ball test;
    
    void Awake () {
        Power = 0;
        Effect = gameObject.GetComponent<tk2dAnimatedSprite>();
        renderer.enabled = false;
        Effect.enabled = false;
	}

    void Update()
    {
        // Runs every frame, so the effect switches itself off on the first frame after the clip
        // ends.
        if(!Effect.Playing){
            Effect.gameObject.renderer.enabled = false;
            Effect.enabled = false;
            collider.enabled = false;
        }
    }

    void OnTriggerEnter(Collider other){
        if (other.gameObject.GetComponent<Ball>() == null)
        {
            // Sent without requiring a receiver, so objects lacking addDamage are ignored.
            other.SendMessage("addDamage", Power,SendMessageOptions.DontRequireReceiver);
        }
    }

    public void Reborn()
    {
        renderer.enabled = true;
        Effect.enabled = true;
        collider.enabled = true;
        Effect.Play();
    }
}
