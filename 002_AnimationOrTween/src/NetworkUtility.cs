/*
 * Builds and parses the JSON bodies and HTTP headers for the game's server calls, and also holds a
 * few NGUI button helpers. GetURL joins a root URL with a path taken from a fixed table. That root
 * is empty until ConvertResponseToLinkUrl_Setup stores the url field of a server reply, so that
 * call has to come before the root-relative requests. The request builders return JSON text, and
 * each ConvertResponseTo method turns a reply string into the Response classes at the end of the
 * file, using default values where a field is missing or has the wrong type. Awake stores the
 * component as the static Instance, which the header builder reads on non-Android platforms.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Text;
using System.Text.RegularExpressions;

/// <summary>
/// ネットワーク処理ユーティリティクラス
/// </summary>
public class NetworkUtility : MonoBehaviour {

	/*
	 * 	定数宣言
	 */
	//アプリケーションID
	private const string		m_appID		= "4";
	//REALM認証(ユーザID、ユーザパスワードの入力欄に表示される文字列)
	private const string		m_realm		= "Please Enter Your Password";
	//ユーザ名
	private const string		m_userName	= "";
	//ユーザパスワード
	private const string		m_userPassword	= "";
	//アプリバージョン番号 PC版
	public string m_ApplicationVersion;

	//URLルート
	private static string m_urlRoot	= string.Empty;

	//URLリスト テスト鯖
	private static string[] m_urlList = {
		"/appi/game/news_info_detail.php",			//!< ニュース詳細送受信(本番)
		"/appi/admob_info.php",						//!< AdMob広告一覧送受信
		"/appi/trophy_puzzle_info.php",				//!< トロフィパズル一覧取得
		"/appi/trophy_puzzle_achieve_info.php",		//!< トロフィパズル達成条件取得
		"/appi/game/game_initiate.php",				//!< ゲーム起動情報送受信(本番)
		"/appi/game/trophy_puzzle_achieve_regist.php",	//!< トロフィパズル目標登録送受信(本番)
		"/appi/game/game_score_send.php",			//!< ハイスコア送受信(本番)
		"/link_appli/link_appli_input.php",			//!< 連動コード送受信(企画内部情報)
		"http://game-portal.example/appi/env_switch.php",		//!< 開発ステージ送受信(企画内部情報)
		"market://details?id=com.example.mainapp",			//!< ストアにジャンプ
		"market://details?id=com.example.portalapp",			//!< ストアにジャンプ
		"/terms/terms_list.php?id=9",								//!< サイトにジャンプ

		"http://game-portal.example/terms/terms_list.php?id=9"				//!< スポンえもじゃHPにジャンプ
	};

	//シングルトンインスタンス
	private static NetworkUtility mInstance = null;

	//サーバテスト接続フラグ
	public static bool FlagServerTest {
		get {
			//仕様変更に伴い常に本番サーバーへ接続
			return false;
		}
	}
	
	//アプリケーションID
	public static string AppliID {
		get {
			return m_appID;
		}
	}

	//URLを取得
	public static string GetURL( TypeURL tu )
	{
		// Both policy kinds resolve the same way. If the root starts with "http", the result is
		// the root plus the relative URL_UserPolicy path. Otherwise it is the absolute
		// URL_UserPolicy2 entry, so with an empty root either kind returns that absolute entry.
		if( tu == TypeURL.URL_UserPolicy || tu == TypeURL.URL_UserPolicy2 ) {
			if( m_urlRoot != null && m_urlRoot.IndexOf( "http" ) == 0 ) {
				return string.Empty + m_urlRoot + m_urlList[(int)TypeURL.URL_UserPolicy];
			} else {
				return string.Empty + m_urlList[(int)TypeURL.URL_UserPolicy2];
			}
		} else if( tu == TypeURL.URL_StoreMyApp || tu == TypeURL.URL_LinkUrl || tu == TypeURL.URL_StorePortalApp ) {
			// These entries are already complete store links or full URLs, so the root is not put
			// in front of them.
			return string.Empty + m_urlList[(int)tu];
		
		} else {
			// Every other kind is the root plus its path. Before the root is set it is
			// string.Empty, so this gives only the path, such as "/appi/admob_info.php". A value
			// outside the thirteen table slots throws IndexOutOfRangeException.
			return string.Empty + m_urlRoot + m_urlList[(int)tu];
		}
	}

	/**
	 * シングルトンインスタンス
	 */
	public static NetworkUtility Instance {
		get {
			return mInstance;
		}
	}

	/// <summary>
	///  共通ヘッダ情報を作る
	/// </summary>
	public static Hashtable CreateRequestHeader( int contentLength )
	{
		// Shorthand for the overload below, passing the class realm and empty credentials.
		return CreateRequestHeader( m_realm, string.Empty, string.Empty, contentLength );
	}

	/// <summary>
	///  共通ヘッダ情報を作る
	/// </summary>
	/// <param name='realm'>
	/// The REALM認証 (Realm: "Test Site")
	/// </param>
	/// <param name='userName'>
	/// 認証ユーザ名
	/// </param>
	/// <param name='userPassword'>
	/// 認証ユーザパスワード
	/// </param>
	/// <param name="contentLength">送信パケットのサイズ(ボディ部のサイズ)</param>
	public static Hashtable CreateRequestHeader( string realm, string userName, string userPassword, int contentLength )
	{
		// Hashtable.Add throws on a duplicate key, so each header name may appear only once here.
		// Content-Length is stored as the int itself, not as its text.
		Hashtable httpHeaders	= new Hashtable();	// httpヘッダの連想配列をつくる
		httpHeaders.Add( "X-App-Id", AppliID ); // アプリケーションIDの格納
		// On non-Android platforms GetApplicationVersion reads Instance, so a NetworkUtility
		// component must have run Awake before any header is built.
		httpHeaders.Add( "X-App-Version", GetApplicationVersion() ); // PKG名から取得したバージョンの格納
		httpHeaders.Add( "X-Platform", GetPlatform() ); // デバイスプラットフォームの格納
		httpHeaders.Add( "X-Model", GetModel() ); // デバイスモデルの格納
		httpHeaders.Add( "X-Device-Id", GetDeviceID() ); // デバイスユニークIDの格納
		// Built from the same version, platform and model values as the X- headers above.
		httpHeaders.Add("User-Agent", "op11/" + GetApplicationVersion() + " ( " + "Android " + GetPlatform() + "; ja-jp; " + GetModel() + " )" ); // UserAgent 生成と格納
		httpHeaders.Add("Content-Type", "text/plain");
		httpHeaders.Add("Content-Length", contentLength);		// ボディ部のサイズをいれる
	
		return httpHeaders;
	}

	//エラーコードをstringからintに変換
	public static int ConvertErrorCode( string errorStr)
	{
		// Three special results: 0 for null or empty input, int.MaxValue when the digits overflow
		// int, and int.MinValue when the text has no digit at all.
		if ( errorStr == null ) { return 0; }
		if ( string.Empty == errorStr ) { return 0;}

		// Only the first run of ASCII digits counts, and any sign is dropped. For example,
		// "E-1234x56" gives 1234 and "-5" gives 5.
		Regex regex = new Regex("[0-9]+");
		Match match;
		match = regex.Match( errorStr );
		if ( match.Success )
		{
			try {
				return int.Parse( match.Value );
			} catch( Exception e ) {
				if( Debug.isDebugBuild ) Debug.Log( "NetworkUtility.ConvertErrorCode():" + e.Message );
				// Reached when the digit run is out of int range. For example, "99999999999" makes
				// int.Parse throw an OverflowException.
				return int.MaxValue;
			}
		} else {
			return int.MinValue;
		}
	}

	/// <summary>ニュース詳細のリクエストJSON作成</summary>
	public static string ConvertRequestToNewsDetail( int news_id )
	{
		// Produces an object with one field, news_id, as a JSON number.
		JSONObject param = new JSONObject(JSONObject.Type.OBJECT);
		param.AddField( "news_id",		news_id );
		return param.print();
	}

	/// <summary>トロフィ情報のリクエストJSON作成</summary>
	public static string ConvertRequestToTrophyInfo()
	{
		JSONObject param = new JSONObject(JSONObject.Type.OBJECT);
		// appli_id is sent as a JSON string, not a number, because m_appID is a string constant.
		// The trophy-achieve request below is built the same way.
		param.AddField( "appli_id", m_appID );
		return param.print();
	}

	/// <summary>トロフィ条件イベントのリクエストJSON作成</summary>
	public static string ConvertRequestToTrophyAchieve()
	{
		JSONObject param = new JSONObject(JSONObject.Type.OBJECT);
		param.AddField( "appli_id", m_appID );
		return param.print();
	}

	/// <summary>連動コード送信・手動登録のリクエストJSON作成</summary>
	public static string ConvertRequestToTrophyRegist( int puzzle_id, int[] achieve_id )
	{
		// Body shape: appli_id, puzzle_id and a list of {achieve_id} objects in array order. An
		// empty array gives an empty list, and a null array throws at Length.
		JSONObject param = new JSONObject( JSONObject.Type.OBJECT );
		param.AddField( "appli_id", m_appID );
		param.AddField( "puzzle_id", puzzle_id );
		JSONObject listObj = new JSONObject( JSONObject.Type.ARRAY );
		for ( int i = 0; i < achieve_id.Length; i++ )
		{
			JSONObject achieveObj = new JSONObject( JSONObject.Type.OBJECT );
			achieveObj.AddField("achieve_id", achieve_id[i]);
			listObj.Add(achieveObj);
		}
		param.AddField("list",	listObj );
		return param.print();
	}

	/// <summary>ハイスコア送受信のリクエストJSON作成</summary>
	public static string ConvertRequestToScoreSend( ulong score )
	{
		JSONObject param = new JSONObject(JSONObject.Type.OBJECT);
		param.AddField( "appli_id", m_appID );
		// In an unchecked context the cast makes a score above long.MaxValue negative; smaller
		// scores pass unchanged.
		param.AddField( "score", (long)score );
		return param.print();
	}

	/// <summary>連動コード送信・手動登録のレスポンスを作成</summary>
	public static string ConvertResponseToLinkUrl_Setup( string str )
	{
		// Returns the url field, or string.Empty if there is none. The same string also becomes
		// the root that GetURL puts in front of every relative path. A reply without a string url
		// leaves the previous root in place.
		string url = string.Empty;
		JSONObject responseJson = new JSONObject( str );
		if ( responseJson != null && responseJson.type == JSONObject.Type.OBJECT )
		{
			JSONObject urlObj		= responseJson.GetField ("url");

			if ( urlObj != null && urlObj.type == JSONObject.Type.STRING ) {
				url = urlObj.str;
				m_urlRoot = urlObj.str;	//URLルートの格納
			}
		}
		return url;
	}

	/// <summary>AdMob広告一覧のレスポンスを作成</summary>
	public static ResponseAdmobInfo[] ConvertResponseToAdmobInfo( string str )
	{
		// Returns null unless the reply is an object whose list field is an array. Otherwise the
		// result has exactly one element per list item, in the same order.
		ResponseAdmobInfo[] responseList = null;
		
		JSONObject responseJson = new JSONObject( str );
		if( responseJson == null) { return null; }
		if ( responseJson.type == JSONObject.Type.OBJECT )
		{
			JSONObject listObj = responseJson.GetField( "list" );
			if( listObj == null) { return null; }
			if ( listObj.type == JSONObject.Type.ARRAY )
			{
				responseList = new ResponseAdmobInfo[listObj.list.Count];
				int count = 0;
				foreach( JSONObject appInfo in listObj.list )
				{
					// Every slot gets an instance before any checks run, so a non-object or
					// malformed item still gives id 0 and empty URLs rather than a null slot.
					responseList[count] = new ResponseAdmobInfo();
					if ( appInfo.type == JSONObject.Type.OBJECT )
					{
						JSONObject admobIdObj			= appInfo.GetField("admob_id");
						JSONObject admobUrlObj			= appInfo.GetField("admob_url");
						JSONObject admobImageUrlObj		= appInfo.GetField("admob_image_url");
						
						//double or string
						if ( admobIdObj == null || admobUrlObj == null || admobImageUrlObj == null )
						{
							// An entry missing a field keeps id 0 and empty strings.
						} else if ( admobIdObj.type == JSONObject.Type.NUMBER
							 && admobUrlObj.type == JSONObject.Type.STRING
							 && admobImageUrlObj.type == JSONObject.Type.STRING )
						{
							// A numeric id is cut to an int by the cast, so 12.9 becomes 12. Any
							// other mix of types, such as a numeric id with a numeric url, matches
							// neither branch and keeps the defaults.
							responseList[count].id			= (int)admobIdObj.n;
							responseList[count].url			= admobUrlObj.str;
							responseList[count].imageUrl	= admobImageUrlObj.str;
						} else if (    admobIdObj.type == JSONObject.Type.STRING
									&& admobUrlObj.type == JSONObject.Type.STRING
									&& admobImageUrlObj.type == JSONObject.Type.STRING )
						{
							// A string id that int.Parse rejects, such as "12a", leaves id 0, but
							// the two URLs are still copied.
							responseList[count].id			= 0;
							try {
								responseList[count].id = int.Parse( admobIdObj.str );
							} catch ( Exception e ) {
								if ( Debug.isDebugBuild ) Debug.Log( "net AdmobInfo: int.parse Exception: " + e.Message );
							}
							responseList[count].url			= admobUrlObj.str;
							responseList[count].imageUrl	= admobImageUrlObj.str;
						}
					}
					count++;
				}
				return responseList;
			}
		}
		return null;
	}

	/// <summary>ニュース詳細のレスポンスを作成</summary>
	public static ResponseNewsDetailInfo ConvertResponseToNewsDetail( string str )
	{
		ResponseNewsDetailInfo responseList = null;

		JSONObject responseJson = new JSONObject( str );
		if( responseJson == null) { return null; }

		JSONObject titleObj			= responseJson.GetField("title");
		JSONObject bodyObj			= responseJson.GetField("body");
		JSONObject urlObj			= responseJson.GetField("url");

		// Without a title or body string the result is null; url alone is optional and becomes
		// null.
		if (    titleObj != null && bodyObj != null
			 && titleObj.type == JSONObject.Type.STRING
			 && bodyObj.type == JSONObject.Type.STRING )
		{
			responseList = new ResponseNewsDetailInfo();
			responseList.title		= titleObj.str;
			responseList.body		= bodyObj.str;
			if( urlObj == null || urlObj.type != JSONObject.Type.STRING ) {
				responseList.url = null;
			} else {
				responseList.url = urlObj.str;
			}
		}

		return responseList;
	}

	/// <summary>トロフィパズル一覧のレスポンスを作成</summary>
	public static ResponseTrophyInfo ConvertResponseToTrophyInfo( string str )
	{
		ResponseTrophyInfo responseList = null;
		
		JSONObject responseJson = new JSONObject( str );
		JSONObject appliNameObj = responseJson.GetField( "appli_name" );
		// The result is null unless the reply has a string appli_name. When appli_name is present
		// but puzzle_list is not an array, the else branch below also returns null, not an
		// instance without puzzles.
		if ( appliNameObj != null && appliNameObj.type == JSONObject.Type.STRING )
		{
			responseList = new ResponseTrophyInfo();
			responseList.appName = appliNameObj.str;
			JSONObject trophyListObj = responseJson.GetField( "puzzle_list" );
			if ( trophyListObj != null && trophyListObj.type == JSONObject.Type.ARRAY )
			{
				responseList.puzzleList = new ResponseTrophyPuzzleInfo[trophyListObj.list.Count];
				int count = 0;
				foreach( JSONObject trphyInfo in trophyListObj.list )
				{
					// Each puzzle slot is created and stored before validation. An item that fails
					// any of the six nested checks stays in the array with the field values
					// ResponseTrophyPuzzleInfo starts with.
					ResponseTrophyPuzzleInfo trophyPuzzleInfo = new ResponseTrophyPuzzleInfo();
					responseList.puzzleList[count] = trophyPuzzleInfo;
					JSONObject puzzleIDObj			= trphyInfo.GetField("puzzle_id");
					JSONObject puzzleNameObj		= trphyInfo.GetField("puzzle_name");
					JSONObject imageURLObj			= trphyInfo.GetField("image_url");
					JSONObject compFlagObj			= trphyInfo.GetField("comp_flag");
					JSONObject updateObj			= trphyInfo.GetField("up_date");
					JSONObject achieveTextListObj	= trphyInfo.GetField("achieve_text_list");
					// All six fields must be present with an allowed type before any is copied, so
					// one bad field skips the whole item. Ids, flags and dates accept either a
					// JSON number or its text.
					if ( puzzleIDObj != null && (puzzleIDObj.type == JSONObject.Type.NUMBER || puzzleIDObj.type == JSONObject.Type.STRING) )
					{
						if ( puzzleNameObj != null && puzzleNameObj.type == JSONObject.Type.STRING ) {
							if ( imageURLObj != null && imageURLObj.type == JSONObject.Type.STRING ) {
								if ( compFlagObj != null && (compFlagObj.type == JSONObject.Type.NUMBER || compFlagObj.type == JSONObject.Type.STRING) ) {
									if ( updateObj != null && (updateObj.type == JSONObject.Type.NUMBER || updateObj.type == JSONObject.Type.STRING) ) {
										if ( achieveTextListObj != null && achieveTextListObj.type == JSONObject.Type.ARRAY ) {
											if (puzzleIDObj.type == JSONObject.Type.NUMBER)
											{
												// The cast cuts a fractional number toward zero. In
												// the string branch, text that int.Parse rejects
												// leaves puzzleID at 0.
												trophyPuzzleInfo.puzzleID		= (int)puzzleIDObj.n;
											} else {
												trophyPuzzleInfo.puzzleID = 0;
												try {
													trophyPuzzleInfo.puzzleID = int.Parse( puzzleIDObj.str );
												} catch ( Exception e ) {
													if ( Debug.isDebugBuild ) Debug.Log( "net TrophyInfo: int.parse Exception: " + e.Message );
												}
											}
											trophyPuzzleInfo.puzzleName		= puzzleNameObj.str;
											trophyPuzzleInfo.imageURL		= imageURLObj.str;
											if (compFlagObj.type == JSONObject.Type.NUMBER)
											{
												// Any nonzero value means complete: 1 or "2" give
												// true, while 0, "0" or an unparsable string give
												// false.
												trophyPuzzleInfo.compFlag		= ((int)compFlagObj.n == 0) ? false : true;
											} else {
												trophyPuzzleInfo.compFlag = false;
												try {
													trophyPuzzleInfo.compFlag = int.Parse( compFlagObj.str ) == 0 ? false : true;
												} catch ( Exception e ) {
													if ( Debug.isDebugBuild ) Debug.Log( "net TrophyInfo: int.parse Exception: " + e.Message );
												}
											}
											if (updateObj.type == JSONObject.Type.NUMBER)
											{
												// A numeric yyyyMMddHHmmss value such as
												// 20240101120000 exceeds int.MaxValue, so it is
												// read as a long. Either form throws on a
												// malformed date, and nothing here catches it.
												trophyPuzzleInfo.update		= DateTime.ParseExact( ((long)updateObj.n).ToString(), "yyyyMMddHHmmss", null );
											} else {
												// With a null provider ParseExact uses the current
												// culture. The text must match yyyyMMddHHmmss
												// exactly: fourteen digits and no separators.
												trophyPuzzleInfo.update		= DateTime.ParseExact( updateObj.str, "yyyyMMddHHmmss", null );
											}
											// The array is sized from the list count, so each text
											// stays at the same index as on the server.
											trophyPuzzleInfo.achieveText	= new string[achieveTextListObj.list.Count];
											int achieveCnt = 0;
											foreach ( JSONObject achieveTextInfo in achieveTextListObj.list )
											{
												JSONObject achieveTextObj = achieveTextInfo.GetField("achieve_text");
												// An item without a string achieve_text leaves a
												// null slot.
												if ( achieveTextObj != null && achieveTextObj.type == JSONObject.Type.STRING )
												{
													trophyPuzzleInfo.achieveText[achieveCnt] = achieveTextObj.str;
												}
												achieveCnt++;
											}
										}
									}
								}
							}
						}
					}
					count++;			
				}
			} else {
				responseList = null;
			}
		}

		return responseList;
	}

	/// <summary>トロフィ条件イベントのレスポンスを作成</summary>
	public static ResponseTrophyAchieveInfo[] ConvertResponseToTrophyAchieve( string str )
	{
		ResponseTrophyAchieveInfo[] responseList = null;
		JSONObject responseJson = new JSONObject( str );
		// Returns null unless puzzle_list is an array. Unlike ConvertResponseToTrophyInfo, no
		// other top-level field is required.
		JSONObject gameEventListObj = responseJson.GetField("puzzle_list");
		if ( gameEventListObj != null && gameEventListObj.type == JSONObject.Type.ARRAY )
		{
			responseList = new ResponseTrophyAchieveInfo[gameEventListObj.list.Count];
			int count = 0;
			foreach( JSONObject gameEventObj in gameEventListObj.list )
			{
				// Every entry gets an instance even when puzzle_id or achieve_id_list is missing
				// or of the wrong type; in that case its arrays are never assigned here.
				responseList[count] = new ResponseTrophyAchieveInfo();
				JSONObject puzzleIDObj			= gameEventObj.GetField("puzzle_id");
				JSONObject achieveIDListObj		= gameEventObj.GetField("achieve_id_list");
				if ( puzzleIDObj != null && (puzzleIDObj.type == JSONObject.Type.NUMBER || puzzleIDObj.type == JSONObject.Type.STRING) )
				{
					if ( achieveIDListObj != null && achieveIDListObj.type == JSONObject.Type.ARRAY )
					{
						if (puzzleIDObj.type == JSONObject.Type.NUMBER)
						{
							responseList[count].puzzleID	= (int)puzzleIDObj.n;
						} else {
							responseList[count].puzzleID = 0;
							try {
								responseList[count].puzzleID = int.Parse( puzzleIDObj.str );
							} catch ( Exception e ) {
								if ( Debug.isDebugBuild ) Debug.Log( "net TrophyAchieve: int.parse Exception: " + e.Message );
							}
						}

						// achieveID and achieveConfFlag are parallel arrays indexed by
						// achieveCount, which advances for every item, valid or not. An invalid
						// item leaves 0 and false at its index, so later items keep their
						// positions.
						responseList[count].achieveID			= new int[achieveIDListObj.list.Count];
						responseList[count].achieveConfFlag		= new bool[achieveIDListObj.list.Count];
						int achieveCount = 0;
						foreach ( JSONObject achieveIDObj in achieveIDListObj.list )
						{
							JSONObject achieveID	= achieveIDObj.GetField("achieve_id");
							JSONObject confFlag		= achieveIDObj.GetField("achieve_conf_flag");
							if ( achieveID != null && (achieveID.type == JSONObject.Type.NUMBER || achieveID.type == JSONObject.Type.STRING) ) {
								if ( confFlag != null && (confFlag.type == JSONObject.Type.NUMBER || confFlag.type == JSONObject.Type.STRING) ) {
									if (achieveID.type == JSONObject.Type.NUMBER)
									{
										responseList[count].achieveID[achieveCount] = (int)achieveID.n;
									} else {
										responseList[count].achieveID[achieveCount] = 0;
										try {
											responseList[count].achieveID[achieveCount] = int.Parse( achieveID.str );
										} catch ( Exception e ) {
											if ( Debug.isDebugBuild ) Debug.Log( "net TrophyAchieve: int.parse Exception: " + e.Message );
										}
									}
									if (confFlag.type == JSONObject.Type.NUMBER)
									{
										// Nonzero means confirmed: 1 gives true and 0 gives false.
										// The string branch below treats "0" or unparsable text as
										// false.
										responseList[count].achieveConfFlag[achieveCount] = ((int)confFlag.n == 0) ? false : true;				
									} else {
										responseList[count].achieveConfFlag[achieveCount] = false;
										try {
											responseList[count].achieveConfFlag[achieveCount] = int.Parse(confFlag.str) == 0 ? false : true;
										} catch ( Exception e ) {
											if ( Debug.isDebugBuild ) Debug.Log( "net TrophyAchieve: int.parse Exception: " + e.Message );
										}
									}
								}
							}
							achieveCount++;
						}
					}
				}
				count++;
			}

		}
		return responseList;
	}

	/// <summary>ゲーム起動情報送受信のレスポンスを作成</summary>
	public static bool ConvertResponseToGameInitiate( string str )
	{
		JSONObject responseJson = new JSONObject( str );
		// Only a nonzero regist_status gives true. A missing field, any other JSON type, a
		// non-object reply or an unparsable string all give false. For example, 1 or "3" give true
		// and "x" gives false.
		if ( responseJson != null && responseJson.type == JSONObject.Type.OBJECT )
		{
			JSONObject registFlag		 = responseJson.GetField("regist_status");

			if ( registFlag != null) {
				if (registFlag.type == JSONObject.Type.NUMBER)
				{
					return ( ((int)registFlag.n) == 0) ? false : true;
				} else if (registFlag.type == JSONObject.Type.STRING) {
					int regInt = 0;
					try {
						regInt = int.Parse( registFlag.str );
					} catch ( Exception e ) {
						if ( Debug.isDebugBuild ) Debug.Log( "net GameInitiate: int.parse Exception: " + e.Message );
					}
					return ( regInt == 0 ) ? false : true;
				}
			}

		}
		return false;

	}

	//Base64をエンコード
	public static string EncodeBase64( string inText )
	{
		// UTF-8 bytes are Base64-encoded, so "ab" becomes "YWI=". Debug builds also log the
		// result.
		byte[] bytesToEncode = Encoding.UTF8.GetBytes(inText);
		string encodedText = Convert.ToBase64String(bytesToEncode);
		if (Debug.isDebugBuild) Debug.Log("Base64 Encoded : " + encodedText);
		return encodedText;
	}

	//Base64をデコード
	public static string DecodeBase64( string inBase64 )
	{
		// Throws FormatException when the input is not valid Base64. Bytes that are not valid
		// UTF-8 become replacement characters rather than an error.
		byte[] decodedBytes = Convert.FromBase64String( inBase64 );
		string decodedText = Encoding.UTF8.GetString(decodedBytes);
		if (Debug.isDebugBuild) Debug.Log("Base64 Decoded : " + decodedText);
		return decodedText;
	}

	//文字列をByte配列に変換
	public static byte[] StringToBytes( string str ) {
		return Encoding.UTF8.GetBytes (str);
	}

	//ByteをStringに変換
	public static string BytesToString( byte[] b ) {
		return Encoding.UTF8.GetString(b);
	}

	//------ C#String (UTF-16) -> PHP string((UTF-8) -------
	public static string Utf16ToUtf8( string utf16String )
	{
		// C#のStringはUTF-16です
		// PHPはUTF-8なのでコンバートします
		string resultUtf8String = string.Empty;
		// Stringの文字列を配列に変換
		byte[] utf16Bytes = System.Text.Encoding.Unicode.GetBytes(utf16String);
		// 変換
		byte[] utf8Bytes = System.Text.Encoding.Convert(System.Text.Encoding.Unicode, System.Text.Encoding.UTF8, utf16Bytes);
		// バイト配列を文字列に変換して出力
		for (int i = 0; i < utf8Bytes.Length; i++) {
			// Each UTF-8 byte becomes one char whose low byte is that byte (on little-endian
			// hardware), so the result's length equals the UTF-8 byte count. For example, "é"
			// becomes two chars, U+00C3 and U+00A9.
			byte[] resultByte = new byte[]{utf8Bytes[i], 0x00 };
			resultUtf8String += System.BitConverter.ToChar(resultByte,0);
		}
		return resultUtf8String;
	}

	/// <summary>プラットフォームを取得</summary>
	public static string GetPlatform()
	{
		// Returns the same constant whatever Application.platform is.
		return "Android";
	}

	/// <summary>デバイスモデルを取得</summary>
	public static string GetModel()
	{
		return SystemInfo.deviceModel;
	}

	/// <summary>デバイスユニークIDを取得</summary>
	public static string GetDeviceID()
	{
		// On Android the id comes from a static Java method in the app's own package, called with
		// the current activity. Elsewhere it is Unity's deviceUniqueIdentifier, or string.Empty
		// when that is null or empty.
		if ( Application.platform == RuntimePlatform.Android ) {
			//実機　Android
			AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject j_activity = player.GetStatic<AndroidJavaObject>("currentActivity");

			AndroidJavaClass javaClass = new AndroidJavaClass("com.namcobandaigames.spmoja004.PkgCtrl");
			string UDID = javaClass.CallStatic<string>("GetAndroidID",new object[]{j_activity});
		
			// Releases the JNI reference to the activity once the Java call has returned.
			j_activity.Dispose();
			// Prefixing string.Empty turns a null Java result into an empty string.
			return string.Empty + UDID;
		} else {
			//エディタ or その他環境
			if( SystemInfo.deviceUniqueIdentifier != null && string.Empty != SystemInfo.deviceUniqueIdentifier ) {
				return SystemInfo.deviceUniqueIdentifier;
			} else {
				return string.Empty;
			}
		}
	}

	/// <summary>アプリケーションバージョンを取得を取得</summary>
	public static string GetApplicationVersion()
	{
		// Off Android the version is the singleton's public m_ApplicationVersion, and this throws
		// if no instance has run Awake. On Android it is read from Java the same way as the device
		// id.
		if ( Application.platform != RuntimePlatform.Android ) { return Instance.m_ApplicationVersion; }
		//実機
		AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject j_activity = player.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaClass javaClass = new AndroidJavaClass("com.namcobandaigames.spmoja004.PkgCtrl");
		string outString = javaClass.CallStatic<string>("GetAppVer", new object[]{j_activity});

		j_activity.Dispose();

		return outString;
	}

	/// <summary>
	/// ボタンを生成
	/// </summary>
	public static T CreateNguiButton<T>( Transform parent, string name, Texture2D tex, float px, float py, float pz, out GameObject panel ) where T : MonoBehaviour
	{
		// Builds panel_<name>, then button_<name>, then Background. ChgTexNguiButton looks the
		// children up by exactly these names, so the two must stay in step. The panel sits at z =
		// pz under parent, and the button is offset by (px, py) inside it.
		GameObject panelObj					= new GameObject( "panel_" + name );
		panel = panelObj;
		if ( parent != null ) {
			panelObj.transform.parent = parent;			// 親オブジェクトに追加
		}
		panelObj.transform.localPosition	= new Vector3(0.0f, 0.0f, pz);
		panelObj.transform.localRotation	= Quaternion.identity;
		panelObj.transform.localScale		= Vector3.one;

		// ボタンオブジェクト生成.
		GameObject buttonObj						= new GameObject( "button_" + name );
		buttonObj.transform.parent					= panelObj.transform;			// 親オブジェクトに追加
		buttonObj.transform.localPosition			= new Vector3( px, py, 0 );
		buttonObj.transform.localRotation			= Quaternion.identity;
		buttonObj.transform.localScale				= Vector3.one;
		BoxCollider collider						= buttonObj.AddComponent<BoxCollider>();
		UIButton button								= buttonObj.AddComponent<UIButton>();
		T script									=  buttonObj.AddComponent<T>();
		
		/* < ボタンのスケール調整 > */
		UIButtonScale grow							= buttonObj.AddComponent<UIButtonScale>();
		grow.tweenTarget							= buttonObj.transform;
		grow.hover									= new Vector3( 1.00f, 1.00f, 1.00f);
		grow.pressed								= new Vector3( 0.98f, 0.98f, 0.98f );
		grow.duration								= 0.05f;
		
		/* < ボタンの位置調整 > */
		UIButtonOffset offset						= buttonObj.AddComponent<UIButtonOffset>();
		offset.tweenTarget							= buttonObj.transform;
		offset.hover								= Vector3.zero;
		offset.pressed								= new Vector3( 0.00f, -2.00f, 0.00f );
		offset.duration								= 0.05f;

		// 背景オブジェクト生成

		GameObject backgroundObj					= new GameObject("Background");
		backgroundObj.transform.parent				= buttonObj.transform;			// 親オブジェクトに追加
		backgroundObj.transform.localPosition		= Vector3.zero;
		backgroundObj.transform.localRotation		= Quaternion.identity;
		backgroundObj.transform.localScale			= Vector3.one;
		
		/* < 背景のUITextureコンポーネント生成 > */
		UITexture backgourndTexture					= backgroundObj.AddComponent<UITexture>();
		backgourndTexture.material					= new Material( Shader.Find("Unlit/Transparent Colored"));	// マテリアルの追加
		backgourndTexture.material.mainTexture		= tex;// テクスチャの設定
		backgourndTexture.MakePixelPerfect();
		
		/* < 背景のマウス反応レイヤーにUIButtonを追加しボタン化を行う. > */
		collider.size								= new Vector3(tex.width, tex.height, 1);	// ボタンサイズ設定
		button.tweenTarget							= backgroundObj;							// UIButton.teweenTargetに背景をセットする。

		return script;
	}

	/// <summary>
	/// Swaps the texture of a button made by CreateNguiButton and resizes its background and
	/// collider. Returns without changes if the expected children or components are missing.
	/// </summary>
	public static void ChgTexNguiButton( GameObject panel, string name, Texture2D tex, float maxWidth, float maxHeight )
	{
		//ボタン
		Transform objButton = panel.transform.Find( "button_" + name );
		if ( objButton == null ) { return; }
		//背景
		Transform objBack = objButton.Find( "Background" );
		if ( objBack == null ) { return; }

		BoxCollider buttonCollider		= objButton.gameObject.GetComponent<BoxCollider>();
		UITexture backUiTex		= objBack.gameObject.GetComponent<UITexture>();

		if ( buttonCollider == null || backUiTex == null ) { return; }

		//サイズ調整する
		float outWidth = tex.width;
		float outHeight = tex.height;
		// Fits the texture inside maxWidth × maxHeight using the smaller of the two scale factors,
		// which keeps the aspect ratio. For example, 200×100 into 100×100 gives scaleW 0.5 and
		// scaleH 1.0, so the result is 100×50. A smaller texture is scaled up the same way. If
		// either limit is zero or negative, the texture keeps its own size.
		if ( maxWidth > 0.0f && maxHeight > 0.0f ) {
			try {
				float scaleW = maxWidth /outWidth;
				float scaleH = maxHeight /outHeight;
				if ( scaleW < scaleH ) {
					outWidth	*= scaleW;
					outHeight	*= scaleW;
				} else {
					outWidth	*= scaleH;
					outHeight	*= scaleH;
				}
			} catch ( Exception e ) {
				outWidth	= tex.width;
				outHeight	= tex.height;
				if ( Debug.isDebugBuild ) Debug.Log( "net NGUI ChgTexSize : Exception: " + e.Message );
			}
		}

		backUiTex.material							= new Material( Shader.Find("Unlit/Transparent Colored"));	// マテリアルの追加
		backUiTex.material.mainTexture				= tex;// テクスチャの設定
		backUiTex.MakePixelPerfect();
		// Assigned after MakePixelPerfect, so this fitted size is the scale that remains.
		objBack.transform.localScale				= new Vector3( outWidth, outHeight, 1);

		buttonCollider.size									= new Vector3( outWidth, outHeight, 1);	// ボタンサイズ設定
	}

	public static void DestroyNguiButton( GameObject obj )
	{
		// Deactivates the whole tree at once, because Destroy only takes effect at the end of the
		// frame.
		obj.SetActiveRecursively( false );
		// The children are copied into an array first, so the destroy loop works on a fixed list.
		Transform[] children = new Transform[obj.transform.GetChildCount()];
		for ( int i = 0; i < obj.transform.GetChildCount(); i++ ) {
			children[i] = obj.transform.GetChild( i );
		}

		foreach( Transform cObj in children ) {
			if ( cObj != null ) {
				Destroy( cObj.gameObject );
			}
		}
		Destroy( obj );
	}

	/*
	 * 	初期化
	 */
	private void Awake() {
		//グローバル変数をセットする
		mInstance					= this;
	}
	
	/// <summary>URLの種別定義</summary>
	public enum TypeURL {
		/// <summary>
		/// Each value is an index into m_urlList, so the order here must match that array entry for
		/// entry. The explicit 0 keeps URL_NewsDetail first, and WindowButtonScript treats 0 as "no
		/// jump".
		/// </summary>
		URL_NewsDetail = 0,					//!< ニュース詳細送受信(本番)
		URL_AdMob,							//!< AdMob広告一覧送受信
		URL_TrophyInfo,						//!< トロフィパズル一覧取得
		URL_TrophyAchieveInfo,				//!< トロフィパズル達成条件取得
		URL_GameInitiate,					//!< ゲーム起動情報送受信(本番)
		URL_TrophyAchieveRegist,			//!< トロフィパズル目標登録送受信(本番)
		URL_GameScoreSend,					//!< ハイスコア送受信(本番)
		URL_InputCoordinationCode,			//!< 連動コード送受信(企画内部情報)
		URL_LinkUrl,						//!< 開発ステージ送受信(企画内部情報)
		URL_StoreMyApp,						//!< ストアにジャンプ
		URL_StorePortalApp,					//!< ストアにジャンプ
		URL_UserPolicy,						//!< サイトにジャンプ
		URL_UserPolicy2,					//!< スポンえもじゃHPにジャンプ
	};

}


