using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// PopupQuestConfirm: the wait state, the boards and buttons the window builds when it opens, the
/// hints it shows and the start of a solo play.
/// </summary>
public partial class PopupQuestConfirm : UIWindow
{
	private const string PREFS_PARTY_HINT_SHOWN = "QUEST_CONFIRM_PARTY_HINT_SHOWN";
	private const string PREFS_EVENT_HINT_SHOWN = "QUEST_CONFIRM_EVENT_HINT_";

	// The carousel's merchant of elemental cards (the world map's VIP card merchant type).
	private const int MERCHANT_TYPE_VIP_CARD = 7;

	//-------------------------------------------------------------------------
	// state asked by the party widgets
	//-------------------------------------------------------------------------

	/// <summary>
	/// While set, the window and its party widgets take no taps (a request or a modal is open).
	/// </summary>
	public void setWaitResponse(bool wait)
	{
		m_waitingForResponse = wait;
	}

	public bool getWaitResponse()
	{
		return m_waitingForResponse;
	}

	/// <summary>
	/// True while the transfer-skill tutorial holds the window.
	/// </summary>
	public bool getTransTutorialResponse()
	{
		return m_transTutorial;
	}

	/// <summary>
	/// True while the boss capture sub-popup is open.
	/// </summary>
	public bool IsActiveSubPopAdventBoss()
	{
		return m_subPopAdventBossCapture != null && m_subPopAdventBossCapture.activeSelf;
	}

	/// <summary>
	/// Pending hint and count-down coroutines belong to the display that started them; hiding ends
	/// that display.
	/// </summary>
	public override void Hide()
	{
		m_uniqueDisplayCount++;
		base.Hide();
	}

	//-------------------------------------------------------------------------
	// life and items
	//-------------------------------------------------------------------------

	/// <summary>
	/// The life a multiplayer start of the stage costs: nothing on the first multiplayer try of an
	/// event difficulty.
	/// </summary>
	private int GetConsumeLife(int stageId)
	{
		if (m_Multi_firstQuest)
		{
			return 0;
		}
		return DataAgent.Instance.GetConsumeLife(stageId, true);
	}

	/// <summary>
	/// True when the life is short of the cost but one refill would cover it, so the refill popup
	/// is offered.
	/// </summary>
	private bool IsLifeRequire(int stageId)
	{
		int life = masterDataManager.Instance.userDataInfo.Stamina;
		int lifeMax = masterDataManager.Instance.userDataInfo.StaminaMax;
		int use = GetConsumeLife(stageId);
		return life < use && life + lifeMax >= use;
	}

	/// <summary>
	/// Tells the player which required items are short.
	/// </summary>
	private void NoticeNotEnoughItem()
	{
		List<string> lines = new List<string>();
		foreach (WorldStageRequirementItem item in ItemNumBelowList)
		{
			lines.Add(UIUtil.Format(UIManager.LocalizeKey("QUESTCONFIRM_NEED_ITEM", "{0} {1}/{2}"), item.Name, item.HasNumString, item.ReqNumString));
		}
		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add("Title", UIManager.LocalizeTitleKey("ERROR_NOT_ENOUGH_ITEM"));
		param.Add("Message", UIManager.LocalizeKey("ERROR_NOT_ENOUGH_ITEM") + "\n" + string.Join("\n", lines.ToArray()));
		setWaitResponse(true);
		UIManager.ShowModal("ModalMessage", param, ReturnToPartySelect);
	}

	/// <summary>
	/// A message for the life bar's rotating label; empty texts are left out.
	/// </summary>
	private void AddStageMessage(List<StageMessage> list, string message)
	{
		if (string.IsNullOrEmpty(message))
		{
			return;
		}
		StageMessage stageMessage = new StageMessage();
		stageMessage.Msg = message;
		list.Add(stageMessage);
	}

	/// <summary>
	/// The modal opened from the window closed: taps and the banner carousel come back.
	/// </summary>
	private void SwipeReset(Dictionary<string, object> dict)
	{
		setWaitResponse(false);
		if (WQPC != null && !m_isTutorial)
		{
			WQPC.ScrollLock(false);
		}
		if (m_swipeRotation != null)
		{
			m_swipeRotation.SetEnabled(true);
		}
	}

	//-------------------------------------------------------------------------
	// start
	//-------------------------------------------------------------------------

