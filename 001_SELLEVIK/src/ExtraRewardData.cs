/*
 * Parses the extra rewards attached to a response: artifacts and weapons, each given as small
 * fixed-length int arrays. ExtraRewardOverall.CreateExtraRewardsByJson builds one
 * ExtraRewardArtifact or ExtraRewardWeapon per array entry and stamps its position as Order. For
 * weapons it also collects asset bundle version info keyed by file name. Callers then step through
 * the results with NextArtifact and NextWeapon, whose cursors only advance, and
 * MergeAssetBundleInfo copies the collected bundle info into a UserTemporary.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

/// <summary>
/// エクストラ報酬関連データ
/// </summary>
public class ExtraRewardArtifact
{
    /// <summary>
    /// Values arrive as ints in base[0]; NONE (0) also marks an entry that failed to parse.
    /// </summary>
    public enum ActionType
    {
        NONE,
        NEW,
        EXPUP,
        LVUP,
        LVMAX,
        LVMAXOVER,
    }

    /// <summary>
    /// Positions inside the base array; MAX (3) is the length the array must have.
    /// </summary>
    enum IDX_BASE
    {
        ACTION_TYPE = 0,
        AF_ID,
        USR_AF_ID,
        MAX,
    }

    /// <summary>
    /// Positions inside the before and after arrays, which must hold 3 values: level, exp and
    /// progress.
    /// </summary>
    enum IDX_COMMON
    {
        LEVEL = 0,
        EXP,
        PROGRESS,
        MAX,
    }

    private ExtraRewardArtifact() { }
    /// <summary>
    /// actionType is set to NONE first, so any early return leaves IsValid false.
    /// </summary>
    public ExtraRewardArtifact(JSONObject json)
    {
        actionType = (int)ActionType.NONE;
        if (json == null)
        {
            return;
        }
        //==========================================
        int[] arrBase = json.GetIntArray("base");
        int[] arrBefore = json.GetIntArray("before");
        int[] arrAfter = json.GetIntArray("after");
        // A base array of any length other than 3 stops parsing with every value at its default.
        if (arrBase.Length != (int)(IDX_BASE.MAX))
        {
            return;
        }
        actionType = arrBase[(int)(IDX_BASE.ACTION_TYPE)];
        afterArtifactId = arrBase[(int)(IDX_BASE.AF_ID)];
        userArtifactId = arrBase[(int)(IDX_BASE.USR_AF_ID)];

        // Without a full after array the entry is marked NONE again, even though the ids taken
        // from base stay set.
        if (arrAfter.Length != (int)(IDX_COMMON.MAX))
        {
            actionType = (int)(ActionType.NONE);
            return;
        }
        afterArtifactLv = arrAfter[(int)(IDX_COMMON.LEVEL)];
        afterArtifactExp= arrAfter[(int)(IDX_COMMON.EXP)];
        // Progress arrives as an int scaled by 10; for example, 755 becomes 75.5f.
        afterArtifactExpProg= arrAfter[(int)(IDX_COMMON.PROGRESS)] / 10.0f;

        // before is optional; when it does not hold exactly 3 values, the before fields stay 0.
        if (arrBefore.Length == (int)(IDX_COMMON.MAX))
        {
            beforeArtifactLv = arrBefore[(int)(IDX_COMMON.LEVEL)];
            beforeArtifactExp= arrBefore[(int)(IDX_COMMON.EXP)];
            beforeArtifactExpProg= arrBefore[(int)(IDX_COMMON.PROGRESS)] / 10.0f;
        }
    }

	//付与結果
	public int actionType{get;private set;}
	//ユーザ所持装備アイテムID
	public int userArtifactId{get;private set;}

	//付与装備ID
	public int afterArtifactId{get;private set;}
	//付与装備強化レベル
	public int afterArtifactLv{get;private set;}
	//付与装備強化経験値
	public int afterArtifactExp{get;private set;}
	//付与装備強化経験値の割合
	public float afterArtifactExpProg{get;private set;}

	//変化前の装備強化レベル
	public int beforeArtifactLv{get;private set;}
	//変化前の装備強化経験値
	public int beforeArtifactExp{get;private set;}
	//変化前の装備強化経験値の割合
	public float beforeArtifactExpProg{get;private set;}

	// ソートの順序(小さい方が優先)
	public int Order { get; set; }

	/// <summary>
	/// True only for an action above NONE and a positive artifact id, so entries that failed to
	/// parse report false.
	/// </summary>
	public bool IsValid
	{
		get {
			return ((int)ActionType.NONE < actionType) && (0 < afterArtifactId);
		}
	}

    /// <summary>
    /// Debugビルドのみのログ出力
    /// </summary>
    /// <param name="message"></param>
    [Conditional("DEBUG_EXTRA_REWARD_ARTIFACT")]
    virtual protected void _DebugLog(object message)
    {
        // Calls to this method are removed unless the DEBUG_EXTRA_REWARD_ARTIFACT symbol is
        // defined where they are made.
        UnityEngine.Debug.Log("<color=lightblue>[" + ToString() + "]" + message + "</color>");
    }
}


/// <summary>
/// 武器用
/// </summary>
public class ExtraRewardWeapon
{
    /// <summary>
    /// Same int coding as the artifact type, read from base[0]; NONE (0) marks an unparsed entry.
    /// </summary>
    public enum ActionType
    {
        NONE,
        NEW,
        SOULUP,
        SOULMAX,
        SOULMAXOVERITEM,
    }

    enum IDX_BASE
    {
        ACTION_TYPE = 0,
        WPN_ID,
        USR_WPN_ID,
        MAX,
    }

    enum IDX_COMMON
    {
        SOUL = 0,
        MAX,
    }

    /// <summary>
    /// Positions in the ab string array: the version, then two hashes; only VERSION and
    /// HASH_ANDROID are read.
    /// </summary>
    enum IDX_AB
    {
        VERSION = 0,
        HASH_IOS,
        HASH_ANDROID,
        MAX,
    }
    /// <summary>
    /// Layout of each soulOver entry: category, value and count.
    /// </summary>
    public enum IDX_SOUL_OVER
    {
        ASSETCATEGORY = 0,
        ASSETVAL = 1,
        ASSETNUM = 2,
        MAX = 3,
    }

    private ExtraRewardWeapon() { }
    /// <summary>
    /// Parsing runs in the order base, after, before, ab, soulOver; an early return skips all later
    /// steps, so SoulOverItems and the bundle fields keep their defaults.
    /// </summary>
    public ExtraRewardWeapon(JSONObject json)
    {
        actionType = (int)ActionType.NONE;
        if (json == null)
        {
            return;
        }
        //==========================================
        int[] arrBase = json.GetIntArray("base");
        int[] arrBefore = json.GetIntArray("before");
        int[] arrAfter = json.GetIntArray("after");
        string[] abName = json.GetStringArray("ab");//20150416
        JSONObject jsonSoulOver = json.GetJSONObject("soulOver");//20150416
        if (arrBase.Length != (int)(IDX_BASE.MAX))
        {
            return;
        }
        actionType = arrBase[(int)(IDX_BASE.ACTION_TYPE)];
        afterWeaponId = arrBase[(int)(IDX_BASE.WPN_ID)];
        userWeaponId = arrBase[(int)(IDX_BASE.USR_WPN_ID)];

        // The after array must hold exactly one value, afterWeaponSoul; otherwise the entry is
        // marked NONE.
        if (arrAfter.Length != (int)(IDX_COMMON.MAX))
        {
            actionType = (int)(ActionType.NONE);
            return;
        }
        afterWeaponSoul = arrAfter[(int)(IDX_COMMON.SOUL)];

        if (arrBefore.Length == (int)(IDX_COMMON.MAX))
        {
            beforeWeaponSoul = arrBefore[(int)(IDX_COMMON.SOUL)];
        }

        int lenAB = abName.Length;
        // Arrays of up to 3 strings are read: element 0 is parsed as the version, and element 2
        // becomes abHashMedium only when present. Longer arrays are only logged, leaving abVersion
        // 0 and abHashMedium null.
        if( lenAB <= (int)(IDX_AB.MAX) ) {
            string iosStrVer = abName[(int)(IDX_AB.VERSION)];
            int intVer;
            // A version that does not parse as an int is logged and stored as 0.
            if( !int.TryParse(iosStrVer, out intVer) ) {
                intVer = 0;
                UnityEngine.Debug.LogError("int parse error " + iosStrVer);
            }
            abVersion = intVer;
            if( (int)(IDX_AB.HASH_ANDROID) < lenAB ) {
                abHashMedium = abName[(int)(IDX_AB.HASH_ANDROID)];
            }

        }else {
            UnityEngine.Debug.LogError("irregular abArray " + abName.Length);
        }

        //≫ 追加仕様
        SoulOverItems = null;
        // SoulOverItems stays null unless soulOver is a JSON array; entries with fewer than 3 ints
        // are skipped and any extra ints are ignored.
        if( jsonSoulOver != null && jsonSoulOver.IsArray ) {
            SoulOverItems = new List<AssetData>();
            for( int retIdx = 0; retIdx < jsonSoulOver.Count; ++retIdx ) {
                int[] arrSoulOver = jsonSoulOver.GetIntArray(retIdx);

                if( arrSoulOver.Length < (int)(IDX_SOUL_OVER.MAX) ) continue;

                int assetCategory  = arrSoulOver[(int)IDX_SOUL_OVER.ASSETCATEGORY];
                int assetValue     = arrSoulOver[(int)IDX_SOUL_OVER.ASSETVAL];
                int assetNum       = arrSoulOver[(int)IDX_SOUL_OVER.ASSETNUM];

                // Only categories defined in AssetData.CATEGORY become items; others are logged
                // and dropped, so the list may end up empty.
                if (Enum.IsDefined(typeof(AssetData.CATEGORY), assetCategory)) {
                    AssetData asset = new AssetData((AssetData.CATEGORY)assetCategory, assetValue, assetNum);
                    // Each item's description fills a localized format with the name of the weapon
                    // given by afterWeaponId.
                    asset.Description = UIUtil.Format( UIManager.LocalizeKey("PRIZE_SOULOVER_REASON_MONSTER", "{0}取得で獲得"), AssetData.GetAssetName((int)(AssetData.CATEGORY.WEAPON), afterWeaponId));
                    SoulOverItems.Add(asset);
                }else {
                    UnityEngine.Debug.LogError("GachaResult irregular aCategory=" + assetCategory);
                }
                
            }
        }
    }

	//付与結果
	public int actionType{get;private set;}
	//ユーザ所持装備アイテムID
	public int userWeaponId{get;private set;}

	//付与装備ID
	public int afterWeaponId{get;private set;}
	//付与装備強化レベル
	public int afterWeaponSoul{get;private set;}

	//変化前の装備強化レベル
	public int beforeWeaponSoul{get;private set;}


	//対象アセットバンドルのハッシュ値
	public string abHashMedium { get; private set; }
	//対象アセットバンドルのバージョン
	public int abVersion { get; private set; }


	// ソートの順序(小さい方が優先)
	public int Order { get; set; }

    //ソウルオーバー時アイテムリスト
	public List<AssetData> SoulOverItems {get;private set;}

	/// <summary>
	/// True only for an action above NONE and a positive weapon id.
	/// </summary>
	public bool IsValid
	{
		get {
			return ((int)ActionType.NONE < actionType) && (0 < afterWeaponId);
		}
	}

    /// <summary>
    /// Debugビルドのみのログ出力
    /// </summary>
    /// <param name="message"></param>
    [Conditional("DEBUG_EXTRA_REWARD_WEAPON")]
    virtual protected void _DebugLog(object message)
    {
        // Calls are kept only where DEBUG_EXTRA_REWARD_WEAPON is defined.
        UnityEngine.Debug.Log("<color=lightblue>[" + ToString() + "] " + message + "</color>");
    }
}

/// <summary>
/// 人用
///   発生した場合は、全て
///   ソート順＝表示する順番
/// </summary>
public class ExtraRewardOverall
{
    /// <summary>
    /// Both cursors start at the first element; instances are created only through
    /// CreateExtraRewardsByJson.
    /// </summary>
    private ExtraRewardOverall()
    {
        m_idxArtifact = 0;
        m_idxWeapon = 0;
    }
    /// <summary>
    /// Returns null for null input, or when neither extPrizeArtifacts nor extPrizeWeapons has
    /// entries. Otherwise a list is created only for each non-empty section, so the other list
    /// stays null.
    /// </summary>
    public static ExtraRewardOverall CreateExtraRewardsByJson(JSONObject json)
    {
        if (json == null)
        {
            return null;
        }
        //==========================================

        ExtraRewardOverall ero = new ExtraRewardOverall();

        JSONObject jsonArtifact = json.GetJSONObject("extPrizeArtifacts");
        if( jsonArtifact != null && !jsonArtifact.IsEmpty ) {
            ero.artifactList = new List<ExtraRewardArtifact>();
            int artifactCnt = jsonArtifact.Count;
            for (int aryIdx = 0; aryIdx < artifactCnt; ++aryIdx)
            {
                // Entries that fail to parse are still added, with IsValid false.
                ExtraRewardArtifact data = new ExtraRewardArtifact(jsonArtifact[aryIdx]);
                // Order is the entry's index in its JSON array, so index 0 comes first.
                data.Order = aryIdx;
                ero.artifactList.Add(data);
            }
        }

        JSONObject jsonWeapon = json.GetJSONObject("extPrizeWeapons");
        if( jsonWeapon != null && !jsonWeapon.IsEmpty ) {
            ero.weaponList = new List<ExtraRewardWeapon>();
            // assetInfoList exists only when weapons are present.
            if( ero.assetInfoList == null ) {
                ero.assetInfoList = new Dictionary<string, AssetBundleVersionInfo>();
            }

            int weaponCnt = jsonWeapon.Count;
            for (int aryIdx = 0; aryIdx < weaponCnt; ++aryIdx)
            {
                ExtraRewardWeapon data = new ExtraRewardWeapon(jsonWeapon[aryIdx]);
                data.Order = aryIdx;
                ero.weaponList.Add(data);

                // Every weapon contributes bundle info built from its hash, version and id; a
                // later weapon with the same FileName overwrites the earlier one.
                response_GET_ASSET_BUNDLE_INFO_ITEM abData = response_GET_ASSET_BUNDLE_INFO_ITEM.CreateWeapon( data.abHashMedium, data.abVersion, data.afterWeaponId );
                AssetBundleVersionInfo assetInfo = abData.CreateAssetBundleVersionInfo();
                ero.assetInfoList[ assetInfo.FileName ] = assetInfo;

            }
        }

        if( ero.artifactList == null && ero.weaponList == null ) {
            return null;
        }
        
        return ero;
    }
    /// <summary>
    /// Returns artifacts one by one in list order, then null once all are used or when there are
    /// none. The cursor is never reset, so a second pass gets only null.
    /// </summary>
    public ExtraRewardArtifact NextArtifact()
    {
        if (artifactList == null || artifactList.Count <= m_idxArtifact)
        {
            return null;
        }
        // 今を今のを返す
        ExtraRewardArtifact data = artifactList[m_idxArtifact];
        m_idxArtifact++;

        return data;
    }
    /// <summary>
    /// Same cursor walk over weaponList, independent of the artifact cursor.
    /// </summary>
    public ExtraRewardWeapon NextWeapon()
    {
        if (weaponList == null || weaponList.Count <= m_idxWeapon)
        {
            return null;
        }
        // 今を今のを返す
        ExtraRewardWeapon data = weaponList[m_idxWeapon];
        m_idxWeapon++;

        return data;
    }

    public List<ExtraRewardArtifact> artifactList { get; private set; }
    public List<ExtraRewardWeapon> weaponList { get; private set; }
    public Dictionary<string, AssetBundleVersionInfo> assetInfoList{ get; private set; }

    private int m_idxArtifact;
    private int m_idxWeapon;


    /// <summary>
    /// For a non-null ero, the target dictionary is created if missing, even when ero has no bundle
    /// info. File names already present keep their existing entry, so here the first value wins.
    /// </summary>
    public static void MergeAssetBundleInfo( ExtraRewardOverall ero, UserTemporary temporary ) {
        if( ero == null ) {
            return;
        }

        if (temporary.m_oDictAssetBundleInfo == null)
        {
            temporary.m_oDictAssetBundleInfo = new Dictionary<string, AssetBundleVersionInfo>();
        }

        if( ero.assetInfoList == null ) {
            return;
        }

        foreach( string fileName in ero.assetInfoList.Keys ) {
            if (!temporary.m_oDictAssetBundleInfo.ContainsKey(fileName))
            {
                temporary.m_oDictAssetBundleInfo.Add(fileName, ero.assetInfoList[fileName]);
            }
           
        }
    }

    /// <summary>
    /// Debugビルドのみのログ出力
    /// </summary>
    /// <param name="message"></param>
    [Conditional("DEBUG_EXTRA_REWARD_OVERALL")]
    static private void _DebugLog(object message)
    {
        // Calls are kept only where DEBUG_EXTRA_REWARD_OVERALL is defined; being static, it prints
        // a fixed tag instead of ToString().
        UnityEngine.Debug.Log("<color=lightblue>[ExtRwdOverall]" + message + "</color>");
    }

}
