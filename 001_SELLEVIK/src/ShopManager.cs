using System;
using System.Collections.Generic;

/// <summary>
/// Opens the shop (PopupShop) and the quick purchase (PopupQuickBuy) for the screens that need
/// crystals, mana or a product, and tells them afterwards whether the player got what was needed
/// (the success callback) or not (the cancel callback). Purchases themselves go through the
/// store (PurchaseManager).
/// </summary>
public static class ShopManager
{
	/// <summary>
	/// Where the shop was opened from.
	/// </summary>
	public enum FromWhrere
	{
		NONE,
		FROM_HEADER,
		FROM_FOOTER,
	}

	private static bool s_displayInviteDialog;

	/// <summary>
	/// Whether closing the shop offers the friend invitation (set when the shop opens, cleared by
	/// a purchase).
	/// </summary>
	public static bool IsDisplayInviteDialog()
	{
		return s_displayInviteDialog;
	}

	public static void SetDisplayInviteDialog(bool display)
	{
		s_displayInviteDialog = display;
	}

	/// <summary>
	/// Opens the shop on the list: crystalOnly shows it as in battle (crystals only, closing after
	/// a purchase); allDone sets PopupShop.AllDone; needValue is the crystals (or, for the mana
	/// shop, the mana) the caller lacks, which the shop scrolls to.
	/// </summary>
	public static void OpenShop(PopupShop.SHOP_LIST_TYPE shopType, bool crystalOnly = false, Action successCB = null, Action cancelCB = null, Action quickFail = null, bool allDone = false, bool displayInviteDialog = false, FromWhrere from = FromWhrere.NONE, int needValue = 0)
	{
		Dictionary<string, object> data = new Dictionary<string, object>();
		data.Add("ShopType", shopType);
		data.Add("from", from);
		if (quickFail != null)
		{
			data.Add("QuickFail", quickFail);
		}
		if (displayInviteDialog)
		{
			data.Add("EnableInviteDialog", true);
		}
		GachaData.GachaPrice money = shopType == PopupShop.SHOP_LIST_TYPE.MANASHOP ? GachaData.GachaPrice.Mana : GachaData.GachaPrice.Crystal;
		if (needValue > 0)
		{
			data.Add(money == GachaData.GachaPrice.Mana ? "needMana" : "needCrystal", needValue);
		}
		PopupShop.CrystalOnly = crystalOnly;
		PopupShop.AllDone = allDone;
		Show(data, money, needValue, successCB, cancelCB);
	}

	/// <summary>
	/// Opens the shop at the product of the store product id, on the tab the product is on; the
	/// other arguments are those of the list's OpenShop.
	/// </summary>
	public static void OpenShop(string productId, Action successCB = null, Action cancelCB = null, Action quickFail = null, bool allDone = false, bool displayInviteDialog = false, FromWhrere from = FromWhrere.NONE, int needValue = 0)
	{
		ShopStarPieceUserData product = masterDataManager.Instance.shopData.GetProduct(productId);
		PopupShop.SHOP_LIST_TYPE shopType = (product != null && product.TabType == ShopData.SHOP_TAB_TYPE.NORMAL) ? PopupShop.SHOP_LIST_TYPE.NORMALTOP : PopupShop.SHOP_LIST_TYPE.RECOMMEND;
		Dictionary<string, object> data = new Dictionary<string, object>();
		data.Add("ShopType", shopType);
		data.Add("productId", productId);
		data.Add("from", from);
		if (needValue > 0)
		{
			data.Add("needCrystal", needValue);
		}
		if (quickFail != null)
		{
			data.Add("QuickFail", quickFail);
		}
		if (displayInviteDialog)
		{
			data.Add("EnableInviteDialog", true);
		}
		PopupShop.CrystalOnly = false;
		PopupShop.AllDone = allDone;
		Show(data, GachaData.GachaPrice.Crystal, needValue, successCB, cancelCB);
	}

