/*
 * Confirms the purchase of one crystal pack. OK sets the shared DataAgent purchase lock, reserves
 * the pack through the API, then buys the product through PurchaseManager. The success, fail and
 * cancel callbacks each clear that lock, and Hide refuses to close while it is set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Crystal pack purchase confirm, opened by a shop row ("ShopStarPieceUserData", "ShopReference"):
/// the OK button reserves and buys the pack in the store; a bought pack returns "success".
/// </summary>
public class PopupBuyConfirm : UIWindow {
	/// <summary>
	/// Both properties read m_data on every use and return null when the opener gave no such entry.
	/// </summary>
	private ShopStarPieceUserData ShopUserData
	{
		get
		{
			return UIUtil.GetData<ShopStarPieceUserData>(m_data, "ShopStarPieceUserData", null);
		}
	}

	private PopupShop Shop
	{
		get
		{
			return UIUtil.GetData<PopupShop>(m_data, "ShopReference", null);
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
		// The lock is set before the reserve call, so a second tap or a Hide is turned away until
		// a callback clears it.
		DataAgent.Instance.HaltPurchase = true;

		APIAccessParameter param = new APIAccessParameter();
		param.m_reserveItemId = 0;
		param.m_reserveStatus = 3;
		// A failed reservation goes to CrystalCancel, which only frees the lock and leaves the
		// window open.
		APIAgent.Instance.Access(APIAccessId.ID.SHOP_RESERVE_ITEM, this, "SetAccessPurchase", "CrystalCancel", param, false);
	}

	private void SetAccessPurchase()
	{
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
		ShopUserData.PurchseCount++;
		if(Shop != null)
		{
			Shop.RefreshItems();
		}
		// The lock is cleared before Hide, because Hide returns without closing while it is set.
		DataAgent.Instance.HaltPurchase = false;
		AddToReturnData("success", true);
		Hide();
	}

	private void CrystalFail()
	{
		DataAgent.Instance.HaltPurchase = false;
		ShopManager.SetDisplayInviteDialog(false);
		Hide();
	}

	private void CrystalCancel()
	{
		DataAgent.Instance.HaltPurchase = false;
	}
}