	/// <summary>
	/// Starts the stage alone with the party shown, with the drop booster when it is on.
	/// </summary>
	public void StartSinglePlay()
	{
		m_isSingle = true;
		if (APIAgent.Instance.IsBlockUI())
		{
			return;
		}
		if (getWaitResponse() || IsActiveSubPopAdventBoss())
		{
			return;
		}

		QuestManager.Instance.DungeonID = DungeonID;

		if (m_myMonsterMissionCheckStop)
		{
			m_selectMode = SELECT_PLAYMODE.SINGLE;
			RequestTutoCheck();
			return;
		}

		if (m_isPeriodOver)
		{
			Dictionary<string, object> errDict = new Dictionary<string, object>();
			errDict.Add("Message", UIManager.LocalizeKey("ERROR_WORLD_START_CLOSE"));
			UIManager.ShowModal("ModalMessage", errDict);
			return;
		}
		if (m_lifeCampaign != null && m_lifeCampaign.IsValid == false)
		{
			Dictionary<string, object> errDict = new Dictionary<string, object>();
			errDict.Add("Title", UIManager.LocalizeTitleKey("ERROR_CLOSE_STAMINA_OVERWRITE", "期間外です"));
			errDict.Add("Message", UIManager.LocalizeKey("ERROR_CLOSE_STAMINA_OVERWRITE", "消費ライフサービス期間は終了致しました"));
			UIManager.ShowModal("ModalMessage", errDict, delegate(Dictionary<string, object> dict)
			{
				Hide();
			});
			return;
		}
		if (m_itemNumBelow)
		{
			NoticeNotEnoughItem();
			return;
		}

		int consume = m_Single_firstQuest ? 0 : DataAgent.Instance.GetConsumeLife(DungeonID, false);
		int life = masterDataManager.Instance.userDataInfo.Stamina;
		if (consume > life)
		{
			if (life + masterDataManager.Instance.userDataInfo.StaminaMax >= consume)
			{
				CallStaminaRefillPopup(StartSinglePlay, false);
			}
			else
			{
				Dictionary<string, object> failDict = new Dictionary<string, object>();
				failDict.Add("Title", UIManager.LocalizeTitleKey("ERROR_NO_STAMINA", "エラー"));
				failDict.Add("Message", UIManager.LocalizeKey("ERROR_NO_STAMINA"));
				UIManager.ShowModal("ModalMessage", failDict, SwipeReset);
			}
			return;
		}

		DataAgent.Instance.LastUsedParty = m_currentPartyIndex;
		setWaitResponse(true);
		if (WQPC != null)
		{
			WQPC.ScrollLock(true);
		}
		DataAgent.Instance.IsLifeAnimation = consume > 0;
		DataAgent.Instance.AnimateLife = consume;

		if (m_boostStatus == BoostItemStatus.BOOST_ON && IsBoostItemAvailable())
		{
			// The booster's mana is paid at once; StageConnectError gives it back.
			ConstantNumberTable.ConstantNumberData mana = MasterDataAssets.GetConstantNumber("BOOSTER_MANA");
			if (mana != null)
			{
				masterDataManager.Instance.userDataInfo.Gamemoney -= mana.Value;
			}
			m_usedBooster = true;
			QuestManager.Instance.QuestStartWithBooster(1, StageConnectSuccess, StageConnectError);
		}
		else
		{
			m_usedBooster = false;
			QuestManager.Instance.QuestStartWithCB(StageConnectSuccess, StageConnectError);
		}
	}

	//-------------------------------------------------------------------------
	// boards
	//-------------------------------------------------------------------------

	/// <summary>
	/// The challenge button shows when the stage has challenges, one star for each.
	/// </summary>
	private void SetupChallengeButton()
	{
		WorldChallengeTable.WorldChallengeData challenge = MasterDataAssets.GetStageChallengeData(DungeonID);
		UIUtil.SetActive(m_challengeButton, challenge != null && !m_isTutorial);
		if (m_challengeStars == null)
		{
			return;
		}
		string[] names = new string[3];
		if (challenge != null)
		{
			names[0] = challenge.WorldChallengePatternName1;
			names[1] = challenge.WorldChallengePatternName2;
			names[2] = challenge.WorldChallengePatternName3;
		}
		for (int i = 0; i < m_challengeStars.Length; i++)
		{
			UIUtil.SetActive(m_challengeStars[i], i < names.Length && !string.IsNullOrEmpty(names[i]));
		}
	}

