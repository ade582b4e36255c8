/*
 * Checks the chat transport SDK against an in-process VrmpServer: raw NpVrmp clients in SdkTests,
 * and NpCloud with NpChat in SdkCloudTests. Request framing and MessagePack conversion are tested
 * on NpVrmpProtocolSystem alone, with no socket. The networked tests start a server, connect, and
 * then drive every client by hand through Pump until a condition on the recorded callbacks holds
 * or ten seconds pass. Pump calls each client's Update and drains Response into that client's Peer
 * list. Peer and Listener mostly record what the SDK calls back, so each assertion reads their
 * lists after a Pump.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using Valvador.Cloud;
using Valvador.Common.Exception;
using Valvador.MessagePack;
using Valvador.Vrmp;
using VrmpStandIn;
using Xunit;

public class SdkTests
{
    /// <summary>
    /// Registered as the echo command's type, so a reply to that command unpacks into an EchoData
    /// rather than a dictionary, carrying the name, count and ids that are compared.
    /// </summary>
    public class EchoData
    {
        public string name;
        public int count;
        public List<uint> ids;
    }

    /// <summary>
    /// Records one NpVrmp connection's callbacks; Responses is filled not by the SDK but by Pump,
    /// which drains each step's responses into it.
    /// </summary>
    internal class Peer : INpVrmpPeer
    {
        /// <summary>
        /// Counts OnConnect calls, so a reconnect after Resume shows as 2.
        /// </summary>
        internal int Connects;
        /// <summary>
        /// Holds the last disconnect reported; it stays null while the link has only been
        /// suspended.
        /// </summary>
        internal NpException Disconnected;
        internal List<NpVrmpResponse> Responses = new List<NpVrmpResponse>();
        public void OnConnect() { Connects++; }
        public void OnDisconnect(NpException exception) { Disconnected = exception; }
    }

    /// <summary>
    /// Builds the address a client connects to: the server's loopback port, a project id, and me,
    /// the user id given as text and read as a string or number by the NpVrmpUserIdType passed to
    /// Connect.
    /// </summary>
    internal static string Url(VrmpServer server, string me)
    {
        return "127.0.0.1:" + server.Port + "/?projectid=game.chat&me=" + me;
    }

    /// <summary>Steps the clients as the game's frame loop does until done, or fails after 10 s.</summary>
    internal static void Pump(Func<bool> done, Action step)
    {
        var end = DateTime.UtcNow.AddSeconds(10);
        while (!done())
        {
            // The deadline check comes before the step, so a run still unfinished at ten seconds
            // fails even if one more step would have finished it.
            Assert.True(DateTime.UtcNow < end, "timed out");
            step();
            // The short sleep lets replies arrive between steps instead of spinning.
            Thread.Sleep(10);
        }
    }

    /// <summary>
    /// Steps several raw clients together, each Update followed by draining Response into its Peer;
    /// Response's count says whether the out list holds anything to add.
    /// </summary>
    private static void Pump(Func<bool> done, params (NpVrmp vrmp, Peer peer)[] clients)
    {
        Pump(done, () =>
        {
            foreach (var c in clients)
            {
                NpVrmpResponse[] list;
                c.vrmp.Update();
                if (c.vrmp.Response(out list) > 0)
                {
                    c.peer.Responses.AddRange(list);
                }
            }
        });
    }

    [Fact]
    public void RequestPacksAndResponseUnpacksThroughTheProtocol()
    {
        // Works on the protocol object alone: Serialize builds a framed request and Desrialize
        // reads a packed reply.
        var protocol = new NpVrmpProtocolSystem();
        var content = new Dictionary<string, object> { { "room_id", "r1" }, { "user_id", 42u }, { "msg", new List<string> { "hi" } } };
        byte[] frame;
        protocol.Serialize("9102", content, out frame);

        // The first four bytes hold the whole frame's length in network byte order, and byte 4 is
        // expected to be 1.
        Assert.Equal(frame.Length, System.Net.IPAddress.NetworkToHostOrder(BitConverter.ToInt32(frame, 0)));
        Assert.Equal(1, frame[4]);
        // The MessagePack request starts at offset 10, after that header.
        var request = new NpMessagePack().Unpack<NpVrmpRequest>(frame.Skip(10).ToArray());
        Assert.Equal("send", request.command["value"]);
        Assert.Equal("9102", request.command["ctrl"]);
        Assert.Equal("common", request.type);
        var sent = Assert.IsType<Dictionary<string, object>>(request.content);
        Assert.Equal("r1", sent["room_id"]);
        // Unpacking widens numbers: the uint 42 comes back as long 42, and the list of strings as
        // a list of objects.
        Assert.Equal(42L, sent["user_id"]);
        Assert.Equal(new List<object> { "hi" }, sent["msg"]);

        // Registering 9102 makes a reply whose command is send:9102 unpack its body into
        // NpChatJoinData; the part after the colon becomes Command.
        protocol.RegisterCommandType("9102", typeof(NpChatJoinData));
        var reply = new Dictionary<string, object> {
            { "command", "send:9102" }, { "resultCode", "0" }, { "resTime", 1000L },
            { "option", new Dictionary<string, object> { { "k", "v" } } },
            { "body", new Dictionary<string, object> { { "room_id", "r1" }, { "member_joined", 42 }, { "member_list", new List<uint> { 42, 43 } } } } };
        var stream = new MemoryStream();
        new NpMessagePack().Pack(reply, stream);
        NpVrmpResponse response;
        protocol.Desrialize(0, stream.ToArray(), out response);

        Assert.Equal("9102", response.Command);
        // Given 0 as its first argument, Desrialize sets Mc to -1; given 2 below, it sets 2.
        Assert.Equal(-1, response.Mc);
        Assert.Equal("0", response.ResultCode);
        Assert.Equal(1000L, response.ResTimeMilliseconds);
        Assert.Equal("v", response.Option["k"]);
        var join = Assert.IsType<NpChatJoinData>(response.Body);
        Assert.Equal("r1", join.RoomId);
        // The body's int 42 lands in the uint MemberJoined.
        Assert.Equal(42u, join.MemberJoined);
        Assert.Equal(new List<uint> { 42, 43 }, join.member_list);

        stream = new MemoryStream();
        // A reply with no command keeps a packed Vector3 body as a Vector3.
        new NpMessagePack().Pack(new Dictionary<string, object> { { "resultCode", "0" }, { "body", new Vector3 { x = 1, y = 2, z = 3 } } }, stream);
        protocol.Desrialize(2, stream.ToArray(), out response);
        Assert.Equal(2, response.Mc);
        var vector = Assert.IsType<Vector3>(response.Body);
        Assert.Equal(new[] { 1f, 2f, 3f }, new[] { vector.x, vector.y, vector.z });
    }

    [Fact]
    public void ConnectsWithEachUserIdTypeAndExchangesRequests()
    {
        // Start is given 0 rather than a fixed port; Url reads the port in use back from
        // server.Port.
        var server = new VrmpServer();
        server.Start(0);
        try
        {
            // Runs the same exchange once with a string user id and once with a numeric one.
            foreach (var (type, me) in new[] { (NpVrmpUserIdType.String, "alice"), (NpVrmpUserIdType.Uint, "42") })
            {
                var peer = new Peer();
                using (var vrmp = new NpVrmp(peer))
                {
                    vrmp.Connect(Url(server, me), type);
                    Pump(() => peer.Connects == 1, (vrmp, peer));
                    Assert.True(vrmp.Active);

                    // Only echo is registered, so its reply unpacks into EchoData while
                    // unregistered's stays a plain dictionary, its int 1 read back as long 1.
                    Assert.True(vrmp.RegisterCommandType("echo", typeof(EchoData)));
                    vrmp.Request("echo", new EchoData { name = me, count = 3, ids = new List<uint> { 7 } });
                    vrmp.Request("unregistered", new Dictionary<string, object> { { "a", 1 } });
                    // Waits for both replies; the checks below take them to arrive in the order
                    // the requests were made.
                    Pump(() => peer.Responses.Count == 2, (vrmp, peer));
                    var echo = Assert.IsType<EchoData>(peer.Responses[0].Body);
                    Assert.Equal((me, 3, 7u), (echo.name, echo.count, echo.ids.Single()));
                    Assert.Equal("echo", peer.Responses[0].Command);
                    var plain = Assert.IsType<Dictionary<string, object>>(peer.Responses[1].Body);
                    Assert.Equal(1L, plain["a"]);

                    // The code passed to Disconnect is the one OnDisconnect receives, here 700.
                    vrmp.Disconnect(new NpException(700));
                    Assert.Equal(700, peer.Disconnected.ErrorCode);
                    Assert.False(vrmp.Active);
                }
            }

            // The server refuses user id 0 (405), which the SDK reports as its code 3.
            var refused = new Peer();
            using (var vrmp = new NpVrmp(refused))
            {
                vrmp.Connect(Url(server, "0"), NpVrmpUserIdType.Uint);
                Pump(() => refused.Disconnected != null, (vrmp, refused));
                Assert.Equal(NpExceptionCode.E003, refused.Disconnected.ErrorCode);
                // Connects stays 0: the refused link never reports a connect.
                Assert.Equal(0, refused.Connects);
            }
        }
        finally
        {
            server.Stop();
        }
    }

    [Fact]
    public void PingPongKeepsTheLinkAndSuspendResumeReconnects()
    {
        var server = new VrmpServer();
        server.Start(0);
        var peer = new Peer();
        try
        {
            using (var vrmp = new NpVrmp(peer))
            {
                // An interval of 1 makes pings frequent enough for the server to count three
                // before Pump's ten-second limit.
                vrmp.PingIntervalTime = 1;
                vrmp.Connect(Url(server, "5"), NpVrmpUserIdType.Uint);
                // A ping goes out only when the one before was answered.
                Pump(() => server.Pings >= 3, (vrmp, peer));
                Assert.True(vrmp.Active);

                // Suspend drops the link without calling OnDisconnect, and Resume connects again,
                // so OnConnect runs a second time while Disconnected stays null.
                vrmp.Suspend();
                Assert.False(vrmp.Active);
                vrmp.Resume();
                Pump(() => peer.Connects == 2, (vrmp, peer));
                Assert.True(vrmp.Active);
                Assert.Null(peer.Disconnected);

                // A Disconnect with no exception reports code 0.
                vrmp.Disconnect();
                Assert.Equal(0, peer.Disconnected.ErrorCode);
            }
        }
        finally
        {
            server.Stop();
        }
    }

    [Fact]
    public void ServerClosingTheLinkReachesOnDisconnect()
    {
        // No try/finally here: the server is stopped partway through, to cut the link from its
        // side.
        var server = new VrmpServer();
        server.Start(0);
        var peer = new Peer();
        using (var vrmp = new NpVrmp(peer))
        {
            vrmp.Connect(Url(server, "9"), NpVrmpUserIdType.Uint);
            Pump(() => peer.Connects == 1, (vrmp, peer));
            server.Stop();
            // Each step sends a request and updates, so the client uses the closed link and
            // notices it; this step does not drain responses.
            Pump(() => peer.Disconnected != null, () => { vrmp.Request("echo", "x"); vrmp.Update(); });
            // The code reported is not 0, unlike that of a disconnect the client asks for.
            Assert.NotEqual(0, peer.Disconnected.ErrorCode);
            Assert.False(vrmp.Active);
        }
    }
}

/// <summary>NpCloud and NpChat share one NpCloudSystem: tests that use it go in this collection, run one after another.</summary>
[Collection("NpCloudSystem")]
public class SdkCloudTests
{
    /// <summary>
    /// Listens as both the cloud connection and the chat, recording each callback in its own list;
    /// OnException rethrows, so an SDK exception fails the test instead of being recorded.
    /// </summary>
    private class Listener : INpCloud, INpChat
    {
        internal int Connects;
        internal List<NpException> Disconnects = new List<NpException>();
        internal List<NpVrmpResponse> Errors = new List<NpVrmpResponse>();
        internal List<NpChatJoinData> Joins = new List<NpChatJoinData>();
        internal List<NpChatLeaveData> Leaves = new List<NpChatLeaveData>();
        internal List<NpChatMessageData> Messages = new List<NpChatMessageData>();
        internal List<List<NpChatRoomData>> RoomLists = new List<List<NpChatRoomData>>();
        internal List<NpVrmpFindUser> Found = new List<NpVrmpFindUser>();
        public void RequestException(NpVrmpResponse response) { Errors.Add(response); }
        public void Response(NpVrmpResponse response) { }
        public void OnConnect() { Connects++; }
        public void OnDisconnect(NpException ex) { Disconnects.Add(ex); }
        public void OnFindUser(NpVrmpFindUser response) { Found.Add(response); }
        public void OnException(NpException ex) { throw ex; }
        public void OnJoinRoom(NpChatJoinData response) { Joins.Add(response); }
        public void OnLeaveRoom(NpChatLeaveData response) { Leaves.Add(response); }
        public void OnGetRoomList(List<NpChatRoomData> response) { RoomLists.Add(response); }
        public void OnMessage(List<NpChatMessageData> response) { Messages.AddRange(response); }
    }

    [Fact]
    public void ChatRoomJoinSendReceiveLogListFindLeave()
    {
        var server = new VrmpServer();
        server.Start(0);
        var listener = new Listener();
        // A raw NpVrmp client as user 2 sits in the room beside the cloud's user 1, showing what
        // another member receives.
        var other = new SdkTests.Peer();
        try
        {
            using (var cloud = new NpCloud(listener))
            using (var vrmp = new NpVrmp(other))
            {
                var chat = new NpChat(listener);
                // Updates both clients; only the raw client's responses need draining, as the
                // cloud reports through the listener's callbacks.
                Action step = () =>
                {
                    NpVrmpResponse[] list;
                    cloud.Update();
                    vrmp.Update();
                    if (vrmp.Response(out list) > 0)
                    {
                        other.Responses.AddRange(list);
                    }
                };
                // Finds the raw client's first reply with a given command, or null while none has
                // come.
                Func<string, NpVrmpResponse> received = command => other.Responses.FirstOrDefault(r => r.Command == command);
                cloud.Connect("127.0.0.1:" + server.Port + "/?projectid=game.chat", 1);
                vrmp.Connect(SdkTests.Url(server, "2"), NpVrmpUserIdType.Uint);
                SdkTests.Pump(() => listener.Connects == 1 && other.Connects == 1, step);

                // Creating lobby joins user 1 and posts the greeting as the room's first message,
                // which arrives through its own message callback.
                chat.CreateRoom("lobby", 2, "hello");
                SdkTests.Pump(() => listener.Joins.Count == 1 && listener.Messages.Count == 1, step);
                string room = listener.Joins[0].RoomId;
                Assert.Equal((1u, "lobby"), (listener.Joins[0].MemberJoined, listener.Joins[0].RoomName));
                Assert.Equal(("hello", 1u, room), (listener.Messages[0].Msg, listener.Messages[0].UserId, listener.Messages[0].RoomId));

                // The raw client joins by sending 9102 with the room id and its user id 2; the
                // cloud side sees this as a second join.
                vrmp.Request("9102", new Dictionary<string, object> { { "room_id", room }, { "user_id", 2u } });
                SdkTests.Pump(() => listener.Joins.Count == 2 && received("9102") != null, step);
                Assert.Equal(2u, listener.Joins[1].MemberJoined);

                // The option nm travels with the message: the other member gets it as 9201 from
                // sender 1 with roomId added to the option, and the sender also gets its own
                // message back.
                chat.SendMessage(room, "hi", new Dictionary<string, object> { { "nm", "a" } });
                SdkTests.Pump(() => received("9201") != null && listener.Messages.Count == 2, step);
                var message = received("9201");
                Assert.Equal(("hi", 1L, room, "a"), (message.Body, message.Sender, message.Option["roomId"], message.Option["nm"]));
                Assert.Equal(("hi", 1u, "a"), (listener.Messages[1].Msg, listener.Messages[1].UserId, listener.Messages[1].Option["nm"]));

                // The room's log: the create's greeting, then the message.
                chat.GetRoomMsgLog(room, 10);
                SdkTests.Pump(() => listener.Messages.Count == 4, step);
                Assert.Equal(("hello", room, true), (listener.Messages[2].Msg, listener.Messages[2].RoomId, listener.Messages[2].IsMsgLog));
                Assert.Equal(("hi", 1u, "a", true), (listener.Messages[3].Msg, listener.Messages[3].UserId, listener.Messages[3].Option["nm"], listener.Messages[3].IsMsgLog));
                // Room type 2 is the type the room was created with; FindUser with the room id
                // lists users 1 and 2 in its on list.
                chat.GetRoomList(new NpChatGetRoomListData { RoomType = 2, page = 1, limit = 5 });
                cloud.FindUser(room);
                SdkTests.Pump(() => listener.RoomLists.Count == 1 && listener.Found.Count == 1, step);
                Assert.Equal(room, listener.RoomLists[0].Single().RoomId);
                Assert.Equal(new List<uint> { 1, 2 }, listener.Found[0].on);

                // Leaving as user 1 leaves user 2 as the room's only member, and the raw client
                // gets the farewell as a 9302 reply.
                chat.LeaveRoom(room, 1, "bye");
                SdkTests.Pump(() => listener.Leaves.Count == 1 && received("9302") != null, step);
                Assert.Equal((1u, 2u), (listener.Leaves[0].MemberLeft, listener.Leaves[0].MemberList.Single()));
                Assert.Equal("bye", received("9302").Body);

                // An error code in a response reaches RequestException with its body.
                chat.JoinRoom("nosuch");
                SdkTests.Pump(() => listener.Errors.Count == 1, step);
                // The result code comes as the string 50, while the body's result is the number
                // 50, read back as long.
                Assert.Equal("50", listener.Errors[0].ResultCode);
                Assert.Equal(50L, ((Dictionary<string, object>)listener.Errors[0].Body)["result"]);

                // A disposed chat no longer takes the replies: a later chat's reach its own listener.
                chat.Dispose();
                var later = new Listener();
                new NpChat(later).GetRoomList(new NpChatGetRoomListData { RoomType = 2, page = 1, limit = 5 });
                // One more list is awaited beyond the one already held, and it must reach later
                // rather than the disposed chat's listener.
                SdkTests.Pump(() => listener.RoomLists.Count + later.RoomLists.Count == 2, step);
                Assert.Single(later.RoomLists);
            }
        }
        finally
        {
            server.Stop();
        }
    }

    [Fact]
    public void ShardingReplySendsTheClientOnToTheOtherServer()
    {
        // target is where the client ends up; first is given target's address as ShardTo before it
        // starts.
        var target = new VrmpServer();
        target.Start(0);
        var first = new VrmpServer();
        first.ShardTo = "127.0.0.1:" + target.Port;
        first.Start(0);
        var listener = new Listener();
        try
        {
            using (var cloud = new NpCloud(listener))
            {
                var chat = new NpChat(listener);
                cloud.Connect("127.0.0.1:" + first.Port + "/?projectid=game.chat", 3);
                SdkTests.Pump(() => listener.Connects == 1, cloud.Update);

                // The first request draws the sharding reply: the SDK reports E702 as a disconnect
                // and connects again, so Connects reaches 2.
                chat.GetRoomList(new NpChatGetRoomListData());
                SdkTests.Pump(() => listener.Connects == 2, cloud.Update);
                Assert.Equal(NpExceptionCode.E702, listener.Disconnects.Single().ErrorCode);

                // Asked again after the reconnect, the list comes back empty, as no room was
                // created on the server now answering.
                chat.GetRoomList(new NpChatGetRoomListData());
                SdkTests.Pump(() => listener.RoomLists.Count == 1, cloud.Update);
                Assert.Empty(listener.RoomLists[0]);
            }
        }
        finally
        {
            first.Stop();
            target.Stop();
        }
    }
}
