/*
 * Builds shop-related API requests and applies their responses to shared client data. Each
 * setRequestOnline_ method copies values from an APIAccessParameter into an APIRequest and names
 * one or more activities with SetRequestId. The matching updateOnline_ method pulls that
 * activity's JSON out of the APIRequestResult and stores the parsed data on singletons such as
 * masterDataManager or QuestManager. The purchase and age-check builders look up items in the
 * ShopData that updateOnline_GET_LIST fills, so the shop list has to be loaded first. Several
 * methods hand off to APIAccessForSystem or APIAccessForGacha so one request also brings back user
 * info or gacha data.
 */
using System.Collections.Generic;
using JsonFx.Json;
using UnityEngine;


/*
=========================================================================
    概要：APIAccess関数
=========================================================================
*/
public class APIAccessForShop
{


	/*
	-------------------------------------------------------------------------
        概要：リクエスト作成処理（オンライン）
	-------------------------------------------------------------------------
	*/
	//リスト
	public static void setRequestOnline_GET_LIST(APIRequest request, APIAccessParameter param)
    {
		// The platform enum is sent as its integer value, so the server can return the product
		// list for this device type.
		int deviceType = (int)APIAgent.Instance.Platform;
		request.AddRequestParam("deviceType", deviceType						);
        request.SetRequestId(APIRequest.REQUEST_ID.SHOP_GET_LIST				);
    }
	//ダミー購入
	public static void setRequestOnline_DUMMY_PURCHASE(APIRequest request, APIAccessParameter param)
    {
        // The purchase is resolved against the cached shop list, which updateOnline_GET_LIST
        // fills; it is not read from the parameter object.
        ShopData shopData = masterDataManager.Instance.shopData;
        ShopStarPieceUserData shopStarPiecePurchaseItem = null;
        // The regular purchase list is searched first, and the first item whose ShopAssetId
        // matches wins.
        foreach (ShopStarPieceUserData shopStarPieceUserData in shopData.ShopPurchaseItemList) {
            if (shopStarPieceUserData.ShopAssetId == param.m_nShopAssetIdForPurchase) {
                shopStarPiecePurchaseItem = shopStarPieceUserData;
                break;
            }
        }
        // The first-sale item is a fallback, used only when no listed item matched and
        // IsFirstSaleValid is true.
        if (shopStarPiecePurchaseItem == null &&
            shopData.IsFirstSaleValid &&
            shopData.shopStarPieceUserDataForFirst.ShopAssetId == param.m_nShopAssetIdForPurchase)
        {
            shopStarPiecePurchaseItem = shopData.shopStarPieceUserDataForFirst;
        }
		// The asset id has to match a listed item or the valid first-sale item before this line
		// runs, because the matched item is dereferenced with no null check.
		request.AddRequestParam("productId"			, shopStarPiecePurchaseItem.ProductId	);
		request.AddRequestParam("purchaseNum"		, shopStarPiecePurchaseItem.ItemNum		);
        request.SetRequestId(APIRequest.REQUEST_ID.SHOP_PURCHASE_FOR_DEBUG					);
    }
	//交換
	public static void setRequestOnline_EXCHANGE(APIRequest request, APIAccessParameter param)
    {
		request.AddRequestParam("shopExchangeId"	, param.m_nShopAssetIdForExchange	);
		request.SetRequestId(APIRequest.REQUEST_ID.SHOP_EXCHANGE						);
		// Adding the INFO and GACHA_LIST common requests lets the exchange response also bring
		// back refreshed user info and the gacha list.
		APIAccessForSystem.setRequestOnline_GET_USER_INFO_AND_ITEMS(request, param
			, APIAccessForSystem.COMMON_REQS.INFO 
			| APIAccessForSystem.COMMON_REQS.GACHA_LIST
		);
    }
	//ショップステージ情報
	public static void setRequestOnline_SHOP_STAGE_INFO(APIRequest request, APIAccessParameter param)
	{
		request.AddRequestParam("shopExchangeId"	, param.m_nShopExchangeIdForStage	);
		request.SetRequestId(APIRequest.REQUEST_ID.SHOP_STAGE_INFO						);
	}
	//強制交換
	public static void setRequestOnline_FORCING_EXCHANGE(APIRequest request, APIAccessParameter param)
    {
		request.AddRequestParam("purchaseNum"		, param.m_nPurchaseNum				);
		request.SetRequestId(APIRequest.REQUEST_ID.SHOP_FORCING_EXCHANGE				);
		// This asks for the same INFO and GACHA_LIST data as the plain exchange above, so user
		// state is refreshed after a forced exchange.
		APIAccessForSystem.setRequestOnline_GET_USER_INFO_AND_ITEMS(request, param
			, APIAccessForSystem.COMMON_REQS.INFO 
			| APIAccessForSystem.COMMON_REQS.GACHA_LIST
		);
    }
	//ガチャ交換
	public static void setRequestOnline_GACHA_EXCHANGE(APIRequest request, APIAccessParameter param)
    {
		request.AddRequestParam("purchaseNum"		, param.m_nPurchaseNum	);
		// This sends the forcing-exchange activity id, not a separate gacha-exchange id.
		request.SetRequestId(APIRequest.REQUEST_ID.SHOP_FORCING_EXCHANGE			);
		// The gacha play activity is added with false, and updateOnline_GACHA_EXCHANGE parses it
		// with the same false flag.
		APIAccessForGacha.setRequestOnline_PLAY(request, param, false			);
    }
	//年齢不正チェック
	public static void setRequestOnline_CHECK_AGE(APIRequest request, APIAccessParameter param)
	{
		// This is the same item lookup as the dummy purchase: the list is searched first, then the
		// valid first-sale item, and the same precondition on the asset id holds.
		ShopData shopData = masterDataManager.Instance.shopData;
		ShopStarPieceUserData shopStarPiecePurchaseItem = null;
		foreach (ShopStarPieceUserData shopStarPieceUserData in shopData.ShopPurchaseItemList) {
			if (shopStarPieceUserData.ShopAssetId == param.m_nShopAssetIdForPurchase) {
				shopStarPiecePurchaseItem = shopStarPieceUserData;
				break;
			}
		}
		if (shopStarPiecePurchaseItem == null &&
			shopData.IsFirstSaleValid &&
			shopData.shopStarPieceUserDataForFirst.ShopAssetId == param.m_nShopAssetIdForPurchase)
		{
			shopStarPiecePurchaseItem = shopData.shopStarPieceUserDataForFirst;
		}
		request.AddRequestParam("productId", shopStarPiecePurchaseItem.ProductId);
		// The age category travels with the product id, so the server can judge whether this
		// product is allowed for that age.
		request.AddRequestParam("ageType", param.m_nShopAgeType);
		request.SetRequestId(APIRequest.REQUEST_ID.SHOP_CHECK_AGE);
	}
	//MAX報酬取得
	public static void setRequestOnline_GET_BONUS_CRYSTAL(APIRequest request, APIAccessParameter param)
	{
		request.AddRequestParam("itemId", param.m_nShopSaleCrystalItemId);
		request.SetRequestId(APIRequest.REQUEST_ID.SHOP_GET_BONUS_CRYSTAL);
		// The second call names the information-list activity, and updateOnline_GET_BONUS_CRYSTAL
		// reads its response through APIAccessForSystem.
		request.SetRequestId(APIRequest.REQUEST_ID.GET_INFORMATION_LIST);
	}
	//予約確認/保存
	public static void setRequestOnline_RESERVE_ITEM(APIRequest request, APIAccessParameter param)
	{
		request.AddRequestParam("itemId", param.m_reserveItemId);
		request.AddRequestParam("status", param.m_reserveStatus);
		request.SetRequestId(APIRequest.REQUEST_ID.SHOP_RESERVE_ITEM);
	}	
	//ビップカード商品情報リスト取得
	public static void setRequestOnline_VIPCARD_MERCHANT_INFO(APIRequest request, APIAccessParameter param)
	{
		request.AddRequestParam("stageId", param.m_nShopVipCardMerchantInfoStageId);	
		request.SetRequestId(APIRequest.REQUEST_ID.SHOP_GET_VIPCARD_MERCHANT_INFO);
	}	
	