	/// <summary>
	/// The indicator of the party groups, made once under the window.
	/// </summary>
	private void LoadPartyIndicator()
	{
		if (PartyIndicator != null)
		{
			return;
		}
		int deckNum = masterDataManager.Instance.userDataInfo.CurrentDeckNumByGrp;
		UIBase indicator = UIManager.LoadCommonWidget("PartyIndicator");
		PartyIndicator = indicator.GetComponent<PageIndicator>();
		PartyIndicator.BuildIndicator(deckNum, 4);
		UIUtil.RecursiveLayerChange(indicator.gameObject.transform, UIManager.LayerNoBlur);
		SetPanelDepthByParent(indicator.gameObject.GetComponent<UIPanel>(), 1);
		NGUITools.AddChildWithoutInstantiate(gameObject, indicator.gameObject);
	}

	/// <summary>
	/// Adds the bulbs of decks opened since the indicator was made.
	/// </summary>
	private void UpdatePartyIndicator()
	{
		int deckNum = masterDataManager.Instance.userDataInfo.CurrentDeckNumByGrp;
		PartyIndicator.AddSubIndicator(deckNum - PartyIndicator.BulbCount);
	}

	/// <summary>
	/// The stage's board: title, area, attribute, waves, drops and the life bar.
	/// </summary>
	private void BuildInfoBoard(bool isEvent)
	{
		SetBackground(isEvent ? BACKGROUND_TYPE.SHORT : BACKGROUND_TYPE.DEFAULT);

		if (m_questTitle != null)
		{
			m_questTitle.text = TitleInfo;
		}
		UIUtil.SetText(AreaName, QuestManager.Instance.GetAreaName(DungeonID));

		for (int i = 0; i < AttributeHolders.Count; i++)
		{
			UIUtil.SetActive(AttributeHolders[i], i == Attr);
		}
		for (int i = 0; i < AttributeBack.Count; i++)
		{
			UIUtil.SetActive(AttributeBack[i], i == Attr);
		}

		WorldStageTable.WorldStageData stageRecord = MasterDataAssets.GetWorldStageMasterByDungeonID(DungeonID);
		if (Wavenum != null && stageRecord != null)
		{
			Wavenum.text = UIUtil.Format(UIManager.LocalizeKey("QUESTCONFIRM_WAVE_NUM", "{0}"), stageRecord.floor_num_);
		}

		m_loadButtomMonsterTexId = m_stageData.bossMonsterID;
		if (HintBannerMonsterIcon != null && m_loadButtomMonsterTexId > 0)
		{
			MonsterManager.SetMonsterIconTexture(m_loadButtomMonsterTexId, HintBannerMonsterIcon);
		}

		if (m_widgetItem != null)
		{
			m_widgetItem.LoadDropData(DungeonID, 0, !m_isTutorial);
			m_widgetItem.SetDepthByUIWindow(this);
		}

		CampaignListItem lifeCampaign = masterDataManager.Instance.userEtcData.GetCampaignOfType(CampaignListItem.CAMPAIGN_TYPE.LIFE_COST_DOWN_CAMPAIGN);
		m_lifeCampaign = lifeCampaign != null && lifeCampaign.IsValid ? lifeCampaign : null;

		m_messageList_single.Clear();
		m_messageList_multi.Clear();
		m_messageListIndex_single = 0;
		m_messageListIndex_multi = 0;
		SetLifeLabelClear();
		for (int i = 0; i < LifeBarList.Length; i++)
		{
			UIUtil.SetActive(LifeBarList[i], false);
		}
		setLifeView(GetLifeBarType(), m_lifeCampaign != null);
	}

	/// <summary>
	/// The board of an event stage: the stage's board, then the event's period.
	/// </summary>
	private void BuildEventBoard()
	{
		PartyContainer.SetActive(true);
		if (m_eventInfo == null)
		{
			m_eventInfo = masterDataManager.Instance.getWorldEventInfo(DungeonID);
		}
		m_isAdviceGalnovo = m_eventInfo != null && m_eventInfo.SynergyMonsterAdviceButtonFlg;
		BuildInfoBoard(true);

		if (m_eventInfo == null)
		{
			return;
		}
		m_isPeriodOver = !m_eventInfo.IsValid;
		if (m_ordealRestLabel != null)
		{
			int rest = QuestManager.GetOrdealRestSec(m_eventInfo);
			m_lastDispTime = rest;
			m_ordealRestLabel.transform.parent.gameObject.SetActive(rest > 0);
			m_ordealRestLabel.text = rest > 0 ? UIUtil.GetTimeString(rest, false) : string.Empty;
		}
	}

