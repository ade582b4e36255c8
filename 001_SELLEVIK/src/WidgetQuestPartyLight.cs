/*
 * Creates one light monster icon under each assigned slot GameObject, then fills those icons from
 * party data. Initialize sets up the tween and creates the icon list before loading the icons, so
 * SetMonsters only works after Initialize has run. Both SetMonsters overloads walk every slot and
 * pass either a monster or an empty flag. SetIconToObject maps each slot to its icon by skipping
 * the unassigned slots, which matches the order in which the icons were created.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WidgetQuestPartyLight : UICommonWidget {
    [SerializeField]
    private List<GameObject> MonsterIconList;

    /// <summary>
    /// Filled in slot order with one icon per non-null slot, so it can be shorter than
    /// MonsterIconList and positions shift after an empty slot.
    /// </summary>
    private List<MonsterIconLight> MonsterIconLightList;

    /// <summary>
    /// Sets the widget's tween to a local X move with cubic ease-out, so the widget's GameObject
    /// must carry a AlviVoTween component.
    /// </summary>
    public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
    {
        base.Initialize(data, cb);
        AlviVoTween tween = base.gameObject.GetComponent<AlviVoTween>();
        tween.Ease = new CpEaseCubicOut();
        AlviVoTweenMoveXTo moveTween = new AlviVoTweenMoveXTo();
        moveTween.IsLocal = true;
        tween.Tween = moveTween;
        // Must exist before LoadWidgetIcons, because that method adds an icon to this list for
        // each assigned slot.
        MonsterIconLightList = new List<MonsterIconLight>();
        LoadWidgetIcons();
    }

    private void LoadWidgetIcons()
    {
        if (MonsterIconList != null) {
            for (int i = 0; i < MonsterIconList.Count; i++) {
                // `!!` uses Unity's bool conversion, which skips unassigned or destroyed slots;
                // SetIconToObject repeats the same test so that the indices stay in step.
                if (!!MonsterIconList[i]) {
                    GameObject iconObject = UIManager.LoadCommonWidget("WidgetMonsterIconLight", null, null, true).gameObject;
                    MonsterIconLight icon = iconObject.GetComponent<MonsterIconLight>();
                    icon.SetupDefaultIcon(false, false);
                    MonsterIconLightList.Add(icon);
                    NGUITools.AddChildWithoutInstantiate(MonsterIconList[i], iconObject);
                }
            }
        }
    }

    public void SetMonsters(UIMonsterParty _partyData)
    {
        // A null party returns early and leaves every icon unchanged, while a shorter party resets
        // its missing slots to the empty icon.
        if (_partyData == null) {
            return;
        }
        for (int i = 0; i < MonsterIconList.Count; i++) {
            // Example: a two-monster party with four slots fills slots 0 and 1 and sets slots 2
            // and 3 to the empty icon; an entry whose data is null also counts as empty.
            if (_partyData.monsterData.Count > i && !(_partyData.monsterData[i] == null) && !(_partyData.monsterData[i].data == null)) {
                SetIconToObject(_partyData.monsterData[i].data, i, false);
            }
            else {
                SetIconToObject(null, i, true);
            }
        }
    }

    /// <summary>
    /// Same slot walk as the other overload, but it works on user monster records, so it has no
    /// inner data field to check.
    /// </summary>
    public void SetMonsters(List<userMonsterData> _partyData)
    {
        if (_partyData == null) {
            return;
        }
        for (int i = 0; i < MonsterIconList.Count; i++) {
            if (_partyData.Count > i && !(_partyData[i] == null)) {
                SetIconToObject(_partyData[i], i, false);
            }
            else {
                SetIconToObject(null, i, true);
            }
        }
    }

    /// <summary>
    /// MonsterIconLightList holds one icon per non-null slot, so a slot's icon is found by counting
    /// the non-null slots before it.
    /// </summary>
    private void SetIconToObject(userMonsterData _monsterData, int _index, bool _isNullMonster)
    {
        if (MonsterIconList != null && MonsterIconList.Count > _index && !!MonsterIconList[_index]) {
            int iconIndex = 0;
            // Example: with slots [A, null, C] and index 2, only slot 0 is counted, so iconIndex
            // is 1, the second icon created.
            for (int j = 0; j < _index; j++) {
                if (!!MonsterIconList[j]) {
                    iconIndex++;
                }
            }
            MonsterIconLight monsterIconLight = MonsterIconLightList[iconIndex];
            if (_isNullMonster) {
                monsterIconLight.SetupDefaultIcon(true, false);
            }
            else {
                monsterIconLight.SetupMultiplayerMonster(_monsterData, true);
            }
            // Clears the selection highlight on every update, whether the slot is filled or empty.
            monsterIconLight.SetSelectIcon(false);
        }
    }
}
