using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's shared data: the user's data objects the API replies fill, the master records with
/// their look-ups, and the settings the server sends at login. One instance, made on first use.
/// </summary>
public class masterDataManager
{
	//================================================================================
	// enums
	//================================================================================

	/// <summary>
	/// Effect type of an ability (the ability record's Type). 22 and 75 are the numbers the battle
	/// reads directly for piece generation and soul transfer.
	/// </summary>
	public enum AUTO_SKILL_EFFECT
	{
		AUTO_SKILL_EFFECT_STATUS_UP = 1,
		AUTO_SKILL_EFFECT_ATK_UP_ALL,
		AUTO_SKILL_EFFECT_KILLER,
		AUTO_SKILL_EFFECT_GUARD,
		AUTO_SKILL_EFFECT_TARGET_GUARD,
		AUTO_SKILL_EFFECT_DAMAGE_CUT,
		AUTO_SKILL_EFFECT_AUTO_RECOVER,
		AUTO_SKILL_EFFECT_AUTO_RECOVER_ALL,
		AUTO_SKILL_EFFECT_HP_DRAIN,
		AUTO_SKILL_EFFECT_DAMAGE_COUNTER,
		AUTO_SKILL_EFFECT_ATTACK_COUNTER,
		AUTO_SKILL_EFFECT_SKILL_COUNTER,
		AUTO_SKILL_EFFECT_RANDOM_SKILL_COUNTER,
		AUTO_SKILL_EFFECT_PARTY_COUNTER,
		AUTO_SKILL_EFFECT_LAST_SKILL,
		AUTO_SKILL_EFFECT_FIRST_ATTACK,
		AUTO_SKILL_EFFECT_SURPRISE_ATTACK,
		AUTO_SKILL_EFFECT_CONTINUOUS_ATTACK,
		AUTO_SKILL_EFFECT_ALL_ATTACK,
		AUTO_SKILL_EFFECT_COOPERATION_ATTACK,
		AUTO_SKILL_EFFECT_PIECE_REFRESH,
		AUTO_SKILL_EFFECT_PIECE_GENERATION = 22,
		AUTO_SKILL_EFFECT_PIECE_GUARD,
		AUTO_SKILL_EFFECT_PIECE_CALL,
		AUTO_SKILL_EFFECT_PIECE_ANTI_CALL,
		AUTO_SKILL_EFFECT_PIECE_NUM_BORDER_REFRESH,
		AUTO_SKILL_EFFECT_POISON_GENERATION,
		AUTO_SKILL_EFFECT_POISON_PROTECT,
		AUTO_SKILL_EFFECT_POISON_PROTECT_ADAPT_TO_ALLY,
		AUTO_SKILL_EFFECT_STATE_GUARD,
		AUTO_SKILL_EFFECT_STATE_GUARD_ALL,
		AUTO_SKILL_EFFECT_SILENT_GUARD,
		AUTO_SKILL_EFFECT_COUNTER_SEALED,
		AUTO_SKILL_EFFECT_SKILL_SEALED_COUNTER,
		AUTO_SKILL_EFFECT_DEAD_ABILITY_SEALED,
		AUTO_SKILL_EFFECT_DEAD_ALL_REVIVE,
		AUTO_SKILL_EFFECT_DEAD_ENEMY_ATK_WEAKENING,
		AUTO_SKILL_EFFECT_DEAD_ENEMY_DELAY,
		AUTO_SKILL_EFFECT_DEAD_PARTY_RECOVER,
		AUTO_SKILL_EFFECT_DEAD_REGENERATE_ALL,
		AUTO_SKILL_EFFECT_DEFENSE_ALL_ATTACK,
		AUTO_SKILL_EFFECT_DAMAGE_TRIGGER,
		AUTO_SKILL_EFFECT_DAMAGE_UP_COUNTER,
		AUTO_SKILL_EFFECT_DAMAGE_WEAK,
		AUTO_SKILL_EFFECT_OVER_DAMAGE_RECEIVE,
		AUTO_SKILL_EFFECT_ONCE_REVIVAL,
		AUTO_SKILL_EFFECT_IMMORTALITY,
		AUTO_SKILL_EFFECT_IMMORTALITY_TURN_REDUCTION,
		AUTO_SKILL_EFFECT_REINCARNATION,
		AUTO_SKILL_EFFECT_INHERITANCE,
		AUTO_SKILL_EFFECT_AURA,
		AUTO_SKILL_EFFECT_AURA_UP = 52,
		AUTO_SKILL_EFFECT_REVERSE_AURA,
		AUTO_SKILL_EFFECT_COMBO_ATK_UP,
		AUTO_SKILL_EFFECT_COMBO_BURST,
		AUTO_SKILL_EFFECT_COMBO_PLUS,
		AUTO_SKILL_EFFECT_COMBO_SKILL,
		AUTO_SKILL_EFFECT_BERSERK,
		AUTO_SKILL_EFFECT_BERSERK_TRUE,
		AUTO_SKILL_EFFECT_BRAVERY,
		AUTO_SKILL_EFFECT_CONCENTRATION,
		AUTO_SKILL_EFFECT_FERVOR,
		AUTO_SKILL_EFFECT_PATIENCE,
		AUTO_SKILL_EFFECT_PARRY,
		AUTO_SKILL_EFFECT_THREAT,
		AUTO_SKILL_EFFECT_TARGETED,
		AUTO_SKILL_EFFECT_TARGET_RANDOM,
		AUTO_SKILL_EFFECT_CHARM,
		AUTO_SKILL_EFFECT_TAMER,
		AUTO_SKILL_EFFECT_MAGIC_HAND,
		AUTO_SKILL_EFFECT_HOLY_GIFT,
		AUTO_SKILL_EFFECT_COMMON_DESTINY,
		AUTO_SKILL_EFFECT_SOUL_CHANGE,
		AUTO_SKILL_EFFECT_SOUL_TRANS = 75,
		AUTO_SKILL_EFFECT_SKILL_TRANS,
		AUTO_SKILL_EFFECT_SKILL_MASTER,
		AUTO_SKILL_EFFECT_SKILL_BOOST_UP,
		AUTO_SKILL_EFFECT_SKILL_EFFECT_VALUE_UP,
		AUTO_SKILL_EFFECT_SKILL_EFFECT_VALUE_UP_ALL,
		AUTO_SKILL_EFFECT_SKILL_EFFECT_VALUE_UP_GROUP,
		AUTO_SKILL_EFFECT_SKILL_PIECE_NUM_POINT_UP,
		AUTO_SKILL_EFFECT_SKILL_PIECE_NUM_RECOVER,
		AUTO_SKILL_EFFECT_SKILL_CHANGE_COLOR_CONVERSION_OPERATION,
		AUTO_SKILL_EFFECT_RECOVER_DIVIDE,
		AUTO_SKILL_EFFECT_RECOVER_MAX_HP_UP,
		AUTO_SKILL_EFFECT_RECOVER_MAX_HP_UP_ONESELF,
		AUTO_SKILL_EFFECT_RECOVER_STRENGTH,
		AUTO_SKILL_EFFECT_RECOVER_STRENGTH_SELF,
		AUTO_SKILL_EFFECT_METAMORPHOSE_RECOVER,
		AUTO_SKILL_EFFECT_ATTRIBUTE_COOPERATION,
		AUTO_SKILL_EFFECT_ATTRIBUTE_REGENERATE_ALL,
		AUTO_SKILL_EFFECT_MULTI_ATTRIBUTE_STATUS_UP,
		AUTO_SKILL_EFFECT_MULTI_ATTRIBUTE_STATUS_UP_ALL,
		AUTO_SKILL_EFFECT_BAD_CONDITION_PIECE_ATTACK,
		AUTO_SKILL_EFFECT_PARALYS_PIECE_MOVE,
		AUTO_SKILL_EFFECT_CHANGE_TRIBE,
		AUTO_SKILL_EFFECT_CORE_BREAKER,
		AUTO_SKILL_EFFECT_GENDER_DAMAGE_DISABLE,
		AUTO_SKILL_EFFECT_GENDER_KILLER,
		AUTO_SKILL_EFFECT_KILLER_DOWN_TARGET_GENDER_ALL,
		AUTO_SKILL_EFFECT_STATUS_UP_TARGET_GENDER_ALL,
		AUTO_SKILL_EFFECT_STATUS_UP_TARGET_GENDER_NUM,
		AUTO_SKILL_EFFECT_STATUS_UP_LEARN_ABILITY,
		AUTO_SKILL_EFFECT_STATUS_UP_LEARN_ABILITY_OVERLAP,
		AUTO_SKILL_EFFECT_POWUP_PARTY_MONSTER,
		AUTO_SKILL_EFFECT_POWUP_PARTY_TARGET_TRIBE,
		AUTO_SKILL_EFFECT_TARGET_MONSTER_STATUS_UP,
		AUTO_SKILL_EFFECT_TARGET_MONSTER_STATUS_UP_OVERLAP,
		AUTO_SKILL_EFFECT_TARGET_MONSTER_PARTY_STATUS_UP,
		AUTO_SKILL_EFFECT_TARGET_FEW_CHANGE_MANY_ATTRIBUTE,
		AUTO_SKILL_EFFECT_TARGET_HP_BELOW_ONCE_RECOVER,
		AUTO_SKILL_EFFECT_TARGET_HP_RANGE_DAMAGE_DISABLE,
		AUTO_SKILL_EFFECT_REVENGER,
		AUTO_SKILL_EFFECT_REVENGER_HP_RATIO_STATUS_ATK_UP,
		AUTO_SKILL_EFFECT_REVENGE_OF_WEAKNESS,
		AUTO_SKILL_EFFECT_LATENT_ENERGY,
		AUTO_SKILL_EFFECT_HARD_MODE,
		AUTO_SKILL_EFFECT_TIME_EXTENSION,
		AUTO_SKILL_EFFECT_TURN_END_OTHER_UNIT_SACRIFICE,
		AUTO_SKILL_EFFECT_TURN_END_PIECE_REFRESH_GENERATION,
		AUTO_SKILL_EFFECT_WEATHER_GOOD_SKILL_UP_BAD_SKILL_SEALED,
		AUTO_SKILL_EFFECT_WORLD_OF_FOG,
		AUTO_SKILL_EFFECT_WORLD_OF_PROSPERITY,
		AUTO_SKILL_EFFECT_WORLD_OF_PROTECT,
		AUTO_SKILL_EFFECT_WORLD_OF_REVENGE,
		AUTO_SKILL_EFFECT_WORLD_OF_STRIFE,
		// アリーナ専用
		AUTO_SKILL_EFFECT_ATK_UP_ALL_ARENA,
		AUTO_SKILL_EFFECT_STATUS_UP_ARENA,
		AUTO_SKILL_EFFECT_COMBO_WIN_ATTACK_UP_ALL_ARENA,
		AUTO_SKILL_EFFECT_COMBO_WIN_GUARD_UP_ALL_ARENA,
		AUTO_SKILL_EFFECT_NORMAL_ATTACK_GUARD_UP_ALL_ARENA,
		AUTO_SKILL_EFFECT_ENEMY_PARTY_SUPPORT_ATK_UP_ARENA,
	}