	//ノーマル(ビップカード)商品購入情報取得
	public static void setRequestOnline_SET_MERCHANT_POPUP_VIEW(APIRequest request, APIAccessParameter param)
	{
		request.AddRequestParam("shopRecommendId", param.m_nMerchantPopupViewId);
		request.SetRequestId(APIRequest.REQUEST_ID.SHOP_MERCHANT_POPUP_VIEW);
    }

	//au課金購入: m_oDictRequest holds the receipt's fields under the purchase's activity code, as the
	//members of a JSON object ("productId":...,"receiptData":...,"signature":...)
	public static void setRequestOnline_SHOP_PURCHASE_AU(APIRequest request, APIAccessParameter param)
	{
		// When the dictionary is null, the request goes out with the activity id and no receipt
		// parameters.
		if (param.m_oDictRequest != null)
		{
			foreach (string fields in param.m_oDictRequest.Values)
			{
				// Each value is a fragment of JSON members, so wrapping it in braces makes it a
				// full object. For example, "productId":"a","signature":"b" becomes two
				// parameters, productId=a and signature=b. An empty value becomes {} and adds
				// nothing.
				foreach (KeyValuePair<string, object> pair in JsonReader.Deserialize<Dictionary<string, object>>("{" + fields + "}"))
				{
					request.AddRequestParam(pair.Key, pair.Value);
				}
			}
		}
		request.SetRequestId(APIRequest.REQUEST_ID.SHOP_PURCHASE_AU);
	}
	
