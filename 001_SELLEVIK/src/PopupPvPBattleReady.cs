using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Waits for an opponent (PvPSystem.StartMatching): a random match or a private room as
/// data["JoinType"] says (a championship match when the PvP battle is one, with its bet
/// "betNum"). Once matched the PvP battle starts; cancelling stops the matching and closes. The
/// private room's pass key is shown while the player waits in it.
/// </summary>
public class PopupPvPBattleReady : UIWindow
{
	[SerializeField] private UILabel m_statusLabel;
	[SerializeField] private UILabel m_passKeyLabel;
	[SerializeField] private GameObject m_cancelButton;

	private PvPInfomation.JOIN_TYPE m_joinType;

	/// <summary>
	/// True once an opponent was found.
	/// </summary>
	public bool IsMatchingSuccess { get; private set; }

	public override void Initialize(Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		m_joinType = UIUtil.GetData<PvPInfomation.JOIN_TYPE>(data, "JoinType", PvPInfomation.JOIN_TYPE.RANDOM_CREATE_ROOM);
		PvPSystem.LobbyInfo.BetNum = UIUtil.GetData<int>(data, "betNum", 1);
		if (m_statusLabel != null)
		{
			m_statusLabel.text = UIManager.LocalizeKey("PVP_MATCHING_WAIT");
		}
		PvPSystem.Instance.StartMatching(m_joinType, this.MatchingDone);
		if (m_passKeyLabel != null)
		{
			m_passKeyLabel.text = (m_joinType == PvPInfomation.JOIN_TYPE.PRIVATE_CREATE_ROOM) ? PvPSystem.LobbyInfo.LobbyPassKey : string.Empty;
		}
	}

	public void OnTapCancel()
	{
		if (IsMatchingSuccess)
		{
			return;
		}
		PvPSystem.Instance.CancelMatching();
		PvPSystem.PvPLobby.QuitLobby(false);
		base.Hide();
	}

	public override void OnBack()
	{
		this.OnTapCancel();
	}

	private void MatchingDone(bool matched)
	{
		if (!matched)
		{
			if (!IsMatchingSuccess && base.gameObject != null)
			{
				Dictionary<string, object> message = new Dictionary<string, object>();
				message.Add("Title", UIManager.LocalizeTitleKey("PVP_MATCHING_FAIL"));
				message.Add("Message", UIManager.LocalizeKey("PVP_MATCHING_FAIL"));
				UIManager.ShowModal("ModalMessage", message, x => base.Hide());
			}
			return;
		}
		IsMatchingSuccess = true;
		UIUtil.SetActive(m_cancelButton, false);
		if (m_statusLabel != null)
		{
			m_statusLabel.text = UIManager.LocalizeKey("PVP_MATCHING_SUCCESS");
		}
		GameManager.instance.GameMode = GameManager.GAME_MODE.GAME_MODE_PVP;
		Dictionary<string, object> battle = new Dictionary<string, object>();
		battle.Add("transitionType", UITransitionComponent.TRANSITION_TYPE.NORMAL);
		battle.Add("minWaitTime", masterDataManager.Instance.BATTLE_LOAD_WAIT_TIME);
		UIManager.ChangeScreen("ScreenBattle", battle, "FadeImage");
	}
}
