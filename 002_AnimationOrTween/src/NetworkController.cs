using UnityEngine;
using System.Collections;

/// <summary>
/// The boot scene's link to the game server: the start-up handshake, trophy registration, score
/// sending, the network windows of Panel_Communication and Panel_Trophy, and the house-ad button.
/// </summary>
public class NetworkController : MonoBehaviour {

	// The windows, found by these names in the panels. The one-button types are children of one
	// dialog (with WindowButtonScript), which shows one of them at a time.
	public enum WindowType {
		BACKGROUND,
		BACKGROUND2,
		COMMUNICATION,
		CONFIRM_REGISTTROPHY,
		CONNECT_ERROR_OK,
		SERVER_ERROR_OK,
		RESULT_SENDSCORE_OK,
		RESULT_SENDSCORE_ERROR,
		RESULT_REGISTTROPHY_OK,
		RESULT_REGISTTROPHY_ERROR,
	}

	// The result of a request
	public class ResponseData {
		public int errorCode;	// 0: success
	}

	const float FADE_TIME = 0.2f;

	// Where the handshake asks for the URL root
	public string envSwitchURL = NetworkUtility.GetURL( NetworkUtility.TypeURL.URL_LinkUrl );

	private static NetworkController mInstance = null;
	private bool m_EnvSwitch;		// env_switch gave a root
	private bool m_ServerCheck;		// game_initiate answered
	private bool m_BrisanexMember;
	private ResponseData m_SendScore = new ResponseData();
	private ResponseData m_RegistTrophy = new ResponseData();
	private GameObject[] m_Window;
	private ResponseAdmobInfo m_Admob;
	private GameObject m_AdmobPanel;
	private int m_AdmobId;

	public static NetworkController Instance { get { return mInstance; } }
	public bool BrisanexMember { get { return m_BrisanexMember; } }
	public bool EnvSwitch { get { return m_EnvSwitch; } }
	public bool IsSreverCheck() { return m_ServerCheck; }
	public ResponseData Response_SendScore() { return m_SendScore; }
	public ResponseData Response_RegistTrophy() { return m_RegistTrophy; }

	private void Awake() {
		mInstance = this;
	}

	// A POST with the common header; Content-Length is the body's byte length
	private static WWW Post( string url, string body ) {
		byte[] data = NetworkUtility.StringToBytes( body );
		return new WWW( url, data, NetworkUtility.CreateRequestHeader( data.Length ) );
	}

	/// <summary>
	/// Registers the trophies left Unregistered and makes them Old. At start-up the handshake comes
	/// first: env_switch gives the URL root, game_initiate the membership.
	/// </summary>
	public IEnumerator Example_RegistTrophy( bool startup ) {
		WWW www;
		if( startup ) {
			www = Post( envSwitchURL, string.Empty );
			yield return www;
			m_EnvSwitch = ( www.error == null && NetworkUtility.ConvertResponseToLinkUrl_Setup( www.text ) != string.Empty );
			www = Post( NetworkUtility.GetURL( NetworkUtility.TypeURL.URL_GameInitiate ), string.Empty );
			yield return www;
			m_ServerCheck = ( www.error == null );
			m_BrisanexMember = ( m_ServerCheck && NetworkUtility.ConvertResponseToGameInitiate( www.text ) );
		}
		m_RegistTrophy.errorCode = 0;
		int count = GlobalGameData.GetTrophyStateNum( GlobalGameData.TrophyState.Unregistered );
		if( count == 0 ) { yield break; }

		// The server's achievement ids, one for each trophy in TrophyType order
		www = Post( NetworkUtility.GetURL( NetworkUtility.TypeURL.URL_TrophyAchieveInfo ), NetworkUtility.ConvertRequestToTrophyAchieve() );
		yield return www;
		m_RegistTrophy.errorCode = NetworkUtility.ConvertErrorCode( www.error );
		if( m_RegistTrophy.errorCode != 0 ) { yield break; }
		ResponseTrophyAchieveInfo info = NetworkUtility.ConvertResponseToTrophyAchieve( www.text )[0];
		int[] ids = new int[count];
		count = 0;
		for( int i = 0; i < (int)GlobalGameData.TrophyType.No_Max; i++ ) {
			if( GlobalGameData.GetTrophyState( (GlobalGameData.TrophyType)i ) == GlobalGameData.TrophyState.Unregistered ) {
				ids[count++] = info.achieveID[i];
			}
		}
		www = Post( NetworkUtility.GetURL( NetworkUtility.TypeURL.URL_TrophyAchieveRegist ), NetworkUtility.ConvertRequestToTrophyRegist( info.puzzleID, ids ) );
		yield return www;
		m_RegistTrophy.errorCode = NetworkUtility.ConvertErrorCode( www.error );
		if( m_RegistTrophy.errorCode == 0 ) {
			GlobalGameData.ChgTrophyState( GlobalGameData.TrophyState.Old );
		}
	}

	public IEnumerator Example_SendScore( ulong score ) {
		WWW www = Post( NetworkUtility.GetURL( NetworkUtility.TypeURL.URL_GameScoreSend ), NetworkUtility.ConvertRequestToScoreSend( score ) );
		yield return www;
		m_SendScore.errorCode = NetworkUtility.ConvertErrorCode( www.error );
	}

	// Opens the portal's link page; one who is not a member is shown the way to the portal app
	public IEnumerator Example_ClickLinkMoja( AppEvaluateScript eva ) {
		if( m_BrisanexMember ) {
			Application.OpenURL( NetworkUtility.GetURL( NetworkUtility.TypeURL.URL_InputCoordinationCode ) );
		} else {
			eva.ShowErrorCoordination();
		}
		yield break;
	}

