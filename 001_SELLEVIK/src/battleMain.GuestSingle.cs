/*
 * Handles the guest's switch to single play after a multiplayer room ends from the room side. It
 * also holds puzzle-side multiplayer helpers: per-user report counters, the brother ability
 * cut-in, and piece condition checks and effects. guestSingleMain is a state machine driven by
 * m_seq_guest_single, and it hands control back by writing mSeq in its end states. Its payment
 * step opens modal dialogs. Their callbacks, or the GUEST_PAY_LIFE API handlers, later move
 * m_seq_guest_single on while the WAIT state idles. The brother ability methods run in order:
 * cut-in, effect, cut-in exit, then endBrotherAbilityCutin, which destroys the shared cut-in
 * object.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public partial class battleMain : MonoBehaviour
{
	#region ルーム側の行動で起動する

	/// <summary>
	/// Advances at most one state per call. Each state either moves on at once or waits for a
	/// dialog or API callback to set m_seq_guest_single. The usual path is NONE, INIT,
	/// CHECK_PAYMENT_LIFE, CHECK_PAYMENT_LIFE_WAIT, CHECK_PAYMENT_LIFE_END, then SINGLE_MODE_END.
	/// Declining, or a stage where the mode is off, goes to SINGLE_MODE_FINISH instead.
	/// </summary>
	private void guestSingleMain()
	{
		switch( m_seq_guest_single )
		{
		case _SUB_SEQ_MULTI_GUEST_SINGLE_MODE._SEQ_NONE:
			// 初期化
			m_seq_guest_single = _SUB_SEQ_MULTI_GUEST_SINGLE_MODE._SEQ_SINGLE_MODE_INIT;
			break;
		case _SUB_SEQ_MULTI_GUEST_SINGLE_MODE._SEQ_SINGLE_MODE_INIT:
			// The chat room is left only while a room id is still set. INIT can be reached again
			// from guestPayLifefailure, so this step may run more than once.
			if(String.IsNullOrEmpty(Singleton<ChatManager>.Instance.MultiRoomId) == false)
			{
				Singleton<ChatManager>.Instance.LeaveMultiRoom(null);
			}
			// Hides both chat bubble toggles and the chat button and clears the bubble flag, since
			// single play has no room chat.
			chatBubbleOffButton.SetActive(false);
			chatBubbleOnButton.SetActive(false);
			multiChatBubblesEnabled = false;
			chatButtonOnObject.SetActive(false);
			Singleton<ChatManager>.Instance.CloseOverlayChat();

			m_seq_guest_single = _SUB_SEQ_MULTI_GUEST_SINGLE_MODE._SEQ_CHECK_PAYMENT_LIFE;
			break;
		case _SUB_SEQ_MULTI_GUEST_SINGLE_MODE._SEQ_CHECK_PAYMENT_LIFE: // ゲストシングルモード時、ステージによっては継続できない場合がある。判定 ＆ そのダイアログ
			// 次のシーケンスで使用を管理
			checkGuestCointinueGame();

			// The state is written after checkGuestCointinueGame returns, and every path of that
			// call ends by opening a modal. A dialog callback must therefore run after this line
			// for the state it sets to stay.
			m_seq_guest_single = _SUB_SEQ_MULTI_GUEST_SINGLE_MODE._SEQ_CHECK_PAYMENT_LIFE_WAIT;
			break;
		// Stays here until one of the dialog or API callbacks in this region sets
		// m_seq_guest_single.
		case _SUB_SEQ_MULTI_GUEST_SINGLE_MODE._SEQ_CHECK_PAYMENT_LIFE_WAIT:
			// 継続成功ダイアログの確定を待ち
			break;
		case _SUB_SEQ_MULTI_GUEST_SINGLE_MODE._SEQ_CHECK_PAYMENT_LIFE_END:
			// ゲストシングルを継続する（本処理を待たずしての処理）
			m_seq_guest_single = _SUB_SEQ_MULTI_GUEST_SINGLE_MODE._SEQ_SINGLE_MODE_END;
			break;
		case _SUB_SEQ_MULTI_GUEST_SINGLE_MODE._SEQ_SINGLE_MODE_FINISH:
			// m_seq_guest_single stays at FINISH, so this same mSeq write repeats on every later
			// call.
			mSeq = _SEQ_PUZZLE._SEQ_PUZZLE_MULTI_ROOM_OUT_END;
			break;
		case _SUB_SEQ_MULTI_GUEST_SINGLE_MODE._SEQ_GOTO_SIGNLE_MODE:
			break;
		case _SUB_SEQ_MULTI_GUEST_SINGLE_MODE._SEQ_SINGLE_MODE_END:
			// ライフ支払フラグ
			battleMultiData.multiGuestCostPayment = true;
			changeEnableMenuButton( true );//メニュー画面有効化
			if( autoSaveController.interruptionLoad )//自動保存データあり
			{
				checkLoadSequence();
			}else if( checkPlayerUnitDead(ref battlePlayer ) )//HPチェック
			{
				//ゲームオーバー画面へ
				mSeq = _SEQ_PUZZLE._SEQ_PUZZLE_GAMEOVER_CHECK;
			}
			else
			{
				// マップデータ更新フラグをOFF
				MultiplayerSystem.Instance.ResetReportUserInfo();
				//盤面選択の初期化へ
				mSeq = _SEQ_PUZZLE._SEQ_PUZZLE_SELECT_INIT;
			}
			break;
		}
	}

	/// <summary>
	/// When guest single mode is enabled, the stage checks follow and end in a continue or payment
	/// dialog. When it is disabled, a notice is shown and the flow finishes.
	/// </summary>
	private void checkGuestCointinueGame()
	{
		//ゲストシングルモードが有効かどうかを判定
		if( MultiplayerSystem.Instance.EnableGuestSingleMode )
		{
			// ステージ種別が継続可能かどうか判定
			checkStageType();
		}
		else
		{
			DisableGuestSingleMode();
		}
	}

	private void DisableGuestSingleMode()
	{
		Dictionary<string, object> data = new Dictionary<string, object>();
		data.Add("Title", UIManager.LocalizeTitleKey("DISABLE_GUEST_SINGLE_MODE", "[クエスト続行できません]"));
		data.Add("Message", UIManager.LocalizeKey("DISABLE_GUEST_SINGLE_MODE", "[このステージではゲストシングルができません]"));
		// After the notice is dismissed, the local quest save is deleted. FINISH is then set, so
		// guestSingleMain moves mSeq to the room-out end.
		UIManager.ShowModal("ModalMessage", data, res => {

			LocalQuestMgr.DeleteSaveFile();
			m_seq_guest_single = _SUB_SEQ_MULTI_GUEST_SINGLE_MODE._SEQ_SINGLE_MODE_FINISH;

		});
	}

	/// <summary>
	/// Reads the stage type from master data for the selected dungeon. Only the no-save main quest
	/// type goes straight to the continue notice. Every other type, listed or default, takes the
	/// same checkLifeSaleData path.
	/// </summary>
	private void checkStageType()
	{
		//ステージ種別チェック
		int stageID = GameManager.instance.SelectDungeonId;
		WorldStageMasterData stageData = masterDataManager.Instance.getWorldStageMasterData(stageID);
		switch(stageData.Type)
		{
		case WorldStageTable.WORLD_STAGE_TYPE.WORLD_STAGE_TYPE_MAIN_QUEST:	//メインクエスト
		case WorldStageTable.WORLD_STAGE_TYPE.WORLD_STAGE_TYPE_GIRL_QUEST:	//姫クエスト
		case WorldStageTable.WORLD_STAGE_TYPE.WORLD_STAGE_TYPE_GACHA:		//ガチャクエスト
		case WorldStageTable.WORLD_STAGE_TYPE.WORLD_STAGE_TYPE_POINT_QUEST:	//ポイントクエスト
		case WorldStageTable.WORLD_STAGE_TYPE.WORLD_STAGE_TYPE_EVENT_QUEST:	//イベントクエスト
			checkLifeSaleData( stageID );//ライフ有効期限チェック
			break;
		case WorldStageTable.WORLD_STAGE_TYPE.WORLD_STAGE_TYPE_MAIN_QUEST_NO_SAVE:	//メインクエスト（セーブ不可）
			continueQuest();
			break;
		default:
			checkLifeSaleData( stageID );//ライフ有効期限チェック
			break;
		}
	}

	/// <summary>
	/// Shows the continue notice. Closing it sets CHECK_PAYMENT_LIFE_END directly, with no life
	/// payment or API call.
	/// </summary>
	private void continueQuest()
	{
		Dictionary<string, object> data = new Dictionary<string, object>();
		data.Add("Title", UIManager.LocalizeTitleKey("GUEST_SIGNLE_CHECK_BORG", "[クエストを続行します！]"));
		string message = UIManager.LocalizeKey("GUEST_SIGNLE_CHECK_BORG", "[オーナーとの通信が切れました\nクエストを続行します]");
		data.Add("Message", message);
		UIWindow window = (UIWindow)UIManager.ShowModal("ModalMessage", data, res => {

			m_seq_guest_single = _SUB_SEQ_MULTI_GUEST_SINGLE_MODE._SEQ_CHECK_PAYMENT_LIFE_END;

		});

		// Outside touches do not close the modal, so it closes through its own button and the
		// callback that advances the state.
		window.CloseOnOutsideTouch = false;
	}

	private void checkLifeSaleData( int _stageID )
	{
		// When NeedSomeoneGuestSingle is false, no life handling is done and the quest continues
		// through the notice.
		if(!MultiplayerSystem.Instance.NeedSomeoneGuestSingle ) //グエスト所有者がライフを持っているか
		{
			continueQuest();
			return;
		}

		WorldStageLifeInfo.Stage.StageLifeInfo lifeinfo = null;
		// lifeinfo was just set to null, so this condition is false and control passes to
		// LifeInfoGetSuccess.
		if( lifeinfo != null && lifeinfo.IsValid )
		{
			checkSignleModeLife( _stageID, lifeinfo );

		}else
		{
			LifeInfoGetSuccess();
		}
	}

	private void LifeInfoGetSuccess()
	{
		// Rereads the selected dungeon id instead of using the caller's stage id.
		int stageID = GameManager.instance.SelectDungeonId;
		WorldStageLifeInfo.Stage.StageLifeInfo lifeinfo = null;
		// lifeinfo is null here too, so the one-argument call below runs and the overload's
		// _lifeInfo defaults to null.
		if( lifeinfo != null && lifeinfo.IsValid )
		{
			checkSignleModeLife( stageID, lifeinfo );

		}else
		{
			checkSignleModeLife( stageID );
		}
	}

	private void LifeInfoGetFail()
	{
		// A failed lookup takes the same path as a successful one, so the confirm dialog opens
		// either way.
		LifeInfoGetSuccess();
	}

	/// <summary>
	/// Opens the confirm modal with the stage id and whether the player unit is dead. A "success"
	/// response runs checkGuestLife, which may first ask for a refill or a ticket, and then sends
	/// GUEST_PAY_LIFE. Any other response, or a missing key, deletes the local save and finishes.
	/// </summary>
	private void checkSignleModeLife( int _stageID, WorldStageLifeInfo.Stage.StageLifeInfo _lifeInfo = null )
	{
		Dictionary<string, object> data = new Dictionary<string, object>();
		data.Add("stageId", _stageID);
		data.Add("unitDead", checkPlayerUnitDead(ref battlePlayer));

		UIWindow win = (UIWindow)UIManager.ShowModal("ModalMultiContinueSingleConfirm", data, res => { // ゲストシングルモードに突入するために「受付処理」行う必要がある

			// ContainsKey is tested first, so a result without "Response" falls to the decline
			// branch instead of throwing on the lookup.
			if( res.ContainsKey("Response") == true &&
				((string)res["Response"]).Equals("success") == true )
			{
				checkGuestLife(delegate(){

					APIAccessParameter param = new APIAccessParameter();
					List<int> campi = new List<int>();

					// When the dialog returns campaignlifeConsumption, that value overrides the
					// needed life and campaign id 52 is listed. Otherwise the override is set to
					// -1 and the list stays empty.
					if(res.ContainsKey("campaignlifeConsumption") == true )
					{
						param.m_nWorldOverrideNeedLife = (int)res["campaignlifeConsumption"];
						campi.Add( 52 );
					}else{
						param.m_nWorldOverrideNeedLife = -1;
					}

					// The parameter dictionary is created on demand, and useCampaignList is added
					// only when a campaign was listed. A call without the override therefore sends
					// no list.
					if( campi.Count > 0 )
					{
						if( param.m_parameterDictionary == null){ param.m_parameterDictionary = new Dictionary<string, object>(); }
						param.m_parameterDictionary.Add("useCampaignList", campi);
					}

					// The result handlers are passed as strings matching the two methods below, so
					// renaming either method means changing its string here as well.
					APIAgent.Instance.Access( APIAccessId.ID.GUEST_PAY_LIFE, this, "guestPayLifeSuccess", "guestPayLifefailure", param, false );

				});

			}else
			{
				LocalQuestMgr.DeleteSaveFile();
				m_seq_guest_single = _SUB_SEQ_MULTI_GUEST_SINGLE_MODE._SEQ_SINGLE_MODE_FINISH;
			}

		});

		win.CloseOnOutsideTouch = false;
	}

	private void guestPayLifeSuccess()
	{
		// Payment went through, so the next guestSingleMain call moves on to SINGLE_MODE_END.
		m_seq_guest_single = _SUB_SEQ_MULTI_GUEST_SINGLE_MODE._SEQ_CHECK_PAYMENT_LIFE_END;
	}

	private void guestPayLifefailure()
	{
		// Returning to INIT reruns the chat teardown and the whole check. This method is also
		// passed as the refill popup's cancel callback.
		m_seq_guest_single = _SUB_SEQ_MULTI_GUEST_SINGLE_MODE._SEQ_SINGLE_MODE_INIT;
	}

	/// <summary>
	/// Runs _nextSeq, which sends the payment, once life or a ticket allows it. For the listed
	/// types and the default, a stage needing life with Life below MaxLife opens the refill popup
	/// with _nextSeq as its success callback; otherwise _nextSeq runs at once. For example, Life 3
	/// of 10 opens the popup, while 10 of 10 continues directly.
	/// </summary>
	private void checkGuestLife( System.Action _nextSeq )
	{
		int stageID = GameManager.instance.SelectDungeonId;
		WorldStageMasterData stageData = masterDataManager.Instance.getWorldStageMasterData(stageID);
		switch(stageData.Type)
		{
		case WorldStageTable.WORLD_STAGE_TYPE.WORLD_STAGE_TYPE_MAIN_QUEST:	//メインクエスト
		case WorldStageTable.WORLD_STAGE_TYPE.WORLD_STAGE_TYPE_GIRL_QUEST:	//姫クエスト
		case WorldStageTable.WORLD_STAGE_TYPE.WORLD_STAGE_TYPE_GACHA:		//ガチャクエスト
		case WorldStageTable.WORLD_STAGE_TYPE.WORLD_STAGE_TYPE_POINT_QUEST:	//ポイントクエスト
		case WorldStageTable.WORLD_STAGE_TYPE.WORLD_STAGE_TYPE_EVENT_QUEST:	//イベントクエスト
			if( DataAgent.Instance.IsLifeRequire(stageID, true) &&
				DataAgent.Instance.Life < DataAgent.Instance.MaxLife )
			{
				CallStaminaRefillPopupForGuest( _nextSeq );
			}else{
				
				_nextSeq();
			}
			break;
		
		case WorldStageTable.WORLD_STAGE_TYPE.WORLD_STAGE_TYPE_MAIN_QUEST_NO_SAVE:	//メインクエスト（セーブ不可）
			Dictionary<string, object> diamondPopupDictionary = new Dictionary<string, object>()
			{
				{"StageId", stageID},
				{"SuccessCallback", _nextSeq}
			};
			
			// The no-save main quest type always goes through the ticket confirm, which receives
			// only the stage id and the success callback.
			UIManager.ShowModal("PopupUseTicketConfirm", diamondPopupDictionary);
			break;
		
		default:
			if( DataAgent.Instance.IsLifeRequire(stageID, true) &&
				DataAgent.Instance.Life < DataAgent.Instance.MaxLife )
			{
				CallStaminaRefillPopupForGuest( _nextSeq );
			}else{
				
				_nextSeq();
			}
			break; 
		}
	}

	/// <summary>
	/// Opens the refill popup in guest-single form, with IsMulti false, IsGuestSingle true and no
	/// MoveToMulti target. Success runs the payment continuation, cancel runs guestPayLifefailure,
	/// and outside touches cannot dismiss it.
	/// </summary>
	private void CallStaminaRefillPopupForGuest( System.Action _suucessCallBack )
	{
		Dictionary<string, object> staminaPopupDictionary = new Dictionary<string, object>()
		{
			{"SuccessCB", _suucessCallBack},
			{"CancelCB", (System.Action)guestPayLifefailure},
			{"MoveToMulti", null},
			{"IsMulti", false},
			{"IsGuestSingle", true}
		};

		UIWindow win = (UIWindow)UIManager.ShowModal("PopupRefillStamina", staminaPopupDictionary);
		win.CloseOnOutsideTouch = false;
	}

	#endregion

	#region パズル側の行動で起動される

	/// <summary>
	/// Returns false outside multi mode. In multi mode it returns true even when nothing happens.
	/// Offline mode and the host play the OK sound and open the menu, while an online guest gets no
	/// sound and no sequence change.
	/// </summary>
	private bool menuButtonEventMulti()
	{
		if( !isMultiMode() ){ return false; }

		if( battleMultiData.multiOffLineMode ){
			GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_OK, false, false, 3 );
			mSeq = _SEQ_PUZZLE._SEQ_PUZZLE_MENU_INIT;
		}else if( battleMultiData.multiHost ){
			// メニュー画面へ
			GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_OK, false, false, 3 );
			mSeq = _SEQ_PUZZLE._SEQ_PUZZLE_MENU_INIT;
		}

		return true;
	}

	/// <summary>
	/// Each log counter is kept per user in ReportUserDict, keyed by the id whose turn it is. A
	/// call outside GAME_MODE_MULTI, with no dictionary, or for an id not in it changes nothing,
	/// and the same guards apply to the counters below.
	/// </summary>
	private void setMultiLogTurnCount()
	{
		if( GameManager.instance.GameMode != GameManager.GAME_MODE.GAME_MODE_MULTI ){ return; }
		if( MultiplayerSystem.Instance.ReportUserDict == null ){ return; }
		if( MultiplayerSystem.Instance.ReportUserDict.ContainsKey( battleMultiData.multiTurnUserId ) )
		{
			// 経過ターン数
			MultiplayerSystem.Instance.ReportUserDict[battleMultiData.multiTurnUserId].GrossOperateTurn += 1;
		}
	}

	/// <summary>
	/// Adds one piece operation for the user whose turn it is.
	/// </summary>
	private void setMultiLogSelectPieceCount()
	{
		if( GameManager.instance.GameMode != GameManager.GAME_MODE.GAME_MODE_MULTI ){ return; }
		if( MultiplayerSystem.Instance.ReportUserDict == null ){ return; }
		if( MultiplayerSystem.Instance.ReportUserDict.ContainsKey( battleMultiData.multiTurnUserId ) )
		{
			// ピース操作回数
			MultiplayerSystem.Instance.ReportUserDict[battleMultiData.multiTurnUserId].GrossOperatePieceNum += 1;
		}
	}

	private void setMultiLogNoOperateTurnCount()
	{
		if( GameManager.instance.GameMode != GameManager.GAME_MODE.GAME_MODE_MULTI ){ return; }
		// A turn counts as having no action only while multiPieceNoOperate is set.
		if( multiPieceNoOperate == false ){ return; }
		if( MultiplayerSystem.Instance.ReportUserDict == null ){ return; }
		if( MultiplayerSystem.Instance.ReportUserDict.ContainsKey( battleMultiData.multiTurnUserId ) )
		{
			// アクションしなかった回数
			MultiplayerSystem.Instance.ReportUserDict[battleMultiData.multiTurnUserId].NoOperateTurn += 1;
		}
	}
	
	private void setMultiLogDeletePieceCount( gb2Puzzle._PZL_TYPE _type, gb2Puzzle._PIECE_CONDITION _condition )
	{
		if( GameManager.instance.GameMode != GameManager.GAME_MODE.GAME_MODE_MULTI ){ return; }
		if( MultiplayerSystem.Instance.ReportUserDict == null ){ return; }
		// Only poison and brainwashing conditions are counted, each in its own counter; any other
		// condition changes nothing.
		if( MultiplayerSystem.Instance.ReportUserDict.ContainsKey( battleMultiData.multiTurnUserId ) )
		{
			// 消したピースが毒ピースである場合
			if( _condition == gb2Puzzle._PIECE_CONDITION._PIECE_CONDITION_POISON ){
				MultiplayerSystem.Instance.ReportUserDict[battleMultiData.multiTurnUserId].PoisonDeleteNum += 1;
			}
			// 消したピースが混乱ピースである場合
			else if( _condition == gb2Puzzle._PIECE_CONDITION._PIECE_CONDITION_BRAINWASHING ){
				MultiplayerSystem.Instance.ReportUserDict[battleMultiData.multiTurnUserId].ConfusionDeleteNum += 1;
			}
		}
	}
	
	/// <summary>
	/// Adds _damage to this user's core damage, keyed by the piece type cast to int, for enemy core
	/// types only. The first hit on a type creates its entry. For example, hits of 120 then 80 on
	/// the same core type leave 200.
	/// </summary>
	private void setMultiLogCoreDamageCount( gb2Puzzle._PZL_TYPE _type, int _damage )
	{
		if( GameManager.instance.GameMode != GameManager.GAME_MODE.GAME_MODE_MULTI ){ return; }
		
		// コアを削る
		if( checkEnemyCore( _type, true ) )
		{
			if( MultiplayerSystem.Instance.ReportUserDict == null ){ return; }
			if( MultiplayerSystem.Instance.ReportUserDict.ContainsKey( battleMultiData.multiTurnUserId ) ){
				
				if( MultiplayerSystem.Instance.ReportUserDict[battleMultiData.multiTurnUserId].CoreDamage.ContainsKey( (int)_type ) )
				{
					MultiplayerSystem.Instance.ReportUserDict[battleMultiData.multiTurnUserId].CoreDamage[(int)_type] += _damage;
				}else{
					MultiplayerSystem.Instance.ReportUserDict[battleMultiData.multiTurnUserId].CoreDamage.Add( (int)_type, _damage );
				}
			}
		}
	}

	#endregion

	#region マルチ対戦　ソース


	/**
	兄弟能力発動の判定
	*/
	private bool checkBrotherAbilityCutin(){
		// True only with a positive BrotherAbility and a live cut-in object.
		// endBrotherAbilityCutin nulls the object, so this returns false after the cut-in has
		// ended.
		if( masterDataManager.Instance.battleData.battleInfo.BrotherAbility <= 0 ){ return false; }
		if( brotherAbilityCutinObject == null ){ return false; }

		return true;
	}

	/**
	兄弟能力１CutIN設定
	*/
	private void setBrotherAbilityCutin(){
		// The four slots are found by child name. unitData index i is used directly as the slot
		// index into this four-entry array.
		GameObject[] cutInList = new GameObject[4];
		cutInList[0] = brotherAbilityCutinObject.transform.FindChild("CutIn1").gameObject;
		cutInList[1] = brotherAbilityCutinObject.transform.FindChild("CutIn2").gameObject;
		cutInList[2] = brotherAbilityCutinObject.transform.FindChild("CutIn3").gameObject;
		cutInList[3] = brotherAbilityCutinObject.transform.FindChild("CutIn4").gameObject;
		GameObject abilityObject1 = brotherAbilityCutinObject.transform.FindChild("Ability1").gameObject;
		GameObject abilityObject2 = brotherAbilityCutinObject.transform.FindChild("Ability2").gameObject;

		// いったんオフにする
		for( int i=0; i<cutInList.Length; i++ ){
			cutInList[i].SetActive(false);
		}
		abilityObject1.SetActive(false);
		abilityObject2.SetActive(false);

		// CutInモンスターを設定
		for( int i=0; i<BattlePlayer.unitData.Length; i++ ){
			// Units whose brother value is zero or below get no slot, and that slot stays hidden.
			if( BattlePlayer.unitData[i].brother <= 0 ){ continue; }

			GameObject monsterObject = cutInList[i].transform.FindChild("Monster").gameObject;
			GameObject texture = monsterObject.transform.FindChild("Texture").gameObject;
			MonsterManager.SetMonsterTexture( BattlePlayer.unitData[i].textureMonsterId,
											  texture.GetComponent<UITexture>(),
											  null,
											  isThumb:true);

			// 色ごとの縁も設定
			if( brotherAbilityCutinObject.GetComponent<BrotherAbilityCutIn>() != null )
			{
				brotherAbilityCutinObject.GetComponent<BrotherAbilityCutIn>().SetColor( i, BattlePlayer.unitData[i].attribute );
			}

			cutInList[i].SetActive(true);
		}

		// 適した能力表示
		if( masterDataManager.Instance.battleData.battleInfo.BrotherAbilityIdList.Length == 1 ){
			int id = masterDataManager.Instance.battleData.battleInfo.BrotherAbilityIdList[0];
			AbilityTable.AbilityData ability = MasterDataAssets.GetAbilityRecord( id );

			GameObject wrap = abilityObject1.transform.FindChild("AbilityWrap").gameObject;
			GameObject icon = wrap.transform.FindChild("AbillityIcon").gameObject;
			GameObject text = wrap.transform.FindChild("Text").gameObject;

			MonsterManager.SetAbilityIconTexture(id, icon.GetComponent<UITexture>());
			text.GetComponent<UILabel>().text = ability.Name;
			abilityObject1.SetActive(true);

		}else if( masterDataManager.Instance.battleData.battleInfo.BrotherAbilityIdList.Length == 2 ){
			int id1 = masterDataManager.Instance.battleData.battleInfo.BrotherAbilityIdList[0];
			AbilityTable.AbilityData ability1 = MasterDataAssets.GetAbilityRecord( id1 );

			GameObject wrap1 = abilityObject2.transform.FindChild("AbilityWrap1").gameObject;
			GameObject icon1 = wrap1.transform.FindChild("AbillityIcon").gameObject;
			GameObject text1 = wrap1.transform.FindChild("Text").gameObject;

			MonsterManager.SetAbilityIconTexture(id1, icon1.GetComponent<UITexture>());
			text1.GetComponent<UILabel>().text = ability1.Name;

			int id2 = masterDataManager.Instance.battleData.battleInfo.BrotherAbilityIdList[1];
			AbilityTable.AbilityData ability2 = MasterDataAssets.GetAbilityRecord( id2 );

			GameObject wrap2 = abilityObject2.transform.FindChild("AbilityWrap2").gameObject;
			GameObject icon2 = wrap2.transform.FindChild("AbillityIcon").gameObject;
			GameObject text2 = wrap2.transform.FindChild("Text").gameObject;

			MonsterManager.SetAbilityIconTexture(id2, icon2.GetComponent<UITexture>());
			text2.GetComponent<UILabel>().text = ability2.Name;

			abilityObject2.SetActive(true);
		}

		// 開始アニメーションを再生
		brotherAbilityCutinObject.SetActive(true);
		// Stopping first resets the animation, so the start clip plays from its beginning.
		brotherAbilityCutinObject.GetComponent<Animation>().Stop();
		brotherAbilityCutinObject.GetComponent<Animation>().Play("BrotherAbility_CutIn_Start");

		// サウンド
		GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_BROTHER_ABILITY_CUTIN, false, false, 3 );
	}

	/**
	兄弟能力２S発動エフェクト出す
	*/
	private void setBrotherAbilityEffect(){
		for( int i=0; i<BattlePlayer.unitData.Length; i++ ){
			// Places the power-up effect at each unit's thumbnail world position.
			// endBrotherAbilityCutin clears these effects.
			BattlePlayer.unitData[i].skillData.setStageGimmickPowerUpEffect( BattlePlayer.unitData[i].getWorldPosThumTex().x,
																			 BattlePlayer.unitData[i].getWorldPosThumTex().y );
		}

		// サウンド
		GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_SKILL_STATUSUP, false, false, 3 );
	}

	/**
	兄弟能力３E CutIN退場
	*/
	private void setBrotherAbilityCutinEnd(){
		// Plays the exit clip only. Removing the object is left to endBrotherAbilityCutin.
		brotherAbilityCutinObject.GetComponent<Animation>().Stop();
		brotherAbilityCutinObject.GetComponent<Animation>().Play("BrotherAbility_CutIn_End");
	}

	/**
	兄弟能力３E CutIN退場時に呼ばれて、兄弟能力の状態を終える
	*/
	private void endBrotherAbilityCutin(){
		// カットイン削除
		if( brotherAbilityCutinObject != null )
		{
			// Every slot texture and ability icon is cleared before Destroy. The icons cleared
			// follow the same one-or-two list length that setBrotherAbilityCutin used.
			brotherAbilityCutinObject.SetActive(false);

			GameObject[] cutInList = new GameObject[4];
			cutInList[0] = brotherAbilityCutinObject.transform.FindChild("CutIn1").gameObject;
			cutInList[1] = brotherAbilityCutinObject.transform.FindChild("CutIn2").gameObject;
			cutInList[2] = brotherAbilityCutinObject.transform.FindChild("CutIn3").gameObject;
			cutInList[3] = brotherAbilityCutinObject.transform.FindChild("CutIn4").gameObject;

			for( int i=0; i<cutInList.Length; i++ )
			{
				GameObject monsterObject = cutInList[i].transform.FindChild("Monster").gameObject;
				GameObject texture = monsterObject.transform.FindChild("Texture").gameObject;
				texture.GetComponent<UITexture>().mainTexture = null;
				texture.GetComponent<UITexture>().material    = null;
			}

			GameObject abilityObject1 = brotherAbilityCutinObject.transform.FindChild("Ability1").gameObject;
			GameObject abilityObject2 = brotherAbilityCutinObject.transform.FindChild("Ability2").gameObject;

			if( masterDataManager.Instance.battleData.battleInfo.BrotherAbilityIdList.Length == 1 )
			{
				GameObject wrap = abilityObject1.transform.FindChild("AbilityWrap").gameObject;
				GameObject icon = wrap.transform.FindChild("AbillityIcon").gameObject;

				icon.GetComponent<UITexture>().mainTexture = null;
				icon.GetComponent<UITexture>().material    = null;

			}else if( masterDataManager.Instance.battleData.battleInfo.BrotherAbilityIdList.Length == 2 ){
				GameObject wrap1 = abilityObject2.transform.FindChild("AbilityWrap1").gameObject;
				GameObject icon1 = wrap1.transform.FindChild("AbillityIcon").gameObject;

				icon1.GetComponent<UITexture>().mainTexture = null;
				icon1.GetComponent<UITexture>().material    = null;

				GameObject wrap2 = abilityObject2.transform.FindChild("AbilityWrap2").gameObject;
				GameObject icon2 = wrap2.transform.FindChild("AbillityIcon").gameObject;

				icon2.GetComponent<UITexture>().mainTexture = null;
				icon2.GetComponent<UITexture>().material    = null;
			}


			GameObject.Destroy (brotherAbilityCutinObject);
			// Nulling the field after Destroy makes checkBrotherAbilityCutin return false and lets
			// this method run again without touching the destroyed object.
			brotherAbilityCutinObject = null;
		}

		// 効果演出削除
		for( int i=0; i<BattlePlayer.unitData.Length; i++ ){
			BattlePlayer.unitData[i].skillData.clearStageGimmickPowerUpEffect();
		}
	}

	/**
	兄弟能力のアイコンを表示する
	*/
	private void setBrotherAbilityInfo( bool _setEffect ){
		// With an active ability, shows the icon and hides the auto button. When _setEffect is
		// true, a particle is also spawned at the info object's position.
		if( masterDataManager.Instance.battleData.battleInfo.BrotherAbility <= 0 ){ return; }
		brotherAbilityInfoObject.transform.FindChild("Icon").gameObject.SetActive(true);

		autoButtonObject.SetActive( false );

		if( _setEffect )
		{
			loadEffectDataParticle( brotherAbilityEffectPrefab,
									brotherAbilityInfoObject.transform.position.x,
									brotherAbilityInfoObject.transform.position.y, 2f, false );
		}
	}

	/**
	指定Indexのピースが壊れた床かどうか
	*/
	private bool checkBrokenSpace( int _index ){
		// An index of -1 means no piece, and it returns false in each of these checks.
		if( _index == -1 ){ return false; }
		if( pzl[_index].type == gb2Puzzle._PZL_TYPE._PZL_TYPE_SP_BROKEN ){ return true; }

		return false;
	}

	/**
	指定Indexのピースが消せなくなる効果が発動しているか
	*/
	private bool checkNotDeletePieceCondition( int _index ){
		if( _index == -1 ){ return false; }
		// Only FREEZE blocks deleting a piece.
		if( pzl[_index].conditionType == gb2Puzzle._PIECE_CONDITION._PIECE_CONDITION_FREEZE ){ return true; }

		return false;
	}

	/**
	指定Indexのピースにターゲット指定できなくなる効果が発動しているか
	*/
	private bool checkNotTargetPieceCondition( int _index ){
		if( _index == -1 ){ return false; }
		// Uses the same FREEZE test as checkNotDeletePieceCondition, so a frozen piece can be
		// neither deleted nor targeted.
		if( pzl[_index].conditionType == gb2Puzzle._PIECE_CONDITION._PIECE_CONDITION_FREEZE ){ return true; }

		return false;
	}

	/**
	指定Indexのピースが入れ替えできないピースであるか
	*/
	private bool checkUmMovablePieceCondition( int _index, bool _abilityParalysPieceMove ){
		if( _index == -1 ){ return false; }
		// PARALYSIS blocks a swap unless _abilityParalysPieceMove is true, while FREEZE always
		// blocks it. For example, with the flag true a paralysed piece can move but a frozen one
		// cannot.
		if( _abilityParalysPieceMove == false && pzl[_index].conditionType == gb2Puzzle._PIECE_CONDITION._PIECE_CONDITION_PARALYSIS ){ return true; }
		if( pzl[_index].conditionType == gb2Puzzle._PIECE_CONDITION._PIECE_CONDITION_FREEZE ){ return true; }

		return false;
	}

	/**
	指定Indexのピースが消せるタイプか(ピース同士)
	*/
	private bool checkDeleteType( int _index1, int _index2 ){
		if( _index1 == -1 ){ return false; }
		if( _index2 == -1 ){ return false; }
		// The exclusions run before the type comparison. Two broken spaces or two cores of the
		// same type therefore never match, and neither do frozen pieces.
		if( checkBrokenSpace(_index1) || checkBrokenSpace(_index2) ){ return false; }
		if( checkEnemyCore(pzl[_index1].type, true) || checkEnemyCore(pzl[_index2].type, true) ){ return false; }
		if( checkNotDeletePieceCondition(_index1) || checkNotDeletePieceCondition(_index2) ){ return false; }
		if( pzl[_index1].type != pzl[_index2].type ){ return false; }

		return true;
	}

	/**
	指定Indexのピースが消せるタイプか(ピース周囲)
	*/
	private bool checkDeletePuzzleAdjacentType( int _index ){
		if( _index == -1 ){ return false; }
		// Returns true only when the piece at the index is an enemy core.
		if( checkEnemyCore(pzl[_index].type, true) ){ return true; }

		return false;
	}

	/**
	指定コンディションのピースにコンディションを付加
	*/
	private void setPieceCondition( int _piece, gb2Puzzle._PIECE_CONDITION _condition, int _point, int _turn ){
		// Any old effect is destroyed first, so a piece holds at most one condition effect. If no
		// prefab matches, the method returns before writing conditionType, point or turn, and the
		// piece keeps its old values without an effect.
		if( _piece == -1 ){ return; }

		// すでにコンディション付与しているか
		if( pzl[_piece].conditionEffectObj != null )
		{
			GameObject.Destroy( pzl[_piece].conditionEffectObj );
			pzl[_piece].conditionEffectObj = null;
		}

		GameObject obj = getConditionEffectObject (_condition, _turn);
		if (obj == null)
			return;
		pzl[_piece].conditionEffectObj = (GameObject)GameObject.Instantiate(obj);
		// The effect is parented under the delete effect root and moved to the piece's world x and
		// y. Its resulting y is kept as conditionBasePositionY.
		pzl[_piece].conditionEffectObj.transform.parent   = puzzleDeleteEffectRoot.transform;
		Util.SetX( pzl[_piece].conditionEffectObj.transform, pzl[_piece].getWorldPos().x );
		Util.SetY( pzl[_piece].conditionEffectObj.transform, pzl[_piece].getWorldPos().y );
		pzl[_piece].conditionBasePositionY = pzl[_piece].conditionEffectObj.transform.position.y;
		pzl[_piece].conditionEffectObj.SetActive( true );
		// Stop and Clear before Play restart the particle from an empty state.
		pzl[_piece].conditionEffectObj.particleSystem.Stop();
		pzl[_piece].conditionEffectObj.particleSystem.Clear();
		pzl[_piece].conditionEffectObj.particleSystem.Play();
		pzl[_piece].conditionType     = _condition;
		pzl[_piece].conditionPoint    = _point;
		pzl[_piece].conditionTurn     = _turn;

		// The sprite is refreshed after the condition fields are written.
		pzl[_piece].changeDefaultSprite();
	}

	/**
	設定しているコンディションのターン表示を変えてエフェクトもプレハブセッティングし直し
	*/
	private void changePieceCondition( int _piece ){
		if( _piece == -1 ){ return; }
		// Rebuilds the effect for the piece's current turn count, reusing its stored condition. At
		// three turns or more it returns at once and keeps the current effect.
		if( pzl[_piece].conditionTurn >= 3 ){ return; }
		if( pzl[_piece].conditionEffectObj != null ){
			GameObject.Destroy( pzl[_piece].conditionEffectObj );
			pzl[_piece].conditionEffectObj = null;
		}
		
		GameObject obj = getConditionEffectObject( pzl[_piece].conditionType, pzl[_piece].conditionTurn );
		pzl[_piece].conditionEffectObj = (GameObject)GameObject.Instantiate(obj);
		pzl[_piece].conditionEffectObj.transform.parent = puzzleDeleteEffectRoot.transform;
		Util.SetX( pzl[_piece].conditionEffectObj.transform, pzl[_piece].getWorldPos().x );
		Util.SetY( pzl[_piece].conditionEffectObj.transform, pzl[_piece].getWorldPos().y );
		pzl[_piece].conditionBasePositionY = pzl[_piece].conditionEffectObj.transform.position.y;
		pzl[_piece].conditionEffectObj.SetActive( true );
		pzl[_piece].conditionEffectObj.particleSystem.Stop();
		pzl[_piece].conditionEffectObj.particleSystem.Clear();
		pzl[_piece].conditionEffectObj.particleSystem.Play();
	}

	/**
	コンディションタイプとターン数からエフェクトObject取得
	*/
	private GameObject getConditionEffectObject( gb2Puzzle._PIECE_CONDITION _condition, int _turn ){
		// Chooses the prefab by condition and turns: one turn or fewer gives stage 1, two gives
		// stage 2, three or more gives stage 3. For example, poison with 2 turns returns
		// piecePoison2EffectPrefab. Conditions other than poison, brainwashing and paralysis
		// return null.
		if( _condition == gb2Puzzle._PIECE_CONDITION._PIECE_CONDITION_POISON )
		{
			if( _turn <= 1 ){ return piecePoison1EffectPrefab; }
			else if( _turn <= 2 ){ return piecePoison2EffectPrefab; }
			else { return piecePoison3EffectPrefab; }

		}else if( _condition == gb2Puzzle._PIECE_CONDITION._PIECE_CONDITION_BRAINWASHING )
		{
			if( _turn <= 1 ){ return pieceBrainWash1EffectPrefab; }
			else if( _turn <= 2 ){ return pieceBrainWash2EffectPrefab; }
			else { return pieceBrainWash3EffectPrefab; }

		}else if( _condition == gb2Puzzle._PIECE_CONDITION._PIECE_CONDITION_PARALYSIS )
		{
			if( _turn <= 1 ){ return pieceParalysis1EffectPrefab; }
			else if( _turn <= 2 ){ return pieceParalysis2EffectPrefab; }
			else { return pieceParalysis3EffectPrefab; }
		}

		return null;
	}

	#endregion
}
