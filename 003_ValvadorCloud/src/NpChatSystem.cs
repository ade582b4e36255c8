/*
 * Turns NpChat calls into Vrmp requests keyed by command code strings, and routes the responses
 * back to the INpChat listener. The constructor registers ResponseAction with the NpCloudSystem
 * singleton and tells Vrmp which Body type each command's response carries. Each request method
 * first checks that Vrmp is active, then builds a dictionary body and calls Request; any exception
 * goes to Exception, which logs it and disconnects. The join message and socket parameter stored
 * by CreateRoom or JoinRoom are sent later by JoinSuccess when the server confirms. Leave results
 * that concern this user trigger a LeaveSuccess broadcast.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using NpException = Valvador.Common.Exception.NpException;
using NpTimestamp = Valvador.Common.Util.NpTimestamp;
using NpVrmpResponse = Valvador.Vrmp.NpVrmpResponse;

namespace Valvador.Cloud
{
    internal class NpChatSystem
    {

        //request
        private const string CREATE_ROOM_CNTR = "9100";
        /// <summary>
        /// Each request code is both sent with Request and matched in ResponseAction, so the
        /// server's reply is routed by the same string.
        /// </summary>
        private const string REMOVE_ROOM_CNTR = "9101";
        private const string JOIN_ROOM_CNTR = "9102";
        private const string GET_ROOM_LIST_CNTR = "9103";
        private const string LEAVE_ROOM_CNTR = "9105";        
        private const string KICK_USER_CNTR = "9106";
        private const string SEND_MESSAGE_CNTR = "9201";
        private const string CHAT_LOG_CNTR = "9202";

        //response
        private const string CREATE_SUCCESS = "9300";
        /// <summary>
        /// JoinSuccess and LeaveSuccess send these codes. When they come back, ResponseAction hands
        /// them to OnMessage, so room entry and exit broadcasts reach the listener as ordinary
        /// messages.
        /// </summary>
        private const string JOIN_SUCCESS = "9301";
        private const string LEAVE_SUCCESS = "9302";

        //Param
        private const string VENUS_ROOM_TYPE = "room_type";
        private const string VENUS_USER_ID = "user_id";
        private const string VENUS_ROOM_LIST_TYPE = "room_list_type";
        private const string VENUS_PAGE = "page";
        private const string VENUS_LIMIT = "limit";
        private const string VENUS_CONTENT_ID = "content_id";
        private const string VENUS_ROOM_NAME = "room_name";
        private const string VENUS_ROOM_ID = "room_id";

        //tcp Param
        private const string TCP_MSG = "msg";
        private const string TCP_NGCHECK = "ngcheck";
        private const string TCP_ROOM_ID = "roomId";
        private const string TCP_TO = "to";
        private const string TCP_LIMIT = "limit";
        private const string TCP_OPTION = "option";
        private const string TCP_SEND = "send";
        private const string TCP_DIRECT = "direct";
        private const string TCP_MSG_LOG = "chathis";
        /// <summary>
        /// Used as the only "to" entry when a message goes to the whole room.
        /// </summary>
        private const string TCP_ROOM_ALL = "ROOM_ALL";
        private const string RESULT_CODE_SUCCESS = "0";
        /// <summary>
        /// Sent as the ngcheck value on every SendMessage request.
        /// </summary>
        private const int NG_CHECK_FLG = 1;

        //構造体
        private INpChat mListener;
        /// <summary>
        /// The option sent by JoinSuccess; CreateRoom and JoinRoom set it, and RemoveRoom clears it
        /// to null.
        /// </summary>
        private object mSocketParam;

        //Join用仮の入室メッセージ
        private string mJoinMessage = string.Empty;

        public NpChatSystem(INpChat listener)
        {
            NpCloudSystem.Instance.AddResponseAction(ResponseAction);

            mListener = listener;

            Valvador.Vrmp.NpVrmp vrmp =  NpCloudSystem.Instance.Vrmp;
            // Each type must match the 'as' cast in the handler for that code, or the handler gets
            // a null Body.
            vrmp.RegisterCommandType (CREATE_ROOM_CNTR, typeof(NpChatJoinData));
            vrmp.RegisterCommandType (REMOVE_ROOM_CNTR, typeof(NpChatLeaveData));
            vrmp.RegisterCommandType (JOIN_ROOM_CNTR, typeof(NpChatJoinData));
            vrmp.RegisterCommandType (GET_ROOM_LIST_CNTR, typeof(NpChatRoomListInternalData));
            vrmp.RegisterCommandType (LEAVE_ROOM_CNTR, typeof(NpChatLeaveData));
            vrmp.RegisterCommandType (KICK_USER_CNTR, typeof(NpChatLeaveData));
            vrmp.RegisterCommandType(SEND_MESSAGE_CNTR, typeof(List<NpChatMsgLogData>));
            vrmp.RegisterCommandType (CHAT_LOG_CNTR, typeof(List<NpChatMsgLogData>));

        }

        internal void Dispose()
        {
            // The handler the constructor registered; the command types stay, shared by every chat.
            NpCloudSystem.Instance.RemoveResponseAction(ResponseAction);
        }

        /// <summary>
        /// A null parameter throws inside the try, so it ends in Exception with code 801 and a
        /// disconnect rather than reaching the caller.
        /// </summary>
        internal void GetRoomList(NpChatGetRoomListData parameter)
        {
            try {
                // CheckVrmp has already reported code 800 through OnException when it returns
                // false, so the method just returns.
                if (!CheckVrmp ())
                    return;

                Dictionary<string, object> param = new Dictionary<string, object> ();
                param.Add (VENUS_ROOM_TYPE, parameter.RoomType);
                param.Add (VENUS_ROOM_LIST_TYPE, parameter.RoomListType);
                param.Add(VENUS_USER_ID, parameter.UserId);
                param.Add(VENUS_PAGE, parameter.page);
                param.Add(VENUS_LIMIT, parameter.limit);
                param.Add(VENUS_CONTENT_ID,NpTimestamp.Now()); //to be sure each request is unique

                NpCloudSystem.Instance.Vrmp.Request(GET_ROOM_LIST_CNTR, param);
            } catch (Exception ex) {
                // Any failure, including one thrown by Request, is logged and also closes the Vrmp
                // connection.
                Exception(801, ex);
            }
        }

        internal void CreateRoom(string roomName, byte type, string message, object param)
        {
            try {
                if (!CheckVrmp ())
                    return;

                // Rejects names where a text element spans more than one UTF-16 char. For example,
                // "a😀" has Length 3 but 2 text elements, so it is refused with 802. A null name
                // makes the StringInfo constructor throw, which becomes code 805.
                System.Globalization.StringInfo si = new System.Globalization.StringInfo(roomName);
                if(si.LengthInTextElements < roomName.Length)
                {
                    NpCloudSystem.Instance.OnException(new NpException(802));
                    return;
                }

                // Stored until the CREATE_ROOM_CNTR response arrives. A second CreateRoom or
                // JoinRoom call before then replaces both values.
                mJoinMessage = message;
                mSocketParam = param;

                Dictionary<string, object> body = new Dictionary<string, object>();
                body.Add(VENUS_ROOM_TYPE, type);
                body.Add(VENUS_USER_ID, NpCloudSystem.Instance.UserID);
                body.Add(VENUS_ROOM_NAME, roomName);
                body.Add (VENUS_CONTENT_ID,NpTimestamp.Now()); //to be sure each request is unique

                NpCloudSystem.Instance.Vrmp.Request(CREATE_ROOM_CNTR, body);
            } catch (Exception ex) {
                Exception(805, ex);
            }
        }

        internal void JoinRoom(string roomId, string message, object param)
        {
            try {
                if (!CheckVrmp ())
                    return;
                // Same pending state as CreateRoom; OnRoomJoin uses it only when the joining
                // member is this user.
                mJoinMessage = message;
                mSocketParam = param;
                Dictionary<string, object> body = new Dictionary<string, object> ();
                body.Add (VENUS_ROOM_ID, roomId);
                body.Add (VENUS_USER_ID, NpCloudSystem.Instance.UserID);
                body.Add (VENUS_CONTENT_ID,NpTimestamp.Now()); //to be sure each request is unique

                NpCloudSystem.Instance.Vrmp.Request (JOIN_ROOM_CNTR, body);
            } catch (Exception ex) {
                Exception(806, ex);
            }
        }


        /// <summary>
        /// Uses the caller's userId rather than NpCloudSystem.UserID. The leave message and param
        /// go to the server so they can return in the leave result, which OnLeaveRoom passes to
        /// LeaveSuccess.
        /// </summary>
        internal void LeaveRoom(string roomId, uint userId, string message, Dictionary<string, object> param)
        {
            try {
                if (!CheckVrmp ())
                    return;
                Dictionary<string, object> body = new Dictionary<string, object> ();
                body.Add (VENUS_ROOM_ID, roomId);
                body.Add (VENUS_USER_ID, userId);
                body.Add (VENUS_CONTENT_ID,NpTimestamp.Now()); //to be sure each request is unique

                body.Add ("leave_message", message);
                body.Add ("leave_param", param);

                NpCloudSystem.Instance.Vrmp.Request (LEAVE_ROOM_CNTR, body);
            } catch (Exception ex) {
                Exception(807, ex);
            }
        }


        internal void RemoveRoom(string roomId)
        {
            try {
                if (!CheckVrmp ())
                    return;

                // Clearing this means a later JoinSuccess sends a null option unless another
                // CreateRoom or JoinRoom sets it first.
                mSocketParam = null;

                Dictionary<string, object> body = new Dictionary<string, object> ();
                body.Add (VENUS_ROOM_ID, roomId);
                body.Add (VENUS_CONTENT_ID,NpTimestamp.Now()); //to be sure each request is unique
                NpCloudSystem.Instance.Vrmp.Request (REMOVE_ROOM_CNTR, body);
            } catch (Exception ex) {
                Exception(808, ex);
            }
        }

        /// <summary>
        /// Sent under KICK_USER_CNTR; the response goes to OnLeaveRoom, which sets IsKick from the
        /// result's isForceLeave flag.
        /// </summary>
        internal void ForceLeaveRoom(string roomId, uint targetUserId)
        {
            try {
                if (!CheckVrmp ())
                    return;

                Dictionary<string, object> body = new Dictionary<string, object> ();
                body.Add (VENUS_ROOM_ID, roomId);
                body.Add (VENUS_USER_ID, targetUserId);
                body.Add (VENUS_CONTENT_ID,NpTimestamp.Now()); //to be sure each request is unique
                NpCloudSystem.Instance.Vrmp.Request (KICK_USER_CNTR, body);
            } catch (Exception ex) {
                Exception(809, ex);
            }
        }

        internal void SendMessage(string roomId, string message, object parameter = null)
        {
            try {
                if (!CheckVrmp ())
                    return;

                // A null message is reported with code 804 instead of failing inside StringInfo.
                // The text-element check that follows reports 803, as in CreateRoom.
                if(message == null)
                {
                    NpCloudSystem.Instance.OnException(new NpException(804));
                    return;
                }

                System.Globalization.StringInfo si = new System.Globalization.StringInfo(message);
                if(si.LengthInTextElements < message.Length)
                {
                    NpCloudSystem.Instance.OnException(new NpException(803));
                    return;
                }

                // msg and to are lists even for one entry, the same body shape that JoinSuccess
                // and LeaveSuccess send.
                List<string> msg = new List<string> ();
                msg.Add (message);

                List<string> toList = new List<string> ();
                toList.Add (TCP_ROOM_ALL);

                Dictionary<string, object> body = new Dictionary<string, object> ();
                body.Add (TCP_MSG, msg);
                body.Add (TCP_NGCHECK, NG_CHECK_FLG);
                body.Add (TCP_ROOM_ID, roomId);
                body.Add (TCP_TO, toList);
                body.Add (TCP_OPTION, parameter);

                NpCloudSystem.Instance.Vrmp.Request (SEND_MESSAGE_CNTR, body,TCP_SEND,TCP_DIRECT);
            } catch (Exception ex) {
                Exception(810, ex);
            }
        }

        /// <summary>
        /// limit is passed through as given; the reply arrives under CHAT_LOG_CNTR and is handled
        /// by OnMessageLog.
        /// </summary>
        internal void GetRoomMsgLog(string roomId, int limit)
        {
            try
            {
                if (!CheckVrmp())
                    return;

                Dictionary<string, object> body = new Dictionary<string, object>();
                body.Add(TCP_ROOM_ID, roomId);
                body.Add(TCP_LIMIT, limit);

                NpCloudSystem.Instance.Vrmp.Request(CHAT_LOG_CNTR, body, TCP_MSG_LOG, TCP_DIRECT);
            }
            catch (Exception ex)
            {
                Exception(811, ex);
            }
        }


        /// <summary>
        /// Returns true for commands this class handles and false for any other code. Live messages
        /// and the three success broadcasts all share OnMessage.
        /// </summary>
        private bool ResponseAction (NpVrmpResponse response)
        {
            switch (response.Command)
            {
                case CREATE_ROOM_CNTR:
                    OnRoomCreate(response);
                    break;
                case JOIN_ROOM_CNTR:
                    OnRoomJoin(response);
                    break;
                case GET_ROOM_LIST_CNTR:
                    OnGetRoomList(response);
                    break;
                case REMOVE_ROOM_CNTR:
                    OnDeleteRoom(response);
                    break;
                case LEAVE_ROOM_CNTR:
                case KICK_USER_CNTR:
                    OnLeaveRoom(response);
                    break;
                case SEND_MESSAGE_CNTR:
                case CREATE_SUCCESS:
                case JOIN_SUCCESS:
                case LEAVE_SUCCESS:
                    OnMessage(response);
                    break;
                case CHAT_LOG_CNTR:
                    OnMessageLog(response);
                    break;
                default:
                    return false;
            }

            return true;
        }

        private void OnRoomCreate(NpVrmpResponse response)
        {
            // The creator always counts as a new member who joined, so is_new_member and
            // member_joined are set here before the listener sees the result. The CREATE_SUCCESS
            // broadcast is sent first.
            NpChatJoinData data = response.Body as NpChatJoinData;
            JoinSuccess(data.room_id, CREATE_SUCCESS);
            data.is_new_member = 1;
            data.member_joined = NpCloudSystem.Instance.UserID;

            data.Time = response.ResTime;
            data.TimeMilliseconds = response.ResTimeMilliseconds;

            mListener.OnJoinRoom(data);
        }

        private void OnRoomJoin(NpVrmpResponse response)
        {
            NpChatJoinData data = response.Body as NpChatJoinData;
            // Only this user's own join sends the JOIN_SUCCESS broadcast. With UserID 42 and
            // member_joined 57, no broadcast is sent, but OnJoinRoom still fires.
            if (data.member_joined == NpCloudSystem.Instance.UserID)
            {
                JoinSuccess(data.room_id, JOIN_SUCCESS);
            }

            data.Time = response.ResTime;
            data.TimeMilliseconds = response.ResTimeMilliseconds;

            mListener.OnJoinRoom(data);
        }

        private void OnLeaveRoom(NpVrmpResponse response)
        {
            NpChatLeaveData data = response.Body as NpChatLeaveData;
            data.IsDelete = false;
            data.IsKick = data.isForceLeave;
            // Only this user's own leave sends LEAVE_SUCCESS. The result's MemberList becomes the
            // recipients when leave_message is not empty.
            if (data.MemberLeft == NpCloudSystem.Instance.UserID)
            {
                LeaveSuccess(data.room_id,data.leave_message,data.leave_param,data.MemberList);
            }

            data.Time = response.ResTime;
            data.TimeMilliseconds = response.ResTimeMilliseconds;

            mListener.OnLeaveRoom(data);
        }

        private void OnDeleteRoom(NpVrmpResponse response)
        {
            NpChatLeaveData data = response.Body as NpChatLeaveData;
            data.IsDelete = true;
            data.IsKick = false;
            // Sends an empty message and an empty recipient list. member_left is then set to this
            // user's ID, because a deletion is reported as this user leaving.
            LeaveSuccess(data.room_id, string.Empty, null, new List<uint>());

            data.member_left = NpCloudSystem.Instance.UserID;
            data.Time = response.ResTime;
            data.TimeMilliseconds = response.ResTimeMilliseconds;

            mListener.OnLeaveRoom(data);
        }

        public void OnGetRoomList(NpVrmpResponse response)
        {
            NpChatRoomListInternalData list = response.Body as NpChatRoomListInternalData;

            // A missing room_list is replaced by an empty list, so the listener never receives
            // null.
            if (list.room_list != null) {
                mListener.OnGetRoomList(list.room_list);
            } else {
                mListener.OnGetRoomList(new List<NpChatRoomData>());
            }
        }

        private void OnMessage(NpVrmpResponse response)
        {
            // Responses with a non-zero result code are dropped without telling the listener.
            if (response.ResultCode != RESULT_CODE_SUCCESS) {
                return;
            }

            //responseが一個だけど、外部I/Fの為リスト
            List<NpChatMessageData> msgList = new List<NpChatMessageData>();
            NpChatMessageData data = new NpChatMessageData();
            data.IsMsgLog = false;

            // data.Option is the same dictionary object as response.Option, so removing roomId
            // also removes it from the response.
            data.RoomId= response.Option[TCP_ROOM_ID] as string;
            string sendid = response.Sender.ToString();
            // NumberStyles.None accepts only digits: "42" gives 42, while " 42" or "-1" throws
            // FormatException.
            data.UserId = uint.Parse(sendid,System.Globalization.NumberStyles.None);
            data.Msg = response.Body as string;
            data.Time = response.ResTime;
            data.TimeMilliseconds = response.ResTimeMilliseconds;
            data.Option = response.Option;
            //既に取得したものなので消しておく
            data.Option.Remove(TCP_ROOM_ID);

            msgList.Add(data);
            mListener.OnMessage(msgList);

        }

        void OnMessageLog(NpVrmpResponse response)
        {
            if (response.ResultCode != RESULT_CODE_SUCCESS) {
                return;
            }

            List<NpChatMsgLogData> Body = response.Body as List<NpChatMsgLogData>;
            List<NpChatMessageData> msgLogList = new List<NpChatMessageData>();
            //RoomIDだけがOptionに取得されている
            string RoomID = (string)response.Option[TCP_ROOM_ID];

            for (int i = 0; i < Body.Count; ++i)
            {
                NpChatMessageData data = new NpChatMessageData();
                data.IsMsgLog = true;
                data.RoomId = RoomID;
                data.Msg = Body[i].sendedmsg;
                // The log keeps both the converted DateTime and the raw millisecond value.
                data.Time = NpTimestamp.MsTimestampToDateTime(Body[i].createdat);
                data.TimeMilliseconds = Body[i].createdat;
                uint uid;
                // userid may hold any boxed value. A boxed 57 becomes "57" and then 57; text that
                // is not a uint gives 0.
                if (uint.TryParse(Body[i].userid.ToString(),out uid))
                {
                    data.UserId = uid;
                }
                else
                {
                    data.UserId = 0;
                }

                // The user ID falls back to an option "userId" only when the parsed ID is 0 and an
                // option exists. For example, userid "" with option {"userId":"57"} gives UserId
                // 57. Entries without originmap get an empty Option.
                if (Body[i].originmap != null)
                {
                    data.Option = Body[i].originmap.content.option;
                    if (data.UserId == 0 && data.Option != null)
                    {
                        object obj = string.Empty;
                        //想定している入力方法ではないが、チャットログのOptionにuserIdがある場合がある
                        if (data.Option.TryGetValue("userId",out obj))
                        {
                            if (uint.TryParse(obj.ToString(),out uid))
                            {
                                data.UserId = uid;
                            }
                        }
                    }
                }
                else
                {
                    data.Option = new  Dictionary<string, object>();
                }





                msgLogList.Add(data);
            }

            // The whole log goes out in one OnMessage call, and IsMsgLog marks each entry apart
            // from live messages.
            mListener.OnMessage(msgLogList);
        }

        private void JoinSuccess(string roomId, string command)
        {
            List<string> message = new List<string> ();
            List<string> to = new List<string> ();

            // With the default empty join message, msg and to are both sent as empty lists. The
            // success code is still requested, so the broadcast always goes out.
            if (mJoinMessage != string.Empty) {
                message.Add (mJoinMessage);
                to.Add (TCP_ROOM_ALL);
            }

            Dictionary<string, object> body = new Dictionary<string, object> ();
            body.Add (TCP_ROOM_ID, roomId);
            body.Add (TCP_MSG, message);
            body.Add (TCP_TO, to);
            body.Add (TCP_OPTION, mSocketParam);

            NpCloudSystem.Instance.Vrmp.Request (command, body, TCP_SEND, TCP_DIRECT);
        }

        private void LeaveSuccess(string roomId,string message,Dictionary<string,object> param, List<uint> userList)
        {
            List<string> messageList = new List<string> ();
            List<uint> to = new List<uint> ();

            Dictionary<string, object> body = new Dictionary<string, object> ();

            // Recipients are filled only when there is a message, so an empty message sends empty
            // msg and to lists.
            if (message != string.Empty)
            {
                messageList.Add (message);
                to.AddRange (userList);
            }

            // A null param becomes an empty dictionary, unlike JoinSuccess, which sends
            // mSocketParam as it is.
            if (param != null)
            {
                body.Add (TCP_OPTION, param);
            }
            else
            {
                body.Add(TCP_OPTION, new Dictionary<string, object>());
            }

            body.Add (TCP_ROOM_ID, roomId);
            body.Add (TCP_MSG, messageList);
            body.Add (TCP_TO, to);

            NpCloudSystem.Instance.Vrmp.Request (LEAVE_SUCCESS, body, TCP_SEND, TCP_DIRECT);
        }

        private bool CheckVrmp()
        {
            // Every request method relies on this check; when inactive, code 800 goes to
            // OnException and nothing is sent.
            if (!NpCloudSystem.Instance.Vrmp.Active) {
                NpCloudSystem.Instance.OnException(new NpException(800));
                return false;
            }
            return true;
        }

        private void Exception(int baseCode, Exception e)
        {
            // An NpException keeps its own code; any other exception is wrapped with the caller's
            // base code, such as 805 from CreateRoom.
            NpException ex = e as NpException;
            if (ex == null) {
                ex = new NpException (baseCode, e);
            }

            NpCloudSystem.Instance.DebugLog.Error (ex.ToString());
            // Every caught request failure ends the connection, not just the one request.
            NpCloudSystem.Instance.Vrmp.Disconnect (ex);
        }

    }

    /**
     * @~japanese
     * @brief ルームリスト結果(保持領域)
     * @~english
     * @brief Room list result
     */
    internal class NpChatRoomListInternalData : NpChatResponseCommon
    {
        /// <summary>
        /// Filled from the GET_ROOM_LIST_CNTR response; OnGetRoomList hands an empty list to the
        /// listener when this is null.
        /// </summary>
        public List<NpChatRoomData> room_list;


        public NpChatRoomListInternalData ()
        { }
    }

}
