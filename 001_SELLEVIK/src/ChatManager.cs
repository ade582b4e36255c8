using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's chats: the guild and multiplayer chat rooms, joined and talked in over the network
/// SDK by a ChatSystem on this object (NpCloud/NpChat), and the world chat, which comes over the
/// API (APIAccessForChat) into its log queue. It keeps the chat settings, the chat overlay's state,
/// the rooms' logs and the emotion pictures.
/// </summary>
public class ChatManager : Singleton<ChatManager>
{
	public enum CHAT_STATUS
	{
		/// <summary>
		/// No chat (not started, or chats off).
		/// </summary>
		NONE,
		/// <summary>
		/// The chat overlay is there but folded.
		/// </summary>
		CLOSE,
		OPEN,
		/// <summary>
		/// Chat is off during a game (battle).
		/// </summary>
		GAME_OFF,
	}

	private const string OVERLAY_CHAT = "OverlayChat";
	private const string EMOTION_IMAGE = "Emotion_{0:D3}";

	private ChatSettings m_settings = new ChatSettings();
	private ChatSystem m_chatSystem;
	private Queue<ChatLogData> m_httpLogQueue = new Queue<ChatLogData>();
	private Dictionary<int, string> m_worldRoomList = new Dictionary<int, string>();
	private Dictionary<int, Texture> m_emotionTextures = new Dictionary<int, Texture>();

	public ChatSettings Settings
	{
		get { return m_settings; }
	}

	public CHAT_STATUS ChatStatus { get; private set; }

	/// <summary>
	/// The world chat's log as the API brought it, and the id of its newest message.
	/// </summary>
	public Queue<ChatLogData> HttpLogQueue
	{
		get { return m_httpLogQueue; }
	}

	public long HttpLastLogId { get; set; }

	/// <summary>
	/// The world chat room the player is in, and the world rooms' names by number.
	/// </summary>
	public int WorldActiveRoomId { get; set; }

	public Dictionary<int, string> WorldRoomList
	{
		get { return m_worldRoomList; }
	}

	/// <summary>
	/// The chat rooms over the SDK (null until Init).
	/// </summary>
	public ChatSystem System
	{
		get { return m_chatSystem; }
	}

	/// <summary>
	/// True while the link to the chat server is up.
	/// </summary>
	public bool IsTcpActive
	{
		get { return m_chatSystem != null && m_chatSystem.Status >= ChatSystem.STATUS.CONNECT; }
	}

	/// <summary>
	/// True when the guild chat is on and the player is in the guild's room.
	/// </summary>
	public bool IsGuildChatActive
	{
		get { return m_settings.GuildChatOn && !string.IsNullOrEmpty(this.GuildRoomId); }
	}

	public string GuildRoomId
	{
		get { return (m_chatSystem != null) ? m_chatSystem.GetRoomId(ChatSystem.ROOM_TYPE.GUILD) : null; }
	}

	public string MultiRoomId
	{
		get { return (m_chatSystem != null) ? m_chatSystem.GetRoomId(ChatSystem.ROOM_TYPE.MULTI) : null; }
	}

	/// <summary>
	/// Starts the chats: turns them on (the chat server's port lookup failing turns the guild and
	/// multiplayer chats off again, ChatSystem), connects to the chat server as the player, enters
	/// the guild's room and shows the chat overlay.
	/// </summary>
	public void Init()
	{
		if (m_chatSystem == null)
		{
			m_chatSystem = base.gameObject.AddComponent<ChatSystem>();
			m_settings.WorldChatOn = true;
			m_settings.GuildChatOn = true;
			m_settings.MultiChatOn = true;
		}
		if (ChatStatus == CHAT_STATUS.NONE)
		{
			ChatStatus = CHAT_STATUS.CLOSE;
		}
		m_chatSystem.Connect(masterDataManager.Instance.userDataInfo.UserId, this.JoinGuildRoom);
		this.ShowOverlayChat(null, null);
	}

	/// <summary>
	/// Enters the room of the player's guild (when in one, with the guild chat on), with its log.
	/// </summary>
	public void JoinGuildRoom()
	{
		GuildManager guild = Singleton<GuildManager>.Instance;
		if (!m_settings.GuildChatOn || !guild.IsInGuild() || string.IsNullOrEmpty(guild.GetMyGuild().RoomId))
		{
			return;
		}
		m_chatSystem.SetRoomId(ChatSystem.ROOM_TYPE.GUILD, guild.GetMyGuild().RoomId);
		m_chatSystem.RoomJoin(ChatSystem.ROOM_TYPE.GUILD, true, roomId => this.UpdateChatUI());
	}

	/// <summary>
	/// Enters the multiplayer lobby's chat room (with its log): the room roomId, or, with none, a
	/// new one (its id is then MultiRoomId).
	/// </summary>
	public void JoinMultiRoom(string roomId)
	{
		if (!m_settings.MultiChatOn || m_chatSystem == null)
		{
			return;
		}
		m_chatSystem.SetRoomId(ChatSystem.ROOM_TYPE.MULTI, roomId);
		m_chatSystem.RoomJoin(ChatSystem.ROOM_TYPE.MULTI, true, id => this.UpdateChatUI());
	}

