/*
 * Holds client-side models for shop products, arena free passes, VIP cards, a VIP merchant offer,
 * stage advice hints and social campaign records. Most types are property bags that callers fill
 * in, or that are read from JSONObject instances with a default for each missing key. Several
 * types age their countdowns without being rewritten: they record Unix seconds when they are
 * built, then subtract the seconds elapsed since then from a stored remaining count on each read.
 * ShopStarPieceUserData checks its own fields and masterDataManager state to decide whether a
 * product can be offered. VipCardMerchantInfo turns its view type into UI choices, and
 * AdventHintData builds party entries and three advice skill slots from JSON.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using JsonFx.Json;
using System.Linq;

public class ShopStarPieceUserData
{
    /// <summary>
    /// ShopAssetId and PurchaseId read and write the same m_purchaseId field, so setting either one
    /// changes both, and IsSellable's zero check applies to whichever was set last.
    /// </summary>
    public int ShopAssetId
    {
        get { return m_purchaseId; }
        set { m_purchaseId = value; }
    }

    public int PurchaseId
    {
        get { return m_purchaseId; }
        set { m_purchaseId = value; }
    }

    public string ProductName
    {
        get { return product_name; }
        set { product_name = value; }
    }

    public string ProductDescription
    {
        get { return product_description; }
        set { product_description = value; }
    }

    public int ItemNum
    {
        get { return itemNum; }
        set { itemNum = value; }
    }

    public int ProductValue
    {
        get { return m_productValue; }
        set { m_productValue = value; }
    }

    public int ProductCategoryId
    {
        get { return m_productCategoryId; }
        set { m_productCategoryId = value; }
    }

    /// <summary>
    /// Each read passes the stored string through Misc.AdjustCommaForNumberString. The setter
    /// stores the raw text, and IsSellable checks that raw field rather than the adjusted result.
    /// </summary>
    public string Price
    {
        get { return Misc.AdjustCommaForNumberString(price); }
        set { price = value; }
    }

    public string ProductId
    {
        get { return productId; }
        set { productId = value; }
    }

    /// <summary>
    /// The countdown is derived and never stored back. It takes seconds since the epoch from
    /// DateTime.Now and subtracts the creationTimeStamp taken the same way in the constructor, so
    /// the local offset cancels. For example, with remainingSeconds 600, a read 150 seconds after
    /// construction gives 600 - 150 = 450. Later reads can go negative, which IsSellable treats as
    /// expired.
    /// </summary>
    public int RemainingSeconds
    {
        get
        {
            System.TimeSpan sinceTime = (System.DateTime.Now - new System.DateTime(1970, 1, 1, 0, 0, 0, 0));
            int unixTime = (int)sinceTime.TotalSeconds;

            int diff = unixTime - creationTimeStamp;

            return remainingSeconds - diff;
        }
        // The setter stores the count as of construction time, not as of the moment it is set.
        // Seconds that passed between construction and this call are subtracted on later reads as
        // well.
        set { remainingSeconds = value; }
    }

    public int PurchseCount
    {
        get { return purchseCount; }
        set { purchseCount = value; }
    }

    public int LimitCount
    {
        get { return limitCount; }
        set { limitCount = value; }
    }

    public int DisplayType
    {
        get { return displayType; }
        set { displayType = value; }
    }

    public bool IsTimeLimited
    {
        get { return isLimited; }
        set { isLimited = value; }
    }

    public int RecommendId
    {
        get { return recommendId; }
        set { recommendId = value; }
    }

    /// <summary>
    /// Banner, DetourFlg and the properties after them are auto-properties with their own storage
    /// and no link to the private fields below.
    /// </summary>
    public string Banner { get; set; }
    public enum DETOUR_TYPE
    {
        OPEN_PLATFORM = 0,
        OPEN_SHOP_DETAIL = 1,
        OPEN_QUICK_BUY = 2,
        OPEN_QUICK_BUY_DISCRIPTION = 3,
        MOVE_GACHA_TOP = 4,
    }
    /// <summary>
    /// DetourFlg does not use the detourFlg field that the constructor assigns. It starts at
    /// OPEN_PLATFORM only because that member is 0, the enum default.
    /// </summary>
    public DETOUR_TYPE DetourFlg { get; set; }

    public string ExchangeDetailBanner { get; set; }

    public string TicketCloseTime { get; set; }

    public string TicketCampaignTitle { get; set; }

    public int[] ExchangeMonsterList { get; set; }

    public bool IsShopReload { get; set; }

    public bool IsCrystalSet { get; set; }

    public bool NewFlg { get; set; }

    /// <summary>
    /// Items are searched by GetAssetItemData. The field stays null until a caller assigns an
    /// array, and a null array is handled as "no items".
    /// </summary>
    public AssetData[] itemList;

    // Member maribles
    private int m_purchaseId;
    private string product_name;
    private string product_description;
    private int itemNum;
    private int m_productValue;
    private int m_productCategoryId;
    private string price;
    private string productId;
    private int remainingSeconds;
    private int purchseCount;
    private int limitCount;
    private int displayType;
    private bool isLimited;
    private int recommendId;
    /// <summary>
    /// This initializer and the constructor both set OPEN_PLATFORM. The public DetourFlg property
    /// reads separate storage.
    /// </summary>
    private DETOUR_TYPE detourFlg = DETOUR_TYPE.OPEN_PLATFORM;
    private ShopData.SHOP_TAB_TYPE tabType;
    /// <summary>
    /// Whole seconds since the epoch, taken once in the constructor from local DateTime.Now.
    /// RemainingSeconds measures elapsed time against it.
    /// </summary>
    private int creationTimeStamp;


    /// <summary>
    /// Constructor
    /// </summary>
    public ShopStarPieceUserData()
    {
        m_purchaseId = 0;
        product_name = string.Empty;
        m_productCategoryId = 0;
        itemNum = 0;
        m_productValue = 0;
        price = string.Empty;
        productId = string.Empty;
        isLimited = false;
        limitCount = 0;
        // displayType starts at 1 rather than 0. Every other numeric field starts at 0.
        displayType = 1;
        purchseCount = 0;
        detourFlg = DETOUR_TYPE.OPEN_PLATFORM;

        itemList = null;
        // The creation moment is captured here. Building the object long before filling in
        // remainingSeconds therefore shortens the countdown that RemainingSeconds reports.
        System.TimeSpan sinceTime = (System.DateTime.Now - new System.DateTime(1970, 1, 1, 0, 0, 0, 0));
        creationTimeStamp = (int)sinceTime.TotalSeconds;
        NewFlg = false;
    }

    public ShopData.SHOP_TAB_TYPE TabType
    {
        get { return tabType; }
        set { this.tabType = value; }
    }

    /// <summary>
    /// 商品のアイテムを取得
    /// </summary>
    /// <param name="_category"></param>
    /// <param name="_value"></param>
    /// <returns></returns>
    public AssetData GetAssetItemData(AssetData.CATEGORY _category, int _value = -1)
    {
        // Null or empty itemList returns null before any lookup, so callers must handle a null
        // result.
        if ( itemList == null || itemList.Length == 0 )
        {
            return null;
        }

        AssetData data = null;

        // The loop does not stop at the first hit. A later matching item overwrites an earlier
        // one, so the last match in array order is returned. If the list holds two category
        // matches at indices 1 and 4, index 4 wins.
        for ( int i = 0 ; i < itemList.Length ; i++ )
        {
            // A negative _value (the default -1) matches on category alone. A value of 0 or more
            // also requires AssetValue to equal it.
            if ( _value >= 0 )
            {
                if ( itemList[i].AssetValue == _value && itemList[i].AssetCategoryId == _category )
                {
                    data = itemList[i];
                }
            }
            else
            {
                if ( itemList[i].AssetCategoryId == _category )
                {
                    data = itemList[i];
                }
            }
        }

        return data;
    }

    public void DumpLog(int id)
    {
    }

    /// <summary>
    /// Every check runs and logs its own reason even after one has failed, so a single call reports
    /// all causes. The result is true only if none of the checks fails.
    /// </summary>
    public bool IsSellable( bool _checkPrice = true )
    {
        bool sellable = true;

        if ( m_purchaseId == 0 )
        {
            sellable = false;
            DebugEx.LogLime( "shop_asset_id is 0" );
        }

        if ( product_name == null || product_name.Equals( string.Empty ) )
        {
            sellable = false;
            DebugEx.LogLime( "product_name is nothing" );
        }

        if ( itemNum == 0 )
        {
            sellable = false;
            DebugEx.LogLime( "starPieceNum is 0" );
        }
        // With _checkPrice false, a product with an empty price can still pass. The remaining
        // checks are unchanged.
        if ( _checkPrice )
        {
            if ( price == null || price.Equals( string.Empty ) )
            {
                sellable = false;
                DebugEx.LogLime( "price is nothing" );
            }
        }
        
        if ( productId == null || productId.Equals( string.Empty ) )
        {
            sellable = false;
            DebugEx.LogLime( "productId is nothing" );
        }

        // A time limit only matters when IsTimeLimited is set. RemainingSeconds is computed at
        // this moment, so exactly 0 already counts as expired.
        if ( IsTimeLimited && RemainingSeconds <= 0 )
        {
            sellable = false;
            DebugEx.LogLime( "invalid" );
        }

        // limitCount 0 means no purchase cap. With limitCount 3, purchseCount 3 or more makes the
        // product unsellable, while 2 still passes.
        if ( limitCount > 0 && purchseCount >= limitCount )
        {
            sellable = false;
            DebugEx.LogLime( "not limited" );
        }

        if ( !sellable )
        {
            DebugEx.LogLime( "id : " + m_purchaseId + " is invalid..." );
        }

        return sellable;
    }

    /// <summary>
    /// Answers from user and master state held by masterDataManager rather than from the product's
    /// own fields. It returns false at the first blocking rule.
    /// </summary>
    public bool IsUserStatusSellable ()
    {
        // The class and free pass rules apply only to category 21, and only when the master sale
        // class id is nonzero. A zero id skips both.
        if ( ProductCategoryId == 21 && masterDataManager.Instance.arenaFreePassSaleClassId != 0 )
        {
            // A user whose class id is strictly greater than the sale class id is refused. An
            // equal class id still passes to the next rule.
            if ( masterDataManager.Instance.userDataInfo.ClassId > masterDataManager.Instance.arenaFreePassSaleClassId )
            {
                return false;
            }

            UserArenaFreePassData userDataArenaFreePass = masterDataManager.Instance.userDataInfo.UserArenaFreePass;
            // A missing free pass record does not block the sale. Only an existing record that
            // reports it cannot be bought does.
            if ( userDataArenaFreePass != null && !userDataArenaFreePass.IsCanBuyArenaFreePassStatus )
            {
                return false;
            }
        }

        // The bonus item is looked up by PurchaseId. It blocks the sale only if it exists and is
        // not available, so a product with no bonus entry passes.
        UserBonusItem bonus = masterDataManager.Instance.userEtcData.GetBonusItem( PurchaseId );
        if ( bonus != null && !bonus.IsAvailable )
        {
            return false;
        }

        return true;
    }

    public void CreateTestData()
    {
    }
}

/// <summary>
/// Holds the user's arena free pass id, its expiry and resale times, and a per-id card map. All
/// times are passed to UIUtil helpers.
/// </summary>
public class UserArenaFreePassData
{
    private int m_arenaFreePassId = 0;
    private int m_expireTime = 0;
    private int m_resaleTime = 0;
    private Dictionary<int, ArenaFreePass> m_cardData = null;

    public UserArenaFreePassData()
    {
        m_arenaFreePassId = 0;
        m_expireTime = 0;
    }


    public int ArenaFreePassId
    {
        get { return m_arenaFreePassId; }
        set { m_arenaFreePassId = value; }
    }

    public int ExpireTime
    {
        get { return m_expireTime; }
        set { m_expireTime = value; }
    }

    public int ResaleTime
    {
        get { return m_resaleTime; }
        set { m_resaleTime = value; }
    }

    public Dictionary<int, ArenaFreePass> CardData
    {
        get { return m_cardData; }
        set { m_cardData = value; }
    }

    /// <summary>
    /// Calls ContainsKey directly on m_cardData, so CardData must be assigned before this is
    /// called. It returns null for an id that is not in the map.
    /// </summary>
    public ArenaFreePass GetCard( int _id )
    {
        if ( m_cardData.ContainsKey( _id ) )
        {
            return m_cardData[ _id ];
        }
        return null;
    }

    public bool IsValid
    {
        get
        {
            // Valid only while the remaining time that UIUtil reports for ExpireTime is strictly
            // positive. A result of 0 already counts as expired.
            int remainingTime = UIUtil.GetRemainingTime( ExpireTime );

            if ( remainingTime > 0 )
            {
                //有効
                return true;
            }

            //無効
            return false;
        }
    }

    /// <summary>
    /// The check is the reverse of IsValid. Buying is allowed only when the remaining time for
    /// ResaleTime is strictly negative, so a result of exactly 0 still refuses purchase.
    /// </summary>
    public bool IsCanBuyArenaFreePassStatus
    {
        get
        {
            int remainingTime = UIUtil.GetRemainingTime( ResaleTime );

            if ( remainingTime < 0 )
            {
                //購入OK
                return true;
            }

            //購入NG
            return false;
        }
    }

    public DateTime ExpirationDate
    {
        get 
        {
            return UIUtil.ConvertUnixTimeToDateTime( ExpireTime );
        }

    }

}

/// <summary>
/// A plain holder for one VIP card's numbers. Unlike VipData, it has no creation timestamp, so
/// RemainingTime does not age by itself.
/// </summary>
public class VipCardData
{
    private int m_ticketType = 0;
    private int m_recoveryTime = 0;
    private int m_exp = 0;
    private int m_drop = 0;
    private int m_remainingTime = 0;

    public VipCardData()
    {
        m_ticketType = 0;
        m_recoveryTime = 0;
        m_exp = 0;
        m_drop = 0;
        m_remainingTime = 0;
    }

    public int TicketType
    {
        get { return m_ticketType; }
        set { m_ticketType = value; }
    }

    public int RecoveryTime
    {
        get { return m_recoveryTime; }
        set { m_recoveryTime = value; }
    }

    public int Exp
    {
        get { return m_exp; }
        set { m_exp = value; }
    }

    public int Drop
    {
        get { return m_drop; }
        set { m_drop = value; }
    }

    public int RemainingTime
    {
        get { return m_remainingTime; }
        set { m_remainingTime = value; }
    }

    /// <summary>
    /// Recomputed on each read as the current local time plus RemainingTime seconds. With
    /// RemainingTime fixed at 3600, the date moves forward with the clock and always shows one hour
    /// after the read.
    /// </summary>
    public DateTime ExpirationDate
    {
        get
        {
            DateTime dt = System.DateTime.Now;
            TimeSpan remainingTime = TimeSpan.FromSeconds( RemainingTime );
            dt = dt.Add( remainingTime );

            return dt;
        }
    }
}

/// <summary>
/// Describes a merchant offer. It has a response status, a view type that drives the popup's
/// button, timer and close choices, a background type, and a list of items parsed from the
/// "shopInfo" object.
/// </summary>
public class VipCardMerchantInfo
{
    private int response_status = 0;
    private int view_type = 0;
    private int background_type = 0;

    private List<VipCardMerchantItem> m_itemList;
    private bool borg_flg = false;

    public enum RESPONSE_CODE
    {
        INVALID = 0, // 何も情報がないとき
        VALID = 1, // 情報があり有効状態
        VALID_FORCE_POPUP = 7, // 情報があり強制表示状態
    }

    public enum VIEW_TYPE
    {
        NONE = 0,
        FREE_NEW_USER = 1,
        FREE_OLD_USER = 2,
        BUY_FIRST = 3,
        BUY_SECOND_AFTER = 4,
    }

    public enum BUTTON_NAME_TYPE // viewTypeで表示切替
    {
        UNKNOWN = 0,
        RECEIVE = 1, // 受け取る
        PURCHASE_NOW = 2, // 今すぐ購入する
    }

    /// <summary>
    /// Parses a fixed JSON literal through the same steps as the JSONObject constructor. Unlike
    /// that constructor, it does not return early on an INVALID status, so it always builds the
    /// item list.
    /// </summary>
    public VipCardMerchantInfo()
    {
        ClearData ();

        Debug.LogWarning ( "makign dummy merchant" );

        JSONObject json = new JSONObject ( "{\"status\" : 1, \"viewType\" : 3, \"backgroundType\" : 103, \"shopInfo\" : { \"1\":{\t\"itemId\" : 1,\"shopPurchaseId\" : 31,\"categoryId\" : 414_elementalstory_crystal_70_tier1, \"itemCost\" : 5, \"itemCount\" : 100, \"currency\" : 980, \"description\" : \"クリスタル購入説明\",  } } }" );

        response_status = json.GetInt ( "status", (int)RESPONSE_CODE.INVALID );
        view_type = json.GetInt ( "viewType", (int)VIEW_TYPE.NONE );
        background_type = json.GetInt ( "backgroundType", 0 );

        JSONObject shopInfo = json.GetJSONObject ( "shopInfo" );
        m_itemList = new List<VipCardMerchantItem>();
        // Each key of shopInfo becomes one VipCardMerchantItem, in the order the keys are listed.
        // A missing or keyless shopInfo leaves an empty list rather than null.
        if ( shopInfo != null && shopInfo.keys != null )
        {
            foreach ( var key in shopInfo.keys )
            {
                Debug.LogWarning ( "parsing item " + key );
                JSONObject item = shopInfo.GetJSONObject ( key );
                m_itemList.Add ( new VipCardMerchantItem ( item ) );
            }
        }
    }

    /// <summary>
    /// ClearData runs first so that every field has a known value even when the JSON lacks keys or
    /// the method returns early.
    /// </summary>
    public VipCardMerchantInfo( JSONObject json )
    {
        ClearData ();

        response_status = json.GetInt ( "status", (int)RESPONSE_CODE.INVALID );

        view_type = json.GetInt ( "viewType", (int)VIEW_TYPE.NONE );

        background_type = json.GetInt ( "backgroundType", 0 );

        int errorCode = json.GetInt ( "errorCode", 0 );

        // On an INVALID status the method returns before creating the list, so m_itemList stays
        // null. IsValid checks the status first and so returns false without touching the list.
        if ( response_status == (int)RESPONSE_CODE.INVALID )
        {
            // 無効状態
            Debug.Log ( "Shop miss, reason: " + errorCode );
            return;
        }

        // bonusItem
        JSONObject shopInfo = json.GetJSONObject ( "shopInfo" );
        // From here the list exists even if shopInfo is missing, so IsValid's Count check is
        // reached and fails on an empty list.
        m_itemList = new List<VipCardMerchantItem>();
        if ( shopInfo != null && shopInfo.keys != null )
        {
            foreach ( var key in shopInfo.keys )
            {
                JSONObject item = shopInfo.GetJSONObject ( key );
                m_itemList.Add ( new VipCardMerchantItem ( item ) );
            }
        }
    }

    public int ResponseStatus
    {
        get { return response_status; }
        set { response_status = value; }
    }

    public int ViewType
    {
        get { return view_type; }
    }

    public int BackgroundType
    {
        get { return background_type; }
    }

    public List<VipCardMerchantItem> ItemList
    {
        get { return m_itemList; }
        set { m_itemList = value; }
    }

    /// <summary>
    /// Reads index 0 directly. Callers must first confirm a non-empty list, for example through
    /// IsValid.
    /// </summary>
    public VipCardMerchantItem GetItem()
    {
        return m_itemList[ 0 ];
    }

    /// <summary>
    /// Needs m_itemList to exist, which is not the case after ClearData or after an INVALID
    /// response in the JSON constructor.
    /// </summary>
    public void AddItem( VipCardMerchantItem item )
    {
        m_itemList.Add( item );
    }

    public bool BorgFlg
    {
        get { return borg_flg; }
        set { borg_flg = value; }
    }
    
    /// <summary>
    /// An offer is valid only if three things hold: the status is not INVALID, at least one item is
    /// present, and the view type is not NONE. Both VALID and VALID_FORCE_POPUP pass the status
    /// check.
    /// </summary>
    public bool IsValid()
    {
        if (response_status == (int)RESPONSE_CODE.INVALID)
        {
            // 無効状態
            return false;
        }

        if ( m_itemList.Count <= 0 )
        {
            // 無効状態
            return false;
        }

        if ( view_type == (int)VIEW_TYPE.NONE )
        {
            return false;
        }

        return true;
    }

    public bool IsForcePopup()
    {
        if ( response_status == (int)RESPONSE_CODE.VALID_FORCE_POPUP )
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// True only for the two free view types. Buy types and unknown values return false.
    /// </summary>
    public bool IsWorldMapPopup()
    {
        switch ( view_type )
        {
            case (int)VIEW_TYPE.FREE_NEW_USER:
            case (int)VIEW_TYPE.FREE_OLD_USER:
                return true;

            default:
                break;
        }

        return false;
    }

    /// <summary>
    /// Free view types are treated as crystal exchanges. Buy types are not, and any other value
    /// logs a warning and also returns false.
    /// </summary>
    public bool IsTypeCrystalExChange()
    {
        switch ( view_type )
        {
            case (int)VIEW_TYPE.FREE_NEW_USER:
            case (int)VIEW_TYPE.FREE_OLD_USER:
                return true;

            case (int)VIEW_TYPE.BUY_FIRST:
            case (int)VIEW_TYPE.BUY_SECOND_AFTER:
                return false;

            default:
                Debug.Log( "<color=cyan>WARNING :  VipCardMerchantInfo viewType </color>" );
                break;
        }

        return false;
    }

    /// <summary>
    /// Only BUY_SECOND_AFTER shows a timer. Unknown view types log and fall back to no timer.
    /// </summary>
    public bool IsShowTimer()
    {
        switch ( view_type )
        {
            case (int)VIEW_TYPE.BUY_SECOND_AFTER:
                return true;

            case (int)VIEW_TYPE.FREE_NEW_USER:
            case (int)VIEW_TYPE.FREE_OLD_USER:
            case (int)VIEW_TYPE.BUY_FIRST:
                return false;

            default:
                Debug.Log( "<color=cyan>WARNING :  VipCardMerchantInfo isShowTimer </color>" );
                break;
        }

        return false;
    }


    /// <summary>
    /// The close button is hidden only for the free types. Unknown view types log and fall back to
    /// showing it, the same as the buy types.
    /// </summary>
    public bool IsShowCloseButton()
    {
        switch ( view_type )
        {
            case (int)VIEW_TYPE.FREE_NEW_USER:
            case (int)VIEW_TYPE.FREE_OLD_USER:
                return false;

            case (int)VIEW_TYPE.BUY_FIRST:
            case (int)VIEW_TYPE.BUY_SECOND_AFTER:
                return true;

            default:
                Debug.Log( "<color=cyan>WARNING :  VipCardMerchantInfo isShowTimer </color>" );
                break;
        }

        return true;
    }

    /// <summary>
    /// Returns the BUTTON_NAME_TYPE value as an int. Free types give RECEIVE, and both buy types
    /// and any unknown view type give PURCHASE_NOW.
    /// </summary>
    public int ButtonLabelNameType()
    {
        switch ( view_type )
        {
            case (int)VIEW_TYPE.FREE_NEW_USER:
            case (int)VIEW_TYPE.FREE_OLD_USER:
                return (int)BUTTON_NAME_TYPE.RECEIVE;

            case (int)VIEW_TYPE.BUY_FIRST:
            case (int)VIEW_TYPE.BUY_SECOND_AFTER:
                return (int)BUTTON_NAME_TYPE.PURCHASE_NOW;

            default:
                Debug.Log( "<color=cyan>WARNING :  VipCardMerchantInfo ButtonLabelNameType </color>" );
                break;
        }

        return (int)BUTTON_NAME_TYPE.PURCHASE_NOW;
    }

    /// <summary>
    /// Starts from a fixed color and switches to a second one only when borg_flg is set and the
    /// view is BUY_FIRST. GetBackgroundPrefix uses the same condition, so the color and the prefix
    /// always change together.
    /// </summary>
    public Color GetBgColor()
    {
        Color bg_color = Util.convertColor( 109.0f, 8.0f, 8.0f, 255.0f );

        if ( borg_flg && view_type == (int)VIEW_TYPE.BUY_FIRST )
        {
            bg_color = Util.convertColor(4.0f, 4.0f, 4.0f, 255.0f);
        }

        return bg_color;
    }

    /// <summary>
    /// The "_borg" suffix is added under the same condition as the alternate color in GetBgColor.
    /// Otherwise an empty prefix is returned.
    /// </summary>
    public string GetBackgroundPrefix()
    {
        string prefix = string.Empty;

        if ( borg_flg && view_type == (int)VIEW_TYPE.BUY_FIRST )
        {
            prefix = "_borg";
        }

        return prefix;
    }

    /// <summary>
    /// 連続表示を避ける
    /// </summary>
    public void SetNotForcePopup()
    {
        // Only a VALID_FORCE_POPUP status is lowered to VALID. The offer stays valid, but
        // IsForcePopup returns false from then on, and an INVALID status is left as it is.
        if ( response_status == (int)RESPONSE_CODE.VALID_FORCE_POPUP )
        {
            response_status = (int)RESPONSE_CODE.VALID;
        }
    }

    /// <summary>
    /// Setting m_itemList to null, not to an empty list, means AddItem and GetItem fail until a
    /// constructor or the ItemList setter supplies a list.
    /// </summary>
    public void ClearData()
    {
        response_status = (int)RESPONSE_CODE.INVALID;
        view_type = (int)VIEW_TYPE.NONE;
        background_type = 0;
        m_itemList = null;
        borg_flg = false;
    }
}

/// <summary>
/// One offered item. The parameterless and JSON constructors use the same defaults: cost 5, count
/// 1, and 0 or empty for everything else.
/// </summary>
public class VipCardMerchantItem
{
    private int shop_recommend_id = 0;
    private int item_id = 0;
    private int m_shopPurchaseId = 0;
    private int m_categoryId = 0;
    private int item_cost = 0;
    private int item_count = 0;
    private int currency = 0;
    private string buy_description = string.Empty;

    public VipCardMerchantItem()
    {
        shop_recommend_id = 0;
        item_id = 0;
        m_shopPurchaseId = 0;
        m_categoryId = 0;
        item_cost = 5;
        item_count = 1;
        currency = 0;
        buy_description = string.Empty;
    }

    /// <summary>
    /// Each key falls back to the same default as the parameterless constructor when it is missing,
    /// so partial JSON still yields cost 5 and count 1.
    /// </summary>
    public VipCardMerchantItem( JSONObject json )
    {
        shop_recommend_id = json.GetInt ( "shopRecommendId", 0 );

        item_id = json.GetInt ( "itemId", 0 );

        m_shopPurchaseId = json.GetInt ( "shopPurchaseId", 0 );

        m_categoryId = json.GetInt ( "categoryId", 0 );

        item_cost = json.GetInt ( "itemCost", 5 );

        item_count = json.GetInt ( "itemCount", 1 );

        currency = json.GetInt ( "currency", 0 );

        buy_description = json.GetString ( "description", string.Empty );
    }

    public int ShopRecommendId
    {
        get { return shop_recommend_id; }
        set { shop_recommend_id = value; }
    }

    public int ItemId
    {
        get { return item_id; }
        set { item_id = value; }
    }

    public int ShopPurchaseId
    {
        get { return m_shopPurchaseId; }
        set { m_shopPurchaseId = value; }
    }

    public int CategoryId
    {
        get { return m_categoryId; }
        set { m_categoryId = value; }
    }

    public int ItemCost
    {
        get { return item_cost; }
        set { item_cost = value; }
    }

    public int ItemCount
    {
        get { return item_count; }
        set { item_count = value; }
    }

    public int Currency
    {
        get { return currency; }
        set { currency = value; }
    }

    public string BuyDescription
    {
        get { return buy_description; }
        set { buy_description = value; }
    }
}

/// <summary>
/// VIP state whose RemainingTime is counted from object creation. IsValid and RemainingTimeNow both
/// subtract the seconds elapsed since creationTimeStamp.
/// </summary>
public class VipData
{
    private int m_ticketType = 0;
    private int m_recoveryTime = 0;
    private int m_exp = 0;
    private int m_drop = 0;
    private int m_remainingTime = 0;
    private Dictionary<int, VipCardData> m_cardData = null;
    private int creationTimeStamp;
    
    public VipData()
    {
        m_ticketType = 0;
        m_recoveryTime = 0;
        m_exp = 0;
        m_drop = 0;
        m_remainingTime = 0;

        // UTC time is used here and in both readers below, so the elapsed seconds do not depend on
        // the local time zone.
        System.TimeSpan sinceTime = ( System.DateTime.UtcNow - new System.DateTime( 1970, 1, 1, 0, 0, 0, 0 ) );
        creationTimeStamp = (int)sinceTime.TotalSeconds;
    }


    public int TicketType
    {
        get { return m_ticketType; }
        set { m_ticketType = value; }
    }

    public int RecoveryTime
    {
        get { return m_recoveryTime; }
        set { m_recoveryTime = value; }
    }

    public int Exp
    {
        get { return m_exp; }
        set { m_exp = value; }
    }

    public int Drop
    {
        get { return m_drop; }
        set { m_drop = value; }
    }

    public int RemainingTime
    {
        get { return m_remainingTime; }
        set { m_remainingTime = value; }
    }

    public Dictionary<int, VipCardData> CardData
    {
        get { return m_cardData; }
        set { m_cardData = value; }
    }

    /// <summary>
    /// Like UserArenaFreePassData.GetCard, this calls ContainsKey directly, so CardData must be set
    /// first. A type that is not in the map returns null.
    /// </summary>
    public VipCardData GetCard( int type )
    {
        if ( m_cardData.ContainsKey( type ) )
        {
            return m_cardData[ type ];
        }
        return null;
    }

    public bool IsValid
    {
        get
        {
            System.TimeSpan sinceTime = ( System.DateTime.UtcNow - new System.DateTime( 1970, 1, 1, 0, 0, 0, 0 ) );
            int unixTime = (int)sinceTime.TotalSeconds;

            // Valid while the seconds elapsed since creation are strictly below RemainingTime.
            // With RemainingTime 300, it is valid at 299 seconds and invalid at 300.
            int diff = unixTime - creationTimeStamp;
            if ( diff < RemainingTime )
            {
                //有効
                return true;
            }

            //無効
            return false;
        }
    }

    public int RemainingTimeNow
    {
        get
        {
            System.TimeSpan sinceTime = ( System.DateTime.UtcNow - new System.DateTime( 1970, 1, 1, 0, 0, 0, 0 ) );
            int unixTime = (int)sinceTime.TotalSeconds;

            int diff = unixTime - creationTimeStamp;
            // Can go negative once the elapsed time passes RemainingTime. For example, 300 - 320 =
            // -20.
            int ret = RemainingTime - diff;

            return ret;
        }
    }

    /// <summary>
    /// Adds RemainingTimeNow to the local current time. A negative remainder therefore gives a date
    /// in the past.
    /// </summary>
    public DateTime ExpirationDate
    {
        get
        {
            DateTime dt = System.DateTime.Now;
            TimeSpan remainingTime = TimeSpan.FromSeconds( RemainingTimeNow );
            dt = dt.Add( remainingTime );

            return dt;
        }
    }

    /// <summary>
    /// Ticket type 3 maps to the silver sprite, and any other type falls back to the gold one.
    /// </summary>
    public string GetSpriteTicketName()
    {
        string spriteName = "gold_ribbon";

        if ( TicketType == 3 )
        {
            spriteName = "silver_ribbon";
        }

        return spriteName;
    }
}

#region SNS advent

public class AdventHintData
{
    /// <summary>
    /// Three fixed slots, one for each of adviceSkill1, adviceSkill2 and adviceSkill3 that
    /// AdventhintSetAdvice reads. A slot stays null when its key is absent.
    /// </summary>
    private AdviceSkill[] m_adviceSkills = new AdviceSkill[3];

    public List<AdventHintPartyData> singlePartyList = new List<AdventHintPartyData> ();//一人モードのパーティリスト
    public List<AdventHintPartyData> multiPartyList = new List<AdventHintPartyData> ();//協力プレイのパーティリスト
    public List<AdventHintPartyData> brotherPartyList = new List<AdventHintPartyData> ();//兄弟機が使用したパーティリスト

    /// <summary>
    /// These properties are filled by AdventhintSetAdvice from matching JSON keys. viewFlags comes
    /// from "viewBit" and holds ViewFlags bits.
    /// </summary>
    public int worldAdviceId { get; set; }
    public int stageId { get; set; }
    public int viewFlags { get; set; }
    public string description { get; set; }
    public int ememySkillId1 { get; set; }
    public int ememySkillId2 { get; set; }
    public int ememySkillId3 { get; set; }
    public int ememySkillId4 { get; set; }
    public int ememySkillId5 { get; set; }//敵スキル
    /// <summary>
    /// Only the constructor and AdventhintSetAdvice can set this. The constructor gives a board of
    /// zeros separated by underscores, and a missing "puzzleBoardForm" key gives an empty string.
    /// </summary>
    public string puzzleBoard { get; private set; }
    public string movieUrl { get; set; }
    public int[] recommendMonsterIds { get; set; }//アドベント本人おすすめモンスター
    public int[] ArtifactIds { get; set; }  // おすすめ編成に表示するアーティファクト
    public const string STATUS = "status";//単体status

    /// <summary>
    /// JSON key names. setMonsterData reads the monster fields through the constants from
    /// USER_MONSTER_ID onward, plus USER_ID.
    /// </summary>
    public const string DECK_DATA = "deckData";
    public const string USER_MULTI_STATUS = "userMultiPlayStatusId";
    public const string USER_ID = "userId";
    public const string DECK_NUM = "deckNum";
    public const string LAST_ROOM_ID = "lastRoomId";
    public const string NICK_NAME = "nickName";
    public const string POSITION = "position";

    public const string USER_MONSTER_ID = "userMonsterId";
    public const string USER_MONSTER_DATA = "userMonsterData";
    public const string MONSTER_ID = "monsterId";
    public const string LEVEL = "level";
    public const string LEVEL_LIMIT_PLUS = "levelLimitPlus";
    public const string EX = "ex";
    public const string LEVEL_EX = "levelEx";
    public const string NEXT_LEVEL_EX = "nextLevelEx";
    public const string HP = "hp";
    public const string ATTACK = "attack";
    public const string ABILITY_UNLOCK_FLAG = "abilityUnlockFlg1";
    public const string SOULS = "souls";
    public const string STATUS_FLAGS = "statusFlgs";
    public const string RIBBONFLG = "ribbonFlg"; //15/3/16 リボン対応
    public const string EX_UNLOCK = "exAbilityUnlockFlg";

    /// <summary>
    /// Bit values meant to be combined in viewFlags. For example, viewFlags 10 is 8 + 2, which
    /// means VIDEO and GACHA are set and the others are not.
    /// </summary>
    public enum ViewFlags
    {
        MONSTER_MANAGE = 1, // モンスター管理
        GACHA = 2, // ガチャ
        WIKI = 4, // ウィキ
        VIDEO = 8, // アドバイス動画
        RECOMMEND_PARTY = 16, // 編成おすすめ
    }

    private class AdviceSkill
    {
        public string name;
        public string description;
        public int iconId;
        public int[] monsterIds;
    }

    public AdventHintData ()
    {
        worldAdviceId = 0;
        stageId = 0;
        description = string.Empty;
        ememySkillId1 = 0;
        ememySkillId2 = 0;
        ememySkillId3 = 0;
        ememySkillId4 = 0;
        ememySkillId5 = 0;
        puzzleBoard = "0_0_0_0_0_0_0_0_0_0_0_0_0_0_0_0_0_0_0_0_0_0_0_0_0_0_0_0_0_0";
        movieUrl = string.Empty;
        recommendMonsterIds = new int[0];
        ArtifactIds = new int[0];
    }

    /// <summary>
    /// データクリア
    /// </summary>
    public void hintDataClear ()
    {
        worldAdviceId = 0;
        stageId = 0;
        description = string.Empty;
        ememySkillId1 = 0;
        ememySkillId2 = 0;
        ememySkillId3 = 0;
        ememySkillId4 = 0;
        ememySkillId5 = 0;
        movieUrl = string.Empty;
        recommendMonsterIds = new int[0];

        if ( null != singlePartyList )
        {
            singlePartyList.Clear ();
        }
        if ( null != multiPartyList )
        {
            multiPartyList.Clear ();
        }
    }

    /// <summary>
    /// The advice skill getters share one guard (array present, slot within 0 to 2, slot filled),
    /// but each has its own fallback. This one returns an empty string.
    /// </summary>
    public string GetAdviceSkillName ( int slot )
    {
        if ( m_adviceSkills != null && ( slot >= 0 ) && ( slot < m_adviceSkills.Length ) && ( m_adviceSkills[ slot ] != null ) )
        {
            return m_adviceSkills[ slot ].name;
        }
        return string.Empty;
    }

    /// <summary>
    /// Falls back to null rather than an empty string, unlike GetAdviceSkillName, so callers need a
    /// null check.
    /// </summary>
    public string GetAdviceSkillDescription ( int slot )
    {
        if ( m_adviceSkills != null && ( slot >= 0 ) && ( slot < m_adviceSkills.Length ) && ( m_adviceSkills[ slot ] != null ) )
        {
            return m_adviceSkills[ slot ].description;
        }
        return null;
    }

    /// <summary>
    /// Falls back to -1. A filled slot whose JSON lacked "iconId" returns 0 instead.
    /// </summary>
    public int GetAdviceSkillIconId ( int slot )
    {
        if ( m_adviceSkills != null && ( slot >= 0 ) && ( slot < m_adviceSkills.Length ) && ( m_adviceSkills[ slot ] != null ) )
        {
            return m_adviceSkills[ slot ].iconId;
        }
        return -1;
    }

    /// <summary>
    /// Falls back to a new array of four zeros, so callers always get a four-entry result when the
    /// slot is empty or out of range.
    /// </summary>
    public int[] GetSuggestMonsters ( int slot )
    {
        if ( m_adviceSkills != null && ( slot >= 0 ) && ( slot < m_adviceSkills.Length ) && ( m_adviceSkills[ slot ] != null ) )
        {
            return m_adviceSkills[ slot ].monsterIds;
        }
        return new int[ 4 ];
    }

    /// <summary>
    /// Always returns a new AdventHintPartyData, never null. With null input every field is 0, so
    /// the monster still gets a party entry.
    /// </summary>
    public AdventHintPartyData setMonsterData ( JSONObject monsterData )
    {
        //15/10/08 jsonのパースに失敗してもモンスターは表示する様に 穴開きの（解放してないスキル）表示されないだけ
        bool jsonStatus = true;

        if ( monsterData == null )
        {
            jsonStatus = false;
        }

        AdventHintPartyData data = new AdventHintPartyData ();

        data.userMonsterId = jsonStatus ? monsterData.GetInt ( USER_MONSTER_ID, 0 ) : 0;
        data.userId = jsonStatus ? monsterData.GetInt ( USER_ID, 0 ) : 0;
        data.monsterId = jsonStatus ? monsterData.GetInt ( MONSTER_ID, 0 ) : 0;

        //Monsterのパースに失敗すると空枠扱いになってしまう為に0を渡してもらわにゃなのでそのまま入れる様に
        //データ破損等は知りませんね

        data.level = jsonStatus ? monsterData.GetInt ( LEVEL, 0 ) : 0;
        data.levelLimitPlus = jsonStatus ? monsterData.GetInt ( LEVEL_LIMIT_PLUS, 0 ) : 0;
        data.ex = jsonStatus ? monsterData.GetInt ( EX, 0 ) : 0;

        data.levelEx = jsonStatus ? monsterData.GetInt ( LEVEL_EX, 0 ) : 0;
        data.nextLevelEx = jsonStatus ? monsterData.GetInt ( NEXT_LEVEL_EX, 0 ) : 0;

        data.hp = jsonStatus ? monsterData.GetInt ( HP, 0 ) : 0;
        data.attack = jsonStatus ? monsterData.GetInt ( ATTACK, 0 ) : 0;
        data.abilityUnlockFlg1 = jsonStatus ? monsterData.GetInt ( ABILITY_UNLOCK_FLAG, 0 ) : 0;
        data.souls = jsonStatus ? monsterData.GetInt ( SOULS, 0 ) : 0;
        data.statusFlgs = jsonStatus ? monsterData.GetInt ( STATUS_FLAGS, 0 ) : 0;
        // ExUnlock becomes true only for a stored value above 0. A value of 0, a negative value or
        // a missing key gives false.
        data.ExUnlock = jsonStatus ? monsterData.GetInt ( EX_UNLOCK, 0) > 0 : false;

        //リボンデータ 15/3/16 専用APIの無いjsonのパースは失敗するので弾く
        if ( null != monsterData && monsterData.HasField ( AdventHintData.RIBBONFLG ) )
        {
            data.ribbonFlg = jsonStatus ? monsterData.GetInt ( RIBBONFLG, 0 ) : 0;
        }
        else
        {
            data.ribbonFlg = 0;
        }

        return data;
    }

    /// <summary>
    /// Overwrites the fields from one advice JSON object. Unlike hintDataClear, it also replaces
    /// viewFlags, puzzleBoard, ArtifactIds and all three skill slots.
    /// </summary>
    public void AdventhintSetAdvice(JSONObject jsonAdvice)
    {
        worldAdviceId = jsonAdvice.GetInt("worldAdviceId", 0);
        stageId = jsonAdvice.GetInt("stageId", 0);
        viewFlags = jsonAdvice.GetInt("viewBit", 0);
        description = jsonAdvice.GetString("description", string.Empty);
        ememySkillId1 = jsonAdvice.GetInt("ememySkillId1", 0);
        ememySkillId2 = jsonAdvice.GetInt("ememySkillId2", 0);
        ememySkillId3 = jsonAdvice.GetInt("ememySkillId3", 0);
        ememySkillId4 = jsonAdvice.GetInt("ememySkillId4", 0);
        ememySkillId5 = jsonAdvice.GetInt("ememySkillId5", 0);
        movieUrl = jsonAdvice.GetString("movieUrl", string.Empty);
        // Both id arrays are replaced with whatever GetIntArray returns for the key, with no
        // fallback to the empty arrays set by the constructor.
        recommendMonsterIds = jsonAdvice.GetIntArray("recommendMonsterIds");
        ArtifactIds = jsonAdvice.GetIntArray("artifactIds");
        puzzleBoard = jsonAdvice.GetString("puzzleBoardForm", string.Empty);
        JSONObject skill = jsonAdvice.GetJSONObject("adviceSkill1");
        if (skill != null)
        {
            m_adviceSkills[0] = new AdviceSkill();
            m_adviceSkills[0].name = skill.GetString("name", string.Empty);
            m_adviceSkills[0].description = skill.GetString("description", string.Empty);
            m_adviceSkills[0].iconId = skill.GetInt("iconId", 0);
            m_adviceSkills[0].monsterIds = skill.GetIntArray("monsterIds");
        }
        else
        {
            // A missing adviceSkill object clears the slot, so a skill from an earlier call does
            // not remain. The getters then return their fallbacks.
            m_adviceSkills[0] = null;
        }
        skill = jsonAdvice.GetJSONObject("adviceSkill2");
        if (skill != null)
        {
            m_adviceSkills[1] = new AdviceSkill();
            m_adviceSkills[1].name = skill.GetString("name", string.Empty);
            m_adviceSkills[1].description = skill.GetString("description", string.Empty);
            m_adviceSkills[1].iconId = skill.GetInt("iconId", 0);
            m_adviceSkills[1].monsterIds = skill.GetIntArray("monsterIds");
        }
        else
        {
            m_adviceSkills[1] = null;
        }
        skill = jsonAdvice.GetJSONObject("adviceSkill3");
        if (skill != null)
        {
            m_adviceSkills[2] = new AdviceSkill();
            m_adviceSkills[2].name = skill.GetString("name", string.Empty);
            m_adviceSkills[2].description = skill.GetString("description", string.Empty);
            m_adviceSkills[2].iconId = skill.GetInt("iconId", 0);
            m_adviceSkills[2].monsterIds = skill.GetIntArray("monsterIds");
        }
        else
        {
            m_adviceSkills[2] = null;
        }
    }
}

/// <summary>
/// アドバイスのパーティデータ
/// </summary>
public class AdventHintPartyData
{
    /// <summary>
    /// A flat copy of one monster's stats for a hint party. setMonsterData fills every field except
    /// skillCount.
    /// </summary>
    public int userMonsterId { get; set; }
    public int userId { get; set; }
    public int monsterId { get; set; }
    public int level { get; set; }
    public int levelLimitPlus { get; set; }
    public int ex { get; set; }
    public int levelEx { get; set; }
    public int nextLevelEx { get; set; }
    public int hp { get; set; }
    public int attack { get; set; }
    public int skillCount { get; set; }
    public int abilityUnlockFlg1 { get; set; }
    public bool ExUnlock { get; set; }
    public int souls { get; set; }
    public int statusFlgs { get; set; }
    public int ribbonFlg { get; set; }//リボンフラグ

    public AdventHintPartyData ()
    {
        userMonsterId = 0;
        userId = 0;
        monsterId = 0;
        level = 0;
        levelLimitPlus = 0;
        ex = 0;
        levelEx = 0;
        nextLevelEx = 0;
        hp = 0;
        attack = 0;
        skillCount = 0;
        abilityUnlockFlg1 = 0;
        souls = 0;
        statusFlgs = 0;
        ribbonFlg = 0;
    }
}

#endregion

#region twitter campaign

/// <summary>
/// twitterキャンペーンへのバナーへのURLと画像
/// </summary>
public class CommunityData
{
    public string LinkUrl { get; set; }
    public string BannerUrl { get; set; }
    public string FilePath { get; set; }
    public enum EXTRA_TYPE
    {
        NORMAL = 0,
        EXTRA_LOBI = 1,
    }

    public EXTRA_TYPE ExtraType { get; set; }

    /// <summary>
    /// Casts the int straight to EXTRA_TYPE. C# does not check the range of such casts, so a value
    /// other than 0 or 1 is stored as an unnamed enum value.
    /// </summary>
    public void SetExtraType( int value )
    {
        this.ExtraType = ( EXTRA_TYPE )value;
    }

    public CommunityData()
    {
        LinkUrl = string.Empty;
        BannerUrl = string.Empty;
        FilePath = string.Empty;
        ExtraType = global::CommunityData.EXTRA_TYPE.NORMAL;
    }
}

/// <summary>
/// SNSのキャンペーンコードデータ
/// </summary>
public class SocialCampaignCodeData
{
    /// <summary>
    /// コード入力キャンペーンのステータス
    /// 0:判定エラー
    /// 1:まだコード発行されていない
    ///   2:期限切れ
    ///   3:規定数限界に達している
    ///   4:コードはあっていないリプライ
    ///   5:そもそもキャンペーンが不正
    /// 10:成功
    /// </summary>
    public int campaignStatus { get; set; }
    /// <summary>
    /// キャンペーンメッセージ
    /// </summary>
    public string campaignMessage { get; set; }

    /// <summary>
    /// campaignStatus starts at 0, the code that the status list gives for a judging error, until a
    /// caller sets the real result.
    /// </summary>
    public SocialCampaignCodeData ()
    {
        campaignStatus = 0;
        campaignMessage = string.Empty;
    }
}
#endregion
