using UnityEngine;


public class RulesMenu : MonoBehaviour {

	//The terms-of-use window shown after the logo until the player accepts it

	//constants=========================================================
	const string	PREFS_KEY_RULES		= "Rules_Accept";
	//==================================================================



	//members===========================================================
	private bool	m_accepted;
	//==================================================================


	//--------------------------------------------------------------------------
	//	setup
	//	The panel's buttons are left to LogoPart's button, which LoadObjectsHolder hooked.
	//--------------------------------------------------------------------------
	public void setup()
	{
		m_accepted = ( PlayerPrefs.GetInt( PREFS_KEY_RULES, 0 ) != 0 );
	}

	//--------------------------------------------------------------------------
	//	IsShowWindow
	//	True while the rules have not been accepted.
	//--------------------------------------------------------------------------
	public bool IsShowWindow()
	{
		return !m_accepted;
	}

	//--------------------------------------------------------------------------
	//	ShowWindow
	//	Shows the window and returns true, unless the rules were already accepted.
	//--------------------------------------------------------------------------
	public bool ShowWindow()
	{
		if( m_accepted )
		{
			return false;
		}
		gameObject.SetActiveRecursively(true);
		return true;
	}

	//--------------------------------------------------------------------------
	//	SaveRulesFlag
	//	Remembers the acceptance, so later starts skip the window.
	//--------------------------------------------------------------------------
	public void SaveRulesFlag()
	{
		m_accepted = true;
		PlayerPrefs.SetInt( PREFS_KEY_RULES, 1 );
		PlayerPrefs.Save();
	}
}
