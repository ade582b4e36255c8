/*
 * Shows one quest party as a row of monster slot icons and routes taps on them to a monster
 * information modal or the party edit modal. Initialize must run first: it fixes PartyNumber,
 * takes the party's monster data from MonsterManager (or a list of nulls for the tutorial dummy
 * party), builds one icon per anchor and wires each icon's click to OnClickMonster with its slot
 * index. Taps are gated by the tutorial state and by PopupQuestConfirm's wait and lock flags,
 * which are shared with the popup and cleared again by the modal callbacks. Those callbacks end in
 * UpdateParty, which re-reads the party, refreshes icons, the group icon, seasonal objects and the
 * artifact slot, then notifies the container and any registered callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class WidgetQuestParty : UICommonWidget
{
    /// <summary>
    /// Initialize reads this key; when its value is true, every entry in SlideArrowList is hidden.
    /// </summary>
    public const string INITKEY_HIDE_SLIDE_ARROW = "hideSA";

    /// <summary>
    /// SetPartyGUISetting compares the cast value with the position in PartyBgList, so Default
    /// selects entry 0 and ForChampionship selects entry 1.
    /// </summary>
    public enum BgIndex
    {
        Default,
        ForChampionship
    }

    /// <summary>
    /// Icon id passed with ICON_STATE.BLANK when a slot has no monster.
    /// </summary>
    const int DefaultMonsterIconID = 0;

    [SerializeField]
    private UIWidget VisibleChecker;

	[SerializeField] private GameObject AllEditButton;
    [SerializeField] private List<GameObject> PartyBgList;
    /// <summary>
    /// At most one position is shown with the artifact slot widget parented under it; the others
    /// are hidden.
    /// </summary>
    [SerializeField] private List<GameObject> ArtifactSlotPosList;
	/// <summary>
	/// One anchor per party slot; its count sets the number of icons, and PartyMonsterData and
	/// MonsterIcons are read by the same indexes, so the party data needs at least this many
	/// entries.
	/// </summary>
	[SerializeField] private List<GameObject> MonsterIconList;
    [SerializeField] private List<GameObject> SlideArrowList;
    [SerializeField] private GameObject m_SeasonalMessageObj;
    [SerializeField] private GameObject m_SeasonalBonusButton;

	[SerializeField]
	[Header("##### PartyGroupChange")]
	private GameObject GrpChangeButton;
	
	[SerializeField]
	private GameObject GrpChangeNew;

	[SerializeField]
	private UILabel GrpChangeBtnLabel; //パーティ名称はボタンについてるので、ボタンの値をいじるパターンもあり。

    [SerializeField]
	private UITexture m_partyGrpIconTex = null;
    [SerializeField]
	private UISprite m_partyGrpIconSpr = null;
    [SerializeField]
	private UILabel m_partyGrpIconLabel = null;
	[SerializeField]
	private UIAtlas m_atlasMonsterIconFrame = null;

	[SerializeField]
	private GameObject LoadButton;

	[SerializeField]
	private GameObject BallonTextObj;
	[SerializeField]
	private UILabel BallonTextLabel;

    /// <summary>
    /// Either the manager's own list for PartyNumber or a list of nulls; a null entry is an empty
    /// slot.
    /// </summary>
    private List<UIMonsterData> PartyMonsterData = new List<UIMonsterData>();

	private List<MonsterIcon> MonsterIcons = new List<MonsterIcon>();

    /// <summary>
    /// Created on demand; LoadArtifactSlotWidget returns early while it exists, and UpdateParty
    /// refreshes it.
    /// </summary>
    private WidgetArtifactSlot artifactSlot = null;

    /// <summary>
    /// Stage and ordeal ids go to the edit modal only when greater than zero.
    /// </summary>
    private int m_stageId = 0;
    private int m_ordealMonsterId = 0;

    /// <summary>
    /// Total party index across groups, used for monsterPartyList, artifact decks and the group
    /// icon; stays -1 until Initialize or SetPartyNumber.
    /// </summary>
    private int PartyNumber = -1;
    /// <summary>
    /// Checked on every monster tap; a false result drops the tap.
    /// </summary>
    private Func<bool> m_CanPress;
    private bool m_isDummyEmptyParty;   // Tutorial専用。バグ修正に伴う追加処理なのでできるだけ参照しないように（様子見で。
    private UIAtlas m_atlasMonsterIcon = null;

    public bool AllowCallback = true;
    private bool hideBg = false;
    private bool hideSlideArrow = false;
    private WidgetQuestPartyContainer m_container = null;
	private PopupQuestConfirm m_PopupQuestConfirm = null;

    private Action m_EditedParyCallBack;
	private Action<int> m_groupChangedCallback;

	/// <summary>
	/// OnClickMonster and OnPartyGroupChange return while this is set, and both clear it when they
	/// finish.
	/// </summary>
	private bool IsLock = false;
    public UIWidget Checker { get { return VisibleChecker; } }

    /// <summary>
    /// True when at least one icon's data reports a seasonal power-up; no icons gives false.
    /// </summary>
    private bool IsSeasonalPowerUp {
        get {
            if (MonsterIcons == null ||
                MonsterIcons.Count == 0) {
                return false;
            }

            var isSeasonal = false;
            for (var i = 0; i < MonsterIcons.Count; i++) {
                if (MonsterIcons == null) {
                    continue;
                }
                var uimd = MonsterIcons[i].uimd;
                if (uimd == null) {
                    continue;
                }
                isSeasonal |= uimd.IsSeasonalPowerUp;
            }
            return isSeasonal;
        }
    }

    /// <summary>
    /// Chooses seasonal data for icons and the information modal; set from init data and by
    /// SetPartyGUISetting.
    /// </summary>
    private bool IsArenaSeasonal { get; set; }

    /// <summary>
    /// "PartyNumber" (int) and "CanPressWidget" (Func&lt;bool&gt;) are read by direct index and
    /// cast, so a missing key throws; the other keys are optional.
    /// </summary>
    public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb) {
        base.Initialize(data, cb);

        if (data.ContainsKey("IsArenaSeasonal")) {
            this.IsArenaSeasonal = GetData("IsArenaSeasonal", false);
        }

        // The monster icon atlas is taken from the group icon sprite the first time.
        if (m_atlasMonsterIcon == null) {
            m_atlasMonsterIcon = m_partyGrpIconSpr.atlas;
        }

        // Sets up a cubic ease-out tween that moves along local X; the AlviVoTween component must
        // be on this object.
        var galsalorTween = gameObject.GetComponent<AlviVoTween>();
        galsalorTween.Ease = new CpEaseCubicOut();
        var galsalorTweenMoveXTo = new AlviVoTweenMoveXTo();
        galsalorTweenMoveXTo.IsLocal = true;
        galsalorTween.Tween = galsalorTweenMoveXTo;

        PartyNumber = (int)data["PartyNumber"];
        m_CanPress = (Func<bool>)data["CanPressWidget"];

        m_isDummyEmptyParty = UIUtil.GetData(data, "DummyEmptyParty", false);

        // Tutorial dummy party: one null per anchor so every slot shows blank and the manager is
        // not read.
        if (m_isDummyEmptyParty) {
            PartyMonsterData = new List<UIMonsterData>();
            for (var i = 0; i < MonsterIconList.Count; i++) {
                PartyMonsterData.Add(null);
            }

        } else {
            UIMonsterParty monsterParty = Singleton<MonsterManager>.Instance.monsterPartyList[PartyNumber];
            PartyMonsterData = monsterParty.monsterData;
        }

        // Needs PartyMonsterData and IsArenaSeasonal already set above.
        BuildMonsterIcons();

        if (data.ContainsKey("hideBg")) {
            hideBg = (bool)data["hideBg"];
        }

        if (data.ContainsKey(INITKEY_HIDE_SLIDE_ARROW)) {
            hideSlideArrow = (bool)data[INITKEY_HIDE_SLIDE_ARROW];
        }
		
        if (data.ContainsKey("PopupQuestConfirm")) {
            m_PopupQuestConfirm = (PopupQuestConfirm)data["PopupQuestConfirm"];
        }

        m_stageId = UIUtil.GetData(data, "StageId", 0);

        // Only hides; nothing here shows the backgrounds again.
        if (hideBg) {
            foreach (GameObject bg in PartyBgList) {
                UIUtil.SetActive(bg, false);
            }
        }

        if (hideSlideArrow) {
            foreach (GameObject arrow in SlideArrowList) {
                UIUtil.SetActive(arrow, false);
            }
        }

        // Hidden by default; SetLoadButtonActive can show it later.
        this.LoadButton.SetActive(false);

        // Seasonal objects come last because SetUpSeasonalObj reads the icons built above.
        this.UpdatePartyGroupChangeObjs();
        this.SetUpSeasonalObj();
    }

    public void SetContainer(WidgetQuestPartyContainer container)
    {
        this.m_container = container;
    }

    public void SetActiveArrow(bool _isActive) {
        foreach (GameObject arrow in SlideArrowList) {
            UIUtil.SetActive(arrow, _isActive);
        }
    }

    /// <summary>
    /// The container is always replaced, so a call without one sets m_container to null;
    /// OnEventMonsterLoad then falls back to the QuestManager container and UpdateParty skips the
    /// container callback.
    /// </summary>
    public void SetLoadButtonActive(bool value, WidgetQuestPartyContainer container = null) {
        this.m_container = container;
        this.LoadButton.SetActive(value);
    }

    /// <summary>
    /// The label text is set even when hiding, so hiding with the default clears it.
    /// </summary>
    public void BallonTextActive(bool active, string text = "")
    {
        if(BallonTextObj != null)
        {
            BallonTextObj.SetActive(active);
        }

        if(BallonTextLabel != null)
        {
            BallonTextLabel.text = text;
        }
    }

    /// <summary>
    /// True hides the edit and group buttons and turns off icon colliders so slots can't be tapped;
    /// false restores them, with the group button still subject to the deck count.
    /// </summary>
    public void TutorialMode(bool Flag)
    {
        this.AllEditButton.SetActive(!Flag);
        SetGrpChangeBtn(!Flag);

        foreach (GameObject iconObj in MonsterIconList) {
            BoxCollider iconCol = iconObj.GetComponentInChildren<BoxCollider>();
            if (iconCol != null) {
                iconCol.enabled = !Flag;
            }
        }
    }

    /// <summary>
    /// The flag is inverted: passing true hides the button.
    /// </summary>
    public void AllEditButtonEnable(bool flag)
    {
        this.AllEditButton.SetActive(!flag);
    }

    /// <summary>
    /// A null setting loads the artifact widget at position 0 with taps on and turns seasonal mode
    /// off.
    /// </summary>
    public void SetPartyGUISetting(QuestManager.QuestPartySetting _setting) {
        if (_setting != null) {

			if (AllEditButton != null) {
				AllEditButton.SetActive(_setting.IsEditFlag);
            }

			SetGrpChangeBtn(_setting.IsGrpEditFlag);

            // Only the entry at BgIndex can be shown, and only when IsHideBackGroundImage is
            // false; every other entry is hidden.
            for (int i = 0; i < PartyBgList.Count; i++) {
                if( PartyBgList[i] == null ) continue;
                if (i == (int)_setting.BgIndex) {
                    UIUtil.SetActive(PartyBgList[i], _setting.IsHideBackGroundImage == false);
                }
                else {
                    UIUtil.SetActive(PartyBgList[i], false);
                }
            }

            // アーティファクトセットされてたら表示
            if (_setting.IsArtifactDisp && Singleton<ArtifactManager>.Instance.IsEnableDeck()) {
                // With no deck for this party, the slot positions keep their current state.
                UserArtifactDeckData _deckData = Singleton<ArtifactManager>.Instance.GetUserArtifactDeck(PartyNumber);
                if (_deckData != null)
                {
                    Dictionary<string, object> _paramW = new Dictionary<string, object>();
                    _paramW.Add("iconType", WidgetArtifactIcon.TYPE.QUEST_CONFIRM);
                    _paramW.Add("afDatas", _deckData.RefUserArtifactDatas);
                    artifactSlot = (WidgetArtifactSlot)UIManager.LoadCommonWidget("WidgetArtifactSlot", _paramW, null);
                    for (int i = 0; i < ArtifactSlotPosList.Count; i++)
                    {
                        if (ArtifactSlotPosList[i] == null) continue;
                        // Only position ArtifactPosIdx holds the widget, and its tap collider
                        // follows IsArtifactTap.
                        if ( i == _setting.ArtifactPosIdx )
                        {
                            UIUtil.SetActive(ArtifactSlotPosList[i], true);
                            NGUITools.AddChildWithoutInstantiate(ArtifactSlotPosList[i], artifactSlot.gameObject);
                            BoxCollider _boxCol = ArtifactSlotPosList[i].GetComponent<BoxCollider>();
                            if (_boxCol != null) _boxCol.enabled = _setting.IsArtifactTap;
                        }
                        else
                        {
                            UIUtil.SetActive(ArtifactSlotPosList[i], false);
                        }
                    }
                }
            }
            else
            {
                // Decks disabled or display off: taps are off, and the positions stay visible only
                // when IsArtifactDisp is true, empty.
                for (int i = 0; i < ArtifactSlotPosList.Count; i++)
                {
                    if (ArtifactSlotPosList[i] == null) continue;
                    BoxCollider _boxCol = ArtifactSlotPosList[i].GetComponent<BoxCollider>();
                    if (_boxCol != null) _boxCol.enabled = false;
                    UIUtil.SetActive(ArtifactSlotPosList[i], _setting.IsArtifactDisp);
                }
            }

            // Only disables; when details are allowed the colliders keep their current state.
            if( _setting.IsShowMonsterDetail == false  ) {
                foreach (GameObject iconObj in MonsterIconList) {
                    BoxCollider iconCol = iconObj.GetComponentInChildren<BoxCollider>();
                    if (iconCol != null) {
                        iconCol.enabled = _setting.IsShowMonsterDetail;
                    }
                }
            }

            // Does not reload the icons; the new value shows up at the next UpdateMonsterIcons or
            // information modal.
            this.IsArenaSeasonal = _setting.IsArenaSeasonal;
        } else {
            this.LoadArtifactSlotWidget();
            this.IsArenaSeasonal = false;
        }
    }

    /// <summary>
    /// Unity's object test also treats a destroyed widget as missing; the widget always goes to
    /// position 0 with taps on.
    /// </summary>
    public void LoadArtifactSlotWidget() {
        if (this.artifactSlot) return;
        if (Singleton<ArtifactManager>.Instance.IsEnableDeck()) {
            UserArtifactDeckData _deckData = Singleton<ArtifactManager>.Instance.GetUserArtifactDeck(PartyNumber);
            if (_deckData != null) {
                Dictionary<string, object> _paramW = new Dictionary<string, object>();
                _paramW.Add("iconType", WidgetArtifactIcon.TYPE.QUEST_CONFIRM);
                _paramW.Add("afDatas", _deckData.RefUserArtifactDatas);
                artifactSlot = (WidgetArtifactSlot)UIManager.LoadCommonWidget("WidgetArtifactSlot", _paramW, null);
                for (int i = 0; i < ArtifactSlotPosList.Count; i++) {
                    if (ArtifactSlotPosList[i] == null) continue;
                    if (i == 0) {
                        UIUtil.SetActive(ArtifactSlotPosList[i], true);
                        NGUITools.AddChildWithoutInstantiate(ArtifactSlotPosList[i], artifactSlot.gameObject);
                        BoxCollider _boxCol = ArtifactSlotPosList[i].GetComponent<BoxCollider>();
                        if (_boxCol != null) _boxCol.enabled = true;
                    } else {
                        UIUtil.SetActive(ArtifactSlotPosList[i], false);
                    }
                }
            }
        } else {
            // Decks disabled: taps are turned off but visibility is left as is.
            for (int i = 0; i < ArtifactSlotPosList.Count; i++) {
                if (ArtifactSlotPosList[i] == null) continue;
                BoxCollider _boxCol = ArtifactSlotPosList[i].GetComponent<BoxCollider>();
                if (_boxCol != null) _boxCol.enabled = false;
            }
        }
    }

    /// <summary>
    /// Loads one icon prefab per anchor, parents it and binds its click to the slot index; called
    /// from Initialize.
    /// </summary>
    private void BuildMonsterIcons()
    {
        MonsterIcons = new List<MonsterIcon>();

        for (int i = 0; i < MonsterIconList.Count; i++)
        {
            GameObject iconObj = null;

            // A filled slot loads the icon for its UserMonsterId; an empty one loads the blank
            // icon.
            if (PartyMonsterData[i] != null)
            {
				int monsterId = PartyMonsterData[i].data.UserMonsterId;
                iconObj = MonsterManager.LoadMonsterIconPrefab(monsterId, UIMonsterData.ICON_STATE.PARTY_MONSTER, IsArenaSeasonal);
            }
            else
            {
                iconObj = MonsterManager.LoadMonsterIconPrefab(DefaultMonsterIconID, UIMonsterData.ICON_STATE.BLANK, IsArenaSeasonal);
            }

            // Moves the whole icon hierarchy onto UIManager.LayerNoBlur.
            UIUtil.RecursiveLayerChange(iconObj.transform, UIManager.LayerNoBlur);

            MonsterIcon monsterIconWidget = iconObj.GetComponent<MonsterIcon>();

            MonsterIcons.Add(monsterIconWidget);

            NGUITools.AddChildWithoutInstantiate(MonsterIconList[i], iconObj);

            ResetCallBack(i);
        }
    }

    /// <summary>
    /// Removes every UIEventTrigger on the icon and adds one whose onClick calls OnClickMonster
    /// with this slot index bound; NGUI finds the method by name, so OnClickMonster must stay
    /// public with that name and an int parameter. Repeated refreshes leave one trigger per icon,
    /// not a growing stack.
    /// </summary>
    private void ResetCallBack(int index)
    {
        UIEventTrigger[] _trigs = MonsterIcons[index].gameObject.GetComponents<UIEventTrigger>();
        if (_trigs != null && _trigs.Length > 0)
        {
            foreach (UIEventTrigger _trig in _trigs) UnityEngine.Object.Destroy(_trig);
        }
        UIEventTrigger _clickTrigger = MonsterIcons[index].gameObject.AddComponent<UIEventTrigger>();
        EventDelegate _delegate = new EventDelegate();
        _delegate.Set(this, "OnClickMonster");
        _delegate.parameters[0] = new EventDelegate.Parameter(index);
        _clickTrigger.onClick.Add(_delegate);
    }

    /// <summary>
    /// Reuses the existing icon objects and sets IconState straight on the party's shared data
    /// entries.
    /// </summary>
    private void UpdateMonsterIcons(bool forceBorder = false)
    {
        if (PartyMonsterData == null) return;

        for (int i = 0; i < MonsterIcons.Count; i++)
        {
            UIMonsterData data = null;
            if (PartyMonsterData[i] != null)
            {
                data = PartyMonsterData[i];
                data.IconState = UIMonsterData.ICON_STATE.PARTY_MONSTER;
            }
            else
            {
                // A new empty data object stands in for a blank slot so the icon can show the
                // blank state.
                data = new UIMonsterData();
                data.IconState = UIMonsterData.ICON_STATE.BLANK;
            }

            MonsterIcons[i].UpdateData(data, IsArenaSeasonal);

            ResetCallBack(i);
        }
    }

	/// <summary>
	/// Icon id 0 means no icon was chosen, so a default is worked out from the group that holds
	/// PartyNumber.
	/// </summary>
	public void UpdatePartyGroupChangeObjs() {

		int iconId = masterDataManager.Instance.userDataInfo.CurrentPartyGroupIconId;
		if (iconId == 0) {
            iconId = MonsterManager.CalcDefaultPartyGrpIcon(userData.CalcPartyGrpIdxByTotalPartyIdx(PartyNumber));
		}

		MonsterManager.SetPartyGroupIcon(
            iconId,
			m_partyGrpIconTex,
			m_partyGrpIconSpr,
			m_partyGrpIconLabel,
			m_atlasMonsterIconFrame,
			m_atlasMonsterIcon);

		// Reapplies the button's own current state, so this only rechecks the deck count and the
		// NEW badge; it can hide the button but never show it.
		SetGrpChangeBtn(GrpChangeButton.activeSelf);
	}

	/// <summary>
	/// The button shows only when requested and AddDeckNum is above 0; the NEW badge shows while
	/// the button is visible and the "PTGRP_NEW_SHOWED" pref is 0.
	/// </summary>
	private void SetGrpChangeBtn(bool active)
	{
		// ボタン表示 
		if( GrpChangeButton != null ) {
			GrpChangeButton.SetActive(active && masterDataManager.Instance.userDataInfo.AddDeckNum > 0);
			bool showNew = false;
			if( GrpChangeButton.activeSelf && ElestPrefs.GetInt("PTGRP_NEW_SHOWED") == 0 ) {
				showNew = true;
			}
			GrpChangeNew.SetActive(showNew);
		}
	}

	private void Lock()
	{
		IsLock = true;
	}

	private void UnLock()
	{
		IsLock = false;
	}

    // なぜ ここにメッソドを定義しているのか？ EventDelegateによるパラメータ渡の都合上...
    public void OnClickMonster(int ButtonIndex) {
        // Checks run in order: local lock, tutorial, the confirm popup's locks and
        // translation-tutorial state, the tutorial overlay cursor, then m_CanPress and
        // AllowCallback; every early return after setWaitResponse(true) resets it to false so the
        // popup is not left waiting.
        if (IsLock) return;

        if (TutorialManager.Instance.IsTutorial) {
            // チュートリアル中に自体を変更させない
            return;
        }

        GameObject m_TutorialOverlay = UIManager.Internal.GetOverlay("TutorialOverlay", false);

        // With the advent boss sub-popup open its lock decides, otherwise the popup's wait flag;
        // once past, the flag is raised so more taps are refused until a modal callback clears it.
        if (m_PopupQuestConfirm) {
            if (m_PopupQuestConfirm.IsActiveSubPopAdventBoss()) {
                if (m_PopupQuestConfirm.IsLockedSubPop()) return;
            } else {
                if (m_PopupQuestConfirm.getWaitResponse()) return;
            }

            m_PopupQuestConfirm.setWaitResponse(true);

            // Translation tutorial whose monster check passes: the tap is dropped, and only when
            // the last used party is 1 is the balloon shown; stopping first restarts the 2.5 s
            // timer instead of running two.
            if (m_PopupQuestConfirm.getTransTutorialResponse() && TutorialManager.Instance.TransTutorialMonserCheck()) {
                m_PopupQuestConfirm.setWaitResponse(false);

                if (DataAgent.Instance.LastUsedParty == 1) {
                    StopCoroutine("TransBallonViewAnimation");
                    StartCoroutine("TransBallonViewAnimation");
                }

                return;
            } else if (m_PopupQuestConfirm.getTransTutorialResponse() && ButtonIndex != 5) {
                m_PopupQuestConfirm.setWaitResponse(false);
                return;
            } else if (m_PopupQuestConfirm.getTransTutorialResponse() && ButtonIndex == 5 && m_TutorialOverlay != null && !m_TutorialOverlay.GetComponent<TutorialOverlayManager>().IsAnyCursorActive()) {
                m_PopupQuestConfirm.setWaitResponse(false);
                return;
            }
        }

        // While a tutorial cursor is active, slots 0 to 3 are ignored.
        if (m_TutorialOverlay != null && m_TutorialOverlay.GetComponent<TutorialOverlayManager>().IsAnyCursorActive() && ButtonIndex < 4) {
			if (m_PopupQuestConfirm) {
				m_PopupQuestConfirm.setWaitResponse(false);
			}
            return;
        }

        // && binds tighter than ||, so the tap is blocked when m_CanPress exists and returns
        // false, or when AllowCallback is false.
        if ((m_CanPress != null && !m_CanPress() || !AllowCallback)) {
			if (m_PopupQuestConfirm) {
				m_PopupQuestConfirm.setWaitResponse(false);
			}
            UnLock();
            return;
        }

        GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_OK);

        // Indexes below 4 are monster slots: filled opens information, empty opens edit; any
        // higher index always opens edit.
        if (ButtonIndex < 4) {
            if (PartyMonsterData[ButtonIndex] != null) {
                OpenMonsterInformationPopup(ButtonIndex);
            } else {
                OpenQuestMonsterPartyEditPopup(ButtonIndex);
            }
        } else {
            OpenQuestMonsterPartyEditPopup(ButtonIndex);
        }

        // The popup's wait flag stays raised here; the opened modal's callback clears it.
        UnLock();
    }

    /// <summary>
    /// Started and stopped by name from OnClickMonster, so the name must stay as is.
    /// </summary>
    IEnumerator TransBallonViewAnimation()
    {
        string msg = UIManager.LocalizeKey("TRANS_TUTO_QUEST_PARTY");

        BallonTextActive(true,msg);
        yield return new WaitForSeconds(2.5f);

        BallonTextActive(false,msg);
        yield break;
    }

    /// <summary>
    /// Forwards to this widget's container, or to the QuestManager container when none is set.
    /// </summary>
    public void OnEventMonsterLoad() {
        if (IsLockedByQuestConfirm()) return;

        WidgetQuestPartyContainer _cont = m_container;
		if (_cont == null) {
			_cont = QuestManager.Instance.getQuestPartyContainer();
		}
        
        if (_cont != null) _cont.OnEventMonsterLoad();
    }

	/// <summary>
	/// Opens the party group modal for this total index; its result comes back through
	/// PartyGroupChanged.
	/// </summary>
	public void OnPartyGroupChange() {
        if (IsLock || IsLockedByQuestConfirm()) {
            return;
        }

        if (TutorialManager.Instance.IsTutorial) {
			// チュートリアル中に自体を変更させない
			return;
		}

		Dictionary<string, object> data = new Dictionary<string, object>();

		GestureManager.Instance.IsOtherUI = true;
        data.Add("CallerPtTotalIdx", PartyNumber);
        UIManager.ShowModal("PopupPartyGroup", data, PartyGroupChanged);
		
		UnLock();
	}

    /// <summary>
    /// Stricter than the checks in OnClickMonster: also blocks during the translation tutorial and
    /// while the party hint shows; without a confirm popup nothing blocks.
    /// </summary>
    private bool IsLockedByQuestConfirm() {
        if (m_PopupQuestConfirm) {
            if (m_PopupQuestConfirm.IsActiveSubPopAdventBoss()) {
                if (m_PopupQuestConfirm.IsLockedSubPop()) {
                    return true;
                }
            } else {
                if (m_PopupQuestConfirm.getWaitResponse()) {
                    return true;
                }
            }

            if (m_PopupQuestConfirm.getTransTutorialResponse()) {
                return true;
            }

            if (DataAgent.Instance.ShowPartyHint) {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Passes seasonal data when IsArenaSeasonal is set and asks the container whether this slot is
    /// a killer.
    /// </summary>
    private void OpenMonsterInformationPopup(int index) {
        if (PartyMonsterData[index] != null) {
            UIMonsterData monsterData = PartyMonsterData[index];

            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("monster:userMonsterData", this.IsArenaSeasonal ? monsterData.data.SeasonalMonsterData : monsterData.data);
            dic.Add("window:WidgetQuestParty", this); // Release Window なし
            dic.Add("isKiller", this.m_container != null && this.m_container.IsKiller(index));
            dic.Add("QuestPartySelect", true);

            GestureManager.Instance.IsOtherUI = true;

            UIManager.ShowModal(
                "ModalMonsterInformation",
                dic,
                delegate (Dictionary<string, object> callBackDic) {
                    // UpdateParty also clears IsOtherUI and the wait flag; the lines below do the
                    // same when no update was requested.
                    if (callBackDic.ContainsKey("RequiresMonsterUpdate")) {
                        this.UpdateParty(null);
                    }

                    GestureManager.Instance.IsOtherUI = false;
                    if (m_PopupQuestConfirm) m_PopupQuestConfirm.setWaitResponse(false);
                    // Weapons edited inside the modal are reported to the container for this
                    // party.
                    if (Singleton<WeaponManager>.Instance.IsDirtyUserWeaponData(true) && this.m_container != null) {
                        m_container.CbWeaponEdited(PartyNumber);
                    }
                },
                false);
        }
    }

    /// <summary>
    /// The parameter is overwritten with 5, so every edit opens in that mode whichever slot was
    /// tapped; the boss capture sub-popup is closed first.
    /// </summary>
    private void OpenQuestMonsterPartyEditPopup(int EditMonsterMode) {
		//Close BossCapture Popup
        if (m_PopupQuestConfirm) m_PopupQuestConfirm.OnTapCloseSubPopBossCapture();
        EditMonsterMode = 5; // Questの時は SotoQuestモード限定
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("CurrentEditParty", PartyNumber);
        dic.Add("EditMonsterMode", EditMonsterMode);
        dic.Add("SaveImmediately", true);
        dic.Add("IsArenaSeasonal", this.IsArenaSeasonal);

        // Ids set after Initialize through SetStageId or SetOrdealMonsterId are also sent.
        if (this.m_stageId > 0) {
            dic.Add("StageId", this.m_stageId);
        }
        if (this.m_ordealMonsterId > 0) {
            dic.Add("OrdealMonsterId", this.m_ordealMonsterId);
        }

        GestureManager.Instance.IsOtherUI = true;
        UIManager.ShowModal("WindowMonsterPartyEdit", dic, UpdateParty);
    }

	/// <summary>
	/// Callback of the edit, artifact and information modals: re-reads the party by PartyNumber
	/// (for the dummy party this swaps in real data), refreshes icons before the seasonal objects
	/// that read them, releases the UI and wait flag, then notifies listeners unless "IgnoreCb" is
	/// set.
	/// </summary>
	public void UpdateParty(Dictionary<string, object> data) {
		PartyMonsterData	= Singleton<MonsterManager>.Instance.monsterPartyList[PartyNumber].monsterData;

        UpdateMonsterIcons();

		UpdatePartyGroupChangeObjs();
        this.SetUpSeasonalObj();

        GestureManager.Instance.IsOtherUI = false;
        if (m_PopupQuestConfirm) m_PopupQuestConfirm.setWaitResponse(false);

        if (artifactSlot != null) {
            // Refreshed only when the artifact widget was created earlier.
            artifactSlot.UpdateSlotAll(Singleton<ArtifactManager>.Instance.GetUserArtifactDeck(PartyNumber).RefUserArtifactDatas);
        }

        bool ignoreCb = UIUtil.GetData(data, "IgnoreCb", false);
        if (ignoreCb) return;

        if (this.m_container != null) {
            this.m_container.CbPartyEdited(PartyNumber);
        }

        if (m_EditedParyCallBack != null) {
            m_EditedParyCallBack();
        }
    }

    /// <summary>
    /// On a party mismatch every icon's effect is cleared; otherwise icon i takes _settings[i], so
    /// _settings needs an entry for each icon.
    /// </summary>
    public void SetMonsterIconEffect(int _partyNum, MonsterIcon.MonsterIconSetting[] _settings) {
        for (int i = 0; i < MonsterIcons.Count; i++) {
            if( PartyNumber != _partyNum ) {
                MonsterIcons[i].SetMonsterEffect(default(MonsterIcon.MonsterIconSetting));
            } else {
                MonsterIcons[i].SetMonsterEffect(_settings[i]);
            }
        }
    }

    /// <summary>
    /// The group icon refresh always runs; a missing key or a negative "GrpChangedPtIdx" means no
    /// party changed, so the rest is skipped.
    /// </summary>
    public void PartyGroupChanged(Dictionary<string, object> data)
    {
        if (this.m_container != null) {
            this.m_container.CbPartyGrpIconUpdate();
        }
        
		int grpChangedIdx = UIUtil.GetData<int>(data, "GrpChangedPtIdx", -1);
		if( grpChangedIdx < 0 ) {
			return;
		}
		
		//パーティ構成が変わったので更新
		if (this.m_container != null) {
			this.m_container.CbPartyGrpChanged(grpChangedIdx);
		}

		if( m_groupChangedCallback != null ) {
			m_groupChangedCallback(grpChangedIdx);
		}
    }

    public void SetStageId(int _stageId)
    {
        this.m_stageId = _stageId;
    }

    public void SetOrdealMonsterId(int _monsterId)
    {
        this.m_ordealMonsterId = _monsterId;
    }

    /// <summary>
    /// Holds one callback only; a new registration replaces the old one.
    /// </summary>
    public void RegisterUpdateCallBack(Action _callBack)
	{
		m_EditedParyCallBack = _callBack;
	}

	public void RegisterGrpChangedCallback(Action<int> _callBack)
	{
		m_groupChangedCallback = _callBack;
	}

    public void ResetUpdateCallBack()
	{
		m_EditedParyCallBack = null;
		m_groupChangedCallback = null;
	}

	/// <summary>
	/// Nothing is reloaded here; the next UpdateParty reads the new party.
	/// </summary>
	public void SetPartyNumber(int _partyIdxByTotal)
	{
		PartyNumber = _partyIdxByTotal;
	}

    /// <summary>
    /// Runs only with artifact decks enabled and the confirm popup not locked; the result comes
    /// back through UpdateParty.
    /// </summary>
    public void ArtifactIconListOnTap() {
        if (!Singleton<ArtifactManager>.Instance.IsEnableDeck()) return;

        if (IsLockedByQuestConfirm()) {
            return;
        }

        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("partyIdx", PartyNumber);
        UIManager.ShowModal("WidgetEquipArtifact", data, UpdateParty);
    }

    /// <summary>
    /// Both seasonal objects hide under the PvP battle-ready modal; otherwise the message follows
    /// the icons and the bonus button needs arena seasonal mode and an active season.
    /// </summary>
    private void SetUpSeasonalObj() {
        var topModal = UIManager.GetTopModal();
        if (topModal is PopupPvPBattleReady) {
            UIUtil.SetActive(m_SeasonalMessageObj, false);
            UIUtil.SetActive(m_SeasonalBonusButton, false);
            return;
        }

        var isSeasonal = this.IsSeasonalPowerUp;
        UIUtil.SetActive(m_SeasonalMessageObj, isSeasonal);
        UIUtil.SetActive(m_SeasonalBonusButton, IsArenaSeasonal && Singleton<MonsterManager>.Instance.IsSeasonalValid);
    }

    /// <summary>
    /// Opens the seasonal list in level-up mode with no callback.
    /// </summary>
    public void OnTapSeasonalMonsterList() {
        var data = new Dictionary<string, object>();
        data.Add("IsLevelUp", true);
        UIManager.ShowModal("PopupSeasonalList", data, null, false);
    }
}
