/*
 * Stores the exchange data, keyed by exchange type, and resolves lookups between exchange types,
 * the item IDs spent in them and exchange entry IDs. exchangeList maps the integer value of an
 * EXCHANGE_TYPE to a list of entries, and each entry's userItemCnt assets name the item it uses.
 * GetExchangeItemId goes from type to item, GetExchangeTypeByItemID goes from item back to type,
 * and GetExchengeIdFromItemID goes from type and item to an entry's assetExchangeId. Each lookup
 * that reads the dictionary checks it for null or empty first and returns 0 or -1 instead of
 * throwing.
 */
using System.Collections.Generic;
using UnityEngine;

//交換機能のデータ
public class ExchangeData
{
	//交換所のリスト系
	public enum EXCHANGE_TYPE
	{
		NONE = 0,								//なし
		EXCHANGE_TYPE_ARENA = 1,				//闘技場
		EXCHANGE_TYPE_GENRAL = 2,				//通常
		EXCHANGE_TYPE_EXCHANGE_CHARACTER = 3,	//wiki交換
		EXCHANGE_TYPE_LOGIN_COIN = 4,			//ログイン
		KIZUNA_POINT = 5,						//絆ポイント
		EXCHANGE_TYPE_ANNIVERSARY_COIN = 6,		//周年記念
		EXCHANGE_TYPE_TOPAZ = 7,				//トパーズ
		EXCHANGE_TYPE_S_RANK_MONSTER = 8,		//S以上モンスター
		EXCHANGE_TYPE_COLLABO_FARITAIL = 9,		//フェアリーテイルコラボ
	};   

	//交換所のステータス
	public enum EXCHANGE_STATUS
	{
		OPEN_ANNOUNCE = 1,	//オープン告知
		OPEN = 2,			//オープン
		FINISH_ANNOUNCE = 3,//終了告知
		CLOSE = 4,			//終了
	};

	/// <summary>
	/// Keys are the integer values of EXCHANGE_TYPE, so callers cast the enum with (int)type when
	/// reading or writing.
	/// </summary>
	public Dictionary<int, List<ExchangeListData>> exchangeList;
	public List<AssetData> exchangeAssetList;
	public ExtraRewardOverall extraRewardOverall;	//追加報酬状況

	public ExchangeData()
	{
		exchangeList = new Dictionary<int, List<ExchangeListData>>();
		exchangeAssetList = new List<AssetData>();
		extraRewardOverall = null;
	}

	/// <summary>
	/// 交換所のアイテムIDを返す
	/// </summary>
	public int GetExchangeItemId(EXCHANGE_TYPE type, int exchangeId = 0)
	{
		// Arena and general exchanges return the fixed item IDs 3 and 6 without consulting
		// exchangeList, so they work before any data is loaded.
		if (type == EXCHANGE_TYPE.EXCHANGE_TYPE_ARENA)
		{
			return 3;
		}

		if (type == EXCHANGE_TYPE.EXCHANGE_TYPE_GENRAL)
		{
			return 6;
		}

		
		// Stays 0 when the type has no list, no entry passes the filter, or the chosen entry has
		// no ITEM asset.
		int ret = 0;
		if (exchangeList != null && exchangeList.Count > 0 && exchangeList.ContainsKey((int)type) && exchangeList[(int)type] != null)
		{
			List<ExchangeListData> exchangeData = exchangeList[(int)type];
			// With exchangeId 0 the first entry of the list is taken; otherwise entries whose
			// assetExchangeId differs are skipped until one matches.
			foreach (ExchangeListData data in exchangeData)
			{
				//特殊条件あり
				if (exchangeId != 0 && exchangeId != data.assetExchangeId)
				{
					continue;
				}
				// If an entry holds several ITEM assets, the last one overwrites the earlier ones.
				foreach (AssetData asset in data.userItemCnt)
				{
					if (asset.AssetCategoryId == AssetData.CATEGORY.ITEM)
					{
						ret = asset.AssetValue;
					}
				}
				// Only the first entry that passes the filter is examined, even when it has no
				// ITEM asset and ret is still 0.
				break;
			}
		}

		return ret;
	}


	/// <summary>
	/// アイテムIDを指定して、そのアイテムの交換種別を返す。
	/// type : EXCHANGE_TYPE
	/// </summary>
	public int GetExchangeTypeByItemID(int _itemID)
	{
		if (exchangeList == null || exchangeList.Count == 0)
		{
			return -1;
		}
		// The first key whose list holds the item is returned, so an item listed under several
		// types resolves to whichever key the dictionary enumerates first.
		foreach (int key in exchangeList.Keys)
		{
			if (exchangeList[key] == null)
			{
				continue;
			}

			for (int i = 0; i < exchangeList[key].Count; i++)
			{
				if (exchangeList[key][i] == null)
				{
					continue;
				}
				for (int j = 0; j < exchangeList[key][i].userItemCnt.Count; j++)
				{
					if (exchangeList[key][i].userItemCnt[j] == null)
					{
						continue;
					}
					AssetData asset = exchangeList[key][i].userItemCnt[j];
					// Only assets in the ITEM category can match; other categories with the same
					// value are ignored.
					if (asset.AssetCategoryId == AssetData.CATEGORY.ITEM && asset.AssetValue == _itemID)
					{
						return key;
					}
				}
			}
		}
		// -1 signals not found, distinct from EXCHANGE_TYPE.NONE, which is 0.
		return -1;
	}

	/// <summary>
	/// ItemIDから交換所IDのなんかを探してくる
	/// </summary>
	public int GetExchengeIdFromItemID(int type, int _itemId)
	{
		if (exchangeList == null || exchangeList.Count == 0 || !exchangeList.ContainsKey(type) || exchangeList[type] == null)
		{
			return 0;
		}
		List<ExchangeListData> listData = exchangeList[type];
		foreach (ExchangeListData data in listData)
		{
			if (data.userItemCnt == null || data.userItemCnt.Count == 0)
			{
				continue;
			}

			// Unlike the other lookups, the asset category is not checked here, so any asset whose
			// value equals _itemId matches.
			foreach (AssetData asset in data.userItemCnt)
			{
				if (asset.AssetValue == _itemId)
				{
					return data.assetExchangeId;
				}
			}
		}
		// 0 signals that no entry of this type uses the item.
		return 0;
	}

}
