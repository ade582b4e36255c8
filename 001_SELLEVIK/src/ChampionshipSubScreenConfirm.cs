/*
 * Runs the championship confirm sub-screen where the player picks a coin bet, watches a ranking
 * strip and starts a battle. InitializeSubScreen and BeforeEnter store DisplayInfo and call Setup,
 * which refreshes decorations, pass state, coin art, bet controls, timers, title and ranking
 * strip; Update then runs each frame to tick the close and cutoff timers, react to pass or
 * DisplayInfo changes and repeat held plus/minus presses. The bet lives in CurrentBet, whose
 * setter also writes a static default so the choice survives between visits, and each bet change
 * goes back through SetupBet. The ranking strip is drawn by the first nested layout in
 * RankingLayoutFactoryList whose IsFit accepts the current ranks; a layout only supplies Y
 * positions and a status text, and the shared base places the icons. Button handlers share
 * m_Screen.IsEntry and m_Screen.IsButtonPressed as guards, and clear IsButtonPressed on early exit
 * or from the popup or shop callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
///   ===================
///   Sub: 確認サブ画面
///   ===================
/// </summary>
public class ChampionshipSubScreenConfirm : ChampionshipSubScreenBase
{
    /// <summary>
    ///  ロビーレック/マイクボタン用
    /// </summary>
    private enum LOBI_BUTTON
    {
        /// <summary>
        /// Values are used as indexes into m_lobiButtonList, so the inspector array must hold the
        /// root, rec, mike and check buttons at positions 0 to 3.
        /// </summary>
        ROOT,
        REC,
        MIKE,
        CHECK
    }

    private enum RANKING_SHAPE_TYPE
    {
        CLEAR,
        LOSE,
        CUTOFF
    }

    /// <summary>
    /// One arrangement of the ranking strip: SetRankingView asks each candidate IsFit and calls
    /// Display on the first that accepts.
    /// </summary>
    private interface IRankingLayout
    {
        bool IsFit { get; }

        void Display();
    }

    /// <summary>
    /// Shared drawing logic for every layout; subclasses override only IsFit, the Y positions and
    /// Status, and a null Y hides that element.
    /// </summary>
    public abstract class AbstractRankingLayout : IRankingLayout
    {
        /// <summary>
        /// Top-icon Y used by every layout that shows the leader.
        /// </summary>
        protected const float CommonTopY = 165f;
        protected const float CommonTopBorderY = 108f;  // ボーダーが1位の時のみ108に変更
        protected ChampionshipSubScreenConfirm m_SubScreen;
        /// <summary>
        /// Fetched again from RankingManager on each access (ranking type 1), so every rank
        /// property reflects whatever data the manager holds at that moment.
        /// </summary>
        protected ChampionshipRankingInfo m_RankingInfo => RankingManager.Instance.GetChampionShipRankinginfo(m_SubScreen.GroupId, 1);
        /// <summary>
        /// Null when the ranking info or the player's own entry is missing; IsFit checks treat null
        /// as "no rank".
        /// </summary>
        protected int? PlayerRank
        {
            get
            {
                if (m_RankingInfo == null)
                    return null;

                if (m_RankingInfo.userPlayerData == null)
                    return null;

                return m_RankingInfo.userPlayerData.rank;
            }
        }

        /// <summary>
        /// Null when there is no ranking info or no border entry; OverBorderLayout treats a null
        /// border as "every ranked player is above it".
        /// </summary>
        protected int? BorderRank
        {
            get
            {
                if (m_RankingInfo == null)
                    return null;

                if (m_RankingInfo.borderPlayerData == null)
                    return null;

                return m_RankingInfo.borderPlayerData.rank;
            }
        }

        /// <summary>
        /// Also null while CutOffTime is exactly 0, so outside the cutoff countdown every layout
        /// drops the cutoff marker and IsPinch is false.
        /// </summary>
        protected int? CutoffRank
        {
            get
            {
                if (m_RankingInfo == null)
                    return null;

                if (m_RankingInfo.cutOffLinePlayerData == null)
                    return null;

                if (m_SubScreen == null)
                    return null;

                if (m_SubScreen.CutOffTime == 0d)
                    return null;

                return m_RankingInfo.cutOffLinePlayerData.rank;
            }
        }

        /// <summary>
        /// False before the first battle of the current match; DefaultLayout fits and the player
        /// icon shows the no-entry state in that case.
        /// </summary>
        protected bool HasBattleCount
        {
            get
            {
                if (m_SubScreen == null)
                    return false;

                return (m_SubScreen.CurrentBattleCount > 0);
            }
        }

        /// <summary>
        /// True only when the player has battled, both ranks exist, the player is ranked below the
        /// cutoff (larger number) and the cutoff countdown is running and close to its end.
        /// </summary>
        protected bool IsPinch
        {
            get
            {
                if (HasBattleCount == false)
                    return false;

                if (PlayerRank == null)
                    return false;

                if (CutoffRank == null)
                    return false;

                if (PlayerRank <= CutoffRank)
                    return false;

                // 6 * 5 * 10 = 300, the same value as BattleButtonEffectThreshold. Example:
                // CutOffTime 120, player rank 480, cutoff rank 400 gives true; with CutOffTime 400
                // it is false.
                return 0d < m_SubScreen.CutOffTime
                    && m_SubScreen.CutOffTime <= 6f * 5 * 10;
            }
        }

        /// <summary>
        /// Shortcuts to the sub-screen's serialized widgets so the layout code reads them without
        /// repeating m_SubScreen.
        /// </summary>
        private WidgetChampionshipRankingDisplayIcon UserIcon => m_SubScreen.m_RankObjUser;

        private WidgetChampionshipRankingDisplayIcon TopIcon => m_SubScreen.m_RankObjTop;

        private WidgetChampionshipRankingDisplayIcon SecondIcon => m_SubScreen.m_RankObjSecondUser;

        private WidgetChampionshipRankingDisplayIcon BorderLine => m_SubScreen.m_RankObjBorder;

        private WidgetChampionshipRankingDisplayIcon CutoffLine => m_SubScreen.m_RankObjCutOffLine;

        private UILabel StatusLabel => m_SubScreen.m_RankStatusLabel;

        private ParticleSystem PinchEffect => m_SubScreen.PinchEffect;

        public AbstractRankingLayout(ChampionshipSubScreenConfirm subScreen)
        {
            m_SubScreen = subScreen;
        }

        public abstract bool IsFit { get; }

        /// <summary>
        /// Each step shows or hides its own widget independently, so a layout that returns null for
        /// one Y never leaves a stale icon from the previous layout; the pinch particle is toggled
        /// last from IsPinch.
        /// </summary>
        public void Display()
        {
            Debug.Log("ChampionshipRanking DisplayType : " + GetType().Name);
            SetupPlayerIcon();
            SetupTopIcon();
            SetupSecondIcon();
            SetupBorderLine();
            SetupCutoffLine();
            SetupStatusLabel();

            UIUtil.SetActive(PinchEffect, IsPinch);
        }

        /// <summary>
        /// Hidden when the layout gives no UserY or there is no own entry; otherwise placed at
        /// UserY, with the no-entry look before the first battle.
        /// </summary>
        private void SetupPlayerIcon()
        {
            if (UserY == null || m_RankingInfo == null || m_RankingInfo.userPlayerData == null)
            {
                UIUtil.SetActive(UserIcon, false);
                return;
            }

            var pos = 0f;

            // Before entry the icon is always shown, even if the rank would match the border or
            // cutoff, because those checks come after this return.
            if (HasBattleCount == false)
            {
                // エントリー前
                UIUtil.SetActive(UserIcon, true);
                UserIcon.SetIconObj(m_RankingInfo.userPlayerData, true, m_SubScreen.TodaySchedule.RoundType);
                UserIcon.SetIconPosition(UserY ?? 0f);
                UserIcon.SetNoEntry();
                return;
            }

            pos = UserY ?? 0f;

            // When the player holds exactly the border or cutoff rank, that marker already carries
            // the player's entry, so the separate user icon is hidden to avoid a duplicate.
            if (BorderY != null && PlayerRank == BorderRank)
            {
                UIUtil.SetActive(UserIcon, false);
                return;
            }
            if (CutoffY != null && PlayerRank == CutoffRank)
            {
                UIUtil.SetActive(UserIcon, false);
                return;
            }

            UIUtil.SetActive(UserIcon, true);
            UserIcon.SetIconObj(m_RankingInfo.userPlayerData, true, m_SubScreen.TodaySchedule.RoundType);
            UserIcon.SetIconPosition(pos);
        }

        private void SetupTopIcon()
        {
            // The top icon marks itself as the player's when topPlayerData.IsSelfRank() says so,
            // which is how TopLayout shows the player at first place.
            if (TopY == null || m_RankingInfo == null || m_RankingInfo.topPlayerData == null)
            {
                UIUtil.SetActive(TopIcon, false);
                return;
            }

            UIUtil.SetActive(TopIcon, true);
            TopIcon.SetIconObj(m_RankingInfo.topPlayerData, m_RankingInfo.topPlayerData.IsSelfRank(), m_SubScreen.TodaySchedule.RoundType);
            TopIcon.SetIconPosition(TopY ?? 0f);
        }

        private void SetupSecondIcon()
        {
            if (SecondY == null || m_RankingInfo == null || m_RankingInfo.secondUserPlayerData == null)
            {
                UIUtil.SetActive(SecondIcon, false);
                return;
            }

            UIUtil.SetActive(SecondIcon, true);
            // Passes false for the self flag, unlike the top, border and cutoff markers which ask
            // IsSelfRank.
            SecondIcon.SetIconObj(m_RankingInfo.secondUserPlayerData, false, m_SubScreen.TodaySchedule.RoundType);
            SecondIcon.SetIconPosition(SecondY ?? 0f);
        }

        private void SetupBorderLine()
        {
            if (BorderY == null || m_RankingInfo == null || m_RankingInfo.borderPlayerData == null)
            {
                UIUtil.SetActive(BorderLine, false);
                return;
            }

            float pos = BorderY ?? 0f;
            // A border at first place overrides the layout's BorderY with CommonTopBorderY (108)
            // so the line sits near the top icon at 165 rather than at the layout value.
            if (BorderRank == 1)
                pos = CommonTopBorderY;

            UIUtil.SetActive(BorderLine, true);
            BorderLine.SetIconObj(m_RankingInfo.borderPlayerData, m_RankingInfo.borderPlayerData.IsSelfRank(), m_SubScreen.TodaySchedule.RoundType);
            BorderLine.SetIconPosition(pos);
            BorderLine.SetBorderRankNumLabel(BorderRank.Value);
            BorderLine.SetBorderNameLabel(m_RankingInfo.borderName);

            // With the border at rank 1 only the line part is shown, since the top icon already
            // represents that player.
            if (m_RankingInfo.borderPlayerData.rank == 1)
                BorderLine.ShowOnlyLineObj();
        }

        private void SetupCutoffLine()
        {
            if (CutoffY == null || m_RankingInfo == null || m_RankingInfo.cutOffLinePlayerData == null)
            {
                UIUtil.SetActive(CutoffLine, false);
                return;
            }

            UIUtil.SetActive(CutoffLine, true);
            CutoffLine.SetIconObj(m_RankingInfo.cutOffLinePlayerData, m_RankingInfo.cutOffLinePlayerData.IsSelfRank(), m_SubScreen.TodaySchedule.RoundType);
            CutoffLine.SetIconPosition(CutoffY ?? 0f);
        }

        /// <summary>
        /// Status null hides the label; otherwise the text is set and the slide tween replays on
        /// every Display call.
        /// </summary>
        private void SetupStatusLabel()
        {
            Debug.Log("Status : " + Status);
            if (Status == null)
            {
                UIUtil.SetActive(StatusLabel, false);
                return;
            }

            // When UIUtil.SetActive reports false the label is left without text or tweens.
            if (UIUtil.SetActive(StatusLabel, true) == false)
                return;

            UIUtil.SetText(StatusLabel, Status);

            // Expects TweenPosition and TweenColor components on the label's object;
            // ResetToBeginning before PlayForward makes the animation restart from its start on
            // each redraw.
            var position = StatusLabel.gameObject.GetComponent<TweenPosition>();
            position.enabled = true;
            position.ResetToBeginning();
            position.PlayForward();

            // The colour tween runs only in the pinch state; otherwise it is disabled so the label
            // no longer animates its colour.
            if (IsPinch)
            {
                var color = StatusLabel.gameObject.GetComponent<TweenColor>();
                color.enabled = true;
                color.ResetToBeginning();
                color.PlayForward();
            }
            else
            {
                var color = StatusLabel.gameObject.GetComponent<TweenColor>();
                color.enabled = false;
            }


        }

        /// <summary>
        /// Defaults of null mean "not shown"; each subclass overrides only the elements it places.
        /// </summary>
        protected virtual float? UserY { get { return null; } }

        protected virtual float? TopY { get { return null; } }

        protected virtual float? SecondY { get { return null; } }

        protected virtual float? BorderY { get { return null; } }

        protected virtual float? CutoffY { get { return null; } }

        protected virtual string Status { get { return null; } }
    }

    /// <summary>
    /// Layout for a player with no rank (null or 0) or no battles yet: only the player icon at -100
    /// and the first navigation text.
    /// </summary>
    public class DefaultLayout : AbstractRankingLayout
    {
        public DefaultLayout(ChampionshipSubScreenConfirm subScreen) : base(subScreen) { }

        public override bool IsFit
        {
            get
            {
                // A missing rank and rank 0 are treated alike through the ?? 0 fallback.
                if ((PlayerRank ?? 0) == 0)
                    return true;

                return HasBattleCount == false;
            }
        }

        protected override float? UserY { get { return -100f; } }

        protected override string Status
        {
            get { return UIManager.LocalizeKey("CHAMPIONSHIP_NAVIGATE_TEXT_01"); }
        }
    }

    /// <summary>
    /// Layout for the first-place player: top icon, second place below it, border and optional
    /// cutoff markers.
    /// </summary>
    public class TopLayout : AbstractRankingLayout
    {
        public TopLayout(ChampionshipSubScreenConfirm subScreen) : base(subScreen) { }

        public override bool IsFit
        {
            get
            {
                if (PlayerRank == null)
                    return false;

                return PlayerRank == 1;
            }
        }

        protected override float? TopY { get { return CommonTopY; } }

        protected override float? SecondY
        {
            // When the border is at rank 2 the border marker already shows the second player, so
            // the second icon is hidden.
            get { return BorderRank == 2 ? null : (float?)80f; }
        }

        protected override float? BorderY { get { return -10f; } }

        protected override float? CutoffY
        {
            get { return CutoffRank == null ? null : (float?)-100f; }
        }

        protected override string Status
        {
            get
            {
                if (m_RankingInfo == null)
                    return null;

                if (m_RankingInfo.userPlayerData == null)
                    return null;

                if (m_RankingInfo.secondUserPlayerData == null)
                    return null;

                // Lead over second place. Example: own score 1500, second 1420 gives 80 in the
                // text.
                var score = m_RankingInfo.userPlayerData.score - m_RankingInfo.secondUserPlayerData.score;
                return UIUtil.Format(UIManager.LocalizeKey("CHAMPIONSHIP_NAVIGATE_TEXT_04"), score);
            }
        }
    }

    /// <summary>
    /// Layout for a player at or above the border rank, or any ranked player when there is no
    /// border.
    /// </summary>
    public class OverBorderLayout : AbstractRankingLayout
    {
        public OverBorderLayout(ChampionshipSubScreenConfirm subScreen) : base(subScreen) { }

        public override bool IsFit
        {
            get
            {
                if (PlayerRank == null)
                    return false;

                // Without a border every ranked player fits here, so the later layouts are reached
                // only when a border exists.
                if (BorderRank == null)
                    return true;

                return (PlayerRank <= BorderRank);
            }
        }

        protected override float? UserY { get { return 70f; } }

        protected override float? TopY { get { return CommonTopY; } }

        protected override float? BorderY { get { return -10f; } }

        protected override float? CutoffY
        {
            get { return CutoffRank == null ? null : (float?)-100f; }
        }

        protected override string Status
        {
            get
            {
                if (m_RankingInfo == null)
                    return null;

                if (m_RankingInfo.topPlayerData == null)
                    return null;

                if (m_RankingInfo.userPlayerData == null)
                    return null;

                // Gap to the leader plus one. Example: top 2000, own 1800 gives 201.
                var score = m_RankingInfo.topPlayerData.score - m_RankingInfo.userPlayerData.score;
                return UIUtil.Format(UIManager.LocalizeKey("CHAMPIONSHIP_NAVIGATE_TEXT_02"), score + 1);
            }
        }
    }

    /// <summary>
    /// Layout for a player below the border but not below the cutoff; with no cutoff any rank below
    /// the border fits.
    /// </summary>
    public class OverCutoffLayout : AbstractRankingLayout
    {
        public OverCutoffLayout(ChampionshipSubScreenConfirm subScreen) : base(subScreen) { }

        public override bool IsFit
        {
            get
            {
                if (PlayerRank == null)
                    return false;

                if (BorderRank == null)
                    return false;

                // Example: border 100, cutoff null, player 250 fits because only the border
                // comparison applies.
                if (CutoffRank == null)
                    return (BorderRank < PlayerRank);

                return (BorderRank < PlayerRank) && (PlayerRank <= CutoffRank);
            }
        }

        protected override float? UserY { get { return -35f; } }

        protected override float? TopY { get { return CommonTopY; } }

        protected override float? BorderY { get { return 30f; } }

        protected override float? CutoffY
        {
            get { return CutoffRank == null ? null : (float?)-100f; }
        }

        protected override string Status
        {
            get
            {
                if (m_RankingInfo == null)
                    return null;

                if (m_RankingInfo.borderPlayerData == null)
                    return null;

                if (m_RankingInfo.userPlayerData == null)
                    return null;

                var score = m_RankingInfo.borderPlayerData.score - m_RankingInfo.userPlayerData.score;
                // In a final round that ChampionshipScheduleInfo.IsFinal accepts, text 05 is used
                // without the border name; every other round names the border through text 03.
                if ((m_RankingInfo.roundType == (int)PvPInfomation.RoundType.FINAL)    // 決勝
                    && ChampionshipScheduleInfo.IsFinal((PvPInfomation.RoundType)m_RankingInfo.roundType, m_RankingInfo.roundId)   // １位決定戦
                   )
                    return UIUtil.Format(UIManager.LocalizeKey("CHAMPIONSHIP_NAVIGATE_TEXT_05"), score + 1);

                return UIUtil.Format(UIManager.LocalizeKey("CHAMPIONSHIP_NAVIGATE_TEXT_03"), m_RankingInfo.borderName, score + 1);
            }
        }
    }

    /// <summary>
    /// Layout for a player ranked below the cutoff; the cutoff marker moves up to -40, above the
    /// player at -100.
    /// </summary>
    public class UnderCutoffLayout : AbstractRankingLayout
    {
        public UnderCutoffLayout(ChampionshipSubScreenConfirm subScreen) : base(subScreen) { }

        public override bool IsFit
        {
            get
            {
                if (PlayerRank == null)
                    return false;

                if (CutoffRank == null)
                    return false;

                return (CutoffRank < PlayerRank);
            }
        }

        protected override float? UserY { get { return -100f; } }

        protected override float? TopY { get { return CommonTopY; } }

        protected override float? BorderY { get { return 30f; } }

        protected override float? CutoffY
        {
            get { return CutoffRank == null ? null : (float?)-40f; }
        }

        protected override string Status
        {
            get
            {
                if (m_RankingInfo == null)
                    return null;

                if (m_RankingInfo.cutOffLinePlayerData == null)
                    return null;

                if (m_RankingInfo.userPlayerData == null)
                    return null;

                var score = m_RankingInfo.cutOffLinePlayerData.score - m_RankingInfo.userPlayerData.score;
                // In the pinch state the shorter text 06 is used, and the label also gets the
                // colour tween in SetupStatusLabel.
                if (IsPinch)
                    return UIUtil.Format(UIManager.LocalizeKey("CHAMPIONSHIP_NAVIGATE_TEXT_06"), score + 1);

                // Gap to the cutoff plus one, with the lose-line name as the first argument.
                // Example: cutoff 900, own 850 gives 51.
                return UIUtil.Format(UIManager.LocalizeKey("CHAMPIONSHIP_NAVIGATE_TEXT_03"), UIManager.LocalizeKey("CHAMPIONSHIP_COIN_LOSE_LINE"), score + 1);
            }
        }
    }

    /// <summary>
    /// Fallback that fits whenever reached and hides every element, since all its Y values and
    /// Status are null; it keeps SetRankingView from ending with no layout displayed.
    /// </summary>
    public class NoneLayout : AbstractRankingLayout
    {
        public NoneLayout(ChampionshipSubScreenConfirm subScreen) : base(subScreen) { }

        public override bool IsFit { get { return true; } }

        protected override float? UserY { get { return null; } }

        protected override float? TopY { get { return null; } }

        protected override float? SecondY { get { return null; } }

        protected override float? BorderY { get { return null; } }

        protected override float? CutoffY { get { return null; } }

        protected override string Status { get { return null; } }
    }

    /// <summary>
    /// A held bet button starts repeating after 0.5 s and then steps about every 0.05 s; see
    /// UpdatePlusBet.
    /// </summary>
    private const float         BetPressThreashold  = 0.5f;     // ベット連続増加開始時間
    private const float         BetIntervalTime     = 0.05f;    // ベット連続増加間隔
    /// <summary>
    /// Red channel of FlameTexture grows by 0.1 per coin bet, reaching 1 at 10 coins.
    /// </summary>
    private const float         FlameRedRatePerBet  = 0.1f;     // 掛け金増減による炎の赤み増減割合
    private const int           MAX_COIN_ANIM       = 10;       // コイン演出最大値
    private const int           RANKING_DEFAULT_PERCENT = 20;   // ランキングデフォルト表示人数％
    /// <summary>
    /// Seconds left before close at which the battle button effect switches on (5 * 60 = 300).
    /// </summary>
    private const int           BattleButtonEffectThreshold = 5 * 60;   // バトルボタンエフェクト開始残り時間(秒)

    /// <summary>
    /// Must stay in descending order: TweenIndex walks it from the start, and SetupCloseTime pulses
    /// the cutoff timer each time the countdown crosses one of these values.
    /// </summary>
    private static readonly int[] TweenTiming = { 600, 300, 240, 180, 120, 60 };   // カットオフ演出を行う残り時間(秒)

    /// <summary>
    /// Order matters: SetRankingView uses the first entry whose IsFit is true, so DefaultLayout and
    /// TopLayout win before the rank-band layouts, and NoneLayout must stay last.
    /// </summary>
    private List<System.Func<ChampionshipSubScreenConfirm, IRankingLayout>> RankingLayoutFactoryList = new List<System.Func<ChampionshipSubScreenConfirm, IRankingLayout>>
    {
        x => new DefaultLayout(x),
        x => new TopLayout(x),
        x => new OverBorderLayout(x),
        x => new OverCutoffLayout(x),
        x => new UnderCutoffLayout(x),
        x => new NoneLayout(x),
    };

    /// <summary>
    ///  インスペクタ表示のラベルの名前相違箇所があるため、"SerializeField"を用いて描画する変数名を明示
    /// </summary>
    #region ***** Inspector values *****

    [SerializeField] private List<GameObject>    DecorationListRookie;
    /// <summary>
    /// Entries are matched by index to the numeric RoundType in SetupDecoration; only one list is
    /// used, chosen by league level.
    /// </summary>
    [SerializeField] private List<GameObject>    DecorationListVeteran;
    /// <summary>
    /// Indexed by LOBI_BUTTON, so it needs at least four entries.
    /// </summary>
    [SerializeField] private GameObject[]        m_lobiButtonList;                   ///<SideMenuのレック/マイクボタン

    // For Party
    [SerializeField, Header("For Party")]   private GameObject  m_PartyHolder;
    /// <summary>
    /// Index 0 is the normal indicator position, index 1 is used when ArtifactManager reports the
    /// deck as enabled.
    /// </summary>
    [SerializeField] private Vector2[]  m_PartyIndicatorPosList;        ///<パーティーmax時のインジケータアタッチするためのパーティーレイアウト調整

    // For Entry
    [SerializeField, Header("For Entry")]   private ParticleSystem  InitializeCoinAnimation;

    // For ArenaPass
    [SerializeField, Header("For ArenaPass")]   private GameObject  ArenaPassButton;
    [SerializeField] private GameObject ArenaPassInfo;
    [SerializeField] private UILabel    PassEndTimeLabel;
    [SerializeField] private GameObject StaminaZeroObj;         // 無料中はスタミナ０固定。

    // For Bet
    [SerializeField, Header("For Bet")]  private UILabel     CurrentPointLabel;
    [SerializeField] private UILabel     WinPointLabel;
    [SerializeField] private UILabel     LosePointLabel;
    [SerializeField] private UILabel     BetPointLabel;
    [SerializeField] private UILabel     MaxBetLabel;
    [SerializeField] private UILabel     BetLifeLabel;
    [SerializeField] private GameObject  CloseTimeParent;
    [SerializeField] private UILabel     CloseTimeLabel;
    [SerializeField] private GameObject  CutOffTimeParent;
    [SerializeField] private UILabel     CutOffTimeLabel;
    /// <summary>
    /// Pulsed by SetupCloseTime when the cutoff countdown crosses a TweenTiming value.
    /// </summary>
    [SerializeField] private TweenScale  CutOffTimeTween;
    [SerializeField] private UIPanel     CloseTimePanel;
    [SerializeField] private GameObject  StartButtonObj;
    [SerializeField] private GameObject  PlusButtonObject;
    [SerializeField] private GameObject  MinusButtonObject;
    [SerializeField] private ParticleSystem PlusButtonEffect;
    [SerializeField] private ParticleSystem MinusButtonEffect;
    /// <summary>
    /// Each effect's material gets the coin item texture in SetupCoin, so collabo coins replace the
    /// default art.
    /// </summary>
    [SerializeField] private ParticleSystem[] CoinBetEffects;
    [SerializeField] private ParticleSystem PlusCoinEffect;
    [SerializeField] private ParticleSystem MinusCoinEffect;
    [SerializeField] private TweenScale WinPointTweenScale;
    [SerializeField] private TweenColor WinPointTweenColor;
    [SerializeField] private TweenScale LosePointTweenScale;
    [SerializeField] private TweenColor LosePointTweenColor;
    [SerializeField] private TweenScale LifeIconTween;
    [SerializeField] private TweenScale BetLifeTween;
    /// <summary>
    /// Only its red channel is changed, by SetupFireEffect, from the current bet.
    /// </summary>
    [SerializeField] private UITexture  FlameTexture;
    [SerializeField] private GameObject BetTutorial;
    [SerializeField] private GameObject BattleTutorial;
    /// <summary>
    /// Once switched on by SetupBattleButtonEffect it stays on for the rest of the visit, since
    /// that method never turns it off.
    /// </summary>
    [SerializeField] private GameObject BattleButtonEffect;

    #region ***** Rankingビュー *****
    // コンテナ
    [SerializeField, Header(" Ranking View")] private UILabel m_TitleLeagueNameLabel;  ///< チャンピオンシップ タイトルリーグ名ラベル
    [SerializeField] private UILabel m_TitleSegmentLabel;           ///< チャンピオンシップ 第○回戦
    [SerializeField] private UILabel m_TitleTimeLabel;              ///< チャンピオンシップ タイトル時間

    [SerializeField] private UITexture m_RankingShapeBgTexture;     ///< Rankingの帯状のplane
    [SerializeField] private GameObject m_RankingAnimationWidgetContainner; ///< リザルトアニメーションコンテナ
    // プレイヤーランキング棒の全体Widget
    [SerializeField] private UIWidget m_RankViewObj;                ///< ＰｌａｙｅｒランキングWidgetAllContainner
    /// <summary>
    /// These five markers are driven only through the layout classes' alias properties.
    /// </summary>
    [SerializeField] private WidgetChampionshipRankingDisplayIcon m_RankObjUser;               ///< プレイヤー自身の残り時間、目標順位
    [SerializeField] private WidgetChampionshipRankingDisplayIcon m_RankObjBorder;              ///< ボーダー
    [SerializeField] private WidgetChampionshipRankingDisplayIcon m_RankObjTop;                 ///< 1番目
    [SerializeField] private WidgetChampionshipRankingDisplayIcon m_RankObjCutOffLine;                ///< カットオフ
    [SerializeField] private WidgetChampionshipRankingDisplayIcon m_RankObjSecondUser;          ///< ２番目
    [SerializeField] private UILabel m_RankStatusLabel;             ///< ステータス表示
    /// <summary>
    /// Disabled for two seconds after each reload press by WaitReloadUnlock.
    /// </summary>
    [SerializeField] private UIButton m_RankObjReloadBtn;           ///< ランキングリロードボタン
    [SerializeField] private UILabel CutOffTimerLabel;                   // カットオフタイマー
    [SerializeField] private ParticleSystem PinchEffect;                // ピンチエフェクト

    #endregion

    #region ***** Collabo *****

    [SerializeField, Header("Collabo")] private UISprite m_BetCoinSprite;     ///< ベットコインのスプライト
    #endregion

    #endregion

    #region ***** Members *****
    /// <summary>
    /// Copy of the parent's DisplayInfo at the last Setup; UpdateDisplayInfo compares its
    /// ServerTime to notice when the parent swapped in new data.
    /// </summary>
    private ScreenChampionship.ChampionshipDisplayInfo   DisplayInfo;
    private WidgetQuestPartyContainer   m_WQPC;                ///< 下部のPartyHolderに表示するWidgetQuestPartyContainer
    private PageIndicator               m_PartyIndicator;      ///< 下部にぶら下げた、パーティ番号インジケータ
    private Vector2                     m_PartyIndicatorPosition; ///<パーティーmax時のインジケータアタッチするためのパーティーレイアウト調整
    /// <summary>
    /// Total party index of the party shown in the centre; SetupBattleButton checks this party for
    /// a full monster count.
    /// </summary>
    private int                         m_CenterIndex;
    /// <summary>
    /// Backing value for CurrentBet; write through the property so the static default follows.
    /// </summary>
    private int                         _CurrentBet;
    /// <summary>
    /// Seconds the plus button has been held, or null when not held; non-null also blocks
    /// OnMinusPress and enables the plus effects.
    /// </summary>
    private float?      PlusBetPressTime;
    private float?      MinusBetPressTime;
    /// <summary>
    /// Pass state at the last SetupArenaPass, so UpdateArenaPass redraws only when ownership
    /// changes.
    /// </summary>
    private bool        DisplayHasArenaPass;            // 表示されてる内容がArenaPassを持っていそうか
    private float       MilliSecDiff;                    // Timer用
    /// <summary>
    /// Bet value at the last effect playback; UpdateBetAnimation fires once when CurrentBet moves
    /// away from it.
    /// </summary>
    private int         SaveCurrentBet;
    private WidgetChampionshipRankingAnimation    m_rankingAnimationWidget;         ///<戦闘結果のリザルトアニメーションのWidget
    private bool        IsReservedRankingAnimation;     ///< バトル後のランキングアニメを待機中。アニメーション可能なタイミングになったら処理してもらうためのフラグ。
    private bool        IsWaitingRankingResponse;       ///<ランキングのwebapi応答待ちをしている間にランキングボタンを押されて通信が乱れるのを防ぐためのフラグ
    private bool        IsLockReloadButton;             ///< ランキングリロードボタンロック中
    private bool        IsFinishedTutorial;
    /// <summary>
    /// Whole seconds shown on CutOffTimerLabel, to skip rewriting the text until the second
    /// changes.
    /// </summary>
    private int         LastCutOffLimitTime;
    private PopupPvPBattleReady BattleReady;
    /// <summary>
    /// Whether a bet button was held on the previous check; used by UpdateBetFinishAnimation to
    /// detect the release.
    /// </summary>
    private bool        SaveIsBet;
    private double      DisplayCutOffTime;              // 前回表示したカットオフ残り時間
    /// <summary>
    /// Starts at 0; on the first countdown frame no pulse plays because DisplayCutOffTime is still
    /// 0, and the skip loop then moves past values already behind.
    /// </summary>
    private int         TweenIndex;                     // 次に演出を行うTweenTimingの位置
    #endregion

    #region ***** Property *****

    override public ScreenChampionship.SubScreen SubScreen
    {
        get { return ScreenChampionship.SubScreen.CONFIRM; }
    }

    /// <summary>
    /// Blocks updates only while a battle-ready popup is open and reports a successful match; with
    /// no popup, or once it closes and clears BattleReady, updates continue.
    /// </summary>
    override public bool CanUpdate
    {
        get
        {
            if (BattleReady == null)
                return true;

            if (BattleReady.gameObject == null)
                return true;

            return (BattleReady.IsMatchingSuccess == false);
        }
    }

    /// <summary>
    /// True only when a free pass record exists and reports itself valid.
    /// </summary>
    private bool HasArenaPass
    {
        get
        {
            var pass = masterDataManager.Instance.userDataInfo.UserArenaFreePass;
            if ((pass != null) && pass.IsValid)
                return true;

            return false;
        }
    }

    /// <summary>
    /// 0 when the user has no pass record; SetupPassEndTime then formats that 0 through the date
    /// helper.
    /// </summary>
    private int PassEndTime
    {
        get
        {
            var pass = masterDataManager.Instance.userDataInfo.UserArenaFreePass;
            if (pass != null)
                return pass.ExpireTime;

            return 0;
        }
    }

    /// <summary>
    /// Smallest of the schedule limit, the stamina limit and the coins held. Example: schedule 5,
    /// StaminaMax 100, 30 per bet gives 100 / 30 = 3, coins 10, so 3; with a valid pass the stamina
    /// limit is skipped and the result is 5.
    /// </summary>
    private int MaxBet
    {
        get
        {
            // Without match status the schedule limit is 2; a LifePerBet of 0 uses StaminaMax
            // itself as the stamina limit instead of dividing by zero.
            var maxBetByScehdule  = (MatchStatus == null) ? 2 : MatchStatus.MaxBet;
            var maxBetByStamina   = (LifePerBet == 0) ? MaxLife : (MaxLife / LifePerBet);

            if (HasArenaPass)
                return Mathf.Min(maxBetByScehdule, CurrentPoint);

            return Mathf.Min(Mathf.Min(maxBetByScehdule, maxBetByStamina), CurrentPoint);
        }
    }

    /// <summary>
    /// Clamps the remembered bet to the current MaxBet without changing the stored value. Example:
    /// stored 5, MaxBet 3 reads as 3 while 5 stays stored.
    /// </summary>
    private int DefaultBet
    {
        get { return (MaxBet < _DefaultBet) ? MaxBet : _DefaultBet; }
        set { _DefaultBet = value; }
    }
    /// <summary>
    /// Static, so the remembered bet is shared by all instances and survives leaving and
    /// re-entering the sub-screen; BeforeEnter resets it to 0 on a new entry.
    /// </summary>
    static private int _DefaultBet = 1;     // 一応慣性を持たせる。

    private int CurrentBattleCount
    {
        get { return (MatchStatus == null) ? 0 : MatchStatus.BattleCount; }
    }

    /// <summary>
    /// Falls back to 10 coins without match status; LifePerBet falls back to 10 stamina the same
    /// way.
    /// </summary>
    private int CurrentPoint
    {
        get { return (MatchStatus == null) ? 10 : MatchStatus.Point; }
    }

    private int LifePerBet
    {
        get { return (MatchStatus == null) ? 10 : MatchStatus.BaseStamina; }
    }

    private int MaxLife
    {
        get { return masterDataManager.Instance.userDataInfo.StaminaMax; }
    }

    private int CurrentLife
    {
        get { return masterDataManager.Instance.userDataInfo.Stamina; }
    }

    private int CurrentBetLife
    {
        // アリーナパス所持時はスタミナ消費0固定。
        get { return HasArenaPass ? 0 : CurrentBet * LifePerBet; }
    }

    /// <summary>
    /// Setting the bet also stores it as the static default, so Setup on a later visit starts from
    /// the last chosen bet, clamped by DefaultBet's getter.
    /// </summary>
    private int CurrentBet
    {
        get { return this._CurrentBet; }
        set
        {
            this._CurrentBet = value;
            this.DefaultBet = value;
        }
    }

    /// <summary>
    /// Seconds left in the current match from ScheduleInfo, or 0 without a schedule; CutOffTime
    /// works the same way for the cutoff phase.
    /// </summary>
    private double CloseTime
    {
        get
        {
            if (ScheduleInfo == null)
                return 0f;

            return ScheduleInfo.NowMatchRemainSec;
        }
    }
    private double CutOffTime
    {
        get
        {
            if (ScheduleInfo == null)
                return 0f;

            return ScheduleInfo.NowMatchCutoffRemainSec;
        }
    }

    /// <summary>
    /// Also true with no schedule, since CloseTime then reads 0.
    /// </summary>
    private bool IsDisplayBattleButtonEffect
    {
        get { return CloseTime <= BattleButtonEffectThreshold; }
    }

    /// <summary>
    /// "0" is the fallback without match status; ReLoadRankingData treats it as "no group" and
    /// fails at once.
    /// </summary>
    private string GroupId
    {
        get { return (MatchStatus == null) ? "0" : MatchStatus.GroupId; }
    }

    /// <summary>
    /// Reading this property also deactivates every object in the other league's list; other league
    /// types return null and SetupDecoration then does nothing.
    /// </summary>
    private List<GameObject> DecorationList
    {
        get
        {
            switch (masterDataManager.Instance.userDataInfo.LeagueLevelType)
            {
                case PvPInfomation.LeagueLevelType.ROOKIE:
                    for (int i = 0; i < DecorationListVeteran.Count; i++)
                        UIUtil.SetActive(DecorationListVeteran[i], false);
                    return DecorationListRookie;
                case PvPInfomation.LeagueLevelType.VETERAN:
                    for (int i = 0; i < DecorationListRookie.Count; i++)
                        UIUtil.SetActive(DecorationListRookie[i], false);
                    return DecorationListVeteran;
                default:
                    return null;
            }
        }
    }


    #endregion

    #region ***** Initializing *****

    /// <summary>
    ///  初期化処理（従来のStart()に該当します)
    /// </summary>
    protected override void InitializeSubScreen(Dictionary<string, object> param)
    {
        // Clears the ranking-animation and reload flags so a reused instance starts without a
        // pending animation or a stuck request lock.
        SaveCurrentBet  = CurrentBet;
        IsReservedRankingAnimation  = false;
        IsWaitingRankingResponse    = false;
        IsLockReloadButton          = false;

        // The party widgets are built by a coroutine one frame later, so they are not ready when
        // Setup runs on the next line.
        LoadPartyHolder();
        m_Screen.UI.SetPanelDepthByParent(CloseTimePanel, 1);   // 「（表示中）」を表示するパネルの深度調整

        DisplayInfo = m_Screen.DisplayInfo;
        Setup();

        // Root and check buttons start hidden; SetLobiView turns them back on only when the
        // device, tutorial and REC/MIKE references all pass.
        m_lobiButtonList[(int)LOBI_BUTTON.ROOT].SetActive(false);
        m_lobiButtonList[(int)LOBI_BUTTON.CHECK].SetActive(false);

        if (m_lobiButtonList[(int)LOBI_BUTTON.MIKE] != null &&
            m_lobiButtonList[(int)LOBI_BUTTON.REC] != null &&
            masterDataManager.Instance.tutorialData.IsTutorial == false &&              // チュートリアル外
            AdditionalTutorialManager.Instance.IsFlgOn(AdditionalTutorialManager.TUTORIAL_STEP.ArenaNPCBattle) &&  // 追加チュートリアル中
            RecWrapper.Instance.IsSupported)    // Lobiが有効な端末
        {
            SetLobiView();
        }

        // Arriving from a battle result with a changed rank reserves the ranking animation for
        // AfterEnter; this check must run before AfterEnter's FlashLastRank overwrites the stored
        // last rank.
        if (param != null && param.ContainsKey("fromResult") && IsPlayRankingAnimation())
        {
            IsReservedRankingAnimation = true;
        }
    }

    #endregion

    #region ***** Main Logic *****

    /// <summary>
    /// Runs every frame while the object is active and the parent screen is set.
    /// </summary>
    void Update()
    {
        // 開いてないScreenは即リターン
        if (gameObject.activeSelf == false)
            return;

        if (m_Screen == null)
            return;

        // Timer text first, then pass changes, held-button repeats and effects, and finally a full
        // rebuild if the parent replaced its DisplayInfo.
        UpdateCloseTime();
        UpdateCutOffTime();
        UpdateArenaPass();
        UpdateBetInfo();
        UpdateDisplayInfo();
    }

    private void UpdateCloseTime()
    {
        SetupBattleButtonEffect();
        SetupCloseTime();
    }

    /// <summary>
    /// Rewrites the cutoff timer text only when the whole-second value changes.
    /// </summary>
    private void UpdateCutOffTime()
    {
        if (CutOffTimerLabel == null)
            return;

        // Example: 125.7 and 125.2 both truncate to 125, so the text is written once for that
        // second.
        if (LastCutOffLimitTime == (int)CutOffTime)
            return;

        // The remaining seconds are passed through the date conversion helper and printed as
        // minutes and seconds.
        var time = UIUtil.ConvertUnixTimeToDateTime(CutOffTime).ToString("mm:ss");
        CutOffTimerLabel.text = string.Format(UIManager.LocalizeKey("CHAMPIONSHIP_COIN_REMAINIG_TIME"), time);
        LastCutOffLimitTime = (int)CutOffTime;
    }

    /// <summary>
    /// Redraws pass widgets and stamina cost only on the frame pass ownership changes, for example
    /// after buying or expiring a pass.
    /// </summary>
    private void UpdateArenaPass()
    {
        if (HasArenaPass == DisplayHasArenaPass)
            return;

        SetupArenaPass();
        SetupBetLife();
    }

    // 表示内容の数字関連の更新処理
    private void UpdateBetInfo()
    {
        UpdatePlusBet();
        UpdateMinusBet();
        UpdateBetAnimation();
        UpdateBetFinishAnimation();
    }

    /// <summary>
    ///  パスの購入(？)などにより、SubScreenが放っておかれていたが、戻ってきたケースの更新処理
    /// </summary>
    private void UpdateDisplayInfo()
    {
        if (m_Screen == null)
            return;

        if (m_Screen.DisplayInfo == null)
            return;

        // Until InitializeSubScreen or BeforeEnter has stored a DisplayInfo there is nothing to
        // compare against.
        if (DisplayInfo == null)
            return;

        // DisplayInfoの差し替えが行われているか？
        if (m_Screen.DisplayInfo.ServerTime == DisplayInfo.ServerTime)
            return;

        // A different ServerTime means the parent replaced its data, so the whole view is rebuilt;
        // Setup also resets CurrentBet to DefaultBet.
        DisplayInfo = m_Screen.DisplayInfo;
        Setup();
    }

    // 掛け金を最大or押す秒数に応じて自動で増やすロジック[運営要望]
    private void UpdatePlusBet()
    {
        // Adds frame time while the button is held; past 0.5 s each step removes 0.05 s, so the
        // timer must climb back over the threshold before the next step. Example: at about 0.0167
        // s per frame this gives one bet step roughly every three frames.
        if (PlusBetPressTime == null)
            return;

        PlusBetPressTime += Time.deltaTime;
        if (PlusBetPressTime <= BetPressThreashold)
            return;

        PlusBetPressTime -= BetIntervalTime;
        OnPlusBet();
    }

    // 掛け金を最低or押す秒数に応じて自動で減らすロジック[運営要望]
    private void UpdateMinusBet()
    {
        // Same repeat rule as UpdatePlusBet for the minus button.
        if (MinusBetPressTime == null)
            return;

        MinusBetPressTime += Time.deltaTime;
        if (MinusBetPressTime <= BetPressThreashold)
            return;

        MinusBetPressTime -= BetIntervalTime;
        OnMinusBet();
    }

    // 掛け金の値でベット画面の表記を変えるロジック
    private void UpdateBetAnimation()
    {
        // Plays effects and recolours the flame once per bet change, whether it came from a tap, a
        // repeat or Setup.
        if (SaveCurrentBet == CurrentBet)
            return;

        SaveCurrentBet = CurrentBet;
        // Each effect checks its own press timer, so only the side being held plays.
        PlayPlusButtonEffect();
        PlayMinusButtonEffect();
        PlayPlusCoinAnimation();
        PlayMinusCoinAnimation();
        SetupFireEffect();
    }

    private void PlayPlusButtonEffect()
    {
        // The first step made by OnPlusPress is seen on the next Update, by which time the timer
        // is set, so it plays unless the button was already released.
        if (PlusBetPressTime == null)
            return;

        if (PlusButtonEffect == null)
            return;

        // BeforeEnter deactivates these effect objects, so they are reactivated before playing.
        if (PlusButtonEffect.gameObject.activeSelf == false)
            PlusButtonEffect.gameObject.SetActive(true);

        PlusButtonEffect.Play();
    }

    private void PlayMinusButtonEffect()
    {
        if (MinusBetPressTime == null)
            return;

        if (MinusButtonEffect == null)
            return;

        if (MinusButtonEffect.gameObject.activeSelf == false)
            MinusButtonEffect.gameObject.SetActive(true);

        MinusButtonEffect.Play();
    }

    private void PlayPlusCoinAnimation()
    {
        // 押してなかったら再生しない
        if (PlusBetPressTime == null)
            return;

        if (PlusCoinEffect == null)
            return;

        if (!PlusCoinEffect.gameObject.activeSelf)
            UIUtil.SetActive(PlusCoinEffect.gameObject, true);

        // A sound plays with every bet step while held, including repeats.
        GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_OK, false, false, 3);
        PlusCoinEffect.Play();
    }

    private void PlayMinusCoinAnimation()
    {
        // 押してなかったら再生しない
        if (MinusBetPressTime == null)
            return;

        if (MinusCoinEffect == null)
            return;

        if (!MinusCoinEffect.gameObject.activeSelf)
            UIUtil.SetActive(MinusCoinEffect.gameObject, true);

        GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_CANCEL, false, false, 3);
        MinusCoinEffect.Play();
    }

    private void UpdateBetFinishAnimation()
    {
        // Plays the win, lose and stamina tweens once, on the first check after a held or tapped
        // button is released; while SaveIsBet is false only the current state is recorded.
        var isBet = (PlusBetPressTime != null) || (MinusBetPressTime != null);

        // 押しっぱでない、一回押しの場合でもOnTapで一回CurrentBetが更新されてFrame単位で演出されないため
        if (SaveIsBet == false)
        {
            SaveIsBet = isBet;
            return;
        }

        if (isBet)
            return;

        SaveIsBet = isBet;
        PlayWinPointTween();
        PlayLosePointTween();
        // With a pass the stamina cost stays 0, so its tween is skipped.
        if (HasArenaPass == false)
            PlayLifeTween();
    }

    // 演出部分
    private void PlayWinPointTween()
    {
        // Win-point scale and colour tweens run together; a missing one skips both.
        if (WinPointTweenScale == null)
            return;

        if (WinPointTweenColor == null)
            return;

        WinPointTweenScale.ResetToBeginning();
        WinPointTweenScale.PlayForward();

        WinPointTweenColor.ResetToBeginning();
        WinPointTweenColor.PlayForward();
    }

    private void PlayLosePointTween()
    {
        if (LosePointTweenScale == null)
            return;

        if (LosePointTweenColor == null)
            return;

        LosePointTweenScale.ResetToBeginning();
        LosePointTweenScale.PlayForward();

        LosePointTweenColor.ResetToBeginning();
        LosePointTweenColor.PlayForward();
    }

    private void PlayLifeTween()
    {
        if (LifeIconTween == null)
            return;

        if (BetLifeTween == null)
            return;

        LifeIconTween.ResetToBeginning();
        LifeIconTween.PlayForward();

        BetLifeTween.ResetToBeginning();
        BetLifeTween.PlayForward();
    }

    #endregion

    #region ***** Button Event *****

    /// <summary>
    /// Rec and mic support: both shows the mic button; rec only shows the rec button; neither shows
    /// rec without the check button. Root stays visible in all three cases.
    /// </summary>
    private void SetLobiView()
    {
        if (RecWrapper.Instance.IsLobiRec == true &&      // Lobiがレックをサポートしている
            RecWrapper.Instance.IsLobiMic == true)        // Lobiがマイクをサポートしている
        {
            m_lobiButtonList[(int)LOBI_BUTTON.ROOT].SetActive(true);
            m_lobiButtonList[(int)LOBI_BUTTON.REC].SetActive(false);
            m_lobiButtonList[(int)LOBI_BUTTON.MIKE].SetActive(true);
            m_lobiButtonList[(int)LOBI_BUTTON.CHECK].SetActive(true);
        }
        else if (RecWrapper.Instance.IsLobiRec == true)   // Lobiがレックだけをサポートしている
        {
            m_lobiButtonList[(int)LOBI_BUTTON.ROOT].SetActive(true);
            m_lobiButtonList[(int)LOBI_BUTTON.REC].SetActive(true);
            m_lobiButtonList[(int)LOBI_BUTTON.MIKE].SetActive(false);
            m_lobiButtonList[(int)LOBI_BUTTON.CHECK].SetActive(true);
        }
        else
        {
            m_lobiButtonList[(int)LOBI_BUTTON.ROOT].SetActive(true);
            m_lobiButtonList[(int)LOBI_BUTTON.REC].SetActive(true);
            m_lobiButtonList[(int)LOBI_BUTTON.MIKE].SetActive(false);
            m_lobiButtonList[(int)LOBI_BUTTON.CHECK].SetActive(false);
        }
    }

    /// <summary>
    /// The settings popup may change support flags, so the buttons are recomputed when it closes.
    /// </summary>
    public void OnTapLobi()
    {
        UIManager.ShowModal("PopupLobiSettings", null, (_result) =>
        {
            SetLobiView();
        });
    }

    /// <summary>
    /// Picks the indicator position for the current deck mode before starting the coroutine that
    /// needs it.
    /// </summary>
    private void LoadPartyHolder()
    {
        int partyYAdjustIndex = 0;
        // ゲーム内の状態に応じて、パーティを並べるy座標位置の補正値取得
        if(Singleton<ArtifactManager>.Instance.IsEnableDeck())
            partyYAdjustIndex = 1;

        float x = m_PartyIndicatorPosList[partyYAdjustIndex].x;
        float y = m_PartyIndicatorPosList[partyYAdjustIndex].y;
        m_PartyIndicatorPosition = new Vector2(x, y);
                
        StartCoroutine(_LoadPartyHolder());
    }

    /// <summary>
    ///  パーティ部分のセットアップ
    /// </summary>
    private IEnumerator _LoadPartyHolder()
    {
        // Waits until the end of the frame before building the party container.
        yield return new WaitForEndOfFrame();

        var setting = new QuestManager.QuestPartySetting(
            rebirthButtonEnable: true,
            artifactButtonEnable: true,
            uniqueButtonEnable: false,
            allCharacterSelectButtonEnable: true,
            groupIndex: 1,
            bothSideButtonsEnable: true,
            type: WidgetQuestParty.BgIndex.ForChampionship,
            battleEnable: true,
            partyIndicatorEnable: true
        );

        // The party container is reparented under m_PartyHolder and given the championship
        // settings before any callbacks are attached.
        m_WQPC = QuestManager.Instance.getQuestPartyContainer(null);
        m_WQPC.SetWidgetQuestPartyGUISetting(setting);
        m_WQPC.ScrollLock(false);
        m_WQPC.ChangeParent(m_PartyHolder , true);

        m_CenterIndex = DataAgent.Instance.LastUsedParty;
        m_Screen.UI.SetPanelDepthByParent(m_WQPC.GetDisplayPanel(), 8);
        // Must run before the callbacks and AdjustPosition below, which all use m_PartyIndicator.
        LoadPartyIndicator(m_WQPC.GetDisplayPanel().depth);
        // Switching party group updates the centre index, grows the indicator if the deck count
        // rose, and rechecks the battle button for the new party.
        m_WQPC.SetPartyGrpChangedCallback((_totalPartyIdx) =>
                                          {
                                              m_CenterIndex = _totalPartyIdx;
                                              UpdatePartyIndicator();
                                              m_PartyIndicator.UpdateIndicator(userData.ConvertTotalPartyIdxToByGrp(_totalPartyIdx), true);
                                              SetupBattleButton();
                                          });

        m_WQPC.SetUpdatePartyEditCallBack(SetupBattleButton);   // Monsterの入れ替えが行われたらバトルボタンの更新が必要
        // The callback stores the last used party only when it is not empty, then rechecks the
        // battle button.
        m_WQPC.UpdateQuestParty((totalPartyIdx) =>
                                {
                                    m_PartyIndicator.UpdateIndicator(userData.ConvertTotalPartyIdxToByGrp(totalPartyIdx), true);
                                    m_CenterIndex = totalPartyIdx;
                                    if (MonsterManager.IsEmptyParty( totalPartyIdx ) == false)
                                    {
                                        MonsterManager.SaveLastUsedParty(totalPartyIdx);
                                    }
                                    SetupBattleButton();
                                }, false);

        // パーティ部分のインジケータのアジャスト
        m_PartyIndicator.AdjustPosition(m_PartyIndicatorPosition.x, m_PartyIndicatorPosition.y);
        // パーティインデックスが１番目か２番目のどっちにいるか示す用
        m_PartyIndicator.UpdateIndicator(userData.ConvertTotalPartyIdxToByGrp(DataAgent.Instance.LastUsedParty), false);

        // 再度チームの状態を見て開始ボタンの更新
        SetupBattleButton();

        // Waits one more frame so the party layout settles before InitializeFinish is called.
        yield return 0;

        InitializeFinish();
    }

    /// <summary>
    /// Built only once per instance; later calls return at once and UpdatePartyIndicator only adds
    /// bulbs.
    /// </summary>
    private void LoadPartyIndicator(int _depth)
    {
        if(m_PartyIndicator != null)
            return;
        
        int maxPartyCnt = masterDataManager.Instance.userDataInfo.CurrentDeckNumByGrp;
        var widget = UIManager.LoadCommonWidget("PartyIndicator");
        m_PartyIndicator = widget.GetComponent<PageIndicator>();
        m_PartyIndicator.BuildIndicator(maxPartyCnt, 4);
        
        // PartyIndicatorも背景焼こみ対策を施す
        UIUtil.RecursiveLayerChange(widget.gameObject.transform, UIManager.LayerNoBlur);
        m_Screen.UI.SetPanelDepthByParent(widget.gameObject.GetComponent<UIPanel>(), 1);

        NGUITools.AddChildWithoutInstantiate(m_PartyHolder, widget.gameObject);
        
        // パーティ部分のインジケータのアジャスト
        m_PartyIndicator.AdjustPosition(m_PartyIndicatorPosition.x, m_PartyIndicatorPosition.y);
    }

    /// <summary>
    ///  パーティサイズが拡張(パーティ最大数が増えたため)
    /// </summary>
    private void UpdatePartyIndicator()
    {
        // Example: 3 bulbs with a deck count now at 5 adds 2 bulbs.
        int maxPartyCnt = masterDataManager.Instance.userDataInfo.CurrentDeckNumByGrp;

        // 増えた数分インジケータを追加
        int distCnt = maxPartyCnt - m_PartyIndicator.BulbCount;
        m_PartyIndicator.AddSubIndicator(distCnt);
    }

    /// <summary>
    ///  表示されている内容を包括的にセットアップする処理
    /// </summary>
    private void Setup()
    {
        // Writing CurrentBet also rewrites the static default with the clamped value; setting
        // SaveCurrentBet to match stops UpdateBetAnimation from treating this reset as a press.
        CurrentBet      = DefaultBet;
        SaveCurrentBet  = DefaultBet;
        SetupDecoration();
        SetupArenaPass();
        SetupCoin();
        SetupBet();
        UIUtil.SetActive(StaminaZeroObj, HasArenaPass );  // 無料中はスタミナ０固定。
        SetupCloseTime();
        SetupBattleButtonEffect();
        SetRankingTitleInfo();
        SetRankingView();
    }

    /// <summary>
    /// Shows only the decoration whose index equals the round type of today's schedule.
    /// </summary>
    private void SetupDecoration()
    {
        if (DecorationList == null)
            return;

        if (TodaySchedule == null)
            return;

        for (int i = 0; i < DecorationList.Count; i++)
        {
            if (DecorationList[i] == null)
                continue;

            // Example: a RoundType whose value is 2 activates the third object and deactivates the
            // rest.
            DecorationList[i].SetActive((i == (int)TodaySchedule.RoundType));
        }
    }

    private void SetupCoin()
    {
        var coinItemID = 3;   // チャンピオンコイン初期アイテムID

        // A collabo with a positive coin item id replaces the default coin texture on the bet
        // effects.
        if (CollaboInfo != null && CollaboInfo.CoinItemID > 0)
            coinItemID = CollaboInfo.CoinItemID;

        for (int i = 0; i < CoinBetEffects.Length; i++)
            AssetManager.SetItemTexture(coinItemID, CoinBetEffects[i].renderer.material);

        // The bet coin sprite is replaced only when the collabo provides a non-empty sprite name.
        if (CollaboInfo != null)
        {
            var spriteName = CollaboInfo.GetCoinSpriteName();
            if (string.IsNullOrEmpty(spriteName) == false)
                m_BetCoinSprite.spriteName = spriteName;
        }
    }

    /// <summary>
    /// Records the shown pass state, then shows the buy button only when a pass product exists, a
    /// recommended id is set and the user has no pass.
    /// </summary>
    private void SetupArenaPass()
    {
        DisplayHasArenaPass = HasArenaPass;

        // ショップで販売中のアリーナパスの情報(販売中かどうかを兼ねる)
        var shopProduct = masterDataManager.Instance.shopData.GetProductByCategory(AssetData.CATEGORY.ARENA_FREE_PASS);
        // 販売ID取得不能なケース or 現在販売中のパス情報が存在しない
        if ((shopProduct == null) || (TopInfo.RecommendFreePassId == 0))
            UIUtil.SetActive(ArenaPassButton, false);
        else
            UIUtil.SetActive(ArenaPassButton, (HasArenaPass == false));

        UIUtil.SetActive(ArenaPassInfo, HasArenaPass);
        SetupPassEndTime();
    }

    private void SetupPassEndTime()
    {
        if (PassEndTimeLabel == null)
            return;

        // Prints PassEndTime through the date helper into the localized end-time text.
        PassEndTimeLabel.text = string.Format(UIManager.LocalizeKey("CHAMPIONSHIP_PASS_END_TIME"), UIUtil.ConvertUnixTimeToDateTime(PassEndTime));
    }
    
    /// <summary>
    /// Refreshes every bet-dependent widget together after the bet changes.
    /// </summary>
    private void SetupBet()
    {
        SetupPlusButton();
        SetupMinusButton();
        SetupBetPoint();
        SetupCurrentPoint();
        SetupMaxBet();
        SetupWinPoint();
        SetupLosePoint();
        SetupBetLife();

        SetupFireEffect();
        // Battle button is rechecked because a bet of 0 disables it.
        SetupBattleButton();
    }

    private void SetupPlusButton()
    {
        if (PlusButtonObject == null)
            return;

        // Example: bet 3 with MaxBet 3 dims the plus sprite to half alpha and turns off its
        // collider so taps stop.
        var isPlus = CurrentBet < MaxBet;
        var button = PlusButtonObject.GetComponent<UISprite>();
        button.alpha = isPlus ? 1.0f : 0.5f;

        var collider = PlusButtonObject.GetComponent<BoxCollider>();
        collider.enabled = isPlus;
    }

    private void SetupMinusButton()
    {
        if (MinusButtonObject == null)
            return;

        // Minus is disabled at 1 or below, so the bet can reach 0 only through BeforeEnter's
        // reset.
        var isMinus = CurrentBet > 1;
        var button = MinusButtonObject.GetComponent<UISprite>();
        button.alpha = isMinus ? 1.0f : 0.5f;

        var collider = MinusButtonObject.GetComponent<BoxCollider>();
        collider.enabled = isMinus;
    }

    private void SetupBetPoint()
    {
        if (BetPointLabel == null)
            return;

        BetPointLabel.text = CurrentBet.ToString();
    }

    private void SetupCurrentPoint(int? currentPoint = null)
    {
        if (CurrentPointLabel == null)
            return;
        
        CurrentPointLabel.text = (currentPoint ?? CurrentPoint).ToString();
    }

    private void SetupMaxBet()
    {
        if (MaxBetLabel == null)
            return;

        // The max label is visible only while the bet equals MaxBet.
        UIUtil.SetActive(MaxBetLabel, CurrentBet == MaxBet);
    }

    private void SetupWinPoint()
    {
        if (WinPointLabel == null)
            return;

        // Win and lose labels both mirror the bet, for example bet 4 shows +4 and -4.
        WinPointLabel.text = "+" + CurrentBet.ToString();
    }

    private void SetupLosePoint()
    {
        if (LosePointLabel == null)
            return;

        LosePointLabel.text = "-" + CurrentBet.ToString();
    }

    private void SetupBetLife()
    {
        if (BetLifeLabel == null)
            return;

        BetLifeLabel.text = CurrentBetLife.ToString();
    }

    /// <summary>
    /// During the cutoff countdown the cutoff timer replaces the close timer and may pulse;
    /// otherwise the close timer is shown.
    /// </summary>
    private void SetupCloseTime()
    {
        // カットオフ発動中
        if (CutOffTime > 0)
        {
            UIUtil.SetActive(CutOffTimeParent, true);
            UIUtil.SetText(CutOffTimeLabel, UIUtil.ConvertUnixTimeToDateTime(CutOffTime).ToString("mm:ss.ff"));
            UIUtil.SetActive(CloseTimeParent, false);

            // 残り時間が区切りの時間を跨いだらTweenを行う
            if (TweenIndex < TweenTiming.Length
                && CutOffTime < TweenTiming[TweenIndex]
                && TweenTiming[TweenIndex] < DisplayCutOffTime)
            {
                GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_ABILITY_SIGN_BEAT, false, false, 3);
                CutOffTimeTween.enabled = true;
                CutOffTimeTween.ResetToBeginning();
                CutOffTimeTween.PlayForward();
            }

            // After storing the new value, the skip loop moves TweenIndex past every threshold at
            // or above it; in the example it goes from 300 on to 240.
            DisplayCutOffTime = CutOffTime;

            // 過ぎた区切りは飛ばす
            while (TweenIndex < TweenTiming.Length && TweenTiming[TweenIndex] >= DisplayCutOffTime)
                TweenIndex++;
        }
        else
        {
            // Outside the cutoff phase only the close countdown is shown, with hundredths.
            UIUtil.SetActive(CloseTimeParent, true);
            UIUtil.SetText(CloseTimeLabel, UIUtil.ConvertUnixTimeToDateTime(CloseTime).ToString("mm:ss.ff"));
            UIUtil.SetActive(CutOffTimeParent, false);
        }
    }

    private void SetupFireEffect()
    {
        if (FlameTexture == null)
            return;

        var color = FlameTexture.color;
        // Example: bet 3 gives red 0.3; a bet of 10 or more is clamped to 1.
        color.r = Mathf.Clamp01(CurrentBet * FlameRedRatePerBet);
        FlameTexture.color = color;
    }

    /// <summary>
    /// The start button is enabled only with a bet above 0 and a centre party holding the maximum
    /// number of monsters.
    /// </summary>
    private void SetupBattleButton()
    {
        // PartyにMonsterがMax数入っているかで判定
        var isMax = MonsterManager.IsMonsterMax(m_CenterIndex);

        // ベットしていない場合はバトルボタンを非活性
        if (CurrentBet == 0)
        {
            UIUtil.SetDisableButtonWithLabel(StartButtonObj, true, false, 0.6f);

            // With no bet and an incomplete party the tutorials are hidden until the tutorial is
            // marked finished.
            if (isMax == false && IsFinishedTutorial == false)
            {
                UIUtil.SetActive(BetTutorial, false);
                UIUtil.SetActive(BattleTutorial, false);
            }

            return;
        }

        if (isMax == false)
        {
            UIUtil.SetDisableButtonWithLabel(StartButtonObj, true, false, 0.6f);

            if (IsFinishedTutorial == false) 
            {
                UIUtil.SetActive(BattleTutorial, false);
                UIUtil.SetActive(BetTutorial, false);
            }

            return;
        }

        UIUtil.SetDisableButtonWithLabel(StartButtonObj, false, false, 0.6f);
    }

    /// <summary>
    /// Only switches the effect on; once active it returns early, so the effect remains until the
    /// object is reset.
    /// </summary>
    private void SetupBattleButtonEffect()
    {
        if (BattleButtonEffect == null)
            return;

        if (BattleButtonEffect.activeSelf == true)
            return;

        BattleButtonEffect.SetActive(IsDisplayBattleButtonEffect);
    }

    /// <summary>
    /// Guards against entry animation and double taps with the shared IsButtonPressed flag, cleared
    /// on each early exit and when the popup closes.
    /// </summary>
    public void OnTapStartBattleButton()
    {
        if (m_Screen.IsEntry)
            return;

        if (m_Screen.IsButtonPressed)
            return;

        m_Screen.IsButtonPressed = true;

        if (TodaySchedule == null)
        {
            m_Screen.IsButtonPressed = false;
            return;
        }
        // Not enough stamina opens the refill popup, whose success callback retries this same
        // method.
        if (DataAgent.Instance.Life < CurrentBetLife)
        {
            m_Screen.IsButtonPressed = false;
            CallStaminaRefillPopup(() => OnTapStartBattleButton());
            return;
        }

        // The PvP type is set before the ready popup opens.
        PvPSystem.PvPInfo.CurrentPvPType = PvPInfomation.PvPType.CHAMPIONSHIP;

        var param = new Dictionary<string, object>
        {
            { "betLife", CurrentBetLife },
            { "betNum", CurrentBet },
            { "roundType", m_Screen.CurrentRound },
            { "leagueName", TodaySchedule.Name },
            { "monsterId", TodaySchedule.MonsterId },
            { "attr", TodaySchedule.Attribute },
        };

        // Kept so CanUpdate can pause updates while matching succeeds; cleared by the close
        // callback.
        BattleReady = (PopupPvPBattleReady) UIManager.ShowModal("PopupPvPBattleReady", param,
               _result =>
               {
                   m_Screen.IsButtonPressed = false;
                   BattleReady = null;
               });

        // Tapping during the battle tutorial marks it finished in prefs so it is not shown on
        // later visits.
        if (BattleTutorial.activeSelf)
        {
            UIUtil.SetActive(BattleTutorial, false);

            ElestPrefs.SetInt("CHAMPIONSHIP_CONFIRM_TUTORIAL_FINISH", 1);
            IsFinishedTutorial = true;
            ElestPrefs.Save();
        }
    }

    /// <summary>
    /// Cancelling the refill reloads the top data; a recommended pass id of 0 is sent when there is
    /// no pass product or no id.
    /// </summary>
    private void CallStaminaRefillPopup(System.Action RefillSuccessCB)
    {
        var shopProduct = masterDataManager.Instance.shopData.GetProductByCategory(AssetData.CATEGORY.ARENA_FREE_PASS);
        System.Action CanceledCB = () => m_Screen.CallTopAPI();

        var args = new Dictionary<string, object>{
            { "SuccessCB", RefillSuccessCB },
            { "CancelCB", CanceledCB },
            { "HIDE", true },
            { "IsChampionship", true },
        };
        // 現在販売中のパス情報が存在しない or ShopManager側が処理できないID
        if ((shopProduct == null) || (TopInfo.RecommendFreePassId == 0))
            args.Add("recommendFreePassId", 0);
        else
            args.Add("recommendFreePassId", TopInfo.RecommendFreePassId);

        UIManager.ShowModal("PopupRefillStamina", args, GestureManager.Instance.SwipeReset);
    }

    /// <summary>
    /// Needs the schedule, today's schedule and the current match; any of them missing leaves the
    /// previous title text.
    /// </summary>
    private void SetRankingTitleInfo()
    {
        if (ScheduleInfo == null)
            return;

        if (TodaySchedule == null)
            return;

        var matchInfo = ScheduleInfo.NowMatchInfo;
        if (matchInfo == null)
            return;

        UIUtil.SetText(m_TitleLeagueNameLabel, TodaySchedule.LeagueName);
        UIUtil.SetText(m_TitleSegmentLabel, string.Format(UIManager.LocalizeKey("CHAMPIONSHIP_GAME_NUMBER"), matchInfo.RoundId));
        // Start and end times are printed as a HH:mm range, such as 12:00-12:30.
        UIUtil.SetText(m_TitleTimeLabel, string.Format("{0:HH:mm}-{1:HH:mm}", UIUtil.ConvertUnixTimeToDateTime(matchInfo.StartTime), UIUtil.ConvertUnixTimeToDateTime(matchInfo.EndTime)));
    }

    // ランキング欄クリック処理
    public void OnTapOpenRankingListButton()
    {
        if (m_Screen.IsEntry)
            return;

        if (m_Screen.IsButtonPressed)
            return;

        // Also ignored while a reload request is pending, so the modal does not overlap that
        // request.
        if (IsWaitingRankingResponse)
            return;

        m_Screen.IsButtonPressed = true;

        var groupId = GroupId;
        var param = new Dictionary<string, object>{
            { "GroupId", groupId },
            { "SetReloadButton", true },
        };

        // When the modal closes the strip is redrawn and the current rank stored as the last seen
        // rank.
        UIManager.ShowModal("ModalChampionshipRanking", param,
                _result =>
                {
                    SetRankingView();
                    FlashLastRank();
                    Debug.Log("RankingReload");
                    m_Screen.IsButtonPressed = false;
                });
    }

    /// <summary>
    /// True only when a previous rank was stored (above 0) and it differs from the current
    /// percent-based rank.
    /// </summary>
    private bool IsPlayRankingAnimation()
    {
        string groupId = GroupId;
        int type = 1;

        ChampionshipRankingInfo info = RankingManager.Instance.GetChampionShipRankinginfo(groupId, type);
        if (info != null)
        {
            int lastRank = RankingManager.Instance.GetSelfLastRank(groupId);
            // Example: stored 0 means nothing seen yet, so no animation; stored 120 with current
            // 95 returns true.
            if (lastRank > 0 && lastRank != info.GetMyRankByPercentData())
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Stores the current percent-based rank as the last seen rank, which the next
    /// IsPlayRankingAnimation compares against.
    /// </summary>
    private void FlashLastRank()
    {
        string groupId = GroupId;
        int type = 1;

        ChampionshipRankingInfo info = RankingManager.Instance.GetChampionShipRankinginfo(groupId, type);
        if (info != null)
        {
            RankingManager.Instance.SetSelfLastRank(info.GetMyRankByPercentData(), info.groupId);
            Debug.LogWarning("flashRank" + info.GetMyRankByPercentData());
        }

    }

    private void SetRankingAnimation()
    {
        // Drops the old widget reference before loading a new one.
        if ( m_RankingAnimationWidgetContainner != null )
            m_rankingAnimationWidget    = null;

        string groupId = GroupId;
        int type = 1;

        ChampionshipRankingInfo info = RankingManager.Instance.GetChampionShipRankinginfo(groupId, type);
        // Read before AfterEnter's FlashLastRank, so the widget receives the rank from before this
        // visit.
        int lastRank = RankingManager.Instance.GetSelfLastRank(groupId);
        if ( info != null && m_RankingAnimationWidgetContainner != null )
        {
            m_Screen.UI.SetPanelDepthByParent(m_RankingAnimationWidgetContainner.GetComponent<UIPanel>(), 7);
            // SetRankingView is passed as the callback so the strip is redrawn once the animation
            // finishes.
            var param = new Dictionary<string, object>{
                { "RankingInfo", info },
                { "LastRank", lastRank },
                { "Callback", new System.Action(SetRankingView) }
            };

            m_rankingAnimationWidget    = UIManager.LoadCommonWidget("WidgetChampionshipRankingAnimation", param, m_RankingAnimationWidgetContainner.transform ) as WidgetChampionshipRankingAnimation;
        }
    }


    /// <summary>
    /// Opens the shop on the recommended pass; each shop callback clears IsButtonPressed so the
    /// screen accepts taps again.
    /// </summary>
    public void OnTapArenaPass()
    {
        if (m_Screen.IsEntry)
            return;

        if (m_Screen.IsButtonPressed)
            return;

        m_Screen.IsButtonPressed = true;

        if (TopInfo.RecommendFreePassId == 0)
        {
            // 現在販売中のパス情報が存在しないので、ボタン押下自体は止まる。
            // (上のOnTapStartBattleButton()と同じ手法を使用)
            m_Screen.IsButtonPressed = false;
            return;
        }

        int quickBuyType    = 1;
        // Returning home reloads the top data; closing only releases the button lock.
        System.Action backHomeCB    = () =>
        {
            m_Screen.CallTopAPI();
            m_Screen.IsButtonPressed = false;
        };

        System.Action closeCB  = () =>
        {
            m_Screen.IsButtonPressed = false;
        };

        var args = new Dictionary<string, object>{
                    { "ShopPurchaseId", TopInfo.RecommendFreePassId },
                    { "IsShopPurchaseIdSearch", true }
            };
        ShopManager.OpenCrystalShop(
            quickBuyType,
            backHomeCB,
            closeCB,
            null,
            PopupQuickBuy.QUICKTYPE.CARD_BUY,
            args
        );
    }

    /// <summary>
    /// Applies one step at once, then starts the hold timer at 0 so repeats begin after 0.5 s.
    /// </summary>
    public void OnPlusPress()
    {
        if (m_Screen.IsEntry)
            return;

        // マイナス押してたら何もしない
        if (MinusBetPressTime != null)
            return;

        // Already at the limit, so no step and no hold timer.
        if (CurrentBet == MaxBet)
            return;

        OnPlusBet();
        PlusBetPressTime = 0.0f;
    }

    /// <summary>
    /// Releasing plus ends the repeat and moves a visible bet tutorial on to the battle tutorial.
    /// </summary>
    public void OnPlusRelease()
    {
        PlusBetPressTime = null;

        if (BetTutorial.activeSelf)
        {
            UIUtil.SetActive(BetTutorial, false);
            UIUtil.SetActive(BattleTutorial, true);
        }
    }

    /// <summary>
    /// Uses &gt;= so repeats stop at MaxBet even if it fell below the current bet.
    /// </summary>
    public void OnPlusBet()
    {
        if (CurrentBet >= MaxBet)
            return;

        CurrentBet++;
        SetupBet();
    }

    /// <summary>
    /// Ignored while plus is held, so only one direction repeats at a time.
    /// </summary>
    public void OnMinusPress()
    {
        if (m_Screen.IsEntry)
            return;

        // プラス押してたら何もしない
        if (PlusBetPressTime != null)
            return;

        // A bet of 0 passes this check, but OnMinusBet rejects it and the hold timer still starts.
        if (CurrentBet == 1)
            return;

        OnMinusBet();
        MinusBetPressTime = 0.0f;
    }

    public void OnMinusRelease()
    {
        MinusBetPressTime = null;
    }

    /// <summary>
    /// The bet never goes below 1 through this path.
    /// </summary>
    public void OnMinusBet()
    {
        if (CurrentBet <= 1)
            return;

        CurrentBet--;
        SetupBet();
    }

    #endregion

    #region ***** Move WQPC *****
    /// <summary>
    /// Hides the side party views during the enter animation and redraws everything from the
    /// parent's current DisplayInfo.
    /// </summary>
    protected override void BeforeEnter()
    {
        if (m_WQPC != null) m_WQPC.SetActiveBothSideParty(false);

        // On a new entry the static default becomes 0, so Setup leaves CurrentBet at 0 and the
        // battle button disabled until the player bets.
        if (m_Screen.IsEntry)
            _DefaultBet = 0;    // ベットしてない状態を確実に初期化

        DisplayInfo = m_Screen.DisplayInfo;
        Setup();

        // Starts with all bet effects hidden; they are reactivated when played.
        UIUtil.SetActive(PlusCoinEffect.gameObject, false);
        UIUtil.SetActive(MinusCoinEffect.gameObject, false);
        UIUtil.SetActive(PlusButtonEffect.gameObject, false);
        UIUtil.SetActive(MinusButtonEffect.gameObject, false);

        // Shows 0 coins so InitializeCoin can count up to the real amount.
        if (m_Screen.IsEntry)
            SetupCurrentPoint(0);
    }

    /// <summary>
    /// On a new entry clears IsEntry and shows the coin popup; after closing, the coin count-up
    /// starts if the screen is still active.
    /// </summary>
    protected override void AfterEnter()
    {
        if (m_WQPC != null) m_WQPC.SetActiveBothSideParty(true);

        if (m_Screen.IsEntry)
        {
            m_Screen.IsEntry = false;

            // Bonus is the coins held beyond the default. Example: 15 coins with a default of 10
            // gives 5.
            int defaultPoint    = (MatchStatus != null) ? MatchStatus.DefaultPoint : 10;
            int bonus = CurrentPoint - defaultPoint;
            Dictionary<string, object> args;

            Dictionary<string, object> tmpArgs  = new Dictionary<string, object>()
            {
                { "coinNum",   CurrentPoint},
                { "bonusNum",  bonus},
            };
            args = tmpArgs;
            if (CollaboInfo != null && CollaboInfo.IsEnabaleChampionshipCollabo == true)
            {
                args.Add("title", UIManager.LocalizeKey("CHAMPIONSHIP_TUTORIAL_BETCOIN02"));
                args.Add("spriteName" , CollaboInfo.GetCoinSpriteName());
            }

            UIManager.ShowModal("PopupChampionshipCoinHelp", args, _result =>
            {
                if (gameObject.activeSelf == false)
                    return;

                UIUtil.SetActive(InitializeCoinAnimation.gameObject, true);
                StartCoroutine(InitializeCoin());
            });
        }

        // Reserved in InitializeSubScreen; played here before FlashLastRank updates the stored
        // rank.
        if (IsReservedRankingAnimation)
        {
            SetRankingAnimation();
            IsReservedRankingAnimation = false;
        }

        FlashLastRank();
    }
    #endregion

    /// <summary>
    /// Counts the coin label up in at most 10 steps over about one second. Example: 25 coins gives
    /// 10 steps 0.1 s apart with ratio 2.5, showing 2, 5, 7, 10, 12, 15, 17, 20, 22, 25.
    /// </summary>
    private IEnumerator InitializeCoin()
    {
        float waitTime      = FlameRedRatePerBet;
        int coinCount       = Mathf.Clamp(CurrentPoint, 0, MAX_COIN_ANIM);

        // With 0 coins the step count is 0, so the loop does not run and only the final value is
        // set.
        if (CurrentPoint > 0)
            waitTime = 1.0f / coinCount;

        float coinRatio     = ((float)CurrentPoint / (float)coinCount);

        for (int i = 1; i <= coinCount; i++)
        {
            yield return new WaitForSeconds(waitTime);
            float indexF    = i * coinRatio;
            SetupCurrentPoint((int)indexF);

            if (InitializeCoinAnimation == null)
                continue;

            GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_OK, false, false, 3);
            InitializeCoinAnimation.Play();
        }

        // Sets the exact coin count, since the truncated steps can fall short.
        SetupCurrentPoint(CurrentPoint);

        m_Screen.IsEntry = false;

        // Shows the bet tutorial unless prefs mark the tutorial finished.
        IsFinishedTutorial = ElestPrefs.GetInt("CHAMPIONSHIP_CONFIRM_TUTORIAL_FINISH") > 0;
        if (IsFinishedTutorial == false)
            UIUtil.SetActive(BetTutorial, true);
    }

    protected override void BeforeLeave()
    {
        if (m_WQPC != null) m_WQPC.SetActiveBothSideParty(false);
    }

    protected override void AfterLeave()
    {
        if (m_WQPC != null) m_WQPC.SetActiveBothSideParty(true);

        // Cancels any pending or playing ranking animation when the sub-screen is left.
        IsReservedRankingAnimation = false;
        ForceCloseRankingAnimation();
    }

    override public void EnterAnimationEnd()
    {
        base.EnterAnimationEnd();
    }

    override public void LeaveAnimationEnd()
    {
        base.LeaveAnimationEnd();
    }

    #region ***** Reference? *****

    /// <summary>
    /// ランキングのビューを描画。
    /// </summary>
    private void SetRankingView()
    {
        // New layout objects are built on each call; the first one that fits is displayed and the
        // rest are not created.
        foreach (var rankingLayoutFactory in RankingLayoutFactoryList)
        {
            var rankingLayout = rankingLayoutFactory.Invoke(this);
            if (rankingLayout.IsFit == false)
                continue;

            rankingLayout.Display();
            break;
        }

        // どの配置でも背景は差し替える
        SetupRankingViewBG();
    }

    /// <summary>
    /// Round type of the loaded background, so the texture is reloaded only when the round type
    /// changes.
    /// </summary>
    private PvPInfomation.RoundType? BgRoundType = null;

    private void SetupRankingViewBG()
    {
        if (TodaySchedule == null)
            return;

        if (BgRoundType != null)
        {
            if (BgRoundType == TodaySchedule.RoundType)
                return;
        }

        if (CollaboInfo != null && string.IsNullOrEmpty(CollaboInfo.RankingBgName) == false)
        {
            // The collabo name is formatted with the round type as three digits, for example 2
            // becomes "002".
            AssetManager.PvP.SetTexture(m_RankingShapeBgTexture, UIUtil.Format(CollaboInfo.RankingBgName, ((int)TodaySchedule.RoundType).ToString("D3")));
        }
        else
        {
            AssetManager.SetPvPBg(m_RankingShapeBgTexture, TodaySchedule.RoundType);
        }
        
        BgRoundType = TodaySchedule.RoundType;
    }

    /// <summary>
    /// Destroys a live animation widget and clears the reservation; with no widget it does nothing.
    /// </summary>
    private void ForceCloseRankingAnimation()
    {
        if (m_rankingAnimationWidget != null)
        {
            IsReservedRankingAnimation = false;
            m_rankingAnimationWidget.DestroyAnimationWidget();
            m_rankingAnimationWidget    = null;
        }
    }

    /// <summary>
    /// ランキングリロードボタン押下
    /// </summary>
    public void OnTapRankingReloadButton()
    {
        // Ignored while a request is pending or during the two-second lock.
        if (IsWaitingRankingResponse || IsLockReloadButton)
        {
            return;
        }

        IsLockReloadButton          = true;
        m_RankObjReloadBtn.isEnabled = false;
        StartCoroutine(WaitReloadUnlock());

        // The lock starts before the request, so even an immediate failure keeps the button locked
        // for two seconds.
        ReLoadRankingData();
    }

    /// <summary>
    /// Unlocks the reload button after two seconds regardless of the request's outcome.
    /// </summary>
    IEnumerator WaitReloadUnlock()
    {
        // 多重クリックで走らないように、インターバルを設定して押させないようにする。
        yield return new WaitForSeconds(2.0f);
        IsLockReloadButton          = false;
        m_RankObjReloadBtn.isEnabled = true;
    }

    /// <summary>
    /// リロードボタン押下時の処理
    /// </summary>
    void ReLoadRankingData()
    {
        // Only one ranking request runs at a time; each handler below clears this flag.
        if (IsWaitingRankingResponse) return;
        IsWaitingRankingResponse = true;

        string groupId = GroupId;

        // No group, or the "0" fallback from GroupId, ends at once through the failure handler so
        // the flag is cleared.
        if (string.IsNullOrEmpty(groupId) || groupId == "0")
        {
            FaildGetRankingData();
            return;
        }

        APIAccessParameter param = new APIAccessParameter();
        Dictionary<string, object> parameterDictionary = new Dictionary<string, object>();
        parameterDictionary.Add("ViewType", 1);												// 1:内部 2:外部
        parameterDictionary.Add("EventType", 14); // 14:チャンピオンランキングしか表示しない仕様
        parameterDictionary.Add("GroupId", groupId);
        param.m_parameterDictionary = parameterDictionary;
        // The success and failure handlers are named only by string here, so renaming those
        // methods needs these strings changed too.
        APIAgent.Instance.Access(APIAccessId.ID.API_RANKING_BORDER_LIST, this, "SuccessGetRankingData", "FaildGetRankingData", param, false);
    }


    /// <summary>
    /// Redraws the strip from the fresh data and stores the new rank as last seen.
    /// </summary>
    void SuccessGetRankingData()
    {
        IsWaitingRankingResponse = false;
        SetRankingView();
        FlashLastRank();
    }

    /// <summary>
    /// Only releases the request flag; the strip keeps its previous data.
    /// </summary>
    void FaildGetRankingData()
    {
        IsWaitingRankingResponse = false;
    }

    #endregion
}