	private void SetBackground(BACKGROUND_TYPE type)
	{
		for (int i = 0; i < BackgroundList.Length; i++)
		{
			UIUtil.SetActive(BackgroundList[i], i == (int)type);
		}
	}

	/// <summary>
	/// Which life bar the stage shows: the items it needs, or one bar per way of playing.
	/// </summary>
	private LIFE_BAR_TYPE GetLifeBarType()
	{
		if (UseItemCount >= 3)
		{
			return LIFE_BAR_TYPE.LIFE_BAR_TYPE_ITEM_TRIPLE;
		}
		if (UseItemCount == 2)
		{
			return LIFE_BAR_TYPE.LIFE_BAR_TYPE_ITEM_DOUBLE;
		}
		if (UseItemCount == 1)
		{
			return LIFE_BAR_TYPE.LIFE_BAR_TYPE_COIN;
		}
		if (m_isTutorial || m_stageData.MultiplayType == 1 || m_stageData.MultiplayType == 2)
		{
			return LIFE_BAR_TYPE.LIFE_BAR_TYPE_SINGLE;
		}
		return LIFE_BAR_TYPE.LIFE_BAR_TYPE_DOUBLE;
	}

	/// <summary>
	/// "Uses {0}": the life (or the item) a start takes.
	/// </summary>
	private void SetConsumptionInfo()
	{
		if (ConsumeStamina == null)
		{
			return;
		}
		WorldStageRequirementItem item = QuestManager.Instance.GetNeedItemForQuest(masterDataManager.Instance.worldQuestData.GetCurrentWorld(), DungeonID);
		if (item != null)
		{
			ConsumeStamina.text = UIUtil.Format(UIManager.LocalizeKey("QUESTCONFIRM_CONSUME_ITEM", "{0} x{1}"), item.Name, item.ReqNumString);
		}
		else
		{
			ConsumeStamina.text = UIUtil.Format(UIManager.LocalizeKey("QUESTCONFIRM_CONSUME_LIFE", "{0}"), DataAgent.Instance.GetConsumeLife(DungeonID, false));
		}
	}

	/// <summary>
	/// Today's drop banner, shown on normal stages only.
	/// </summary>
	private void DoDailyDropBanner()
	{
		if (DailyDropArea == null)
		{
			return;
		}
		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add("ForceHide", m_stageData.Type != (int)WorldStageMasterData.STAGE_TYPE.NORMAL);
		if (WDD == null)
		{
			WDD = (WidgetDailyDropQuest)UIManager.LoadCommonWidget("WidgetDailyDropQuest", param, DailyDropArea.transform);
		}
		else
		{
			WDD.UpdateData(param);
		}
	}

	//-------------------------------------------------------------------------
	// buttons
	//-------------------------------------------------------------------------

	/// <summary>
	/// Drop booster (or the tower's item) state and its buttons.
	/// </summary>
	private void SetBoostItemInfo()
	{
		ConstantNumberTable.ConstantNumberData mana = MasterDataAssets.GetConstantNumber("BOOSTER_MANA");
		if (m_stageData.Type == (int)WorldStageMasterData.STAGE_TYPE.NORMAL_TOWER_STAGE)
		{
			m_boostStatus = QuestManager.Instance.IsUseTowerItem ? BoostItemStatus.TOWER_ITEM_ON : BoostItemStatus.TOWER_ITEM_OFF;
		}
		else if (m_isTutorial || TutorialManager.Instance.IsTutorial)
		{
			m_boostStatus = BoostItemStatus.NONE;
		}
		else if (mana == null)
		{
			m_boostStatus = BoostItemStatus.UNAVAILABLE;
		}
		else if (masterDataManager.Instance.userDataInfo.RealGamemoney < mana.Value)
		{
			m_boostStatus = BoostItemStatus.LIMITED;
		}
		else if (m_boostStatus != BoostItemStatus.BOOST_ON)
		{
			m_boostStatus = BoostItemStatus.BOOST_OFF;
		}

		bool isBooster = m_boostStatus == BoostItemStatus.BOOST_ON || m_boostStatus == BoostItemStatus.BOOST_OFF
			|| m_boostStatus == BoostItemStatus.LIMITED || m_boostStatus == BoostItemStatus.UNAVAILABLE;
		bool isTower = m_boostStatus == BoostItemStatus.TOWER_ITEM_ON || m_boostStatus == BoostItemStatus.TOWER_ITEM_OFF;
		for (int i = 0; i < m_dropBoostRoot.Length; i++)
		{
			UIUtil.SetActive(m_dropBoostRoot[i], isBooster || isTower);
		}
		for (int i = 0; i < m_dropBoostBtn.Length; i++)
		{
			UIUtil.SetActive(m_dropBoostBtn[i], isBooster);
		}
		for (int i = 0; i < m_dropBoostUseIcon.Length; i++)
		{
			UIUtil.SetActive(m_dropBoostUseIcon[i], m_boostStatus == BoostItemStatus.BOOST_ON);
		}
		for (int i = 0; i < m_dropBoostIcon.Length; i++)
		{
			UIUtil.SetActive(m_dropBoostIcon[i], isBooster && m_boostStatus != BoostItemStatus.BOOST_ON);
		}
		for (int i = 0; i < m_towerItemIcon.Length; i++)
		{
			UIUtil.SetActive(m_towerItemIcon[i], isTower);
		}
		for (int i = 0; i < m_dropBoostRibbon.Length; i++)
		{
			UIUtil.SetText(m_dropBoostRibbon[i], string.Format(UIManager.LocalizeKey("QUESTCONFIRM_TEXT1"), m_boosterMultiRate));
		}
		bool isOn = m_boostStatus == BoostItemStatus.BOOST_ON || m_boostStatus == BoostItemStatus.TOWER_ITEM_ON;
		UIUtil.SetActive(m_dropBoostOnObj, isOn);
		UIUtil.SetActive(m_dropBoostOffObj, !isOn);
	}

