using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The battle arena screen: as it opens it asks the arena's top (ARENA_TOP with the player's arena
/// data, the missions and the championship's state); the player's arena coins are shown on it
/// (UpdateCoinLabel shows them again after a trade). Its buttons open the arena's battle
/// confirmation, its battle history, its ranking and its coin trade.
/// </summary>
public class ScreenArena : UIScreen
{
	[SerializeField]
	private UILabel m_coinLabel;

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		WindowIndicator indicator = UIManager.ShowCommonWindow("WindowIndicator", null, null) as WindowIndicator;
		indicator.footer.SwitchFooterTab(true);
		indicator.footer.SwitchBackButton(true);
		UpdateCoinLabel();
		m_state = UIState.LOADING;
		APIAccessParameter param = new APIAccessParameter();
		param.m_nPvpUserId = masterDataManager.Instance.userDataInfo.UserId;
		APIAgent.Instance.Access(APIAccessId.ID.API_ArenaTop, this, "TopSuccess", "TopFail", param);
	}

	private void TopSuccess()
	{
		m_state = UIState.READY;
		UpdateCoinLabel();
	}

	private void TopFail()
	{
		m_state = UIState.READY;
		OnBack();
	}

	public void UpdateCoinLabel()
	{
		m_coinLabel.text = UIUtil.Format("{0:n0}", PvPSystem.Instance.PvPPlayerData.ArenaCoin);
	}

	public void OnTapBattle()
	{
		UIManager.ShowModal("PopupPvPConfirm");
	}

	public void OnTapHistory()
	{
		UIManager.ShowModal("ModalArenaHistory");
	}

	public void OnTapRanking()
	{
		EventListItem eventItem = masterDataManager.Instance.userEtcData.GetEventItemFromEventType(EventData.EVENT_TYPE.PVP_BATTLE_ARENA_EVENT);
		RankingManager.Instance.SetupRequestData((eventItem != null) ? eventItem.eventId : 0, (int)EventData.EVENT_TYPE.PVP_BATTLE_ARENA_EVENT);
		RankingManager.OpenRankingList(EventData.EVENT_TYPE.PVP_BATTLE_ARENA_EVENT);
	}

	public void OnTapTrade()
	{
		Dictionary<string, object> data = new Dictionary<string, object>();
		data.Add("Type", (int)ExchangeData.EXCHANGE_TYPE.EXCHANGE_TYPE_ARENA);
		data.Add("fromWhere", PopupTrade.FromWhere.FROM_ARENA);
		UIManager.ShowModal("PopupTrade", data, x => UpdateCoinLabel());
	}
}