	/// <summary>
	/// Condition type of an ability (the ability record's ConditionType): which status it raises,
	/// or which core gem it reacts to.
	/// </summary>
	public enum ABILITY_CONDITION_TYPE
	{
		ABILITY_CONDITION_TYPE_HP = 1,
		ABILITY_CONDITION_TYPE_ATK,
		ABILITY_CONDITION_TYPE_HP_AND_ATK,
		ABILITY_CONDITION_TYPE_CORE_ATTACK,
		ABILITY_CONDITION_TYPE_CORE_BARRIER,
		ABILITY_CONDITION_TYPE_CORE_HEAL,
		ABILITY_CONDITION_TYPE_CORE_SILENT,
		ABILITY_CONDITION_TYPE_CORE_COLOR_SEALED,
		ABILITY_CONDITION_TYPE_CORE_COLOR_CHANGE,
		ABILITY_CONDITION_TYPE_CORE_ROCK,
		ABILITY_CONDITION_TYPE_CORE_ALL,
	}

	/// <summary>
	/// Attribute a skill targets; the same numbers as monsterMasterData.MONSTER_ATTRIBUTE, as a
	/// boss's attribute is cast to it.
	/// </summary>
	public enum SKILL_TARGET_ATTRIBUTE
	{
		SKILL_TARGET_ATTRIBUTE_FIRE = 1,
		SKILL_TARGET_ATTRIBUTE_WATER,
		SKILL_TARGET_ATTRIBUTE_THUNDER,
		SKILL_TARGET_ATTRIBUTE_LIGHT,
		SKILL_TARGET_ATTRIBUTE_DARK,
	}

	/// <summary>
	/// Action skill type (the skill record's Type): 1 attacks, 2 recovers.
	/// </summary>
	public enum SKILL_TYPE
	{
		DIRECT = 1,
		RECOVER = 2,
	}

	/// <summary>
	/// Stage weather; the index into the battle's weather effect and sound lists (0 is none).
	/// </summary>
	public enum WEATHER
	{
		NONE = 0,
		FIRE,
		WATER,
		TREE,
		LIGHT,
		DARK,
		POISON,
	}

	/// <summary>
	/// Floor type of a boss floor (battle floor list's FloorType): 3 boss, 4 awakened boss.
	/// </summary>
	public enum HABIT_TARGET
	{
		BOSS = 3,
		BOSS_PLUS = 4,
	}

