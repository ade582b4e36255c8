/*
 * Parses the shop list reply into three groups of shops (crystal, purchase and exchange), each
 * holding item objects, and converts those items into the UI types ShopStarPieceUserData,
 * ShopGameMoneyUserData and ShopExchangeUserData. Crystal shops are parsed first, and their
 * purchase ids are collected so that the same products are dropped from the purchase shops. Each
 * array builder counts the matching items in one pass, allocates an array of exactly that size,
 * then fills it in a second pass with the same filter, so the two filters must stay identical.
 */
using UnityEngine;
using System.Collections.Generic;

public class response_SHOP_GET_LIST : responseBase
{
	/// <summary>
	/// purchase stays null when the reply has no purchase object, while crystal and exchange are
	/// assigned on both branches of their checks.
	/// </summary>
	public response_SHOP_GET_LIST_PURCHASE_SHOP[] purchase;
	public response_SHOP_GET_LIST_EXCHANGE_SHOP[] exchange;
	public response_SHOP_GET_LIST_PURCHASE_SHOP[] crystal;
	
	public response_SHOP_GET_LIST( JSONObject json )
	{
		// Holds the purchase ids seen in crystal shops. For example, if the crystal items have ids
		// 10 and 11 and a purchase shop lists 11 and 12, that shop keeps only 12.
		var excludeIdList = new List<int>();
		JSONObject crystalJO = json.GetJSONObject( "crystal" );
		if( crystalJO != null && crystalJO.IsProperArray( "shopId" ) ) {
			crystal = new response_SHOP_GET_LIST_PURCHASE_SHOP[crystalJO.Count];
			for(int i=0; i<crystalJO.Count; i++) {
				// Crystal shops use the NORMAL tab and get no exclusion list, so they keep every
				// item they list.
				crystal[i] = new response_SHOP_GET_LIST_PURCHASE_SHOP(crystalJO[i], ShopData.SHOP_TAB_TYPE.NORMAL);
				for(int j=0; j<crystal[i].productList.Length; j++) {
					// The Contains check keeps each id once; a duplicate would not change which
					// items are filtered out.
					if(!excludeIdList.Contains(crystal[i].productList[j].m_purchaseId)) {
						excludeIdList.Add(crystal[i].productList[j].m_purchaseId);
					}
				}
			}
		}
		else {
			crystal = new response_SHOP_GET_LIST_PURCHASE_SHOP[0];
		}
		
		JSONObject purchaseJO = json.GetJSONObject("purchase");
		if( purchaseJO != null ) {

    		if( purchaseJO.IsProperArray( "shopId" ) ) {
    			purchase = new response_SHOP_GET_LIST_PURCHASE_SHOP[purchaseJO.Count];
    			for( int i = 0 ; i < purchaseJO.Count ; i++ ) {
    				// Purchase shops are tagged RECOMMEND and receive the crystal ids to exclude.
    				purchase[i] = new response_SHOP_GET_LIST_PURCHASE_SHOP( purchaseJO[ i ], ShopData.SHOP_TAB_TYPE.RECOMMEND, excludeIdList );
    			}
    		}
    		else {
    			purchase = new response_SHOP_GET_LIST_PURCHASE_SHOP[0];
    		}
		}
		
		JSONObject exchangeJO = json.GetJSONObject("exchange");
		if( exchangeJO.IsProperArray( "shopId" ) ) {
			exchange = new response_SHOP_GET_LIST_EXCHANGE_SHOP[exchangeJO.Count];
			for( int i = 0 ; i < exchangeJO.Count ; i++ ) {
				// Exchange shops are tagged NORMAL, although an item's constructor may move it to
				// RECOMMEND.
				exchange[i] = new response_SHOP_GET_LIST_EXCHANGE_SHOP( exchangeJO[ i ], ShopData.SHOP_TAB_TYPE.NORMAL );
			}
		}
		else {
			exchange = new response_SHOP_GET_LIST_EXCHANGE_SHOP[0];
		}
	} //end constructor
	
	
	//購入パック
	public ShopStarPieceUserData CreateShopStarPieceUserDataForFirst()
	{
		// Looks only at each shop's saleProduct, not its productList. The first one with main
		// asset category 2 wins, checking crystal before purchase; if none matches, an empty
		// ShopStarPieceUserData is returned.
		for(int i=0; i<crystal.Length; i++) {
			if(crystal[i].saleProduct.MainAssetCategoryId == 2) {
				return crystal[i].saleProduct.CreateShopStarPieceUserData();
			}
		}
		for(int i=0; i<purchase.Length; i++) {
			if(purchase[i].saleProduct.MainAssetCategoryId == 2) {
				return purchase[i].saleProduct.CreateShopStarPieceUserData();
			}
		}
		return new ShopStarPieceUserData();
	}

