/*
 * Shows the detail pop-up for one mission that is not yet cleared. The pop-up looks the mission up
 * by id and event type, fills in its header, texts, countdown and prizes, and sets up one Go
 * button whose label and action depend on the mission's destination type. Initialize resets the
 * per-opening state and runs the setup; Update ticks the time-limit countdown. When there are
 * several prizes, they sit in a carousel of three pooled widgets that swipe gestures move with
 * tweens, and each tween-completion callback recycles the widget that went off-screen. Tapping Go
 * goes to a screen, modal, URL or world-map camera target and usually closes the pop-up; closing
 * through Hide may reopen the mission list.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class PopupMissionChallenge : UIWindow, IAlviVoTweenListener {
	#region Changeable Variable
	/// <summary>
	/// Mission category ids checked against missionCategoryId. The matching SetButton* method shows
	/// its styled Go button only when the id matches; any other category falls back to
	/// SetButtonClose.
	/// </summary>
	private const int twitterMissionCategoryId = 21;
	private const int lineatMissionCategoryId = 43;
	private const int lobiMissionCategoryId = 44;
    /// <summary>
    /// Public, and also used to pick the hint and condition texts that need a localized noun put
    /// into their {0} placeholder.
    /// </summary>
    public const int cloudBackupMissionCategoryId = 972;
    #endregion

    //PrefabのButtonGoの位置
    private const float goButtonLeftPos = -353;

    /// <summary>
    /// Duration given to both tweens of one carousel step, so the leaving and arriving widgets
    /// finish together.
    /// </summary>
    public float TweenTime = 0.4f;
    // The clip played as the pop-up closes (none when null).
    [SerializeField]
    private AnimationClip m_CloseAnimation;
    /// <summary>
    /// Size of the prize widget pool in the carousel. Slot 0 starts at x 0, slot 1 at +PARTYSIZE
    /// and slot 2 at -PARTYSIZE, and every slot index wraps modulo this value.
    /// </summary>
    private int VisibleItem = 3;

    [SerializeField]
    GameObject MissionMainObj;
	[SerializeField]
	private UILabel description;
    [SerializeField]
    private UILabel descriptionsh;
    [SerializeField]
    private UILabel hintMessageLabel;

	[SerializeField]
	private UISprite partsBase;
    [SerializeField]
    private UILabel prizeTitle;
    
	[SerializeField]
	private UILabel titleLabel;
    [SerializeField]
    private UILabel titleGradeLabel;
	[SerializeField]
	private GameObject headerTitleNormalObj;
	[SerializeField]
	private GameObject headerTitleMyMonsterObj;
    [SerializeField]
    private GameObject headerTitleGradeObj;
    [SerializeField]
    private GameObject headerTitleAnniversaryObj;

	[SerializeField]
	private GameObject LimitationMissionObj;
	[SerializeField]
	private UILabel	LimitationMissionTime;

    [SerializeField]
    private GameObject closeBtn;
    
    [SerializeField]
    private GameObject missionConditionBtn;
    [SerializeField]
    private GameObject NormalGoBtn;
    [SerializeField]
    private UILabel NormalGoButtonText;
    
	[SerializeField]
	private GameObject MyMonsterWebViewButton;

	[SerializeField]
	UIPanel m_panel;
	[SerializeField]
	GameObject m_holderObject;

    [SerializeField]
    private GameObject m_indicatorPoint;
	[SerializeField]
	private GameObject m_arrowObject;

	[SerializeField]
	private UITexture m_missionWebImageTexture;

    [SerializeField]
    private UISprite m_missionRankIcon;

	[SerializeField]
	private UILabel missionCategoryText;

	[SerializeField]
	private GameObject rewardNumObject;
	[SerializeField]
	private UILabel rewardNumLabel;
	/// <summary>
	/// Not serialized; SetupMissionWindow finds it by path under rewardNumObject.
	/// </summary>
	private UILabel rewardNumNameLabel;

    [SerializeField]
    private Transform m_gradeWidgetLocator;
    [SerializeField]
    private GameObject m_gradeWidgetCloseBtn;
    /// <summary>
    /// Set only for missions with the grade destination type; it stays null otherwise, and the
    /// prize coroutine checks for that.
    /// </summary>
    private WidgetGradeChallenge gradeWidget;

    [SerializeField]
    private GameObject m_missonChallengeButtons;
    [SerializeField]
    private GameObject m_newNotificationButtons;

    /// <summary>
    /// SetGoBtn points this at NormalGoBtn. It has to be set before any SetButton* method runs,
    /// because those methods write to it and to goButtonText.
    /// </summary>
    private GameObject goBtn = null;
    private UILabel goButtonText;

	/// <summary>
	/// When true, Hide reopens the mission list modal. SetupMissionWindow sets it for a normal
	/// opening, and the actions that leave this window clear it first.
	/// </summary>
	private bool recallListOnHide = false;

    /// <summary>
    /// Looked up by path in initUI and may stay null; SetEnabledCollider allows for that.
    /// </summary>
    private BoxCollider m_containerCollider;

	private MissionListData m_missionData;
	private int m_missionId;
	private int m_eventType;
	/// <summary>
	/// Shared by SetMissionData, which arms the countdown, and Update, which ticks it until the
	/// time is spent.
	/// </summary>
	private bool needCountDown = false;
	private int	remainingSecond = 0;
    /// <summary>
    /// Holds the last value shown, either seconds or whole days, so the label text is rebuilt only
    /// when that value changes.
    /// </summary>
    private int lastRemTime = 0;

	/// <summary>
	/// Guards OnTwitter against sending a second clear request while one is pending; TwSuccess and
	/// TwError release it.
	/// </summary>
	private bool m_twitterClearSend = false;
    /// <summary>
    /// True when Initialize gets the NewNotification key. It switches to the notification button
    /// set and lets LookMissionCondition work.
    /// </summary>
    private bool m_newNotification = false;
    private List<MissionNotification> m_missionNotificationList = new List<MissionNotification>();

    /// <summary>
    /// Prize widgets created for the current opening; Initialize destroys them before it builds new
    /// ones.
    /// </summary>
    private List<GameObject> m_prizeObjectList = new List<GameObject>();
    private PageIndicator m_Indicator;

    private System.Action m_cbMonsterAsset;

    /// <summary>
    /// The value times PARTYSIZE gives the x that the centre widget tweens to: LEFT sends it to
    /// -500 and RIGHT to +500.
    /// </summary>
    public enum DIRECTION{
        LEFT = -1,
        RIGHT = 1,
    }

    /// <summary>
    /// Carousel state. TempDirection is the last swipe direction, read by finish. TweenCount is 0
    /// when idle. PartyMax is the prize count and is set only when there is more than one prize.
    /// CurrentIndex is the pool slot in the centre, and PartyIndex is the prize index shown there.
    /// </summary>
    private DIRECTION TempDirection;
    private int TweenCount;
    private int PartyMax;
    private int CurrentIndex;
    private int PartyIndex;
    private const float PARTYSIZE = 500f;
    private float m_swipTime = 0f;


	/// <summary>
	/// If recallListOnHide is set, reopens the mission list modal before closing. It passes on
	/// LastTab when this pop-up received one and turns the list's default sounds off.
	/// </summary>
	public override void Hide ()
	{
		if (recallListOnHide) {
			m_CloseAnimation = null; // 履歴用ウインドウが閉じるアニメーションしない対策
			Dictionary<string, object> data = new Dictionary<string, object> ();
			if (m_data.ContainsKey ("LastTab")) {
				data.Add ("LastTab", m_data["LastTab"]);
			}
			data.Add ("DefaultSounds", false);
			UIManager.ShowModal ("PopupMission", data);
		}

		base.Hide ();
	}

    /// <summary>
    /// The window can be opened again, so every per-opening field is reset and the old prize
    /// widgets are destroyed before the new mission is read.
    /// </summary>
    public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
    {
        base.Initialize(data, cb);

        needCountDown = false;
        recallListOnHide = false;
        m_twitterClearSend = false;
        // Unity reports destroyed objects as null, so such entries are skipped and only live
        // widgets are destroyed.
        foreach (GameObject prizeObject in m_prizeObjectList)
        {
            if (prizeObject != null)
            {
                Destroy(prizeObject);
            }
        }
        m_prizeObjectList.Clear();
        PartyMax = 0;
        CurrentIndex = 0;
        PartyIndex = 0;
        TweenCount = 0;
        initUI();

        // Once either key is present, both are unboxed as int, so callers pass MissionId and
        // EventType together. With neither key, the pop-up logs an error for each and closes.
        if (data.ContainsKey("MissionId") || data.ContainsKey("EventType"))
        {
            m_missionId = (int)data["MissionId"];
            m_eventType = (int)data["EventType"];

            m_missionData = masterDataManager.Instance.missionData.GetMissionListDataByMissionID(m_missionId, m_eventType);

        }
        else
        {
            if (!data.ContainsKey("EventType"))
            {
                Debug.LogError("ミッション報酬ウィンドウにEventTypeを渡してください。");
            }

            if (!data.ContainsKey("MissionId"))
            {
                Debug.LogError("ミッション報酬表示ウィンドウにMissionIDを渡してください");
            }

            // recallListOnHide was reset above, so this Hide closes the window without reopening
            // the mission list.
            Hide();
            return;
        }

        // The lookup gives null for an id and event type pair that is not in the mission list; the
        // pop-up then closes at once.
        if (m_missionData == null)
        {
            Debug.LogError("ミッション情報が見つからない。ミッションリストにありますか？ missionid:" + m_missionId + " EventType:" + m_eventType);
            Hide();
            return;
        }

        // An opening from the new-mission notice also carries the notification list, which
        // SetMissionConditionAnim uses later to find where to resume.
        if (m_data.ContainsKey("NewNotification"))
        {
            m_missionNotificationList = UIUtil.GetData<List<MissionNotification>>(data, "MissionNotificationList");
            m_newNotification = true;
        }
        else
        {
            m_newNotification = false;
        }

        // Has to come before SetupMissionWindow, whose SetButton* calls use goBtn and
        // goButtonText.
        SetGoBtn();
        SetupMissionWindow();

        // Viewing the detail counts as reading a mission that is flagged as new in the list.
        if (m_missionData.listNewFlg)
        {
            SendListNewRead();
        }
    }

    /// <summary>
    /// Named by string as the success and failure callbacks of the read request; both are empty, so
    /// the result is not handled.
    /// </summary>
    void ListNewReadSuccess(){

    }

    void ListNewReadFaild(){

    }

    /// <summary>
    /// Fetches the mission again from master data, clears its new flag and queues an event type and
    /// mission id pair in missionListWindowNewReadList. Only then does it send the read request, so
    /// the pair is already queued when the access starts.
    /// </summary>
    void SendListNewRead(){
        MissionListData readData = masterDataManager.Instance.missionData.GetMissionListDataByMissionID(m_missionData.missionId,m_missionData.eventType);
        if(readData != null){
            readData.SetListNewFlgToRead();
            MissionNotification notification = new MissionNotification(readData.eventType ,readData.missionId);
            masterDataManager.Instance.missionData.missionListWindowNewReadList.Add(notification);
            
            APIAgent.Instance.Access(APIAccessId.ID.MISSION_LIST_WINDOW_NEW_READ, this, "ListNewReadSuccess", "ListNewReadFaild");
        }else{
            Debug.LogWarning ("既読にするミッションがリストにない missionId:"+m_missionData.missionId) ;
        }
    
    }

    /// <summary>
    /// Sets the emphasized sprite as the default look. SetButtonTwitter, SetButtonCloudBackup and
    /// SetButtonLobi replace it for their categories.
    /// </summary>
    void SetGoBtn(){
        goBtn = NormalGoBtn;
        goButtonText = NormalGoButtonText;
        UISprite ns = goBtn.GetComponent<UISprite>();
        if (ns != null)
        {
            ns.spriteName = "Button_Square_Emphasize";
        }
    }

	/// <summary>
	/// Puts every optional element back to its hidden default, so a reused window shows nothing
	/// from its previous mission. Only the normal header and the close button are left visible.
	/// </summary>
	void initUI(){
		LimitationMissionObj.SetActive (false);
		NormalGoBtn.SetActive (false);
        m_missionWebImageTexture.gameObject.SetActive(false);

		missionConditionBtn.SetActive (false);

        headerTitleMyMonsterObj.SetActive(false);
        headerTitleGradeObj.SetActive(false);
        headerTitleAnniversaryObj.SetActive(false);

        Transform containerTransform = transform.FindChild("Scroll View/Container");
        if (containerTransform != null)
        {
            m_containerCollider = containerTransform.GetComponent<BoxCollider>();
        }

		headerTitleNormalObj.SetActive (true);
		closeBtn.SetActive (true);
        m_gradeWidgetCloseBtn.SetActive(false);
            
        prizeTitle.text = UIManager.LocalizeKey ("MISSIONCOMPLETE_TITLE");
	}

	/// <summary>
	/// Remaining time is remainingSecond minus the seconds since missionData.limitationList. For
	/// example, 90061 s left shows the localized "1 day" form, and 3725 s left shows 01:02:05. When
	/// the time runs out, the label changes and ticking stops.
	/// </summary>
	protected void Update()
	{
		if( needCountDown )
		{
			TimeSpan elapsedTs = DateTime.Now - masterDataManager.Instance.missionData.limitationList;
			int remTime = remainingSecond - (int)elapsedTs.TotalSeconds;
			if( remTime > 0 )
			{
                if (remTime < 86400) //1日以下なら時分秒表示
                {
                    int wholeSeconds = remTime;
                    // Breaks the time into hours, minutes and seconds: 3725 gives 1 h, 2 min and 5
                    // s, padded to 01:02:05.
                    int hour = remTime / (60 * 60);
                    int min = remTime % (60 * 60) / 60;
                    int sec = (remTime % (60 * 60)) % 60;
                    if (hour > 99)
                    {
                        hour = 99;
                    }

                    if (wholeSeconds != lastRemTime)
                    {
                        string key = "{0}:{1}:{2}";
                        string message = UIUtil.Format(key, hour.ToString().PadLeft(2, '0'), min.ToString().PadLeft(2, '0'), sec.ToString().PadLeft(2, '0'));
                        LimitationMissionTime.text = message;
                    }

                    lastRemTime = wholeSeconds;
                }
                else
                {
                    // Integer division rounds down, so 172799 s still shows 1 day.
                    int days = remTime / (60 * 60 * 24);
                    if (days != lastRemTime)
                    {
                        string key = UIManager.LocalizeKey("LIMITATION_DAYS", "{0}日");
                        string message = UIUtil.Format(key, days);
                        LimitationMissionTime.text = message;
                    }

                    lastRemTime = days;
                }
			}
			else
			{
				// Clearing needCountDown stops this branch, so the time-over text stays without
				// being rebuilt every frame.
				LimitationMissionTime.text = UIManager.LocalizeKey("MISSION_TIME_OVER");
				needCountDown = false;
			}
		}

        // Tracks time since the last swipe, and only while the carousel exists. It is reset while
        // a swipe is in progress and again after 3 s while swiping is allowed.
        if (PartyMax > 1)
        {
            if (GestureManager.Instance.IsSwiping)
            {
                m_swipTime = 0f;
            }

            m_swipTime += Time.deltaTime;
            if (m_swipTime > 3f && GestureManager.Instance.CanSwipe)
            {
                m_swipTime = 0f;
            }
        }
	}

    /// <summary>
    /// Used for grade missions instead of the normal layout. The first prize with category 23
    /// supplies FrameId; if there is none, the widget is loaded with empty data.
    /// </summary>
    private void SetTitleMissionWidget ()
    {
        MissionMainObj.SetActive(false);
        m_panel.gameObject.SetActive(false);

        Dictionary<string, object> data = new Dictionary<string, object>();
        foreach (MissionPrizeData prizeData in m_missionData.missionPrizeList)
        {
            if (prizeData.prizeCategory == 23)
            {
                data.Add("FrameId", prizeData.prizeValue);
                break;
            }
        }
        gradeWidget = (WidgetGradeChallenge)UIManager.LoadCommonWidget("WidgetGradeChallenge", data, m_gradeWidgetLocator);
    }
    
    /// <summary>
	/// ミッションウィンドウをセットアップ
	/// </summary>
	void SetupMissionWindow()
	{
        // By default, closing returns to the mission list; an opening from a notification does
        // not.
        if (!m_newNotification)
        {
            recallListOnHide = true;
        }

        // Openings from the campaign or from the my-monster mission button also close without
        // reopening the list.
        if (m_data.ContainsKey("FromTwitterCampaign") || m_data.ContainsKey("FromMyMonsterMissionBtn"))
        {
            recallListOnHide = false;
        }

        rewardNumObject.SetActive(false);
        // Localizes the page-count caption. rewardNumObject itself stays hidden until
        // LoadPartyIndicator builds the carousel.
        rewardNumNameLabel = rewardNumObject.transform.FindChild("RewardNum/T_Reward").GetComponent<UILabel>();
        if (rewardNumNameLabel)
        {
            rewardNumNameLabel.text = UIManager.LocalizeTitleKey ("MISSION_PRIZE_PAGE_NUMS");
        }


        // Picks one of three layouts: a downloaded web image, the grade widget, or the normal
        // prize list. The prize list is built only after the opening animation.
        if (m_missionData.webImageFlg)
		{
			MissionMainObj.SetActive (false);
			m_panel.gameObject.SetActive (false);
			LoadMissionWebImage ();
		} else {

            if (m_missionData.destinationType == masterDataManager.Instance.missionData.getGRADE_MISSION_DESTINATION_TYPE())
            {
                SetTitleMissionWidget();
            }else{
                StartCoroutine (WaitionAnimationToPrizeSet ());
            }
		}

		// Texts, header and web-view button are filled in for every layout.
		SetMissionData ();
        SetMissionHeader();
		SetWebViewButton ();
        // Notification mode swaps in its own button set; for destination type 25, only the grade
        // close button is left.
        if(m_newNotification){
            m_missonChallengeButtons.SetActive(false);
            m_newNotificationButtons.SetActive(true);
            
            if(m_missionData.destinationType == 25){
                SetButtonCloseGrade();
            }
            
        }else{
            m_missonChallengeButtons.SetActive(true);
            m_newNotificationButtons.SetActive(false);
            SetButtonChallenge(m_missionData.destinationType );
        }

        titleLabel.text = UIManager.LocalizeKey ("MISSION_NOT_CLEAR_TITLE");


        // The daily tag is found by path and shown only for daily missions.
        GameObject dailySprite = transform.FindChild("wrap/DailytTex").gameObject;
        dailySprite.SetActive(m_missionData.dailyFlg);
	}

	void Success (){
	}

	void Error () {
	} 

	void SetMissionData()
	{
		description.text = m_missionData.description;
        descriptionsh.text = m_missionData.description;
        // Ranks 0 to 4 choose sprites Mission_Treasure_0 to Mission_Treasure_4. Any other rank
        // logs a warning and leaves the sprite unchanged.
        if(m_missionData.missionRank >= 0 && m_missionData.missionRank < 5)
        {
            m_missionRankIcon.spriteName = "Mission_Treasure_" + m_missionData.missionRank;

        }else{
            Debug.LogWarning("ミッションランクの値が範囲外"+ m_missionData.missionRank + "   missionId:"+m_missionData.missionId );

        }
     
	    missionCategoryText.text = m_missionData.missionIconCategoryText;
        // For this category, the hint is a format string whose {0} gets a localized noun.
        if(m_missionData.missionCategoryId == cloudBackupMissionCategoryId){
            hintMessageLabel.text = string.Format(m_missionData.hintMessage, UIManager.LocalizeKey("UNIQUE_NOUN_GOOGLE"));
        }else{
            hintMessageLabel.text = m_missionData.hintMessage;
        }

		//残り時間制限ありフラグ
		if( m_missionData.remainingSecond > 0)
		{
			// Only a positive value starts the countdown; zero or less leaves the limit row hidden
			// as initUI set it.
			remainingSecond = m_missionData.remainingSecond;
			LimitationMissionObj.SetActive(true);
			needCountDown = true;
		}
	}
	
	/// <summary>
	/// Turns on exactly one header object for each known header type. SPECIAL reuses the my-monster
	/// header object with its own text. An unlisted type keeps the normal header that initUI set.
	/// </summary>
	void SetMissionHeader()
	{

		var missionHeader_NewSpecial = transform.FindChild ("wrap/NewMissionTag_select/fontMain").GetComponent<UILabel> ();
		switch((MissionListData.MISSION_HEADER_TYPE)m_missionData.newMissionHeaderType)
		{
		case MissionListData.MISSION_HEADER_TYPE.NORMAL:
			headerTitleNormalObj.SetActive (true);
			headerTitleMyMonsterObj.SetActive (false);
            headerTitleGradeObj.SetActive(false);
            headerTitleAnniversaryObj.SetActive(false);

            break;
		case MissionListData.MISSION_HEADER_TYPE.MY_MONSTER:
			headerTitleNormalObj.SetActive (false);
			headerTitleMyMonsterObj.SetActive (true);
            headerTitleGradeObj.SetActive(false);
            headerTitleAnniversaryObj.SetActive(false);
            missionHeader_NewSpecial.text = UIManager.LocalizeKey ("MY_MISSION_TITLE");
			break;
        case MissionListData.MISSION_HEADER_TYPE.GRADE_UP:
            headerTitleNormalObj.SetActive(false);
            headerTitleMyMonsterObj.SetActive(false);
            headerTitleGradeObj.SetActive(true);
            headerTitleAnniversaryObj.SetActive(false);
            titleGradeLabel.text = UIManager.LocalizeKey("MISSION_NOT_CLEAR_TITLE");
            break;
        case MissionListData.MISSION_HEADER_TYPE.SPECIAL:
            headerTitleNormalObj.SetActive(false);
            headerTitleMyMonsterObj.SetActive(true);
            headerTitleGradeObj.SetActive(false);
            headerTitleAnniversaryObj.SetActive(false);
            missionHeader_NewSpecial.text = UIManager.LocalizeKey ("SPECIAL_MISSION_TITLE");
			break;
        case MissionListData.MISSION_HEADER_TYPE.ANNIVERSARY:
            headerTitleNormalObj.SetActive(false);
            headerTitleMyMonsterObj.SetActive(false);
            headerTitleGradeObj.SetActive(false);
            headerTitleAnniversaryObj.SetActive(true);
            missionHeader_NewSpecial.text = UIManager.LocalizeKey ("SPECIAL_MISSION_TITLE");
			break;
		}
	}
    /// <summary>
    /// Waits two frames so the opening animation has started, then waits until it stops, plus one
    /// more frame, before building the prizes. Widgets created mid-animation would be laid out
    /// against moving parents.
    /// </summary>
    IEnumerator WaitionAnimationToPrizeSet()
    {
         yield return new WaitForEndOfFrame ();
         yield return new WaitForEndOfFrame ();
         while (IsAnimationPlaying()) {

            yield return new WaitForEndOfFrame ();
         }
        yield return new WaitForEndOfFrame ();
        SetPrizeWidget();

         // カードの位置がアニメーション終了後にずれることがあるので
        if (gradeWidget != null) {
            Util.SetLocalY(gradeWidget.transform, 0);
        }
    }

    /// <summary>
    /// Builds nothing unless the locator exists and the mission has at least one prize. The prize
    /// panel and the page-count panel get depths 1 and 2, so the page count draws above the prizes.
    /// </summary>
    private void SetPrizeWidget()
    {
        Transform prizeWidgetLocator = transform.FindChild("wrap/MissionWindow/ObjectPoint");
        if (prizeWidgetLocator != null && m_missionData != null && m_missionData.missionPrizeList.Count > 0)
        {
            SetPanelDepthByParent(m_panel.GetComponent<UIPanel>(), 1);
            SetPanelDepthByParent(rewardNumObject.GetComponent<UIPanel>(), 2);


            // With four prizes, slot 0 gets prize 0 at x 0, slot 1 gets prize 1 at +500, and slot
            // 2 gets the last prize, 3, at -500. With exactly two prizes, slots 1 and 2 both show
            // prize 1.
            if (m_missionData.missionPrizeList.Count > 1)
            {
                m_arrowObject.SetActive(true);
                
                PartyMax = m_missionData.missionPrizeList.Count;
                for (int i = 0; i < VisibleItem; i++)
                {
                    Dictionary<string, object> prizeData = new Dictionary<string, object>();
                    if (i == 2)
                    {
                        prizeData.Add("PrizeData", m_missionData.missionPrizeList[PartyMax - 1]);
                    }
                    else
                    {
                        prizeData.Add("PrizeData", m_missionData.missionPrizeList[i]);
                    }
                    prizeData.Add("PopupMissionChallenge", this);
                    UIBase uiBase = UIManager.LoadCommonWidget("UIPrefabs/WidgetMissionDetailChallenge", prizeData, m_holderObject.transform);
                   
                    switch (i)
                    {
                        case 0:
                            Util.SetLocalX(uiBase.transform, 0.0f);
                            break;
                        case 1:
                            Util.SetLocalX(uiBase.transform, PARTYSIZE);
                            break;
                        case 2:
                            Util.SetLocalX(uiBase.transform, -PARTYSIZE);
                            break;
                    }

                    m_prizeObjectList.Add(uiBase.gameObject);
                }

                // Swipe handling and the page indicator exist only in the carousel case; they read
                // PartyMax, which was set above.
                SetSwipe();
                LoadPartyIndicator();
            }
            else
            {
                // With one prize there are no arrows, indicator or swipe, and the widget keeps the
                // position it was loaded with.
                m_arrowObject.SetActive(false);
                Dictionary<string, object> prizeData = new Dictionary<string, object>();
                prizeData.Add("PrizeData", m_missionData.missionPrizeList[0]);
                prizeData.Add("PopupMissionChallenge", this);
                UIBase uiBase = UIManager.LoadCommonWidget("UIPrefabs/WidgetMissionDetailChallenge", prizeData, m_holderObject.transform);
                m_prizeObjectList.Add(uiBase.gameObject);
            }
        }
    }

	public void OpenMyMonsterWevViewButton()
	{
		// Opens the tutorial web page only for missions that have the tutorial web-view flag;
		// otherwise the tap does nothing.
		if( m_missionData.tutorialMissionWebViewFlg == true )
		{
			Dictionary<string, object> data = new Dictionary<string, object>();
			data["url"] = APIAgent.Instance.GetUrlForMyMonsterMission_Tutorial();
			data["title"] = UIManager.LocalizeKey("MY_MONSTER_WEB_TITLE");
			UIManager.ShowModal("PopupWebMyMonsterMission", data);
		}
	}

	/// <summary>
	/// Opens the localized URL, then reports the clear to the server with the mission id in
	/// m_nInformationId. TwSuccess or TwError, called by name, handles the outcome and releases the
	/// guard.
	/// </summary>
	private void OnTwitter()
	{
        if (m_twitterClearSend) {
            return;
        }
        m_twitterClearSend = true;
        string url = UIManager.LocalizeKey ("URL_MISSION_TWITTER", "http://game-site.example");
        Application.OpenURL (url);

        APIAccessParameter param = new APIAccessParameter();
		param.m_nInformationId = m_missionData.missionId;
        APIAgent.Instance.Access (APIAccessId.ID.MISSION_CLEAR, this, "TwSuccess", "TwError", param);
	}


    /// <summary>
    /// Hide runs first, so a list reopen that it triggers comes before the transfer platform modal
    /// is shown.
    /// </summary>
    public void OnCloudBackup()
    {
        // 引き継ぎ画面に遷移
        Hide();
        UIManager.ShowModal("PopupTransferPlatformSelect", null);
    }



	/// <summary>
	/// Lineat
	/// </summary>
	public void OnLineAt()
	{
		//カテゴリで判定する処理（仕様ではココ）
		if (m_missionData.missionCategoryId == lineatMissionCategoryId)
		{
			// recallListOnHide is cleared before Hide, so leaving for the URL does not reopen the
			// list. Only the matching category reacts.
			string url = UIManager.LocalizeKey ("URL_MISSION_LINEAT", "http://game-site.example");
			recallListOnHide=false;
			Hide();
			Application.OpenURL (url);
		}
	}
	
	/// <summary>
	///	Lobi
	/// </summary>
	public void OnLobi()
	{
        // Both the lobiUseFlg switch and the category must match; otherwise the tap does nothing.
        if (masterDataManager.Instance.lobiUseFlg && m_missionData.missionCategoryId == lobiMissionCategoryId)
        {
            CommunityBridge.OfficialCommunityHandler();
        }
	}

    public void OnTapMissionCondition()
    {
        OpenShowMissionCondition ();
    }

    /// <summary>
    /// Releases the guard so the player can try again.
    /// </summary>
    private void TwError() {
        m_twitterClearSend = false;
    }

	/// <summary>
	/// Branches on missionRegistStatus. A value of 1 closes without reopening the list and, for a
	/// campaign opening, shows the present modal when presents are waiting. Values 0 and 2 show an
	/// error message and close when it is dismissed. Any other value is only logged.
	/// </summary>
	private void TwSuccess(){
        m_twitterClearSend = false;

		int	nSts = masterDataManager.Instance.missionData.missionRegistStatus;
		if( nSts == 1 ) {
			recallListOnHide = false;
			Hide ();

            if (m_data.ContainsKey("FromTwitterCampaign"))
            {
                // デイリー配布プレゼント ポップアップ表示
                PresentCampaign presentCampaign = masterDataManager.Instance.presentCampaign;
                if (presentCampaign != null && presentCampaign.GetPresentCount() > 0)
                {
                    UIManager.ShowModal("ModalPresentCampaign");
                }
            }

		} else if( nSts == 0 ) {
			Dictionary<string, object> ref_hashAnswer = new Dictionary<string, object>();
			ref_hashAnswer.Add ("Title", UIManager.LocalizeTitleKey ("ERROR_MISSION_FAILED"));
			ref_hashAnswer.Add ("Message", UIManager.LocalizeKey ("ERROR_MISSION_FAILED"));
			UIManager.ShowModal ("ModalMessage", ref_hashAnswer, delegate(Dictionary<string, object> retParam) {
				Hide ();
			});
		} else if( nSts == 2 ) {
			Dictionary<string, object> ref_hashAnswer = new Dictionary<string, object>();
			ref_hashAnswer.Add ("Title", UIManager.LocalizeTitleKey ("ERROR_MISSION_RECEIVED"));
			ref_hashAnswer.Add ("Message", UIManager.LocalizeKey ("ERROR_MISSION_RECEIVED"));
			UIManager.ShowModal ("ModalMessage", ref_hashAnswer, delegate(Dictionary<string, object> retParam) {
				Hide ();
			});
		} else {
			Debug.LogError( "TwSuccess illegular status="+nSts) ;
        } 
    }

    // Go ボタンをタップしたときの処理
    public void GoButtonTapped()
    {

        // Plays the OK sound before routing, so the sound plays whether or not the route changes
        // screens.
        GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_OK);
        OpenGoButtonWindow(m_missionData.destinationType);
    }


    /// <summary>
    /// Refreshes the texts and re-initializes the visible prize widgets in place. The loop runs i =
    /// -1, 0, 1 over the left, centre and right slots: with CurrentIndex 0, PartyIndex 0 and four
    /// prizes, it fills slot 2 with prize 3, slot 0 with prize 0 and slot 1 with prize 1. With one
    /// widget and PartyMax 0, both indexes stay 0.
    /// </summary>
    public void ReloadMissionData()
    {

        m_missionData = masterDataManager.Instance.missionData.GetMissionListDataByMissionID(m_missionId, m_eventType);
        description.text = m_missionData.description;
        descriptionsh.text = m_missionData.description;
        hintMessageLabel.text = m_missionData.hintMessage;


        int visibleCount = m_prizeObjectList.Count > VisibleItem ? VisibleItem : m_prizeObjectList.Count;
        int index = 0;
        int partyIndex = 0;
        for (int i = -1; i < visibleCount - 1; i++)
        {
            index = visibleCount <= 0 ? 0 : (CurrentIndex + visibleCount + i) % visibleCount;
            partyIndex = PartyMax <= 0 ? 0 : (PartyIndex + PartyMax + i) % PartyMax;

            UpdatePrize(partyIndex, m_prizeObjectList[index]);

        }

        // Plays the title-change clip, turns the container collider back on and tells the caller
        // through the return data that the details changed.
        if (m_animation != null)
        {
            m_animation.Play("PopupMissionChallenge_TitleChange");
        }

        SetEnabledCollider(true);
        AddToReturnData("detailChanged", true);

    }

	/// <summary>
	/// ミッション遷移設定
	/// </summary>
	void OpenGoButtonWindow(int destinationId)
    {
        bool ishidePopupWindow = true;
        Debug.Log("go button" + destinationId);

		switch (destinationId) {

		// モンスター図鑑
		case (int)MissionListData.DESTINATION_TYPE.MONSTER_ILLUST:
            // モンスター図鑑
            OpenMonsterAlbum();
			break;

		// 現在のステージに移動
		case (int)MissionListData.DESTINATION_TYPE.CURRENT_STAGE:
			MoveCurrentStage();
			break;

		// イベント情報
		case (int)MissionListData.DESTINATION_TYPE.EVENT_INFO:
			OpenEventInfo();
			break;
		// ガチャ画面
		case (int)MissionListData.DESTINATION_TYPE.GACHA:
			OpenGacha();
			break;
		case (int)MissionListData.DESTINATION_TYPE.DISTNATION_INFO:
			OpenDistnationInfo();
			break;
		case (int)MissionListData.DESTINATION_TYPE.MANA_SPAWN:
			MoveManaWell ();
			break;
		case (int)MissionListData.DESTINATION_TYPE.MONSTER_CAMP:
			OpenMonsterCamp();
			break;
		case (int)MissionListData.DESTINATION_TYPE.MULTIPLAY:
			OpenMultiplayWindow();
			break;
		case (int)MissionListData.DESTINATION_TYPE.ARENA:
			MovePVP();
			break;
		case (int)MissionListData.DESTINATION_TYPE.DESTINATION_STAGE:
			MoveDestinationStage();
			break;
		case (int)MissionListData.DESTINATION_TYPE.COLLECT_MONSTER_CHUNK:
			OpenChunkInfo();
			break;
		case (int)MissionListData.DESTINATION_TYPE.INVITE:
			OpenFriendInvite();
			break;
		case (int)MissionListData.DESTINATION_TYPE.EVENT_LIST:
			OpenEventList();
			break;
		case (int)MissionListData.DESTINATION_TYPE.EVENT_STAGE_OR_SCHEDULE:
			MoveEventStageOrSchedule();
			break;

		case (int)MissionListData.DESTINATION_TYPE.EVENT_STAGE_OR_WIKI:
			MoveEventStageOrWiki();
			// With destinationId 0, this case only opens the wiki URL, so the pop-up stays open
			// behind the browser.
			if(m_missionData.destinationId == 0){
				ishidePopupWindow = false;
			}
			break;
		case (int)MissionListData.DESTINATION_TYPE.MOVE_DESTINATION_POSITION:
			MoveDestinationPosition ();
			break;
		case (int)MissionListData.DESTINATION_TYPE.DESTINATION_GRANDE:
			MoveDestinationStage();
			break;
        case (int)MissionListData.DESTINATION_TYPE.MISSION_WEBVIEW:
            OpenMissionWebview();
            break;
		//ボタンがないやつ
		case (int)MissionListData.DESTINATION_TYPE.TWITTER:
			ishidePopupWindow = false;
			OnTwitter();
			break;
		case (int)MissionListData.DESTINATION_TYPE.LINE:
			ishidePopupWindow = false;
			OnLineAt();
			break;
		case (int)MissionListData.DESTINATION_TYPE.LOBI:
			ishidePopupWindow = false;
			OnLobi();
			break;
        case (int)MissionListData.DESTINATION_TYPE.CLOUD_BACKUP:
            ishidePopupWindow = false;
            OnCloudBackup();
            break;

        case (int)MissionListData.DESTINATION_TYPE.BROTHER_QUEST:
            GoQuestWithBrother();
            break;
        
        case (int)MissionListData.DESTINATION_TYPE.BROTHER_EVENT:
            GoEventListWithBrother();
            break;
        
        case (int)MissionListData.DESTINATION_TYPE.SEARCH_BROTHER:
            OpenBrotherSearch();
            break;


        default:
			break;
		
		}

        if (ishidePopupWindow == true)
        {
            PlayHideAnimation();
        }
    }

    /// <summary>
    /// Plays the close clip when there is one, then waits in a coroutine and closes through
    /// base.Hide. This bypasses the override, so the mission list is not reopened.
    /// </summary>
    void PlayHideAnimation()
    {
        if (m_animation != null)
        {
            if (m_CloseAnimation != null)
            {
                m_animation.Play(m_CloseAnimation.name);
            }
        }
        StartCoroutine(HideAnimationWait());
    }

    IEnumerator HideAnimationWait()
    {
        while (IsAnimationPlaying())
        {
            yield return new WaitForEndOfFrame();
        }
        // Clearing the clip keeps a later Hide on this instance from playing it again.
        m_CloseAnimation = null;
        base.Hide();
    }

	/// <summary>
	/// Sets the Go button's label, sprite and visibility for the destination type; the types match
	/// the cases in OpenGoButtonWindow. An unlisted type gets SetButtonClose, which hides Go and
	/// shows the condition button.
	/// </summary>
	void SetButtonChallenge(int destnationId)
	{
		switch (destnationId) {
		case (int)MissionListData.DESTINATION_TYPE.MONSTER_ILLUST:
			SetButtonAlbum();
			break;
		case (int)MissionListData.DESTINATION_TYPE.CURRENT_STAGE:
			SetButtonQuest();
			break;
			
		case (int)MissionListData.DESTINATION_TYPE.EVENT_INFO:
			SetButtonEventCheck();
			break;
		case (int)MissionListData.DESTINATION_TYPE.GACHA:
			SetButtonGacga();
			break;
			
		case (int)MissionListData.DESTINATION_TYPE.DISTNATION_INFO:
			SetButtonEvent();
			break;

		case (int)MissionListData.DESTINATION_TYPE.MANA_SPAWN:
			SetButtonManaWell();
			break;
		case (int)MissionListData.DESTINATION_TYPE.MONSTER_CAMP:
			SetButtonMonsterTop();
			break;
		case (int)MissionListData.DESTINATION_TYPE.MULTIPLAY:
			SetButtonMulti();
			break;
		case (int)MissionListData.DESTINATION_TYPE.ARENA:
			SetButtonPVP();
			break;
		case (int)MissionListData.DESTINATION_TYPE.DESTINATION_STAGE:
			SetButtonQuest();
			break;
		case (int)MissionListData.DESTINATION_TYPE.TWITTER:
			SetButtonTwitter();
			break;
		case (int)MissionListData.DESTINATION_TYPE.LINE:
			SetButtonLineat();
			break;
		case (int)MissionListData.DESTINATION_TYPE.LOBI:
			SetButtonLobi();
			break;
		case (int)MissionListData.DESTINATION_TYPE.COLLECT_MONSTER_CHUNK:
			SetButtonChunkInfo();
			break;
		case (int)MissionListData.DESTINATION_TYPE.INVITE:
			SetButtonFriendInvite();
			break;
		case (int)MissionListData.DESTINATION_TYPE.EVENT_LIST:
			SetButtonEventList();
			break;
		case (int)MissionListData.DESTINATION_TYPE.EVENT_STAGE_OR_SCHEDULE:
			SetButtonEventQuest();
			break;
		case (int)MissionListData.DESTINATION_TYPE.EVENT_STAGE_OR_WIKI:
			SetButtonEventQuest();
			break;

		case (int)MissionListData.DESTINATION_TYPE.MOVE_DESTINATION_POSITION:
			SetButtonQuest();
			break;
		case (int)MissionListData.DESTINATION_TYPE.DESTINATION_GRANDE:
			SetButtonQuest();
			break;
        case (int)MissionListData.DESTINATION_TYPE.MISSION_WEBVIEW:
            SetButtonOpenWebview();
            break;
        case (int)MissionListData.DESTINATION_TYPE.CLOSE_MODAL_GRADE:
            SetButtonCloseGrade();
            break;
        case (int)MissionListData.DESTINATION_TYPE.CLOUD_BACKUP:
            SetButtonCloudBackup();
            break;
        case (int)MissionListData.DESTINATION_TYPE.BROTHER_QUEST:
            SetButtonBrotherQuest();
            break;

        case (int)MissionListData.DESTINATION_TYPE.BROTHER_EVENT:
            SetButtonBrotherEvent();
            break;

        case (int)MissionListData.DESTINATION_TYPE.SEARCH_BROTHER:
            SetButtonMakeBrother();
            break;

        default:
			SetButtonClose();
			break;
		}
    }

    /// <summary>
    /// Leaves only the grade close button visible and hides the Go, close, condition and
    /// notification buttons.
    /// </summary>
    void SetButtonCloseGrade()
    {
        goBtn.SetActive(false);
        closeBtn.SetActive(false);
        missionConditionBtn.SetActive(false);
        
        m_newNotificationButtons.SetActive(false);
        m_gradeWidgetCloseBtn.SetActive(true);
    
    }

    /// <summary>
    /// Hides Go and relabels the condition button with the map text; tapping it opens the condition
    /// tips through OnTapMissionCondition.
    /// </summary>
    void SetButtonClose() {
		goBtn.SetActive (false);
		missionConditionBtn.SetActive (true);
        Transform label = missionConditionBtn.transform.FindChild("Label");
        if (label != null)
        {
            UILabel button = label.gameObject.GetComponent<UILabel>();
            if (button != null)
            {
                button.text = UIManager.LocalizeKey("MISSION_MAP_BTN");
            }
        }
	}

	void SetButtonQuest()
	{
		goBtn.SetActive (true);
		goButtonText.text = UIManager.LocalizeKey ("EVOLVE_INFO_BUTTON_QUEST");
	}

	/// <summary>
	/// The button stays active in both cases, and only the label changes. With destinationId 0, a
	/// tap goes to the schedule list or the wiki instead of a stage.
	/// </summary>
	void SetButtonEventQuest()
	{
		if( m_missionData.destinationId == 0) {
			goBtn.SetActive (true);
			goButtonText.text = UIManager.LocalizeKey ("NOT_OPEN_EVENT_NOW");
		} else {
			goBtn.SetActive (true);
			goButtonText.text = UIManager.LocalizeKey ("EVOLVE_INFO_BUTTON_QUEST");
		}
	}

    void SetButtonOpenWebview()
    {
        goBtn.SetActive(true);
        goButtonText.text = UIManager.LocalizeKey("MISSION_OPEN_WEBVIEW_BUTTON");
    }

	void SetButtonManaWell()
	{
		goBtn.SetActive (true);
		goButtonText.text = UIManager.LocalizeKey ("FOUNT_OF_MANA_TITLE");
	}

	void SetButtonPVP()
	{
		goBtn.SetActive (true);
		goButtonText.text = UIManager.LocalizeKey ("MISSION_GO_BUTTON_PVP");
	}

	void SetButtonMonsterTop()
	{
		goBtn.SetActive (true);
		goButtonText.text = UIManager.LocalizeKey ("TOPPAGE_MONSTER");
	}

	void SetButtonGacga()
	{
		goBtn.SetActive (true);
		goButtonText.text = UIManager.LocalizeKey ("TOPPAGE_SUMMON");
	}

	/// <summary>
	/// The Go button is shown only if the event has an information entry. See GetEventInfo, which
	/// returns -1 when nothing is found.
	/// </summary>
	void SetButtonEventCheck()
	{
		// An eventId of 0 means there is no event to look up, so the close-style button is used.
		if (m_missionData.eventId != 0) {
			int infoIndex = GetEventInfo();
			if (infoIndex >= 0) {
				SetButtonEvent();
			} else {
				SetButtonClose();
			}
		} else {
			SetButtonClose();
		}
	}

	void SetButtonEvent()
	{
		goBtn.SetActive (true);
		goButtonText.text = UIManager.LocalizeKey ("ADVENT_TITLE");
	}

	void SetButtonEventList()
	{
		goBtn.SetActive (true);
		goButtonText.text = UIManager.LocalizeKey ("ADVENT_TITLE");
	}

	void SetButtonAlbum()
	{
		goBtn.SetActive (true);
		goButtonText.text = UIManager.LocalizeKey ("USER_MONSTERBOOK");
	}

	void SetButtonMulti()
	{
		goBtn.SetActive (true);
		goButtonText.text = UIManager.LocalizeKey ("TOPPAGE_MULTI");
	}

	void SetButtonFriendInvite()
	{
		goBtn.SetActive (true);
		goButtonText.text = UIManager.LocalizeKey ("OPTION_FRIEND");
	}

	void SetButtonChunkInfo()
	{
		// Zero or a negative id has no monster to show, so no Go button is offered.
		if (m_missionData.destinationId <= 0) {
			SetButtonClose();
		} else {
			goBtn.SetActive (true);
			goButtonText.text = UIManager.LocalizeKey ("MONSTER_PIECE_INFO_TITLE");
		}
	}

	void SetButtonTwitter()
	{
		// The blue sprite replaces the emphasized default from SetGoBtn only for the matching
		// category.
		if (m_missionData.missionCategoryId == twitterMissionCategoryId) {
			goBtn.SetActive (true);
			UISprite ns = goBtn.GetComponent<UISprite>();
			if (ns != null)
			{
				ns.spriteName = "Button_Square_Blue";
			}
			
			goButtonText.text = UIManager.LocalizeKey ("MISSION_NOT_CLEAR_BTN_TWITTER");
		} else {		
			SetButtonClose();
		}
	}

    void SetButtonCloudBackup()
    {
        if (m_missionData.missionCategoryId == cloudBackupMissionCategoryId) {
            goBtn.SetActive(true);
            UISprite ns = goBtn.GetComponent<UISprite>();
            if (ns != null)
            {
                ns.spriteName = "Button_Square_Blue";
            }

            goButtonText.text = UIManager.LocalizeKey("MISSION_NOT_CLEAR_BTN_CLOUD");
        } else {
            SetButtonClose();
        }
    }

	void SetButtonLineat()
	{
		if (m_missionData.missionCategoryId == lineatMissionCategoryId) {
			goBtn.SetActive (true);
			UISprite ns = goBtn.GetComponent<UISprite>();
			if (ns != null)
			{
				ns.spriteName = "Button_Square_Emphasize";
			}
			goButtonText.text = UIManager.LocalizeKey ("MISSION_NOT_CLEAR_BTN_LINE");
		} else {
			SetButtonClose();
		}
		
	}

	void SetButtonLobi()
	{
		// Offered only when the feature switch is on and the category matches; otherwise the
		// close-style button is used.
		if(masterDataManager.Instance.lobiUseFlg == true && m_missionData.missionCategoryId == lobiMissionCategoryId) {
			goBtn.SetActive (true);
			UISprite ns = goBtn.GetComponent<UISprite>();
            if (ns != null)
            {
                ns.spriteName = "Button_Square_Alt";
            }
            goButtonText.text = UIManager.LocalizeKey("MISSION_NOT_CLEAR_BTN_LOBI");
		} else {
			SetButtonClose();
		}
	}

    /// <summary>
    /// The label follows guild membership the same way GoQuestWithBrother branches, so the text
    /// matches what a tap will do.
    /// </summary>
    void SetButtonBrotherQuest()
    {
        goBtn.SetActive(true);
        if (IsNoBrother())
        {
            goButtonText.text = UIManager.LocalizeKey("BROTHER_MISSION_GO_SEARCH");
        }
        else
        {
            goButtonText.text = UIManager.LocalizeKey("BROTHER_MISSION_GO_QUEST");
        }
    }

    void SetButtonMakeBrother()
    {
        goBtn.SetActive(true);
        goButtonText.text = UIManager.LocalizeKey("BROTHER_MISSION_GO_SEARCH");
    }

    void SetButtonBrotherEvent()
    {
        goBtn.SetActive(true);
        if (IsNoBrother())
        {
            goButtonText.text = UIManager.LocalizeKey("BROTHER_MISSION_GO_SEARCH");
        }
        else
        {
            goButtonText.text = UIManager.LocalizeKey("BROTHER_MISSION_GO_EVENT");
        }
    }

    void SetWebViewButton()
    {
        // Shows the tutorial web-view button only for missions with the flag;
        // OpenMyMonsterWevViewButton checks the same flag.
        if (m_missionData.tutorialMissionWebViewFlg== true)
        {
            MyMonsterWebViewButton.SetActive (true);

        }else{
            MyMonsterWebViewButton.SetActive (false);
        }
    }


    /// <summary>
    /// Returns without opening anything during the tutorial or when multiplayer is unavailable.
    /// OpenGoButtonWindow still closes the pop-up in that case.
    /// </summary>
    void OpenMultiplayWindow()
	{
		// チュートリアルの場合は使用不可。
		if( TutorialManager.Instance.IsTutorial == true )
		{
			return;
		}
		if( MultiplayerSystem.Instance.IsUnavailable() == true ) return;
		UIManager.ShowModal("PopupMultiplayerJoin");
	}

	void OpenGacha()
	{
		UIManager.ChangeScreen ("ScreenGachaTop");
	}

	void OpenMonsterCamp()
	{
		UIManager.ChangeScreen ("ScreenMonsterManage");
	}

	void OpenMonsterAlbum()
	{
		UIManager.ChangeScreen ("ScreenMonsterAlbumList");
	}

	/// <summary>
	/// When the world map is not the current screen, it changes to the map with a jump flag. On the
	/// map, it moves the camera to the object at the path and progress of the action tagged
	/// Action:Mana_Well, and stops quietly if the map, action or object is missing.
	/// </summary>
	void MoveManaWell ()
	{
		if (UIManager.CurrentScreen ().GetType () != typeof(ScreenWorldMap)) {
			Dictionary<string, object> data = new Dictionary<string, object> ();
			data.Add ("JumpToManaIzumi", true);
			UIManager.ChangeScreen ("ScreenWorldMap",data);
		} else {
			WorldMap worldMap = WorldMapDataManager.Instance.WorldMapObj.GetComponent<WorldMap> ();

			if ( worldMap != null ) 
			{
				WorldMapAction action = WorldMapDataManager.Instance.GetActionByTag ( "Action:Mana_Well" );
				if( action != null )
				{
					int path = action.RequiredPath;			// パス
					int progress = action.RequiredProgress;	// 行動できる進捗
					MapObject obj = worldMap.GetPathByNumber ( path ).GetObjectAt ( progress );
					if ( obj != null )
					{
						worldMap.MoveCameraToObject ( obj, worldMap.DefaultZoomToPercent(), null, 1.0f, 0.0f );
					}
				}
			}
		}
	}

	/// <summary>
	/// When the world map is not the current screen, it changes to the map with the JumpToPvp flag.
	/// On the map, the camera moves to object 0 of map path 45 at default zoom.
	/// </summary>
	void MovePVP()
	{
		if( UIManager.CurrentScreen().GetType() != typeof(ScreenWorldMap) )
		{
			Dictionary<string, object> data = new Dictionary<string, object>();
			data.Add("JumpToPvp",true);
			UIManager.ChangeScreen("ScreenWorldMap",data);
		}
		else
		{
			WorldMap worldMap = WorldMapDataManager.Instance.WorldMapObj.GetComponent<WorldMap>();
			
			if( worldMap != null )
			{
				MapPath path = worldMap.GetPathByNumber( 45 );
				int progress = path.GetProgress();				// 現在の進行度
				
				for (  ; progress >= 0 && path.GetObjectAt(progress) != null; progress-- );
				if ( progress < 0 )
				{
					progress = 0;
				}

				MapObject obj = path.GetObjectAt(0);
				if( obj != null )
				{
					worldMap.MoveCameraToObject( obj, worldMap.DefaultZoomToPercent(), null, 1.0f, 0.0f );
				}
			}
		}
	}

	/// <summary>
	/// This returns the index into informationListItems for this mission's event. It returns -1 when
	/// there is no event list, no matching event, or no matching information.
	/// </summary>
	private int GetEventInfo() {
		int eventId = m_missionData.eventId;
		int informationId = 0;
		
		List<TreasureEventInfo> eventListItem = masterDataManager.Instance.worldQuestData.treasureEventInfo;
		if (eventListItem != null) {
			foreach (TreasureEventInfo item in eventListItem) {
				if (item.eventId == eventId) {
					informationId = item.informationId;
					break;
				}
			}
			// An informationId still at 0 means no event entry matched, so no information search
			// is made.
			if (informationId != 0) {
				for (int i = 0; i < masterDataManager.Instance.userEtcData.informationListItems.Length; i++) {
					if (masterDataManager.Instance.userEtcData.informationListItems [i].InformationId == informationId) {
						return i;
					}
				}
			}
		}
		return -1;
	}
	
	/// <summary>
	/// Uses destinationId as an information id and opens the news entry at its index. Nothing opens
	/// when the id is not positive or not found.
	/// </summary>
	void OpenDistnationInfo() {
		int informationId = m_missionData.destinationId;
		if (informationId > 0) {
			for (int i = 0; i < masterDataManager.Instance.userEtcData.informationListItems.Length; i++) {
				if (masterDataManager.Instance.userEtcData.informationListItems [i].InformationId == informationId) {
					Dictionary<string, object> data = new Dictionary<string, object>();
					data.Add ("index", i);
					UIManager.ShowModal ("PopupNewsInfo", data);
					break;
				}
			}
		}
	}
	
	void OpenEventInfo() {
		int infoIndex = GetEventInfo ();
		if (infoIndex >= 0) {
			Dictionary<string, object> data = new Dictionary<string, object>();
			data.Add ("index", infoIndex);
			UIManager.ShowModal ("PopupNewsInfo", data);
		}
	}
	
	void OpenMissionWebview() {
		Dictionary<string, object> Param = new Dictionary<string, object>();
		// The mission id is appended as text to missionWebviewPath; mission 120 appends "120".
		Param["url"] = masterDataManager.Instance.missionWebviewPath + m_missionData.missionId.ToString();
		Param["title"] = UIManager.LocalizeKey("MISSION_OPEN_WEBVIEW_TITLE");
		UIManager.ShowModal("ModalWebWindow",Param, null, false);
	}

	/// <summary>
	/// Changes to the world map if it is not already current; otherwise it centres the camera on
	/// the player.
	/// </summary>
	void MoveCurrentStage()
	{
        Debug.Log("mobecurrent stage");
        if(UIManager.CurrentScreen().GetType() != typeof(ScreenWorldMap))
        {
            UIManager.ChangeScreen("ScreenWorldMap");
	    }
        else {
            WorldMap worldMap = WorldMapDataManager.Instance.WorldMapObj.GetComponent<WorldMap>();
		
		    if( worldMap != null ) {
			    worldMap.MoveCameraToPlayer( null );
		    }
	    }
	}

	/// <summary>
	/// A destinationId of 0 means there is no stage to go to, so the schedule tab of the event list
	/// opens.
	/// </summary>
	void MoveEventStageOrSchedule() {
		if (m_missionData.destinationId == 0) {
			OpenScheduleList ();
		} else {
			MoveDestinationStage ();
		}
	}

	void MoveEventStageOrWiki() {
		if (m_missionData.destinationId == 0) {
			OpenSheduleWiki ();
		} else {
			MoveDestinationStage ();
		}
	}

    /// <summary>
    /// With a guild, the tap only closes the pop-up without reopening the list, leaving the player
    /// on the current screen; without one, it goes to the guild search.
    /// </summary>
    void GoQuestWithBrother()
    {
        if (IsNoBrother())
        {
            OpenBrotherSearch();
            return;
        }
        GoCloseModal();
    }

    void GoEventListWithBrother()
    {
        if (IsNoBrother())
        {
            OpenBrotherSearch();
            return;
        }
        OpenEventList();
    }


    /// <summary>
    /// Shows the guild hint once and stores 1 under IS_GUILD_HINT_DISPLAY at once. Every later tap
    /// opens the current guild top screen.
    /// </summary>
    void OpenBrotherSearch()
    {
        if (ElestPrefs.GetInt("IS_GUILD_HINT_DISPLAY") == 0)
        {
            Dictionary<string, object> _csData = new Dictionary<string, object>();
            _csData.Add("route", PopupBrotherHint.BeforeRoute.MissionChallenge);
            UIManager.ShowModal("PopupGuildHint", _csData);

            ElestPrefs.SetInt("IS_GUILD_HINT_DISPLAY", 1);
            ElestPrefs.Save();
        }
        else 
        {
			Singleton<GuildManager>.Instance.ShowCurrentGuildTop();
		}
	}


    /// <summary>
    /// Clears recallListOnHide first, so Hide does not reopen the mission list.
    /// </summary>
    void GoCloseModal()
    {
        recallListOnHide = false;
        Hide();
    }

	void OpenShowMissionCondition() {
		Dictionary<string, object> data = new Dictionary<string, object>();
		data.Add("TipsTitle",UIManager.LocalizeKey("MISSION_CONDITION_POP_TITLE"));
		// The mission's message is a localization key, not display text.
		data.Add("TipsMessage", UIManager.LocalizeKey(m_missionData.message));
		UIManager.ShowModal ("PopupTips", data);
	}

	void OpenSheduleWiki() {
		string url = UIManager.LocalizeKey ("URL_WIKI_SCHEDULE", "http://game-site.example");
		Application.OpenURL (url);
	}
	
	void OpenScheduleList() {
		Dictionary<string, object> data = new Dictionary<string, object>();
		data.Add("WorldQuestData", masterDataManager.Instance.worldQuestData);
		data.Add("OpenScheduleTab", true);
		UIManager.ShowModal ("PopupEventList", data);
	}

	void OpenEventList() {
		Dictionary<string, object> data = new Dictionary<string, object>();
		data.Add("WorldQuestData", masterDataManager.Instance.worldQuestData);
		UIManager.ShowModal ("PopupEventList", data);
	}

	/// <summary>
	/// Acts only on a positive stage id. It marks popupNoEntryEtcParam with FromMission before
	/// jumping, so the stage pop-up opened by the jump sees that flag. Off the world map, it
	/// changes screen with JumpToLevel and ForceTouchJump.
	/// </summary>
	void MoveDestinationStage()
	{
		Debug.Log ("moveto stage:"+m_missionData.destinationId);
		int destId = m_missionData.destinationId;
		if (destId > 0) {
			masterDataManager.Instance.worldQuestData.popupNoEntryEtcParam = new Dictionary<string, object> {
				{ "FromMission", true },
			};
            if (UIManager.CurrentScreen().GetType() != typeof(ScreenWorldMap))
            {
                Dictionary<string, object> data = new Dictionary<string, object>();
                data.Add("JumpToLevel", destId);
                data.Add("ForceTouchJump", true);
                UIManager.ChangeScreen("ScreenWorldMap", data);
            }
            else {
                WorldMap worldMap = WorldMapDataManager.Instance.WorldMapObj.GetComponent<WorldMap>();
                if (worldMap != null)
                {
                    worldMap.JumpToLevel(destId);
                }
            }

        }
	}

	/// <summary>
	/// Off the world map, it changes screen with JumpToWorldPosition. On the map, it moves the
	/// camera to the advent object and force-touches it in the callback once the camera arrives.
	/// </summary>
	void MoveDestinationPosition()
	{
		Debug.Log ("moveto position:"+m_missionData.destinationId);
		int destPos = m_missionData.destinationId;
		if (destPos > 0) {
            WorldMap worldMap = WorldMapDataManager.Instance.WorldMapObj.GetComponent<WorldMap>();
            if (worldMap != null)
            {
                if (UIManager.CurrentScreen().GetType() != typeof(ScreenWorldMap))
                {
                    Dictionary<string, object> data = new Dictionary<string, object>();
                    data.Add("JumpToWorldPosition", destPos);
                    UIManager.ChangeScreen("ScreenWorldMap", data);
                }
                else
                {
                    var mobj = worldMap.GetAdventMapObject(destPos);
                    if (mobj != null)
                    {
                        worldMap.MoveCameraToObject(mobj, worldMap.DefaultZoomToPercent(), () => { mobj.ForceTouch(); });
                    }
                }
            }
        }
	}

	void OpenChunkInfo() {
		monsterMasterData monsterMaster = masterDataManager.Instance.getMonsterMasterData (m_missionData.destinationId);
		if (monsterMaster != null) {
			Dictionary<string, object> data = new Dictionary<string, object>();
			// Passes this pop-up as ParentWindow to the piece info modal.
			data.Add("ParentWindow", this);
			data.Add("monsterId", monsterMaster.MonsterId);
			UIManager.ShowModal ("PopupMonsterPieceInfo", data);
		}
	}

	void OpenFriendInvite() {
		UIManager.ShowModal ("PopupInvite");
	}

	#region ギルド
	bool IsNoBrother() {
		if (!Singleton<GuildManager>.Instance.IsInGuild()) {
			return true;
		}
		return false;
	}

	#endregion

	/// <summary>
	/// The local file path comes from the mission's image slot. SetMissionWebImage runs after the
	/// download succeeds and loads the file from that same path.
	/// </summary>
	private void LoadMissionWebImage()
	{
		System.Action successCallback = SetMissionWebImage;
		string localPath = UIUtil.Format (masterDataManager.Instance.missionWebImageLocalPath, m_missionData.webImageSlot);
		DownLoadMissionWebImage (localPath, m_missionData.webImagePath, m_missionData.webImageSlot, successCallback);
	}

    /// <summary>
    /// Builds the path the same way as LoadMissionWebImage, loads an RGBA4444 texture and shows it
    /// only when loading succeeded.
    /// </summary>
    private void SetMissionWebImage()
    {
        string localPath = UIUtil.Format (masterDataManager.Instance.missionWebImageLocalPath, m_missionData.webImageSlot);
		if (!string.IsNullOrEmpty (localPath)) {
			Debug.LogWarning (localPath);
			Texture _Texture = AssetManager.LoadTexture (localPath, 1, 1, TextureFormat.RGBA4444, false, false);
			if (_Texture != null) {
				m_missionWebImageTexture.gameObject.SetActive (true);
				m_missionWebImageTexture.mainTexture = _Texture;
			}
		}
    }

	private void DownLoadMissionWebImage (string imagePath, string accessURL, int slotIndex, System.Action SuccessCallback = null )
	{
		string key = Path.GetFileNameWithoutExtension( imagePath ) + slotIndex;     // ex) MissionWebImage0, MissionWebImage1, MissionWebImage2
		DownloadManager.Instance.StartDownloadRawImage (imagePath, accessURL, key, SuccessCallback);
	}

    /// <summary>
    /// Builds one dot per prize and marks the current one. It fills the localized page format with
    /// a 1-based position: PartyIndex 0 of 4 prizes gives 1 and 4.
    /// </summary>
    void LoadPartyIndicator()
    {
        UIBase uiBase = UIManager.LoadCommonWidget("PartyIndicator");
        m_Indicator = uiBase.GetComponent<PageIndicator>();
        m_Indicator.BuildIndicator(PartyMax, 4, true);
        UIUtil.RecursiveLayerChange(uiBase.gameObject.transform, UIManager.LayerNoBlur);
        SetPanelDepthByParent(uiBase.gameObject.GetComponent<UIPanel>(), 1);
        NGUITools.AddChildWithoutInstantiate(m_indicatorPoint, uiBase.gameObject);
        m_Indicator.UpdateIndicator(PartyIndex, true);
        rewardNumObject.SetActive(true);
        rewardNumLabel.text = UIManager.LocalizeKey("MISSION_PRIZE_PAGE_NUMS");
        rewardNumLabel.text = UIUtil.Format(rewardNumLabel.text, PartyIndex + 1, PartyMax);
    }
    /// <summary>
    /// The order of the list matters to GestureManager: the first action moves LEFT and the second
    /// moves RIGHT.
    /// </summary>
    void SetSwipe()
    {
        System.Collections.Generic.List<Action> actions = new System.Collections.Generic.List<Action>();
        actions.Add(delegate ()
        {
            MoveParty(DIRECTION.LEFT);
        });

        actions.Add(delegate ()
        {
            MoveParty(DIRECTION.RIGHT);
        });
        GestureManager.Instance.SetSwipeInfo(m_holderObject, actions);

    }

    /// <summary>
    /// Runs only when TweenCount is 0. Raising it to 1 drops further swipes until finish sees both
    /// tweens complete. For example, with CurrentIndex 0, PartyIndex 0 and four prizes, LEFT brings
    /// slot 1 and prize 1 to the centre, while RIGHT brings slot 2 and prize 3.
    /// </summary>
    void MoveParty(DIRECTION direction)
    {
        if (TweenCount == 0)
        {
            TweenCount++;
            int NextOrBack = 0;
            switch (direction)
            {
                /*left/previous*/
                case DIRECTION.LEFT:
                    TempDirection = DIRECTION.LEFT;
                    NextOrBack = Mathf.Abs((CurrentIndex + 1) % VisibleItem);
                    PartyIndex = Mathf.Abs((PartyIndex + 1) % PartyMax);
                    Move(NextOrBack, direction);
                    break;
                /*right/next*/
                case DIRECTION.RIGHT:
                    TempDirection = DIRECTION.RIGHT;
                    NextOrBack = Mathf.Abs((CurrentIndex + (VisibleItem - 1)) % VisibleItem);
                    PartyIndex = Mathf.Abs((PartyIndex + (PartyMax - 1)) % PartyMax);
                    Move(NextOrBack, direction);
                    break;
            }
            m_Indicator.UpdateIndicator(PartyIndex, true);
            rewardNumObject.SetActive(true);
            rewardNumLabel.text = UIManager.LocalizeKey("MISSION_PRIZE_PAGE_NUMS");
            rewardNumLabel.text = UIUtil.Format(rewardNumLabel.text, PartyIndex + 1, PartyMax);
        }
    }

    /// <summary>
    /// Folds any x offset of the holder into both widgets and resets the holder to 0, so the tweens
    /// end at the right places. The centre widget slides out to direction times PARTYSIZE while the
    /// incoming one slides to 0. CurrentIndex changes at once, before the tweens finish.
    /// </summary>
    void Move(int NextOrBack, DIRECTION direction)
    {
        GameObject current = m_prizeObjectList[Mathf.Abs(CurrentIndex)];
        GameObject nextOrBack = m_prizeObjectList[NextOrBack];
        Vector3 currentPos = current.transform.localPosition;
        Vector3 nextOrBackPos = nextOrBack.transform.localPosition;

        float holderPos = m_holderObject.transform.localPosition.x;
        Util.SetX(m_holderObject.transform, 0);
        currentPos.x += holderPos;
        nextOrBackPos.x += holderPos;
        current.transform.localPosition = currentPos;
        nextOrBack.transform.localPosition = nextOrBackPos;

        AlviVoTween currentTween = current.GetComponent<AlviVoTween>();
        currentTween.Listener = this;
        ((AlviVoTweenMoveXTo)currentTween.Tween).End = ((int)direction * PARTYSIZE);
        currentTween.DurationTime = TweenTime;
        currentTween.Play();

        AlviVoTween nextTween = nextOrBack.GetComponent<AlviVoTween>();
        nextTween.Listener = this;
        ((AlviVoTweenMoveXTo)nextTween.Tween).End = 0;
        nextTween.DurationTime = TweenTime;
        nextTween.Play();

        CurrentIndex = NextOrBack;
    }

    #region IAlviVoTweenListener メンバ
    public void OnTweenStart(AlviVoTween context)
    {
    }

    public void OnTweenUpdate(float value, AlviVoTween context)
    {
    }

    /// <summary>
    /// Called once for each of the two tweens started by Move.
    /// </summary>
    public void OnTweenComplete(AlviVoTween context)
    {
        finish();
    }

    public void OnTweenPause(AlviVoTween context)
    {
    }

    #endregion
    /// <summary>
    /// TweenCount goes 1 at the swipe, 2 after the first tween and 3, wrapped to 0, after the
    /// second. Only then does it allow swiping again and recycle the third slot. After LEFT with
    /// CurrentIndex 1 and PartyIndex 1, slot 2 moves to +500 with prize 2.
    /// </summary>
    private void finish()
    {
        TweenCount++;
        TweenCount = TweenCount % 3;
        if (TweenCount < 1)
        {
            GestureManager.Instance.CanSwipe = true;
            int left = Mathf.Abs((CurrentIndex + 1) % VisibleItem);
            int right = Mathf.Abs((CurrentIndex + (VisibleItem - 1)) % VisibleItem);
            if (TempDirection == DIRECTION.LEFT)
            {
                m_prizeObjectList[left].transform.localPosition = new Vector3(PARTYSIZE, 0f, 0f);
                int partyIndex = Mathf.Abs((PartyIndex + 1) % PartyMax);
                UpdatePrize(partyIndex, m_prizeObjectList[left]);

            }
            else
            {
                m_prizeObjectList[right].transform.localPosition = new Vector3(-PARTYSIZE, 0f, 0f);
                int partyIndex = Mathf.Abs((PartyIndex + (PartyMax - 1)) % PartyMax);
                UpdatePrize(partyIndex, m_prizeObjectList[right]);
            }

        }
    }

    /// <summary>
    /// Re-initializes an existing pooled widget with another prize instead of creating a new one.
    /// </summary>
    void UpdatePrize(int index, GameObject prizeObject)
    {
        WidgetMissionDetailChallenge missionDetailChallenge = prizeObject.GetComponent<WidgetMissionDetailChallenge>();
        Dictionary<string, object> prizeData = new Dictionary<string, object>();
        prizeData.Add("PrizeData", m_missionData.missionPrizeList[index]);
        prizeData.Add("PopupMissionChallenge", this);
        missionDetailChallenge.Initialize(prizeData, null);
    }

    /// <summary>
    /// Holds a single pending callback for the monster asset request; a second registration logs a
    /// warning and replaces the first.
    /// </summary>
    public void SetCallbackMA(System.Action cb)
    {
        if (m_cbMonsterAsset != null)
        {
            Debug.LogWarning("m_cbMonsterAsset が既に設定されています");
        }
        this.m_cbMonsterAsset = cb;
    }

    /// <summary>
    /// The result comes back by name to MASuccess or MAFail.
    /// </summary>
    public void APIAccessMA(APIAccessParameter Param)
    {
        APIAgent.Instance.Access(APIAccessId.ID.MONSTER_ASSETBUNDLE, this, "MASuccess", "MAFail", Param);
    }

    public void MASuccess()
    {
        // SetCallbackMAに渡した関数を呼ぶ
        if (this.m_cbMonsterAsset != null)
        {
            // The field is cleared before the call, so the callback can register a new one without
            // triggering the warning.
            System.Action cb = m_cbMonsterAsset;
            m_cbMonsterAsset = null;
            cb();
        }
    }

    public void MAFail()
    {
        // On failure, the pending callback is dropped without being called.
        m_cbMonsterAsset = null;
    }

    public void SetEnabledCollider(bool isEnabled)
    {
        if (m_containerCollider != null)
        {
            m_containerCollider.enabled = isEnabled;
        }
    }

    /// <summary>
    /// Works only in notification mode. If the mission has a target on the world map and the map is
    /// the current screen, the pop-up closes and the target is shown; otherwise the condition text
    /// opens in a tips pop-up.
    /// </summary>
    public void LookMissionCondition(){
        if (!m_newNotification){
            return;
        }
        MissionListData mission = masterDataManager.Instance.missionData.GetMissionListDataByMissionID(m_missionId, m_eventType);
        
        MapObject targetMapObject = TargetMissionManager.Instance.GetMissionTargetPositionMapObject(mission);
        

        if (targetMapObject != null && UIManager.CurrentScreen().GetType() == typeof(ScreenWorldMap))
        {
            StartCoroutine(SetMissionConditionAnim(targetMapObject));
        }else{
            Dictionary<string, object> data = new Dictionary<string, object>();
            data.Add("TipsTitle", UIManager.LocalizeKey("MISSION_CONDITION_POP_TITLE"));
            string lookTarget = UIManager.LocalizeKey(mission.message);
            if(mission.missionCategoryId == cloudBackupMissionCategoryId){
                lookTarget = string.Format(lookTarget, UIManager.LocalizeKey("UNIQUE_NOUN_GOOGLE"));
            }
            data.Add("TipsMessage", lookTarget);
		    UIManager.ShowModal ("PopupTips", data);
        }


    }

    /// <summary>
    /// Waits a frame, then closes this pop-up and the parent notice. It passes the mission rank, or
    /// 0 if the mission is gone, and the index of the last matching notification entry, or 0 if
    /// none matches, so the target display can resume from that entry.
    /// </summary>
    public IEnumerator SetMissionConditionAnim(MapObject mapObject){

        yield return new WaitForEndOfFrame();
        Hide();
        PopupNewMissionNotice parentwindow = UIUtil.GetData<PopupNewMissionNotice>(m_data, "PopupNewMissionNotice");
        if (parentwindow != null)
        {
            parentwindow.Hide();
        }

        MissionListData listdata = masterDataManager.Instance.missionData.GetMissionListDataByMissionID(m_missionId, m_eventType);
        int rank = 0;
        if(listdata != null){
            rank = listdata.missionRank;
        }
        int resumeIndex = 0;
        for (int i = 0; i < m_missionNotificationList.Count; i++)
        {
            if (m_missionNotificationList[i].missionId == m_missionId && m_missionNotificationList[i].eventType == m_eventType)
            {
                resumeIndex = i;
            }
        }
       TargetMissionManager.Instance.ShowMissionTargetPosition(mapObject, rank, resumeIndex, m_missionNotificationList);
    }



}
