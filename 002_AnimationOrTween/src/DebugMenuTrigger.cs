using UnityEngine;

/// <summary>
/// The factory's trigger: a tap in the corner where its "Debug Menu" label sits opens the debug
/// menu, and the next one closes it.
/// </summary>
public class DebugMenuTrigger : DebugMenuFactory
{
	void OnCommandTrigger()
	{
		// Read past the game's Input, so the menu opens while the game has input off.
		if( !UnityEngine.Input.GetMouseButtonDown(0) ) { return; }
		// The label's position is in viewport units, from 0 to 1.
		Vector3 label = transform.position;
		Vector3 tap = UnityEngine.Input.mousePosition;
		if( Mathf.Abs(tap.x / Screen.width - label.x) < 0.2f && Mathf.Abs(tap.y / Screen.height - label.y) < 0.1f )
		{
			SetTrigger(true);
		}
	}
}