	//商品コードからショップのノーマルポップアップを表示
	public static void setRequestOnline_SHOP_RECOMMEND_NOTICE(APIRequest request, APIAccessParameter param)
	{
		// When shopProductId is missing from the dictionary, 0 is sent.
		int productId = UIUtil.GetData<int>(param.m_parameterDictionary, "shopProductId", 0);
		request.AddRequestParam("shopProductId", productId);
		request.SetRequestId(APIRequest.REQUEST_ID.SHOP_RECOMMEND_NOTICE);
    }	
	
	//予約商品確認処理
	public static void setRequestOnline_SHOP_PURCHASE_CHECK(APIRequest request, APIAccessParameter param)
	{
		// When productId is missing, an empty string is sent.
		string productId = UIUtil.GetData<string>(param.m_parameterDictionary, "productId", string.Empty);
		request.AddRequestParam("productId", productId);
		request.SetRequestId(APIRequest.REQUEST_ID.SHOP_PURCHASE_CHECK);
    }
	
	
	
	
	//これまで引いたガチャの商品または交換所情報
	public static void setRequestOnline_GET_PURCHASE_CARD_INFO(APIRequest request, APIAccessParameter param)
	{
        // The common INFO request is added before the gacha-list id, and
        // updateOnline_GET_PURCHASE_CARD_INFO parses both.
        APIAccessForSystem.setRequestOnline_GET_USER_INFO_AND_ITEMS(request, param, APIAccessForSystem.COMMON_REQS.INFO);
		request.SetRequestId(APIRequest.REQUEST_ID.GACHA_GET_LIST);
		
	}


	/*
	-------------------------------------------------------------------------
        概要：レスポンス解析、格納処理（オンライン）
	-------------------------------------------------------------------------
	*/

	// リストの取得
	public static void updateOnline_GET_LIST(APIRequestResult result)
    {
        JSONObject response = result.GetActivityResponse(APIRequest.REQUEST_ID.SHOP_GET_LIST);
        // When the list activity is missing, the cached shop data is left as it was.
        if (response == null) {
            return;
        }
		response_SHOP_GET_LIST res = new response_SHOP_GET_LIST(response);
        if (res == null) {
			return;
		}
        ShopData shopData = masterDataManager.Instance.shopData;
		// All four shop collections are replaced together from one response, so the lookups in the
		// purchase and age-check builders see a consistent set.
		shopData.shopStarPieceUserDataForFirst	= res.CreateShopStarPieceUserDataForFirst();
		shopData.ShopPurchaseItemList			= res.CreateShopStarPieceUserDataArray();
		shopData.shopGameMoneyUserDataArray		= res.CreateShopGameMoneyUserDataArray();
		shopData.shopExchangeUserDataArray		= res.CreateShopExchangeUserDataArray();
	}

	// ダミー購入
	public static void updateOnline_DUMMY_PURCHASE(APIRequestResult result)
	{
	
	}

