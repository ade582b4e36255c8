/*
 * Builds a vertically scrolling shop list for one tab from master shop data. It creates widgets
 * for banners, exchange cards, crystal and mana products and a closing legal notice, and registers
 * each run of widgets as a group with the wrap component. Load must run first: it creates a fresh
 * object list and position map, and advances m_totalPos as a running vertical offset so that each
 * product key maps to the offset where its widget starts. SetScrollPosition looks those offsets up
 * to jump or animate the view, and the validity checks later either destroy rows that stopped
 * being sellable or ask the owning PopupShop to rebuild.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using SELLEVIK.Chopin;

public class ListViewShop : MonoBehaviour
{
    /// <summary>
    /// Position-map keys for the crystal and mana sections. SetPos keeps the first offset written
    /// under these keys, so a section jump lands on the section's top row.
    /// </summary>
    public const string CRYSTAL = "crystal";
    public const string MANA = "mana";
    [SerializeField]
    private UIScrollView ScrollView;
    [SerializeField]
    private GameObject TableView;
    [SerializeField]
    private UIPanel Panel;
    [SerializeField]
    private UIPanel BarPanel;
    [SerializeField]
    private List<GameObject> ShopItemList;
    [SerializeField]
    private float Duration = 0.5f;
    /// <summary>
    /// Starts true and is cleared whenever Load creates an item; at the end of Load the
    /// ShopTerminate object is shown only if it is still true, meaning nothing was listed.
    /// </summary>
    private bool IsShopTerminate = true;
    /// <summary>
    /// Index range walked by Load. Indexes below CrystalCount address ShopPurchaseItemList; the
    /// rest address shopGameMoneyUserDataArray at index minus CrystalCount.
    /// </summary>
    private int ShopItemCount;
    private int CrystalCount;
    /// <summary>
    /// These counters are only added to, never reset, and their sum with ShopItemCount gives the
    /// index passed for the legal item, so repeated Load calls on one component carry them over.
    /// </summary>
    private int BannerItemCount;
    private int ExchangeItemCount;
    private int PurchaseCardItemCount;
    private bool IsLastTimeBattle;
    /// <summary>
    /// Number of non-banner crystal rows created; reset to 0 before the crystal and mana pass in
    /// Load.
    /// </summary>
    private int m_ViewCrystalCount;
    private GameObject ShopTerminate;
    private ShopData.SHOP_TAB_TYPE m_tabType = ShopData.SHOP_TAB_TYPE.NORMAL;

    /// <summary>
    /// Passed to SetScrollPosition after a validity check. SetScrollPosition(string) overwrites it
    /// with RECOMMEND, which maps to an empty product id.
    /// </summary>
    private PopupShop.SHOP_LIST_TYPE m_openType;
    private PopupShop m_shop;

    /// <summary>
    /// Gap added after each widget's height, both when advancing m_totalPos and when giving the
    /// wrap its group item size; it is not added after the legal item.
    /// </summary>
    private int LISTPART_MARGIN = 20;
    private int m_totalPos = 0;
    /// <summary>
    /// Base scroll position applied before every jump; it is also the negated target used when a
    /// product id has no stored offset.
    /// </summary>
    private int NEW_BANNER_MARGIN = 0;

    /// <summary>
    /// Maps product keys to the m_totalPos offset where that entry starts: CRYSTAL, MANA, crystal
    /// ProductIds, MANA followed by ShopAssetId, and the ELEMENTAL_CARD category name.
    /// </summary>
    private Dictionary<string, int> m_posisionList;

    public UIPanel GetUIPanel()
    {
        return Panel;
    }

    public UIPanel GetUIBarPanel()
    {
        return BarPanel;
    }

    /// <summary>
    /// Destroys the created widgets but leaves ShopItemList and the position map as they are; Load
    /// replaces both with new instances.
    /// </summary>
    public void ResetList()
    {
        foreach (GameObject item in ShopItemList)
        {
            if ((null != item))
            {
                Destroy(item);
            }
        }


    }

    public void CheckItemValidity()
    {
        StartCoroutine(_CheckItemValidity());
    }

    /// <summary>
    /// Destroys banner rows whose purchase data fails IsSellable(true) or IsUserStatusSellable, and
    /// regular rows that fail IsSellable(true). Unity carries out Destroy at the end of the frame,
    /// so the coroutine waits one frame before RemoveAll; by then destroyed objects compare equal
    /// to null and drop out of the list.
    /// </summary>
    private System.Collections.IEnumerator _CheckItemValidity()
    {
        foreach (GameObject item in ShopItemList)
        {
            if ((null != item))
            {
                ListPartShopBanner partBanner = item.GetComponent<ListPartShopBanner>();
                if (null != partBanner && null != partBanner.PurchaseData)
                {
                    if ((!partBanner.PurchaseData.IsSellable(true) || !partBanner.PurchaseData.IsUserStatusSellable()))
                    {
                        GameObject.Destroy(item);
                    }
                }

                // This check is independent of the banner check, so regular rows only need
                // IsSellable(true) to stay.
                ListPartShop part = item.GetComponent<ListPartShop>();
                if (null != part && null != part.PurchaseData)
                {
                    if (!part.PurchaseData.IsSellable(true))
                    {
                        GameObject.Destroy(item);
                    }
                }
            }
        }
        yield return new WaitForEndOfFrame();
        ShopItemList.RemoveAll((x) => (null == x));
        // Scrolls again by the stored list type. Offsets in m_posisionList are not recomputed here
        // and still reflect the layout from Load.
        SetScrollPosition(m_openType);
    }

    /// <summary>
    /// Only banner rows carry a new mark; all other rows are skipped.
    /// </summary>
    public void AllOffItemNewMark()
    {
        foreach (GameObject item in ShopItemList)
        {
            if ((null != item))
            {
                ListPartShopBanner partBanner = item.GetComponent<ListPartShopBanner>();
                if (null != partBanner)
                {
                    partBanner.TurnOffNewTexture();
                }
            }
        }
    }

    public void CheckItemValidityRebuild()
    {
        StartCoroutine(_CheckItemValidityRebuild());
    }

    /// <summary>
    /// Runs the same sellability tests as _CheckItemValidity but stops at the first failing item.
    /// After one frame it asks PopupShop to rebuild the whole list instead of destroying rows.
    /// </summary>
    private System.Collections.IEnumerator _CheckItemValidityRebuild()
    {
        bool needRebuild = false;

        foreach (GameObject item in ShopItemList)
        {
            if ((null != item))
            {
                ListPartShopBanner partBanner = item.GetComponent<ListPartShopBanner>();
                if (null != partBanner && null != partBanner.PurchaseData)
                {
                    if ((!partBanner.PurchaseData.IsSellable(true) || !partBanner.PurchaseData.IsUserStatusSellable()))
                    {
                        needRebuild = true;
                        break;
                    }
                }

                ListPartShop part = item.GetComponent<ListPartShop>();
                if (null != part && null != part.PurchaseData)
                {
                    if (!part.PurchaseData.IsSellable(true))
                    {
                        needRebuild = true;
                        break;
                    }
                }
            }
        }
        yield return new WaitForEndOfFrame();

        if (needRebuild)
        {
            // m_shop comes from the ShopReference entry read in Load, so Load must have run before
            // this.
            m_shop.ShopRebuild();
        }
    }

    /// <summary>
    /// Param is shared with the created widgets. LoadShopItem writes per-item keys such as
    /// ItemIndex, ShopType or PurchaseData into it before each widget load, so values from one item
    /// stay in Param for the next. ShopTerminate, ShopItemCount and CrystalCount are required; the
    /// indexer throws if one is missing, and a cast throws if the value has another type.
    /// </summary>
    public void Load(Dictionary<string, object> Param)
    {
        m_posisionList = new Dictionary<string, int>();
        ShopItemList = new List<GameObject>();

        ShopTerminate = (GameObject)Param["ShopTerminate"];
        ShopItemCount = (int)Param["ShopItemCount"];
        bool battle = false;

        CrystalCount = (int)Param["CrystalCount"];
        if (Param.ContainsKey("IsBattle"))
        {
            battle = (bool)Param["IsBattle"];
        }

        m_shop = UIUtil.GetData<PopupShop>(Param, "ShopReference");

        m_tabType = UIUtil.GetData<ShopData.SHOP_TAB_TYPE>(Param, "TabType", ShopData.SHOP_TAB_TYPE.NORMAL);

        // Reset before building; any created item clears it again.
        IsShopTerminate = true;
        GameObject shopItem;

        UIWrapContentMulti wrap = TableView.GetComponent<UIWrapContentMulti>();
        // Groups from an earlier Load are dropped so the registered groups match this build only.
        wrap.ClearGroups();
        List<UnityEngine.GameObject> listPartGroup = new List<UnityEngine.GameObject>();
        List<UnityEngine.GameObject> listLegalGroup = new List<UnityEngine.GameObject>();

        listPartGroup.Clear();
        // m_totalPos is the running y offset. Each section records it as the start of an item,
        // then adds the item's height plus margin. Example: a 100-high banner followed by a
        // 120-high row puts the banner at 0, the row at 120, and the next item at 260.
        m_totalPos = 0;

        // Banners are placed first, so they start at offset 0.
        this.LoadBannerItem(Param, wrap);

        int exchangeIndex = 0;

        listPartGroup.Clear();
        // Exchange entries with acquire category 17 or 18 become card rows. All of them share the
        // ELEMENTAL_CARD key, and SetPos overwrites keys other than CRYSTAL and MANA, so that key
        // ends at the last card's offset.
        var exchangePPList = masterDataManager.Instance.shopData.shopExchangeUserDataArray
            .Where(x => (x.AquireCategoryId == 17 || x.AquireCategoryId == 18));

        foreach (ShopExchangeUserData exchangeData in exchangePPList)
        {
            if (exchangeData.TabType != this.m_tabType)
            {
                continue;
            }

            UnityEngine.Debug.LogWarning("Creating list part for ELEMENTAL CARD");
            shopItem = LoadShopItem(Param, exchangeIndex++, PopupShop.SHOP_ITEM_TYPE.EXCHANGE, exchangeData);

            if (null != shopItem)
            {
                ExchangeItemCount++;
                SetPos(AssetData.CATEGORY.ELEMENTAL_CARD.ToString(), m_totalPos);
                this.m_totalPos += shopItem.GetComponent<UIWidget>().height + LISTPART_MARGIN;
                ShopItemList.Add(shopItem);

                listPartGroup.Add(shopItem);
            }
        }

        if (0 < listPartGroup.Count)
        {
            // The wrap treats every card row as the first card's height plus margin.
            wrap.RegisterGroup("ListPartCard", listPartGroup[0].GetComponent<UIWidget>().height + LISTPART_MARGIN, listPartGroup.Count, listPartGroup.Count, null, listPartGroup, null);
            // Cleared only when at least one card was created.
            IsShopTerminate = false;
        }


        // Second pass over the same indexes LoadBannerItem walked, this time for entries without a
        // banner. Items that IsLoadable rejects are skipped in both passes.
        m_ViewCrystalCount = 0;
        listPartGroup.Clear();

        for (int i = 0; i < ShopItemCount; i++)
        {
            if (this.IsLoadable(i) == false)
            {
                continue;
            }

            if (i < CrystalCount)
            {
                ShopStarPieceUserData crystalData = masterDataManager.Instance.shopData.ShopPurchaseItemList[i];
                if (crystalData == null)
                {
                    continue;
                }

                if (!crystalData.IsUserStatusSellable())
                {
                    continue;
                }

                if (crystalData.TabType != this.m_tabType)
                {
                    continue;
                }

                // Entries with a banner name were already placed by LoadBannerItem.
                if (crystalData.Banner != string.Empty)
                {
                    continue;
                }

                if (crystalData.ProductCategoryId == 18)
                {
                    //Permanent card purchase
                    shopItem = this.LoadShopItem(Param, i, PopupShop.SHOP_ITEM_TYPE.CARDPURCHASE);
                    if (null == shopItem)
                    {
                        continue;
                    }
                    IsShopTerminate = false;
                }
                else
                {
                    shopItem = this.LoadShopItem(Param, i, PopupShop.SHOP_ITEM_TYPE.CRYSTAL);
                    if (null == shopItem)
                    {
                        continue;
                    }

                    IsShopTerminate = false;
                }

                //create position.
                int offsetY = 0;
                // The part can shift its recorded position by an offset it computes from the
                // margin; m_totalPos itself still advances by the full height plus margin.
                ListPartShopCommon part = shopItem.GetComponent<ListPartShopCommon>();
                if (null != part)
                {
                    offsetY = part.GetScrollOffset(this.LISTPART_MARGIN);
                }

                // CRYSTAL keeps the first crystal row's offset because SetPos ignores later writes
                // to it, while ProductId records this row's own offset.
                this.SetPos(CRYSTAL, m_totalPos + offsetY);
                this.SetPos(crystalData.ProductId, m_totalPos + offsetY);
                this.m_totalPos += shopItem.GetComponent<UIWidget>().height + LISTPART_MARGIN;
                this.m_ViewCrystalCount++;

            }
            else
            {
                // Mana entries follow the crystal entries in the index range. With CrystalCount 5,
                // i = 7 reads mana entry 2, and that local index is what LoadShopItem receives.
                var manaIndex = i - CrystalCount;
                var gameMoneyData = masterDataManager.Instance.shopData.shopGameMoneyUserDataArray[manaIndex];

                if (gameMoneyData.TabType != this.m_tabType)
                {
                    continue;
                }

                shopItem = this.LoadShopItem(Param, manaIndex, PopupShop.SHOP_ITEM_TYPE.MANA);
                if (null == shopItem)
                {
                    continue;
                }

                //create position.
                int offsetY = 0;
                ListPartShopCommon part = shopItem.GetComponent<ListPartShopCommon>();
                if (null != part)
                {
                    offsetY = part.GetScrollOffset(this.LISTPART_MARGIN);
                }

                this.SetPos(MANA, m_totalPos + offsetY);
                // Each mana row is also keyed by the MANA prefix followed by its ShopAssetId, so a
                // jump can target one mana product.
                this.SetPos(MANA + gameMoneyData.ShopAssetId, m_totalPos + offsetY);
                this.m_totalPos += shopItem.GetComponent<UIWidget>().height + LISTPART_MARGIN;
                this.IsShopTerminate = false;


            }

            // Crystal and mana rows join one ListPartShop group.
            ShopItemList.Add(shopItem);

            listPartGroup.Add(shopItem);
        }

        if (0 < listPartGroup.Count)
        {
            wrap.RegisterGroup("ListPartShop", listPartGroup[0].GetComponent<UIWidget>().height + LISTPART_MARGIN, listPartGroup.Count, listPartGroup.Count, null, listPartGroup, null);
        }

        listLegalGroup.Clear();

        // The legal notice is appended only when some widget exists. Its index is the counter sum
        // minus one: one banner, two exchange cards, no purchase cards and ShopItemCount 10 give
        // index 12.
        if (ShopItemList.Count > 0)
        {
            int index = (BannerItemCount + ExchangeItemCount + PurchaseCardItemCount + ShopItemCount) - 1;

            // 景品表示記載内容（特商法に基づく表記）
            shopItem = LoadShopItem(Param, index, PopupShop.SHOP_ITEM_TYPE.LEGAL);
            // No margin follows the legal item, so m_totalPos ends at the bottom edge of the
            // content.
            this.m_totalPos += shopItem.GetComponent<UIWidget>().height;
            ShopItemList.Add(shopItem);
            listLegalGroup.Add(shopItem);
        }

        if (0 < listLegalGroup.Count)
        {
            wrap.RegisterGroup("ListPartLegal", listLegalGroup[0].GetComponent<UIWidget>().height, listLegalGroup.Count, listLegalGroup.Count, null, listLegalGroup, null);
        }

        UIUtil.SetActive(ShopTerminate, IsShopTerminate);

        // When the content is shorter than the panel, scrolling and the bar are turned off;
        // SetScrollPosition and ScrollTo then return at once.
        if (m_totalPos < ScrollView.panel.height)
        {
            ScrollView.enabled = false;
            UIUtil.SetActive(BarPanel.gameObject, false);
        }
        else
        {
            ScrollView.enabled = true;
            UIUtil.SetActive(BarPanel.gameObject, true);
        }
    }

    /// <summary>
    /// Walks crystal indexes that pass IsLoadable, IsSellable(true), IsUserStatusSellable and the
    /// tab check. Each entry with a banner name becomes its own one-item wrap group, named with its
    /// index and placed at the running offset.
    /// </summary>
    private void LoadBannerItem(Dictionary<string, object> Param, UIWrapContentMulti wrap)
    {
        GameObject shopItem;
        PopupShop.SHOP_ITEM_TYPE bannerType = PopupShop.SHOP_ITEM_TYPE.NONE;
        List<UnityEngine.GameObject> listPartGroup = new List<UnityEngine.GameObject>();

        listPartGroup.Clear();
        for (int i = 0; i < ShopItemCount; ++i)
        {
            if (this.IsLoadable(i) == false)
            {
                continue;
            }

            if (i < CrystalCount)
            {
                ShopStarPieceUserData crystalData = masterDataManager.Instance.shopData.ShopPurchaseItemList[i];
                if (crystalData == null)
                {
                    continue;
                }

                if (!crystalData.IsSellable(true))
                {
                    continue;
                }

                if (!crystalData.IsUserStatusSellable())
                {
                    continue;
                }

                if (crystalData.TabType != this.m_tabType)
                {
                    continue;
                }

                if (crystalData.Banner != string.Empty)
                {
                    // The banner texture's height picks the prefab. Exactly 200 selects the
                    // oversize banner; any other height, including 150 when no texture is found,
                    // selects the normal one.
                    int bannerHeight = 150;
                    Texture bannerTexture = AssetManager.GetShopBannerTexture(crystalData.Banner);

                    if ((bannerTexture != null))
                    {
                        bannerHeight = bannerTexture.height;
                    }

                    PopupShop.SHOP_ITEM_TYPE type = PopupShop.SHOP_ITEM_TYPE.CRYSTALSHOP_BANNER;

                    if ((bannerHeight == 200))
                    {
                        type = PopupShop.SHOP_ITEM_TYPE.CRYSTALSHOP_L_BANNER;
                    }

                    if (bannerType == PopupShop.SHOP_ITEM_TYPE.NONE)
                    {
                        bannerType = type;
                    }

                    shopItem = LoadShopItem(Param, i, type);

                    if (null == shopItem)
                    {
                        continue;
                    }

                    this.BannerItemCount++;
                    // The list is cleared for each banner, so each banner is registered alone and
                    // sized by its own height plus margin.
                    listPartGroup.Clear();
                    ShopItemList.Add(shopItem);
                    listPartGroup.Add(shopItem);
                    wrap.RegisterGroup("ListPartShopBanner" + i, listPartGroup[0].GetComponent<UIWidget>().height + LISTPART_MARGIN, listPartGroup.Count, listPartGroup.Count, null, listPartGroup, null);
                    // Only the ProductId key is set here. The CRYSTAL key is first written in
                    // Load's later pass, so it points to the first non-banner crystal row.
                    this.SetPos(crystalData.ProductId, m_totalPos);
                    this.m_totalPos += listPartGroup[0].GetComponent<UIWidget>().height + LISTPART_MARGIN;
                    this.IsShopTerminate = false;

                }
            }
        }
    }
	
    /// <summary>
    /// Maps the list type to a section key. Any other type gives an empty id, which snaps the view
    /// to the base position without animation.
    /// </summary>
    public void SetScrollPosition(PopupShop.SHOP_LIST_TYPE Type)
    {
        string product = string.Empty;
        if (Type == PopupShop.SHOP_LIST_TYPE.MANASHOP)
        {
            product = MANA;
        }

        if (Type == PopupShop.SHOP_LIST_TYPE.CRYSTALSHOP)
        {
            product = CRYSTAL;
        }

        SetScrollPosition(product);
    }

    /// <summary>
    /// First snaps to NEW_BANNER_MARGIN, then animates from there to the offset stored for
    /// productId; an unknown id targets -NEW_BANNER_MARGIN. The clip offset y is kept equal to
    /// minus the transform's local y, as NGUI scroll views need, so the content moves while the
    /// visible window stays in place.
    /// </summary>
    public void SetScrollPosition(string productId)
    {
        if (ScrollView.enabled == false)
        {
            return;
        }
        m_openType = PopupShop.SHOP_LIST_TYPE.RECOMMEND;
        Util.SetLocalY(this.ScrollView.transform, NEW_BANNER_MARGIN);
        UnityEngine.Vector2 ClipOffsetPerPanel = ScrollView.panel.clipOffset;
        ClipOffsetPerPanel.y = NEW_BANNER_MARGIN;
        ScrollView.panel.clipOffset = ClipOffsetPerPanel;

        float shopPos = -NEW_BANNER_MARGIN;
        if (m_posisionList.ContainsKey(productId))
        {
            shopPos = m_posisionList[productId];
        }

        if (string.IsNullOrEmpty(productId))
        {
            Util.SetLocalY(this.ScrollView.transform, shopPos);
            ClipOffsetPerPanel = ScrollView.panel.clipOffset;
            ClipOffsetPerPanel.y = -shopPos;
            ScrollView.panel.clipOffset = ClipOffsetPerPanel;
        }
        else
        {
            // The string form of StartCoroutine takes a single argument, which carries the target
            // offset here.
            StartCoroutine("ScrollTo", shopPos);
        }
    }


    /// <summary>
    /// Eases toward pos by moving one fifth of the remaining distance each frame: from 0 toward 500
    /// the steps reach 100, 180, 244 and so on. It stops once the truncated position plus one
    /// reaches the truncated target. The loop runs only while the view is below the target, so a
    /// target at or under the current position ends it at once.
    /// </summary>
    private System.Collections.IEnumerator ScrollTo(float pos)
    {
        if (ScrollView.enabled == false)
        {
            yield break;
        }

        float nowPos = this.ScrollView.transform.localPosition.y;

        while ((int)(nowPos + 1.0f) < (int)pos)
        {
            float diff = pos - this.ScrollView.transform.localPosition.y;
            nowPos += diff * 0.2f;
            Util.SetLocalY(this.ScrollView.transform, nowPos);
            UnityEngine.Vector2 ClipOffsetPerPanel = ScrollView.panel.clipOffset;
            ClipOffsetPerPanel.y = -nowPos;
            ScrollView.panel.clipOffset = ClipOffsetPerPanel;

            yield return new WaitForEndOfFrame();
        }

        yield break;
    }

    /// <summary>
    /// A crystal entry is loadable when DisplayType is 1 and it passes either IsSellable(true) or
    /// IsUserStatusSellable. A mana entry is loadable when IsExchangable is true. A null entry is
    /// not loadable, and an index beyond the arrays throws.
    /// </summary>
    public bool IsLoadable(int index)
    {
        bool bRet = false;
        if (index < CrystalCount)
        {
            ShopStarPieceUserData crystalData = masterDataManager.Instance.shopData.ShopPurchaseItemList[index];
            if (crystalData != null)
            {
                if (crystalData.IsSellable(true) && crystalData.DisplayType == 1)
                {
                    bRet = true;
                }

                if (crystalData.IsUserStatusSellable() && crystalData.DisplayType == 1)
                {
                    bRet = true;
                }
            }
        }
        else
        {
            ShopGameMoneyUserData gameMoneyData = masterDataManager.Instance.shopData.shopGameMoneyUserDataArray[index - CrystalCount];
            if (gameMoneyData != null)
            {
                bRet = gameMoneyData.IsExchangable();
            }
        }

        return bRet;
    }


    /// <summary>
    /// Picks the widget prefab by item type and writes that type's data into the shared Param
    /// before LoadCommonWidget reads it. The exchange, card purchase and banner types return null
    /// when their data is null. Every other type, including CRYSTAL, MANA and LEGAL, loads a
    /// ListPartShop with ItemIndex and ShopType set. The index is made non-negative first.
    /// </summary>
    private GameObject LoadShopItem(Dictionary<string, object> Param, int ListItemIndex, PopupShop.SHOP_ITEM_TYPE Type, ShopExchangeUserData exchangeData = null)
    {
        ListItemIndex = Mathf.Abs(ListItemIndex);

        if (Type == PopupShop.SHOP_ITEM_TYPE.EXCHANGE)
        {
            if (exchangeData != null)
            {
                // IsExchange tells the two ListPartCard sources apart: true here and false in the
                // card purchase branch.
                Param["IsExchange"] = true;
                Param["ExchangeData"] = exchangeData;
                UIBase itemObject = UIManager.LoadCommonWidget("ListPartCard", Param, null);
                return itemObject.gameObject;
            }
        }
        else if (Type == PopupShop.SHOP_ITEM_TYPE.CARDPURCHASE)
        {
            ShopStarPieceUserData purchaseData = masterDataManager.Instance.shopData.ShopPurchaseItemList[ListItemIndex];
            if (purchaseData != null)
            {
                Param["IsExchange"] = false;
                Param["CardPurchaseData"] = purchaseData;
                UIBase itemObject = UIManager.LoadCommonWidget("ListPartCard", Param, null);
                return itemObject.gameObject;
            }
        }
        else if (Type == PopupShop.SHOP_ITEM_TYPE.CRYSTALSHOP_BANNER)
        {
            ShopStarPieceUserData purchaseData = masterDataManager.Instance.shopData.ShopPurchaseItemList[ListItemIndex];
            if (purchaseData != null)
            {
                Param["PurchaseData"] = purchaseData;
                UIBase itemObject = UIManager.LoadCommonWidget("ListPartShopBanner", Param, null);
                return itemObject.gameObject;
            }
        }
        else if (Type == PopupShop.SHOP_ITEM_TYPE.CRYSTALSHOP_L_BANNER)
        {
            ShopStarPieceUserData purchaseData = masterDataManager.Instance.shopData.ShopPurchaseItemList[ListItemIndex];
            if (purchaseData != null)
            {
                Param["PurchaseData"] = purchaseData;
                UIBase itemObject = UIManager.LoadCommonWidget("ListPartShopBannerOversize", Param, null);
                return itemObject.gameObject;
            }
        }
        else
        {
            // ItemIndex is the index within the item's own array: the crystal index for CRYSTAL,
            // the mana-local index for MANA, and the counter sum for LEGAL.
            if (!Param.ContainsKey("ItemIndex"))
            {
                Param.Add("ItemIndex", ListItemIndex);
            }
            else
            {
                Param["ItemIndex"] = ListItemIndex;
            }

            if (!Param.ContainsKey("ShopType"))
            {
                Param.Add("ShopType", Type);
            }
            else
            {
                Param["ShopType"] = Type;
            }

            UIBase itemObject = UIManager.LoadCommonWidget("ListPartShop", Param, null);

            GameObject obj = itemObject.gameObject;
            return obj;
        }
        return null;
    }

    /// <summary>
    /// Places each widget in the dictionary at the running offset under its key and advances the
    /// offset by height plus margin, in the dictionary's enumeration order.
    /// </summary>
    private void SetPos(Dictionary<string, UnityEngine.GameObject> dic)
    {
        foreach (string key in dic.Keys)
        {
            this.SetPos(key, m_totalPos);
            this.m_totalPos += dic[key].GetComponent<UIWidget>().height;
            this.m_totalPos += LISTPART_MARGIN;
        }
    }

    /// <summary>
    /// The first write to MANA or CRYSTAL wins, so those keys mark the top of their sections; any
    /// other key is overwritten by each later write. Example: crystal rows at 0 and 140 leave
    /// CRYSTAL at 0 and each ProductId at its own offset.
    /// </summary>
    private void SetPos(string product, int pos)
    {
        if (m_posisionList.ContainsKey(product))
        {
            if ((product.Equals(MANA)) || (product.Equals(CRYSTAL)))
            {
                return;
            }
            m_posisionList[product] = pos;
        }
        else
        {
            m_posisionList.Add(product, pos);
        }
    }
}
