using UnityEngine;

/// <summary>
/// Empty effect component.
/// </summary>
public class EffectCrocodile : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}
}
