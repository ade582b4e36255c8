using System;
using System.Collections.Generic;

using NpException = Valvador.Common.Exception.NpException;
using NpTimestamp = Valvador.Common.Util.NpTimestamp;
using NpVrmpResponse = Valvador.Vrmp.NpVrmpResponse;

namespace Valvador.Cloud
{
    /**
     * @~japanese
     * @brief チャット通信クラス
     * @~english
     * @brief Chat Communication Class
     */
    public class NpChat : IDisposable
    {
        private const byte BIT_CODE_NONE = 0;
        private const byte BIT_CODE_DISPOSE = (1 << 0);

        /// <summary>
        /// Each NpChat builds its own NpChatSystem, which registers its response handler and
        /// command types with the shared NpCloudSystem when constructed; Dispose removes the handler.
        /// </summary>
        private NpChatSystem mSystem;
        private byte mBitCode;

        /// <summary>
        /// Results arrive on this listener; errors from requests are reported through
        /// NpCloudSystem.Instance.OnException instead.
        /// </summary>
        public NpChat(INpChat listner)
        {
            mSystem = new NpChatSystem(listner);
        }

        /// <summary>
        /// Finalizer path only sets the disposed flag; the handler stays registered.
        /// </summary>
        ~NpChat()
        {
            Dispose(false);
        }

        /**
         * @~japanese
         * @brief ルームリストを取得する。ルームリストが取得できると "OnGetRoomList(List<NpChatRoomData> roomList)" が返る。
         * @param parameter {@ref NpChatGetRoomListData}
         * @pre UserIDが正しいIDか、 roomListTypeに値(0 or 1 or 2)が入ってるか、 roomTypeに("0" or "2" or "3")が入っているか
         * @~english
         * @brief Gets the room list.
         * If getting the room list is successful "OnGetRoomList(List<NpChatRoomData> roomList)" is called .
         * @param parameter {@ref NpChatGetRoomListData}
         * @pre Is UserID correct? Is roomListType 0, 1, or 2? Is roomType "0", "2", or "3"?
         */
        public void GetRoomList(NpChatGetRoomListData parameter)
        {
            // ObjectDisposedException is the only synchronous failure here; all other results and
            // errors come back later through the listeners.
            IsDispose();
            mSystem.GetRoomList(parameter);
        }

        /**
         * @~japanese
         * @brief 新しいルームを作成する。創造が完了すると "OnCreateRoom(NpChatRoomData roomData)" が返る。
         * @param [roomName]をルーム名として新しいルームを作成する。 引数 [type]がルームタイプになる。
         * [roomName]がnullだと "805"エラーが発生する。
         *
         * @param roomName ルーム名
         * @param type ルームタイプ
         * @param message 入室メッセージ 
         * @param param 送信パラメータ
         * @~english
         * @brief Creates a new room. When the creation is complete, "OnCreateRoom(NpChatRoomData roomData)" is called.
         * The room name is [roomName] and this room name is used to create a new room. The room type is the argument [type].
         * If [roomName] is null an "805" error will occur.
         * @param roomName Room name
         * @param type Room type
         * @param message Greeting message
         * @param param Parameter for send message
         */
        public void CreateRoom(string roomName, byte type, string message = "", object param = null)
        {
            IsDispose();
            // A null roomName throws inside NpChatSystem and is reported as 805, which also
            // disconnects; a name whose text elements span several chars is rejected with 802.
            mSystem.CreateRoom(roomName, type, message, param);
        }

