/*
 * Presents the multiplayer room-type choice (public, private, guild) for a stage and passes the
 * caller's context on to whichever follow-up modal is picked. Initialize reads the stage ID, two
 * callbacks and optional difficulty info from the data dictionary. It then disables buttons when
 * forced-brother mode or the guild rules require it, and fills the rate balloons from master data.
 * All three button handlers share ClickedFlag as a re-entry guard that callbacks later clear.
 * SetChainParam copies the stored context into the next modal's data. Hide resets the multiplayer
 * state before closing.
 */
using UnityEngine;
using System.Collections.Generic;

public class ModalMultiSelect : UIWindow
{
	//Modal呼び出し時のパラメータKey
	public const string INITKEY_FORCE_BROTHER = "ForceBrother";  //bool : 召喚した友達専用で募集する
	
	//inspector設定パラメータ
	[SerializeField] GameObject m_brotherCallObj;	  //仲間を召喚するボタン
	[SerializeField] GameObject m_btnPublic;          //公開ボタン
	[SerializeField] GameObject m_btnPrivate;         //非公開ボタン
	[SerializeField] GameObject m_btnGuild;			//ギルドボタン
	[SerializeField] GameObject m_brotherOnlyObj; 	//志願者チップ
	[SerializeField] GameObject m_publicBalloon;
	[SerializeField] GameObject m_brotherBalloon;
	[SerializeField] UILabel m_publicBalloonLabel;
	[SerializeField] UILabel m_brotherBalloonLabel;
	[Header("Friend Banner")]
	[SerializeField] UITexture m_friendBanner;	

	/// <summary>
	/// Set on entry to each button handler and cleared only inside later callbacks or by
	/// Initialize, so one flow runs at a time.
	/// </summary>
	private bool ClickedFlag = false;
	/// <summary>
	/// Stays -1 unless Initialize finds "stageID"; it is passed unchanged to GetConsumeLife and
	/// forwarded by SetChainParam.
	/// </summary>
	int StageID = -1;
	System.Action<Dictionary<string, object>> callFriends_callBack;	//呼んだ方がChate画面を開ける為のコールバック("ConfirmGPS")
	System.Action QuestConfirmHide_callBack;	//呼んだ方がChate画面を開ける為のコールバック("OpenChatePanel")
	bool m_isForceBrother = false; //仲間をしょうかんして呼んだ場合に召喚した友達しか呼べないように制限する
	/// <summary>
	/// Optional; when present with HasMultiChallenged false, GetConsumeLife returns 0, so the
	/// stamina checks see no cost.
	/// </summary>
	private WorldEventDifficultyInfo m_difInfo;

	/// <summary>
	/// True when Initialize received null data; Update then never auto-advances.
	/// </summary>
	private bool m_isPreloadInit = false;	//Preload動的ロードで生成

	/// <summary>
	/// When set and IsPeriodOver is true, each room button shows an error modal instead of
	/// continuing.
	/// </summary>
	private PopupQuestConfirm m_popupQuestConfirm = null;	//Assignされていない時はnullが格納される

    public override void Initialize(Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb)
    {
        base.Initialize(data, cb);

		// With null data every lookup below is skipped, because each one tests data for null, so
		// the fields keep their defaults.
		m_isPreloadInit = (data == null);
		
		if(m_friendBanner != null)
		{
			if(Singleton<GuildManager>.Instance.IsEnableGuild())
			{
				m_friendBanner.mainTexture = AssetManager.LoadGameObject(
					"Images/EventBanners/Bnr_QuestEvent_002", "Bnr_QuestEvent_002", typeof(Texture), false, false, false, false, null
				) as Texture;		
			}
			// Visibility follows the same guild check that decides whether the banner texture is
			// loaded.
			m_friendBanner.gameObject.SetActive(Singleton<GuildManager>.Instance.IsEnableGuild());
		}
			
		
		// Closing the lobby also closes this modal through the overridden Hide, which resets the
		// multiplayer state.
		MultiplayerSystem.Lobby.AddCloseCallBack(Hide);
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
			// These are direct casts, so a value of the wrong type under these keys throws
			// InvalidCastException, while the callback keys use as and give null instead.
			StageID = (int)data["stageID"];
		}
		if (data != null && data.ContainsKey(INITKEY_FORCE_BROTHER))
		{
			m_isForceBrother = (bool)data[INITKEY_FORCE_BROTHER];
		}
		if (data != null && data.ContainsKey("WorldEventDifficultyInfo"))
		{
			m_difInfo = (WorldEventDifficultyInfo)data["WorldEventDifficultyInfo"];
		}

