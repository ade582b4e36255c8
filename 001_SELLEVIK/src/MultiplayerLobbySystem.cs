using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The lobby of a multiplayer quest (MultiplayerSystem.Lobby): the party and room settings the
/// player chose, the room on the socket server the players meet in (made by CreateLobby, listed by
/// GetLobbyList, entered by JoinLobby), and who is in it. Players in the room greet each other with
/// their names and the lobby's chat room (the host makes it) over the socket, and the host tells
/// them when the game starts; the windows of the lobby's setup register how they are closed.
/// </summary>
public class MultiplayerLobbySystem
{
	/// <summary>
	/// How a room was opened to others.
	/// </summary>
	public enum ROOM_TYPE
	{
		PUBLIC,
		GUILD,
		PRIVATE,
		SNS,
	}

	private const string KEY_LOBBY = "lb";
	private const string KEY_USER = "id";
	private const string KEY_NAME = "nm";
	private const string KEY_CHAT_ROOM = "cr";
	private const string HELLO = "hello";
	private const string BYE = "bye";
	private const string START = "start";
	private const string KEY_START = "st";
	private const int ROOM_DETAIL_COUNT = 4;

	private MultiplayerSystem m_system;
	private int m_deckNum;
	private int[] m_roomDetail = new int[ROOM_DETAIL_COUNT];
	private List<Action> m_closeCallbacks = new List<Action>();
	private Action m_refillStaminaClose;
	private Action<string, string> m_failure;
	private string m_lobbyId;
	private Dictionary<int, string> m_members = new Dictionary<int, string>();

	public MultiplayerLobbySystem(MultiplayerSystem system)
	{
		m_system = system;
	}

	public bool IsPublicRoom { get; set; }

	public bool IsPrivateRoom { get; set; }

	public bool IsGuildRoom { get; set; }

	public bool IsLINERoom { get; set; }

	/// <summary>
	/// A room only those the LINE message reached can join.
	/// </summary>
	public bool IsLINEOnlyRoom { get; set; }

	/// <summary>
	/// Whether the lobby list shows only rooms of the same stage.
	/// </summary>
	public bool GetLobbyListSameStage { get; set; }

	/// <summary>
	/// The stage of the lobby.
	/// </summary>
	public int DungeonId { get; private set; }

	/// <summary>
	/// True once the host has started the game of the lobby (and its start has come).
	/// </summary>
	public bool IsGameStarted { get; private set; }

	/// <summary>
	/// The user who made the lobby (its room's owner).
	/// </summary>
	public int HostUserId { get; private set; }

	/// <summary>
	/// The users in the lobby (the player too) and their names.
	/// </summary>
	public Dictionary<int, string> Members
	{
		get { return m_members; }
	}

	public int GetDeckNum()
	{
		return m_deckNum;
	}

	public void SetDeckNum(int deckNum)
	{
		m_deckNum = deckNum;
	}

	/// <summary>
	/// One of the room's details (its label and the like), shown to those looking for rooms.
	/// </summary>
	public void SetRoomDetail(int index, int value)
	{
		if (index >= 0 && index < m_roomDetail.Length)
		{
			m_roomDetail[index] = value;
		}
	}

	public void ResetRoomDetail()
	{
		m_roomDetail = new int[ROOM_DETAIL_COUNT];
	}

	public string GetLobbyID()
	{
		return m_lobbyId;
	}

	/// <summary>
	/// Registers how a window of the lobby's setup is closed (CloseSettingWindow closes them).
	/// </summary>
	public void AddCloseCallBack(Action close)
	{
		if (close != null)
		{
			m_closeCallbacks.Add(close);
		}
	}

	public void RegisterRefillStaminaClose(Action close)
	{
		m_refillStaminaClose = close;
	}

	/// <summary>
	/// Registers how the lobby's window is told that the lobby ended before its game (the host's
	/// start failed, or the host left): a title and a message.
	/// </summary>
	public void RegisterFailure(Action<string, string> failure)
	{
		m_failure = failure;
	}

