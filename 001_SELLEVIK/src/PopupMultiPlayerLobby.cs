using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The multiplayer lobby window, of the host (data["is_host"], opened once CreateLobby made the
/// lobby) or of a guest (opened once it joined), which enters the lobby's room again when its
/// socket was reset: the players in the lobby by name; the host starts
/// the game for all (OnTapStart), a guest waits for the host's start; then each goes into the
/// battle of the lobby's stage (data["dungeon_id"]) in multiplayer mode. Closing it before the
/// start leaves the lobby; a lobby that ends (not entered again, the host's start failed, the host
/// left) shows why, then closes it.
/// </summary>
public class PopupMultiPlayerLobby : UIWindow
{
	[SerializeField] private UILabel m_memberLabel;
	[SerializeField] private GameObject m_startButton;

	private bool m_isHost;
	private int m_dungeonId;
	private bool m_started;

	public override void Initialize(Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		m_isHost = UIUtil.GetData<bool>(data, "is_host", false);
		m_dungeonId = UIUtil.GetData<int>(data, "dungeon_id", 0);
		m_started = false;
		UIUtil.SetActive(m_startButton, m_isHost);
		MultiplayerSystem.Lobby.RegisterFailure(this.LobbyFail);
		// Closing the lobby's setup windows reset the socket: the lobby's room is entered again.
		SocketSystem socket = MultiplayerSystem.Instance.Socket;
		if (socket == null || !socket.IsConnected || socket.RoomId != MultiplayerSystem.Lobby.GetLobbyID())
		{
			MultiplayerSystem.Lobby.Reenter(this.LobbyFail);
		}
	}

	private void LobbyFail(string title, string message)
	{
		Dictionary<string, object> dialog = new Dictionary<string, object>();
		dialog.Add("Title", title);
		dialog.Add("Message", message);
		UIManager.ShowModal("ModalMessage", dialog, x => this.Hide());
	}

	private void Update()
	{
		m_memberLabel.text = string.Join("\n", new List<string>(MultiplayerSystem.Lobby.Members.Values));
		if (!m_started && MultiplayerSystem.Lobby.IsGameStarted)
		{
			this.GoToBattle();
		}
	}

	public void OnTapStart()
	{
		if (!m_isHost || m_started || MultiplayerSystem.Lobby.Members.Count < 2)
		{
			return;
		}
		MultiplayerSystem.Lobby.StartGame();
	}

	private void GoToBattle()
	{
		m_started = true;
		MultiplayerSystem.Instance.State = MultiplayerSystem.MultiplayerState.GAME;
		GameManager.instance.GameMode = GameManager.GAME_MODE.GAME_MODE_MULTI;
		GameManager.instance.SelectDungeonId = m_dungeonId;
		Dictionary<string, object> battle = new Dictionary<string, object>();
		battle.Add("transitionType", UITransitionComponent.TRANSITION_TYPE.NORMAL);
		battle.Add("minWaitTime", masterDataManager.Instance.BATTLE_LOAD_WAIT_TIME);
		UIManager.ChangeScreen("ScreenBattle", battle, "FadeImage");
	}

	public override void Hide()
	{
		if (!m_started)
		{
			MultiplayerSystem.Lobby.Leave();
			MultiplayerSystem.Instance.ResetGameSocket();
		}
		base.Hide();
	}
}
