using System;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;
using Valvador.Common.Exception;
using Valvador.MessagePack;
using Valvador.Vrmp;

/// <summary>
/// The multiplayer socket: one link to the socket server (the VRMP server whose address the socket
/// server URL reply names) through the network SDK's NpVrmp, logged in as playerID. Messages
/// (Message.GetByte / GetString, or MultiplayerSocketMessage text) are sent one per PieceSendSec to
/// the users their content's "to" names, or to everyone in the room the socket is in; each message
/// received is handed to the receive actions as its content's "msg". While nothing is sent, a keep-
/// alive goes out every keep-alive interval; when nothing arrives for the time-out, or the link
/// drops, the dead callback runs.
/// </summary>
public class SocketSystem : MonoBehaviour, INpVrmpPeer
{
	/// <summary>
	/// The VRMP command the socket's messages travel under.
	/// </summary>
	private const string MESSAGE_COMMAND = "9500";
	private const string CHECK_COMMAND = "socketcheck";
	private const string CREATE_ROOM_COMMAND = "9100";
	private const string JOIN_ROOM_COMMAND = "9102";
	private const string LEAVE_ROOM_COMMAND = "9105";
	private const string ROOM_LIST_COMMAND = "9103";
	private const string ROOM_ALL = "ROOM_ALL";
	private const string KEEP_ALIVE_KEY = "ka";

	public int playerID;

	private NpVrmp m_vrmp;
	private bool m_connected;
	private bool m_useMessagePack = true;
	private SOCKET_INDEX_TYPE m_indexType = SOCKET_INDEX_TYPE.NONE;
	private Action m_connectSuccess;
	private Action m_connectFailure;
	private Action m_deadCallback;
	private List<Action<JSONObject>> m_receiveActions = new List<Action<JSONObject>>();
	private Queue<object> m_sendQueue = new Queue<object>();
	private Action<string> m_roomCallback;
	private Action<List<Dictionary<string, object>>> m_roomListCallback;

	private float m_pieceSendSec;
	private float m_keepAliveSec = 5f;
	private float m_timeOutSec = 30f;
	private float m_lastSendTime;
	private float m_lastReceiveTime;
	private bool m_waitCheck;

	/// <summary>
	/// The room the socket is in (its messages without "to" go to everyone in it).
	/// </summary>
	public string RoomId { get; private set; }

	public bool IsConnected
	{
		get { return m_vrmp != null && m_connected; }
	}

	/// <summary>
	/// The least time between two messages, the keep-alive interval and the time without any
	/// message after which the link counts as dead (0 or less keeps the value before).
	/// </summary>
	public void SetTimeInsterval(float pieceSendSec, float keepAliveSec, float timeOutSec)
	{
		m_pieceSendSec = Mathf.Max(0f, pieceSendSec);
		if (keepAliveSec > 0f)
		{
			m_keepAliveSec = keepAliveSec;
		}
		if (timeOutSec > 0f)
		{
			m_timeOutSec = timeOutSec;
		}
	}

	/// <summary>
	/// Connects to the socket server at url (host:port/?projectid=...) as playerID; success runs
	/// once the link is up, failure when it can't be made.
	/// </summary>
	public void SetSocketIOConnection(GameObject owner, Action success, Action failure, string url, bool useMessagePack, SOCKET_INDEX_TYPE indexType)
	{
		this.ResetSocket();
		m_connectSuccess = success;
		m_connectFailure = failure;
		m_useMessagePack = useMessagePack;
		m_indexType = indexType;
		if (string.IsNullOrEmpty(url) || playerID <= 0)
		{
			this.ConnectFailed();
			return;
		}
		string me = ((url.IndexOf('?') < 0) ? "/?me=" : "&me=") + playerID;
		m_vrmp = new NpVrmp(this);
		m_vrmp.Connect(url + me, NpVrmpUserIdType.Uint);
		m_lastReceiveTime = Time.realtimeSinceStartup;
	}

