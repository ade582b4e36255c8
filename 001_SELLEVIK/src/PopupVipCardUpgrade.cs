using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tells the user the elemental card (VIP ticket) went up a grade: the card's ribbon and name.
/// </summary>
public class PopupVipCardUpgrade : UIWindow
{
	/// <summary>
	/// The card grades (the user's Vip.TicketType).
	/// </summary>
	public enum VIP_CARD_TYPE
	{
		BY_NOTHING = 0,
		SILVER = 1,
		GOLD = 2,
		RAINBOW = 3,
	}

	[SerializeField]
	private UISprite m_ribbon;
	[SerializeField]
	private UILabel m_cardName;

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		VIP_CARD_TYPE type = (VIP_CARD_TYPE)UIUtil.GetData<int>(data, "TicketType", masterDataManager.Instance.userDataInfo.Vip.TicketType);
		string name = type == VIP_CARD_TYPE.RAINBOW ? "rainbow" : type == VIP_CARD_TYPE.SILVER ? "silver" : "gold";
		if (m_ribbon != null)
		{
			m_ribbon.spriteName = name + "_ribbon";
		}
		UIUtil.SetText(m_cardName, UIManager.LocalizeKey("CARD_" + name.ToUpper()));
	}
}