	/// <summary>
	/// Closes the windows of the lobby's setup.
	/// </summary>
	public void CloseSettingWindow()
	{
		List<Action> callbacks = new List<Action>(m_closeCallbacks);
		m_closeCallbacks.Clear();
		foreach (Action close in callbacks)
		{
			close();
		}
	}

	/// <summary>
	/// Closes every popup the lobby opened: the setup windows and the stamina refill.
	/// </summary>
	public void CloseLobbyPopUps()
	{
		this.CloseSettingWindow();
		Action refill = m_refillStaminaClose;
		m_refillStaminaClose = null;
		if (refill != null)
		{
			refill();
		}
	}

	/// <summary>
	/// Opens a lobby of the stage as its host: opens the socket, makes the room and enters it.
	/// success gets the lobby's id; failure a title and a message.
	/// </summary>
	public void CreateLobby(int dungeonId, int deckNum, Action<string> success, Action<string, string> failure)
	{
		DungeonId = dungeonId;
		m_deckNum = deckNum;
		m_members.Clear();
		IsGameStarted = false;
		m_system.State = MultiplayerSystem.MultiplayerState.LOBBY;
		m_system.OpenSocket(opened =>
		{
			if (!opened)
			{
				this.Fail(failure);
				return;
			}
			m_system.Socket.CreateRoom(this.RoomName(), roomId =>
			{
				if (string.IsNullOrEmpty(roomId))
				{
					this.Fail(failure);
					return;
				}
				m_lobbyId = roomId;
				int me = MultiplayerBridgeCode.GetUserIDFromGame();
				HostUserId = me;
				m_members[me] = masterDataManager.Instance.userDataInfo.Name;
				Singleton<ChatManager>.Instance.JoinMultiRoom(null);
				this.Send(HELLO);
				if (success != null)
				{
					success(roomId);
				}
			});
		});
	}

	/// <summary>
	/// Lists the lobbies open to join: the socket server's rooms that CreateLobby named and someone
	/// is in (of the lobby's stage alone when GetLobbyListSameStage); callback gets each one's room data (room_id,
	/// room_name, owner, member_list), none when the socket can't be opened.
	/// </summary>
	public void GetLobbyList(Action<List<Dictionary<string, object>>> callback)
	{
		m_system.OpenSocket(opened =>
		{
			if (!opened)
			{
				callback(new List<Dictionary<string, object>>());
				return;
			}
			m_system.Socket.GetRoomList(rooms =>
			{
				List<Dictionary<string, object>> lobbies = new List<Dictionary<string, object>>();
				foreach (Dictionary<string, object> room in rooms)
				{
					int stage = StageOf(room);
					List<object> members = room.GetValueOrDefault("member_list") as List<object>;
					if (stage > 0 && members != null && members.Count > 0 && (!GetLobbyListSameStage || stage == DungeonId))
					{
						lobbies.Add(room);
					}
				}
				callback(lobbies);
			});
		});
	}

	/// <summary>
	/// Enters a lobby that GetLobbyList listed, as a guest with the party deckNum: its stage is the
	/// lobby's. success gets the lobby's id; failure a title and a message.
	/// </summary>
	public void JoinLobby(Dictionary<string, object> room, int deckNum, Action<string> success, Action<string, string> failure)
	{
		DungeonId = StageOf(room);
		m_deckNum = deckNum;
		m_members.Clear();
		IsGameStarted = false;
		m_system.State = MultiplayerSystem.MultiplayerState.LOBBY;
		m_system.OpenSocket(opened =>
		{
			if (!opened)
			{
				this.Fail(failure);
				return;
			}
			m_system.Socket.JoinRoom(Convert.ToString(room.GetValueOrDefault("room_id")), roomId =>
			{
				if (string.IsNullOrEmpty(roomId))
				{
					this.Fail(failure);
					return;
				}
				m_lobbyId = roomId;
				HostUserId = Convert.ToInt32(room.GetValueOrDefault("owner"));
				m_members[MultiplayerBridgeCode.GetUserIDFromGame()] = masterDataManager.Instance.userDataInfo.Name;
				Debug.Log("MultiplayerLobbySystem: joined lobby " + roomId + " of stage " + DungeonId);
				this.Send(HELLO);
				if (success != null)
				{
					success(roomId);
				}
			});
		});
	}

