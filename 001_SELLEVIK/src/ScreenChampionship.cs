/*
 * Drives the championship lobby screen. On entry it fetches the top data, then walks a chain of
 * result, reward, popup, tutorial and animation steps before it builds the interactive
 * sub-screens. Opening is a state machine keyed by CurrentStatus: each case moves the status to
 * the next state first and then starts one step, and every step ends by calling Opening again,
 * directly or from a modal or API callback. Data is read from ChampionshipDataManager on each
 * property access and is snapshotted into ChampionshipDisplayInfo when the top call succeeds.
 * After the chain reaches Finish, Update polls timers each frame and refetches data or reloads the
 * screen when a match window or the day changes. IsButtonPressed is the shared input lock: tap
 * handlers set it and callbacks release it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Passed as this to each sub-screen's and the slide object's Initialize, alongside the screen's
/// data dictionary.
/// </summary>
public class ScreenChampionship : UIScreen, IScreenChampionship
{
	private const int MaxRetryCount = 3;

	/// <summary>
	/// PlayOpeningAnimation drives this animator through its LeagueType integer and its IsStart or
	/// IsSkip trigger.
	/// </summary>
	[Header("For Opening"), SerializeField]
	public Animator OpeningAnimator;

	[SerializeField]
	public UITexture OpeningMonsterCrest;

	/// <summary>
	/// Indexed from zero, while schedule attributes are matched from one; see SetupOpeningParticle.
	/// </summary>
	[SerializeField]
	public List<ParticleSystem> OpeningParticleList;

	[SerializeField]
	public UITexture OpeningLeagueLevelTypeTex;

	[Header("For Logo"), SerializeField]
	private GameObject LogoParent;

	[SerializeField]
	private UILabel NameLabel;

	[SerializeField]
	private UILabel CloseTimeLabel;

	[SerializeField]
	public UITexture LogoMonsterCrest;

	[SerializeField]
	public UISprite LogoAttributeCrest;

	[SerializeField]
	public GameObject BetaModeObject;

	[SerializeField]
	private UISprite LogoLevelBackground;

	/// <summary>
	/// SetupFlag textures one of these three lists, chosen by the current round.
	/// </summary>
	[SerializeField]
	private List<UITexture> QualifyingFlagList;

	[SerializeField]
	private List<UITexture> SemifinalFlagList;

	[SerializeField]
	private List<UITexture> FinalFlagList;

	[Header("For Background"), SerializeField]
	private GameObject DefaultBg;

	/// <summary>
	/// Indexed by the numeric value of CurrentRound. Every element must have an Effects child,
	/// because SetupBgFlag searches it for flag textures.
	/// </summary>
	[SerializeField]
	private GameObject[] m_bgObjectArray;

	/// <summary>
	/// Indexed by the numeric SubScreen value. A short array or a null slot leaves that sub-screen
	/// out of SubScreenDic.
	/// </summary>
	[Header("For SubScreen"), SerializeField]
	private GameObject[] m_subScreenObject;

	/// <summary>
	/// Its IsDisplay bool shows or hides the group of switch buttons.
	/// </summary>
	[SerializeField]
	private Animator SwitchAnimator;

	[Header("For Slide"), SerializeField]
	private ChampionshipSubScreenSlide SlideObject;

	[Header("For Common")]
	[SerializeField]
	private GameObject TopButton;

	[SerializeField]
	private GameObject HistoryButton;

	[SerializeField]
	private GameObject CaptureButton;

	[SerializeField]
	private GameObject ScheduleButton;

	[SerializeField]
	private GameObject RankingButton;

	[SerializeField]
	private GameObject EntryButton;

	[SerializeField]
	private GameObject SeasonalMonsterButton;

	[SerializeField]
	private GameObject LeagueBoxButton;

	[SerializeField]
	private UILabel m_LeagueBoxDiscTime;

	[SerializeField]
	private UILabel m_LeagueBoxTime;

	[SerializeField]
	private UILabel m_LeagueBoxDiscCount;

	[SerializeField]
	private UILabel m_LeagueBoxCount;

	[SerializeField]
	private Animation m_LeagueBoxAnim;

	[SerializeField]
	private GameObject WaitTimeObj;

	[SerializeField]
	private UILabel WaitTimeLabel;

	[SerializeField]
	private UILabel WaitDayLabel;

	[SerializeField]
	private GameObject m_normalArenaButton;

	[SerializeField]
	private GameObject TrainingBalloon;

	[SerializeField]
	private GameObject m_hintButton;

	[SerializeField]
	private GameObject m_CalendarNewBalloon;

	[SerializeField]
	private GameObject m_CalendarWinBalloon;

	/// <summary>
	/// Each title needs a UISprite plus Left and Right children with UISprites, all of which
	/// SetUpLeagueLevelTyp recolours.
	/// </summary>
	[Header("For League Level Type"), SerializeField]
	private GameObject[] m_LeagueTitle;

	[SerializeField]
	private UISprite[] m_LeagueFrame;

	[Header("Collabo"), SerializeField]
	private GameObject m_exchangeButton;

	[SerializeField]
	private UISprite m_exchangeCoinSprite;

	[SerializeField]
	private GameObject m_collaboCrest;

	[SerializeField]
	private GameObject m_collaboEffect;

	[SerializeField]
	private GameObject m_collaboChara;

	/// <summary>
	/// This is the next step Opening will run, not the one in progress. TOPSuccess resets it to
	/// Lobi, so the whole chain replays after every successful top call.
	/// </summary>
	[SerializeField]
	private ScreenChampionship.OpeningStatus CurrentStatus = ScreenChampionship.OpeningStatus.Result;

	/// <summary>
	/// Counts failed top calls for the life of this screen. TOPFail gives up on the third failure.
	/// </summary>
	private int RetryCount;

	/// <summary>
	/// Per-instance guard. After the first PlayOpeningAnimation, later passes skip the animator and
	/// continue at once.
	/// </summary>
	private bool IsOpeningEnd;

	/// <summary>
	/// Set once the reward monster images are available; _CheckCanShowReward polls it every frame.
	/// </summary>
	private bool CanShowReward;

	/// <summary>
	/// Set once the finalists' leader images are available; _CheckCanShowFinalist polls it every
	/// frame.
	/// </summary>
	private bool CanShowFinalist;

	/// <summary>
	/// Limits the free pass merchant to one showing per screen instance, even though its close
	/// callback restarts the opening chain.
	/// </summary>
	private bool IsOpenedFreePassPopup;

	/// <summary>
	/// Maps a round to the suffix that OnTapRewardButton appends to the championship info URL.
	/// Rounds without an entry make that tap do nothing.
	/// </summary>
	private static readonly Dictionary<PvPInfomation.RoundType, string> HelpTypeDic = new Dictionary<PvPInfomation.RoundType, string>
	{
		{
			PvPInfomation.RoundType.QUALIFYING,
			"4"
		},
		{
			PvPInfomation.RoundType.SEMIFINALS,
			"9"
		},
		{
			PvPInfomation.RoundType.FINAL,
			"10"
		}
	};

	/// <summary>
	/// Filled once by SetupSubScreen. ChangeSubScreen indexes it directly, so both keys it uses
	/// must be present.
	/// </summary>
	private Dictionary<ScreenChampionship.SubScreen, IChampionshipSubScreen> SubScreenDic = new Dictionary<ScreenChampionship.SubScreen, IChampionshipSubScreen>();

	/// <summary>
	/// Sub-screens that show the switch buttons. Moving into or out of this group toggles
	/// SwitchAnimator.
	/// </summary>
	private List<ScreenChampionship.SubScreen> ButtonGroupSubScreenList = new List<ScreenChampionship.SubScreen>
	{
		ScreenChampionship.SubScreen.TOP,
		ScreenChampionship.SubScreen.HISTORY,
		ScreenChampionship.SubScreen.CAPTURE
	};

	/// <summary>
	/// PopupForceHelp assigns it and SetupSubScreen hands it to the entering sub-screen. It clears
	/// itself after opening the help window.
	/// </summary>
	private Action DisplayForceHelp;

	/// <summary>
	/// NONE shares the ROOKIE sprite. A level type missing from this map leaves the logo background
	/// unchanged.
	/// </summary>
	private static readonly Dictionary<PvPInfomation.LeagueLevelType, string> LogoBgNameDic = new Dictionary<PvPInfomation.LeagueLevelType, string>
	{
		{
			PvPInfomation.LeagueLevelType.VETERAN,
			"PVP_Top_Obj_003"
		},
		{
			PvPInfomation.LeagueLevelType.ROOKIE,
			"PVP_Top_Obj_002"
		},
		{
			PvPInfomation.LeagueLevelType.NONE,
			"PVP_Top_Obj_002"
		}
	};

	/// <summary>
	/// Flag textures used by SetupFlag; NONE uses the ROOKIE flag.
	/// </summary>
	private static readonly Dictionary<PvPInfomation.LeagueLevelType, string> FlagNameDic = new Dictionary<PvPInfomation.LeagueLevelType, string>
	{
		{
			PvPInfomation.LeagueLevelType.VETERAN,
			"PVP_Top_Flag_Veteran"
		},
		{
			PvPInfomation.LeagueLevelType.ROOKIE,
			"PVP_Top_Flag_Rookie"
		},
		{
			PvPInfomation.LeagueLevelType.NONE,
			"PVP_Top_Flag_Rookie"
		}
	};

	/// <summary>
	/// Opening logo texture set in PreSetup; NONE uses the ROOKIE logo.
	/// </summary>
	private static readonly Dictionary<PvPInfomation.LeagueLevelType, string> OpeningLevelTypeDic = new Dictionary<PvPInfomation.LeagueLevelType, string>
	{
		{
			PvPInfomation.LeagueLevelType.VETERAN,
			"PVP_Veteran_Logo"
		},
		{
			PvPInfomation.LeagueLevelType.ROOKIE,
			"PVP_Rookie_Logo"
		},
		{
			PvPInfomation.LeagueLevelType.NONE,
			"PVP_Rookie_Logo"
		}
	};

	/// <summary>
	/// The last sub-segment whose cut-back time triggered a status refresh. It lets CheckUpdate
	/// call the status API only once per sub-segment.
	/// </summary>
	private string CutBackSubSegmentId;

	/// <summary>
	/// Null from CallTopAPI until TOPSuccess builds a new snapshot. The per-frame pollers do
	/// nothing while it is null.
	/// </summary>
	public ScreenChampionship.ChampionshipDisplayInfo DisplayInfo
	{
		get;
		private set;
	}

	/// <summary>
	/// Read from the shared ChampionshipDataManager on every access rather than cached here, like
	/// the schedule, match status and confirm properties below.
	/// </summary>
	protected ChampionshipTopInfo TopInfo => Singleton<ChampionshipDataManager>.Instance.GetData<ChampionshipTopInfo>(APIAccessForChampionship.ManagementKey.TOP, null);

	private ChampionshipScheduleInfo ScheduleInfo => Singleton<ChampionshipDataManager>.Instance.GetData<ChampionshipScheduleInfo>(APIAccessForChampionship.ManagementKey.SCHEDULE, null);

	private ChampionshipScheduleRecord TodaySchedule
	{
		get
		{
			if (this.ScheduleInfo == null)
			{
				return null;
			}
			return this.ScheduleInfo.TodaySchedule;
		}
	}

	protected ChampionshipMatchStatus MatchStatus => Singleton<ChampionshipDataManager>.Instance.GetData<ChampionshipMatchStatus>(APIAccessForChampionship.ManagementKey.MATCH_STATUS, null);

	protected ChampionshipMatchConfirm MatchConfirm => Singleton<ChampionshipDataManager>.Instance.GetData<ChampionshipMatchConfirm>(APIAccessForChampionship.ManagementKey.MATCH_CONFIRM, null);

	/// <summary>
	/// Null whenever the common info reports no championship collaboration, so callers only test
	/// for null.
	/// </summary>
	public ChampionshipCollaboInfo CollaboInfo
	{
		get
		{
			if (!Singleton<ChampionshipDataManager>.Instance.CommonInfo.IsChampionshipCollabo)
			{
				return null;
			}
			return Singleton<ChampionshipDataManager>.Instance.GetData<ChampionshipCollaboInfo>(EventData.EVENT_TYPE.COLLABO, null);
		}
	}

	public ScreenChampionship.OpeningStatus Status => this.CurrentStatus;

	public UIScreen UI => this;

	private bool IsOpen
	{
		get
		{
			return this.ScheduleInfo != null && this.ScheduleInfo.IsOpen;
		}
	}

	private bool CanEntry
	{
		get
		{
			return this.MatchStatus != null && this.MatchStatus.CanEntry;
		}
	}

	/// <summary>
	/// Seconds reported by TopInfo, or zero when there is no top data. SetupWaitTime truncates the
	/// value to whole seconds before comparing and drawing.
	/// </summary>
	private double WaitTime
	{
		get
		{
			return (this.TopInfo == null) ? 0.0 : this.TopInfo.WaitTime;
		}
	}

	/// <summary>
	/// Falls back to QUALIFYING when there is no schedule, so background, flag and music choices
	/// still get a round.
	/// </summary>
	public PvPInfomation.RoundType CurrentRound
	{
		get
		{
			if (this.TodaySchedule == null)
			{
				return PvPInfomation.RoundType.QUALIFYING;
			}
			return this.TodaySchedule.RoundType;
		}
	}

	/// <summary>
	/// Input lock. Tap handlers return early while it is set, and modal or API callbacks clear it.
	/// </summary>
	public bool IsButtonPressed { get; set; }

	public ScreenChampionship.SubScreen CurrentSubScreen { get; private set; }

	/// <summary>
	/// Non-null only between the start and the finish of a ChangeSubScreen transition.
	/// </summary>
	private ScreenChampionship.SubScreen? TargetSubScreen { get; set; }

	public bool IsChangingSubScreen => this.TargetSubScreen != null;

	public bool IsEntry { get; set; }

	/// <summary>
	/// Null when there is no schedule or today's round has no help entry, which makes
	/// OnTapRewardButton ignore taps.
	/// </summary>
	private string TodayHelpType
	{
		get
		{
			if (this.TodaySchedule == null)
			{
				return null;
			}
			if (ScreenChampionship.HelpTypeDic == null)
			{
				return null;
			}
			if (!ScreenChampionship.HelpTypeDic.ContainsKey(this.TodaySchedule.RoundType))
			{
				return null;
			}
			return ScreenChampionship.HelpTypeDic[this.TodaySchedule.RoundType];
		}
	}

	/// <summary>
	/// Compares the saved date with TodayFormat, so the full opening animation plays once per
	/// server day. Assigning false does nothing.
	/// </summary>
	private bool IsTodayOpeningEnd
	{
		get
		{
			return ElestPrefs.GetInt("CHAMPIONSHIP_ANIMATION_DATE") == this.TodayFormat;
		}
		set
		{
			if (value)
			{
				ElestPrefs.SetInt("CHAMPIONSHIP_ANIMATION_DATE", this.TodayFormat);
				ElestPrefs.Save();
			}
		}
	}

	/// <summary>
	/// Turns the server's NowTime into the eight digits yyyyMMdd and parses them, giving year times
	/// 10000 plus month times 100 plus day. For example, the 7th day of the third month ends in
	/// 0307. A failed parse yields 0.
	/// </summary>
	private int TodayFormat
	{
		get
		{
			int result = 0;
			DateTime dateTime = UIUtil.ConvertUnixTimeToDateTime(this.ScheduleInfo.NowTime);
			int.TryParse(dateTime.ToString("yyyyMMdd"), out result);
			return result;
		}
	}

	/// <summary>
	/// The last seasonal list id the player has been shown, kept in preferences. PopupSeasonalList
	/// compares it with the server's id.
	/// </summary>
	private int SeasonalId
	{
		get
		{
			return ElestPrefs.GetInt("PVP_SEASONAL_ID");
		}
		set
		{
			ElestPrefs.SetInt("PVP_SEASONAL_ID", value);
			ElestPrefs.Save();
		}
	}

	/// <summary>
	/// Prepares the static UI, then starts the top call whose success begins the opening chain. The
	/// screen stays in LOADING until TOPSuccess, or the final TOPFail, marks it READY.
	/// </summary>
	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		// The sub-screen the caller asked for under SubScreenIndex. SetupSubScreen later forces
		// TOP when there is no current match or entry is not possible.
		this.CurrentSubScreen = UIUtil.GetData<ScreenChampionship.SubScreen>(data, "SubScreenIndex", ScreenChampionship.SubScreen.TOP);
		PvPSystem.PvPInfo.CurrentPvPType = PvPInfomation.PvPType.CHAMPIONSHIP;
		this.m_state = UIBase.UIState.LOADING;
		this.PreSetup();
		this.CallTopAPI();
		Singleton<ChatManager>.Instance.ShowOverlayChat(null, null);
	}

	/// <summary>
	/// Advances the opening chain by one step. The status moves to the next state before the step
	/// runs, so a step with nothing to show calls Opening synchronously and falls straight through
	/// to the next one. The order of steps comes from this switch, not from the enum's declaration
	/// order: CalendarStamp runs before RewardResult, and LevelSubTutorial runs before FreePass.
	/// </summary>
	private void Opening()
	{
		Debug.Log("CurrentStatus : " + this.CurrentStatus);
		// If any sub-screen cannot update yet, this retries on the next frame without touching the
		// status.
		foreach (KeyValuePair<ScreenChampionship.SubScreen, IChampionshipSubScreen> keyValuePair in this.SubScreenDic)
		{
			if (!keyValuePair.Value.CanUpdate)
			{
				base.StartCoroutine(this.WaitOpening());
				return;
			}
		}
		switch (this.CurrentStatus)
		{
		// Lobi is the entry state set by TOPSuccess.
		case ScreenChampionship.OpeningStatus.Lobi:
			this.CurrentStatus = ScreenChampionship.OpeningStatus.Result;
			Singleton<ChatManager>.Instance.HideOverlayChat();
			this.LobiShare();
			break;
		// The background is set early here. CallRoundConfirmAPI continues the chain directly when
		// there is no match result.
		case ScreenChampionship.OpeningStatus.Result:
			this.SetupBackground();
			UIManager.HideAllModals();
			this.CurrentStatus = ScreenChampionship.OpeningStatus.Reward;
			Singleton<ChatManager>.Instance.HideOverlayChat();
			this.CallRoundConfirmAPI();
			break;
		case ScreenChampionship.OpeningStatus.Reward:
			this.CurrentStatus = ScreenChampionship.OpeningStatus.ShowFinalist;
			Singleton<ChatManager>.Instance.HideOverlayChat();
			this.StartRewardGet();
			break;
		case ScreenChampionship.OpeningStatus.ShowFinalist:
			this.CurrentStatus = ScreenChampionship.OpeningStatus.CalendarStamp;
			this.StartShowFinalist();
			Singleton<ChatManager>.Instance.HideOverlayChat();
			break;
		case ScreenChampionship.OpeningStatus.CalendarStamp:
			this.CurrentStatus = ScreenChampionship.OpeningStatus.RewardResult;
			this.ShowCalendarStamp();
			Singleton<ChatManager>.Instance.HideOverlayChat();
			break;
		case ScreenChampionship.OpeningStatus.RewardResult:
			this.CurrentStatus = ScreenChampionship.OpeningStatus.SlideHelp;
			this.StartShowOverallResult();
			Singleton<ChatManager>.Instance.HideOverlayChat();
			break;
		case ScreenChampionship.OpeningStatus.SlideHelp:
			this.CurrentStatus = ScreenChampionship.OpeningStatus.UpdateSeed;
			this.ShowSlideHelp();
			Singleton<ChatManager>.Instance.HideOverlayChat();
			break;
		case ScreenChampionship.OpeningStatus.UpdateSeed:
			this.CurrentStatus = ScreenChampionship.OpeningStatus.ArtifactGachaTips;
			this.ShowUpdateSeed();
			Singleton<ChatManager>.Instance.HideOverlayChat();
			break;
		case ScreenChampionship.OpeningStatus.ArtifactGachaTips:
			this.CurrentStatus = ScreenChampionship.OpeningStatus.BattleResultList;
			this.ShowArtifactGachaTips();
			Singleton<ChatManager>.Instance.HideOverlayChat();
			break;
		case ScreenChampionship.OpeningStatus.BattleResultList:
			this.CurrentStatus = ScreenChampionship.OpeningStatus.Animation;
			this.ShowBattleResultList();
			Singleton<ChatManager>.Instance.HideOverlayChat();
			break;
		// This step and the later ones do not hide the chat; the overlay chat comes back once
		// Setup runs.
		case ScreenChampionship.OpeningStatus.Animation:
			this.CurrentStatus = ScreenChampionship.OpeningStatus.Tutorial;
			this.PlayOpeningAnimation();
			break;
		case ScreenChampionship.OpeningStatus.Tutorial:
			this.CurrentStatus = ScreenChampionship.OpeningStatus.LevelSubTutorial;
			this.PopupTutorial();
			break;
		case ScreenChampionship.OpeningStatus.LevelSubTutorial:
			this.CurrentStatus = ScreenChampionship.OpeningStatus.FreePass;
			this.PopupSubTutorial();
			break;
		case ScreenChampionship.OpeningStatus.FreePass:
			this.CurrentStatus = ScreenChampionship.OpeningStatus.SeasonalList;
			this.PopupArenaFreePassMerchant();
			break;
		case ScreenChampionship.OpeningStatus.SeasonalList:
			this.CurrentStatus = ScreenChampionship.OpeningStatus.ForceHelp;
			this.PopupSeasonalList();
			break;
		case ScreenChampionship.OpeningStatus.ForceHelp:
			this.CurrentStatus = ScreenChampionship.OpeningStatus.Setup;
			this.PopupForceHelp();
			break;
		// Setup builds the sub-screens and buttons. Releasing the input lock here makes the screen
		// interactive, and the Finish status lets CheckUpdate start polling.
		case ScreenChampionship.OpeningStatus.Setup:
			this.CurrentStatus = ScreenChampionship.OpeningStatus.Finish;
			this.Setup();
			this.IsButtonPressed = false;
			Singleton<ChatManager>.Instance.ShowOverlayChat(null, null);
			break;
		// When Opening is called with the status already at Finish, it only restores the overlay
		// chat.
		case ScreenChampionship.OpeningStatus.Finish:
			Singleton<ChatManager>.Instance.ShowOverlayChat(null, null);
			break;
		}
	}

	/// <summary>
	/// Waits one frame and re-enters Opening, which may schedule this again. It therefore retries
	/// every frame until all sub-screens can update.
	/// </summary>
	private IEnumerator WaitOpening()
	{
		yield return 0;
		this.Opening();
		yield break;
	}

	/// <summary>
	/// Three per-frame pollers. Each returns early until the data is loaded or the opening chain
	/// has finished.
	/// </summary>
	private void Update()
	{
		this.CheckUpdate();
		this.UpdateWaitTime();
		this.UpdateLeagueBoxTime();
	}

	/// <summary>
	/// Watches server-defined time windows once the screen is idle, meaning status Finish and all
	/// sub-screens able to update. While the championship is open: a free pass that was valid at
	/// snapshot time but is no longer valid triggers a top refetch; a current match whose EndTime
	/// is before NowTime reloads the screen; and passing the cut-back time of an unhandled
	/// sub-segment calls the status API. While it is closed, reaching the next match's StartTime
	/// refetches the top data.
	/// </summary>
	private void CheckUpdate()
	{
		foreach (KeyValuePair<ScreenChampionship.SubScreen, IChampionshipSubScreen> keyValuePair in this.SubScreenDic)
		{
			if (!keyValuePair.Value.CanUpdate)
			{
				return;
			}
		}
		if (this.DisplayInfo == null)
		{
			return;
		}
		if (this.CurrentStatus != ScreenChampionship.OpeningStatus.Finish)
		{
			return;
		}
		if (this.DisplayInfo.IsOpen)
		{
			UserArenaFreePassData userArenaFreePass = masterDataManager.Instance.userDataInfo.UserArenaFreePass;
			bool flag = userArenaFreePass != null && userArenaFreePass.IsValid;
			if (this.DisplayInfo.IsPassValid && !flag)
			{
				// CallTopAPI clears DisplayInfo, which stops this method until the new snapshot
				// arrives, so the refetch is not repeated every frame.
				this.CallTopAPI();
				return;
			}
			if (this.DisplayInfo.NowMatchInfo == null)
			{
				return;
			}
			if (this.DisplayInfo.NowMatchInfo.EndTime < this.DisplayInfo.NowTime)
			{
				UIManager.ChangeScreen("ScreenChampionship", null, null, true);
				return;
			}
			// A CutBackTime of zero or less means there is no cut-back. Recording the sub-segment
			// id before the call keeps this from firing again for the same sub-segment.
			if (this.DisplayInfo.MatchStatus.IsBeforeCutoff && this.DisplayInfo != null && this.DisplayInfo.NowMatchInfo != null && this.DisplayInfo.NowMatchInfo.SubSegmentId != this.CutBackSubSegmentId && this.DisplayInfo.NowMatchInfo.CutBackTime > 0.0 && this.DisplayInfo.NowMatchInfo.CutBackTime < this.DisplayInfo.NowTime)
			{
				this.CutBackSubSegmentId = this.DisplayInfo.NowMatchInfo.SubSegmentId;
				this.CallStatusAPI();
				return;
			}
		}
		else
		{
			if (this.DisplayInfo.AfterMatchInfo == null)
			{
				return;
			}
			if (this.DisplayInfo.AfterMatchInfo.StartTime <= this.DisplayInfo.NowTime)
			{
				this.CallTopAPI();
				return;
			}
		}
		// ServerTime was fixed from the top response when the snapshot was built, while NowTime is
		// read from the schedule data on each call. Only their day-of-month values are compared,
		// and a difference reloads the screen.
		DateTime dateTime = UIUtil.ConvertUnixTimeToDateTime(this.DisplayInfo.ServerTime);
		DateTime dateTime2 = UIUtil.ConvertUnixTimeToDateTime(this.DisplayInfo.NowTime);
		if (dateTime.Day != dateTime2.Day)
		{
			UIManager.ChangeScreen("ScreenChampionship", null, null, true);
			return;
		}
	}

	/// <summary>
	/// Redraws the wait countdown only when idle, off CONFIRM and not mid-transition. SetupWaitTime
	/// itself skips the draw when the whole-second value has not changed.
	/// </summary>
	private void UpdateWaitTime()
	{
		if (this.DisplayInfo == null)
		{
			return;
		}
		if (this.CurrentSubScreen == ScreenChampionship.SubScreen.CONFIRM)
		{
			return;
		}
		if (this.IsChangingSubScreen)
		{
			return;
		}
		if (this.CurrentStatus != ScreenChampionship.OpeningStatus.Finish)
		{
			return;
		}
		this.SetupWaitTime();
	}

	/// <summary>
	/// Offers the share modal only when a recording was reserved and a movie exists. The
	/// reservation is cleared first, so the modal appears once. Either way the chain continues
	/// through Opening.
	/// </summary>
	private void LobiShare()
	{
		if (RecWrapper.Instance.IsReservation && RecWrapper.Instance.HasMovie)
		{
			RecWrapper.Instance.IsReservation = false;
			UIManager.ShowModal("ModalLobiShare", null, delegate(Dictionary<string, object> x)
			{
				this.Opening();
			}, false);
			return;
		}
		this.Opening();
	}

	/// <summary>
	/// Locks input and clears the snapshot before the request. The agent calls TOPSuccess or
	/// TOPFail on this object by name.
	/// </summary>
	public void CallTopAPI()
	{
		this.IsButtonPressed = true;
		this.DisplayInfo = null;
		APIAgent.Instance.Access(APIAccessId.ID.CHAMPIONSHIP_TOP, this, "TOPSuccess", "TOPFail", null, false);
	}

	/// <summary>
	/// Both schedule and match status are required. If either is missing, the response is treated
	/// as a failure and counts toward the retry limit.
	/// </summary>
	private void TOPSuccess()
	{
		if (this.ScheduleInfo == null || this.MatchStatus == null)
		{
			this.TOPFail();
			return;
		}
		this.m_state = UIBase.UIState.READY;
		this.DisplayInfo = new ScreenChampionship.ChampionshipDisplayInfo(this.TopInfo, this.ScheduleInfo, this.MatchStatus);
		this.BeatBGM();
		// Leaves any PvP lobby and matching left over from an earlier session before the opening
		// runs.
		if (PvPSystem.Socket != null)
		{
			PvPSystem.PvPLobby.QuitLobby(false);
			PvPSystem.Instance.CancelMatching();
		}
		// Restarts the opening chain from its first state on every successful top call, including
		// refreshes.
		this.CurrentStatus = ScreenChampionship.OpeningStatus.Lobi;
		this.Opening();
	}

	/// <summary>
	/// Picks the lobby music by round. Rounds other than these three leave the current music
	/// playing.
	/// </summary>
	private void BeatBGM()
	{
		PvPInfomation.RoundType currentRound = this.CurrentRound;
		if (currentRound != PvPInfomation.RoundType.QUALIFYING)
		{
			if (currentRound != PvPInfomation.RoundType.SEMIFINALS)
			{
				if (currentRound == PvPInfomation.RoundType.FINAL)
				{
					GameSoundManager.Instance.playBGM(GameSoundManager._SOUND_BGM._SOUND_BGM_CHAMPIONSHIP_LOBBY_FINAL, -1, 0f, 0f, true, true);
				}
			}
			else
			{
				GameSoundManager.Instance.playBGM(GameSoundManager._SOUND_BGM._SOUND_BGM_CHAMPIONSHIP_LOBBY_SEMIFINAL, -1, 0f, 0f, true, true);
			}
		}
		else
		{
			GameSoundManager.Instance.playBGM(GameSoundManager._SOUND_BGM._SOUND_BGM_CHAMPIONSHIP_LOBBY, -1, 0f, 0f, true, true);
		}
	}

	/// <summary>
	/// RetryCount only grows, so failures add up over the screen's life: the first and second
	/// failures retry, and the third leaves the screen. Leaving sets the sub-screen to TOP, so
	/// OnBack exits the championship instead of switching back from CONFIRM. The lock is cleared
	/// first because OnBack returns early while it is set.
	/// </summary>
	private void TOPFail()
	{
		this.RetryCount++;
		if (this.RetryCount < 3)
		{
			this.CallTopAPI();
			return;
		}
		this.IsButtonPressed = false;
		this.m_state = UIBase.UIState.READY;
		this.CurrentSubScreen = ScreenChampionship.SubScreen.TOP;
		this.OnBack();
		this.IsButtonPressed = false;
	}

	/// <summary>
	/// Sends an entry request with an empty parameter dictionary. Success opens CONFIRM; failure
	/// only releases the input lock.
	/// </summary>
	private void CallEntryAPI()
	{
		APIAccessParameter accessParam = new APIAccessParameter
		{
			m_parameterDictionary = new Dictionary<string, object>()
		};
		APIAgent.Instance.Access(APIAccessId.ID.CHAMPIONSHIP_MATCH_ENTRY, this, "EntrySuccess", "EntryFail", accessParam, false);
	}

	/// <summary>
	/// Marks the entry before switching. ChangeSubScreen releases the lock when the switch
	/// finishes.
	/// </summary>
	private void EntrySuccess()
	{
		this.IsEntry = true;
		this.ChangeSubScreen(ScreenChampionship.SubScreen.CONFIRM, false);
	}

	private void EntryFail()
	{
		this.IsButtonPressed = false;
	}

	/// <summary>
	/// Asks for the last match's result only when the match status reports one. Otherwise Opening
	/// continues straight to the Reward step.
	/// </summary>
	private void CallRoundConfirmAPI()
	{
		if (this.MatchStatus == null || !this.MatchStatus.HasResult)
		{
			this.Opening();
			return;
		}
		// The request also asks for the schedule and calendar rewards, and extra carries TypeCnt
		// as a string.
		APIAccessParameter accessParam = new APIAccessParameter
		{
			m_parameterDictionary = new Dictionary<string, object>
			{
				{
					"EntryId",
					this.MatchStatus.MatchEntryId
				},
				{
					"getType",
					6
				},
				{
					"extra",
					this.MatchStatus.TypeCnt.ToString()
				},
				{
					"getSchedule",
					true
				},
				{
					"getCalReward",
					true
				}
			}
		};
		APIAgent.Instance.Access(APIAccessId.ID.CHAMPIONSHIP_ROUND_CONFIRM, this, "ConfirmSuccess", "ConfirmFail", accessParam, false);
	}

	/// <summary>
	/// Starts fetching missing monster images while the result modal is open. The Reward step later
	/// waits on CanShowReward for that download.
	/// </summary>
	private void ConfirmSuccess()
	{
		this.StartDownloadData();
		this.PopupResult();
	}

	/// <summary>
	/// Refetches the top data, and its success restarts the chain from Lobi.
	/// </summary>
	private void ConfirmFail()
	{
		this.CallTopAPI();
	}

	/// <summary>
	/// Downloads the qualifying monster's images, then calls PlayOpeningAnimation again by name. On
	/// failure it calls Opening, whose status is already Tutorial at that point, so the animation
	/// step is passed over.
	/// </summary>
	private void OpeningDownload(int monsterId)
	{
		APIAccessParameter apiaccessParameter = new APIAccessParameter();
		apiaccessParameter.m_naMonsterIdsForConsume = new int[]
		{
			monsterId
		};
		APIAccessParameter accessParam = apiaccessParameter;
		APIAgent.Instance.Access(APIAccessId.ID.MONSTER_ASSETBUNDLE, this, "PlayOpeningAnimation", "OpeningDownloadFail", accessParam, false);
	}

	private void OpeningDownloadFail()
	{
		this.Opening();
	}

	/// <summary>
	/// The failure callback is this same method, so a failing status call is repeated until it
	/// succeeds, with input locked the whole time.
	/// </summary>
	private void CallStatusAPI()
	{
		this.IsButtonPressed = true;
		APIAgent.Instance.Access(APIAccessId.ID.CHAMPIONSHIP_MATCH_STATUS, this, "CheckStatus", "CallStatusAPI", null, false);
	}

	/// <summary>
	/// GO_TO_TOP reloads the whole screen; any other next action only refetches the top data.
	/// </summary>
	private void CheckStatus()
	{
		this.IsButtonPressed = false;
		if (this.MatchStatus == null)
		{
			return;
		}
		if (this.MatchStatus.NextAction == ChampionshipMatchStatus.NextActionType.GO_TO_TOP)
		{
			UIManager.ChangeScreen("ScreenChampionship", null, null, true);
		}
		else
		{
			this.CallTopAPI();
		}
	}

	/// <summary>
	/// Puts the screen into its pre-data state: labels, the slide and most buttons hidden, and the
	/// normal arena button shown only when an arena event exists. Textures that depend only on the
	/// player's league level are set here, before any server data arrives.
	/// </summary>
	private void PreSetup()
	{
		this.SetupHeader();
		UIUtil.SetActive(this.NameLabel, false);
		UIUtil.SetActive(this.CloseTimeLabel, false);
		UIUtil.SetActive(this.SlideObject, false);
		bool active = false;
		if (masterDataManager.Instance.userEtcData != null && masterDataManager.Instance.userEtcData.GetEventItemFromEventType(EventData.EVENT_TYPE.PVP_BATTLE_ARENA_EVENT) != null)
		{
			active = true;
		}
		UIUtil.SetActive(this.m_normalArenaButton, active);
		UIUtil.SetActive(this.TrainingBalloon, false);
		UIUtil.SetActive(this.m_hintButton, false);
		UIUtil.SetActive(this.LeagueBoxButton, false);
		UIUtil.SetActive(this.m_exchangeButton, false);
		UIUtil.SetActive(this.ScheduleButton, false);
		UIUtil.SetActive(this.RankingButton, false);
		UIUtil.SetActive(this.SeasonalMonsterButton, false);
		UIUtil.SetActive(this.BetaModeObject, false);
		this.IsOpenedFreePassPopup = false;
		if (ScreenChampionship.OpeningLevelTypeDic.ContainsKey(masterDataManager.Instance.userDataInfo.LeagueLevelType))
		{
			AssetManager.PvP.SetTexture(this.OpeningLeagueLevelTypeTex, ScreenChampionship.OpeningLevelTypeDic[masterDataManager.Instance.userDataInfo.LeagueLevelType]);
		}
		this.SetupBgFlag();
		// Queues two arena tutorial steps while the arena tutorial still applies.
		if (PvPSystem.Instance.IsExistArenaTutorial())
		{
			AdditionalTutorialManager.Instance.SaveAndRequestTutorialStep(AdditionalTutorialManager.TUTORIAL_STEP.ArenaNPCBattle);
			AdditionalTutorialManager.Instance.SaveAndRequestTutorialStep(AdditionalTutorialManager.TUTORIAL_STEP.ArenaExchange);
		}
	}

	/// <summary>
	/// Chooses one left and right flag texture pair from two inputs, collaboration active and
	/// player in ROOKIE. Both give the collabo rookie pair, collaboration alone gives the collabo
	/// veteran pair, rookie alone gives the rookie pair, and neither gives the veteran pair. Each
	/// background's Effects subtree, inactive children included, is searched for objects named
	/// Flag_l and Flag_r.
	/// </summary>
	private void SetupBgFlag()
	{
		string value = "Flag_l";
		string value2 = "Flag_r";
		string text = "PvP_Flag_Veteran_l";
		string text2 = "PvP_Flag_Veteran_r";
		bool flag = false;
		bool flag2 = false;
		if (this.CollaboInfo != null && this.CollaboInfo.IsEnabaleChampionshipCollabo)
		{
			flag = true;
		}
		if (masterDataManager.Instance.userDataInfo.LeagueLevelType == PvPInfomation.LeagueLevelType.ROOKIE)
		{
			flag2 = true;
		}
		if (flag && flag2)
		{
			text = "PvP_Flag_Collabo_Rookie_l";
			text2 = "PvP_Flag_Collabo_Rookie_r";
		}
		else if (flag)
		{
			text = "PvP_Flag_Collabo_Veteran_l";
			text2 = "PvP_Flag_Collabo_Veteran_r";
		}
		else if (flag2)
		{
			text = "PvP_Flag_Rookie_l";
			text2 = "PvP_Flag_Rookie_r";
		}
		for (int i = 0; i < this.m_bgObjectArray.Length; i++)
		{
			// Every background object must have an Effects child for this lookup.
			Transform[] componentsInChildren = this.m_bgObjectArray[i].transform.FindChild("Effects").GetComponentsInChildren<Transform>(true);
			if (componentsInChildren != null)
			{
				if (componentsInChildren.Length != 0)
				{
					for (int j = 0; j < componentsInChildren.Length; j++)
					{
						UITexture component = componentsInChildren[j].GetComponent<UITexture>();
						if (componentsInChildren[j].gameObject.name == value)
						{
							AssetManager.PvP.SetTexture(component, text);
						}
						else if (componentsInChildren[j].gameObject.name == value2)
						{
							AssetManager.PvP.SetTexture(component, text2);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Shows the common indicator window with the footer tabs off, the back button on and the
	/// header members on.
	/// </summary>
	private void SetupHeader()
	{
		WindowIndicator windowIndicator = UIManager.ShowCommonWindow("WindowIndicator", null, null) as WindowIndicator;
		windowIndicator.footer.SwitchFooterTab(false);
		windowIndicator.footer.SwitchBackButton(true);
		windowIndicator.header.SwitchMembers(true);
	}

	/// <summary>
	/// Fills the logo and opening art from today's schedule and the player's level.
	/// PlayOpeningAnimation runs it before it starts or skips the animator.
	/// </summary>
	private void OpeningSetup()
	{
		this.SetupName();
		this.SetupOpeningCrest();
		this.SetupLogoCrest();
		this.SetupOpeningParticle();
		this.SetupBackground();
		this.SetupLogoBackground();
		this.SetupFlag();
	}

	/// <summary>
	/// The collabo crest and effect are hidden first and come back only for SEMIFINALS with a
	/// collaboration. QUALIFYING shows today's monster instead, and other rounds show neither.
	/// </summary>
	private void SetupOpeningCrest()
	{
		if (this.TodaySchedule == null)
		{
			return;
		}
		UIUtil.SetActive(this.m_collaboCrest, false);
		UIUtil.SetActive(this.m_collaboEffect, false);
		switch (this.TodaySchedule.RoundType)
		{
		case PvPInfomation.RoundType.QUALIFYING:
			if (this.OpeningMonsterCrest == null)
			{
				return;
			}
			MonsterManager.SetMonsterTexture(this.TodaySchedule.MonsterId, this.OpeningMonsterCrest, null, true);
			break;
		case PvPInfomation.RoundType.SEMIFINALS:
			UIUtil.SetActive(this.m_collaboCrest, this.CollaboInfo != null);
			UIUtil.SetActive(this.m_collaboEffect, this.CollaboInfo != null);
			break;
		}
	}

	/// <summary>
	/// QUALIFYING uses today's monster icon, SEMIFINALS uses today's attribute sprite, and FINAL
	/// sets neither. A missing widget or schedule skips everything.
	/// </summary>
	private void SetupLogoCrest()
	{
		if (this.LogoMonsterCrest == null)
		{
			return;
		}
		if (this.LogoAttributeCrest == null)
		{
			return;
		}
		if (this.TodaySchedule == null)
		{
			return;
		}
		switch (this.TodaySchedule.RoundType)
		{
		case PvPInfomation.RoundType.QUALIFYING:
			MonsterManager.SetMonsterIconTexture(this.TodaySchedule.MonsterId, this.LogoMonsterCrest);
			break;
		case PvPInfomation.RoundType.SEMIFINALS:
			this.LogoAttributeCrest.spriteName = ChampionshipUtil.GetAttributeSpriteName(this.TodaySchedule.Attribute);
			break;
		case PvPInfomation.RoundType.FINAL:
			return;
		}
	}

	/// <summary>
	/// Runs only for SEMIFINALS before today's opening has played. Attributes count from one and
	/// the list counts from zero, so with Attribute 2 only the particle at index 1 is enabled and
	/// every other one is disabled.
	/// </summary>
	private void SetupOpeningParticle()
	{
		if (this.TodaySchedule == null)
		{
			return;
		}
		if (this.TodaySchedule.RoundType != PvPInfomation.RoundType.SEMIFINALS)
		{
			return;
		}
		if (this.OpeningParticleList == null)
		{
			return;
		}
		if (this.IsTodayOpeningEnd)
		{
			return;
		}
		for (int i = 0; i < this.OpeningParticleList.Count; i++)
		{
			UIUtil.SetActive(this.OpeningParticleList[i], i + 1 == this.TodaySchedule.Attribute);
		}
	}

	private void SetupLogoBackground()
	{
		if (this.LogoLevelBackground == null)
		{
			return;
		}
		if (ScreenChampionship.LogoBgNameDic.ContainsKey(masterDataManager.Instance.userDataInfo.LeagueLevelType))
		{
			UIUtil.SetActive(this.LogoLevelBackground, true);
			this.LogoLevelBackground.spriteName = ScreenChampionship.LogoBgNameDic[masterDataManager.Instance.userDataInfo.LeagueLevelType];
		}
	}

	/// <summary>
	/// The round picks the list: SEMIFINALS and FINAL have their own, and QUALIFYING or any other
	/// round uses the qualifying list. Every non-null texture in it gets the flag for the player's
	/// league level.
	/// </summary>
	private void SetupFlag()
	{
		List<UITexture> list = null;
		PvPInfomation.RoundType currentRound = this.CurrentRound;
		if (currentRound != PvPInfomation.RoundType.QUALIFYING)
		{
			if (currentRound != PvPInfomation.RoundType.SEMIFINALS)
			{
				if (currentRound != PvPInfomation.RoundType.FINAL)
				{
					list = this.QualifyingFlagList;
				}
				else
				{
					list = this.FinalFlagList;
				}
			}
			else
			{
				list = this.SemifinalFlagList;
			}
		}
		else
		{
			list = this.QualifyingFlagList;
		}
		if (list == null)
		{
			return;
		}
		foreach (UITexture uitexture in list)
		{
			if (!(uitexture == null))
			{
				if (ScreenChampionship.FlagNameDic.ContainsKey(masterDataManager.Instance.userDataInfo.LeagueLevelType))
				{
					AssetManager.PvP.SetTexture(uitexture, ScreenChampionship.FlagNameDic[masterDataManager.Instance.userDataInfo.LeagueLevelType]);
				}
			}
		}
	}

	/// <summary>
	/// Runs when the chain reaches the Setup state. SetupSubScreen runs before SetupSwitchObject
	/// because it may force CurrentSubScreen back to TOP, which the buttons depend on. The league
	/// box and exchange button are refreshed again here after SetupSwitchObject has already done
	/// so.
	/// </summary>
	private void Setup()
	{
		this.SetUpLeagueLevelTyp();
		this.SetupCloseTime();
		this.SetupSubScreen();
		this.SetupSwitchObject();
		this.SetUpLeagueBox();
		this.SetupExchangeButton();
		this.SetupCalendarBalloon();
		UIUtil.SetActive(this.BetaModeObject, PvPSystem.Instance.IsChampionshipBeta);
	}

	/// <summary>
	/// Enables only the background whose index equals the numeric CurrentRound and hides the
	/// default background. Null slots are skipped.
	/// </summary>
	private void SetupBackground()
	{
		for (int i = 0; i < this.m_bgObjectArray.Length; i++)
		{
			if (!(this.m_bgObjectArray[i] == null))
			{
				this.m_bgObjectArray[i].SetActive(i == (int)this.CurrentRound);
			}
		}
		UIUtil.SetActive(this.DefaultBg, false);
	}

	/// <summary>
	/// The name is written only when UIUtil.SetActive returns true.
	/// </summary>
	private void SetupName()
	{
		if (this.TodaySchedule == null)
		{
			return;
		}
		if (UIUtil.SetActive(this.NameLabel, true))
		{
			this.NameLabel.text = this.TodaySchedule.Name;
		}
	}

	/// <summary>
	/// ROOKIE gets a green button with gray decorations and frames, and VETERAN and every other
	/// level get the dark red set. The entry and wait buttons share one button sprite. Titles and
	/// their Left and Right children get the title and decoration sprites, and frames get the
	/// window sprite.
	/// </summary>
	private void SetUpLeagueLevelTyp()
	{
		UISprite component = this.EntryButton.GetComponent<UISprite>();
		UISprite component2 = this.WaitTimeObj.GetComponent<UISprite>();
		string normalSprite;
		string spriteName;
		string spriteName2;
		string spriteName3;
		switch (masterDataManager.Instance.userDataInfo.LeagueLevelType)
		{
		case PvPInfomation.LeagueLevelType.ROOKIE:
			normalSprite = ATLAS_BUTTON.GetButtonName(ATLAS_BUTTON.BUTTON_TYPE.GREEN);
			spriteName = "Button_Square_Ranking05";
			spriteName2 = "PVP_Middle_Decoration_003_Gray";
			spriteName3 = "Window_modal_sm_Gray";
			break;
		case PvPInfomation.LeagueLevelType.VETERAN:
			normalSprite = ATLAS_BUTTON.GetButtonName(ATLAS_BUTTON.BUTTON_TYPE.DARK_RED);
			spriteName = "Button_Square_Ranking03";
			spriteName2 = "PVP_Middle_Decoration_003";
			spriteName3 = "Window_modal_sm";
			break;
		default:
			normalSprite = ATLAS_BUTTON.GetButtonName(ATLAS_BUTTON.BUTTON_TYPE.DARK_RED);
			spriteName = "Button_Square_Ranking03";
			spriteName2 = "PVP_Middle_Decoration_003";
			spriteName3 = "Window_modal_sm";
			break;
		}
		if (!string.IsNullOrEmpty(normalSprite))
		{
			component.spriteName = normalSprite;
			component2.spriteName = normalSprite;
			this.EntryButton.GetComponent<UIButton>().normalSprite = normalSprite;
			this.WaitTimeObj.GetComponent<UIButton>().normalSprite = normalSprite;
		}
		for (int i = 0; i < this.m_LeagueTitle.Length; i++)
		{
			this.m_LeagueTitle[i].GetComponent<UISprite>().spriteName = spriteName;
			this.m_LeagueTitle[i].transform.FindChild("Left").GetComponent<UISprite>().spriteName = spriteName2;
			this.m_LeagueTitle[i].transform.FindChild("Right").GetComponent<UISprite>().spriteName = spriteName2;
		}
		for (int j = 0; j < this.m_LeagueFrame.Length; j++)
		{
			this.m_LeagueFrame[j].spriteName = spriteName3;
		}
	}

	/// <summary>
	/// The new balloon shows while the stamp help preference is still 0. After that, the win
	/// balloon shows when the saved win marker is empty or differs from today's SegmentId, and with
	/// no schedule it stays hidden. Example: help already seen and the marker equal to today's
	/// segment id, so both balloons are hidden.
	/// </summary>
	private void SetupCalendarBalloon()
	{
		bool flag = ElestPrefs.GetInt("CHAMPIONSHIP_STAMP_HELP") == 0;
		bool flag2 = true;
		if (this.TodaySchedule != null)
		{
			string text = ElestPrefs.GetData("CHAMPIONSHIP_WIN_DATE") as string;
			if (!string.IsNullOrEmpty(text))
			{
				flag2 = text.Equals(this.TodaySchedule.SegmentId);
			}
			else
			{
				flag2 = false;
			}
		}
		UIUtil.SetActive(this.m_CalendarNewBalloon, flag);
		UIUtil.SetActive(this.m_CalendarWinBalloon, !flag && !flag2);
	}

	/// <summary>
	/// Formats today's CloseTime, converted from Unix time, into the localized close-time string.
	/// </summary>
	private void SetupCloseTime()
	{
		if (this.TodaySchedule == null)
		{
			return;
		}
		if (UIUtil.SetActive(this.CloseTimeLabel, true))
		{
			this.CloseTimeLabel.text = string.Format(UIManager.LocalizeKey("CHAMPIONSHIP_CLOSE_TIME"), UIUtil.ConvertUnixTimeToDateTime(this.TodaySchedule.CloseTime));
		}
	}

	/// <summary>
	/// The slide part runs on every call, but the sub-screens are built only once. Later calls
	/// return once SubScreenDic has entries, which keeps the existing sub-screens. On the first
	/// call, CurrentSubScreen falls back to TOP when there is no current match or entry is not
	/// possible, so a requested CONFIRM cannot open without both.
	/// </summary>
	private void SetupSubScreen()
	{
		if (this.TopInfo.IsDisplaySlide)
		{
			if (UIUtil.SetActive(this.SlideObject, true))
			{
				this.SlideObject.Initialize(this, this.m_data);
				UIUtil.SetActive(this.SlideObject.SlideButton, true);
			}
		}
		else
		{
			UIUtil.SetActive(this.SlideObject, false);
		}
		if (this.SubScreenDic.Count > 0)
		{
			return;
		}
		if (this.ScheduleInfo == null || this.ScheduleInfo.NowMatchInfo == null)
		{
			this.CurrentSubScreen = ScreenChampionship.SubScreen.TOP;
		}
		if (this.MatchStatus == null || !this.MatchStatus.CanEntry)
		{
			this.CurrentSubScreen = ScreenChampionship.SubScreen.TOP;
		}
		// For each SubScreen value that has an object in the array, the object is activated and
		// its component is registered and initialized. Only the current sub-screen starts its
		// enter coroutine, with DisplayForceHelp as the finish callback.
		foreach (object obj in Enum.GetValues(typeof(ScreenChampionship.SubScreen)))
		{
			ScreenChampionship.SubScreen key = (ScreenChampionship.SubScreen)obj;
			if (this.m_subScreenObject.Length > (int)key)
			{
				GameObject gameObject = this.m_subScreenObject[(int)key];
				if (!(gameObject == null))
				{
					IChampionshipSubScreen championshipSubScreen = gameObject.GetComponent<ChampionshipSubScreenBase>();
					UIUtil.SetActive(gameObject, true);
					if (!(championshipSubScreen == null))
					{
						this.SubScreenDic[key] = championshipSubScreen;
						championshipSubScreen.Initialize(this, this.m_data);
						if (key == this.CurrentSubScreen)
						{
							base.StartCoroutine(championshipSubScreen.EnterSubScreen(this.DisplayForceHelp));
						}
						UIUtil.SetActiveFade(championshipSubScreen.gameObject);
						// This check runs once per registered sub-screen, but it only sets the
						// same animator bool again.
						if (this.ButtonGroupSubScreenList.Contains(this.CurrentSubScreen))
						{
							this.SwitchButton(true);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Refreshes all buttons for the current sub-screen and data. Each switch button is told
	/// through SetDisableButtonWithLabel whether it belongs to the current sub-screen. The entry
	/// and wait-time objects exclude each other on IsOpen and CanEntry, and most buttons are hidden
	/// in CONFIRM.
	/// </summary>
	private void SetupSwitchObject()
	{
		UIUtil.SetDisableButtonWithLabel(this.HistoryButton, this.CurrentSubScreen == ScreenChampionship.SubScreen.HISTORY, false, 0.6f, false);
		UIUtil.SetDisableButtonWithLabel(this.CaptureButton, this.CurrentSubScreen == ScreenChampionship.SubScreen.CAPTURE, false, 0.6f, false);
		UIUtil.SetDisableButtonWithLabel(this.TopButton, this.CurrentSubScreen == ScreenChampionship.SubScreen.TOP, false, 0.6f, false);
		UIUtil.SetActive(this.m_collaboChara, false);
		if (this.CollaboInfo != null)
		{
			AssetManager.Underground.SetTexture(this.m_collaboChara.transform.GetComponent<UITexture>(), "Event_image_01");
			UIUtil.SetActive(this.m_collaboChara, true);
		}
		UIUtil.SetActive(this.EntryButton, this.IsOpen && this.CanEntry);
		UIUtil.SetActive(this.WaitTimeObj, !this.IsOpen || !this.CanEntry);
		this.SetupWaitTime();
		bool active = false;
		if (masterDataManager.Instance.userEtcData != null && masterDataManager.Instance.userEtcData.GetEventItemFromEventType(EventData.EVENT_TYPE.PVP_BATTLE_ARENA_EVENT) != null)
		{
			active = true;
		}
		UIUtil.SetActive(this.m_normalArenaButton, this.CurrentSubScreen != ScreenChampionship.SubScreen.CONFIRM && active);
		// The training balloon appears whenever entry is unavailable. Its variant is chosen in
		// this order: arena mission rewards first, then collaboration, then the default.
		UIUtil.SetActive(this.TrainingBalloon, !this.IsOpen || !this.CanEntry);
		if (this.TrainingBalloon.activeSelf)
		{
			GameObject gameObject = this.TrainingBalloon.transform.FindChild("Default").gameObject;
			GameObject gameObject2 = this.TrainingBalloon.transform.FindChild("Collabo").gameObject;
			GameObject gameObject3 = this.TrainingBalloon.transform.FindChild("training").gameObject;
			if (masterDataManager.Instance.missionData.HasArenaMissionReward)
			{
				UIUtil.SetActive(gameObject3, true);
				UIUtil.SetActive(gameObject2, false);
				UIUtil.SetActive(gameObject, false);
				UITexture component = gameObject3.transform.FindChild("Texture").gameObject.GetComponent<UITexture>();
				AssetManager.PvP.SetTexture(component, "Arena_Box_2");
			}
			else if (this.CollaboInfo != null)
			{
				UIUtil.SetActive(gameObject3, false);
				UIUtil.SetActive(gameObject2, true);
				UIUtil.SetActive(gameObject, false);
			}
			else
			{
				UIUtil.SetActive(gameObject3, false);
				UIUtil.SetActive(gameObject2, false);
				UIUtil.SetActive(gameObject, true);
			}
		}
		UIUtil.SetActive(this.ScheduleButton, this.CurrentSubScreen != ScreenChampionship.SubScreen.CONFIRM);
		// An IsShowRanking value above zero shows the ranking button. OnTapOverallRanking reads 1
		// and 2 as two different ranking modals.
		UIUtil.SetActive(this.RankingButton, this.CurrentSubScreen != ScreenChampionship.SubScreen.CONFIRM && this.TopInfo.IsShowRanking > 0);
		UIUtil.SetActive(this.SeasonalMonsterButton, this.CurrentSubScreen != ScreenChampionship.SubScreen.CONFIRM && Singleton<MonsterManager>.Instance.IsSeasonalValid);
		this.SetUpLeagueBox();
		this.SetupExchangeButton();
		if (this.SlideObject != null)
		{
			UIUtil.SetActive(this.SlideObject.SlideButton, this.CurrentSubScreen != ScreenChampionship.SubScreen.CONFIRM);
		}
	}

	/// <summary>
	/// The button needs a collaboration with an exchange type above zero and a sub-screen other
	/// than CONFIRM. The coin sprite follows the collaboration whenever it provides a name.
	/// </summary>
	private void SetupExchangeButton()
	{
		UIUtil.SetActive(this.m_exchangeButton, this.CollaboInfo != null && this.CollaboInfo.ExchangeType > 0 && this.CurrentSubScreen != ScreenChampionship.SubScreen.CONFIRM);
		if (this.CollaboInfo != null)
		{
			if (!string.IsNullOrEmpty(this.CollaboInfo.GetCoinSpriteName(true)))
			{
				this.m_exchangeCoinSprite.spriteName = this.CollaboInfo.GetCoinSpriteName(true);
			}
		}
	}

	/// <summary>
	/// Setting IsFinishedSetUp lets UpdateLeagueBoxTime start drawing the box timer and counts.
	/// </summary>
	private void SetUpLeagueBox()
	{
		if (this.TopInfo == null || this.TopInfo.BoxInfo == null || !this.TopInfo.BoxInfo.CanDisplay)
		{
			UIUtil.SetActive(this.LeagueBoxButton, false);
			return;
		}
		UIUtil.SetActive(this.LeagueBoxButton, this.CurrentSubScreen != ScreenChampionship.SubScreen.CONFIRM);
		this.SetActiveLeagueBox();
		this.TopInfo.BoxInfo.IsFinishedSetUp = true;
	}

	/// <summary>
	/// WAIT_OPEN shows the count labels and starts the icon animation, and WAIT_TIME shows the time
	/// labels. Any other state hides all four labels and disables the animation.
	/// </summary>
	private void SetActiveLeagueBox()
	{
		if (this.TopInfo == null || this.TopInfo.BoxInfo == null)
		{
			return;
		}
		bool flag = this.TopInfo.BoxInfo.BoxState == ChampionshipTopInfo.ChampionshipLeagueBoxInfo.EBoxState.WAIT_OPEN;
		bool flag2 = this.TopInfo.BoxInfo.BoxState == ChampionshipTopInfo.ChampionshipLeagueBoxInfo.EBoxState.WAIT_TIME;
		UIUtil.SetActive(this.m_LeagueBoxCount.gameObject, flag);
		UIUtil.SetActive(this.m_LeagueBoxDiscCount.gameObject, flag);
		UIUtil.SetActive(this.m_LeagueBoxTime.gameObject, flag2);
		UIUtil.SetActive(this.m_LeagueBoxDiscTime.gameObject, flag2);
		this.m_LeagueBoxAnim.enabled = flag;
		if (flag)
		{
			base.StartCoroutine(this._StartLeagueBoxAnim());
		}
	}

	/// <summary>
	/// Plays the icon clip at the end of the frame in which the Animation component was enabled.
	/// </summary>
	private IEnumerator _StartLeagueBoxAnim()
	{
		yield return new WaitForEndOfFrame();
		this.m_LeagueBoxAnim.Play("ChampionshipArtifactIcon");
		yield break;
	}

	/// <summary>
	/// Per-frame box update, active once the box is set up and the screen is off CONFIRM. In
	/// WAIT_TIME it redraws only when the truncated wait seconds change, switching labels first if
	/// the box status changed. In WAIT_OPEN it refreshes the count text and labels only when the
	/// box reports a status change.
	/// </summary>
	private void UpdateLeagueBoxTime()
	{
		if (this.TopInfo == null || this.TopInfo.BoxInfo == null)
		{
			return;
		}
		if (this.DisplayInfo == null)
		{
			return;
		}
		if (ValueChecker.Check<ScreenChampionship.ChampionshipDisplayInfo, ChampionshipTopInfo.ChampionshipLeagueBoxInfo>(this.DisplayInfo, (ScreenChampionship.ChampionshipDisplayInfo d) => d.TopInfo.BoxInfo) == null)
		{
			return;
		}
		if (this.CurrentSubScreen == ScreenChampionship.SubScreen.CONFIRM)
		{
			return;
		}
		if (!this.TopInfo.BoxInfo.IsFinishedSetUp)
		{
			return;
		}
		if (this.TopInfo.BoxInfo.BoxState == ChampionshipTopInfo.ChampionshipLeagueBoxInfo.EBoxState.WAIT_TIME && this.DisplayInfo.LeaguBoxWaitTime == (int)this.TopInfo.BoxInfo.WaitTime)
		{
			return;
		}
		this.DisplayInfo.LeaguBoxWaitTime = (int)this.TopInfo.BoxInfo.WaitTime;
		ChampionshipTopInfo.ChampionshipLeagueBoxInfo.EBoxState boxState = this.TopInfo.BoxInfo.BoxState;
		if (boxState != ChampionshipTopInfo.ChampionshipLeagueBoxInfo.EBoxState.WAIT_OPEN)
		{
			if (boxState == ChampionshipTopInfo.ChampionshipLeagueBoxInfo.EBoxState.WAIT_TIME)
			{
				if (this.TopInfo.BoxInfo.IsChangedStatus())
				{
					this.SetActiveLeagueBox();
				}
				// The seconds are read as a UTC time counted from the Unix epoch, so that time's
				// hours, minutes and seconds are the countdown. For example, 3725 seconds shows
				// 01:02:05 and 125 seconds shows 02:05.
				DateTime dateTime = UIUtil.ConvertUnixTimeToUtcDateTime((double)this.DisplayInfo.LeaguBoxWaitTime);
				string format = (dateTime.Hour <= 0) ? "mm:ss" : "HH:mm:ss";
				this.m_LeagueBoxTime.text = dateTime.ToString(format);
			}
		}
		else if (this.TopInfo.BoxInfo.IsChangedStatus())
		{
			this.m_LeagueBoxCount.text = UIUtil.Format(this.TopInfo.BoxInfo.DevideFormat, new object[]
			{
				this.TopInfo.BoxInfo.AlreadyInNum,
				this.TopInfo.BoxInfo.NeedOpenNum
			});
			this.SetActiveLeagueBox();
		}
	}

	/// <summary>
	/// Shows how long until entry opens. It draws only when entry is not possible and the
	/// whole-second value has changed since the last draw. The snapshot's WaitTime starts null, so
	/// the first call always draws.
	/// </summary>
	private void SetupWaitTime()
	{
		if (this.WaitTimeLabel == null)
		{
			return;
		}
		if (this.WaitDayLabel == null)
		{
			return;
		}
		if (this.DisplayInfo == null)
		{
			return;
		}
		if (this.CurrentSubScreen == ScreenChampionship.SubScreen.CONFIRM)
		{
			return;
		}
		if (this.IsOpen && this.CanEntry)
		{
			return;
		}
		int? num = (int?)this.WaitTime;
		int? num2 = this.DisplayInfo.WaitTime;
		if ((num.GetValueOrDefault() == num2.GetValueOrDefault()) & (num != null == (num2 != null)))
		{
			return;
		}
		this.DisplayInfo.WaitTime = new int?((int)this.WaitTime);
		// Seconds become a UTC time from the Unix epoch, and a Day above 1 means at least one full
		// day. For example, 90000 seconds lands on day 2 at 01:00, so the day label is used,
		// formatted after stepping back one day so that its day-of-month equals the full days, 1.
		// 3725 seconds stays on day 1 and shows 01:02:05.
		DateTime dateTime = UIUtil.ConvertUnixTimeToUtcDateTime((double)this.DisplayInfo.WaitTime.Value);
		if (dateTime.Day > 1)
		{
			UIUtil.SetActive(this.WaitTimeLabel, false);
			UIUtil.SetActive(this.WaitDayLabel, true);
			UIUtil.SetText(this.WaitDayLabel, dateTime.AddDays(-1.0).ToString(UIManager.LocalizeKey("CHAMPIONSHIP_JOIN_BTN_ONEDAY")));
		}
		else
		{
			UIUtil.SetActive(this.WaitDayLabel, false);
			UIUtil.SetActive(this.WaitTimeLabel, true);
			string format = (dateTime.Hour <= 0) ? "mm:ss" : "HH:mm:ss";
			UIUtil.SetText(this.WaitTimeLabel, dateTime.ToString(format));
		}
	}

	/// <summary>
	/// Runs the Animation step. Without a schedule or an animator, it sets up the art and continues
	/// at once. For QUALIFYING it first makes sure today's monster image exists, downloading it and
	/// re-entering here if it does not. A second call in the same instance continues at once. The
	/// first call on a day already played jumps the animator to its end with IsSkip. The first call
	/// of the day records the date and starts the full animation.
	/// </summary>
	public void PlayOpeningAnimation()
	{
		if (this.ScheduleInfo == null || this.TodaySchedule == null || this.OpeningAnimator == null)
		{
			this.OpeningSetup();
			this.CallbackOpeningAnimation();
			return;
		}
		PvPInfomation.RoundType roundType = this.TodaySchedule.RoundType;
		if (roundType == PvPInfomation.RoundType.QUALIFYING)
		{
			// D4 pads the id to four digits, so monster 37 is looked up as monster_0037.
			string path = "Images/QuestMonster/monster_" + this.TodaySchedule.MonsterId.ToString("D4");
			if (!AssetManager.IsImageExists(path))
			{
				this.OpeningDownload(this.TodaySchedule.MonsterId);
				return;
			}
		}
		if (this.IsOpeningEnd)
		{
			this.OpeningSetup();
			this.CallbackOpeningAnimation();
		}
		else
		{
			// In both animator branches this method does not call CallbackOpeningAnimation, so the
			// chain waits until that public method is called.
			this.IsOpeningEnd = true;
			if (this.IsTodayOpeningEnd)
			{
				this.OpeningSetup();
				this.OpeningAnimator.SetInteger("LeagueType", (int)roundType);
				this.OpeningAnimator.SetTrigger("IsSkip");
			}
			else
			{
				this.OpeningSetup();
				this.IsTodayOpeningEnd = true;
				// This sound set is loaded only for SEMIFINALS and later rounds;
				// CallbackOpeningAnimation unloads it with the same test.
				if (this.CurrentRound >= PvPInfomation.RoundType.SEMIFINALS)
				{
					GameSoundManager.Instance.loadAllSEofType(false, new GameSoundManager._SOUND_SE_TYPE[]
					{
						GameSoundManager._SOUND_SE_TYPE._SE_REBIRTH_TOP
					});
				}
				this.OpeningAnimator.SetInteger("LeagueType", (int)roundType);
				this.OpeningAnimator.SetTrigger("IsStart");
			}
		}
	}

	/// <summary>
	/// Each of these three methods plays one fixed sound effect.
	/// </summary>
	private void SE_ATTRIBUTE_FLY()
	{
		GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_GACHA_SKILL_FEATURE, false, false, 3);
	}

	private void SE_ENERGY_IN()
	{
		GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_MAP_CLOUD, false, false, 3);
	}

	private void SE_ENERGY_FLASH()
	{
		GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_REBIRTH_HERO_FLASH, false, false, 3);
	}

	/// <summary>
	/// Collects monster ids from the reward list and the calendar login rewards whose local image
	/// is missing, and downloads them in one request. CanShowReward becomes true when there is no
	/// reward data, when nothing is missing, or when the download succeeds. A failure rebuilds the
	/// list and tries again.
	/// </summary>
	private void StartDownloadData()
	{
		if (this.MatchConfirm == null || this.MatchConfirm.RewardData == null)
		{
			this.CanShowReward = true;
			return;
		}
		List<ChampionshipRewardItem> list = this.MatchConfirm.RewardData.RewardList ?? new List<ChampionshipRewardItem>();
		List<int> list2 = new List<int>();
		foreach (ChampionshipRewardItem championshipRewardItem in list)
		{
			if (championshipRewardItem.AssetCategoryId == (int)AssetData.CATEGORY.MONSTER)
			{
				string path = "Images/QuestMonster/monster_" + championshipRewardItem.AssetValue.ToString("D4");
				if (!AssetManager.IsImageExists(path))
				{
					list2.Add(championshipRewardItem.AssetValue);
				}
			}
		}
		if (this.MatchConfirm.LoginRewardList != null && this.MatchConfirm.LoginRewardList.Count > 0)
		{
			foreach (ChampionshipCalendarStampRewardItem championshipCalendarStampRewardItem in this.MatchConfirm.LoginRewardList)
			{
				if (championshipCalendarStampRewardItem.AssetCategoryId == (int)AssetData.CATEGORY.MONSTER)
				{
					string path2 = "Images/QuestMonster/monster_" + championshipCalendarStampRewardItem.AssetValue.ToString("D4");
					if (!AssetManager.IsImageExists(path2))
					{
						list2.Add(championshipCalendarStampRewardItem.AssetValue);
					}
				}
			}
		}
		if (list2.Count > 0)
		{
			APIAccessParameter apiaccessParameter = new APIAccessParameter();
			apiaccessParameter.m_naMonsterIdsForConsume = list2.ToArray();
			APIAccessParameter accessParam = apiaccessParameter;
			APIAgent.Instance.Access(APIAccessId.ID.MONSTER_ASSETBUNDLE, this, "DownloadSuccess", "DownloadFail", accessParam, false);
		}
		else
		{
			this.CanShowReward = true;
		}
	}

	private void DownloadSuccess()
	{
		this.CanShowReward = true;
	}

	private void DownloadFail()
	{
		this.StartDownloadData();
	}

	/// <summary>
	/// With reward data it waits for CanShowReward before showing the items; without it, the chain
	/// moves on.
	/// </summary>
	private void StartRewardGet()
	{
		if (this.MatchConfirm == null || this.MatchConfirm.RewardData == null)
		{
			this.Opening();
		}
		else
		{
			base.StartCoroutine(this._CheckCanShowReward());
		}
	}

	private IEnumerator _CheckCanShowReward()
	{
		while (!this.CanShowReward)
		{
			yield return 0;
		}
		this._StartRewardGet();
		yield break;
	}

	/// <summary>
	/// Copies the reward list into a queue so ShowRewardItem can show one modal per item, in order.
	/// </summary>
	private void _StartRewardGet()
	{
		List<ChampionshipRewardItem> list = new List<ChampionshipRewardItem>();
		if (this.MatchConfirm != null && this.MatchConfirm.RewardData != null && this.MatchConfirm.RewardData.RewardList != null)
		{
			list = this.MatchConfirm.RewardData.RewardList;
		}
		Queue<ChampionshipRewardItem> queue = new Queue<ChampionshipRewardItem>();
		foreach (ChampionshipRewardItem item in list)
		{
			queue.Enqueue(item);
		}
		this.ShowRewardItem(queue);
	}

	/// <summary>
	/// Shows the next queued reward and recurses from the modal's close callback, after marking the
	/// item received. Monsters use the get-animation modal with their id and soul count. Other
	/// items use the item modal, initialized after it is shown. An empty queue moves on to the
	/// artifact box.
	/// </summary>
	private void ShowRewardItem(Queue<ChampionshipRewardItem> _itemQueue)
	{
		if (_itemQueue != null && _itemQueue.Count > 0)
		{
			ChampionshipRewardItem _item = _itemQueue.Dequeue();
			Dictionary<string, object> dictionary = new Dictionary<string, object>();
			string text = "ModalStageClearItemGet";
			bool flag = false;
			if (_item.AssetCategoryId == (int)AssetData.CATEGORY.MONSTER)
			{
				flag = true;
				text = "ModalMonsterGetAnimation";
				dictionary.Add("MonsterBaseId", _item.AssetValue);
				dictionary.Add("SoulNum", _item.AssetNum);
			}
			else
			{
				dictionary.Add("IsTreasure", false);
			}
			UIBase uibase = UIManager.ShowModalNoBgmFade(text, dictionary, delegate(Dictionary<string, object> x)
			{
				_item.ChangeStatus(ChampionshipRewardData.RewardStatus.RECEIVED);
				this.ShowRewardItem(_itemQueue);
			}, false);
			if (!flag)
			{
				uibase.GetComponent<ModalStageClearItemGet>().InitDropItem(_item.AssetCategoryId, _item.AssetValue, _item.AssetNum, _item.RewardText, null, null, true);
			}
		}
		else
		{
			this.OpenArtifactBox();
		}
	}

	/// <summary>
	/// Shows the artifact box result when monsters were knocked down; with no ids, the reward step
	/// ends. If the popup reports GetArtifact and the first-artifact help preference is still 0,
	/// that help is shown and the preference saved before the chain continues.
	/// </summary>
	private void OpenArtifactBox()
	{
		if (this.MatchConfirm.KnockDownMonsterIDArray == null || this.MatchConfirm.KnockDownMonsterIDArray.Length == 0)
		{
			this.FinishShowReward();
			return;
		}
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary.Add("viewType", PopupChampionshipArtifactGacha.ViewType.SHOW_RESULT);
		dictionary.Add("IDList", this.MatchConfirm.KnockDownMonsterIDArray);
		dictionary.Add("baseOpenNum", this.MatchConfirm.ToOpenBoxNum);
		dictionary.Add("baseDownNum", this.MatchConfirm.AlreadyMonsterNum);
		dictionary.Add("addNum", this.MatchConfirm.AddBoxNum);
		dictionary.Add("getArtiNum", this.MatchConfirm.GetArtifactNum);
		dictionary.Add("addArtiClassUP", this.MatchConfirm.AddArtifactNumByClassUp);
		dictionary.Add("extraRewardOverall", this.MatchConfirm.ExtraReward);
		UIManager.ShowModal("PopupChampionshipArtifactGacha", dictionary, delegate(Dictionary<string, object> x)
		{
			if (!UIUtil.GetData<bool>(x, "GetArtifact", false))
			{
				this.FinishShowReward();
				return;
			}
			if (ElestPrefs.GetInt("ARTIFACT_TUTORIAL_DISP") == 0)
			{
				Dictionary<string, object> dictionary2 = new Dictionary<string, object>();
				dictionary2.Add("ParamList", WidgetArtifactFirstGet.ArtifactFirstGetParam);
				UIManager.ShowModal("PopupSlideHelp", dictionary2, delegate(Dictionary<string, object> y)
				{
					ElestPrefs.SetData("ARTIFACT_TUTORIAL_DISP", 1);
					ElestPrefs.Save();
					this.FinishShowReward();
				}, false);
			}
			else
			{
				this.FinishShowReward();
			}
		}, false);
	}

	/// <summary>
	/// Restores the round's lobby music after the reward modals, then continues the chain.
	/// </summary>
	private void FinishShowReward()
	{
		this.BeatBGM();
		this.Opening();
	}

	/// <summary>
	/// Same pattern as StartDownloadData, applied to the final winners' leader monsters, veteran
	/// first and then rookie. CanShowFinalist is cleared first, so the waiting coroutine cannot
	/// pass on an old value.
	/// </summary>
	private void StartFinalistLeaderMonsterData()
	{
		this.CanShowFinalist = false;
		if (this.TopInfo == null || this.TopInfo.VeteranFinalWinnerInfo == null || this.TopInfo.VeteranFinalWinnerInfo.FinalUserResults == null)
		{
			this.CanShowFinalist = true;
			return;
		}
		List<int> list = new List<int>();
		foreach (int key in this.TopInfo.VeteranFinalWinnerInfo.FinalUserResults.Keys)
		{
			int monsterId = this.TopInfo.VeteranFinalWinnerInfo.FinalUserResults[key].MonsterID;
			string path = "Images/QuestMonster/monster_" + monsterId.ToString("D4");
			if (!AssetManager.IsImageExists(path))
			{
				list.Add(monsterId);
			}
		}
		if (this.TopInfo != null && this.TopInfo.RookieFinalWinnerInfo != null && this.TopInfo.RookieFinalWinnerInfo.FinalUserResults != null)
		{
			foreach (int key2 in this.TopInfo.RookieFinalWinnerInfo.FinalUserResults.Keys)
			{
				int monsterId2 = this.TopInfo.RookieFinalWinnerInfo.FinalUserResults[key2].MonsterID;
				string path2 = "Images/QuestMonster/monster_" + monsterId2.ToString("D4");
				if (!AssetManager.IsImageExists(path2))
				{
					list.Add(monsterId2);
				}
			}
		}
		if (list.Count > 0)
		{
			APIAccessParameter apiaccessParameter = new APIAccessParameter();
			apiaccessParameter.m_naMonsterIdsForConsume = list.ToArray();
			APIAccessParameter accessParam = apiaccessParameter;
			APIAgent.Instance.Access(APIAccessId.ID.MONSTER_ASSETBUNDLE, this, "DownloadFinalistSuccess", "DownloadFinalistFail", accessParam, false);
		}
		else
		{
			this.CanShowFinalist = true;
		}
	}

	private void DownloadFinalistSuccess()
	{
		this.CanShowFinalist = true;
	}

	private void DownloadFinalistFail()
	{
		this.StartFinalistLeaderMonsterData();
	}

	/// <summary>
	/// Skips the finalist step when there is no veteran winner info. Otherwise it downloads any
	/// missing images and waits for them.
	/// </summary>
	private void StartShowFinalist()
	{
		if (this.TopInfo == null || this.TopInfo.VeteranFinalWinnerInfo == null)
		{
			this.Opening();
		}
		else
		{
			base.StartCoroutine(this._CheckCanShowFinalist());
		}
	}

	private IEnumerator _CheckCanShowFinalist()
	{
		this.StartFinalistLeaderMonsterData();
		while (!this.CanShowFinalist)
		{
			yield return 0;
		}
		this._StartShowFinalist();
		yield break;
	}

	/// <summary>
	/// Needs at least one veteran final result. The rookie info is passed as it is and may be null.
	/// </summary>
	private void _StartShowFinalist()
	{
		ChampionshipFinalWinnerInfo championshipFinalWinnerInfo = null;
		ChampionshipFinalWinnerInfo championshipFinalWinnerInfo2 = null;
		bool flag = true;
		if (this.TopInfo != null && this.TopInfo.VeteranFinalWinnerInfo != null)
		{
			flag = (this.TopInfo.VeteranFinalWinnerInfo.FinalUserResults == null || this.TopInfo.VeteranFinalWinnerInfo.FinalUserResults.Count == 0);
		}
		if (flag)
		{
			this.Opening();
			return;
		}
		if (this.TopInfo != null)
		{
			championshipFinalWinnerInfo = this.TopInfo.VeteranFinalWinnerInfo;
			championshipFinalWinnerInfo2 = this.TopInfo.RookieFinalWinnerInfo;
		}
		if (championshipFinalWinnerInfo == null || championshipFinalWinnerInfo.FinalUserResults == null || championshipFinalWinnerInfo.FinalUserResults.Count == 0)
		{
			this.Opening();
			return;
		}
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary.Add("veteranResult", championshipFinalWinnerInfo);
		dictionary.Add("rookieResult", championshipFinalWinnerInfo2);
		UIManager.ShowModal("ModalChampionshipFinalWinner", dictionary, delegate(Dictionary<string, object> x)
		{
			this.BeatBGM();
			this.Opening();
		}, false);
	}

	/// <summary>
	/// Combines the reward and artifact reward asset data into one overview modal. With nothing to
	/// show, the chain continues at once.
	/// </summary>
	private void StartShowOverallResult()
	{
		List<AssetData> list = new List<AssetData>();
		if (this.MatchConfirm != null)
		{
			list.AddRange(this.MatchConfirm.GetRewardAssetData());
			list.AddRange(this.MatchConfirm.GetArtifactRewardData());
		}
		if (list.Count > 0)
		{
			Action<Dictionary<string, object>> action = delegate(Dictionary<string, object> x)
			{
				this.Opening();
			};
			Dictionary<string, object> dictionary = new Dictionary<string, object>();
			dictionary.Add("DataList", list);
			UIManager.ShowModal("ModalPrizeOverview", dictionary, action, false);
		}
		else
		{
			this.Opening();
		}
	}

	/// <summary>
	/// Runs only when the confirm data says a stamp was earned and recent data exists. It shows the
	/// calendar modal in stamp view, then each login reward one by one, then the ability card
	/// treasure. Otherwise it goes straight to the treasure step, which calls Opening at the end on
	/// both of its paths.
	/// </summary>
	private void ShowCalendarStamp()
	{
		List<ChampionshipCalendarStampRewardItem> _itemList = new List<ChampionshipCalendarStampRewardItem>();
		if (this.MatchConfirm != null && this.MatchConfirm.LoginRewardList != null && this.MatchConfirm.LoginRewardList.Count > 0)
		{
			_itemList = this.MatchConfirm.LoginRewardList;
		}
		bool flag = this.MatchConfirm != null && this.MatchConfirm.IsGetStamp;
		if (flag && this.TopInfo != null && this.TopInfo.RecentData != null)
		{
			DateTime dateTime = UIUtil.ConvertUnixTimeToDateTime(this.TopInfo.RecentData.StartTime);
			Dictionary<string, object> dictionary = new Dictionary<string, object>();
			dictionary.Add("recentDate", dateTime);
			dictionary.Add("viewType", ModalChampionshipCalendar.VIEW_TYPE.SHOW_STAMP);
			dictionary.Add("segId", this.MatchStatus.SegmentId);
			dictionary.Add("typeCnt", this.MatchStatus.TypeCnt);
			Dictionary<string, object> param = dictionary;
			UIManager.ShowModal("ModalChampionshipCalendar", param, delegate(Dictionary<string, object> x)
			{
				if (_itemList.Count > 0)
				{
					Queue<ChampionshipCalendarStampRewardItem> queue = new Queue<ChampionshipCalendarStampRewardItem>();
					foreach (ChampionshipCalendarStampRewardItem item in _itemList)
					{
						queue.Enqueue(item);
					}
					this.ShowCalendarRewardItem(queue);
				}
				else
				{
					this.ShowAbilityCardTreasure();
				}
			}, false);
		}
		else
		{
			this.ShowAbilityCardTreasure();
		}
	}

	/// <summary>
	/// Uses the same queue pattern as ShowRewardItem. Item rewards whose master data Type is 22 are
	/// initialized with a 280 by 280 size, a 50-unit vertical offset and false as the last
	/// argument. Other non-monster rewards use the default layout.
	/// </summary>
	private void ShowCalendarRewardItem(Queue<ChampionshipCalendarStampRewardItem> _itemQueue)
	{
		if (_itemQueue != null && _itemQueue.Count > 0)
		{
			ChampionshipCalendarStampRewardItem _item = _itemQueue.Dequeue();
			Dictionary<string, object> dictionary = new Dictionary<string, object>();
			string text = "ModalStageClearItemGet";
			bool flag = false;
			if (_item.AssetCategoryId == (int)AssetData.CATEGORY.MONSTER)
			{
				flag = true;
				text = "ModalMonsterGetAnimation";
				dictionary.Add("MonsterBaseId", _item.AssetValue);
				dictionary.Add("SoulNum", _item.AssetNum);
			}
			else
			{
				dictionary.Add("IsTreasure", false);
			}
			bool flag2 = false;
			if (_item.AssetCategoryId == (int)AssetData.CATEGORY.ITEM)
			{
				ItemTable.ItemData itemData = MasterDataAssets.GetItemData(_item.AssetValue);
				if (itemData.Type == 22)
				{
					flag2 = true;
				}
			}
			UIBase uibase = UIManager.ShowModalNoBgmFade(text, dictionary, delegate(Dictionary<string, object> x)
			{
				_item.ChangeStatus(ChampionshipRewardData.RewardStatus.RECEIVED);
				this.ShowCalendarRewardItem(_itemQueue);
			}, false);
			if (flag2)
			{
				uibase.GetComponent<ModalStageClearItemGet>().InitDropItem(_item.AssetCategoryId, _item.AssetValue, _item.AssetNum, _item.RewardText, new Vector2?(new Vector2(280f, 280f)), new Vector3?(new Vector3(0f, 50f, 0f)), false);
			}
			else if (!flag)
			{
				uibase.GetComponent<ModalStageClearItemGet>().InitDropItem(_item.AssetCategoryId, _item.AssetValue, _item.AssetNum, _item.RewardText, null, null, true);
			}
		}
		else
		{
			this.ShowAbilityCardTreasure();
		}
	}

	/// <summary>
	/// Shows the stamp's extra reward in artifact-only view when present. Either way, the chain
	/// continues afterward.
	/// </summary>
	private void ShowAbilityCardTreasure()
	{
		ExtraRewardOverall extraRewardOverall = null;
		if (this.MatchConfirm != null && this.MatchConfirm.ExtraRewardForStamp != null)
		{
			extraRewardOverall = this.MatchConfirm.ExtraRewardForStamp;
		}
		if (extraRewardOverall != null)
		{
			Dictionary<string, object> dictionary = new Dictionary<string, object>();
			dictionary.Add("extraRewardOverall", extraRewardOverall);
			dictionary.Add("viewType", PopupChampionshipArtifactGacha.ViewType.SHOW_ARTIFACT_ONLY);
			UIManager.ShowModal("PopupChampionshipArtifactGacha", dictionary, delegate(Dictionary<string, object> x)
			{
				this.Opening();
			}, false);
		}
		else
		{
			this.Opening();
		}
	}

	/// <summary>
	/// Ends the Animation step by unloading the sound set and continuing the chain. The round test
	/// matches the one in PlayOpeningAnimation, so loads and unloads pair up.
	/// </summary>
	public void CallbackOpeningAnimation()
	{
		if (this.CurrentRound >= PvPInfomation.RoundType.SEMIFINALS)
		{
			GameSoundManager.Instance.unloadAllSEofType(new GameSoundManager._SOUND_SE_TYPE[]
			{
				GameSoundManager._SOUND_SE_TYPE._SE_REBIRTH_TOP
			});
		}
		this.Opening();
	}

	/// <summary>
	/// Switches sub-screens with a leave animation, then an enter animation. TargetSubScreen is set
	/// first, so IsChangingSubScreen blocks overlapping switches and pauses the wait timer. When
	/// leaving finishes, CONFIRM's hidden logo and background are restored and the target enters.
	/// The finish callback then commits CurrentSubScreen, clears the target, refreshes the buttons,
	/// refetches top data when isRefresh is true, and releases the input lock.
	/// </summary>
	public void ChangeSubScreen(ScreenChampionship.SubScreen targetSubScreen, bool isRefresh = false)
	{
		if (this.IsChangingSubScreen)
		{
			this.IsButtonPressed = false;
			return;
		}
		if (targetSubScreen == this.CurrentSubScreen)
		{
			this.IsButtonPressed = false;
			return;
		}
		this.TargetSubScreen = new ScreenChampionship.SubScreen?(targetSubScreen);
		// Both sub-screens must be registered, because the dictionary indexer throws for a missing
		// key.
		IChampionshipSubScreen championshipSubScreen = this.SubScreenDic[this.CurrentSubScreen];
		IChampionshipSubScreen target = this.SubScreenDic[targetSubScreen];
		if (championshipSubScreen == null || target == null)
		{
			return;
		}
		Action finish = delegate()
		{
			this.CurrentSubScreen = this.TargetSubScreen.Value;
			this.TargetSubScreen = null;
			this.SetupSwitchObject();
			if (isRefresh)
			{
				this.CallTopAPI();
			}
			this.IsButtonPressed = false;
			// Arriving at CONFIRM hides the logo and the round's background.
			if (this.CurrentSubScreen == ScreenChampionship.SubScreen.CONFIRM)
			{
				UIUtil.SetActive(this.LogoParent, false);
				UIUtil.SetActive(this.m_bgObjectArray[(int)this.CurrentRound], false);
			}
		};
		base.StartCoroutine(championshipSubScreen.LeaveSubScreen(delegate
		{
			if (this.CurrentSubScreen == ScreenChampionship.SubScreen.CONFIRM)
			{
				UIUtil.SetActive(this.LogoParent, true);
				UIUtil.SetActive(this.m_bgObjectArray[(int)this.CurrentRound], true);
			}
			base.StartCoroutine(target.EnterSubScreen(finish));
			// The switch buttons come back when moving from outside the button group into it. They
			// are hidden right away, below, when moving out of it.
			if (!this.ButtonGroupSubScreenList.Contains(this.CurrentSubScreen) && this.ButtonGroupSubScreenList.Contains(targetSubScreen))
			{
				this.SwitchButton(true);
			}
		}));
		if (this.ButtonGroupSubScreenList.Contains(this.CurrentSubScreen) && !this.ButtonGroupSubScreenList.Contains(targetSubScreen))
		{
			this.SwitchButton(false);
		}
		// Switching to CONFIRM also hides the slide button at once; SetupSwitchObject shows it
		// again for the other sub-screens.
		ScreenChampionship.SubScreen? targetSubScreen2 = this.TargetSubScreen;
		if (targetSubScreen2 != null && targetSubScreen2 == ScreenChampionship.SubScreen.CONFIRM)
		{
			UIUtil.SetActive(this.SlideObject.SlideButton, false);
		}
	}

	/// <summary>
	/// Does nothing when no animator is assigned.
	/// </summary>
	private void SwitchButton(bool isDisplay)
	{
		if (this.SwitchAnimator == null)
		{
			return;
		}
		this.SwitchAnimator.SetBool("IsDisplay", isDisplay);
	}

	/// <summary>
	/// A missing status or a RemainSec of zero means an entry call is made first. Otherwise the
	/// screen goes straight to CONFIRM without one.
	/// </summary>
	public void OnTapJoin()
	{
		if (this.IsButtonPressed)
		{
			return;
		}
		this.IsButtonPressed = true;
		if (this.MatchStatus == null || this.MatchStatus.RemainSec == 0)
		{
			this.CallEntryAPI();
		}
		else
		{
			this.ChangeSubScreen(ScreenChampionship.SubScreen.CONFIRM, false);
		}
	}

	/// <summary>
	/// Same lock, sound and switch pattern as the History and Capture handlers. ChangeSubScreen
	/// releases the lock.
	/// </summary>
	public void OnTapTop()
	{
		if (this.IsButtonPressed)
		{
			return;
		}
		this.IsButtonPressed = true;
		GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_BATTLE_AREANA_BOX_OUT, false, false, 3);
		this.ChangeSubScreen(ScreenChampionship.SubScreen.TOP, false);
	}

	public void OnTapCapture()
	{
		if (this.IsButtonPressed)
		{
			return;
		}
		this.IsButtonPressed = true;
		GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_BATTLE_AREANA_BOX_OUT, false, false, 3);
		this.ChangeSubScreen(ScreenChampionship.SubScreen.CAPTURE, false);
	}

	/// <summary>
	/// Opens the artifact box popup in status view with the current box numbers; closing it
	/// releases the lock.
	/// </summary>
	public void OnTapLeagueBox()
	{
		if (this.IsButtonPressed)
		{
			return;
		}
		this.IsButtonPressed = true;
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary.Add("viewType", PopupChampionshipArtifactGacha.ViewType.SHOW_STATUS);
		dictionary.Add("boxState", this.TopInfo.BoxInfo.BoxState);
		dictionary.Add("openTime", this.TopInfo.BoxInfo.WaitTime);
		dictionary.Add("baseOpenNum", this.TopInfo.BoxInfo.NeedOpenNum);
		dictionary.Add("baseDownNum", this.TopInfo.BoxInfo.AlreadyInNum);
		dictionary.Add("getArtiNum", this.TopInfo.BoxInfo.GetArtifactNum);
		dictionary.Add("addArtiClassUP", this.TopInfo.BoxInfo.AddArtifactNumByClassUp);
		UIManager.ShowModal("PopupChampionshipArtifactGacha", dictionary, delegate(Dictionary<string, object> cb)
		{
			this.IsButtonPressed = false;
		}, false);
	}

	public void OnTapHistory()
	{
		if (this.IsButtonPressed)
		{
			return;
		}
		this.IsButtonPressed = true;
		GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_BATTLE_AREANA_BOX_OUT, false, false, 3);
		this.ChangeSubScreen(ScreenChampionship.SubScreen.HISTORY, false);
	}

	/// <summary>
	/// The calendar's close callback can ask for entry; see ScheduleCallback.
	/// </summary>
	public void OnTapSchedule()
	{
		if (this.IsButtonPressed)
		{
			return;
		}
		this.IsButtonPressed = true;
		UIManager.ShowModal("ModalChampionshipCalendar", null, new Action<Dictionary<string, object>>(this.ScheduleCallback), false);
	}

	/// <summary>
	/// A value of 1 opens the overall ranking modal and 2 opens the monthly league modal. The value
	/// comes from TopInfo.IsShowRanking.
	/// </summary>
	public void OnTapOverallRanking()
	{
		if (this.IsButtonPressed)
		{
			return;
		}
		this.IsButtonPressed = true;
		if (this.TopInfo.IsShowRanking == 1)
		{
			UIManager.ShowModal("ModalChampionshipRankingALL", null, delegate(Dictionary<string, object> cb)
			{
				this.IsButtonPressed = false;
			}, false);
		}
		else if (this.TopInfo.IsShowRanking == 2)
		{
			UIManager.ShowModal("ModalChampionshipMonthyLeague", null, delegate(Dictionary<string, object> cb)
			{
				this.IsButtonPressed = false;
			}, false);
		}
	}

	public void OnTapEntryList()
	{
		if (this.IsButtonPressed)
		{
			return;
		}
		this.IsButtonPressed = true;
		UIManager.ShowModal("ModalChampionshipMonthyLeague", null, delegate(Dictionary<string, object> cb)
		{
			this.IsButtonPressed = false;
		}, false);
	}

	/// <summary>
	/// Opens the seasonal list with IsLevelUp true, as the opening step does, but leaves the stored
	/// SeasonalId unchanged.
	/// </summary>
	public void OnTapSeasonalMonsterList()
	{
		if (this.IsButtonPressed)
		{
			return;
		}
		this.IsButtonPressed = true;
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary.Add("IsLevelUp", true);
		UIManager.ShowModal("PopupSeasonalList", dictionary, delegate(Dictionary<string, object> cb)
		{
			this.IsButtonPressed = false;
		}, false);
	}

	/// <summary>
	/// The lock is released before OnTapJoin so that OnTapJoin's own lock check does not reject the
	/// join. The calendar balloon is rebuilt from preferences after the calendar closes.
	/// </summary>
	private void ScheduleCallback(Dictionary<string, object> param)
	{
		this.IsButtonPressed = false;
		this.SetupCalendarBalloon();
		if (UIUtil.GetData<bool>(param, "Entry", false))
		{
			this.OnTapJoin();
		}
	}

	/// <summary>
	/// Back from the header or device: it locks input, then leaves or returns to TOP without a
	/// refresh.
	/// </summary>
	public override void OnBack()
	{
		if (this.IsButtonPressed)
		{
			return;
		}
		this.IsButtonPressed = true;
		this.OnBack(false);
	}

	/// <summary>
	/// From CONFIRM it switches back to TOP, refetching top data when isRefresh is true. From any
	/// other sub-screen it leaves the championship.
	/// </summary>
	public void OnBack(bool isRefresh)
	{
		if (this.CurrentSubScreen != ScreenChampionship.SubScreen.CONFIRM)
		{
			base.StartCoroutine(this.WaitErrorOnBack());
		}
		else
		{
			this.ChangeSubScreen(ScreenChampionship.SubScreen.TOP, isRefresh);
		}
	}

	/// <summary>
	/// Waits until no UI transition is running, plus one more frame, before changing screens. A
	/// collaboration uses its own transition type. The PvP type is reset after the world map screen
	/// change is requested.
	/// </summary>
	private IEnumerator WaitErrorOnBack()
	{
		this.IsButtonPressed = true;
		while (UIManager.IsInTransition())
		{
			yield return new WaitForEndOfFrame();
		}
		yield return new WaitForEndOfFrame();
		Dictionary<string, object> param = new Dictionary<string, object>();
		if (this.CollaboInfo != null)
		{
			param["transitionType"] = UITransitionComponent.TRANSITION_TYPE.COLLABO;
		}
		WorldMapStaticInterface.ChangeScreenToCurrentWorld(param, "FadeImage");
		PvPSystem.PvPInfo.CurrentPvPType = PvPInfomation.PvPType.NONE;
		yield break;
	}

	/// <summary>
	/// Switches the PvP type before changing screen. The lock stays set, since this screen is being
	/// replaced.
	/// </summary>
	public void OnTapArenaButton()
	{
		if (this.IsButtonPressed)
		{
			return;
		}
		this.IsButtonPressed = true;
		PvPSystem.PvPInfo.CurrentPvPType = PvPInfomation.PvPType.BATTLE_ARENA;
		UIManager.ChangeScreen("ScreenArena", null, null, false);
	}

	/// <summary>
	/// Opens the championship help page in a web window; closing it releases the lock.
	/// </summary>
	public void OnTapHintButton()
	{
		if (this.IsButtonPressed)
		{
			return;
		}
		this.IsButtonPressed = true;
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary.Add("url", APIAgent.Instance.GetUrl(APIAgent.URL.URL_CHAMPIONSHIP_INFO) + "2");
		dictionary.Add("title", UIManager.LocalizeKey("CHAMPIONSHIP_HELP_TITLE"));
		UIManager.ShowModal("ModalWebWindow", dictionary, delegate(Dictionary<string, object> x)
		{
			this.IsButtonPressed = false;
		}, false);
	}

	/// <summary>
	/// Opens the trade popup for the collaboration's exchange type. With no collaboration, or an
	/// exchange type below 1, the tap does nothing.
	/// </summary>
	public void OnTapExchangeButton()
	{
		if (this.IsButtonPressed)
		{
			return;
		}
		if (this.CollaboInfo == null)
		{
			return;
		}
		if (this.CollaboInfo.ExchangeType < 1)
		{
			return;
		}
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary.Add("Type", this.CollaboInfo.ExchangeType);
		UIManager.ShowModal("PopupTrade", dictionary, delegate(Dictionary<string, object> x)
		{
			this.IsButtonPressed = false;
		}, false);
	}

	/// <summary>
	/// Shows the last match result using the confirm data and the top info read straight from the
	/// data manager. Closing it continues to the Reward step.
	/// </summary>
	private void PopupResult()
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary.Add("topInfo", Singleton<ChampionshipDataManager>.Instance.GetData<ChampionshipTopInfo>(APIAccessForChampionship.ManagementKey.TOP, null));
		dictionary.Add("resultType", this.MatchConfirm.GameResultType);
		dictionary.Add("resultText", this.MatchConfirm.GameResultText);
		dictionary.Add("showRanking", this.MatchConfirm.ShowRanking);
		UIManager.ShowModal("ModalChampionshipBattleResult", dictionary, delegate(Dictionary<string, object> x)
		{
			this.Opening();
		}, false);
	}

	/// <summary>
	/// Shows the championship help page only while the ChampionshipHint tutorial flag is off. The
	/// step is saved before the window opens.
	/// </summary>
	private void PopupTutorial()
	{
		if (AdditionalTutorialManager.Instance.IsFlgOn(AdditionalTutorialManager.TUTORIAL_STEP.ChampionshipHint))
		{
			this.Opening();
		}
		else
		{
			AdditionalTutorialManager.Instance.SaveAndRequestTutorialStep(AdditionalTutorialManager.TUTORIAL_STEP.ChampionshipHint);
			Dictionary<string, object> dictionary = new Dictionary<string, object>();
			dictionary.Add("url", APIAgent.Instance.GetUrl(APIAgent.URL.URL_CHAMPIONSHIP_INFO) + "2");
			dictionary.Add("title", UIManager.LocalizeKey("CHAMPIONSHIP_HELP_TITLE"));
			UIManager.ShowModal("ModalWebWindow", dictionary, delegate(Dictionary<string, object> x)
			{
				this.Opening();
			}, false);
		}
	}

	/// <summary>
	/// Shows the slide help for the player's league level once, tracked by a per-level preference.
	/// For ROOKIE, the first slide's description is formatted with the player's total win count.
	/// Other levels go straight on.
	/// </summary>
	private void PopupSubTutorial()
	{
		PvPInfomation.LeagueLevelType leagueLevelType = masterDataManager.Instance.userDataInfo.LeagueLevelType;
		if (leagueLevelType != PvPInfomation.LeagueLevelType.ROOKIE)
		{
			if (leagueLevelType != PvPInfomation.LeagueLevelType.VETERAN)
			{
				this.Opening();
			}
			else if (ElestPrefs.GetInt("CHAMPIONSHIP_VETERAN_TUTORIAL") == 0)
			{
				Dictionary<string, object> dictionary = new Dictionary<string, object>();
				dictionary.Add("ParamList", WidgetTipsSlide.GetSlideHelpParam(WidgetTipsSlide.SLIDE_TYPE.CHAMPIONSHIP_VETERAN));
				UIManager.ShowModal("PopupSlideHelp", dictionary, delegate(Dictionary<string, object> x)
				{
					ElestPrefs.SetInt("CHAMPIONSHIP_VETERAN_TUTORIAL", 1);
					ElestPrefs.Save();
					this.Opening();
				}, false);
			}
			else
			{
				this.Opening();
			}
		}
		else if (ElestPrefs.GetInt("CHAMPIONSHIP_ROOKIE_TUTORIAL") == 0)
		{
			Dictionary<string, object> dictionary2 = new Dictionary<string, object>();
			List<Dictionary<string, object>> slideHelpParam = WidgetTipsSlide.GetSlideHelpParam(WidgetTipsSlide.SLIDE_TYPE.CHAMPIONSHIP_ROOKIE);
			// Only index 0 is formatted, so the ROOKIE slide list needs at least one entry whose
			// Description is a format string.
			slideHelpParam[0]["Description"] = UIUtil.Format((string)slideHelpParam[0]["Description"], new object[]
			{
				masterDataManager.Instance.userDataInfo.TotalWinCount
			});
			dictionary2.Add("ParamList", slideHelpParam);
			UIManager.ShowModal("PopupSlideHelp", dictionary2, delegate(Dictionary<string, object> x)
			{
				ElestPrefs.SetInt("CHAMPIONSHIP_ROOKIE_TUTORIAL", 1);
				ElestPrefs.Save();
				this.Opening();
			}, false);
		}
		else
		{
			this.Opening();
		}
	}

	/// <summary>
	/// Shows the seasonal list when the server's SeasonalId is greater than the stored one, then
	/// stores it. For example, stored 4 and server 5 shows the list once and stores 5; stored 5
	/// skips it.
	/// </summary>
	private void PopupSeasonalList()
	{
		if (this.TopInfo == null || this.TopInfo.SeasonalId <= this.SeasonalId)
		{
			this.Opening();
			return;
		}
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary.Add("IsLevelUp", true);
		UIManager.ShowModal("PopupSeasonalList", dictionary, delegate(Dictionary<string, object> x)
		{
			this.SeasonalId = this.TopInfo.SeasonalId;
			this.Opening();
		}, false);
	}

	/// <summary>
	/// Does not open the help itself. It stores a delegate that SetupSubScreen passes to the
	/// current sub-screen's enter coroutine, so the help window appears after that sub-screen has
	/// entered. The URL is the info URL with ForceHelpType appended.
	/// </summary>
	private void PopupForceHelp()
	{
		if (this.TopInfo == null || this.TopInfo.ForceHelpType == null || this.TopInfo.ForceHelpType.Length == 0)
		{
			this.Opening();
		}
		else
		{
			this.DisplayForceHelp = delegate()
			{
				Dictionary<string, object> dictionary2 = new Dictionary<string, object>();
				dictionary2.Add("url", APIAgent.Instance.GetUrl(APIAgent.URL.URL_CHAMPIONSHIP_INFO) + this.TopInfo.ForceHelpType);
				dictionary2.Add("title", UIManager.LocalizeKey("CHAMPIONSHIP_HELP_TITLE"));
				UIManager.ShowModal("ModalWebWindow", dictionary2, null, false);
				this.DisplayForceHelp = null;
			};
			this.Opening();
		}
	}

	/// <summary>
	/// Opens the help page for today's round. With no schedule, or a round missing from
	/// HelpTypeDic, the tap is ignored without locking input.
	/// </summary>
	public void OnTapRewardButton()
	{
		if (this.TodayHelpType == null)
		{
			return;
		}
		if (this.IsButtonPressed)
		{
			return;
		}
		this.IsButtonPressed = true;
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary.Add("url", APIAgent.Instance.GetUrl(APIAgent.URL.URL_CHAMPIONSHIP_INFO) + this.TodayHelpType);
		dictionary.Add("title", UIManager.LocalizeKey("CHAMPIONSHIP_HELP_TITLE"));
		UIManager.ShowModal("ModalWebWindow", dictionary, delegate(Dictionary<string, object> x)
		{
			this.IsButtonPressed = false;
		}, false);
	}

	/// <summary>
	/// Shows the merchant once per screen instance, only when the arena present campaign has at
	/// least one present. Closing it refetches top data, which restarts the chain at Lobi; on that
	/// second pass IsOpenedFreePassPopup sends this step straight on.
	/// </summary>
	private void PopupArenaFreePassMerchant()
	{
		if (this.IsOpenedFreePassPopup)
		{
			this.Opening();
			return;
		}
		if (masterDataManager.Instance.arenaPresentCampaign == null || masterDataManager.Instance.arenaPresentCampaign.GetPresentCount() <= 0)
		{
			this.Opening();
			return;
		}
		this.IsOpenedFreePassPopup = true;
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary.Add("MerchantType", 9);
		UIManager.ShowModal("PopupMerchant", dictionary, delegate(Dictionary<string, object> x)
		{
			this.CallTopAPI();
		}, false);
	}

	/// <summary>
	/// Shows the next-league slide help only when the confirm data carries a popup type.
	/// </summary>
	private void ShowSlideHelp()
	{
		if (this.MatchConfirm == null || this.MatchConfirm.PopupType == null)
		{
			this.Opening();
			return;
		}
		ChampionshipMatchConfirm.HelpPopupType value = this.MatchConfirm.PopupType.Value;
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary.Add("ParamList", WidgetChampionshipNextLeague.GetSlideHelpParam(value));
		UIManager.ShowModal("PopupSlideHelp", dictionary, delegate(Dictionary<string, object> x)
		{
			this.Opening();
		}, false);
	}

	/// <summary>
	/// Shows the tournament popup in seed-update mode for the round the confirm data names. With no
	/// round, the step is skipped.
	/// </summary>
	private void ShowUpdateSeed()
	{
		if (this.MatchConfirm == null || this.MatchConfirm.UpdateSeedRoundType == null)
		{
			this.Opening();
			return;
		}
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary.Add("RoundType", this.MatchConfirm.UpdateSeedRoundType.Value);
		dictionary.Add("UpdateSeed", true);
		UIManager.ShowModal("PopupChampionshipTournament", dictionary, delegate(Dictionary<string, object> x)
		{
			this.Opening();
		}, false);
	}

	/// <summary>
	/// Shown only when artifact gacha is allowed and the extra reward holds artifacts. If a UI
	/// transition is running when the popup closes, Opening is not called from here.
	/// </summary>
	private void ShowArtifactGachaTips()
	{
		List<ExtraRewardArtifact> list = new List<ExtraRewardArtifact>();
		if (this.MatchConfirm != null && this.MatchConfirm.ExtraReward != null)
		{
			list = this.MatchConfirm.ExtraReward.artifactList;
		}
		if (Singleton<ArtifactManager>.Instance.CheckGachable() == ArtifactManager.GACHABLE.ALLOW && list.Count > 0)
		{
			Dictionary<string, object> dictionary = new Dictionary<string, object>();
			dictionary.Add("ParamList", WidgetTipsSlide.GetSlideHelpParam(WidgetTipsSlide.SLIDE_TYPE.ARTIFACT_GACHA_TIPS));
			UIManager.ShowModal("PopupSlideHelp", dictionary, delegate(Dictionary<string, object> cb)
			{
				if (!UIManager.IsInTransition())
				{
					this.Opening();
				}
			}, false);
		}
		else
		{
			this.Opening();
		}
	}

	/// <summary>
	/// Shows the battle player list only when there are opponents and both the guild feature and
	/// its championship battle result list control are enabled.
	/// </summary>
	private void ShowBattleResultList()
	{
		List<ChampionshipResultBattleUser> battleUserList = new List<ChampionshipResultBattleUser>();
		if (this.MatchConfirm != null && this.MatchConfirm.ResultBattleUserList != null && this.MatchConfirm.ResultBattleUserList.Count > 0)
		{
			battleUserList = this.MatchConfirm.ResultBattleUserList;
		}
		bool flag = battleUserList.Count > 0 && Singleton<GuildManager>.Instance.IsEnableGuild(false) && masterDataManager.Instance.isEnableGuild(masterDataManager.CTRL_GUILD.CHAMP_BATTLE_RESULT_LIST);
		if (flag)
		{
			UIManager.ShowModal("PopupChampionshipBattlePlayer", new Dictionary<string, object>
			{
				{
					"BattleUserList",
					battleUserList
				}
			}, delegate(Dictionary<string, object> cb)
			{
				this.Opening();
			}, false);
		}
		else
		{
			this.Opening();
		}
	}

	/// <summary>
	/// Snapshot built in TOPSuccess from the three data objects, plus two mutable fields that
	/// remember the last countdown values drawn. Most values are fixed at construction; NowTime
	/// alone reads through to the schedule object on each access.
	/// </summary>
	public class ChampionshipDisplayInfo
	{
		public ChampionshipDisplayInfo(ChampionshipTopInfo topInfo, ChampionshipScheduleInfo scheduleInfo, ChampionshipMatchStatus matchStatus)
		{
			UserArenaFreePassData userArenaFreePass = masterDataManager.Instance.userDataInfo.UserArenaFreePass;
			this.TopInfo = topInfo;
			this.ScheduleInfo = scheduleInfo;
			this.MatchStatus = matchStatus;
			this.TodaySchedule = scheduleInfo.TodaySchedule;
			this.IsOpen = scheduleInfo.IsOpen;
			// Free pass state at snapshot time. CheckUpdate compares it with the live state to
			// notice expiry.
			this.IsPassValid = (userArenaFreePass != null && userArenaFreePass.IsValid);
			this.BeforeMatchInfo = scheduleInfo.BeforeMatchInfo;
			this.NowMatchInfo = scheduleInfo.NowMatchInfo;
			this.AfterMatchInfo = scheduleInfo.AfterMatchInfo;
			this.ServerTime = topInfo.ServerTime;
			this.CurrentTime = topInfo.NowTime;
			this.LeaguBoxWaitTime = (int)topInfo.BoxInfo.WaitTime;
		}

		public ChampionshipTopInfo TopInfo { get; private set; }

		public ChampionshipScheduleInfo ScheduleInfo { get; private set; }

		public ChampionshipMatchStatus MatchStatus { get; private set; }

		public ChampionshipScheduleRecord TodaySchedule { get; private set; }

		public ChampionshipMatchInfo BeforeMatchInfo { get; private set; }

		public ChampionshipMatchInfo NowMatchInfo { get; private set; }

		public ChampionshipMatchInfo AfterMatchInfo { get; private set; }

		public bool IsOpen { get; private set; }

		public bool IsPassValid { get; set; }

		public double ServerTime { get; private set; }

		public double CurrentTime { get; private set; }

		/// <summary>
		/// The last whole-second wait drawn by SetupWaitTime; null until the first draw.
		/// </summary>
		public int? WaitTime { get; set; }

		/// <summary>
		/// The last whole-second box wait drawn by UpdateLeagueBoxTime, seeded from the box info.
		/// </summary>
		public int LeaguBoxWaitTime { get; set; }

		public double NowTime
		{
			get
			{
				return this.ScheduleInfo.NowTime;
			}
		}
	}

	/// <summary>
	/// States of the opening chain. Opening defines the sequence, not this declaration order: Lobi,
	/// Result, Reward, ShowFinalist, CalendarStamp, RewardResult, SlideHelp, UpdateSeed,
	/// ArtifactGachaTips, BattleResultList, Animation, Tutorial, LevelSubTutorial, FreePass,
	/// SeasonalList, ForceHelp, Setup, Finish.
	/// </summary>
	public enum OpeningStatus
	{
		Lobi,
		Result,
		Reward,
		ShowFinalist,
		RewardResult,
		CalendarStamp,
		SlideHelp,
		UpdateSeed,
		ArtifactGachaTips,
		BattleResultList,
		Animation,
		Tutorial,
		FreePass,
		LevelSubTutorial,
		SeasonalList,
		ForceHelp,
		Setup,
		Finish
	}

	/// <summary>
	/// Values double as indexes into m_subScreenObject. TOP, HISTORY and CAPTURE form the button
	/// group, and CONFIRM is the view opened after entry.
	/// </summary>
	public enum SubScreen
	{
		TOP,
		HISTORY,
		CAPTURE,
		CONFIRM
	}
}
