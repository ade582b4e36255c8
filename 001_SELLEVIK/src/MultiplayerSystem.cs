using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The multiplayer (co-op quest) system: its lobby (Lobby) and game (Game), the socket they talk
/// over (a SocketSystem on this object, opened at the address of the socket server URL reply,
/// userTemporary.m_sSocketUrl, which it asks the API for when it has none), the player's location
/// for the lobbies that need one, and the trouble reports on the other players of the last game.
/// </summary>
public class MultiplayerSystem : MonoBehaviour
{
	public enum MultiplayerState
	{
		NOT_IN_USE,
		LOBBY,
		GAME,
	}

	public enum MULTI_GPS_MODE
	{
		MODE_NORMAL,
		MODE_FORCE,
	}

	public enum MULTI_GPS_STATE
	{
		NONE,
		GET_LOCATION_SUCCESS,
		GET_LOCATION_FAIL,
		USER_DEVICE_DISABLE,
	}

	/// <summary>
	/// What a player did in the last game, for the trouble report on them.
	/// </summary>
	public class ReportUserInfo
	{
		public int UserID;
		public int stageID;
		public string RoomID;
		public int GrossOperateTurn;
		public int GrossOperatePieceNum;
		public int NoOperateTurn;
		public int PoisonDeleteNum;
		public int ConfusionDeleteNum;
		/// <summary>
		/// Damage dealt to each kind of irregular core (CORE_IRREGULAR_TYPE).
		/// </summary>
		public Dictionary<int, int> CoreDamage = new Dictionary<int, int>();

		public ReportUserInfo(int userId, int stageId, string roomId)
		{
			UserID = userId;
			stageID = stageId;
			RoomID = roomId;
		}
	}

	private static MultiplayerSystem instance;

	/// <summary>
	/// Whether the multiplayer tutorial is done (set before a quest is started).
	/// </summary>
	public static bool isFinishedTutorial;

	private MultiplayerLobbySystem m_lobby;
	private MultiplayerGameSystem m_game;
	private SocketSystem m_socket;
	private Action m_getFailureCallback;
	private Action m_gpsUpdateCallback;
	private bool m_isGettingSocketUrl;
	private bool m_hasLocationCache;
	private List<Action<bool>> m_socketUrlWaiters = new List<Action<bool>>();

