/*
 * Plays the small collision sound when a ball hits the field at speed 3.4 or more; slower contacts
 * stay silent.
 */
using UnityEngine;

/// <summary>
/// フィールド処理クラス
/// </summary>
public class Field : MonoBehaviour {
    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.GetComponent<Ball>() != null)
        {
            if (collision.gameObject.rigidbody.velocity.magnitude >= 3.4f)
            {
                SoundPlayer.Instance.playSEDefault(eSE.SE_004_colilde_small, eSEAudio.OneShot1);
            }
        }
    }
}
