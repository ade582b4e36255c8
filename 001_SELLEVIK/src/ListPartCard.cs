/*
 * Fills one shop card from its initialization data in one of two modes: exchange for an in-game
 * asset, or a star-piece purchase. The "IsExchange" flag read in Initialize is stored and later
 * decides whether OnButton opens a confirmation modal with the stored exchange data or the
 * quick-buy crystal shop with the stored star-piece data. Initialize must run first, because both
 * button paths read the fields it sets.
 */
using System.Collections.Generic;
using UnityEngine;

public class ListPartCard : UICommonWidget
{
	[SerializeField] private UILabel m_priceText;
	[SerializeField] private UILabel m_purchasePriceText;
	[SerializeField] private UILabel m_titleText;
	[SerializeField] private UILabel m_productText;
	[SerializeField] private UILabel m_ribbonText;
	[SerializeField] private UILabel m_buttonText;
	[SerializeField] private UISprite m_ribbonSprite;
	[SerializeField] private UISprite m_priceCrystalSprite;

	/// <summary>
	/// Defaults to exchange mode, and only a data entry under "IsExchange" overwrites it.
	/// </summary>
	private bool m_isExchange = true;
	private ShopExchangeUserData m_exchangeData = null;
	private ShopStarPieceUserData m_shopStarPieceUserData = null;

	public override void Initialize(Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		string title = string.Empty;
		string product = string.Empty;
		string button = string.Empty;
		string price = string.Empty;
		string purchasePrice = string.Empty;
		int rankId = 0;

		// A missing key ends initialization early, so the labels and ribbon keep their prefab
		// values.
		if(!data.ContainsKey("IsExchange")) return;
		m_isExchange = (bool)data["IsExchange"];

		if(m_isExchange)
		{
			if(!data.ContainsKey("ExchangeData")) return;
			m_exchangeData = (ShopExchangeUserData)data["ExchangeData"];
			m_exchangeData.DumpLog(0);

			title = m_exchangeData.ShopName;
			product = m_exchangeData.ProductName;
			button = UIManager.LocalizeKey("CARD_BUY", "購入");
			// Exchange mode shows the cost as a plain number beside the crystal icon and hides the
			// purchase-price label.
			price = m_exchangeData.NeedAssetNum.ToString();
			purchasePrice = string.Empty;
			// The ribbon rank comes from AquireAssetValue here and from ProductValue in purchase
			// mode.
			rankId = m_exchangeData.AquireAssetValue;

			m_priceText.gameObject.SetActive(true);
			m_purchasePriceText.gameObject.SetActive(false);

			m_priceCrystalSprite.gameObject.SetActive(true);
		}
		else
		{
			if(!data.ContainsKey("CardPurchaseData")) return;
			m_shopStarPieceUserData = (ShopStarPieceUserData)data["CardPurchaseData"];

			title = UIManager.LocalizeKey("PROFILE_CARD_TITLE", "エレメンタルカード");
			product = m_shopStarPieceUserData.ProductName;
			button = UIManager.LocalizeKey("CARD_BUY", "購入");
			price = string.Empty;
			// Purchase mode shows the Price string as given and hides both the numeric price and
			// the crystal icon.
			purchasePrice = m_shopStarPieceUserData.Price;
			rankId = m_shopStarPieceUserData.ProductValue;

			m_priceText.gameObject.SetActive(false);
			m_purchasePriceText.gameObject.SetActive(true);

			m_priceCrystalSprite.gameObject.SetActive(false);
		}

		m_titleText.text = title;
		m_productText.text = product;
		m_buttonText.text = button;

		m_priceText.text = price;
		m_purchasePriceText.text = purchasePrice;

		// Ranks 1 and 2 both get the gold ribbon, and 3 or any other value gets silver; for
		// example, rankId 4 shows the silver text and sprite.
		switch(rankId)
		{
			case 1:	// レジェンド
				m_ribbonText.text = UIManager.LocalizeKey("CARD_GOLD");
				m_ribbonSprite.spriteName = "gold_ribbon";
				break;
			case 2:	// ゴールド
				m_ribbonText.text = UIManager.LocalizeKey("CARD_GOLD");
				m_ribbonSprite.spriteName = "gold_ribbon";
				break;
			case 3:	// シルバー
				m_ribbonText.text = UIManager.LocalizeKey("CARD_SILVER");
				m_ribbonSprite.spriteName = "silver_ribbon";
				break;
			default:	// ブロンズ(バグなどが起こらないようにシルバーの値を転置)
				m_ribbonText.text = UIManager.LocalizeKey("CARD_SILVER");
				m_ribbonSprite.spriteName = "silver_ribbon";
				break;
		}
	}

	/// <summary>
	/// Routes the tap by the mode that Initialize stored.
	/// </summary>
	public void OnButton()
	{
		if(m_isExchange == true)
		{
			ToPurchaseConfirm();
		}
		else
		{
			ToPurchaseQuickBuy();
		}
	}

	public void ToPurchaseConfirm()
	{
		Dictionary<string, object> infoParam = new Dictionary<string, object>();

		// Only the exchange data is passed to the confirmation popup.
		infoParam["ExchangeData"]	= m_exchangeData;

		UIManager.ShowModal("PopupCardConfirm", infoParam, null, false);
	}

	public void ToPurchaseQuickBuy()
	{
		// After a successful purchase, user item data is requested again and the card-get modal is
		// shown; cancelling does nothing.
		System.Action actionSuccess = () =>
		{
			APIAgent.Instance.Access(APIAccessId.ID.GET_USER_ITEM_DATA, this);
			UIManager.ShowModal("ModalCardGet");
		};
		System.Action actionCancel = () =>
		{
		};

		var param = new Dictionary<string, object>();
		// The same ShopAssetId is sent as both the purchase id and the reserve item id. The
		// description is the product name followed by a localized suffix.
		param.Add("ShopPurchaseId", m_shopStarPieceUserData.ShopAssetId);
		param.Add("GachaDescription", m_shopStarPieceUserData.ProductName + UIManager.LocalizeKey("CARD_BUY_MESSAGE1", string.Empty));
		param.Add("ReserveItemId", m_shopStarPieceUserData.ShopAssetId);

		// ItemNum is passed as the first argument, together with the success and cancel actions
		// and the crystal-merchant quick-buy type.
		ShopManager.OpenCrystalShop(m_shopStarPieceUserData.ItemNum, actionSuccess, actionCancel, null, PopupQuickBuy.QUICKTYPE.CRYSTAL_MERCHANT , param);
	}
}
