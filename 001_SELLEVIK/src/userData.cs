using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A player's data: the signed-in player's (masterDataManager.userDataInfo, from the user data
/// reply) or another's (a profile, a ranking or a battle partner). The profile extras (class,
/// records, guild, championship) come from AddExtraInfo; the stamina counts down on the client
/// between replies (UpdateOnClient).
/// </summary>
public class userData
{
	/// <summary>
	/// Parties in one party group (the total party index runs over all groups).
	/// </summary>
	public const int PARTY_NUM_BY_GRP = 5;

	/// <summary>
	/// The decks every player has, before the extra ones (AddDeckNum).
	/// </summary>
	public const int DEFAULT_DECK_NUM = 5;

	public int UserId { get; set; }
	public string UserCode { get; set; }
	public int Lv { get; set; }
	public string Name { get; set; }
	public string Description { get; set; }
	public int FrameId { get; set; }
	public int TitleId { get; set; }
	public int[] HoldingTitles { get; set; }
	public int[] HoldingTitlesCount { get; set; }
	public int StarPiece { get; set; }
	public int Stamina { get; set; }
	public int StaminaMax { get; set; }
	public int RecoverySec { get; set; }
	public int Exp { get; set; }
	public int Gamemoney { get; set; }
	public int FriendPoint { get; set; }
	public int UnitLimitMax { get; set; }
	public int FriendLimitMax { get; set; }
	public int PartyCostMax { get; set; }
	public int missionNum { get; set; }
	public Dictionary<int, int> ItemList { get; set; }
	public VipData Vip { get; set; }
	public UserArenaFreePassData UserArenaFreePass { get; set; }
	public JSONObject CustomParameters { get; set; }

	public int LeaderMonsterId { get; set; }
	public bool LeaderMonsterAwakend { get; set; }
	public bool LeaderMonsterExUnlock { get; set; }
	public int LeaderMonsterLevel { get; set; }
	public int LeaderMonsterSouls { get; set; }
	public long LeaderUserMonsterId { get; set; }

	public int AddDeckNum { get; set; }
	public int ArtifactSlotNum { get; set; }

	// プロフィール拡張情報（AddExtraInfo）
	public int ClassId { get; set; }
	public string ClassName { get; set; }
	public int MaxClassId { get; set; }
	public string MaxClassName { get; set; }
	public PvPInfomation.LeagueLevelType LeagueLevelType { get; private set; }
	public int StraightWinCount { get; set; }
	public int MaxStraightWinCount { get; set; }
	public int TotalWinCount { get; set; }
	public int TotalBattleCount { get; set; }
	public int ClearEventCount { get; set; }
	public int MaxClearEventCount { get; set; }
	public int[] ClearEventCountDetail { get; set; }
	public int TrophyCount { get; set; }
	public int MaxTrophyCount { get; set; }
	public int[] TrophyCountDetail { get; set; }
	public int ChallengeStarCount { get; set; }
	public int MaxChallengeStarCount { get; set; }
	public int[] ChallengeStarCountDetail { get; set; }
	public int SoulMaxCount { get; set; }
	public int MaxSoulMaxCount { get; set; }
	public int[] SoulMaxCountDetail { get; set; }
	public int SoloTowerClearCount { get; set; }
	public int SoloTowerMaxClearCount { get; set; }
	public bool CanChallengeChampionship { get; set; }
	public ChampionshipTopInfo.ChampionshipUserInfo ChampionshipInfo { get; private set; }
	public int GuildId { get; private set; }
	public string GuildName { get; private set; }
	public string GuildRoomId { get; private set; }
	public int GuildRole { get; private set; }

	/// <summary>
	/// Seconds until the stamina is full again (counted down on the client).
	/// </summary>
	public int TimeForRecovery { get; set; }

	private int m_zoneHighestRank = 0;
	private int m_zoneLowestRank = 0;
	private int[] m_partyGroupIconIds = new int[0];
	private float m_extraInfoTime = -1.0f;
	private float m_recoveryLeft = 0.0f;

	public userData()
	{
		UserCode = string.Empty;
		Name = string.Empty;
		Description = string.Empty;
		ClassName = string.Empty;
		MaxClassName = string.Empty;
		GuildName = string.Empty;
		GuildRoomId = string.Empty;
		HoldingTitles = new int[0];
		HoldingTitlesCount = new int[0];
		ItemList = new Dictionary<int, int>();
		Vip = new VipData();
		UserArenaFreePass = new UserArenaFreePassData();
	}

	/// <summary>
	/// Another player as a list or battle shows them: id, level, name, frame, title and leader
	/// monster (with its state bits, UserMonster.MSTATE_BF).
	/// </summary>
	public userData(int userId, int level, string name, int frameId, int titleId, int leaderMonsterId, int leaderMonsterStateBf) : this()
	{
		UserId = userId;
		Lv = level;
		Name = name;
		FrameId = frameId;
		TitleId = titleId;
		LeaderMonsterId = leaderMonsterId;
		LeaderMonsterAwakend = UserMonster.IsMState(leaderMonsterStateBf, UserMonster.MSTATE_BF.AWAKE);
		LeaderMonsterExUnlock = UserMonster.IsMState(leaderMonsterStateBf, UserMonster.MSTATE_BF.EXABI);
	}

	//------------------------------------------------------------------
	// parties
	//------------------------------------------------------------------

	/// <summary>
	/// The party group a total party index is in.
	/// </summary>
	public static int CalcPartyGrpIdxByTotalPartyIdx(int partyIdx)
	{
		return Mathf.Max(partyIdx, 0) / PARTY_NUM_BY_GRP;
	}

	/// <summary>
	/// A total party index as the index within its group.
	/// </summary>
	public static int ConvertTotalPartyIdxToByGrp(int partyIdx)
	{
		return Mathf.Max(partyIdx, 0) % PARTY_NUM_BY_GRP;
	}

	public static bool IsSamePartyGroup(int fromPartyIdx, int toPartyIdx)
	{
		return CalcPartyGrpIdxByTotalPartyIdx(fromPartyIdx) == CalcPartyGrpIdxByTotalPartyIdx(toPartyIdx);
	}

	/// <summary>
	/// An index within the current party group as a total party index.
	/// </summary>
	public int ConvertPartyIdxByGrpToTotal(int partyGrpIdx)
	{
		return CurrentPartyGroupIdx * PARTY_NUM_BY_GRP + partyGrpIdx;
	}

	/// <summary>
	/// All the decks the player has.
	/// </summary>
	public int DeckNumMax
	{
		get { return DEFAULT_DECK_NUM + AddDeckNum; }
	}

	/// <summary>
	/// The group of the party last used.
	/// </summary>
	public int CurrentPartyGroupIdx
	{
		get { return CalcPartyGrpIdxByTotalPartyIdx(DataAgent.Instance.LastUsedParty); }
	}

	/// <summary>
	/// The decks in the current party group.
	/// </summary>
	public int CurrentDeckNumByGrp
	{
		get { return Mathf.Clamp(DeckNumMax - CurrentPartyGroupIdx * PARTY_NUM_BY_GRP, 0, PARTY_NUM_BY_GRP); }
	}

	/// <summary>
	/// The icon the player chose for the current party group (0: none, the default shows).
	/// </summary>
	public int CurrentPartyGroupIconId
	{
		get
		{
			int group = CurrentPartyGroupIdx;
			return group < m_partyGroupIconIds.Length ? m_partyGroupIconIds[group] : 0;
		}
	}

	//------------------------------------------------------------------
	// items and money
	//------------------------------------------------------------------

	public int GetItemCount(int itemId)
	{
		int count;
		return ItemList.TryGetValue(itemId, out count) ? count : 0;
	}

	public void AddItem(int itemId, int count)
	{
		ItemList[itemId] = GetItemCount(itemId) + count;
	}

	public bool DoesItemExist(int itemId)
	{
		return GetItemCount(itemId) > 0;
	}

	/// <summary>
	/// The money the player holds, as the server counts it (never below zero).
	/// </summary>
	public int RealGamemoney
	{
		get { return Mathf.Max(Gamemoney, 0); }
	}

	/// <summary>
	/// The material drop rate with the VIP card's drop bonus (percent).
	/// </summary>
	public float MaterialBonusRatio
	{
		get { return Vip != null && Vip.IsValid ? 1.0f + Vip.Drop / 100.0f : 1.0f; }
	}

	//------------------------------------------------------------------
	// experience
	//------------------------------------------------------------------

	/// <summary>
	/// The total experience the current level was reached at.
	/// </summary>
	public int LevelExp
	{
		get { return CalcUser.CalcExp(Lv); }
	}

	/// <summary>
	/// The total experience the next level is reached at.
	/// </summary>
	public int NextExp
	{
		get { return CalcUser.CalcExp(Lv + 1); }
	}

	/// <summary>
	/// Experience gained within the current level.
	/// </summary>
	public int NowExp
	{
		get { return Exp - LevelExp; }
	}

	/// <summary>
	/// Experience the current level takes to the next.
	/// </summary>
	public int ExpForNextLevel
	{
		get { return NextExp - LevelExp; }
	}

	//------------------------------------------------------------------
	// stamina
	//------------------------------------------------------------------

	/// <summary>
	/// Starts the count to full stamina from the reply's RecoverySec (none when full).
	/// </summary>
	public void FixTimeForStaminaRecovery()
	{
		TimeForRecovery = Stamina >= StaminaMax ? 0 : Mathf.Max(RecoverySec, 0);
		m_recoveryLeft = TimeForRecovery;
	}

	/// <summary>
	/// Counts the time to full stamina down; the stamina is full once it has run out.
	/// </summary>
	public void UpdateOnClient(float deltaTime)
	{
		if (TimeForRecovery <= 0)
		{
			return;
		}
		m_recoveryLeft -= deltaTime;
		TimeForRecovery = Mathf.Max(Mathf.CeilToInt(m_recoveryLeft), 0);
		if (TimeForRecovery == 0 && Stamina < StaminaMax)
		{
			Stamina = StaminaMax;
		}
	}

	/// <summary>
	/// Sets the device notice for when the stamina is full again.
	/// </summary>
	public void SetLocalPush()
	{
		APIAgent.Instance.LocalPushForStaminaRecovery(TimeForRecovery);
	}

	/// <summary>
	/// The stamina as "now/max".
	/// </summary>
	public string StaminaRecovery
	{
		get { return Stamina + "/" + StaminaMax; }
	}

	/// <summary>
	/// The time to full stamina as a clock.
	/// </summary>
	public string TimeForRecoveryRestText
	{
		get { return UIUtil.GetTimeStringDigital(TimeForRecovery); }
	}

	/// <summary>
	/// The time to full stamina as a message ("全回復まで…").
	/// </summary>
	public string TimeForRecoveryRestMessage
	{
		get { return UIUtil.Format(UIManager.LocalizeKey("LIFE_FULL_RECOVERY_TIME", "全回復まで {0}"), UIUtil.GetTimeString(TimeForRecovery, true)); }
	}

	//------------------------------------------------------------------
	// profile extras
	//------------------------------------------------------------------

	/// <summary>
	/// Reads the player's profile extras (class, records, guild, championship, PvP zone ranks)
	/// from a profile reply; with notify, a copy of the signed-in player's own data passes them on
	/// to masterDataManager.userDataInfo.
	/// </summary>
	public void AddExtraInfo(JSONObject json, bool notify)
	{
		if (json == null || json.type != JSONObject.Type.OBJECT)
		{
			return;
		}
		ClassId = json.GetInt("classId", ClassId);
		ClassName = json.GetString("className", ClassName);
		MaxClassId = json.GetInt("maxClassId", MaxClassId);
		MaxClassName = json.GetString("maxClassName", MaxClassName);
		LeagueLevelType = (PvPInfomation.LeagueLevelType)json.GetInt("leagueLevelType", (int)LeagueLevelType);
		StraightWinCount = json.GetInt("straightWinCount", StraightWinCount);
		MaxStraightWinCount = json.GetInt("maxStraightWinCount", MaxStraightWinCount);
		TotalWinCount = json.GetInt("totalWinCount", TotalWinCount);
		TotalBattleCount = json.GetInt("totalBattleCount", TotalBattleCount);
		ClearEventCount = json.GetInt("clearEventCount", ClearEventCount);
		MaxClearEventCount = json.GetInt("maxClearEventCount", MaxClearEventCount);
		ClearEventCountDetail = IntArray(json, "clearEventCountDetail", ClearEventCountDetail);
		TrophyCount = json.GetInt("trophyCount", TrophyCount);
		MaxTrophyCount = json.GetInt("maxTrophyCount", MaxTrophyCount);
		TrophyCountDetail = IntArray(json, "trophyCountDetail", TrophyCountDetail);
		ChallengeStarCount = json.GetInt("challengeStarCount", ChallengeStarCount);
		MaxChallengeStarCount = json.GetInt("maxChallengeStarCount", MaxChallengeStarCount);
		ChallengeStarCountDetail = IntArray(json, "challengeStarCountDetail", ChallengeStarCountDetail);
		SoulMaxCount = json.GetInt("soulMaxCount", SoulMaxCount);
		MaxSoulMaxCount = json.GetInt("maxSoulMaxCount", MaxSoulMaxCount);
		SoulMaxCountDetail = IntArray(json, "soulMaxCountDetail", SoulMaxCountDetail);
		SoloTowerClearCount = json.GetInt("soloTowerClearCount", SoloTowerClearCount);
		SoloTowerMaxClearCount = json.GetInt("soloTowerMaxClearCount", SoloTowerMaxClearCount);
		CanChallengeChampionship = json.GetInt("canChallengeChampionship", CanChallengeChampionship ? 1 : 0) != 0;
		m_zoneHighestRank = json.GetInt("zoneHighestRank", m_zoneHighestRank);
		m_zoneLowestRank = json.GetInt("zoneLowestRank", m_zoneLowestRank);
		m_partyGroupIconIds = IntArray(json, "partyGroupIconIds", m_partyGroupIconIds);
		if (json.HasField("championshipData"))
		{
			ChampionshipInfo = new ChampionshipTopInfo.ChampionshipUserInfo(json);
		}
		JSONObject guild = json.GetJSONObject("guild");
		if (guild != null && guild.type == JSONObject.Type.OBJECT)
		{
			GuildId = guild.GetInt("guildId");
			GuildName = guild.GetString("name");
			GuildRoomId = guild.GetString("roomId");
			GuildRole = guild.GetInt("role");
		}
		AddTitleInfo(json);
		m_extraInfoTime = Time.realtimeSinceStartup;
		userData own = masterDataManager.Instance.userDataInfo;
		if (notify && own != null && own != this && own.UserId == UserId)
		{
			own.CopyExtrasFromOther(this);
		}
	}

	/// <summary>
	/// Reads the titles the player holds (and how many of each) from a reply.
	/// </summary>
	public void AddTitleInfo(JSONObject json)
	{
		if (json == null)
		{
			return;
		}
		HoldingTitles = IntArray(json, "holdingTitles", HoldingTitles);
		HoldingTitlesCount = IntArray(json, "holdingTitlesCount", HoldingTitlesCount);
	}

	/// <summary>
	/// Forgets the profile extras, so the next profile view asks for them again.
	/// </summary>
	public void ResetExtraInfo()
	{
		m_extraInfoTime = -1.0f;
	}

	/// <summary>
	/// Seconds since the profile extras were read (a very large number when they were not).
	/// </summary>
	public int ExtraInfoTimeSinceUpdate
	{
		get { return m_extraInfoTime < 0.0f ? int.MaxValue : (int)(Time.realtimeSinceStartup - m_extraInfoTime); }
	}

	/// <summary>
	/// Takes the profile extras of another copy of the player's data.
	/// </summary>
	public void CopyExtrasFromOther(userData from)
	{
		if (from == null)
		{
			return;
		}
		ClassId = from.ClassId;
		ClassName = from.ClassName;
		MaxClassId = from.MaxClassId;
		MaxClassName = from.MaxClassName;
		LeagueLevelType = from.LeagueLevelType;
		StraightWinCount = from.StraightWinCount;
		MaxStraightWinCount = from.MaxStraightWinCount;
		TotalWinCount = from.TotalWinCount;
		TotalBattleCount = from.TotalBattleCount;
		ClearEventCount = from.ClearEventCount;
		MaxClearEventCount = from.MaxClearEventCount;
		ClearEventCountDetail = from.ClearEventCountDetail;
		TrophyCount = from.TrophyCount;
		MaxTrophyCount = from.MaxTrophyCount;
		TrophyCountDetail = from.TrophyCountDetail;
		ChallengeStarCount = from.ChallengeStarCount;
		MaxChallengeStarCount = from.MaxChallengeStarCount;
		ChallengeStarCountDetail = from.ChallengeStarCountDetail;
		SoulMaxCount = from.SoulMaxCount;
		MaxSoulMaxCount = from.MaxSoulMaxCount;
		SoulMaxCountDetail = from.SoulMaxCountDetail;
		SoloTowerClearCount = from.SoloTowerClearCount;
		SoloTowerMaxClearCount = from.SoloTowerMaxClearCount;
		CanChallengeChampionship = from.CanChallengeChampionship;
		ChampionshipInfo = from.ChampionshipInfo;
		GuildId = from.GuildId;
		GuildName = from.GuildName;
		GuildRoomId = from.GuildRoomId;
		GuildRole = from.GuildRole;
		HoldingTitles = from.HoldingTitles;
		HoldingTitlesCount = from.HoldingTitlesCount;
		m_zoneHighestRank = from.m_zoneHighestRank;
		m_zoneLowestRank = from.m_zoneLowestRank;
		m_partyGroupIconIds = from.m_partyGroupIconIds;
		m_extraInfoTime = from.m_extraInfoTime;
	}

	public bool IsInGuild
	{
		get { return GuildId > 0; }
	}

	/// <summary>
	/// The best rank of the player's PvP zone (0: none).
	/// </summary>
	public int GetHighestRankInCurrentZone()
	{
		return m_zoneHighestRank;
	}

	/// <summary>
	/// The lowest rank of the player's PvP zone (0: none).
	/// </summary>
	public int GetLowestRankInCurrentZone()
	{
		return m_zoneLowestRank;
	}

	//------------------------------------------------------------------
	// debugging
	//------------------------------------------------------------------

	/// <summary>
	/// What the player gained since the older copy: level, experience, money, crystals, stamina
	/// and friend points as differences.
	/// </summary>
	public userData GetDiff(userData old)
	{
		userData diff = new userData();
		diff.UserId = UserId;
		diff.Lv = Lv - old.Lv;
		diff.Exp = Exp - old.Exp;
		diff.Gamemoney = Gamemoney - old.Gamemoney;
		diff.StarPiece = StarPiece - old.StarPiece;
		diff.Stamina = Stamina - old.Stamina;
		diff.StaminaMax = StaminaMax - old.StaminaMax;
		diff.FriendPoint = FriendPoint - old.FriendPoint;
		return diff;
	}

	public void DumpLog()
	{
		Debug.Log("userData id:" + UserId + " code:" + UserCode + " name:" + Name + " lv:" + Lv + " exp:" + Exp
			+ " money:" + Gamemoney + " crystal:" + StarPiece + " stamina:" + Stamina + "/" + StaminaMax);
	}

	private static int[] IntArray(JSONObject json, string key, int[] fallback)
	{
		return json.HasField(key) ? json.GetIntArray(key) : fallback;
	}
}