        /**
         * @~japanese
         * @brief ルームを退室する。ルームの退室が完了すると "OnLeaveRoom(NpChatLeaveData leaveData)" が返る。
         * @param roomID 退室したいルームのID
         * @param message 退室時に送ってほしいメッセージ。特に指定しない場合は空文字が送信される。
         * @param param 退室メッセージに含むパラメータ。
         * @pre チャット番号がない場合と、ルームIDが正しくない場合は、 exceptionが発生する。
         * → チャット番号(NpcloudのOnExceptionで返ってくる800番台)。
         * @~english
         * @brief Exit the room. When the exit is complete, "OnLeaveRoom (NpChatLeaveData leaveData)" is returned.
         * @param roomID Id of the room you want to exit
         * @param message The message you would like to send when exiting. If not specified an empty string is sent.
         * @param param Parameter to include in message
         * @pre An exception will be generated if there is no chat number, or the room Id is incorrect.
         */
        public void LeaveRoom(string roomID, uint userId, string message = "", Dictionary<string, object> param = null)
        {
            IsDispose();
            // userId is sent as the leaving user; message and param are broadcast only when the
            // reply names this client's own id as the member who left.
            mSystem.LeaveRoom(roomID, userId, message, param);
        }

        /**
         * @~japanese
         * @brief ルームに参加する。(仕様上、ルームを作らなくても参加は可能)ルーム参加が完了すると "OnJoinRoom(NpChatJoinData joinData)"が返る。
         * 
         * @param roomId 参加したいルームのID
         * @param message 参加時に送ってほしいメッセージ。特に指定しない場合は空文字が送信される。
         * @pre チャット番号がない場合と、ルームIDが正しくない場合は、exceptionが発生する。 → チャット番号(NpcloudのOnExceptionで返ってくる800番台)。
         * @~english
         * @brief Joins a room. "OnJoinRoom(NpChatJoinData joinData)" is returned once the room has been successfully joined.
         * (This is possible without creating a room due to specification)
         *
         * @param roomId Id of room you want to join
         * @param message Message you would like to send when joining a room. If not specified an empty string is sent.
         * @pre Exception will occur if there is no chat number or the room id is incorrect. 
         */
        public void JoinRoom(string roomId, string message = "", object param = null)
        {
            IsDispose();
            // message and param are not part of the join request; they are stored and broadcast
            // once the server confirms the join.
            mSystem.JoinRoom(roomId, message, param);
        }
        
        /**
         * @~japanese
         * @brief ルームを削除する。ルームの削除が完了すると "OnLeaveRoom(NpChatLeaveData leaveData)"が返る。
         * @param roomId 削除したいルームのID
         * @pre チャット番号がない場合と、ルームIDが正しくない場合は、exceptionが発生する。 → チャット番号(NpcloudのOnExceptionで返ってくる800番台)。
         * @~english
         * @brief Deletes a room. When the deletion is complete, "OnLeaveRoom (NpChatLeaveData leaveData)" is returned.
         * @param roomId Id of the room you want to delete
         * @pre An exception will be generated if there is no chat number or the room Id is incorrect.
         */
        public void RemoveRoom(string roomId)
        {
            IsDispose();
            // Completion arrives as OnLeaveRoom with IsDelete true and MemberLeft set to the local
            // user.
            mSystem.RemoveRoom(roomId);
        }

        /**
         * @~japanese
         * @brief ルームから強制退室する。ルームの退室が完了すると "OnLeaveRoom(NpChatLeaveData leaveData)" が返る。
         * @param roomId 強制退室したいルームのID
         * @pre チャット番号がない場合と、ルームIDが正しくない場合は、 exceptionが発生する。
         * → チャット番号(NpcloudのOnExceptionで返ってくる800番台)。
         * @~english
         * @brief Forcibly exit the room. When the exit is complete, "OnLeaveRoom (NpChatLeaveData leaveData)" is returned.
         * @param roomId Id of the room you want to kick out
         * @pre An exception will be generated if there is no chat number, or the room Id is incorrect.
         */
        public void ForceLeaveRoom(string roomId, uint targetUserId)
        {
            IsDispose();
            // Completion arrives as OnLeaveRoom, with IsKick copied from the reply's isForceLeave
            // field.
            mSystem.ForceLeaveRoom(roomId, targetUserId);
        }