	public IEnumerator Example_ClickLinkUserPolicy() {
		Application.OpenURL( NetworkUtility.GetURL( NetworkUtility.TypeURL.URL_UserPolicy ) );
		yield break;
	}

	public IEnumerator Example_ClickAdmobButton() {
		Application.OpenURL( m_Admob.url );
		yield break;
	}

	//--------------------------------------------------------------------------
	//	Windows
	//--------------------------------------------------------------------------
	public void SetWindow( GameObject communication ) {
		SetWindow( communication, null );
	}

	public void SetWindow( GameObject communication, GameObject trophy ) {
		m_Window = new GameObject[System.Enum.GetValues( typeof( WindowType ) ).Length];
		foreach( GameObject panel in new GameObject[] { communication, trophy } ) {
			if( panel == null ) { continue; }
			foreach( Transform t in panel.GetComponentsInChildren<Transform>( true ) ) {
				if( System.Enum.IsDefined( typeof( WindowType ), t.name ) ) {
					m_Window[(int)System.Enum.Parse( typeof( WindowType ), t.name )] = t.gameObject;
				}
			}
		}
	}

	// The object that holds the window's buttons: the shared dialog for a one-button type
	private Transform Window( WindowType type ) {
		Transform w = m_Window[(int)type].transform;
		return ( w.parent.GetComponent<WindowButtonScript>() != null ) ? w.parent : w;
	}

	// Hiding a one-button type hides the dialog, so it closes whichever one-button type is shown
	public void ShowWindow( WindowType type, bool show ) {
		Transform win = Window( type );
		win.gameObject.SetActiveRecursively( show );
		if( !show ) { return; }
		win.parent.gameObject.active = true;	// the panel
		foreach( GameObject w in m_Window ) {
			if( w != null && w.transform.parent == win ) { w.active = ( w == m_Window[(int)type] ); }
		}
		Window2ButtonScript script = win.GetComponent<Window2ButtonScript>();
		if( script != null ) { script.ResetFlag(); }
	}

	public bool IsShowWindow( WindowType type ) {
		return m_Window[(int)type] != null && m_Window[(int)type].active;
	}

	// The second argument changes nothing (its one caller passes false)
	public bool IsShowWindow( WindowType type, bool b ) {
		return IsShowWindow( type );
	}

	public IEnumerator FadeInWindow( WindowType type ) {
		return Fade( type, 1.0f );
	}

	public IEnumerator FadeOutWindow( WindowType type ) {
		return Fade( type, 0.0f );
	}

	private IEnumerator Fade( WindowType type, float alpha ) {
		UIWidget[] widgets = Window( type ).GetComponentsInChildren<UIWidget>();
		for( float t = 0.0f; t < FADE_TIME; t += Time.deltaTime ) {
			foreach( UIWidget w in widgets ) { w.alpha = Mathf.Lerp( 1.0f - alpha, alpha, t / FADE_TIME ); }
			yield return null;
		}
		foreach( UIWidget w in widgets ) { w.alpha = alpha; }
	}

	// The windows' buttons call target's button(); with no target, the window's own script's
	public void SetWindowBtnFunc( GameObject target ) {
		foreach( WindowType type in System.Enum.GetValues( typeof( WindowType ) ) ) {
			if( m_Window[(int)type] != null ) { SetWindowBtnFunc( target, type ); }
		}
	}

	public void SetWindowBtnFunc( GameObject target, WindowType type ) {
		Transform win = Window( type );
		foreach( UIButtonMessage msg in win.GetComponentsInChildren<UIButtonMessage>( true ) ) {
			msg.target = ( target != null ) ? target : win.gameObject;
		}
	}

	//--------------------------------------------------------------------------
	//	House-ad button
	//--------------------------------------------------------------------------
	public void CreateAdmobButton( Transform parent, Vector3 pos, string functionName, GameObject target, float maxW, float maxH ) {
		StartCoroutine( LoadAdmobButton( parent, pos, functionName, target, maxW, maxH ) );
	}

	// Waits for the URL root, then makes the button from the first ad of admob_info
	private IEnumerator LoadAdmobButton( Transform parent, Vector3 pos, string functionName, GameObject target, float maxW, float maxH ) {
		while( !m_EnvSwitch ) {
			if( parent == null ) { yield break; }	// the title has gone
			yield return null;
		}
		WWW www = Post( NetworkUtility.GetURL( NetworkUtility.TypeURL.URL_AdMob ), string.Empty );
		yield return www;
		if( www.error != null ) { yield break; }
		m_Admob = NetworkUtility.ConvertResponseToAdmobInfo( www.text )[0];
		www = new WWW( m_Admob.imageUrl );
		yield return www;
		AdMobButtonScript button = NetworkUtility.CreateNguiButton<AdMobButtonScript>( parent, "AdMob", www.texture, pos.x, pos.y, pos.z, out m_AdmobPanel );
		UIButtonMessage msg = button.gameObject.AddComponent<UIButtonMessage>();
		msg.target = target;
		msg.functionName = functionName;
		NetworkUtility.ChgTexNguiButton( m_AdmobPanel, "AdMob", www.texture, maxW, maxH );
		m_AdmobId = button.GetInstanceID();
	}

	public void ChangeAdmobButton( bool show ) {
		if( m_AdmobPanel != null ) { m_AdmobPanel.SetActiveRecursively( show ); }
	}

	public void DeleteAdmobButton( int instanceId ) {
		if( instanceId == m_AdmobId ) { m_AdmobPanel = null; }
	}
}