    // 購入パック
    public ShopStarPieceUserData[] CreateShopStarPieceUserDataArray()
    {
        // 要素数カウントしておく
        int num = 0;
        // The counting pass accepts main asset category ids 2, 18, 21, 25 and 11. For example, a
        // crystal shop with items of category 2 and 4 plus a purchase shop with one item of
        // category 18 gives num 2.
        for (int idx = 0; idx < crystal.Length; idx++)
        {
            response_SHOP_GET_LIST_PURCHASE_SHOP_ITEM[] itemArr = crystal[idx].productList;
            for (int subIdx = 0; subIdx < itemArr.Length; subIdx++)
            {
                if ( 
                    itemArr[subIdx].MainAssetCategoryId == 2
                    || itemArr[subIdx].MainAssetCategoryId == 18
                    || itemArr[subIdx].MainAssetCategoryId == 21
                    || itemArr[subIdx].MainAssetCategoryId == 25
                    || itemArr[subIdx].MainAssetCategoryId == 11
                )
                {
                    num++;
                }
            }
        }
        for (int idx = 0; idx < purchase.Length; idx++)
        {
            response_SHOP_GET_LIST_PURCHASE_SHOP_ITEM[] itemArr = purchase[idx].productList;
            for (int subIdx = 0; subIdx < itemArr.Length; subIdx++)
            {
                if ( 
                    itemArr[subIdx].MainAssetCategoryId == 2
                    || itemArr[subIdx].MainAssetCategoryId == 18
                    || itemArr[subIdx].MainAssetCategoryId == 21
                    || itemArr[subIdx].MainAssetCategoryId == 25
                    || itemArr[subIdx].MainAssetCategoryId == 11
                )
                {
                    num++;
                }
            }
        }

        // idx2 carries on across both fill loops, so crystal entries come first in the result,
        // followed by purchase entries, each group in list order.
        int idx2 = 0;
        ShopStarPieceUserData[] ret = new ShopStarPieceUserData[num];
        for (int idx = 0; idx < crystal.Length; idx++)
        {
            response_SHOP_GET_LIST_PURCHASE_SHOP_ITEM[] itemArr = crystal[idx].productList;
            for(int subIdx=0; subIdx < itemArr.Length; subIdx++)
            {
                if ( 
                    itemArr[subIdx].MainAssetCategoryId == 2
                    || itemArr[subIdx].MainAssetCategoryId == 18
                    || itemArr[subIdx].MainAssetCategoryId == 21
                    || itemArr[subIdx].MainAssetCategoryId == 25
                    || itemArr[subIdx].MainAssetCategoryId == 11
                )
                {
                    ret[idx2++] = itemArr[subIdx].CreateShopStarPieceUserData();
                }
            }
        }
        for (int idx = 0; idx < purchase.Length; idx++)
        {
            response_SHOP_GET_LIST_PURCHASE_SHOP_ITEM[] itemArr = purchase[idx].productList;
            for (int subIdx = 0; subIdx < itemArr.Length; subIdx++)
            {
                if ( 
                    itemArr[subIdx].MainAssetCategoryId == 2
                    || itemArr[subIdx].MainAssetCategoryId == 18
                    || itemArr[subIdx].MainAssetCategoryId == 21
                    || itemArr[subIdx].MainAssetCategoryId == 25
                    || itemArr[subIdx].MainAssetCategoryId == 11
                )
                {
                    ret[idx2++] = itemArr[subIdx].CreateShopStarPieceUserData();
                }
            }
        }
        return ret;
    }

