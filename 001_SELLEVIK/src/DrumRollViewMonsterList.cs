/*
 * Runs a scrolling monster picker over DRVRowMonsterList rows. Setup fills SelectedData from the
 * saved party, and Begin builds PassingParameter and runs the base start-up with LoadMonsterData
 * as the loader. UpdateSelectList toggles tapped monsters and rebuilds rows on a change of fill
 * state, which is tracked here only as "FULL" or "EMPTY". Update reloads whenever the sort
 * behaviour changes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DrumRollViewMonsterList : DrumRollView
{
    /// <summary>
    /// Edit mode in which taps toggle monsters freely. Other modes commit the first pick to the
    /// party and hide the window.
    /// </summary>
    private const int MultipleEditMode = 5;
    public int PartyNumber;
    public int EditMode;

    public WindowMonsterPartyEdit ParentWindow;
    /// <summary>
    /// Raised only while Update reloads after a sort change, so the rebuilt rows can read it.
    /// </summary>
    private bool IsForcedUpdate = false;
    public List<UIMonsterData> ExternalDataSource;

    //Record Last Sort Method Used
    private MonsterManager.MONSTER_SORT_BEHAVIOUR LastBehaviour;
    public bool HasBegan = false;  // Use This To Make Sure Only Update Data After Begin();

    /// <summary>
    /// Fill state from the previous tap, compared with the new state to decide whether rows are
    /// rebuilt.
    /// </summary>
    private string BeforeUpdateCondition = "";

    /// <summary>
    /// Only records the current sort behaviour; Begin runs the base start-up instead.
    /// </summary>
    protected override void Start()
    {
        LastBehaviour = MonsterManager.CurrentBehaviour;
    }

    /// <summary>
    /// Clears the selection and, if MaxSelectCount equals the party maximum, copies the saved party
    /// in. Otherwise it warns and leaves the selection as reset.
    /// </summary>
    public void Setup()
    {
        ResetSelectedData();

        if (MaxSelectCount != MonsterManager.MonsterPartyMemberMax)
        {
            Debug.LogWarning("[WARNING]: Selectable Amount is not same to max member is party!");
            Debug.LogWarning("[WARNING]: Negelect This If Current MonsterList Is For Non-Editing!");
            return;
        }

        SyncSelectedData();
    }

    /// <summary>
    /// Parameters and the loader are set before base.Start() runs here. "SelectedList" holds the
    /// SelectedData array itself, so later toggles show through the dictionary.
    /// </summary>
    public void Begin()
    {
        PassingParameter = new Dictionary<string, object>();
        PassingParameter.Add("PartyNumber", PartyNumber);  
        PassingParameter.Add("UpdateMonsterData", false);
        PassingParameter.Add("SelectedList", SelectedData);
        PassingParameter.Add("Mode", EditMode);
        PassingParameter.Add("Data", Data);

        LoadData = LoadMonsterData;

        base.Start();

        if (ParentWindow != null)
            ParentWindow.UpdateSelectedIcons(false);

        HasBegan = true;
    }

    /// <summary>
    /// Copies each non-null party member into the slot with the same index; null members leave
    /// their slot as it was. PartyNumber must be a valid index into the party list.
    /// </summary>
    private void SyncSelectedData()
    {
        if (Singleton<MonsterManager>.Instance.monsterPartyList != null)
        {
            UIMonsterParty party = Singleton<MonsterManager>.Instance.monsterPartyList[PartyNumber];
            if (party != null)
            {
                List<UIMonsterData> monsterData = party.monsterData;
                if (monsterData != null)
                {
                    for (int i = 0; i < monsterData.Count; i++)
                    {
                        if (monsterData[i] != null)
                            SelectedData[i] = monsterData[i];
                    }
                }
            }
        }
    }

    /// <summary>
    /// Appends all of ExternalDataSource or, when that is null, the manager's list in the current
    /// sort order, and counts the items in MaxData. With both null nothing changes. Data is not
    /// cleared here, so a reload must follow ResetData.
    /// </summary>
    void LoadMonsterData()
    {
        MonsterManager.UpdateMonsterData();
        List<UIMonsterData> UIMonsterData = MonsterManager.GetMonsterDataList(MonsterManager.CurrentBehaviour);


        if (ExternalDataSource != null)
        {
            MaxData = 0;
            for (int i = 0; i < ExternalDataSource.Count; i++)
            {
                Data.Add(ExternalDataSource[i]);
                MaxData++;
            }
        }
        else if (UIMonsterData != null)
        {

            MaxData = 0;
            foreach (UIMonsterData element in UIMonsterData)
            {
                Data.Add(element);
                MaxData++;
            }
        }

        PassingParameter["Data"] = MonsterManager.CastToUIMonsterDataList(Data);

    }


    protected override void Update()
    {
        base.Update();

        // A sort change clears, reloads and rebuilds the list with IsForcedUpdate and
        // "UpdateMonsterData" raised only for that span. Recording the new behaviour afterwards
        // makes this happen once per change.
        if (LastBehaviour != MonsterManager.CurrentBehaviour)
        {
            IsForcedUpdate = true;

            PassingParameter["UpdateMonsterData"] = true;

            ResetData();

            LoadMonsterData();

            RebuildDrumRow();

            LastBehaviour = MonsterManager.CurrentBehaviour;

            PassingParameter["UpdateMonsterData"] = false;
            IsForcedUpdate = false;
        }
    }

    /// <summary>
    /// Hands the forced flag to each pooled row and has it rebuild its columns. Every pool entry
    /// must carry a DRVRowMonsterList.
    /// </summary>
    public override void RebuildDrumRow()
    {
        foreach (GameObject element in m_PoolObject)
        {
            DRVRowMonsterList MonsterDrumRollRowObject = element.GetComponent<DRVRowMonsterList>();
            MonsterDrumRollRowObject.IsForcedUpdate = IsForcedUpdate;
            MonsterDrumRollRowObject.InitColumns();
        }
    }

    /// <summary>
    /// Matches the tapped monster by MonsterId. If it is already selected, the cancel sound plays,
    /// and in multiple edit mode its slot is cleared. Otherwise the OK sound plays and the monster
    /// fills the first empty slot; outside multiple edit mode the party is updated and the window
    /// is hidden. With no free slot only the sound plays. A null ParentWindow just skips the window
    /// calls.
    /// </summary>
    public override void UpdateSelectList(System.Object ListItem)
    {

        InitBeforeUpdateCondition();

        UIMonsterData ItemToBeUpdated = (UIMonsterData)ListItem;
        int IDToBeUpdated = ItemToBeUpdated.data.MonsterId;

        int Index = -1, InsertedIndex = -1;
        for (int i = 0; i < SelectedData.Length; i++)
        {
            UIMonsterData SelectedItem = (UIMonsterData)SelectedData[i];
            if (SelectedItem == null) continue;
            int SelectedItemID = SelectedItem.data.MonsterId;
            if (IDToBeUpdated == SelectedItemID)
            {
                Index = i;
                break;
            }
        }

        if (Index >= 0) // Exist
        {
            UIMonsterData ExistItem = (UIMonsterData)SelectedData[Index];
            int ExistItemId = ExistItem.data.MonsterId;
            if (IDToBeUpdated == ExistItemId)
            {
                GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_CANCEL);
                if (EditMode == MultipleEditMode)
                {
                    SelectedData[Index] = null;
                    if (ParentWindow != null)
                        ParentWindow.UpdateSelectedIcons(false);
                }
            }
        }
        else // Not Yet Is Selected
        {
            GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_OK);
            for (int k = 0; k < SelectedData.Length; k++)
            {
                if (SelectedData[k] == null)
                {
                    SelectedData[k] = ListItem;
                    if (ParentWindow != null)
                        ParentWindow.UpdateSelectedIcons(false);
                    InsertedIndex = k;  // Remember This To Update Party

                    if (EditMode != MultipleEditMode && ParentWindow != null)
                    {
                        // Use This To Perform Pre-Check In Parent Object
                        ParentWindow.UpdateParty(PartyNumber, InsertedIndex);
                        ParentWindow.Hide();
                    }
                    break;
                }
            }
        }

        // Example with four slots: going from 0 to 1 selected gives "EMPTY" again, so no rebuild.
        // Filling the last slot gives "FULL" and rebuilds, and clearing one from full gives
        // "EMPTY" and rebuilds.
        string Condition = IsSelectedListFull(SelectedData) ? "FULL" : "EMPTY";

        if (!Condition.Equals(BeforeUpdateCondition))
        {
            RebuildDrumRow();
            BeforeUpdateCondition = Condition;
        }
        

    }

    /// <summary>
    /// Records only the empty and full cases. A partly filled selection keeps the previous tap's
    /// value, which is "" before any tap has recorded a state.
    /// </summary>
    private void InitBeforeUpdateCondition()
    {
        if (NumberOfItemInSelectedList() == 0)
            BeforeUpdateCondition = "EMPTY";
        else if (NumberOfItemInSelectedList() == SelectedData.Length)
            BeforeUpdateCondition = "FULL";
    }

    /// <summary>
    /// Compares each slot's UserMonsterId with the saved member at the same index; empty slots and
    /// slots past the saved list count as -1. Example: saved [10, 12] and selection [10, 12, 7]
    /// gives 7 against -1 at slot 2, so the result is true.
    /// </summary>
    public bool IsPartyDataGetDirty()
    {
        bool IsPartyDataDirty = false;

        List<int> MonsterPartyUserMonsterIdList = new List<int>();
        if (Singleton<MonsterManager>.Instance.monsterPartyList != null)
        {
            UIMonsterParty Party = Singleton<MonsterManager>.Instance.monsterPartyList[PartyNumber];
            if (Party != null)
            {
                List<UIMonsterData> MonsterDataList = Party.monsterData;
                if (MonsterDataList != null)
                {
                    for (int i = 0; i < MonsterDataList.Count; i++)
                    {
                        if (MonsterDataList[i] != null)
                            MonsterPartyUserMonsterIdList.Add(MonsterDataList[i].data.UserMonsterId);
                        else
                            MonsterPartyUserMonsterIdList.Add(-1);
                    }
                }
            }
        }

        for (int i = 0; i < SelectedData.Length; i++)
        {
            UIMonsterData Item = (UIMonsterData)SelectedData[i];

            int FindId = Item != null ? Item.data.UserMonsterId : -1;

            // Slots beyond the saved party's members count as empty.
            int SavedId = i < MonsterPartyUserMonsterIdList.Count ? MonsterPartyUserMonsterIdList[i] : -1;
            if (FindId != SavedId)
            {
                IsPartyDataDirty = true;
            }
        }
        return IsPartyDataDirty;
    }
}