	/// <summary>
	/// Asks the server to answer once, which confirms that the link carries messages both ways;
	/// queued messages wait for the answer.
	/// </summary>
	public void addCheckResponse()
	{
		if (m_vrmp == null)
		{
			return;
		}
		Dictionary<string, object> check = new Dictionary<string, object>();
		check.Add("userId", playerID);
		check.Add("index", (int)m_indexType);
		m_waitCheck = true;
		m_vrmp.Request(CHECK_COMMAND, check);
	}

	/// <summary>
	/// Makes a room (named name) and enters it; callback gets its id (null when it fails).
	/// </summary>
	public void CreateRoom(string name, Action<string> callback)
	{
		if (!this.IsConnected)
		{
			if (callback != null)
			{
				callback(null);
			}
			return;
		}
		m_roomCallback = callback;
		Dictionary<string, object> content = new Dictionary<string, object>();
		content.Add("room_name", name);
		content.Add("room_type", (int)m_indexType);
		content.Add("user_id", (uint)playerID);
		m_vrmp.Request(CREATE_ROOM_COMMAND, content);
	}

	/// <summary>
	/// Enters the room roomId; callback gets its id (null when it fails).
	/// </summary>
	public void JoinRoom(string roomId, Action<string> callback)
	{
		if (!this.IsConnected)
		{
			if (callback != null)
			{
				callback(null);
			}
			return;
		}
		m_roomCallback = callback;
		Dictionary<string, object> content = new Dictionary<string, object>();
		content.Add("room_id", roomId);
		content.Add("user_id", (uint)playerID);
		m_vrmp.Request(JOIN_ROOM_COMMAND, content);
	}

	/// <summary>
	/// Lists the rooms of the socket's kind (its index type); callback gets each room's data
	/// (room_id, room_name, owner, member_list), an empty list when it fails.
	/// </summary>
	public void GetRoomList(Action<List<Dictionary<string, object>>> callback)
	{
		if (!this.IsConnected)
		{
			if (callback != null)
			{
				callback(new List<Dictionary<string, object>>());
			}
			return;
		}
		m_roomListCallback = callback;
		Dictionary<string, object> content = new Dictionary<string, object>();
		content.Add("room_type", ((int)m_indexType).ToString());
		content.Add("page", 1);
		content.Add("limit", 0);
		m_vrmp.Request(ROOM_LIST_COMMAND, content);
	}

	/// <summary>
	/// Leaves the room; what is queued for it (a goodbye) goes first.
	/// </summary>
	public void LeaveRoom()
	{
		if (this.IsConnected && !string.IsNullOrEmpty(this.RoomId))
		{
			while (m_sendQueue.Count > 0)
			{
				this.Send(m_sendQueue.Dequeue());
			}
			Dictionary<string, object> content = new Dictionary<string, object>();
			content.Add("room_id", this.RoomId);
			content.Add("user_id", (uint)playerID);
			m_vrmp.Request(LEAVE_ROOM_COMMAND, content);
		}
		this.RoomId = null;
	}

	/// <summary>
	/// Closes the link (the requests made go out first) and forgets everything queued; the callbacks
	/// stay registered.
	/// </summary>
	public void ResetSocket()
	{
		m_sendQueue.Clear();
		m_waitCheck = false;
		m_connected = false;
		this.RoomId = null;
		if (m_vrmp != null)
		{
			NpVrmp vrmp = m_vrmp;
			m_vrmp = null;
			if (vrmp.Active)
			{
				vrmp.Update();
				vrmp.Disconnect();
			}
			vrmp.Dispose();
		}
	}

	public void RegisterDeadCallback(Action callback)
	{
		m_deadCallback = callback;
	}

	/// <summary>
	/// Adds an action that gets each message received (its content's "msg").
	/// </summary>
	public void addReceiveAction(Action<JSONObject> action)
	{
		if (action != null)
		{
			m_receiveActions.Add(action);
		}
	}