	/// <summary>
	/// Enters the lobby's room again (its socket was reset, MultiplayerSystem.ResetGameSocket) and
	/// greets the others; failure gets a title and a message.
	/// </summary>
	public void Reenter(Action<string, string> failure)
	{
		string lobbyId = m_lobbyId;
		m_system.State = MultiplayerSystem.MultiplayerState.LOBBY;
		m_system.OpenSocket(opened =>
		{
			if (!opened)
			{
				this.Fail(failure);
				return;
			}
			m_system.Socket.JoinRoom(lobbyId, roomId =>
			{
				if (string.IsNullOrEmpty(roomId))
				{
					this.Fail(failure);
					return;
				}
				this.Send(HELLO);
			});
		});
	}

	/// <summary>
	/// The host starts the lobby's game: the stage is started with the host's party
	/// (WORLD_DUNGEON_START), and its start, with the battle's seed, is the game's start for all:
	/// the others are told it (MultiplayerSystem's start reply, GameStartDone).
	/// </summary>
	public void StartGame()
	{
		APIAccessParameter param = new APIAccessParameter();
		param.m_nWorldDungeonIdForStart = DungeonId;
		param.m_nWorldDeckNoForStart = m_deckNum + 1;
		APIAgent.Instance.Access(APIAccessId.ID.WORLD_DUNGEON_START, m_system, "OnGameStartSuccess", "OnGameStartFailure", param);
	}

	/// <summary>
	/// The host's start failed: the lobby ends, as it does when it can't be entered.
	/// </summary>
	internal void GameStartFailed()
	{
		this.Fail(m_failure);
	}

	/// <summary>
	/// The host's start reply came: the multiplayer start ({seedId, worldStartInfo}) is taken and
	/// sent to the others.
	/// </summary>
	internal void GameStartDone(JSONObject reply)
	{
		JSONObject start = new JSONObject(JSONObject.Type.OBJECT);
		start.AddField("seedId", reply.GetInt("seedId", 0));
		start.AddField("worldStartInfo", reply);
		this.TakeStart(start);
		this.Send(START, start.ToString());
	}

	// The game's start for this player: the quest's start data, and whether a guest may go on
	// alone.
	private void TakeStart(JSONObject start)
	{
		response_WORLD_START_MULTI_DUNGEON response = new response_WORLD_START_MULTI_DUNGEON(start);
		masterDataManager.Instance.worldQuestData.dungeonStartData = response.CreateDungeonStartData();
		m_system.EnableGuestSingleMode = response.isEnableGuestSingle;
		m_system.NeedSomeoneGuestSingle = response.isGuestSingleRequire;
		IsGameStarted = true;
	}

	/// <summary>
	/// True when the user is one of the player's brothers.
	/// </summary>
	public bool IsMyBrother(int userId)
	{
		return Singleton<BrotherManager>.Instance.IsBrother(userId);
	}

