/*
 * Shows the three saved top scores as digit sprites and handles sending the best score. setup has
 * to run first, because it loads the saved sent flag and finds the menu root that the later calls
 * use. It fills the scores, then sets the condition text, the notice label and the send button
 * according to whether the player is a member. sendScore shows the network windows and sends
 * ranking 0. On success it saves the sent flag, then refreshes the same three controls the way
 * setup does.
 */
using UnityEngine;
using System.Collections;

public class HighScoreMenu : MonoBehaviour
{
	GameObject root_;
	bool send;

	public void setup()
	{
		// Whether the score has already been sent, loaded from saved data.
		this.send = GlobalGameData.LoadRankingTransmissionActive();

		root_ = transform.Find("Score_menu").gameObject;
		var scoresRoot = root_.transform.Find("Scores").gameObject;
        setScore(scoresRoot.transform.Find("1st_score"), GlobalGameData.LoadRanking(0).score);
        setScore(scoresRoot.transform.Find("2nd_score"), GlobalGameData.LoadRanking(1).score);
        setScore(scoresRoot.transform.Find("3rd_score"), GlobalGameData.LoadRanking(2).score);
		//送信条件の表示と送信ボタンの有効無効
		if (NetworkController.Instance.BrisanexMember) {
			setConditionText(root_, send);
			setWelnolioText(root_, false);
			sendButtonActive(root_, send);
		} else {
			setConditionText(root_, send);
			setWelnolioText(root_, true);
			sendButtonActive(root_, true);
		}
	}
	
	/// <summary>
	/// The text is message 500 followed by 502 when active, or by 501 otherwise, shown in red.
	/// </summary>
	public void setConditionText(GameObject root_, bool active) {
		UILabel label = root_.transform.Find ("Label_Send_condition").gameObject.GetComponent<UILabel>();
		label.color = Color.red;
		//送信してあるか
		if (active) {
                label.text = MessageResource.Instance.getMessage(500) + MessageResource.Instance.getMessage(502);
		} else {
				label.text = MessageResource.Instance.getMessage(500) + MessageResource.Instance.getMessage(501);
		}
	}	
	
	public void sendButtonActive(GameObject root_, bool active) {
		GameObject button = root_.transform.Find ("Button_Send_Score").gameObject;
		// true switches the button's collider off and sends OnEnable. false switches the collider
		// on and sends OnHover(true).
		if (active) {
			button.gameObject.collider.enabled = false;
			button.SendMessage("OnEnable");
		} else {
			button.gameObject.collider.enabled = true;
			button.SendMessage("OnHover", true);
		}
	}
	
	public void setWelnolioText(GameObject root_, bool active) {
		UILabel label = root_.transform.Find ("Label_welnolio").gameObject.GetComponent<UILabel>();
			// The text is set in both cases, and only its visibility depends on active.
			label.text = MessageResource.Instance.getMessage(503);
		if(active){
			label.gameObject.SetActiveRecursively(true);
		}else{
			label.gameObject.SetActiveRecursively(false);
		}
	}

	private void setScore(Transform parent, ulong score)
	{
		// Children num01 to num10 get the digits from the ones place up, so any digit from the
		// 10^10 place upward is not shown.
		ulong place = 1;
		for ( int i = 1; i <= 10; ++i )
		{
			var sprite = parent.Find("num" + i.ToString("00")).GetComponent<UISprite>();

			// For example, with score 1234 and place 10, this gives (1234 % 100) / 10 = 3.
			sprite.spriteName = sprite.spriteName.Substring(0, sprite.spriteName.Length - 1) + ((score % (place * 10) / place)).ToString();
			// Resizes the sprite after its name changes.
			sprite.MakePixelPerfect();
			place *= 10;

		}
	}

	/// <summary>
	/// スコア送信
	/// </summary>
	public IEnumerator sendScore()
	{
		SoundPlayer.Instance.playSEDefault(eSE.SE_014_decide2, eSEAudio.OneShot1);

		// 背景表示
		NetworkController.Instance.ShowWindow( NetworkController.WindowType.BACKGROUND, true );
		// 通信中表示
		NetworkController.Instance.ShowWindow( NetworkController.WindowType.COMMUNICATION, true );
		
		// スコア送信
		yield return StartCoroutine(NetworkController.Instance.Example_SendScore( GlobalGameData.LoadRanking(0).score ));
		
		// ネットワークの通信結果
		NetworkController.ResponseData response = NetworkController.Instance.Response_SendScore();	
		
		// 通信中表示
		NetworkController.Instance.ShowWindow( NetworkController.WindowType.COMMUNICATION, false );
		
		// 書き込みが成功した場合のウィンドウを表示
		if( NetworkController.Instance.IsShowWindow( NetworkController.WindowType.BACKGROUND ))
		{
			// An error code of 0 counts as success.
			if( response.errorCode == 0 )
			{
				this.send = true;
				// Only success is saved. A failure changes the flag in memory only.
				GlobalGameData.SaveRankingTransmissionActive(this.send);

				// 書き込みOK
				NetworkController.Instance.ShowWindow( NetworkController.WindowType.RESULT_SENDSCORE_OK, true );
				NetworkController.Instance.SetWindowBtnFunc( null );
				yield return StartCoroutine(NetworkController.Instance.FadeInWindow(NetworkController.WindowType.RESULT_SENDSCORE_OK));
			}
			else
			{
				this.send = false;
			
				//書き込みが失敗
				NetworkController.Instance.ShowWindow( NetworkController.WindowType.RESULT_SENDSCORE_ERROR, true );
				NetworkController.Instance.SetWindowBtnFunc( null );
				yield return StartCoroutine(NetworkController.Instance.FadeInWindow(NetworkController.WindowType.RESULT_SENDSCORE_ERROR));
			}
			if (NetworkController.Instance.BrisanexMember) {
				setConditionText(root_, send);
				setWelnolioText(root_, false);
				sendButtonActive(root_, send);
			} else {
				setConditionText(root_, send);
				setWelnolioText(root_, true);
				sendButtonActive(root_, true);
			}
		}
	}

}