/// <summary>
/// レスポンスボディ情報
/// </summary>
public class ResponseBodyInfo {
	/// <summary>
	/// The systype：継承元クラスのシステム型が格納される。レスポンスからデータを取得するシステムはクラスを判定するとデータを格納できる。
	/// </summary>
	public System.Type systype;
	
	/// <summary>
	/// GetType returns the runtime type, so a ResponseAdmobInfo stores typeof(ResponseAdmobInfo)
	/// even though this base constructor runs first.
	/// </summary>
	public ResponseBodyInfo() {
		systype = base.GetType();
	}
}

/// <summary>
/// AdMob広告情報
/// </summary>
public class ResponseAdmobInfo : ResponseBodyInfo
{
	/// <summary>
	/// The identifier.ID
	/// </summary>
	public int id;
	
	/// <summary>
	/// The URL.URL
	/// </summary>
	public string url;
	
	/// <summary>
	/// The image URL.イメージ
	/// </summary>
	public string imageUrl;

	//初期化
	public ResponseAdmobInfo() {
		// These defaults are what a skipped or malformed AdMob entry keeps after
		// ConvertResponseToAdmobInfo.
		id = 0;
		url = string.Empty;
		imageUrl = string.Empty;
	}
}

/// <summary>
/// ニュース詳細
/// </summary>
public class ResponseNewsDetailInfo : ResponseBodyInfo
{
	/// <summary>
	/// The タイトル.
	/// </summary>
	public string title;
	
	/// <summary>
	/// The 本文.
	/// </summary>
	public string body;
	
	/// <summary>
	/// The url.
	/// </summary>
	public string url;
	
	//初期化
	public ResponseNewsDetailInfo() {
		// url stays null, which is also how ConvertResponseToNewsDetail marks a missing link.
		title = string.Empty;
		body = string.Empty;
		url = null;
	}
}
