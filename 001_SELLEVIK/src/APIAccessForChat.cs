/*
 * Builds the chat requests for fetching logs, sending a message and listing rooms, and applies
 * their responses to the shared ChatManager singleton. Each setRequestOnline_ method copies only
 * the keys present in the parameter dictionary into the request and then sets its request ID. The
 * matching updateOnline_ method reads the response stored under that same ID and returns early
 * when it is absent. Both log-bearing responses go through UpdateLog, which uses
 * ChatManager.HttpLastLogId to queue only entries newer than the last one already queued.
 */
using System.Collections.Generic;
using System;

public class APIAccessForChat {

    //パラメータ
    public const string KEY_TYPE = "getType";
    public const string KEY_ROOM = "ch";
    public const string KEY_MESSAGE_ID = "id";
    public const string KEY_NAME = "nickname";
    public const string KEY_LEADER = "leaderMonsterId";
    public const string KEY_MSG_TYPE = "type";
    public const string KEY_MSG = "message";

    private const string KEY_USER_INFO = "userInfo";
    private const string KEY_CHANNEL_LIST = "channelList";
    private const string KEY_CHANNEL_NAME = "name";
    private const string KEY_CHAT_LIST = "chatList";

    //リクエストの成功前成功失敗
    private const int POST_SUCCESS = 10;

    //ログの取得
    public static void setRequestOnline_GET_LOG_LIST(APIRequest request, APIAccessParameter param) {
        // Each value is unboxed to the exact type used in its cast, so a dictionary entry boxed as
        // another numeric type throws InvalidCastException; the message id must be stored as a
        // long.
        if(param.m_parameterDictionary.ContainsKey(KEY_TYPE)) {
            request.AddRequestParam(KEY_TYPE, (int)param.m_parameterDictionary[KEY_TYPE]);
        }
        if(param.m_parameterDictionary.ContainsKey(KEY_ROOM)) {
            request.AddRequestParam(KEY_ROOM, (int)param.m_parameterDictionary[KEY_ROOM]);
        }
		if(param.m_parameterDictionary.ContainsKey(KEY_MESSAGE_ID)) {
			request.AddRequestParam(KEY_MESSAGE_ID, (long)param.m_parameterDictionary[KEY_MESSAGE_ID]);
		}

		request.SetRequestId(APIRequest.REQUEST_ID.CHAT_LOG_LIST);
    }
	public static void updateOnline_GET_LOG_LIST(APIRequestResult result) {
        JSONObject json = result.GetActivityResponse(APIRequest.REQUEST_ID.CHAT_LOG_LIST);
		if (json == null) return;

       UpdateLog(json);
    }

    //メッセージの送信
    public static void setRequestOnline_SEND_MESSAGE(APIRequest request, APIAccessParameter param) {
        // As with the log request, keys missing from the dictionary are simply not sent, and each
        // present value must be boxed as the cast type.
        if(param.m_parameterDictionary.ContainsKey(KEY_NAME)) {
            request.AddRequestParam(KEY_NAME, (string)param.m_parameterDictionary[KEY_NAME]);
        }
        if(param.m_parameterDictionary.ContainsKey(KEY_LEADER)) {
            request.AddRequestParam(KEY_LEADER, (int)param.m_parameterDictionary[KEY_LEADER]);
        }
        if(param.m_parameterDictionary.ContainsKey(KEY_MSG_TYPE)) {
            request.AddRequestParam(KEY_MSG_TYPE, (int)param.m_parameterDictionary[KEY_MSG_TYPE]);
        }
        if(param.m_parameterDictionary.ContainsKey(KEY_MSG)) {
            request.AddRequestParam(KEY_MSG, (string)param.m_parameterDictionary[KEY_MSG]);
        }
		if(param.m_parameterDictionary.ContainsKey(KEY_MESSAGE_ID)) {
            request.AddRequestParam(KEY_MESSAGE_ID, (long)param.m_parameterDictionary[KEY_MESSAGE_ID]);
        }
        if(param.m_parameterDictionary.ContainsKey(KEY_ROOM)) {
            request.AddRequestParam(KEY_ROOM, (int)param.m_parameterDictionary[KEY_ROOM]);
        }
        request.SetRequestId(APIRequest.REQUEST_ID.CHAT_SEND_MESAGE);
    }

