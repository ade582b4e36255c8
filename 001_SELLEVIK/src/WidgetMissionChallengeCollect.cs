/*
 * Shows one mission's details: description, hint, a treasure icon picked by rank, a header
 * variant, an optional countdown, and either a swipeable carousel of reward widgets, a downloaded
 * web image, or a grade widget. Initialize and RefreshDetail check the input, store the mission
 * data and run initUI. They then start the RefreshUI coroutine, which hides the window, rebuilds
 * its content through SetupMissionNotice and SetupGradeWidget, and plays it back in. The carousel
 * reuses three prize widgets: MoveParty and Move tween two of them, and finish moves the third to
 * the far side and refills it. Update redraws the countdown every frame while needCountDown is
 * set.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

//タスクコレクトウィジェット
public class WidgetMissionChallengeCollect : UICommonWidget , IAlviVoTweenListener
{
    /// <summary>
    /// Horizontal distance, in local units, between neighbouring prize widgets. The side slots sit
    /// at +500 and -500, and a widget leaving the centre is tweened to direction × 500.
    /// </summary>
    private const float PARTYSIZE = 500f;

    //ミッション詳細オブジェクト
    [SerializeField]
    private GameObject MissionMainObj;
    [SerializeField]
    private UILabel description;
    [SerializeField]
    private UILabel descriptionShadow;
    [SerializeField]
    private UILabel hintMessageLabel;
    [SerializeField]
    private UISprite partsBase;
    [SerializeField]
    private UILabel prizeTitle;
    [SerializeField]
    private GameObject titleObject;
	[SerializeField]
	private UILabel titleLabel;
	[SerializeField]
	private GameObject titleObjectMyMission;
	[SerializeField]
	private UILabel titleLabelMyMission;
	[SerializeField]
	private GameObject titleObjectGrade;
	[SerializeField]
	private UILabel titleLabelGrade;
	[SerializeField]
	private GameObject titleObjectAnniversary;

	[SerializeField]
    private GameObject LimitationMissionObj;  //期限ありミッション表示におけるオブジェクトルート
    [SerializeField]
    private UILabel LimitationMissionTime;   //同残り時間表記ラベル
    
    [SerializeField]
    private GameObject MyMonsterWebViewButton;

    [SerializeField]
    private UIPanel m_panel;
    [SerializeField]
    private GameObject m_holderObject;
    [SerializeField]
    private GameObject m_indicatorPoint;
    [SerializeField]
    private GameObject m_arrowObject;
    [SerializeField]
    private GameObject m_hintObject;
    [SerializeField]
    private GameObject m_mapButtonObject;
    [SerializeField]
    private UITexture m_missionWebImageTexture;
    [SerializeField]
    private UILabel m_mapButtonLabel;
    [SerializeField]
    private UILabel m_missionType;
    [SerializeField]
    private UISprite m_treasureIconClose;
    [SerializeField]
    private UISprite m_treasureIconOpen;

    /// <summary>
    /// Set by RefreshDetail or ReloadMissionData. Nearly every setup method reads it, and so does
    /// the carousel refill in finish.
    /// </summary>
    private MissionListData m_missionData;

    /// <summary>
    /// With more than one prize this holds VisibleItem (3) widgets, indexed by slot; with one prize
    /// it holds a single widget. SetPrizeWidget destroys the old widgets and starts a new list.
    /// </summary>
    private List<GameObject> m_prizeObjectList = new List<GameObject>();

    /// <summary>
    /// Destroyed and loaded again on every LoadPartyIndicator call, so only one indicator exists at
    /// a time.
    /// </summary>
    private UIBase m_indicatorWidget;

    /// <summary>
    /// Stays null if initUI finds no "Scroll View/Container" child; SetEnabledCollider checks for
    /// this.
    /// </summary>
    private BoxCollider m_containerCollider;

    [SerializeField]
    private GameObject rewardNumObject;
    [SerializeField]
    private UILabel rewardNumLabel;
    [SerializeField]
    private Transform m_gradeWidgetLocator;
    /// <summary>
    /// Looked up again by path on every SetupMissionNotice call.
    /// </summary>
    UILabel rewardNumNameLabel;
    private bool needCountDown; //カウントダウンフラグ　trueであればカウントダウン開始

    private int remainingSecond;    //期間終了までの時間　これをある程度細かく減らしていく
    /// <summary>
    /// Under 24 hours this holds seconds, over 24 hours it holds days. Because both are compared
    /// with the same field, crossing the boundary (for example 1 day followed by 86399 seconds)
    /// always counts as a change and redraws the label.
    /// </summary>
    private int lastRemTime;        //残り時間表示まで細かく減らした時間(1時間→23時間余などの中途値)

    /// <summary>
    /// The values are signs. Move multiplies them by PARTYSIZE, so LEFT sends the outgoing widget
    /// to -500 and RIGHT sends it to +500.
    /// </summary>
    public enum DIRECTION
    {
        LEFT = -1,
        RIGHT = 1
    }

    public enum POPUP_MODE
    {
        CHALLENGE,
        NOTIFICATION
    };

	/// <summary>
	/// The numeric values matter. EVENT_INFO is pinned to 8 and OPEN_WEBVIEW to 23, so no member
	/// has 7 or 22, and INFO_ID through CM_MISSION run from 9 to 21.
	/// </summary>
	public enum DESTINATION_CATEGORY
	{
		CLOSE,
		STAGE,
		CURRENT_STAGE,
		MANA_WELL,
		MONSTER,
		ALBUM,
		GACHA,
		EVENT_INFO = 8,
		INFO_ID,
		MULTI_LOBBY,
		PVP,
		TWITTER,
		LINEAT,
		LOBI,
		CHUNK_INFO,
		FRIEND_INVITE,
		EVENT_LIST,
		EVENT_QUEST,
		EVENT_QUEST_WIKI,
		POSITION_ID,
		CM_MISSION,
		OPEN_WEBVIEW = 23

	}

    /// <summary>
    /// Set true by Initialize and RefreshDetail. The RefreshUI coroutine clears it only after the
    /// in-animation has finished and the prize holder is visible again.
    /// </summary>
    public bool m_isRefreshing
    {
        get;
        private set;
    }


    //アニメーション用
    private UIBase m_widgetGrade = null;

    /// <summary>
    /// This and m_eventType are copied from the mission data in RefreshDetail so ReloadMissionData
    /// can fetch the same mission again. The null-data log message prints the values left from the
    /// previous refresh, or 0 on the first one.
    /// </summary>
    private int m_missionId = 0;
    private int m_eventType = 0;

    // Use this for initialization
    public override void Initialize(Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb)
    {
        // Requires the "missionListData" key; if it is absent, the widget's GameObject is
        // destroyed. The countdown is switched off here and only switched on again by
        // SetMissionData. Passing initial = true makes RefreshUI skip the out-animation.
        base.Initialize(data, cb);

        if (!data.ContainsKey("missionListData"))
        {
            Debug.LogWarning("ListPartMissionCollect ミッション情報が渡されていない");
            GameObject.Destroy(this.gameObject);
            return;
        }

        //地図ボタンのラベル文言
        m_mapButtonLabel.text = UIManager.LocalizeKey("MISSION_MAP_BTN");

        //カウントダウンはとりあえず切っておく
        needCountDown = false;

        m_isRefreshing = true;
        RefreshDetail(data, true);
    }

    //ウィンドウを閉じている状態だが更新したい場合(新しいミッションを受注した際)
    public void RefreshDetail(Dictionary<string, object> data, bool initial = false)
    {
        // Initialize calls this with initial = true. Other callers use the default false, so the
        // current content plays out before it is replaced.
        if (!data.ContainsKey("missionListData"))
        {
            Debug.LogWarning("ListPartMissionCollect ミッション情報が渡されていない");
            GameObject.Destroy(this.gameObject);
            return;
        }

        m_isRefreshing = true;

        // A value of any other type throws on this cast; a null value passes and is caught by the
        // check below.
        m_missionData = (MissionListData)data["missionListData"];

        // The cast data is checked before it is dereferenced below.
        if (m_missionData == null)
        {
            Debug.LogError("ミッション情報が見つからない。ミッションリストにありますか？ missionid:" + m_missionId + " EventType:" + m_eventType);
            this.Hide();
            return;
        }

        m_missionId = m_missionData.missionId;
        m_eventType = m_missionData.eventType;

        // Must run before the coroutine, because initUI is where m_playingAnim is assigned, and
        // RefreshUI plays animations through it.
        initUI();

        StartCoroutine(RefreshUI(initial));
    }


    public IEnumerator RefreshUI(bool initial)
    {
        if (!initial)
        {
            // The swap happens only after the out-animation stops playing, so the old content is
            // never seen changing.
            m_playingAnim.Play("WindowMissionChallengeCollect_Out");

            while (m_playingAnim.isPlaying == true)
            {
                yield return new WaitForEndOfFrame();
            }
        }

        // Prize widgets created here are parented under m_holderObject. That holder is deactivated
        // next and stays hidden until the in-animation has finished.
        SetupMissionNotice();

        //獲得特典表示部分の生成
        m_holderObject.SetActive(false);

		if ( m_widgetGrade != null )
		{
			m_widgetGrade.gameObject.SetActive(false);
		}

		// Grade missions hide the normal mission body and show the grade panel instead.
		// SetupGradeWidget applies the same switch again and, running last, leaves hidden what
		// SetupMissionNotice hid for a web view or web image.
		if(m_missionData.destinationType == masterDataManager.Instance.missionData.getGRADE_MISSION_DESTINATION_TYPE())
		{
			MissionMainObj.SetActive (false);
			m_panel.gameObject.SetActive(false);
			m_hintObject.SetActive(false);
			m_mapButtonObject.SetActive(false);
		}
		else
		{
			MissionMainObj.SetActive(true);
			m_panel.gameObject.SetActive(true);
			m_hintObject.SetActive(true);
			m_mapButtonObject.SetActive(true);
		}

		SetupGradeWidget();

        //デイリーテクスチャを設定
        GameObject dailyObject = transform.FindChild("wrap/DailytTex").gameObject;
        // The daily texture is shown only for missions with dailyFlg set and is hidden otherwise,
        // so a stale flag from an earlier mission does not carry over.
        dailyObject.SetActive(m_missionData.dailyFlg);

        yield return new WaitForEndOfFrame();

        m_playingAnim.Play("WindowMissionChallengeCollect_In");
        while (m_playingAnim.isPlaying == true)
        {
            yield return new WaitForEndOfFrame();
        }

        // Runs after the in-animation, so the grade clear animation plays on a fully shown window.
        if (m_widgetGrade != null)
        {
            m_widgetGrade.GetComponent<WidgetGradeChallenge>().PlayWidgetClearAnimation();
        }

        // The holder is revealed only at this point, and the refresh flag is cleared last.
        m_holderObject.SetActive(true);

        m_isRefreshing = false;
    }

    //ウィンドウを開いている状態でモーダルを閉じる時
    public void CloseDetail()
    {
        // Only plays the out-animation and deactivates nothing. m_playingAnim has to have been set
        // by initUI before this is called.
        StartCoroutine(CloseUI());
    }

    public IEnumerator CloseUI()
    {
        m_playingAnim.Play("WindowMissionChallengeCollect_Out");

        while (m_playingAnim.isPlaying == true)
        {
            yield return new WaitForEndOfFrame();
        }
    }

    //初期化処理
    private void initUI()
    {
        // The countdown and web image start hidden on every refresh. SetMissionData and
        // SetMissionWebImage turn them back on when the new mission needs them.
        LimitationMissionObj.SetActive(false);
        m_missionWebImageTexture.gameObject.SetActive(false);

        //コライダー情報の取得
        Transform tf = transform.FindChild("Scroll View/Container");
        if (tf != null)
        {
            m_containerCollider = tf.GetComponent<BoxCollider>();
        }

        prizeTitle.text = UIManager.LocalizeKey("MISSIONCOMPLETE_TITLE");

        m_playingAnim = GetComponent<Animation>();
    }

    /// <summary>
    /// Remaining time is remainingSecond minus the seconds elapsed since
    /// missionData.limitationList. For example, 7265 remaining gives 2 h, 1 min and 5 s, shown as
    /// "02:01:05"; 200000 remaining shows the day count, 2, through the LIMITATION_DAYS template.
    /// </summary>
    void Update()
    {
        if (needCountDown) //カウントダウンフラグON
        {
            TimeSpan remTimeSpan = DateTime.Now - masterDataManager.Instance.missionData.limitationList;

            int remainingTime = remainingSecond - (int)remTimeSpan.TotalSeconds;

            if (remainingTime > 0)  //残り時間あり
            {
                if (remainingTime < (24*3600)) //24時間以内
                {
                    int remSecond = remainingTime;
                    int remHour = remainingTime / 3600;
                    int remMinutes = (remainingTime % 3600) / 60;
                    int remSeconds = (remainingTime % 3600) % 60;

                    //99時間以上は意味ないので99時間にしておく
                    if (remHour > 99)
                    {
                        remHour = 99;
                    }

                    //更新間際は無駄な更新をしない
                    if (remSecond != lastRemTime)
                    {

                        string formatTemplate = ("{0}:{1}:{2}");

                        string remaining = UIUtil.Format(formatTemplate,
                                                        remHour.ToString().PadLeft(2, '0'),
                                                        remMinutes.ToString().PadLeft(2, '0'),
                                                        remSeconds.ToString().PadLeft(2, '0'));

                        LimitationMissionTime.text = remaining;
                    }

                    lastRemTime = remSecond;
                }
                else //24時間より大きい
                {
                    // Integer division drops partial days. 200000 / 86400 gives 2, even though
                    // that is about 2.3 days.
                    int remDays = remainingTime / 86400; //24時間(1日)あたり86400秒

                    if (remDays != lastRemTime)
                    {
                        string formatTemplate = UIManager.LocalizeKey("LIMITATION_DAYS", "{0}日");
                        string formatDays = UIUtil.Format(formatTemplate, remDays);

                        // 文字列変換後のtimeLabelを表示させる
                        LimitationMissionTime.text = formatDays;
                    }

                    lastRemTime = remDays;
                }
            }
            else //残り時間無し
            {
                // At zero or below, the time-over text is shown once and counting stops. Only
                // SetMissionData can start it again.
                LimitationMissionTime.text = UIManager.LocalizeKey("MISSION_TIME_OVER"); 
                needCountDown = false;
            }
        }
    }

	//グレードウィジェットのセットアップ
	private void SetupGradeWidget()
	{
		// Grade missions hide every normal part. Otherwise, a web view mission hides the body but
		// keeps the panel, a web image mission hides both, and a mission with neither shows both.
		// The old grade widget is always destroyed, and a new one is made only for grade missions.
		bool isGradeType = m_missionData.destinationType == masterDataManager.Instance.missionData.getGRADE_MISSION_DESTINATION_TYPE();

		MissionMainObj.SetActive(!isGradeType && !m_missionData.webViewFlg && !m_missionData.webImageFlg);
		m_panel.gameObject.SetActive(!isGradeType && (m_missionData.webViewFlg || !m_missionData.webImageFlg));
		m_hintObject.SetActive(!isGradeType);
		m_mapButtonObject.SetActive(!isGradeType);

		if ( m_widgetGrade != null )
		{
			Destroy(m_widgetGrade.gameObject);
		}

		if ( isGradeType )
		{
			Dictionary<string,object > data = new Dictionary<string, object>();
			// The first prize with category 23 supplies FrameId. If no prize matches, the data
			// carries only useMinimumAnimation.
			foreach ( MissionPrizeData checkPrizeData in m_missionData.missionPrizeList )
			{
				//フレームIDを検索、発見したら追加
				if ( checkPrizeData.prizeCategory == 23 )
				{
					data.Add("FrameId", checkPrizeData.prizeValue );
					break;
				}
			}
			data.Add("useMinimumAnimation", true);

			m_widgetGrade = UIManager.LoadCommonWidget( "WidgetGradeChallenge", data, m_gradeWidgetLocator, true );
		}
	}

	//お知らせの呼び出し
	private void SetupMissionNotice()
	{
        //ミッション完了報酬Widget(アニメーション用)
        rewardNumObject.SetActive(false);

        // The reward counter starts hidden and is shown again only by LoadPartyIndicator, which
        // runs only when there is more than one prize. After choosing the content mode, this
        // method fills in the text and picks the header.
        rewardNumNameLabel = transform.FindChild("wrap/RewardNumWrap/RewardNum/T_Reward").GetComponent<UILabel>();

        // A Unity object converts to false when it is null or destroyed, so the text is set only
        // if the label was found.
        if(rewardNumNameLabel)
        {
            rewardNumNameLabel.text = UIManager.LocalizeTitleKey("MISSION_PRIZE_PAGE_NUMS");
        }

        //概要を表示しているTextまわりの処理
        if (m_missionData.webViewFlg)
        {
            this.MissionMainObj.SetActive(false);
        }
        else if (m_missionData.webImageFlg)
        {
            MissionMainObj.SetActive(false);
            m_panel.gameObject.SetActive(false);
            // The download completes asynchronously; the texture appears later through
            // SetMissionWebImage.
            LoadMissionWebImage();
        }
        else
        {
            //獲得特典ウィジェットの追加
            //(呼び出し元で警告は出している想定)
            SetPrizeWidget();
        }

        //テキスト情報の反映
        SetMissionData();



        //表示しているミッションテンプレートによって表示するヘッダーを切り替え
        switch ((MissionListData.MISSION_HEADER_TYPE)m_missionData.newMissionHeaderType)
		{
		// Exactly one of the four header objects ends up active. Header types not listed fall to
		// default, which reuses the my-mission header with a different title, and the anniversary
		// header sets no label text.
		case MissionListData.MISSION_HEADER_TYPE.NORMAL:
			titleObject.SetActive(true);
			titleObjectMyMission.SetActive(false);
			titleObjectGrade.SetActive(false);
			titleObjectAnniversary.SetActive(false);
			titleLabel.text = UIManager.LocalizeKey( "MISSION_NOT_CLEAR_TITLE" );
			break;
		case MissionListData.MISSION_HEADER_TYPE.MY_MONSTER:
			titleObject.SetActive(false);
			titleObjectMyMission.SetActive(true);
			titleObjectGrade.SetActive(false);
			titleObjectAnniversary.SetActive(false);
			titleLabelMyMission.text = UIManager.LocalizeKey("MY_MISSION_TITLE");
			break;
		case MissionListData.MISSION_HEADER_TYPE.GRADE_UP:
			titleObject.SetActive(false);
			titleObjectMyMission.SetActive(false);
			titleObjectGrade.SetActive(true);
			titleObjectAnniversary.SetActive(false);
			titleLabelGrade.text = UIManager.LocalizeKey( "MISSION_NOT_CLEAR_TITLE" );
			break;
		case MissionListData.MISSION_HEADER_TYPE.ANNIVERSARY:
			titleObject.SetActive(false);
			titleObjectMyMission.SetActive(false);
			titleObjectGrade.SetActive(false);
			titleObjectAnniversary.SetActive(true);
			break;
		default:
			titleObject.SetActive(false);
			titleObjectMyMission.SetActive(true);
			titleObjectGrade.SetActive(false);
			titleObjectAnniversary.SetActive(false);
			titleLabelMyMission.text = UIManager.LocalizeKey( "SPECIAL_MISSION_TITLE" );
			break;
		}
	}

    //ミッションリスト更新通信　成功
    void Success()
    {
    }

    //ミッションリスト更新通信　失敗
    void Error()
    {
    }


    //ミッション情報の入力
    void SetMissionData()
    {
        // The same text goes to the main label and its shadow label so they stay identical.
        description.text = m_missionData.description;
        descriptionShadow.text = m_missionData.description;

		// For this mission category the hint is treated as a format string, and {0} is filled with
		// a localized noun. Other categories show the hint unchanged.
		if( m_missionData.missionCategoryId == 972 )
		{
			hintMessageLabel.text = string.Format(m_missionData.hintMessage, UIManager.LocalizeKey( "UNIQUE_NOUN_GOOGLE" ));
		}
		else
		{
			hintMessageLabel.text = m_missionData.hintMessage;
		}


        m_missionType.text = m_missionData.missionIconCategoryText;

        //宝箱もどき（お知らせの難易度に対応した宝箱アイコンを使用）
        //設定できていないものはかたっぽの箱を使用する
        int rank = m_missionData.missionRank;

        // Ranks outside 0–4 fall back to 0. Rank 3 gives "Mission_Treasure_3" and
        // "Mission_Treasure_3_open"; rank 7 gives "Mission_Treasure_0".
        if (rank < 0)
        {
            rank = 0;
        }
        else if (rank >= 5)
        {
            rank = 0;
        }

        m_treasureIconClose.spriteName = "Mission_Treasure_" + rank;
        m_treasureIconOpen.spriteName = "Mission_Treasure_" + rank + "_open";

        //上限ありタスクの場合、カウントダウンを開始させる
        if(m_missionData.remainingSecond > 0)
        {
            // Only a positive remaining time starts the countdown. Update then measures elapsed
            // time against this captured value.
            remainingSecond = m_missionData.remainingSecond;

            //期限ありの場合残り時間ラベルを表示する
            LimitationMissionObj.SetActive(true);

            needCountDown = true;   //カウントダウンフラグを立てる

        }
    }

    //ミッションデータをもとに、獲得報酬を作成する
    private void SetPrizeWidget()
    {
        // With a null mission or an empty prize list nothing is built, and any earlier prize
        // widgets are kept. Otherwise the old widgets are destroyed and the carousel starts again
        // at the first prize.
        if (m_missionData != null && m_missionData.missionPrizeList.Count > 0)
        {
            if (m_prizeObjectList.Count > 0)
            {
                for (int i = 0; i < m_prizeObjectList.Count; i++)
                {
                    Destroy(m_prizeObjectList[i]);
                }
                this.CurrentIndex = 0;
                this.PartyIndex = 0;
                m_prizeObjectList = new List<GameObject>();
            }

			// The wrap panel, the scroll panel and the reward counter panel receive depth
			// arguments 1, 2 and 3, in that order.
			SetPanelDepthByParent( transform.FindChild("wrap").GetComponent<UIPanel>(),1 );
			SetPanelDepthByParent( m_panel.GetComponent<UIPanel>(),2 );
			SetPanelDepthByParent( rewardNumObject.GetComponent<UIPanel>(),3 );

			// No matter how many prizes there are, only three widgets are made. Slot 0 at x = 0
			// shows prize 0, slot 1 at +500 shows prize 1, and slot 2 at -500 shows the last
			// prize. With 5 prizes the slots show 0, 1 and 4; with 2 prizes both side slots show
			// prize 1.
			if (m_missionData.missionPrizeList.Count > 1)
			{
				m_arrowObject.SetActive(true);
				m_indicatorPoint.SetActive(true);

				this.PartyMax = m_missionData.missionPrizeList.Count;

				for (int i = 0; i < this.VisibleItem; i++)
				{
					Dictionary<string, object> data = new Dictionary<string, object>();
					if (i == 2)
					{
						data.Add("PrizeData", m_missionData.missionPrizeList[PartyMax - 1]);
					}
					else
					{
						data.Add("PrizeData", m_missionData.missionPrizeList[i]);
					}
					// Each prize widget gets a reference back to this window.
					data.Add("WidgetMissionChallengeCollect", this);

					UIBase prizeWidget = UIManager.LoadCommonWidget("UIPrefabs/WidgetMissionDetailChallenge", data, m_holderObject.transform);

					switch (i)
					{
					case 0:
						Util.SetLocalX((prizeWidget).transform, 0);
						break;
					case 1:
						Util.SetLocalX((prizeWidget).transform, PARTYSIZE);
						break;
					case 2:
						Util.SetLocalX((prizeWidget).transform, -PARTYSIZE);
						break;
					}

					m_prizeObjectList.Add(prizeWidget.gameObject);
				}
				SetSwipe();
				LoadPartyIndicator();
				// The holder's collider is enabled only in the multi-prize branch, so swipes
				// register only when there is more than one prize.
				m_holderObject.GetComponent<BoxCollider>().enabled = true;
			}
			else
			{
				m_arrowObject.SetActive(false);
				m_indicatorPoint.SetActive(false);
				// PartyMax becomes 1 here, which keeps later modulo arithmetic on PartyMax valid.
				this.PartyMax = m_missionData.missionPrizeList.Count;

				Dictionary<string, object> data = new Dictionary<string, object>();

				data.Add("PrizeData", m_missionData.missionPrizeList[0]);
				data.Add("WidgetMissionChallengeCollect", this);

				UIBase prizeWidget = UIManager.LoadCommonWidget("UIPrefabs/WidgetMissionDetailChallenge", data, m_holderObject.transform);
				m_prizeObjectList.Add(prizeWidget.gameObject);
				m_holderObject.GetComponent<BoxCollider>().enabled = false;
			}
        }
    }

    //ミッション受注　再通信後再セットアップ
    public void ReloadMissionData()
    {
        // Fetches the mission again with the stored ids and rewrites the text. It then refills
        // every pooled widget with the prize that matches its slot, keeping the current carousel
        // position.
        m_missionData = masterDataManager.Instance.missionData.GetMissionListDataByMissionID(m_missionId, m_eventType);

        description.text = m_missionData.description;
        descriptionShadow.text = m_missionData.description;

        if (this.m_playingAnim != null)
        {
            this.m_playingAnim.Play("WidgetMissionChallenge_TitleChange");
        }

        hintMessageLabel.text = m_missionData.hintMessage;
        if (m_prizeObjectList.Count > 0)
        {
            int nextValue = 0;
            int partyValue = 0;
            // num runs from -1 to Count - 2. With 3 widgets, CurrentIndex 0, PartyIndex 0 and
            // PartyMax 5: num -1 fills slot 2 with prize 4, num 0 fills slot 0 with prize 0, and
            // num 1 fills slot 1 with prize 1. A single widget gets prize 0.
            for (int num = -1; num < this.m_prizeObjectList.Count - 1; num++)
            {
                nextValue = System.Math.Abs((CurrentIndex + this.m_prizeObjectList.Count + num) % this.m_prizeObjectList.Count);
                partyValue = System.Math.Abs(((PartyIndex + PartyMax + num) % PartyMax));
                UpdatePrize(partyValue, m_prizeObjectList[nextValue]);
            }
        }

        // Turns the container's collider back on, using the reference found in initUI.
        this.SetEnabledCollider(true);

    }

    //関連イベント情報を取得する
    //情報がない場合は-1を返し、呼び出し先で0以上が返却されたかのチェックを行っている
    private int GetEventInfo()
    {
        // Lookup in two steps: the first treasure event whose eventId matches gives an
        // informationId, then the position of that id in informationListItems is returned. For
        // example, id 50 at position 3 returns 3. An informationId of 0 counts as not found.
        int searchEventId = m_missionData.eventId;  //FB＝ミッションに紐づくイベントID
        int outputInformationId = 0;


        //========
        //トレジャーイベント情報取得
        //
        List<TreasureEventInfo> treasureEventInfos = masterDataManager.Instance.worldQuestData.treasureEventInfo;

        // Without treasure event data the method returns -1 straight away.
        if (treasureEventInfos != null)
        {

            //ミッションに紐づくイベントIDからお知らせ情報を取り出す
            foreach (TreasureEventInfo treasureEventInfo in treasureEventInfos)
            {
                if (treasureEventInfo.eventId == searchEventId)
                {
                    outputInformationId = treasureEventInfo.informationId;
                    break;
                }
            }

            //先程取得したお知らせ情報を、お知らせのリストから検索し、何番目かを返す
            if (outputInformationId != 0)
            {
                for (int i = 0; i < masterDataManager.Instance.userEtcData.informationListItems.Length; i++)
                {
                    if (masterDataManager.Instance.userEtcData.informationListItems[i].InformationId == outputInformationId)
                    {
                        return i;
                    }
                }
            }
        }
        return -1;
    }

	//目的地がお知らせを指しているので、そのお知らせ情報を表示する
	private void OpenDistnationInfo()
	{
		// The destination id is used directly as an information id. Ids of zero or below, or ids
		// not in the list, open nothing; the first match opens PopupNewsInfo at that index.
		int destinationInfoId = m_missionData.destinationId;	//目的地FB＝お知らせ情報の情報ID

		if (destinationInfoId > 0)
		{
			//お知らせ情報を検索
			for (int i = 0; i < masterDataManager.Instance.userEtcData.informationListItems.Length; i++)
			{
				if (masterDataManager.Instance.userEtcData.informationListItems[i].InformationId == destinationInfoId)
				{
					/*ModalWidgetの立ち上げ*/
					Dictionary<string, object> data = new Dictionary<string, object>();
					data.Add("index", i);
					UIManager.ShowModal("PopupNewsInfo", data);
					break;
				}
			}
		}
	}

	//目的地がイベントを指しているので、そのお知らせ情報を表示する
	private void OpenEventInfo()
	{
		// Only non-negative indices open the news popup, because -1 is the "not found" value of
		// GetEventInfo.
		int outputInformationId = GetEventInfo();

		if (outputInformationId >= 0)
		{
			/*ModalWidgetの立ち上げ*/
			Dictionary<string, object> data = new Dictionary<string, object>();
			data.Add("index", outputInformationId);
			UIManager.ShowModal("PopupNewsInfo", data);
		}
	}

    private void OpenMissionWebview()
    {
        var param = new Dictionary<string, object>();
        // The mission id is appended to the configured base path; a mission id of 123 is added as
        // "123" at the end of the path.
        param["url"] = masterDataManager.Instance.missionWebviewPath + m_missionData.missionId;  
        param["title"] = UIManager.LocalizeKey("MISSION_OPEN_WEBVIEW_TITLE");
        UIManager.ShowModal("ModalWebWindow", param) ;
    }

    private void OpenSheduleWiki()
    {
        // The URL comes from localization, with a built-in default, and opens outside the app
        // through Application.OpenURL.
        string url = UIManager.LocalizeKey("URL_WIKI_SCHEDULE", "http://wiki.example");
        Application.OpenURL(url);
    }
    

	/// <summary>
	/// イベント一覧のポップアップを開く
	/// </summary>
	private void OpenEventList()
	{
		var param = new Dictionary<string, object>( );
		// The popup receives the whole world quest data object under the key "WorldQuestData".
		param.Add( "WorldQuestData", masterDataManager.Instance.worldQuestData );
		UIManager.ShowModal( "PopupEventList", param );
	}

	//獲得報酬とミッションの画像情報(獲得報酬をウェブ化しアプリ内に埋め込む) FB 0012852 を実現するための部分
	//ミッションの画像リソースを取得する
	private void LoadMissionWebImage()
	{
		// The local path is the slot number formatted into missionWebImageLocalPath.
		// SetMissionWebImage rebuilds it with the same formula, so the download target and the
		// load path agree.
		Action SuccessCallback = SetMissionWebImage;

		string imagePath = UIUtil.Format( masterDataManager.Instance.missionWebImageLocalPath, m_missionData.webImageSlot );
		DownLoadMissionWebImage( imagePath, m_missionData.webImagePath, m_missionData.webImageSlot, SuccessCallback );


	}

	//ミッションの画像を見える場所にセットする
	private void SetMissionWebImage()
	{
		// The texture object is activated only if a texture actually loaded. initUI hides it again
		// on the next refresh.
		string webImagePath = UIUtil.Format( masterDataManager.Instance.missionWebImageLocalPath, m_missionData.webImageSlot );
		if ( !string.IsNullOrEmpty( webImagePath ) )
		{
			Debug.LogWarning( webImagePath );
			Texture loadTexture = AssetManager.LoadTexture( webImagePath, 1, 1, TextureFormat.RGBA4444, false, false );
			if ( loadTexture != null )
			{
				m_missionWebImageTexture.gameObject.SetActive( true );
				m_missionWebImageTexture.mainTexture = loadTexture;
			}
		}

	}

	//ミッションの画像を保存する
	private void DownLoadMissionWebImage( string imagePath, string accessURL, int slotIndex, Action SuccessCallback = null )
	{
		// The download target is the file name without its extension, followed by the slot number.
		// For example, "banner" with slot 2 becomes "banner2".
		string target = ( Path.GetFileNameWithoutExtension( imagePath ) + slotIndex );
		DownloadManager.Instance.StartDownloadRawImage( imagePath, accessURL, target, SuccessCallback );
	}	

	//ページングインジケータ関連

	//ページインジケータ
	private PageIndicator m_Indicator;

	//スワイプ用
	private DIRECTION TempDirection;

	/// <summary>
	/// Duration of both tweens in Move. As a public field it can be set per instance.
	/// </summary>
	public float TweenTime = 0.4f;
	//TweenのGameObject数
	private int TweenCount = 0;
	/// <summary>
	/// VisibleItem is the number of widget slots. TweenCount is 0 when idle: MoveParty sets it to
	/// 1, and each of the two tween completions adds 1 modulo 3, giving 2 and then 0, so only the
	/// second completion refills a widget.
	/// </summary>
	private int VisibleItem = 3;
	//Counter:2Party
	private int PartyMax;

	/// <summary>
	/// CurrentIndex is the slot (0–2) of the centred widget. PartyIndex is the prize (0 to
	/// PartyMax-1) it shows.
	/// </summary>
	private int CurrentIndex = 0;
	private int PartyIndex = 0;

	private void LoadPartyIndicator()
	{
		// Replaces any earlier indicator and parents the new one under m_indicatorPoint. The
		// counter shows a 1-based page; PartyIndex 0 of 5 formats 1 and 5 into the localized
		// template.
		if (m_indicatorWidget != null)
		{
			Destroy(m_indicatorWidget.gameObject);
		}

        m_indicatorWidget = UIManager.LoadCommonWidget("PartyIndicator");
        m_Indicator = m_indicatorWidget.GetComponent<PageIndicator>();
		m_Indicator.BuildIndicator(PartyMax, 4);
		//フレームレイヤーの変更
		UIUtil.RecursiveLayerChange(m_indicatorWidget.gameObject.transform, UIManager.LayerNoBlur);

		SetPanelDepthByParent(m_indicatorWidget.gameObject.GetComponent<UIPanel>(),3 );

		NGUITools.AddChildWithoutInstantiate(m_indicatorPoint, m_indicatorWidget.gameObject);

		m_Indicator.UpdateIndicator(PartyIndex);

		rewardNumObject.SetActive(true);
		rewardNumLabel.text = UIManager.LocalizeKey("MISSION_PRIZE_PAGE_NUMS");
		rewardNumLabel.text = UIUtil.Format(rewardNumLabel.text, PartyIndex + 1, PartyMax);
	}

	//ページめくり設定
	private void SetSwipe()
	{
		// The first action moves LEFT and the second moves RIGHT. Which gesture triggers each
		// entry is decided by GestureManager.
		var swipeActions = new List<Action>() { ( ) => this.MoveParty( DIRECTION.LEFT ), ( ) => this.MoveParty( DIRECTION.RIGHT ) };
		GestureManager.Instance.SetSwipeInfo( m_holderObject, swipeActions );
	}

	//ページめくり動作
	private void MoveParty(DIRECTION direction)
	{
		// Swipes are ignored while a move is in progress. LEFT advances the slot and prize with
		// wraparound: slot 2 and prize 4 of 5 become slot 0 and prize 0. RIGHT steps back: slot 0
		// and prize 0 become slot 2 and prize 4.
		if (this.TweenCount == 0)
		{
			this.TweenCount++;
			switch (direction)
			{
			case DIRECTION.LEFT:
				this.TempDirection = DIRECTION.LEFT;
				int next = 0;
				next = System.Math.Abs((CurrentIndex + 1) % VisibleItem);
				PartyIndex = System.Math.Abs((PartyIndex + 1) % PartyMax);
				Move(next, direction);
				break;
			case DIRECTION.RIGHT:
				this.TempDirection = DIRECTION.RIGHT;
				int back = 0;
				back = System.Math.Abs((CurrentIndex + (VisibleItem - 1)) % VisibleItem);
				PartyIndex = System.Math.Abs((PartyIndex + (PartyMax - 1)) % PartyMax);
				Move(back, direction);
				break;
			}
			// The indicator and counter update at once, before the tweens finish.
			m_Indicator.UpdateIndicator(PartyIndex);

			rewardNumObject.SetActive(true);
			rewardNumLabel.text = UIManager.LocalizeKey("MISSION_PRIZE_PAGE_NUMS");
			rewardNumLabel.text = UIUtil.Format(rewardNumLabel.text, PartyIndex + 1, PartyMax);
		}
	}

	void Move(int NextOrBack, DIRECTION direction)
	{
		// Any x offset on the holder is moved into the two widgets and the holder is reset to 0,
		// so neither widget jumps on screen before tweening.
		int current = System.Math.Abs(CurrentIndex) % m_prizeObjectList.Count;
		int next = NextOrBack % m_prizeObjectList.Count;

		GameObject currentObject = m_prizeObjectList[current];
		GameObject nextObject = m_prizeObjectList[next];

		Vector3 contentsPosition1 = currentObject.transform.localPosition;
		Vector3 contentsPosition2 = nextObject.transform.localPosition;

		float offset = m_holderObject.transform.localPosition.x;

		Util.SetLocalX(m_holderObject.transform, 0);

		contentsPosition1.x += offset;
		contentsPosition2.x += offset;

		currentObject.transform.localPosition = contentsPosition1;
		nextObject.transform.localPosition = contentsPosition2;

		// The outgoing widget moves to direction × 500 and the incoming one to 0. Both listen
		// through this object, so OnTweenComplete fires twice per move. Each prize widget must
		// carry an AlviVoTween whose Tween is an AlviVoTweenMoveXTo.
		AlviVoTween tween1 = currentObject.GetComponent<AlviVoTween>();

		tween1.Listener = this;
		((AlviVoTweenMoveXTo)tween1.Tween).End = ( int )direction * WidgetMissionChallengeCollect.PARTYSIZE;
		tween1.DurationTime = this.TweenTime;
		tween1.Play();

		AlviVoTween tween2 = nextObject.GetComponent<AlviVoTween>();

		tween2.Listener = this;
		((AlviVoTweenMoveXTo)tween2.Tween).End = 0;
		tween2.DurationTime = this.TweenTime;
		tween2.Play();

		// Updated before the tweens end, because finish reads it to find the neighbouring slots.
		CurrentIndex = next;
	}

	//アニメーション開始イベント
	public void OnTweenStart(AlviVoTween context)
	{
	}

	//アニメーション処理中イベント
	public void OnTweenUpdate(float value, AlviVoTween context)
	{

	}

	//アニメーション完了イベント
	public void OnTweenComplete(AlviVoTween context)
	{
		finish();
	}

	//アニメーション一時停止イベント
	public void OnTweenPause(AlviVoTween context)
	{

	}

	//アニメーション終了時
	private void finish()
	{
		// On the second completion, swiping is allowed again and the widget neither tween moved is
		// sent to the far side with the next prize. For LEFT ending on slot 1 and prize 1 of 5,
		// slot 2 goes to +500 showing prize 2.
		this.TweenCount = (this.TweenCount + 1) % 3;
		if (this.TweenCount < 1)
		{
			GestureManager.Instance.CanSwipe = true;
			int NextItem = System.Math.Abs((CurrentIndex + 1) % VisibleItem);
			int BackItem = System.Math.Abs((CurrentIndex + (VisibleItem - 1)) % VisibleItem);
			if (TempDirection == DIRECTION.LEFT)
			{
				m_prizeObjectList[NextItem].transform.localPosition = new Vector3(WidgetMissionChallengeCollect.PARTYSIZE, 0, 0);
				int partyValue = System.Math.Abs(((PartyIndex + 1) % m_missionData.missionPrizeList.Count));
				UpdatePrize(partyValue, m_prizeObjectList[NextItem]);
			}
			else
			{
				m_prizeObjectList[BackItem].transform.localPosition = new Vector3(-WidgetMissionChallengeCollect.PARTYSIZE, 0, 0);
				int partyValue = System.Math.Abs(((PartyIndex + m_missionData.missionPrizeList.Count - 1) % m_missionData.missionPrizeList.Count));
				UpdatePrize(partyValue, m_prizeObjectList[BackItem]);
			}
		}
	}

	void UpdatePrize(int index, GameObject prizeObject)
	{
		// Reuses the existing widget and initializes it again with new prize data. The index must
		// be within missionPrizeList.
		WidgetMissionDetailChallenge prize = prizeObject.GetComponent<WidgetMissionDetailChallenge>();
		Dictionary<string, object> data = new Dictionary<string, object>();
		data.Add("PrizeData", m_missionData.missionPrizeList[index]);
		data.Add("WidgetMissionChallengeCollect", this);
		prize.Initialize(data, null);

	}

	private Animation m_playingAnim;

	/// <summary>
	/// 地図ボタンが押された時に実行するコールバック
	/// </summary>
	private System.Action m_cbOnTapMap;

	/// <summary>
	/// Replaces any earlier callback without warning.
	/// </summary>
	public void SetCallbackOnTapMap( System.Action cb )
	{
		m_cbOnTapMap = cb;
	}

	public void OnTapMap()
	{
		// Runs the callback registered through SetCallbackOnTapMap, and does nothing if none is
		// set.
		if( m_cbOnTapMap != null )
			m_cbOnTapMap( );
	}

	//########
	//
	// ATLAS専用の処理
	//
	//########

	private System.Action m_cbMonsterAsset;

	public void SetCallbackMA( System.Action cb )
	{
		// Warns when a callback is already set but overwrites it anyway.
		if( m_cbMonsterAsset != null )
			Debug.LogWarning( "m_cbMonsterAsset が既に設定されています" );

		m_cbMonsterAsset = cb;

	}

    public void APIAccessMA(APIAccessParameter Param)
    {
        // The two strings name this widget's MASuccess and MAFail methods, so renaming either
        // method means changing these strings too.
        APIAgent.Instance.Access(APIAccessId.ID.MONSTER_ASSETBUNDLE, this, "MASuccess", "MAFail", Param);
    }

	public void MASuccess()
	{
		// The field is cleared before the call, so a callback runs at most once and can register a
		// new one without triggering the warning.
		if( m_cbMonsterAsset != null )
		{
			var callback = m_cbMonsterAsset;
			m_cbMonsterAsset = null;
			callback( );
		}
	}

	public void MAFail()
	{
		// On failure the callback is dropped without being called.
		m_cbMonsterAsset = null;
	}

	public void SetEnabledCollider( bool isEnabled )
	{
		// Does nothing if initUI found no container collider.
		if( m_containerCollider != null )
		{
			m_containerCollider.enabled = isEnabled;
		}
	}

	//開放演出
	//エナジー演出(光)
	public void SE_EnergyIn()
	{
		// These three methods play one sound effect each with the same extra arguments; only the
		// sound id differs.
		GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_GACHA_SKILL_FEATURE,false,true,3);
	}
	//エナジー演出5個
	public void SE_EnergyIn5()
	{
		GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_MAP_SMOKE,false,true,3);
	}
	//エナジー演出始まり
	public void SE_MissionStart()
	{
		GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_MAP_MISSION_START,false,true,3);
	}
}