	/// <summary>
	/// True when the stage takes the drop booster (it is on or can be switched on).
	/// </summary>
	private bool IsBoostItemAvailable()
	{
		return m_boostStatus == BoostItemStatus.BOOST_ON || m_boostStatus == BoostItemStatus.BOOST_OFF;
	}

	/// <summary>
	/// The solo, multiplayer and LINE buttons the stage allows.
	/// </summary>
	private void SetButtonView()
	{
		bool multiOnly = m_stageData.MultiplayType == 2 || m_lineMulti;
		bool singleOnly = m_stageData.MultiplayType == 1 || m_isTutorial;
		m_isPartyEmpty = MonsterManager.IsEmptyParty(m_currentPartyIndex);

		UIUtil.SetActive(ButtonContainer[(int)BUTTON_TYPE.SINGLE], !multiOnly);
		UIUtil.SetActive(ButtonContainer[(int)BUTTON_TYPE.MULTI], !singleOnly && !m_lineMulti);
		if (ButtonContainer.Length > (int)BUTTON_TYPE.LINE)
		{
			UIUtil.SetActive(ButtonContainer[(int)BUTTON_TYPE.LINE], m_lineMulti && !singleOnly);
		}
		UIUtil.SetActive(m_multiRibon, m_showMultiRibon && !singleOnly);
		UIUtil.SetActive(m_multiBrotherIcon, m_isBrotherOnly);
		UIUtil.SetActive(m_multiNormalIcon, !m_isBrotherOnly);
		if (m_multiButtonLabel != null)
		{
			m_multiButtonLabel.text = UIManager.LocalizeKey(m_isBrotherOnly ? "QUESTCONFIRM_BROTHER_BUTTON" : "QUESTCONFIRM_MULTI_BUTTON");
		}
		UIUtil.SetActive(QuestStartBtn, !m_isPartyEmpty);
	}

