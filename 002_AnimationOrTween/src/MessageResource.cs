/*
 * Keeps designer-entered ID and message pairs and answers lookups by ID or by text through one
 * shared instance. The first instance's Awake copies the list into a dictionary and keeps the
 * object across scene loads. Any later instance destroys its own GameObject. Lookups read only the
 * dictionary, so changes to MessageDatas after Awake are not seen.
 */
using UnityEngine;
using System.Collections.Generic;

//==========================================================================
/// <summary>
/// メッセージリソースデータスクリプト
/// </summary>
public class MessageResource : MonoBehaviour
{
	// インスペクタで必要
	#region 型
	[System.Serializable]
	public class MessageData
	{
		public int ID;
		public string Message;
	}
	#endregion

	public List<MessageData> MessageDatas = new List<MessageData>();		// メッセージデータ

	private Dictionary<int, string> msgDic_ = new Dictionary<int, string>();	// メッセージ辞書

	private static MessageResource instance_ = null;		// シングルトンインスタンス
	public static MessageResource Instance					// シングルトンプロパティ
	{
		// Null until some MessageResource has run Awake.
		get { return instance_; }
	}

	//--------------------------------------------------------------------------
	/// <summary>
	/// 開始
	/// </summary>
	void Awake()
	{
		if (instance_ == null)
		{
			instance_ = this;
			// メッセージデータをDictionaryに登録
			foreach (MessageData msgData in MessageDatas)
			{
				// If two entries share an ID, the later entry overwrites the earlier one.
				msgDic_[msgData.ID] = msgData.Message;
			}
			// Keeps this instance alive across scene loads so that Instance stays valid.
			DontDestroyOnLoad(this);
		}
		else
		{
			// A second copy, such as one from a reloaded scene, removes its whole GameObject and
			// leaves the first instance and its dictionary in place.
			Destroy(this.gameObject);
		}
	}

	//--------------------------------------------------------------------------
	/// <summary>
	/// メッセージIDからメッセージを取得する
	/// </summary>
	/// <param name="messageID">メッセージID</param>
	/// <returns>メッセージ</returns>
	public string getMessage(int messageID)
	{
		if (msgDic_.ContainsKey(messageID))
		{
			return msgDic_[messageID];
		}
		Debug.LogWarning("Message None : " + messageID);
		// An unknown ID gives an empty string and a warning rather than an exception.
		return string.Empty;
	}
	//--------------------------------------------------------------------------
	/// <summary>
	/// メッセージからIDを取得する
	/// </summary>
	/// <param name="message">メッセージ</param>
	/// <returns>メッセージID</returns>
	public int getMessageID(string message)
	{
		// This is a linear scan. If several IDs share the same text, the one the dictionary
		// enumerates first is returned.
		foreach (int messageID in msgDic_.Keys)
		{
			if (msgDic_[messageID] == message)
			{
				return messageID;
			}
		}
		Debug.LogWarning("MessaegeID None : " + message);
		// -1 means that no ID holds this text.
		return -1;
	}
	//--------------------------------------------------------------------------
	/// <summary>
	/// メッセージが存在するかどうかチェックする
	/// </summary>
	/// <param name="messageID">メッセージID</param>
	/// <returns>true:存在する</returns>
	public bool isExistMessageID(int messageID)
	{
		if (msgDic_.ContainsKey(messageID))
		{			
			return true;
		}
		return false;
	}
}