	//交換所(ゲームマネー)
	public ShopGameMoneyUserData[] CreateShopGameMoneyUserDataArray()
	{
		// 要素数カウントしておく
		int num = 0;
		// Only items that need an asset of category 2 and give one of category 4 are counted here,
		// and the fill pass below uses the same test.
		for(int idx=0; idx<exchange.Length; idx++) {
			response_SHOP_GET_LIST_EXCHANGE_SHOP_ITEM[] itemArr = exchange[idx].productList;
			for(int subIdx=0; subIdx<itemArr.Length; subIdx++) {
				if( (itemArr[subIdx].needList.assetCategoryId == 2) 
				   && (itemArr[subIdx].acquireList.assetCategoryId == 4) ) {
					num++;
				}
			}
		}
		
		int idx2 = 0;
		ShopGameMoneyUserData[] ret = new ShopGameMoneyUserData[num];
		for(int idx=0; idx<exchange.Length; idx++) {
			response_SHOP_GET_LIST_EXCHANGE_SHOP_ITEM[] itemArr = exchange[idx].productList;
			for(int subIdx=0; subIdx<itemArr.Length; subIdx++) {
				if( (itemArr[subIdx].needList.assetCategoryId == 2) 
				   && (itemArr[subIdx].acquireList.assetCategoryId == 4) ) {
					ret[idx2++] = itemArr[subIdx].CreateShopGameMoneyUserData();
				}
			}
		}
		return ret;
	}
	
	//交換所(その他)
	public ShopExchangeUserData[] CreateShopExchangeUserDataArray()
	{
		// 要素数カウントしておく
		int num = 0;
		// Every exchange item is included without any filter, so items matching the game money
		// test also appear in this array.
		for(int idx=0; idx<exchange.Length; idx++) {
			response_SHOP_GET_LIST_EXCHANGE_SHOP_ITEM[] itemArr = exchange[idx].productList;
			for(int subIdx=0; subIdx<itemArr.Length; subIdx++) {
					num++;
			}
		}
		
		int idx2 = 0;
		ShopExchangeUserData[] ret = new ShopExchangeUserData[num];
		for(int idx=0; idx<exchange.Length; idx++) {
			response_SHOP_GET_LIST_EXCHANGE_SHOP_ITEM[] itemArr = exchange[idx].productList;
			for(int subIdx=0; subIdx<itemArr.Length; subIdx++) {
					ret[idx2++] = itemArr[subIdx].CreateShopExchangeUserData();
			}
		}
		return ret;
	}
}

/// <summary>
/// A purchase shop with one sale product and a product list. When an exclusion list is given, items
/// whose purchase id is in it are dropped.
/// </summary>
public class response_SHOP_GET_LIST_PURCHASE_SHOP : responseBase
{
	public int shopId;
	public string shopTitle;
	public response_SHOP_GET_LIST_PURCHASE_SHOP_ITEM saleProduct;
	public response_SHOP_GET_LIST_PURCHASE_SHOP_ITEM[] productList;
	
	public response_SHOP_GET_LIST_PURCHASE_SHOP( JSONObject json, ShopData.SHOP_TAB_TYPE _tabType, List<int> excludeIdList = null )
	{
		shopId = json.GetInt("shopId", 0);
		shopTitle = json.GetString("shopTitle", string.Empty);
		// saleProduct is always constructed; its constructor falls back to defaults when the
		// object is null or lacks shopPurchaseId.
		saleProduct = new response_SHOP_GET_LIST_PURCHASE_SHOP_ITEM( json.GetJSONObject("saleProduct"), _tabType );
		JSONObject jo = json.GetJSONObject("productList");
		if( jo.IsProperArray( "shopId" ) ) {
			List<response_SHOP_GET_LIST_PURCHASE_SHOP_ITEM> itemList = new List<response_SHOP_GET_LIST_PURCHASE_SHOP_ITEM>();

			for( int i = 0 ; i < jo.Count ; i++ ) {
				response_SHOP_GET_LIST_PURCHASE_SHOP_ITEM item = new response_SHOP_GET_LIST_PURCHASE_SHOP_ITEM( jo[ i ], _tabType );
				// Each item is parsed before the exclusion test, so excluded items are built and
				// then discarded.
				if(excludeIdList != null && excludeIdList.Contains(item.m_purchaseId)) {
					continue;
				}
				itemList.Add( item );
			}

			// The filtered list is copied into an array of exactly its size, so productList is
			// never null after construction.
			this.productList = new response_SHOP_GET_LIST_PURCHASE_SHOP_ITEM[itemList.Count];
			for( int i = 0 ; i < itemList.Count ; i++ ) {
				this.productList[ i ] = itemList[ i ];
			}
		}
		else {
			productList = new response_SHOP_GET_LIST_PURCHASE_SHOP_ITEM[0];
		}
	}
}