	/// <summary>
	/// Leaves the guild's room (saying message to it when given); callback runs once it is left.
	/// </summary>
	public void LeaveGuildRoom(string message, Action callback)
	{
		this.LeaveRoom(ChatSystem.ROOM_TYPE.GUILD, message, callback);
	}

	public void LeaveMultiRoom(string message, Action callback = null)
	{
		this.LeaveRoom(ChatSystem.ROOM_TYPE.MULTI, message, callback);
	}

	private void LeaveRoom(ChatSystem.ROOM_TYPE roomType, string message, Action callback)
	{
		if (m_chatSystem == null || string.IsNullOrEmpty(m_chatSystem.GetRoomId(roomType)))
		{
			if (callback != null)
			{
				callback();
			}
			return;
		}
		m_chatSystem.LeaveMessage = message;
		m_chatSystem.RoomLeaveAction(roomType, masterDataManager.Instance.userDataInfo.UserId, callback);
	}

	/// <summary>
	/// Finds which users are in the guild's room now; callback gets their ids (none outside a room).
	/// </summary>
	public void GetOnlineGuildMember(Action<List<int>> callback)
	{
		string roomId = this.GuildRoomId;
		if (m_chatSystem == null || string.IsNullOrEmpty(roomId) || !this.IsTcpActive)
		{
			if (callback != null)
			{
				callback(new List<int>());
			}
			return;
		}
		m_chatSystem.FindActiveUser(roomId, callback);
	}

	/// <summary>
	/// Puts a message from the game (not from a user) into the guild chat's log.
	/// </summary>
	public void SendGuildLocalLog(string message)
	{
		Queue<ChatLogData> log = (m_chatSystem != null) ? m_chatSystem.GetChatLogList(ChatSystem.ROOM_TYPE.GUILD) : null;
		if (log != null)
		{
			log.Enqueue(new ChatLogData(message, ChatLogData.LogType.SYSTEM));
			this.UpdateChatUI();
		}
	}

	public void AddHttpLogQueue(ChatLogData log)
	{
		if (log == null)
		{
			return;
		}
		m_httpLogQueue.Enqueue(log);
		while (m_httpLogQueue.Count > m_settings.LogRotationLimit)
		{
			m_httpLogQueue.Dequeue();
		}
	}

	/// <summary>
	/// The guild's membership changed: the guild top fetches it again.
	/// </summary>
	public void ReloadGuildTop()
	{
		GuildManager guild = Singleton<GuildManager>.Instance;
		guild.AddDirtyData(GuildManager.DIRTY.MEMBER_LIST);
		guild.AddDirtyData(GuildManager.DIRTY.ROLE);
	}

	/// <summary>
	/// Shows the chat overlay (folded), with data and callback for it.
	/// </summary>
	public void ShowOverlayChat(Dictionary<string, object> data, Action<Dictionary<string, object>> callback)
	{
		if (!m_settings.GuildChatOn && !m_settings.MultiChatOn && !m_settings.WorldChatOn)
		{
			ChatStatus = CHAT_STATUS.NONE;
			return;
		}
		GameObject overlay = UIManager.ShowOverlay(OVERLAY_CHAT, data, callback);
		if (overlay != null)
		{
			overlay.SetActive(true);
		}
		ChatStatus = CHAT_STATUS.CLOSE;
		this.UpdateChatUI();
	}

	/// <summary>
	/// Hides the chat overlay for now (it stays made).
	/// </summary>
	public void HideOverlayChat()
	{
		GameObject overlay = UIManager.Internal.GetOverlay(OVERLAY_CHAT, false);
		if (overlay != null)
		{
			overlay.SetActive(false);
		}
		ChatStatus = CHAT_STATUS.GAME_OFF;
		this.UpdateChatUI();
	}

	public void CloseOverlayChat()
	{
		UIManager.CloseOverlay(OVERLAY_CHAT);
		ChatStatus = CHAT_STATUS.NONE;
		this.UpdateChatUI();
	}

	/// <summary>
	/// Lays the footer out for the chat's state.
	/// </summary>
	public void UpdateChatUI()
	{
		WindowIndicator indicator = UIManager.GetWindow("WindowIndicator") as WindowIndicator;
		if (indicator != null && indicator.footer != null)
		{
			indicator.footer.SetChatUI();
		}
	}

	public Texture GetEmotionTexture(int emotionId)
	{
		Texture texture;
		if (!m_emotionTextures.TryGetValue(emotionId, out texture) || texture == null)
		{
			string name = string.Format(EMOTION_IMAGE, emotionId);
			texture = AssetManager.LoadGameObject("Images/Emotions/" + name, name, typeof(Texture), false) as Texture;
			m_emotionTextures[emotionId] = texture;
		}
		return texture;
	}

	public void ClearEmotionTextures()
	{
		m_emotionTextures.Clear();
	}
}
