/*
 * Shows the player's Gamemoney balance, turns off header blur while open, and opens the mana shop
 * from OnShop before hiding.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PopupGachaShop : UIWindow
{
	[SerializeField]
	private UILabel mana;

	private bool isOnButton;

	private Header m_header;

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		int gamemoney = masterDataManager.Instance.userDataInfo.Gamemoney;
		mana.text = gamemoney.ToString();
		WindowIndicator windowIndicator = UIManager.GetWindow("WindowIndicator") as WindowIndicator;
		m_header = windowIndicator.header;
		m_header.ToggleBlur(false);
	}

	public override void OnFinal()
	{
		m_header.ToggleBlur(true);
		base.OnFinal();
	}

	public void OnShop()
	{
		// isOnButton is never cleared here, so only the first tap per instance opens the shop.
		if (!isOnButton)
		{
			isOnButton = true;
			ShopManager.OpenShop(PopupShop.SHOP_LIST_TYPE.MANASHOP, false);
			Hide();
		}
	}
}
