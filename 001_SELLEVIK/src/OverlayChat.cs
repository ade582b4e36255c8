using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The chat overlay (ChatManager.ShowOverlayChat): its chat button opens the chat window, and
/// closes it when it is open. Opening it asks the world chat's rooms (CHAT_ROOM_LIST) and then the
/// log of the player's world room (CHAT_GET_LIST). The window shows the log of the room the player
/// talks in, the multiplayer lobby's room when in one, else the guild's, else the world chat's;
/// OnSubmit sends what the player wrote to the lobby's or guild's room (ChatSystem.SendChat).
/// </summary>
public class OverlayChat : MonoBehaviour
{
	[SerializeField]
	private GameObject m_chatWindow;

	[SerializeField]
	private UILabel m_logLabel;

	private int m_shownCount;

	// The overlay comes folded.
	private void Awake()
	{
		UIUtil.SetActive(m_chatWindow, false);
	}

	/// <summary>
	/// The chat button: opens the folded window, folds the open one. In a battle it only folds it:
	/// the battle taps it to close the chat with its menus (battleMain.closeChatWindow).
	/// </summary>
	public void TapChatBtn()
	{
		if (m_chatWindow == null || (!m_chatWindow.activeSelf && UIManager.CurrentScreen() is ScreenBattle))
		{
			return;
		}
		m_chatWindow.SetActive(!m_chatWindow.activeSelf);
		if (m_chatWindow.activeSelf)
		{
			APIAgent.Instance.Access(APIAccessId.ID.CHAT_ROOM_LIST, this, "RoomListSuccess");
		}
	}

	private void RoomListSuccess()
	{
		APIAccessParameter param = new APIAccessParameter();
		param.m_parameterDictionary = new Dictionary<string, object>();
		param.m_parameterDictionary.Add(APIAccessForChat.KEY_ROOM, Singleton<ChatManager>.Instance.WorldActiveRoomId);
		param.m_parameterDictionary.Add(APIAccessForChat.KEY_MESSAGE_ID, Singleton<ChatManager>.Instance.HttpLastLogId);
		APIAgent.Instance.Access(APIAccessId.ID.CHAT_GET_LIST, this, null, null, param);
	}

	/// <summary>
	/// Sends message to the lobby's room, else the guild's (nothing when the player is in neither).
	/// </summary>
	public void OnSubmit(string message)
	{
		ChatManager chat = Singleton<ChatManager>.Instance;
		ChatSystem.ROOM_TYPE roomType = this.TalkRoom();
		if (chat.System == null || roomType == ChatSystem.ROOM_TYPE.UNDEFIND)
		{
			return;
		}
		ChatLogData data = new ChatLogData(message);
		data.Name = masterDataManager.Instance.userDataInfo.Name;
		chat.System.SendChat(roomType, data);
	}

	private ChatSystem.ROOM_TYPE TalkRoom()
	{
		ChatManager chat = Singleton<ChatManager>.Instance;
		if (!string.IsNullOrEmpty(chat.MultiRoomId))
		{
			return ChatSystem.ROOM_TYPE.MULTI;
		}
		return chat.IsGuildChatActive ? ChatSystem.ROOM_TYPE.GUILD : ChatSystem.ROOM_TYPE.UNDEFIND;
	}

	private void Update()
	{
		ChatManager chat = Singleton<ChatManager>.Instance;
		ChatSystem.ROOM_TYPE roomType = this.TalkRoom();
		IEnumerable<ChatLogData> log = (roomType != ChatSystem.ROOM_TYPE.UNDEFIND && chat.System != null) ? chat.System.GetChatLogList(roomType) : chat.HttpLogQueue;
		List<string> lines = new List<string>();
		foreach (ChatLogData entry in log ?? new Queue<ChatLogData>())
		{
			if (entry.HasValidMessage())
			{
				lines.Add(entry.Name + ": " + entry.Msg);
			}
		}
		for (int i = m_shownCount; i < lines.Count; i++)
		{
			Debug.Log("OverlayChat: " + lines[i]);
		}
		m_shownCount = lines.Count;
		if (m_logLabel != null)
		{
			m_logLabel.text = string.Join("\n", lines);
		}
	}
}