	/// <summary>
	/// How a boss comes in (BossAppearEffectType); 0 is the plain entrance.
	/// </summary>
	public enum BOSS_APPEAR_EFFECT_TYPE
	{
		BOSS_APPEAR_EFFECT_TYPE_UNDER_GROUND = 1,
		RUST_GLOW = 2,
	}

	/// <summary>
	/// Constant numbers of the master data, by name (ConstantNumberTable's Name, the enum's name
	/// followed by the optional suffix of GetConstNumber).
	/// </summary>
	public enum CONST_ID
	{
		ARTIFACT_OPEN_LV_SLOT,
		ARTIFACT_GACHA_OPEN_LV,
		ARTIFACT_GACHA_COUNTDOWN_BORDER_MINUTE,
		FORCE_UNEQUIP_RETRY_LIMIT,
		WEAPON_SOUL_MAX,
	}

	/// <summary>
	/// Bits of the server's guild switch (ctrlGuildBf).
	/// </summary>
	public enum CTRL_GUILD
	{
		MAIN_UI = 1 << 0,
		BROTHER_APPLY = 1 << 1,
		LINE_APPLY = 1 << 2,
		PUSH_MULTI_CALL = 1 << 3,
		MULTI_RESULT_RECRUIT = 1 << 4,
		PVP_RESULT_RECRUIT = 1 << 5,
		CHAMP_BATTLE_RESULT_LIST = 1 << 6,
	}

	/// <summary>
	/// Bits of the server's weapon switch (ctrlWeaponBf).
	/// </summary>
	public enum CTRL_WEAPON
	{
		EQUIP = 1 << 0,
		FORCE_UNEQUIP = 1 << 1,
		DISP_EQUIPABLE_SOMEDAY = 1 << 2,
		MOVIE_PLAYER = 1 << 3,
	}

	/// <summary>
	/// Bits of the server's artifact switch (ctrlArtifactBf).
	/// </summary>
	public enum CTRL_ARTIFACT
	{
		GACHA = 1 << 0,
		DECK = 1 << 1,
		GACHA_BANNER_AUTO_DEL = 1 << 2,
	}

	/// <summary>
	/// Bits of the stage's setting (ctrlStageSettingBf, from the dungeon start reply).
	/// </summary>
	public enum CTRL_STAGE_SETTING
	{
		AUTO_START_OFF = 1 << 0,
	}

	/// <summary>
	/// Bits of the boss battle's setting (ctrlBossSettingBf, from the dungeon start reply).
	/// </summary>
	public enum CTRL_BOSS_BATTLE_SETTING
	{
		UNDER_GROUND_APPEAR = 1 << 0,
		BOSS_ONLY_CHANGE = 1 << 1,
	}

	/// <summary>
	/// Bits of the server's cloud backup switch (fcCloudBackupBf).
	/// </summary>
	public enum FC_CLOUD_BACKUP_BF
	{
		SHOW_PGSBTN_ANDROID_AT_TITLE = 1 << 0,
		ENABLE_AUTO_SIGNIN_ANDROID = 1 << 1,
		ENABLE_FIRST_AUTO_SIGNIN_ANDROID_BTAP = 1 << 2,
		ENABLE_FIRST_AUTO_SIGNIN_ANDROID_ATAP = 1 << 3,
	}

	/// <summary>
	/// Bits of the server's title flow switch (fcFlexibleBf).
	/// </summary>
	public enum FC_FLEXIBLE_BF
	{
		SKIP_PRELOADMAP_AT_TITLE = 1 << 0,
		DONTWAIT_PRELOADMAP_AT_TITLE = 1 << 1,
		SYNC_LOADALLSE_AT_TITLE = 1 << 2,
		SHOW_GREP_NEW_ICON_FOR_ROOKIE = 1 << 3,
		SKIP_LOGIN_REQUEST_ONCE = 1 << 4,
	}

	/// <summary>
	/// Bits of the server's crash report switch (fcSbReportBf).
	/// </summary>
	public enum FC_SB_REPORT_BF
	{
		OLD_ASSETPATH_RESULT = 1 << 0,
		ACHIEVE_SEND_ERROR = 1 << 1,
	}

	/// <summary>
	/// Kinds of network error reported (bits of reportNetErrorBf).
	/// </summary>
	public enum REPORT_NET_ERROR
	{
		SERVER_ERR = 1 << 0,
		CL_ERR = 1 << 1,
		SOCKET_ERR = 1 << 2,
		AB_DL_ERR = 1 << 3,
	}

	/// <summary>
	/// State of the footer's shop balloon; it stays hidden once the shop has been opened.
	/// </summary>
	public enum SHOP_BALLOON_STATE
	{
		HIDE = 1,
	}

	//================================================================================
	// instance
	//================================================================================

	private static masterDataManager s_instance = null;

	public static masterDataManager Instance
	{
		get
		{
			if (s_instance == null)
			{
				// The instance is kept before its data objects are made, so that a data object
				// reading the instance as it is made finds this one.
				s_instance = new masterDataManager();
				s_instance.CreateUserData();
			}
			return s_instance;
		}
	}

	/// <summary>
	/// True once the instance has been made; reading it makes none.
	/// </summary>
	public static bool isInstance
	{
		get { return s_instance != null; }
	}

	private masterDataManager()
	{
	}

	private void CreateUserData()
	{
		otherUserDataInfo = new userData();
		worldQuestData = new WorldQuestData();
		battleData = new BattleData();
		userEtcData = new UserEtcData();
		gachaData = new GachaData();
		missionData = new MissionData();
		userMonster = new UserMonster();
		userTemporary = new UserTemporary();
		shopData = new ShopData();
		socialData = new SocialData();
		userCompletionData = new EventCompletion();
		adventhintdata = new AdventHintData();
		tutorialData = new TutorialData();
		exchangeData = new ExchangeData();
		profileData = new ProfileData();
		userPresent = new UserPresent();
		manaWellBonusEvent = new ManaWellBonusEvent();
		forceStageInfo = new ForceStageInfo();
		recommendMM = new List<RecommendMM>();
	}

	/// <summary>
	/// Empties the master lists and the caches built from the master tables, so that they are read
	/// again from the tables loaded next. The user's data objects are kept.
	/// </summary>
	public void Init()
	{
		monsterMasterDataList.Clear();
		worldStageMasterDataList.Clear();
		worldStageMapMasterDataList.Clear();
		worldMasterDataList.Clear();
		worldAreaMasterDataList.Clear();
		m_abilityMasterDataList.Clear();
		m_actionSkillMasterDataList.Clear();
		m_evolutionMasterDataList.Clear();
		m_evolutionMaterialMasterDataList.Clear();
		m_worldStarMasterDataList.Clear();
		m_worldDungeonFloorMessageMasterDataList.Clear();
		m_localizeMessageMasterDataList.Clear();
		m_loginBonusMasterDataList.Clear();
		m_loginBonusRewardMasterDataList.Clear();
		m_marqueeMasterDataList.Clear();
	}

