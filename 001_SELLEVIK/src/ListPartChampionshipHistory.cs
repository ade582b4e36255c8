/*
 * Three list-row widgets for championship screens, each filled from the dictionary passed to
 * Initialize and each opening a modal from its tap handler. The battle-history row shows one past
 * match and opens the opponent's party detail. The league-heading row shows a block title and its
 * round icon, then opens that block's ranking. The ranking row draws one entry from whichever of
 * three record kinds it was given and exposes slide animations; when a slide was started with a
 * wait, its Update polls the Animation and reports the end to the parent
 * WidgetChampionshipRankingAnimation through StateAnimationEnd.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ListPartChampionshipHistory : UICommonWidget
{
	[SerializeField]
	private MonsterIconLight m_iconLight;

	[SerializeField]
	private UILabel m_UserNameLabel;

	[SerializeField]
	private UILabel m_TitleNameLabel;

	[SerializeField]
	private UILabel m_DateLabel;

	[SerializeField]
	private GameObject m_WinObj;

	[SerializeField]
	private GameObject m_LoseObj;

	[SerializeField]
	private UILabel m_CoinNumWin;

	[SerializeField]
	private UILabel m_CoinNumLose;

	[SerializeField]
	private UISprite m_TitleSprite;

	[SerializeField]
	private UITexture m_MonsterTitleTexture;

	[SerializeField]
	private UISprite ArenaClassSprite;

	[SerializeField]
	private UISprite m_FrameSprite;

	[SerializeField]
	private UITexture m_coin;

	/// <summary>
	/// Set only in Initialize; when "histInfo" is absent it stays null and no label is filled, so
	/// the row keeps its prefab look.
	/// </summary>
	private ChampionshipBattleHistory m_battleHist;

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		m_battleHist = UIUtil.GetData<ChampionshipBattleHistory>(data, "histInfo", null);
		if (m_battleHist == null)
		{
			return;
		}
		SetHistData();
	}

	private void SetHistData()
	{
		m_UserNameLabel.text = m_battleHist.m_targetName;
		m_iconLight.SetMonster(m_battleHist.m_targetMonsterId, false, m_battleHist.m_isArousal);
		UserTitle.SetupTitle(m_TitleNameLabel, m_TitleSprite, m_MonsterTitleTexture, m_battleHist.m_titleId);
		m_FrameSprite.spriteName = UserFrame.GetNameFrameSprite(m_battleHist.m_frameId);
		m_DateLabel.text = GlobalTime.GetLocalDateFromUnixTimestamp(m_battleHist.m_createUxTime).ToString("MM/dd HH:mm");
		// Only a result of exactly 1 counts as a win; 0, 2 or any other value shows the lose
		// layout.
		SetWinLoseObj((m_battleHist.m_result != 1) ? false : true);
		PvPUserClassInfo.SetupClassIcon(ArenaClassSprite, m_battleHist.m_targetArenaClassId);
		// Falls back to item 3 whenever m_CoinId is zero or negative, so the coin texture is
		// always set.
		int itemId = 3;
		if (m_battleHist.m_CoinId > 0)
		{
			itemId = m_battleHist.m_CoinId;
		}
		AssetManager.SetItemTexture(itemId, m_coin);
	}

	/// <summary>
	/// Shows exactly one of each win/lose pair. The win label gets an explicit "+" (AddPt 30 gives
	/// "+30"), while the lose label prints AddPt as it is, so any minus sign comes from the value
	/// itself (-20 gives "-20").
	/// </summary>
	private void SetWinLoseObj(bool _isWin)
	{
		UIUtil.SetActive(m_WinObj, _isWin);
		UIUtil.SetActive(m_LoseObj, !_isWin);
		UIUtil.SetActive(m_CoinNumWin.gameObject, _isWin);
		UIUtil.SetActive(m_CoinNumLose.gameObject, !_isWin);
		if (_isWin)
		{
			m_CoinNumWin.text = "+" + m_battleHist.AddPt;
		}
		else
		{
			m_CoinNumLose.text = m_battleHist.AddPt.ToString();
		}
	}

	public void OnPush()
	{
		// A null list and an empty list both lead to the error modal instead of the party popup.
		if (m_battleHist.MonsterList == null || m_battleHist.MonsterList.Count == 0)
		{
			Dictionary<string, object> dictionary = new Dictionary<string, object>();
			dictionary.Add("Title", UIManager.LocalizeTitleKey("ERROR_ENEMY_PARTY"));
			dictionary.Add("Message", UIManager.LocalizeKey("ERROR_ENEMY_PARTY"));
			Dictionary<string, object> data = dictionary;
			UIManager.ShowModal("ModalMessage", data);
		}
		else
		{
			Dictionary<string, object> dictionary = new Dictionary<string, object>();
			dictionary.Add("userId", m_battleHist.m_userId);
			dictionary.Add("MonsterDataList", m_battleHist.MonsterList);
			dictionary.Add("ArtifactDataList", m_battleHist.ArtifactList);
			dictionary.Add("WeaponDataList", m_battleHist.WeaponList);
			// RoundType is held as an int on the history record and is cast so the popup receives
			// the enum type.
			dictionary.Add("RoundType", (PvPInfomation.RoundType)m_battleHist.RoundType);
			dictionary.Add(PopupPartyDetail.KEY_ARTIFACT_CON, true);
			Dictionary<string, object> data2 = dictionary;
			UIManager.ShowModal("PopupPartyDetail", data2);
		}
	}
}
public class ListPartChampionshipMonthyLeague : UICommonWidget
{
	[SerializeField]
	private UILabel m_MainName;

	[SerializeField]
	private UILabel m_SubName;

	[SerializeField]
	private UILabel m_date;

	[SerializeField]
	private GameObject m_AttributeIconObj;

	[SerializeField]
	private UISprite m_AttributeSprite;

	[SerializeField]
	private GameObject m_WorldIconObj;

	[SerializeField]
	private UISprite m_ButtonSprite;

	/// <summary>
	/// Keeps SEMIFINALS unless Initialize finds "HeadingData", in which case the record's roundType
	/// replaces it.
	/// </summary>
	private PvPInfomation.RoundType m_RoundType = PvPInfomation.RoundType.SEMIFINALS;

	private ChampionshipRankingHeadingListData headingData = new ChampionshipRankingHeadingListData();

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		// The instance created at the field is replaced here, so headingData is whatever GetData
		// returns; labels and round icons are set only when that is non-null.
		headingData = UIUtil.GetData<ChampionshipRankingHeadingListData>(data, "HeadingData");
		if (headingData != null)
		{
			m_MainName.text = headingData.title;
			m_SubName.text = headingData.name;
			m_date.text = headingData.strdate;
			m_RoundType = (PvPInfomation.RoundType)headingData.roundType;
			SetRoundTypeData();
		}
	}

	private void SetRoundTypeData()
	{
		// SEMIFINALS shows the attribute icon, FINAL shows the world icon, and every other round
		// hides both.
		switch (m_RoundType)
		{
		case PvPInfomation.RoundType.SEMIFINALS:
			UIUtil.SetActive(m_AttributeIconObj, true);
			UIUtil.SetActive(m_WorldIconObj, false);
			// The attribute sprite is chosen only when the activation call returns true and
			// roundValue is below 99; for 99 or above the sprite stays active with its previous
			// image.
			if (UIUtil.SetActive(m_AttributeSprite, true) && headingData.roundValue < 99)
			{
				MonsterManager.SetAttributeSprite(headingData.roundValue, m_AttributeSprite);
			}
			break;
		case PvPInfomation.RoundType.FINAL:
			UIUtil.SetActive(m_AttributeIconObj, false);
			UIUtil.SetActive(m_WorldIconObj, true);
			break;
		default:
			UIUtil.SetActive(m_AttributeIconObj, false);
			UIUtil.SetActive(m_WorldIconObj, false);
			break;
		}
	}

	public void OnTapLeagueList()
	{
		Debug.Log("OnTapLeagueList");
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		// Passes roundType as the raw int, unlike the history row, which casts its round type to
		// the enum.
		dictionary.Add("league_type", headingData.roundType);
		dictionary.Add("LeagueName", headingData.name);
		dictionary.Add("segmentId", headingData.segmentId);
		UIManager.ShowModal("ModalChampionshipBlockRanking", dictionary);
	}
}
public class ListPartChampionshipRankng : UICommonWidget
{
	[SerializeField]
	private UISprite TopRankIcon;

	[SerializeField]
	private UILabel NickNameLabel;

	[SerializeField]
	private UILabel RankLabel;

	[SerializeField]
	private UILabel ScoreLabel;

	[SerializeField]
	private UILabel WeeklyScoreLabel;

	[SerializeField]
	private GameObject SelfRibbon;

	[SerializeField]
	private UISprite TabBackground;

	[SerializeField]
	private List<UITexture> MonsterIcons;

	[SerializeField]
	private List<UISprite> MonsterBorders;

	[SerializeField]
	private List<UISprite> MonsterAwakens;

	[SerializeField]
	private UISprite ClassIcon;

	[SerializeField]
	private GameObject DrumObj;

	[SerializeField]
	private GameObject wrapObj;

	[SerializeField]
	private UISprite PlayerNamePlate;

	[SerializeField]
	private UISprite PlayerTitleMain;

	[SerializeField]
	private UITexture PlayerTitleTexture;

	[SerializeField]
	private UILabel PlayerTitleLabel;

	[SerializeField]
	private GameObject TotalCoinTextObj;

	[SerializeField]
	private GameObject LeagueNumTextObj;

	[SerializeField]
	private GameObject LeagueLoseBgObj;

	[SerializeField]
	private UILabel LeagueLoseNum;

	[SerializeField]
	private UILabel LeagueTotalLabel;

	[SerializeField]
	private UILabel LeaguePtLabel;

	[SerializeField]
	private GameObject DiamondBgObj;

	/// <summary>
	/// At most one of these three records is drawn; Initialize picks the RankData one first, then
	/// OverallRankData, then SeedData.
	/// </summary>
	private ChampionshipRankingData RD;

	private RankingData AllRD;

	private ChampionshipSeedUserRankingData SeedData;

	private Animation m_animation;

	private WidgetChampionshipRankingAnimation m_parentWidget;

	private ModalChampionshipRanking m_parentWindow;

	private ModalChampionshipRankingALL m_parentWindowAll;

	/// <summary>
	/// Armed by SetSlidePosition; until then SetSlidePositionAnimation does nothing, and once set
	/// it stays set.
	/// </summary>
	private bool neeSlideAnimation;

	/// <summary>
	/// True only after a slide started with _needWait; Update then polls the Animation each frame.
	/// </summary>
	private bool m_checkAnimationPlaying;

	/// <summary>
	/// Changes both the tab sprite choice and the rank label format; read only when no parent key
	/// is present.
	/// </summary>
	private bool m_isTransition;

	/// <summary>
	/// -1 is the default when "league_type" is missing and selects the total-coin layout in
	/// LeagueObjectChange.
	/// </summary>
	private int m_league_type;

	private bool m_CutFlag;

	/// <summary>
	/// When the polled clip stops, the flag is cleared before the parent is told, so
	/// StateAnimationEnd is called once per waited slide; with no parent widget the flag still
	/// clears.
	/// </summary>
	private void Update()
	{
		if (!m_checkAnimationPlaying)
		{
			return;
		}
		if (!m_animation.isPlaying)
		{
			m_checkAnimationPlaying = false;
			if (m_parentWidget != null)
			{
				m_parentWidget.StateAnimationEnd();
			}
		}
	}

	/// <summary>
	/// Rows built from overall or seed records always report false here, even when their self
	/// ribbon is shown.
	/// </summary>
	public bool IsSelf()
	{
		if (RD == null)
		{
			return false;
		}
		return RD.self;
	}

	/// <summary>
	/// 0 without a RankData record, which SetupRank treats as out of range.
	/// </summary>
	public int GetRank()
	{
		if (RD != null)
		{
			return RD.rank;
		}
		return 0;
	}

	/// <summary>
	/// Moves the whole row, not wrapObj, down by one row height; with y -120 and height 120 it ends
	/// at -240, and repeated calls keep stepping down.
	/// </summary>
	public void SetPositionDownstairs()
	{
		float height = GetComponent<UIWidget>().height;
		float y = base.transform.localPosition.y;
		Util.SetLocalY(base.transform, y - height);
	}

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		m_league_type = UIUtil.GetData<int>(data, "league_type", -1);
		RD = (data.ContainsKey("RankData") ? ((ChampionshipRankingData)data["RankData"]) : null);
		AllRD = (data.ContainsKey("OverallRankData") ? ((RankingData)data["OverallRankData"]) : null);
		SeedData = UIUtil.GetData<ChampionshipSeedUserRankingData>(data, "SeedData");
		m_CutFlag = UIUtil.GetData<bool>(data, "CutFlag", false);
		// Parent keys are checked in this order and the first match wins; without any of them the
		// method logs and returns before m_animation is fetched or anything is drawn.
		if (data.ContainsKey("WidgetChampionshipRankingAnimation"))
		{
			m_parentWidget = (data["WidgetChampionshipRankingAnimation"] as WidgetChampionshipRankingAnimation);
		}
		else if (data.ContainsKey("ModalChampionshipRanking"))
		{
			m_parentWindow = (data["ModalChampionshipRanking"] as ModalChampionshipRanking);
		}
		else if (data.ContainsKey("ModalChampionshipRankingALL"))
		{
			m_parentWindowAll = (data["ModalChampionshipRankingALL"] as ModalChampionshipRankingALL);
		}
		else if (data.ContainsKey("IsTransition"))
		{
			m_isTransition = (bool)data["IsTransition"];
		}
		else
		{
			Debug.LogWarning("parent is null");
			return;
		}
		m_animation = GetComponent<Animation>();
		// Runs before the Build methods so the layout's active states are settled before texts and
		// sprites are written.
		LeagueObjectChange();
		if (RD != null)
		{
			BuildRanking();
		}
		else if (AllRD != null)
		{
			BuildRankingAll();
		}
		else if (SeedData != null)
		{
			BuildRankingSeed();
		}
	}

	/// <summary>
	/// Refresh path for a new RankData record: league type, cut flag, overall and seed data keep
	/// their Initialize values, and LeagueObjectChange is not rerun, so the lose-number and point
	/// labels keep their old text.
	/// </summary>
	protected override void OnUpdateData(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		RD = (data.ContainsKey("RankData") ? ((ChampionshipRankingData)data["RankData"]) : null);
		if (data.ContainsKey("WidgetChampionshipRankingAnimation"))
		{
			m_parentWidget = (data["WidgetChampionshipRankingAnimation"] as WidgetChampionshipRankingAnimation);
		}
		else if (data.ContainsKey("ModalChampionshipRanking"))
		{
			m_parentWindow = (data["ModalChampionshipRanking"] as ModalChampionshipRanking);
		}
		else
		{
			Debug.LogWarning("parent is null");
			return;
		}
		m_animation = GetComponent<Animation>();
		BuildRanking();
		base.OnUpdateData(data, cb);
	}

	private void BuildRankingAll()
	{
		// Overall rows put exval into the weekly-coin text, where ranked rows use weeklyValue.
		WeeklyScoreLabel.text = string.Format(UIManager.LocalizeKey("CHAMPIONSHIP_WEEKLY_COIN_NUM"), AllRD.exval);
		NickNameLabel.text = AllRD.nickName;
		PlayerNamePlate.spriteName = UserFrame.GetNameFrameSprite(AllRD.frameId);
		UserTitle.SetupTitle(PlayerTitleLabel, PlayerTitleMain, PlayerTitleTexture, AllRD.titleId);
		if (ScoreLabel != null)
		{
			string text = UIManager.LocalizeKey(AllRD.dispValue, "{0}");
			// The localized format for dispValue receives the score with group separators, so
			// 1234567 becomes "1,234,567" under a culture that uses commas.
			ScoreLabel.text = string.Format(text, string.Format("{0:n0}", AllRD.score));
		}
		SelfRibbon.SetActive(AllRD.self);
		if (DiamondBgObj != null)
		{
			// Only ranks above 3 hide the diamond background; rank 0 shows it.
			if (AllRD.rank > 3)
			{
				DiamondBgObj.SetActive(false);
			}
			else
			{
				DiamondBgObj.SetActive(true);
			}
		}
		// SetupRank runs afterwards and overwrites the tab sprite for every rank except 0; with
		// m_isTransition set, a rank-0 row keeps "Button_Square_Ranking00".
		if (!m_isTransition)
		{
			if (AllRD.self)
			{
				TabBackground.spriteName = "Button_Square_Ranking05";
			}
			else
			{
				TabBackground.spriteName = "Button_Square_Ranking04";
			}
		}
		else if (AllRD.self && AllRD.rank > 3)
		{
			TabBackground.spriteName = "Button_Square_Ranking04";
		}
		else
		{
			TabBackground.spriteName = "Button_Square_Ranking" + AllRD.rank.ToString("D2");
		}
		SetupRank(AllRD.rank, AllRD.self);
		if (AllRD.leaderMonsterId > 0)
		{
			// Every pass writes the same leader monster into slot 0, so the size of MonsterIcons
			// only sets how often that repeats. The border attribute stays 0 unless the leader is
			// awakened and its master data exists.
			for (int i = 0; i < MonsterIcons.Count; i++)
			{
				int attr = 0;
				monsterMasterData monsterMasterData = masterDataManager.Instance.getMonsterMasterData(AllRD.leaderMonsterId);
				if (AllRD.leaderMonsterAwaken && monsterMasterData != null)
				{
					attr = monsterMasterData.Attribute;
				}
				MonsterManager.SetMonsterBorderTexture(attr, MonsterBorders[0], MonsterAwakens[0], AllRD.leaderMonsterExUnlock);
				MonsterManager.SetMonsterIconTexture(AllRD.leaderMonsterId, MonsterIcons[0]);
			}
		}
		ClassIcon.gameObject.SetActive(false);
	}

	private void BuildRankingSeed()
	{
		// Seed rows show the previous win count in the point label; league types other than 1 and
		// 2 leave the total label unchanged.
		LeaguePtLabel.text = string.Format(UIManager.LocalizeKey("CHAMPIONSHIP_WIN_CREDIT"), SeedData.preWinCnt);
		NickNameLabel.text = SeedData.nickName;
		if (m_league_type == 1)
		{
			LeagueTotalLabel.text = UIManager.LocalizeKey("CHAMPIONSHIP_MONSTERLEAGUE_WIN");
		}
		else if (m_league_type == 2)
		{
			LeagueTotalLabel.text = UIManager.LocalizeKey("CHAMPIONSHIP_ATTRIBUTELEAGUE_WIN");
		}
		PlayerNamePlate.spriteName = UserFrame.GetNameFrameSprite(SeedData.frameId);
		UserTitle.SetupTitle(PlayerTitleLabel, PlayerTitleMain, PlayerTitleTexture, SeedData.titleId);
		if (ScoreLabel != null)
		{
			ScoreLabel.text = SeedData.point.ToString("n0");
		}
		// Seed records carry no self flag, so the row compares userId with the logged-in user.
		bool active = ((SeedData.userId == masterDataManager.Instance.userDataInfo.UserId) ? true : false);
		SelfRibbon.SetActive(active);
		if (DiamondBgObj != null)
		{
			if (SeedData.rank > 3)
			{
				DiamondBgObj.SetActive(false);
			}
			else
			{
				DiamondBgObj.SetActive(true);
			}
		}
		if (!m_isTransition)
		{
			if (active)
			{
				TabBackground.spriteName = "Button_Square_Ranking05";
			}
			else
			{
				TabBackground.spriteName = "Button_Square_Ranking04";
			}
		}
		else if (active && SeedData.rank > 3)
		{
			TabBackground.spriteName = "Button_Square_Ranking04";
		}
		else
		{
			// Initialize calls this method only when the RankData record is null, so the suffix
			// here is "03", and SetupRank replaces it for every rank but 0.
			string text = ((RD != null) ? RD.rank.ToString("D2") : "03");
			TabBackground.spriteName = "Button_Square_Ranking" + text;
		}
		SetupRank(SeedData.rank, active);
		if (SeedData.monsterIcon != null && SeedData.monsterIcon.MonsterID > 0)
		{
			for (int i = 0; i < MonsterIcons.Count; i++)
			{
				int attr = 0;
				monsterMasterData monsterMasterData = masterDataManager.Instance.getMonsterMasterData(SeedData.monsterIcon.MonsterID);
				if (SeedData.monsterIcon.Unlock && monsterMasterData != null)
				{
					attr = monsterMasterData.Attribute;
				}
				MonsterManager.SetMonsterBorderTexture(attr, MonsterBorders[0], MonsterAwakens[0], SeedData.monsterIcon.ExUnlock);
				MonsterManager.SetMonsterIconTexture(SeedData.monsterIcon.MonsterID, MonsterIcons[0]);
			}
		}
		ClassIcon.gameObject.SetActive(false);
	}

	private void LeagueObjectChange()
	{
		// Only the coin-text and league-text objects depend on the league type; the cut block
		// below decides the score, lose-number, tab and lose-background objects in every case.
		if (m_league_type == -1)
		{
			TotalCoinTextObj.SetActive(true);
			LeagueNumTextObj.SetActive(false);
			ScoreLabel.gameObject.SetActive(true);
			LeagueLoseNum.gameObject.SetActive(false);
			TabBackground.gameObject.SetActive(true);
			LeagueLoseBgObj.SetActive(false);
		}
		else
		{
			TotalCoinTextObj.SetActive(false);
			LeagueNumTextObj.SetActive(true);
		}
		if (m_CutFlag)
		{
			ScoreLabel.gameObject.SetActive(false);
			LeagueLoseNum.gameObject.SetActive(true);
			TabBackground.gameObject.SetActive(false);
			LeagueLoseBgObj.SetActive(true);
		}
		else
		{
			ScoreLabel.gameObject.SetActive(true);
			LeagueLoseNum.gameObject.SetActive(false);
			TabBackground.gameObject.SetActive(true);
			LeagueLoseBgObj.SetActive(false);
		}
		// Seed rows get no text here; BuildRankingSeed writes their point label itself.
		if (RD != null)
		{
			LeagueLoseNum.text = RD.score.ToString();
			LeaguePtLabel.text = RD.exval.ToString();
		}
		else if (AllRD != null)
		{
			LeagueLoseNum.text = AllRD.score.ToString();
			LeaguePtLabel.text = AllRD.exval.ToString();
		}
	}

	private void BuildRanking()
	{
		WeeklyScoreLabel.text = string.Format(UIManager.LocalizeKey("CHAMPIONSHIP_WEEKLY_COIN_NUM"), RD.weeklyValue);
		NickNameLabel.text = RD.nickName;
		PlayerNamePlate.spriteName = UserFrame.GetNameFrameSprite(RD.frameId);
		UserTitle.SetupTitle(PlayerTitleLabel, PlayerTitleMain, PlayerTitleTexture, RD.titleId);
		if (ScoreLabel != null)
		{
			string text = UIManager.LocalizeKey(RD.dispValue, "{0}");
			ScoreLabel.text = string.Format(text, string.Format("{0:n0}", RD.score));
		}
		SelfRibbon.SetActive(RD.self);
		if (DiamondBgObj != null)
		{
			if (RD.rank > 3)
			{
				DiamondBgObj.SetActive(false);
			}
			else
			{
				DiamondBgObj.SetActive(true);
			}
		}
		if (!m_isTransition)
		{
			if (RD.self)
			{
				TabBackground.spriteName = "Button_Square_Ranking05";
			}
			else
			{
				TabBackground.spriteName = "Button_Square_Ranking04";
			}
		}
		else if (RD.self && RD.rank > 3)
		{
			TabBackground.spriteName = "Button_Square_Ranking04";
		}
		else
		{
			TabBackground.spriteName = "Button_Square_Ranking" + RD.rank.ToString("D2");
		}
		SetupRank(RD.rank, RD.self);
		if (RD.monster != null)
		{
			// Same single-slot write as the overall row, except the RankData path checks only that
			// monster is non-null, not MonsterID.
			for (int i = 0; i < MonsterIcons.Count; i++)
			{
				int attr = 0;
				monsterMasterData monsterMasterData = masterDataManager.Instance.getMonsterMasterData(RD.monster.MonsterID);
				if (RD.monster.Unlock && monsterMasterData != null)
				{
					attr = monsterMasterData.Attribute;
				}
				MonsterManager.SetMonsterBorderTexture(attr, MonsterBorders[0], MonsterAwakens[0], RD.monster.ExUnlock);
				MonsterManager.SetMonsterIconTexture(RD.monster.MonsterID, MonsterIcons[0]);
			}
		}
		// Class id 0 hides the icon; any other id shows it and sets its sprite.
		if (RD.arenaClassId != 0)
		{
			ClassIcon.gameObject.SetActive(true);
			PvPUserClassInfo.SetupClassIcon(ClassIcon, RD.arenaClassId);
		}
		else
		{
			ClassIcon.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Ranks 1 to 3 get icon and tab sprites "Ranking_Icon_0N" and "Button_Square_Ranking0N" with
	/// the number label hidden. Rank 0 shows the out-of-range text and leaves the tab untouched.
	/// Any other rank, negatives included, gets tab 05 for self or 04 otherwise.
	/// </summary>
	public void SetupRank(int _rank, bool _isSelf = false)
	{
		if (_rank > 0 && _rank <= 3)
		{
			TopRankIcon.gameObject.SetActive(true);
			TopRankIcon.spriteName = "Ranking_Icon_0" + _rank;
			TabBackground.spriteName = "Button_Square_Ranking0" + _rank;
			RankLabel.gameObject.SetActive(false);
		}
		else if (_rank == 0)
		{
			RankLabel.gameObject.SetActive(true);
			TopRankIcon.gameObject.SetActive(false);
			string text = UIManager.LocalizeKey("RANKING_OUT_OF_RANGE");
			RankLabel.text = text;
		}
		else
		{
			if (_isSelf)
			{
				TabBackground.spriteName = "Button_Square_Ranking05";
			}
			else
			{
				TabBackground.spriteName = "Button_Square_Ranking04";
			}
			TopRankIcon.gameObject.SetActive(false);
			RankLabel.gameObject.SetActive(true);
			string text2 = UIManager.LocalizeKey("RANKING_UNIT");
			if (!m_isTransition)
			{
				RankLabel.text = _rank.ToString();
			}
			else
			{
				// Transition rows format the rank with separators inside the RANKING_UNIT text, so
				// 1500 becomes "1,500" in that phrase; other rows print the bare number.
				RankLabel.text = UIUtil.Format(text2, UIUtil.Format("{0:n0}", _rank));
			}
		}
	}

	public void PlayAnimationSlideOut(bool _needWait)
	{
		if (m_animation != null)
		{
			m_animation.Play("ChampionshipRankingListSlideOut");
			// With _needWait false no end is reported to the parent, and m_animation is null, so
			// nothing plays, when Initialize returned early.
			m_checkAnimationPlaying = _needWait;
		}
	}

	public void PlayAnimationSlideIn(bool _needWait)
	{
		if (m_animation != null)
		{
			m_animation.Play("ChampionshipRankingListSlideIn");
			m_checkAnimationPlaying = _needWait;
		}
	}

	/// <summary>
	/// Offsets only the inner wrapObj by one row height, up for upper (height 120 gives y 120) and
	/// down otherwise (-120), and arms SetSlidePositionAnimation.
	/// </summary>
	public void SetSlidePosition(bool _isUpper)
	{
		if (_isUpper)
		{
			float height = GetComponent<UIWidget>().height;
			Util.SetLocalY(wrapObj.transform, height);
		}
		else
		{
			float height2 = GetComponent<UIWidget>().height;
			Util.SetLocalY(wrapObj.transform, 0f - height2);
		}
		neeSlideAnimation = true;
	}

	public void SetSlidePositionAnimation(bool _isUpper)
	{
		if (!neeSlideAnimation)
		{
			return;
		}
		// Upper plays SlideDown and lower plays SlideUp, matching the side SetSlidePosition used;
		// this does not set the wait flag, so these ends are not reported.
		if (_isUpper)
		{
			if (m_animation != null)
			{
				m_animation.Play("ChampionshipRankingListSlideDown");
			}
		}
		else if (m_animation != null)
		{
			m_animation.Play("ChampionshipRankingListSlideUp");
		}
	}

	public void ResetSlidePosition()
	{
		// Resets only y; an x offset from SetOutRightSidePosition stays.
		Util.SetLocalY(wrapObj.transform, 0f);
	}

	public void SetOutRightSidePosition()
	{
		Util.SetLocalX(wrapObj.transform, 800f);
	}

	public void SetDrumObj(bool _active)
	{
		if (DrumObj != null)
		{
			DrumObj.SetActive(_active);
		}
	}

	public void PlaySlideOutSound()
	{
		GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_BATTLE_AREANA_BOX_OUT);
	}

	public void PlaySlideInSound()
	{
		GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_BATTLE_AREANA_BOX_IN);
	}

	public void OnTap()
	{
		// Rows inside an animation widget ignore taps; elsewhere the user id comes from the
		// records in the same order Initialize uses, and with no record nothing opens.
		if (!(m_parentWidget != null))
		{
			Dictionary<string, object> dictionary = new Dictionary<string, object>();
			if (RD != null)
			{
				dictionary.Add("userId", RD.userId);
			}
			else if (AllRD != null)
			{
				dictionary.Add("userId", AllRD.userId);
			}
			else
			{
				if (SeedData == null)
				{
					return;
				}
				dictionary.Add("userId", SeedData.userId);
			}
			UIManager.ShowModal("PopupUserProfile", dictionary);
		}
	}
}
