/*
 * Holds one message row: id, search key, title and body, with private setters so only makeInstance
 * fills them. Both makeInstance overloads, one for a JSONObject and one for a string-keyed
 * Dictionary, read the same camelCase keys in both branches. The result is therefore the same
 * whichever value isFromServer has.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// メッセージマスターデータ
/// </summary>
public class messageMasterData
{
    private messageMasterData() { }

	/// <summary>
    /// メッセージID
    /// </summary>
    public int messageId { get; private set; }
    
    /// <summary>
    /// 検索キー
    /// </summary>
	public string searchKey { get; private set; }
    
    /// <summary>
    /// メッセージタイトル
    /// </summary>
	public string messageTitle { get; private set; }
    
    /// <summary>
    /// メッセージ本文
    /// </summary>
	public string messageText { get; private set; }

	/// <summary>
	/// インスタンス作成
	/// </summary>
	public static messageMasterData makeInstance(JSONObject json,bool isFromServer,int i)
	{
		// Reads all four keys through JSONObject.GetInt and GetString; what a missing key yields
		// depends on JSONObject.
		messageMasterData instance = new messageMasterData();
		if(isFromServer ){	
			instance.messageId = json.GetInt("messageId");
			instance.searchKey = json.GetString("searchKey");
			instance.messageTitle = json.GetString("messageTitle");
			instance.messageText = json.GetString("messageText");
		}else{
			instance.messageId = json.GetInt("messageId");
			instance.searchKey = json.GetString("searchKey");
			instance.messageTitle = json.GetString("messageTitle");
			instance.messageText = json.GetString("messageText");
		}
		
		return instance;
	}

    /// <summary>
    /// Sets a property only when its key is present, so a missing messageId stays 0 and missing
    /// strings stay null.
    /// </summary>
    public static messageMasterData makeInstance(Dictionary<string, object> json, bool isFromServer, int i)
    {
        messageMasterData instance = new messageMasterData();
        if (isFromServer)
        {
            object obj;
            // Convert.ToInt32 takes a boxed number or a numeric string; non-numeric text throws
            // FormatException.
            if (json.TryGetValue("messageId", out obj)) { instance.messageId = Convert.ToInt32(obj); }
            // A present but null value becomes an empty string through Convert.ToString, unlike a
            // missing key, which leaves null.
            if (json.TryGetValue("searchKey", out obj)) { instance.searchKey = Convert.ToString(obj); }
            if (json.TryGetValue("messageTitle", out obj)) { instance.messageTitle = Convert.ToString(obj); }
            if (json.TryGetValue("messageText", out obj)) { instance.messageText = Convert.ToString(obj); }
        }
        else
        {
            object obj;
            if (json.TryGetValue("messageId", out obj)) { instance.messageId = Convert.ToInt32(obj); }
            if (json.TryGetValue("searchKey", out obj)) { instance.searchKey = Convert.ToString(obj); }
            if (json.TryGetValue("messageTitle", out obj)) { instance.messageTitle = Convert.ToString(obj); }
            if (json.TryGetValue("messageText", out obj)) { instance.messageText = Convert.ToString(obj); }
        }

        return instance;
    }
}