	//================================================================================
	// the user's data (filled by the API replies)
	//================================================================================

	/// <summary>The player's own data; null until the login reply sets it.</summary>
	public userData userDataInfo = null;
	/// <summary>Another player's data, last read for the profile window.</summary>
	public userData otherUserDataInfo;
	public WorldQuestData worldQuestData;
	public BattleData battleData;
	public UserEtcData userEtcData;
	public GachaData gachaData;
	public MissionData missionData;
	public UserMonster userMonster;
	public UserTemporary userTemporary;
	public ShopData shopData;
	public SocialData socialData;
	public EventCompletion userCompletionData;
	public AdventHintData adventhintdata;
	public TutorialData tutorialData;
	public ExchangeData exchangeData;
	public ProfileData profileData;
	public UserPresent userPresent;
	public ManaWellBonusEvent manaWellBonusEvent;
	public ForceStageInfo forceStageInfo;
	public List<RecommendMM> recommendMM;

	// null until a reply brings one
	public PresentInfoList presentInfoList = null;
	public RankingInfo rankingInfo = null;
	public PresentCampaign presentCampaign = null;
	public PresentCampaign arenaPresentCampaign = null;
	public MaterialDropInfo materialDropInfo = null;
	public WorldMinigachaInfo worldminigachaInfo = null;
	public SecretMerchantInfo secretMerchantInfo = null;
	public SecretGachaMerchantInfo secretGachaMerchantInfo = null;
	public SecretCrystalMerchantInfo secretCrystalMerchantInfo = null;
	public SecretCrystalMerchantInfo secretCrystalMerchantMonthlyInfo = null;
	public SecretCrystalMerchantInfo secretCrystalCampaignMerchantInfo = null;
	public SecretCrystalMerchantInfo secretCrystalFujiwaraMerchantInfo = null;
	public SecretCrystalMerchantInfo secretCrystalFujiwaraMerchantResumeInfo = null;
	public SecretCrystalMerchantInfo secretCrystalSolridorMerchantResumeInfo = null;
	public VipCardMerchantInfo vipCardMerchantInfo = null;

	/// <summary>
	/// True while the player's data is there (after login).
	/// </summary>
	public bool IsUserDataValid
	{
		get { return userDataInfo != null; }
	}

	public void clearSecretCrystalInfo()
	{
		secretCrystalMerchantInfo = null;
	}

	public void clearSecretCrystalCampaignInfo()
	{
		secretCrystalCampaignMerchantInfo = null;
	}

	public void clearSecretCrystalFujiwaraMerchantInfo()
	{
		secretCrystalFujiwaraMerchantInfo = null;
	}

	public void clearSecretCrystalFujiwaraMerchantResumeInfo()
	{
		secretCrystalFujiwaraMerchantResumeInfo = null;
	}

	public void clearVipCardMerchantInfo()
	{
		vipCardMerchantInfo = null;
	}

	/// <summary>
	/// True when the VIP card merchant is to pop up on the world map: a valid offer that the server
	/// marks for a forced popup, of a kind shown on the world map.
	/// </summary>
	public bool IsWorldMapForcePopup()
	{
		return vipCardMerchantInfo != null
			&& vipCardMerchantInfo.IsValid()
			&& vipCardMerchantInfo.IsForcePopup()
			&& vipCardMerchantInfo.IsWorldMapPopup();
	}

	/// <summary>
	/// Merges the asset bundle infos a reply carries into the user's cache: names already cached keep
	/// their entry; an empty cache is replaced by the given dictionary.
	/// </summary>
	public void UpdateAssetBundleInfo(Dictionary<string, AssetBundleVersionInfo> dictionary)
	{
		if (dictionary == null)
		{
			return;
		}
		if (userTemporary.m_oDictAssetBundleInfo != null && userTemporary.m_oDictAssetBundleInfo.Count > 0)
		{
			foreach (string key in dictionary.Keys)
			{
				if (!userTemporary.m_oDictAssetBundleInfo.ContainsKey(key))
				{
					userTemporary.m_oDictAssetBundleInfo.Add(key, dictionary[key]);
				}
			}
		}
		else
		{
			userTemporary.m_oDictAssetBundleInfo = dictionary;
		}
	}

	/// <summary>
	/// The product id of the shop item with the given shop asset id, or an empty string.
	/// </summary>
	public string getShopProductId(int shopAssetId)
	{
		if (shopData != null && shopData.ShopPurchaseItemList != null)
		{
			foreach (ShopStarPieceUserData item in shopData.ShopPurchaseItemList)
			{
				if (item != null && item.ShopAssetId == shopAssetId)
				{
					return item.ProductId;
				}
			}
		}
		return string.Empty;
	}

	/// <summary>
	/// The world event at the stage (the events the map shows), or null.
	/// </summary>
	public WorldEventInfo getWorldEventInfo(int worldStageId)
	{
		if (worldQuestData == null || worldQuestData.worldEventInfo == null)
		{
			return null;
		}
		foreach (WorldEventInfo info in worldQuestData.worldEventInfo.Values)
		{
			if (info != null && info.WorldStageId == worldStageId)
			{
				return info;
			}
		}
		return null;
	}

	/// <summary>
	/// The world event with the given event id, or null.
	/// </summary>
	public WorldEventInfo getWorldEventInfoByEventId(int worldEventId)
	{
		if (worldQuestData == null || worldQuestData.worldEventInfo == null)
		{
			return null;
		}
		foreach (WorldEventInfo info in worldQuestData.worldEventInfo.Values)
		{
			if (info != null && info.WorldEventId == worldEventId)
			{
				return info;
			}
		}
		return null;
	}

	/// <summary>
	/// The world event at the stage that has a banner image, or null.
	/// </summary>
	public WorldEventInfo getWorldEventInfoForBanner(int worldStageId)
	{
		if (worldQuestData == null || worldQuestData.worldEventInfo == null)
		{
			return null;
		}
		foreach (WorldEventInfo info in worldQuestData.worldEventInfo.Values)
		{
			if (info != null && info.WorldStageId == worldStageId && !string.IsNullOrEmpty(info.BannerFilePath))
			{
				return info;
			}
		}
		return null;
	}

	//================================================================================
	// server settings (set by the login reply)
	//================================================================================

	// 機能スイッチ
	public int ctrlGuildBf = 0;
	public int ctrlWeaponBf = 0;
	public int ctrlArtifactBf = 0;
	public int ctrlStageSettingBf = 0;
	public int ctrlBossSettingBf = 0;
	public int ctrlSmartBeatBf = 0;
	public int fcCloudBackupBf = 0;
	public int fcFlexibleBf = 0;
	public int fcSbReportBf = 0;
	public int reportNetErrorBf = 0;

