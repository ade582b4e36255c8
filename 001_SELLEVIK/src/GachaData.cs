/*
 * Holds the client-side gacha state: the gacha lineup keyed by index, event and exchange data, the
 * latest draw results, and the showcase lists of featured monsters and weapons. Lookup methods
 * scan the lineup dictionary in enumeration order and return the first key that matches, or -1.
 * Each widget's background colour, size and balloon icon are read from one decimal digit of the
 * lineup entry's DisplayType. SortGachaTopMonster rebuilds the showcase from
 * gcachaTopMonsterListOrigin, and the Get methods read the sorted copy. A ten-slot ring of
 * recently played gacha ids is kept in persistent prefs and mirrored in a cache that
 * GetRunGachaLocalHistory loads on its first call.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using UnityEngine;

public class GachaData
{
    /// <summary>
    /// Price kinds with implicit values Crystal=1, Mana=2, Free=3 and MATERIAL=4; Ticket is pinned
    /// to 9, so 5 through 8 have no name.
    /// </summary>
    public enum GachaPrice {
         Crystal = 1		// ジェム
        ,Mana             // マナ
        ,Free             // 無料
        ,MATERIAL         // 素材(魔獣域戦アーカイブ)
		,Ticket = 9       // チケット
    }

    /// <summary>
    /// The gacha kinds the footer's balloons follow, as the categories (GachaCategory) that
    /// GachaList.GachaType holds: normal, rare (gold), event (premium), free, pick-up, and the two
    /// festivals (coin A and B).
    /// </summary>
    public enum GachaType
    {
        /// <summary>
        /// Each member takes its GachaCategory value, so a cast from one enum to the other keeps
        /// the same gacha kind (for example, Nomal is 6 in both).
        /// </summary>
        Nomal = GachaCategory.Nomal,
        Gold = GachaCategory.Rare,
        Premium = GachaCategory.Event,
        Free = GachaCategory.NormalFree,
        Pickup = GachaCategory.PickupNomal,
        COINA = GachaCategory.CrystalFestival,
        COINB = GachaCategory.RareFestival,
    }

    /// <summary>
    /// An archive gacha's "isRecommend": NONE is not recommended, any other value is.
    /// </summary>
    public enum GachaRecomendFlag
    {
        /// <summary>
        /// Any nonzero flag value counts as recommended, even though only NONE has a name.
        /// </summary>
        NONE = 0,
    }

    /// <summary>
    /// A gacha's "displayType" code when the server sends none: shown in the list and the machine,
    /// with the default widget (blue background, middle size, no balloon).
    /// </summary>
    public enum DisplayType
    {
        /// <summary>
        /// A value of 0 has every digit zero. The three widget getters each read 0, which is not a
        /// defined member of their enum, so they fall back to Blue, Middle and None.
        /// </summary>
        LIST_AND_BOX = 0,
    }
    /// <summary>ガチャカテゴリ用定数</summary>
    public enum GachaCategory
    {
        /// <summary>レアガチャ</summary>
        Rare = 1,
        /// <summary>クリスタルフェスティバル</summary>
        Event,
        /// <summary>クリスフェス</summary>
        CrystalFestival,
        /// <summary>レアフェス</summary>
        RareFestival,
        /// <summary>コラボ</summary>
        Collaboration,
		/// <summary>通常</summary>
		Nomal,
        /// <summary>討伐戦ガチャ</summary>
        Ordeal,
		/// <summary>期間限定ガチャ</summary>
		PickupNomal,
		/// <summary>チケットガチャ</summary>
		Ticket,
		/// <summary>周年ガチャ</summary>
		Anniversary,
		/// <summary>周年ガチャフリー枠</summary>
		AnniversaryFree,
        /// <summary>通常フリー枠</summary>
        NormalFree,
        /// <summary>ミニガチャフリー</summary>
        MiniFree
    }

    /// <summary>
    /// ガチャウィジェットの背景色用定数
    /// </summary>
    public enum GachaWidgetBGColor
    {
        /// <summary>青</summary>
        Blue = 1,
        /// <summary>赤</summary>
        Red,
        /// <summary>緑</summary>
        Green,
        /// <summary>茶</summary>
        Brown,
        /// <summary>魔獣域戦アーカイブ用</summary>
        Archive,
    }

    /// <summary>
    /// Hundreds-free digit values for the widget size: 1 to 4 are defined, and GetGachaWidgetSize
    /// turns 0 or 5 to 9 into Middle.
    /// </summary>
    public enum GachaWidgetSize
    {
        Large = 1,
        Middle,
        Small,
        ExLarge
    }

    /// <summary>
    /// Only 0 and 1 are defined, so any other hundreds digit of DisplayType is read as None.
    /// </summary>
    public enum GachaWidgetBalloonIcon
    {
        None = 0,
        Anniversary     = 1,
    }

    /// <summary>
    /// Spacing between neighbouring showcase slots in SortGachaTopMonster, so each entry's key is
    /// 10 below the one before.
    /// </summary>
    private const int MONSTER_SORT_BASE_WEIGHT  = 10;
    /// <summary>
    /// Bonus added per view count for an unowned monster. Because it is one more than the slot
    /// spacing, a single view lifts an entry above the slot just before it: 20+11=31 beats 30.
    /// </summary>
    private const int MONSTER_SORT_WATCH_WEIGHT = 11;

    public Dictionary<int,GachaList> gachaLists;
    public Dictionary<int,GachaEventData> gachaEventData;
    public int[] loadingGachaThemeList;
    public int gachaPlayThemeId;
    public GachaHistoryListItem[] gachaHistoryListItemsForRare;
    /// <summary>
    /// Sorted showcase per gacha index, read by the Get methods. SortGachaTopMonster replaces it as
    /// a whole.
    /// </summary>
    public Dictionary<int, List<GachaTopMonster>> gcachaTopMonsterList = new Dictionary<int, List<GachaTopMonster>>();
    /// <summary>
    /// Unsorted source that SortGachaTopMonster reads, so resorting after ownership changes starts
    /// from the original order.
    /// </summary>
    public Dictionary<int, List<GachaTopMonster>> gcachaTopMonsterListOrigin = new Dictionary<int, List<GachaTopMonster>>();
    public Dictionary<int, List<GachaMonster>> gachaMonsterList;
    public List<GachaArchiveListData> gachaArchiveList;
    public List<GachaArchiveListData> gachaRecommendArchiveList;
    public List<int> archiveNewPopList;
    public bool isDataReload;
    public GachaExchangeData  m_exchangeData = new GachaExchangeData();
    public bool ShowMonsterExchangeTicketBanner;
    public string MonsterExchangeTicketProductID = string.Empty;
    public bool GachaSkipLimitEnable;
    public float GachaTapTimeList;
    public float GachaTapTimeStar;
    public float GachaTapTimeTips;
    public float GachaTapTimeDetail;
    public int GachaTapLimitRare;
    public float GachaTapTimeAnim;

	public bool	GoldCardPopup;
	public bool	SilverCardPopup;
	public string AirtifactBanner;
	public int	AirtifactFree;

    public ArchiveTopInfo ArchiveTopInfo;

    /// <summary>
    /// Maps a history slot (0 to 9) to a gacha id. It stays null until GetRunGachaLocalHistory
    /// loads it from prefs.
    /// </summary>
    private Dictionary<int, int> m_gachaHistoryCache;

    /// <summary>
    /// リロードした場合の再取得時間
    /// </summary>
    public float gachaDataGetTime { get; private set; }

    /// <summary>
    /// ガチャ結果
    /// </summary>
    public GachaResultData[] gachaResults { get; private set; }
    /// <summary>
    /// リミットブレイク素材
    /// </summary>
    public GachaLimiteBreakData[] gachaLimitBreak { get; private set; }
    /// <summary>
    /// マナ
    /// </summary>
    public GachaMonster[] gachaMana { get; private set; }
    /// <summary>
    /// ソウルズ
    /// </summary>
    public GachaLimiteBreakData[] gachaSouls { get; private set; }


    public static int GACHA_THEMA_ID_3000MANA = 1;
    public static int GACHA_THEMA_ID_TUTORIAL = 3;
    public static int GACHA_THEMA_ID_FREE = 17;

    public int GachaRemainingBlinkSeconds;
    public int GachaRemainingDisableSeconds;

    public string GoldCardBanner = string.Empty;
    public string SilverCardBanner = string.Empty;

	public int LoginForceThemeId = -1;
    public int loginForceMonsterId = -1;
    public int loginForceViewAssetId = -1;

    // ウィジェットサイズ定義
    //   x0  : BG Color
    //   0x0 : Size
    //   00x : ballon icon
    public static int GACHA_WIDGET_DISPLAY_FILTER_RADIX             = 10;
    /// <summary>
    /// Slot count of the local play-history ring used by SaveRunGachaLocalHistory and
    /// GetRunGachaLocalHistory.
    /// </summary>
    public static int GACHA_LOCAL_HISTORY_MAX                       = 10;
    /// <summary>
    /// Static initializers run in textual order, so the values below are fixed once at type load:
    /// BG filter 1/10, size filter 10/100, balloon filter 100/1000.
    /// </summary>
    public static int GACHA_WIDGET_BG_FILTER                        = 1;
    public static int GACHA_WIDGET_BG_FILTER_MAX                    = GACHA_WIDGET_BG_FILTER * GACHA_WIDGET_DISPLAY_FILTER_RADIX;
    public static int GACHA_WIDGET_SIZE_FILTER                      = GACHA_WIDGET_BG_FILTER_MAX;
    public static int GACHA_WIDGET_SIZE_FILTER_MAX                  = GACHA_WIDGET_SIZE_FILTER * GACHA_WIDGET_DISPLAY_FILTER_RADIX;
    public static int GACHA_WIDGET_BALLOON_ICON_FILTER              = GACHA_WIDGET_SIZE_FILTER_MAX;
    public static int GACHA_WIDGET_BALLOON_ICON_FILTER_MAX          = GACHA_WIDGET_BALLOON_ICON_FILTER * GACHA_WIDGET_DISPLAY_FILTER_RADIX;
    

    public enum ResultType {
        New = 1,
        Soul,
        Mana,
        SoulMax,
        Item,
    }

    public string WorldFooterBalloon = string.Empty;
    public string WorldFooterRibbon = string.Empty;

    public enum MovieGachaRequestType
    {
           Lottery    = 1,       //< 抽選                      
           Submit     = 2,       //< 利用確認
    }
	public List<GachaResult> m_gachaResultList = new List<GachaResult>();
	public List<GachaBonus>	 m_gachaBonusList = new List<GachaBonus>();
	public string m_movieGachaUrl = string.Empty;
	public int m_effect = 0;

    public bool m_movieTermEnd = false;
	public int[] m_goldCardThemeList;
    public int[] m_silverCardThemeList;

    /// <summary>
    /// Result arrays start empty rather than null, so readers can iterate them before the first
    /// SetGachaResult.
    /// </summary>
    public GachaData()
    {
        this.gachaLists = new Dictionary<int,GachaList>();
        this.gachaEventData = new Dictionary<int,GachaEventData>();
        this.gachaHistoryListItemsForRare = new GachaHistoryListItem[0];
        this.gachaPlayThemeId = 0;
		this.gachaMonsterList = new Dictionary<int, List<GachaMonster>>();
        this.gachaResults = new GachaResultData[0];
        this.gachaLimitBreak = new GachaLimiteBreakData[0];
        this.gachaMana = new GachaMonster[0];
        this.gachaSouls = new GachaLimiteBreakData[0];
        this.ArchiveTopInfo = null;
		m_effect = 0;
    }

    /// <summary>
    /// Stores the four array references as passed. Later changes to those arrays by the caller are
    /// visible here.
    /// </summary>
    public void SetGachaResult(GachaResultData[] _gachaResults,GachaLimiteBreakData[] _gachaLimitBreak,GachaMonster[] _gachaMana,GachaLimiteBreakData[] _gachaSouls)
    {
        this.gachaResults = _gachaResults;
        this.gachaLimitBreak = _gachaLimitBreak;
        this.gachaMana = _gachaMana;
        this.gachaSouls = _gachaSouls;
    }

    public void SetGachaDataGetTime()
    {
        // Records Time.time, the seconds since the game started, as the moment gacha data was
        // fetched.
        this.gachaDataGetTime = UnityEngine.Time.time;
    }

	/// <summary>
	/// Returns the showcase entry of the given gacha index that matches both id and asset category.
	/// It returns null when the index is missing, its list is null, or nothing matches.
	/// </summary>
	public GachaTopMonster GetGachaTopMonster( int gachaIndex, int monsterId, AssetData.CATEGORY category )
	{
		if( !this.gcachaTopMonsterList.ContainsKey(gachaIndex) )
		{
			DebugEx.LogLime( "gcachaTopMonsterListにgachaType" + gachaIndex + "が無い" );
			return null;
		}
		List<GachaTopMonster> monsterList = this.gcachaTopMonsterList[gachaIndex];
		if( null != monsterList )
		{
			foreach( GachaTopMonster target in monsterList )
			{
				if( (target.monsterId == monsterId)
				&&  (target.assetCategory == category) )
					return target;
			}
		}
		return null;
	}

    /// <summary>
    /// Builds a new dictionary that keeps every gacha index, even one left with an empty list, and
    /// only its MONSTER and WEAPON entries. The lists are new, but the entries are shared with
    /// gcachaTopMonsterList.
    /// </summary>
    public Dictionary<int, List<GachaTopMonster>> GetGachaTopMonsterAll()
    {
        Dictionary<int, List<GachaTopMonster>> retList = new Dictionary<int, List<GachaTopMonster>>();

        foreach( var keyValue in gcachaTopMonsterList )
        {
            List<GachaTopMonster> newMonsterList = new List<GachaTopMonster>();
            foreach( GachaTopMonster target in keyValue.Value )
            {
                switch( target.assetCategory )
                {
                case AssetData.CATEGORY.MONSTER:                 // モンスター
                case AssetData.CATEGORY.WEAPON:                  // 武器
                    newMonsterList.Add( target );
                    break;
                default:
                    // Inside the switch, continue skips to the next entry of the inner foreach.
                    continue;
                }
            }

            retList.Add( keyValue.Key, newMonsterList );
        }
        return retList;
    }

    /// <summary>
    /// Keeps only showcase entries the player lacks. Monsters are judged by their category id, so
    /// owning any monster of the same category counts as owned. Weapons are judged by master id.
    /// Other categories are dropped.
    /// </summary>
    public Dictionary<int, List<GachaTopMonster>> GetGachaTopMonsterNotHave()
    {
        Dictionary<int, List<GachaTopMonster>> retList = new Dictionary<int, List<GachaTopMonster>>();

        foreach( var keyValue in gcachaTopMonsterList )
        {
            List<GachaTopMonster> newMonsterList = new List<GachaTopMonster>();
            foreach( GachaTopMonster target in keyValue.Value )
            {
                switch( target.assetCategory )
                {
                case AssetData.CATEGORY.MONSTER:                 // モンスター
                    {
        				monsterMasterData mMData = masterDataManager.Instance.getMonsterMasterData( target.monsterId );
        				if( null == masterDataManager.Instance.userMonster.getMonsterByCategory( mMData.MonsterCategoryId ) )
        				{
        					// 未所持
        					newMonsterList.Add( target );
        				}
                    }
                    break;

                case AssetData.CATEGORY.WEAPON:                  // 武器
                    {
                        if( Singleton<WeaponManager>.Instance.GetUserWeaponDataByMasterId( target.monsterId ) == null )
                        {
                            newMonsterList.Add( target );
                        }
                    }
                    break;
                }
            }

            retList.Add( keyValue.Key, newMonsterList );
        }
        return retList;
    }

    /// <summary>
    /// Orders each gacha's showcase by a descending integer key. Unowned entries take keys first,
    /// from Count*10 downward, then owned ones continue down, so unowned come before owned. Example
    /// with three entries: unowned monster viewed twice gets 30+22=52, unowned weapon 20, owned one
    /// 10, giving that order. Entries that are neither monster nor weapon are left out.
    /// </summary>
    public void SortGachaTopMonster()
    {
        Dictionary<int, List<GachaTopMonster>> sortList = new Dictionary<int, List<GachaTopMonster>>();

        foreach( var keyValue in gcachaTopMonsterListOrigin )
        {
            Dictionary<int, GachaTopMonster> tmpList = new Dictionary<int, GachaTopMonster>();
            // The starting key is ten per entry, so every assigned base key stays positive.
            int index = keyValue.Value.Count * MONSTER_SORT_BASE_WEIGHT;

            // 未所持
            foreach( GachaTopMonster target in keyValue.Value )
            {
                switch( target.assetCategory )
                {
                case AssetData.CATEGORY.MONSTER:                 // モンスター
               
                    monsterMasterData mMData = masterDataManager.Instance.getMonsterMasterData( target.monsterId );
                    if( null == masterDataManager.Instance.userMonster.getMonsterByCategory( mMData.MonsterCategoryId ) )
                    {
                        // 図鑑閲覧数の重み付け
                        int priority = index + Singleton<MonsterManager>.Instance.GetMonsterWatchCount( mMData.MonsterCategoryId ) * MONSTER_SORT_WATCH_WEIGHT;
                        // Keys must be unique. Owned and unowned slots come from the same falling
                        // index, but the watch bonus can land on a key already in use, so such a
                        // key is moved up to the next free one.
                        while( tmpList.ContainsKey( priority ) )
                        {
                            priority++;
                        }
                        tmpList.Add( priority, target );
                        // The slot counter drops whether or not the watch bonus moved this key,
                        // keeping later base keys evenly spaced.
                        index -= MONSTER_SORT_BASE_WEIGHT;
                    }
                    break;

                case AssetData.CATEGORY.WEAPON:                  // 武器

                    if( Singleton<WeaponManager>.Instance.GetUserWeaponDataByMasterId( target.monsterId ) == null )
                    {
                        tmpList.Add( index, target );
                        index -= MONSTER_SORT_BASE_WEIGHT;
                    }
                    break;
                }
            }

            // 所持
            foreach( GachaTopMonster target in keyValue.Value )
            {
                switch( target.assetCategory )
                {
                case AssetData.CATEGORY.MONSTER:                 // モンスター
                    monsterMasterData mMData = masterDataManager.Instance.getMonsterMasterData( target.monsterId );
                    if( null != masterDataManager.Instance.userMonster.getMonsterByCategory( mMData.MonsterCategoryId ) )
                    {
                        tmpList.Add( index, target );
                        index -= MONSTER_SORT_BASE_WEIGHT;
                    }
                    break;

                case AssetData.CATEGORY.WEAPON:                  // 武器
                    if( Singleton<WeaponManager>.Instance.GetUserWeaponDataByMasterId( target.monsterId ) != null )
                    {
                        tmpList.Add( index, target );
                        index -= MONSTER_SORT_BASE_WEIGHT;
                    }
                    break;
                }
            }

            List<GachaTopMonster> newMonsterList = new List<GachaTopMonster>();
            // Reading the dictionary back in descending key order turns the priorities into list
            // order, highest first.
            var sorted = tmpList.OrderByDescending( kvpPriority => kvpPriority.Key );
            foreach( var kvpSortTarget in sorted )
            {
                newMonsterList.Add( kvpSortTarget.Value );
            }

            sortList.Add( keyValue.Key, newMonsterList );
        }
        
        // The replacement is wholesale, so lists handed out earlier by the getters keep the old
        // order.
        this.gcachaTopMonsterList = sortList;
    }

    /// <summary>
    /// Returns the key of the first lineup entry, in dictionary enumeration order, whose theme id
    /// matches, or -1.
    /// </summary>
    public int GetDefaultIndexByThemeId(int gachaThemeId)
    {
        foreach (var content in this.gachaLists)
        {
            if (content.Value.GachaThemeId == gachaThemeId) return content.Key;
        }
        return -1;
    }

    /// <summary>
    /// The first entry of the requested category wins. On no match it either returns -1 or the
    /// first key; with an empty gachaLists, First() throws InvalidOperationException.
    /// </summary>
    public int GetDefaultIndex(GachaData.GachaCategory defaultType = GachaData.GachaCategory.Rare, bool returnFirstOnFail = true)
    {
        foreach (var content in this.gachaLists)
        {
            if (content.Value.GachaType == defaultType) return content.Key;
        }
        if (returnFirstOnFail)
        {
            return this.gachaLists.Keys.First();
        }
        else
        {
            return -1;
        }
    }

	/// <summary>
	/// タイプ別に何個のガチャがあるのか返却
	/// </summary>
	public int GetCountByGachaType(GachaData.GachaCategory gachaType)
	{
		int count = 0;
		foreach (var content in this.gachaLists)
		{
			if (content.Value.GachaType == gachaType) 
				++count;
		}

		return count;
	}

    // 特定ガチャのIndex取得
    public int GetDefaultIndexFree( GachaData.GachaCategory defaultType = GachaData.GachaCategory.Rare ) 
    {
        // An entry qualifies only when all three hold: the category matches, Free or FreeSpecial
        // is positive, and Price is 0. The first such key is returned, else -1.
        foreach (var content in this.gachaLists)
        {
            if ( content.Value.GachaType == defaultType ) 
            {
                if( content.Value.Free > 0 || content.Value.FreeSpecial > 0 )
                {
                    if( content.Value.Price == 0 )
                    {
                        return content.Key;
                    }
                }

            }
        }
        return (-1);
    }

    /// <summary>
    /// Returns the first lineup key whose settings include IS_FORCE_GACHA, or -1 when none does.
    /// </summary>
    public int GetForceGachaIndex() {

        foreach(var item in gachaLists) {

            if(item.Value.IsSetting(GachaList.GachaSettings.IS_FORCE_GACHA)){

                return item.Key;
            }
        }

        return -1;
    }

    public GachaData.GachaWidgetBGColor GetGachaWidgetBGColor(int gachaId)
    {
        var widgetType = GachaData.GachaWidgetBGColor.Blue;
            
        if (!this.gachaLists.ContainsKey(gachaId)) return widgetType;

        int colType = this.gachaLists[gachaId].DisplayType;
        // Keeps the ones digit for the colour. Example DisplayType 121: 121 % 10 = 1, divided by 1
        // gives 1, which is Blue.
        colType %= GachaData.GACHA_WIDGET_BG_FILTER_MAX;
        colType /= GachaData.GACHA_WIDGET_BG_FILTER;

        // Values outside the enum (0, 6 to 9, or negatives from C#'s signed %) fall back to Blue.
        if (Enum.IsDefined(typeof(GachaData.GachaWidgetBGColor), colType))
        {
            widgetType = (GachaData.GachaWidgetBGColor) colType;
        }
        else
        {
            widgetType = GachaData.GachaWidgetBGColor.Blue;
        }

        return widgetType;
    }

    public GachaData.GachaWidgetSize GetGachaWidgetSize(int gachaId)
    {
        var widgetSize = GachaData.GachaWidgetSize.Middle;

        if (!this.gachaLists.ContainsKey(gachaId)) return widgetSize;

        int colType = this.gachaLists[gachaId].DisplayType;
        // Keeps the tens digit. Example DisplayType 121: 121 % 100 = 21, divided by 10 gives 2,
        // which is Middle.
        colType %= GachaData.GACHA_WIDGET_SIZE_FILTER_MAX;
        colType /= GachaData.GACHA_WIDGET_SIZE_FILTER;

        if (Enum.IsDefined(typeof(GachaData.GachaWidgetSize), colType))
        {
            widgetSize = (GachaData.GachaWidgetSize)colType;
        }
        else
        {
            widgetSize = GachaData.GachaWidgetSize.Middle;
        }

        return widgetSize;
    }

    public GachaData.GachaWidgetBalloonIcon GetGachaWidgetBalloonIcon(int gachaId)
    {
        var iconType = GachaData.GachaWidgetBalloonIcon.None;

        if (!this.gachaLists.ContainsKey(gachaId)) return iconType;

        int colType = this.gachaLists[gachaId].DisplayType;
        // Keeps the hundreds digit. Example DisplayType 121: 121 % 1000 = 121, divided by 100
        // gives 1, which is Anniversary.
        colType %= GachaData.GACHA_WIDGET_BALLOON_ICON_FILTER_MAX;
        colType /= GachaData.GACHA_WIDGET_BALLOON_ICON_FILTER;

        if (Enum.IsDefined(typeof(GachaData.GachaWidgetBalloonIcon), colType))
        {
            iconType = (GachaData.GachaWidgetBalloonIcon)colType;
        }
        else
        {
            iconType = GachaData.GachaWidgetBalloonIcon.None;
        }

        return iconType;
    }

    /// <summary>
	/// 今回のガチャ結果内限定のゴミエフェクトのアセット一覧
	/// </summary>
	public List<AssetData> GetTotalSoulOverItems()
    {
        // Flattens the soul-over items of every result, and of each result's set asset, into one
        // list of new AssetData copies. A null result list yields null, not an empty list.
        List<AssetData> retAssetDataList = new List<AssetData>();

        if (this.m_gachaResultList == null)
        {
            UnityEngine.Debug.LogError("GetTotalSoulOverItems m_gachaResultList is null");
            return null;
        }

        foreach (GachaResult gachaResult in this.m_gachaResultList)
        {
			// アイテムリスト系
			if( null != gachaResult.SoulOverItems )
			{
				foreach( AssetData	assetData in gachaResult.SoulOverItems )
				{
					retAssetDataList.Add( new AssetData( assetData ) );
	            }
            }
			if( null != gachaResult.m_setAsset )
			{
				if( null != gachaResult.m_setAsset.SoulOverItems )
				{
					foreach( AssetData assetData in gachaResult.m_setAsset.SoulOverItems )
					{
						retAssetDataList.Add( new AssetData( assetData ) );
					}
				}
			}
        }
        return retAssetDataList;
    }

    /// <summary>
    /// ガチャプレイ時の端末ローカル履歴保存
    /// </summary>
    /// <param name="gachaId"></param>
    public void SaveRunGachaLocalHistory(int gachaId)
    {
        // 不明なガチャは履歴に残さない
        if (!this.gachaLists.ContainsKey(gachaId)){ return; }

        // ダミー関連付けがあったら置き換える
        if (this.gachaLists[gachaId].LinkPositionId > 0)
        {
            // The id is swapped for its linked entry before the type check, so the history records
            // and classifies the linked gacha.
            gachaId = this.gachaLists[gachaId].LinkPositionId;
            // 飛び先が不明なガチャの場合処理しない
            if (!this.gachaLists.ContainsKey(gachaId)) return ;
        }

        switch (this.gachaLists[gachaId].GachaType)
        {
            // Normal, ticket and the free kinds are never recorded.
            case GachaData.GachaCategory.Nomal:
            case GachaData.GachaCategory.Ticket:
            case GachaData.GachaCategory.AnniversaryFree:
            case GachaData.GachaCategory.NormalFree:
            case GachaData.GachaCategory.MiniFree:
                break;
            default:
                // This call also builds m_gachaHistoryCache on first use, which the cache write
                // below needs. An id already in history is not written again, so the ring holds no
                // duplicates.
                if (GetRunGachaLocalHistory(gachaId)){ break;}
                // 履歴保存
                int index = ElestPrefs.GetInt("GACHA_HISTORY_LAST_INDEX");

                ElestPrefs.SetInt(
                    UIUtil.Format("GACHA_HISTORY_{0}", index),
                    gachaId);

                // メモリ内も更新
                m_gachaHistoryCache[index] = gachaId;

                // 履歴増加
                index++;
                // Wraps the pointer: after writing slot 9 the next write goes to slot 0.
                if (index >= GACHA_LOCAL_HISTORY_MAX) { index -= GACHA_LOCAL_HISTORY_MAX; }
                ElestPrefs.SetInt(
                    "GACHA_HISTORY_LAST_INDEX",
                    index);

                // Saves after both the slot and the pointer are set, so they are persisted
                // together.
                ElestPrefs.Save();
                break;
        }
    }

    /// <summary>
    /// 指定されたガチャプレイが最近プレイされているか端末ローカルデータから取得
    /// </summary>
    /// <param name="gachaId"></param>
    /// <returns></returns>
    public bool GetRunGachaLocalHistory(int gachaId)
    {
        // 不明なガチャは履歴に残せない
        if (!this.gachaLists.ContainsKey(gachaId))
        {
            return false;
        }

        // ダミー関連付けがあったら置き換え対象とみなして答える(エリア解放ガチャはダミーではないので例外)
        if (this.gachaLists[gachaId].LinkPositionId > 0 && this.gachaLists[gachaId].PriceType != 1)
        {
            gachaId = this.gachaLists[gachaId].LinkPositionId;
            if (!this.gachaLists.ContainsKey(gachaId)) return false;
        }

        // The is-test fails for null, so this branch runs only while the cache has not yet been
        // built.
        if (! (m_gachaHistoryCache is Dictionary<int, int>))
        {
            this.m_gachaHistoryCache = new Dictionary<int, int>();

            //履歴にあるかどうか
            bool hasHistory = false;

            // すべての履歴を列挙してみる
            for (int index = 0;
                index < GachaData.GACHA_LOCAL_HISTORY_MAX;
                index++)
            {
                int historyGachaId = ElestPrefs.GetInt(
                    UIUtil.Format("GACHA_HISTORY_{0}", index));

                // メモリ内キャッシュにも保存
                m_gachaHistoryCache[index] = historyGachaId;

                if (historyGachaId == gachaId) hasHistory = true;
            }

            return hasHistory;
        }
        else
        {
            if (this.m_gachaHistoryCache.ContainsValue(gachaId))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}

/// <summary>
/// One drawable or drawn asset. monsterId holds a monster id or, when assetCategory is WEAPON, a
/// weapon master id, as the weapon lookups here use it.
/// </summary>
public class GachaMonster
{
    public enum PICKUP_STATUS
    {
        /// <summary>
        /// Pickup state codes sent as integers: 0 off, 1 registered, 2 deleted.
        /// </summary>
        PICKUP_OFF      = 0,
        PICKUP_ON       = 1,        // ピックアップ登録
        PICKUO_DELETED  = 2,
    }

    public int monsterId;
    public AssetData.CATEGORY assetCategory = AssetData.CATEGORY.MONSTER;
    public bool isCollection;
    public bool ribbonFlg;
    public int ribbonId;
    public bool ribbonImg;
    public PICKUP_STATUS pickup;
    public GachaData.ResultType resultType;
    public int hitCount;
    public int addSouls;
    public int maxSoul;
    public bool feint;
    public bool isMaxLevel;
	public List<GachaSetAsset>		setAssetList;

	public class GachaSetAsset
	{
        /// <summary>
        /// アセットの分類(モンスター/武器/アイテム)
        /// </summary>
		public AssetData.CATEGORY		assetCategory;
		
		/// <summary>
		/// アセットID
		/// </summary>
		public int						assetId;

        /// <summary>
        /// Defaults to a MONSTER asset with id 0 until the fields are set.
        /// </summary>
        public GachaSetAsset()
		{
			assetId			= 0;
			assetCategory	= AssetData.CATEGORY.MONSTER;
		}
	}

    /// <summary>
    /// Reads rarity from monster or weapon master data by assetCategory. A missing master entry or
    /// another category yields 1.
    /// </summary>
    public int GetRarity()
    {
        if ( AssetData.CATEGORY.MONSTER == assetCategory )
        {
            var mMonster = masterDataManager.Instance.getMonsterMasterData(monsterId);
            if (mMonster != null)
            {
                return mMonster.Rare;
            }
        }
        else if( AssetData.CATEGORY.WEAPON == assetCategory )
        {
            var mWeapon = Singleton<WeaponManager>.Instance.GetWeaponMaster( monsterId );
			if( null != mWeapon )
			{
				return mWeapon.Rarity;
			}
        }
		return 1;
    }
}

/// <summary>
/// Adds showcase text, skill lines, movie and marquee data. The sort and filters in GachaData use
/// only the inherited id and category.
/// </summary>
public class GachaTopMonster : GachaMonster
{
    public int limitType;
    public int vsMonsterId;
    public string areaName;
    public string description;
    public string skillDescription1;
    public int    skillDescriptionColor1;
    public string skillDescription2;
    public int    skillDescriptionColor2;
    public string movieUrl;
    public MarqueeData marqueeData;

    public bool IsSeasonal;

}

/// <summary>
/// Event banner and ribbon data. Setters are private, so values are fixed by the constructor; the
/// default one gives empty strings, zeros and a null Information.
/// </summary>
public class GachaEventData
{
    public string gachaRibbon { get; private set; }
    public int startDateTime { get; private set; }
    public int endDateTime { get; private set; }
    public int informationId { get; private set; }
    public string itemBalloon { get; private set; }
    public string bannerPath { get; private set; }
    public string bannerUrlPath { get; private set; }
    public int slotIndex { get; private set; }
    public informationListItem Information { get; private set; }

    public GachaEventData()
    {
        this.gachaRibbon = string.Empty;
        this.startDateTime = 0;
        this.endDateTime = 0;
        this.informationId = 0;
        this.itemBalloon = string.Empty;
        this.bannerPath = string.Empty;
        this.bannerUrlPath = string.Empty;
        this.slotIndex = 0;
        this.Information = null;
    }

    public GachaEventData(string _gachaRibbon, int _startDateTime, int _endDateTime, int _informationId, string _bannerPath, string _bannerUrlPath, int _slotIndex, string _itemBalloon, informationListItem _info)
    {
        this.gachaRibbon = _gachaRibbon;
        this.startDateTime = _startDateTime;
        this.endDateTime = _endDateTime;
        this.informationId = _informationId;
        this.itemBalloon = _itemBalloon; 
        this.bannerPath = _bannerPath;
        this.bannerUrlPath = _bannerUrlPath;
        this.slotIndex = _slotIndex;
        this.Information = _info;
    }
}
/// <summary>
/// Exchange banner data. The parameterless constructor gives zeros and empty strings.
/// </summary>
public class GachaExchangeData
{
    public int      m_type{ get; set;  }
    public int      m_exchangeId{ get; set;  }
    public int      m_assetValue{ get; set;  }
    public string   m_assetbundlePath{ get; set;  }
    public string   m_accessPath{ get; set;  }
    public int      m_slotIndex{ get; set;  }
    public int      m_informationId{ get; set;  }

    public GachaExchangeData()
	{
        //要素の初期化
		this.m_type				= 0;
		this.m_exchangeId		= 0;
		this.m_assetValue		= 0;
		this.m_assetbundlePath	= string.Empty;
		this.m_accessPath		= string.Empty;
		this.m_slotIndex		= 0;
		this.m_informationId    = 0;
	}

    /// <summary>
    /// Missing top-level integers become 0. The path strings and slot index stay empty or 0 unless
    /// a nested "assetBundle" object is present.
    /// </summary>
    public GachaExchangeData(JSONObject json)
    {
        m_type = json.GetInt("type", 0);
        m_exchangeId = json.GetInt("exchangeId", 0);
        m_assetValue = json.GetInt("assetValue", 0);
		this.m_assetbundlePath	= string.Empty;
		this.m_accessPath		= string.Empty;
		this.m_slotIndex		= 0;
		this.m_informationId    = json.GetInt("informationId", 0);

        JSONObject assetBundle = json.GetJSONObject("assetBundle");
        if ( null != assetBundle )
        {
            m_assetbundlePath = assetBundle.GetString("assetbundlePath", string.Empty);
            m_accessPath = assetBundle.GetString("accessPath", string.Empty);
            m_slotIndex = assetBundle.GetInt("slotIndex", 0);
        }
    }
    
    
}

/// <summary>
/// ガチャ結果履歴
/// </summary>
public class GachaHistoryListItem
{
	/// <summary>
	/// Backing field for GachaThemeId, 0 until set.
	/// </summary>
	private int		gachaThemeId;			// ガチャサムネイルに利用するガチャ図鑑ID refs(dbGacha.MirilixGachaV2.GachaThema.ThemaId)
	
	/// <summary>
	/// ガチャサムネイルに利用するガチャ図鑑ID refs(dbGacha.MirilixGachaV2.GachaThema.ThemaId)
	/// </summary>
	public int GachaThemeId
	{
		get { return this.gachaThemeId; }
		set { this.gachaThemeId = value; }
	}

    public AssetData.CATEGORY AssetCategory { get; set; }

    public string GachaName { get; set; }

    private int masterId;
    public int MasterId
    {
        get { return this.masterId; }
        set { this.masterId = value; }
    }

    /// <summary>
    /// Looks up master data on every read. It gives the monster name or the weapon's FirstWpnName,
    /// or an empty string when there is no entry or the category is another one.
    /// </summary>
    public string ItemName
    {
        get
        {
            if (AssetCategory == AssetData.CATEGORY.MONSTER)
            {
                monsterMasterData MMD = masterDataManager.Instance.getMonsterMasterData(masterId);
                if (MMD != null)
                {
                    return MMD.MonsterName;
                }
            }
            else if (AssetCategory == AssetData.CATEGORY.WEAPON)
            {
                WeaponMasterCache mWeapon = Singleton<WeaponManager>.Instance.GetWeaponMaster(masterId);
                if (mWeapon != null)
                {
                    return mWeapon.FirstWpnName;
                }
            }
            return string.Empty;
        }
    }

    /// <summary>
    /// Also looked up on each read. The fallback here is 0, unlike GachaMonster.GetRarity, which
    /// returns 1.
    /// </summary>
    public int Rarity
    {
        get
        {
            if (AssetCategory == AssetData.CATEGORY.MONSTER)
            {
                monsterMasterData MMD = masterDataManager.Instance.getMonsterMasterData(masterId);
                if (MMD != null)
                {
                    return MMD.Rare;
                }
            }
            else if (AssetCategory == AssetData.CATEGORY.WEAPON)
            {
                WeaponMasterCache mWeapon = Singleton<WeaponManager>.Instance.GetWeaponMaster(masterId);
                if (mWeapon != null)
                {
                    return mWeapon.Rarity;
                }
            }
            return 0;
        }
    }

    private string gachaTime;
    public string GachaTime
    {
        get { return this.gachaTime; }
        set { this.gachaTime = value; }
    }

    public GachaHistoryListItem()
	{
		//要素の初期化
		this.gachaThemeId = 0;
        this.GachaName = string.Empty;
        this.masterId = 0;
        this.gachaTime = string.Empty;

        this.AssetCategory = AssetData.CATEGORY.MONSTER;
	}

    /// <summary>
    /// Because of the Conditional attribute, calls to this method compile only when
    /// MIRILIX_DEVELOP_BUILD is defined; otherwise they are removed along with their argument
    /// evaluation.
    /// </summary>
    [Conditional("MIRILIX_DEVELOP_BUILD")]
    public void DumpLog( int id )
    {
        
    }
}
//============================================================class====end