	/// <summary>
	/// The bottom row for the kind of stage, and the banners its carousel turns through.
	/// </summary>
	private void SetBottonButtonView()
	{
		BOTTOM_BUTTON_TYPE bottom = BOTTOM_BUTTON_TYPE.NORMAL;
		if (m_isTutorial)
		{
			bottom = BOTTOM_BUTTON_TYPE.TUTORIAL;
		}
		else if (m_stageData.Type == (int)WorldStageMasterData.STAGE_TYPE.PVP)
		{
			bottom = BOTTOM_BUTTON_TYPE.PVP;
		}
		else if (IsSiren)
		{
			bottom = BOTTOM_BUTTON_TYPE.SHIREN;
		}
		for (int i = 0; i < BottomButtonContainer.Length; i++)
		{
			UIUtil.SetActive(BottomButtonContainer[i], i == (int)bottom);
		}

		m_rotationObjects.Clear();
		if (masterDataManager.Instance.isFriendInviteAvailable())
		{
			if (m_friendInviteTexture == null)
			{
				m_friendInviteTexture = AssetManager.GetEventBannerTexture(SLIDE_BANNER_INVITE);
			}
			AddRotationObject(ROTATION_OBJECT.INVITE, m_friendInviteTexture);
		}
		if (m_confirmCampaign != null)
		{
			if (m_campaignTexture == null)
			{
				m_campaignTexture = AssetManager.GetEventBannerTexture(SLIDE_BANNER_EXCP);
			}
			AddRotationObject(ROTATION_OBJECT.CAMPAIGN, m_campaignTexture);
		}
		if (masterDataManager.Instance.isEnableGuild(masterDataManager.CTRL_GUILD.MAIN_UI))
		{
			AddRotationObject(ROTATION_OBJECT.GUILD, m_guildTexture);
		}
		AddRotationObject(ROTATION_OBJECT.EXPCARD, m_expCardTexture);
		if (IsArtifactActive)
		{
			AddRotationObject(ROTATION_OBJECT.ABILITY_CARD, m_bannerAbilityCard);
		}
		AddRotationObject(ROTATION_OBJECT.COMEBACK, m_comebackTexture);

		m_useBanner = m_rotationObjects.Count > 0 && !m_isTutorial;
		if (m_swipeRotation == null)
		{
			return;
		}
		m_swipeRotation.gameObject.SetActive(m_useBanner);
		if (!m_useBanner)
		{
			return;
		}
		SetPanelDepthByParent(m_swipeRotationPanel, 1);
		m_swipeRotation.SetDataTotal(m_rotationObjects.Count);
		m_swipeRotation.SetUpdateFunction((index, slot, center) =>
		{
			UITexture banner = slot.GetComponentInChildren<UITexture>();
			if (banner != null)
			{
				banner.mainTexture = GetRotationTexture(m_rotationObjects[index]);
			}
		});
		m_swipeRotation.Initialize();
		m_swipeRotation.SetEnabled(true);
	}

	private void AddRotationObject(ROTATION_OBJECT type, Texture texture)
	{
		if (texture != null)
		{
			m_rotationObjects.Add(type);
		}
	}

	private Texture GetRotationTexture(ROTATION_OBJECT type)
	{
		switch (type)
		{
			case ROTATION_OBJECT.INVITE:		return m_friendInviteTexture;
			case ROTATION_OBJECT.CAMPAIGN:		return m_campaignTexture;
			case ROTATION_OBJECT.GUILD:			return m_guildTexture;
			case ROTATION_OBJECT.EXPCARD:		return m_expCardTexture;
			case ROTATION_OBJECT.ABILITY_CARD:	return m_bannerAbilityCard;
			case ROTATION_OBJECT.COMEBACK:		return m_comebackTexture;
		}
		return null;
	}

	/// <summary>
	/// The elemental card merchant. On opening (isAuto) it shows only when the server asks for it
	/// on the stage just cleared; from the banner it shows its offer, or the shop when it has none.
	/// </summary>
	private void PopupVipCardMerchant(bool isAuto)
	{
		VipCardMerchantInfo info = masterDataManager.Instance.vipCardMerchantInfo;
		bool hasOffer = info != null && info.IsValid();
		if (isAuto)
		{
			if (!hasOffer || !info.IsForcePopup() || info.IsWorldMapPopup() || masterDataManager.Instance.vipCardMerchantInfoViewStage != DungeonID)
			{
				return;
			}
			masterDataManager.Instance.vipCardMerchantInfoViewStage = 0;
		}
		if (!hasOffer)
		{
			ShopManager.OpenShop(PopupShop.SHOP_LIST_TYPE.RECOMMEND);
			return;
		}
		m_isVipCardPopFlg = isAuto;
		if (m_swipeRotation != null)
		{
			m_swipeRotation.SetEnabled(false);
		}
		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add("MerchantType", MERCHANT_TYPE_VIP_CARD);
		UIManager.ShowModal("PopupMerchant", param, x =>
		{
			m_isVipCardPopFlg = false;
			if (m_swipeRotation != null)
			{
				m_swipeRotation.SetEnabled(true);
			}
		});
	}

	//-------------------------------------------------------------------------
	// ranking
	//-------------------------------------------------------------------------