		m_popupQuestConfirm = UIUtil.GetData<PopupQuestConfirm>(data, "PopupQuestConfirm", null);


		//仲間をしょうかんして呼んだ場合は公開・非公開・ギルドを押せないようにする
		if(m_isForceBrother && m_btnPublic != null)
		{
			// In forced-brother mode the button is disabled and its child sprite and labels get
			// fixed tints; each child is looked up by path and skipped if it is missing or lacks
			// the component.
			UIUtil.SetDisableButton(m_btnPublic, true);
			Transform sprite = m_btnPublic.transform.FindChild("Sprite");
			if(sprite != null && sprite.gameObject.GetComponent<UISprite>() != null)
				sprite.gameObject.GetComponent<UISprite>().color = new Color(0.678f,0.678f,0.678f,0.623f);
			sprite = m_btnPublic.transform.FindChild("Text");
			if(sprite != null && sprite.gameObject.GetComponent<UILabel>() != null)
				sprite.gameObject.GetComponent<UILabel>().color = new Color(0.678f,0.678f,0.678f,0.623f);
			sprite = m_btnPublic.transform.FindChild("balloon_public");
			if(sprite != null && sprite.gameObject.GetComponent<UISprite>() != null)
				sprite.gameObject.GetComponent<UISprite>().color = new Color(0.678f,0.678f,0.678f,0.623f);
			sprite = m_btnPublic.transform.FindChild("balloon_public/Rate");
			if(sprite != null && sprite.gameObject.GetComponent<UILabel>() != null)
				sprite.gameObject.GetComponent<UILabel>().color = new Color(0.678f,0f,0f,1f);
		}
		if(m_isForceBrother && m_btnPrivate != null)
		{
			UIUtil.SetDisableButton(m_btnPrivate, true);
			Transform sprite = m_btnPrivate.transform.FindChild("Sprite");
			if(sprite != null && sprite.gameObject.GetComponent<UISprite>() != null)
				sprite.gameObject.GetComponent<UISprite>().color = new Color(0.678f,0.678f,0.678f,0.623f);
			// Child names differ from the public button's (balloon_Private, not balloon_public),
			// so renaming prefab children silently skips the tint.
			sprite = m_btnPrivate.transform.FindChild("balloon_Private");
			if(sprite != null && sprite.gameObject.GetComponent<UISprite>() != null)
				sprite.gameObject.GetComponent<UISprite>().color = new Color(0.678f,0.678f,0.678f,0.623f);
			sprite = m_btnPrivate.transform.FindChild("balloon_Private/Rate");
			if(sprite != null && sprite.gameObject.GetComponent<UILabel>() != null)
				sprite.gameObject.GetComponent<UILabel>().color = new Color(0.678f,0f,0f,1f);
			sprite = m_btnPrivate.transform.FindChild("Text");
			if(sprite != null && sprite.gameObject.GetComponent<UILabel>() != null)
				sprite.gameObject.GetComponent<UILabel>().color = new Color(0.678f,0.678f,0.678f,0.623f);

		}

		// Guild rooms need both the MAIN_UI guild switch and guild membership; this one result
		// drives the guild button and the call button below.
		bool isEnableMulti2 = masterDataManager.Instance.isEnableGuild(masterDataManager.CTRL_GUILD.MAIN_UI)
				&& Singleton<GuildManager>.Instance.IsInGuild();
		if(!isEnableMulti2 && m_btnGuild != null)
		{
			UIUtil.SetDisableButton(m_btnGuild, true);
			Transform sprite = m_btnGuild.transform.FindChild("Sprite");
			if(sprite != null && sprite.gameObject.GetComponent<UISprite>() != null)
				sprite.gameObject.GetComponent<UISprite>().color = new Color(0.678f,0.678f,0.678f,0.623f);
			sprite = m_btnGuild.transform.FindChild("balloon_Guild");
			if(sprite != null && sprite.gameObject.GetComponent<UISprite>() != null)
				sprite.gameObject.GetComponent<UISprite>().color = new Color(0.678f,0.678f,0.678f,0.623f);
			sprite = m_btnGuild.transform.FindChild("balloon_Guild/Rate");
			if(sprite != null && sprite.gameObject.GetComponent<UILabel>() != null)
				sprite.gameObject.GetComponent<UILabel>().color = new Color(0.678f,0f,0f,1f);
			sprite = m_btnGuild.transform.FindChild("Text");
			if(sprite != null && sprite.gameObject.GetComponent<UILabel>() != null)
				sprite.gameObject.GetComponent<UILabel>().color = new Color(0.678f,0.678f,0.678f,0.623f);

		}
		
