/*
 * Turns the exchange-list response into ExchangeListData lists grouped by integer key.
 * response_EXCHANGE_TOP walks each top-level key of the JSON and builds one
 * response_EXCHANGE_TOP_ITEM per entry. It converts each item at once with CreateExchangeListData,
 * so the item objects only exist while parsing. A key holding an array yields one list element per
 * array entry, while a key holding a single object yields a one-element list, so readers of
 * exchangeList always get a List.
 */
using System.Collections.Generic;

public class response_EXCHANGE_TOP : responseBase
{
    /// <summary>
    /// 交換データ一覧.
    /// </summary>
    public Dictionary<int, List<ExchangeListData>> exchangeList = new Dictionary<int, List<ExchangeListData>>();

    /// <summary>
    /// コンストラクタ.
    /// </summary>
    /// <param name="json">Json.</param>
    public response_EXCHANGE_TOP(JSONObject json)
    {
        // 交換所データ.
        if (json == null || json.keys == null)
        {
            return;
        }

        // A key that int.Parse can't read throws FormatException. Two keys that parse to the same
        // number, such as "1" and "01", make Dictionary.Add throw. Either exception leaves the
        // constructor with only the entries added so far.
        foreach (string key in json.keys)
        {
            JSONObject exchangeJSON = json.GetJSONObject(key);
            // A key whose value can't be fetched as an object is skipped and gets no entry at all,
            // rather than an empty list.
            if (exchangeJSON == null)
            {
                continue;
            }

            // Both branches store a List, so a key holding one object and a key holding a
            // one-element array look the same to readers of exchangeList.
            if (exchangeJSON.IsArray)
            {
                // シーンが複数.
                var list = new List<ExchangeListData>();
                foreach (JSONObject item in exchangeJSON.list)
                {
                    response_EXCHANGE_TOP_ITEM exchangeData = new response_EXCHANGE_TOP_ITEM(item);
                    list.Add(exchangeData.CreateExchangeListData());
                }
                exchangeList.Add(int.Parse(key), list);
            }
            else
            {
                // シーンが単数.
                response_EXCHANGE_TOP_ITEM exchangeData = new response_EXCHANGE_TOP_ITEM(exchangeJSON);
                List<ExchangeListData> element = new List<ExchangeListData>() { exchangeData.CreateExchangeListData() };
                exchangeList.Add( int.Parse(key), element);
            }
        }
    }
}

/// <summary>
/// Keeps one exchange entry's fields only until CreateExchangeListData passes them on; within this
/// class the private fields are read nowhere else.
/// </summary>
public class response_EXCHANGE_TOP_ITEM : responseBase
{
    private int assetExchangeId;            // 交換所データID.
    private int typeCnt;                    // 種別数.
    private string name = string.Empty;     // 端末用名称.
    private int status;                     // ステータス.
    private string assetbundlePath = string.Empty;  // アセットバンドルパス.
    private string accessPath = string.Empty;       // アクセスパス.
    private List<AssetData> userItemCnt = new List<AssetData>();   // 所持素材数.
    private List<ExchangeRewardData> rewardList = new List<ExchangeRewardData>(); // 交換報酬一覧.
    private int informationid;              // 予定表リンク.
    private int startUnixTime;              // 開始日時.
    private int endUnixTime;                // 終了日時.
    private int viewType;                   // ビュータイプ.

    /// <summary>
    /// コンストラクタ.
    /// </summary>
    /// <param name="json">Json.</param>
    public response_EXCHANGE_TOP_ITEM(JSONObject json)
    {
        // Scalar fields are read with 0 or an empty string as the fallback argument. Note that the
        // JSON key informationId feeds the field informationid.
        assetExchangeId = json.GetInt("assetExchangeId", 0);
        typeCnt = json.GetInt("typeCnt", 0);
        name = json.GetString("name", string.Empty);
        status = json.GetInt("status", 0);
        informationid = json.GetInt("informationId", 0);
        startUnixTime = json.GetInt("startUnixTime", 0);
        endUnixTime = json.GetInt("endUnixTime", 0);
        viewType = json.GetInt("viewType", 0);

        // 交換所バナー.
        JSONObject bannerAddres = json.GetJSONObject("bannerAddres");
        // Without bannerAddres, or with a JSON null there, both paths keep their empty-string
        // initial values.
        if (bannerAddres != null && !bannerAddres.IsNull)
        {
            assetbundlePath = bannerAddres.GetString("assetbundlePath", string.Empty);
            accessPath = bannerAddres.GetString("accessPath", string.Empty);
        }

        // 所持素材数.
        JSONObject bgScene = json.GetJSONObject("bannerUserItemCnt");
        // Material counts and rewards are collected only when IsProperArray accepts the array with
        // the named key; otherwise the lists stay empty, never null.
        if (bgScene != null && bgScene.IsProperArray("assetCategoryId"))
        {
            for (int i = 0; i < bgScene.Count; i++)
            {
                response_ASSET_DATA itemData = new response_ASSET_DATA(bgScene[i]);
                userItemCnt.Add(itemData.CreateAssetData());
            }
        }

        // 交換所内容.
        JSONObject cellList = json.GetJSONObject("rewardList");
        if (cellList != null && cellList.IsProperArray("assetExchangeRewardId"))
        {
            for (int i = 0; i < cellList.Count; i++)
            {
                rewardList.Add(new ExchangeRewardData(cellList[i]));
            }
        }
    }

    /// <summary>
    /// レスポンスをExchangeListDataに格納.
    /// </summary>
    /// <returns>交換所データ.</returns>
    public ExchangeListData CreateExchangeListData()
    {
        // Passes the collected values, lists included, straight to ExchangeListData; the argument
        // order has to match that constructor's parameter order.
        ExchangeListData a_ListData = new ExchangeListData(
            assetExchangeId,
            typeCnt,
            name,
            status,
            assetbundlePath,
            accessPath,
            userItemCnt,
            rewardList,
            informationid,
            startUnixTime,
            endUnixTime,
            viewType
            );

        return a_ListData;
    }
}
