/*
 * A button that starts hidden with its collider off. When a ball hits it, it runs the base
 * collision handling, shows and enables every Target object, then hides itself and plays a sound.
 * ButtonReset leaves the same end state without the sound or the base handling.
 */
using UnityEngine;

/// <summary>
/// ステージ３のヘルプボタン
/// </summary>
public class HelpButton : ObjectBase
{
    [SerializeField]
    private GameObject[] Target = new GameObject[2];
	
	private void Awake ()
    {
        setup(DataTable.eObject.HelpButton);
    }

    private void Start()
    {
        collider.enabled = false;
        renderer.enabled = false;
    }

    protected override void collisionEnterCB(Collision collision)
    {
        if (collision.gameObject.GetComponent<Ball>() != null)
        {
            base.collisionEnterCB(collision);
            for (int i = 0; i < Target.Length; ++i)
            {
                // Each Target entry must be assigned and carry both a collider and a renderer.
                Target[i].collider.enabled = true;
                Target[i].renderer.enabled = true;
            }
            collider.enabled = false;
            renderer.enabled = false;
            SoundPlayer.Instance.playSEDefault(eSE.SE_004_colilde_small, eSEAudio.OneShot1);
        }
    }

    public void ButtonReset()
    {
        for (int i = 0; i < Target.Length; ++i)
        {
            Target[i].collider.enabled = true;
            Target[i].renderer.enabled = true;
        }
        collider.enabled = false;
        renderer.enabled = false;
    }

}
