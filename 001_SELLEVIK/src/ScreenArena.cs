using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The battle arena screen: the player's arena coins are shown on it (UpdateCoinLabel shows them
/// again after a trade).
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
	}

	public void UpdateCoinLabel()
	{
		m_coinLabel.text = UIUtil.Format("{0:n0}", PvPSystem.Instance.PvPPlayerData.ArenaCoin);
	}
}
