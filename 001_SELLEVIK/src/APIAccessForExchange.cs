/// <summary>
/// Builds and applies the exchange-shop requests: one fetches the exchange list and one performs an
/// exchange. The exchange request stacks extra requests onto the same APIRequest, chosen by prize
/// category, asset value and consumed monsters, so related data refreshes in one round trip. The
/// response handlers write into masterDataManager's exchange data: the list fetch merges entries by
/// key, while the exchange result replaces the asset list and bonus summary and then passes the
/// same JSON to the monster update.
/// </summary>
public class APIAccessForExchange {
	// 交換所トップ情報の取得
	public static void setRequestOnline_EXCHANGE_TOP(APIRequest request, APIAccessParameter param) {
		// A null param is allowed here; type and exchange ID are sent only when positive, since
		// missing keys default to 0.
		if (param != null) {
			int exchange_type = UIUtil.GetData<int>(param.m_parameterDictionary, "exchangeType", 0);
			if (exchange_type > 0) {
				request.AddRequestParam ("type", exchange_type);
			}
            
			int exchange_id = UIUtil.GetData<int>(param.m_parameterDictionary, "exchangeId", 0);
			if (exchange_id > 0) {
				request.AddRequestParam ("assetExchangeId", exchange_id);
			}
		}

		request.SetRequestId(APIRequest.REQUEST_ID.EXCHANGE_TOP);
	}

	//交換を行う
	public static void setRequestOnline_EXCHANGE_REWARD(APIRequest request, APIAccessParameter param) {
        // Unlike the list fetch, this dereferences param directly, so a null param throws.
        request.AddRequestParam("assetExchangeRewardId", param.m_nShopAssetIdForExchange);
        request.AddRequestParam("exchangeCnt", param.m_nPurchaseNum);
		request.SetRequestId(APIRequest.REQUEST_ID.EXCHANGE_REWARD);
		APIAccessForSystem.setRequestOnline_GET_USER_INFO_AND_ITEMS(request, param, APIAccessForSystem.COMMON_REQS.ALL);

		// World-map prizes also refresh dungeon and event info, since the prize can change world
		// state.
		if (param.m_prizeCategory > 0 && param.m_prizeCategory == (int)APIAssetInfo.ASSETBUNDLE_CATEGORY_ID.WORLD_MAP) {
			APIAccessForWorld.setRequestOnline_COMMON_WORLD_GET_DUNGEON_INFO(request, -1, -1);
			request.SetRequestId(APIRequest.REQUEST_ID.COMMON_WORLD_GET_EVENT_INFO);
		}

		int assetValue = UIUtil.GetData<int>(param.m_parameterDictionary, "assetValue", -1);
		// A BOX prize whose assetValue is the TTF ticket also refreshes daily event info; a
		// missing assetValue defaults to -1 and matches no ticket.
		if (param.m_prizeCategory == (int)APIAssetInfo.ASSETBUNDLE_CATEGORY_ID.BOX
			&& assetValue == (int)DailyEventData.ASSET_VALUE.TTF_TICKET) {
			APIAccessForWorld.setRequestOnline_WORLD_GET_DAILY_EVENT_INFO(request, param);
		}

        if (param.m_naMonsterIdsForConsume != null && param.m_naMonsterIdsForConsume.Length > 0) {
            // 経験値消費したのでステータスも更新
            APIAccessForMonster.setRequestOnline_ASSETBUNDLE(request, param);
        }
	}

	// 交換所トップ情報の取得
	public static void updateOnline_EXCHANGE_TOP(APIRequestResult result) {
		JSONObject json = result.GetActivityResponse(APIRequest.REQUEST_ID.EXCHANGE_TOP);
		if (json == null)
			return;

		response_EXCHANGE_TOP exchange_top = new response_EXCHANGE_TOP(json);

		ExchangeData exchange_data = masterDataManager.Instance.exchangeData;

		// Keys in the response overwrite or add entries; keys absent from the response keep their
		// old entries.
		foreach (int key in exchange_top.exchangeList.Keys) {
			if (exchange_data.exchangeList.ContainsKey(key)) {
				exchange_data.exchangeList [key] = exchange_top.exchangeList [key];
			} else {
				exchange_data.exchangeList.Add (key, exchange_top.exchangeList [key]);
			}
		}
	}

	//交換を行う
	public static void updateOnline_EXCHANGE_REWARD(APIRequestResult result) {
		JSONObject json = result.GetActivityResponse(APIRequest.REQUEST_ID.EXCHANGE_REWARD);
		if (json == null) {
			return;
		}

		response_EXCHANGE_REWARD exchange_reward = new response_EXCHANGE_REWARD (json);

		// 手持ちデータベースへの反映
		ExchangeData exchange_data = masterDataManager.Instance.exchangeData;

		// These are replaced wholesale, not merged, unlike the exchange list.
		exchange_data.exchangeAssetList = exchange_reward.assetList;
		exchange_data.extraRewardOverall = exchange_reward.extraRewardOverall;

        // The monster update reads the same exchange response JSON, so consumed monsters are
        // applied from this reply.
        APIAccessForMonster.updateOnline_ASSETBUNDLE(json);

		// ボーナスウィンドウ情報の更新
		ExtraRewardOverall.MergeAssetBundleInfo (exchange_reward.extraRewardOverall, masterDataManager.Instance.userTemporary);
	}
}