	public static MultiplayerSystem Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject go = new GameObject("SINGLETON::MultiplayerSystem");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<MultiplayerSystem>();
			}
			return instance;
		}
	}

	public static MultiplayerLobbySystem Lobby
	{
		get { return Instance.m_lobby; }
	}

	public static MultiplayerGameSystem Game
	{
		get { return Instance.m_game; }
	}

	/// <summary>
	/// True while the multiplayer socket is open.
	/// </summary>
	public static bool IsSocketActive
	{
		get { return instance != null && instance.m_socket != null && instance.m_socket.IsConnected; }
	}

	public MultiplayerState State { get; set; }

	public MULTI_GPS_MODE MultiGPSMode { get; set; }

	public MULTI_GPS_STATE MultiGPSState { get; private set; }

	/// <summary>
	/// True once a forced location fetch (StartFroceGetGPS) has got the location.
	/// </summary>
	public bool HasForceGPSLocation { get; private set; }

	/// <summary>
	/// The trouble report data of the other players of the last game (null when there was none).
	/// </summary>
	public Dictionary<int, ReportUserInfo> ReportUserDict { get; private set; }

	/// <summary>
	/// Whether a guest may go on alone when the host leaves, and whether someone then has to pay
	/// its life.
	/// </summary>
	public bool EnableGuestSingleMode { get; set; }

	public bool NeedSomeoneGuestSingle { get; set; }

	/// <summary>
	/// Whether the quest being started is the player's first event quest.
	/// </summary>
	public bool IsFirestEventQuest { get; set; }

	/// <summary>
	/// The multiplayer's beta and promotion marks, and its maintenance (the socket server URL reply
	/// tells them).
	/// </summary>
	public bool BetaMode { get; set; }

	public bool PromotionMode { get; set; }

	public bool Maintenance { get; set; }

	/// <summary>
	/// The socket the lobby and game talk over (null until a lobby opens it).
	/// </summary>
	public SocketSystem Socket
	{
		get { return m_socket; }
	}

	private void Awake()
	{
		instance = this;
		m_lobby = new MultiplayerLobbySystem(this);
		m_game = new MultiplayerGameSystem(this);
	}

	private void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	public bool IsBeta()
	{
		return BetaMode;
	}

	public bool IsMultiPromotext()
	{
		return PromotionMode;
	}

	/// <summary>
	/// Multiplayer can't be started while the socket server is in maintenance or a lobby or game
	/// is already running.
	/// </summary>
	public bool IsUnavailable()
	{
		return Maintenance || State != MultiplayerState.NOT_IN_USE;
	}

	/// <summary>
	/// Runs when the socket server's address can't be got (or the socket not opened).
	/// </summary>
	public void registerGetFailure_callback(Action callback)
	{
		m_getFailureCallback = callback;
	}

	public bool HasGPSLocation()
	{
		return MultiGPSState == MULTI_GPS_STATE.GET_LOCATION_SUCCESS;
	}

	/// <summary>
	/// True when a location was got before (it serves until a new one comes).
	/// </summary>
	public bool HasGPSCache()
	{
		return m_hasLocationCache;
	}

	public void RegisterGPSUpdateCallback(Action callback)
	{
		m_gpsUpdateCallback = callback;
	}

	public void GPSUpdateCallbackNull()
	{
		m_gpsUpdateCallback = null;
	}

	/// <summary>
	/// Asks the device for its location (the engine's location service); the GPS update callback
	/// runs once it answers.
	/// </summary>
	public void UpdateLocation()
	{
		LocationService location = Input.location;
		if (!location.isEnabledByUser)
		{
			MultiGPSState = MULTI_GPS_STATE.USER_DEVICE_DISABLE;
		}
		else
		{
			if (location.status != LocationServiceStatus.Running)
			{
				location.Start();
			}
			MultiGPSState = (location.status == LocationServiceStatus.Running) ? MULTI_GPS_STATE.GET_LOCATION_SUCCESS : MULTI_GPS_STATE.GET_LOCATION_FAIL;
		}
		m_hasLocationCache = m_hasLocationCache || MultiGPSState == MULTI_GPS_STATE.GET_LOCATION_SUCCESS;
		if (MultiGPSMode == MULTI_GPS_MODE.MODE_FORCE)
		{
			HasForceGPSLocation = true;
		}
		Action callback = m_gpsUpdateCallback;
		m_gpsUpdateCallback = null;
		if (callback != null)
		{
			callback();
		}
	}

	/// <summary>
	/// Gets the location for a lobby that needs one (MODE_FORCE), then calls callback.
	/// </summary>
	public void StartFroceGetGPS(Action callback)
	{
		m_gpsUpdateCallback = callback;
		HasForceGPSLocation = false;
		this.UpdateLocation();
	}

	/// <summary>
	/// Starts the trouble reports of a new game: one for each other player of it (none: no game).
	/// </summary>
	public void ResetReportUserInfo()
	{
		List<int> others = m_game.GetOtherMemberIds();
		if (others.Count == 0)
		{
			ReportUserDict = null;
			return;
		}
		ReportUserDict = new Dictionary<int, ReportUserInfo>();
		foreach (int userId in others)
		{
			ReportUserDict[userId] = new ReportUserInfo(userId, m_lobby.DungeonId, m_lobby.GetLobbyID());
		}
	}

	/// <summary>
	/// Closes the socket and leaves the game; the lobby stays (its window enters its room again,
	/// MultiplayerLobbySystem.Reenter).
	/// </summary>
	public void ResetGameSocket()
	{
		m_game.Reset();
		if (m_socket != null)
		{
			m_socket.ResetSocket();
		}
		State = MultiplayerState.NOT_IN_USE;
	}

	/// <summary>
	/// Forgets everything of the last multiplayer quest (at its end).
	/// </summary>
	public void ResetAllData()
	{
		m_lobby.Leave();
		this.ResetGameSocket();
		EnableGuestSingleMode = false;
		NeedSomeoneGuestSingle = false;
		IsFirestEventQuest = false;
		m_lobby.Reset();
	}

	/// <summary>
	/// Opens the socket (getting the server's address first when it is not known), then calls
	/// done with whether it is open.
	/// </summary>
	internal void OpenSocket(Action<bool> done)
	{
		if (m_socket != null && m_socket.IsConnected)
		{
			done(true);
			return;
		}
		string url = masterDataManager.Instance.userTemporary.m_sSocketUrl;
		if (string.IsNullOrEmpty(url))
		{
			m_socketUrlWaiters.Add(ok =>
			{
				if (ok)
				{
					this.OpenSocket(done);
				}
				else
				{
					done(false);
				}
			});
			if (!m_isGettingSocketUrl)
			{
				m_isGettingSocketUrl = true;
				APIAgent.Instance.Access(APIAccessId.ID.SYSTEM_GET_SOKET_SERVER_URL, this, "GetSocketUrlSuccess", "GetSocketUrlFail");
			}
			return;
		}
		if (m_socket == null)
		{
			m_socket = base.gameObject.AddComponent<SocketSystem>();
			m_socket.addReceiveAction(m_game.Receive);
			m_socket.addReceiveAction(m_lobby.Receive);
		}
		response_GET_SOKET_SERVER_URL.TimeSettingMulti time = (masterDataManager.Instance.userTemporary.m_SocketTimeData != null) ? masterDataManager.Instance.userTemporary.m_SocketTimeData.Multi : null;
		if (time != null)
		{
			m_socket.SetTimeInsterval(time.PieceSendSec, time.GuestKeepAliveSec, time.TimeOutSec);
		}
		m_socket.playerID = MultiplayerBridgeCode.GetUserIDFromGame();
		m_socket.RegisterDeadCallback(m_game.OnSocketDead);
		m_socket.SetSocketIOConnection(base.gameObject, () =>
		{
			m_socket.addCheckResponse();
			done(true);
		}, () =>
		{
			this.GetFailure();
			done(false);
		}, url, time == null || time.UseMessagePack, SOCKET_INDEX_TYPE.FOR_MULTI);
	}

	private void OnGameStartSuccess(APIAccessCallbackArgument argument)
	{
		m_lobby.GameStartDone(argument.m_oResult.GetActivityResponse(APIRequest.REQUEST_ID.WORLD_START_DUNGEON));
	}

	private void OnGameStartFailure()
	{
		m_lobby.GameStartFailed();
	}

	private void OnResultSuccess()
	{
		m_game.ResultDone(true);
	}

	private void OnResultFailure()
	{
		m_game.ResultDone(false);
	}

	private void GetSocketUrlSuccess()
	{
		this.SocketUrlDone(!string.IsNullOrEmpty(masterDataManager.Instance.userTemporary.m_sSocketUrl));
	}

	private void GetSocketUrlFail()
	{
		this.GetFailure();
		this.SocketUrlDone(false);
	}

	private void SocketUrlDone(bool ok)
	{
		m_isGettingSocketUrl = false;
		List<Action<bool>> waiters = new List<Action<bool>>(m_socketUrlWaiters);
		m_socketUrlWaiters.Clear();
		foreach (Action<bool> waiter in waiters)
		{
			waiter(ok);
		}
	}

	private void GetFailure()
	{
		if (m_getFailureCallback != null)
		{
			m_getFailureCallback();
		}
	}
}