	public bool isEnableGuild(CTRL_GUILD flag)
	{
		return (ctrlGuildBf & (int)flag) != 0;
	}

	public bool isEnableWeapon(CTRL_WEAPON flag)
	{
		return (ctrlWeaponBf & (int)flag) != 0;
	}

	public bool isEnableArtifact(CTRL_ARTIFACT flag)
	{
		return (ctrlArtifactBf & (int)flag) != 0;
	}

	public bool isEnableStageSetting(CTRL_STAGE_SETTING flag)
	{
		return (ctrlStageSettingBf & (int)flag) != 0;
	}

	public bool isEnableBossBattleSetting(CTRL_BOSS_BATTLE_SETTING flag)
	{
		return (ctrlBossSettingBf & (int)flag) != 0;
	}

	public bool isEnableCloudBackupBf(FC_CLOUD_BACKUP_BF flag)
	{
		return (fcCloudBackupBf & (int)flag) != 0;
	}

	public bool isEnableFlexibleBf(FC_FLEXIBLE_BF flag)
	{
		return (fcFlexibleBf & (int)flag) != 0;
	}

	public bool isEnableFastConfReport(FC_SB_REPORT_BF flag)
	{
		return (fcSbReportBf & (int)flag) != 0;
	}

	// 使用フラグ
	public bool useLuaFlg = false;
	public bool lobiUseFlg = false;
	public bool useAchievementFlg = false;
	public bool useCampaignCodeFlg = false;
	public bool useCreditFlg = false;
	public bool useLineMultiSystemFlg = false;
	public bool useManawellLocalPushFlg = false;
	public bool awsPushFlg = false;
	public bool eventSchedulePushFlg = false;
	public bool mailBkupFlg = false;
	public bool refundStaminaFlg = false;
	public bool missionAppearAbridgementFlg = false;
	public bool monsterTopPartyHintButtonFlg = false;
	public bool synergyMonsterWhereToFindFlg = false;
	public bool specialGachaOpenFlg = false;
	public bool specialGachaTransCancelFlg = false;
	public bool specialMovieGachaOpenFlg = false;
	public bool gachaEffect = false;
	public bool isEnableCloudBackup = false;
	public bool isNewBargainCanceler = false;
	public bool isUseRebirthListBtn = false;
	public bool enableShopUnderTab = false;
	public bool vipCardIntoRecommendTab = false;
	public bool needWorldPopInformation = false;
	public bool fastConfIsReleaseBundlesAtTitle = false;
	public bool IsShowInvite = false;
	public bool IsShowPayMana = false;
	public bool IsUseTopaz = false;
	public bool UseScreenShot = false;
	public bool IsEnableIgnoresMissionNewNotify = false;
	/// <summary>Friend invites are offered (the invite campaign is running).</summary>
	public bool friendInviteFlg = false;
	/// <summary>The tutorial gacha may be drawn again after sharing it.</summary>
	public bool twitterRetryGachaFlg = false;

	public bool isFriendInviteAvailable()
	{
		return friendInviteFlg;
	}

	public bool isTwitterRetryGachaAvailable()
	{
		return twitterRetryGachaFlg;
	}

	// 数値
	public int safeModeFlg = 0;
	public int alertMemory = 0;
	public int reportSystemInfo = 0;
	public int reviewRequest = 0;
	public int adventWiki = 0;
	public int awsPushRegistLimit = 0;
	public int arenaFreePassSaleClassId = 0;
	public int ARENA_TUTORIAL_START_PROGRESS = 0;
	public int CONFIRM_MULTI_BTN_RATE_TOP = 0;
	public int CONFIRM_MULTI_BTN_RATE_PUBLIC = 0;
	public int CONFIRM_MULTI_BTN_RATE_BROTHER = 0;
	public int CRYSTAL_RATE = 0;
	public int DROP_BOOSTER_MULTIPLIER = 0;
	public int EXP_BIG_RESULT = 0;
	public int eventFilterSoulThreshold = 0;
	public int forceStageDescentType = 0;
	public int maxDescentRare = 0;
	public int missionCmBalloonStageId = 0;
	public int remainingCmGachaCnt = 0;
	public int transSkillTutorialStageId = 0;
	public int tutorialGiantGachaId = 0;
	public int comebackGiantGachaId = 0;
	public int cm70GachaInfoId = 0;
	public int dreamInformationId = 0;
	public int troubleInformationId = 0;
	public int loginBonus = 0;
	public int myWeaponCacheLimit = 0;
	public int otherWeaponCacheLimit = 0;
	public int RepaymentStatus = 0;
	public float BATTLE_LOAD_WAIT_TIME = 0f;
	public float REBIRTH_ANIMATION_BGM_VOLUME = 1f;
	public float backgroundRefreshTimeout = 0f;
	public float gachaCloseDelaySec = 0f;
	public float infoCloseDelaySec = 0f;
	public float fastConfCloudSignOutDelaySec = 0f;
	public float arenaHpAbilityRatio = 1f;
	public Dictionary<int, float> arenaHpMagnificationDic = new Dictionary<int, float>();

	// URL・パス
	public string campaignSiteUrl = string.Empty;
	public string gpsDescSiteUrl = string.Empty;
	public string icloudDescSiteUrl = string.Empty;
	public string transferDescSiteUrl = string.Empty;
	public string inviteBannerImageUrl = string.Empty;
	public string inviteURL = string.Empty;
	public string invitedSiteUrl = string.Empty;
	public string missionWebviewPath = string.Empty;
	public string missionWebImageLocalPath = string.Empty;
	public string shirenBannerFilePath = string.Empty;
	public string shirenBannerAccessPath = string.Empty;
	public string confirmWindowName = "PopupQuestConfirm";

	// お知らせ
	/// <summary>Ids of the notices the world map forces open; an id is set to 0 once shown.</summary>
	public List<int> ForceInformation = new List<int>();
	/// <summary>Notices whose forced opening plays no effect.</summary>
	public int[] ForceNoEffectInfoIdList = new int[0];
	/// <summary>Display-once notices already opened in this run.</summary>
	public HashSet<int> WasOpenedOneTimeList = new HashSet<int>();
	/// <summary>Missions (key) whose new notice is dropped while the stage (value) is not cleared.</summary>
	public Dictionary<int, int> ignoresMissionNewNotify = new Dictionary<int, int>();
	/// <summary>The notice of the app update and its page.</summary>
	public int UpdateInfoId = 0;
	public string UpdateInfoUrl = string.Empty;
	public bool UpdateInfoIsNew = false;
	public float m_openNewsListTime = 0f;

	/// <summary>
	/// The forced notices still to open: listed, not yet shown, and new.
	/// </summary>
	public int ForceInformationCount
	{
		get { return CountForceInformation(false); }
	}

