/*
 * Shows the detail of one shop offer, with a banner and a scrolling list of exchangeable monsters,
 * and runs its purchase. The offer data, the parent shop and the reward item are read lazily from
 * the data passed to Initialize and then cached. A tap first reserves the purchase on the server
 * and then hands off to the store purchase. On success the shop is refreshed, a confirm modal is
 * shown, the user's item data is requested again, and finally an item-get modal appears.
 * DataAgent.Instance.HaltPurchase stays true from the tap until success, failure or cancel, and it
 * blocks both a second tap and closing the window.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using JsonFx.Json;

public class PopupShopDetail : UIWindow {
	[SerializeField] private UIWrapContentMulti m_Wrap;
	[SerializeField] private UIScrollView m_ScrollView;
	[SerializeField] private UIPanel m_ScrollBar;

	private ShopStarPieceUserData ShopUserData
	{
		get
		{
			// The result is cached once found; while the key is absent, the lookup is repeated on
			// each access.
			if (_ShopUserData == null) _ShopUserData = UIUtil.GetData<ShopStarPieceUserData>( m_data, "StarPieceUserData", null);
			return _ShopUserData;
		}
	}

	private ShopStarPieceUserData _ShopUserData = null;

	private int[] MonsterIdArray
	{
		get
		{
			// With no offer data an empty array is returned, but ExchangeMonsterList itself may be
			// null, which is why SetupMonsterInfo checks both.
			if (ShopUserData == null)
			{
				return new int[0];
			}
			return ShopUserData.ExchangeMonsterList;
		}
	}

	private AssetData TicketAssetData
	{
		get {
			if (ShopUserData == null)
			{
				return null;
			}
			// Picks the first entry of itemList whose category is ITEM; if there is none, the
			// field stays null and the list is scanned again on the next access.
			if(_TicketAssetData == null)
			{
				foreach(AssetData assetData in ShopUserData.itemList)
				{
					if (assetData.AssetCategoryId != AssetData.CATEGORY.ITEM)
					{
						continue;
					}

					_TicketAssetData = assetData;
					break;
				}
			}
			return _TicketAssetData;
		}
	}

	private AssetData _TicketAssetData = null;

	private ItemTable.ItemData TicketItemData
	{
		get {
			if (TicketAssetData == null)
			{
				return null;
			}
			if(_TicketItemData == null)
			{
				// The asset's AssetValue is used as the item id for the master data lookup.
				_TicketItemData = MasterDataAssets.GetItemData(TicketAssetData.AssetValue);
			}
			return _TicketItemData;
		}
	}

	private ItemTable.ItemData _TicketItemData = null;

	private PopupShop Shop
	{
		get {
			return UIUtil.GetData<PopupShop>(m_data, "PopupShop", null);
		}
	}

	private bool IsBattle
	{
		get	{
			// True only when a screen is active and its name is exactly "ScreenBattle"; ItemGet
			// uses this to decide what to close.
			if(UIManager.Internal.m_ActiveScreen == null) {
				return false;
			}
			if(UIManager.Internal.m_ActiveScreen.Name != "ScreenBattle") {
				return false;
			}
			return true;
		}
	}

	public override void Hide()
	{
		if(DataAgent.Instance.HaltPurchase)
		{//	購入の通信中はいかなる手段でも閉じては行けない
			return;
		}
		base.Hide();
	}

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		Setup();
	}

	private void Setup()
	{
		SetupScrollView();
		SetupBanner();
		SetupMonsterInfo();
	}

	private void SetupScrollView()
	{
		SetPanelDepthByParent(this.m_ScrollView.panel, 1);
		SetPanelDepthByParent(this.m_ScrollBar, 1);
	}

	private void SetupBanner()
	{
		GameObject go = Resources.Load<GameObject>("UIWidgets/ListPartShopBannerLarge");
		m_Wrap.RegisterGroup("ListPartShopBannerLarge", 380, 1, 1, go, null, ( UnityEngine.GameObject itemGo, int index, int rIndex )=> {
			Dictionary<string,object> param = new Dictionary<string, object>() {
				{ "StarPieceUserData", ShopUserData},
			};
			ListPartShopBannerLarge ui = itemGo.GetComponent<ListPartShopBannerLarge>();
			ui.UpdateData(param, null);
		});
	}

	private void SetupMonsterInfo()
	{
		if(MonsterIdArray == null || MonsterIdArray.Length == 0)
		{
			return;
		}

		GameObject go = Resources.Load<GameObject>("UIWidgets/ListPartTicketMonster");
		// At most six rows are shown at once, over all monsters: with 10 ids the group gets 6 and
		// 10, and with 4 ids it gets 4 and 4.
		m_Wrap.RegisterGroup("ListPartTicketMonster", 140, MonsterIdArray.Length < 6 ? MonsterIdArray.Length : 6, MonsterIdArray.Length, go, null, ( UnityEngine.GameObject itemGo, int index, int rIndex )=> {
			// A negative rIndex is made positive before indexing, so -3 reads MonsterIdArray[3].
			int monsterIndex = rIndex < 0 ? -rIndex : rIndex;

			Dictionary<string,object> param = new Dictionary<string, object>() {
				{ "MonsterId", MonsterIdArray[monsterIndex]},
			};
			ListPartTicketMonster ui = itemGo.GetComponent<ListPartTicketMonster>();
			ui.UpdateData(param, null);
		});
	}

	public void OnTapPurchase()
	{
		if(ShopUserData == null)
		{
			return;
		}
		if(DataAgent.Instance.HaltPurchase)
		{
			return;
		}
		// Set before the request so that repeated taps and Hide are ignored until CrystalSuccess,
		// CrystalFail or CrystalCancel clears it.
		DataAgent.Instance.HaltPurchase = true;

		APIAccessParameter param = new APIAccessParameter();
		param.m_reserveItemId = 0;
		param.m_reserveStatus = 3;
		// The handlers are named by string, so these strings must match the method names in this
		// class; a failed reserve is handled the same as a cancel.
		APIAgent.Instance.Access(APIAccessId.ID.SHOP_RESERVE_ITEM, this, "SetAccessPurchase", "CrystalCancel", param, false);

	}

	private void SetAccessPurchase()
	{
		// Looks up the store product id for the offer's ShopAssetId and passes it on as a string.
		string productId = masterDataManager.Instance.getShopProductId(ShopUserData.ShopAssetId).ToString();
		Singleton<PurchaseManager>.Instance.Purchase(
			productId,
			this,
			"CrystalSuccess",
			"CrystalFail",
			"CrystalCancel"
		);
	}

	private void CrystalSuccess()
	{
		// Marks the offer as bought once more and flags it for reload, with RemainingSeconds set
		// to -1, before the parent shop redraws its items.
		ShopUserData.PurchseCount++;
		ShopManager.SetDisplayInviteDialog(false);
		ShopUserData.RemainingSeconds = -1;
		ShopUserData.IsShopReload = true;

		if(Shop != null)
		{
			Shop.RefreshItems();
		}
		
		var param = new Dictionary<string, object>()
		{ 
			{ "CrystalResult", ShopUserData.ItemNum },
		};
		// UpdateItemList runs when the confirm modal closes; the halt flag is cleared right after
		// the modal opens, not after it closes.
		UIManager.ShowModal( "PopupShopConfirm", param, UpdateItemList, false);

		DataAgent.Instance.HaltPurchase = false;
	}

	private void CrystalFail()
	{
		DataAgent.Instance.HaltPurchase = false;
		ShopManager.SetDisplayInviteDialog(false);
	}

	private void CrystalCancel()
	{
		DataAgent.Instance.HaltPurchase = false;
	}

	private void UpdateItemList(Dictionary<string, object> returnParam = null)
	{
		APIAccessParameter param = new APIAccessParameter();
		// Without a resolved reward item, m_nItemId keeps its default value.
		if(TicketItemData != null)
		{
			param.m_nItemId = TicketItemData.ItemId;
		}

		// ItemGet is given as both the success and the failure handler, so it runs however the
		// request ends.
		APIAgent.Instance.Access(APIAccessId.ID.USER_GACHA_DATA, this, "ItemGet", "ItemGet", param, false);
	}

	private void ItemListFail()
	{
		UpdateItemList();
	}

	private void ItemGet()
	{
		var paramGet = new Dictionary<string,object>();
		// Nothing is shown when the offer has no ITEM asset.
		if(TicketItemData == null)
		{
			return;
		}

		paramGet.Add("itemData", TicketItemData);
		paramGet.Add("itemTitle",ShopUserData.TicketCampaignTitle);
		UIManager.ShowModal( "ModalCommonItemGet", paramGet, x=>{
			// In battle, both the parent shop and this popup close; otherwise the exchange confirm
			// for the reward item opens with its id and count, and only this popup closes.
			if(IsBattle) {
				Shop.Hide();
				Hide();
			}
			else {
				var paramItem = new Dictionary<string,object>();
				paramItem.Add("ItemId", TicketAssetData.AssetValue);
				paramItem.Add("ItemGetNum", TicketAssetData.AssetNum);
				paramItem.Add("ExType", ExchangeData.EXCHANGE_TYPE.EXCHANGE_TYPE_EXCHANGE_CHARACTER);
				UIManager.ShowModal( "PopupItemGetConfirm", paramItem, null, false);
				Hide();
			}
		}, false);
	}

}
