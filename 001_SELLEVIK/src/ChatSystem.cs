/*
 * Drives a chat connection through NpCloud and NpChat and receives their callbacks as INpCloud,
 * INpChat and INpDebugLog. Connect takes the server domain from a cached value, from
 * ChatSettings.TcpDomain, or from a PortRequest coroutine. Update then moves the STATUS machine
 * from INIT_CONNECT to CONNECT_WAIT, and OnConnect moves it to CONNECT. Timeouts and disconnects
 * lead to DIS_CONNECT, which Update turns into a reconnect that rejoins each remembered room.
 * Joins and room creation set a *_WAIT status that OnJoinRoom or RequestException returns to
 * ONLINE. m_rooms maps room types to server room ids for every send, join and leave, and incoming
 * messages are queued per room id in ChatLogs.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Valvador.Cloud;
using Valvador.Vrmp;
using Valvador.Common.Exception;
using Valvador.Common.Log;

public class ChatSystem : MonoBehaviour, INpCloud, INpDebugLog, INpChat
{
    /// <summary>
    /// 部屋 タイプ
    /// </summary>
    public enum ROOM_TYPE : byte
    {
        /// <summary>
        /// 部屋なし
        /// </summary>
        UNDEFIND	= 0,

        /// <summary>
        /// ギルド部屋
        /// </summary>
        GUILD		= 2,

        /// <summary>
        /// マルチ部屋
        /// </summary>
        MULTI		= 3,
    };

    /// <summary>
    /// 状態
    /// </summary>
    public enum STATUS
    {
        /// <summary>
        /// Order matters: OnApplicationQuit and OnDisconnect test Status &gt;= CONNECT, so every
        /// value from CONNECT through ONLINE, including DIS_CONNECT_WAIT and DIS_CONNECT, counts as
        /// connected there.
        /// </summary>
        OFF_LINE = 0,
        GET_PORTNO,
        INIT_CONNECT,
        CONNECT_WAIT,
        CONNECT,
        ROOMJOIN,
        ROOMJOIN_WAIT,
        ROOM_CREATE_WAIT,
        DIS_CONNECT_WAIT,
        DIS_CONNECT,
        ONLINE,
    };

    /// <summary>
    /// PortRequest retries an empty reply while m_initRetryCount is below this; the count starts at
    /// 0, so up to six requests are made before chat is switched off. The count is reset only by
    /// Init.
    /// </summary>
    private const int m_retryLimit = 5;
    /// <summary>
    /// Option keys written by SendChat and read back by CreateChatLogData; both sides must use the
    /// same strings.
    /// </summary>
    private const string KEY_EMOTION = "em";
    private const string KEY_LEADER_MONSTER = "lId";
    private const string KEY_NICK_NAME = "nm";
    private const string KEY_TYPE = "ty";
    /// <summary>
    /// Compared with NpException.ErrorCode in OnDisconnect.
    /// </summary>
    private const int SOCKET_ER_HOST_NOT_FOUND = 11001;
    private const int SOCKET_ER_SHUT_DOWN = 10058;
    private const int SOCKET_ER_PORT_NOT_FOUND = 10061;

    /// <summary>
    /// Compared with the "result" string of an error body in RequestException.
    /// </summary>
    private const string VRMP_ER_INVALID_ROOM_TYPE = "20";
    private const string VRMP_ER_INVALID_REQUEST_PARAMETER = "30";
    private const string VRMP_ER_ROOM_MEMBER_NOT_FOUND = "40";
    private const string VRMP_ER_ROOM_NOT_FOUND = "50";
    /// <summary>
    /// The room list of every room (not only those the user is in).
    /// </summary>
    private const int ROOM_LIST_TYPE_NORMAL = 0;

    /// <summary>
    /// Stays -1 until Connect sets it; it is cast to uint for the server calls.
    /// </summary>
    private int m_userId = -1;
    private NpCloud mCloud;
    private NpChat mChat;
    /// <summary>
    /// A single slot holding the type of the latest create, join or leave request; OnLeaveRoom
    /// removes the room it names, and OnJoinRoom and RequestException reset it.
    /// </summary>
    private ROOM_TYPE m_roomType = ROOM_TYPE.UNDEFIND;
    /// <summary>
    /// Run by OnConnect on reaching CONNECT, or at once by Connect when a connection is already
    /// under way; it is not cleared after running.
    /// </summary>
    private Action n_connectCb = null;
    private Action m_leaveRoomCb = null;
    /// <summary>
    /// Join callbacks keyed by room id; RoomJoinSub sets them, and OnJoinRoom or OnMessage runs one
    /// once and then nulls it.
    /// </summary>
    private Dictionary<string, Action<string>> ChatCbList;
    private Action<string> CreateRoomCb { get; set; }
    private Action<List<int>> FindCb { get; set; }
    /// <summary>
    /// Kept across disconnects, so the DIS_CONNECT reconnect in Update can rejoin each room;
    /// SetRoomId and OnJoinRoom add entries and OnLeaveRoom removes them.
    /// </summary>
    private Dictionary<ROOM_TYPE, string> m_rooms;//<ROOM_TYPE, roomId>
    /// <summary>
    /// Set by RoomJoinAction and consumed by OnJoinRoom to fetch past logs once; the latest join's
    /// value wins.
    /// </summary>
    private bool m_logHistory = false;
    /// <summary>
    /// Time of the last connect attempt in UIUtil.GetNowTime units, compared with TCP_RECONNECT_SEC
    /// in Update.
    /// </summary>
    private int m_reConnectTime = 0;
    /// <summary>
    /// When set, OnMessage drops the next message that is not a log entry, which is the echo of the
    /// user's own join message.
    /// </summary>
    private bool m_skipJoinRes = false;
    /// <summary>
    /// 現在のステータス
    /// </summary>
    private STATUS m_status = STATUS.OFF_LINE;
    public STATUS Status
    {
        get
        {
            return m_status;
        }
        private set { m_status = value; }
    }
    /// <summary>
    /// Queues are created lazily by AddLogQueue and emptied only by ClearLogList.
    /// </summary>
    public Dictionary<string, Queue<ChatLogData>> ChatLogs { get; private set; }//<roomId, ChatLogData>
    /// <summary>
    /// Holds the largest TimeMilliseconds seen per room, kept by UpdateMessageId.
    /// </summary>
    public Dictionary<string, long> LatestMsgIdList { get; private set; }//<roomId, msgId>
    /// <summary>
    /// Nulled by some disconnect codes so that the next Connect looks the domain up again.
    /// </summary>
    private string m_tcpDomain = null;
    private int m_initRetryCount = 0;
    /// <summary>
    /// Both messages are one-shot: the create, join or leave call that sends one sets it back to
    /// null.
    /// </summary>
    public string JoinMessage { get; set; }
    public string LeaveMessage { get; set; }

    private void Awake()
    {
        // Needs Singleton<ChatManager> and its Settings to exist when the component wakes.
        Init();
    }

    private void Init()
    {
        mCloud = new NpCloud(this, null);
        mCloud.PingIntervalTime = Singleton<ChatManager>.Instance.Settings.TCP_PINGPONG;
        mChat = new NpChat(this);
        m_rooms = new Dictionary<ROOM_TYPE, string>();
        ChatLogs = new Dictionary<string, Queue<ChatLogData>>();
        ChatCbList = new Dictionary<string, Action<string>>();
        LatestMsgIdList = new Dictionary<string,long> ();
        m_reConnectTime = UIUtil.GetNowTime();
        m_skipJoinRes = false;
        m_tcpDomain = null;
        m_initRetryCount = 0;
    }

    /// <summary>
    /// Returns the live queue, so the caller sees later additions; the result is null when the room
    /// type has no id or the room has no log yet.
    /// </summary>
    public Queue<ChatLogData> GetChatLogList(ROOM_TYPE roomType)
    {
        if (m_rooms.ContainsKey(roomType) && ChatLogs.ContainsKey(m_rooms[roomType])) {
            return ChatLogs [m_rooms [roomType]];
        }
        return null;
    }

    private void AddLogQueue(string _roomId, ChatLogData _log)
    {
        if (!ChatLogs.ContainsKey(_roomId))
        {
            ChatLogs[_roomId] = new Queue<ChatLogData>();
        }
        ChatLogs[_roomId].Enqueue(_log);
    }

    /// <summary>
    /// Empties the queue but keeps it in ChatLogs.
    /// </summary>
    public void ClearLogList(ROOM_TYPE roomType)
    {
        if (m_rooms.ContainsKey(roomType) && ChatLogs.ContainsKey(m_rooms[roomType])) {
            ChatLogs [m_rooms [roomType]].Clear();
        }
    }

    public void SetRoomId(ROOM_TYPE roomType, string _roomId)
    {
        // A null or empty id is ignored, so a registered id is never overwritten with nothing. A
        // GUILD join needs its id set here first.
        if(string.IsNullOrEmpty(_roomId)){
            return;
        }
        m_rooms[roomType] = _roomId;
    }

    public string GetRoomId(ROOM_TYPE roomType)
    {
        if (m_rooms.ContainsKey(roomType))
            return m_rooms[roomType];
        return null;
    }

    private IEnumerator PortRequest()
    {
        float progress = 0f;
        float elapsedTime = 0f;
        float timeout = 20;
        bool timeOver = false; 

        // The port API URL is formatted with the user id.
        WWW www = new WWW(UIUtil.Format(ChatSettings.TCP_PORT_API, m_userId.ToString()));
        while (!www.isDone) {
            if (!Mathf.Approximately(progress, www.progress)) {
                elapsedTime = 0f;
                progress = www.progress;
            } else {
                elapsedTime += Time.deltaTime;
            }
            
            if (elapsedTime >= timeout) {
                timeOver = true;
                Debug.LogWarning ("time out");
                break;
            }

            yield return null;
        }
        
        // Network errors and timeouts go straight to OFF_LINE without a retry.
        if (www.error != null || timeOver) {
            DebugEx.Assert (!timeOver, "time over !!");
            DebugEx.LogRed ("ERROR IN TEXT " + www.error);
            Status = STATUS.OFF_LINE;
        } else {
            try {
                if (!string.IsNullOrEmpty(www.text)) {
                    // The whole non-empty reply becomes the domain with no trimming; Update
                    // connects on the next frame.
                    m_tcpDomain = www.text;
                    Status = STATUS.INIT_CONNECT;
                } else {
                    // After the last retry both guild and multi chat are disabled in the settings,
                    // so they cannot be chosen.
                    if ( m_initRetryCount >= m_retryLimit ){
                        //接続先の取得に失敗したのでチャットを選択不可にする
                        Singleton<ChatManager>.Instance.Settings.GuildChatOn = false;
                        Singleton<ChatManager> .Instance.Settings.MultiChatOn = false;
                        Status = STATUS.OFF_LINE;
                    } else {
                        m_initRetryCount ++;
                        // A fresh coroutine makes the next request while this one ends; Status
                        // stays GET_PORTNO in between.
                        StartCoroutine(PortRequest());
                    }
                }
            } catch (Exception e) {
                DebugEx.LogRed ("Exception :: " + e.ToString());
                Status = STATUS.OFF_LINE;
            }
        }
    }

    private void Update()
    {
        // The cloud client is pumped first on every frame, before the state transitions below;
        // only INIT_CONNECT, DIS_CONNECT and CONNECT_WAIT act here.
        mCloud.Update();
        
        switch (Status)
        {
            case STATUS.INIT_CONNECT:

                if (string.IsNullOrEmpty (m_tcpDomain)) {
                    Status = STATUS.OFF_LINE;
                    return;
                }

                Dictionary<string, object> option = new Dictionary<string, object>();
                option ["X-AppVer"] = NpDeviceInfoController.GetAppVersion();//途中でバージョンアップでチャットだけ途切れるのを防ぐため
                // The connection URL is built from TCP_URL_PRM and the domain, and the user id
                // goes in as a uint.
                mCloud.Connect (UIUtil.Format (ChatSettings.TCP_URL_PRM, m_tcpDomain), (uint)m_userId, option);
                // Starts the clock that the CONNECT_WAIT case measures.
                m_reConnectTime = UIUtil.GetNowTime();
                Status = STATUS.CONNECT_WAIT;
                break;

            case STATUS.DIS_CONNECT:
                // With the default of 2, the time difference must reach 3 before a reconnect.
                // Connect accepts DIS_CONNECT as a starting state, and with a cached domain it
                // returns to INIT_CONNECT.
                if(UIUtil.GetNowTime() - m_reConnectTime > Singleton<ChatManager>.Instance.Settings.TCP_RECONNECT_SEC)
                {
                    m_reConnectTime = UIUtil.GetNowTime();
                    Connect(m_userId, ()=>{
                        //切断により再接続する際、roomIdを登録し直し
                        foreach (KeyValuePair<ROOM_TYPE, string> room in m_rooms) {
                            if(room.Key == ROOM_TYPE.UNDEFIND){
                                //ルーム入ってない
                                continue;
                            }
                            // Rejoins without history or a callback, so past logs are not fetched
                            // again after a reconnect.
                            RoomJoin(room.Key, false, null);
                        }
                    });
                    
                }
                break;
            
            case STATUS.CONNECT_WAIT:
                // If OnConnect does not arrive in time, the state falls to DIS_CONNECT.
                // m_reConnectTime is not reset here, so the DIS_CONNECT case reconnects on the
                // next frame.
                if(UIUtil.GetNowTime() - m_reConnectTime > Singleton<ChatManager>.Instance.Settings.TCP_RECONNECT_SEC)
                {
                    Status = STATUS.DIS_CONNECT;
                }
                break;
            
            default:
                break;
        }
    }

    public void OnApplicationQuit()
    {
        // Unity calls this on quit; the user leaves the MULTI room, when one is registered, before
        // the socket is closed.
        if (Status >= STATUS.CONNECT) {
            DebugEx.LogLime ("OnApplicationQuit");

            RoomLeaveAction (ROOM_TYPE.MULTI, m_userId, null);

            mCloud.Disconnect ();
        }
    }

    /// <summary>
    /// connect
    /// </summary>
    public void Connect(int userId, Action callBack)
    {
        // The callback is stored before the guard, so it is also kept for a later OnConnect.
        n_connectCb = callBack;
        // Any other status counts as under way, so a call during GET_PORTNO or CONNECT_WAIT also
        // runs the callback at once.
        if (Status != STATUS.OFF_LINE && Status != STATUS.DIS_CONNECT )
        {
            DebugEx.LogLime("not off line");
            n_connectCb();
            return;
        }

        m_userId = userId;

        // The domain is taken from the cached value first, then from the socket URL; only when
        // both are empty is the port API asked.
        if ( string.IsNullOrEmpty(m_tcpDomain) ){
            m_tcpDomain = ChatSettings.TcpDomain;
        }
        if ( string.IsNullOrEmpty(m_tcpDomain) ){
            Status = STATUS.GET_PORTNO;
            StartCoroutine(PortRequest());
        } else {
            Status = STATUS.INIT_CONNECT;
        }
    }

    /// <summary>
    /// Connect成功時
    /// </summary>
    public void OnConnect()
    {
        DebugEx.LogLime ("chat connect: OnConnect");
        // An OnConnect that arrives while ONLINE is handled as a disconnect, which makes Update
        // reconnect and rejoin.
        if (Status == STATUS.ONLINE)
        {
            Status = STATUS.DIS_CONNECT;
        }
        else
        {
            Status = STATUS.CONNECT;
            if (n_connectCb != null)
            {
                n_connectCb();
            }
        }
    }

    /// <summary>
    /// 切断
    /// </summary>
    public void Disconnect ()
    {
        // Status is set before the call so that OnDisconnect, whenever it arrives, sees
        // DIS_CONNECT_WAIT.
        Status = STATUS.DIS_CONNECT_WAIT;
        mCloud.Disconnect();
    }

    /// <summary>
    /// 切断時
    /// </summary>
    public void OnDisconnect(NpException exception)
    {
        // A disconnect asked for by Disconnect goes off line, with no reconnect. Otherwise the
        // status is only demoted when it was CONNECT or later. A disconnect during the port
        // lookup or the initial connect leaves the state machine where it is.
        if( Status == STATUS.DIS_CONNECT_WAIT ){
            Status = STATUS.OFF_LINE;
        } else if( Status >= STATUS.CONNECT ){
            Status = STATUS.DIS_CONNECT;
        }

        // A disconnect without an exception changes nothing beyond the status.
        if (exception == null) {
            return;
        }

        // Codes that null m_tcpDomain force the next Connect to fetch the domain again; the other
        // codes keep it.
        switch (exception.ErrorCode)
        {
            case SOCKET_ER_SHUT_DOWN:
                Debug.LogWarning ("socket down...");
                break;
            case SOCKET_ER_HOST_NOT_FOUND:
                Debug.LogWarning("ERROR CODE:11001 HOST_NOT_FOUND");
                break;
            case SOCKET_ER_PORT_NOT_FOUND:
                Debug.LogWarning ("port not found...");
                m_tcpDomain = null;
                break;
            case 702:	//SHARDING_NOT_CONECTED
                Debug.LogWarning ("sharding disconnect...");
                m_tcpDomain = null;
                break;
            case 722:	//LOGIN_TIMEOUT
                Debug.LogWarning ("login timeout...");
                m_tcpDomain = null;
                break;
            case 0:	//ClientNormalClosure
                Debug.LogWarning ("application disconnect...");
                break;
            default:
                string message = "OnDisconnect: " + exception.Message;
                SendLocalSystemMessage (message  + ",  code:" + exception.ErrorCode.ToString ());
                if (exception.StackTrace != null) {
                    Debug.LogError ("code: " + exception.ErrorCode + "   message: " + exception.Message + "  trace:" + exception.ExceptionStackTrace.ToString ());
                }
                break;
        }
    }

    /// <summary>
    /// ルーム作成
    /// </summary>
    /// <param name="roomType">Room type.</param>
    /// <param name="cb">Cb.</param>
    /// <param name="faild">Faild.</param>
    public void CreateRoom(ROOM_TYPE roomType, Action<string> cb, Action<string> faild)
    {
        // The request is refused, with faild(null), while offline, while disconnecting or while
        // another create is pending. Other statuses go through, including ROOMJOIN_WAIT from the
        // MULTI branch of RoomJoinSub.
        if ( Status == STATUS.OFF_LINE || Status == STATUS.DIS_CONNECT_WAIT ){
            if (faild != null) {
                faild (null);
            }
            return;
        }
        if (Status == STATUS.ROOM_CREATE_WAIT) {
            if (faild != null) {
                faild (null);
            }
            return;
        }
        StartCoroutine (CreateRoomSub (roomType, cb, faild));
    }

    private IEnumerator CreateRoomSub(ROOM_TYPE roomType, Action<string> cb, Action<string> faild)
    {
        // Stays ROOM_CREATE_WAIT until OnJoinRoom or RequestException sets ONLINE.
        Status = STATUS.ROOM_CREATE_WAIT;
        CreateRoomCb = cb;
        m_roomType = roomType;
        // An empty join message is sent as null.
        if (string.IsNullOrEmpty(JoinMessage))
        {
            JoinMessage = null;
        }

        Dictionary<string, object> option = new Dictionary<string, object>();
        option [KEY_TYPE] = (int)ChatLogData.LogType.SYSTEM;

        // The room name is the numeric type as text, so MULTI gives the name "3" and the type byte
        // 3.
        mChat.CreateRoom((byte)roomType + "", (byte)roomType, JoinMessage, option);

        JoinMessage = null;
        yield break;
    }

    /// <summary>
    /// ルーム入室
    /// </summary>
    public void RoomJoin(ROOM_TYPE roomType, bool history, Action<string> cb, Action<string> faild = null)
    {			
        // StartCoroutine runs the coroutine up to its first yield at once, so with a ready
        // connection the join request goes out during this call.
        StartCoroutine (RoomJoinSub (roomType, history, cb, faild));
    }

    private IEnumerator RoomJoinSub(ROOM_TYPE roomType, bool history, Action<string> cb, Action<string> faild = null)
    {
        // Waits frame by frame while another join or create is pending, so joins run one at a
        // time. It gives up without calling faild when the status reaches OFF_LINE.
        while (Status != STATUS.CONNECT && Status != STATUS.ONLINE) {
            if (Status == STATUS.OFF_LINE) {
                yield break;
            }
            yield return null;
        }

        Status = STATUS.ROOMJOIN_WAIT;

        switch (roomType)
        {
            // A guild room must already be registered; without an id the status goes back to
            // ONLINE and cb is never called.
            case ROOM_TYPE.GUILD:
                if (m_rooms.ContainsKey (roomType)) {
                    m_roomType = roomType;
                    ChatCbList [m_rooms [roomType]] = cb;
                    RoomJoinAction (m_rooms [roomType], history);
                } else {
                    DebugEx.LogRed ("ギルドルームIDが未設定");
                    Status = STATUS.ONLINE;
                }

                break;

            case ROOM_TYPE.MULTI:
                if (m_rooms.ContainsKey (roomType)) {
                    m_roomType = roomType;
                    ChatCbList [m_rooms [roomType]] = cb;//同じroomなら後から来たcbに差し替え
                    RoomJoinAction (m_rooms [roomType], history);
                } else {
                    // A MULTI room with no id is created instead, and cb becomes the create
                    // callback that OnJoinRoom runs.
                    CreateRoom (roomType, cb, faild);
                }
                break;

            default:
                Debug.LogError ("type error");
                break;
        }
        yield break;
    }

    /// <summary>
    /// ギルドChatで使用する予定
    /// </summary>
    public void GetRoomList()
    {
        NpChatGetRoomListData reqData = new NpChatGetRoomListData();
        // Asks for the first page of five rooms of the all-rooms list for this user.
        reqData.limit = 5;
        reqData.page = 1;
        reqData.RoomListType = ROOM_LIST_TYPE_NORMAL;
        reqData.UserId = (uint) m_userId;
        mChat.GetRoomList(reqData);
    }

    /// <summary>
    /// ギルドChatで使用する予定
    /// </summary>
    /// <param name="datas">Datas.</param>
    public void OnGetRoomList(List<NpChatRoomData> datas)
    {
        string roomIds = string.Empty;
        for (int i = 0; i < datas.Count; i++) {
            roomIds += datas [i].RoomId + "\n";
        }
    }

    /// <summary>
    /// ルームに入室
    /// </summary>
    private void RoomJoinAction (string roomId, bool history)
    {
        m_logHistory = history;
        StartCoroutine(RoomJoinSub(roomId));
    }

    private IEnumerator RoomJoinSub(string roomId)
    {
        // The flag is set only when history is asked for and there is a join message to echo.
        if (m_logHistory && !string.IsNullOrEmpty(JoinMessage)) {
            m_skipJoinRes = true;	//自分が入室する際、自分宛OnMessageが発生するので捨てるフラグ
        }

        Dictionary<string, object> option = new Dictionary<string, object>();
        option[KEY_TYPE] = (int)ChatLogData.LogType.SYSTEM;

        mChat.JoinRoom(roomId, JoinMessage, option);
        // Consumed even though JoinRoom was given it, so a later join sends none unless it is set
        // again.
        JoinMessage = null;
        yield break;
    }

    /// <summary>
    /// ルーム入室時
    /// </summary>
    /// <param name="response">Response.</param>
    public void OnJoinRoom(NpChatJoinData response)
    {
        try {
            // Create replies arrive here too, so both joins and creations end in ONLINE.
            Status = STATUS.ONLINE;
            ROOM_TYPE _roomType = (ROOM_TYPE)(byte)response.RoomType;

            // Records the server's room id, which registers a newly created MULTI room for the
            // first time.
            m_rooms[_roomType] = response.RoomId;

            // 過去ログ取得
            if (m_logHistory) {
                m_logHistory = false;
                GetChatLog (_roomType, response.RoomId);
            }

            // The guild top is reloaded only when the joined room is the registered guild room and
            // the user is new to it.
            if (m_rooms.ContainsKey (ROOM_TYPE.GUILD) && m_rooms [ROOM_TYPE.GUILD].Equals (response.RoomId) && response.IsNewMember > 0) {
                Singleton<ChatManager>.Instance.ReloadGuildTop ();
            }

            m_roomType = ROOM_TYPE.UNDEFIND;

            // A pending create callback wins: it runs instead of the per-room callback and is
            // cleared.
            if (CreateRoomCb != null) {
                CreateRoomCb (response.RoomId);
                CreateRoomCb = null;

            } else if (m_rooms.ContainsKey (_roomType)//同じroomに入室していたら遅れたcbは破棄
                       && ChatCbList.ContainsKey (m_rooms [_roomType])
                       && ChatCbList [m_rooms [_roomType]] != null) {
                // Run once, then nulled, so a later reply for the same room does not run it again.
                ChatCbList [m_rooms [_roomType]] (response.RoomId);
                ChatCbList [m_rooms [_roomType]] = null;
            }
        } catch (Exception e) {
            // Exceptions from the callbacks are also caught here and only logged.
            Debug.LogError (e.Message + "->" + e.StackTrace);
        }
    }

    /// <summary>
    /// 退室
    /// </summary>
    public void RoomLeaveAction (ROOM_TYPE roomType, int userId, Action callback = null)
    {
        // With no registered room the call returns and the callback is not run.
        if (!m_rooms.ContainsKey(roomType)){
            DebugEx.LogLime("ルームの登録がない");
            return;
        }
        // Remembered so that OnLeaveRoom knows which room to drop, since it does not read the
        // response.
        m_roomType = roomType;
        m_leaveRoomCb = callback;

        Dictionary<string, object> option = new Dictionary<string, object> ();
        option [KEY_TYPE] = (int)ChatLogData.LogType.SYSTEM;

        mChat.LeaveRoom(m_rooms [roomType], (uint)userId, LeaveMessage, option);
        LeaveMessage = null;
    }

    public void OnLeaveRoom(NpChatLeaveData response)
    {
        // Clears the room's log queue and its id. The guild top is reloaded after every leave,
        // whichever room it was.
        if(m_rooms.ContainsKey(m_roomType)){
            ClearLogList(m_roomType);
            m_rooms.Remove(m_roomType);
            m_roomType = ROOM_TYPE.UNDEFIND;
        }
        if(m_leaveRoomCb != null){
            m_leaveRoomCb();
            m_leaveRoomCb = null;
        }
        Singleton<ChatManager>.Instance.ReloadGuildTop();
    }

    /// <summary>
    /// ルーム削除
    /// </summary>
    public void RoomDelete(ROOM_TYPE roomType, Action callback)
    {
        if(!m_rooms.ContainsKey(roomType)) {
            DebugEx.LogLime("ルームの登録がない");
            return;
        }

        // Shares the callback slot with RoomLeaveAction; the callback runs only from OnLeaveRoom.
        m_leaveRoomCb = callback;
        mChat.RemoveRoom(m_rooms[roomType]);
    }

    /// <summary>
    /// メッセージ送信
    /// </summary>
    /// <param name="roomType">Room type.</param>
    /// <param name="data">Message.</param>
    public bool SendChat(ROOM_TYPE roomType, ChatLogData data)
    {
        // Only OFF_LINE blocks a send, so a send during DIS_CONNECT is still handed to mChat. True
        // means the message was handed over, not that it was delivered.
        if (Status == STATUS.OFF_LINE) {
            return false;
        }

        if (data == null) {
            return false;
        }

        if (!m_rooms.ContainsKey(roomType)){
            DebugEx.LogLime("ルームの登録がない");
            return false;
        }

        Dictionary<string, object> option = new Dictionary<string, object>();
        // Optional fields are added only when set, so the receiver falls back to the defaults of
        // CreateChatLogData. The emotion goes as a string, which Convert.ToInt32 reads back.
        if (data.LeaderMonster > 0) {
            option [KEY_LEADER_MONSTER] = data.LeaderMonster;
        }
        if (!string.IsNullOrEmpty (data.Name)) {
            option [KEY_NICK_NAME] = data.Name;
        }
        if (data.EmotionId > 0) {
            option [KEY_EMOTION] = data.EmotionId.ToString();
        }
        // The type is always sent, so on receipt it overrides the type worked out from the
        // emotion.
        option [KEY_TYPE] = (int)data.Type;

        DebugEx.Assert (!string.IsNullOrEmpty(m_rooms[roomType]), roomType.ToString() + "のRoomIdが無い");
        mChat.SendMessage(m_rooms[roomType], data.Msg, option);

        return true;
    }

    /// <summary>
    /// 部屋追い出し
    /// </summary>
    /// <param name="userId">User identifier.</param>
    /// アプリから退室を行う事にしたので不要
    [Obsolete ("use RoomLeaveAction", true)]
    public void KickAction (ROOM_TYPE roomType, int userId)
    {
        // Obsolete with error true, so any call to this method fails to compile.
        if (!m_rooms.ContainsKey(roomType)){
            DebugEx.LogLime("ルームの登録がない");
            return;
        }

        mChat.ForceLeaveRoom(m_rooms[roomType], (uint)userId);
    }

    /// <summary>
    /// ログ取得
    /// </summary>
    /// <param name="roomType">Room type.</param>
    /// <param name="_roomId">Room identifier.</param>
    private void GetChatLog(ROOM_TYPE roomType, string _roomId)
    {
        // Types other than GUILD and MULTI fetch 10 entries; the defaults for both are 30.
        int logLimit = 10;
        if (roomType == ROOM_TYPE.GUILD) {
            logLimit = Singleton<ChatManager> .Instance.Settings.GuildLogLimit;
        } else if (roomType == ROOM_TYPE.MULTI) {
            logLimit = Singleton<ChatManager> .Instance.Settings.MultiLogLimit;
        }
        mChat.GetRoomMsgLog(_roomId, logLimit);
    }

    /// <summary>
    /// OnResponse:
    /// 送信系はここにはHandleされないので、OnMessageで対応する
    /// </summary>
    /// <param name="response">Response.</param>
    public void OnResponse(NpVrmpResponse response)
    {
    }

    /// <summary>
    /// 受信時
    /// </summary>
    /// <param name="response">Response.</param>
    public void OnMessage(List<NpChatMessageData> response)
    {
        try{
            // Records the room of the last element, which is processed first; only that room's
            // callback runs, even when a batch mixes rooms.
            string retRoomId = null;
            //古い順になるので、データ入庫の順番を守る
            for(int i=response.Count-1; i>=0 ; i--){

                if(retRoomId == null){
                    retRoomId = response[i].RoomId;
                }

                // Messages flagged as logs are never skipped, and only one live message is dropped
                // per flag.
                if(m_skipJoinRes && !response[i].IsMsgLog){
                    m_skipJoinRes = false;
                    continue;
                }

                ChatLogData updataData = CreateChatLogData(response[i]);
                // System and profile entries with no text are dropped before UpdateMessageId, so
                // they do not advance the latest id.
                if ((updataData.Type == ChatLogData.LogType.SYSTEM || updataData.Type == ChatLogData.LogType.PROFILE) && string.IsNullOrEmpty (updataData.Msg)) {
                    continue;
                }
                AddLogQueue(response[i].RoomId, updataData);

                UpdateMessageId(response[i].RoomId, response[i].TimeMilliseconds);
            }
            
            // With an empty list retRoomId stays null, ContainsKey throws ArgumentNullException,
            // and the catch below logs it.
            if(ChatCbList.ContainsKey(retRoomId) && ChatCbList[retRoomId] != null)
            {
                ChatCbList[retRoomId](retRoomId);
                ChatCbList[retRoomId] = null;
            }

        }catch(Exception e){
            Debug.LogError(e.Message + " ->" + e.StackTrace);
        }
    }

    /// <summary>
    /// The type defaults to MESSAGE, becomes EMOTION when the emotion id is above 0, and is
    /// replaced by an explicit type key; for example, {em:"5"} gives EMOTION and {em:"5", ty:n}
    /// gives type n.
    /// </summary>
    private ChatLogData CreateChatLogData(NpChatMessageData res)
    {
        int leaderMonsterId = 0;
        int emotionId = 0;
        string nickname = null;
        ChatLogData.LogType type = ChatLogData.LogType.MESSAGE;
        
        if(res.Option != null){
            // An Option of another type throws InvalidCastException, which OnMessage catches.
            Dictionary<string, object> resOption = (Dictionary<string, object>)res.Option;
            if(resOption.ContainsKey(KEY_LEADER_MONSTER)){
                leaderMonsterId = Convert.ToInt32(resOption[KEY_LEADER_MONSTER]);
            }
            if(resOption.ContainsKey(KEY_NICK_NAME)){
                nickname = (string) resOption[KEY_NICK_NAME];
            }
            if(resOption.ContainsKey(KEY_EMOTION)){
                emotionId = Convert.ToInt32(resOption[KEY_EMOTION]);
            }
            
            if (emotionId > 0) {
                type = ChatLogData.LogType.EMOTION;
            } else {
                type = ChatLogData.LogType.MESSAGE;
            }
            if (resOption.ContainsKey (KEY_TYPE)) {
                type = (ChatLogData.LogType)Convert.ToInt32 (resOption [KEY_TYPE]);
            }
        }

        ChatLogData inputInfo = new ChatLogData(res.TimeMilliseconds, 
                                                res.UserId,
                                                res.Msg,
                                                leaderMonsterId,
                                                nickname,
                                                emotionId,
                                                res.Time,
                                                type);

        return inputInfo;
    }

    private void SendLocalSystemMessage (string message)
    {
    }

    /// <summary>
    /// infoの最新メッセージIDを記録
    /// </summary>
    /// <param name="roomId"></param>
    /// <param name="msgId"></param>
    private void UpdateMessageId(string roomId, long msgId)
    {
        //new
        if( !LatestMsgIdList.ContainsKey(roomId) ){
            // Keeps the maximum: with 1000 stored, 900 leaves it unchanged and 1200 replaces it.
            LatestMsgIdList[roomId] = msgId;
            return;
        }

        //old >
        if( LatestMsgIdList[roomId] < msgId ){
            LatestMsgIdList[roomId] = msgId;
        }
    }

    public void Request(List<uint> to, Dictionary<byte, string> msg)
    {
    }

    public void Response(NpVrmpResponse response)
    {
    }

    /// <summary>
    /// ルームにアクティブ状態のユーザーを知る
    /// </summary>
    /// <param name="roomId">検索対象のルームID</param>
    /// <param name="callback">リストはユーザーID</param>
    public void FindActiveUser(string roomId, Action<List<int>> callback)
    {
        // Only one search is tracked; a second call before the reply replaces the callback, and
        // the reply runs the newest one.
        FindCb = callback;
        mCloud.FindUser(roomId);
    }

    /// <summary>
    /// ルームにアクティブ状態のユーザーを知る　サーバーからのレスポンス
    /// </summary>
    /// <param name="response"></param>
    public void OnFindUser(NpVrmpFindUser response)
    {
        List<int> idList = new List<int>();
        foreach(uint userId in response.on){
            // Ids above int.MaxValue become negative in C#'s default unchecked context.
            idList.Add((int)userId);
        }
        if(FindCb != null) {
            FindCb(idList);
        }
        // Cleared so that a later response does not run the callback again.
        FindCb = null;
    }

    /// <summary>
    /// 送信時のレスポンスエラー処理
    /// </summary>
    /// <param name="response">Response.</param>
    public void RequestException(NpVrmpResponse response)
    {
        string result = null;
        string detail = null;
        if(response != null && response.Body != null){
            Dictionary<string, object> body = response.Body as Dictionary<string, object>;
            if(body.ContainsKey("detail")){
                detail = Convert.ToString(body["detail"]);
            }
            if(body.ContainsKey("result")){
                result = Convert.ToString(body["result"]);
            }
        }

        // A missing result stays null and goes to the default case.
        switch(result){
            case VRMP_ER_INVALID_ROOM_TYPE:
			case VRMP_ER_ROOM_MEMBER_NOT_FOUND:
            case VRMP_ER_ROOM_NOT_FOUND:
                DebugEx.LogLime(detail);
                break;

            case VRMP_ER_INVALID_REQUEST_PARAMETER:
            default:
                Debug.LogError("chat Exception:" + detail);
                break;
        }

        // ステータスを元に戻してエラーにする
        m_roomType = ROOM_TYPE.UNDEFIND;
        // Going back to ONLINE also releases RoomJoinSub coroutines that are waiting for their
        // turn.
        if (Status == STATUS.ROOMJOIN_WAIT) {
            Status = STATUS.ONLINE;
        } else if (Status == STATUS.ROOM_CREATE_WAIT) {
            CreateRoomCb = null;
            Status = STATUS.ONLINE;
        }
    }

    public void OnException(NpException ex)
    {
        if(ex == null){
            return;
        }

        switch(ex.ErrorCode){
            // The localized text goes to the guild's local log only when the key has a non-empty
            // translation.
            case 803:   //Translate Error
                //NOTE:NGワード文言を通信ステータスと絡ませたくないのでチャット側でリドライト
                string msg = UIManager.LocalizeKey("CHAT_SYSTEM_ERROR_01", string.Empty);
                if(!string.IsNullOrEmpty(msg)){
                    Singleton<ChatManager>.Instance.SendGuildLocalLog(msg);
                }
                break;

            case 804:   //Post NGWord
                DebugEx.LogLime(ex.Message);
                break;
            
            // These codes demote the state to DIS_CONNECT, so Update reconnects and rejoins the
            // registered rooms.
            case 800:
            case 722:
                DebugEx.LogLime(ex.Message);
                //切断を受けるとオフラインになる
                Status = STATUS.DIS_CONNECT;
                break;

            default:
                Debug.LogError(ex.ErrorCode + "OnException occurred" + ex.Message +"stack trace:" + ex.ExceptionStackTrace );
                break;
        }
    }

    /// <summary>
    /// Unity calls this on pause and resume, and the cloud client is suspended or resumed to match.
    /// </summary>
    private void OnApplicationPause (bool pauseStatus)
    {
        if (pauseStatus) {
            mCloud.Suspend ();
        } else {
            mCloud.Resume ();
        }
    }

    public void Error(string msg)
    {
    }

    /// <summary>
    /// The INpDebugLog methods are empty, so the library's log output is discarded.
    /// </summary>
    public void ErrorFormat(string msg, params object[] param){}
    public void Log(string msg){}
    public void LogFormat(string msg, params object[] param){}
    public void Warning(string msg){}
    public void WarningFormat(string msg, params object[] param){}
}
