using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The multiplayer join window: the lobbies open to join (MultiplayerLobbySystem.GetLobbyList),
/// one line each (stage, and how many are in it), listed again by OnTapReload; OnTapRoom(N) joins
/// the Nth, and the player then waits in the lobby window (PopupMultiPlayerLobby) as a guest.
/// </summary>
public class PopupMultiplayerJoin : UIWindow
{
	[SerializeField] private UILabel m_roomListLabel;

	private List<Dictionary<string, object>> m_rooms = new List<Dictionary<string, object>>();
	private bool m_isLock;

	public override void Initialize(Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		this.OnTapReload();
	}

	public void OnTapReload()
	{
		if (m_isLock)
		{
			return;
		}
		m_isLock = true;
		MultiplayerSystem.Lobby.GetLobbyList(rooms =>
		{
			m_isLock = false;
			m_rooms = rooms;
			List<string> lines = new List<string>();
			foreach (Dictionary<string, object> room in rooms)
			{
				List<object> members = room.GetValueOrDefault("member_list") as List<object>;
				lines.Add(room.GetValueOrDefault("room_name") + " (" + ((members != null) ? members.Count : 0) + ")");
			}
			m_roomListLabel.text = string.Join("\n", lines);
			Debug.Log("PopupMultiplayerJoin: " + rooms.Count + " rooms");
		});
	}

	/// <summary>
	/// Joins the index-th room of the list (counting from 1).
	/// </summary>
	public void OnTapRoom(int index)
	{
		if (m_isLock || index < 1 || index > m_rooms.Count)
		{
			return;
		}
		m_isLock = true;
		MultiplayerSystem.Lobby.JoinLobby(m_rooms[index - 1], DataAgent.Instance.LastUsedParty, this.JoinSuccess, this.JoinFail);
	}

	private void JoinSuccess(string lobbyId)
	{
		m_isLock = false;
		base.Hide();
		Dictionary<string, object> lobby = new Dictionary<string, object>();
		lobby["selected_party"] = MultiplayerSystem.Lobby.GetDeckNum();
		lobby["dungeon_id"] = MultiplayerSystem.Lobby.DungeonId;
		lobby["is_host"] = false;
		UIManager.ShowModal("PopupMultiPlayerLobby", lobby);
	}

	private void JoinFail(string title, string message)
	{
		m_isLock = false;
		Dictionary<string, object> dialog = new Dictionary<string, object>();
		dialog.Add("Title", title);
		dialog.Add("Message", message);
		UIManager.ShowModal("ModalMessage", dialog);
	}
}