	/// <summary>
	/// The forced notices still to open that have a priority.
	/// </summary>
	public int ForceInformationPriorityCount
	{
		get { return CountForceInformation(true); }
	}

	private int CountForceInformation(bool priorityOnly)
	{
		int count = 0;
		foreach (int id in ForceInformation)
		{
			if (id <= 0)
			{
				continue;
			}
			informationListItem info = userEtcData.GetInformation(id);
			if (info == null || !info.IsNew)
			{
				continue;
			}
			if (priorityOnly && info.Priority <= 0)
			{
				continue;
			}
			++count;
		}
		return count;
	}

	public bool HasUpdateInfo
	{
		get { return UpdateInfoId > 0; }
	}

	/// <summary>
	/// The update notice in the notice list, or null.
	/// </summary>
	public informationListItem UpdateInfo
	{
		get
		{
			if (!HasUpdateInfo)
			{
				return null;
			}
			return userEtcData.GetInformation(UpdateInfoId);
		}
	}

	// その他
	public List<AssetData> RepaymentAssetList = new List<AssetData>();
	public int[] newShopItemList = new int[0];
	public SHOP_BALLOON_STATE shopBalloonState;
	public bool skipLoginRequestOnce = false;
	public bool minigachaUseCurrentPlace = false;
	public int shirenBannerLastIndex = 0;
	public int vipCardMerchantInfoViewStage = 0;
	public int BossAppearEffectType = 0;
	public bool BossOnlyChange = false;
	/// <summary>Tribe names by tribe value.</summary>
	public Dictionary<int, string> monsterTribeName = new Dictionary<int, string>();

	/// <summary>
	/// Now, in seconds of Unix time.
	/// </summary>
	public double NowTime
	{
		get { return UIUtil.GetDoubleUtcNowTime(); }
	}

	/// <summary>
	/// The constant number named after the id and the suffix (e.g. ARTIFACT_OPEN_LV_SLOT and "1");
	/// 0 when there is none.
	/// </summary>
	public int GetConstNumber(CONST_ID id, string suffix = "")
	{
		ConstantNumberTable.ConstantNumberData data = MasterDataAssets.GetConstantNumber(id.ToString() + suffix);
		if (data == null)
		{
			return 0;
		}
		return data.Value;
	}

	/// <summary>
	/// The localize key (search key) of the tip shown at game over: the first by priority of the
	/// tips for the stage (0: for any stage) and the attribute; empty when there is none.
	/// </summary>
	public string GetGameoverTipsData(int stageId, int attribute)
	{
		TipsTable table = DataAssetManager.Instance.GetTable("TipsTable") as TipsTable;
		if (table == null)
		{
			return string.Empty;
		}
		TipsTable.TipsData found = null;
		foreach (TipsTable.TipsData data in table.GetAllData)
		{
			if (data.WorldStageId == stageId && data.Attribute == attribute
				&& (found == null || data.Priority < found.Priority))
			{
				found = data;
			}
		}
		return found != null ? found.SearchKey : string.Empty;
	}

	/// <summary>
	/// The sprite name of the weather's icon: the icon of the attribute the weather favours (the
	/// weathers FIRE to DARK have the attributes' numbers); null for no weather and for poison, which
	/// favours none.
	/// </summary>
	public string getWeatherIconSpriteName(WEATHER weather)
	{
		if (weather < WEATHER.FIRE || weather > WEATHER.DARK)
		{
			return null;
		}
		return "MonsterAttribute_" + (int)weather;
	}

	//================================================================================
	// master data
	//================================================================================

	/// <summary>Monster master records by monster id (filled when the master tables are loaded).</summary>
	public Dictionary<int, monsterMasterData> monsterMasterDataList = new Dictionary<int, monsterMasterData>();
	/// <summary>Stage master records by stage id.</summary>
	public Dictionary<int, WorldStageMasterData> worldStageMasterDataList = new Dictionary<int, WorldStageMasterData>();
	public List<WorldStageMapMasterData> worldStageMapMasterDataList = new List<WorldStageMapMasterData>();
	public List<WorldMasterData> worldMasterDataList = new List<WorldMasterData>();
	public List<WorldAreaMasterData> worldAreaMasterDataList = new List<WorldAreaMasterData>();

	private Dictionary<int, abilityMasterData> m_abilityMasterDataList = new Dictionary<int, abilityMasterData>();
	private Dictionary<int, actionSkillMasterData> m_actionSkillMasterDataList = new Dictionary<int, actionSkillMasterData>();
	private List<evolutionMasterData> m_evolutionMasterDataList = new List<evolutionMasterData>();
	private Dictionary<int, evolutionMaterialMasterData> m_evolutionMaterialMasterDataList = new Dictionary<int, evolutionMaterialMasterData>();
	private List<WorldStarMasterData> m_worldStarMasterDataList = new List<WorldStarMasterData>();
	private Dictionary<int, WorldDungeonFloorMessageMasterData> m_worldDungeonFloorMessageMasterDataList = new Dictionary<int, WorldDungeonFloorMessageMasterData>();
	private List<LocalizeMessageMasterData> m_localizeMessageMasterDataList = new List<LocalizeMessageMasterData>();
	private List<LoginBonusMasterData> m_loginBonusMasterDataList = new List<LoginBonusMasterData>();
	private List<LoginBonusRewardMasterData> m_loginBonusRewardMasterDataList = new List<LoginBonusRewardMasterData>();
	private List<MarqueeMasterData> m_marqueeMasterDataList = new List<MarqueeMasterData>();