    //ワールド全体のルームリストの取得
    public static void setRequestOnline_ROOM_LIST(APIRequest request, APIAccessParameter param) {
        request.SetRequestId(APIRequest.REQUEST_ID.CHAT_ROOM_LIST);
    }
	public static void updateOnline_ROOM_LIST(APIRequestResult result) {
		JSONObject json = result.GetActivityResponse(APIRequest.REQUEST_ID.CHAT_ROOM_LIST);
		if (json == null) return;

        //現在のユーザが所属しているルーム
        JSONObject user_json = json.GetJSONObject(KEY_USER_INFO);
        if (user_json != null) {
            // A user block without a channel gives active room 1.
            Singleton<ChatManager>.Instance.WorldActiveRoomId = user_json.GetInt(KEY_ROOM, 1);
        }

        //ルームリスト
        JSONObject room_json = json.GetJSONObject(KEY_CHANNEL_LIST);
        if (room_json == null) return;
        // Each entry is written through the indexer keyed by its channel number, so a later entry
        // with the same number replaces an earlier one, and entries without a channel all land
        // under key 0 with an empty name when unnamed.
        for (int i = 0; i < room_json.Count; ++i) {
            int key = room_json[i].GetInt(KEY_ROOM, 0);
            Singleton<ChatManager>.Instance.WorldRoomList[key] = room_json[i].GetString(KEY_CHANNEL_NAME, System.String.Empty);
        }
    }
    public static void updateOnline_SEND_MESSAGE(APIRequestResult result) {
        JSONObject json = result.GetActivityResponse(APIRequest.REQUEST_ID.CHAT_SEND_MESAGE);
		if (json == null) return;
        
        //エラーが起きていた場合
        string err_msg = json.GetString("errMsg", null);
        // The error is queued as a system line before UpdateLog runs, so it appears ahead of any
        // new chat lines from the same response.
        if (!string.IsNullOrEmpty(err_msg)) {
            ChatLogData chat_log = new ChatLogData(err_msg, ChatLogData.LogType.SYSTEM);
            Singleton<ChatManager>.Instance.AddHttpLogQueue(chat_log);
        }

        UpdateLog(json);
    }
    
    /// <summary>
    /// ログの管理
    /// </summary>
    private static void UpdateLog(JSONObject json)
    {
        if (json == null) return;

        JSONObject log_json = json.GetJSONObject(KEY_CHAT_LIST);
        if (log_json != null){
            List<ChatLogData> log_queue = new List<ChatLogData>();
            for (int i = log_json.Count-1; i >= 0; --i) {
                //前回のログよりも古いデータは捨てる
                long current_log_id = System.Convert.ToInt64(log_json[i].GetString(KEY_MESSAGE_ID, "0"));
                // The filter reads HttpLastLogId before the second loop changes it, so every entry
                // in this response is compared to the same value.
                if (current_log_id <= Singleton<ChatManager>.Instance.HttpLastLogId)
                {
                    continue;
                }

                ChatLogData chat_log = new ChatLogData(log_json[i]);
                log_queue.Add(chat_log);
            }
            
            //ユーザが管理するログのキューに追加
            //処理の順番によって、入力よりも逆順に表示されるため、
            //チャットデータを逆順に格納し、それを逆順にキューに詰める。
            for (int i = log_queue.Count - 1; i >= 0; --i)
            {
                Singleton<ChatManager>.Instance.AddHttpLogQueue(log_queue[i]);
                Singleton<ChatManager>.Instance.HttpLastLogId = log_queue[i].Id;
            }
        }
    }
}
