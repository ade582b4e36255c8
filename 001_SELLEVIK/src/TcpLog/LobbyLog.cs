/*
 * Converts a lobby record between LobbyData, a JSON object with short numeric-string keys, and its
 * serialized text. The JSON constructor and JsonSerialize use the same keys, so a record survives
 * a round trip through them.
 */
using System;
using System.Text;

namespace TcpLog
{
    public class LobbyLog
    {
        /// <summary>
        /// Short keys for each field; changing one breaks compatibility with data already written
        /// under the old key.
        /// </summary>
        const string KEY_MULTI_ROOM_ID = "0";
        const string KEY_STAGE_ID = "1";
        const string KEY_HOST_USER = "2";
        const string KEY_HOST_NAME = "3";
        const string KEY_SOCKET_NO = "4";
        const string KEY_BEGINNER = "5";
        const string KEY_MESSAGE = "6";

        // プロパティ
        public int RoomId { get; private set; }
        public int StageId { get; private set; }
        public int HostUserId { get; private set; }
        public string HostUserName { get; private set; }
        public int SocketNo { get; private set; }
        public bool Beginner { get; private set; }
        public string Msg { get; set; }

        // コンストラクタ
        public LobbyLog(JSONObject json)
        {
            this.RoomId = json.GetInt(LobbyLog.KEY_MULTI_ROOM_ID, 0);
            this.StageId = json.GetInt(LobbyLog.KEY_STAGE_ID, 0);
            this.HostUserId = json.GetInt(LobbyLog.KEY_HOST_USER, 0);
            this.HostUserName = json.GetString(LobbyLog.KEY_HOST_NAME,string.Empty);
            // The socket number defaults to 1, while the other numbers default to 0.
            this.SocketNo = json.GetInt(LobbyLog.KEY_SOCKET_NO, 1);
            this.Beginner = json.GetInt(LobbyLog.KEY_BEGINNER, 0) > 0;
            this.Msg = json.GetString(LobbyLog.KEY_MESSAGE,string.Empty);
        }
        /// <summary>
        /// LobbyData carries no message, so Msg stays null here, and ConverToLobbyData also drops
        /// it.
        /// </summary>
        public LobbyLog(LobbyData data)
        {
            this.RoomId = data.LobbyID;
            this.StageId = data.StageID;
            this.HostUserId = data.HostID;
            this.HostUserName = data.HostName;
            this.SocketNo = data.wsNo;
            this.Beginner = data.IsBeginner;
        }

        // メソッド
        public string JsonSerialize()
        {
            JSONObject root = new JSONObject(JSONObject.Type.OBJECT);
            root.AddField( LobbyLog.KEY_MULTI_ROOM_ID, this.RoomId );
            root.AddField( LobbyLog.KEY_STAGE_ID, this.StageId );
            root.AddField( LobbyLog.KEY_HOST_USER, this.HostUserId );
            root.AddField( LobbyLog.KEY_HOST_NAME, this.HostUserName );
            root.AddField( LobbyLog.KEY_SOCKET_NO, this.SocketNo );
            // The boolean is stored as 1 or 0, which the JSON constructor reads back as true only
            // when the value is above 0.
            root.AddField( LobbyLog.KEY_BEGINNER, this.Beginner ? 1 : 0 );
            root.AddField( LobbyLog.KEY_MESSAGE, this.Msg );
            return root.ToString();
        }

        public LobbyData ConverToLobbyData()
        {
            return new LobbyData
            {
                LobbyID = this.RoomId,
                StageID = this.StageId,
                HostID = this.HostUserId,
                HostName = this.HostUserName,
                wsNo = this.SocketNo,
                IsBeginner = this.Beginner
            };
        }
    }
}
