/*
 * Drives the championship top sub-screen by picking one of three panels (default, result or
 * nothing) from the schedule, match status and top info, then filling that panel's labels,
 * textures, decorations and ranking rows. Setup runs on initialize and before enter. Update runs
 * it again whenever the parent screen's DisplayInfo carries a different ServerTime, so the panels
 * follow newer server data. The item-get widget loads after entering. The ranking and profile taps
 * share the parent's IsButtonPressed flag, which is set before a modal opens and cleared in its
 * close callback, so further taps are ignored while it is open.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

// トップ画面
public class ChampionshipSubScreenTop : ChampionshipSubScreenBase
{
	public override ScreenChampionship.SubScreen SubScreen
	{
		get
		{
			return ScreenChampionship.SubScreen.TOP;
		}
	}

    /// <summary>
    /// Widgets under DefaultParent, shown when CurrentStatus is DEFAULT.
    /// </summary>
    [HeaderAttribute("For Default")]

    [SerializeField]
    private GameObject DefaultParent;

    /// <summary>
    /// Indexed by the integer value of today's RoundType: only the entry at that index is
    /// activated, and the others are hidden.
    /// </summary>
    [SerializeField]
    private List<GameObject> DefaultDecorationListRookie;

    [SerializeField]
    private List<GameObject> DefaultDecorationListVeteran;

    [SerializeField]
    private UILabel DefaultTitleLabel;

    [SerializeField]
    private UITexture DefaultRecordTexture;

    [SerializeField]
    private UILabel DefaultTargetLabel;

    [SerializeField]
    private UILabel DefaultTargetLabelShadow;

    [SerializeField]
    private UILabel TimeLabel;

    [SerializeField]
    private GameObject DefaultItemGetContainer;

    [SerializeField]
    private GameObject ImpossibleParent;

    [SerializeField]
    private GameObject ImpossibleDescription;

    [SerializeField]
    private GameObject ImpossibleSubDescription;

    /// <summary>
    /// WinDisplayParentList and WinDisplayLabelList share the round-type indexing, so label i
    /// belongs to parent i.
    /// </summary>
    [SerializeField]
    private List<GameObject> WinDisplayParentList;

    [SerializeField]
    private List<GameObject> WinDisplayLabelList;

    [SerializeField]
    private List<GameObject> CurrentRankingButtonList;

    /// <summary>
    /// The result arrays below are indexed by ResultRankSlot, with 0 for the top row and 1 for the
    /// second row; SetWaitingRankingViewList writes into one index of each.
    /// </summary>
    [HeaderAttribute("For Result")]

    [SerializeField]
    private GameObject ResultParent;

    [SerializeField]
    private List<GameObject> ResultDecorationListRookie;

    [SerializeField]
    private List<GameObject> ResultDecorationListVeteran;

    [SerializeField]
    private UISprite[] RankRankingSprite;

    [SerializeField]
    private UILabel[] RankRankingLabel;

    [SerializeField]
    private UILabel[] RankScoreLabel;

    [SerializeField]
    private UILabel[] RankUserNameLabel;

    [SerializeField]
    private UISprite[] PlayerNamePlate;

    [SerializeField]
    private UISprite[] PlayerTitleMain;

    [SerializeField]
    private UITexture[] PlayerTitleTexture;

    [SerializeField]
    private UILabel[] PlayerTitleLabel;

    [SerializeField]
    private UITexture[] MonsterIcons;

    [SerializeField]
    private UISprite[] MonsterBorders;

    [SerializeField]
    private UISprite[] MonsterAwakens;

    [SerializeField]
    private UISprite[] DiamondBackgroundSprite;

    [SerializeField]
    private UIButton[] RankBackgroundSprite;

    [SerializeField]
    private UILabel TopRankTitle;

    [SerializeField]
    private UILabel SecondRankTitle;

    [SerializeField]
    private UILabel ResultNoOtherTitle;

    [SerializeField]
    private GameObject SecondRankObj;

    [SerializeField]
    [HeaderAttribute("For Nothing")]
    private GameObject NothingParent;

    [SerializeField]
    [HeaderAttribute("For League Level Type")]
    private GameObject m_LeagueTitle;

    /// <summary>
    /// Snapshot of the parent screen's DisplayInfo. Update compares its ServerTime with the
    /// parent's current one to decide whether to rebuild.
    /// </summary>
    private ScreenChampionship.ChampionshipDisplayInfo DisplayInfo;

    enum ResultRankSlot
    {
        TOP,
        SECOND
    }

    private enum Status
    {
        DEFAULT,
        RESULT,
        NOTHING
    }

    /// <summary>
    /// The order of checks decides the panel. An open schedule wins first, then a ready block with
    /// no before-match info, then a recorded recent result, then a next match later today; anything
    /// else is NOTHING. For example, a closed schedule whose block is not ready but whose recent
    /// RoundId is 3 gives RESULT.
    /// </summary>
    private Status CurrentStatus
    {
        get
        {
            if (this.IsOpen == true)
            {
                return Status.DEFAULT;
            }
            if (this.ScheduleInfo != null && this.ScheduleInfo.BeforeMatchInfo == null && this.IsBlockReady == true)
            {
                return Status.DEFAULT;
            }
            if (this.HasResult == true)
            {
                return Status.RESULT;
            }
            if (this.ScheduleInfo != null && this.ScheduleInfo.HasTodayNextMatchInfo == true)
            {
                return Status.DEFAULT;
            }
            return Status.NOTHING;
        }
    }

    /// <summary>
    /// Reading this property has a side effect: it deactivates the other league's decoration list
    /// before returning its own. MASTER and unlisted league types return null, and callers then
    /// skip decoration.
    /// </summary>
    private List<GameObject> DefaultDecorationList
    {
        get
        {
            switch (masterDataManager.Instance.userDataInfo.LeagueLevelType)
            {
                case PvPInfomation.LeagueLevelType.ROOKIE:
                    for (int i = 0; i < DefaultDecorationListVeteran.Count; i++)
                    {
                        UIUtil.SetActive(DefaultDecorationListVeteran[i], false);
                    }
                    return DefaultDecorationListRookie;
                case PvPInfomation.LeagueLevelType.VETERAN:
                    for (int i = 0; i < DefaultDecorationListRookie.Count; i++)
                    {
                        UIUtil.SetActive(DefaultDecorationListRookie[i], false);
                    }
                    return DefaultDecorationListVeteran;
                case PvPInfomation.LeagueLevelType.MASTER:
                    return null;
            }

            return null;
        }
    }

    /// <summary>
    /// Mirrors DefaultDecorationList for the result panel: reading it hides the other league's
    /// list, and it returns null for MASTER and unlisted types.
    /// </summary>
    private List<GameObject> ResultDecorationList
    {
        get
        {
            switch (masterDataManager.Instance.userDataInfo.LeagueLevelType)
            {
                case PvPInfomation.LeagueLevelType.ROOKIE:
                    for (int i = 0; i < ResultDecorationListVeteran.Count; i++)
                    {
                        UIUtil.SetActive(ResultDecorationListVeteran[i], false);
                    }
                    return ResultDecorationListRookie;
                case PvPInfomation.LeagueLevelType.VETERAN:
                    for (int i = 0; i < ResultDecorationListRookie.Count; i++)
                    {
                        UIUtil.SetActive(ResultDecorationListRookie[i], false);
                    }
                    return ResultDecorationListVeteran;
                case PvPInfomation.LeagueLevelType.MASTER:
                    return null;
            }

            return null;
        }
    }

    private bool IsOpen
    {
        get
        {
            if (this.ScheduleInfo == null)
            {
                return false;
            }
            return this.ScheduleInfo.IsOpen;
        }
    }

    /// <summary>
    /// True only when today's round is not NONE, the schedule has no before-match info and TopInfo
    /// reports the block ready; any missing object gives false.
    /// </summary>
    private bool IsBlockReady
    {
        get
        {
            if (this.TodaySchedule == null)
            {
                return false;
            }
            if (this.TodaySchedule.RoundType == PvPInfomation.RoundType.NONE)
            {
                return false;
            }
            if (this.ScheduleInfo == null)
            {
                return false;
            }
            if (this.ScheduleInfo.BeforeMatchInfo != null)
            {
                return false;
            }
            if (this.TopInfo == null)
            {
                return false;
            }
            return this.TopInfo.IsBlockReady;
        }
    }

    private bool HasResult
    {
        get
        {
            if (this.TopInfo == null)
            {
                return false;
            }
            // A RoundId above zero marks a recorded recent round; 0 or less means there is no
            // result to show.
            return (0 < this.TopInfo.RecentData.RoundId);
        }
    }

    /// <summary>
    /// True when the user has at least one top finish in the current qualifying or semifinal stage;
    /// FINAL and other rounds give false. The result picks the banner and is cached by
    /// SetupDefaultTexture.
    /// </summary>
    private bool IsVictory
    {
        get
        {
            if (this.TopInfo == null)
            {
                return false;
            }
            switch (this.TodaySchedule.RoundType)
            {
                case PvPInfomation.RoundType.QUALIFYING:
                    return (0 < this.TopInfo.UserInfo.Qualifying.TopCount);
                case PvPInfomation.RoundType.SEMIFINALS:
                    return (0 < this.TopInfo.UserInfo.Semifinal.TopCount);
                case PvPInfomation.RoundType.FINAL:
                    return false;
            }

            return false;
        }
    }

    private bool HasImpossibleDescription
    {
        get
        {
            if(this.MatchStatus == null)
            {
                return false;
            }
            // A non-empty MessageTitle turns on the impossible panel and hides the target labels
            // in SetupDefaultLabel.
            return (0 < this.MatchStatus.MessageTitle.Length);
        }
    }

    /// <summary>
    /// Taking the snapshot before Setup gives Update a baseline ServerTime, so it does not rebuild
    /// again on the first frame.
    /// </summary>
    protected override void InitializeSubScreen(Dictionary<string, object> param)
    {
        this.DisplayInfo = this.m_Screen.DisplayInfo;
        this.Setup();
        this.InitializeFinish();
    }
    /// <summary>
    /// Rebuilds only when the parent holds a DisplayInfo with a new ServerTime. SetupItemGet is
    /// called unforced, so an already loaded item-get widget is kept.
    /// </summary>
    private void Update()
    {
        if (this.gameObject.activeSelf == false)
        {
            return;
        }
        if(this.DisplayInfo == null)
        {
            return;
        }
        if(this.m_Screen == null)
        {
            return;
        }
        if(this.m_Screen.DisplayInfo == null)
        {
            return;
        }
        if(this.m_Screen.DisplayInfo.ServerTime == this.DisplayInfo.ServerTime)
        {
            return;
        }
        this.DisplayInfo = this.m_Screen.DisplayInfo;
        this.Setup();
        this.SetupItemGet(false);
    }

    /// <summary>
    /// Each of the three setups checks CurrentStatus itself, activating its own parent when the
    /// status matches and deactivating it otherwise, so one panel ends up active.
    /// </summary>
    private void Setup()
    {
        this.SetupDefaultTop();
        this.SetupResultTop();
        this.SetupNothingTop();
    }

    private void SetupDefaultTop()
    {
        if (this.CurrentStatus != Status.DEFAULT)
        {
            UIUtil.SetActive(this.DefaultParent, false);
            return;
        }

        UIUtil.SetActive(this.DefaultParent, true);

        this.SetupDefaultDecoration();
        this.SetupDefaultLabel();
        this.SetupDefaultTexture();
        this.SetupImpossible();
        this.SetupWinDisplay();
        this.SetupCurrentRankingButton();
    }
    private void SetupDefaultDecoration()
    {
        if(this.DefaultDecorationList == null)
        {
            return;
        }
        if(this.TodaySchedule == null)
        {
            return;
        }
        for (int i = 0; i < this.DefaultDecorationList.Count; i++)
        {
            if(this.DefaultDecorationList[i] == null)
            {
                continue;
            }
            // Shows only the decoration whose index equals today's RoundType value; null slots are
            // skipped and keep their state.
            if (i == (int)this.TodaySchedule.RoundType)
            {
                this.DefaultDecorationList[i].SetActive(true);
            }
            else
            {
                this.DefaultDecorationList[i].SetActive(false);
            }
        }
    }

    private void SetupDefaultLabel()
    {
        if(this.ScheduleInfo == null)
        {
            return;
        }
        if(this.TodaySchedule == null)
        {
            return;
        }
        // Both target labels hide while an impossible description exists, so the message panel
        // takes their place.
        UIUtil.SetText(this.DefaultTitleLabel, this.TopInfo.LeagueText);
        UIUtil.SetActive(this.DefaultTargetLabel, !this.HasImpossibleDescription);
        UIUtil.SetText(this.DefaultTargetLabel, this.TopInfo.LeagueTarget);
        UIUtil.SetActive(this.DefaultTargetLabelShadow, !this.HasImpossibleDescription);
        UIUtil.SetText(this.DefaultTargetLabelShadow, this.TopInfo.LeagueTarget);
        // The time range comes from the current or following match. Without one, TimeLabel keeps
        // its previous text.
        ChampionshipMatchInfo OpenOrCloseMatchInfo = this.ScheduleInfo.NowOrAfterMatchInfo;
        if(OpenOrCloseMatchInfo == null)
        {
            return;
        }
        // Start and end Unix times become local DateTimes formatted as hours and minutes, e.g.
        // 09:00 and 21:00 give "09:00-21:00".
        UIUtil.SetText(this.TimeLabel, string.Format("{0:HH:mm}-{1:HH:mm}", UIUtil.ConvertUnixTimeToDateTime(OpenOrCloseMatchInfo.StartTime), UIUtil.ConvertUnixTimeToDateTime(OpenOrCloseMatchInfo.EndTime)));
    }

    /// <summary>
    /// Round type and victory flag behind the last loaded banner. Repeated setups from Update skip
    /// reloading the texture unless either one changes.
    /// </summary>
    PvPInfomation.RoundType? BgRoundType = null;
    bool BgIsVictory = false;
    private void SetupDefaultTexture()
    {
        if (this.DefaultRecordTexture == null)
        {
            return;
        }
        if (this.TodaySchedule == null)
        {
            return;
        }
        if (this.BgRoundType.HasValue == true && BgRoundType.Value == this.TodaySchedule.RoundType && BgIsVictory == IsVictory)
        {
            return;
        }
        // A collaboration banner is used when CollaboInfo returns a non-empty name for this round
        // and victory state; otherwise the name comes from round type, league level and victory.
        bool isCollabo = false;
        if (CollaboInfo != null)
        {
            var imageName = this.CollaboInfo.TopBannerName(this.TodaySchedule.RoundType, this.IsVictory);
            if (string.IsNullOrEmpty(imageName) == false)
            {
                isCollabo = true;
                AssetManager.PvP.SetTexture(this.DefaultRecordTexture, imageName);
            }
        }
        if (isCollabo == false)
        {
            AssetManager.PvP.SetTexture(this.DefaultRecordTexture, ChampionshipUtil.GetTopBannerName(this.TodaySchedule.RoundType, masterDataManager.Instance.userDataInfo.LeagueLevelType, this.IsVictory));
        }
        // The cache is updated after either texture path, so the next identical setup returns
        // early.
        this.BgRoundType = this.TodaySchedule.RoundType;
        BgIsVictory = this.IsVictory;
    }

    private void SetupImpossible()
    {
        if(this.MatchStatus == null)
        {
            return;
        }
        // The panel follows the message title; text is written only when it is shown, so a hidden
        // panel keeps its old text.
        UIUtil.SetActive(this.ImpossibleParent, this.HasImpossibleDescription);
        if(this.HasImpossibleDescription == true)
        {
            UIUtil.SetText(this.ImpossibleDescription, this.MatchStatus.MessageTitle);
            UIUtil.SetText(this.ImpossibleSubDescription, this.MatchStatus.MessageText);
        }
    }

    private void SetupWinDisplay()
    {
        if(this.TopInfo == null)
        {
            return;
        }
        if(this.TodaySchedule == null)
        {
            return;
        }
        // Activates only the parent at today's round index. Its label is written only when
        // UIUtil.SetActive returns true and the index matches today's round, and a missing label
        // entry is skipped.
        for (int i = 0; i < this.WinDisplayParentList.Count; i++)
        {
            if (UIUtil.SetActive(this.WinDisplayParentList[i], (i == (int)this.TodaySchedule.RoundType)) == true)
            {
                if(i != (int)this.TodaySchedule.RoundType)
                {
                    continue;
                }
                if(this.WinDisplayLabelList.Count <= i)
                {
                    continue;
                }
                // Qualifying shows the weekly top count, while semifinals and final show the
                // monthly semifinal win count; other round types show 0.
                int TopCount = 0;
                switch (this.TodaySchedule.RoundType)
                {
                    case PvPInfomation.RoundType.QUALIFYING:
                        TopCount = this.TopInfo.WeekData.QualifyingTopCount;
                        break;
                    case PvPInfomation.RoundType.SEMIFINALS:
                        TopCount = this.TopInfo.MonthData.SemifinalWinCount;
                        break;
                    case PvPInfomation.RoundType.FINAL:
                        TopCount = this.TopInfo.MonthData.SemifinalWinCount;
                        break;
                    default:
                        break;
                }
                UIUtil.SetText(this.WinDisplayLabelList[i], TopCount.ToString());
            }
        }
    }

    private void SetupCurrentRankingButton()
    {
        if(this.DisplayInfo == null)
        {
            return;
        }
        // The button is disabled when there is no match status or its group id is empty or "0",
        // which are the same cases where OnTapCurrentRanking returns early.
        bool isDisableButton = ((this.MatchStatus == null) || (string.IsNullOrEmpty(DisplayInfo.MatchStatus.GroupId) == true) || (this.DisplayInfo.MatchStatus.GroupId == "0"));
        foreach (var currentButton in this.CurrentRankingButtonList)
        {
            if(currentButton == null)
            {
                continue;
            }
            UIUtil.SetDisableButtonWithLabel(currentButton, isDisableButton, false, 0.6f, false);
        }
    }

    private void SetupResultTop()
    {
        if (this.CurrentStatus != Status.RESULT)
        {
            UIUtil.SetActive(this.ResultParent, false);
            return;
        }

        UIUtil.SetActive(this.ResultParent, true);

        this.SetupResultDecoration();
        this.SetWaitingRankingView();
    }
    /// <summary>
    /// Shows the result decoration for today's round index, then restyles the league title and its
    /// "Left" and "Right" child sprites by league level. ROOKIE gets its own sprite pair, and
    /// VETERAN and every other type share the second pair.
    /// </summary>
    private void SetupResultDecoration()
    {
        if (this.ResultDecorationList == null)
        {
            return;
        }
        if (this.TodaySchedule == null)
        {
            return;
        }
        for (int i = 0; i < this.ResultDecorationList.Count; i++)
        {
            if (this.ResultDecorationList[i] == null)
            {
                continue;
            }
            this.ResultDecorationList[i].SetActive(i == (int)this.TodaySchedule.RoundType);
        }

        string rankingButtonName;
        string rankingDecorationName;
        switch(masterDataManager.Instance.userDataInfo.LeagueLevelType)
        {
            case PvPInfomation.LeagueLevelType.ROOKIE:
                rankingButtonName = "Button_Square_Ranking05";
                rankingDecorationName = "PVP_Middle_Decoration_002_Gray";
                break;

            case PvPInfomation.LeagueLevelType.VETERAN:
                rankingButtonName = "Button_Square_Ranking03";
                rankingDecorationName = "PVP_Middle_Decoration_002";
                break;
                // 基本的にここに入らないとだめ
            default:
                rankingButtonName = "Button_Square_Ranking03";
                rankingDecorationName = "PVP_Middle_Decoration_002";
                break;
        }
        // FindChild looks up only direct children by name, so the title object needs children
        // named exactly "Left" and "Right".
        this.m_LeagueTitle.GetComponent<UISprite>().spriteName = rankingButtonName;
        this.m_LeagueTitle.transform.FindChild("Left").GetComponent<UISprite>().spriteName = rankingDecorationName;
        this.m_LeagueTitle.transform.FindChild("Right").GetComponent<UISprite>().spriteName = rankingDecorationName;
    }

    private void SetupNothingTop()
    {
        if (this.CurrentStatus != Status.NOTHING)
        {
            UIUtil.SetActive(this.NothingParent, false);
            return;
        }
        UIUtil.SetActive(this.NothingParent, true);
    }

    /// <summary>
    /// Runs only in DEFAULT status, with this object and DefaultParent active and the container
    /// activated. When unforced, the first child found makes it return, so an existing widget stays
    /// and only an empty container gets a new one; when forced, every child is destroyed before
    /// reloading.
    /// </summary>
    private void SetupItemGet(bool isForce = false)
    {
        var DefaultParentObj = this.DefaultParent;
        var DefaultItemGetContainerObj = this.DefaultItemGetContainer;

        if (CurrentStatus != Status.DEFAULT)
        {
            return;
        }

        if (this.gameObject.activeSelf == false)
        {
            return;
        }

        if (DefaultParentObj == null)
        {
            return;
        }

        if (DefaultParentObj.activeSelf == false)
        {
            return;
        }

        if (UIUtil.SetActive(DefaultItemGetContainerObj, true) == false)
        {
            return;
        }

        foreach(Transform child in DefaultItemGetContainerObj.transform)
        {
            if(isForce == false)
            {
                return;
            }
            // Unity's Destroy takes effect at the end of the frame, so the old children remain
            // until then alongside the newly loaded widget.
            GameObject.Destroy(child.gameObject);
        }

        // Settings handed to the common item-get widget: championship stage type, the parent's
        // current round, a hidden drop label and visible counts.
        var parmas = new Dictionary<string, object>();
        parmas.Add("stageType", WorldStageMasterData.STAGE_TYPE.CHAMPIONSHIP);
        parmas.Add("roundType", this.m_Screen.CurrentRound);
        parmas.Add("DropLabelActive", false);
        parmas.Add("IsDispNum", true);

        var widgetObj = (WidgetItemGet)UIManager.LoadCommonWidget("WidgetItemGet", parmas, DefaultItemGetContainerObj.transform, true);

        // Drop data loads right after the widget is created under the container.
        widgetObj.LoadDropDataForChampionship();

    }

    /// <summary>
    /// Fills the two result rows, with slot 0 as the top row and slot 1 as the second. At rank 1
    /// the user takes slot 0 and the other user slot 1 under a localized rank-2 title; with no
    /// other user, the second row hides and the no-other title shows. At rank 2 or below the user
    /// takes slot 1 under the name title and the other user slot 0; for example, rank 4 puts the
    /// user's "4" rank text in the second row.
    /// </summary>
    void SetWaitingRankingView()
    {

        TopRankTitle.text = TopInfo.RecentData.RoundTitle;

        int topRank     = TopInfo.RecentData.Ranking;
        int topScore    = TopInfo.RecentData.WinPoint;
        string topNickName = masterDataManager.Instance.userDataInfo.Name;
        int topFrame = masterDataManager.Instance.userDataInfo.FrameId;
        int topTitle = masterDataManager.Instance.userDataInfo.TitleId;
        int topMonsterIconId = masterDataManager.Instance.userDataInfo.LeaderMonsterId;
        bool isTopAwake = masterDataManager.Instance.userDataInfo.LeaderMonsterAwakend;

        ChampionshipTopInfo.ChampionshipResultOtherUserInfo otherInfo = TopInfo.ResultOtherUserInfo;

        if(topRank == 1) // 1位
        {
            this.SecondRankTitle.text = UIUtil.Format(UIManager.LocalizeKey("RANKING_UNIT"), 2);
            SetWaitingRankingViewList(0, topScore, topRank, topNickName, topFrame, topTitle, topMonsterIconId, isTopAwake);
            if (otherInfo != null)
            {
                if (this.ResultNoOtherTitle != null)
                {
                    this.ResultNoOtherTitle.gameObject.SetActive(false);
                }
                if (this.SecondRankObj != null)
                {
                    this.SecondRankObj.SetActive(true);
                }
                SetWaitingRankingViewList(1, otherInfo.Score, otherInfo.Rank, otherInfo.NickName, otherInfo.FrameId, otherInfo.TitleId, otherInfo.monster.MonsterID, otherInfo.monster.Unlock);
            }
            else
            {
                if (this.SecondRankObj != null)
                {
                    this.SecondRankObj.SetActive(false);
                }
                if (this.ResultNoOtherTitle != null)
                {
                    this.ResultNoOtherTitle.gameObject.SetActive(true);
                }
            }
        }
        else // 2位以下
        {
            if (this.ResultNoOtherTitle != null)
            {
                this.ResultNoOtherTitle.gameObject.SetActive(false);
            }
            if (this.SecondRankObj != null)
            {
                this.SecondRankObj.SetActive(true);
            }
            this.SecondRankTitle.text = UIManager.LocalizeKey("MULTI_PLAYER_NAME");
            SetWaitingRankingViewList(1, topScore, topRank, topNickName, topFrame, topTitle, topMonsterIconId, isTopAwake);
            if(otherInfo != null)
            {
                SetWaitingRankingViewList(0, otherInfo.Score, otherInfo.Rank, otherInfo.NickName, otherInfo.FrameId, otherInfo.TitleId, otherInfo.monster.MonsterID, otherInfo.monster.Unlock);
            }
        }

    }

    /// <summary>
    /// Writes name, name-plate frame, score, title, and monster border and icon for one slot,
    /// skipping any null widget. The border attribute stays 0 unless the monster is awakened and
    /// its master data is found.
    /// </summary>
    void SetWaitingRankingViewList(int _slot, int _score, int _rank, string _nickname, int frameId, int titleId, int monsterIconId, bool isMonsterAwake)
    {

        if (RankUserNameLabel[_slot] != null)
        {
            RankUserNameLabel[_slot].text = _nickname;
        }

        if (PlayerNamePlate[_slot] != null)
        {
            PlayerNamePlate[_slot].spriteName = UserFrame.GetNameFrameSprite(frameId);
        }

        if (RankScoreLabel[_slot] != null)
        {
            RankScoreLabel[_slot].text = _score.ToString();
        }

        if ((PlayerTitleLabel[_slot] != null) && (PlayerTitleMain[_slot] != null) && (PlayerTitleTexture[_slot] != null))
        {
            UserTitle.SetupTitle(PlayerTitleLabel[_slot], PlayerTitleMain[_slot], PlayerTitleTexture[_slot], titleId, false);
        }

        int attr = 0;
        var monsterMasterData = masterDataManager.Instance.getMonsterMasterData(monsterIconId);
        if (isMonsterAwake && monsterMasterData != null)
        {
            attr = monsterMasterData.Attribute;
        }
        if ((MonsterBorders[_slot] != null) && (MonsterAwakens[_slot] != null) && (MonsterIcons[_slot] != null))
        {
            MonsterManager.SetMonsterBorderTexture(attr, MonsterBorders[_slot], MonsterAwakens[_slot], false);
            MonsterManager.SetMonsterIconTexture(monsterIconId, MonsterIcons[_slot]);
        }

        // Only the second row gets a rank badge. Ranks up to 3 use numbered icon and background
        // sprites with empty label text, e.g. rank 2 builds "Ranking_Icon_02"; higher ranks hide
        // the icon and diamond and show a localized rank label over a fixed background.
        if(_slot == (int)ResultRankSlot.SECOND)
        {
            if(_rank <= 3)
            {
                this.RankRankingSprite[_slot].gameObject.SetActive(true);
                this.DiamondBackgroundSprite[_slot].gameObject.SetActive(true);
                this.RankRankingSprite[_slot].spriteName = "Ranking_Icon_0" + _rank;
                this.RankBackgroundSprite[_slot].normalSprite = "Button_Square_Ranking0" + _rank;
                this.RankRankingLabel[_slot].text = string.Empty;
            }
            else
            {
                this.RankRankingSprite[_slot].gameObject.SetActive(false);
                this.DiamondBackgroundSprite[_slot].gameObject.SetActive(false);
                this.RankRankingLabel[_slot].gameObject.SetActive(true);
                this.RankBackgroundSprite[_slot].normalSprite = "Button_Square_Ranking04";
                this.RankRankingLabel[_slot].text = UIUtil.Format(UIManager.LocalizeKey("RANKING_UNIT"), _rank);
            }
        }
    }

    /// <summary>
    /// Opens the ranking modal for the current match's group, under the same group-id conditions
    /// that enable the button; the shared flag blocks repeat taps until the modal closes.
    /// </summary>
    public void OnTapCurrentRanking()
    {
        if(this.MatchStatus == null)
        {
            return;
        }
        if(this.DisplayInfo == null)
        {
            return;
        }
        if(this.DisplayInfo.MatchStatus == null)
        {
            return;
        }
        if(string.IsNullOrEmpty(DisplayInfo.MatchStatus.GroupId) == true)
        {
            return;
        }
        if(this.DisplayInfo.MatchStatus.GroupId == "0")
        {
            return;
        }
        if (this.m_Screen.IsButtonPressed)
        {
            return;
        }
        m_Screen.IsButtonPressed = true;
        var parameters = new Dictionary<string, object>();
        parameters.Add("GroupId", this.DisplayInfo.MatchStatus.GroupId);
        // ランキングのリロード情報
        parameters.Add("SetReloadButton", true);
        UIManager.ShowModal("ModalChampionshipRanking", parameters, (cb) =>
        {
            m_Screen.IsButtonPressed = false;
        }
        , false);
    }

    /// <summary>
    /// Like OnTapCurrentRanking, but the group comes from the recent result data, so it shows the
    /// ranking of the finished round.
    /// </summary>
    public void OnTapRanking()
    {
        if(this.TopInfo == null)
        {
            return;
        }
        if(this.TopInfo.RecentData == null)
        {
            return;
        }

        var groupId = this.TopInfo.RecentData.GroupId;
        if(string.IsNullOrEmpty(groupId) == true || groupId == "0")
        {
            return;
        }

        if (m_Screen.IsButtonPressed)
        {
            return;
        }
        m_Screen.IsButtonPressed = true;

        var parameters = new Dictionary<string, object>();
        parameters.Add("GroupId", groupId);
        // ランキングのリロード情報
        parameters.Add("SetReloadButton", true);
        UIManager.ShowModal("ModalChampionshipRanking", parameters, (cb) =>
        {
            m_Screen.IsButtonPressed = false;
        }
        , false);
    }

    /// <summary>
    /// Opens the profile of whoever SetWaitingRankingView placed in the top row: the user at rank
    /// 1, otherwise the other user. An id of 0, as when no other user exists, opens nothing.
    /// </summary>
    public void OnTapWaitingRankingRecordTop()
    {
        int topRank = TopInfo.RecentData.Ranking;
        int targetUserId = 0;
        if(topRank == 1)
        {
            targetUserId = masterDataManager.Instance.userDataInfo.UserId;
        }
        else
        {
            ChampionshipTopInfo.ChampionshipResultOtherUserInfo otherInfo = TopInfo.ResultOtherUserInfo;
            if(otherInfo != null)
            {
                targetUserId = otherInfo.UserId;
            }
        }
        if (targetUserId > 0)
        {
            _popUesrProfile(targetUserId);
        }
    }

    /// <summary>
    /// Mirror of the top-row tap: the other user at rank 1, otherwise the user, matching the
    /// second-row placement.
    /// </summary>
    public void OnTapWaitingRankingRecord2nd()
    {
        int topRank = TopInfo.RecentData.Ranking;
        int targetUserId = 0;
        if (topRank == 1)
        {
            ChampionshipTopInfo.ChampionshipResultOtherUserInfo otherInfo = TopInfo.ResultOtherUserInfo;
            if (otherInfo != null)
            {
                targetUserId = otherInfo.UserId;
            }
        }
        else
        {
            targetUserId = masterDataManager.Instance.userDataInfo.UserId;
        }
        if (targetUserId > 0)
        {
            _popUesrProfile(targetUserId);
        }
    }



    /// <summary>
    /// Sets the shared press flag before showing the profile popup; the popup's close callback
    /// clears it, so taps are ignored while it is open.
    /// </summary>
    public void _popUesrProfile(int _userId)
    {
        if (this.m_Screen.IsButtonPressed == true)
        {
            return;
        }
        m_Screen.IsButtonPressed = true;

        Dictionary<string, object> parameters = new Dictionary<string, object>();

        parameters.Add("userId", _userId);
        UIManager.ShowModal("PopupUserProfile", parameters, (x) =>
        {
            m_Screen.IsButtonPressed = false;
        }, false);
    }


    /// <summary>
    /// Refreshes the snapshot and panels before the enter animation. The item-get widget waits for
    /// AfterEnter, where the unforced call loads it only into an empty container.
    /// </summary>
    protected override void BeforeEnter()
    {
        this.DisplayInfo = this.m_Screen.DisplayInfo;
        this.Setup();
    }

    protected override void AfterEnter()
    {
        this.SetupItemGet();
    }
    public override void EnterAnimationEnd()
    {
        base.EnterAnimationEnd();
    }
    public override void LeaveAnimationEnd()
    {
        base.LeaveAnimationEnd();
    }
}
