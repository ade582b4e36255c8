/*
 * Offers two private room options after the room-type choice: one through the line-connect
 * confirmation modal and one keyed room. Initialize reads the same context keys that the parent
 * modal chains and sets the title. Both create paths go through StaminaReFill, whose refill popup
 * can instead route to the lobby list through MoveToLobbyList. ClickedFlag blocks repeat clicks,
 * and TouchHide and OnBack close the modal only while the flag is clear.
 */
using UnityEngine;
using System.Collections.Generic;

public class ModalMultiSelectPrivate : UIWindow
{
	[Header("TitleLabel")]
	[SerializeField] UILabel m_titleLabel;
	
	private bool ClickedFlag = false;
	int StageID = -1;
	System.Action<Dictionary<string, object>> callFriends_callBack;	//呼んだ方がChate画面を開ける為のコールバック("ConfirmGPS")
	System.Action QuestConfirmHide_callBack;	//呼んだ方がChate画面を開ける為のコールバック("OpenChatePanel")
	private WorldEventDifficultyInfo m_difInfo;

	private bool m_isPreloadInit = false;	//Preload動的ロードで生成

    public override void Initialize(Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb)
    {
        base.Initialize(data, cb);

		// Null data marks a preloaded instance; the lookups below are skipped and Update never
		// auto-advances.
		m_isPreloadInit = (data == null);

		MultiplayerSystem.Lobby.AddCloseCallBack (Hide);
		if (data != null && data.ContainsKey("ConfirmGPS"))
		{
			callFriends_callBack = data["ConfirmGPS"] as System.Action<Dictionary<string, object>>; 
		}
		if (data != null && data.ContainsKey("QuestConfirmHide"))
		{
			QuestConfirmHide_callBack = data["QuestConfirmHide"] as System.Action;
		}
		if (data != null && data.ContainsKey("stageID"))
		{
			StageID = (int)data["stageID"];
		}
		if (data != null && data.ContainsKey("WorldEventDifficultyInfo"))
		{
			m_difInfo = (WorldEventDifficultyInfo)data["WorldEventDifficultyInfo"];
		}

		// m_titleLabel must be assigned; it is used without a null check.
		m_titleLabel.text = UIManager.LocalizeTitleKey("MODAL_MULTI_SELECT_BTN03");

        MultiplayerSystem.Lobby.GetLobbyListSameStage = false;
		ClickedFlag = false;
    }
	
	void Update()
	{
		if(m_state != UIState.READY)
			return;
		
		//ボタンが押せるのはアニメーションの再生中でない時
		if(IsAnimationPlaying() || m_isPreloadInit == true)
			return;
		
		
		//強制遷移
		FirstExecManager fem = Singleton<FirstExecManager>.Instance;
		// A host-side forced MULTIJOIN transition routed through this class triggers
		// CreateLobbyForLINE automatically; ClickedFlag stops repeats in later frames.
		if(fem != null && fem.isForceTransitActive() && 
		   fem.forceTransitSchemeData.GetTransitType == ForceTransitSchemeData.TransitType.MULTIJOIN &&
		   fem.forceTransitSchemeData.isHostEqualSelf() &&
		   fem.forceTransitSchemeData.transitedRoute(this.GetType().Name))
		{
			//このModalからのカットイン再生の場合、自動的に次へ飛ぶ
			//親機のみ(Hostの場合)
			this.CreateLobbyForLINE();
		}
	}
	
	//LINE部屋を作る関数
	public void CreateLobbyForLINE()
	{
		if(ClickedFlag)
			return;
		ClickedFlag = true;

		// The flag is cleared straight away so the other button stays usable after the notice.
		if(masterDataManager.Instance.useLineMultiSystemFlg == false)
		{//LINE提携していない端末の場合、不可能
			Singleton<FirstExecManager>.Instance.popupDisabledLineMulti();
			ClickedFlag = false;
			return;
		}
		
		StaminaReFill(delegate() {
			string message = SocialManager.GetLineConnectForMultiMessage(StageID);
			message = UIUtil.ReplaceLine(message);
			
			UIManager.ShowModal("ModalLineConfirm", new Dictionary<string, object>() {
				{ "Message"  , message },
				{ "LineConnect", "true"},
			}, result => {
				// Only a "Response" of "success" continues to the chained callback; any other
				// result, including a missing key, re-enables the buttons.
				if (result.ContainsKey("Response") && (string)result["Response"] == "success"){
					if(callFriends_callBack != null)
						callFriends_callBack(null);
				}else{
					ClickedFlag = false;
				}
			});
		});
	}
	
