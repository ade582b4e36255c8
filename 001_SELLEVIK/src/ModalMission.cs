/*
 * Shows the mission list with a normal tab and a limitation tab. Initialize splits the master
 * mission list into two lists by limitationFlg, shows a spinner and picks the opening tab. Update
 * waits for the opening animation to play and then stop, then calls SuccessMissionList once. That
 * method closes the spinner, counts badges and cleared missions, and fills the scroll view for the
 * current tab. Tab taps swap which list is shown. Hide passes the close-sound choice to the
 * container, and OnFinal turns the header blur back on.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class ModalMission : UIWindow
{
    public enum TAB_INFO
    {
        NORMAL = 0,
        LIMITATION,
    };
    public const int MY_MONSTER_MISSION_FIRST_ID = 74;
    public const int MY_MONSTER_MISSION_SECOND_ID = 75;

    private TAB_INFO m_currentTab;
    [SerializeField] private GameObject noNewsText;
    [SerializeField] private UILabel minMission;
    [SerializeField] private UILabel maxMission;
    [SerializeField] private GameObject TabMissionBoj;
    [SerializeField] private GameObject TabNormalCover;
    [SerializeField] private GameObject TabLimitationCover;
    [SerializeField] private GameObject MissionNewIconNormal;
    [SerializeField] private GameObject MissionNewIconLimitation;
    [SerializeField] private GameObject MissionClearIconNormal;
    [SerializeField] private GameObject MissionClearIconLimitation;
    [SerializeField] private GameObject m_ViewSystemObj;
    private ScrollViewSystem m_ViewSystem;
    [SerializeField] private UIPanel m_ScrollBarPanel;

    /// <summary>
    /// Holds a reference to one of the two lists below, not a copy, so rows always reflect that
    /// list.
    /// </summary>
    private List<MissionListData> m_viewMissionList = new List<MissionListData>();
    private List<MissionListData> m_normalMissionDataList = new List<MissionListData>();
    private List<MissionListData> m_limitationMissionDataList = new List<MissionListData>();
    /// <summary>
    /// Both prize counts are raised with ++ in SetTabBadgeData, which is why Initialize zeroes them
    /// first.
    /// </summary>
    private int m_normalMissionPrizeReserve; //!< 通常クエストミッションの獲得可能数
    private int m_limitationMissionPrizeReserve; //!< 制限付きミッションの獲得可能数
    private int m_normalMissionChallenge; //!< 通常クエストミッションの開催期間中
    private int m_limitationMissionChallenge; //!< 制限付きミッションの開催期間中
    /// <summary>
    /// isAnimation becomes true once the opening animation is seen playing. isOpen makes
    /// SuccessMissionList run only once per opening.
    /// </summary>
    private bool isOpen;
    private bool isAnimation;
    /// <summary>
    /// Stays false unless SetCloseSound is called, and Hide hands the value to the container.
    /// </summary>
    private bool m_closeSound;

    private Header m_header;

    /// <summary>
    /// ロック設定.
    /// </summary>
    /// <param name="is_lock">If set to <c>true</c> is_lock.</param>
    public bool isLock { get; private set; }
    public void SetLock( bool is_lock )
    {
        isLock = is_lock;
    }

    /// <summary>
    /// 現在開いているタブを返す
    /// </summary>
    public TAB_INFO GetCurrentTab()
    {
        return m_currentTab;
    }

    public override void Hide()
    {
        if ( m_parentUI != null ) {
            UIModalContainer modal = m_parentUI.GetComponent<UIModalContainer>();
            if ( modal != null ) {
                // Set before base.Hide so the container's close uses the chosen sound setting.
                modal.PlayDefaultSounds = m_closeSound;
            }
        }
        // The spinner may still be up if the window closes before SuccessMissionList has run.
        UIManager.CloseOverlay( "Spinner" );
        base.Hide();
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Modal_Mission.htmlの役割
    /// </summary>
    /// <param name="flg"></param>
    public void SetCloseSound( bool flg )
    {
        m_closeSound = flg;
    }

    //　アイコンクリック時に呼び出される
    public override void Initialize( Dictionary<string, object> data, Action<Dictionary<string, object>> cb )
    {
        base.Initialize( data, cb );
        // The lists are built first because the tab choice below reads the limitation list count.
        CreateMissionViewListData();

        m_limitationMissionChallenge = 0;
        m_normalMissionChallenge = 0;
        m_limitationMissionPrizeReserve = 0;
        m_normalMissionPrizeReserve = 0;

        // Stays up until SuccessMissionList or Hide closes it.
        UIManager.ShowOverlay( "Spinner" );
        isOpen = false;
        isAnimation = false;
        noNewsText.SetActive( false );
        MissionNewIconNormal.SetActive( false );
        MissionNewIconLimitation.SetActive( false );
        MissionClearIconNormal.SetActive( false );
        MissionClearIconLimitation.SetActive( false );

        ////背景ぼかしを解除
        WindowIndicator windowIndicator = UIManager.GetWindow( "WindowIndicator" ) as WindowIndicator;
        if ( windowIndicator != null ) {
            m_header = windowIndicator.header;
            m_header.ToggleBlur( false );
        }

        // スクロールバー・パネル初期化
        TabMissionBoj.SetActive(false);
        InitScrollSystem();

        // LastTab must be stored as a boxed TAB_INFO; a plain int fails the is test and falls
        // through to the default choice.
        if ( data.ContainsKey( "LastTab" ) && data["LastTab"] is TAB_INFO ) {
            TAB_INFO mission_tab = (TAB_INFO)( data["LastTab"] );
            m_currentTab = mission_tab;
        }
        /// if ミッションがあるなら、制限付きクエストミッションタブを表示する
        else if ( m_limitationMissionDataList.Count > 0 ) {
            // HasMyMonsterMission scans the whole mission list, not just the limitation list, so a
            // selectable prize anywhere keeps the normal tab first.
            if ( HasMyMonsterMission() ) {
                m_currentTab = TAB_INFO.NORMAL;
            } else {
                //マイモンスター召喚ミッションがない場合は制限付きタブを表示する
                m_currentTab = TAB_INFO.LIMITATION;
            }
        }
        /// 通常クエストミッションタブを表示する
        else {
            m_currentTab = TAB_INFO.NORMAL;
        }
    }

    private void CreateMissionViewListData()
    {
        m_normalMissionDataList.Clear();
        m_limitationMissionDataList.Clear();
        MissionData missionData = masterDataManager.Instance.missionData;
        // Each mission lands in exactly one of the two lists, in master order.
        for ( int i = 0; i < missionData.missionList.Count; i++ ) {
            if ( missionData.missionList[i].limitationFlg ) {
                m_limitationMissionDataList.Add( missionData.missionList[i] );
            } else {
                m_normalMissionDataList.Add( missionData.missionList[i] );
            }
        }
    }

    private void InitScrollSystem()
    {
        m_ViewSystem = m_ViewSystemObj.GetComponent<ScrollViewSystem>();
        m_ViewSystem.Init();

        if ( m_ViewSystem.ScrollView != null ) {
            // Depths are set relative to the parent, with the list at +1 and the scroll bar at +2,
            // so the bar draws above the rows.
            SetPanelDepthByParent( m_ViewSystem.ScrollView.panel, 1 );
        }

        if ( m_ScrollBarPanel != null ) {
            SetPanelDepthByParent( m_ScrollBarPanel, 2 );
        }

    }

    public override void OnFinal()
    {
        //背景ぼかしをON
        if ( m_header != null ) {
            m_header.ToggleBlur( true );
        }
        base.OnFinal();
    }

    private void Update()
    {
        // Example: the animation plays, so isAnimation latches true. On the first frame it has
        // stopped while isOpen is false, the list is built and isOpen blocks any repeat.
        if ( animation.isPlaying )
            isAnimation = animation.isPlaying;
        if ( !animation.isPlaying && ( isOpen == false ) && ( isAnimation == true ) ) {
            isOpen = true;
            isAnimation = false;
            SuccessMissionList();
        }
    }
    private void SuccessMissionList()
    {
        UIManager.CloseOverlay( "Spinner" );
        // With no missions the tab object stays hidden and both counters read 0.
        if ( masterDataManager.Instance.missionData.missionList.Count > 0 ) {
            ///バッジ数を取得
            SetTabBadgeData();
            SetTabBadgeView();
            ///ミッション達成数を取得
            int missionCnt = 0;
            // Counts cleared missions across both tabs, so the displayed total is for all
            // missions.
            foreach ( MissionListData missionData in masterDataManager.Instance.missionData.missionList ) {
                if ( missionData.clearFlg ) {
                    missionCnt++;
                }
            }
            ///ミッション達成数をセット
            minMission.text = missionCnt.ToString();
            ///ミッションの最大数をセット
            maxMission.text = masterDataManager.Instance.missionData.missionList.Count.ToString();
            TabMissionBoj.SetActive( true );
            if ( m_currentTab == TAB_INFO.NORMAL ) {
                ///通常クエストミッションを取得する
                SetViewListDataNormal();
            } else if ( m_currentTab == TAB_INFO.LIMITATION ) {
                ///制限付きクエストミッションを取得する
                SetViewListDataLimitation();
            }
        } else {
            noNewsText.SetActive( true );
            minMission.text = "0";
            maxMission.text = "0";
        }
    }

    private void BuildMissionList()
    {
        string dailyText = UIManager.LocalizeKey( "DAILY_TITLE" );
        string missionClearText = UIManager.LocalizeKey( "MISSION_GET_POSSIBLE" );
        string myMonsterMissionCloseText = UIManager.LocalizeKey( "MY_MONSTER_MISSION_TO_CLOSE_2" );

        List<Dictionary<string, object>> scrollData = new List<Dictionary<string, object>>();
        // The localized strings are fetched once outside the loop and shared by every row.
        for ( int i = 0; i < m_viewMissionList.Count; ++i ) {
            Dictionary<string, object> data = new Dictionary<string, object>();
            data.Add( "MissionData", m_viewMissionList[i] );
            data.Add( "ListView", true );
            data.Add( "DailyLabelText", dailyText );
            data.Add( "ClearLabelText", missionClearText );
            data.Add( "LimitationLabelText", myMonsterMissionCloseText );
            data.Add( "ModalMission", this );
            scrollData.Add( data );
        }
        // The rows are rendered with the "ListPartMission" row template.
        m_ViewSystem.SetData( "ListPartMission", scrollData );
    }

    //通常クエストミッションを表示する
    private void SetViewListDataNormal()
    {
        m_currentTab = TAB_INFO.NORMAL;
        m_viewMissionList = m_normalMissionDataList;
        BuildMissionList();
        // The cover goes on the tab that is not selected.
        TabNormalCover.SetActive( false );
        TabLimitationCover.SetActive( true );
        if ( m_normalMissionDataList.Count == 0 ) {
            noNewsText.SetActive( true );
        } else {
            noNewsText.SetActive( false );
        }
    }
    //制限付きクエストミッションを表示する
    private void SetViewListDataLimitation()
    {
        m_currentTab = TAB_INFO.LIMITATION;

        m_viewMissionList = m_limitationMissionDataList;
        BuildMissionList();
        TabLimitationCover.SetActive( false );
        TabNormalCover.SetActive( true );
        if ( m_limitationMissionDataList.Count == 0 ) {
            noNewsText.SetActive( true );
        } else {
            noNewsText.SetActive( false );
        }
    }


    /// <summary>
    /// TabNormarl_head.htmlからの呼び出し
    /// </summary>
    public void TabNormalTapped()
    {
        SetViewListDataNormal();
    }

    /// <summary>
    /// TabLimitation_head.htmlからの呼び出し
    /// </summary>
    public void TabLimitationTapped()
    {
        SetViewListDataLimitation();
    }

    /// バッジ数を取得
    private void SetTabBadgeData()
    {
        MissionData missionData = masterDataManager.Instance.missionData;
        if ( missionData != null ) {
            // The challenge counts are simply the list sizes, and the prize counts are the cleared
            // missions in each list.
            m_normalMissionChallenge = m_normalMissionDataList.Count;
            m_limitationMissionChallenge = m_limitationMissionDataList.Count;

            //通常クエストミッションの場合
            for ( int i = 0; i < m_normalMissionDataList.Count; i++ ) {
                if ( m_normalMissionDataList[i].clearFlg ) {
                    m_normalMissionPrizeReserve++;
                }
            }
            //制限付きクエストミッションの場合
            for ( int i = 0; i < m_limitationMissionDataList.Count; i++ ) {
                if ( m_limitationMissionDataList[i].clearFlg ) {
                    m_limitationMissionPrizeReserve++;
                }
            }
        }
    }

    /// タブにバッジを乗せる
    private void SetTabBadgeView()
    {
        // 通常クエストミッションを表示
        if ( m_normalMissionPrizeReserve > 0 ) {
            MissionNewIconNormal.SetActive( true );
            // If the icon has no "Num" child, the icon is shown without a number.
            Transform transform = MissionNewIconNormal.transform.FindChild( "Num" );
            if ( transform != null ) {
                UILabel label = transform.GetComponent<UILabel>();
                label.text = m_normalMissionPrizeReserve.ToString();
            }
        } else if ( m_normalMissionChallenge > 0 ) {
            MissionClearIconNormal.SetActive( true );
            Transform transform = MissionClearIconNormal.transform.FindChild( "Num" );
            if ( transform != null ) {
                UILabel label = transform.GetComponent<UILabel>();
                label.text = m_normalMissionChallenge.ToString();
            }
        }
        // 制限付きクエストミッションを表示
        if ( m_limitationMissionPrizeReserve > 0 ) {
            MissionNewIconLimitation.SetActive( true );
            Transform transform = MissionNewIconLimitation.transform.FindChild( "Num" );
            if ( transform != null ) {
                UILabel label = transform.GetComponent<UILabel>();
                label.text = m_limitationMissionPrizeReserve.ToString();
            }
        } else if ( m_limitationMissionChallenge > 0 ) {
            MissionClearIconLimitation.SetActive( true );
            Transform transform = MissionClearIconLimitation.transform.FindChild( "Num" );
            if ( transform != null ) {
                UILabel label = transform.GetComponent<UILabel>();
                label.text = m_limitationMissionChallenge.ToString();
            }
        }
    }

    /// <summary>
    /// マイモンスター召喚ミッションが表示されているかどうか
    /// </summary>
    private bool HasMyMonsterMission()
    {
        foreach ( var missionList in masterDataManager.Instance.missionData.missionList ) {
            // Returns as soon as any mission reports a selectable prize.
            if ( missionList.IsContainSelectablePrize() ) {
                return true;
            }
        }

        return false;
    }
}
