/*
 * Shows the arena battle confirmation screen. Initialize fixes tutorial mode and sets the labels,
 * banner and Lobi buttons; a coroutine then embeds the shared party container and a page indicator
 * once the popup stops animating. Container callbacks keep CenterIndex current, and Update
 * re-evaluates the start buttons from it every frame. When PvPSystem.Instance.isShowReadyButton is
 * set, random matches destroy the party widget before the battle-ready modal and reload it
 * afterwards; friend battles hand the same two actions to PopupPvPSelect_F.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;


public class PopupPvPConfirm : UIWindow
{

	/// <summary>
	/// SetupButtonState assigns only TUTORIAL or WORLD, while ToogleButtons also handles NONE and
	/// FRIEND.
	/// </summary>
	public enum BUTTON_STATE
	{
		NONE = 0,
		FRIEND,
		WORLD,
		TUTORIAL,

	}

	/// <summary>
	/// These values index m_lobiButtonList, so the array must hold at least four entries in this
	/// order.
	/// </summary>
	enum LOBI_BUTTON
	{
		ROOT = 0,	// ルート画像まで含めたボタンのルート
		REC,		// 録画ボタン
		MIKE,		// MIKEボタン
		CHECK,		// 録画可能確認ボタン
	}

	[SerializeField]
	private GameObject PartyHolder;
	[SerializeField]
	[Header ("Setting")]
	private Vector2[] PartyIndicatorPosition;
	

	[SerializeField]
	private UIButton StartFriendBattleBtn;
	[SerializeField]
	private UIButton StartRandomBattleBtn;

	[SerializeField]
	private UISprite ClassIcon;

	[SerializeField]
	private UILabel RandomMatchCostLabel;

	[SerializeField]
	private UILabel StartFriendLabel;
	[SerializeField]
	private UILabel StartRandomLabel;
	[SerializeField]
	private UISprite StartFriendIcon;
	[SerializeField]
	private UISprite StartRandomIcon;

	[SerializeField]
	private GameObject eventRibbonObject;
	[SerializeField]
	private UILabel eventRibbonLabel;
	[SerializeField]
	private UILabel eventSubTitleLabel;

	// 割引
	[SerializeField]
	private UILabel m_LifeSaleLabel;
	// 移動先の座標
	[SerializeField]
	private float m_discountLabelPosY;

	// LOBI用ボタン取得
	[SerializeField] private GameObject[] m_lobiButtonList;

	// バックボタンの取得.
	[SerializeField] private GameObject m_BackButton;

	// コラボ用テクスチャ
	[SerializeField]
	UITexture RewardTexture;

	private BUTTON_STATE m_BUTTON_STATE;
	/// <summary>
	/// White at alpha 50 of 255, used to grey out the labels and icons of disabled start buttons.
	/// </summary>
	private Color32 dampen = new Color32 (255, 255, 255, 50);

	private WidgetQuestPartyContainer WQPC;

	private PageIndicator PartyIndicator;

	/// <summary>
	/// Total party index of the party currently shown. It starts at the last used party, is updated
	/// by the container callbacks, and is saved back in Hide.
	/// </summary>
	private int CenterIndex;

	private bool IsWaiting;

	//チュートリアルフラグ
	private bool m_IsTutorial;
	//モーダルとの管理用
	private bool m_TutorialOverLayChanged;
	/// <summary>
	/// Modal count taken at setup, which Update compares against to tell whether another modal is
	/// open above this popup.
	/// </summary>
	private int m_ModalNum;

	//オーバーレイの管理
	private Header m_header;

	public override void Initialize (Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize (data, cb);
		QuestManager.Instance.DungeonID = 0;
		//チュートリアル中ならボタンを押せなくする
		m_IsTutorial = !AdditionalTutorialManager.Instance.IsFlgOn (AdditionalTutorialManager.TUTORIAL_STEP.ArenaNPCBattle);

		//初回処理
		SetupUI ();

		CenterIndex = DataAgent.Instance.LastUsedParty;

		PvPSystem.PvPInfo.CurrentPvPType = PvPInfomation.PvPType.BATTLE_ARENA;

		// Must follow the m_IsTutorial assignment, because the tutorial state decides which start
		// buttons can be enabled.
		SetupButtons (CenterIndex);
		// The party container is attached later by a coroutine, so the buttons are set before any
		// party widget exists.
		LoadPartyHolder ();



		//headerの取得
		var wi = UIManager.GetWindow ("WindowIndicator") as WindowIndicator;
		if (wi != null) {
			m_header = wi.header;
			m_header.ToggleBlur (false);
		}

		//最下部のイベントオブジェクト
		eventRibbonObject.SetActive (false);
		//アリーナコインイベント中はイベント告知を表示する
		if (PvPSystem.Instance.PvPEventData != null) {
			// The ribbon appears only when event data exists and is open; otherwise it stays
			// hidden from the line above.
			if (PvPSystem.Instance.PvPEventData.Open) {
				eventRibbonLabel.text = PvPSystem.Instance.PvPEventData.RibbonText;
				eventSubTitleLabel.text = PvPSystem.Instance.PvPEventData.EventText;
				eventSubTitleLabel.color = Util.convertColor (250f, 112f, 0f, 255f);
				eventRibbonObject.SetActive (true);
			}
		}

		//割引テキストのセット
		var Discount = PvPSystem.Instance.PvPStageDataObject.LifeReduceStr;
		if (!string.IsNullOrEmpty (Discount)) {
			// SKUあり
			if (m_LifeSaleLabel != null) {
				m_LifeSaleLabel.text = Discount;
				m_LifeSaleLabel.gameObject.GetComponent<TweenColor> ().enabled = false;
				// The colour is red 1, green 206/255 (about 0.81) and blue 0. The tween stays
				// disabled until finishLabelAnim runs after the label's move.
				m_LifeSaleLabel.gameObject.GetComponent<TweenColor> ().value = new UnityEngine.Color (1, float.Parse ("206") / 255, 0f);
			}
		} else if (m_LifeSaleLabel != null) {
			m_LifeSaleLabel.text = string.Empty;
		}
		//lobiボタン
		m_lobiButtonList [(int)LOBI_BUTTON.ROOT].SetActive (false);
		m_lobiButtonList [(int)LOBI_BUTTON.CHECK].SetActive (false);

		//Lobiボタンの制御
		if (m_lobiButtonList [(int)LOBI_BUTTON.REC] != null && m_lobiButtonList [(int)LOBI_BUTTON.MIKE] != null && !masterDataManager.Instance.tutorialData.IsTutorial && AdditionalTutorialManager.Instance.IsFlgOn (AdditionalTutorialManager.TUTORIAL_STEP.ArenaNPCBattle) && RecWrapper.Instance.IsSupported) {
			SetLobiView ();
		}
			
	}

	void SetupUI ()
	{
		//コラボ中ならバナーを切り替え
		SetTrainingTextureForCollabo ();
		//クラスアイコン
		PvPSystem.Instance.PvPPlayerData.ClassInfo.SetupOwnClassIcon (ClassIcon);
		//スタミナ
		RandomMatchCostLabel.text = string.Format ("{0:n0}", PvPSystem.Instance.PvPStageDataObject.NeedStamina);
		//モーダル
		m_ModalNum = UIManager.GetModalCount ();
		//戻るボタン
		UIUtil.SetActive (m_BackButton, !m_IsTutorial);
		//チュートリアルある？
		CheckTutorial ();

	}


	/// <summary>
	/// コラボ中ならトレーニングフィールドのバナーを切り替え
	/// </summary>
	void SetTrainingTextureForCollabo ()
	{
	
		EventListItem eventItem = masterDataManager.Instance.userEtcData.GetEventItemFromEventType (EventData.EVENT_TYPE.PVP_BATTLE_ARENA_EVENT);
		bool noSetting = false;
		if (eventItem == null) {
			noSetting = true;
		}

		var path = string.Empty;
		if (eventItem != null && eventItem.setting != null && eventItem.setting.Count > 0 && eventItem.setting.ContainsKey ("trainingConfrimBnrPath")) {
			path = eventItem.setting ["trainingConfrimBnrPath"];
		} else {
			noSetting = true;
		}
		if (string.IsNullOrEmpty (path)) {
			noSetting = true;
		}

		//settingがないのか、コラボ中じゃないから
		if (noSetting || !Singleton <ChampionshipDataManager>.Instance.CommonInfo.IsChampionshipCollabo) {
			// Class IDs up to 6 get the first training banner; every higher ID gets the second.
			SetPvPTexture (RewardTexture, masterDataManager.Instance.userDataInfo.ClassId <= 6 ? "bnr_pvp_training_001" : "bnr_pvp_training_002");
		} else {
			//コラボ設定通り表示！
			SetPvPTexture (RewardTexture, path);
		}
	}

	/// <summary>
	/// Leaves the current texture in place when the target is null or AssetManager.PvP returns no
	/// texture for that name.
	/// </summary>
	public void SetPvPTexture (UITexture uiTexture, string fileName)
	{
		if (uiTexture == null) {
			return;
		}
		var texture = AssetManager.PvP.GetTexture (fileName);
		if (texture == null) {
			return;
		}
		uiTexture.mainTexture = texture;
	}

	void LoadPartyHolder ()
	{
		StartCoroutine (_LoadPartyHolder ());
	}

	IEnumerator _LoadPartyHolder ()
	{
		
		// Waits two end-of-frames, then one more per frame while the popup animates, so the party
		// widget is attached only after the opening animation settles.
		yield return new WaitForEndOfFrame ();

		yield return new WaitForEndOfFrame ();
		//If Popup Is in any Animation Wait  //ピックアップがアニメーション中だったら待つ
		while (IsAnimationPlaying()) {
			yield return new WaitForEndOfFrame ();
		}

		// LoadPartyIndicator returns early once the indicator exists, so a reload after a modal
		// reuses it.
		LoadPartyIndicator ();

		var tempSetting = new QuestManager.QuestPartySetting (true, true, false, true, 0, true,  WidgetQuestParty.BgIndex.Default,true, true);
		WQPC = QuestManager.Instance.getQuestPartyContainer (tempSetting);
		//スクロールロック
		WQPC.ScrollLock (false);

		// Reparents the container obtained from QuestManager under PartyHolder; Hide calls
		// HoldQuestPartyContainer before closing.
		WQPC.ChangeParent (PartyHolder);

		// On a group change, the indicator is first extended for newly available decks, then moved
		// to the new index converted from a total index to one within its group.
		WQPC.SetPartyGrpChangedCallback ((_totalPartyIdx) => {
			CenterIndex = _totalPartyIdx;
			UpdatePartyIndicator ();
			PartyIndicator.UpdateIndicator (userData.ConvertTotalPartyIdxToByGrp(_totalPartyIdx), true);
		});

		WQPC.UpdateQuestParty ((totalPartyIdx) => 
		{
			PartyIndicator.UpdateIndicator(userData.ConvertTotalPartyIdxToByGrp(totalPartyIdx), true);
			CenterIndex = totalPartyIdx;


			// Empty parties are never saved as the last used party.
			if(!MonsterManager.IsEmptyParty(totalPartyIdx))
			{
				MonsterManager.SaveLastUsedParty (totalPartyIdx);
			}
		}, false);

		// Index 0 of PartyIndicatorPosition is used while artifact decks are locked and index 1
		// once they are unlocked, so the array needs two entries. LoadPartyIndicator makes the
		// same choice.
		if (!Singleton<ArtifactManager>.Instance.IsEnableDeck()) {
			//アーティファクト未解放の場合
			PartyIndicator.AdjustPosition(PartyIndicatorPosition[0].x, PartyIndicatorPosition[0].y);
		} else {
			//開放済みの場合
			PartyIndicator.AdjustPosition(PartyIndicatorPosition[1].x, PartyIndicatorPosition[1].y);
		}
	
		PartyIndicator.UpdateIndicator (userData.ConvertTotalPartyIdxToByGrp(DataAgent.Instance.LastUsedParty), false);
		SetPanelDepthByParent (WQPC.GetDisplayPanel (), 1);

		//割引オブジェクトのを移動
		if (m_LifeSaleLabel != null) {
			// Moves the discount label to local y m_discountLabelPosY over 0.5 s with ease-out.
			// iTween then calls finishLabelAnim on this GameObject by name.
			iTween.MoveTo (m_LifeSaleLabel.gameObject, iTween.Hash ("y", m_discountLabelPosY, "islocal", true, "easetype", iTween.EaseType.easeOutQuad, "time", 0.5f, "onComplete", "finishLabelAnim", "onCompleteTarget", this.gameObject));
		}
	}

	private void finishLabelAnim ()
	{
		//アニメーションも動画に乗せたいのでTrueにして動きを制御
		if (m_LifeSaleLabel != null) {
			// Starts the colour tween only after the move has finished.
			m_LifeSaleLabel.gameObject.GetComponent<TweenColor> ().enabled = true;
		}
	}

	/// <summary>
	/// Loads the party indicator.
	/// </summary>
	void LoadPartyIndicator ()
	{
		if(PartyIndicator != null)
		{
			return;
		}

        var deckNum = masterDataManager.Instance.userDataInfo.CurrentDeckNumByGrp;

		var ObjIndicator = UIManager.LoadCommonWidget ("PartyIndicator");
		PartyIndicator = ObjIndicator.GetComponent<PageIndicator> ();
		// Bulbs are built from the deck count of the current group.
		PartyIndicator.BuildIndicator (deckNum, 4);
		UIUtil.RecursiveLayerChange (ObjIndicator.gameObject.transform, UIManager.LayerNoBlur);
		SetPanelDepthByParent (ObjIndicator.gameObject.GetComponent<UIPanel> (), 1);
		// The existing indicator object is placed on UIManager.LayerNoBlur, depth-adjusted and
		// parented to this popup without instantiating a copy.
		NGUITools.AddChildWithoutInstantiate (gameObject, ObjIndicator.gameObject);

		if (!Singleton<ArtifactManager>.Instance.IsEnableDeck()) {
			//アーティファクト未解放の場合
			PartyIndicator.AdjustPosition(PartyIndicatorPosition[0].x, PartyIndicatorPosition[0].y);
		} else {
			//開放済みの場合
			PartyIndicator.AdjustPosition(PartyIndicatorPosition[1].x, PartyIndicatorPosition[1].y);
		}
	}

	void UpdatePartyIndicator ()
	{
        var deckNum = masterDataManager.Instance.userDataInfo.CurrentDeckNumByGrp;
        // Adds only the missing bulbs: for example, 6 decks with 4 bulbs passes 2 to
        // AddSubIndicator.
        var drawnDeck = deckNum - PartyIndicator.BulbCount;
		PartyIndicator.AddSubIndicator (drawnDeck);
	}

	void SetupButtons (int Index)
	{
		SetupButtonState ();
		// Start buttons can be enabled only when MonsterManager.IsMonsterMax returns true for the
		// shown party.
		bool ValidParty = MonsterManager.IsMonsterMax (Index);
		ToogleButtons (ValidParty);
	}

	void SetupButtonState ()
	{
		if (m_IsTutorial) {
			m_BUTTON_STATE = BUTTON_STATE.TUTORIAL;
		} else {
			m_BUTTON_STATE = BUTTON_STATE.WORLD;
		}
	}

	void ToogleButtons (bool ValidParty)
	{
		switch (m_BUTTON_STATE) {
		case BUTTON_STATE.NONE:
			StartFriendBattleBtn.isEnabled = false;
			StartRandomBattleBtn.isEnabled = false;
			StartFriendLabel.color = dampen;
			StartFriendIcon.color = dampen;
			StartRandomLabel.color = dampen;
			StartRandomIcon.color = dampen;
			break;
		// FRIEND leaves the random label and icon dampened whatever ValidParty is, since the final
		// assignments set them after the branch.
		case BUTTON_STATE.FRIEND:

			StartFriendBattleBtn.isEnabled = ValidParty;
			StartRandomBattleBtn.isEnabled = false;
			if (ValidParty) {
				StartRandomLabel.color = Color.white;
				StartRandomIcon.color = Color.white;
			} else {
				StartRandomLabel.color = dampen;
				StartRandomIcon.color = dampen;
			}
			StartFriendLabel.color = Color.white;
			StartFriendIcon.color = Color.white;
			StartRandomLabel.color = dampen;
			StartRandomIcon.color = dampen;

			break;
		case BUTTON_STATE.WORLD:

			StartFriendBattleBtn.isEnabled = ValidParty;
			StartRandomBattleBtn.isEnabled = ValidParty;
			if (ValidParty) {
				StartFriendLabel.color = Color.white;
				StartFriendIcon.color = Color.white;
				StartRandomLabel.color = Color.white;
				StartRandomIcon.color = Color.white;
			} else {
				StartFriendLabel.color = dampen;
				StartFriendIcon.color = dampen;
				StartRandomLabel.color = dampen;
				StartRandomIcon.color = dampen;
			}
			break;
		case BUTTON_STATE.TUTORIAL:

			// Tutorial keeps friend battle disabled, so only the random match, which the hand
			// cursor points at, can start.
			StartFriendBattleBtn.isEnabled = false;
			StartRandomBattleBtn.isEnabled = ValidParty;
			if (ValidParty) {
				StartFriendLabel.color = dampen;
				StartFriendIcon.color = dampen;
				StartRandomLabel.color = Color.white;
				StartRandomIcon.color = Color.white;
			} else {
				StartFriendLabel.color = dampen;
				StartFriendIcon.color = dampen;
				StartRandomLabel.color = dampen;
				StartRandomIcon.color = dampen;
			}

			break;
		}

	}

	public override void Hide ()
	{
		// While IsWaiting is set, close and start requests are ignored.
		if (IsWaiting) {
			return;
		}
		// Saves the shown party if it has members. In tutorial mode the method stops after this,
		// so the popup stays open.
		if (!MonsterManager.IsEmptyParty (CenterIndex)) {
			MonsterManager.SaveLastUsedParty (CenterIndex);
		}

		if (m_IsTutorial) {
			return;
		}

		// The shared container is handed to HoldQuestPartyContainer before the window hides.
		QuestManager.Instance.HoldQuestPartyContainer ();
		base.Hide ();

		//ブラーをOFF
		if (m_header != null) {
			// Reverses the ToggleBlur(false) made in Initialize.
			m_header.ToggleBlur (true);
		}
	}

	public void StartFriendBattle ()
	{
		if (IsWaiting) {
			return;
		}
		Dictionary<string, object> data = new Dictionary<string, object> ();
		// With isShowReadyButton set, PopupPvPSelect_F receives actions to destroy and reload this
		// popup's party widget around the room it creates.
		if (PvPSystem.Instance.isShowReadyButton) {
			
			Action reLodeParty = delegate() {
				LoadPartyHolder ();
			};
			data.Add ("LoadParty", reLodeParty);
			data.Add ("DestoryParty", (Action)DestroyPartyWidget);
		}
		UIManager.ShowModal ("PopupPvPSelect_F", data, null);
	}

	public void StartRandomMatch ()
	{
		if (IsWaiting) {
			return;
		}

		if (DataAgent.Instance.Life < PvPSystem.Instance.PvPStageDataObject.NeedStamina) {
			// Passes this method as the refill popup's success callback, so the match request runs
			// again after a refill.
			CallStaminaRefillPopup (StartRandomMatch);
			return;
		}
		if (PvPSystem.Instance.isShowReadyButton) {
			// The widget is rebuilt by the coroutine when the battle-ready modal closes.
			DestroyPartyWidget ();
		}
		PvPSystem.PvPInfo.CurrentPvPType = PvPInfomation.PvPType.BATTLE_ARENA;
		Dictionary<string, object> data = new Dictionary<string, object> ();
		data.Add ("JoinType", PvPInfomation.JOIN_TYPE.RANDOM_CREATE_ROOM);
		UIManager.ShowModal ("PopupPvPBattleReady", data, dict => {
			if (PvPSystem.Instance.isShowReadyButton) {
				LoadPartyHolder ();
			}
		});
	}

	void DestroyPartyWidget ()
	{
		if (WQPC != null) {
			try {

				// Clearing WQPC lets a later _LoadPartyHolder fetch a container from QuestManager
				// again. Destroy failures are logged, not rethrown.
				GameObject.Destroy (WQPC.gameObject);
				WQPC = null;
			} catch (Exception e) {
				Debug.LogError ("破棄に失敗しました！ " + e.Message);
			}
		}
	}

	void CallStaminaRefillPopup (System.Action RefillSuccessCB)
	{
		Dictionary<string, object> _data = new Dictionary<string, object> ();
		_data.Add ("SuccessCB", RefillSuccessCB);
		_data.Add ("HIDE", true);
		_data.Add ("hideBanner", true);
		// Swipe state is reset when the refill popup closes.
		UIManager.ShowModal ("PopupRefillStamina", _data, GestureManager.Instance.SwipeReset);
	}

	public void Update ()
	{
		// Runs every frame, so the button states follow CenterIndex as the player scrolls through
		// parties.
		SetupButtons (CenterIndex);
		if (m_IsTutorial) {
			// In tutorial mode, a rise in modal count hides the overlay once, and a return to the
			// baseline shows the hand again. m_TutorialOverLayChanged makes each transition fire a
			// single time.
			if (!m_TutorialOverLayChanged && m_ModalNum != UIManager.GetModalCount ()) {
				UIManager.CloseOverlay ("TutorialOverlay");
				m_TutorialOverLayChanged = true;
			} else if (m_TutorialOverLayChanged && m_ModalNum == UIManager.GetModalCount ()) {
				ShowHand ();
				m_TutorialOverLayChanged = false;
			}
		}
	}


	/// <summary>
	/// チュートリアル中だけ隠されているLobiのボタンを表示し直す
	/// </summary>
	void SetLobiView ()
	{
		// There are three layouts. Recording with mic shows MIKE and CHECK; recording without mic
		// shows REC and CHECK; anything else shows REC alone. ROOT is shown in all three.
		if (RecWrapper.Instance.IsLobiRec && RecWrapper.Instance.IsLobiMic) {
			m_lobiButtonList [(int)LOBI_BUTTON.ROOT].SetActive (true);
			m_lobiButtonList [(int)LOBI_BUTTON.REC].SetActive (false);
			m_lobiButtonList [(int)LOBI_BUTTON.MIKE].SetActive (true);
			m_lobiButtonList [(int)LOBI_BUTTON.CHECK].SetActive (true);
		} else if (RecWrapper.Instance.IsLobiRec && !RecWrapper.Instance.IsLobiMic) {
			m_lobiButtonList [(int)LOBI_BUTTON.ROOT].SetActive (true);
			m_lobiButtonList [(int)LOBI_BUTTON.REC].SetActive (true);
			m_lobiButtonList [(int)LOBI_BUTTON.MIKE].SetActive (false);
			m_lobiButtonList [(int)LOBI_BUTTON.CHECK].SetActive (true);
		} else {
			m_lobiButtonList [(int)LOBI_BUTTON.ROOT].SetActive (true);
			m_lobiButtonList [(int)LOBI_BUTTON.REC].SetActive (true);
			m_lobiButtonList [(int)LOBI_BUTTON.MIKE].SetActive (false);
			m_lobiButtonList [(int)LOBI_BUTTON.CHECK].SetActive (false);
		}
	}


	public void OnTapLobi ()
	{
		UIManager.ShowModal ("PopupLobiSettings", null, x => {
			// Re-applies the layout when the settings modal closes, so it reflects the current
			// RecWrapper flags.
			SetLobiView ();
		});
	}

	//オーバーレイ系
	void CheckTutorial ()
	{
		if (!m_IsTutorial) {
			return;
		}
		var text = UIManager.LocalizeKey ("ARENA_TUTORIAL_CONFIRM");
		var overlay = UIManager.ShowOverlay ("TutorialOverlay").GetComponent<TutorialOverlayManager> ();
		overlay.ShowMessage (text, TutorialOverlayManager.Middle, true);
		// Tapping the intro message closes it and places the hand cursor on the random match
		// button.
		overlay.OnTap = delegate() {
			UIManager.CloseOverlay ("TutorialOverlay");

			//Handを表示
			ShowHand ();
		};
	}

	void ShowHand ()
	{
		var overlay = UIManager.ShowOverlay ("TutorialOverlay").GetComponent<TutorialOverlayManager> ();
		// The cursor sits at (85, -65) from the random button's local position, pointing up and
		// right.
		var position = StartRandomBattleBtn.transform.localPosition + new Vector3 (85, -65, 0);
		overlay.ShowCursor (position, TutorialOverlayManager._CURSOR_DIR.RIGHT_UP);
	}

	public void OnTapCaution ()
	{
		var data = new Dictionary<string, object> ();
		data.Add ("url", APIAgent.Instance.GetUrl (APIAgent.URL.URL_PVP_INFO) + "?type=4");
		data.Add ("title", UIManager.LocalizeKey ("PVP_ARENA_HELP"));
		UIManager.ShowModal ("ModalWebWindow", data);
	}

	public void OnTapBattleHistory ()
	{
		UIManager.ShowModal ("ModalArenaHistory");
	}
}
