/*
 * Shows a quick-purchase popup that offers one shop item matched to an amount the player lacks, in
 * one of several modes (crystals, mana, gacha, merchants, elemental card, card buy, artifact
 * gacha). Initialize reads callbacks and amounts from the data dictionary and activates the panel
 * for the mode. It then either builds the panel from cached shop data or fetches the shop list
 * first, after which FinializeUI picks a shop entry through MakeMatchID and fills the labels.
 * Buying runs age confirmation, a reserve request to the server, then a store purchase, and the
 * Success, Fail or Cancel callbacks finish the flow. IsConnecting blocks Hide and repeat purchases
 * while a request is in flight, and m_MatchIndex, set while the UI is built, is the item that
 * SetAccessPurchase later buys.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

/// <summary>
/// クイックショップブランチWindow
/// </summary>
public class PopupQuickBuy : UIWindow 
{
	/// <summary>
	/// クイックショップブランチ種類
	/// </summary>
	public enum QUICKTYPE
	{
		/// <summary>
		/// Each value's integer is also the index into Wrap of the panel activated for that mode,
		/// so the Wrap list order must follow this enum.
		/// </summary>
		CRYSTAL,
		MANA,
		GACHA,
		GACHA_MERCHANT,
		CRYSTAL_MERCHANT,
		ELEMENTAL_CARD,
		CARD_BUY,
		ARTIFACT_GACHA = 7,    
	}
	
	/// <summary>
	/// Read from the required "QuickType" entry of the init data; every later branch keys off it.
	/// </summary>
	private QUICKTYPE						QuickType;
	
	/// <summary>
	/// Panels indexed by QUICKTYPE value; InitDataByType activates only the one for the current
	/// mode.
	/// </summary>
	[SerializeField]
	private List<GameObject>				Wrap;
	
	[Header("Crystal")]
	[SerializeField]
	private GameObject						CrystalContainer;
	
	[SerializeField] 
	private UILabel							CrystalAmountLabel;
	
	[SerializeField] 
	private UILabel							CurrencyAmountLabel;
	[SerializeField] 
	private UILabel							GachaTypeLabel;
	
	[Header("Topaz")]
	[SerializeField]
	private GameObject						TopazContainer;

	[SerializeField]
	private UILabel							TopazAmountLabel;

	[SerializeField]
	private UITexture						TopazTexture;

	[Header("Mana")]
	[SerializeField] 
	private UILabel							LackCrystalDescriptionForMana;
	
	[SerializeField] 
	private UILabel							LackCrystalAmountForMana;
	
	[SerializeField] 
	private UILabel							ExchangeManaAmountForMana;
	
	[SerializeField] 
	private UILabel							CurrencyAmountForMana;
	
	[SerializeField] 
	private UILabel							ConfirmLabelForMana;
	
	[Header("Gacha")]	
	[SerializeField] 
	private UILabel							PrizeDescriptionForGacha;
	
	[SerializeField] 
	private UILabel							LackManaDescriptionForGacha;

	[SerializeField] 
	private UILabel							LackCrystalAmountForGacha;
	
	[SerializeField] 
	private UILabel							ExchangeManaAmountForGacha;
	
	[SerializeField] 
	private UILabel							CurrencyAmountForGacha;
	
	[SerializeField] 
	private UILabel							ConfirmLabelForGacha;

	[SerializeField] 
	[Header("Gacha Merchant")]
	private UISprite						gachaMerchantBuyButtonSprite;
	
	[SerializeField] 
	private BoxCollider						gachaMerchantBuyButtonCollider;	
	
	[SerializeField] 
	private UILabel							gachaMerchantTitleLabel;
	
	[SerializeField] 
	private UILabel							gachaMerchantSubTitleLabel;
	
	[SerializeField] 
	private UILabel							gachaMerchantBuyButtonLabel;	
	
	[Header("Friend Invite")]
	[SerializeField]
	private GameObject						NormalBorder;

	[SerializeField]
	private GameObject						InviteBorder;
	
	[SerializeField]
	private UITexture						InviteBanner;

	/// <summary>
	/// SuccessCB and CancelCB come from the init data; IsSuccessCalled lets Hide skip CancelCB once
	/// the success callback has run.
	/// </summary>
	private System.Action 					SuccessCB;
	private System.Action 					CancelCB;
	private bool 							IsSuccessCalled;
	
	private bool							IsGachaMode;
	/// <summary>
	/// True while a shop-list, reserve, store or item-data request is pending; Hide, OpenShopPopup
	/// and Confirm_BuyCrystal return early while it is set.
	/// </summary>
	private bool 							IsConnecting;
	/// <summary>
	/// When true, MakeMatchID accepts only an exact ShopAssetId match and skips the fallback search
	/// by item count.
	/// </summary>
	private bool							IsShopPurchaseIdSearch;
	
	private ShopData						m_shopData;
	private int								m_shopPurchaseId;
	private int								AccquireMana;
	private int								NecessaryMana;
	/// <summary>
	/// Minimum crystal count an item must hold to be matched; replaced by init data, by
	/// ShowCrystalUI with the matched item's count, or by ShowGachaUICommon with the computed need.
	/// </summary>
	private int								m_NeedCrystal = 5;
	/// <summary>
	/// -1 means no shop item matched; set by MakeMatchID and read when the purchase is sent.
	/// </summary>
	private int								m_MatchIndex = -1;
	private int								GachaIndex;
	private string 							gachaDescription = string.Empty;
	
	/// <summary>
	/// Set only when the init data carries ReserveItemId in a merchant or elemental-card mode; it
	/// switches which reserve status the server requests send.
	/// </summary>
	private bool 							m_reserveFlag;
	private int 							m_reserveItemId;

	/// <summary>
	/// Set only for GACHA_MERCHANT with a GachaThemeId; SetAccessPurchase saves resume data from it
	/// and CancelReserveAccess deletes that data.
	/// </summary>
	private bool							m_gachaResumeFlag;
	private int 							m_gachaResumeThemeId;

	/// <summary>
	/// When still true at close, OnFinal opens the invite popup; every success, failure and
	/// shop-redirect path clears it first.
	/// </summary>
	private bool 							m_displayInviteDialog;

	/// <summary>
	/// Gates BuyCrystal so a purchase cannot start before FinializeUI has run.
	/// </summary>
	private bool							m_buildUICompFlg;

	private Header							m_header = null;
	
	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		
		// Blur on the indicator's header is turned off while the popup is open and turned back on
		// in OnFinal.
		WindowIndicator size = UIManager.GetWindow("WindowIndicator") as WindowIndicator;
		if (size != null) {
			m_header = size.header;
			m_header.ToggleBlur(false);
		}
		
		m_displayInviteDialog = false;
		// The invite dialog is queued only when the feature is available and flagged to show; any
		// "DisableInvite" key, whatever its value, cancels it.
		if (masterDataManager.Instance.isFriendInviteAvailable())
		{
			if (masterDataManager.Instance.IsShowInvite)
			{
				m_displayInviteDialog = true;
			}
		}			

		if (data != null) {
			if (data.ContainsKey("DisableInvite")) {
				m_displayInviteDialog = false;
			}
		}

		// クイックショップブランチの情報初期化
		m_shopPurchaseId = 0;
		m_reserveFlag = false;
		m_gachaResumeFlag = false;
		m_buildUICompFlg = false;
		// Flags are reset before InitDataByType because it may set the reserve and resume flags
		// again from the data.
		InitDataByType(data);
	}

	public override void OnFinal()
	{
		if (m_header != null) {
			m_header.ToggleBlur(true);
		}

		base.OnFinal();

		// A forced destroy skips the invite popup; otherwise it is shown once and IsShowInvite is
		// cleared so it is not queued again.
		if (IsForceDestroy == false) {
			if (m_displayInviteDialog)
			{
				UIManager.ShowModal("PopupInvite", null, null, false);
				masterDataManager.Instance.IsShowInvite = false;
			}
		}
	}
	
	private void InitDataByType(Dictionary<string, object> data)
	{
		if (data != null)
		{
			// Reading this key directly means the init data must contain it; the other keys are
			// optional and keep their defaults when absent.
			QuickType = (QUICKTYPE)data["QuickType"];

			if (data.ContainsKey("SuccessCB"))
			{
				SuccessCB = (Action)data["SuccessCB"];
			}

			if (data.ContainsKey("CancelCB"))
			{
				CancelCB = (Action)data["CancelCB"];
			}			

			if (data.ContainsKey("GachaIndex"))
			{	
				GachaIndex = (int)data["GachaIndex"];
			}

			// 必要クリスタル数取得
			if (data.ContainsKey("NeedCrystal"))
			{
				m_NeedCrystal = (int)data["NeedCrystal"];
			}
			
			// ShopId取得
			if (data.ContainsKey("ShopPurchaseId"))
			{
				m_shopPurchaseId = (int)data["ShopPurchaseId"];
			}	
			
			// 必要マナ数UserData取得
			if (data.ContainsKey("NecessaryMana"))
			{	
				NecessaryMana = (int)data["NecessaryMana"];
			}
			
			// 獲得マナ数取得
			if (data.ContainsKey("AccquireMana"))
			{	
				AccquireMana = (int)data["AccquireMana"];
			}		
			
			// ガチャの説明文取得
			if (data.ContainsKey("GachaDescription"))
			{
				gachaDescription = (string)data["GachaDescription"];
			}

			if (data.ContainsKey("IsShopPurchaseIdSearch"))
			{
				IsShopPurchaseIdSearch = (bool)data["IsShopPurchaseIdSearch"];
			}

			// Both containers start hidden; ShowCrystalUI turns them back on only when a matching
			// item exists.
			UIUtil.SetActive(CrystalContainer, false);
			UIUtil.SetActive(TopazContainer, false);

			SwitchBorder();

			// The enum value picks the panel, so ARTIFACT_GACHA (7) uses the eighth entry of Wrap.
			Wrap[(int)QuickType].SetActive(true);
			
			#region "クリスタル商人

			if (QuickType == PopupQuickBuy.QUICKTYPE.GACHA_MERCHANT)
			{				
				gachaMerchantSubTitleLabel.text = UIUtil.ReplaceLine(gachaDescription);
				
				gachaMerchantBuyButtonLabel.text = UIManager.LocalizeKey("QUICKBUY_BTN_SUMMON", null);
				
				// The buy button starts greyed out with its collider disabled; ShowGachaMerchantUI
				// or ShowElementalCardUI re-enables it only when a shop item matches.
				gachaMerchantBuyButtonSprite.color = Util.convertColor(128, 128, 128, 255);
				gachaMerchantBuyButtonLabel.color = Util.convertColor(128, 128, 128, 255);
				gachaMerchantBuyButtonCollider.enabled = false;
			
				// リセーブ項目を探して取得
				if (data.ContainsKey("ReserveItemId"))
				{	
					// A reserved item makes CheckReserveAccess send the reserve id instead of the
					// plain purchase-start request.
					m_reserveItemId = (int)data["ReserveItemId"];
					m_reserveFlag = true;
				}

				// ガチャ再開用
				if (data.ContainsKey("GachaThemeId")) {
					m_gachaResumeThemeId = (int)data["GachaThemeId"];
					m_gachaResumeFlag = true;
				}
			} 
			else if (QuickType == PopupQuickBuy.QUICKTYPE.CRYSTAL_MERCHANT)
			{				
				gachaMerchantSubTitleLabel.text = UIUtil.ReplaceLine(gachaDescription);
				
				gachaMerchantBuyButtonLabel.text = UIManager.LocalizeKey("QUICKBUY_BTN_BUY", null);
				
				gachaMerchantBuyButtonSprite.color = Util.convertColor(128, 128, 128, 255);
				gachaMerchantBuyButtonLabel.color = Util.convertColor(128, 128, 128, 255);
				gachaMerchantBuyButtonCollider.enabled = false;
			
				// リセーブ項目を探して取得
				if (data.ContainsKey("ReserveItemId"))
				{	
					m_reserveItemId = (int)data["ReserveItemId"];
					m_reserveFlag = true;
				}
			}
			else if (QuickType == PopupQuickBuy.QUICKTYPE.ELEMENTAL_CARD)
			{				
				gachaMerchantSubTitleLabel.text = UIUtil.ReplaceLine(gachaDescription);
				
				gachaMerchantBuyButtonLabel.text = UIManager.LocalizeKey("QUICKBUY_BTN_BUY", null);
				
				gachaMerchantBuyButtonSprite.color = Util.convertColor(128, 128, 128, 255);
				gachaMerchantBuyButtonLabel.color = Util.convertColor(128, 128, 128, 255);
				gachaMerchantBuyButtonCollider.enabled = false;
			
				// リセーブ項目を探して取得
				if (data.ContainsKey("ReserveItemId"))
				{	
					m_reserveItemId = (int)data["ReserveItemId"];
					m_reserveFlag = true;
				}
			}
			
			#endregion
			// With no shop data or an empty purchase list the list is fetched first; IsConnecting
			// keeps Hide from closing the popup until ShopListSuccess or ShopListFail clears it.
			if (  (masterDataManager.Instance.shopData == null) || 
			    (masterDataManager.Instance.shopData.ShopPurchaseItemList.Length == 0)  )
			{
				IsConnecting = true;
				APIAgent.Instance.Access(APIAccessId.ID.SHOP_GET_LIST, this, "ShopListSuccess", "ShopListFail");
			}
			else
			{
				// Cached data is used directly when every item is sellable and exchangeable;
				// otherwise the list is requested again and ShopListSuccess shows the stop alert
				// if it still fails the check.
				if (IsShopPurchaseOK())
					FinializeUI();
				else
				{
					// 商品在庫がなければショップ情報を再取得
					APIAgent.Instance.Access(APIAccessId.ID.SHOP_GET_LIST, this, "ShopListSuccess", "ShopListFail");
				}
			}
		}	
	}
	
	#region " Friend Invite Banner

	/// <summary>
	/// Every branch leaves NormalBorder active and InviteBorder inactive, whatever the mode.
	/// </summary>
	private void SwitchBorder()
	{
		if (!masterDataManager.Instance.isFriendInviteAvailable())
		{
			NormalBorder.SetActive(true);
			InviteBorder.SetActive(false);
			return ;
		}

		if (QuickType == QUICKTYPE.GACHA || QuickType == QUICKTYPE.ARTIFACT_GACHA)
		{
			NormalBorder.SetActive(true);
			InviteBorder.SetActive(false);
		}
		else
		{
			NormalBorder.SetActive(true);
			InviteBorder.SetActive(false);
		}
	}
			

	#endregion

	// ショップ情報取得
	private void ShopListSuccess()
	{
		// Called back by APIAgent under the name given in the Access call; the freshly loaded data
		// is checked again before any UI is built.
		IsConnecting = false;
		if (IsShopPurchaseOK())
			FinializeUI();
		else
			HideAndShowShopStopAlert();
	}

	/// <summary>
	/// The invite flag is cleared so OnFinal does not open the invite popup after a failed load,
	/// and Hide then fires CancelCB.
	/// </summary>
	private void ShopListFail()
	{
		IsConnecting = false;
		m_displayInviteDialog = false;
		Hide();
	}
	
	/// <summary>
	/// ショップ非表示
	/// </summary>
	public override void Hide()
	{
		// The popup cannot close mid-request; any close without a prior success, including the
		// load failure and shop-stop paths, calls CancelCB.
		if (IsConnecting == true) {
			return ;
		}
		if (CancelCB != null && IsSuccessCalled == false) {
			CancelCB();
		}
		base.Hide();
	}

	/// <summary>
	/// Reads the shop data once into m_shopData; both merchant types share ShowGachaMerchantUI.
	/// </summary>
	void FinializeUI()
	{
		m_shopData = masterDataManager.Instance.shopData;
		
		// 各種ボックスの表示する
		switch (QuickType)
		{
			case PopupQuickBuy.QUICKTYPE.CRYSTAL:
			{
				ShowCrystalUI();
			}
			break;
			
			case PopupQuickBuy.QUICKTYPE.MANA:
			{
				ShowManaUI();
			}
			break;
			
			case PopupQuickBuy.QUICKTYPE.GACHA:
			{			
				ShowGachaUI();
			}
			break;
			
			case PopupQuickBuy.QUICKTYPE.GACHA_MERCHANT:
			{
				ShowGachaMerchantUI();
			}
			break;
			
			case PopupQuickBuy.QUICKTYPE.CRYSTAL_MERCHANT:
			{
				ShowGachaMerchantUI();
			}
			break;
			case PopupQuickBuy.QUICKTYPE.ELEMENTAL_CARD:
			{
				ShowElementalCardUI();
			}
			break;

			case PopupQuickBuy.QUICKTYPE.CARD_BUY:
			{
				ShowCardBuyUI();
			}
			break;
			
			case PopupQuickBuy.QUICKTYPE.ARTIFACT_GACHA:
			{			
				ShowArtifactGachaUI();
			}
			break;
		}
		
		// Set even when no item matched, so BuyCrystal is unblocked as soon as a panel has been
		// built.
		m_buildUICompFlg = true;
	}

	/// <summary>
	/// A null list counts as acceptable, but an empty list or any single unsellable or
	/// unexchangeable entry makes the result false; for example, three purchase items with one not
	/// sellable give false.
	/// </summary>
	private bool IsShopPurchaseOK()
	{
		bool PurchaseOK = true;
		bool ExchangeOK = true;

		ShopStarPieceUserData[] shopPurchaseItemList = masterDataManager.Instance.shopData.ShopPurchaseItemList;
		if (shopPurchaseItemList != null) {
			if (shopPurchaseItemList.Length == 0) {
				PurchaseOK = false;
			} else {
				for (int i = 0; i < shopPurchaseItemList.Length; i++)
				{
					ShopStarPieceUserData shopItem = shopPurchaseItemList[i];
					if (!shopItem.IsSellable(true))
					{
						PurchaseOK = false;	// セール不可
					}
				}
			}
		}

		ShopGameMoneyUserData[] shopGameMoneyUserDataArray = masterDataManager.Instance.shopData.shopGameMoneyUserDataArray;
		if (shopGameMoneyUserDataArray != null) {
			if (shopGameMoneyUserDataArray.Length == 0) {
				ExchangeOK = false;
			} else {
				for (int i = 0; i < shopGameMoneyUserDataArray.Length; i++)
				{
					ShopGameMoneyUserData shopItem = shopGameMoneyUserDataArray[i];
					if (!shopItem.IsExchangable())
					{
						ExchangeOK = false;	// 交換できない
					}
				}
			}
		}

		return (PurchaseOK && ExchangeOK);
	}
	
	/// <summary>
	/// The invite flag is cleared and closing the message modal hides the popup, which also fires
	/// CancelCB.
	/// </summary>
	private void HideAndShowShopStopAlert()
	{
		m_displayInviteDialog = false;

		var recievedInfo = new Dictionary<string, object>();
		recievedInfo.Add("Title", UIManager.LocalizeTitleKey("SHOP_PURCHASE_STOP", "ショップ閉鎖"));
		recievedInfo.Add("Message", UIManager.LocalizeKey("SHOP_PURCHASE_STOP", "ただいまSHOP機能を停止しております"));
		UIManager.ShowModal("ModalMessage", recievedInfo,(Dictionary<string, object> param) => {
			Hide();
		});
	}
	
	/// <summary>
	/// After MakeMatchID, the matched item's count replaces m_NeedCrystal and its price string is
	/// reduced by GetNumberFromString; if ListPartShop.GetPrice reads it as zero or less, an error
	/// text is shown instead.
	/// </summary>
	private void ShowCrystalUI()
	{
		// クリスタル数をShopのものをパース
		MakeMatchID();
		
		if (m_MatchIndex >= 0)
		{
			string price = m_shopData.ShopPurchaseItemList[m_MatchIndex].Price;
			m_NeedCrystal = m_shopData.ShopPurchaseItemList[m_MatchIndex].ItemNum;
			CrystalAmountLabel.text = m_NeedCrystal.ToString();
			price = UIUtil.GetNumberFromString(price);

			float priceNum = ListPartShop.GetPrice(price, 1);
			if (priceNum <= 0)
			{
				price = "エラー";
			}
			CurrencyAmountLabel.text = price;
			
			UIUtil.SetActive(CrystalContainer, true);

			// The topaz container shows only when the matched item carries topaz data with a
			// positive count; otherwise the crystal container is moved to local x 140.
			AssetData data = GetTopazData();
			if (data != null && data.AssetNum > 0)
			{
				UIUtil.SetActive(TopazContainer, true);

				TopazAmountLabel.text = data.AssetNum.ToString();
				AssetManager.SetItemTexture(data.AssetValue, TopazTexture);
			}
			else
			{
				UIUtil.SetActive(TopazContainer, false);
				CrystalContainer.transform.localPosition = new Vector3(140f, 0, 0);
			}				
		}
	}
	
	/// <summary>
	/// The label's own text is used as the format string; "{0:n0}" adds group separators, so 1500
	/// renders as "1,500" under a comma-grouping culture.
	/// </summary>
	private void ShowManaUI()
	{   // マナUI
		LackCrystalDescriptionForMana.text = string.Format(LackCrystalDescriptionForMana.text, (string.Format("{0:n0}", m_NeedCrystal)));
		
		// マナ不足時はクリスタル数をShopと照らし合わせてパース
		MakeMatchID();
		
		if (m_MatchIndex >= 0)
		{			
			// Shows the matched item's crystal count with the mana amount AccquireMana from the
			// init data; nothing is filled when no item matches.
			int saveNum = m_shopData.ShopPurchaseItemList[m_MatchIndex].ItemNum;
			LackCrystalAmountForMana.text = saveNum + "";
			ExchangeManaAmountForMana.text = string.Format("{0:n0}", AccquireMana);
			string price = m_shopData.ShopPurchaseItemList[m_MatchIndex].Price;
			CurrencyAmountForMana.text = UIUtil.GetNumberFromString(price);
			ConfirmLabelForMana.text = string.Format(ConfirmLabelForMana.text, (string.Format("{0:n0}", saveNum)), (string.Format("{0:n0}", AccquireMana)));
		}
	}
	
	/// <summary>
	/// Only re-enables the buy button that InitDataByType greyed out, and only when an item matches
	/// m_NeedCrystal.
	/// </summary>
	private void ShowGachaMerchantUI()
	{
		// クリスタル商人UI
		
		// クリスタル数をShopのものをパース
		MakeMatchID();
		
		if (m_MatchIndex >= 0)
		{
			gachaMerchantBuyButtonSprite.color = Util.convertColor(255, 255, 255, 255);			
			gachaMerchantBuyButtonLabel.color = Util.convertColor(255, 255, 255, 255);
			gachaMerchantBuyButtonCollider.enabled = true;
		}
	}
	
	/// <summary>
	/// A positive GachaIndex always gets the TITLE3 and SUBTITLE3 texts; otherwise the index is
	/// looked up in gachaLists, and the normal or normal-free categories get TITLE1 and SUBTITLE1.
	/// </summary>
	private void ShowGachaUI()
	{   // ガチャUI		
		
		if (GachaIndex > 0)
		{		
			GachaTypeLabel.textKey = "QUICKBUY_SUMMON_TITLE3";
			GachaTypeLabel.text = UIManager.LocalizeKey(GachaTypeLabel.textKey, string.Empty);
			
			PrizeDescriptionForGacha.textKey = "QUICKBUY_SUBTITLE3";
			PrizeDescriptionForGacha.text = UIManager.LocalizeKey(PrizeDescriptionForGacha.textKey, string.Empty);			
		}
		else
		{
			if (masterDataManager.Instance.gachaData.gachaLists.ContainsKey(GachaIndex) &&
				(masterDataManager.Instance.gachaData.gachaLists[GachaIndex].GachaType == GachaData.GachaCategory.Nomal ||
				masterDataManager.Instance.gachaData.gachaLists[GachaIndex].GachaType == GachaData.GachaCategory.NormalFree))
			{
				GachaTypeLabel.textKey = "QUICKBUY_SUMMON_TITLE1";
				GachaTypeLabel.text = UIManager.LocalizeKey(GachaTypeLabel.textKey, string.Empty);
				
				PrizeDescriptionForGacha.textKey = "QUICKBUY_SUBTITLE1";
				PrizeDescriptionForGacha.text = UIManager.LocalizeKey(PrizeDescriptionForGacha.textKey, string.Empty);
			}
			else
			{
				GachaTypeLabel.textKey = "QUICKBUY_SUMMON_TITLE3";
				GachaTypeLabel.text = UIManager.LocalizeKey(GachaTypeLabel.textKey, string.Empty);
				
				PrizeDescriptionForGacha.textKey = "QUICKBUY_SUBTITLE3";
				PrizeDescriptionForGacha.text = UIManager.LocalizeKey(PrizeDescriptionForGacha.textKey, string.Empty);
			}
		}
		
		ShowGachaUICommon();
	}

	private void ShowArtifactGachaUI()
	{   // ガチャUI
		// The artifact gacha data comes from the "afGachaData" entry of the init data, and its
		// Description replaces the prize text.
		ArtifactGachaData gachaData = UIUtil.GetData<ArtifactGachaData>(m_data, "afGachaData");

		GachaTypeLabel.textKey = "QUICKBUY_SUMMON_TITLE3";
		GachaTypeLabel.text = UIManager.LocalizeKey(GachaTypeLabel.textKey, string.Empty);
		
		PrizeDescriptionForGacha.text = gachaData.Description;

		ShowGachaUICommon();
	}
	
	/// <summary>
	/// Converts the mana shortfall into crystals, then fills the exchange and price labels from two
	/// lookups: MakeMatchID picks the purchase item and MakeMatchIDForMana picks the exchange
	/// entry.
	/// </summary>
	private void ShowGachaUICommon()
	{
		// 必要マナ表示
		LackManaDescriptionForGacha.text = string.Format(UIManager.LocalizeKey("QUICKBUY_REQUIRED"), (string.Format("{0:n0}", NecessaryMana)));

		// 必要クリスタル数を取得
		int exchangeRate = 1;
		// A non-positive CRYSTAL_RATE falls back to 1000 mana per crystal, which also keeps the
		// division below from dividing by zero.
		if (masterDataManager.Instance.CRYSTAL_RATE > 0)
		{
			exchangeRate = masterDataManager.Instance.CRYSTAL_RATE;
		}
		else
		{
			exchangeRate = 1000; // hack為に１０００と設定
		}
		// Rounds the division up: with NecessaryMana 2500 and rate 1000, 2500 / 1000 gives 2, and
		// the remainder 500 adds 1, for 3 crystals.
		int needCurrency = NecessaryMana / exchangeRate;
		needCurrency += (NecessaryMana % exchangeRate > 0) ? 1 : 0;
		
		m_NeedCrystal = needCurrency;
		
		Debug.LogWarning("NeedMana : " + NecessaryMana + "  ExchangeRate: " + exchangeRate + "  DivisionResult: " + needCurrency);
		
		MakeMatchID();
		// OpenShop側でも必要クリスタル数が変わるので必要クリスタル数でそのIndexを取得
		int needCrystalIndex = MakeMatchIDForMana(m_NeedCrystal);
		// Without an exchange entry the labels keep their prefab text and IsGachaMode stays false.
		if (needCrystalIndex < 0)
		{
			return;
		}
		
		// The mana granted and the crystal cost both come from the same exchange entry chosen for
		// the computed crystal need.
		int acqManaNum = m_shopData.shopGameMoneyUserDataArray[needCrystalIndex].GameMoneyNum;
		ExchangeManaAmountForGacha.text = string.Format("{0:n0}", acqManaNum);
		
		int lackCrystal = m_shopData.shopGameMoneyUserDataArray[needCrystalIndex].Price;
		
		LackCrystalAmountForGacha.text = lackCrystal + "";
		string price = m_shopData.ShopPurchaseItemList[m_MatchIndex].Price;
		CurrencyAmountForGacha.text = UIUtil.GetNumberFromString(price);
		ConfirmLabelForGacha.text = string.Format(UIManager.LocalizeKey("QUICKBUY_SUMMARY"), (string.Format("{0:n0}", lackCrystal)), (string.Format("{0:n0}", acqManaNum)));
		
		// Once set, a completed purchase blocks further OpenShopPopup and Confirm_BuyCrystal
		// calls.
		IsGachaMode = true;
	}

	private void ShowElementalCardUI()
	{   // エレメンタルショップ
		
		// クリスタル数をShopのものをパース
		MakeMatchID();
		
		if (m_MatchIndex >= 0)
		{
			gachaMerchantBuyButtonSprite.color = Util.convertColor(255, 255, 255, 255);			
			gachaMerchantBuyButtonLabel.color = Util.convertColor(255, 255, 255, 255);
			gachaMerchantBuyButtonCollider.enabled = true;
		}
	}

	/// <summary>
	/// Fills the CARD_BUY panel by finding its children by path, so renaming those objects in the
	/// prefab breaks this lookup.
	/// </summary>
	private void ShowCardBuyUI()
	{   // カード購入UI
		// クリスタル数をShopのものをパース
		MakeMatchID();
		
		if (m_MatchIndex >= 0)
		{
			ShopStarPieceUserData shopData = m_shopData.ShopPurchaseItemList[m_MatchIndex];
			ArenaFreePass card = null;
			UserArenaFreePassData freePassCard = masterDataManager.Instance.userDataInfo.UserArenaFreePass;
			// The card is looked up by the first item's AssetValue; with no items or no card
			// found, the card labels keep their prefab text.
			if (shopData.itemList.Length > 0){
				card = freePassCard.GetCard(shopData.itemList[0].AssetValue);
			}

			GameObject wrapObj = Wrap[(int)QUICKTYPE.CARD_BUY];
			UILabel title = wrapObj.transform.FindChild("Title_Card").GetComponent<UILabel>();
			GameObject box = wrapObj.transform.FindChild("Itembox").gameObject;
			UISprite texture = box.transform.FindChild("item/freepassTex").GetComponent<UISprite>();
			UILabel boxTitle = box.transform.FindChild("info/Title_Freepass").GetComponent<UILabel>();
			UILabel boxDesc = box.transform.FindChild("info/T_Freepass").GetComponent<UILabel>();
			GameObject badge = box.transform.FindChild("Badge_icon").gameObject;
			GameObject limited = box.transform.FindChild("limited_icon").gameObject;
			GameObject ribbon = box.transform.FindChild("ribbon_icon").gameObject;
			UILabel limit = wrapObj.transform.FindChild("T_Deadline").GetComponent<UILabel>();
			UILabel price = wrapObj.transform.FindChild("Price/T_Price").GetComponent<UILabel>();
			UILabel messageTitle = wrapObj.transform.FindChild("Msg/T_Message").GetComponent<UILabel>();

			price.text = shopData.Price;
			limit.text = shopData.ProductDescription;
			title.text = UIManager.LocalizeTitleKey("PURCHASE_CARD_BUY_MESSAGE");
			if (card != null){
				boxTitle.text = card.Name;
				boxDesc.text = card.Description;
				messageTitle.text = UIUtil.Format(UIManager.LocalizeKey("PURCHASE_CARD_BUY_MESSAGE"),card.Name);
			}
			badge.SetActive(true);
			limited.SetActive(false);
			ribbon.SetActive(false);

			// 成功時にスターピースゲット画面を表示する
			CreateSuccessCallback();
		}
	}

	/// <summary>
	/// With a shop purchase id, an item whose ShopAssetId equals it wins; otherwise the first item
	/// with LimitCount 0 and ItemNum at least m_NeedCrystal is used. For example, with unlimited
	/// counts [1, 5, 10] and a need of 3, index 1 is chosen.
	/// </summary>
	private void MakeMatchID()
	{
		bool needShopPurchaseIdMatch = false;
		if (m_shopPurchaseId > 0)
		{
			needShopPurchaseIdMatch = true;
		}
		if (needShopPurchaseIdMatch == true)
		{
			int indexNumMatchOk = -1;
			int indexPurchaseIdMatch = -1;
			// The loop never breaks, so if several items share the id, the last one is kept.
			for (int i = 0; i < m_shopData.ShopPurchaseItemList.Length; i++)
			{
				if (m_shopData.ShopPurchaseItemList[i].ShopAssetId == m_shopPurchaseId)
				{
					indexPurchaseIdMatch = i;
				}
				else 
				{
					// Limited items, or all items when IsShopPurchaseIdSearch is set, are skipped
					// as fallbacks, so in search mode only an exact id match can be chosen.
					if (m_shopData.ShopPurchaseItemList[i].LimitCount > 0 ||
					    IsShopPurchaseIdSearch == true)
					{
						continue;
					}
					else 
					{
						if (indexNumMatchOk < 0 &&
						    m_shopData.ShopPurchaseItemList[i].ItemNum >= m_NeedCrystal)
						{
							indexNumMatchOk = i;
						}
					}
				}
			}
			m_MatchIndex = indexPurchaseIdMatch;
			if (indexPurchaseIdMatch < 0)
			{
				m_MatchIndex = indexNumMatchOk;
			}
		}
		else 
		{
			// This branch does not reset m_MatchIndex, so when nothing qualifies it keeps its
			// prior value, which is -1 on first use.
			for (int i = 0; i < m_shopData.ShopPurchaseItemList.Length; i++)
			{
				if (m_shopData.ShopPurchaseItemList[i].LimitCount > 0)
				{
					continue;
				}
				else 
				{
					if (m_shopData.ShopPurchaseItemList[i].ItemNum >= m_NeedCrystal)
					{
						m_MatchIndex = i;
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Returns the first exchange entry whose crystal price is at least the need, or the last entry
	/// when none costs enough. For example, prices [1, 3, 10] give index 1 for a need of 2 and
	/// index 2 for a need of 12.
	/// </summary>
	private int MakeMatchIDForMana(int Crystal)
	{
		int crystalPrice = 0;
		for (int i = 0; i < m_shopData.shopGameMoneyUserDataArray.Length; i++)
		{
			crystalPrice = m_shopData.shopGameMoneyUserDataArray[i].Price;
			if (crystalPrice >= Crystal)
			{
				return i;
			}
		}
		
		// After a full pass, crystalPrice holds the last entry's price, which is below the need;
		// an empty array gives Length - 1, that is -1.
		if (Crystal >= crystalPrice) return (m_shopData.shopGameMoneyUserDataArray.Length - 1);
		
		return -1;
	}
	
	/// <summary>
	/// A GoToShopCB in the init data replaces the default redirect; otherwise gacha modes open the
	/// mana shop with NecessaryMana and all other modes open the crystal shop with m_NeedCrystal.
	/// </summary>
	public void OpenShopPopup()
	{
		if (IsConnecting == true || (IsGachaMode == true && IsSuccessCalled == true)) {
			return ;
		}

		//キャンセルを押したらShopに遷移する
		if (m_data.ContainsKey("GoToShopCB") && m_data["GoToShopCB"] != null)
		{
			// m_displayInviteDialog is not cleared on this path, so OnFinal may still open the
			// invite popup.
			Action gotoShopCB = (Action)m_data["GoToShopCB"];
			if (gotoShopCB != null){
				gotoShopCB();
			}
		}
		else
		{
			if (QuickType == PopupQuickBuy.QUICKTYPE.GACHA || QuickType == PopupQuickBuy.QUICKTYPE.ARTIFACT_GACHA)
			{
				bool _displayInviteDialog = m_displayInviteDialog;
				int _NeedCrystal = NecessaryMana;
				ShopManager.OpenShop(PopupShop.SHOP_LIST_TYPE.MANASHOP, false, null, CancelCB, null, false, _displayInviteDialog, ShopManager.FromWhrere.NONE, _NeedCrystal);
			}
			else
			{
				bool _displayInviteDialog = m_displayInviteDialog;
				int _NeedCrystal = m_NeedCrystal;
				ShopManager.OpenShop(PopupShop.SHOP_LIST_TYPE.CRYSTALSHOP, false, null, CancelCB, null, false, _displayInviteDialog, ShopManager.FromWhrere.NONE, _NeedCrystal);
			}
			
			// The invite flag is handed to the shop and cleared here so OnFinal does not open the
			// invite popup a second time.
			m_displayInviteDialog = false;
		}

		// base.Hide bypasses the override, so CancelCB is not called here; the default path passes
		// it to the shop instead.
		base.Hide();
	}

	public void BuyCrystal()
	{
		if (m_buildUICompFlg == false) {
			return ;
		}
		
		// A missing "AgeConfirm" pref also fails the check, so the age modal is shown; the
		// purchase continues only if the modal returns an "AgeConfirmed" key.
		if (!PlayerPrefs.GetString("AgeConfirm").Equals("COMPLETE"))
		{
			UIManager.ShowModal("PopupShopAgeConfirm", null, (dict) => {
				if (dict.ContainsKey("AgeConfirmed")) {
					Confirm_BuyCrystal();
				} else {
					// cancelled
				}
			});
		}
		else
		{
			Confirm_BuyCrystal();
		}
	}

	/// <summary>
	/// IsConnecting is set right after sending the reserve request and is cleared only by Success,
	/// Cancel or Fail.
	/// </summary>
	public void Confirm_BuyCrystal()
	{
		if (IsConnecting == true || (IsGachaMode == true && IsSuccessCalled == true)) {
			return ;
		}
		CheckReserveAccess();
		IsConnecting = true;
	}

	#region "アイテム購入リセーブ"

	/// <summary>
	/// Both branches send SHOP_RESERVE_ITEM and continue to SetAccessPurchase on success or to
	/// Cancel on failure; they differ only in the reserve id and status sent.
	/// </summary>
	private void CheckReserveAccess()
	{
		if (m_reserveFlag == true)
		{
			// リセーブ確捨要求（接続中）
			APIAccessParameter param = new APIAccessParameter();
			param.m_reserveItemId = m_reserveItemId;
			param.m_reserveStatus = 2;
			APIAgent.Instance.Access(APIAccessId.ID.SHOP_RESERVE_ITEM, this, "SetAccessPurchase", "Cancel", param);
		}
		else
		{
			// リセーブ無しの場合は購入処理要求
			// リセーブ確捨要求（購入開始）
			APIAccessParameter param = new APIAccessParameter();
			param.m_reserveItemId = 0;
			param.m_reserveStatus = 3;
			APIAgent.Instance.Access(APIAccessId.ID.SHOP_RESERVE_ITEM, this, "SetAccessPurchase", "Cancel", param);
		}
	}

	private void SetAccessPurchase()
	{
		// Resume data is written only for a GACHA_MERCHANT popup that has both a reserve id and a
		// theme id; CancelReserveAccess deletes it again.
		if (m_reserveFlag && m_gachaResumeFlag) {
			LocalQuestMgr.Add_OtherSaveData("GachaThemeId", m_gachaResumeThemeId);
			LocalQuestMgr.Add_OtherSaveData("GachaResult", "Resume", true);
			LocalQuestMgr.Save_OhterFileData();
		}

		// The item chosen while the UI was built is re-checked here, and the popup is hidden if it
		// is no longer sellable.
		ShopStarPieceUserData data = m_shopData.ShopPurchaseItemList[m_MatchIndex];
		if (!data.IsSellable(true)) {
			Hide();
			return ;
		}
		int shopAssetId = data.ShopAssetId;
		string id = masterDataManager.Instance.getShopProductId(shopAssetId).ToString();
		
		// The store product id comes from master data for the item's ShopAssetId; the named
		// methods receive success, failure and cancellation.
		Singleton<PurchaseManager>.Instance.Purchase(id, this, "Success", "FailedReserveAccess", "CancelReserveAccess");
	}

	/// <summary>
	/// With a reserved item the failure is reported to the server before Fail runs; this method is
	/// its own error callback, so a failed report is sent again.
	/// </summary>
	private void FailedReserveAccess()
	{
		// リセーブ確捨要求（購入失敗）
		if (m_reserveFlag == true)
		{
			APIAccessParameter param = new APIAccessParameter();
			param.m_reserveItemId = m_reserveItemId;
			param.m_reserveStatus = 4;
			APIAgent.Instance.Access(APIAccessId.ID.SHOP_RESERVE_ITEM, this, "Fail", "FailedReserveAccess", param);
		}
		else{
			Fail();
		}
	}

	private void CancelReserveAccess()
	{
		// ガチャ再開データ削除
		if (m_gachaResumeFlag) {
			// The resume files written in SetAccessPurchase are deleted so a cancelled purchase
			// does not resume the gacha.
			LocalQuestMgr.DeleteOtherDataFile();
			LocalQuestMgr.DeleteFileByName("GachaResult");
		}

		// リセーブ確捨要求
		if (m_reserveFlag == true)
		{
			APIAccessParameter param = new APIAccessParameter();
			param.m_reserveItemId = m_reserveItemId;
			// The reserve status sent depends on the isNewBargainCanceler master-data flag.
			if( masterDataManager.Instance.isNewBargainCanceler == true )
			{
				param.m_reserveStatus = 5;	// 購入ファイナライズ要求（購入キャンセル）
			}
			else
			{
				param.m_reserveStatus = 3;	// ただのキャンセル
			}

			APIAgent.Instance.Access(APIAccessId.ID.SHOP_RESERVE_ITEM, this, "Cancel", "CancelReserveAccess", param);
		}
		else{
			Cancel();
		}
	}
	
	#endregion
	
	/// <summary>
	/// A topaz bonus requires refreshing the user's item data before finishing; without topaz use
	/// or topaz data the flow finishes at once.
	/// </summary>
	private void Success()	// 購入成功
	{		
		AssetData data = GetTopazData();
		
		if (!masterDataManager.Instance.IsUseTopaz || data == null || data.AssetNum == 0) {				
			_ItemSuccess();
			return ;
		}
		
		APIAgent.Instance.Access(APIAccessId.ID.GET_USER_ITEM_DATA, this, "_ItemSuccess", "_ItemFial");
	}

	/// <summary>
	/// Re-enters Success, which repeats the item-data request.
	/// </summary>
	private void _ItemFail()
	{
		Success();
	}

	/// <summary>
	/// With a SuccessCB, IsConnecting stays true until WaitAndCallSuccess runs, keeping the popup
	/// and buttons blocked meanwhile.
	/// </summary>
	private void _ItemSuccess()
	{	
		Debug.LogWarning("PopupQuickBuy - Sucess()");
		m_displayInviteDialog = false;
		if (SuccessCB != null)
		{
			StartCoroutine(WaitAndCallSuccess());
		}
		else 
		{
			IsConnecting = false;
		}
	}
	
	/// <summary>
	/// Returns null when topaz is off or no item matched; otherwise it looks in the matched item
	/// for asset data of category ITEM with the value 50.
	/// </summary>
	private AssetData GetTopazData()
	{		
		if (!masterDataManager.Instance.IsUseTopaz) {
			return null;
		}

		if (m_MatchIndex < 0)
		{
			return null;	
		}

		return m_shopData.ShopPurchaseItemList[m_MatchIndex].GetAssetItemData(AssetData.CATEGORY.ITEM, 50);
	}
	
	/// <summary>
	/// Waits two end-of-frame points and 0.15 seconds before calling back.
	/// </summary>
	private IEnumerator WaitAndCallSuccess()
	{
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForSeconds(0.15f);
		
		// IsConnecting must be cleared before Hide, which would otherwise return early; SuccessCB
		// is nulled so it runs once, and IsSuccessCalled stops Hide from firing CancelCB.
		IsConnecting = false;
		SuccessCB();
		SuccessCB = null;
		IsSuccessCalled = true;

		Hide();
	}
	
	/// <summary>
	/// Only unblocks the popup, which stays open so the player can retry or close it.
	/// </summary>
	private void Cancel()	// 購入失敗、購入キャンセル
	{
		Debug.LogWarning("PopupQuickBuy - Cancel()");
		IsConnecting = false;
	}

	/// <summary>
	/// Also clears the invite flag so OnFinal does not open the invite popup after a failed
	/// purchase.
	/// </summary>
	private void Fail()	// 購入失敗通知
	{
		Debug.LogWarning("PopupQuickBuy - Fail()");
		m_displayInviteDialog = false;
		IsConnecting = false;
	}

	/// <summary>
	/// Opens the invite popup directly, independent of m_displayInviteDialog.
	/// </summary>
	public void OpenFriendInvite()
	{
		if (masterDataManager.Instance.isFriendInviteAvailable())
		{
			UIManager.ShowModal("PopupInvite", null, null, false);
		}
	}
	/// <summary>
	/// 成功時にモーダルを噛ませるコールバックを作成する。
	/// </summary>

	private void CreateSuccessCallback(){
		// Only CARD_BUY wraps the callback; the original SuccessCB is captured so it runs after
		// the item-get modal closes.
		if( QuickType == QUICKTYPE.CARD_BUY ){
			ShopStarPieceUserData itemData = m_shopData.ShopPurchaseItemList[m_MatchIndex];
			Action afterCB = SuccessCB;
			
			// The wrapper is never null, so for CARD_BUY _ItemSuccess always takes the coroutine
			// path even when no SuccessCB was passed in.
			Action _SuccessCB = () => {
				// モーダルを噛ませる。
				Dictionary<string,object> gachaInfo = new Dictionary<string,object>();
				gachaInfo["asset_category_id"] = (int)itemData.itemList[0].AssetCategoryId;
				gachaInfo["asset_value"] = itemData.itemList[0].AssetValue;
				UIManager.ShowModal("ModalAssetItemGet", gachaInfo,(Dictionary<string, object> x) => {
					if (afterCB != null){ afterCB();}
				});		
			};
			
			// 成功時コールバックに上書きする
			SuccessCB = _SuccessCB;
		}
	}
}
