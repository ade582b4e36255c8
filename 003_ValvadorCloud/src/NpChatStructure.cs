/*
 * Holds the data classes that chat responses are read into and handed to the listener. The Vrmp
 * layer gets a type for each command code from NpChatSystem and delivers the response Body as an
 * instance of it, with the internal fields already filled. NpChatSystem then stamps Time and
 * TimeMilliseconds on the join and leave results from the response. NpChatMsgLogData entries, with
 * their nested NpChatOriginmap and NpChatContentDat, are turned into NpChatMessageData by
 * NpChatSystem.OnMessageLog.
 */
using System.Collections.Generic;
using System;
using Valvador.Common.Util;

namespace Valvador.Cloud
{
    /**
     * @~japanese
     * @brief レスポンス共通データ
     * @~english
     * @brief Receive response data
     */
    public class NpChatResponseCommon
    {
        internal int result;
        internal string detail = string.Empty;

        public NpChatResponseCommon ()
        {}

        /// <summary>
        /// Set by NpChatSystem from response.ResTime and response.ResTimeMilliseconds before the
        /// join or leave result reaches the listener.
        /// </summary>
        public DateTime Time { get; internal set; }
        public long TimeMilliseconds {get; internal set; }
    }

    /**
     * @~japanese
     * @brief チャットログのメッセージデータ
     * @~english
     * @brief Chat log message data
     */
    internal class NpChatMsgLogData
    {
        /// <summary>
        /// A millisecond timestamp; OnMessageLog converts it with NpTimestamp.MsTimestampToDateTime
        /// and also copies the raw value into TimeMilliseconds.
        /// </summary>
        internal long createdat;
        internal string sendedmsg = string.Empty;
        internal NpChatOriginmap originmap;
        /// <summary>
        /// Kept as object and boxed to 0; OnMessageLog parses its ToString() text as a uint and
        /// uses 0 when parsing fails.
        /// </summary>
        internal object userid = 0;

        public NpChatMsgLogData ()
        { }

        public override string ToString()
        {
            // A missing originmap prints as the word "null" rather than a nested dump.
            string dt = originmap == null ? "null" : originmap.ToString ();
			
			string dump = string.Format (@"sendedmsg {0}
createdat {1}
originmap{2}",sendedmsg,createdat,dt);

            return dump;
        }
    }

    /**
     * @~japanese
     * @brief ルームメッセージ送信データoptionMAP
     * @~english
     * @brief Room message data optionMAP to be sent
     */
    internal class NpChatOriginmap
    {
        internal string type = string.Empty;
        /// <summary>
        /// The option dictionary of this content becomes NpChatMessageData.Option for a chat-log
        /// entry.
        /// </summary>
        internal NpChatContentDat content;

        public NpChatOriginmap ()
        { }

        public override string  ToString()
        {
			string dump = string.Format (@"type {0}
{1}",type,content.ToString ());
            return dump;
        }
    }

    /**
     * @~japanese
     * @brief ルームのデータ
     * @~english
     * @brief Room Data
     */
    public class NpChatRoomData : NpChatResponseCommon
    {
        internal string room_id = string.Empty;
        internal string room_name = string.Empty;
        internal int room_type;
        internal int owner;
        /// <summary>
        /// May stay null; ToString then prints only the empty brackets.
        /// </summary>
        internal List<uint> member_list;

        public NpChatRoomData ()
        { }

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

        public string RoomName {
            get {
                return room_name;
            }
        }

        public int RoomType {
            get {
                return room_type;
            }
        }

        public override string ToString()
        {
            string dumpMember = "MemberList :\n[";
            if (member_list != null) {
                foreach (var dt in member_list) {
                    dumpMember += "\n" + dt;
                }
            }
            dumpMember += "\n]";
			
			string dump = string.Format (@"room_id : {0}
room_name : {1}
room_type : {2}
owner : {3}
Time : {4}
TimeMill : {5}
{6}"
				,RoomId,RoomName,RoomType,Owner,Time,TimeMilliseconds,dumpMember);

            return dump;
        }
    }
}
