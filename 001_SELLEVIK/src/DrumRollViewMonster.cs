/*
 * Drives a scrolling picker that chooses monsters for one party. Setup clears SelectedData and,
 * when its size matches the party maximum, copies the saved party into it. Begin fills
 * PassingParameter, installs LoadMonsterData as the loader and runs the base start-up. Taps reach
 * UpdateSelectList, which toggles a monster in or out of SelectedData, notifies ParentWindow and
 * rebuilds the pooled rows when the fill state calls for it. Update reloads whenever the manager's
 * sort behaviour changes, and IsPartyDataGetDirty compares the selection with the saved party.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class DrumRollViewMonster : DrumRollView
{
    /// <summary>
    /// Edit mode in which taps toggle monsters freely. In any other mode the first pick is
    /// committed to the party and the window is hidden.
    /// </summary>
    private const int MultipleEditMode = 5;

    public int PartyNumber;
    public int EditMode;

    public WindowMonsterPartyEdit ParentWindow;

    public List<UIMonsterData> ExternalDataSource;

    public bool FirstTime = true;
    /// <summary>
    /// Fill state ("EMPTY", "EXIST" or "FULL") recorded at the start of each tap. Rows are rebuilt
    /// when the state after the tap differs from it.
    /// </summary>
    private string BeforeUpdateCondition = "";
    private bool IsForcedUpdate = false;
    /// <summary>
    /// One flag per selection slot, set by IsPartyDataGetDirty where that slot differs from the
    /// saved party.
    /// </summary>
    private bool[] DirtyFlags = new bool[4]; 

    //Record Last Sort Method Used
    private MonsterManager.MONSTER_SORT_BEHAVIOUR LastBehaviour;
    public bool HasBegan = false;  // Use This To Make Sure Only Update Data After Begin();
    /// <summary>
    /// Set when a tap starts from a partly filled selection, so rows are rebuilt even though the
    /// state stays "EXIST".
    /// </summary>
    private bool ForceRebuild;

    /// <summary>
    /// Only records the sort behaviour; the base start-up runs later, from Begin.
    /// </summary>
    protected override void Start()
    {
        LastBehaviour = MonsterManager.CurrentBehaviour;
    }

    /// <summary>
    /// Clears the selection and then copies in the saved party. When MaxSelectCount differs from
    /// the party maximum, the view counts as non-editing: it only logs warnings and leaves the
    /// selection as ResetSelectedData left it.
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

        if (!MonsterManager.getForceAbilityGrep())
            SyncSelectedData();
    }

    /// <summary>
    /// PassingParameter and LoadData are in place before base.Start() runs here, and HasBegan is
    /// raised last so Update stays idle until then. "SelectedList" holds the SelectedData array
    /// itself, so later toggles show through the dictionary. "Data" starts as Data and is replaced
    /// by LoadMonsterData.
    /// </summary>
    public void Begin()
    {
        PassingParameter = new Dictionary<string, object>();
        PassingParameter.Add("PartyNumber", PartyNumber);
        PassingParameter.Add("SelectedList", SelectedData);
        PassingParameter.Add("FirstTime", FirstTime);
        PassingParameter.Add("Mode", EditMode);
        PassingParameter.Add("UpdateMonsterData", false);
        PassingParameter.Add("Data", Data);

        LoadData = LoadMonsterData;

        base.Start();

        if (ParentWindow != null)
            ParentWindow.UpdateSelectedIcons(false);

        HasBegan = true;
    }

    /// <summary>
    /// Copies each non-null saved member into the slot with the same index; a null member leaves
    /// its slot untouched. A missing list or party, or an out-of-range PartyNumber, returns without
    /// changes.
    /// </summary>
    public void SyncSelectedData()
    {
        if (Singleton<MonsterManager>.Instance.monsterPartyList == null)                            return;
        if (PartyNumber < 0 || PartyNumber >= Singleton<MonsterManager>.Instance.monsterPartyList.Count) return;
        if (Singleton<MonsterManager>.Instance.monsterPartyList[PartyNumber] == null)               return;
        if (Singleton<MonsterManager>.Instance.monsterPartyList[PartyNumber].monsterData == null)   return;

        List<UIMonsterData> monsterData = Singleton<MonsterManager>.Instance.monsterPartyList[PartyNumber].monsterData;
        for (int i = 0; i < monsterData.Count; i++)
        {
            if (monsterData[i] != null)
                SelectedData[i] = monsterData[i];
        }
    }

    /// <summary>
    /// Calls MonsterManager.UpdateMonsterData, then appends items to Data and counts them in
    /// MaxData. A non-null ExternalDataSource wins over the manager's sorted list even when it is
    /// empty, which gives a MaxData of 0; with both null nothing changes. Data is appended to, not
    /// cleared, so a reload must follow ResetData, as in Update.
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
        if (HasBegan == false) return;

        base.Update();

        // On a sort change the list is cleared, reloaded in the new order and rebuilt. Both flags
        // are raised only for that span so the rebuilt rows see them, and LastBehaviour is updated
        // so this happens once per change.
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
    /// Gives every live pooled row the current selection and the forced flag, then has it rebuild
    /// its columns. The static TempMonsterIconDict shared by the rows is replaced with an empty
    /// dictionary after each row.
    /// </summary>
    public override void RebuildDrumRow()
    {
        foreach (GameObject element in m_PoolObject)
        {
            if (element == null) continue;
            DRVRowMonster MonsterDrumRollRowObject = element.GetComponent<DRVRowMonster>();
            MonsterDrumRollRowObject.UpdateSelectedList(SelectedData);
            MonsterDrumRollRowObject.IsForcedUpdate = IsForcedUpdate;
            MonsterDrumRollRowObject.InitColumns();
            DRVRowMonster.TempMonsterIconDict = new Dictionary<int, MonsterIcon>();
        }
    }

    /// <summary>
    /// Matches the tapped monster by MonsterId, not UserMonsterId. If it is already selected, the
    /// cancel sound plays, and only in multiple edit mode is its slot cleared. Otherwise the OK
    /// sound plays and the monster fills the first empty slot; outside multiple edit mode the party
    /// is updated at that slot and the window is hidden. With no free slot only the sound plays.
    /// ParentWindow must be assigned here.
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
            if (SelectedItem == null)
                continue;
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
                    ParentWindow.UpdateSelectedIcons(true);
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
                    ParentWindow.UpdateSelectedIcons(true);
                    InsertedIndex = k;  // Remember This To Update Party

                    if (EditMode != MultipleEditMode)
                    {
                        // Use This To Perform Pre-Check In Parent Object
                        ParentWindow.UpdateParty(PartyNumber, InsertedIndex);
                        ParentWindow.Hide();
                    }
                    break;
                }
            }
        }

        string Condition;
        if (IsSelectedListFull(SelectedData))
            Condition = "FULL";
        else if (IsDataExistInSelectedList)
            Condition = "EXIST";
        else
            Condition = "EMPTY";

        // Example with four slots: a first pick turns "EMPTY" into "EXIST" and rebuilds. A third
        // pick keeps "EXIST", but ForceRebuild still rebuilds. When both apply, the rows are
        // rebuilt twice.
        if (!Condition.Equals(BeforeUpdateCondition))
        {
            RebuildDrumRow();
            BeforeUpdateCondition = Condition;
        }
        if (ForceRebuild)
        {
            ForceRebuild = false;
            RebuildDrumRow();
        }
    }
    /// <summary>
    /// Counts the filled slots: 0 is "EMPTY", all slots is "FULL", and anything in between is
    /// "EXIST", which also requests a forced rebuild.
    /// </summary>
    private void InitBeforeUpdateCondition()
    {
        int Number = NumberOfItemInSelectedList();
        if (Number == 0)
            BeforeUpdateCondition = "EMPTY";
        else if (Number == SelectedData.Length)
            BeforeUpdateCondition = "FULL";
        else
        {
            BeforeUpdateCondition = "EXIST";
            ForceRebuild = true;
        }
    }

    /// <summary>
    /// Compares each slot's UserMonsterId with the saved member at the same index, with -1 standing
    /// for empty. Example: saved [10, 12] and selection [10, null, null] gives -1 against 12 at
    /// slot 1, so that slot is flagged and the result is true. An out-of-range PartyNumber logs an
    /// error and returns false.
    /// </summary>
    public bool IsPartyDataGetDirty()
    {
        bool IsPartyDataDirty = false;

        List<int> MonsterPartyUserMonsterIdList = new List<int>();
        if (Singleton<MonsterManager>.Instance.monsterPartyList != null)
        {
            if (PartyNumber < 0 || PartyNumber >= Singleton<MonsterManager>.Instance.monsterPartyList.Count)
            {
                Debug.LogError("PartyNumber is out of range:" + PartyNumber);
                return false;
            }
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
        
        for (int i = 0; i < SelectedData.Length;i++)
        {
            UIMonsterData Item = (UIMonsterData)SelectedData[i];

            int FindId = Item != null ? Item.data.UserMonsterId : -1;

            // Slots beyond the saved party, or with no saved party at all, count as empty.
            int SavedId = i < MonsterPartyUserMonsterIdList.Count ? MonsterPartyUserMonsterIdList[i] : -1;
            if (FindId != SavedId)
            {
                DirtyFlags[i] = true;
                IsPartyDataDirty = true;
            }
        }
        return IsPartyDataDirty;
    }

    /// <summary>
    /// Returns the live array, so callers see later changes.
    /// </summary>
    public bool[] GetDirtyFlags()
    {
        return DirtyFlags;
    }
}
