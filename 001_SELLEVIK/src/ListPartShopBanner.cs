/*
 * Drives one shop banner row. Initialize stores the shop data and popup reference from the parent,
 * then fills in the banner image, button label and new badge. Time-limited offers also get a
 * per-second countdown that disables the row when time runs out. A tap dispatches on the offer's
 * DetourFlg to a detail, quick-buy, card-confirm or buy-confirm popup. The crystal purchase path
 * reserves, purchases and settles through API and purchase-manager callbacks named by string, and
 * DataAgent.Instance.HaltPurchase stays true from the request until a success, fail or cancel
 * handler clears it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ListPartShopBanner : ListPartShopCommon
{
	/// <summary>
	/// 730 days is 63,072,000 seconds, the threshold that IsInfinityEnd writes as a literal.
	/// </summary>
	private const int INFINITY_BORDER_DAYS = 730;

	/// <summary>
	/// Countdowns with at least this many days (72 hours) left show a day count instead of
	/// hh:mm:ss.
	/// </summary>
	private const int DAILY_VIEW_DAYS = 3;

	[SerializeField]
	private GameObject m_wrap;

	[SerializeField]
	private UITexture m_bannerTexture;

	[SerializeField]
	private GameObject m_limitTag;

	[SerializeField]
	private GameObject m_buttonObject;

	[SerializeField]
	private UILabel m_limitText;

	[SerializeField]
	private UILabel m_buttonText;

	[SerializeField]
	private UILabel m_cautionText;

	[SerializeField]
	private UnityEngine.GameObject m_newObj;

	[SerializeField]
	private UILabel m_footerLimitText;

	private PopupShop m_shop;

	private ShopData ShopDataForListPart;

	private string ProductId = string.Empty;

	/// <summary>
	/// Set only by the exchange branch of APICallBack, from the "Success" and "Fail" entries of its
	/// parameter; the result handlers below invoke them.
	/// </summary>
	private Action SuccessCB;

	private Action FailCB;

	/// <summary>
	/// Seconds the iTween move in DisplayEffect takes; serialized so it can be tuned per prefab.
	/// </summary>
	[SerializeField]
	private float Duration = 1.5f;

	/// <summary>
	/// Both "ShopData" and "ShopReference" must be present for the row to be built; if either is
	/// missing the method returns after the base setup and no UI is filled in. The reference is
	/// cast directly, so a value of another type throws.
	/// </summary>
	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		if (!data.ContainsKey("ShopData")) {
			return;
		}
		this.ShopDataForListPart = (data["ShopData"] as ShopData);
		if (!data.ContainsKey("ShopReference")) {
			return;
		}
		this.m_shop = (PopupShop)data["ShopReference"];
		this.MakeListPart();
	}

	private void MakeListPart()
	{
		this.DisplayCrystalPart();
		this.InitUI();
		this.SetBannerTexture();
		UIUtil.SetActive(this.m_newObj, base.IsNewItem);
	}

	private void DisplayCrystalPart()
	{
		if (base.PurchaseData.IsTimeLimited) {
			this.m_limitTag.SetActive(true);
			// A remaining time of 730 days or more counts as no real deadline, so the tag is
			// hidden and no countdown runs.
			if (ListPartShopBanner.IsInfinityEnd(base.PurchaseData.RemainingSeconds)) {
				this.m_limitTag.SetActive(false);
			}
			else {
				// The coroutine keeps the purchase data itself and rereads RemainingSeconds every
				// tick, so setting it negative (as CrystalSuccess does) ends the countdown on the
				// next tick.
				base.StartCoroutine(this.UpdateCountdown(base.PurchaseData));
			}
		}
		else {
			this.m_limitTag.SetActive(false);
		}
	}

	private void InitUI()
	{
		this.m_buttonText.text = base.ButtonText;
		// Quick-buy offers show their description in the footer; every other detour type shows the
		// product name.
		if (base.PurchaseData.DetourFlg == ShopStarPieceUserData.DETOUR_TYPE.OPEN_QUICK_BUY) {
			this.m_footerLimitText.text = base.PurchaseData.ProductDescription;
		}
		else {
			this.m_footerLimitText.text = base.PurchaseData.ProductName;
		}
	}

	public void TurnOffNewTexture()
	{
		if (this.m_newObj != null) {
			this.m_newObj.SetActive(false);
		}
	}

	private void SetBannerTexture()
	{
		this.m_bannerTexture.mainTexture = AssetManager.GetShopBannerTexture(base.PurchaseData.Banner);
	}

	private IEnumerator UpdateCountdown(ShopStarPieceUserData data)
	{
		for (;;) {
			int sec = data.RemainingSeconds;
			if (sec < 0) {
				break;
			}
			// Example: 90061 seconds gives 25 hours, then 61 seconds within the hour gives 1
			// minute and 1 second, shown as "25:01:01"; 300000 seconds gives 83 hours, which
			// reaches the 72-hour limit and is shown as 3 days (83 / 24).
			int hour = sec / 3600;
			int min = sec % 3600 / 60;
			sec = (sec % 3600 % 60);
			if (DAILY_VIEW_DAYS * 24 <= hour) {
				this.m_limitText.text = UIUtil.Format(UIManager.LocalizeKey("SCHEDULE_ITEM_OPEN_DAYS", null), new object[]
				{
					hour / 24
				});
			}
			else {
				this.m_limitText.text = UIUtil.Format("{0:D2}:{1:D2}:{2:D2}", new object[]
				{
					hour,
					min,
					sec
				});
			}
			yield return new WaitForSeconds(1f);
		}
		// Once the time is negative the label is pinned to zero, the button's collider is disabled
		// and the whole row is dimmed to half alpha so the expired offer can't be tapped; the
		// dimming needs a UIWidget on this object.
		this.m_limitText.text = "00:00:00";
		if (this.m_buttonObject != null) {
			this.m_buttonObject.GetComponent<BoxCollider>().enabled = false;
			base.GetComponent<UIWidget>().alpha = 0.5f;
		}
		yield break;
	}

	/// <summary>
	/// Routes a tap by DetourFlg: shop detail, quick buy and the card-confirm popup each open their
	/// own modal; any other value plays the OK sound and opens the buy confirmation.
	/// </summary>
	public void AccessShop()
	{
		if (base.PurchaseData.DetourFlg == ShopStarPieceUserData.DETOUR_TYPE.OPEN_SHOP_DETAIL) {
			this.DetourShopDetail();
		}
		else if (base.PurchaseData.DetourFlg == ShopStarPieceUserData.DETOUR_TYPE.OPEN_QUICK_BUY) {
			this.DetourQuickBuy();
		}
		else if (base.PurchaseData.DetourFlg == ShopStarPieceUserData.DETOUR_TYPE.OPEN_QUICK_BUY_DISCRIPTION) {
			Dictionary<string, object> dictionary = new Dictionary<string, object>();
			dictionary["popupShop"] = this.m_shop;
			dictionary["purchaseItem"] = base.PurchaseData;
			UIManager.ShowModal("PopupSummonCardConfirm", dictionary, null, false);
		}
		else {
			GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_OK, false, false, 3);
			Dictionary<string, object> dictionary2 = new Dictionary<string, object>();
			dictionary2.Add("ShopStarPieceUserData", base.PurchaseData);
			dictionary2.Add("ShopReference", this.m_shop);
			// The confirm popup reports back with a "success" flag; only a successful purchase of
			// an offer flagged MOVE_GACHA_TOP then refreshes the gacha list and switches to the
			// gacha screen.
			UIManager.ShowModal("PopupBuyConfirm", dictionary2, delegate(Dictionary<string, object> cb)
			{
				bool data = UIUtil.GetData<bool>(cb, "success", false);
				if (data) {
					if (base.HasPurchaseData) {
						if (base.PurchaseData.DetourFlg == ShopStarPieceUserData.DETOUR_TYPE.MOVE_GACHA_TOP) {
							this.MoveGachaTop(true);
						}
					}
				}
			}, false);
		}
	}

	private void DetourShopDetail()
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary["StarPieceUserData"] = base.PurchaseData;
		dictionary["PopupShop"] = this.m_shop;
		UIManager.ShowModal("PopupShopDetail", dictionary, null, false);
	}

	private void DetourQuickBuy()
	{
		// Handed to OpenCrystalShop; when invoked it requests fresh user item data and then has
		// ReloadShopList called by name.
		Action prevCallback = delegate {
			APIAgent.Instance.Access(APIAccessId.ID.GET_USER_ITEM_DATA, this, "ReloadShopList", null, null, false);
		};
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		// The purchase is identified by the offer's ShopAssetId, and the flag tells the popup to
		// search by that id.
		dictionary.Add("ShopPurchaseId", base.PurchaseData.ShopAssetId);
		dictionary.Add("IsShopPurchaseIdSearch", true);
		ShopManager.OpenCrystalShop(base.PurchaseData.ItemNum, prevCallback, null, null, PopupQuickBuy.QUICKTYPE.CARD_BUY, dictionary);
	}

	/// <summary>
	/// Returns at once while HaltPurchase is set, so a second tap cannot start another purchase
	/// before the first settles. The price string is reduced to its number via GetNumberFromString
	/// and packed with the item count; IsCrystal is always true here, so APICallBack takes the
	/// reserve branch.
	/// </summary>
	private void MakePurchase(bool IsDummy)
	{
		if (DataAgent.Instance.HaltPurchase) {
			return;
		}
		int getNum = 0;
		string text = string.Empty;
		text = base.PurchaseData.Price;
		getNum = base.PurchaseData.ItemNum;
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		string numberFromString = UIUtil.GetNumberFromString(text);
		dictionary.Add("Price", numberFromString);
		dictionary.Add("GetNow", getNum);
		dictionary.Add("IsDummy", IsDummy);
		Action<Dictionary<string, object>> value = new Action<Dictionary<string, object>>(this.APICallBack);
		dictionary.Add("APICB", value);
		dictionary.Add("IsCrystal", true);
		this.APICallBack(dictionary);
	}

	/// <summary>
	/// Sets HaltPurchase before any request, and only the success, fail or cancel handlers clear
	/// it. The crystal branch calls SHOP_RESERVE_ITEM, continuing in SetAccessPurchase or ending in
	/// CrystalCancel. The other branch exchanges the offer by ShopAssetId, stores the caller's
	/// callbacks and routes results to CrystalSuccess or CrystalFail. Handler names are strings, so
	/// renaming those methods breaks the routing.
	/// </summary>
	private void APICallBack(Dictionary<string, object> Param)
	{
		DataAgent.Instance.HaltPurchase = true;
		string text = "Crystal";
		APIAccessParameter aPIAccessParameter = new APIAccessParameter();
		if ((bool)Param["IsCrystal"]) {
			APIAccessParameter aPIAccessParameter2 = new APIAccessParameter();
			aPIAccessParameter2.m_reserveItemId = 0;
			aPIAccessParameter2.m_reserveStatus = 3;
			APIAgent.Instance.Access(APIAccessId.ID.SHOP_RESERVE_ITEM, this, "SetAccessPurchase", "CrystalCancel", aPIAccessParameter2, false);
		}
		else {
			aPIAccessParameter.m_nShopAssetIdForExchange = base.PurchaseData.ShopAssetId;
			APIAgent.Instance.Access(APIAccessId.ID.SHOP_EXCHANGE, this, text + "Success", text + "Fail", aPIAccessParameter, false);
			this.SuccessCB = (Action)Param["Success"];
			this.FailCB = (Action)Param["Fail"];
		}
	}

	private void SetAccessPurchase()
	{
		string text = "Crystal";
		// Starts the store purchase for ProductId, with success, fail and cancel routed by name to
		// the Crystal handlers.
		Singleton<PurchaseManager>.Instance.Purchase(this.ProductId, this, text + "Success", text + "Fail", "CrystalCancel");
	}

	/// <summary>
	/// Counts the purchase and marks the offer as ended (RemainingSeconds -1, which also stops a
	/// running countdown), then asks the shop to reload; in battle the shop closes. Category 11
	/// offers credit each ITEM asset to the local user data and run SuccessCB only after the get
	/// animation ends. Other offers show the crystal count when it is positive and call SuccessCB
	/// at once. HaltPurchase is cleared last.
	/// </summary>
	private void CrystalSuccess()
	{
		base.PurchaseData.PurchseCount++;
		ShopManager.SetDisplayInviteDialog(false);
		if (base.PurchaseData != null) {
			base.PurchaseData.RemainingSeconds = -1;
			base.PurchaseData.IsShopReload = true;
			if (this.m_shop != null) {
				this.m_shop.RefreshItems();
			}
		}
		if (this.m_shop != null && this.m_shop.IsBattle) {
			PopupShop.AllDone = true;
			this.m_shop.Hide();
		}
		if (base.HasPurchaseData) {
			if (base.PurchaseData.ProductCategoryId == 11) {
				AssetData assetData = null;
				for (int i = 0; i < base.PurchaseData.itemList.Length; i++) {
					if (base.PurchaseData.itemList[i].AssetCategoryId == AssetData.CATEGORY.ITEM) {
						assetData = base.PurchaseData.itemList[i];
						if (assetData != null) {
							masterDataManager.Instance.userDataInfo.AddItem(assetData.AssetValue, assetData.AssetNum);
						}
					}
				}
				// If the offer has no ITEM assets, PlayItemGetAnimation starts nothing, so this
				// callback and SuccessCB are not run.
				Action<Dictionary<string, object>> animationEnded = null;
				if (this.SuccessCB != null) {
					animationEnded = delegate(Dictionary<string, object> x) {
						this.SuccessCB();
					};
				}
				this.PlayItemGetAnimation(animationEnded);
			}
			else {
				if (base.PurchaseData.ItemNum > 0) {
					Dictionary<string, object> dictionary = new Dictionary<string, object>();
					dictionary.Add("CrystalResult", base.PurchaseData.ItemNum);
					UIManager.ShowModal("PopupShopConfirm", dictionary, null, false);
				}
				if (this.SuccessCB != null) {
					this.SuccessCB();
				}
			}
		}
		DataAgent.Instance.HaltPurchase = false;
	}

	private void ManaSuccess()
	{
		DataAgent.Instance.HaltPurchase = false;
		ShopManager.SetDisplayInviteDialog(false);
		this.SuccessCB();
	}

	private void CrystalCancel()
	{
		// Unlike the fail handlers, cancel leaves the invite-dialog setting untouched.
		DataAgent.Instance.HaltPurchase = false;
		if (this.FailCB != null) {
			this.FailCB();
		}
	}

	private void CrystalFail()
	{
		DataAgent.Instance.HaltPurchase = false;
		ShopManager.SetDisplayInviteDialog(false);
		if (this.FailCB != null) {
			this.FailCB();
		}
	}

	private void ManaFail()
	{
		DataAgent.Instance.HaltPurchase = false;
		ShopManager.SetDisplayInviteDialog(false);
		if (this.FailCB != null) {
			this.FailCB();
		}
	}

	/// <summary>
	/// Turns emissions on, then moves the effect to targetPosition over Duration seconds. iTween
	/// then calls StopEffect on this object with the same effect, which stops emissions and snaps
	/// it back to its local origin.
	/// </summary>
	private void DisplayEffect(GameObject effectObject, Vector3 targetPosition)
	{
		this.PlayEffect(effectObject);
		iTween.MoveTo(effectObject, iTween.Hash(new object[]
		{
			"time",
			this.Duration,
			"position",
			targetPosition,
			"easetype",
			iTween.EaseType.easeOutCirc,
			"oncomplete",
			"StopEffect",
			"oncompletetarget",
			base.gameObject,
			"oncompleteparams",
			effectObject
		}));
	}

	private void PlayEffect(GameObject targetObject)
	{
		if (targetObject == null) {
			return;
		}
		this.SetEmissions(targetObject, true);
	}

	private void StopEffect(GameObject targetObject)
	{
		if (targetObject == null) {
			return;
		}
		this.SetEmissions(targetObject, false);
		targetObject.transform.localPosition = Vector3.zero;
	}

	private void SetEmissions(GameObject targetObject, bool value)
	{
		// Covers the object itself and every particle system beneath it.
		ParticleSystem[] componentsInChildren = targetObject.GetComponentsInChildren<ParticleSystem>();
		foreach (ParticleSystem particleSystem in componentsInChildren) {
			particleSystem.enableEmission = value;
		}
	}

	/// <summary>
	/// Flags the offer for reload and asks the popup to rebuild its items; called by name after
	/// GET_USER_ITEM_DATA on the quick-buy path.
	/// </summary>
	private void ReloadShopList()
	{
		base.PurchaseData.IsShopReload = true;
		if (this.m_shop != null) {
			this.m_shop.RefreshItems();
		}
	}

	/// <summary>
	/// 63,072,000 seconds is 730 days; any period at or beyond that counts as having no end.
	/// </summary>
	private static bool IsInfinityEnd(int periodSec)
	{
		if (63072000 <= periodSec) {
			return true;
		}
		return false;
	}
}