	// マスター登録（サーバーのマスターデータ）
	public void addAbilityMasterList(abilityMasterData data) { m_abilityMasterDataList[data.AbilityId] = data; }
	public void clearAbilityMasterList() { m_abilityMasterDataList.Clear(); }
	public void addActionSkillMasterList(actionSkillMasterData data) { m_actionSkillMasterDataList[data.SkillID] = data; }
	public void clearActionSkillMasterList() { m_actionSkillMasterDataList.Clear(); }
	public void addEvolutionMasterList(evolutionMasterData data) { m_evolutionMasterDataList.Add(data); }
	public void clearEvolutionMasterList() { m_evolutionMasterDataList.Clear(); }
	public void addEvolutionMaterialMasterList(evolutionMaterialMasterData data) { m_evolutionMaterialMasterDataList[data.MaterialCode] = data; }
	public void clearEvolutionMaterialMasterList() { m_evolutionMaterialMasterDataList.Clear(); }
	public void addWorldStarMasterList(WorldStarMasterData data) { m_worldStarMasterDataList.Add(data); }
	public void clearWorldStarMasterList() { m_worldStarMasterDataList.Clear(); }
	public void addWorldMasterList(WorldMasterData data) { worldMasterDataList.Add(data); }
	public void clearWorldMasterList() { worldMasterDataList.Clear(); }
	public void addWorldAreaMasterList(WorldAreaMasterData data) { worldAreaMasterDataList.Add(data); }
	public void clearWorldAreaMasterList() { worldAreaMasterDataList.Clear(); }
	public void addWorldStageMasterList(WorldStageMasterData data) { worldStageMasterDataList[data.WorldStageID] = data; }
	public void clearWorldStageMasterList() { worldStageMasterDataList.Clear(); }
	public void addWorldDungeonFloorMessageMasterList(WorldDungeonFloorMessageMasterData data) { m_worldDungeonFloorMessageMasterDataList[data.WorldDungeonFloorMessageId] = data; }
	public void clearWorldDungeonFloorMessageMasterList() { m_worldDungeonFloorMessageMasterDataList.Clear(); }
	public void addLocalizeMessageMasterList(LocalizeMessageMasterData data) { m_localizeMessageMasterDataList.Add(data); }
	public void addLoginBonusMasterList(LoginBonusMasterData data) { m_loginBonusMasterDataList.Add(data); }
	public void clearLoginBonusMasterList() { m_loginBonusMasterDataList.Clear(); }
	public void addLoginBonusRewardMasterList(LoginBonusRewardMasterData data) { m_loginBonusRewardMasterDataList.Add(data); }
	public void clearLoginBonusRewardMasterList() { m_loginBonusRewardMasterDataList.Clear(); }
	public void addMarqueeMasterList(MarqueeMasterData data) { m_marqueeMasterDataList.Add(data); }
	public void clearMarqueeMasterList() { m_marqueeMasterDataList.Clear(); }

	//--------------------------------------------------------------------------------
	// monsters
	//--------------------------------------------------------------------------------

	public monsterMasterData getMonsterMasterData(int monsterId)
	{
		monsterMasterData data;
		if (monsterMasterDataList.TryGetValue(monsterId, out data))
		{
			return data;
		}
		return null;
	}

	/// <summary>
	/// The monsters of the category, in order of evolution step.
	/// </summary>
	public List<monsterMasterData> getMonsterMasterDataListByMonsterCategoryId(int monsterCategoryId)
	{
		List<monsterMasterData> list = new List<monsterMasterData>();
		foreach (monsterMasterData data in monsterMasterDataList.Values)
		{
			if (data.MonsterCategoryId == monsterCategoryId)
			{
				list.Add(data);
			}
		}
		list.Sort((a, b) => a.EvolutionStep.CompareTo(b.EvolutionStep));
		return list;
	}

	/// <summary>
	/// The monster of the category at the evolution step, or null.
	/// </summary>
	public monsterMasterData getEvolutionMonsterMasterData(int monsterCategoryId, int evolutionStep)
	{
		foreach (monsterMasterData data in monsterMasterDataList.Values)
		{
			if (data.MonsterCategoryId == monsterCategoryId && data.EvolutionStep == evolutionStep)
			{
				return data;
			}
		}
		return null;
	}

	/// <summary>
	/// The highest evolution step of the category (0 when it has no monster).
	/// </summary>
	public int getMaxStepMonsterMasterData(int monsterCategoryId)
	{
		int maxStep = 0;
		foreach (monsterMasterData data in monsterMasterDataList.Values)
		{
			if (data.MonsterCategoryId == monsterCategoryId && data.EvolutionStep > maxStep)
			{
				maxStep = data.EvolutionStep;
			}
		}
		return maxStep;
	}

	/// <summary>
	/// The monster at the highest evolution step of the category; with excludeRebirth, the last form
	/// before the reborn one (a reborn form carries the stage of its rebirth, as
	/// monsterMasterData.LastEvolveMonsterExcludeRebirth reads it).
	/// </summary>
	public monsterMasterData getMaxStepMonsterMasterData(int monsterCategoryId, bool excludeRebirth)
	{
		List<monsterMasterData> list = getMonsterMasterDataListByMonsterCategoryId(monsterCategoryId);
		if (list.Count == 0)
		{
			return null;
		}
		int last = list.Count - 1;
		if (excludeRebirth && last > 0 && list[last].RebirthStageId > 0)
		{
			--last;
		}
		return list[last];
	}

	/// <summary>
	/// The monster that the material stands for, or null.
	/// </summary>
	public monsterMasterData getMaterialMonsterMasterData(int materialId)
	{
		foreach (monsterMasterData data in monsterMasterDataList.Values)
		{
			if (data.MaterialId == materialId)
			{
				return data;
			}
		}
		return null;
	}

	/// <summary>
	/// The monster that the stage lets be reborn, or null.
	/// </summary>
	public monsterMasterData getRebirthMonsterMasterDataFromStageId(int stageId)
	{
		foreach (monsterMasterData data in monsterMasterDataList.Values)
		{
			if (data.RebirthStageId > 0 && data.RebirthStageId == stageId)
			{
				return data;
			}
		}
		return null;
	}

	/// <summary>
	/// The monster that the chunk (monster piece) makes, or 0.
	/// </summary>
	public int monsterChunkIdToMonsterId(int monsterChunkId)
	{
		MonsterChunkTable.MonsterChunkData chunk = MasterDataAssets.GetMonsterChunkRecord(monsterChunkId);
		if (chunk == null)
		{
			return 0;
		}
		return chunk.MonsterId;
	}

	/// <summary>
	/// The most souls a monster can have.
	/// </summary>
	public int getSoulLimit(int monsterId)
	{
		return monsterMasterData.SOUL_RANGE_LV3;
	}

	/// <summary>
	/// HP the souls add to the monster: a tenth of its HP at its highest level at the soul limit,
	/// in proportion below it.
	/// </summary>
	public int getRiseHp(int souls, int monsterId)
	{
		monsterMasterData data = getMonsterMasterData(monsterId);
		if (data == null)
		{
			return 0;
		}
		return GetSoulRise(data.HpMax, souls, monsterId);
	}

	/// <summary>
	/// Attack the souls add to the monster, as getRiseHp does for HP.
	/// </summary>
	public int getRiseAttack(int souls, int monsterId)
	{
		monsterMasterData data = getMonsterMasterData(monsterId);
		if (data == null)
		{
			return 0;
		}
		return GetSoulRise(data.AttackMax, souls, monsterId);
	}

	private int GetSoulRise(int maxValue, int souls, int monsterId)
	{
		int limit = getSoulLimit(monsterId);
		int soul = Mathf.Clamp(souls, 0, limit);
		return (int)((long)maxValue * soul / (limit * 10L));
	}

	//--------------------------------------------------------------------------------
	// abilities and skills
	//--------------------------------------------------------------------------------