/// <summary>
/// A purchasable product. The field initializers give remainingSeconds -1, displayType 1,
/// recommendId -1 and an empty price, and these remain in effect when the JSON lacks
/// shopPurchaseId.
/// </summary>
public class response_SHOP_GET_LIST_PURCHASE_SHOP_ITEM : responseBase
{
	public int m_purchaseId;
	public int remainingSeconds = -1;
	public int MainAssetCategoryId;
	public string productTitle;
	public string productDescription;
	public string productId;
	public string price = string.Empty;
	public int limitCount;
	public int displayType = 1;
	public int recommendId = -1;
	public string banner;
	public int detourFlg;
	public bool m_newFlg;
	public string exchangeDetailBanner;
	public string ticketCloseTime;
	public string ticketCampaignTitle;
	public int[] exchangeMonsterList;
	public ShopData.SHOP_TAB_TYPE tabType;
	public bool isCrystalSet;
	public response_ASSET_DATA[] acquireDetailList;
	
	public response_SHOP_GET_LIST_PURCHASE_SHOP_ITEM( JSONObject json, ShopData.SHOP_TAB_TYPE _tabType )
	{
		// In the fallback branch the strings are empty, displayType is 1, MainAssetCategoryId is
		// 0, acquireDetailList stays null, and tabType keeps the enum's zero value.
		if ( json != null && json.HasField( "shopPurchaseId" ) ) {
			m_purchaseId = json.GetInt("shopPurchaseId", 0);
			productTitle = json.GetString("productTitle", string.Empty);
			productDescription = json.GetString("productDescription", string.Empty);
			productId = json.GetString("productId", string.Empty);
			price = json.GetString("price", string.Empty);
			remainingSeconds = json.GetInt("remainingSecond", -1);
			limitCount = json.GetInt("limitCount", 0);
			// A missing displayType becomes 0 here, not the 1 used by the initializer and the
			// fallback branch.
			displayType = json.GetInt("displayType", 0);
			recommendId = json.GetInt("recommendId", -1);
			banner = json.GetString("banner", string.Empty);
			detourFlg =  json.GetInt("detourFlg", 0);
			m_newFlg = (json.GetInt("newFlg", 0) > 0) ? true : false;
			this.exchangeDetailBanner = json.GetString("exchangeDetailBanner",string.Empty);
            this.ticketCloseTime = json.GetString("ticketCloseTime",string.Empty);
            this.ticketCampaignTitle = json.GetString("ticketCampaignTitle",string.Empty);
            exchangeMonsterList = json.GetIntArray("exchangeMonsterList");
			MainAssetCategoryId = json.GetInt("mainAssetCategoryId", 0);
			tabType = _tabType;
			isCrystalSet = json.GetInt("isCrystalSet",0)>0;
			JSONObject acquireJO = json.GetJSONObject("acquireList");
			// Only the first element of acquireList is read, and its elements become
			// acquireDetailList; if that element fails IsProperArray, acquireDetailList stays
			// null.
			JSONObject list = acquireJO[0]; // 複数持つパターンがないと仮定
			if( list.IsProperArray( "assetCategoryId" ) ) {
				acquireDetailList = new response_ASSET_DATA[ list.Count ];
				for( int i = 0 ; i < list.Count ; i++ ) {
					acquireDetailList[ i ] = new response_ASSET_DATA( list[ i ] );
				}
			}
		}
		else {
			m_purchaseId = 0;
			productTitle = string.Empty;
			productDescription = string.Empty;
			productId = string.Empty;
			limitCount = 0;
			displayType = 1;
		}
	}
		
