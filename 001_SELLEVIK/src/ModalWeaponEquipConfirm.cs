/*
 * Shows a confirmation for equipping one user weapon on one user monster. Initialize takes the
 * monster data and the weapon master id from the argument dictionary, then resolves the user
 * weapon and its master. If anything is missing it hides and stops. Setup then loads or refreshes
 * the weapon icon, the weapon skill widget, the monster icon and the monster skill widget.
 * OnBtnDecide sends the equip request and sets m_isLock, which blocks Cancel, Hide and a second
 * Decide until SuccessEquip or FailEquip clears it. On success the window records EqSuccess in its
 * return data and closes the related information and list windows.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ModalWeaponEquipConfirm : UIWindow {

    /// <summary>
    /// Key that SuccessEquip adds to the return data with the value true, so the caller can tell
    /// the equip went through.
    /// </summary>
    public const string RETKEY_EQUIP_SUCCESS = "EqSuccess";

    [Header("Attach Root")]
    [SerializeField] private GameObject m_rootWeaponSkillComponent;
    [SerializeField] private GameObject m_rootWeaponIcon;
    [SerializeField] private GameObject m_rootWidgetSkillComponent;

    [Header("Scrolls")]
    [SerializeField] private UIPanel    m_ScrollPanelSkills;
    [SerializeField] private UIPanel    m_BarPanelSkills;
    [SerializeField] private UITable    m_Table;

    [Header("Monster")]
    [SerializeField] private UITexture  m_monsterIconTexture;
    [SerializeField] private UISprite   m_monsterBorderSprite;
    [SerializeField] private UISprite   m_monsterKakuseiSprite;

    /**********************
     * private members
     **********************/
    private userMonsterData         m_targetUserMonsterData;

    private UserWeaponData          m_usrWpnData;
    private WeaponMasterCache       m_wpnMaster;

    private WidgetWeaponSkillComponent  m_weaponSkillComponent;
    private WidgetWeaponIcon            m_weaponIcon;

    private UIBase                  m_skillWidget;
    private WidgetSkillComponent    m_WSC;

    /// <summary>
    /// Set while the equip request is in flight; Hide, OnBtnCancel and OnBtnDecide all do nothing
    /// while it is true.
    /// </summary>
    private bool m_isLock = false;

    public override void Initialize(Dictionary<string, object> data
                                  , System.Action<Dictionary<string, object>> cb)
    {
        base.Initialize(data, cb);
        // Cleared on every Initialize, so a reused window does not stay locked from an earlier
        // request.
        m_isLock = false;

        // On failure InitializeDictionary has already called Hide, so Setup is skipped.
        if(!InitializeDictionary(data)){ return; }

        Setup();
    }

	public override void OnFinal() {
		base.OnFinal();
	}

	public override void Hide() {
        if (m_isLock) { return; }
        base.Hide();
    }


    private bool InitializeDictionary(Dictionary<string, object> data)
    {
        // 装備するモンスター
        m_targetUserMonsterData     = UIUtil.GetData<userMonsterData>(data, "userMonsterData");
        // 装備する武器
        int wId = UIUtil.GetData<int>(data, "EquipWeaponId");
        // The incoming id is a weapon master id; the user's copy of that weapon is looked up from
        // it, and null means the user does not own it.
        m_usrWpnData                = Singleton<WeaponManager>.Instance.GetUserWeaponDataByMasterId(wId);

        if(m_usrWpnData == null)
        {
            // The lock was cleared just before in Initialize, so this Hide call is not ignored.
            Debug.LogError("not initialized m_usrWpnData is null");
            Hide();
            return false;
        }

        // Read only after the null check above, because Master is a member of m_usrWpnData.
        m_wpnMaster = m_usrWpnData.Master;

        if(m_targetUserMonsterData == null || m_wpnMaster == null)
        {
            Debug.LogError("not initialized Weapon param");
            Hide();
            return false;
        }

        return true;
    }

    private void Setup()
    {
        // エンブレム情報を作成してスキルウィジェットをロード
        Dictionary<string,object> dic = new Dictionary<string, object>();
        dic.Add("UserWeaponData", m_usrWpnData);

        // Widgets are created once under their root transforms and then only refreshed with
        // UpdateData, so reinitializing the window does not stack duplicate widgets.
        if(m_weaponIcon == null)
        {
            m_weaponIcon = (WidgetWeaponIcon)UIManager.LoadCommonWidget("WidgetWeaponIcon", dic, m_rootWeaponIcon.transform);
        }
        else
        {
            m_weaponIcon.UpdateData(dic);
        }

        if(m_weaponSkillComponent == null)
        {
            m_weaponSkillComponent = (WidgetWeaponSkillComponent)UIManager.LoadCommonWidget("WidgetWeaponSkillComponent", dic, m_rootWeaponSkillComponent.transform);
        }
        else
        {
            m_weaponSkillComponent.UpdateData(dic);
        }

        SetupMonsterIcon();
        SetupMonsterSkillComponent();

        // The skill scroll panel and its bar panel get depths 1 and 2 relative to the parent,
        // which keeps the bar drawn above the scrolled content.
        SetPanelDepthByParent(m_ScrollPanelSkills, 1);
        SetPanelDepthByParent(m_BarPanelSkills, 2);

        // The table is laid out before the scroll view is reset, so the reset works from the final
        // content size.
        m_Table.Reposition();

        UIScrollView scrollview = m_ScrollPanelSkills.gameObject.GetComponent<UIScrollView>();
        if(scrollview != null)
        { scrollview.ResetPosition(); }
    }

    private void SetupMonsterIcon()
    {
        if (m_targetUserMonsterData == null)
        {
            return;
        }
        MonsterManager.SetMonsterIconTexture(m_targetUserMonsterData.MonsterId, m_monsterIconTexture);
        MonsterManager.SetMonsterBorderTexture(0, m_monsterBorderSprite, m_monsterKakuseiSprite, false);
    }

    private void SetupMonsterSkillComponent()
    {
        if (m_targetUserMonsterData == null)
        {
            return;
        }

        userMonsterData umd = m_targetUserMonsterData;
        UserMonster.REBIRTH_STATE state = UserMonster.REBIRTH_STATE.NONE;
        if (umd != null && umd.RebirthState != UserMonster.REBIRTH_STATE.NONE)
        {
            state = umd.RebirthState;
        }
        else
        {
            // 即死覚醒持ち・かつ限定アビなし
            monsterMasterData md = masterDataManager.Instance.getMonsterMasterData(umd.MonsterId);
            List<MonsterTable.MonsterData> mcList = MasterDataAssets.GetMonsterRecordsByCategory(md.MonsterCategoryId);
            foreach (MonsterTable.MonsterData ms in mcList)
            {
                if (ms.RebirthAbilityId > 0)
                {
                    state = UserMonster.REBIRTH_STATE.NEED_REQUIREMENTS;
                    break;
                }
            }
        }

        Dictionary<string, object> arg = new Dictionary<string, object>();
        arg.Add("monster:userMonsterData", m_targetUserMonsterData);
        // The skill widget is loaded once. On later calls it is reactivated and re-initialized
        // with the new monster, and m_WSC is taken from it in both branches.
        if (m_skillWidget == null)
        {
            m_skillWidget = UIManager.LoadCommonWidget("WidgetSkillComponent", arg, m_rootWidgetSkillComponent.transform);
            // The scale is forced back to one after loading and after re-initializing, so the
            // widget keeps its normal size under this root.
            m_skillWidget.transform.localScale = Vector3.one;
            m_WSC = m_skillWidget.GetComponent<WidgetSkillComponent>();
        }
        else
        {
            m_WSC = m_skillWidget.GetComponent<WidgetSkillComponent>();
            m_skillWidget.gameObject.SetActive(true);
            m_skillWidget.Initialize(arg, null);
            m_skillWidget.transform.localScale = Vector3.one;
        }
    }

    //--------------------------------
    #region event response methods.

    public void OnBtnDecide()
    {
        // Guards against a second tap sending a duplicate equip request while the first one is
        // pending.
        if(m_isLock){ return; }
        m_isLock = true;

        // 装備APIアクセス
        APIAccessParameter param = new APIAccessParameter();
        param.m_parameterDictionary = new Dictionary<string,object>();
        // The request carries the equip type plus the user weapon id and user monster id, not
        // master ids.
        param.m_parameterDictionary.Add("eqType", APIAccessForWeapon.EQUIP_TYPE.EQUIP);
        param.m_parameterDictionary.Add("eqUWpnId", m_usrWpnData.UserWeaponId);
        param.m_parameterDictionary.Add("eqUMonsId", m_targetUserMonsterData.UserMonsterId);

        // Success and failure are reported by calling the methods named "SuccessEquip" and
        // "FailEquip" on this window, so those names must stay in step with the methods below.
        APIAgent.Instance.Access(APIAccessId.ID.WEAPON_EQUIP, this, "SuccessEquip", "FailEquip", param);

    }
    public void OnBtnCancel()
    {
        if(m_isLock){ return; }
        Hide();
    }

    #endregion

    private void SuccessEquip()
    {
        // The lock is cleared first, because Hide does nothing while m_isLock is set.
        m_isLock = false;

        // Added before Hide so the result is already in the return data when the window closes.
        AddToReturnData(RETKEY_EQUIP_SUCCESS, true);
        
        Hide();

        // Each of these windows is closed at once if it is open, so the user lands back on the
        // screen without stale weapon or monster information.
        UIBase infWepn = UIManager.GetWindowLike("ModalWeaponInformation");
        if(infWepn != null) { infWepn.HideImmediately(); }

        UIBase infMons = UIManager.GetWindowLike("ModalMonsterInformation");
        if(infMons != null) { infMons.HideImmediately(); }

        UIBase listMons = UIManager.GetWindowLike("ModalMonsterList");
        if(listMons != null) { listMons.HideImmediately(); }

        // Only an exact ScreenMonsterManage is notified, because the check compares types
        // directly; subclasses do not match.
        if( typeof(ScreenMonsterManage) == UIManager.CurrentScreen().GetType())
        {
            ScreenMonsterManage s = (ScreenMonsterManage)UIManager.CurrentScreen();
            s.NoticeEquipWeaponChange();
        }

        // The success toast is not shown while the current screen is named ScreenGachaMachine.
        if (UIManager.CurrentScreen().Name != "ScreenGachaMachine")
        {
            WeaponManager.ShowToast(UIManager.LocalizeKey("EQUIP_SUCCESS"), null);
        }
    }

    /// <summary>
    /// Only the lock is released, so the user can decide again or cancel; the window stays open.
    /// </summary>
    private void FailEquip()
    {
        // ここは特に何も処理しない
        m_isLock = false;
    }

    //-----------------------------
    #region デバッグ用
	[System.Diagnostics.Conditional("DEBUG_WEAPON_EQUIP_CONFIRM")]
    private void _DebugLog(object message)
    {
        // The Conditional attribute removes every call to this method unless
        // DEBUG_WEAPON_EQUIP_CONFIRM is defined.
        Debug.Log("<color=#e6add8ff>[WpnEquipConfirm] " + message + "</color>");
    }
    #endregion
}
