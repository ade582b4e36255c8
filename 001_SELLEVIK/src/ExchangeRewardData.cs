/*
 * Describes one exchangeable reward read from a JSON object, together with the list of assets
 * needed to exchange for it.
 */
using System.Collections.Generic;
using UnityEngine;

public class ExchangeRewardData
{
    public ExchangeRewardData ()
    {
        // groupId defaults to 1 here and also when the JSON lacks it, so ungrouped rewards share
        // group 1 in ExchangeListData.
        groupId = 1;
		assetExchangeRewardId = 0;
		assetCategoryId = 0;
		assetValue = 0;
        assetNum = 0;
        limitNum = 0;
        remainNum = 0;
        description = string.Empty;
        needAssetGroup = new List<AssetData>();
    }

    public ExchangeRewardData(JSONObject json)
    {
		assetExchangeRewardId = json.GetInt("assetExchangeRewardId", 0);
		assetCategoryId = json.GetInt("assetCategoryId", 0);
		assetValue = json.GetInt("assetValue", 0);
        assetNum = json.GetInt("assetNum", 0);
        limitNum = json.GetInt("limitNum", 0);
        remainNum = json.GetInt("remainNum", 0);
        groupId = json.GetInt("groupId", 1);
        description = json.GetString("description", string.Empty);
        // The list must exist before GetNeedAssetGroup runs, because that method only appends to
        // it.
        needAssetGroup = new List<AssetData>();
        GetNeedAssetGroup(json);
    }

	//交換リストID
	public int assetExchangeRewardId{get; private set;}
	//アセットカテゴリID
	public int assetCategoryId{get; private set;}
	//アセットバリュー
	public int assetValue{get; private set;}
    //交換アセット数
    public int assetNum{get; private set;}
    //交換上限回数
    public int limitNum{get; private set;}
    //交換残回数
    public int remainNum{get; private set;}
    //グループID
    public int groupId{get;private set;}
    //表示名称
    public string description{get;private set;}
	//交換に必要なアセット一覧
    public List<AssetData> needAssetGroup{get;private set;}

    /// <summary>
    /// 交換するための条件一覧解析
    /// </summary>
    /// <param name="json"></param>
    private void GetNeedAssetGroup(JSONObject json)
    {
        // This local shadows the property, hence the this. qualifier when adding; a missing or
        // null needAssetGroup leaves the list empty.
        JSONObject needAssetGroup = json.GetJSONObject("needAssetGroup");
        if (needAssetGroup != null && !needAssetGroup.IsNull)
        {
            for (int Idx=0; Idx < needAssetGroup.Count; Idx++)
            {
                // Each array element becomes one AssetData through response_ASSET_DATA, keeping
                // array order.
                response_ASSET_DATA data = new response_ASSET_DATA(needAssetGroup[Idx]);
                this.needAssetGroup.Add(data.CreateAssetData());
            }
        }
    }
}