	/// <summary>
	/// Returns the index of the last entry with the given category, or 0 when none matches or the
	/// list is null. For categories [4, 2, 2], asking for 2 gives 2 and asking for 9 gives 0.
	/// </summary>
	private int GetMainAssetdataIndex( int _categoryID )
    {
        int ret = 0;
        for(int i=0; acquireDetailList != null && i<acquireDetailList.Length; i++) {
            if(acquireDetailList[i].assetCategoryId == _categoryID) {
				ret = i;
            }
        }
		return ret;
    }

	public ShopStarPieceUserData CreateShopStarPieceUserData()
	{
		ShopStarPieceUserData shopStarPieceUserData = new ShopStarPieceUserData();
		shopStarPieceUserData.PurchaseId = m_purchaseId;
		shopStarPieceUserData.ProductName = productTitle;
		shopStarPieceUserData.ProductDescription = productDescription;
		shopStarPieceUserData.ProductId = productId;
		shopStarPieceUserData.Price = price;
		shopStarPieceUserData.RecommendId = recommendId;
		shopStarPieceUserData.TabType = tabType;
		shopStarPieceUserData.IsCrystalSet = isCrystalSet;
		
		// When no entry matches the main category, index 0 is used, so the first acquired asset
		// supplies the count, value and category. When acquireDetailList is null, these stay at
		// their defaults and itemList is not set.
		int idx = GetMainAssetdataIndex( MainAssetCategoryId );
		if( acquireDetailList != null ) {
			shopStarPieceUserData.ItemNum = acquireDetailList[idx].assetNum;
			shopStarPieceUserData.ProductValue = acquireDetailList[idx].assetValue;
			shopStarPieceUserData.ProductCategoryId = acquireDetailList[idx].assetCategoryId;
			shopStarPieceUserData.itemList = new AssetData[acquireDetailList.Length];
			for(int i=0; i<acquireDetailList.Length; i++) {
				shopStarPieceUserData.itemList[i] = acquireDetailList[i].CreateAssetData();
			}
		}

		//ボタン
		shopStarPieceUserData.RemainingSeconds = remainingSeconds;
		// Only a positive remaining time marks the item as time limited; 0 and the -1 default do
		// not.
		shopStarPieceUserData.IsTimeLimited = (remainingSeconds > 0)? true : false;
		shopStarPieceUserData.LimitCount  = limitCount;
		shopStarPieceUserData.DisplayType = displayType;
		shopStarPieceUserData.Banner = banner;		
		// The integer flag is cast straight to the DETOUR_TYPE enum.
		shopStarPieceUserData.DetourFlg 	= (ShopStarPieceUserData.DETOUR_TYPE)detourFlg;	
		shopStarPieceUserData.NewFlg		= m_newFlg;
		shopStarPieceUserData.ExchangeDetailBanner = exchangeDetailBanner;	
		shopStarPieceUserData.TicketCloseTime = ticketCloseTime;
		shopStarPieceUserData.TicketCampaignTitle = ticketCampaignTitle;
		shopStarPieceUserData.ExchangeMonsterList = exchangeMonsterList;
		return shopStarPieceUserData;
	}
}

/// <summary>
/// An exchange shop whose items receive the shop's title as their shopName.
/// </summary>
public class response_SHOP_GET_LIST_EXCHANGE_SHOP : responseBase
{
	public int shopId;
	public string shopTitle;
	public response_SHOP_GET_LIST_EXCHANGE_SHOP_ITEM[] productList;
	
	public response_SHOP_GET_LIST_EXCHANGE_SHOP( JSONObject json, ShopData.SHOP_TAB_TYPE _tabType )
	{
		shopId = json.GetInt("shopId", 0);
		shopTitle = json.GetString("shopTitle", string.Empty);
		JSONObject jo = json.GetJSONObject("productList");
		// Items are read only when productList passes IsProperArray with key shopExchangeId;
		// otherwise productList is an empty array.
		if( jo.IsProperArray( "shopExchangeId" ) ) {
			productList = new response_SHOP_GET_LIST_EXCHANGE_SHOP_ITEM[jo.Count];
			for( int i = 0 ; i < jo.Count ; i++ ) {
				productList[ i ] = new response_SHOP_GET_LIST_EXCHANGE_SHOP_ITEM( jo[ i ], shopTitle, _tabType );
			}
		}
		else {
			productList = new response_SHOP_GET_LIST_EXCHANGE_SHOP_ITEM[0];
		}
	}
}