	public void removeReceiveAction(Action<JSONObject> action)
	{
		m_receiveActions.Remove(action);
	}

	public void AddMessage(byte[] message)
	{
		if (message != null)
		{
			m_sendQueue.Enqueue(message);
		}
	}

	public void AddMessage(string message)
	{
		if (!string.IsNullOrEmpty(message))
		{
			m_sendQueue.Enqueue(message);
		}
	}

	public void OnConnect()
	{
		m_connected = true;
		m_lastReceiveTime = Time.realtimeSinceStartup;
		m_lastSendTime = Time.realtimeSinceStartup;
		Action success = m_connectSuccess;
		m_connectSuccess = null;
		m_connectFailure = null;
		if (success != null)
		{
			success();
		}
	}

	public void OnDisconnect(NpException exception)
	{
		bool wasConnected = m_connected;
		m_connected = false;
		if (!wasConnected && m_connectFailure != null)
		{
			this.ConnectFailed();
			return;
		}
		if (wasConnected)
		{
			Debug.LogWarning("SocketSystem: disconnected " + ((exception != null) ? exception.Message : string.Empty));
			this.Dead();
		}
	}

	private void ConnectFailed()
	{
		Action failure = m_connectFailure;
		m_connectSuccess = null;
		m_connectFailure = null;
		if (failure != null)
		{
			failure();
		}
	}

	private void Dead()
	{
		if (m_deadCallback != null)
		{
			m_deadCallback();
		}
	}

	private void Update()
	{
		if (m_vrmp == null)
		{
			return;
		}
		m_vrmp.Update();
		if (m_vrmp == null)
		{
			return;
		}
		NpVrmpResponse[] responses;
		if (m_vrmp.Response(out responses) > 0)
		{
			foreach (NpVrmpResponse response in responses)
			{
				this.Receive(response);
			}
		}
		if (!this.IsConnected)
		{
			return;
		}
		float now = Time.realtimeSinceStartup;
		if (m_waitCheck)
		{
			// Nothing is sent until the server has answered the first check.
		}
		else if (m_sendQueue.Count > 0 && now - m_lastSendTime >= m_pieceSendSec)
		{
			this.Send(m_sendQueue.Dequeue());
			m_lastSendTime = now;
		}
		else if (m_sendQueue.Count == 0 && now - m_lastSendTime >= m_keepAliveSec)
		{
			Message keepAlive = new Message(SendCategory.SEND_ONCE, KEEP_ALIVE_KEY, null, playerID, m_indexType);
			keepAlive.socketAddToList(playerID.ToString());
			keepAlive.socketAddDataList(KEEP_ALIVE_KEY, 1);
			this.Send(m_useMessagePack ? (object)keepAlive.GetByte() : keepAlive.GetString());
			m_lastSendTime = now;
		}
		if (now - m_lastReceiveTime > m_timeOutSec)
		{
			Debug.LogWarning("SocketSystem: nothing received for " + m_timeOutSec + " s");
			m_lastReceiveTime = now;
			this.Dead();
		}
	}

	private void Send(object message)
	{
		List<object> to = new List<object>();
		JSONObject content = ToJson(message)["content"];
		JSONObject targets = (content != null) ? content["to"] : null;
		if (targets != null && targets.list != null)
		{
			foreach (JSONObject target in targets.list)
			{
				uint id;
				if (uint.TryParse((target.type == JSONObject.Type.STRING) ? target.str : target.ToString(), out id))
				{
					to.Add(id);
				}
			}
		}
		if (to.Count == 0)
		{
			to.Add(ROOM_ALL);
		}
		Dictionary<string, object> body = new Dictionary<string, object>();
		body.Add("roomId", this.RoomId ?? string.Empty);
		body.Add("to", to);
		body.Add("msg", new List<object> { message });
		m_vrmp.Request(MESSAGE_COMMAND, body, "send", "direct");
	}

