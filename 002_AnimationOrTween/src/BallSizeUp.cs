/*
 * Counts EffectTime down each frame; pressing L moves the object named Ball_Luffy_0 to (0, 10,
 * -0.5) and sets its Ball to size L, and EffectStop sets it back to M.
 */
using UnityEngine;

public class BallSizeUp : MonoBehaviour {
	
	public float EffectTime;

	void Update () {
		if (EffectTime > 0){
			EffectTime -= Time.deltaTime;
		}
		if(Input.GetKeyDown(KeyCode.L))
		{
			EffectStart(GameObject.Find("Ball_Luffy_0"));
		}
	}
	
	public void EffectStart(GameObject obj){
		obj.transform.localPosition = new Vector3(0, 10, -0.5f);
		obj.GetComponent<Ball>().setSize(Ball.eSize.L);
	}
	
	public void EffectStop(GameObject obj){
		obj.GetComponent<Ball>().setSize(Ball.eSize.M);
	}
}
