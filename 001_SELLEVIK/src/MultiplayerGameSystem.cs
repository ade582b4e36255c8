using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game of a multiplayer quest (MultiplayerSystem.Game), played by the players of its lobby
/// over the socket, turn by turn (NextTurn at each turn's start): the player whose turn it is sends
/// the board's input history of the turn (the host sends it on to everyone) and the others replay
/// the turn's history they receive; emotions, the artifact start effect and the host's retire go to
/// everyone; each sends the quest's result to the API and then tells the others it is done. A player
/// counts as connected while they are in the lobby and the socket is up.
/// </summary>
public class MultiplayerGameSystem
{
	private const string KEY_GAME = "gm";
	private const string KEY_USER = "id";
	private const string KEY_VALUE = "v";
	private const string KEY_HISTORY = "hs";
	private const string KEY_TURN = "tn";
	private const string HISTORY = "history";
	private const string EMOTION = "emotion";
	private const string ARTIFACT = "artifact";
	private const string RETIRE = "retire";
	private const string RESULT = "result";

	private MultiplayerSystem m_system;
	private Dictionary<int, List<battleMultiData.MULTI_SELECT_HISTORY>> m_histories = new Dictionary<int, List<battleMultiData.MULTI_SELECT_HISTORY>>();
	private int m_turn;
	private int m_sentCount;
	private battleMultiData.MULTI_ACTION_STATE m_sentState;
	private float m_sentTime;
	private HashSet<int> m_disconnected = new HashSet<int>();
	private Dictionary<int, int> m_emotions = new Dictionary<int, int>();
	private HashSet<int> m_artifactStarted = new HashSet<int>();
	private bool m_hostSendResultSuccess;
	private Action<string> m_resultSuccess;
	private Action<string> m_resultFailure;

	public MultiplayerGameSystem(MultiplayerSystem system)
	{
		m_system = system;
	}

	/// <summary>
	/// True once the host has asked to retire from the quest.
	/// </summary>
	public bool IsHostRequestRetire { get; private set; }

	/// <summary>
	/// The emotion each other player showed last (by user id).
	/// </summary>
	public Dictionary<int, int> Emotions
	{
		get { return m_emotions; }
	}

	/// <summary>
	/// The players whose artifact start effect has played.
	/// </summary>
	public HashSet<int> ArtifactStartedUsers
	{
		get { return m_artifactStarted; }
	}

	public string GetNickName(int userId)
	{
		string name;
		return MultiplayerSystem.Lobby.Members.TryGetValue(userId, out name) ? name : string.Empty;
	}

	public bool isUserConnect(int userId)
	{
		if (!MultiplayerSystem.IsSocketActive)
		{
			return false;
		}
		return MultiplayerSystem.Lobby.Members.ContainsKey(userId) && !m_disconnected.Contains(userId);
	}