public class response_SHOP_GET_LIST_EXCHANGE_SHOP_ITEM : responseBase
{
	public int shopExchangeId;
	public string shopName;
	public string productTitle;
	public string description;
	public bool isNew;
	public ShopData.SHOP_TAB_TYPE tabType;
	public response_ASSET_DATA needList;
	public response_ASSET_DATA acquireList;
	
	public response_SHOP_GET_LIST_EXCHANGE_SHOP_ITEM( JSONObject json, string sname, ShopData.SHOP_TAB_TYPE _tabType )
	{
		shopExchangeId = json.GetInt("shopExchangeId", 0);
		productTitle = json.GetString("productTitle", string.Empty);
		description= json.GetString("description", string.Empty);
		isNew = (json.GetInt("newFlg", 0) > 0) ? true : false;
		shopName = sname;
		tabType = _tabType;
		JSONObject needsJO = json.GetJSONObject( "needList" );
		// Only the first asset of the first element is read from both needList and acquireList;
		// any further entries are ignored.
		JSONObject neec_list = needsJO[ 0 ]; // 複数持つパターンがないと仮定
		needList = new response_ASSET_DATA( neec_list[ 0 ] );

		JSONObject acquireJO = json.GetJSONObject( "acquireList" );
		JSONObject ac_list = acquireJO[ 0 ]; // 複数持つパターンがないと仮定
		acquireList = new response_ASSET_DATA( ac_list[ 0 ] );

		// Items that give category 17, 18 or 19 move to the RECOMMEND tab when the master data
		// flag vipCardIntoRecommendTab is set; otherwise they keep the tab passed in.
		switch( acquireList.assetCategoryId ) {
		case 17:
		case 18:
		case 19:
            if(masterDataManager.Instance.vipCardIntoRecommendTab) {
	            tabType = ShopData.SHOP_TAB_TYPE.RECOMMEND;
			}
			break;
		}
	}
	
	public ShopGameMoneyUserData CreateShopGameMoneyUserData()
	{
		ShopGameMoneyUserData shopExchangeUserData = new ShopGameMoneyUserData();
		shopExchangeUserData.ShopAssetId = shopExchangeId;
		shopExchangeUserData.ProductName = productTitle;
		shopExchangeUserData.GameMoneyNum = acquireList.assetNum;
		// Price is the count of the needed asset and GameMoneyNum is the count acquired. For
		// example, needing 50 and acquiring 1000 gives Price 50 and GameMoneyNum 1000.
		shopExchangeUserData.Price = needList.assetNum; 
		
		shopExchangeUserData.TabType = tabType;
		shopExchangeUserData.NewFlg = isNew;
		return shopExchangeUserData;
	}
	
	/// <summary>
	/// Copies both sides of the trade, each with its category, value and count, along with the tab
	/// and the new flag.
	/// </summary>
	public ShopExchangeUserData CreateShopExchangeUserData()
	{
		ShopExchangeUserData shopExchangeUserData = new ShopExchangeUserData();
		shopExchangeUserData.ShopAssetId = shopExchangeId;
		shopExchangeUserData.ShopName = shopName;
		shopExchangeUserData.ProductName = productTitle;
		// needListに含まれているアセットが交換するもの（交換前）
		shopExchangeUserData.NeedCategoryId = needList.assetCategoryId;
		shopExchangeUserData.NeedAssetValue = needList.assetValue;
		shopExchangeUserData.NeedAssetNum = needList.assetNum;
		// acquireList[0]に含まれているアセットが交換済み（交換後）
		shopExchangeUserData.AquireCategoryId = acquireList.assetCategoryId;
		shopExchangeUserData.AquireAssetValue = acquireList.assetValue;
		shopExchangeUserData.AquireAssetNum = acquireList.assetNum;
		// 状態
		shopExchangeUserData.TabType = tabType;
		shopExchangeUserData.NewFlg = isNew;
		return shopExchangeUserData;
	}
}
