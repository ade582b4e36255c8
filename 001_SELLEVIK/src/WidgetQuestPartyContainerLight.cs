/*
 * Shows a carousel of three lightweight party widgets that display monster lists from m_partyData,
 * and slides between them with tweens instead of dragging. BuildQuestParty creates the widgets
 * once as direct children, Initialize picks the party data, and UpdateQuestParty fills the three
 * slots around the first party of the group. MoveParty advances the selection and tweens the
 * current and incoming widgets. It counts their completions in TweenCount; once both have
 * reported, finish parks the third widget on the far side and refills it. TweenCount also blocks a
 * new move until that has happened.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WidgetQuestPartyContainerLight : UICommonWidget, IAlviVoTweenListener
{
    public class QuestPartyLightSetting
    {
        public QuestPartyLightSetting()
        {
        }
    }

    //-- Fields ---------------------------------------


    /// <summary>
    /// 遷移するまでの時間
    /// </summary>
    public float TweenTime = 0.4f;

    /// <summary>
    /// Slot spacing; the DIRECTION values multiply it to give the outgoing widget's tween target.
    /// </summary>
    private const float PARTYSIZE = 900f;

    /// <summary>
    /// Called after each move. It stays null until UpdateQuestParty sets it, and MoveParty checks
    /// it for null.
    /// </summary>
    private Action<int> CBOnIndexChange;

    /// <summary>
    /// This list is never rotated; CurrentIndex tracks which widget is centered.
    /// </summary>
    private List<GameObject> MonsterPartyList;

    private DIRECTION TempDirection;

    /// <summary>
    /// Zero when idle. MoveParty sets it to 1, and each tween completion adds one, so it wraps to 0
    /// after the second completion.
    /// </summary>
    private int TweenCount;

    private int PartyMax;

    /// <summary>
    /// Index into MonsterPartyList of the centered widget, stepped by one modulo 3 per move.
    /// </summary>
    private int CurrentIndex;

    private int VisibleItem = 3;

    [System.NonSerialized]
    private int m_partyIdxByGrp = 0;

    private bool IsCached = false;

    /// <summary>
    /// One monster list per party, indexed by total party index.
    /// </summary>
    private List<List<userMonsterData>> m_partyData;

    //-- Property ----------------------------

    public enum DIRECTION
    {
        /// <summary>
        /// These numeric values serve as the sign of the outgoing widget's tween target.
        /// </summary>
        LEFT = -1,
        RIGHT = 1,
    }

    //-- Method -------------------------------

    //UICommonWidget
    public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
    {
        base.Initialize(data, cb);
        if (IsCached == false)
        {
            BuildQuestParty(data);
        }

        // data must not be null here, because ContainsKey is called on it directly. With isMyParty
        // the player's own parties are loaded, and a PartyData entry of the right type replaces
        // them if present.
        if (data.ContainsKey("isMyParty") && (bool)data["isMyParty"])
        {
            m_partyData = MonsterManager.MonsterPartyListConverToList();
        }
        if (data.ContainsKey("PartyData") && data["PartyData"] is List<List<userMonsterData>>)
        {
            m_partyData = data["PartyData"] as List<List<userMonsterData>>;
        }
    }

    public void ChangeParent(GameObject Parent)
    {
        NGUITools.AddChildWithoutInstantiate(
            Parent,
            base.gameObject
        );
        if (MonsterPartyList != null)
        {
            foreach (GameObject v in MonsterPartyList)
            {
                // Deactivating and reactivating each slot runs its disable and enable handlers
                // again under the new parent.
                v.SetActive(false);
                v.SetActive(true);
            }
        }
    }

    public void UpdateQuestParty(Action<int> CallBack)
    {
        CurrentIndex = 0;
        // Unlike BuildQuestParty, the selection restarts at the first party of the group.
        m_partyIdxByGrp = 0;

        if (null != m_partyData)
        {
            PartyMax = m_partyData.Count;
        }
        this.PartyMax = masterDataManager.Instance.userDataInfo.CurrentDeckNumByGrp;

        for (int i = 0; i < VisibleItem; i++)
        {
            int totalPartyIdx = GetTotalPartyIdx(i);
            UpdateParty(totalPartyIdx, MonsterPartyList[i]);
            ResetPosition(MonsterPartyList[i], i);
        }

        // Stored on every call, including when the callback is null.
        CBOnIndexChange = CallBack;
    }

    public void BuildQuestParty(Dictionary<string, object> data)
    {
        int currentIndex = DataAgent.Instance.LastUsedParty;

        this.m_partyIdxByGrp = userData.ConvertTotalPartyIdxToByGrp(currentIndex);
        this.PartyMax = masterDataManager.Instance.userDataInfo.CurrentDeckNumByGrp;

        MonsterPartyList = new List<GameObject>();

        for (int i = 0; i < VisibleItem; i++)
        {
            // Widgets are loaded without data and parented directly to this object, so Move can
            // tween each one on its own.
            UIBase uIBase = UIManager.LoadCommonWidget("WidgetQuestPartyLight", null, null, true);
            GameObject gameObject = NGUITools.AddChildWithoutInstantiate(this.gameObject, uIBase.gameObject);
            ResetPosition(gameObject, i);
            MonsterPartyList.Add(gameObject);
        }
        IsCached = true;
    }

    //例えば３パーティ入れ替えた時に、現在左から２つ目なら２つ目のパーティが３つめに動く。そうでないと新しく作った１つ目が上書きされてしまう
    //     FirstIndex   CurrentIndex
    //     | 0 | 1 | 2 |    1 | 2 | 0 |    2 | 0 | 1 | 
    /// <summary>
    /// パーティーインデックス 左、中央、右
    /// </summary>
    private int GetTotalPartyIdx(int i)
    {
        // Same slot mapping as in the scroll-based container. Here the fallback to 0 applies when
        // m_partyData is missing or shorter than the total index.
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
        if (null == m_partyData || returnValue >= m_partyData.Count)
        {
            returnValue = 0;
        }
        return returnValue;
    }

    public void MoveParty(DIRECTION direction)
    {
        // A move requested while TweenCount is not 0, that is while the previous move's tweens are
        // still running, is ignored.
        if (TweenCount == 0)
        {
            TweenCount++;
            switch (direction)
            {
                case DIRECTION.LEFT:
                    {
                        TempDirection = DIRECTION.LEFT;
                        int tempNum = 0;
                        // The widget after the current one (mod 3) comes in, and the selection
                        // advances. Example: CurrentIndex 2 brings in widget 0.
                        tempNum = Mathf.Abs((this.CurrentIndex + 1) % VisibleItem);
                        m_partyIdxByGrp = Mathf.Abs((m_partyIdxByGrp + 1) % PartyMax);
                        Move(tempNum, DIRECTION.LEFT);
                        break;
                    }

                case DIRECTION.RIGHT:
                    {
                        TempDirection = DIRECTION.RIGHT;
                        int tempNum = 0;
                        // The widget before the current one comes in. Example: CurrentIndex 0
                        // brings in widget 2, and with PartyMax 3 selection 0 becomes 2.
                        tempNum = Mathf.Abs((CurrentIndex + VisibleItem - 1) % VisibleItem);
                        m_partyIdxByGrp = Mathf.Abs((m_partyIdxByGrp + PartyMax - 1) % PartyMax);
                        Move(tempNum, DIRECTION.RIGHT);
                        break;
                    }
            }
            if (this.CBOnIndexChange != null)
            {
                // The callback receives the selection after it passes through
                // ConvertTotalPartyIdxToByGrp.
                this.CBOnIndexChange(userData.ConvertTotalPartyIdxToByGrp(m_partyIdxByGrp));
            }
        }
    }

    /// <summary>
    /// Tweens the centered widget out to direction × PARTYSIZE and widget NextOrBack in to 0, then
    /// makes NextOrBack the current widget.
    /// </summary>
    private void Move(int NextOrBack, DIRECTION direction)
    {
        GameObject CurrentObj = MonsterPartyList[Mathf.Abs(CurrentIndex)];
        GameObject NextObj = MonsterPartyList[NextOrBack];

        Vector3 currentPos = CurrentObj.transform.localPosition;
        Vector3 nextPos = NextObj.transform.localPosition;

        // The container's own x offset is moved into the two children and the container is reset
        // to 0, so neither widget jumps on screen. Example: a container at -120 with its current
        // child at 0 ends with the child at -120 and the container at 0.
        float myPos = this.transform.localPosition.x;

        Util.SetX(this.transform, 0f);

        currentPos.x += myPos;
        nextPos.x += myPos;

        CurrentObj.transform.localPosition = currentPos;
        NextObj.transform.localPosition = nextPos;

        AlviVoTween tweenCurrent = CurrentObj.GetComponent<AlviVoTween>();
        // Both tweens report to this object, and each completion calls finish.
        tweenCurrent.Listener = this;
        ((AlviVoTweenMoveXTo)tweenCurrent.Tween).End = (float)direction * PARTYSIZE;
        tweenCurrent.DurationTime = TweenTime;
        tweenCurrent.Play();

        AlviVoTween tweenNext = NextObj.GetComponent<AlviVoTween>();
        tweenNext.Listener = this;
        ((AlviVoTweenMoveXTo)tweenNext.Tween).End = 0.0f;
        tweenNext.DurationTime = TweenTime;
        tweenNext.Play();

        CurrentIndex = NextOrBack;
    }

    public void OnTweenStart(AlviVoTween context)
    {
    }

    public void OnTweenUpdate(float value, AlviVoTween context)
    {
    }

    public void OnTweenComplete(AlviVoTween context)
    {
        finish();
    }

    public void OnTweenPause(AlviVoTween context)
    {
    }

    private void finish()
    {
        // Example: TweenCount is 1 after MoveParty, 2 after the first completion, and 3 % 3 = 0
        // after the second. That zero both unlocks MoveParty and triggers the refill below.
        TweenCount++;
        TweenCount %= 3;
        if (TweenCount < 1)
        {
            int tempNumR = Mathf.Abs((this.CurrentIndex + 1) % VisibleItem);
            int tempNumL = Mathf.Abs((CurrentIndex + VisibleItem - 1) % VisibleItem);
            // After LEFT, the widget after the current one is parked at +PARTYSIZE with the next
            // party; after RIGHT, the widget before is parked at -PARTYSIZE with the previous
            // party. Example: CurrentIndex 1 gives tempNumR 2 and tempNumL 0.
            if (TempDirection == DIRECTION.LEFT)
            {
                MonsterPartyList[tempNumR].transform.localPosition = new Vector3(PARTYSIZE, 0.0f, 0.0f);
                int dataNumber = Mathf.Abs((m_partyIdxByGrp + 1) % PartyMax);
                dataNumber = masterDataManager.Instance.userDataInfo.ConvertPartyIdxByGrpToTotal(dataNumber);
                UpdateParty(dataNumber, MonsterPartyList[tempNumR]);
            }
            else
            {
                MonsterPartyList[tempNumL].transform.localPosition = new Vector3(-PARTYSIZE, 0.0f, 0.0f);
                int dataNumber = Mathf.Abs((m_partyIdxByGrp + PartyMax - 1) % PartyMax);
                dataNumber = masterDataManager.Instance.userDataInfo.ConvertPartyIdxByGrpToTotal(dataNumber);
                UpdateParty(dataNumber, MonsterPartyList[tempNumL]);
            }
        }
    }

    private void ResetPosition(GameObject go, int Index)
    {
        // Same home positions as in the scroll-based container; used only when building and on a
        // full refresh.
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

    private void UpdateParty(int _totalPartyIdx, GameObject go)
    {
        // Without party data the widget keeps whatever it showed before, and an index past the end
        // falls back to the first party.
        if (null == m_partyData)
        {
            return;
        }
        if (_totalPartyIdx >= m_partyData.Count)
        {
            _totalPartyIdx = 0;
        }
        WidgetQuestPartyLight widgetQuestParty = go.GetComponent<WidgetQuestPartyLight>();
        widgetQuestParty.SetMonsters(m_partyData[_totalPartyIdx]);
    }
}