	private void Receive(NpVrmpResponse response)
	{
		m_lastReceiveTime = Time.realtimeSinceStartup;
		string command = response.Command ?? string.Empty;
		bool isRoomCommand = command.EndsWith(CREATE_ROOM_COMMAND) || command.EndsWith(JOIN_ROOM_COMMAND);
		if (response.ResultCode != null && response.ResultCode != "0")
		{
			Debug.LogWarning("SocketSystem: " + command + " answered " + response.ResultCode);
			if (isRoomCommand)
			{
				this.RoomDone(null);
			}
			else if (command.EndsWith(ROOM_LIST_COMMAND))
			{
				this.RoomListDone(new List<Dictionary<string, object>>());
			}
			return;
		}
		if (command.EndsWith(ROOM_LIST_COMMAND))
		{
			List<Dictionary<string, object>> rooms = new List<Dictionary<string, object>>();
			Dictionary<string, object> listBody = response.Body as Dictionary<string, object>;
			List<object> roomList = (listBody != null) ? listBody.GetValueOrDefault("room_list") as List<object> : null;
			if (roomList != null)
			{
				foreach (object room in roomList)
				{
					Dictionary<string, object> roomData = room as Dictionary<string, object>;
					if (roomData != null)
					{
						rooms.Add(roomData);
					}
				}
			}
			this.RoomListDone(rooms);
			return;
		}
		if (command.EndsWith(CHECK_COMMAND))
		{
			m_waitCheck = false;
			return;
		}
		if (isRoomCommand)
		{
			Dictionary<string, object> room = response.Body as Dictionary<string, object>;
			object member = (room != null) ? room.GetValueOrDefault("member_joined") : null;
			if (room != null && Convert.ToString(member) == playerID.ToString())
			{
				this.RoomId = Convert.ToString(room.GetValueOrDefault("room_id"));
				this.RoomDone(this.RoomId);
			}
			return;
		}
		if (!command.EndsWith(MESSAGE_COMMAND))
		{
			return;
		}
		JSONObject json = ToJson(response.Body);
		JSONObject msg = (json["content"] != null) ? json["content"]["msg"] : null;
		if (msg == null || msg.IsNull || (msg.Count == 1 && msg.HasField(KEEP_ALIVE_KEY)))
		{
			return;
		}
		foreach (Action<JSONObject> action in m_receiveActions.ToArray())
		{
			action(msg);
		}
	}

	private void RoomListDone(List<Dictionary<string, object>> rooms)
	{
		Action<List<Dictionary<string, object>>> callback = m_roomListCallback;
		m_roomListCallback = null;
		if (callback != null)
		{
			callback(rooms);
		}
	}

	private void RoomDone(string roomId)
	{
		Action<string> callback = m_roomCallback;
		m_roomCallback = null;
		if (callback != null)
		{
			callback(roomId);
		}
	}

	/// <summary>
	/// A message (its MessagePack bytes or its JSON text) as JSON.
	/// </summary>
	private static JSONObject ToJson(object message)
	{
		byte[] bytes = message as byte[];
		if (bytes != null)
		{
			try
			{
				return new JSONObject(Json.Serialize(new NpMessagePack().Unpack<Dictionary<string, object>>(bytes)));
			}
			catch (Exception e)
			{
				Debug.LogWarning("SocketSystem: unreadable message " + e.Message);
				return new JSONObject();
			}
		}
		return new JSONObject(message as string);
	}

	private void OnDestroy()
	{
		this.ResetSocket();
	}

	private void OnApplicationPause(bool pauseStatus)
	{
		if (m_vrmp == null)
		{
			return;
		}
		if (pauseStatus)
		{
			m_vrmp.Suspend();
		}
		else
		{
			m_vrmp.Resume();
		}
	}
}