	// 交換
	public static void updateOnline_EXCHANGE(APIRequestResult result)
	{
	
	}

	// ショップステージ情報
	public static void updateOnline_SHOP_STAGE_INFO(APIRequestResult result)
	{
		JSONObject response = result.GetActivityResponse(APIRequest.REQUEST_ID.SHOP_STAGE_INFO);
		// The raw response, which may be null, goes to QuestManager for parsing.
		QuestManager.Instance.response_SHOP_STAGE_INFO(response);
	}

	// 強制交換
	public static void updateOnline_FORCING_EXCHANGE(APIRequestResult result)
	{
	
	}
	
	
	// ガチャ交換
	public static void updateOnline_GACHA_EXCHANGE(APIRequestResult result)
	{
		// ガチャの結果を表示するために必要な情報はブースター追加後とガチャ実行後にとっている。
		// 拡大版のブースターとガチャに暫定対応し、ショップ交換後にガチャの結果を表示できる様にする
		APIAccessForGacha.updateOnline_PLAY(result, false);
	}
	
	
	// 年齢不正チェック
	public static void updateOnline_CHECK_AGE(APIRequestResult result)
	{
		JSONObject response = result.GetActivityResponse(APIRequest.REQUEST_ID.SHOP_CHECK_AGE);
		response_SHOP_CHECK_AGE res = new response_SHOP_CHECK_AGE(response);
		// The IsDummyAgeError flag forces the age error even when the server accepts the age, so
		// the error path can be triggered on demand.
		if (res.IsAgeError() || APIAgent.Instance.IsDummyAgeError) {
			result.SetErrorForAgeCheck();
		}	
	}
	
	// MAX報酬情報取得
	public static void updateOnline_GET_BONUS_CRYSTAL(APIRequestResult result)
    {
		// Only the information list is parsed, and the bonus-crystal activity's own response is
		// not read here.
		APIAccessForSystem.updateOnline_GET_INFORMATION_LIST(result);
    }	
	
	// 予約確認/保存
	public static void updateOnline_RESERVE_ITEM(APIRequestResult result)
    {
    }	
	
	// ビップカード商品情報リスト取得
	public static void updateOnline_GET_SHOP_VIPCARD_MERCHANT(APIRequestResult result)
    {
		JSONObject json = result.GetActivityResponse(APIRequest.REQUEST_ID.SHOP_GET_VIPCARD_MERCHANT_INFO);
		if(json == null){
			return;
		}
		// The old VIP card info is cleared before parsing. If the new ResponseStatus is 0, nothing
		// replaces it and the info stays empty.
		masterDataManager.Instance.clearVipCardMerchantInfo();
		VipCardMerchantInfo res = new VipCardMerchantInfo(json);
		if(res.ResponseStatus != 0){
			masterDataManager.Instance.vipCardMerchantInfo = res;
		}
    }
	//ビップカード商品購入情報取得
	public static void updateOnline_GET_MERCHANT_POPUP_VIEW(APIRequestResult result)
	{
	
	}

	//ショップノーマルポップアップ表示処理
	public static void updateOnline_SHOP_RECOMMEND_NOTICE(APIRequestResult result)
	{
	
	}
	
	//au課金情報取得
	public static void updateOnline_GET_SHOP_PURCHASE_AU(APIRequestResult result)
	{
	
	}
	
	// 予約商品チェック
	public static void updateOnline_SHOP_PURCHASE_CHECK(APIRequestResult result)
	{
	
	}
	
	
	
	//これまで引いたガチャの商品または交換所情報
	public static void updateOnline_GET_PURCHASE_CARD_INFO(APIRequestResult result)
	{
		 // User info is applied before the gacha list, matching the two activities added by
		 // setRequestOnline_GET_PURCHASE_CARD_INFO.
		 APIAccessForSystem.updateOnline_COMMON_GET_USER_INFO(result);
		APIAccessForGacha.updateOnline_GET_LIST(result);
	}
    
	//ガチャ商品情報更新処理
	public static void updateOnline_UPDATE_USER_GACHA_DATA(APIRequestResult result)
	{
		// Only the gacha list is re-parsed, and no user info is updated here.
		APIAccessForGacha.updateOnline_GET_LIST(result);
	}
}
