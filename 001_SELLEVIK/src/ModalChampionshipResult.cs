/*
 * Shows the result of a championship match as a timed sequence run from Update: a win or lose
 * effect, then either a time-out message or a points panel that counts the gained or lost points
 * one at a time, then a badge for any rise in maximum bet, and finally closing by outside touch.
 * Initialize reads the passed dictionary, the stored dungeon result and the championship data
 * manager, reports isGameOver and isTimeOut back to the caller, fills the crushed-monster icons,
 * the coin art and the guild button, then starts the sequence. Update moves m_seqResult forward
 * each frame, and every timed step counts down the shared m_wait. The tap handlers open the enemy
 * party detail popup or a guild join or invite popup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ModalChampionshipResult : UIWindow
{
   /// <summary>
   /// Steps run in declaration order with three skips: a time-out game jumps from
   /// _WINDOW_ANIMATION_INIT straight to _TOUCH_RELEASE, a zero point change skips the coin steps,
   /// and no rise in max bet skips to _TOUCH_RELEASE. Each _INIT step does its setup once and then
   /// changes state.
   /// </summary>
   public enum seqResult
    {
        _JUDGE_ANIMATION_INIT = 0,			//勝敗メッセージアニメーション
        _JUDGE_ANIMATION,
        _WINDOW_ANIMATION_INIT,				//ウィンドウ演出
        _WINDOW_ANIMATION,
        _COIN_ANIMATION_INIT,				//コイン演出
        _COIN_ANIMATION,
        _COIN_ANIMATION_END_WAIT,
        _MAX_RATE_ANIMATION_INIT, 			//最大レート演出
        _MAX_RATE_ANIMATION,
        _TOUCH_RELEASE,						//タッチ可能
        _END,
    };
	
	/// <summary>
	/// SetupGuild picks the value, and it also sets the button label and visibility; OnTapGuildBtn
	/// uses it to choose which popup to open.
	/// </summary>
	public enum GUILD_BTN_TYPE
	{
		NONE	= 0,	//ボタン非表示
		INVITE	= 1,	//招待
		JOIN	= 2,	//参加申請
	}

    private const float TOUCH_PROTECTION_TIME = 3.0f;
    private const float WIN_LOSE_ANIMATION_TIME = 3.0f;
    private const float COIN_COUNTUP_WAIT_TIME = 0.5f;
    private const float ONE_COUNT_ANIMATION_RATE = 0.15f;

    /// <summary>
    /// WinLoseAnimation uses these to pick the win effect tier from m_battleRate: below 5 gives
    /// tier 1, 5 to 9 gives tier 2, and 10 or more gives tier 3.
    /// </summary>
    private const int MIN_BET_THRESHOLD = 5;
    private const int MID_BET_THRESHOLD = 10;
    private const int MAX_BET_THRESHOLD = 10;

    [SerializeField]
    private GameObject m_winPtsWrap;
    [SerializeField]
    private Animation m_frameAnimation;
    [SerializeField]
    private GameObject m_winPtsObj;
    [SerializeField]
    private UILabel m_winPts;
    [SerializeField]
    private GameObject m_losePtsObj;
    [SerializeField]
    private UILabel m_losePts;
    [SerializeField]
    private UILabel m_totalPts;
    [SerializeField]
    private GameObject m_maxRateUpObject;
    [SerializeField]
    private UILabel m_maxRateUpLabel;
    [SerializeField]
    private UILabel m_maxRateUpOutLineLabel;
    [SerializeField]
    private UILabel m_battleRateLabel;
    /// <summary>
    /// Icon i and frame i together show crushed monster i, so the shorter of the two arrays limits
    /// how many can be shown.
    /// </summary>
    [SerializeField]
    private GameObject[] m_crushMonsterIcon = null;
    [SerializeField]
    private GameObject[] m_crushMonsterIconFrame = null;
    [SerializeField]
    private UILabel m_crushNumLabel = null;
    
	[SerializeField] private GameObject	GO_GuildBtn;
	[SerializeField] UILabel			T_GuildBtnTitle;

    private bool m_isWin;
    private bool m_isRetire;
    private bool m_isTimeUp;
    /// <summary>
    /// Read from "battleRate". It is shown on the points panel and selects the win effect tier.
    /// </summary>
    private int m_battleRate;
    private int m_crushNum;
	
	private GUILD_BTN_TYPE m_guildBtnType;
	/// <summary>
	/// Set when a guild popup opens and cleared only in that popup's close callback, so repeated
	/// taps cannot stack popups.
	/// </summary>
	private bool		   m_isLock;
    
    /// <summary>
    /// Looked up in m_data on every access. OnTapEnemyPartyDetail returns early when this is null.
    /// </summary>
    private battlePlayerData EnemyData { get { return UIUtil.GetData<battlePlayerData>(m_data, "EnemyData"); } }

    [SerializeField]
    private GameObject m_timeOutWrap;
    [SerializeField]
    private UILabel m_TimeOutLabel;
    [SerializeField]
    private GameObject m_retireWrap;


    [SerializeField]
    private GameObject m_cointObject;
    [SerializeField]
    private GameObject m_coinGetEffect;
    [SerializeField]
    private GameObject m_coinEffectParticle;

    [SerializeField]
    private UIPanel BasePanel;

    /// <summary>
    /// The match status passed in by the caller. Initialize compares it with the manager's current
    /// status to get the max-bet rise.
    /// </summary>
    private ChampionshipMatchStatus m_matchStatus;
    private DungeonResultData resultData;

    /// <summary>
    /// Rise in max bet: the manager's MaxBet minus the passed status's MaxBet. For example, 12 − 10
    /// = 2, which is shown as "+2". It stays 0 when either status is missing, and only values above
    /// 0 show the badge.
    /// </summary>
    private int m_maxRate;
    /// <summary>
    /// Signed count shown so far during the coin step. It moves one unit per tick toward
    /// arenaAddArenaPt, upward for a gain and downward for a loss.
    /// </summary>
    private int m_getCoinNum;
    /// <summary>
    /// Running total. It starts at arenaBeforePt in SetWinPoint, moves with m_getCoinNum and is
    /// held at 0 when decreasing.
    /// </summary>
    private int m_totalCoinNum;
    
    /// <summary>
    /// Must contain {0}. It formats both the gained points and the max-bet rise.
    /// </summary>
    private string m_winPointFormat;

    public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
    {
        base.Initialize(data, cb);

        // Each key is optional, and a missing key leaves false or 0. A value of another type makes
        // the unboxing cast throw.
        if (data.ContainsKey("IsWin"))
            m_isWin = (bool)data["IsWin"];
        if (data.ContainsKey("IsRetire"))
            m_isRetire = (bool)data["IsRetire"];
        if (data.ContainsKey("battleRate"))
            m_battleRate = (int)data["battleRate"];

        m_matchStatus = UIUtil.GetData<ChampionshipMatchStatus>(data, "matchState");
        
        // Everything starts hidden so that only the sequence steps reveal these panels.
        m_timeOutWrap.SetActive(false);
        m_retireWrap.SetActive(false);
        m_winPtsWrap.SetActive(false);
        m_maxRateUpObject.SetActive(false);
        // All frames are hidden here; the crushed-monster loop below re-enables only the ones it
        // fills.
        for(int i=0;i<m_crushMonsterIconFrame.Length;i++)
            m_crushMonsterIconFrame[i].SetActive(false);

        m_winPointFormat = UIManager.LocalizeKey("CHAMPIONSHIP_GET_WIN_PTS", "+{0}");

		resultData = masterDataManager.Instance.worldQuestData.dungeonResultData;

        // SetWinPoint uses this to show the time-out panel instead of the points panel.
        m_isTimeUp = resultData.IsTimeOutGame;
		m_CutBackMsg = resultData.CutBackMsg;

        // 賭けの上昇をリザルトで表示するため計算
        m_maxRate = 0;
        // Stays 0 when the manager has no match status, so isGameOver is then reported as true.
        int retitePoint = 0;
        ChampionshipMatchStatus status = Singleton<ChampionshipDataManager>.Instance.GetData<ChampionshipMatchStatus>(APIAccessForChampionship.ManagementKey.MATCH_STATUS);
        if (status != null)
        {
            retitePoint = status.Point;
            if (m_matchStatus != null)
            {
                m_maxRate = status.MaxBet - m_matchStatus.MaxBet;
            }

            // 前回の勝利開催日を保存
            if (m_isWin)
            {
                // Stores the SegmentId of the current status only on a win, and saves at once.
                ElestPrefs.SetData("CHAMPIONSHIP_WIN_DATE", status.SegmentId);
                ElestPrefs.Save();
            }
        }
        
        // Game over when no points remain or when the result carries a cut-back message.
        AddToReturnData("isGameOver", retitePoint == 0 || !string.IsNullOrEmpty(resultData.CutBackMsg));
        AddToReturnData("isTimeOut", m_isTimeUp);

        // The label shows the full count even when there are fewer icon slots.
        int num = 0;
        if (m_data.ContainsKey("crushMonsterNum"))
        {
            num = (int)m_data["crushMonsterNum"];
        }
        m_crushNumLabel.text = num.ToString();

        // Reads the keys "crushMonster{i}Id", "Attribute" and "Arousal". An index missing any of
        // the three is skipped, but the loop goes on. The loop stops once the icon arrays run out.
        // For example, num 5 with 3 slots shows "5" and fills slots 0 to 2.
        for (int i = 0; i < num; i++)
        {
            if (m_data.ContainsKey("crushMonster" + i + "Id") && 
                m_data.ContainsKey("crushMonster" + i + "Attribute") && 
                m_data.ContainsKey("crushMonster" + i + "Arousal"))
            {
                if (m_crushMonsterIcon.Length <= i || 
                    m_crushMonsterIconFrame.Length <= i)
                {
                    break;
                }

                int id = (int)m_data["crushMonster" + i + "Id"];
                int attribute = (int)m_data["crushMonster" + i + "Attribute"];
                bool arousal = (bool)m_data["crushMonster" + i + "Arousal"];

                MonsterManager.SetMonsterIconTexture(id, m_crushMonsterIcon[i].GetComponent<UITexture>());
                
                // Awakened monsters get a frame that matches their attribute; the others pass 0 as
                // the attribute.
                if (arousal == true)
                {
                    MonsterManager.SetMonsterBorderTexture(attribute, m_crushMonsterIconFrame[i].GetComponent<UISprite>(), null, false);
                }
                else
                {
                    MonsterManager.SetMonsterBorderTexture(0, m_crushMonsterIconFrame[i].GetComponent<UISprite>(), null, false);
                }
                m_crushMonsterIconFrame[i].SetActive(true);
            }
        }

        SetPanelDepthByParent(BasePanel, 1);

        // コイン画像＆パーティクルをイベント毎に差し替え
        int itemId = 3;
        if (Singleton<ChampionshipDataManager>.Instance.CommonInfo.IsChampionshipCollabo && 
            PvPSystem.PvPInfo.CurrentPvPType == PvPInfomation.PvPType.CHAMPIONSHIP)
        {
            ChampionshipCollaboInfo collaboInfo = Singleton<ChampionshipDataManager>.Instance.GetData<ChampionshipCollaboInfo>(EventData.EVENT_TYPE.COLLABO);
            if (collaboInfo != null)
            {
				m_cointObject.GetComponent<UISprite>().spriteName = collaboInfo.GetCoinSpriteName(true);

				int CollaboId = collaboInfo.CoinItemID;
				if(CollaboId != -1)
				{
					itemId = CollaboId;
				}
            }
        }
        // The chosen item's texture goes onto the particle's material, so the coin burst matches
        // the coin sprite.
        AssetManager.SetItemTexture( itemId, m_coinEffectParticle.particleSystem.renderer.material );
		
		SetupGuild();

        // Outside touches do nothing until the sequence reaches _TOUCH_RELEASE.
        CloseOnOutsideTouch = false;
        m_seqResult = seqResult._JUDGE_ANIMATION_INIT;
    }
	/// <summary>
	/// When not empty, this replaces the text of the time-out label in SetWinPoint.
	/// </summary>
	private string m_CutBackMsg = string.Empty;



	private seqResult m_seqResult;
    /// <summary>
    /// Seconds left in the current timed step. The check comes before the decrement, so a step
    /// lasts one more frame after the wait reaches zero.
    /// </summary>
    private float m_wait;
	void Update()
    {
        switch (m_seqResult)
        {
            case seqResult._JUDGE_ANIMATION_INIT:
                WinLoseAnimation();
                // Gives the win or lose effect 3 seconds before the points window appears.
                m_wait = 3.0f;
                m_seqResult = seqResult._JUDGE_ANIMATION;
                break;
            case seqResult._JUDGE_ANIMATION:
                if (m_wait <= 0.0f)
                {
                    m_seqResult = seqResult._WINDOW_ANIMATION_INIT;
                }
                m_wait -= Time.deltaTime;
                break;
            case seqResult._WINDOW_ANIMATION_INIT:
                // SetWinPoint sets the next state itself, so this case runs only once.
                SetWinPoint();
                break;
            case seqResult._WINDOW_ANIMATION:
                if (m_wait <= 0.0f)
                {
                    m_seqResult = seqResult._COIN_ANIMATION_INIT;
                }
                m_wait -= Time.deltaTime;
                break;
            case seqResult._COIN_ANIMATION_INIT:
				// リザルトを挟むので、コイン表示の前にスクショを表示しておく
				ShowScreenShotOverlay();

                // A change of zero skips the count and goes to the max-bet step.
                if (resultData.arenaAddArenaPt != 0)
                {
                    m_getCoinNum = 0;

                    // 演出開始時にだけならす
                    GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_EXP_GAUGE_UP, true, false, 3);
                    m_seqResult = seqResult._COIN_ANIMATION;
                }
                else
                {
                    m_seqResult = seqResult._MAX_RATE_ANIMATION_INIT;
                }
                break;
            // Each tick, 0.1 s apart, moves the shown count one unit toward the target. The first
            // tick comes at once because the wait left by the window step is already used up. For
            // example, +3 shows +1, +2, +3; on the next tick the count matches, so the looping
            // sound stops and a 0.7 s wait follows.
            case seqResult._COIN_ANIMATION:
                //レートアニメーション
                if (m_wait <= 0.0f)
                {
                    // The count moves in steps of 1, so it always lands exactly on the target.
                    if (resultData.arenaAddArenaPt == m_getCoinNum)
                    {
                        // ループさせるサウンドを停止
                        GameSoundManager.Instance.stopLoopSe();
                        m_wait = 0.7f;
                        m_seqResult = seqResult._COIN_ANIMATION_END_WAIT;
                    }
                    else
                    {
                        if (resultData.arenaAddArenaPt > 0)
                        {
                            m_getCoinNum++;
                            m_totalCoinNum++;

                            m_totalPts.text = m_totalCoinNum.ToString();
                            m_winPts.text = string.Format(m_winPointFormat, m_getCoinNum);
                            m_winPtsObj.SetActive(true);

                            // Each coin gets its own burst, parented to the coin and removed after
                            // 1 second.
                            GameObject coinGetEffect = Instantiate(m_coinGetEffect);
                            coinGetEffect.transform.parent = m_cointObject.transform;
                            coinGetEffect.transform.localPosition = new Vector3(0, 0, 0);
                            coinGetEffect.transform.localScale = new Vector3(1, 1, 1);
                            coinGetEffect.SetActive(true);
                            coinGetEffect.particleSystem.Stop();
                            coinGetEffect.particleSystem.Clear();
                            coinGetEffect.particleSystem.Play();
                            Destroy(coinGetEffect, 1);
                            GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_OK, false, false, 3);
                        }
                        else
                        {
                            // For example, a change of −2 from a total of 1 shows −1 with total 0,
                            // then −2 with total −1, which is held at 0. The loss label uses the
                            // plain number, so the minus sign comes from the value itself.
                            m_getCoinNum--;
                            m_totalCoinNum--;
                            
                            // 減算時のコインの0未満表示は考慮しない
                            if (m_totalCoinNum < 0)
                            {
                                m_totalCoinNum = 0;
                            }

                            m_totalPts.text = m_totalCoinNum.ToString();
                            m_losePts.text = m_getCoinNum.ToString();
                            m_losePtsObj.SetActive(true);
                        }
                        m_wait = 0.1f;
                    }
                }
                m_wait -= Time.deltaTime;
                break;
            case seqResult._COIN_ANIMATION_END_WAIT:
                if (m_wait <= 0.0f)
                {
                    m_seqResult = seqResult._MAX_RATE_ANIMATION_INIT;
                }
                m_wait -= Time.deltaTime;
                break;
            case seqResult._MAX_RATE_ANIMATION_INIT:
                if (m_maxRate > 0)
                {
                    // The same format as the points, so a rise of 2 reads "+2".
                    m_maxRateUpLabel.text = string.Format(m_winPointFormat, m_maxRate);
                    m_maxRateUpOutLineLabel.text = string.Format(m_winPointFormat, m_maxRate);
                    m_maxRateUpObject.SetActive(true);
                    // Stop before Play makes the "MaxBet" clip restart from the beginning.
                    m_maxRateUpObject.GetComponent<Animation>().Stop();
                    m_maxRateUpObject.GetComponent<Animation>().Play("MaxBet");
                    m_wait = 1.0f;
                    m_seqResult = seqResult._MAX_RATE_ANIMATION;
                }
                else
                {
                    m_maxRateUpObject.SetActive(false);
                    m_seqResult = seqResult._TOUCH_RELEASE;
                }
                break;
            case seqResult._MAX_RATE_ANIMATION:
                {
                    if (m_wait <= 0.0f)
                    {
                        m_seqResult = seqResult._TOUCH_RELEASE;
                    }
                    m_wait -= Time.deltaTime;
                }
                break;
            case seqResult._TOUCH_RELEASE:
                // Only now does touching outside close the window.
                CloseOnOutsideTouch = true;
                m_seqResult = seqResult._END;
                break;
            case seqResult._END:
                break;
        }
    }
    
    /*** VIEWに関わる処理 ***/
    void WinLoseAnimation()
    {
        //色々設定して、演出する
        GameObject obj = null;
        // On a win the tier is added to the resource path; for example, battleRate 7 loads
        // ChampionshipWinObject2. A loss always loads the single lose prefab.
        string loadPath;
        int type = 1;
        if (m_battleRate < MIN_BET_THRESHOLD)
        {
            type = 1;
        }
        else if (m_battleRate < MID_BET_THRESHOLD)
        {
            type = 2;
        }
        else if (m_battleRate >= MAX_BET_THRESHOLD)
        {
            type = 3;
        }
        if (m_isWin)
        {
            loadPath = "Quest/Parts/ChampionshipWinObject" + type.ToString();
        }
        else
        {
            loadPath = "Quest/Parts/PvPLoseObject";
        }

        Debug.Log("the load path = " + loadPath);
        obj = Instantiate(Resources.Load(loadPath) as GameObject);
        // The effect is parented to this window with a zero local position and unit scale, so it
        // sits centered on the window.
        obj.transform.parent = transform;
        obj.transform.SetLocalX(0);
        obj.transform.SetLocalY(0);
        obj.transform.SetLocalZ(0);
        obj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        obj.SetActive(true);
        obj.GetComponent<Animation>().Play();

        // イベント毎の画像に差し替え
        if (m_isWin && Singleton<ChampionshipDataManager>.Instance.CommonInfo.IsChampionshipCollabo)
        {
            // In a collabo event a win swaps in the trophy sprite. It also shows the event image,
            // but only when the EventImage01 child exists.
            ChampionshipCollaboInfo collaboInfo = Singleton<ChampionshipDataManager>.Instance.GetData<ChampionshipCollaboInfo>(EventData.EVENT_TYPE.COLLABO);
            if (collaboInfo != null)
            {
				UISprite winTrophy = obj.transform.FindChild("Sprite_Trophy").GetComponent<UISprite>();
				winTrophy.spriteName = collaboInfo.WinTrophyName;

                // 画像表示
                Transform tran = obj.transform.FindChild("EventImage01");
                if (tran != null)
                {
                    GameObject eventImgObj   = tran.gameObject;
                    Texture    eventTexture  = AssetManager.LoadGameObject("Images/Underground/UndergroundImages", 
                                                                        collaboInfo.ArenaTurnCharaFileName, typeof(Texture), false, false, false, false, null) as Texture;
                    eventImgObj.GetComponent<UITexture>().mainTexture = eventTexture;
                    eventImgObj.SetActive(true);
                }
            }
        }

        // 片方が流れたらBGM変更しちゃう
        if (m_isWin)
        {
            // A win plays the win music and queues the result music after it; a loss plays only
            // the lose music.
            GameSoundManager.Instance.playBGM(GameSoundManager._SOUND_BGM._SOUND_BGM_PVP_STAGE_WIN, -1, 0.0f, 0.0f, true, true);
            GameSoundManager.Instance.queueBGM(GameSoundManager._SOUND_BGM._SOUND_BGM_PVP_STAGE_RESULT, -1, 0.0f, 0.0f, true);
        }
        else
        {
            GameSoundManager.Instance.playBGM(GameSoundManager._SOUND_BGM._SOUND_BGM_PVP_STAGE_LOSE, -1, 0.0f, 0.0f, true, true);
        }
    }

    private void SetWinPoint()
    {
        // An active capture is stopped here and marked with IsReservation.
        if (RecWrapper.Instance.IsCapturing)
        {
            RecWrapper.Instance.StopRecoding();
            RecWrapper.Instance.IsReservation = true;
        }
        // A time-out game shows only the time-out panel and moves straight to touch release,
        // skipping the coin and max-bet steps.
        if (m_isTimeUp)
        {
            // CutBack
            m_timeOutWrap.SetActive(true);
			if(!string.IsNullOrEmpty(m_CutBackMsg))
			{
				m_TimeOutLabel.text = m_CutBackMsg;
			}
            m_seqResult = seqResult._TOUCH_RELEASE;
        }
        else
        {
            m_winPtsObj.SetActive(false);
            m_losePtsObj.SetActive(false);

            m_totalCoinNum = resultData.arenaBeforePt;
            m_totalPts.text = m_totalCoinNum.ToString();

            m_battleRateLabel.text = m_battleRate.ToString();

            m_winPtsWrap.SetActive(true);

            // The panel starts 0.1 lower in world y and tweens back to its original y over 0.5 s.
            float pos = m_winPtsWrap.transform.position.y;
            m_winPtsWrap.transform.SetY(pos - 0.1f);
            iTween.MoveTo(m_winPtsWrap, iTween.Hash("y", pos, "time", 0.5f, "easetype", iTween.EaseType.easeOutCubic));
            
            // Together with the 0.5 s tween, this gives the panel 0.7 s before the coin count
            // starts.
            m_wait = 0.7f;
            m_seqResult = seqResult._WINDOW_ANIMATION;
        }
    }
    #region guild
	/// <summary>
	/// The button shows INVITE when guilds and PvP-result recruiting are both enabled and the
	/// player's guild role grants RECRUIT_ACT. Otherwise it shows JOIN when the first PlayUserList
	/// entry has a GuildId above 0, and otherwise it is hidden.
	/// </summary>
	private void SetupGuild()
	{
		// With no result or no play users there is nobody to invite or join, so the button is
		// hidden.
		if(resultData == null || resultData.PlayUserList.Count == 0 )
		{
			GO_GuildBtn.SetActive(false);
			return;
		}
		
		GuildManager guildMgr = Singleton<GuildManager>.Instance;
		bool isEnableGuildRecruit = masterDataManager.Instance.isEnableGuild(masterDataManager.CTRL_GUILD.PVP_RESULT_RECRUIT);
		if( guildMgr.IsEnableGuild() && isEnableGuildRecruit)
		{
			bool isGuildRecruitPermission = false;
			if(guildMgr.IsInGuild())
			{
				isGuildRecruitPermission = GuildMemberData.IsPermission( guildMgr.GetSelfRole()
												, GuildMemberData.PERMISSION.RECRUIT_ACT);
			}
			
			if(isGuildRecruitPermission )
			{
				m_guildBtnType = GUILD_BTN_TYPE.INVITE;
			}
			else if(resultData.PlayUserList[0].GuildId > 0)
			{
				m_guildBtnType = GUILD_BTN_TYPE.JOIN;
			}
			else
			{
				m_guildBtnType = GUILD_BTN_TYPE.NONE;
			}
		}
		else
		{
			m_guildBtnType = GUILD_BTN_TYPE.NONE;
		}
		
		
		if(m_guildBtnType == GUILD_BTN_TYPE.JOIN)
		{
			T_GuildBtnTitle.text = UIManager.LocalizeKey("GUILD_BATTLE_RESULT_JOIN");
		}
		else if(m_guildBtnType == GUILD_BTN_TYPE.INVITE)
		{
			T_GuildBtnTitle.text = UIManager.LocalizeKey("GUILD_BATTLE_RESULT_INVITE");
		}
		GO_GuildBtn.SetActive(m_guildBtnType != GUILD_BTN_TYPE.NONE);
	}
	#endregion

    private void ShowScreenShotOverlay()
    {
        // Shown only when the master data enables screenshots. Update calls this just before the
        // coin count.
        if (masterDataManager.Instance.UseScreenShot == true)
        {
            UIManager.ShowOverlay("ScreenShotOverlay", null);
        }
    }

	public override void OnFinal()
	{
		base.OnFinal();
		// Removes the overlay that ShowScreenShotOverlay or the party detail callback may have
		// created.
		UIManager.Internal.DestroyOverlay("ScreenShotOverlay");
	}


    /*** Touch Event ***/
    public void OnTapEnemyPartyDetail()
    {
        if (EnemyData == null)
        {
            return;
        }

        // Builds one entry per enemy unit, with no fixed count.
        List<Dictionary<string, object>> MonsterDataList = new List<Dictionary<string, object>>();
        foreach (gb2PlayerUnit unit in EnemyData.unitData)
        {
            Dictionary<string, object> data = new Dictionary<string, object>
            {
                {"MonsterId",   unit.monsterID},
                {"MonsterLv",   unit.monsterLv},
                {"Soul",        unit.soul},
                {"IsArousal",   unit.checkArousal()},
                {"exUnlock",    unit.checkLearnExAbility()},
            };
            MonsterDataList.Add(data);
        }

        List<Dictionary<string, object>> ArtifactDataList = new List<Dictionary<string, object>>();
        List<BattleArtifactData> artifactList = EnemyData.artifactData.artifactList;
        // Always gives exactly four artifact slots; missing or null entries become empty slots
        // with id 0 and the EMPTY flag.
        for (int i = 0; i < 4; ++i)
        {
            bool viewData = true;

            if (artifactList == null ||
                artifactList.Count <= i ||
                artifactList[i] == null)
            {
                viewData = false;
            }

            if (viewData)
            {
                Dictionary<string, object> data = new Dictionary<string, object>{
                {"index",		i},
                {"artifactId",	artifactList[i].ArtifactId},
                {"level",		artifactList[i].Level},
                {"iconType",    WidgetArtifactIcon.TYPE.PARTY_DETAIL},
                {"viewBf",		ARTIFACT_STATBF.PARTY_DETAIL},
                };
                ArtifactDataList.Add(data);
            }
            else
            {
                Dictionary<string, object> data = new Dictionary<string, object>{
                {"index",		i},
                {"artifactId",	0},
                {"level",		0},
                {"iconType",    WidgetArtifactIcon.TYPE.PARTY_DETAIL},
                {"viewBf",		ARTIFACT_STATBF.EMPTY},
                };
                ArtifactDataList.Add(data);
            }
        }

        List<Dictionary<string, object>> WeaponDataList = new List<Dictionary<string, object>>();
        // Gives four weapon slots from the first four units; a missing unit or weapon gives id 0,
        // soul 0 and no icon type.
        for (int i = 0; i < 4; ++i)
        {
            bool viewData = true;

            battlePlayerUnitWeaponData equipWeaponData = null;

            if (EnemyData.unitData == null ||
                EnemyData.unitData.Length <= i ||
                EnemyData.unitData[i] == null)
            {
                viewData = false;
            }
            else
            {
                equipWeaponData = EnemyData.unitData[i].equipWeaponData;
                if (equipWeaponData == null)
                {
                    viewData = false;
                }
            }

            if (viewData)
            {
                Dictionary<string, object> data = new Dictionary<string, object>{
                {"weaponId", equipWeaponData.getEquipWeaponId()},
                {"soul", equipWeaponData.getEquipWeaponSoul()},
                {"iconType", WidgetWeaponIcon.TYPE.PARTY_DETAIL},
                };
                WeaponDataList.Add(data);
            }
            else
            {
                Dictionary<string, object> data = new Dictionary<string, object>{
                {"weaponId", 0},
                {"soul", 0},
                };
                WeaponDataList.Add(data);
            }
        }

        Dictionary<string, object> notifyData = new Dictionary<string, object>{
        {"userId",		EnemyData.playerUserId},
        {"MonsterDataList", MonsterDataList},
        {"ArtifactDataList", ArtifactDataList},
        {"WeaponDataList", WeaponDataList},
        };
        // The overlay is removed right after the popup opens and shown again from the callback
        // when the popup closes.
        UIManager.ShowModal("PopupPartyDetail", notifyData, (result) =>
        {
            // 戻った時にScreenShotが甘い事があるので、改めて収録しなおし
			UIManager.ShowOverlay("ScreenShotOverlay", null);
        }, false);
		UIManager.Internal.DestroyOverlay("ScreenShotOverlay");
    }

	public void OnTapGuildBtn()
	{
		// Any guard return below leaves m_isLock unchanged, so only an opened popup sets the lock.
		if(m_isLock)
		{
			return;
		}
		if(m_guildBtnType == GUILD_BTN_TYPE.NONE)
		{
			return;
		}
		if(resultData == null )
		{
			return;
		}
		if(resultData.PlayUserList.Count == 0)
		{
			return;
		}
		m_isLock = true;
		
		if(m_guildBtnType == GUILD_BTN_TYPE.JOIN)
		{
			// The request mixes EnemyData fields with level, monster and stat data from the first
			// PlayUserList entry. The popup receives that entry's GuildId as the guild to join.
			userData UserData = new userData( EnemyData.playerUserId	//ユーザID
											, resultData.PlayUserList[0].Level
											, EnemyData.playerName	//名前
											, EnemyData.playerFrameId		//フレーム
											, EnemyData.playerTitleId		//称号
											, resultData.PlayUserList[0].PlayMonsId
                                            , resultData.PlayUserList[0].MStatBf);
			
			Dictionary<string, object> data = new Dictionary<string, object>();
			data.Add("GuildId", resultData.PlayUserList[0].GuildId);
			data.Add("ReqType", PopupGuildRequest.REQUEST_TYPE.JOIN_REQ);
			data.Add("UserData", UserData);
			UIManager.ShowModal("PopupGuildRequest", data, (result) => {
			
				m_isLock = false;
				return;
			}, false);
		}
		else if(m_guildBtnType == GUILD_BTN_TYPE.INVITE)
		{
			// The invite builds a member record from the same two sources, adding the arena class
			// and trophy count.
			GuildMemberData GuildMember = new GuildMemberData( EnemyData.playerUserId	//ユーザID
											, EnemyData.playerName	//名前
											, resultData.PlayUserList[0].Level
											, resultData.PlayUserList[0].PlayMonsId
                                            , resultData.PlayUserList[0].MStatBf
											, EnemyData.playerArenaClassId
											, EnemyData.playerFrameId		//フレーム
											, EnemyData.playerTitleId		//称号
											, resultData.PlayUserList[0].TrophyNum );
			
			Dictionary<string, object> data = new Dictionary<string, object>();
			data.Add("GuildMember", GuildMember);
			UIManager.ShowModal("PopupGuildMemberInvite", data, (result) => {
			
				m_isLock = false;
				return;
			}, false);
		}
		
		

	}

    


}