        /**
         * @~japanese
         * @brief ルーム参加者にメッセージを送信する。
         * @param roomId メッセージを送信するルームのRoomID
         * @param message 送信するメッセージ
         * @param parameter メッセージに含むパラメータ
         * @pre チャット番号がない場合は例外が発生する。 → チャット番号(NpcloudのOnExceptionで返ってくる800番台)。
         * @~english
         * @brief Sends a message to the room members.
         * @param roomId The Room Id of the room you want to send the message to
         * @param message Message to send
         * @param parameter Parameter to include in message
         * @pre An exception will be generated if there is no chat number. 
         */
        public void SendMessage(string roomId, string message, object parameter = null)
        {
            IsDispose();
            // A null message gives 804 and one with multi-char text elements gives 803; neither
            // disconnects, unlike failures caught while sending.
            mSystem.SendMessage(roomId, message, parameter);
        }

        /**
         * @~japanese
         * @brief ルーム参加者に遅れるメッセージ一覧取得を要求する。正常に取得できると@ref NpChatMessageData の一覧が取得できる。
         * @param roomId  メッセージログを取得するルームのRoomID
         * @param limit メッセージログ取得数の制限値
         * @pre チャット番号がない場合は例外が発生する。 → チャット番号(NpcloudのOnExceptionで返ってくる800番台)。
         * @~english
         * @brief Gets a history of messages if you are late to join a room.
         * @param roomId Id of the room you want to get the message log from
         * @param limit Maximum allowable number of messages 
         * @pre An exception will be generated if there is no chat number. 
         */
        public void GetRoomMsgLog(string roomId, int limit)
        {
            IsDispose();
            // limit is passed to the server unchanged; entries come back through OnMessage with
            // IsMsgLog true.
            mSystem.GetRoomMsgLog(roomId, limit);
        }


        // recommended Dispose(bool disposing) pattern to provide a method to clean-up
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                mSystem.Dispose();
            }

