/*
 * Shows a shop popup with a recommended tab and a normal tab, listing purchase and exchange items
 * from the master shop data. Initialize reads the requested list type and flags from the window
 * data. InitShop then either requests the shop list from the API or reuses cached data, and every
 * path reaches WaitForSuccess, which waits for the window animation before ShopSuccess tallies the
 * tabs and builds the ListViewShop child. BuildShop destroys the previous view and instantiates a
 * new one, skipping the work when the same list type is already built. Static CrystalOnly, AllDone
 * and STATE are shared with other code, and Hide restores the gesture state and runs any QuickFail
 * callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ショップポップアップ
/// </summary>
public class PopupShop : UIWindow
{
	/// <summary>
	/// Read once by InitShop, which copies it into IsBattle and resets it to false.
	/// </summary>
	public static bool CrystalOnly;
	/// <summary>
	/// While true, Hide leaves STATE unchanged.
	/// </summary>
	public static bool AllDone;

	[SerializeField]
	private GameObject m_viewPos;
	[SerializeField]
	private GameObject GOListViewShop;
	[SerializeField]
	private GameObject ShopTerminateLabel;
	[SerializeField]
	private GameObject m_TopazHintObj;
	[SerializeField]
	private UILabel m_TabRecoLabel;
	[SerializeField]
	private GameObject m_TabRecommend;
	[SerializeField]
	private GameObject m_TabRecommendActive;
	[SerializeField]
	private GameObject m_TabRecommendNew;
	[SerializeField]
	private GameObject m_TabRecommendPickup;
	[SerializeField]
	private GameObject m_TabNormal;
	[SerializeField]
	private GameObject m_TabNormalActive;
	[SerializeField]
	private GameObject m_TabNormalNew;
	[SerializeField]
	private GameObject m_ShopNoItemLabel;
	[SerializeField]
	private GameObject m_TransBannerObjRecommend;
	[SerializeField]
	private GameObject m_TransBannerObjNormal;
	[SerializeField]
	private UITexture m_TransBannerTexRecommend;
	[SerializeField]
	private UITexture m_TransBannerTexNormal;

	/// <summary>
	/// m_shopType is the requested list type and m_currentShopType is the one actually built;
	/// setting the latter to NONE forces the next BuildShop to rebuild.
	/// </summary>
	private SHOP_LIST_TYPE m_shopType;
	private SHOP_LIST_TYPE m_currentShopType;
	private ShopData.SHOP_TAB_TYPE m_shopTabType;
	private GameObject CurrentShopView;
	private ListViewShop m_shopView;
	/// <summary>
	/// Stays false until ShopSuccess runs, so ShowCrystalShop, ShowManaShop and ShopRebuild ignore
	/// calls while loading.
	/// </summary>
	private bool m_canSwitchPage;
	public bool IsBattle;
	private bool IsLoaded;
	private Action QuickFail;
	/// <summary>
	/// While true, GetTabType may redirect a request based on tab contents; tab taps turn it off so
	/// the tapped tab is kept.
	/// </summary>
	private bool m_autoTabSwitch;
	private bool m_isTopazTutorial;
	private TabStatus m_recoTabStatus;
	private TabStatus m_normalTabStatus;
	/// <summary>
	/// Gesture flag saved on open and restored by Hide, because ShopSuccess forces IsOtherUI to
	/// true.
	/// </summary>
	private bool m_beforeIsOtherUI;
	private string m_scrollProductId = string.Empty;
	/// <summary>
	/// Starts at -5 so that the first Initialize passes the 5-second retry throttle.
	/// </summary>
	private float m_lastRetryTime = -5f;
	private int[] m_newShopItemList = new int[0];
	/// <summary>
	/// Starts true, so the first InitShop always requests the list from the API.
	/// </summary>
	private bool m_APIRefresh = true;

	public static SHOPSTATE STATE = SHOPSTATE.DEACTIVE;

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		m_shopType = UIUtil.GetData<SHOP_LIST_TYPE>(m_data, "ShopType", SHOP_LIST_TYPE.RECOMMEND);
		STATE = SHOPSTATE.ACTIVE;
		m_currentShopType = SHOP_LIST_TYPE.NONE;
		UIUtil.SetActive(m_TopazHintObj, false);

		if (masterDataManager.Instance.shopData != null || masterDataManager.Instance.shopData.ShopPurchaseItemList.Length > 0)
		{
			// Retries pending purchase transactions at most once per 5 seconds of real time;
			// reopening 3 seconds after a retry skips it.
			if (m_lastRetryTime + 5f < Time.realtimeSinceStartup)
			{
				m_lastRetryTime = Time.realtimeSinceStartup;
				Singleton<PurchaseManager>.Instance.RetryTransaction();
			}
		}

		// Reset on each open and enabled only when requested and friend invites are available;
		// OnFinal reads it back.
		ShopManager.SetDisplayInviteDialog(false);
		if (data.ContainsKey("EnableInviteDialog") && masterDataManager.Instance.isFriendInviteAvailable())
		{
			ShopManager.SetDisplayInviteDialog(true);
		}

		if (data.ContainsKey("QuickFail"))
		{
			QuickFail = (Action)data["QuickFail"];
		}
		else
		{
			QuickFail = null;
		}

		// On the first open from the header or footer while topaz is in use, the pref is saved at
		// once so this happens only once, and SetViewPos then scrolls to the crystal section.
		m_isTopazTutorial = false;
		if (masterDataManager.Instance.IsUseTopaz && ElestPrefs.GetInt("TOPAZ_TUTORIAL") == 0)
		{
			ShopManager.FromWhrere from = UIUtil.GetData<ShopManager.FromWhrere>(data, "from", ShopManager.FromWhrere.NONE);
			if (from == ShopManager.FromWhrere.FROM_HEADER || from == ShopManager.FromWhrere.FROM_FOOTER)
			{
				ElestPrefs.SetData("TOPAZ_TUTORIAL", 1);
				ElestPrefs.Save();
				m_isTopazTutorial = true;
			}
		}

		// Tab status objects persist across openings, and CheckShopData recomputes their counts.
		if (m_recoTabStatus == null)
		{
			m_recoTabStatus = new TabStatus();
		}
		if (m_normalTabStatus == null)
		{
			m_normalTabStatus = new TabStatus();
		}

		UIUtil.SetActive(m_TabRecommendNew, false);
		UIUtil.SetActive(m_TabRecommendPickup, false);
		UIUtil.SetActive(m_TabNormalNew, false);
		UIUtil.SetActive(ShopTerminateLabel, false);
		UIUtil.SetActive(m_ShopNoItemLabel, false);
		UIUtil.SetActive(m_TransBannerObjNormal, false);
		UIUtil.SetActive(m_TransBannerObjRecommend, false);
		// Captured before ShopSuccess overwrites IsOtherUI.
		m_beforeIsOtherUI = GestureManager.Instance.IsOtherUI;

		if (m_TransBannerTexRecommend != null)
		{
			m_TransBannerTexRecommend.mainTexture = AssetManager.GetShopBannerTexture("Bnr_Shop_transition_002");
		}
		if (m_TransBannerTexNormal != null)
		{
			m_TransBannerTexNormal.mainTexture = AssetManager.GetShopBannerTexture("Bnr_Shop_transition_001");
		}
		InitShop();
	}

	/// <summary>
	/// タブごとの商品数・新着状態を集計する
	/// </summary>
	private void CheckShopData()
	{
		// -1 means no requirement; ShopManager picks a product to scroll to from the needed
		// crystal or mana, and it replaces the productId target only when it returns one.
		int needCrystal = UIUtil.GetData<int>(m_data, "needCrystal", -1);
		int needMana = UIUtil.GetData<int>(m_data, "needMana", -1);
		string productId = ShopManager.GetScrollProductId(GetTabType(m_shopType), needCrystal, needMana);
		if (!string.IsNullOrEmpty(productId))
		{
			m_scrollProductId = productId;
		}

		// Only the counts are reset here; IsNewItem stays set once any pass sees a new item, and
		// IsCrystalEntry is cleared in InitShop.
		m_recoTabStatus.ItemCount = 0;
		m_normalTabStatus.ItemCount = 0;
		foreach (ShopStarPieceUserData item in masterDataManager.Instance.shopData.ShopPurchaseItemList)
		{
			if (item == null)
			{
				continue;
			}
			if (!item.IsSellable(true))
			{
				continue;
			}
			if (!item.IsUserStatusSellable())
			{
				continue;
			}
			// Only items with DisplayType 1 are counted toward a tab.
			if (item.DisplayType != 1)
			{
				continue;
			}
			switch (item.TabType)
			{
			case ShopData.SHOP_TAB_TYPE.RECOMMEND:
				m_recoTabStatus.ItemCount++;
				if (item.NewFlg)
				{
					m_recoTabStatus.IsNewItem = true;
				}
				// A recommended item is a crystal entry when it is a crystal set or contains any
				// STAR_PIECE asset, and this counts only when the crystal shop was requested.
				bool hasCrystal = false;
				if (item.IsCrystalSet)
				{
					hasCrystal = true;
				}
				else
				{
					foreach (AssetData asset in item.itemList)
					{
						if (asset.AssetCategoryId == AssetData.CATEGORY.STAR_PIECE)
						{
							hasCrystal = true;
						}
					}
				}
				if (m_shopType == SHOP_LIST_TYPE.CRYSTALSHOP && hasCrystal)
				{
					m_recoTabStatus.IsCrystalEntry = true;
				}
				break;
			case ShopData.SHOP_TAB_TYPE.NORMAL:
				m_normalTabStatus.ItemCount++;
				if (item.NewFlg)
				{
					m_normalTabStatus.IsNewItem = true;
				}
				break;
			}
		}

		// Exchange items add to tab totals and new marks but never to the crystal entry.
		foreach (ShopExchangeUserData exchange in masterDataManager.Instance.shopData.shopExchangeUserDataArray)
		{
			if (exchange == null)
			{
				continue;
			}
			if (!exchange.IsExchangable())
			{
				continue;
			}
			switch (exchange.TabType)
			{
			case ShopData.SHOP_TAB_TYPE.RECOMMEND:
				m_recoTabStatus.ItemCount++;
				if (exchange.NewFlg)
				{
					m_recoTabStatus.IsNewItem = true;
				}
				break;
			case ShopData.SHOP_TAB_TYPE.NORMAL:
				m_normalTabStatus.ItemCount++;
				if (exchange.NewFlg)
				{
					m_normalTabStatus.IsNewItem = true;
				}
				break;
			}
		}
	}

	private void InitShop()
	{
		// Page switching stays blocked until ShopSuccess, and auto tab switch is turned back on so
		// each open may redirect away from an empty recommended tab.
		m_canSwitchPage = false;
		m_autoTabSwitch = true;
		m_scrollProductId = UIUtil.GetData<string>(m_data, "productId", string.Empty);
		m_recoTabStatus.IsCrystalEntry = false;
		// Must run before the GetTabType calls below, because the tab choice depends on the counts
		// gathered here.
		CheckShopData();

		if (CrystalOnly)
		{
			IsBattle = CrystalOnly;
			CrystalOnly = false;
		}
		else
		{
			IsBattle = false;
		}

		if (masterDataManager.Instance.shopData != null)
		{
			// Any item flagged IsShopReload forces an API refresh.
			foreach (ShopStarPieceUserData item in masterDataManager.Instance.shopData.ShopPurchaseItemList)
			{
				if (item.IsShopReload)
				{
					m_APIRefresh = true;
					break;
				}
			}
		}
		if (masterDataManager.Instance.shopData.needRequestShopList)
		{
			m_APIRefresh = true;
			masterDataManager.Instance.shopData.needRequestShopList = false;
		}

		// Three paths: request the list from the API, where success or failure continues through
		// the WaitForSuccess and ShopFail method names; rebuild from cached data when the tab
		// changed; or keep the existing view, restoring its depths and scroll position.
		if (masterDataManager.Instance.shopData == null || masterDataManager.Instance.shopData.ShopPurchaseItemList.Length == 0 || m_APIRefresh)
		{
			UIManager.ShowOverlay("Spinner", null, null);
			IsLoaded = false;
			if (m_shopView != null)
			{
				m_shopView.ResetList();
			}
			m_shopTabType = GetTabType(m_shopType);
			APIAgent.Instance.Access(APIAccessId.ID.SHOP_GET_LIST, this, "WaitForSuccess", "ShopFail", null, false);
		}
		else if (m_shopTabType != GetTabType(m_shopType))
		{
			m_shopTabType = GetTabType(m_shopType);
			SwitchTabUI(m_shopTabType);
			UIManager.ShowOverlay("Spinner", null, null);
			IsLoaded = false;
			if (m_shopView != null)
			{
				m_shopView.ResetList();
			}
			WaitForSuccess();
		}
		else
		{
			if (m_shopView != null)
			{
				SetPanelDepthByParent(m_shopView.GetUIPanel(), 1);
				SetPanelDepthByParent(m_shopView.GetUIBarPanel(), 2);
				SetViewPos();
			}
			SwitchTabUI(m_shopTabType);
			WaitForSuccess();
		}
		// Cleared after every path, so the next open uses cached data unless a reload is flagged
		// again.
		m_APIRefresh = false;
	}

	public void RefreshItems()
	{
		if (m_shopView != null)
		{
			m_shopView.CheckItemValidityRebuild();
		}
	}

	private void ClearNewMark()
	{
		if (m_shopView != null)
		{
			m_shopView.AllOffItemNewMark();
		}
	}

	private void WaitForSuccess()
	{
		StartCoroutine(WaitForAnimation());
	}

	/// <summary>
	/// Two frames let the layout settle, then the loop polls until the window's animation stops
	/// before building.
	/// </summary>
	private IEnumerator WaitForAnimation()
	{
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		while (IsAnimationPlaying())
		{
			yield return new WaitForEndOfFrame();
		}
		ShopSuccess();
	}

	private void ShopSuccess()
	{
		CheckShopData();
		m_canSwitchPage = true;
		WindowIndicator indicator = UIManager.GetWindow("WindowIndicator") as WindowIndicator;
		if (indicator != null && !IsBattle)
		{
			indicator.footer.SwitchShopNewItemBanner(false);
		}
		m_newShopItemList = masterDataManager.Instance.newShopItemList;
		masterDataManager.Instance.shopBalloonState = masterDataManager.SHOP_BALLOON_STATE.HIDE;
		// IsLoaded is false when the view was reset or removed; the list is rebuilt, and its
		// scroll is set two frames later once it has laid out.
		if (!IsLoaded)
		{
			BuildShop(m_shopType);
			StartCoroutine(_SetScrollPosition());
		}
		UIManager.CloseOverlay("Spinner");
		// Claims gestures while the shop is shown; Hide restores the saved value.
		GestureManager.Instance.IsOtherUI = true;
		if (m_shopView != null)
		{
			m_shopView.CheckItemValidityRebuild();
		}
	}

	private IEnumerator _SetScrollPosition()
	{
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		SetViewPos();
	}

	public void ShopFail()
	{
		// A failed list request still continues with whatever shop data is cached.
		ShopSuccess();
	}

	public void ShowCrystalShop()
	{
		if (!m_canSwitchPage)
		{
			return;
		}
		BuildShop(SHOP_LIST_TYPE.RECOMMEND);
	}

	public void ShowManaShop()
	{
		if (!m_canSwitchPage)
		{
			return;
		}
		BuildShop(SHOP_LIST_TYPE.MANASHOP);
	}

	/// <summary>
	/// Clearing m_currentShopType forces BuildShop to rebuild; an empty recommended tab falls
	/// through to the normal tab, and the else branch relies on GetTabType to map CRYSTALSHOP to a
	/// tab.
	/// </summary>
	public void ShopRebuild()
	{
		if (!m_canSwitchPage)
		{
			return;
		}
		m_currentShopType = SHOP_LIST_TYPE.NONE;
		CheckShopData();
		if (m_shopTabType == ShopData.SHOP_TAB_TYPE.RECOMMEND)
		{
			if (m_recoTabStatus.ItemCount == 0)
			{
				OnTapTabNormal();
			}
			else
			{
				BuildShop(SHOP_LIST_TYPE.RECOMMEND);
			}
		}
		else
		{
			BuildShop(SHOP_LIST_TYPE.CRYSTALSHOP);
		}
	}

	private void BuildShop(SHOP_LIST_TYPE type)
	{
		// Returns when the same list type is already built; callers set m_currentShopType to NONE
		// to force a rebuild.
		if (m_currentShopType == type)
		{
			return;
		}
		RemoveShop();
		m_shopType = type;
		m_currentShopType = type;
		m_shopTabType = GetTabType(m_currentShopType);
		SwitchTabUI(m_shopTabType);

		ShopData shopData = masterDataManager.Instance.shopData;
		// ShopItemCount adds purchase items and game money items, while CrystalCount counts
		// purchase items only.
		int shopItemCount = GetShopItemCount(shopData);
		int crystalCount = shopData.ShopPurchaseItemList.Length;
		Dictionary<string, object> data = new Dictionary<string, object>();
		data.Add("ShopData", shopData);
		data.Add("CrystalCount", crystalCount);
		data.Add("ShopItemCount", shopItemCount);
		data.Add("ShopType", m_shopType);
		data.Add("TabType", m_shopTabType);
		data.Add("ShopReference", this);
		data.Add("IsBattle", IsBattle);
		data.Add("ShopTerminate", ShopTerminateLabel);
		data.Add("NewList", m_newShopItemList);

		// Instantiates a fresh view prefab under m_viewPos; the bar panel gets depth offset 2
		// against 1 for the list, so it draws above the list.
		CurrentShopView = NGUITools.AddChild(m_viewPos, GOListViewShop);
		m_shopView = CurrentShopView.GetComponent<ListViewShop>();
		m_shopView.Load(data);
		SetPanelDepthByParent(m_shopView.GetUIPanel(), 1);
		SetPanelDepthByParent(m_shopView.GetUIBarPanel(), 2);
		IsLoaded = true;
	}

	private ShopData.SHOP_TAB_TYPE GetTabType(SHOP_LIST_TYPE shopType)
	{
		// Example: RECOMMEND with zero recommended items and auto switch on gives NORMAL, but
		// after a tab tap turns auto switch off it stays RECOMMEND even when empty; NONE and other
		// unlisted types give NORMAL.
		ShopData.SHOP_TAB_TYPE tabType = ShopData.SHOP_TAB_TYPE.NORMAL;
		switch (shopType)
		{
		case SHOP_LIST_TYPE.RECOMMEND:
			if (m_autoTabSwitch && m_recoTabStatus.ItemCount <= 0)
			{
				tabType = ShopData.SHOP_TAB_TYPE.NORMAL;
			}
			else
			{
				tabType = ShopData.SHOP_TAB_TYPE.RECOMMEND;
			}
			break;
		case SHOP_LIST_TYPE.CRYSTALSHOP:
			if (m_autoTabSwitch && m_recoTabStatus.IsCrystalEntry)
			{
				tabType = ShopData.SHOP_TAB_TYPE.RECOMMEND;
			}
			else
			{
				tabType = ShopData.SHOP_TAB_TYPE.NORMAL;
			}
			break;
		case SHOP_LIST_TYPE.MANASHOP:
		case SHOP_LIST_TYPE.NORMALTOP:
			tabType = ShopData.SHOP_TAB_TYPE.NORMAL;
			break;
		}
		return tabType;
	}

	private int GetShopItemCount(ShopData shopdata)
	{
		int count = 0;
		if (shopdata == null)
		{
			return count;
		}
		count += shopdata.ShopPurchaseItemList.Length;
		count += shopdata.shopGameMoneyUserDataArray.Length;
		return count;
	}

	private void RemoveShop()
	{
		if (CurrentShopView != null)
		{
			Destroy(CurrentShopView);
		}
	}

	public override void Hide()
	{
		// Closing is refused while purchases are halted, so the window stays open.
		if (DataAgent.Instance.HaltPurchase)
		{
			return;
		}
		base.Hide();
		CrystalOnly = false;
		// Resets the request so the next open starts on recommended with no target product.
		m_data.Remove("productId");
		m_shopType = SHOP_LIST_TYPE.RECOMMEND;
		if (!AllDone)
		{
			STATE = SHOPSTATE.DEACTIVE;
		}
		GestureManager.Instance.IsOtherUI = m_beforeIsOtherUI;
		UIManager.CloseOverlay("Spinner");
		// QuickFail runs once on close and is then cleared.
		if (QuickFail != null)
		{
			QuickFail();
			QuickFail = null;
		}
	}

	public void OnTapTabNormal()
	{
		if (DataAgent.Instance.HaltPurchase)
		{
			return;
		}
		// The spinner is skipped when a confirm modal is on top; removing the view and clearing
		// IsLoaded makes WaitForSuccess rebuild, and dropping the need values stops CheckShopData
		// from re-picking a scroll target.
		UIBase topModal = UIManager.GetTopModal();
		if (topModal == null || topModal.Name.IndexOf("PopupShopConfirm") < 0)
		{
			UIManager.ShowOverlay("Spinner", null, null);
		}
		RemoveShop();
		m_shopType = SHOP_LIST_TYPE.NORMALTOP;
		m_autoTabSwitch = false;
		IsLoaded = false;
		m_scrollProductId = string.Empty;
		m_data.Remove("needCrystal");
		m_data.Remove("needMana");
		WaitForSuccess();
	}

	public void OnTapTabRecommend()
	{
		if (DataAgent.Instance.HaltPurchase)
		{
			return;
		}
		UIBase topModal = UIManager.GetTopModal();
		if (topModal == null || topModal.Name.IndexOf("PopupShopConfirm") < 0)
		{
			UIManager.ShowOverlay("Spinner", null, null);
		}
		RemoveShop();
		m_shopType = SHOP_LIST_TYPE.RECOMMEND;
		m_autoTabSwitch = false;
		IsLoaded = false;
		// Keeps the scroll target only when the recommended tab holds crystal entries.
		if (!m_recoTabStatus.IsCrystalEntry)
		{
			m_scrollProductId = string.Empty;
		}
		m_data.Remove("needCrystal");
		m_data.Remove("needMana");
		WaitForSuccess();
	}

	private void SwitchTabUI(ShopData.SHOP_TAB_TYPE type)
	{
		// The selected tab shows its active object; the other tab's transition banner appears only
		// when enableShopUnderTab is on, with its scale reset to the TweenScale start, and the
		// no-item label appears only if the terminate label is hidden and the selected tab is
		// empty.
		UIUtil.SetActive(m_TabRecoLabel, true);
		switch (type)
		{
		case ShopData.SHOP_TAB_TYPE.NORMAL:
			UIUtil.SetActive(m_TabNormal, false);
			UIUtil.SetActive(m_TabNormalActive, true);
			UIUtil.SetActive(m_TabRecommend, true);
			UIUtil.SetActive(m_TabRecommendActive, false);
			UIUtil.SetActive(m_TransBannerObjNormal, false);
			UIUtil.SetActive(m_TransBannerObjRecommend, masterDataManager.Instance.enableShopUnderTab);
			UIUtil.SetActive(m_TopazHintObj, masterDataManager.Instance.IsUseTopaz);
			if (!ShopTerminateLabel.activeSelf && m_normalTabStatus.ItemCount == 0)
			{
				UIUtil.SetActive(m_ShopNoItemLabel, true);
			}
			else
			{
				UIUtil.SetActive(m_ShopNoItemLabel, false);
			}
			if (masterDataManager.Instance.enableShopUnderTab)
			{
				m_TransBannerObjRecommend.transform.localScale = m_TransBannerObjRecommend.GetComponent<TweenScale>().from;
			}
			break;
		case ShopData.SHOP_TAB_TYPE.RECOMMEND:
			UIUtil.SetActive(m_TabNormal, true);
			UIUtil.SetActive(m_TabNormalActive, false);
			UIUtil.SetActive(m_TabRecommend, false);
			UIUtil.SetActive(m_TabRecommendActive, true);
			UIUtil.SetActive(m_TransBannerObjNormal, masterDataManager.Instance.enableShopUnderTab);
			UIUtil.SetActive(m_TransBannerObjRecommend, false);
			UIUtil.SetActive(m_TopazHintObj, false);
			if (!ShopTerminateLabel.activeSelf && m_recoTabStatus.ItemCount == 0)
			{
				UIUtil.SetActive(m_ShopNoItemLabel, true);
			}
			else
			{
				UIUtil.SetActive(m_ShopNoItemLabel, false);
			}
			if (masterDataManager.Instance.enableShopUnderTab)
			{
				m_TransBannerObjNormal.transform.localScale = m_TransBannerObjNormal.GetComponent<TweenScale>().from;
			}
			break;
		}

		UIUtil.SetActive(m_TabRecommendNew, m_recoTabStatus.IsNewItem);
		UIUtil.SetActive(m_TabRecommendPickup, false);
		// While a crystal entry exists, the pickup mark replaces the new mark on the recommended
		// tab.
		if (m_recoTabStatus.IsCrystalEntry)
		{
			UIUtil.SetActive(m_TabRecommendNew, false);
			UIUtil.SetActive(m_TabRecommendPickup, true);
		}
		UIUtil.SetActive(m_TabNormalNew, m_normalTabStatus.IsNewItem);

		// An empty recommended tab is disabled with a grey label, and its marks and both
		// transition banners are hidden, whichever tab is selected.
		if (m_recoTabStatus.ItemCount == 0)
		{
			UIUtil.SetDisableButtonWithLabel(m_TabRecommend, true, false, 0.6f, false);
			m_TabRecoLabel.color = Color.gray;
			UIUtil.SetActive(m_TabRecommendNew, false);
			UIUtil.SetActive(m_TabRecommendPickup, false);
			UIUtil.SetActive(m_TransBannerObjNormal, false);
			UIUtil.SetActive(m_TransBannerObjRecommend, false);
		}
		else
		{
			UIUtil.SetDisableButtonWithLabel(m_TabRecommend, false, false, 0.6f, false);
			m_TabRecoLabel.color = Color.white;
		}
		Resources.UnloadUnusedAssets();
	}

	public void OnTapHelp()
	{
		Dictionary<string, object> data = new Dictionary<string, object>();
		data.Add("url", APIAgent.Instance.GetUrl(APIAgent.URL.URL_TOPAZ_HELP));
		data.Add("title", UIManager.LocalizeKey("TOPAZ_HELP_TITLE", null));
		UIManager.ShowModal("ModalWebWindow", data, null, false);
	}

	public override void OnFinal()
	{
		base.OnFinal();
		// The invite popup opens after the shop closes only when Initialize flagged it and the
		// window was not force-destroyed.
		if (!IsForceDestroy && ShopManager.IsDisplayInviteDialog())
		{
			UIManager.ShowModal("PopupInvite", null, null, false);
		}
	}

	private void SetViewPos()
	{
		if (m_shopView == null)
		{
			return;
		}
		// Scroll priority: a specific product first, then the crystal section during the topaz
		// tutorial, then the section for the current list type.
		if (!string.IsNullOrEmpty(m_scrollProductId))
		{
			m_shopView.SetScrollPosition(m_scrollProductId);
		}
		else if (m_isTopazTutorial)
		{
			m_shopView.SetScrollPosition(SHOP_LIST_TYPE.CRYSTALSHOP);
		}
		else
		{
			m_shopView.SetScrollPosition(m_shopType);
		}
	}

	/// <summary>
	/// タブの状態
	/// </summary>
	private class TabStatus
	{
		public int ItemCount;
		public bool IsNewItem;
		public bool IsCrystalEntry;
	}

	public enum SHOPSTATE : int
	{
		DEACTIVE = 0,
		ACTIVE = 1,
	}

	public enum SHOP_ITEM_TYPE : int
	{
		NONE = 0,
		CRYSTAL = 1,
		MANA = 2,
		EXCHANGE = 3,
		LEGAL = 4,
		CARDPURCHASE = 5,
		CRYSTALSHOP_BANNER = 6,
		CRYSTALSHOP_L_BANNER = 7,
	}

	public enum SHOP_LIST_TYPE : int
	{
		NONE = 0,
		RECOMMEND = 1,
		CRYSTALSHOP = 2,
		MANASHOP = 3,
		NORMALTOP = 4,
	}
}