	public abilityMasterData getAbilityMasterData(int abilityId)
	{
		abilityMasterData data;
		if (m_abilityMasterDataList.TryGetValue(abilityId, out data))
		{
			return data;
		}
		AbilityTable.AbilityData record = MasterDataAssets.GetAbilityRecord(abilityId);
		if (record == null)
		{
			return null;
		}
		data = abilityMasterData.makeInstance(record);
		m_abilityMasterDataList[abilityId] = data;
		return data;
	}

	/// <summary>
	/// The soul ability the group gives at the number of souls, or null.
	/// </summary>
	public AbilityTable.AbilityData getSoulAbilityMasterData(int soulAbilityGroupId, int souls)
	{
		return MasterDataAssets.GetSoulAbilityRecord(soulAbilityGroupId, souls);
	}

	/// <summary>
	/// True when adding the souls brings a soul ability other than the one the old souls gave.
	/// </summary>
	public bool isAbilityUnlocked(int soulAbilityGroupId, int oldSouls, int addSouls)
	{
		return getUnlockedAbilityId(soulAbilityGroupId, oldSouls, addSouls) > 0;
	}

	/// <summary>
	/// The soul ability that adding the souls brings, or 0 when it stays the same.
	/// </summary>
	public int getUnlockedAbilityId(int soulAbilityGroupId, int oldSouls, int addSouls)
	{
		if (addSouls <= 0)
		{
			return 0;
		}
		AbilityTable.AbilityData before = getSoulAbilityMasterData(soulAbilityGroupId, oldSouls);
		AbilityTable.AbilityData after = getSoulAbilityMasterData(soulAbilityGroupId, oldSouls + addSouls);
		if (after == null || (before != null && before.AbilityId == after.AbilityId))
		{
			return 0;
		}
		return after.AbilityId;
	}

	/// <summary>
	/// The next soul ability growth step of the monster above the souls, or null at the last.
	/// </summary>
	public abilityGrowthMasterData getNextAbilityGrowthMasterData(int monsterId, int souls)
	{
		monsterMasterData monster = getMonsterMasterData(monsterId);
		if (monster == null)
		{
			return null;
		}
		AbilityGrowthTable.AbilityGrowthData record = MasterDataAssets.GetNextAbilityGrowthRecord(monster.SoulAbilityGroupId, souls);
		if (record == null)
		{
			return null;
		}
		return abilityGrowthMasterData.makeInstance(record);
	}

	/// <summary>
	/// True when the ability is the monster's secret ability.
	/// </summary>
	public bool IsSecretAbilityUnlocked(int monsterId, int abilityId)
	{
		monsterMasterData monster = getMonsterMasterData(monsterId);
		return monster != null && abilityId > 0 && monster.SecretAbilityId1 == abilityId;
	}

	public actionSkillMasterData getActionSkillMasterData(int actionSkillId)
	{
		actionSkillMasterData data;
		if (m_actionSkillMasterDataList.TryGetValue(actionSkillId, out data))
		{
			return data;
		}
		MonsterActionSkillTable.MonsterActionSkillData record = MasterDataAssets.GetMonsterActionSkillRecord(actionSkillId);
		if (record == null)
		{
			return null;
		}
		data = actionSkillMasterData.makeInstance(record);
		m_actionSkillMasterDataList[actionSkillId] = data;
		return data;
	}

	/// <summary>
	/// The ids of the action skills of the skill group.
	/// </summary>
	public List<int> getActionSkillIdGroupList(int skillGroupId)
	{
		List<int> list = new List<int>();
		MonsterActionSkillTable table = DataAssetManager.Instance.GetTable("MonsterActionSkillTable") as MonsterActionSkillTable;
		if (table == null)
		{
			return list;
		}
		foreach (MonsterActionSkillTable.MonsterActionSkillData data in table.GetAllData)
		{
			if (data.SkillGroupId == skillGroupId)
			{
				list.Add(data.MonsterActionSkillId);
			}
		}
		return list;
	}

	public evolutionMaterialMasterData getEvolutionMaterialMasterData(int materialCode)
	{
		evolutionMaterialMasterData data;
		if (m_evolutionMaterialMasterDataList.TryGetValue(materialCode, out data))
		{
			return data;
		}
		MaterialTable.MaterialData record = MasterDataAssets.GetEvolutionMaterialRecord(materialCode);
		if (record == null)
		{
			return null;
		}
		data = evolutionMaterialMasterData.makeInstance(record);
		m_evolutionMaterialMasterDataList[materialCode] = data;
		return data;
	}

	//--------------------------------------------------------------------------------
	// worlds and stages
	//--------------------------------------------------------------------------------

	public WorldMasterData getWorldMasterData(int worldId)
	{
		foreach (WorldMasterData data in worldMasterDataList)
		{
			if (data.WorldID == worldId)
			{
				return data;
			}
		}
		return null;
	}

	public WorldStageMasterData getWorldStageMasterData(int worldStageId)
	{
		WorldStageMasterData data;
		if (worldStageMasterDataList.TryGetValue(worldStageId, out data))
		{
			return data;
		}
		return null;
	}

	/// <summary>
	/// The stage whose boss is the monster, of the stage type and difficulty, or null.
	/// </summary>
	public WorldStageMasterData getWorldStageMasterDataFromBossId(int bossMonsterId, int stageType, int difficulty)
	{
		WorldStageTable.WorldStageData record = MasterDataAssets.GetStageIdFromBossIdAndTypeAndDifficulty(bossMonsterId, stageType, difficulty);
		if (record == null)
		{
			return null;
		}
		return getWorldStageMasterData(record.WorldStageId);
	}

	/// <summary>
	/// True when the stage has a lecture (a sample party of hint monsters).
	/// </summary>
	public bool hasLectureMonster(int worldStageId)
	{
		WorldLectureTable table = DataAssetManager.Instance.GetTable("WorldLectureTable") as WorldLectureTable;
		if (table == null)
		{
			return false;
		}
		foreach (WorldLectureTable.WorldLectureData data in table.GetAllData)
		{
			if (data.StageId == worldStageId && data.MonsterId1 > 0)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The ids of the messages of the dungeon floor, in id order.
	/// </summary>
	public int[] getWorldDungeonFloorMessageIdsByWorldDungeonFloorId(int worldDungeonFloorId)
	{
		List<int> ids = new List<int>();
		foreach (WorldDungeonFloorMessageMasterData data in m_worldDungeonFloorMessageMasterDataList.Values)
		{
			if (data.WorldDungeonFloorId == worldDungeonFloorId)
			{
				ids.Add(data.WorldDungeonFloorMessageId);
			}
		}
		ids.Sort();
		return ids.ToArray();
	}

	public WorldDungeonFloorMessageMasterData getWorldDungeonFloorMessageMasterData(int worldDungeonFloorMessageId)
	{
		WorldDungeonFloorMessageMasterData data;
		if (m_worldDungeonFloorMessageMasterDataList.TryGetValue(worldDungeonFloorMessageId, out data))
		{
			return data;
		}
		return null;
	}
}