            this.mBitCode |= BIT_CODE_DISPOSE;
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
            this.Dispose(true);
        }

        private void IsDispose()
        {
            // BIT_CODE_DISPOSE is 1, so comparing with 1 equals a nonzero test; moving the flag to
            // another bit would need this check changed too.
            if ((this.mBitCode & BIT_CODE_DISPOSE) == 1)
            {
                throw new ObjectDisposedException("NpChat");
            }
        }

    }//NpChat

    /**
     * @~japanese
     * @brief ルームメッセージ送信データ
     * @~english
     * @brief Room message data to be sent
     */
    internal class NpChatContentDat
    {
        /// <summary>
        /// Deserialized content of a chat log entry, reached through NpChatOriginmap.content; its
        /// option becomes the entry's Option.
        /// </summary>
        internal string roomId = string.Empty;
        internal int ngcheck;
        internal List<object> to;
        internal List<string> msg;
        internal Dictionary<string, object> option;

        public NpChatContentDat()
        { }




        /// <summary>
        /// Debug dump; null lists print as empty brackets.
        /// </summary>
        public override string ToString()
        {
            string dumptto ="To :\n[";
            if (to != null)
            {
                foreach (object dt in to)
                {
                    dumptto += "\n" + dt;
                }
            }
            dumptto += "\n]";

            string dumpmsg = "Msg :\n[";
            if (msg != null)
            {
                foreach (string dt in msg)
                {
                    dumpmsg += "\n" + dt;
                }
            }
            dumpmsg += "\n]";

            string dumpoption = "Option :\n[";
            if (option != null)
            {
                foreach (KeyValuePair<string, object> dt in option)
                {
                    dumpoption += "\n" + dt.Key + " : " + dt.Value;
                }
            }
            dumpoption += "\n]";

			string dump = string.Format (@"ngcheck {0}
roomId {1}
{2}
{3}
{4}",ngcheck, roomId, dumpmsg, dumptto, dumpoption);

            return dump;
        }
    }

    /**
     * @~japanese
     * @brief RuamJoin結果
     * @~english
     * @brief RoomJoin result
     */
    public class NpChatJoinData : NpChatRoomData
    {
        /// <summary>
        /// Id of the member who joined; compared with the local user id to decide whether this
        /// client sends the join broadcast.
        /// </summary>
        internal uint member_joined;
        /// <summary>
        /// Defaults to 1; OnRoomCreate also sets it to 1 explicitly.
        /// </summary>
        internal int is_new_member = 1;

        public NpChatJoinData ()
        { }

        public uint MemberJoined {
            get {
                return member_joined;
            }
        }

        public int IsNewMember {
            get {
                return is_new_member;
            }
        }


        public override string ToString()
        {
            string dumpMember = "MemberList :\n[";
            if (member_list != null)
            {
                foreach (var dt in member_list)
                {
                    dumpMember += "\n" + dt;
                }
            }
            dumpMember += "\n]";
            return string.Format ("room_id : {0}" +
			                      "\nroom_name : {1}" +
			                      "\nroom_type : {2}" +
			                      "\nowner : {3}"+
			                      "\nmember_joined : {4}" +
			                      "\nis_new_member : {5}" +
			                      "\nTime : {6}"+
			                      "\nTimeMill : {7}"+
			                      "\n{8}"
				,RoomId, RoomName, RoomType, Owner,MemberJoined,IsNewMember,Time,TimeMilliseconds,dumpMember);
        }

    }

    /**
     * @~japanese
     * @brief ルームLeave結果
     * @~english
     * @brief RoomLeave result
     */
    public class NpChatLeaveData : NpChatResponseCommon
    {
        internal string room_id = string.Empty;
        internal int owner;
        internal uint member_left;
        internal List<uint> member_list;

        /// <summary>
        /// Filled from the leave or kick reply and copied to IsKick in OnLeaveRoom.
        /// </summary>
        internal bool isForceLeave = false;
        internal string leave_message = string.Empty;
        internal Dictionary<string, object> leave_param;

        public NpChatLeaveData ()
        { }

        /// <summary>
        /// IsDelete is true only for room removal, where IsKick is always false.
        /// </summary>
        public bool IsDelete { get; internal set; }
        public bool IsKick { get; internal set; }

        public string RoomId {
            get {
                return room_id;
            }
        }

        public int Owner {
            get {
                return owner;
            }
        }

        public uint MemberLeft {
            get {
                return member_left;
            }
        }

        public List<uint> MemberList {
            get {
                return member_list;
            }
        }

        public override string ToString()
        {
            string dumpMember = "MemberList :\n[";
            if (member_list != null)
            {
                foreach (var dt in member_list)
                {
                    dumpMember += "\n" + dt;
                }
            }
            dumpMember += "\n]";

            return string.Format (@"room_id : {0}
owner : {1}
member_left : {2}
Time : {3}
TimeMill : {4}
IsDelete : {5}
IsKick : {6}
{7}"
                ,room_id,owner,member_left,Time,TimeMilliseconds,IsDelete,IsKick,dumpMember);
        }


    }

    /**
     * @~japanese
     * @brief タイムラインから送られてくるメッセージ単体
     * @~english
     * @brief A message from Timeline
     */
    public class NpChatMessageData
    {
        public NpChatMessageData ()
        { }

        public string RoomId {get; internal set;}

        public uint UserId {get; internal set;}

        public string Msg {get; internal set;}

        public DateTime Time {get; internal set;}

        /// <summary>
        /// For log entries this is the raw createdat value, and Time is derived from it.
        /// </summary>
        public long TimeMilliseconds {get; internal set;}

        public Dictionary<string,object> Option {get;internal set;}

        /// <summary>
        /// True for entries from GetRoomMsgLog, false for live messages.
        /// </summary>
        public bool IsMsgLog {get;internal set;}

        public override string ToString ()
        {
            string param = "Option :\n[";
            if (Option != null)
            {
                foreach (var dt in Option)
                {
                    param += "\n" + dt.Key + " : " + dt.Value;
                }
            }
            param += "\n]";

            return string.Format (@"RoomID : {0}
UserId : {1}
Msg : {2}
Time : {3}
TimeMill : {4}
{5}
IsMsgLog : {6}"
				,RoomId,UserId,Msg,Time,TimeMilliseconds,param,IsMsgLog);
        }
    }
}
