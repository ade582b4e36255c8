/*
 * Runs the multiplayer entry side of the quest confirm popup, and also handles the solo stage
 * connect result and two tutorial coroutines. StartMultiPlay and StartLineMultiPlay first check
 * that the UI is free. They then copy the current party index into DataAgent and the lobby deck,
 * register FailGetSocketUrl and lock WQPC scrolling. Next comes ModalMultiSelect or the LINE
 * confirm modal, which leads into ConfirmGPS or ConfirmForceGPS. These either create a lobby at
 * once or request a location and return through GPSCallback. CreateLobbyOK and CreateLobbyFAIL
 * then close the spinner and release the wait flag and scroll lock taken at the start.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public partial class PopupQuestConfirm : UIWindow
{
	/// <summary>
	/// Handles a successful solo stage connect. It clears the booster and wait flags, records the
	/// stage's path, starts the quest BGM and saves the party. It then either advances the battle
	/// tutorial or unlocks scrolling, moving to ScreenBattle in both cases.
	/// </summary>
	private void StageConnectSuccess()
	{
		
		// StageConnectError refunds booster mana only while this flag is set, so clearing it here
		// stops a later error callback from refunding.
		m_usedBooster = false;
		setWaitResponse(false);
		//pathを保存する
		if(WorldQuestData.getMapTypeFromStage(this.DungeonID) == 2)
		{
			//Towerは特別仕様
			TowerMapDataManager.Instance.SetLastPathAndProgress(this.DungeonID);
		}
		else
		{
			// Map type 2 goes to the tower manager. Every other type records the dungeon, and also
			// the held map object when there is one.
			WorldMapDataManager.Instance.SetLastPathAndProgress(this.DungeonID);	
			if(m_mapObject != null)
			{
				WorldMapDataManager.Instance.SetLastPathAndProgress(m_mapObject);
			}	
		}
		
        
        GameSoundManager.Instance.playBGM(GameSoundManager._SOUND_BGM._SOUND_BGM_START_QUEST, -1, 0f, 0f, false, true);	        	
		
		// 出撃した部隊データを保存
		if( !MonsterManager.IsEmptyParty(m_currentPartyIndex) )
		{
			// Only a non-empty party is saved, so an empty slot never replaces the stored last
			// used party.
			MonsterManager.SaveLastUsedParty(m_currentPartyIndex);
		}
		
		//転送チュートリアル
		if(m_transTutorial)
		{
			// The transfer tutorial forces last used party 0. When WQPC exists, the current index
			// follows it and the indicator is redrawn from the per-group index that userData
			// converts it to.
			DataAgent.Instance.LastUsedParty = 0;
			if(WQPC != null)
			{
				m_currentPartyIndex = DataAgent.Instance.LastUsedParty;
				PartyIndicator.UpdateIndicator(userData.ConvertTotalPartyIdxToByGrp(m_currentPartyIndex), true);
			}
			
			TutorialManager.Instance.SetupTransTutorialPartyMessage();
		}
		
		if(m_isTutorial == true)
		{
			/**********************************
			//戦闘チュートリアルに移行
			***********************************/
			TutorialManager._SEQ_TUTORIAL currentStep = TutorialManager.Instance.Sequence;
			// The second single quest arrow step moves to CONNECT_WORLD_2 and sequence
			// PUZZLE_STEP_S2_1_1, and reopens the tutorial overlay with its cursors hidden. Any
			// other step moves to CONNECT_WORLD and PUZZLE_STEP_1_1. The step is passed to
			// UpdateTutorialStep as its int value.
			switch(currentStep){
			case TutorialManager._SEQ_TUTORIAL._SEQ_SHOW_TAP_ARROW_ON_SECOND_SINGLE_QUEST:
				currentStep = TutorialManager._SEQ_TUTORIAL._SEQ_CONNECT_WORLD_2;			//Step18
				TutorialManager.Instance.UpdateTutorialStep((int)currentStep, true);
				TutorialManager.Instance.Sequence = TutorialManager._SEQ_TUTORIAL._SEQ_PUZZLE_STEP_S2_1_1;//Step20
				TOM = UIManager.ShowOverlay("TutorialOverlay").GetComponent<TutorialOverlayManager>();
				TOM.HideCursors();
				break;
			default:
				currentStep = TutorialManager._SEQ_TUTORIAL._SEQ_CONNECT_WORLD;				//Step08
				TutorialManager.Instance.UpdateTutorialStep((int)currentStep, true);
				TutorialManager.Instance.Sequence = TutorialManager._SEQ_TUTORIAL._SEQ_PUZZLE_STEP_1_1;//Step10
				break;
			}

			DataAgent.Instance.IsLifeAnimation = false;
			// Both branches pass the same transition arguments, SOLO_BATTLE and the master
			// BATTLE_LOAD_WAIT_TIME as the minimum wait. Only the non-tutorial branch unlocks
			// scrolling and hides the popup.
			Dictionary<string, object> dict = new Dictionary<string, object>();
			dict.Add("transitionType", UITransitionComponent.TRANSITION_TYPE.SOLO_BATTLE);
			dict.Add("minWaitTime", masterDataManager.Instance.BATTLE_LOAD_WAIT_TIME);
			UIManager.ChangeScreen("ScreenBattle",dict, "FadeImage");
		}
		else
		{
			//ConnectSErverが失敗することは無いはずなので、戻っておく。
			setWaitResponse(false);
			DataAgent.Instance.IsLifeAnimation = false;
			// The life animation counter is zeroed along with the flag, so the map does not replay
			// a life change after the screen changes.
			DataAgent.Instance.AnimateLife = 0;
			if(WQPC != null)
			{
				WQPC.ScrollLock(false);
			}
			Dictionary<string, object> dict = new Dictionary<string, object>();
			dict.Add("transitionType", UITransitionComponent.TRANSITION_TYPE.SOLO_BATTLE);
			dict.Add("minWaitTime", masterDataManager.Instance.BATTLE_LOAD_WAIT_TIME);
			UIManager.ChangeScreen("ScreenBattle",dict, "FadeImage");
			Hide();
		}
	}
	
	/// <summary>
	/// Undoes what a failed stage connect started. Booster mana is added back to Gamemoney only
	/// when a booster was used, drop boost is on and the boost item is available. A missing
	/// BOOSTER_MANA constant skips the refund. Clearing m_usedBooster afterwards keeps a repeated
	/// error from refunding twice.
	/// </summary>
	private void StageConnectError()
	{	
		if(m_usedBooster && QuestManager.Instance.IsUseDropBoost && this.IsBoostItemAvailable() ){
			ConstantNumberTable.ConstantNumberData mana = MasterDataAssets.GetConstantNumber("BOOSTER_MANA");
			if(mana != null){
				masterDataManager.Instance.userDataInfo.Gamemoney += mana.Value;			
			}
		}
		m_usedBooster = false;
		setWaitResponse(false);
		// In the tutorial the scroll lock is left in place.
		if(WQPC != null && !m_isTutorial)
		{
			WQPC.ScrollLock(false);
		}
		DataAgent.Instance.IsLifeAnimation = false;
		DataAgent.Instance.AnimateLife = 0;
		//エラー表示は~~Connectで行っている
	}

	
	/// <summary>
	/// Registered as the socket URL failure callback before any lobby work. It releases the scroll
	/// lock (outside the tutorial) and the wait flag, then closes the lobby setting window and
	/// popups.
	/// </summary>
	private void FailGetSocketUrl()
	{
		if(WQPC != null && !m_isTutorial)
		{
			WQPC.ScrollLock(false);
		}
		setWaitResponse(false);
		MultiplayerSystem.Lobby.CloseSettingWindow();
		MultiplayerSystem.Lobby.CloseLobbyPopUps();
	}

	/// <summary>
	/// Starts a LINE-only multiplayer room. The UI block, pending response, advent boss sub-popup
	/// and multiplayer unavailability checks return silently. A disabled LINE multi system shows
	/// its own popup instead.
	/// </summary>
	public void StartLineMultiPlay()
	{
		//結構暫定
		m_isSingle = false;
		if (APIAgent.Instance.IsBlockUI())
		{
			return;
		}
		if(getWaitResponse() || IsActiveSubPopAdventBoss() )
		{
			return;
		}
		
		if( MultiplayerSystem.Instance.IsUnavailable() )
		{
			return ;
		}
		
		if(!masterDataManager.Instance.useLineMultiSystemFlg)
		{
			Singleton<FirstExecManager>.Instance.popupDisabledLineMulti();
			return;
		}

		// The quest manager gets the dungeon before the festival route returns, so that route also
		// sees it.
		QuestManager.Instance.DungeonID = DungeonID;

		//おまつり時だけしか通らないルート
		if(m_myMonsterMissionCheckStop)
		{
			m_selectMode = SELECT_PLAYMODE.MULTI;
			RequestTutoCheck();
			return ;
		}

		// The same index goes to three places, and later lobby creation reads it back through
		// GetDeckNum.
		MultiPartyIndex = m_currentPartyIndex;
		DataAgent.Instance.LastUsedParty = MultiPartyIndex;
		MultiplayerSystem.Lobby.SetDeckNum(MultiPartyIndex);

		//先にノート重要のため、呼び出しておく
		MultiplayerSystem.Instance.registerGetFailure_callback(FailGetSocketUrl);

		if(WQPC != null)
		{ 
			WQPC.ScrollLock(true);
		}

		WorldEventDifficultyInfo mWorldEventDifficultyInfo = null;
		if (m_data.ContainsKey("WorldEventDifficultyInfo"))
		{
			mWorldEventDifficultyInfo = m_data["WorldEventDifficultyInfo"] as WorldEventDifficultyInfo;
		}
		if (mWorldEventDifficultyInfo == null)
		{
			WorldEventInfo mWorldEventInfo = masterDataManager.Instance.getWorldEventInfo(DungeonID);
			if (mWorldEventInfo != null)
			{
				mWorldEventDifficultyInfo = mWorldEventInfo.GetDifficultyInfo(2);
			}
		}

		// If the stage needs life and stamina is below max, the refill popup runs with
		// ShowLineConfirm as its success callback. For example, stamina 5 of 10 opens the refill
		// popup even when the cost is 3. Otherwise a cost above stamina, such as 8 against 5,
		// shows the no-stamina error. Any other case goes straight to the LINE confirm.
		int consume = GetConsumeLife(QuestManager.Instance.DungeonID);
		if (IsLifeRequire(DungeonID) == true && masterDataManager.Instance.userDataInfo.Stamina < masterDataManager.Instance.userDataInfo.StaminaMax)
		{
			CallStaminaRefillPopup(ShowLineConfirm, false);
		}
		else if (consume > masterDataManager.Instance.userDataInfo.Stamina)
		{
			Dictionary<string, object> failDict = new Dictionary<string, object>();
			failDict.Add("Title", UIManager.LocalizeTitleKey("ERROR_NO_STAMINA", "エラー"));
			failDict.Add("Message", UIManager.LocalizeKey("ERROR_NO_STAMINA"));
			UIManager.ShowModal("ModalMessage", failDict, delegate(Dictionary<string, object> dict)
			{
				ReturnToPartySelect(dict);
				SwipeReset(dict);
			});
		}
		else
		{
			ShowLineConfirm();
		}
	}	

	/// <summary>
	/// Runs directly and as the refill popup's success callback, so it copies the current party
	/// index into DataAgent and the lobby deck again in both cases.
	/// </summary>
	private void ShowLineConfirm()
	{
		//先にノート重要のため、呼び出しておく
		MultiPartyIndex = m_currentPartyIndex;
		DataAgent.Instance.LastUsedParty = MultiPartyIndex;
		MultiplayerSystem.Lobby.SetDeckNum(MultiPartyIndex);

		string message = UIUtil.ReplaceLine(SocialManager.GetLineConnectForMultiMessage(DungeonID));
		string modalKey = "ModalLineConfirm";
		Dictionary<string,object> argD = new Dictionary<string, object>();
		argD.Add("Message", message);
		argD.Add("LineConnect", "true");

		//NOTE:ラインスタンプ画面から帰ってくるとき
		//ModalLineConfirm.OnEnableが機能せず、
		//LINEGET画面から帰ってこないのであえてここで処理
		UIManager.ShowModal(modalKey, argD, delegate(Dictionary<string, object> result) {
			// Only a "success" Response marks the room LINE-only and goes on to forced GPS. A
			// missing or different response releases the wait flag and scroll lock and resets the
			// swipe.
			if(result.ContainsKey("Response") &&
			   ((string)result["Response"] == "success"))
			{
				MultiplayerSystem.Lobby.IsLINEOnlyRoom = true;

				ConfirmForceGPS(null);

			}else{
				ReturnToPartySelect(result);
				SwipeReset(result);
			}
		});
	}

	/// <summary>
	/// Switches to forced GPS mode, and its dictionary argument is not read. A lobby is created at
	/// once only when a forced location is already held and the GPS state is GET_LOCATION_SUCCESS.
	/// Otherwise a forced fetch starts and GPSCallback resumes the flow in MODE_FORCE.
	/// </summary>
	private void ConfirmForceGPS(Dictionary<string,object> dict)
	{

		UIManager.ShowOverlay("SpinnerBottomLeft");		

		MultiplayerSystem.Instance.MultiGPSMode = MultiplayerSystem.MULTI_GPS_MODE.MODE_FORCE;
		if( MultiplayerSystem.Instance.HasForceGPSLocation && MultiplayerSystem.Instance.MultiGPSState == MultiplayerSystem.MULTI_GPS_STATE.GET_LOCATION_SUCCESS){
			MultiplayerSystem.Lobby.CreateLobby(DungeonID, MultiplayerSystem.Lobby.GetDeckNum(),CreateLobbyOK,CreateLobbyFAIL);
		}else{
			MultiplayerSystem.Instance.StartFroceGetGPS(GPSCallback);
		}	
	}
	
	public void BoosterMultiSuccess()
	{
		// Storing 1 makes the booster tip check in StartMultiPlay, which needs 0, fail from now
		// on.
		ElestPrefs.SetData("MULTI_BOOSTER_TIPS", 1);
		ElestPrefs.Save();
		Debug.Log("BoosterMultiSuccess");
		
		// Passing true skips the booster tip modal on this re-entry.
		this.StartMultiPlay(true);
	}
	
	public void BoosterMultiCancel()
	{
		// Nothing needs undoing here, because the tip modal opens before StartMultiPlay sets the
		// wait flag or locks scrolling.
		Debug.Log("BoosterMultiCancel");
	}

	/// <summary>
	/// Starts the normal multiplayer flow. After the same silent guards as the LINE path, it may
	/// show a one-time booster tip, then checks the festival route, event period, life campaign and
	/// item count. It sets the wait flag, locks scrolling and opens ModalMultiSelect with the
	/// matching GPS confirm callback.
	/// </summary>
	public void StartMultiPlay( bool boostSuccess = false )
	{
		//結構暫定
		m_isSingle = false;
		if (APIAgent.Instance.IsBlockUI())
		{
			return;
		}
		if(getWaitResponse() || IsActiveSubPopAdventBoss() )
		{
			return;
		}
		
		if( MultiplayerSystem.Instance.IsUnavailable() )
		{
			return ;
		}
		
		// The tip shows only while the boost is on, this is not a re-entry after accepting it, and
		// the stored tip flag is still 0.
		if( m_boostStatus == BoostItemStatus.BOOST_ON && !boostSuccess && ElestPrefs.GetInt("MULTI_BOOSTER_TIPS") == 0 ){
			Dictionary<string,object> message = new Dictionary<string, object>();
			message.Add("Title", string.Format(UIManager.LocalizeKey("MODAL_MESSAGE_TEXT1"),m_boosterMultiRate));
			// With a positive multi drop rate the message shows both rates (TEXT3). Otherwise it
			// shows only the booster rate (TEXT4).
			if( m_multiDropRate > 0){
				message.Add("Message",string.Format(UIManager.LocalizeKey("MODAL_MESSAGE_TEXT3"),m_boosterMultiRate,m_multiDropRate));
			}else{
				message.Add("Message",string.Format(UIManager.LocalizeKey("MODAL_MESSAGE_TEXT4"),m_boosterMultiRate));			
			}
			message.Add("NoBtnText",UIManager.LocalizeKey("MULTI_BOOST_CANCEL"));
			message.Add("YesBtnText",UIManager.LocalizeKey("NEXT_BUTTON"));
			message.Add("Layout",ModalMessage.Layout.TWO_BUTTON_TEXT);
			//入場料にかかわる内容だから、ブーストのok/Cancelはこの時間より後にする
			float disableTimer = 2.0f;
			message.Add("DisableTimer",disableTimer);
			UIManager.ShowModal("ModalMessage", message,delegate (Dictionary<string,object> dict){
				if( dict.ContainsKey("Response") ){
					string result = (string)dict["Response"];
					if(result.Equals("success"))
					{
						this.BoosterMultiSuccess();
					}else if(result.Equals("cancel")){
						this.BoosterMultiCancel();
					}
				}
			});
			return;
		}
		
		QuestManager.Instance.DungeonID = DungeonID;

		//おまつり時だけしか通らないルート
		if(m_myMonsterMissionCheckStop)
		{
			m_selectMode = SELECT_PLAYMODE.MULTI;
			RequestTutoCheck();
			return ;
		}

		if(m_isPeriodOver == true)
		{
			UIManager.LocalizeKey("ERROR_WORLD_START_CLOSE");
 
			//期間外です／ワールドマップも締め切られました
			Dictionary<string,object> errDict = new Dictionary<string, object>();
			errDict.Add("Message",UIManager.LocalizeKey("ERROR_WORLD_START_CLOSE"));
			UIManager.ShowModal("ModalMessage", errDict);	
			return ;
		}
		if (m_lifeCampaign != null &&
			m_lifeCampaign.IsValid == false)
		{
			Dictionary<string, object> errDict = new Dictionary<string, object>();
			errDict.Add("Title", UIManager.LocalizeTitleKey("ERROR_CLOSE_STAMINA_OVERWRITE", "期間外です"));
			errDict.Add("Message", UIManager.LocalizeKey("ERROR_CLOSE_STAMINA_OVERWRITE", "消費ライフサービス期間は終了致しました"));

			// An expired life campaign closes the whole popup once the message is dismissed.
			UIManager.ShowModal("ModalMessage", errDict, delegate(Dictionary<string, object> dict)
			{
				Hide();
			});
			return;
		}

		if( m_itemNumBelow == true){
			NoticeNotEnoughItem();
			return;
		}

		// The multiplayer sub-tutorial flag and the first event quest flag are copied into
		// MultiplayerSystem before the lobby flow reads them.
		MultiplayerSystem.isFinishedTutorial = DataAgent.Instance.SubTutorialFlag[DataAgent.SubStep.Multiplayer];

		MultiplayerSystem.Instance.IsFirestEventQuest = m_Multi_firstQuest;

		MultiPartyIndex = m_currentPartyIndex;
		DataAgent.Instance.LastUsedParty = MultiPartyIndex;
		MultiplayerSystem.Lobby.SetDeckNum(MultiPartyIndex);

		// From here the wait flag stays set until HideInRole, ReturnToPartySelect or a lobby or
		// GPS callback clears it.
		setWaitResponse(true);

		//先にノート重要のため、呼び出しておく
		MultiplayerSystem.Instance.registerGetFailure_callback(FailGetSocketUrl);

		if(WQPC != null)
		{ 
			WQPC.ScrollLock(true);
		}
		
		Dictionary<string,object> data = new Dictionary<string,object>();
		
		System.Action<Dictionary <string, object> > callBackField;
		bool isForceGPS = false;
		bool isForceBrother = false;
		bool isForceOpend = false;
		// When there is no event info, all three force flags stay false, so normal GPS is used and
		// ForceBrother is not sent.
		WorldEventInfo mWorldEventInfo = masterDataManager.Instance.getWorldEventInfo(DungeonID);
		if(mWorldEventInfo != null)
		{
			Debug.Log("get world event info success");
			isForceGPS = mWorldEventInfo.IsForceGPS;
			isForceBrother = mWorldEventInfo.IsForceBrother;
			isForceOpend = mWorldEventInfo.IsForceOpend;
		}
		else
		{
			Debug.Log("get world event info fail");
		}
		if( isForceGPS )
		{
			Debug.Log("force get GPS!!");
			callBackField = ConfirmForceGPS;
		}
		else 
		{
			Debug.Log("do not have to get GPS data");
			callBackField = ConfirmGPS;
		}

		data.Add("stageID",DungeonID);
		data.Add("ConfirmGPS",callBackField);
		data.Add("QuestConfirmHide",new Action(HideInRole));
		data.Add("PopupQuestConfirm",this);
        // ForceBrother is added only when true, so the modal sees it as absent rather than false.
        if(isForceBrother || isForceOpend){
            data.Add("ForceBrother",true);
        }
		if (m_data.ContainsKey("WorldEventDifficultyInfo"))
		{
			data.Add("WorldEventDifficultyInfo", (WorldEventDifficultyInfo)m_data["WorldEventDifficultyInfo"]);
		}
		// Closing the select modal releases the wait flag and scroll lock and resets the swipe.
		UIManager.ShowModal("ModalMultiSelect", data, delegate(Dictionary<string, object> dict)
		{
			ReturnToPartySelect(dict);
			SwipeReset(dict);
		} );
	}
	
	/// <summary>
	/// Given to ModalMultiSelect as QuestConfirmHide. It clears the wait flag before hiding.
	/// </summary>
	private void HideInRole()
	{
		setWaitResponse(false);
		Hide();
	}
	
	/// <summary>
	/// Normal GPS mode. A live location or a cached one is enough to create the lobby at once, and
	/// a refresh is requested when only the cache exists. With neither, GPSCallback is registered
	/// before the update request so it receives the result.
	/// </summary>
	private void ConfirmGPS(Dictionary <string, object> dict)
	{
		UIManager.ShowOverlay("SpinnerBottomLeft");		

		Debug.Log("party index =========== > " + m_currentPartyIndex);
		
		MultiplayerSystem.Instance.MultiGPSMode = MultiplayerSystem.MULTI_GPS_MODE.MODE_NORMAL;
		if( MultiplayerSystem.Instance.HasGPSLocation() || MultiplayerSystem.Instance.HasGPSCache() ){
			if( !MultiplayerSystem.Instance.HasGPSLocation() ){
				MultiplayerSystem.Instance.UpdateLocation();
			}
			MultiplayerSystem.Lobby.CreateLobby(DungeonID, MultiplayerSystem.Lobby.GetDeckNum(),CreateLobbyOK,CreateLobbyFAIL);
		}
		else
		{
			// GPS情報更新終了にコールバック途中でGPS失敗通知を受けるようにする
			MultiplayerSystem.Instance.RegisterGPSUpdateCallback(GPSCallback);
			MultiplayerSystem.Instance.UpdateLocation();// デバイス側にGPS情報更新を促す
		}
	}
	
	/// <summary>
	/// Shows the GPS failure modal. On stages with a position bonus it is only a warning, and
	/// dismissing it still creates the lobby, whose callbacks close the spinner. Otherwise the text
	/// depends on whether the device disabled location, the spinner closes here and dismissal
	/// releases the wait flag and scroll lock.
	/// </summary>
	private void ShowGPSError(bool _isPositionBonus = false)
	{
		Dictionary<string,object> dictMsg = new Dictionary<string, object>();
		//位置ボーナスありのステージの場合は警告だけの表記にするようにするように

		if(_isPositionBonus){
			dictMsg.Add("Title", UIManager.LocalizeTitleKey("GET_GPS_FAIL_CAUTION", "GPS情報の取得に失敗しました"));
			dictMsg.Add("Message", UIManager.LocalizeKey("GET_GPS_FAIL_CAUTION", "端末の設定や周りの環境などを\n整えてから再度お試しください"));
			dictMsg.Add("ConfirmText", UIManager.LocalizeKey("NEXT_BUTTON"));

			string key = "ModalMessage";
			// A configured GPS help URL switches to the browsable modal and replaces the confirm
			// text.
			if(!string.IsNullOrEmpty(masterDataManager.Instance.gpsDescSiteUrl))
			{
				key = "ModalBrowsableMessage";
				dictMsg["ConfirmText"] = UIManager.LocalizeKey("MODAL_BROWSE_OK");
				dictMsg.Add("BrowseUrl", masterDataManager.Instance.gpsDescSiteUrl);
			}
			UIManager.ShowModal(key, dictMsg, delegate(Dictionary<string, object> result) {
				MultiplayerSystem.Lobby.CreateLobby(DungeonID, MultiplayerSystem.Lobby.GetDeckNum(),CreateLobbyOK,CreateLobbyFAIL);
			});
		}else{
			string title = string.Empty;
			string message = string.Empty;
			
			if(MultiplayerSystem.Instance.MultiGPSState == MultiplayerSystem.MULTI_GPS_STATE.USER_DEVICE_DISABLE) 
			{
				title = UIManager.LocalizeKey("ERROR_GET_GPS_TITLE");
				message = UIManager.LocalizeKey("ERROR_NO_GPS_HOST");
			}
			else
			{
				title = UIManager.LocalizeTitleKey("GET_GPS_FAIL_NO_SIGNAL_ANDROID", "位置情報取得エラー");
				message = UIManager.LocalizeKey("GET_GPS_FAIL_NO_SIGNAL_ANDROID", "端末の設定→位置情報から位置情報の設定がONになっているか確認してください\nまたモバイルネットワーク又はWifiから位置情報を特定する設定にしてください");
			}

			dictMsg.Add("Title", title);
			dictMsg.Add("Message", message);
			dictMsg.Add("ConfirmText", UIManager.LocalizeKey("BATTLEMENU_BUTTON1"));

			UIManager.CloseOverlay("SpinnerBottomLeft");

			string key = "ModalMessage";
			if(!string.IsNullOrEmpty(masterDataManager.Instance.gpsDescSiteUrl))
			{
				key = "ModalBrowsableMessage";
				dictMsg["ConfirmText"] = UIManager.LocalizeKey("MODAL_BROWSE_OK");
				dictMsg.Add("BrowseUrl", masterDataManager.Instance.gpsDescSiteUrl);
			}
			UIManager.ShowModal(key, dictMsg, delegate(Dictionary<string, object> result) {
				MultiplayerSystem.Lobby.CloseLobbyPopUps();
				setWaitResponse(false);
				if(WQPC != null)
				{ 
					WQPC.ScrollLock(false);
				}
			});
		}
	}
	
	/// <summary>
	/// Resumes after a location request. Normal mode with a location creates the lobby. Forced mode
	/// with a forced location checks the stage. For example, with a position bonus but a failed GPS
	/// state, it shows the warning, which then creates the lobby. A stage with neither bonus nor
	/// forced GPS creates the lobby whatever the state. No location for the current mode ends in an
	/// error.
	/// </summary>
	private void GPSCallback()
	{
		UIManager.ShowOverlay("SpinnerBottomLeft");
		
		if (MultiplayerSystem.Instance.HasGPSLocation() == true
			&& MultiplayerSystem.Instance.MultiGPSMode == MultiplayerSystem.MULTI_GPS_MODE.MODE_NORMAL)
		{
			MultiplayerSystem.Lobby.CreateLobby(DungeonID, MultiplayerSystem.Lobby.GetDeckNum(), CreateLobbyOK, CreateLobbyFAIL);
		}
		else if (MultiplayerSystem.Instance.HasForceGPSLocation
				&& MultiplayerSystem.Instance.MultiGPSMode == MultiplayerSystem.MULTI_GPS_MODE.MODE_FORCE)
		{
			// 対象ステージにて位置ボーナを獲得できるか確認する
			WorldEventInfo eventInfo = masterDataManager.Instance.getWorldEventInfo(DungeonID);

			bool hasPositionBonus = false;
			bool isForceGPS = false;
			if (eventInfo != null)
			{
				hasPositionBonus = eventInfo.HasPositionBonus;
				isForceGPS = eventInfo.IsForceGPS;
			}
			Debug.Log("Is this stage open position bonus ?? -> " + hasPositionBonus + " , is force gps? -> " + isForceGPS);
			//位置ボーナスを開いているか、　常時gpsを開く、そのどっちかだったらGPSエラー時に止める
			if(hasPositionBonus || isForceGPS){
				Debug.Log("gps state ==== " + MultiplayerSystem.Instance.MultiGPSState);
				//位置ボーナスを開いていのであれば、そのままレイドにいって、位置ボーナス排除モーダルをだす、ただしレイドが失敗したら即ログアウト
				if(MultiplayerSystem.Instance.MultiGPSState == MultiplayerSystem.MULTI_GPS_STATE.GET_LOCATION_SUCCESS){
					MultiplayerSystem.Lobby.CreateLobby(DungeonID, MultiplayerSystem.Lobby.GetDeckNum(), CreateLobbyOK, CreateLobbyFAIL);
				}else{
					ShowGPSError(hasPositionBonus);	
				}
			}else{
				//位置ボーナスを開いていのであれば、そのままレイドにいく。成功したら、なしの表記。失敗したら普通にレイドに参加
				MultiplayerSystem.Lobby.CreateLobby(DungeonID, MultiplayerSystem.Lobby.GetDeckNum(), CreateLobbyOK, CreateLobbyFAIL);
			}

		}
		else
		{
			UIManager.CloseOverlay("SpinnerBottomLeft");
			
			MultiplayerSystem.Lobby.CloseSettingWindow();
			Dictionary<string,object> dictMsg = new Dictionary<string, object>();
			dictMsg.Add("Title", UIManager.LocalizeKey("ERROR_GET_GPS_TITLE"));
			dictMsg.Add("Message", UIManager.LocalizeKey("ERROR_NO_GPS_HOST"));
			dictMsg.Add("ConfirmText", UIManager.LocalizeKey("BATTLEMENU_BUTTON1"));	
			
			UIManager.ShowModal("ModalMessage", dictMsg, delegate(Dictionary<string, object> result) {
				MultiplayerSystem.Lobby.CloseLobbyPopUps();
				setWaitResponse(false);
				if(WQPC != null)
				{ 
					WQPC.ScrollLock(false);
				}
			});
		}
	}
	
	/// <summary>
	/// The dictionary is not read. Any modal close can use this method to release the wait flag and
	/// scroll lock.
	/// </summary>
	private void ReturnToPartySelect(Dictionary <string, object> d)
	{
		setWaitResponse(false);
		if(WQPC != null)
		{ 
			WQPC.ScrollLock(false);
		}
	}
	
	/// <summary>
	/// The overlay is closed and reopened so TOM refers to a fresh instance. The tap handler then
	/// calls CreateLobbyOK with an empty code, which it does not read.
	/// </summary>
	private void CreateLobbyTutorial(string code)
	{
		UIManager.CloseOverlay ("TutorialOverlay");
		TOM = UIManager.ShowOverlay("TutorialOverlay").GetComponent<TutorialOverlayManager>();
		
		string message = UIManager.LocalizeKey("TUTORIAL_MULTI1");
		TOM.ShowMessage(message, TutorialOverlayManager.Middle, true);
		
		// タップで進める
		TOM.OnTap = ()=> {
			UIManager.CloseOverlay ("TutorialOverlay");
			
			// NOTE: エラーはない
			CreateLobbyOK(string.Empty);
		};
	}
	
	/// <summary>
	/// Lobby created as host. It clears the GPS update callback that ConfirmGPS may have
	/// registered, closes the spinner and tutorial overlays and saves the lobby deck party when it
	/// is not empty. It then opens PopupMultiPlayerLobby with this popup as GoToGame, and closing
	/// that lobby runs ReturnToPartySelect.
	/// </summary>
	private void CreateLobbyOK(string code)
	{
		setWaitResponse(false);

		MultiplayerSystem.Lobby.CloseSettingWindow();
		MultiplayerSystem.Instance.GPSUpdateCallbackNull();
		UIManager.CloseOverlay ("SpinnerBottomLeft");
		UIManager.CloseOverlay ("TutorialOverlay");

		// 出撃した部隊データを保存
		if( !MonsterManager.IsEmptyParty(MultiplayerSystem.Lobby.GetDeckNum()) ){
			MonsterManager.SaveLastUsedParty(MultiplayerSystem.Lobby.GetDeckNum());
		}

		if(WQPC != null)
		{ 
			WQPC.ScrollLock(false);
		}

		Dictionary<string,object> lobbyDict = new Dictionary<string,object>();
		lobbyDict["selected_party"] = MultiplayerSystem.Lobby.GetDeckNum();
		lobbyDict["dungeon_id"] = DungeonID;
		lobbyDict["is_host"] = true;
		lobbyDict.Add("GoToGame",this);
		UIManager.ShowModal("PopupMultiPlayerLobby", lobbyDict, ReturnToPartySelect);
		
	}
	
	/// <summary>
	/// Cleans up like the success path, then shows the server code as the title and its message as
	/// the body. It reports a socket error and resets the game socket once the modal is dismissed.
	/// </summary>
	private void CreateLobbyFAIL(string code, string msg)
	{
		UIManager.CloseOverlay ("SpinnerBottomLeft");
		MultiplayerSystem.Lobby.CloseSettingWindow();
		MultiplayerSystem.Lobby.CloseLobbyPopUps();
		setWaitResponse(false);
		if(WQPC != null)
		{ 
			WQPC.ScrollLock(false);
		}
		
		Dictionary<string,object> dictMsg = new Dictionary<string, object>();
		dictMsg.Add("Title", code);
		dictMsg.Add("Message",msg);
		dictMsg.Add("ConfirmText", UIManager.LocalizeKey("BATTLEMENU_BUTTON1"));
		UIUtil.reportError(masterDataManager.REPORT_NET_ERROR.SOCKET_ERR,"CreateLobbyFAIL","",code,msg,null);
		UIManager.ShowModal("ModalMessage", dictMsg, delegate(Dictionary<string, object> dict)
		{
			MultiplayerSystem.Instance.ResetGameSocket();
		});
	}

    /// <summary>
    /// Locks scrolling and opens the refill popup. The success callback, the move-to-multi action
    /// and the IsMulti flag are sent only when a callback is given, otherwise the dictionary stays
    /// empty. Closing the popup only runs SwipeReset.
    /// </summary>
    private void CallStaminaRefillPopup(System.Action RefillSuccessCB = null, bool IsMulti = false)
    {
        if (WQPC != null)
        {
            WQPC.ScrollLock(true);
        }

        Dictionary<string, object> dict = new Dictionary<string, object>();
        if (RefillSuccessCB != null)
        {
            dict.Add("SuccessCB", RefillSuccessCB);
            System.Action MultiSeaction = () =>
            {
                MoveToMultiLobby();
            };
            dict.Add("MoveToMulti", MultiSeaction);
            dict.Add("IsMulti", IsMulti);
        }
        

        UIManager.ShowModal("PopupRefillStamina", dict, SwipeReset);
    }

	/// <summary>
	/// Hides this popup before opening the join popup with no arguments.
	/// </summary>
	private void MoveToMultiLobby()
    {
		Hide();
        UIManager.ShowModal("PopupMultiplayerJoin", null);
	}

	#region tutorial

	/// <summary>
	/// Starts the transfer tutorial. It hides the bottom buttons and locks scrolling, the edit
	/// button, drop item touch and the wait flag. If the world map is not loaded, or the display
	/// count changes during the half-second wait, it restores all of these and stops. Otherwise
	/// only the edit button is re-enabled, and either the island hint board (index above 0) or the
	/// first transfer tutorial opens.
	/// </summary>
	private IEnumerator StartTransSkillTutorial()
	{
		for(int i = 0; i < BottomButtonContainer.Length; i ++)
		{
			BottomButtonContainer[i].SetActive(false);
		}
		
		m_transTutorial = true;

		if(WQPC != null)
		{ 
			WQPC.ScrollLock(true);
			WQPC.EditButtonEnable(false);
		}
		if(m_widgetItem != null)
		{
			m_widgetItem.SetDropItemObjectTouchEnabled(false);
		}
		setWaitResponse(true);
		// A snapshot of the display count. A different value after the wait makes the coroutine
		// stop.
		int displayCount = m_uniqueDisplayCount;
		if(!WorldMapDataManager.Instance.IsWorldMapLoaded())
		{
		   for(int i = 0; i < BottomButtonContainer.Length; i ++)
		   {
			  BottomButtonContainer[i].SetActive(true);
		   }
		   
			m_transTutorial = false;
			if(WQPC != null)
			{ 
				WQPC.ScrollLock(false);
				WQPC.EditButtonEnable(true);
			}
			if(m_widgetItem != null)
			{
				m_widgetItem.SetDropItemObjectTouchEnabled(true);
			}
			setWaitResponse(false);
			yield break;
		}
		

		// NOTE: マスターデータのマップを維持するために情報取得の間、待機する
		yield return new WaitForSeconds(0.5f);
		setWaitResponse(false);
		if(displayCount != m_uniqueDisplayCount)
		{
		   for(int i = 0; i < BottomButtonContainer.Length; i ++)
		   {
			  BottomButtonContainer[i].SetActive(true);
		   }
		   
			m_transTutorial = false;
			if(WQPC != null)
			{ 
				WQPC.ScrollLock(false);
				WQPC.EditButtonEnable(true);
			}
			if(m_widgetItem != null)
			{
				m_widgetItem.SetDropItemObjectTouchEnabled(true);
			}
			setWaitResponse(false);
			yield break;
		}

		if(WQPC != null)
		{ 
			WQPC.EditButtonEnable(true);
		}

		int checkindex = GetIslandHintCheckIndex(DungeonID);
		if(checkindex > 0)
		{
			OpenIslandHintTipsBoard(checkindex, true);
		}
		else
		{
			OpenTransTutorialFirst();
		}
	}
	
	/// <summary>
	/// Shows an island hint once, after the same half-second wait and count check, and after the
	/// transfer tutorial party message closes. It does nothing while a merchant popup is open.
	/// </summary>
	private IEnumerator ShowIslandHint()
	{
		int displayCount = m_uniqueDisplayCount;
		if(!WorldMapDataManager.Instance.IsWorldMapLoaded())
		{
			yield break;
		}

		// NOTE: マスターデータのマップを維持するために情報取得の間、待機する
		yield return new WaitForSeconds(0.5f);

		while(TutorialManager.Instance.IsShowTransTutorialPartyMessage())
		{
			yield return new WaitForEndOfFrame();
		}

		if(displayCount != m_uniqueDisplayCount)
		{
			yield break;
		}
		if(UIManager.Internal != null)
		{
			if(UIManager.GetWindowLike("PopupMerchant") != null )
			{
				yield break;
			}
		}
		List<int> PNP = WorldMapDataManager.Instance.GetPathAndProgress(DungeonID);
		// SIX_BATTLE stages check the fixed path 36. A check path of 0 means there is no hint, and
		// a flag of 1 means it was already shown.
		if(m_stageData.Type == (int)WorldStageMasterData.STAGE_TYPE.SIX_BATTLE)
		{
			//ボーグマップはここで出す
			int BorgPath = 36;
			int CheckPath = DataAgent.Instance.ConvertPathToCheckPath(BorgPath);
			if(CheckPath != 0)
			{
				int CheckIndex = DataAgent.Instance.ConvertCheckPathToFlag( CheckPath );
				if( DataAgent.Instance.IslandHints[CheckIndex] != 1 )
				{
					OpenIslandHintTipsBoard(CheckIndex, false);
				}
			}	
		}
		else
		{
			if( PNP != null )
			{
				// PNP is read as path, then progress.
				int Path = PNP[0];
				int Prog = PNP[1];
				int CheckPath = DataAgent.Instance.ConvertPathToCheckPath(Path);
				if(CheckPath != 0)
				{
					int CheckIndex = DataAgent.Instance.ConvertCheckPathToFlag( CheckPath );
					if( DataAgent.Instance.IslandHints[CheckIndex] != 1 )
					{
						//フラグがたっていなかったら、確認のためのチェック
						//島の最後の色違いの島を表示する必要があるIDだった場合
						//且つ処理が最後の島かどうか警戒処理している

						//島のprog検索
						int CheckProgress = 0;
						// The unlock progress comes from the first island object on the check
						// path. For example, progress 3 against unlock progress 3 opens the board,
						// while 2 does not. With no island object, CheckProgress stays 0, so the
						// board opens only at progress 0.
						List<MapObject> MapObjectList = WorldMapDataManager.Instance.MapPaths[CheckPath].GetObjectList();
						foreach(MapObject MO in MapObjectList)
						{
							if(MO.GetType() == MapObject.MapObjectType.TYPE_ISLAND)
							{
									CheckProgress = MO.GetUnlockProgress();
								break;
							}
						}

						if(Prog == CheckProgress )
						{
							OpenIslandHintTipsBoard(CheckIndex, false);
						}
					}
				}//if( CheckPath != 0 )
			}//if( PNP != null )
		}//if(StageData.Type == 4)
	}
	
	#endregion
}
