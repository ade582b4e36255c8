/*
 * Parses the gacha-related server responses into the data objects the game uses. Each response
 * class reads its JSONObject in its constructor, and some offer Create methods that convert the
 * parsed items into view data. response_GACHA_GET_LIST does the main work. Its constructor first
 * runs CreateBaseGachaData to fill the event, gacha and top-monster tables keyed by parsed integer
 * ids, then reads display settings with per-key fallbacks. Its CreateGachaLists,
 * CreateGachaEventData and CreateAssetBundleVersionInfoDict methods turn that state into fresh
 * dictionaries. The archive gacha info response reuses only CreateBaseGachaData, while the other
 * classes parse monster, archive and history lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class respones_GACHA_GET_MONSTER_LIST : responseBase
{
    /// <summary>
    /// Maps each pick id, from int.Parse of a monsterList key, to that pick's monsters in JSON
    /// order. A non-numeric key throws, and two keys that parse to the same number make Add throw.
    /// </summary>
    public Dictionary<int, List<GachaMonster>> gachaMonsterList = new Dictionary<int, List<GachaMonster>>();

    public respones_GACHA_GET_MONSTER_LIST(JSONObject json)
    {
        // ガチャデータ
        JSONObject monsterList = json.GetJSONObject("monsterList");
        // A missing monsterList, or one with no keys, leaves the dictionary empty.
        if (monsterList == null || monsterList.keys == null)
        {
            return;
        }

        foreach (string pickId in monsterList.keys)
        {
            List<GachaMonster> work = new List<GachaMonster>();
            JSONObject pick = monsterList.GetJSONObject(pickId);
            for (int i = 0; i < pick.Count; i++)
            {
                GachaMonster monster = new GachaMonster();
                monster.monsterId = pick[i].GetInt("monsterId", 0);
                monster.assetCategory = (AssetData.CATEGORY)pick[i].GetInt("assetCategoryId", (int)AssetData.CATEGORY.MONSTER);
                // Only a collectionStatus of exactly 2 counts as collected; 0, 1 or any other
                // value gives false.
                monster.isCollection = pick[i].GetInt("collectionStatus",  0) == 2 ? true : false;
                monster.ribbonId = pick[i].GetInt("ribbonId", 0);
                monster.ribbonFlg = pick[i].GetInt("ribbonFlg", 0) > 0;
                // pickup starts at PICKUO_DELETED and is overwritten only when the entry has a
                // pickup field. An absent field therefore reads the same as one set to that value.
                monster.pickup = GachaMonster.PICKUP_STATUS.PICKUO_DELETED;
                if (pick[i].HasField("pickup"))
                {
                    monster.pickup = (GachaMonster.PICKUP_STATUS)pick[i].GetInt("pickup", (int)GachaMonster.PICKUP_STATUS.PICKUO_DELETED);
                }
                monster.setAssetList = new List<GachaMonster.GachaSetAsset>();
                JSONObject setAsset = pick[i].GetJSONObject("setAsset");
                // setAssetList is always a new list and stays empty when UIUtil.JSON_IsNull
                // reports setAsset as null. Each set asset's category falls back to SPECIAL_STAMP,
                // and its id comes from the monsterId key.
                if (!UIUtil.JSON_IsNull(setAsset))
                {
                    for (int j = 0; j < setAsset.Count; j++)
                    {
                        GachaMonster.GachaSetAsset asset = new GachaMonster.GachaSetAsset();
                        asset.assetCategory = (AssetData.CATEGORY)setAsset[j].GetInt("assetCategoryId", (int)AssetData.CATEGORY.SPECIAL_STAMP);
                        asset.assetId = setAsset[j].GetInt("monsterId", 0);
                        monster.setAssetList.Add(asset);
                    }
                }
                work.Add(monster);
            }
            gachaMonsterList.Add(int.Parse(pickId), work);
        }
    }
}

/// <summary>
/// ガチャアーカイブ画面のガチャ情報取得
/// </summary>
public class response_GACHA_GET_ARCHIVE_GACHA_INFO : response_GACHA_GET_LIST
{
    /// <summary>
    /// Chains implicitly to the empty base constructor and runs only CreateBaseGachaData, so the
    /// display settings keep C# defaults. For example, GachaTapTimeList is 0 rather than 0.7,
    /// LoginForceThemeId is 0 rather than -1, and loadingGachaThemeList stays null.
    /// </summary>
    public response_GACHA_GET_ARCHIVE_GACHA_INFO(JSONObject json)
    {
        CreateBaseGachaData(json);
    }
}

public class response_GACHA_GET_ARCHIVE_LIST : responseBase
{
    public List<GachaArchiveListData> archiveListData { get; private set; }    
    public List<GachaArchiveListData> archiveRecommendListData { get; private set; }
    public List<int> newPopList { get; private set; }

    /// <summary>
    /// All three lists are created before any parsing, so they are empty rather than null when the
    /// list key is missing.
    /// </summary>
    public response_GACHA_GET_ARCHIVE_LIST(JSONObject json)
    {
        archiveListData = new List<GachaArchiveListData>();
        archiveRecommendListData = new List<GachaArchiveListData>();
        newPopList = new List<int>();

        JSONObject listJson = json.GetJSONObject("list");
        if (listJson != null)
        {
            CreateData(listJson);
        }

        // The popupNewList values are copied one by one into newPopList in array order.
        int[] newPopArr = json.GetIntArray("popupNewList");
        for (int i = 0; i < newPopArr.Length; ++i)
        {
            newPopList.Add(newPopArr[i]);
        }
    }

    /// <summary>
    /// Each element of list becomes a GachaArchiveListData and lands in exactly one of the two
    /// lists, chosen by its IsRecommend flag. Order within each list follows the JSON.
    /// </summary>
    private void CreateData(JSONObject _json)
    {
        for (int i = 0; i < _json.Count; ++i )
        {
            GachaArchiveListData tmpData = new GachaArchiveListData(_json[i]);
            if (tmpData.IsRecommend)
            {
                archiveRecommendListData.Add(tmpData);
            }
            else
            {
                archiveListData.Add(tmpData);
            }
        }
    }
}

public class response_GACHA_GET_HISTORY_LIST : responseBase
{
    public List<response_GACHA_GET_HISTORY_LIST_ITEM> gachaHistoryRare = new List<response_GACHA_GET_HISTORY_LIST_ITEM>();
    public List<response_GACHA_GET_HISTORY_LIST_ITEM> gachaHistoryNormal = new List<response_GACHA_GET_HISTORY_LIST_ITEM>();
    
    public response_GACHA_GET_HISTORY_LIST(JSONObject json)
    {
        // Here the response object is itself the array. Its elements become items in
        // gachaHistoryRare only when IsProperArray accepts it with the gachaThemeId key; otherwise
        // the list stays empty.
        if (json != null && json.IsProperArray("gachaThemeId"))
        {
            for (int i = 0; i < json.Count; i++)
            {
                gachaHistoryRare.Add(new response_GACHA_GET_HISTORY_LIST_ITEM(json[i]));
            }
        }
    }

    /// <summary>
    /// Converts gachaHistoryRare into an array of the same length and order through each item's
    /// CreateGachaHistoryListItem; an empty list gives an empty array.
    /// </summary>
    public GachaHistoryListItem[] CreateGachaHistoryListItemForRare()
    {
        var list = new GachaHistoryListItem[gachaHistoryRare.Count];
        for (int i = 0; i < gachaHistoryRare.Count; i++)
        {
            list[i] = gachaHistoryRare[i].CreateGachaHistoryListItem();
        }
        return list;
    }

}

public class response_GACHA_GET_HISTORY_LIST_ITEM : responseBase
{
    public int gachaThemeId;
    public string gachaName;
    public int assetValue;
    public string createTime;
    public AssetData.CATEGORY assetCategory;
    

    public response_GACHA_GET_HISTORY_LIST_ITEM(JSONObject json)
    {
        gachaThemeId = json.GetInt("gachaThemeId", 0);
        gachaName = json.GetString("gachaName", string.Empty);
        assetValue = json.GetInt("assetValue", 0);
        createTime = json.GetString("createTime", string.Empty);
        // A missing assetCategory falls back to MONSTER; whatever integer is read is cast straight
        // to AssetData.CATEGORY.
        assetCategory = (AssetData.CATEGORY)json.GetInt("assetCategory", (int)AssetData.CATEGORY.MONSTER);
    }
    
    /// <summary>
    /// assetValue is passed on as MasterId and createTime as GachaTime, both exactly as read.
    /// </summary>
    public GachaHistoryListItem CreateGachaHistoryListItem()
    {
        return new GachaHistoryListItem()
        {
            GachaThemeId = gachaThemeId,
            GachaName = gachaName,
            MasterId = assetValue,
            GachaTime = createTime,
            AssetCategory = assetCategory
        };
    }
}

/// <summary>
/// Holds the gacha top-screen data. gachaData, gachaEventData and gcachaTopMonsterList are filled
/// by CreateBaseGachaData. assetBundleVersionList gathers bundle entries from the top monsters
/// first and from bgAsset afterwards.
/// </summary>
public class response_GACHA_GET_LIST : responseBase
{
    public int[]                loadingGachaThemeList;
    public Dictionary<int,response_GACHA_GET_LIST_ITEM>    gachaData = new Dictionary<int, response_GACHA_GET_LIST_ITEM>();
    public Dictionary<int,List<GachaTopMonster>>        gcachaTopMonsterList = new Dictionary<int, List<GachaTopMonster>>();
    public List<response_GET_ASSET_BUNDLE_INFO_ITEM>    assetBundleVersionList = new List<response_GET_ASSET_BUNDLE_INFO_ITEM>();
    protected Dictionary<int,response_GACHA_EVENT>      gachaEventData = new Dictionary<int,response_GACHA_EVENT>();
    public GachaExchangeData                            m_exchangeData = new GachaExchangeData();
    public informationListItem                          m_info = new informationListItem();

    public bool ShowMonsterExchangeTicketBanner { get; private set; }
    public string MonsterExchangeProductID { get; private set; }
    public float GachaTapTimeList { get; private set; }
    public float GachaTapTimeStar { get; private set; }
    public float GachaTapTimeTips { get; private set; }
    public float GachaTapTimeDetail { get; private set; }
    public int GachaTapLimitRare { get; private set; }
    public float GachaTapTimeAnim { get; private set; }
    public int LoginForceThemeId { get; private set; }
    public bool GoldCardPopup { get; private set; }
    public bool SilverCardPopup { get; private set; }
    public int loginForceMonsterId { get; private set; }
    public int loginForceViewAssetId { get; private set; }
    public string GoldCardBanner { get; private set; }
    public string SilverCardBanner { get; private set; }
    public string AirtifactBanner { get; private set; }
    public int AirtifactFree { get; private set; }
    public ArchiveTopInfo ArchiveTop { get; private set; }
    public int GachaRemainingBlinkSeconds { get; private set; }
    public int GachaRemainingDisableSeconds { get; private set; }
    public string WorldFooterBalloon { get; private set; }
    public string WorldFooterRibbon { get; private set; }

    /// <summary>
    /// Leaves every field at its initializer or C# default; response_GACHA_GET_ARCHIVE_GACHA_INFO
    /// goes through this constructor before filling its own tables.
    /// </summary>
    public response_GACHA_GET_LIST()
    {
    }

    public response_GACHA_GET_LIST(JSONObject json)
    {
        // Runs first, so that monster bundle entries come before the bgAsset entry in
        // assetBundleVersionList. That order decides which entry CreateAssetBundleVersionInfoDict
        // keeps when file names clash.
        CreateBaseGachaData(json);

        JSONObject bgAssetInfo = json.GetJSONObject("bgAsset");
        if (bgAssetInfo != null)
        {
            // bgAsset is wrapped with false and id 0, whereas monster bundles in
            // CreateBaseGachaData pass true and the monster's id.
            response_GET_ASSET_BUNDLE_INFO_ITEM baseViewInfo = new response_GET_ASSET_BUNDLE_INFO_ITEM(bgAssetInfo, false, 0);
            assetBundleVersionList.Add(baseViewInfo);
        }

        // These three fall back to -1, not 0, when their keys are absent, so a sent 0 stays
        // distinguishable from a missing key.
        LoginForceThemeId = json.GetInt("loginForceThemeId", -1);
        loginForceMonsterId = json.GetInt("loginForceMonsterId", -1);
        loginForceViewAssetId = json.GetInt("loginForceAssetId", -1);
        AirtifactBanner = json.GetString("artifactBanner", string.Empty);
        AirtifactFree = json.GetInt("artifactFree", 0);

        // ArchiveTop is reset to null and only replaced when archiveTopInfo is present and not a
        // JSON null.
        ArchiveTop = null;
        JSONObject archiveTopInfo = json.GetJSONObject("archiveTopInfo");
        if (archiveTopInfo != null && !archiveTopInfo.IsNull)
        {
            ArchiveTop = new ArchiveTopInfo(archiveTopInfo);
        }

        loadingGachaThemeList = json.GetIntArray("loadThemes");

        // ガチャ交換チケット
        JSONObject exchangeJSONData = json.GetJSONObject("exchangeData");
        // Without exchangeData, m_exchangeData keeps the empty instance from its initializer and
        // is never null.
        if (exchangeJSONData != null)
        {
            m_exchangeData = new GachaExchangeData(exchangeJSONData);
        }

        // ガチャ交換チケットの表示
        ShowMonsterExchangeTicketBanner = json.GetInt("monsterExchangeTicket", 0) == 1;
        // The ticket banner above needs monsterExchangeTicket to be exactly 1, so 2 reads as
        // false. The product id falls back to an empty string.
        MonsterExchangeProductID = json.GetString("monsterExchangeProductId", string.Empty);
        // ガチャ表示時間
        GachaTapTimeList = json.GetFloat("gachaTapTimeList", 0.7f);
        // Each tap timing has its own fallback when its key is absent, and GachaTapLimitRare falls
        // back to 5.
        GachaTapTimeStar = json.GetFloat("gachaTapTimeStar", 1.2f);
        GachaTapTimeTips = json.GetFloat("gachaTapTimeTips", 0.8f);
        GachaTapTimeDetail = json.GetFloat("gachaTapTimeDetail", 1.0f);
        GachaTapLimitRare = json.GetInt("gachaTapLimitRare", 5);
        GachaTapTimeAnim = json.GetFloat("gachaTapTimeAnim", 0.6f);

        // Each card popup turns on for any positive value. The banner names fall back to fixed
        // asset names when the server sends none.
        GoldCardPopup = json.GetInt("goldCardPopUp", 0) > 0;
        GoldCardBanner = json.GetString("goldCardBanner", "Bnr_ShopItem_013");
        SilverCardPopup = json.GetInt("silverCardPopUp", 0) > 0;
        SilverCardBanner = json.GetString("silverCardBanner", "Bnr_ShopItem_014");

        // These are read from efTimeRemainingSecond and emptyTimeRemainingSecond, whose key names
        // differ from the property names; both fall back to 0.
        GachaRemainingBlinkSeconds = json.GetInt("efTimeRemainingSecond", 0);
        GachaRemainingDisableSeconds = json.GetInt("emptyTimeRemainingSecond", 0);

        // for world
        WorldFooterBalloon = json.GetString("worldFooterBalloon", string.Empty);
        WorldFooterRibbon = json.GetString("worldFooterRibbon", string.Empty);
    }

    /// <summary>
    /// Public so the archive response can fill only the shared tables. Each section is skipped when
    /// its object is missing, a JSON null or has no keys. Event and gacha entries are stored with
    /// the indexer, so a repeated id overwrites the earlier entry. Top monsters use Add, which
    /// throws on a repeated id, so a second call on the same instance throws once monsterList has
    /// entries.
    /// </summary>
    public void CreateBaseGachaData(JSONObject json)
    {
        // ガチャイベントデータ
        JSONObject gachaEvent = json.GetJSONObject("gachaEventData");
        if (gachaEvent != null && !gachaEvent.IsNull && gachaEvent.keys != null)
        {
            foreach (string key in gachaEvent.keys)
            {
                // The key goes through int.Parse, so a non-numeric event key throws and stops the
                // remaining sections from being read.
                gachaEventData[int.Parse(key)] = new response_GACHA_EVENT(gachaEvent.GetJSONObject(key));
            }
        }

        // ガチャデータ
        JSONObject gacha = json.GetJSONObject("gachaData");
        if (gacha != null && !gacha.IsNull && gacha.keys != null)
        {
            foreach (string key in gacha.keys)
            {
                // 通常取得
                gachaData[int.Parse(key)] = new response_GACHA_GET_LIST_ITEM(gacha.GetJSONObject(key));
            }
        }

        // モンスターリスト
        JSONObject monsterList = json.GetJSONObject("monsterList");
        if (monsterList != null && !monsterList.IsNull && monsterList.keys != null)
        {
            foreach (string key in monsterList.keys)
            {
                List<GachaTopMonster> monsters = new List<GachaTopMonster>();
                JSONObject monster = monsterList.GetJSONObject(key);
                for (int i = 0; i < monster.Count; i++ )
                {
                    GachaTopMonster gachaMonster = new GachaTopMonster();
                    JSONObject assetInfo = monster[i].GetJSONObject("assetbundle");
                    // An entry without an assetbundle object, or with a JSON null there, is
                    // skipped completely. The stored list can therefore be shorter than the JSON
                    // array.
                    if (assetInfo == null || assetInfo.IsNull)
                    {
                        continue;
                    }

                    gachaMonster.monsterId = monster[i].GetInt("monsterId", 0);
                    gachaMonster.assetCategory = (AssetData.CATEGORY)monster[i].GetInt("assetCategoryId", (int)AssetData.CATEGORY.MONSTER);
                    gachaMonster.limitType = monster[i].GetInt("limitType", 0);

                    // Only MONSTER and WEAPON entries add bundle info; monsters of any other
                    // category are still listed but contribute no bundle entry.
                    if (gachaMonster.assetCategory == AssetData.CATEGORY.MONSTER)
                    {
                        assetBundleVersionList.Add(new response_GET_ASSET_BUNDLE_INFO_ITEM(assetInfo, true, gachaMonster.monsterId));
                    }
                    else if (gachaMonster.assetCategory == AssetData.CATEGORY.WEAPON)
                    {
                        // A weapon entry is built by CreateWeapon from hashAndroid and version. If
                        // the bundle also carries hashMedium or hashHigh, the two LogError calls
                        // report it and print the whole object, yet the entry is still added.
                        if (assetInfo.HasField("hashMedium") || assetInfo.HasField("hashHigh"))
                        {
                            Debug.LogError("Weapon asset info using OLD hash.  Use hashAndroid and hashIos");
                            Debug.LogError(assetInfo.ToString());
                        }
                        string hash = assetInfo.GetString("hashAndroid", String.Empty);
                        int version = assetInfo.GetInt("version", 0);
                        assetBundleVersionList.Add(response_GET_ASSET_BUNDLE_INFO_ITEM.CreateWeapon(hash, version, gachaMonster.monsterId));
                    }

                    // Same pickup rule as the monster list response: PICKUO_DELETED unless a
                    // pickup field is present.
                    gachaMonster.pickup = GachaMonster.PICKUP_STATUS.PICKUO_DELETED;
                    if (monster[i].HasField("pickup"))
                    {
                        gachaMonster.pickup = (GachaMonster.PICKUP_STATUS)monster[i].GetInt("pickup", (int)GachaMonster.PICKUP_STATUS.PICKUO_DELETED);
                    }

                    // nemesis and skillDescription are optional; when either is absent or a JSON
                    // null, its fields keep GachaTopMonster's initial values.
                    JSONObject monsterInfo = monster[i].GetJSONObject("nemesis");
                    if (monsterInfo != null && !monsterInfo.IsNull)
                    {
                        gachaMonster.vsMonsterId = monsterInfo.GetInt("monsterId", 0);
                        gachaMonster.areaName = monsterInfo.GetString("areaName", string.Empty);
                        gachaMonster.description = monsterInfo.GetString("description", string.Empty);
                    }

                    JSONObject skillDescription = monster[i].GetJSONObject("skillDescription");
                    if (skillDescription != null && !skillDescription.IsNull)
                    {
                        gachaMonster.skillDescription1 = skillDescription.GetString("description1", string.Empty);
                        gachaMonster.skillDescriptionColor1 = skillDescription.GetInt("color1", 0);
                        gachaMonster.skillDescription2 = skillDescription.GetString("description2", string.Empty);
                        gachaMonster.skillDescriptionColor2 = skillDescription.GetInt("color2", 0);
                    }

                    gachaMonster.movieUrl = monster[i].GetString("movieUrl", string.Empty);

                    // marqueeData is set only when GetJSONObject returns an object for
                    // marqueeList.
                    JSONObject marqueeList = monster[i].GetJSONObject("marqueeList");
                    if (marqueeList != null)
                    {
                        gachaMonster.marqueeData = new MarqueeData(marqueeList);
                    }

                    gachaMonster.setAssetList = new List<GachaMonster.GachaSetAsset>();
                    JSONObject setAsset = monster[i].GetJSONObject("setAsset");
                    // setAsset is parsed exactly as in respones_GACHA_GET_MONSTER_LIST: the list
                    // is always new, and each set asset falls back to SPECIAL_STAMP with its id
                    // taken from monsterId.
                    if (!UIUtil.JSON_IsNull(setAsset))
                    {
                        for (int j = 0; j < setAsset.Count; j++)
                        {
                            GachaMonster.GachaSetAsset asset = new GachaMonster.GachaSetAsset();
                            asset.assetCategory = (AssetData.CATEGORY)setAsset[j].GetInt("assetCategoryId", (int)AssetData.CATEGORY.SPECIAL_STAMP);
                            asset.assetId = setAsset[j].GetInt("monsterId", 0);
                            gachaMonster.setAssetList.Add(asset);
                        }
                    }

                    // Any positive isSeasonal marks the monster seasonal.
                    gachaMonster.IsSeasonal = monster[i].GetInt("isSeasonal", 0) > 0 ? true : false;

                    // トップモンスターデータ
                    monsters.Add(gachaMonster);
                }
                // Keys are parsed as in the earlier sections, but Add is used here, so a repeated
                // id throws instead of overwriting.
                gcachaTopMonsterList.Add(int.Parse(key), monsters);
            }
        }
    }

    /// <summary>
    /// Builds a new dictionary on every call, converting each parsed gacha item into a GachaList
    /// under the same theme id.
    /// </summary>
    public Dictionary<int,GachaList> CreateGachaLists()
    {
        var a_List = new Dictionary<int, GachaList>();
        foreach (var key in gachaData.Keys)
        {
            a_List[key] = gachaData[key].CreateGachaList();
        }
        return a_List;
    }

    /// <summary>
    /// Builds a new dictionary on every call, converting each parsed event under the same id.
    /// </summary>
    public Dictionary<int,GachaEventData> CreateGachaEventData()
    {
        var a_Data = new Dictionary<int,GachaEventData>();
        foreach ( var key in gachaEventData.Keys )
        {
            a_Data[key] = gachaEventData[key].CreateGachaEventData();
        }
        return a_Data;
    }
    /// <summary>
    /// Builds a file-name lookup over assetBundleVersionList, skipping null entries; when two
    /// entries share a FileName, the earlier one wins. For example, a top monster whose bundle has
    /// the same file name as bgAsset keeps the monster's entry, because CreateBaseGachaData runs
    /// before bgAsset is added.
    /// </summary>
    public Dictionary<string, AssetBundleVersionInfo> CreateAssetBundleVersionInfoDict()
    {
        var a_Data = new Dictionary<string, AssetBundleVersionInfo>();
        for ( int i=0; i<assetBundleVersionList.Count; i++ )
        {
            if ( assetBundleVersionList[i] != null )
            {
                AssetBundleVersionInfo versionInfo = assetBundleVersionList[i].CreateAssetBundleVersionInfo();
                if ( !a_Data.ContainsKey(versionInfo.FileName) )
                {
                    a_Data.Add(versionInfo.FileName, versionInfo);
                }
            }
        }
        return a_Data;
    }
}

/// <summary>
/// Holds one gacha theme read from gachaData. CreateGachaList copies these fields into a GachaList
/// and expands escaped line breaks in the text fields.
/// </summary>
public class response_GACHA_GET_LIST_ITEM : responseBase
{
    private int                 gacha_theme_id = 0;

    private int                 gacha_category = 0;
    private string              gachaTitle = string.Empty;
    private string              gachaNavigate = string.Empty;
    private string              gacha_name = string.Empty;
    private string              gacha_detail = string.Empty;
    private string              gacha_description = string.Empty;
    private int                 gacha_type = 0;
    private int                 display_type = 0;
    private int                 price_type = 0;
    private int                 price = 0;
    private int                 free = 0;
    private int                 item_id = 0;
    private bool                burstable = false;
    private int                 priority = 0;
    private string              start_date_time = string.Empty;
    private string              end_date_time = string.Empty;
    private int                 remainingSecond = 0;
    private bool                visibility = false;
    private int                 isOpen = 0;
    private int                 hitMonsterNum = 0;
    private int                 minRare = 0;
    private int                 maxRare = 0;
    private int                 overwrite = 0;
    private string              archiveTitle = string.Empty;
    private int                 linkPositionId = 0;
    private string              linkLabel = string.Empty;
    /// <summary>
    /// bgId starts at 1, and the constructor reads it again with the same fallback.
    /// </summary>
    private int                 bgId = 1;
    private Dictionary<int, int>indicator = new Dictionary<int, int>();
    private Dictionary<int, int>boxIndicator = new Dictionary<int, int>();
    private response_WORLD_START_DUNGEON_BGM m_bgm = new response_WORLD_START_DUNGEON_BGM();
    private int                 freeSpecial = 0;
    private int                 freeSpecialMax = 0;
    private int                 gachaBannerNo = 0;
    private int                 termId = 0;
    private string              gachaConfirmLabel = string.Empty;
    /// <summary>
    /// The pop-up id, original price and help id start at ResultCode.DIALOG_ID_NOT_USE and use it
    /// again as the fallback when their keys are absent.
    /// </summary>
    private int                 forcePopInfoId = ResultCode.DIALOG_ID_NOT_USE;
    private int                 originalPrice = ResultCode.DIALOG_ID_NOT_USE;
    private string              nextReplayText = string.Empty;
    private int                 helpInfoId = ResultCode.DIALOG_ID_NOT_USE;
    /// <summary>
    /// playCount starts at 10, and the constructor reads it again with the same fallback.
    /// </summary>
    private int                 playCount = 10;
    private string              bgPath = string.Empty;
    private int                 campaignRemainingSecond = 0;
    private int                 gachaSettings = 0;
    /// <summary>
    /// campaignIds starts as an empty array, so it is never null when campaignData is missing.
    /// </summary>
    private int[]               campaignIds = new int[0];
    private string              campaignTextMap = string.Empty;
    private string              campaignTextTop = string.Empty;
    private string              campaignText1 = string.Empty;
    private string              campaignText10 = string.Empty;
    private string              fixCampaignTextMap = string.Empty;
    private string              fixCampaignTextTop = string.Empty;
    private string              fixCampaignText1 = string.Empty;
    private string              fixCampaignText10 = string.Empty;
    private string              replayGachaCount = string.Empty;

    public response_GACHA_GET_LIST_ITEM(JSONObject json)
    {
        // ガチャデータ
        gacha_theme_id = json.GetInt("gachaThemeId", 0);

        gacha_category = json.GetInt("gachaCategory", 0);
        gachaTitle = json.GetString("gachaTitle", string.Empty);
        gachaNavigate = json.GetString("gachaNavigate", string.Empty);
        gacha_name = json.GetString("gachaName", string.Empty);
        gacha_detail = json.GetString("gachaDetail", string.Empty);
        gacha_description = json.GetString("gachaDescription", string.Empty);
        gacha_type = json.GetInt("gachaType", 0);
        // displayType falls back to LIST_AND_BOX rather than 0.
        display_type = json.GetInt("displayType", (int)GachaData.DisplayType.LIST_AND_BOX);
        price_type = json.GetInt("priceType", 0);
        price = json.GetInt("price", 0);
        free = json.GetInt("free", 0);
        item_id = json.GetInt("itemId", 0);
        // burstable and visibility are true for any positive value.
        burstable = json.GetInt("burstable", 0) > 0 ? true : false;
        priority = json.GetInt("priority", 0);
        start_date_time = json.GetString("startDateTime", string.Empty);
        end_date_time = json.GetString("endDateTime", string.Empty);
        remainingSecond = json.GetInt("remainingSecond", 0);
        visibility = json.GetInt("visibility", 0) > 0 ? true : false;
        isOpen = json.GetInt("isOpen", 0);
        hitMonsterNum = json.GetInt("hitMonsterNum", 0);
        // Both rarity bounds fall back to 1, so a theme sending neither reads as rarity 1 to 1.
        minRare = json.GetInt("minRare", 1);
        maxRare = json.GetInt("maxRare", 1);
        overwrite = json.GetInt("overwrite", 0);
        archiveTitle = json.GetString("gachaArchiveTitle", string.Empty);
        linkPositionId = json.GetInt("linkPositionId", 0);
        linkLabel = json.GetString("linkLabel", string.Empty);
        freeSpecial = json.GetInt("freeSpecial", 0);
        freeSpecialMax = json.GetInt("freeSpecialMax", 0);
        // The gachaImgNo key feeds gachaBannerNo, which CreateGachaList passes on as
        // GachaBannerId.
        gachaBannerNo = json.GetInt("gachaImgNo", 0);
        gachaSettings = json.GetInt("gachaSettings", 0);
        termId = json.GetInt("termId", 0);
        gachaConfirmLabel = json.GetString("gachaConfirmLabel", string.Empty);
        forcePopInfoId = json.GetInt("forcePopInfoId", ResultCode.DIALOG_ID_NOT_USE);
        originalPrice = json.GetInt("originalPrice", ResultCode.DIALOG_ID_NOT_USE);
        nextReplayText = json.GetString("nextReplayText", string.Empty);
        helpInfoId = json.GetInt("helpInfoId", ResultCode.DIALOG_ID_NOT_USE);
        replayGachaCount = json.GetString("replayGachaCount", string.Empty);

        JSONObject gachaIndicator = json.GetJSONObject("indicator");
        // Indicator keys go through int.Parse and are written with the indexer, so a non-numeric
        // key throws and two keys parsing to the same number keep the later value.
        if (gachaIndicator != null && gachaIndicator.keys != null)
        {
            foreach (string key in gachaIndicator.keys)
            {
                indicator[int.Parse(key)] = gachaIndicator.GetInt(key, 0);
            }
        }
        // boxIndicator follows the same parsing rules as indicator.
        JSONObject gachaBoxIndicator = json.GetJSONObject("boxIndicator");
        if (gachaBoxIndicator != null && gachaBoxIndicator.keys != null)
        {
            foreach (string key in gachaBoxIndicator.keys)
            {
                boxIndicator[int.Parse(key)] = gachaBoxIndicator.GetInt(key, 0);
            }
        }

        bgId = json.GetInt("bgId",1);
        playCount = json.GetInt("playCount", 10);

        // ガチャキャンペーンデータ
        JSONObject campaignData = json.GetJSONObject("campaignData");
        // campaignData is skipped when it is missing or when its ToString is "null", as for a JSON
        // null; the campaign fields then keep their empty defaults.
        if (campaignData != null && campaignData.ToString() != "null")
        {
            // campaignIds is replaced here by the GetIntArray result for campaignIds.
            campaignIds = campaignData.GetIntArray("campaignIds");
            campaignTextMap = campaignData.GetString("textMap", string.Empty);
            campaignTextTop = campaignData.GetString("textTop", string.Empty);
            campaignText1 = campaignData.GetString("text1", string.Empty);
            campaignText10 = campaignData.GetString("text10", string.Empty);
            campaignRemainingSecond = campaignData.GetInt("remainingSecond", 0);
        }

        // 常時表示キャンペーンデータ
        JSONObject fixCampaignData = json.GetJSONObject("fixCampaignData");
        // fixCampaignData only needs to exist; unlike campaignData, it carries no ids or remaining
        // time.
        if (fixCampaignData != null)
        {
            fixCampaignTextMap = fixCampaignData.GetString("textMap", string.Empty);
            fixCampaignTextTop = fixCampaignData.GetString("textTop", string.Empty);
            fixCampaignText1 = fixCampaignData.GetString("text1", string.Empty);
            fixCampaignText10 = fixCampaignData.GetString("text10", string.Empty);
        }
    }

    /// <summary>
    /// GachaDescription and every campaign text have the two-character sequence backslash-n turned
    /// into a real newline. For example, text arriving as A, backslash, n, B becomes two lines, A
    /// and B. The other text fields pass through unchanged, and gacha_type is cast to
    /// GachaData.GachaCategory.
    /// </summary>
    public GachaList CreateGachaList()
    {
        return new GachaList()
        {
            GachaThemeId = gacha_theme_id,

            GachaCategory = gacha_category,
            GachaTitle = gachaTitle,
            GachaNavigate = gachaNavigate,
            GachaName = gacha_name,
            GachaDetail = gacha_detail,
            GachaDescription = gacha_description.Replace("\\n", "\n"),
			GachaType = (GachaData.GachaCategory)gacha_type,
            DisplayType = display_type,
            PriceType = price_type,
            Price = price,
            Free = free,
            ItemId = item_id,
            burstable = burstable,
            priority = priority,
            StartDateTime = start_date_time,
            EndDateTime = end_date_time,
            remainingSecond = remainingSecond,
            visibility = visibility,
            GachaOpen = isOpen,
            HitMonsterNum = hitMonsterNum,
            MinRare = minRare,
            MaxRare = maxRare,
            Overwrite = overwrite,
            ArchiveTitle = archiveTitle,
            Indicator = indicator,
            BoxIndicator = boxIndicator,
            BgId = bgId,
            BGM = m_bgm.CreateDungeonBgmData(),
            LinkPositionId = linkPositionId,
            LinkLabel = linkLabel,
            FreeSpecial = freeSpecial,
            FreeSpecialMax = freeSpecialMax,
            GachaBannerId = gachaBannerNo,
            GachaSettingFlags = gachaSettings,
            TermId = termId,
            GachaConfirmLabel = gachaConfirmLabel,
            ForcePopInfoId = forcePopInfoId,
            OriginalPrice = originalPrice,
            NextReplayText = nextReplayText,
            HelpInfoId = helpInfoId,

            // ガチャキャンペーンデータ.
            campaignIds = campaignIds,
            campaignTextMap = campaignTextMap.Replace("\\n", "\n"),
            campaignTextTop = campaignTextTop.Replace("\\n", "\n"),
            campaignText1 = campaignText1.Replace("\\n", "\n"),
            campaignText10 = campaignText10.Replace("\\n", "\n"),
            campaignRemainingSecond = campaignRemainingSecond,
            fixCampaignTextMap = fixCampaignTextMap.Replace("\\n", "\n"),
            fixCampaignTextTop = fixCampaignTextTop.Replace("\\n", "\n"),
            fixCampaignText1 = fixCampaignText1.Replace("\\n", "\n"),
            fixCampaignText10 = fixCampaignText10.Replace("\\n", "\n"),
            PlayCount = playCount,
            ReplayGachaCount = replayGachaCount,
        };
    }
}

/// <summary>
/// Holds one gacha event from gachaEventData until CreateGachaEventData passes its fields, in
/// constructor order, to GachaEventData.
/// </summary>
public class response_GACHA_EVENT : responseBase
{
    private string          gachaRibbon = string.Empty;
    private int             startDateTime = 0;
    private int             endDateTime = 0;
    private int             informationId = 0;
    private string          itemBalloon = string.Empty;
    /// <summary>
    /// These two have no initializer, so they stay null, not empty, when assetbundle is missing.
    /// </summary>
    private string          assetbundlePath;
    private string          accessPath;
    private int             slotIndex = 0;
    /// <summary>
    /// Stays null when infoData is absent, and that null is passed on to GachaEventData.
    /// </summary>
    private informationListItem infomation;


    public response_GACHA_EVENT(JSONObject json)
    {
        gachaRibbon = json.GetString("gachaRibbon", string.Empty);
        startDateTime = json.GetInt("startDateTime", 0);
        endDateTime = json.GetInt("endDateTime", 0);
        informationId = json.GetInt("informationId", 0);
        itemBalloon = json.GetString("itemBalloon", string.Empty);

        // インフォメーションデータ
        JSONObject infomationJson = json.GetJSONObject("infoData");
        if (infomationJson != null)
        {
            infomation = new informationListItem();
            infomation.Title = infomationJson.GetString("title", string.Empty);
            infomation.CategoryType = infomationJson.GetInt("categoryType", 0);
            infomation.InfoViewPath = infomationJson.GetString("infoViewPath", string.Empty);
            // openTime is read as an int and stored as its decimal string, so a missing value
            // becomes "0".
            infomation.OpenTime = infomationJson.GetInt("openTime", 0).ToString();
        }

        // アセットバンドルデータ
        JSONObject assetbundleJson = json.GetJSONObject("assetbundle");
        if (assetbundleJson != null)
        {
            assetbundlePath = assetbundleJson.GetString("assetbundlePath", string.Empty);
            accessPath = assetbundleJson.GetString("accessPath", string.Empty);
            // slotIndex keeps 0 both when the key is missing and when the whole assetbundle object
            // is absent.
            slotIndex = assetbundleJson.GetInt("slotIndex", 0);
        }
    }

    public GachaEventData CreateGachaEventData()
    {
        return new GachaEventData(
            gachaRibbon,
            startDateTime,
            endDateTime,
            informationId,
            assetbundlePath,
            accessPath,
            slotIndex,
            itemBalloon,
            infomation
            );
    }
}