	public int GetLiveMemberCount()
	{
		int count = 0;
		foreach (int userId in MultiplayerSystem.Lobby.Members.Keys)
		{
			if (this.isUserConnect(userId))
			{
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// The board input history of the turn received last (none yet: empty).
	/// </summary>
	public List<battleMultiData.MULTI_SELECT_HISTORY> GetHistory()
	{
		List<battleMultiData.MULTI_SELECT_HISTORY> history;
		return m_histories.TryGetValue(m_turn, out history) ? history : new List<battleMultiData.MULTI_SELECT_HISTORY>();
	}

	/// <summary>
	/// A new turn starts (on every player's side at once): the histories of the turns before are
	/// done with.
	/// </summary>
	public void NextTurn()
	{
		m_histories.Remove(m_turn);
		m_turn++;
		m_sentCount = 0;
	}

	/// <summary>
	/// Sends the turn's history to the others: the host's own (0) and the one it sends on (1), a
	/// guest's own to the host (no type). The piece dragged moves the last step only: that is sent
	/// at most once a piece-send interval, every other step at once.
	/// </summary>
	public void SetHistory(List<battleMultiData.MULTI_SELECT_HISTORY> history, int sendType = -1)
	{
		battleMultiData.MULTI_ACTION_STATE last = (history.Count > 0) ? history[history.Count - 1].state : battleMultiData.MULTI_ACTION_STATE.MULTI_ACTION_STATE_END;
		SocketTimeData time = masterDataManager.Instance.userTemporary.m_SocketTimeData;
		float interval = (time != null && time.Multi != null) ? time.Multi.PieceSendSec : 0f;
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
		this.Send(HISTORY, sendType, data);
	}

	public void SendEmotion(int emotionId)
	{
		this.Send(EMOTION, emotionId, null);
	}

	/// <summary>
	/// Tells the others that the player's artifact start effect has played.
	/// </summary>
	public void ArtifactStartEffect()
	{
		m_artifactStarted.Add(MultiplayerBridgeCode.GetUserIDFromGame());
		this.Send(ARTIFACT, 1, null);
	}

	/// <summary>
	/// The host asks the others to retire from the quest with it.
	/// </summary>
	public void RequestRetire()
	{
		this.Send(RETIRE, 1, null);
	}

	/// <summary>
	/// Sends the quest's result to the API (WORLD_DUNGEON_RESULT); once it is taken, the others are
	/// told and success runs, else failure.
	/// </summary>
	public void requestResult(APIAccessParameter param, Action<string> success, Action<string> failure)
	{
		m_resultSuccess = success;
		m_resultFailure = failure;
		APIAgent.Instance.Access(APIAccessId.ID.WORLD_DUNGEON_RESULT, m_system, "OnResultSuccess", "OnResultFailure", param, false);
	}

	/// <summary>
	/// True once the host has sent the result (for the host: once the API took it).
	/// </summary>
	public bool isHostSendResultSuccess()
	{
		return m_hostSendResultSuccess;
	}

	internal void ResultDone(bool ok)
	{
		Action<string> callback = ok ? m_resultSuccess : m_resultFailure;
		m_resultSuccess = null;
		m_resultFailure = null;
		if (ok)
		{
			m_hostSendResultSuccess = true;
			this.Send(RESULT, 1, null);
		}
		if (callback != null)
		{
			callback(ok ? "success" : "failure");
		}
	}

	/// <summary>
	/// The others of the lobby (not the player).
	/// </summary>
	internal List<int> GetOtherMemberIds()
	{
		int me = MultiplayerBridgeCode.GetUserIDFromGame();
		List<int> others = new List<int>();
		foreach (int userId in MultiplayerSystem.Lobby.Members.Keys)
		{
			if (userId != me)
			{
				others.Add(userId);
			}
		}
		return others;
	}

	internal void Reset()
	{
		m_histories.Clear();
		m_turn = 0;
		m_sentCount = 0;
		m_disconnected.Clear();
		m_emotions.Clear();
		m_artifactStarted.Clear();
		m_hostSendResultSuccess = false;
		IsHostRequestRetire = false;
	}

	/// <summary>
	/// The socket died: nobody counts as connected any more.
	/// </summary>
	internal void OnSocketDead()
	{
		foreach (int userId in MultiplayerSystem.Lobby.Members.Keys)
		{
			m_disconnected.Add(userId);
		}
	}

	/// <summary>
	/// A game message from the socket.
	/// </summary>
	internal void Receive(JSONObject msg)
	{
		if (msg == null || !msg.HasField(KEY_GAME))
		{
			return;
		}
		int userId = msg.GetInt(KEY_USER, 0);
		if (userId == MultiplayerBridgeCode.GetUserIDFromGame())
		{
			return;
		}
		m_disconnected.Remove(userId);
		switch (msg.GetString(KEY_GAME, string.Empty))
		{
		case HISTORY:
			this.ReceiveHistory(msg.GetInt(KEY_TURN, 0), msg[KEY_HISTORY]);
			break;
		case EMOTION:
			m_emotions[userId] = msg.GetInt(KEY_VALUE, 0);
			break;
		case ARTIFACT:
			m_artifactStarted.Add(userId);
			break;
		case RETIRE:
			IsHostRequestRetire = true;
			break;
		case RESULT:
			m_hostSendResultSuccess = true;
			break;
		}
	}

	private void ReceiveHistory(int turn, JSONObject steps)
	{
		if (turn < m_turn)
		{
			return;
		}
		List<battleMultiData.MULTI_SELECT_HISTORY> history = new List<battleMultiData.MULTI_SELECT_HISTORY>();
		if (steps != null && steps.list != null)
		{
			foreach (JSONObject step in steps.list)
			{
				if (step.Count < 5)
				{
					continue;
				}
				battleMultiData.MULTI_SELECT_HISTORY entry = new battleMultiData.MULTI_SELECT_HISTORY();
				entry.state = (battleMultiData.MULTI_ACTION_STATE)(int)step[0].n;
				entry.pieceX = (int)step[1].n;
				entry.pieceY = (int)step[2].n;
				entry.piecePositionX = (float)step[3].n;
				entry.piecePositionY = (float)step[4].n;
				history.Add(entry);
			}
		}
		m_histories[turn] = history;
	}

	private void Send(string what, int value, Dictionary<string, object> data)
	{
		SocketSystem socket = m_system.Socket;
		if (socket == null)
		{
			return;
		}
		int me = MultiplayerBridgeCode.GetUserIDFromGame();
		Dictionary<string, object> content = (data != null) ? new Dictionary<string, object>(data) : new Dictionary<string, object>();
		content[KEY_GAME] = what;
		content[KEY_USER] = me;
		content[KEY_VALUE] = value;
		Message message = new Message(SendCategory.VIA_SERVER, KEY_GAME, content, me, SOCKET_INDEX_TYPE.FOR_MULTI);
		socket.AddMessage(message.GetString());
	}
}
