// Stand-in for the game's VRMP server (a game's server, not rebuilt): login, requests, ping-pong, find-user and chat rooms over TCP on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace VrmpStandIn
{
    /// <summary>
    /// Listens on 127.0.0.1. Each link logs in first (the login frame's content holds projectId,
    /// projectPass and userId); a user's link is theirs in its project (the game's chat and its
    /// sockets log in to two projects at once): a second login of a user to a project closes that
    /// user's older link there, and messages, room replies and room lists stay in the project. Then:
    /// pings get pongs; "send"/"common" requests are answered on index 0 (the chat room commands
    /// 9100 to 9106 are served, any other command gets its content back as the body);
    /// "send"/"direct" messages go, on index 6, to the users their "to" list names (ROOM_ALL: the
    /// room's members); "chathis" answers a room's message log; "finduser" answers on the index
    /// its option's mc names. Replies carry command "value:ctrl", resultCode ("0" or an error
    /// code, with body {result, detail}), resultMsg, resTime, option and body.
    /// </summary>
    public class VrmpServer
    {
        private const string OK = "0";
        private const string ER_INVALID_REQUEST_PARAMETER = "30";
        private const string ER_ROOM_MEMBER_NOT_FOUND = "40";
        private const string ER_ROOM_NOT_FOUND = "50";
        private const string ER_AUTHENTICATE = "401";
        private const string ER_PASSWORD = "402";
        private const string ER_USER_ID_ZERO = "405";
        private const string ER_SHARDING = "406";
        private const string ROOM_ALL = "ROOM_ALL";
        private const byte INDEX_COMMAND = 0;
        private const byte INDEX_MESSAGE = 6;

        private class Room
        {
            internal string Id;
            internal string Name;
            internal object Type;
            internal object Owner;
            internal string Project;
            internal List<object> Members = new List<object>();
            internal List<object> Log = new List<object>();
        }

        private class Client
        {
            internal TcpClient Tcp;
            internal Stream Stream;
            internal object UserId;
            internal string Project;

            internal string Key { get { return Convert.ToString(UserId); } }

            internal void Send(byte[] frame)
            {
                try
                {
                    lock (this)
                    {
                        Stream.Write(frame, 0, frame.Length);
                    }
                }
                catch (Exception e) when (e is IOException || e is ObjectDisposedException)
                {
                    // The link is gone; its own reading loop ends it.
                }
            }
        }

        private readonly object mLock = new object();
        private readonly List<Client> mClients = new List<Client>();
        private readonly Dictionary<string, Room> mRooms = new Dictionary<string, Room>();
        private TcpListener mListener;
        private int mRoomCount;
        private int mPings;

        /// <summary>
        /// "host:port" of the server that this one sends its users on to: when set, every request
        /// is answered 406 with body {shardingServ: ShardTo}.
        /// </summary>
        public string ShardTo { get; set; }

        public int Port { get; private set; }

        /// <summary>Pings answered since the start.</summary>
        public int Pings { get { return mPings; } }

        /// <summary>
        /// Starts listening on 127.0.0.1 at port (0: a free port) and gives the port.
        /// </summary>
        public int Start(int port)
        {
            mListener = new TcpListener(IPAddress.Loopback, port);
            mListener.Start();
            Port = ((IPEndPoint)mListener.LocalEndpoint).Port;
            var thread = new Thread(Accept);
            thread.IsBackground = true;
            thread.Start();
            return Port;
        }

        /// <summary>
        /// Stops listening and closes every link.
        /// </summary>
        public void Stop()
        {
            mListener.Stop();
            lock (mLock)
            {
                foreach (Client client in mClients)
                {
                    client.Tcp.Close();
                }
                mClients.Clear();
            }
        }

        private void Accept()
        {
            try
            {
                while (true)
                {
                    var client = new Client();
                    client.Tcp = mListener.AcceptTcpClient();
                    client.Tcp.NoDelay = true;
                    client.Stream = client.Tcp.GetStream();
                    lock (mLock)
                    {
                        mClients.Add(client);
                    }
                    var thread = new Thread(() => Serve(client));
                    thread.IsBackground = true;
                    thread.Start();
                }
            }
            catch (Exception e) when (e is SocketException || e is ObjectDisposedException || e is InvalidOperationException)
            {
                // Stopped.
            }
        }

        private void Serve(Client client)
        {
            try
            {
                byte type;
                byte index;
                byte[] body;
                while (Wire.ReadFrame(client.Stream, out type, out index, out body))
                {
                    if (type == Wire.TYPE_PING)
                    {
                        Interlocked.Increment(ref mPings);
                        client.Send(Wire.Frame(Wire.TYPE_PONG, 0, null));
                        continue;
                    }
                    var request = Wire.Read(body) as Dictionary<string, object>;
                    if (type != Wire.TYPE_MSG_PACK || request == null)
                    {
                        continue;
                    }
                    if (client.UserId == null)
                    {
                        Login(client, request);
                    }
                    else
                    {
                        Handle(client, request);
                    }
                }
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is SocketException)
            {
                // The link closed.
            }
            finally
            {
                lock (mLock)
                {
                    mClients.Remove(client);
                }
                client.Tcp.Close();
            }
        }

        private void Login(Client client, Dictionary<string, object> request)
        {
            Dictionary<string, object> command = Map(request, "command");
            Dictionary<string, object> content = Map(request, "content");
            object userId = Get(content, "userId");
            string projectId = Text(content, "projectId");
            string code = OK;

            if (Text(command, "value") != "login" || userId == null || string.IsNullOrEmpty(projectId))
            {
                code = ER_AUTHENTICATE;
            }
            else if (Text(content, "projectPass") != ProjectPass(projectId))
            {
                code = ER_PASSWORD;
            }
            else if (Convert.ToString(userId) == "0")
            {
                code = ER_USER_ID_ZERO;
            }

            var reply = new Dictionary<string, object>();
            reply.Add("resultCode", code);
            reply.Add("resultMsg", (code == OK) ? "" : "login refused");
            reply.Add("resTime", Now());
            reply.Add("body", (code == OK) ? Guid.NewGuid().ToString("N") : "");
            client.Send(Wire.Frame(Wire.TYPE_MSG_PACK, INDEX_COMMAND, reply));
            if (code != OK)
            {
                return;
            }

            lock (mLock)
            {
                foreach (Client other in mClients)
                {
                    if (other != client && other.UserId != null && other.Key == Convert.ToString(userId) && other.Project == projectId)
                    {
                        other.Tcp.Close();
                    }
                }
                client.UserId = userId;
                client.Project = projectId;
            }
        }

        /// <summary>
        /// The project's password: the part of its id after the first dot (the whole id when it
        /// has none), then "pass".
        /// </summary>
        private static string ProjectPass(string projectId)
        {
            string[] parts = projectId.Split('.');
            return ((parts.Length > 1) ? parts[1] : projectId) + "pass";
        }

        private void Handle(Client client, Dictionary<string, object> request)
        {
            Dictionary<string, object> command = Map(request, "command");
            string value = Text(command, "value");
            string ctrl = Text(command, "ctrl");
            string name = value + ":" + ctrl;
            try
            {
                if (value == "finduser")
                {
                    FindUser(client, Map(command, "option"));
                }
                else if (value == "chathis")
                {
                    ChatLog(client, name, Map(request, "content"));
                }
                else if (value == "send" && Text(request, "type") == "direct")
                {
                    Deliver(client, ctrl, Map(request, "content"));
                }
                else if (value != "send")
                {
                    Error(client, INDEX_COMMAND, name, ER_INVALID_REQUEST_PARAMETER, "unknown value " + value);
                }
                else if (ShardTo != null)
                {
                    var body = new Dictionary<string, object>();
                    body.Add("shardingServ", ShardTo);
                    client.Send(Reply(INDEX_COMMAND, name, ER_SHARDING, "sharding", body, null));
                }
                else
                {
                    Command(client, name, ctrl, Get(request, "content"));
                }
            }
            catch (Exception e) when (!(e is IOException))
            {
                Error(client, INDEX_COMMAND, name, ER_INVALID_REQUEST_PARAMETER, e.Message);
            }
        }

        private void Command(Client client, string name, string ctrl, object content)
        {
            var c = content as Dictionary<string, object>;
            lock (mLock)
            {
                switch (ctrl)
                {
                    case "9100": CreateRoom(client, name, c); return;
                    case "9101": RemoveRoom(client, name, c); return;
                    case "9102": JoinRoom(client, name, c); return;
                    case "9103": RoomList(client, name, c); return;
                    case "9105": LeaveRoom(client, name, c, false); return;
                    case "9106": LeaveRoom(client, name, c, true); return;
                }
            }
            client.Send(Reply(INDEX_COMMAND, name, OK, "", content, null));
        }

        private void CreateRoom(Client client, string name, Dictionary<string, object> c)
        {
            var room = new Room();
            room.Project = client.Project;
            room.Id = (++mRoomCount).ToString();
            room.Name = Text(c, "room_name");
            room.Type = Get(c, "room_type");
            room.Owner = c["user_id"];
            room.Members.Add(room.Owner);
            mRooms.Add(room.Id, room);

            Dictionary<string, object> data = RoomData(room);
            data.Add("member_joined", room.Owner);
            data.Add("is_new_member", 1);
            client.Send(Reply(INDEX_COMMAND, name, OK, "", data, null));
        }

        private void JoinRoom(Client client, string name, Dictionary<string, object> c)
        {
            Room room = FindRoom(client, name, c);
            if (room == null)
            {
                return;
            }
            object user = c["user_id"];
            bool isNew = IndexOf(room.Members, user) < 0;
            if (isNew)
            {
                room.Members.Add(user);
            }

            Dictionary<string, object> data = RoomData(room);
            data.Add("member_joined", user);
            data.Add("is_new_member", isNew ? 1 : 0);
            SendTo(client, room.Members, Reply(INDEX_COMMAND, name, OK, "", data, null));
        }

        private void LeaveRoom(Client client, string name, Dictionary<string, object> c, bool isForceLeave)
        {
            Room room = FindRoom(client, name, c);
            if (room == null)
            {
                return;
            }
            object user = c["user_id"];
            int index = IndexOf(room.Members, user);
            if (index < 0)
            {
                Error(client, INDEX_COMMAND, name, ER_ROOM_MEMBER_NOT_FOUND, "member not found");
                return;
            }
            room.Members.RemoveAt(index);

            var data = LeaveData(room, user, room.Members);
            data.Add("isForceLeave", isForceLeave);
            data.Add("leave_message", Get(c, "leave_message"));
            data.Add("leave_param", Get(c, "leave_param"));
            var to = new List<object>(room.Members);
            to.Add(user);
            to.Add(client.UserId);
            SendTo(client, to, Reply(INDEX_COMMAND, name, OK, "", data, null));
        }

        private void RemoveRoom(Client client, string name, Dictionary<string, object> c)
        {
            Room room = FindRoom(client, name, c);
            if (room == null)
            {
                return;
            }
            mRooms.Remove(room.Id);

            var to = new List<object>(room.Members);
            to.Add(client.UserId);
            SendTo(client, to, Reply(INDEX_COMMAND, name, OK, "", LeaveData(room, client.UserId, room.Members), null));
        }

        private void RoomList(Client client, string name, Dictionary<string, object> c)
        {
            string type = Text(c, "room_type");
            int page = Math.Max(1, Convert.ToInt32(Get(c, "page")));
            int limit = Convert.ToInt32(Get(c, "limit"));
            var list = new List<object>();
            foreach (Room room in mRooms.Values)
            {
                if (room.Project == client.Project && (type == "0" || type == "" || type == Convert.ToString(room.Type)))
                {
                    list.Add(RoomData(room));
                }
            }
            if (limit > 0)
            {
                int skip = Math.Min(list.Count, (page - 1) * limit);
                list = list.GetRange(skip, Math.Min(limit, list.Count - skip));
            }

            var body = new Dictionary<string, object>();
            body.Add("result", 0);
            body.Add("room_list", list);
            client.Send(Reply(INDEX_COMMAND, name, OK, "", body, null));
        }

        private void FindUser(Client client, Dictionary<string, object> option)
        {
            byte mc = Convert.ToByte(Get(option, "mc"));
            lock (mLock)
            {
                Room room;
                if (!mRooms.TryGetValue(Text(option, "roomId"), out room))
                {
                    Error(client, mc, "", ER_ROOM_NOT_FOUND, "room not found");
                    return;
                }
                var on = new List<object>();
                var off = new List<object>();
                foreach (object member in room.Members)
                {
                    (Online(client.Project, member).Count > 0 ? on : off).Add(member);
                }
                var body = new Dictionary<string, object>();
                body.Add("on", on);
                body.Add("off", off);
                client.Send(Reply(mc, "", OK, "", body, null));
            }
        }

        /// <summary>
        /// A "send"/"direct" message: its first msg goes to the users its "to" list names, with
        /// option {roomId, userId: the sender} and the message's own option. A message sent in a
        /// room goes into its log: a chat message (9201), and the greeting the SDK sends on each
        /// create, join and leave (9300 to 9302; its msg null when the game gave none).
        /// </summary>
        private void Deliver(Client client, string ctrl, Dictionary<string, object> c)
        {
            string roomId = Text(c, "roomId");
            var msg = Get(c, "msg") as List<object>;
            object text = (msg != null && msg.Count > 0) ? msg[0] : "";

            var option = new Dictionary<string, object>();
            var param = Get(c, "option") as Dictionary<string, object>;
            if (param != null)
            {
                foreach (var entry in param)
                {
                    option[entry.Key] = entry.Value;
                }
            }
            option["roomId"] = roomId;
            option["userId"] = client.UserId;

            lock (mLock)
            {
                Room room;
                mRooms.TryGetValue(roomId, out room);
                var to = new List<object>();
                foreach (object target in (Get(c, "to") as List<object>) ?? new List<object>())
                {
                    if (Convert.ToString(target) == ROOM_ALL)
                    {
                        if (room != null)
                        {
                            to.AddRange(room.Members);
                        }
                    }
                    else
                    {
                        to.Add(target);
                    }
                }
                SendTo(client, to, Reply(INDEX_MESSAGE, "send:" + ctrl, OK, "", text, option));

                if (room != null && msg != null && msg.Count > 0)
                {
                    var originmap = new Dictionary<string, object>();
                    originmap.Add("type", "send");
                    originmap.Add("content", c);
                    var entry = new Dictionary<string, object>();
                    entry.Add("createdat", Now());
                    entry.Add("sendedmsg", text);
                    entry.Add("userid", client.UserId);
                    entry.Add("originmap", originmap);
                    room.Log.Add(entry);
                }
            }
        }

        private void ChatLog(Client client, string name, Dictionary<string, object> c)
        {
            lock (mLock)
            {
                Room room = FindRoom(client, name, c);
                if (room == null)
                {
                    return;
                }
                int limit = Convert.ToInt32(Get(c, "limit"));
                int skip = (limit > 0) ? Math.Max(0, room.Log.Count - limit) : 0;
                var option = new Dictionary<string, object>();
                option.Add("roomId", room.Id);
                client.Send(Reply(INDEX_COMMAND, name, OK, "", room.Log.GetRange(skip, room.Log.Count - skip), option));
            }
        }

        /// <summary>
        /// The room named by room_id (or roomId); answers 50 when there is none.
        /// </summary>
        private Room FindRoom(Client client, string name, Dictionary<string, object> c)
        {
            Room room;
            string id = Text(c, "room_id");
            if (mRooms.TryGetValue((id == "") ? Text(c, "roomId") : id, out room))
            {
                return room;
            }
            Error(client, INDEX_COMMAND, name, ER_ROOM_NOT_FOUND, "room not found");
            return null;
        }

        private static Dictionary<string, object> RoomData(Room room)
        {
            var data = new Dictionary<string, object>();
            data.Add("result", 0);
            data.Add("detail", "");
            data.Add("room_id", room.Id);
            data.Add("room_name", room.Name);
            data.Add("room_type", room.Type);
            data.Add("owner", room.Owner);
            data.Add("member_list", new List<object>(room.Members));
            return data;
        }

        private static Dictionary<string, object> LeaveData(Room room, object user, List<object> members)
        {
            var data = new Dictionary<string, object>();
            data.Add("result", 0);
            data.Add("detail", "");
            data.Add("room_id", room.Id);
            data.Add("owner", room.Owner);
            data.Add("member_left", user);
            data.Add("member_list", new List<object>(members));
            return data;
        }

        /// <summary>
        /// Sends frame once to each logged-in link of the users named, in the sender's project.
        /// </summary>
        private void SendTo(Client sender, List<object> users, byte[] frame)
        {
            var sent = new HashSet<Client>();
            foreach (object user in users)
            {
                foreach (Client client in Online(sender.Project, user))
                {
                    if (sent.Add(client))
                    {
                        client.Send(frame);
                    }
                }
            }
        }

        private List<Client> Online(string project, object user)
        {
            var list = new List<Client>();
            lock (mLock)
            {
                foreach (Client client in mClients)
                {
                    if (client.UserId != null && client.Key == Convert.ToString(user) && client.Project == project)
                    {
                        list.Add(client);
                    }
                }
            }
            return list;
        }

        private void Error(Client client, byte index, string name, string code, string detail)
        {
            var body = new Dictionary<string, object>();
            body.Add("result", int.Parse(code));
            body.Add("detail", detail);
            client.Send(Reply(index, name, code, detail, body, null));
        }

        private static byte[] Reply(byte index, string command, string code, string msg, object body, Dictionary<string, object> option)
        {
            var reply = new Dictionary<string, object>();
            reply.Add("command", command);
            reply.Add("resultCode", code);
            reply.Add("resultMsg", msg);
            reply.Add("resTime", Now());
            reply.Add("option", option ?? new Dictionary<string, object>());
            reply.Add("body", body);
            return Wire.Frame(Wire.TYPE_MSG_PACK, index, reply);
        }

        private static int IndexOf(List<object> members, object user)
        {
            return members.FindIndex(m => Convert.ToString(m) == Convert.ToString(user));
        }

        private static long Now()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }

        private static object Get(Dictionary<string, object> map, string key)
        {
            object value;
            return (map != null && map.TryGetValue(key, out value)) ? value : null;
        }

        private static Dictionary<string, object> Map(Dictionary<string, object> map, string key)
        {
            return Get(map, key) as Dictionary<string, object>;
        }

        private static string Text(Dictionary<string, object> map, string key)
        {
            return Convert.ToString(Get(map, key)) ?? "";
        }
    }
}
