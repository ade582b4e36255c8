/*
 * Runs the confirm-and-buy flow for a summon card bundle. Initialize reads the shop popup, the
 * purchase item and an optional button lock time from the data. It then looks up the bonus item
 * for the purchase and fills in the image, the caution text and the price. A purchase passes
 * through a server check, the store purchase, a card-info request and the card-get modal. Gold
 * cards also show a crystal result popup before ResultCallBack. While isLock is set, Hide does
 * nothing, and only ResultCallBack or ExchangeFail clear it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PopupSummonCardConfirm : UIWindow
{
	[SerializeField]
	private UITexture m_image;

	[SerializeField]
	private UILabel m_longDiscription;

	[SerializeField]
	private UILabel m_price;

	[SerializeField]
	private GameObject m_textGold;

	[SerializeField]
	private GameObject m_textSilver;

	[SerializeField]
	private GameObject m_buttonYes;

	[SerializeField]
	private GameObject m_buttonNo;

	/// <summary>
	/// Read from "purchaseItem"; Initialize uses its PurchaseId and Price without a null check, so
	/// the key must be present.
	/// </summary>
	private ShopStarPieceUserData m_PurchaseData;

	/// <summary>
	/// Set by OnPurchase and cleared only by ResultCallBack or ExchangeFail; it blocks both a
	/// second purchase and closing the popup.
	/// </summary>
	private bool isLock;

	private Header m_header;

	private UserBonusItem m_bonusItem;

	private PopupShop m_shop;

	/// <summary>
	/// Seconds to keep both buttons disabled after opening; the default -1, or any value not above
	/// zero, skips the lock.
	/// </summary>
	private float m_buttonLockTime = -1f;

	/// <summary>
	/// StarPiece total captured just before the store purchase; for example 120 before and 170
	/// after gives a crystal result of 50.
	/// </summary>
	private int m_purchaseBeforeTotal;

	/// <summary>
	/// Ignored while a purchase is in progress, so the window stays open until the chain ends.
	/// </summary>
	public override void Hide()
	{
		if (this.isLock)
		{
			return;
		}
		base.Hide();
	}

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		this.m_purchaseBeforeTotal = 0;
		this.m_shop = UIUtil.GetData<PopupShop>(data, "popupShop", null);
		this.m_PurchaseData = UIUtil.GetData<ShopStarPieceUserData>(data, "purchaseItem", null);
		this.m_buttonLockTime = UIUtil.GetData<float>(data, "buttonLockTime", -1f);
		// The header blur is switched off here and switched back on in OnFinal.
		WindowIndicator windowIndicator = UIManager.GetWindow("WindowIndicator") as WindowIndicator;
		if (windowIndicator != null)
		{
			this.m_header = windowIndicator.header;
			this.m_header.ToggleBlur(false);
		}
		this.isLock = false;
		// The bonus item is looked up by the purchase id; it decides the texture, the caution text
		// and, later, whether the crystal result step runs.
		this.m_bonusItem = masterDataManager.Instance.userEtcData.GetBonusItem(this.m_PurchaseData.PurchaseId);
		if (this.m_image != null)
		{
			this.m_image.mainTexture = (AssetManager.LoadGameObject("Images/Shop/ShopImages", this.m_bonusItem.ConfirmTexture, typeof(Texture), false, false, false, false, null) as Texture);
		}
		// Both labels are hidden first so at most one shows; bonus types other than gold or silver
		// show neither and get an empty caution.
		UIUtil.SetActive(this.m_textGold, false);
		UIUtil.SetActive(this.m_textSilver, false);
		if (this.m_bonusItem.BonusItem == UserBonusItem.BONUS_ITEM.GOLD_CARD)
		{
			UIUtil.SetActive(this.m_textGold, true);
			UIUtil.SetText(this.m_longDiscription, UIManager.LocalizeKey("SUMMON_CARD_CAUTION_GOLD", string.Empty));
		}
		else if (this.m_bonusItem.BonusItem == UserBonusItem.BONUS_ITEM.SILVER_CARD)
		{
			UIUtil.SetActive(this.m_textSilver, true);
			UIUtil.SetText(this.m_longDiscription, UIManager.LocalizeKey("SUMMON_CARD_CAUTION_SILVER", string.Empty));
		}
		else
		{
			UIUtil.SetText(this.m_longDiscription, string.Empty);
		}
		UIUtil.SetText(this.m_price, this.m_PurchaseData.Price);
		if ((double)this.m_buttonLockTime > 0.0)
		{
			base.StartCoroutine(this.ButtonLock());
		}
	}

	public override void OnFinal()
	{
		if (this.m_header != null)
		{
			this.m_header.ToggleBlur(true);
		}
		base.OnFinal();
	}

	/// <summary>
	/// Disables both buttons for m_buttonLockTime seconds, then enables them again; it does not
	/// touch isLock.
	/// </summary>
	private IEnumerator ButtonLock()
	{
		UIUtil.SetDisableButtonWithLabel(this.m_buttonYes, true, false, 0.6f, false);
		UIUtil.SetDisableButtonWithLabel(this.m_buttonNo, true, false, 0.6f, false);
		yield return new WaitForSeconds(this.m_buttonLockTime);
		UIUtil.SetDisableButtonWithLabel(this.m_buttonYes, false, false, 0.6f, false);
		UIUtil.SetDisableButtonWithLabel(this.m_buttonNo, false, false, 0.6f, false);
	}

	/// <summary>
	/// Returns early while locked, so repeated taps send only one check request; the API call names
	/// CbCheckSuccess and ExchangeFail as its handlers.
	/// </summary>
	public void OnPurchase()
	{
		if (this.isLock)
		{
			return;
		}
		this.isLock = true;
		APIAccessParameter parameter = new APIAccessParameter();
		Dictionary<string, object> parameterDictionary = new Dictionary<string, object>();
		parameterDictionary.Add("productId", this.m_PurchaseData.ProductId);
		parameter.m_parameterDictionary = parameterDictionary;
		APIAgent.Instance.Access(APIAccessId.ID.SHOP_PURCHASE_CHECK, this, "CbCheckSuccess", "ExchangeFail", parameter, false);
	}

	private void CbCheckSuccess()
	{
		// The total is read before the store purchase so ShowCrystalResult can work out the gain
		// afterwards.
		this.m_purchaseBeforeTotal = masterDataManager.Instance.userDataInfo.StarPiece;
		// Success goes to ExchangeOK; the other two outcomes both go to ExchangeFail.
		Singleton<PurchaseManager>.Instance.Purchase(this.m_PurchaseData.ProductId, this, "ExchangeOK", "ExchangeFail", "ExchangeFail");
	}

	public void ExchangeOK()
	{
		ShopManager.SetDisplayInviteDialog(false);
		// The card info request leads to ShowGetAnim on success and ExchangeFail on failure.
		APIAgent.Instance.Access(APIAccessId.ID.GET_PURCHASE_CARD_INFO, this, "ShowGetAnim", "ExchangeFail", null, false);
	}

	public void ShowGetAnim()
	{
		Action<Dictionary<string, object>> onClose;
		// Gold cards go through ShowCrystalResult before ResultCallBack when the card-get modal
		// closes; every other bonus type goes straight to ResultCallBack.
		if (this.m_bonusItem.BonusItem == UserBonusItem.BONUS_ITEM.GOLD_CARD)
		{
			onClose = delegate(Dictionary<string, object> x)
			{
				this.ShowCrystalResult();
			};
		}
		else
		{
			onClose = delegate(Dictionary<string, object> x)
			{
				this.ResultCallBack();
			};
		}
		Action<Dictionary<string, object>> callback = onClose;
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary.Add("bonusItem", this.m_bonusItem);
		UIManager.ShowModal("ModalCardGet", dictionary, callback, false);
	}

	private void ShowCrystalResult()
	{
		int starPiece = masterDataManager.Instance.userDataInfo.StarPiece;
		// If StarPiece has not changed since CbCheckSuccess, the result shown is 0.
		int num = starPiece - this.m_purchaseBeforeTotal;
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary.Add("CrystalResult", num);
		dictionary.Add("BaseTotalCrystal", this.m_purchaseBeforeTotal);
		UIManager.ShowModal("PopupShopConfirm", dictionary, delegate(Dictionary<string, object> x)
		{
			this.ResultCallBack();
		}, false);
	}

	public void ResultCallBack()
	{
		// The lock is cleared first so the Hide calls below take effect.
		this.isLock = false;
		// The shop list is flagged for a fresh request, and the open shop, if any, redraws its
		// items.
		masterDataManager.Instance.shopData.needRequestShopList = true;
		if (this.m_shop != null)
		{
			this.m_shop.RefreshItems();
		}
		// On the gacha top screen, this popup and the shop are closed and the screen's OnBack
		// runs; on any other screen the user is asked whether to move to the gacha.
		if (UIManager.CurrentScreen().Name == "ScreenGachaTop")
		{
			this.Hide();
			ScreenGachaTop screenGachaTop = (ScreenGachaTop)UIManager.CurrentScreen();
			if (screenGachaTop != null)
			{
				if (this.m_shop != null)
				{
					this.m_shop.Hide();
				}
				screenGachaTop.OnBack();
			}
			return;
		}
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary["Title"] = UIManager.LocalizeTitleKey("MOVE_TO_GACHA_CONF", null);
		dictionary["Message"] = UIManager.LocalizeKey("MOVE_TO_GACHA_CONF", null);
		dictionary["Layout"] = ModalMessage.Layout.TWO_BUTTON_TEXT;
		dictionary["YesBtnText"] = UIManager.LocalizeKey("EVOLVE_INFO_BUTTON_GACHA", null);
		dictionary["NoBtnText"] = UIManager.LocalizeKey("NEWS_CLOSE", null);
		UIManager.ShowModal("ModalMessage", dictionary, delegate(Dictionary<string, object> result)
		{
			// A missing Response reads as an empty string, so only an explicit "success" changes
			// screen; anything else just closes this popup.
			string data = UIUtil.GetData<string>(result, "Response", string.Empty);
			DebugEx.LogLime("res:" + data);
			if (data.Equals("success"))
			{
				UIManager.ChangeScreen("ScreenGachaTop", null, null, false);
			}
			else
			{
				this.Hide();
			}
		}, false);
	}

	/// <summary>
	/// Only unlocks; the popup stays open so the user can try again or close it.
	/// </summary>
	public void ExchangeFail()
	{
		this.isLock = false;
	}
}
