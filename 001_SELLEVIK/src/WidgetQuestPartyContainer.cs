/*
 * Shows three quest-party widgets in a scroll view as a looping carousel, so the player can swipe
 * between parties. The center slot holds the selected party of the current group, and the two side
 * slots hold the next and previous ones. BuildQuestParty creates the three widgets once, and
 * UpdateQuestParty and UpdateParty refill them. Update runs a per-frame state machine: after a
 * mouse release it either snaps the content back or slides it a full slot, then rotates the widget
 * list and refills only the slot that came around. The selection m_partyIdxByGrp is shared by all
 * these paths and is reported as a total party index through the index-change callback, while the
 * remaining public methods forward settings, callbacks and refresh requests to the slot widgets.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

public class WidgetQuestPartyContainer : UICommonWidget
{
    //-- Fields ---------------------------------------

    private const float PARTYSIZE = 900f;
    /// <summary>
    /// Distance the content moves per frame while animating. It is also the drag distance a release
    /// must reach to count as a swipe to another party.
    /// </summary>
    private const float scrollSpeed = 100.0f;

    [SerializeField]
    private UIScrollView m_scrollView = null;

    /// <summary>
    /// Receives the total party index of the new center when a swipe changes the selection. It is
    /// set only through UpdateQuestParty.
    /// </summary>
    private Action<int> CBOnIndexChange;

    /// <summary>
    /// Slot order matters, not list position on screen: index 0 is the center, 1 sits at +PARTYSIZE
    /// with the next party and 2 at -PARTYSIZE with the previous one. The list is rotated after
    /// each swipe to keep this mapping.
    /// </summary>
    private List<GameObject> MonsterPartyList;

    /// <summary>
    /// Advanced once per frame in Update; a new swipe is only detected while this is NONE.
    /// </summary>
    private ANIMATION_STATE m_animState = ANIMATION_STATE.NONE;

    /// <summary>
    /// Chosen at mouse release and read by every later state of the same animation.
    /// </summary>
    private DIRECTION TempDirection;

    /// <summary>
    /// Number of parties in the current group; all selection arithmetic wraps modulo this value.
    /// </summary>
    private int PartyMax;

    /// <summary>
    /// Set to 0 by UpdateQuestParty and not changed elsewhere in this class, so
    /// OpenPartyEditCurrentIndex acts on the center slot.
    /// </summary>
    private int CurrentIndex;
    [System.NonSerialized]
    private int m_partyIdxByGrp = 0;

    /// <summary>
    /// Read live by each widget through the CanPressWidget delegate built in BuildQuestParty.
    /// </summary>
    private bool WaitingForResponse = false;

    /// <summary>
    /// Keeps Initialize from creating the slot widgets a second time.
    /// </summary>
    private bool IsCached = false;

    /// <summary>
    /// Update and ResetPosition address slots 0, 1 and 2 directly, so the carousel logic depends on
    /// this staying 3.
    /// </summary>
    private int VisibleItem = 3;


    /// <summary>
    /// A value of zero or less means no stage: StageId is not passed to new widgets and
    /// OnEventMonsterLoad offers no ranking party load.
    /// </summary>
    private int WorldStagetId = 0;

    private QuestManager.QuestPartySetting m_PartySetting = null;

    private PopupQuestConfirm m_PopupQuestConfirm = null;

    private Action m_PartyEditCallBack = null;

    private Action<int> m_groupChangedCallback = null;
    /// <summary>
    /// Passed to every WidgetQuestParty.UpdateParty call made from this container, with IgnoreCb
    /// set to true.
    /// </summary>
    private readonly Dictionary<string, object> m_updateParamWQP = new Dictionary<string, object>
    {
        { "IgnoreCb", true },
    };

    /// <summary>
    /// Holds the last container that ran Initialize; nothing here clears it.
    /// </summary>
    private static WidgetQuestPartyContainer instance = null;

    /// <summary>
    /// Slot indexes of the two side parties, checked by CbPartyEdited.
    /// </summary>
    private static readonly int[] s_targetSideIndex = new int[] { 1, 2 };
    //-- Property ----------------------------

    /// <summary>
    /// 現在のパーティーインデックス
    /// </summary>
    public int GetCurrentPartyIdxTotal()
    {
        // Converts the group-relative selection into the index used across all groups.
        return masterDataManager.Instance.userDataInfo.ConvertPartyIdxByGrpToTotal(m_partyIdxByGrp);
    }

    public QuestManager.QuestPartySetting PartySetting
    {
        get
        {
            return m_PartySetting;
        }
    }


    public static WidgetQuestPartyContainer Instance
    {
        get
        {
            return instance;
        }
    }

    private bool IsArenaSeasonal
    {
        get
        {
            // False when no setting was supplied through the Initialize data.
            return (PartySetting != null) ? PartySetting.IsArenaSeasonal : false;
        }
    }


    //-- Method -------------------------------

    //loadボタンだけを有効化
    public void UpdateLoadButtons(bool value, int stageId)
    {
        // The stage id is stored for later calls such as OnEventMonsterLoad. The loop requires
        // BuildQuestParty to have run, because MonsterPartyList is indexed directly.
        WorldStagetId = stageId;

        for (int i = 0; i < VisibleItem; i++)
        {
            WidgetQuestParty widgetQuestParty = MonsterPartyList[i].GetComponent<WidgetQuestParty>();
            widgetQuestParty.SetLoadButtonActive(value, this);
        }
    }

    public void SetForAdventHint(int _stageId, int _ordealMonsterId)
    {
        WorldStagetId = _stageId;
        // The stage id is kept even when the widgets do not exist yet, so a later BuildQuestParty
        // passes it to each widget as StageId.
        if (MonsterPartyList == null)
        {
            return;
        }

        for (int i = 0; i < VisibleItem; i++)
        {
            WidgetQuestParty widgetQuestParty = MonsterPartyList[i].GetComponent<WidgetQuestParty>();
            widgetQuestParty.SetStageId(WorldStagetId);
            widgetQuestParty.SetOrdealMonsterId(_ordealMonsterId);
        }
    }

    //UICommonWidget
    public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
    {
        base.Initialize(data, cb);
        // Publishes this object through the static Instance property.
        instance = this;
        // The popup must be read before BuildQuestParty, which copies the reference into the data
        // of every slot widget.
        if (data != null && data.ContainsKey("PopupQuestConfirm"))
        {
            this.m_PopupQuestConfirm = (PopupQuestConfirm)data["PopupQuestConfirm"];
        }
        if (IsCached == false)
        {
            BuildQuestParty(data);
        }
    }

    public UIPanel GetDisplayPanel()
    {
        return m_scrollView.panel;
    }

    public void ChangeParent(GameObject Parent, bool _change2D = false)
    {
        NGUITools.AddChildWithoutInstantiate(Parent, base.gameObject);
        gameObject.SetActive(true);

        // With _change2D the container and its scroll view go onto the blur layer. Otherwise each
        // is moved to the no-blur layer only if it is currently on the blur layer, so any other
        // layer is left unchanged.
        if (_change2D)
        {
            gameObject.layer = UIManager.LayerBlur;
            m_scrollView.gameObject.layer = UIManager.LayerBlur;
        }
        else
        {
            if (gameObject.layer == UIManager.LayerBlur)
            {
                gameObject.layer = UIManager.LayerNoBlur;
            }
            if (m_scrollView.gameObject.layer == UIManager.LayerBlur)
            {
                m_scrollView.gameObject.layer = UIManager.LayerNoBlur;
            }
        }

        if (MonsterPartyList != null)
        {
            // Deactivating and reactivating each slot makes Unity run its disable and enable
            // handlers again under the new parent.
            foreach (GameObject v in MonsterPartyList)
            {
                v.SetActive(false);
                v.SetActive(true);
            }
        }
    }

    public void UpdateMonsterIcons()
    {
        for (int i = 0; i < VisibleItem; i++)
        {
            WidgetQuestParty widgetQuestParty = MonsterPartyList[i].GetComponent<WidgetQuestParty>();
            widgetQuestParty.UpdateParty(m_updateParamWQP);
        }
    }

    public void ScrollLock(bool value)
    {

        // Dragging and the slot arrows are switched together; a value of true locks both.
        m_scrollView.CanDrag = !value;
        for (int i = 0; i < VisibleItem; i++)
        {
            WidgetQuestParty widgetQuestParty = MonsterPartyList[i].GetComponent<WidgetQuestParty>();
            widgetQuestParty.SetActiveArrow(!value);
        }
    }

    public void EditButtonEnable(bool value)
    {
        for (int i = 0; i < VisibleItem; i++)
        {
            WidgetQuestParty widgetQuestParty = MonsterPartyList[i].GetComponent<WidgetQuestParty>();
            widgetQuestParty.AllEditButtonEnable(!value);
        }

    }

    public void BallonTextActive(bool active, string text = "")
    {
        for (int i = 0; i < VisibleItem; i++)
        {
            WidgetQuestParty widgetQuestParty = MonsterPartyList[i].GetComponent<WidgetQuestParty>();
            widgetQuestParty.BallonTextActive(active, text);
        }
    }


    public void UpdateQuestParty(Action<int> CallBack, bool _ignoreCallback = false)
    {
        // Monster and party data are refreshed first, so the refilled widgets read current values.
        MonsterManager.UpdateMonsterData();
        MonsterManager.UpdateMonsterParty();

        CurrentIndex = 0;
        // The selection restarts from the last used party, converted from a total index to an
        // index within the current group.
        int currentIndex = DataAgent.Instance.LastUsedParty;
        this.m_partyIdxByGrp = userData.ConvertTotalPartyIdxToByGrp(currentIndex);
        this.PartyMax = masterDataManager.Instance.userDataInfo.CurrentDeckNumByGrp;

        // Every slot is refilled and put back at its home x position.
        for (int i = 0; i < VisibleItem; i++)
        {
            int totalPartyIdx = GetTotalPartyIdx(i);
            UpdateParty(totalPartyIdx, MonsterPartyList[i]);
            ResetPosition(MonsterPartyList[i], i);
        }

        // With _ignoreCallback the previous index-change callback is kept. CbPartyGrpChanged
        // relies on this when it passes null.
        if (_ignoreCallback == false)
        {
            CBOnIndexChange = CallBack;
        }
    }

    /// <summary>
    /// パーティ編集時のコールバック登録
    /// </summary>
    public void SetUpdatePartyEditCallBack(Action _callBack)
    {
        // The stored callback is registered on a slot the next time UpdateParty fills it. Widgets
        // that are already filled keep the callbacks they had.
        m_PartyEditCallBack = _callBack;
    }

    /// <summary>
    /// パーティーグループ変更時のコールバック登録
    /// </summary>
    public void SetPartyGrpChangedCallback(Action<int> _callBack)
    {
        m_groupChangedCallback = _callBack;
    }

    /// <summary>
    /// パーティ編集時のコールバッククリア
    /// </summary>
    public void ResetUpdatePartyEditCallBack()
    {
        // Only clears the stored callbacks; filled widgets keep theirs until UpdateParty refills
        // them.
        m_PartyEditCallBack = null;
        m_groupChangedCallback = null;
    }

    public void BuildQuestParty(Dictionary<string, object> data)
    {
        bool hideBackGroundImage = false;
        MonsterManager.UpdateMonsterData();
        MonsterManager.UpdateMonsterParty();
        int currentIndex = DataAgent.Instance.LastUsedParty;

        this.m_partyIdxByGrp = userData.ConvertTotalPartyIdxToByGrp(currentIndex);
        this.PartyMax = masterDataManager.Instance.userDataInfo.CurrentDeckNumByGrp;

        if (null != data)
        {
            if (data.ContainsKey("Setting"))
            {
                // The setting is kept for later refills, and its flag decides whether the widgets
                // hide their background.
                m_PartySetting = (QuestManager.QuestPartySetting)data["Setting"];
                hideBackGroundImage = m_PartySetting.IsHideBackGroundImage;
            }
        }

        MonsterPartyList = new List<GameObject>();
        // One dictionary is reused for all three widgets. Only PartyNumber and, when set, StageId
        // change between iterations.
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        // Widgets call this delegate when pressed, so they see the current WaitingForResponse
        // value rather than one taken at build time.
        dictionary["CanPressWidget"] = new Func<bool>(() => !this.WaitingForResponse);
        dictionary["PartyNumber"] = 0;
        dictionary["hideBg"] = hideBackGroundImage;
        dictionary["PopupQuestConfirm"] = m_PopupQuestConfirm;
        dictionary["IsArenaSeasonal"] = this.IsArenaSeasonal;

        for (int i = 0; i < VisibleItem; i++)
        {
            // Example with PartyMax 4 and selection 0: slots 0, 1 and 2 receive the total indexes
            // converted from group indexes 0, 1 and 3.
            dictionary["PartyNumber"] = GetTotalPartyIdx(i);
            if (WorldStagetId > 0)
            {
                dictionary["StageId"] = WorldStagetId;
            }

            UIBase uIBase = UIManager.LoadCommonWidget("WidgetQuestParty", dictionary, null, true);
            WidgetQuestParty component = (WidgetQuestParty)uIBase;
            component.SetContainer(this);
            component.TutorialMode(TutorialManager.Instance.IsTutorial);
            component.ResetUpdateCallBack();
            component.SetPartyGUISetting(m_PartySetting);
            // The widgets become children of the scroll view, so a drag moves all three together.
            GameObject gameObject = NGUITools.AddChildWithoutInstantiate(
                m_scrollView.gameObject,
                uIBase.gameObject
            );
            ResetPosition(gameObject, i);
            MonsterPartyList.Add(gameObject);
        }
        IsCached = true;
    }

    /// <summary>
    /// Per-frame swipe handler. The state machine runs before the release check, so a swipe
    /// detected in one frame changes the selection on the next frame and starts moving on the frame
    /// after that.
    /// </summary>
    void Update()
    {
        switch (this.m_animState)
        {
            case ANIMATION_STATE.NONE:
                {
                    break;
                }

            case ANIMATION_STATE.ROTATION_START:
                {
                    // The selection changes and the callback fires at the start of the animation,
                    // before any slot has moved or been refilled.
                    m_animState = ANIMATION_STATE.ROTATION;
                    if (TempDirection == DIRECTION.LEFT)
                    {
                        // Moving the content left brings slot 1, the next party at +PARTYSIZE, to
                        // the center. Example with PartyMax 3: index 2 becomes 0.
                        m_partyIdxByGrp = (m_partyIdxByGrp + 1) % PartyMax;
                        this.CBOnIndexChange(masterDataManager.Instance.userDataInfo.ConvertPartyIdxByGrpToTotal(m_partyIdxByGrp));
                    }
                    else if (TempDirection == DIRECTION.RIGHT)
                    {
                        // Adding PartyMax keeps the operand non-negative. With PartyMax 3, index 0
                        // becomes 2.
                        m_partyIdxByGrp = (PartyMax + m_partyIdxByGrp - 1) % PartyMax;
                        this.CBOnIndexChange(masterDataManager.Instance.userDataInfo.ConvertPartyIdxByGrpToTotal(m_partyIdxByGrp));
                    }
                    break;
                }

            case ANIMATION_STATE.ROTATION:
                {
                    // The position already includes the distance the user dragged.
                    float curPos = m_scrollView.gameObject.transform.localPosition.x;
                    if (TempDirection == DIRECTION.LEFT)
                    {
                        // The content moves 100 per frame toward -PARTYSIZE, and the final frame
                        // moves only the remainder. Example: at -850 the remaining -50 is not
                        // below -100, so it moves -50, lands on -900 and ends.
                        if ((-PARTYSIZE - curPos) < -scrollSpeed)
                        {
                            m_scrollView.MoveRelative(new Vector3(-scrollSpeed, 0f));
                        }
                        else
                        {
                            m_scrollView.MoveRelative(new Vector3(-PARTYSIZE - curPos, 0f));
                            m_animState = ANIMATION_STATE.ROTATION_END;
                        }
                    }
                    else if (TempDirection == DIRECTION.RIGHT)
                    {
                        // Mirror of the left case. Example: at 820 the remaining 80 is not above
                        // 100, so it moves 80 to reach 900 and ends.
                        if ((PARTYSIZE - curPos) > scrollSpeed)
                        {
                            m_scrollView.MoveRelative(new Vector3(scrollSpeed, 0f));
                        }
                        else
                        {
                            m_scrollView.MoveRelative(new Vector3(PARTYSIZE - curPos, 0f));
                            m_animState = ANIMATION_STATE.ROTATION_END;
                        }
                    }
                    else if (TempDirection == DIRECTION.CENTER)
                    {
                        // CENTER returns the content to 0. Example: from 250 it moves -100, then
                        // -100, then the remaining -50.
                        if (Mathf.Abs(curPos) > scrollSpeed)
                        {
                            if (curPos > 0)
                            {
                                m_scrollView.MoveRelative(new Vector3(-scrollSpeed, 0f));
                            }
                            else
                            {
                                m_scrollView.MoveRelative(new Vector3(scrollSpeed, 0f));
                            }
                        }
                        else
                        {
                            m_scrollView.MoveRelative(new Vector3(-curPos, 0f));
                            m_animState = ANIMATION_STATE.ROTATION_END;
                        }
                    }
                    else
                    {
                        m_animState = ANIMATION_STATE.NONE;
                    }
                    break;
                }

            case ANIMATION_STATE.ROTATION_END:
                {
                    // At this point curPos is PARTYSIZE, -PARTYSIZE or 0.
                    float curPos = m_scrollView.gameObject.transform.localPosition.x;

                    if (TempDirection == DIRECTION.LEFT)
                    {
                        // The old slot 1, now centered on screen, becomes slot 0, and the old
                        // center becomes slot 2, the previous party. The old slot 2 is recycled as
                        // slot 1 and refilled with the party after the new selection.
                        GameObject tmp = MonsterPartyList[2];
                        MonsterPartyList[2] = MonsterPartyList[0];
                        MonsterPartyList[0] = MonsterPartyList[1];
                        MonsterPartyList[1] = tmp;

                        // m_partyIdxByGrp already holds the new selection, set in ROTATION_START.
                        int tmpNum = (PartyMax + m_partyIdxByGrp + 1) % PartyMax;
                        tmpNum = masterDataManager.Instance.userDataInfo.ConvertPartyIdxByGrpToTotal(tmpNum);
                        UpdateParty(tmpNum, MonsterPartyList[1]);
                    }
                    else if (TempDirection == DIRECTION.RIGHT)
                    {
                        // The old slot 2 becomes the center, and the old center becomes slot 1,
                        // the next party. The old slot 1 is recycled as slot 2 and refilled with
                        // the party before the new selection.
                        GameObject tmp = MonsterPartyList[1];
                        MonsterPartyList[1] = MonsterPartyList[0];
                        MonsterPartyList[0] = MonsterPartyList[2];
                        MonsterPartyList[2] = tmp;

                        int tmpNum = (PartyMax + m_partyIdxByGrp - 1) % PartyMax;
                        tmpNum = masterDataManager.Instance.userDataInfo.ConvertPartyIdxByGrpToTotal(tmpNum);
                        UpdateParty(tmpNum, MonsterPartyList[2]);
                    }
                    else
                    {
                    }
                    // Slots return to their home positions while the content shifts back by
                    // -curPos in the same frame, so nothing jumps on screen. The new center, which
                    // sat at +900 inside content at -900, now sits at 0 inside content at 0.
                    for (int i = 0; i < 3; i++)
                    {
                        ResetPosition(MonsterPartyList[i], i);
                    }

                    m_scrollView.MoveRelative(new Vector3(-curPos, 0f));
                    m_animState = ANIMATION_STATE.NONE;
                    break;
                }
        }

        // Only a release while idle starts an animation; releases during an animation are ignored.
        if ((Input.GetMouseButtonUp(0) == true) && (this.m_animState == ANIMATION_STATE.NONE))
        {
            // A release with the content at -100 or beyond swipes to the next party, and one at
            // +100 or beyond swipes to the previous party. A release at least 10 from 0 snaps
            // back, and a release closer than 10 leaves the content where it is.
            if (m_scrollView.gameObject.transform.localPosition.x <= -scrollSpeed)
            {
                this.TempDirection = DIRECTION.LEFT;
                this.m_animState = ANIMATION_STATE.ROTATION_START;
            }
            else if (m_scrollView.gameObject.transform.localPosition.x >= scrollSpeed)
            {
                this.TempDirection = DIRECTION.RIGHT;
                this.m_animState = ANIMATION_STATE.ROTATION_START;
            }
            else if (Mathf.Abs(m_scrollView.gameObject.transform.localPosition.x) >= 10.0f)
            {
                this.TempDirection = DIRECTION.CENTER;
                this.m_animState = ANIMATION_STATE.ROTATION_START;
            }
        }
    }

    private enum DIRECTION
    {
        CENTER,
        RIGHT,
        LEFT
    }

    private enum ANIMATION_STATE
    {
        NONE,
        ROTATION_START,
        ROTATION,
        ROTATION_END
    };

    /// <summary>
    /// パーティーインデックス 左、中央、右
    /// </summary>
    private int GetTotalPartyIdx(int i)
    {
        // Slot 0 maps to the selection, slot 1 to the next party and slot 2 to the previous one,
        // wrapping modulo PartyMax. A total index past the end of the monster party list falls
        // back to 0.
        int returnValue = 0;

        if (i == 0)
        {
            returnValue = m_partyIdxByGrp;
        }
        else if (i < VisibleItem - 1)
        {
            returnValue = Mathf.Abs((m_partyIdxByGrp + 1) % PartyMax);
        }
        else
        {
            returnValue = Mathf.Abs((m_partyIdxByGrp + PartyMax - 1) % PartyMax);
        }

        returnValue = masterDataManager.Instance.userDataInfo.ConvertPartyIdxByGrpToTotal(returnValue);
        if (returnValue >= MonsterManager.Instance.monsterPartyList.Count)
        {
            returnValue = 0;
        }
        return returnValue;
    }

    public void OnEventMonsterLoad()
    {
        // The load is offered only for a positive stage id whose own ranking entry has a deck.
        if (0 < WorldStagetId)
        {
            RankingData rankingData = RankingManager.Instance.getSelfRankingData(WorldStagetId, false);
            if (rankingData != null && rankingData.HasDeck())
            {
                OnLoadParty();
            }
        }
    }

    private void OnLoadParty()
    {
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        dictionary.Add("Title", UIManager.LocalizeTitleKey("QUEST_START_PARTY_LOAD", "パーティー読み込み"));
        dictionary.Add("Message", UIManager.LocalizeKey("QUEST_START_PARTY_LOAD", "以前試練に使用したパーティーを読み込みますか？"));
        dictionary.Add("Layout", ModalMessage.Layout.TWO_BUTTON);

        UIManager.ShowModal("ModalMessage", dictionary, delegate(Dictionary<string, object> x)
        {
            // Only a "success" response requests the party update, but the popup's waiting flag is
            // cleared for any response.
            if (x.ContainsKey("Response") && (string)x["Response"] == "success")
            {
                updateParty();
            }
            else
            {
            }

            if (m_PopupQuestConfirm)
            {
                m_PopupQuestConfirm.setWaitResponse(false);
            }
        }, false);
    }

    private void updateParty()
    {
        // The update is requested with this object. On success the stored party-edit callback
        // runs; no failure handler is passed.
        RankingData data = RankingManager.Instance.getSelfRankingData(WorldStagetId, true);
        RankingManager.Instance.RequestRankingPartyUpdate(data,
            UpdatePartyFromRankingSuccess,
            null,
            this);
    }

    private void UpdatePartyFromRankingSuccess()
    {
        if (m_PartyEditCallBack != null)
        {
            m_PartyEditCallBack();
        }
    }

    private void ToggleButtonOnSwipe(bool flag)
    {
        // Unlike the loops over VisibleItem, this applies to every widget in the list.
        foreach (GameObject tmp in MonsterPartyList)
        {
            WidgetQuestParty tmpQP = tmp.GetComponent<WidgetQuestParty>();
            tmpQP.AllowCallback = flag;
        }
    }

    private void ResetPosition(GameObject go, int Index)
    {
        // Sets the home x for a slot: 0 is the center, 1 is at +PARTYSIZE and 2 is at -PARTYSIZE.
        // Any other index leaves the position unchanged.
        Transform trans = go.transform;
        switch (Index)
        {
            case 0:
                {
                    Util.SetLocalX(trans, 0f);
                    break;
                }

            case 1:
                {
                    Util.SetLocalX(trans, PARTYSIZE);
                    break;
                }

            case 2:
                {
                    Util.SetLocalX(trans, -PARTYSIZE);
                    break;
                }
        }
    }

    private void UpdateParty(int _partyIdxByTotal, GameObject go)
    {
        WidgetQuestParty widgetQuestParty = go.GetComponent<WidgetQuestParty>();
        widgetQuestParty.TutorialMode(TutorialManager.Instance.IsTutorial);

        // Without a quest setting, the widget loads its artifact slot widget instead.
        if (m_PartySetting != null)
        {
            widgetQuestParty.SetPartyGUISetting(m_PartySetting);
        }
        else
        {
            widgetQuestParty.LoadArtifactSlotWidget();
        }


        widgetQuestParty.SetPartyNumber(_partyIdxByTotal);
        // Callbacks are cleared before the current ones are registered, so a recycled widget does
        // not keep callbacks from the party it showed before.
        widgetQuestParty.ResetUpdateCallBack();
        if (m_PartyEditCallBack != null)
        {
            widgetQuestParty.RegisterUpdateCallBack(m_PartyEditCallBack);
        }

        if (m_groupChangedCallback != null)
        {
            widgetQuestParty.RegisterGrpChangedCallback(m_groupChangedCallback);
        }
        
        widgetQuestParty.UpdateParty(m_updateParamWQP);
    }

    public void OpenPartyEditCurrentIndex()
    {
        // CurrentIndex is 0 here, which is the center slot.
        WidgetQuestParty widgetQuestParty = MonsterPartyList[CurrentIndex].GetComponent<WidgetQuestParty>();
        if (widgetQuestParty != null)
        {
            widgetQuestParty.OnClickMonster(5);
        }
    }

    /// <summary>
    /// パーティ編集後処理
    /// </summary>
    public void CbPartyEdited(int _totalPartyIdx)
    {
        // 現在表示してるエリアのインデックスにのみ反映するため
        for (int i = 0; i < s_targetSideIndex.Length; ++i)
        {
            // The center slot is not checked here. A side slot is refilled only when it shows the
            // edited party; with PartyMax 2 and selection 0, both sides show party 1 and both are
            // refilled.
            int sideIndex = s_targetSideIndex[i];
            int currentTotal = GetTotalPartyIdx(sideIndex);
            if (currentTotal != _totalPartyIdx)
            {
                continue;
            }

            UpdateParty(currentTotal, MonsterPartyList[sideIndex]);
        }
    }

    public void CbPartyGrpChanged(int _totalPartyIdx)
    {
        // パーティーグループ変更により、選択可能な総パーティ数、選択状況が変わるので
        // 全部更新する
        UpdateQuestParty(null, true);
    }

    public void CbPartyGrpIconUpdate()
    {
        for (int i = 0; i < MonsterPartyList.Count; ++i)
        {
            // Unity's null check skips slot objects that have been destroyed.
            if (MonsterPartyList[i])
            {
                MonsterPartyList[i].GetComponent<WidgetQuestParty>().UpdatePartyGroupChangeObjs();
            }
        }
    }

    /// <summary>
    /// 武器変更後処理
    /// </summary>
    public void CbWeaponEdited(int _totalPartyIdx)
    {
        // 再表示する
        UpdateMonsterIcons();
    }

    public void SetPartyMonsterEffect(MonsterIcon.MonsterIconSetting[] _settings)
    {
        for (int i = 0; i < VisibleItem; i++)
        {
            // Every slot receives the center party's total index, not its own.
            MonsterPartyList[i].GetComponent<WidgetQuestParty>().SetMonsterIconEffect(GetCurrentPartyIdxTotal(), _settings);
        }
    }

    public bool IsKiller(int _monsterIndex)
    {
        // Without a confirm popup, no monster counts as a killer.
        if (m_PopupQuestConfirm == null)
        {
            return false;
        }
        return m_PopupQuestConfirm.IsKiller(_monsterIndex);
    }

    /// <summary>
    /// 両サイドのパーティの非表示/表示
    /// 注）表示判定自体が無くなった場合はメモリリークが怖いので消してはいけない
    ///    それに備えて非表示負荷緩和対策はする
    /// </summary>
    public void SetActiveBothSideParty(bool _active)
    {
        // Only alpha changes, so the side objects stay active and keep their data.
        UIWidget leftParty = MonsterPartyList[1].GetComponent<UIWidget>(); //左
        if (leftParty != null)
        {
            if (_active == true)
            {
                leftParty.alpha = 1f;
            }
            else
            {
                leftParty.alpha = 0f;
            }
        }

        UIWidget rightParty = MonsterPartyList[2].GetComponent<UIWidget>(); //右
        if (rightParty != null)
        {
            if (_active == true)
            {
                rightParty.alpha = 1f;
            }
            else
            {
                rightParty.alpha = 0f;
            }
        }
    }

    public void SetWidgetQuestPartyGUISetting(QuestManager.QuestPartySetting _setting)
    {
        foreach (GameObject tmp in MonsterPartyList)
        {
            WidgetQuestParty tmpQP = tmp.GetComponent<WidgetQuestParty>();
            tmpQP.SetPartyGUISetting(_setting);
        }
    }

    #region debug
    /// <summary>
    /// Because of the Conditional attribute, calls to this method are dropped unless
    /// DEBUG_WIDGET_QP_CONTAINER is defined.
    /// </summary>
    [Conditional("DEBUG_WIDGET_QP_CONTAINER")]
    private void _DebugLog(object message)
    {
        UnityEngine.Debug.Log("<color=lightblue>[WQPContainer] " + message + "</color>");
    }
    #endregion
}
