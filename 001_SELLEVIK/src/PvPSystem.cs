using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The arena (PvP): what the arena replies tell (the player's and an opponent's data, the stage,
/// the class list, the season's switches, the event, the missions, the battle histories and the
/// friend rooms), the PvP battle being set up (PvPInfo), and the matching of two players over the
/// socket (a SocketSystem of the PvP kind, opened at the socket server URL): a random match joins a
/// waiting player's room or opens one, a private room is opened under a pass key or joined by its
/// friend's room, and the two players tell each other who they are; each then gets its side of the
/// battle (ARENA_LOBBY) and tells it to the other, and the battle's start is both sides (the seed
/// the room's owner's, who moves first). In the battle the player whose turn it is sends the turn's
/// moves, which the other replays (turn by turn: NextTurn).
/// </summary>
public class PvPSystem : MonoBehaviour
{
	private const string RANDOM_ROOM = "random";
	private const string PRIVATE_ROOM = "private:";
	private const string KEY_PVP = "pv";
	private const string USER = "user";
	private const string BYE = "bye";
	private const string START = "start";
	private const string HISTORY = "history";
	private const string KEY_START = "st";
	private const string KEY_HISTORY = "hs";
	private const string KEY_TURN = "tn";

	/// <summary>
	/// One arena mission (normal or limited), as the mission list reply gives it, shown as a
	/// reward: {title, message, assetCategoryId, assetValue, assetNum, requiredNum, status}.
	/// </summary>
	public class ArenaMissionData : IRewardItem
	{
		public EventCompletionRewardData.RewardStatus Status { get; private set; }
		public string Title { get; private set; }
		public string Message { get; private set; }
		public int AssetCategoryId { get; private set; }
		public int AssetValue { get; private set; }
		public int AssetNum { get; private set; }
		public int RequiredAssetNum { get; private set; }
		/// <summary>
		/// How far the player is toward the mission.
		/// </summary>
		public int Progress { get; private set; }

		public string DisplayRequiredNum
		{
			get { return string.Format("{0:#,##0}/{1:#,##0}", Mathf.Min(Progress, RequiredAssetNum), RequiredAssetNum); }
		}

		public ArenaMissionData(JSONObject json, int progress)
		{
			Progress = json.GetInt("progress", progress);
			Title = json.GetString("title", string.Empty);
			Message = json.GetString("message", string.Empty);
			AssetCategoryId = json.GetInt("assetCategoryId", 0);
			AssetValue = json.GetInt("assetValue", 0);
			AssetNum = json.GetInt("assetNum", 0);
			RequiredAssetNum = json.GetInt("requiredNum", 0);
			Status = (EventCompletionRewardData.RewardStatus)json.GetInt("status", 0);
		}
	}

	private static PvPSystem instance;

	private PvPInfomation m_info = new PvPInfomation();
	private SocketSystem m_socket;
	private Action<bool> m_matchingDone;
	private bool m_isMatching;
	private bool m_isGettingSocketUrl;
	private Action<bool> m_socketUrlDone;
	private JSONObject m_myStart;
	private JSONObject m_enemyStart;
	private Dictionary<int, List<battleMultiData.MULTI_SELECT_HISTORY>> m_histories = new Dictionary<int, List<battleMultiData.MULTI_SELECT_HISTORY>>();
	private int m_turn;
	private int m_sentCount;
	private battleMultiData.MULTI_ACTION_STATE m_sentState;
	private float m_sentTime;

	public static PvPSystem Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject go = new GameObject("SINGLETON::PvPSystem");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<PvPSystem>();
			}
			return instance;
		}
	}

	/// <summary>
	/// The PvP battle being set up.
	/// </summary>
	public static PvPInfomation PvPInfo
	{
		get { return Instance.m_info; }
	}

	/// <summary>
	/// The lobby of the match being set up.
	/// </summary>
	public static PvPInfomation.LobbyInfo LobbyInfo
	{
		get { return Instance.m_info.Lobby; }
	}

	/// <summary>
	/// The matching of the arena (this system).
	/// </summary>
	public static PvPSystem PvPLobby
	{
		get { return Instance; }
	}

	/// <summary>
	/// The PvP socket (null until a matching opens it).
	/// </summary>
	public static SocketSystem Socket
	{
		get { return (instance != null) ? instance.m_socket : null; }
	}

	public static bool isSocketActive()
	{
		return Socket != null && Socket.IsConnected;
	}

	public PvPUserData PvPPlayerData { get; set; }
	public PvPUserData PvPOtherPlayerData { get; set; }
	public PvPStageData PvPStageDataObject { get; set; }
	public PvPEventData PvPEventData { get; set; }
	public int[] ClassList { get; set; }
	public int ForceInfoId { get; set; }
	public string HistoryPeriod { get; set; }
	public int RecommendMonsterId { get; set; }
	public int SeasonalId { get; set; }
	public bool IsBeta { get; set; }
	public bool IsChampionshipBeta { get; set; }
	public bool IsExchangeable { get; set; }
	public string pvpCoinExchangePopStr { get; set; }
	public List<ArenaMissionData> MissionList { get; private set; }
	public List<IRewardItem> IRewardList { get; private set; }
	public List<PvPHistory> PvPHistoryList { get; set; }
	public List<PvPEnemyHistoryDeck> PvPHistoryDeck { get; set; }
	public PvPHistoryEnemyStatus PvPHistoryStatus { get; set; }
	public List<PvPInfomation.LobbyInfo.FriendLobbyInfo> PvPFriendLobbyInfoList { get; set; }

	/// <summary>
	/// Whether the arena confirm window shows the party (with its ready button) before matching.
	/// </summary>
	public bool isShowReadyButton { get; set; }

	/// <summary>
	/// True while a match is being looked for; IsMatched once the opponent is known.
	/// </summary>
	public bool IsMatching
	{
		get { return m_isMatching; }
	}

	public bool IsMatched
	{
		get { return m_info.Lobby.EnemyState != null; }
	}

	/// <summary>
	/// True when the player opened the match's room (its seed is the battle's, and it moves first).
	/// </summary>
	public bool IsRoomOwner { get; private set; }

	/// <summary>
	/// The match's room as the arena's result names it, a number (0 out of a room).
	/// </summary>
	public int RoomNumber
	{
		get
		{
			int number;
			return (m_socket != null && int.TryParse(m_socket.RoomId, out number)) ? number : 0;
		}
	}

	private void Awake()
	{
		instance = this;
		PvPPlayerData = new PvPUserData();
		PvPOtherPlayerData = new PvPUserData();
		MissionList = new List<ArenaMissionData>();
		IRewardList = new List<IRewardItem>();
		PvPHistoryList = new List<PvPHistory>();
		PvPHistoryDeck = new List<PvPEnemyHistoryDeck>();
		PvPFriendLobbyInfoList = new List<PvPInfomation.LobbyInfo.FriendLobbyInfo>();
		HistoryPeriod = string.Empty;
		pvpCoinExchangePopStr = string.Empty;
		isShowReadyButton = true;
	}

	private void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	/// <summary>
	/// True while the arena tutorial (the NPC battle's explanation) is still to be seen.
	/// </summary>
	public bool IsExistArenaTutorial()
	{
		return !AdditionalTutorialManager.Instance.IsFlgOn(AdditionalTutorialManager.TUTORIAL_STEP.ArenaNPCBattle);
	}

	/// <summary>
	/// Looks for an opponent as joinType says; done gets whether one was found.
	/// </summary>
	public void StartMatching(PvPInfomation.JOIN_TYPE joinType, Action<bool> done)
	{
		m_matchingDone = done;
		m_isMatching = true;
		m_info.Lobby.EnemyState = null;
		m_myStart = null;
		m_enemyStart = null;
		this.OpenSocket(opened =>
		{
			if (!opened)
			{
				this.MatchingDone(false);
				return;
			}
			switch (joinType)
			{
			case PvPInfomation.JOIN_TYPE.PRIVATE_CREATE_ROOM:
				m_info.Lobby.LobbyPassKey = UnityEngine.Random.Range(1000, 10000).ToString();
				IsRoomOwner = true;
				m_socket.CreateRoom(PRIVATE_ROOM + m_info.Lobby.LobbyPassKey, this.RoomEntered);
				break;
			case PvPInfomation.JOIN_TYPE.PRIVATE_JOIN:
				this.JoinFriendRoom();
				break;
			default:
				this.JoinRandomRoom();
				break;
			}
		});
	}

	/// <summary>
	/// Stops looking for an opponent.
	/// </summary>
	public void CancelMatching()
	{
		if (m_isMatching)
		{
			this.QuitLobby(false);
			this.MatchingDone(false);
		}
	}

	/// <summary>
	/// Leaves the match's room (telling the opponent); the socket is closed unless keepSocket.
	/// </summary>
	public void QuitLobby(bool keepSocket)
	{
		if (m_socket != null)
		{
			if (!string.IsNullOrEmpty(m_socket.RoomId))
			{
				this.Send(BYE);
				m_socket.LeaveRoom();
			}
			if (!keepSocket)
			{
				m_socket.ResetSocket();
			}
		}
		m_info.Lobby.EnemyState = null;
	}

	private void JoinRandomRoom()
	{
		int me = MultiplayerBridgeCode.GetUserIDFromGame();
		m_socket.GetRoomList(rooms =>
		{
			foreach (Dictionary<string, object> room in rooms)
			{
				List<object> members = room.GetValueOrDefault("member_list") as List<object>;
				if (Convert.ToString(room.GetValueOrDefault("room_name")) == RANDOM_ROOM && members != null && members.Count == 1 && Convert.ToString(members[0]) != me.ToString())
				{
					IsRoomOwner = false;
					m_socket.JoinRoom(Convert.ToString(room.GetValueOrDefault("room_id")), this.RoomEntered);
					return;
				}
			}
			IsRoomOwner = true;
			m_socket.CreateRoom(RANDOM_ROOM, this.RoomEntered);
		});
	}

	/// <summary>
	/// Joins the private room of the friend the room info reply named (its leader's room).
	/// </summary>
	private void JoinFriendRoom()
	{
		PvPInfomation.LobbyInfo.FriendLobbyInfo friend = (PvPFriendLobbyInfoList != null && PvPFriendLobbyInfoList.Count > 0) ? PvPFriendLobbyInfoList[0] : null;
		if (friend == null)
		{
			this.MatchingDone(false);
			return;
		}
		m_socket.GetRoomList(rooms =>
		{
			foreach (Dictionary<string, object> room in rooms)
			{
				if (Convert.ToString(room.GetValueOrDefault("room_name")).StartsWith(PRIVATE_ROOM) && Convert.ToString(room.GetValueOrDefault("owner")) == friend.LeaderUserID.ToString())
				{
					m_info.Lobby.LobbyPassKey = Convert.ToString(room.GetValueOrDefault("room_name")).Substring(PRIVATE_ROOM.Length);
					IsRoomOwner = false;
					m_socket.JoinRoom(Convert.ToString(room.GetValueOrDefault("room_id")), this.RoomEntered);
					return;
				}
			}
			this.MatchingDone(false);
		});
	}

	private void RoomEntered(string roomId)
	{
		if (string.IsNullOrEmpty(roomId))
		{
			this.MatchingDone(false);
			return;
		}
		this.Send(USER);
	}

	/// <summary>
	/// A message of the match's room: the opponent tells who they are (answered once, and the
	/// player's side of the battle asked for), its side of the battle, the moves of its turn, or
	/// that it leaves.
	/// </summary>
	private void Receive(JSONObject msg)
	{
		if (msg == null || !msg.HasField(KEY_PVP))
		{
			return;
		}
		int userId = msg.GetInt("userId", 0);
		if (userId == 0 || userId == MultiplayerBridgeCode.GetUserIDFromGame())
		{
			return;
		}
		if (msg.GetString(KEY_PVP, string.Empty) == BYE)
		{
			if (m_info.Lobby.EnemyState != null && m_info.Lobby.EnemyState.PlayerID == userId)
			{
				m_info.Lobby.EnemyState = null;
			}
			return;
		}
		if (msg.GetString(KEY_PVP, string.Empty) == START)
		{
			m_enemyStart = new JSONObject(msg.GetString(KEY_START, string.Empty));
			this.TryStart();
			return;
		}
		if (msg.GetString(KEY_PVP, string.Empty) == HISTORY)
		{
			this.ReceiveHistory(msg.GetInt(KEY_TURN, 0), msg[KEY_HISTORY]);
			return;
		}
		bool isNew = m_info.Lobby.EnemyState == null;
		PvPInfomation.UserState enemy = new PvPInfomation.UserState();
		enemy.SetPlayerID(userId);
		enemy.NickName = msg.GetString("nickName", string.Empty);
		enemy.DeckNum = msg.GetInt("deckNum", 0);
		enemy.UserRank = msg.GetInt("userRank", 0);
		enemy.ArenaClassID = msg.GetInt("arenaClassId", 0);
		enemy.frameId = msg.GetInt("frameId", 0);
		enemy.TitleID = msg.GetInt("titleId", 0);
		m_info.Lobby.EnemyState = enemy;
		if (isNew)
		{
			Debug.Log("PvPSystem: matched with user " + userId + " in room " + m_socket.RoomId);
			this.Send(USER);
			APIAccessParameter param = new APIAccessParameter();
			param.m_nPvpDeckNo = DataAgent.Instance.LastUsedParty;
			param.m_nPvpUserId = userId;
			APIAgent.Instance.Access(APIAccessId.ID.ARENA_LOBBY, this, "StartSuccess", "StartFailure", param);
		}
	}

	private void StartSuccess(APIAccessCallbackArgument argument)
	{
		m_myStart = argument.m_oResult.GetActivityResponse(APIRequest.REQUEST_ID.ARENA_LOBBY);
		Dictionary<string, object> data = new Dictionary<string, object>();
		data.Add(KEY_START, m_myStart.ToString());
		this.Send(START, data);
		this.TryStart();
	}

	private void StartFailure()
	{
		this.CancelMatching();
	}

	/// <summary>
	/// Both sides of the battle are known: the battle's start is the player's side with the
	/// opponent's, and the seed of the room's owner.
	/// </summary>
	private void TryStart()
	{
		if (m_myStart == null || m_enemyStart == null || !m_isMatching)
		{
			return;
		}
		JSONObject start = new JSONObject(m_myStart.ToString());
		start.AddField("enemy", m_enemyStart);
		if (!IsRoomOwner)
		{
			start.SetField("seedId", m_enemyStart.GetInt("seedId", 0));
		}
		masterDataManager.Instance.worldQuestData.dungeonStartData = new response_PVP_START(start).CreateDungeonStartData();
		m_histories.Clear();
		m_turn = 0;
		m_sentCount = 0;
		this.MatchingDone(true);
	}

	/// <summary>
	/// The turn's moves received last (none yet: empty).
	/// </summary>
	public List<battleMultiData.MULTI_SELECT_HISTORY> GetHistory()
	{
		List<battleMultiData.MULTI_SELECT_HISTORY> history;
		return m_histories.TryGetValue(m_turn, out history) ? new List<battleMultiData.MULTI_SELECT_HISTORY>(history) : new List<battleMultiData.MULTI_SELECT_HISTORY>();
	}

	/// <summary>
	/// A new turn starts (on both sides at once): the moves of the turns before are done with.
	/// </summary>
	public void NextTurn()
	{
		m_histories.Remove(m_turn);
		m_turn++;
		m_sentCount = 0;
	}

	/// <summary>
	/// Sends the moves of the player's turn so far to the opponent: the dragged piece's place at
	/// most once a piece-send interval, every other step at once.
	/// </summary>
	public void SendHistory(List<battleMultiData.MULTI_SELECT_HISTORY> history)
	{
		battleMultiData.MULTI_ACTION_STATE last = (history.Count > 0) ? history[history.Count - 1].state : battleMultiData.MULTI_ACTION_STATE.MULTI_ACTION_STATE_END;
		SocketTimeData time = masterDataManager.Instance.userTemporary.m_SocketTimeData;
		float interval = (time != null && time.PvP != null) ? time.PvP.PieceSendSec : 0f;
		if (history.Count == m_sentCount && last == m_sentState && Time.realtimeSinceStartup - m_sentTime < interval)
		{
			return;
		}
		m_sentCount = history.Count;
		m_sentState = last;
		m_sentTime = Time.realtimeSinceStartup;
		List<object> steps = new List<object>();
		foreach (battleMultiData.MULTI_SELECT_HISTORY step in history)
		{
			steps.Add(new List<object> { (int)step.state, step.pieceX, step.pieceY, step.piecePositionX, step.piecePositionY });
		}
		Dictionary<string, object> data = new Dictionary<string, object>();
		data.Add(KEY_HISTORY, steps);
		data.Add(KEY_TURN, m_turn);
		this.Send(HISTORY, data);
	}

	private void ReceiveHistory(int turn, JSONObject steps)
	{
		if (turn < m_turn)
		{
			return;
		}
		List<battleMultiData.MULTI_SELECT_HISTORY> history = new List<battleMultiData.MULTI_SELECT_HISTORY>();
		for (int i = 0; steps != null && steps.list != null && i < steps.list.Count; i++)
		{
			JSONObject step = steps.list[i];
			battleMultiData.MULTI_SELECT_HISTORY entry = new battleMultiData.MULTI_SELECT_HISTORY();
			entry.state = (battleMultiData.MULTI_ACTION_STATE)(int)step[0].n;
			entry.pieceX = (int)step[1].n;
			entry.pieceY = (int)step[2].n;
			entry.piecePositionX = (float)step[3].n;
			entry.piecePositionY = (float)step[4].n;
			history.Add(entry);
		}
		m_histories[turn] = history;
	}

	private void Send(string what, Dictionary<string, object> extra = null)
	{
		if (m_socket == null)
		{
			return;
		}
		userData user = masterDataManager.Instance.userDataInfo;
		Dictionary<string, object> data = (extra != null) ? new Dictionary<string, object>(extra) : new Dictionary<string, object>();
		data.Add(KEY_PVP, what);
		data.Add("userId", user.UserId);
		data.Add("nickName", user.Name);
		data.Add("deckNum", DataAgent.Instance.LastUsedParty);
		data.Add("userRank", user.Lv);
		data.Add("arenaClassId", user.ClassId);
		data.Add("frameId", user.FrameId);
		data.Add("titleId", user.TitleId);
		Message message = new Message(SendCategory.VIA_SERVER, KEY_PVP, data, user.UserId, SOCKET_INDEX_TYPE.FOR_PVP);
		m_socket.AddMessage(message.GetString());
	}

	private void MatchingDone(bool matched)
	{
		m_isMatching = false;
		Action<bool> done = m_matchingDone;
		m_matchingDone = null;
		if (done != null)
		{
			done(matched);
		}
	}

	/// <summary>
	/// Opens the PvP socket (getting the socket server's address first when it is not known).
	/// </summary>
	private void OpenSocket(Action<bool> done)
	{
		if (m_socket != null && m_socket.IsConnected)
		{
			done(true);
			return;
		}
		string url = masterDataManager.Instance.userTemporary.m_sSocketUrl;
		if (string.IsNullOrEmpty(url))
		{
			if (m_isGettingSocketUrl)
			{
				done(false);
				return;
			}
			m_isGettingSocketUrl = true;
			m_socketUrlDone = ok =>
			{
				m_isGettingSocketUrl = false;
				if (ok && !string.IsNullOrEmpty(masterDataManager.Instance.userTemporary.m_sSocketUrl))
				{
					this.OpenSocket(done);
				}
				else
				{
					done(false);
				}
			};
			APIAgent.Instance.Access(APIAccessId.ID.SYSTEM_GET_SOKET_SERVER_URL, this, "GetSocketUrlSuccess", "GetSocketUrlFail");
			return;
		}
		if (m_socket == null)
		{
			m_socket = base.gameObject.AddComponent<SocketSystem>();
			m_socket.addReceiveAction(this.Receive);
		}
		response_GET_SOKET_SERVER_URL.TimeSettingPvP time = (masterDataManager.Instance.userTemporary.m_SocketTimeData != null) ? masterDataManager.Instance.userTemporary.m_SocketTimeData.PvP : null;
		if (time != null)
		{
			m_socket.SetTimeInsterval(time.PieceSendSec, time.GuestKeepAliveSec, time.TimeOutSec);
		}
		m_socket.playerID = MultiplayerBridgeCode.GetUserIDFromGame();
		m_socket.SetSocketIOConnection(base.gameObject, () =>
		{
			m_socket.addCheckResponse();
			done(true);
		}, () => done(false), url, time == null || time.UseMessagePack, SOCKET_INDEX_TYPE.FOR_PVP);
	}

	private void GetSocketUrlSuccess()
	{
		this.SocketUrlDone(true);
	}

	private void GetSocketUrlFail()
	{
		this.SocketUrlDone(false);
	}

	private void SocketUrlDone(bool ok)
	{
		Action<bool> callback = m_socketUrlDone;
		m_socketUrlDone = null;
		if (callback != null)
		{
			callback(ok);
		}
	}
}