	/// <summary>
	/// True when one of the others in the lobby is one of the player's brothers.
	/// </summary>
	public bool HasMyBrother()
	{
		int me = MultiplayerBridgeCode.GetUserIDFromGame();
		foreach (int userId in m_members.Keys)
		{
			if (userId != me && this.IsMyBrother(userId))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Leaves the lobby's room (saying so to the others).
	/// </summary>
	public void Leave()
	{
		if (m_system.Socket != null && !string.IsNullOrEmpty(m_lobbyId))
		{
			this.Send(BYE);
			m_system.Socket.LeaveRoom();
			Debug.Log("MultiplayerLobbySystem: left lobby " + m_lobbyId);
		}
		m_lobbyId = null;
		m_failure = null;
		m_members.Clear();
		IsGameStarted = false;
	}

	/// <summary>
	/// Forgets the lobby's settings.
	/// </summary>
	public void Reset()
	{
		IsPublicRoom = false;
		IsPrivateRoom = false;
		IsGuildRoom = false;
		IsLINERoom = false;
		IsLINEOnlyRoom = false;
		this.ResetRoomDetail();
		DungeonId = 0;
	}

	/// <summary>
	/// A lobby message from the socket: someone came in (greeted back) or left (the host before the
	/// game's start: the lobby ends).
	/// </summary>
	internal void Receive(JSONObject msg)
	{
		if (msg == null || !msg.HasField(KEY_LOBBY))
		{
			return;
		}
		int userId = msg.GetInt(KEY_USER, 0);
		if (userId == 0 || userId == MultiplayerBridgeCode.GetUserIDFromGame())
		{
			return;
		}
		if (msg.GetString(KEY_LOBBY, string.Empty) == BYE)
		{
			m_members.Remove(userId);
			Debug.Log("MultiplayerLobbySystem: user " + userId + " left lobby " + m_lobbyId);
			if (userId == HostUserId && !IsGameStarted)
			{
				this.Fail(m_failure);
			}
			return;
		}
		if (msg.GetString(KEY_LOBBY, string.Empty) == START)
		{
			this.TakeStart(new JSONObject(msg.GetString(KEY_START, string.Empty)));
			return;
		}
		string chatRoom = msg.GetString(KEY_CHAT_ROOM, string.Empty);
		if (!string.IsNullOrEmpty(chatRoom) && string.IsNullOrEmpty(Singleton<ChatManager>.Instance.MultiRoomId))
		{
			Singleton<ChatManager>.Instance.JoinMultiRoom(chatRoom);
		}
		bool isNew = !m_members.ContainsKey(userId);
		m_members[userId] = msg.GetString(KEY_NAME, string.Empty);
		if (isNew)
		{
			Debug.Log("MultiplayerLobbySystem: user " + userId + " is in lobby " + m_lobbyId);
			this.Send(HELLO);
		}
	}

	private void Send(string what, string start = null)
	{
		int me = MultiplayerBridgeCode.GetUserIDFromGame();
		Dictionary<string, object> data = new Dictionary<string, object>();
		data.Add(KEY_LOBBY, what);
		if (start != null)
		{
			data.Add(KEY_START, start);
		}
		data.Add(KEY_USER, me);
		data.Add(KEY_NAME, masterDataManager.Instance.userDataInfo.Name);
		data.Add(KEY_CHAT_ROOM, Singleton<ChatManager>.Instance.MultiRoomId ?? string.Empty);
		Message message = new Message(SendCategory.VIA_SERVER, KEY_LOBBY, data, me, SOCKET_INDEX_TYPE.FOR_MULTI);
		m_system.Socket.AddMessage(message.GetString());
	}

	// The room's name tells those looking for rooms its stage, kind and details.
	private string RoomName()
	{
		ROOM_TYPE type = IsGuildRoom ? ROOM_TYPE.GUILD : (IsLINERoom ? ROOM_TYPE.SNS : (IsPrivateRoom ? ROOM_TYPE.PRIVATE : ROOM_TYPE.PUBLIC));
		return DungeonId + ":" + (int)type + ":" + string.Join(",", Array.ConvertAll(m_roomDetail, d => d.ToString()));
	}

	// The stage a room's name tells (0: no lobby's room).
	private static int StageOf(Dictionary<string, object> room)
	{
		string[] name = Convert.ToString(room.GetValueOrDefault("room_name")).Split(':');
		int stage;
		return (name.Length == 3 && int.TryParse(name[0], out stage)) ? stage : 0;
	}

	private void Fail(Action<string, string> failure)
	{
		m_system.State = MultiplayerSystem.MultiplayerState.NOT_IN_USE;
		if (failure != null)
		{
			failure(UIManager.LocalizeTitleKey("ERROR_DISCONNECT_SOCKET_SERVER"), UIManager.LocalizeKey("ERROR_DISCONNECT_SOCKET_SERVER"));
		}
	}
}
