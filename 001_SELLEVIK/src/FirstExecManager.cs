using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What the game was opened for from outside (a LINE link, an invite, a push): a forced transit
/// (join a friend's multiplayer room, a brother request, a guild call), kept until it is done or
/// cancelled and saved so that a restart resumes it, and a reward code to send once logged in.
/// Nothing runs while the title holds it till login (LockTillLogin).
/// </summary>
public class FirstExecManager : Singleton<FirstExecManager>
{
	private const string RESERVE_CODE_KEY = "FORCE_TRANSIT_RESERVE_CODE";
	private const string RESERVE_TYPE_KEY = "FORCE_TRANSIT_RESERVE_TYPE";
	private const string LAST_HOSTED_STAGE_KEY = "LAST_HOSTED_STAGE_ID";

	private ForceTransitSchemeData m_forceTransit = new ForceTransitSchemeData();
	private RewardCodeSchemeData m_rewardCode;

	/// <summary>
	/// True from the title's start until the login is done.
	/// </summary>
	public bool LockTillLogin { get; set; }

	/// <summary>
	/// The LINE boot (the LINE link's own screen) is not to be shown again.
	/// </summary>
	public bool NeedSkipBootLine { get; set; }

	public ForceTransitSchemeData forceTransitSchemeData
	{
		get { return m_forceTransit; }
	}

	public RewardCodeSchemeData rewardCodeSchemeData
	{
		get { return m_rewardCode; }
	}

	/// <summary>
	/// Takes a forced transit the game was opened for, saving it so that a restart resumes it.
	/// </summary>
	public void ReserveForceTransit(ForceTransitSchemeData data)
	{
		if (data == null || data.GetTransitType == ForceTransitSchemeData.TransitType.UNKNOWN)
		{
			return;
		}
		m_forceTransit = data;
		PlayerPrefs.SetString(RESERVE_CODE_KEY, ForceTransitSchemeData.encodePassCode(data));
		PlayerPrefs.SetInt(RESERVE_TYPE_KEY, (int)data.GetTransitType);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Takes a reward code the game was opened with, to send once logged in.
	/// </summary>
	public void ReserveRewardCode(RewardCodeSchemeData data)
	{
		m_rewardCode = data;
	}

	public bool isForceTransitActive()
	{
		return !LockTillLogin && m_forceTransit.GetTransitType != ForceTransitSchemeData.TransitType.UNKNOWN;
	}

	/// <summary>
	/// Gives the forced transit up (clearReserve: its saved copy too).
	/// </summary>
	public void cancelForceTransit(bool clearReserve)
	{
		m_forceTransit = new ForceTransitSchemeData();
		if (clearReserve)
		{
			PlayerPrefs.DeleteKey(RESERVE_CODE_KEY);
			PlayerPrefs.DeleteKey(RESERVE_TYPE_KEY);
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// The forced transit has got where it was going.
	/// </summary>
	public void finishForceTransit()
	{
		this.cancelForceTransit(true);
	}

	/// <summary>
	/// After a restart, takes up the forced transit that was saved (when none runs).
	/// </summary>
	public void checkReservedForceTransitForRestore()
	{
		if (m_forceTransit.GetTransitType != ForceTransitSchemeData.TransitType.UNKNOWN || !PlayerPrefs.HasKey(RESERVE_CODE_KEY))
		{
			return;
		}
		ForceTransitSchemeData data;
		if (ForceTransitSchemeData.decodePassCode(PlayerPrefs.GetString(RESERVE_CODE_KEY), (ForceTransitSchemeData.TransitType)PlayerPrefs.GetInt(RESERVE_TYPE_KEY, 0), out data))
		{
			m_forceTransit = data;
		}
		else
		{
			this.cancelForceTransit(true);
		}
	}

	/// <summary>
	/// Closes the windows the world map opened for the join before the join's own opens.
	/// </summary>
	public void closePopupForJoin()
	{
		UIManager.HideAllModals();
	}

	/// <summary>
	/// The stage of the multiplayer room the player opened last (0: none).
	/// </summary>
	public int GetLastHostedStageId()
	{
		int stageId = MultiplayerSystem.Lobby.DungeonId;
		if (stageId > 0)
		{
			PlayerPrefs.SetInt(LAST_HOSTED_STAGE_KEY, stageId);
			return stageId;
		}
		return PlayerPrefs.GetInt(LAST_HOSTED_STAGE_KEY, 0);
	}

	/// <summary>
	/// Says that multiplayer over LINE can't be used now.
	/// </summary>
	public void popupDisabledLineMulti()
	{
		Dictionary<string, object> data = new Dictionary<string, object>();
		data.Add("Title", UIManager.LocalizeTitleKey("LINE_MULTI_DISABLED"));
		data.Add("Message", UIManager.LocalizeKey("LINE_MULTI_DISABLED"));
		UIManager.ShowModal("ModalMessage", data);
	}

	public bool isRewardCodeSendActive()
	{
		return m_rewardCode != null && m_rewardCode.RewardCodeType != RewardCodeSchemeData.REWARD_CODE_TYPE.NONE && !string.IsNullOrEmpty(m_rewardCode.Code);
	}

	public void cancelRewardCodeSend()
	{
		m_rewardCode = null;
	}
}