	//一般ルーム作成　プライベートで行うことをやったらコールバックで後処理を呼ぶ
	public void CreateLobbyWithKey()
	{
		if(ClickedFlag)
			return;
		ClickedFlag = true;
		
		StaminaReFill(delegate() {
			MultiplayerSystem.Lobby.IsPublicRoom = false;
			MultiplayerSystem.Lobby.IsPrivateRoom = true;	
			MultiplayerSystem.Lobby.IsLINERoom = false;	
			MultiplayerSystem.Lobby.ResetRoomDetail();	
			// Marks the lobby as a keyed private room, with the public and other room flags
			// cleared, before the chained callback runs.
			MultiplayerSystem.Lobby.SetRoomDetail(2, (int)MultiRoomMask.LabelTag.Private);
			if(callFriends_callBack != null){
				//cahangeGuildEvent　を呼ぶ
				callFriends_callBack(null);
			}
		});
	}

	//スタミナ補充かどうか判定
	void StaminaReFill(System.Action _success_CallBack)
	{
		int useLife = GetConsumeLife(StageID);
		// Unlike the parent modal, this passes MoveToMulti; as there, the close callback clears
		// ClickedFlag whenever the refill popup closes.
		if(IsLifeRequire(StageID) && masterDataManager.Instance.userDataInfo.Stamina < masterDataManager.Instance.userDataInfo.StaminaMax)
		{
			var modalData = new Dictionary<string, object>() {
				{"SuccessCB", _success_CallBack },
				{"MoveToMulti", new System.Action(MoveToLobbyList)},
				{"IsMulti", true},
				{"HIDE", true },
			};
			// ResetDataFromReFill clears ClickedFlag however the popup closes.
			UIManager.ShowModal("PopupRefillStamina", modalData, new System.Action<Dictionary<string, object>>(ResetDataFromReFill));
		}
		else if(useLife > masterDataManager.Instance.userDataInfo.Stamina)
		{
			var modalData = new Dictionary<string, object>() {
				{ "Title", UIManager.LocalizeTitleKey("ERROR_NO_STAMINA", "エラー") },
				{ "Message", UIManager.LocalizeKey("ERROR_NO_STAMINA") },
			};
			UIManager.ShowModal(
				"ModalMessage",
				modalData,
				(dict) => {
					// With too little stamina and no refill offered, the error closes this modal.
					this.Hide();
				}
			);
		}
		else
		{
			_success_CallBack();
		}
	}
	
	int GetConsumeLife(int _stageID)
	{
		if(m_difInfo != null && m_difInfo.HasMultiChallenged == false)
		{
			return 0;
		}
		else
		{
			return DataAgent.Instance.GetConsumeLife(_stageID, true);
		}
	}
	
	bool IsLifeRequire(int dungeonId)
	{
		int myLife = masterDataManager.Instance.userDataInfo.Stamina;
		int myLifeMax = masterDataManager.Instance.userDataInfo.StaminaMax;
		// Same rule as the parent modal: true only when one full refill covers a shortfall.
		int useLife = GetConsumeLife(dungeonId);
		
		if(myLife < useLife && myLife + myLifeMax >= useLife)
			return true;
		else
			return false;
	}
	
	//ListScreenへ遷移
	void MoveToLobbyList()
	{
		// Closes lobby popups, hides the quest confirm through the chained callback if set, then
		// opens the join popup with no data.
		MultiplayerSystem.Lobby.CloseLobbyPopUps();
		if(QuestConfirmHide_callBack != null)
			QuestConfirmHide_callBack();
		UIManager.ShowModal("PopupMultiplayerJoin", null);
	}
	
	//ボタンを押せるようにする
	void ResetDataFromReFill(Dictionary<string, object> dict)
	{
		ClickedFlag = false;
	}
	
	public void TouchHide()
	{
		// Ignored while a flow is in progress, so back or close cannot interrupt an open
		// confirmation.
		if(ClickedFlag)
			return;
		
		Hide();
	}
	
	//ハードバック対応
	public override void OnBack()
	{
		TouchHide();
	}
	
	//Override
	public override void Hide ()
	{
		//各モーダルの共通処理はこちら
		try
		{
			//サーバ接続の内部状態を、一人部屋で入った状態にリセットする
			MultiplayerSystem.Instance.State = MultiplayerSystem.MultiplayerState.NOT_IN_USE;
			// Any exception from the reset is only logged, so base.Hide always runs.
			MultiplayerSystem.Instance.ResetGameSocket();
		}
		catch (System.Exception e)
		{
			Debug.Log(e.Message);
		}

		base.Hide();
	}
	
}
