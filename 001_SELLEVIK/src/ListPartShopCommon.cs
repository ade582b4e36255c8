/*
 * Base for shop list rows. It resolves the offer data lazily from the widget's data dictionary and
 * exposes derived values (banner file, close time, button label, new flag) for subclasses to read.
 * It also plays item-get modals one after another for each ITEM asset of the offer, and can send
 * the player to the gacha screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class ListPartShopCommon : UICommonWidget
{
	private ShopStarPieceUserData m_purchaseData;

	private Action<Dictionary<string, object>> m_animCb;

	/// <summary>
	/// Holds the assets still to announce; PlayGetAnim dequeues one per modal.
	/// </summary>
	private Queue<AssetData> m_animQueue = new Queue<AssetData>();

	public ShopStarPieceUserData PurchaseData
	{
		// Looks up "StarPieceUserData", then "PurchaseData", in m_data and caches the first
		// non-null result; while both are absent the lookup repeats on every access.
		get
		{
			if (this.m_purchaseData == null) {
				this.m_purchaseData = UIUtil.GetData<ShopStarPieceUserData>(this.m_data, "StarPieceUserData", null);
			}
			if (this.m_purchaseData == null) {
				this.m_purchaseData = UIUtil.GetData<ShopStarPieceUserData>(this.m_data, "PurchaseData", null);
			}
			return this.m_purchaseData;
		}
		set
		{
			this.m_purchaseData = value;
		}
	}

	public bool HasPurchaseData
	{
		get
		{
			return !(this.PurchaseData == null);
		}
	}

	protected string BannerFileName
	{
		get
		{
			if (this.PurchaseData == null) {
				return null;
			}
			return this.PurchaseData.ExchangeDetailBanner;
		}
	}

	protected string TicketCloseTime
	{
		get
		{
			if (this.PurchaseData == null) {
				return null;
			}
			return this.PurchaseData.TicketCloseTime;
		}
	}

	protected string ButtonText
	{
		get
		{
			return UIManager.LocalizeKey("SHOP_CRYSTAL_BTN_BUY", null);
		}
	}

	protected bool IsNewItem
	{
		// True if the offer's own NewFlg is set, or else if its ShopAssetId appears in the int
		// array under "NewList"; a missing or differently typed list counts as empty.
		get
		{
			if (this.PurchaseData == null) {
				return false;
			}
			if (this.PurchaseData.NewFlg) {
				return this.PurchaseData.NewFlg;
			}
			if (this.m_data == null) {
				return false;
			}
			int[] array = new int[0];
			if (this.m_data.ContainsKey("NewList") && this.m_data["NewList"] is int[]) {
				array = (this.m_data["NewList"] as int[]);
			}
			for (int i = 0; i < array.Length; i++) {
				if (array[i] == this.PurchaseData.ShopAssetId) {
					return true;
				}
			}
			return false;
		}
	}

	/// <summary>
	/// Queues every ITEM asset of the offer and, if any were queued, starts the modal chain; with
	/// none queued, cb is never called.
	/// </summary>
	protected void PlayItemGetAnimation(Action<Dictionary<string, object>> cb)
	{
		if (this.HasPurchaseData) {
			for (int i = 0; i < this.PurchaseData.itemList.Length; i++) {
				if (this.PurchaseData.itemList[i].AssetCategoryId == AssetData.CATEGORY.ITEM) {
					this.m_animQueue.Enqueue(this.PurchaseData.itemList[i]);
				}
			}
			if (this.m_animQueue.Count > 0) {
				this.m_animCb = cb;
				base.StartCoroutine(this.PlayGetAnim());
			}
		}
	}

	/// <summary>
	/// Each modal's close callback starts the next coroutine, and the last one hands over the
	/// stored callback. An asset with AssetNum 0 or less shows nothing and schedules nothing
	/// further.
	/// </summary>
	private IEnumerator PlayGetAnim()
	{
		AssetData asset = this.m_animQueue.Dequeue();
		ItemTable.ItemData data = MasterDataAssets.GetItemData(asset.AssetValue);
		Dictionary<string, object> animParam = new Dictionary<string, object>();
		animParam.Add("itemData", data);
		if (asset.AssetNum > 0) {
			string _titleText = string.Format("{0}×{1}", data.Name, asset.AssetNum);
			animParam.Add("itemTitle", _titleText);
			Action<Dictionary<string, object>> callBack = null;
			if (this.m_animQueue.Count == 0) {
				callBack = this.m_animCb;
			}
			else {
				callBack = delegate(Dictionary<string, object> x) {
					base.StartCoroutine(this.PlayGetAnim());
				};
			}
			UIManager.ShowModalNoBgmFade("ModalCommonItemGet", animParam, callBack, false);
		}
		yield break;
	}

	/// <summary>
	/// Both outcomes of GACHA_GET_LIST are routed by name to success, so the screen changes whether
	/// the refresh succeeds or fails.
	/// </summary>
	protected void MoveGachaTop(bool refresh = true)
	{
		if (refresh) {
			APIAgent.Instance.Access(APIAccessId.ID.GACHA_GET_LIST, this, "success", "success", null, false);
		}
		else {
			this.success();
		}
	}

	private void success()
	{
		UIManager.ChangeScreen("ScreenGachaTop", null, null, true);
	}

	/// <summary>
	/// Default of zero for rows that need no scroll adjustment; subclasses may override it.
	/// </summary>
	public virtual int GetScrollOffset(int margin)
	{
		return 0;
	}
}