	/// <summary>
	/// A stage with a ranking shows its guild ranking under the board, asked of the server once.
	/// </summary>
	private void CheckRankingData()
	{
		if (m_rankingWidgetLocator == null)
		{
			return;
		}
		bool show = !m_isTutorial && m_stageData.RankingStatus == WorldStageMasterData.RANKING_STATUS.RANKING_ON;
		m_rankingWidgetLocator.gameObject.SetActive(show);
		if (!show || m_isRetrievingRanking)
		{
			return;
		}
		m_isRetrievingRanking = true;
		m_rankingLoaded = false;
		int[] rankingTypes = new int[] { (int)RankingManager.RankingType.GUILD };
		RankingManager.Instance.SetupRequestData(DungeonID, (int)EventData.EVENT_TYPE.ORDEAL_EVENT, rankingTypes, 1, 10, 1, 5, 5, null);
		APIAccessParameter param = new APIAccessParameter();
		param.m_RankingRequestData = RankingManager.Instance.RequestData;
		APIAgent.Instance.Access(APIAccessId.ID.API_RANKING_LIST, this, "RankingDataSuccess", "RankingDataFail", param, false);
	}

	private void RankingDataSuccess()
	{
		m_isRetrievingRanking = false;
		m_rankingLoaded = true;
		RankingInfo rankingInfo = masterDataManager.Instance.rankingInfo;
		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add("StageMasterData", m_stageData);
		param.Add("RankingType", RankingManager.RankingType.GUILD);
		param.Add("EventType", EventData.EVENT_TYPE.ORDEAL_EVENT);
		param.Add("Title", TitleInfo);
		param.Add("RankData", rankingInfo != null && rankingInfo.RankingDataList != null ? rankingInfo.RankingDataList : new List<RankingData>());
		if (m_rankingWidget == null)
		{
			m_rankingWidget = (ListPartQuestRankingUserInfo)UIManager.LoadCommonWidget("ListPartQuestRankingUserInfo", param, m_rankingWidgetLocator);
		}
		else
		{
			m_rankingWidget.UpdateData(param);
		}
	}

	private void RankingDataFail()
	{
		m_isRetrievingRanking = false;
	}

	//-------------------------------------------------------------------------
	// hints and tutorials
	//-------------------------------------------------------------------------

	/// <summary>
	/// The party hint shows once, on the first quest after the tutorial.
	/// </summary>
	private bool IsShowPartyHint()
	{
		return !m_isTutorial && !TutorialManager.Instance.IsTutorial && ElestPrefs.GetInt(PREFS_PARTY_HINT_SHOWN) == 0;
	}

	/// <summary>
	/// Points at the party once the window has opened; a tap puts the hint away for good.
	/// </summary>
	private IEnumerator ShowPartyHint()
	{
		int displayCount = m_uniqueDisplayCount;
		while (IsAnimationPlaying() || UIManager.IsInTransition())
		{
			yield return new WaitForEndOfFrame();
		}
		if (displayCount != m_uniqueDisplayCount)
		{
			yield break;
		}
		setWaitResponse(true);
		TOM = UIManager.ShowOverlay("TutorialOverlay").GetComponent<TutorialOverlayManager>();
		TOM.ShowMessage(UIManager.LocalizeKey("QUESTCONFIRM_PARTY_HINT"), TutorialOverlayManager.Top, true);
		TOM.ShowCursor(TutorialHelper[(int)TUTORIAL_HELPER.SPAWN_POINT].transform.localPosition, TutorialOverlayManager._CURSOR_DIR.DOWN_LEFT);
		TutorialOverlayManager overlay = TOM;
		overlay.OnTap = () =>
		{
			overlay.HideBoard();
			overlay.HideCursors();
			UIManager.CloseOverlay("TutorialOverlay");
			ElestPrefs.SetInt(PREFS_PARTY_HINT_SHOWN, 1);
			ElestPrefs.Save();
			m_isShowPartyHint = false;
			DataAgent.Instance.ShowPartyHint = false;
			setWaitResponse(false);
		};
	}

	/// <summary>
	/// On an event's first stage window, the boss hint opens by itself once the window is open
	/// (once per event).
	/// </summary>
	private IEnumerator ShowEventHint()
	{
		int displayCount = m_uniqueDisplayCount;
		while (IsAnimationPlaying() || UIManager.IsInTransition())
		{
			yield return new WaitForEndOfFrame();
		}
		if (displayCount != m_uniqueDisplayCount || m_isTutorial || m_isShowPartyHint || m_transTutorial)
		{
			yield break;
		}
		WorldEventInfo info = m_eventInfo != null ? m_eventInfo : masterDataManager.Instance.getWorldEventInfo(DungeonID);
		if (info == null || info.GetDifficultyInfo(2) == null)
		{
			yield break;
		}
		string key = PREFS_EVENT_HINT_SHOWN + info.WorldEventId;
		if (ElestPrefs.GetInt(key) != 0)
		{
			yield break;
		}
		ElestPrefs.SetInt(key, 1);
		ElestPrefs.Save();
		OnTapAdventHint();
	}

