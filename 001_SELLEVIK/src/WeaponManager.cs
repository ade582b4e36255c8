/*
 * Keeps the player's weapons in a dictionary keyed by user weapon id, holds static weapon master
 * tables, and decides which weapons a monster can equip. SetUserWeaponDataList merges server lists
 * and tracks new-weapon flags through a JSON list saved in ElestPrefs. The master setters must run
 * before any master lookup. Equip checks compare a weapon's attribute, size and puzzle pattern
 * with the action skills of the monster's current or final form. CheckForceUnEquipWeapon is a
 * polled state machine that finds weapons on monsters that can never equip them and asks the
 * server to unequip them, retrying on failure.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using Debug = UnityEngine.Debug;
using System.Text;

public class WeaponManager : Singleton<WeaponManager> {

    /// <summary>
    /// The lowest soul value, used by GetWeaponGrowthMasterFirst to find the first growth row.
    /// </summary>
    private const int SOUL_MIN = 1;

    // ElestPrefsで保存する NewフラグのリストのJSONファイル内のキー
    private const string JSON_KEY_NEWLIST = "newusrwpns";

    // =========================================================
    #region Enum

    private enum CHECK_STAT {
        /// <summary>
        /// States of the force-unequip check. INIT resets the retry counter, CHECK scans and sends,
        /// WAITING_RESPONSE waits for a callback, and FINISH stops checking until Init runs again.
        /// </summary>
        INIT = 0,
        CHECK,
        WAITING_RESPONSE,
        FINISH,
    }

    /// <summary>
    /// Sort keys for SortUserWeaponList; EQUIPABLE also breaks ties by the new flag.
    /// </summary>
    public enum WPN_SORT {
        WPNID = 0,
        EQUIPABLE,
        NEW,
    }

    /// <summary>
    /// Results of IsEquipableSomeday. NOW means a matching skill is already among the monster's
    /// current skills. NEED_EVOLVE means only a not-yet-held skill matches.
    /// </summary>
    public enum EQUIPABLE_STAT {
        IMPOSSIBLE = 0,
        NOW,
        NEED_EVOLVE,
        NEED_REBIRTH,
    }

    #endregion
    // =========================================================
    #region Member Variables

    private Dictionary<int, UserWeaponData> m_userWeaponDataList = new Dictionary<int, UserWeaponData>();
    /// <summary>
    /// Set by SetDiryUserWeaponData, then read and optionally cleared by IsDirtyUserWeaponData.
    /// </summary>
    private bool m_isDirtyUsrWpn;
    private WeaponManager.CHECK_STAT m_checkStat;
    /// <summary>
    /// Counts failed unequip requests. It is reset when leaving INIT and compared with a master
    /// retry limit in FailForceUnEquip.
    /// </summary>
    private int m_forceUnEquipRetryCnt;

    #endregion
    // =========================================================
    #region Helper Variables - webViewBaseURL

    private string m_webViewBaseURL = string.Empty;
	

	#endregion
    // =========================================================
    #region Master Data - weapon

    static private WeaponMasterCache[] s_wpnMaster;
    /// <summary>
    /// Growth rows grouped by weapon id, one list per weapon, built by SetWeaponGrowthMaster.
    /// </summary>
    static private Dictionary<int, List<WeaponGrowthMasterCache>> s_wpnGrowthMaster;
    static private WeaponActionSkillMasterCache[] s_wpnSkillMaster;

    #endregion
    // -----------------------------------------------------------------
    #region Access User Weapon Data

    public List<UserWeaponData> GetUserWeaponDatas() {
        // Returns a new list, so callers can sort or filter it without changing the dictionary;
        // the weapon objects themselves are shared.
        return new List<UserWeaponData>(m_userWeaponDataList.Values);
    }

    public UserWeaponData GetEquippedWeapon(int _usrMonsterId) {
        // Returns null when equipping is disabled or the user owns no weapons, because
        // IsEnableEquip(false) also requires a non-empty dictionary.
        if (m_userWeaponDataList == null || _usrMonsterId <= 0 || !IsEnableEquip(false)) {
            return null;
        }

        // Linear scan; if several weapons carry this monster id, the first met in dictionary order
        // is returned.
        foreach (KeyValuePair<int, UserWeaponData> pair in m_userWeaponDataList) {
            if (pair.Value.UserMonsterId == _usrMonsterId) {
                return pair.Value;
            }
        }

        return null;
    }

    public UserWeaponData GetUserWeaponDataByMasterId(int _weaponId) {
        if (m_userWeaponDataList == null || _weaponId <= 0) {
            return null;
        }

        // If several user weapons share the master id, the first one met in dictionary order is
        // returned.
        foreach (KeyValuePair<int, UserWeaponData> pair in m_userWeaponDataList) {
            if (pair.Value.WeaponId == _weaponId) {
                return pair.Value;
            }
        }

        return null;
    }

    public UserWeaponData GetUserWeaponData(int _userWpnId) {
        if(m_userWeaponDataList == null || _userWpnId <= 0) {
            return null;
        }

        if(m_userWeaponDataList.ContainsKey(_userWpnId)) {
            return m_userWeaponDataList[_userWpnId];
        }

        return null;
    }

    //////////////////////////////////////////////////////////////////////
    public void SetUserWeaponsAlreadyRead() {
        // Clears the new flag on every owned weapon and deletes the saved new list, so
        // CheckByNewList finds nothing to restore on a later initial set.
        foreach (KeyValuePair<int, UserWeaponData> pair in m_userWeaponDataList) {
            pair.Value.SetNew(false);
        }

        ElestPrefs.DeleteJson(ElestPrefs.JsonId.WEAPON_NEW_LIST);
    }

    #endregion
    // -----------------------------------------------------------------
    public static void ShowToast(string _message, System.Action _cb = null) {
        // Reuses the tutorial overlay to show a message. A tap closes the overlay and then runs
        // _cb, which SuccessForceUnEquip uses to finish its state change.
        GameObject obj = UIManager.ShowOverlay("TutorialOverlay");

        TutorialOverlayManager toolView = obj.GetComponent<TutorialOverlayManager>();
        toolView.ShowMessage(_message, TutorialOverlayManager.Middle);

        toolView.OnTap = () => {
            UIManager.CloseOverlay("TutorialOverlay");

            if (_cb != null) {
                _cb();
            }
        };
    }

    #region public Function : 強制外し機能連携

    /// <summary>
    /// Clears the Equipable flag on every owned weapon, the same flag GrepUserWeaponListForEquip
    /// sets.
    /// </summary>
    public void ResetEquipableData() {
        foreach (int key in m_userWeaponDataList.Keys) {
            m_userWeaponDataList[key].Equipable = false;
        }
    }

    //////////////////////////////////////////////////////////////////////
    public bool IsDirtyUserWeaponData(bool _clear = false) {
        // Returns the value from before any clearing, so a caller passing true sees each pending
        // change exactly once.
        bool isDirty = m_isDirtyUsrWpn;
        if (_clear) {
            m_isDirtyUsrWpn = false;
        }
        return isDirty;
    }

    public void SetDiryUserWeaponData() {
        m_isDirtyUsrWpn = true;
    }

    /// <summary>
    /// The master switch is checked first. With isForceOnlyChk the method returns after that switch
    /// alone; otherwise the user must also own at least one weapon.
    /// </summary>
    public bool IsEnableEquip(bool isForceOnlyChk = false) {
        if (!masterDataManager.Instance.isEnableWeapon(masterDataManager.CTRL_WEAPON.EQUIP)) {
            return false;
        }

        if (isForceOnlyChk) {
            return true;
        }

        if (m_userWeaponDataList.Count > 0) {
            return true;
        }
        return false;
    }

    public bool IsShowEquipNew() {
        // The badge shows while the stored value is 0, until ShowedEquipNew writes 1 under the
        // same key.
        if (IsEnableEquip() && ElestPrefs.GetInt("WEAPON_EQUIP_NEWED") == 0) {
            return true;
        }
        return false;
    }

    public void ShowedEquipNew() {
        ElestPrefs.SetData("WEAPON_EQUIP_NEWED", 1);
        ElestPrefs.Save();
    }
        
    public static bool IsSameSkillPattern(WeaponActionSkillMasterCache wpSkillA, WeaponActionSkillMasterCache wpSkillB) {
        // Two skills count as the same pattern when their PuzzleParam matches; size and attribute
        // are not compared here.
        if(wpSkillA.PuzzleParam == wpSkillB.PuzzleParam) {
            return true;
        }

        return false;
    }

    //  スキルアイコン設定
    public static void SetSkillIconTexture(WeaponActionSkillMasterCache weaponSkill, UISprite iconSprite, UILabel iconLabel) {
        // With no skill, the icon falls back to sprite icon_skill_1 with an empty label; null
        // widgets are skipped in both paths.
        if (weaponSkill == null) {
            UnityEngine.Debug.LogError("SetSkillIconTexture weaponSkill is null");
            if (iconSprite != null) {
                iconSprite.spriteName = "icon_skill_1";
            }
            if (iconLabel != null) {
                iconLabel.text = string.Empty;
            }
            return ;
        }
        
        if (iconSprite != null) {
            // The sprite name is icon_skill_ plus the colour value. The label is the localized
            // TYPE_TEXT_ key for the icon type, blank if the key is missing.
            iconSprite.spriteName = "icon_skill_" + weaponSkill.IconColor;
        }
        if (iconLabel != null) {
            iconLabel.text = UIManager.LocalizeKey("TYPE_TEXT_" + weaponSkill.IconType.ToString(), string.Empty);
        }
    }

    public static void SetSoulIconSprite(int soulNum, UISprite[] iconSprites, bool reverse = false) {
        // Shows the first soulNum sprites and hides the rest, and reverse swaps the two. For
        // example, soulNum 2 with 5 sprites shows indices 0–1 and hides 2–4.
        for (int index = 0; index < iconSprites.Length; index++) {
            if (iconSprites[index] == null) {
                continue;
            }

            if (index < soulNum) {
                iconSprites[index].gameObject.SetActive(!reverse);
            } else {
                iconSprites[index].gameObject.SetActive(reverse);
            }
        }
    }
    
    public static bool SetRarityIcon(GameObject _obj, int rare) {
        if (_obj == null) {
            return false;
        }

        // Rarity is zero-padded to four digits; for example, 3 gives ReaityIcon_Box_0003.
        UIUtil.UISprite_SetSprite(_obj, string.Format("ReaityIcon_Box_{0:D4}", rare));
        return true;
    }
    #endregion

    /// <summary>
    /// Judges whether a weapon fits this monster now or only later. It matches the weapon against
    /// the skills GetSkillListForEquip returns, which after rebirth are the current skills and
    /// otherwise those of the last evolution.
    /// </summary>
    public EQUIPABLE_STAT IsEquipableSomeday(UserWeaponData _usrWpnData, userMonsterData _usrMonsData) {
        if (_usrWpnData == null || _usrMonsData == null) {
            return EQUIPABLE_STAT.IMPOSSIBLE;
        }

        //  属性チェック - 非属性には装備できない
        if (_usrMonsData.Attribute != _usrWpnData.Master.Attribute) {
            return EQUIPABLE_STAT.IMPOSSIBLE;
        }

        IEnumerable<MonsterActionSkillTable.MonsterActionSkillData> skillList = GetSkillListForEquip(_usrMonsData);
        if (skillList == null) {
            return EQUIPABLE_STAT.IMPOSSIBLE;
        }

        // Collects the ids of matching skills the monster does not hold yet; unused slots stay 0.
        int[] possibleSkillIds = new int[3];

        // 装備の条件をチェックする前にすでに装備しているかどうかをチェックする
        int[] curActionSkillIds = _usrMonsData.ActionSkillIdList;

        int idx = 0;
        foreach (MonsterActionSkillTable.MonsterActionSkillData skillData in skillList) {
            //  サイズ比較 - 装備できるサイズでなければダメ
            if (skillData.Width == _usrWpnData.SkillMaster.Width &&
                skillData.Height == _usrWpnData.SkillMaster.Height &&
                skillData.SkillAttribute == _usrWpnData.Master.Attribute &&
                skillData.PuzzleParam == _usrWpnData.SkillMaster.PuzzleParam) {

                // A matching skill already in the monster's current list means the weapon fits
                // right now.
                for (int index = 0; index < curActionSkillIds.Length; index++) {
                    if (skillData.MonsterActionSkillId == curActionSkillIds[index]) {
                        return EQUIPABLE_STAT.NOW;
                    }
                }

                possibleSkillIds[idx++] = skillData.MonsterActionSkillId;
                if (possibleSkillIds.Length <= idx) {
                    UnityEngine.Debug.LogError("over skill num");
                    return EQUIPABLE_STAT.IMPOSSIBLE;
                }
            }
        }

        // Any positive collected id means a match the monster does not hold yet, giving
        // NEED_EVOLVE; an all-zero array means no match at all.
        for (int index = 0; index < possibleSkillIds.Length; index++) {
            if (possibleSkillIds[index] <= 0) {
                continue;
            }

            return EQUIPABLE_STAT.NEED_EVOLVE;
        }

        return EQUIPABLE_STAT.IMPOSSIBLE;
    }

    /// <summary>
    /// Meant to be called repeatedly. It returns true while a request is being sent or awaited, and
    /// false when the feature is off, nothing needs unequipping, or checking has finished.
    /// </summary>
    public bool CheckForceUnEquipWeapon() {
        if (m_checkStat == CHECK_STAT.INIT || m_checkStat == CHECK_STAT.CHECK) {
            if (!masterDataManager.Instance.isEnableWeapon(masterDataManager.CTRL_WEAPON.FORCE_UNEQUIP)) {
                return false;
            }

            // Only the first pass resets the retry count; a return to CHECK after a failure keeps
            // it.
            if (m_checkStat == CHECK_STAT.INIT) {
                m_forceUnEquipRetryCnt = 0;
                m_checkStat = CHECK_STAT.CHECK;
            }

            // With no weapons there is nothing to unequip, so checking ends until Init.
            if (this.m_userWeaponDataList == null || this.m_userWeaponDataList.Count <= 0) {
                m_checkStat = CHECK_STAT.FINISH;
                return false;
            }

            List<UserWeaponData> eqUWpnList = new List<UserWeaponData>();
            foreach (int key in this.m_userWeaponDataList.Keys) {
                UserWeaponData uwdWork = this.m_userWeaponDataList[key];
                if (uwdWork == null) {
                    continue;
                }

                // 装備されていなければ対象外
                if (uwdWork.UserMonsterId <= 0) {
                    continue;
                }
                
                // 装備先のモンスターが見つからなければ対象外
                UIMonsterData uMonsWork = MonsterManager.GetMonsterDataByUniqueID(uwdWork.UserMonsterId);
                if (uMonsWork == null) {
                    continue;
                }

                // 変身体装備不正チェック
                if (this.IsEquipableSomeday(uwdWork, uMonsWork.data) != EQUIPABLE_STAT.IMPOSSIBLE) {
                    continue;
                }

                // 上記を通過したものは、変身体装備不正と見做したリストへ追加
                eqUWpnList.Add(uwdWork);
            }

            if (eqUWpnList.Count <= 0) {
                m_checkStat = CHECK_STAT.FINISH;
                return false;
            }

            APIAccessParameter param = new APIAccessParameter();
            param.m_parameterDictionary = new Dictionary<string, object>();

            // Builds two parallel arrays, where index i pairs weapon eqUWpnIds[i] with its monster
            // eqUMonsIds[i].
            int eqUWpnCnt = eqUWpnList.Count;
            int[] eqUWpnIds = new int[eqUWpnCnt];
            int[] eqUMonsIds = new int[eqUWpnCnt];

            for (int i = 0; i < eqUWpnCnt; i++) {
                eqUMonsIds[i] = eqUWpnList[i].UserMonsterId;
                eqUWpnIds[i] = eqUWpnList[i].UserWeaponId;
            }

            param.m_parameterDictionary.Add("eqType", APIAccessForWeapon.EQUIP_TYPE.UNEQUIP);
            param.m_parameterDictionary.Add("eqUWpnIds", eqUWpnIds);
            param.m_parameterDictionary.Add("eqUMonsIds", eqUMonsIds);

            // The callbacks are named by string on this object. The state moves to
            // WAITING_RESPONSE right after, so later polls return true without resending.
            APIAgent.Instance.Access(APIAccessId.ID.WEAPON_EQUIP, this, "SuccessForceUnEquip", "FailForceUnEquip", param, false);
            m_checkStat = CHECK_STAT.WAITING_RESPONSE;
            return true;
        } else if (m_checkStat == CHECK_STAT.WAITING_RESPONSE) {
            return true;
        }

        return false;
    }

    /// <summary>
    /// The state stays WAITING_RESPONSE until the player taps the toast, so the caller keeps
    /// waiting while the notice is shown.
    /// </summary>
    private void SuccessForceUnEquip() {
        ShowToast(UIManager.LocalizeKey("FORCE_UNEQUIPPED_NOTIFY"), () => {
            this.m_checkStat = CHECK_STAT.FINISH;
        });
    }

    private void FailForceUnEquip() {
        // With a limit of 3, failures one to three each return to CHECK for a new scan and send,
        // and the fourth failure ends checking.
        int retryLimit = masterDataManager.Instance.GetConstNumber(masterDataManager.CONST_ID.FORCE_UNEQUIP_RETRY_LIMIT);
        if (m_forceUnEquipRetryCnt >= retryLimit) {
            m_checkStat = CHECK_STAT.FINISH;
            return;
        }

        m_forceUnEquipRetryCnt++;
        m_checkStat = CHECK_STAT.CHECK;
    }

    // 装備できる武器を強調表示したリストを作る
    public static void GrepUserWeaponListForEquip(List<UserWeaponData> data, userMonsterData equipMonster) {
        IEnumerable<MonsterActionSkillTable.MonsterActionSkillData> skillList = GetSkillListForEquip(equipMonster);
        // If the monster's skills cannot be resolved, the list is left untouched, including its
        // old Equipable flags.
        if (skillList == null) {
            return ;
        }
        
        for (int i = data.Count, index = 0; index < i; index++) {
            // 装備可能フラグリセット
            data[index].Equipable = false;

            //  属性チェック - 非属性には装備できない
            if (equipMonster.Attribute != data[index].Master.Attribute) {
                continue;
            }

            // ここはマスターから比べる
            foreach (MonsterActionSkillTable.MonsterActionSkillData skillData in skillList) {
                //  サイズ比較 - 装備できるサイズでなければダメ
                if (skillData.Width == data[index].SkillMaster.Width &&
                    skillData.Height == data[index].SkillMaster.Height &&
                    skillData.SkillAttribute == data[index].Master.Attribute &&
                    skillData.PuzzleParam == data[index].SkillMaster.PuzzleParam) {
                    data[index].Equipable = true;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Requires a non-null monster. A monster with rebirth complete uses its current action skill
    /// ids, padding missing slots with 0. Otherwise the last evolution before rebirth supplies the
    /// three ids. Returns null when a needed master record is missing.
    /// </summary>
    public static IEnumerable<MonsterActionSkillTable.MonsterActionSkillData> GetSkillListForEquip(userMonsterData _usrMonsData) {

        IEnumerable<MonsterActionSkillTable.MonsterActionSkillData> skillList = null;

        if (_usrMonsData.RebirthState == UserMonster.REBIRTH_STATE.COMPLETE) {
            int[] ids = _usrMonsData.ActionSkillIdList;
            int length = ids.Length;
            skillList = MasterDataAssets.GetMonsterActionSkillRecords(
                length >= 1 ? ids[0] : 0,
                length >= 2 ? ids[1] : 0,
                length >= 3 ? ids[2] : 0
            );
        } else {
            monsterMasterData baseMsterData = _usrMonsData.MonsterMaster;
            if (baseMsterData == null) {
                return null;
            }
            monsterMasterData lastEvolveMonsterData = baseMsterData.LastEvolveMonsterExcludeRebirth;
            if (lastEvolveMonsterData == null) {
                return null;
            }
            skillList = MasterDataAssets.GetMonsterActionSkillRecords(
                lastEvolveMonsterData.ActionSkillId1, 
                lastEvolveMonsterData.ActionSkillId2, 
                lastEvolveMonsterData.ActionSkillId3);
        }

        return skillList;
    }

    /// <summary>
    /// Sorts in place with List.Sort, which is not stable, so weapons with equal keys may change
    /// order.
    /// </summary>
    public static void SortUserWeaponList(List<UserWeaponData> data, WPN_SORT type, bool isAsc) {
        if(data == null) {
            return;
        }

        switch (type) {
        case WPN_SORT.WPNID:
            if (isAsc) {
                data.Sort(new System.Comparison<UserWeaponData>(CompareWpnId_Asc));
            } else {
                data.Sort(new System.Comparison<UserWeaponData>(CompareWpnId_Desc));
            }
            break;
        case WPN_SORT.EQUIPABLE:
            if (isAsc) {
                data.Sort(new System.Comparison<UserWeaponData>(CompareEquipable_Asc));
            } else {
                data.Sort(new System.Comparison<UserWeaponData>(CompareEquipable_Desc));
            }
            break;
        case WPN_SORT.NEW:
            if (isAsc) {
                data.Sort(new System.Comparison<UserWeaponData>(CompareNew_Asc));
            } else {
                data.Sort(new System.Comparison<UserWeaponData>(CompareNew_Desc));
            }
            break;
        }
    }

    //////////////////////////////////////////////////////////////////////
    public WeaponMasterCache GetWeaponMaster(int _weaponId) {
        // Linear scan over the master array; returns null when the id is absent.
        foreach (WeaponMasterCache wpnM in s_wpnMaster) {
            if (wpnM.WpnId == _weaponId) {
                return wpnM;
            }
        }

        return null;
    }

    public WeaponActionSkillMasterCache GetWeaponSkillMaster(int _weaponSkillId) {
        foreach (WeaponActionSkillMasterCache wpnSkillM in s_wpnSkillMaster) {
            if (wpnSkillM.WpnSkillId == _weaponSkillId) {
                return wpnSkillM;
            }
        }

        return null;
    }

    public WeaponGrowthMasterCache GetWeaponGrowthMasterLast(int _wpnId) {
        // The last growth row is the one whose soul equals the maximum from the master constants.
        int SOUL_MAX = masterDataManager.Instance.GetConstNumber(masterDataManager.CONST_ID.WEAPON_SOUL_MAX);
        return GetWeaponGrowthMaster(_wpnId, SOUL_MAX);
    }

    public WeaponGrowthMasterCache GetWeaponGrowthMasterFirst(int _wpnId) {
        return GetWeaponGrowthMaster(_wpnId, SOUL_MIN);
    }

    public WeaponGrowthMasterCache GetWeaponGrowthMaster(int _wpnId, int _soul) {
        // An unknown weapon id logs an error, while a known id with no row for that soul returns
        // null silently.
        if (!s_wpnGrowthMaster.ContainsKey(_wpnId)) {
            UnityEngine.Debug.LogError("GrowthMaster not found wpnId=" + _wpnId);
            return null;
        }

        foreach (WeaponGrowthMasterCache wpnM in s_wpnGrowthMaster[_wpnId]) {
            if (wpnM.Soul == _soul) {
                return wpnM;
            }
        }

        return null;
    }

    //////////////////////////////////////////////////////////////////////
    public void SetWeaponMaster(WeaponMasterCache[] wpnMaster) {
        s_wpnMaster = wpnMaster;
    }

    public void SetWeaponGrowthMaster(WeaponGrowthMasterCache[] wpnGrowthMaster) {
        // Rebuilds the grouping from scratch, so a second call replaces earlier rows. Within each
        // weapon, rows keep their input order.
        s_wpnGrowthMaster = new Dictionary<int, List<WeaponGrowthMasterCache>>();

        foreach (WeaponGrowthMasterCache grwM in wpnGrowthMaster) {
            if (!s_wpnGrowthMaster.ContainsKey(grwM.WpnId)) {
                s_wpnGrowthMaster.Add(grwM.WpnId, new List<WeaponGrowthMasterCache>());
            }

            s_wpnGrowthMaster[grwM.WpnId].Add(grwM);
        }
    }

    public void SetWeaponSkillMaster(WeaponActionSkillMasterCache[] wpnSkillMaster) {
        s_wpnSkillMaster = wpnSkillMaster;
    }

    // =========================================================

    private void Awake() {
        // A second instance destroys only this component, not its GameObject; the first instance
        // survives scene loads.
        if (this != Singleton<WeaponManager>.Instance) {
            Debug.LogError("WeaponManager Awake DoubleInstance");
            Destroy(this);
            return;
        }

        DontDestroyOnLoad(this.gameObject);
    }

    // =========================================================
    public void Init() {
        // Resets the force-unequip state so that CheckForceUnEquipWeapon scans again on its next
        // call.
        m_checkStat = CHECK_STAT.INIT;
    }

    /// <summary>
    /// Existing ids are updated in place, so references held elsewhere stay current, and only newly
    /// added ids go on to new-flag handling. An initial set restores saved flags, while later sets
    /// mark arrivals as new and save them.
    /// </summary>
    public void SetUserWeaponDataList(List<UserWeaponData> _uwdList, bool isInitialSet) {
        if (m_userWeaponDataList == null) {
            m_userWeaponDataList = new Dictionary<int, UserWeaponData>();
            UnityEngine.Debug.LogError("m_userWeaponDataList is null");
        }

        List<UserWeaponData> addedDataList = new List<UserWeaponData>();

        foreach (UserWeaponData data in _uwdList) {
            if (m_userWeaponDataList.ContainsKey(data.UserWeaponId)) {
                m_userWeaponDataList[data.UserWeaponId].UpdateData(data);
            } else {
                m_userWeaponDataList.Add(data.UserWeaponId, data);
                addedDataList.Add(data);
            }
        }
        if (addedDataList.Count <= 0) {
            return;
        }

        // 保存してあった newフラグのリストとの突き合わせを行う
        if (isInitialSet) {
            CheckByNewList(addedDataList);
        } else {
            AddToNewList(addedDataList);
        }
    }

    //-----------------------------------------

    // 自身のnewフラグ管理リストに新規に加わったUserWeaponを加える。
    // 加わった武器はNewにする
    private void AddToNewList(List<UserWeaponData> addedUserWpns) {
        // Appends the new ids to the saved list and rewrites it whole; ids are not checked for
        // duplicates.
        int[] loadIds = LoadNewUserWpnIds();

        List<int> newList = null;
        if (loadIds == null) {
            newList = new List<int>();
        } else {
            newList = new List<int>(loadIds);
        }

        foreach (var data in addedUserWpns) {
            data.SetNew(true);

            newList.Add(data.UserWeaponId);
        }

        // ElestPrefsで保存するjsonについて
        // 
        // { "newusrwpns" : [16, 100, 189, 252, 312] }

        // 上記のような形式とする

        try {
            // Exceptions while building or saving are only logged; the weapons stay flagged new in
            // memory either way.
            StringBuilder sb = new StringBuilder();
            sb.Append("{ \"");
            sb.Append(JSON_KEY_NEWLIST);
            sb.Append("\" : [");

            int imax = newList.Count;
            for (int index = 0; index < imax; index++) {
                if (index > 0) {
                    sb.Append(",");
                }
                sb.Append(newList[index]);
            }
            sb.Append("] }");

            JSONObject data = new JSONObject(sb.ToString());
            
            ElestPrefs.SaveJson(ElestPrefs.JsonId.WEAPON_NEW_LIST, data);
       } catch (System.Exception e) {
            Debug.LogError(e);
       }
    }

    // 保存してあった newフラグのリストの突き合わせを行う
    // 一致したidはNewにする
    // 
    // リストの中身は増減しないのでセーブはしない
    private void CheckByNewList(List<UserWeaponData> addedUserWpns) {
        // Only weapons just added are matched; saved ids with no matching weapon are ignored.
        int[] loadIds = LoadNewUserWpnIds();

        if (loadIds == null) {
            return;
        }

        foreach (int usrWpnId in loadIds) {
            foreach (UserWeaponData data in addedUserWpns) {
                if (data.UserWeaponId == usrWpnId) {
                    data.SetNew(true);
                    break;
                }
            }
        }
    }

    private int[] LoadNewUserWpnIds() {
        // ElestPrefsからjsonでもらう
        JSONObject loadedJson = ElestPrefs.GetJson(ElestPrefs.JsonId.WEAPON_NEW_LIST);
        // A missing or empty saved list yields null, which both callers treat as having no saved
        // ids.
        if (loadedJson == null || loadedJson.IsEmpty) {
            return null;
        }

        int[] loadedIds = loadedJson.GetIntArray(JSON_KEY_NEWLIST);

        return loadedIds;
    }

    #region Compare

    // 比較用
    private static int CompareWpnId_Asc(UserWeaponData wpnd, UserWeaponData other) {
        return wpnd.WeaponId.CompareTo(other.WeaponId);
    }
    private static int CompareWpnId_Desc(UserWeaponData wpnd, UserWeaponData other) {
        return other.WeaponId.CompareTo(wpnd.WeaponId);
    }
    private static int CompareEquipable_Asc(UserWeaponData wpnd, UserWeaponData other) {
        // Sorts by Equipable, then by IsNew. false sorts before true in ascending order, so Desc
        // puts equipable and new weapons first.
        int comp1 = wpnd.Equipable.CompareTo(other.Equipable);
        return (comp1 != 0) ? comp1 : wpnd.IsNew.CompareTo(other.IsNew);
    }

    private static int CompareEquipable_Desc(UserWeaponData wpnd, UserWeaponData other) {
        int comp1 = other.Equipable.CompareTo(wpnd.Equipable);
        return (comp1 != 0) ? comp1 : other.IsNew.CompareTo(wpnd.IsNew);
    }

    private static int CompareNew_Asc(UserWeaponData wpnd, UserWeaponData other) {
        return wpnd.IsNew.CompareTo(other.IsNew);
    }
    private static int CompareNew_Desc(UserWeaponData wpnd, UserWeaponData other) {
        return other.IsNew.CompareTo(wpnd.IsNew);
    }

    #endregion

    /// <summary>
    /// Calls compile away unless DEBUG_WEAPON_MANAGER is defined.
    /// </summary>
    [Conditional("DEBUG_WEAPON_MANAGER")]
    private static void _DebugLog(object message) {
        Debug.Log("<color=#e6add8ff>[WpnMng] " + message + "</color>");
    }
}