		//お誘いオンリー
		if(m_brotherOnlyObj != null)
		{
			m_brotherOnlyObj.SetActive(m_isForceBrother);	
		}
		//ギルドに入っていない場合は非表示
		if(m_brotherCallObj != null)
		{
			// Example: not forced-brother, in a guild, PUSH_MULTI_CALL off, so the call button is
			// hidden; forced-brother mode hides it regardless of the other settings.
			if(m_isForceBrother || !isEnableMulti2)
				m_brotherCallObj.SetActive(false);
			else
				m_brotherCallObj.SetActive(masterDataManager.Instance.isEnableGuild(masterDataManager.CTRL_GUILD.PUSH_MULTI_CALL));
		}

		SetBalloon();

 
        MultiplayerSystem.Lobby.GetLobbyListSameStage = false;
		
		// Re-enables the buttons on every Initialize, even if an earlier flow left the flag set.
		ClickedFlag = false;
    }

	/// <summary>
	/// Each balloon is shown only for a positive rate and then displays it, e.g. public rate 0
	/// hides the public balloon while brother rate 3 shows "3"; the balloon objects and labels must
	/// be assigned, as they are used without null checks.
	/// </summary>
	void SetBalloon()
	{
		int lv1 = masterDataManager.Instance.CONFIRM_MULTI_BTN_RATE_PUBLIC;
		int lv2 = masterDataManager.Instance.CONFIRM_MULTI_BTN_RATE_BROTHER;
		
		if (lv1 > 0)
		{
			m_publicBalloon.SetActive(true);
			m_publicBalloonLabel.text = lv1.ToString();
		}
		else
		{
			m_publicBalloon.SetActive(false);
		}
		
		if(lv2 > 0)
		{
			m_brotherBalloon.SetActive(true);
			m_brotherBalloonLabel.text = lv2.ToString();
		}
		else
		{
			m_brotherBalloon.SetActive(false);
		}
	}

	public void OnClick_openFriendHelp()
	{
		Dictionary<string, object> data = new Dictionary<string,object>() {
			{ "route", PopupBrotherHint.BeforeRoute.Other }
		};
		
		// No close callback is passed, and ClickedFlag is not involved, so this hint can open
		// during another flow.
		UIManager.ShowModal("PopupGuildHint", data, null);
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
		// A host-side forced MULTIJOIN transition whose route includes this class name presses the
		// private button automatically; in later frames ClickedFlag makes the repeat calls return
		// early.
		if(fem != null && fem.isForceTransitActive() && 
		   fem.forceTransitSchemeData.GetTransitType == ForceTransitSchemeData.TransitType.MULTIJOIN &&
		   fem.forceTransitSchemeData.isHostEqualSelf() &&
		   fem.forceTransitSchemeData.transitedRoute(this.GetType().Name))
		{
			//このModalからのカットイン再生の場合、自動的に次へ飛ぶ
			//親機のみ(Hostの場合)
			this.BtnSelectPrivate();
		}
	}

	//ギルドに通知して呼ぶボタン
	public void BtnSelectGuild()
	{
		if(ClickedFlag)
			return;
		ClickedFlag = true;

		// The error modal's close callback clears ClickedFlag, so the player can pick again after
		// dismissing it.
		if(m_popupQuestConfirm != null && m_popupQuestConfirm.IsPeriodOver)
		{
			UIManager.LocalizeKey("ERROR_WORLD_START_CLOSE");
			var modalData = new Dictionary<string, object>() {
				{ "Message", UIManager.LocalizeKey("ERROR_WORLD_START_CLOSE") },
			};
			UIManager.ShowModal(
				"ModalMessage",
				modalData,
				(result) =>
				{
					ClickedFlag = false;
				}
			);
			return;
		}

		Dictionary<string, object> data = new Dictionary<string, object>();
		SetChainParam(ref data);

		// Room flags are set only once stamina is enough or a refill succeeds; the lobby becomes a
		// guild room with the other two room flags cleared.
		StaminaReFill(delegate() {
			MultiplayerSystem.Lobby.IsPublicRoom = false;
			MultiplayerSystem.Lobby.IsGuildRoom = true;	
			MultiplayerSystem.Lobby.IsLINERoom = false;
			MultiplayerSystem.Lobby.ResetRoomDetail();
            MultiplayerSystem.Lobby.SetRoomDetail(2, (int)MultiRoomMask.LabelTag.Guild);
			if(callFriends_callBack != null){
				// The chained callback receives null rather than a dictionary.
				callFriends_callBack(null);	//cahangeGuildEvent　を呼ぶ
            }
			ClickedFlag = false;
		});
	}

	//スタミナ補充かどうか判定
	void StaminaReFill(System.Action _success_CallBack)
	{
		int useLife = GetConsumeLife(StageID);
		// Refill is offered only when one refill would cover the cost and stamina is below max;
		// e.g. stamina 5, max 20, cost 10 opens the refill popup, which receives the success
		// action under "SuccessCB" and clears ClickedFlag when closed.
		if(IsLifeRequire(StageID) == true && masterDataManager.Instance.userDataInfo.Stamina < masterDataManager.Instance.userDataInfo.StaminaMax)
		{
			var modalData = new Dictionary<string, object>() {
				{"SuccessCB", _success_CallBack },
				{"IsMulti", true},
				{"HIDE", true},	//次に呼ぶmodalでチャットルームが見えてしまうので見えなくする
			};
			UIManager.ShowModal("PopupRefillStamina", modalData,
				(result) =>
				{
					ClickedFlag = false;
				}
			);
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
					this.Hide();
				}
			);
		}
		else
		{
			// Enough stamina runs the success action at once, within the click.
			_success_CallBack();
		}
	}

	int GetConsumeLife(int _stageID)
	{
		// No stamina is charged for a difficulty not yet multi-challenged; otherwise DataAgent
		// gives the multiplayer cost.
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
		int useLife = GetConsumeLife(dungeonId);

		// True only when current stamina falls short but adding one full max covers the cost, e.g.
		// life 4, max 10: cost 12 gives true, cost 15 gives false.
		if(myLife < useLife && myLife + myLifeMax >= useLife)
			return true;
		else
			return false;
	}

	//一般ルーム作成で行うことをやったらコールバックで後処理を呼ぶ
    public void BtnSelectPrivate()
	{
		if(ClickedFlag)
			return;
		ClickedFlag = true;
		
		if(m_popupQuestConfirm != null && m_popupQuestConfirm.IsPeriodOver)
		{
			UIManager.LocalizeKey("ERROR_WORLD_START_CLOSE");
			var modalData = new Dictionary<string, object>() {
				{ "Message", UIManager.LocalizeKey("ERROR_WORLD_START_CLOSE") },
			};
			UIManager.ShowModal(
				"ModalMessage",
				modalData,
				(result) =>
				{
					ClickedFlag = false;
				}
			);
			return;
		}

		Dictionary<string, object> data = new Dictionary<string, object>();
		SetChainParam(ref data);

		// The private modal gets the chained context, and its close clears ClickedFlag here.
		UIManager.ShowModal("ModalMultiSelectPrivate",data,	
            (result) =>
            {
                ClickedFlag = false;
            }
		);
	}
	//パブリック通常ルーム作成で行うことをやったらコールバックで後処理を呼ぶ
    public void BtnSelectPublic()
	{
		if(ClickedFlag)
			return;
		ClickedFlag = true;

		if(m_popupQuestConfirm != null && m_popupQuestConfirm.IsPeriodOver)
		{
			UIManager.LocalizeKey("ERROR_WORLD_START_CLOSE");
			var modalData = new Dictionary<string, object>() {
				{ "Message", UIManager.LocalizeKey("ERROR_WORLD_START_CLOSE") },
			};
			UIManager.ShowModal(
				"ModalMessage",
				modalData,
				(result) =>
				{
					ClickedFlag = false;
				}
			);
			return;
		}

		Dictionary<string, object> data = new Dictionary<string, object>();
		SetChainParam(ref data);
		
        //public公開
        UIManager.ShowModal("ModalMultiSelectPublic",data,
            (result) =>
            {
                ClickedFlag = false;
		    }
		);
	}

	/// <summary>
	/// Uses Add, so param must not already hold these keys or ArgumentException is thrown;
	/// callbacks are added even when null, difficulty info only when set.
	/// </summary>
	void SetChainParam(ref Dictionary<string, object> param)
	{
		param.Add("stageID", StageID);
		param.Add("ConfirmGPS", callFriends_callBack);
		param.Add("QuestConfirmHide", QuestConfirmHide_callBack);	//引き継ぐ為保持
		if(m_difInfo != null)
		{
			param.Add("WorldEventDifficultyInfo", m_difInfo);
		}
	}
	
	//Override
	public override void Hide ()
	{
		//各モーダルの共通処理はこちら
		try
		{
			// Any exception from the reset is only logged, so base.Hide always runs.
			MultiplayerSystem.Instance.State = MultiplayerSystem.MultiplayerState.NOT_IN_USE;
			MultiplayerSystem.Instance.ResetGameSocket();
		}
		catch (System.Exception e)
		{
			Debug.Log(e.Message);
		}
		
		base.Hide();
	}
	
}