	/// <summary>
	/// The hint flag index of the island the stage's path leads to, when its hint is still to be
	/// shown; 0 otherwise.
	/// </summary>
	private int GetIslandHintCheckIndex(int stageId)
	{
		List<int> pathAndProgress = WorldMapDataManager.Instance.GetPathAndProgress(stageId);
		if (pathAndProgress == null)
		{
			return 0;
		}
		int checkPath = DataAgent.Instance.ConvertPathToCheckPath(pathAndProgress[0]);
		if (checkPath == 0)
		{
			return 0;
		}
		int checkIndex = DataAgent.Instance.ConvertCheckPathToFlag(checkPath);
		if (DataAgent.Instance.IslandHints[checkIndex] == 1)
		{
			return 0;
		}
		return checkIndex;
	}

	/// <summary>
	/// The island's hint board (shown once); when the transfer-skill tutorial waits behind it, its
	/// first page follows.
	/// </summary>
	private void OpenIslandHintTipsBoard(int checkIndex, bool isTransTutorial)
	{
		DataAgent.Instance.IslandHints[checkIndex] = 1;
		string text = UIManager.LocalizeKey("ISLAND_HINT_" + checkIndex, "各島ヒント!");
		string image = checkIndex == 5 ? "tutorial_multi_after" : "tutorial_island_" + checkIndex;

		setWaitResponse(true);
		TOM = UIManager.ShowOverlay("TutorialOverlay").GetComponent<TutorialOverlayManager>();
		TOM.GachaTappedOnTutorial = false;
		TOM.ShowCommonBoardSmall(image, text, true, false, false, true, false, true);
		TutorialOverlayManager overlay = TOM;
		overlay.OnTap = () =>
		{
			overlay.HideBoard();
			setWaitResponse(false);
			if (isTransTutorial)
			{
				OpenTransTutorialFirst();
			}
			else
			{
				UIManager.CloseOverlay("TutorialOverlay");
			}
		};
	}

	/// <summary>
	/// The transfer-skill tutorial's first page: its message, and the cursor on the party's edit
	/// button, the only thing the window takes until the tutorial party is set.
	/// </summary>
	private void OpenTransTutorialFirst()
	{
		m_transTutorial = true;
		TOM = UIManager.ShowOverlay("TutorialOverlay").GetComponent<TutorialOverlayManager>();
		TOM.ShowMessage(UIManager.LocalizeKey("TRANS_TUTORIAL_FIRST"), TutorialOverlayManager.Top, true);
		TOM.ShowCursor(TutorialHelper[(int)TUTORIAL_HELPER.SPAWN_POINT].transform.localPosition, TutorialOverlayManager._CURSOR_DIR.DOWN_RIGHT);
		TutorialOverlayManager overlay = TOM;
		overlay.OnTap = () =>
		{
			overlay.HideBoard();
		};
		for (int i = 0; i < BottomButtonContainer.Length; i++)
		{
			UIUtil.SetActive(BottomButtonContainer[i], i == (int)BOTTOM_BUTTON_TYPE.NORMAL);
		}
	}

	/// <summary>
	/// After the window's opening animation: the party can be scrolled, the tutorial points at the
	/// start button and the party's event effects show.
	/// </summary>
	private IEnumerator LoadAfterAnimation(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		int displayCount = m_uniqueDisplayCount;
		while (IsAnimationPlaying())
		{
			yield return new WaitForEndOfFrame();
		}
		if (displayCount != m_uniqueDisplayCount)
		{
			yield break;
		}

		if (m_isTutorial)
		{
			if (TOM == null)
			{
				TOM = UIManager.ShowOverlay("TutorialOverlay").GetComponent<TutorialOverlayManager>();
			}
			TOM.ShowCursor(TutorialHelper[(int)TUTORIAL_HELPER.SPAWN_POINT_SINGLE].transform.localPosition, TutorialOverlayManager._CURSOR_DIR.DOWN_RIGHT);
			yield break;
		}

		if (WQPC != null && !m_transTutorial && !m_isShowPartyHint)
		{
			WQPC.ScrollLock(false);
		}
		if (data != null && m_stageData != null)
		{
			SetUpEpisodeEffect();
		}
	}
}