	/// <summary>
	/// Opens the quick purchase of the kind for the crystals needed; shopData adds to what the
	/// quick purchase is given (such as the product to offer).
	/// </summary>
	public static void OpenCrystalShop(int needCrystal, Action successCB = null, Action cancelCB = null, Action goToShopCB = null, PopupQuickBuy.QUICKTYPE quickType = PopupQuickBuy.QUICKTYPE.CRYSTAL, Dictionary<string, object> shopData = null)
	{
		Dictionary<string, object> data = new Dictionary<string, object>();
		if (shopData != null)
		{
			foreach (KeyValuePair<string, object> pair in shopData)
			{
				data[pair.Key] = pair.Value;
			}
		}
		data["QuickType"] = quickType;
		data["NeedCrystal"] = needCrystal;
		if (successCB != null)
		{
			data["SuccessCB"] = successCB;
		}
		if (cancelCB != null)
		{
			data["CancelCB"] = cancelCB;
		}
		if (goToShopCB != null)
		{
			data["GoToShopCB"] = goToShopCB;
		}
		UIManager.ShowModal("PopupQuickBuy", data);
	}

	/// <summary>
	/// Whether the player has that much of the money (crystals or mana; the other kinds are not
	/// counted here).
	/// </summary>
	public static bool HasMoney(GachaData.GachaPrice money, int need)
	{
		switch (money)
		{
		case GachaData.GachaPrice.Crystal:
			return masterDataManager.Instance.userDataInfo.StarPiece >= need;
		case GachaData.GachaPrice.Mana:
			return masterDataManager.Instance.userDataInfo.Gamemoney >= need;
		default:
			return true;
		}
	}

	/// <summary>
	/// Tells the player the money is short; on OK the shop of that money opens for what is needed.
	/// </summary>
	public static void ShowNoMoneyPop(GachaData.GachaPrice money, int need, string title, string message)
	{
		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add("Title", title);
		param.Add("Message", message);
		param.Add("Layout", ModalMessage.Layout.TWO_BUTTON);
		UIManager.ShowModal("ModalMessage", param, (Dictionary<string, object> result) =>
		{
			if (UIUtil.GetData<string>(result, "Response", string.Empty) != "success")
			{
				return;
			}
			PopupShop.SHOP_LIST_TYPE shopType = money == GachaData.GachaPrice.Mana ? PopupShop.SHOP_LIST_TYPE.MANASHOP : PopupShop.SHOP_LIST_TYPE.CRYSTALSHOP;
			OpenShop(shopType, false, null, null, null, false, false, FromWhrere.NONE, need);
		});
	}

	/// <summary>
	/// The product the shop scrolls to for the crystals needed: of those on sale on the tab, the
	/// smallest pack that covers what the player lacks (the largest when none does); empty when
	/// nothing is lacking.
	/// </summary>
	public static string GetScrollProductId(ShopData.SHOP_TAB_TYPE tabType, int needCrystal, int needMana)
	{
		int lack = needCrystal - masterDataManager.Instance.userDataInfo.StarPiece;
		if (needCrystal <= 0 || lack <= 0)
		{
			return string.Empty;
		}
		ShopStarPieceUserData best = null;
		ShopStarPieceUserData largest = null;
		foreach (ShopStarPieceUserData item in masterDataManager.Instance.shopData.ShopPurchaseItemList)
		{
			if (item == null || item.TabType != tabType || !item.IsSellable(true))
			{
				continue;
			}
			if (largest == null || item.ItemNum > largest.ItemNum)
			{
				largest = item;
			}
			if (item.ItemNum >= lack && (best == null || item.ItemNum < best.ItemNum))
			{
				best = item;
			}
		}
		if (best == null)
		{
			best = largest;
		}
		return best != null ? best.ProductId : string.Empty;
	}

	private static void Show(Dictionary<string, object> data, GachaData.GachaPrice money, int need, Action successCB, Action cancelCB)
	{
		UIManager.ShowModal("PopupShop", data, (Dictionary<string, object> ret) =>
		{
			bool got = PopupShop.AllDone || (need > 0 && HasMoney(money, need));
			PopupShop.AllDone = false;
			Action cb = got ? successCB : cancelCB;
			if (cb != null)
			{
				cb();
			}
		});
	}
}
