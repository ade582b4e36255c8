/*
 * Shows one shop banner on the gacha select screen in one of two forms: a crystal-monster shop
 * banner or an exchange-ticket banner with a count of tickets held. Initialize reads the form and
 * an optional callback from the data and sets the texture. OnTap then either opens the shop or
 * walks the exchange flow. Both paths end in the callback when the banner should be hidden or
 * refreshed. The product id, banner path and item id are read live from the gacha master data
 * through the properties.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ListpartGachaSelectShopItem : UICommonWidget
{
	[SerializeField]
	private GameObject m_texture;

	[SerializeField]
	private GameObject m_ticketObj;
	[SerializeField]
	private UILabel m_ticketNum;

	/// <summary>
	/// Callers use these keys to pass the banner form and the refresh callback in the data
	/// dictionary.
	/// </summary>
	public static string KEY_VIEW_TYPE = "viewType";
	public static string KEY_CALL_BACK = "callBack";

	private TYPE m_viewType;

	public enum TYPE
	{
		NONE,

		CRYSTAL_MONSTER,
		TICKET_BANNER,
	}
	private Action m_callBack;

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);

		// A missing form stays NONE, which shows no texture and makes OnTap do nothing.
		m_viewType = UIUtil.GetData<TYPE>(data, KEY_VIEW_TYPE, TYPE.NONE);
		m_callBack = UIUtil.GetData<Action>(data, KEY_CALL_BACK, null);

		if (m_viewType == TYPE.CRYSTAL_MONSTER)
		{
			UIUtil.UITexture_SetTexture(m_texture, AssetManager.GetShopBannerTexture("Bnr_ShopItem_001_S"));
		}
		else if (m_viewType == TYPE.TICKET_BANNER)
		{
			//画像変更
			UIUtil.UITexture_SetTexture(m_texture, AssetManager.LoadTexture(ExchangeBannerPath, 1, 1, TextureFormat.RGBA4444));
			//所持数反映
			UpdateTicketNum();

		}


	}

	string MonsterTicketProductId
	{
		get
		{
			// With no gacha data this returns an empty id instead of reading through null.
			if (masterDataManager.Instance.gachaData == null) return string.Empty;
			return masterDataManager.Instance.gachaData.MonsterExchangeTicketProductID;
		}
		set
		{
			masterDataManager.Instance.gachaData.MonsterExchangeTicketProductID = value;
		}
	}
	string ExchangeBannerPath
	{
		get
		{
			if (masterDataManager.Instance.gachaData == null) return string.Empty;
			return masterDataManager.Instance.gachaData.m_exchangeData.m_assetbundlePath;
		}
	}
	int ExchangeItemId
	{
		get
		{
			// With no gacha data the item id is 0, which UpdateTicketNum then asks the item count
			// for.
			if (masterDataManager.Instance.gachaData == null) return 0;
			return masterDataManager.Instance.gachaData.m_exchangeData.m_assetValue;
		}
	}

	public void OnTap()
	{
		if (m_viewType == TYPE.CRYSTAL_MONSTER)
		{
			// The same reload check runs for all three shop callbacks, so the banner is checked
			// again however the shop closes.
			ShopManager.OpenShop(MonsterTicketProductId, Relload, Relload, Relload);
		}
		else if (m_viewType == TYPE.TICKET_BANNER)
		{
			//交換チケットの購入とか、引き換えお知らせが一件だけ出ているはずだからそっく
			OnTrade_ExchangeTicket();
		}
	}

	//購入できなくなったらバナー消す
	private void Relload()
	{
		var ssud = masterDataManager.Instance.shopData.GetProduct(MonsterTicketProductId);
		// The banner is hidden when the product no longer exists or can no longer be sold.
		// Clearing the flag and the product id, then invoking the callback, lets the owner rebuild
		// without this banner.
		if (ssud == null || ssud != null && !ssud.IsSellable())
		{
			if (masterDataManager.Instance.gachaData != null)
			{
				//もう出さなくていいよーいい
				masterDataManager.Instance.gachaData.ShowMonsterExchangeTicketBanner = false;
				MonsterTicketProductId = string.Empty;

				m_callBack?.Invoke();
			}
		}
	}

	void AccessCB()
	{

	}

	/// <summary>
	/// 交換用バナーのチケット所持数セット
	/// </summary>
	/// <param name="x"></param>
	private void UpdateTicketNum(Dictionary<string, object> x = null)
	{
		// The count drives two things: whether the badge shows, and what it says.
		int num = masterDataManager.Instance.userDataInfo.GetItemCount(ExchangeItemId);

		//0以下は非表示
		UIUtil.SetActive(m_ticketObj, num > 0);

		// Counts above 99 show as "99+". For example, 150 shows "99+", 42 shows "42", and 0 hides
		// the badge.
		if (num > 99)
		{
			//99までの表示
			UIUtil.SetText(m_ticketNum, "99+");
		}
		else
		{
			UIUtil.SetText(m_ticketNum, num.ToString());
		}
	}

	private void OnTrade_ExchangeTicket()
	{
		int targetId = masterDataManager.Instance.gachaData.m_exchangeData.m_informationId;

		bool isShowInfo = false;

		// This looks for the notice tied to the exchange data. A matching notice that is not new
		// breaks out without showing it, which leads to the exchange list below.
		for (int i = 0; i < masterDataManager.Instance.userEtcData.informationListItems.Length; i++)
		{
			if (masterDataManager.Instance.userEtcData.informationListItems[i].InformationId == targetId)
			{
				//表示させてないと開けない
				if (!masterDataManager.Instance.userEtcData.informationListItems[i].IsNew)
				{
					break;
				}
				Dictionary<string, object> dic = new Dictionary<string, object>();
				dic.Add("index", i);

				//該当するガチャのidを取得
				int gachaIndex = masterDataManager.Instance.gachaData.GetDefaultIndexByThemeId(masterDataManager.Instance.userEtcData.informationListItems[i].LinkCategoryType);

				dic.Add("GachaIndex", gachaIndex);
				UIManager.ShowModal("PopupNewsInfo", dic, (cb) =>
				{
				});
				// Marking the notice as not new means the next tap skips this popup and goes to
				// the exchange list.
				masterDataManager.Instance.userEtcData.informationListItems[i].IsNew = false;

				isShowInfo = true;
				break;
			}
		}

		//交換チケット
		if (!isShowInfo)
		{
			// The count is taken before the modal opens, so the close callback can tell whether an
			// exchange changed the ticket count.
			int beforeCount = masterDataManager.Instance.userDataInfo.GetItemCount(ExchangeItemId);

			Dictionary<string, object> X= new Dictionary<string, object>();
			X.Add("useAutoExchangeType", masterDataManager.Instance.gachaData.m_exchangeData.m_type);

			UIManager.ShowModal("ModalPrizeExchangeList", X, (x) =>
			{
				int after = masterDataManager.Instance.userDataInfo.GetItemCount(ExchangeItemId);
				if (beforeCount != after)
				{
					//交換画面いじっていたら反映
					m_callBack?.Invoke();
				}
			}
			);
		}
	}
}
