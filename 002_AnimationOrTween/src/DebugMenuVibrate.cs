using UnityEngine;
using System.Collections;
/// <summary>
/// Debug menu vibrate.
/// </summary>
public class DebugMenuVibrate : DebugMenuBase
{
	/// <summary>
	/// Order is row order; Max must stay last as the row count.
	/// </summary>
	private enum eItem{
		Enable,
		Vibrate,

		Max,
	}

	IEnumerator Start()
	{
		yield return StartCoroutine( base.onStart( (int)eItem.Max, "Vibrate" ) );
	}
	
	public override void execute()
	{
		// OnOff.
		if( isPressCenterButton( (int)eItem.Enable ) )
		{
			Utility.enableVibrate = !Utility.enableVibrate;
		}

		if( isPressCenterButton( (int)eItem.Vibrate ) )
		{
			// Test vibration for checking the setting above.
			Utility.vibrate();
		}
	}
	
	public override void draw()
	{
		drawItemCenterOnly( (int)eItem.Enable, "Enable : " + Utility.enableVibrate );
		drawItemCenterOnly( (int)eItem.Vibrate, "Vibrate" );
	}
}
