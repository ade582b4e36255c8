/*
 * Handles taps on the quest confirmation popup: the rotating banner, campaign bonus, Lobi
 * settings, challenge and advent-boss hint. Each handler first checks a set of blocking states:
 * pending response, party hint, tutorial transition or the open boss sub-popup. The boss-capture
 * sub-popup loads its widget once into m_loadedSubPopWidget and reuses it until
 * RemoveSubPopBossCapture destroys it. The tutorial check is asynchronous: RequestTutoCheck raises
 * the wait flag and names TutoCheckOK/TutoCheckNG as callbacks, and updateTutorial then starts
 * play from the status they set. The file also rebuilds and uploads the last-used party and
 * computes the killer and seasonal markers on party icons.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

//=============================================================================
/// <summary>
/// PopupQuestConfirm
/// </summary>
public partial class PopupQuestConfirm : UIWindow
{

	//=========================================================================

	//-------------------------------------------------------------------------

	public void OnClick_RotationBannerTap()
	{
		// チュートリアル中はバナーをタップできない
		if(m_isTutorial)
		{
			return;
		}
		if(DataAgent.Instance.ShowPartyHint)
		{
			return;
		}
		
		// The banner does nothing while a request is pending, while the advent-boss sub-popup is
		// active or while a tutorial transition runs.
		if(getWaitResponse() || IsActiveSubPopAdventBoss() || m_transTutorial)
			return;
		
		// The swipe control's current index selects the entry in m_rotationObjects, and an index
		// outside the list, such as -1, is ignored.
		int currentIndex = m_swipeRotation.GetCurrentDataIndex();
		if(0 <= currentIndex && currentIndex < m_rotationObjects.Count)
		{
			switch(m_rotationObjects[currentIndex])
			{
				case ROTATION_OBJECT.INVITE:
					// Swiping is turned off while the modal is open and turned back on in its
					// close callback. When friend invites are unavailable, the tap has no effect.
					if(masterDataManager.Instance.isFriendInviteAvailable()) {
						if(TOM != null) { TOM.HideCursors(); }
						m_swipeRotation.SetEnabled(false);
						UIManager.ShowModal("PopupInvite",null,(x)=> { m_swipeRotation.SetEnabled(true); }, false);
					}
					break;

				case ROTATION_OBJECT.CAMPAIGN:
					if(m_confirmCampaign != null)
					{
						var informationId = m_confirmCampaign.GetInformationId();
						// An id of 0 or less means no information page is linked, so only a
						// warning is logged.
						if(informationId > 0)
						{
							var data = new Dictionary<string, object>();
							UIUtil.OpenInformationWindow(informationId, data);
						}
						else
						{
							Debug.LogWarning("Campaign : " + m_confirmCampaign.campaignId + " has no information Id assigned");
						}
					}
					break;

				case ROTATION_OBJECT.GUILD:
					// The guild hint modal receives its route as Other.
					var guildData = new Dictionary<string, object>() { { "route", PopupBrotherHint.BeforeRoute.Other } };
					m_swipeRotation.SetEnabled(false);
					UIManager.ShowModal("PopupGuildHint",guildData,(x)=> { m_swipeRotation.SetEnabled(true); }, false);
					break;

				case ROTATION_OBJECT.EXPCARD:
					PopupVipCardMerchant(false);
					break;

				case ROTATION_OBJECT.ABILITY_CARD:
					{
						Dictionary<string, object> data = new Dictionary<string, object>();
						// Opens a web view with the artifact hint URL, a localized title and the
						// gacha flag.
						data.Add("url", Singleton<ArtifactManager>.Instance.GetWebViewURL(ArtifactManager.WebViewId.HINT));
						data.Add("title", UIManager.LocalizeKey("ARTIFACT_HELP_TITLE"));
						data.Add("gacha", true);
						UIManager.ShowModal("ModalWebType2", data, (x) => { m_swipeRotation.SetEnabled(true); }, false);
					}
					break;

				case ROTATION_OBJECT.COMEBACK:
					// Reuses the invite popup for comebacks by passing type 2 and the
					// comebackInvite flag.
					var comebackData = new Dictionary<string, object>() { { "type", 2 }, { "comebackInvite", true } };
					m_swipeRotation.SetEnabled(false);
					UIManager.ShowModal("PopupInvite", comebackData, (x) => { m_swipeRotation.SetEnabled(true); }, false);
					break;

				default:
					break;
			}
		}
	}

	/// <summary>
	/// Check for any campaigns for confirm banner and boost effect
	/// </summary>
	private void CheckForCampaigns()
	{
		// With no campaign list, the method returns early: m_confirmCampaign keeps its previous
		// value and the sub-button containers are left unchanged.
		if(masterDataManager.Instance.userEtcData.campaignList == null)
		{
			return;
		}

		bool foundBoost = false;
		// Cleared on each call so that a campaign from an earlier stage is not kept.
		m_confirmCampaign = null;

		// One pass serves two searches in the dictionary's enumeration order. The first valid
		// campaign with useConfirmBanner whose areaList holds the stage's world area becomes the
		// banner campaign. The first valid campaign with a boost type for that area switches the
		// sub buttons. For example, areaList [3, 7] with WorldAreaID 7 matches on its second
		// entry.
		foreach(var item in masterDataManager.Instance.userEtcData.campaignList)
		{
			if(m_confirmCampaign == null && item.Value.GetSetting("useConfirmBanner") != null && item.Value.IsValid)
			{
				var areaList = item.Value.GetIntArray("areaList");
				if(areaList != null)
				{
					foreach(var areaId in areaList)
					{
						if(m_stageData != null && areaId == m_stageData.WorldAreaID)
						{
							m_confirmCampaign = item.Value;
							break;
						}
					}
				}
			}

			// A boostEffectType that is missing or equal to "0" counts as no boost.
			if(foundBoost == false && item.Value.GetSetting("boostEffectType") != null && item.Value.GetSetting("boostEffectType") != "0" && item.Value.IsValid)
			{
				var areaList = item.Value.GetIntArray("areaList");
				if(areaList != null)
				{
					foreach(var areaId in areaList)
					{
						if(m_stageData != null && areaId == m_stageData.WorldAreaID)
						{
							// Set correct set of buttons for boost campaign
							for(int i = 0; i < SubButtonContainers.Length; i ++)
								SubButtonContainers[i].SetActive(false);
							// SUB_BUTTON_TYPE values index SubButtonContainers, and every other
							// container was hidden just before. If no boost campaign matches, the
							// containers are not touched here.
							SubButtonContainers[(int)SUB_BUTTON_TYPE.CAMPAIGN].SetActive(true);
							foundBoost = true;
							break;
						}
					}
				}
			}
		}
	}

	public void OnTapOpenCampaignBonus()
	{
		if(DataAgent.Instance.ShowPartyHint)
		{
			return;
		}

		if(m_transTutorial)
		{
			return;
		}

		Dictionary<string, object> data = new Dictionary<string, object>();
		// The detail modal receives the stage data and the current boost status.
		data.Add("stageData", m_stageData);
		data.Add("boostStatus", m_boostStatus);
		UIManager.ShowModal("PopupQuestCampaignDetail", data);
	}

	/// <summary>
	/// ロビー画面を開く
	/// </summary>
	public void OnTapLobi()
	{
		if(getWaitResponse() || IsActiveSubPopAdventBoss())
			return;

		if(DataAgent.Instance.ShowPartyHint)
		{
			return;
		}
		
		if(m_transTutorial) {
			return;
		}
		
		// The wait flag blocks the guarded handlers from this point. The close callback refreshes
		// the Lobi view and then passes the modal result to ReturnToPartySelect.
		setWaitResponse(true);
		UIManager.ShowModal("PopupLobiSettings", null, (x) => {

			SetLobiView();

			ReturnToPartySelect(x);

		}, false);
	}

	/// <summary>
	/// チャレンジ詳細 / スタート確認画面を開く
	/// </summary>
	public void OnTapChallenge()
	{
		if(m_transTutorial) {
			return;
		}

		if(DataAgent.Instance.ShowPartyHint)
		{
			return;
		}

		Dictionary<string, object> modalData = new Dictionary<string, object>();
		// The challenge modal is keyed by the current dungeon id.
		modalData.Add("stageId", m_currentDungeonID);
		UIManager.ShowModal("ModalChallenge", modalData);
	}
	/// <summary>
	/// 「進攻！ボス撃破予想」サブポップアップを表示する
	/// </summary>
	public void OnTapAdventHint()
	{
		if(getWaitResponse() || IsActiveSubPopAdventBoss())
			return;

		// Raised before loading, so that repeated taps are rejected by the check above.
		setWaitResponse(true);

		WorldEventDifficultyInfo worldEventDifficultyInfo = null;
		// Difficulty info is taken from this popup's data when present. Otherwise it comes from
		// the world event of DungeonID at difficulty 2.
		if(m_data.ContainsKey("WorldEventDifficultyInfo")) {
			worldEventDifficultyInfo = (WorldEventDifficultyInfo)m_data["WorldEventDifficultyInfo"];
		}

		if (worldEventDifficultyInfo == null) {
			var info = masterDataManager.Instance.getWorldEventInfo(DungeonID);
			if (info != null) {
				worldEventDifficultyInfo = info.GetDifficultyInfo(2);
			}
		}

		Dictionary<string, object> modalData = new Dictionary<string, object>();

		modalData.Add("stageId", m_currentDungeonID);

		// NeedTitle is set in both cases, and the monster id and difficulty info are added only
		// when info was found.
		if(worldEventDifficultyInfo == null)
		{
			modalData.Add("NeedTitle", true);
		}
		else
		{
			modalData.Add("MonsterID", worldEventDifficultyInfo.MonsterId);
			modalData.Add("WorldEventDifficultyInfo", worldEventDifficultyInfo);
			modalData.Add("NeedTitle", true);
		}

		// The item container is hidden while the sub-popup is shown, and
		// OnTapCloseSubPopBossCapture shows it again.
		ItemGetContainer.SetActive(false);

		m_subPopAdventBossCapture.SetActive(true);
		// The widget is loaded only on the first open, and later opens reactivate the same
		// instance.
		if(m_loadedSubPopWidget == null)
		{
			var loadedObj = UIManager.LoadCommonWidget( "UIPrefabs/WidgetAdventBossCapture", modalData, m_rootWidgetAdventBossCapture.transform);
			loadedObj.SetParent(this);

			// The sub-popup panel is placed one above its parent. The related panels then stack
			// above it: with a sub-popup depth of 10, they get depths 11, 12, 13 and so on.
			SetPanelDepthByParent(m_subPopAdventBossCapture.GetComponent<UIPanel>(), 1);
			for(int i = 0; i < m_relatedSubPopAdventBossPanel.Length; i ++)
			{
				m_relatedSubPopAdventBossPanel[i].depth = i + 1 + m_subPopAdventBossCapture.GetComponent<UIPanel>().depth;
			}

			m_loadedSubPopWidget = loadedObj;
		}
		m_animation.Play("BossCapture_open");

		// The scroll view is reset only after the end of the frame in which the sub-popup was
		// activated.
		StartCoroutine(CoPostProcessSubPop());
	}

	public override void OnChildHide(UIBase child)
	{
		// The boss-capture sub-popup is closed whenever any child window hides.
		OnTapCloseSubPopBossCapture();
	}

	IEnumerator CoPostProcessSubPop()
	{
		yield return new WaitForEndOfFrame();
		m_sclViewSubPopAdventBoss.ResetPosition();
	}

	/// <summary>
	/// エリアボス行くぜ！サブポップ　閉じボタン
	/// </summary>
	public void OnTapCloseSubPopBossCapture()
	{
		// Closing is refused while the loaded WindowAdventHint reports itself locked.
		if(IsLockedSubPop())
			return;

		m_animation.Play("BossCapture_close");
		// The widget is only deactivated here, so the next OnTapAdventHint reuses it.
		// RemoveSubPopBossCapture destroys it and clears the reference, so the next open loads it
		// again.
		m_subPopAdventBossCapture.SetActive(false);

		ReturnToPartySelect(null);

		ItemGetContainer.SetActive(true);
	}
	private void RemoveSubPopBossCapture()
	{
		if(m_loadedSubPopWidget == null)
			return;
		
		GameObject.Destroy(m_loadedSubPopWidget.gameObject);
		m_loadedSubPopWidget = null;
	}

	public bool IsLockedSubPop()
	{
		// Not locked when nothing is loaded or when the sub-popup is inactive.
		if(m_loadedSubPopWidget == null)
			return false;
		
		if(false == m_subPopAdventBossCapture.activeSelf)
			return false;
		
		return m_loadedSubPopWidget.transform.GetComponent<WindowAdventHint>().IsLocked();
	}

	//-------------------------------------------------Tutorial

	private enum TUTORIAL_STATUS : int {
		NONE,
		START_QUEST,

	};
	private enum TUTORIAL_HELPER : int
	{
		SPAWN_POINT,
		SPAWN_POINT_SINGLE,
	};

	private enum SELECT_PLAYMODE : int {
		NONE,
		SINGLE,
		MULTI,
	};

	private enum WRAP_TYPE : int
	{
		NORMAL,
		TUTORIAL,
	};

	private void SetWrapperActive( WRAP_TYPE type )
	{
		// WrapperList is indexed by WRAP_TYPE. Every other wrapper is turned off before the chosen
		// one is turned on, so exactly that one stays active.
		for(int i = 0; i < WrapperList.Length ; i ++)
		{
			if(i == (int)type)
				continue;
			
			WrapperList[ i ].SetActive( false );
		}
		
		WrapperList[ (int)type ].SetActive( true );
	}

	public enum MONSTER_CHECK_STAGE : int {
		STAGE_3		= 3,
		STAGE_5		= 5,
		STAGE_6		= 6,
		STAGE_7		= 7,
		STAGE_10	= 10,
		STAGE_51    = 51,
	};

	/// <summary>
	/// Success callback named in RequestTutoCheck: it clears the wait flag and queues the quest
	/// start for updateTutorial.
	/// </summary>
	public void TutoCheckOK()
	{
		// リクエスト完了したので解除
		setWaitResponse(false);

		m_myMonsterMissionCheckStop = false;

		m_tutorialStatus = TUTORIAL_STATUS.START_QUEST;
	}

	/// <summary>
	/// Failure callback: clears the wait flag and drops any queued start.
	/// </summary>
	public void TutoCheckNG()
	{
		setWaitResponse(false);

		m_tutorialStatus = TUTORIAL_STATUS.NONE;
	}

	/// <summary>
	/// Returns true only on the call that handles START_QUEST. The status is then reset to NONE, so
	/// play starts at most once per successful check. If m_selectMode is NONE, nothing starts, but
	/// the status is still cleared and true is returned.
	/// </summary>
	private bool updateTutorial()
	{
		//チュートリアル中の状態がなしならファンク抜ける
		if(m_tutorialStatus == TUTORIAL_STATUS.NONE)
			return false;

		switch(m_tutorialStatus)
		{
		case TUTORIAL_STATUS.START_QUEST:
			if(m_selectMode == SELECT_PLAYMODE.SINGLE){
				StartSinglePlay();
			}
			else if(m_selectMode == SELECT_PLAYMODE.MULTI){
				StartMultiPlay( false );
			}

			// ローカルバトルスタートしたので状態を解除
			m_tutorialStatus = TUTORIAL_STATUS.NONE;
			return true;
		}

		return false;
	}

	private void RequestTutoCheck()
	{
		Debug.LogWarning("Request MyMonsterMission");
		//リクエストするので通信中制御
		setWaitResponse(true);
		
		//リクエスト
		APIAgent.Instance.Access(APIAccessId.ID.MISSION_TUTORIAL_CHECK, this, "TutoCheckOK", "TutoCheckNG");
	}
	private void RequestUpdateParty()
	{
		// The last-used party is overwritten with the four highest-ranked owned monsters, so at
		// least four must be owned.
		int dLastUserDeck = DataAgent.Instance.LastUsedParty;
		
		//全パーティのモンスターデータを最新化
		Dictionary<int, userMonsterData> master = masterDataManager.Instance.userMonster.GetUserMonsterDataList();
		List<userMonsterData> userMonsterList = new List<userMonsterData>();
		foreach(var item in master)
		{
			userMonsterList.Add(item.Value);
		}
		userMonsterList.Sort((x, y) =>
		                     {
			monsterMasterData xData = masterDataManager.Instance.getMonsterMasterData(x.MonsterId);
			monsterMasterData yData = masterDataManager.Instance.getMonsterMasterData(y.MonsterId);
			// Sorts by higher rarity first and, within equal rarity, by lower UserMonsterId. For
			// example, ids 9 (rare 5), 3 (rare 5) and 1 (rare 4) sort as 3, 9, 1.
			return xData.Rare != yData.Rare
				? yData.Rare - xData.Rare
					: x.UserMonsterId - y.UserMonsterId;
		}
		                     );
		
		Singleton<MonsterManager>.Instance.monsterPartyList[dLastUserDeck].monsterData.Clear();
		
		for (int i = 0; i < 4; i++)
		{
			UIMonsterData uiMonsterData = new UIMonsterData();
			uiMonsterData.IconState	= UIMonsterData.ICON_STATE.PARTY_MONSTER;
			uiMonsterData.data = userMonsterList[i];
			
			Singleton<MonsterManager>.Instance.monsterPartyList[dLastUserDeck].monsterData.Add(uiMonsterData);
		}
		
		//モンスターパーティの情報更新
		APIAccessParameter parameter = new APIAccessParameter();
		
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		// The server numbers parties from 1, so local index 0 is sent as 1.
		dictionary.Add("m_nMonsterPartyDefaultNo", dLastUserDeck + 1);
		
		// Only parties up to the smaller of the local count and DeckNumMax are sent. Each is sent
		// as MonsterPartyMemberMax ids, with 0 for an empty slot.
		int numParty = Mathf.Min( Singleton<MonsterManager>.Instance.monsterPartyList.Count, masterDataManager.Instance.userDataInfo.DeckNumMax );
		if(numParty > 0)
		{
			int[] monsterPartyNos = new int[numParty];
			int[][] monsterIdsForPartys = new int[numParty][];
			for( int i = 0; i < numParty; i++ )
			{
				monsterPartyNos[i] = i + 1;
				monsterIdsForPartys[i] = new int[MonsterManager.MonsterPartyMemberMax];
				
				for( int j = 0; j < MonsterManager.MonsterPartyMemberMax; j++ )
				{
					// A party with null monsterData is sent as a row of zeros, the array's
					// default.
					if( Singleton<MonsterManager>.Instance.monsterPartyList[i].monsterData != null )
					{
						if( Singleton<MonsterManager>.Instance.monsterPartyList[i].monsterData[j] != null )
						{
							monsterIdsForPartys[i][j] = Singleton<MonsterManager>.Instance.monsterPartyList[i].monsterData[j].data.UserMonsterId;
						}
						else
						{
							monsterIdsForPartys[i][j] = 0;
						}
					}
				}
			}
			
			dictionary.Add("m_naMonsterPartyNos", monsterPartyNos);
			dictionary.Add("m_naaMonsterIdsForPartys", monsterIdsForPartys);
		}

		parameter.m_parameterDictionary = dictionary;
		
		setWaitResponse(true);
		// The failure callback is this method itself, so a failed request sends the whole update
		// again.
		APIAgent.Instance.Access(APIAccessId.ID.MONSTER_SET_PARTY_ALL, this,"CBRDUpdateSuccess", "RequestUpdateParty", parameter);
	}

	private void CBRDUpdateSuccess()
	{
		// Refreshes the avatar on whichever map screen is current, but only once that map is
		// loaded.
		var currScr = UIManager.CurrentScreen();
		if(currScr.GetType() == typeof(ScreenWorldMap)) {
			if(WorldMapDataManager.Instance.IsWorldMapLoaded()) {
				WorldMap wm = WorldMapDataManager.Instance.WorldMapObj.GetComponent<WorldMap>();
				wm.UpdateAvatar();
			}
		}
		else if(currScr.GetType() == typeof(ScreenTowerMap)) {
			if(TowerMapDataManager.Instance.IsWorldMapLoaded()) {
				TowerMapDataManager.Instance.TowerMap.GetComponent<WorldMap>().UpdateAvatar();
			}
		}

		// Party data is reloaded into the manager before WQPC redraws its icons.
		if(WQPC != null)
		{
			MonsterManager.UpdateMonsterData();
			MonsterManager.UpdateMonsterParty();
			WQPC.UpdateMonsterIcons();
		}
		
		setWaitResponse(false);
	}

	private void SetUpEpisodeEffect()
	{
		// A missing event info or null arrays are treated as empty lists, so no markers are set.
		int[] episodeCharaId = m_eventInfo != null ? m_eventInfo.EpisodeMonsters : new int[0];
		int[] killerId = m_eventInfo != null ? m_eventInfo.KillerMonsters : new int[0];

		episodeCharaId = episodeCharaId == null ? new int[0] : episodeCharaId;
		killerId = killerId == null ? new int[0] : killerId;

		bool show = false;
		int matchedPosSeasonal = -1;
		int requireExAbility = -1;

		int size = Singleton<MonsterManager>.Instance.monsterPartyList[m_currentPartyIndex].monsterData.Count;
		MonsterIcon.MonsterIconSetting[] setting = new MonsterIcon.MonsterIconSetting[ size ];

		for(int i = 0; i < size ; i ++)
		{
			MonsterIcon.MonsterIconSetting s = new MonsterIcon.MonsterIconSetting();
			
			UIMonsterData data = Singleton<MonsterManager>.Instance.monsterPartyList[ m_currentPartyIndex ].monsterData[i];

			// 討伐モンスター判定。。
			bool isKiller = false;
			// A slot is a killer when its monster category appears in KillerMonsters. Empty slots
			// skip both checks.
			for (int k = 0; k < killerId.Length; k++)
			{
				if (data == null) break;
				if (data.data.MonsterMaster.MonsterCategoryId == killerId[k])
				{
					isKiller = true;
					break;
				}
			}

			for(int j = 0 ; j < episodeCharaId.Length ; j ++)
			{
				int score = -1;
				if (data == null) break;
				if (data.data.MonsterMaster.MonsterCategoryId == episodeCharaId[ j ] )
				{
					// Seasonal score: 2 when the master has an ex ability the user's monster
					// lacks, 1 when the monster already has one, 0 when neither does. The strict
					// comparison keeps the earliest slot on ties. For example, slot 0 with score 1
					// and slot 2 with score 2 selects slot 2.
					if ( data.data.ExAbilityId == 0 && data.data.MonsterMaster.ExAbilityId > 0 )
					{
						score = 2;
					}
					else if ( data.data.ExAbilityId > 0 )
					{
						score = 1;
					}
					else if ( data.data.ExAbilityId == 0 && data.data.MonsterMaster.ExAbilityId == 0 )
					{
						score = 0;
					}

					if ( requireExAbility < score )
					{
						requireExAbility = score;
						matchedPosSeasonal = i;
					}
				}
			}
			s.ShowKillerIcon = isKiller;
			s.ShowSeasonalExEffect = false;

			setting[i] = s;
		}

		if(matchedPosSeasonal > -1)
		{
			show = true;
			setting[matchedPosSeasonal].ShowSeasonalExEffect = true;
		}
		
		// With a forced popup and a match, only the ex-episode object is shown, and the icon
		// settings are not applied.
		if(HasForcePopup && show)
		{
			UIUtil.SetActive(m_ExEpisodeObj, true);
		}
		else
		{
			if(WQPC != null)
			{
				WQPC.SetPartyMonsterEffect(setting);
			}
			bool alreadyShow = m_ExEpisodeObj.activeSelf;
			
			// The close animation plays only if the button was visible, so a hidden button stays
			// hidden without animating.
			if(show)
			{
				UIUtil.SetActive(m_ExEpisodeObj, true);
				m_animation.Play("ExQuestBtnOpen");
			}
			else if(!show && alreadyShow)
			{
				UIUtil.SetActive(m_ExEpisodeEffectObj, false);
				m_animation.Play("ExQuestBtnClose");
			}
		}
	}

	private void ResetEffects()
	{
		// A new array of unset settings, sized to the current party, clears every icon marker.
		int size = Singleton<MonsterManager>.Instance.monsterPartyList[ m_currentPartyIndex ].monsterData.Count;
		MonsterIcon.MonsterIconSetting[] setting = new MonsterIcon.MonsterIconSetting[ size ];
		
		if(WQPC != null)
		{
			WQPC.SetPartyMonsterEffect(setting);
		}
		UIUtil.SetActive(m_ExEpisodeObj, false);
		UIUtil.SetActive(m_ExEpisodeEffectObj, false);
	}

	public void ExQuestEffectOn()
	{
		// Shows the effect object that ResetEffects and the close branch of SetUpEpisodeEffect
		// hide.
		UIUtil.SetActive(m_ExEpisodeEffectObj, true);
	}

	public void ExQuestSE()
	{
		GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_ABILITY_SIGN_KIN);
	}

	/// <summary>
	/// Applies the same killer test as SetUpEpisodeEffect to a single party slot, and an empty slot
	/// returns false.
	/// </summary>
	public bool IsKiller(int _monsterIndex)
	{
		int[] killerId = m_eventInfo != null ? m_eventInfo.KillerMonsters : new int[0];

		UIMonsterData data = Singleton<MonsterManager>.Instance.monsterPartyList[ m_currentPartyIndex ].monsterData[_monsterIndex];

		if( data == null ) return false;

		for (int k = 0; k < killerId.Length; k++)
		{
			if ( data.data.MonsterMaster.MonsterCategoryId == killerId[k])
			{
				return true;
			}
		}

		return false;
	}
	//-----------------------------------------------------------------------------

	[Serializable]
	private struct StageMessage {
		public string Msg;
		public bool OverrideColor;
		public Color TextColor;
	}

	#region ENUM
	private enum BACKGROUND_TYPE : int
	{
		DEFAULT	,
		SHORT	,
	}

	private enum BOTTOM_BUTTON_TYPE : int
	{
		NORMAL	,
		SHIREN	,
		PVP		,
		TUTORIAL,
		GARGOYLE,
	}

	/// <summary>
	/// シングル/マルチボタンの状態
	/// </summary>
	private enum BUTTON_TYPE : int
	{
		SINGLE  ,
		MULTI   ,
		LINE    ,
	}

	/// <summary>
	/// ブーストアイテムの状態
	/// </summary>
	public enum BoostItemStatus : int
	{
		NONE = 0,
		BOOST_OFF,
		BOOST_ON,
		UNAVAILABLE,
		LIMITED,
		TOWER_ITEM_OFF,
		TOWER_ITEM_ON,
	};

	private enum LIFE_BAR_TYPE : int
	{
		LIFE_BAR_TYPE_SINGLE ,
		LIFE_BAR_TYPE_DOUBLE ,
		LIFE_BAR_TYPE_COIN	 ,
		LIFE_BAR_TYPE_ITEM_DOUBLE ,
		LIFE_BAR_TYPE_ITEM_TRIPLE ,
	}

	private enum LOBI_BUTTON : int
	{
		ROOT ,
		REC  ,
		MIKE ,
		CHECK,	//チェックボタン　黄色
	}

	/// <summary>
	/// The entries of m_rotationObjects that OnClick_RotationBannerTap switches on.
	/// </summary>
	private enum ROTATION_OBJECT : int
	{
		INVITE		,
		CAMPAIGN	,
		GUILD		,
		EXPCARD		,
		ABILITY_CARD,
		COMEBACK	,
	}

	/// <summary>
	/// Used as indices into SubButtonContainers.
	/// </summary>
	private enum SUB_BUTTON_TYPE : int
	{
		NORMAL	,
		CAMPAIGN	,
	}
	#endregion
}
