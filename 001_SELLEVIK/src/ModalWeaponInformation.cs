/*
 * Drives a modal window that shows one weapon's picture, rarity, attribute, skill figures and
 * equip state, and plays queued label animations that compare skill values between two growth
 * stages. Initialize reads the passed dictionary to find the entry source and the kind of weapon:
 * a user-owned one, another user's weapon at a forced soul rank, or a bare master entry. It then
 * fills the static display, applies a layout for that source, sets up the tab and queues
 * comparison clips. LateUpdate pulls queued clip names one at a time while nothing is playing.
 * SetUncloseable waits for m_animState to reach END before it re-enables the close buttons. The
 * m_isLock and m_uncloseable flags are shared by the equip, unequip and monster-detail handlers
 * and by Hide, which refuses to close while either is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
/// <summary>
/// Relies on members inherited from UIWindow: m_data, m_animation, IsAnimationPlaying,
/// CloseOnOutsideTouch, SetPanelDepthByParent and the Initialize, Hide and OnFinal chain.
/// </summary>
public class ModalWeaponInformation : UIWindow
{
    #region animation enum
    /// <summary>
    /// Selects which comparison AddQueueAnimationSoulUp checks and which clip it queues; DEFAULT
    /// queues the plain clip without comparing anything.
    /// </summary>
    public enum ANIM_KIND
    {
        NONE = 0,
        DEFAULT,
        LIMIT_NUM,
        TURN_NUM,
        DESCRIPTION_NUM,
    };

    /// <summary>
    /// READY lets LateUpdate keep dequeuing clips. END is set once the queue drains or
    /// StopAnimationQueue runs, and SetUncloseable waits for it.
    /// </summary>
    public enum ANIM_STATE
    {
        NONE = 0,
        READY,
        END
    }
    #endregion
    #region form enum
    /// <summary>
    /// Set by SetFromWhere from the marker key the caller put in the dictionary. Initialize
    /// switches on it to choose the layout and which growth stage the skill panel shows.
    /// </summary>
    public enum FROM_WHERE
    {
        NONE = 0,
        MONSTER_CAMP,
        MONSTER_ALBUM,
        GACHA,
        GACHA_TOP,
        SHOP_DETAIL,
        WINDOW_DROP_ITEM,
        MULTI,
        BATTLE_RESULT,
        SCREEN_EVOLVE,
        PARTY_SELECT,
        QUEST_PARTY_SELECT,
        QUEST_PARTY_EDIT,
        SCREEN_REBIRTH,
        QUEST_PARTY_EDIT_TUTO_STAGE3,
        OTHER_USER_PARTY,
    }
    #endregion
    #region info type
    /// <summary>
    /// Chosen in InitializeDictionary. USER_WEAPON is the only kind that shows the tab row and the
    /// equipped-monster section.
    /// </summary>
    private enum INFO_TYPE
    {
        NONE = 0,	// 無効
        USER_WEAPON,				// mstWeaponとWeaponGrowth変更
        OTHER_USER_WEAPON,          // mstWeapon注入したWeaponGrowth
        WEAPON_MASTER				// mstWeaponのみ
    };
    #endregion
    #region tab enum
    /// <summary>
    /// BEFORE shows the weapon's current growth stage. AFTER shows the last growth stage and, on
    /// its first visit, may queue current-to-last comparison clips.
    /// </summary>
    private enum TAB_TYPE
    {
        BEFORE = 0,
        AFTER,
    };
    #endregion
    #region constant
    /// <summary>
    /// Passed to UIUtil.SetDisableButtonWithLabel whenever SetEquipBtn enables or disables the
    /// equip button.
    /// </summary>
    private const float TEXT_FLOAT_TIMER = 0.6f;    //!< 文言/バフランプの制限時間
    /// <summary>
    /// Polling interval, in seconds, that WaitAndStartAnimation uses while its lock callback still
    /// returns true.
    /// </summary>
    private const float LOCKCHECKTIME = 0.2f;       // ロックのチェック間隔
    #endregion

    #region SerializeField
    #region button
    [Header("Button")]
    [SerializeField] private GameObject m_closeBtn = null;		    		//!< 閉じるボタン
    /// <summary>
    /// Both close buttons are disabled by SetUncloseable for its whole wait, and OnFinal resets
    /// their tweens.
    /// </summary>
    [SerializeField] private GameObject m_close2Btn = null;		    		//!< タップで閉じるボタン
    [SerializeField]
    private GameObject m_equipBtn = null;						// 装備ボタンの親オブジェクト
    #endregion
    [SerializeField, Header("For Weapon ,Effects")]
    private UIPanel m_panel;
    #region base weapon info
    [SerializeField]
    private UITexture comWeaponTexture;                 //!< 武具画像切替用
    [SerializeField]
    private UITexture comWeaponSoulGlowTexture;         //!< 武具光どロータリー
    [SerializeField]
    private GameObject m_rootWidgetSkillPattern = null; //!< WidgetSkillPattern の親GameObject
    [SerializeField]
    private GameObject m_rarityEffectTop = null;        // レアリティエフェクト親GameObject
    /// <summary>
    /// Must hold exactly three entries, one each for rarity 4, 5 and 6; rarity 7 reuses the rarity
    /// 6 entry. Any other length logs an error and ends SetBaseWeaponInfo early.
    /// </summary>
    [SerializeField]
    private GameObject[] m_rarityEffects = null;        // レアリティエフェクト
    [SerializeField]
    private UISprite m_attributeSpr = null;                     //!< 武具属性
    [SerializeField]
    private UISprite[] m_soulIconsSpr = null;                   //!< ソウルランク表示
    [SerializeField]
    private UISprite[] m_soulIconsBackSpr = null;               //!< ソウルランク背景(ソウル枠)
    /// <summary>
    /// SetBaseWeaponInfo indexes entries 0 to 6 directly, so the inspector array needs at least
    /// seven elements.
    /// </summary>
    [SerializeField]
    private GameObject[] goRarityBG = new GameObject[7];        // レア度背景
    [SerializeField]
    private UISprite m_skillTypeIconSpr = null;                 //!< 武具スキル種別アイコン
    [SerializeField]
    private UILabel m_skillTypeIconLabel = null;                //!< 武具スキル種別テキスト
    [SerializeField]
    private UILabel m_wpnNameLabel = null;                      //!< 武具名
    /// <summary>
    /// Must hold exactly four entries, one each for rarity 4 to 7. Any other length logs an error
    /// and ends SetBaseWeaponInfo before the movie button is set.
    /// </summary>
    [SerializeField]
    private GameObject[] m_rarityNumbers = null;                // レアリティの番号
    [SerializeField]
    private UILabel m_description = null;                       //!< 武具スキル説明文
    [SerializeField]
    private UILabel m_skillUseCnt = null;                       //!< 武具スキル使用回数
    [SerializeField]
    private UILabel m_skillCooldownTurn = null;                 //!< 武具スキルクールダウンターン
    /**
     * 武具スキル動画ボタン
     * 仕様上動画ファイルの取得は非同期であるため、ゲーム開始してから大分経ってからスキル動画のURLが取得できる場合があるので、必要に応じてSetActiveで表示切替する想定
     **/
    [SerializeField]
    private GameObject m_skillMovieBtn = null;
    [SerializeField] // 装備モンスターの親
    private GameObject m_rootWidgetMonsterIconLight = null;
    [SerializeField] // 装備なしの時の文言
    private UILabel m_noMonsterLabel = null;
    [SerializeField] // 装備してるときの文言
    private UILabel m_monsterEquippedLabel = null;
    [SerializeField] // 装備ボタンの文言
    private UILabel m_equipLabel = null;
    [SerializeField] // 装備表示のwrap
    private GameObject m_equipWrap = null;
    /// <summary>
    /// SetEquipBtn shows exactly one of this row and the double row below; the double row appears
    /// only when the weapon is already on the wish monster.
    /// </summary>
    [SerializeField] // シングル時の装備ボタン親
    private GameObject m_singleEquipBtnsTop = null;
    [SerializeField] //ダブル時の装備ボタン親
    private GameObject m_doubleEquipBtnsTop = null;

    /// <summary>
    /// Resized to m_backgroundShopSize for shop-style and other-user sources; otherwise it keeps
    /// the size it has in the scene.
    /// </summary>
    [SerializeField]
    private UISprite m_background = null;
    /// <summary>
    /// Found in Awake as the child at wrap/BG.
    /// </summary>
    private UnityEngine.Transform bgAnchor = null;

    [SerializeField] // 装備予定のモンスター
    private GameObject m_rootWishMonster = null;
    [SerializeField] // 装備予定のモンスターの名前
    private UILabel m_wishMonsterLabel = null;

    /// デフォルトの武具スキル模様
    /// 研磨度反映のみ
    /// WidgetSkillPatternを導入しているので使用しない
    private UISprite[,] skillPattern_base = null;
    /// 研磨度 + スキル種別反映
    /// WidgetSkillPatternを導入しているので使用しない    
    private UISprite[,] skillPattern_figure = null;
    /// 武具スキル模様描画用wdiget
    private WidgetSkillPattern m_widgetSkillPattern = null;
    /// <summary>
    /// Loaded on the first SetEquipMonster call and reused for later displays.
    /// </summary>
    private MonsterIconLight m_monsterIconLight = null;
    private UIBase m_skillWidget = null;
    private UIBase m_rebirthSkillWidget = null;
    private WidgetSkillComponent WSC;
    #endregion
    #endregion

    #region tabs
    [Header("Tabs")]
    [SerializeField]
    private GameObject m_tabTop = null;       //!< タブ全体の親
    [SerializeField]
    private GameObject m_beforeTabBtn = null; //!< 変化前タブ
    [SerializeField]
    private GameObject m_afterTabBtn = null;  //!< 変化後タブ
    #endregion

    #region animation text
    /// <summary>
    /// The _bef and _aft labels stand in for the plain skill labels while a comparison clip plays.
    /// AddQueueAnimationSoulUp fills and shows them, and StopAnimationQueue hides them again.
    /// </summary>
    [SerializeField, Header("For animations")]
    private UILabel m_description_aft = null;          //!< 武具スキル 次説明
    [SerializeField]
    private UILabel m_skillUseCnt_bef = null;            // 武具スキル 回数
    [SerializeField]
    private UILabel m_skillUseCnt_aft = null;            // 武具スキル
    [SerializeField]
    private UILabel m_skillCooldownTurn_bef = null;      //!< 武具スキルクールダウンターン 前
    [SerializeField]
    private UILabel m_skillCooldownTurn_aft = null;      //!< 武具スキルクールダウンターン 後
    #endregion

    #region Working Master/Data Object
    /// <summary>
    /// Null unless the dictionary supplied userWeaponData. Equip, unequip, the monster icon tap and
    /// the AFTER tab dereference it.
    /// </summary>
    private UserWeaponData m_usrWpnData = null;                          //!< 表示する武具ユーザデータ      
    private WeaponMasterCache m_wpnMaster = null;                        //!< 表示する武具マスターデータ  
    /// <summary>
    /// Last growth stage of the weapon id, looked up in InitializeDictionary. It is shown whenever
    /// the skill panel is forced to the last state.
    /// </summary>
    private WeaponGrowthMasterCache m_targetWpnGrowthMaster;             //!< 変化先の武具成長データ(研磨限界)
    /// <summary>
    /// Taken from the beforeWpnGrowthMaster key, and Initialize compares it with the user's current
    /// growth. SwitchTab overwrites it with the current growth when the AFTER tab opens.
    /// </summary>
    private WeaponGrowthMasterCache m_beforeWpnGrowthMaster = null;      //!< 変化前の武具成長
    /// <summary>
    /// Taken from WishEquipMonster. When set, SetEquipBtn and OnEquip act relative to this monster
    /// instead of only the current holder.
    /// </summary>
    private userMonsterData m_wishEquipMonster = null;                   //!< 遷移前に見ていた装備予定モンスター
    #endregion

    #region Create Resource
    private MonsterAuraCombo FX_MonsterAura = null;

    private ParticleSystemSetRenderQueue comAuraFront = null;
    private ParticleSystemSetRenderQueue comAuraMiddle = null;
    private ParticleSystemSetRenderQueue comAuraBottom = null;
    #endregion

    #region field
    private ModalWeaponInformation.FROM_WHERE fromWhere = ModalWeaponInformation.FROM_WHERE.NONE;   //!< 遷移先
    private System.Action StateAction;
    /// <summary>
    /// Decided in InitializeDictionary and read by SetBaseWeaponInfo to pick the user or master
    /// display path.
    /// </summary>
    private INFO_TYPE infoType = INFO_TYPE.NONE;                     //!< 表示する武具種別
    private TAB_TYPE m_selectTabType = TAB_TYPE.BEFORE;                 //!< タブ 
    /// <summary>
    /// Read from UncloseableTime; the default of -1 means the window can be closed at once.
    /// </summary>
    private float m_uncloseableTime = 0.0f;                             //!< 閉じるボタンロック制限時間
    /// <summary>
    /// True while SetUncloseable runs; Hide returns without closing while it is set.
    /// </summary>
    private bool m_uncloseable = false;                                 //!< 閉じるボタンロックフラグ
    /// <summary>
    /// Set when OnEquip hid an open monster list; OnFinal then clears the gesture flag on
    /// ScreenMonsterManage.
    /// </summary>
    private bool m_forceClosedMonsterList = false;                      // モンスター一覧を強制的に閉じたフラグ
    /// <summary>
    /// Reset to false in Initialize; the BEFORE tab passes it to SwitchWeaponData as the
    /// force-last-state flag.
    /// </summary>
    private bool m_isGachaResult = false;                               //!<武具ガチャかどうか
    /// <summary>
    /// Guards against re-entry while a monster modal or an unequip request is pending, and also
    /// blocks Hide.
    /// </summary>
    private bool m_isLock = false;                                      // ロックフラグ
    /// <summary>
    /// Counts AFTER-tab visits that queued comparison clips; only the first visit after Initialize
    /// queues them.
    /// </summary>
    private int m_soulUpAnimCnt = 0;                                    // ソウルランクアニメ回数
    /// <summary>
    /// Soul rank to display for another user's weapon. When it is above zero, the non-forced skill
    /// panel shows the growth stage at this rank ahead of any user growth.
    /// </summary>
    private int m_forceDispSoul = 0;
    #endregion

    #region animation queue
    /// <summary>
    /// Clip names for m_animation, played first in, first out by StartAnimation.
    /// </summary>
    private Queue<string> m_queueAnimationName = new Queue<string>();
    /// <summary>
    /// Callback that WaitAndStartAnimation polls; while it returns true the next clip is held back.
    /// </summary>
    private System.Func<bool> m_animWaitLock = null;
    private ANIM_STATE m_animState = ANIM_STATE.NONE;
    #endregion

    #region aura module
    private UIWidget baseWidget;
    /// <summary>
    /// Reset in Initialize and set in LateUpdate once a panel is found, so the block there runs
    /// once per initialization.
    /// </summary>
    private bool renderQueueChanged = false;
    private bool auraDisplayed = false;
    private bool readyToDisplayAura = false;
    private int lastFrontPanelRenderQueue = 0;
    #endregion

    #region difinition sizes
    [SerializeField]
    private UnityEngine.Vector2 m_backgroundNormalSize = new Vector2(640, 960);
    [SerializeField]
    private UnityEngine.Vector2 m_backgroundShopSize = new Vector2(640, 820);
    #endregion
    /// <summary>
    /// Resets the per-display state, then runs in order: source detection, data loading, static
    /// display, per-source layout, tab setup and animation queueing. Either early return leaves the
    /// window with only the reset state applied.
    /// </summary>
    public override void Initialize(Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb)
    {
        base.Initialize(data, cb);
        SetPanelDepthByParent(m_panel, 1);
        // 初期化
        m_usrWpnData = null;
        m_wpnMaster = null;
        renderQueueChanged = false;
        m_forceClosedMonsterList = false;
        m_isLock = false;
        m_isGachaResult = false;
        m_soulUpAnimCnt = 0;
        // The skill pattern widget is created once and kept for later Initialize calls on the same
        // window.
        if (this.m_widgetSkillPattern == null)
        {

            WidgetSkillPattern skillPattern = (WidgetSkillPattern)UIManager.LoadCommonWidget("WidgetSkillPattern", null, null, true);
            NGUITools.AddChildWithoutInstantiate(m_rootWidgetSkillPattern, skillPattern.gameObject);
            this.m_widgetSkillPattern = skillPattern;
        }
        
        // Null data returns before SetFromWhere and InitializeDictionary, so no weapon is shown.
        if (data == null)
        {
            return;
        }

        SetFromWhere(data);

        // False means neither userWeaponData nor a positive WeaponId was given;
        // InitializeDictionary has already called Hide.
        if (InitializeDictionary(data) == false)
        {
            return;
        }

        SetBaseWeaponInfo();

        this.auraDisplayed = false;
        this.readyToDisplayAura = false;

        // 遷移先で分岐
        switch (fromWhere)
        {
            // Shop-style sources hide the tabs and the equip section, shrink the background to
            // m_backgroundShopSize (640 by 820 unless changed in the inspector) and force the last
            // growth stage.
            case ModalWeaponInformation.FROM_WHERE.GACHA_TOP:
            case ModalWeaponInformation.FROM_WHERE.SHOP_DETAIL:
            case ModalWeaponInformation.FROM_WHERE.WINDOW_DROP_ITEM:
                ShowMonsterAura(true);
                m_selectTabType = TAB_TYPE.AFTER;
                m_tabTop.SetActive(false);
                m_equipWrap.SetActive(false);
                m_background.width = (int)m_backgroundShopSize.x;
                m_background.height = (int)m_backgroundShopSize.y;
                SwitchWeaponData(true);
                break;
            // Uses the same layout as the shop sources but passes false, so a positive
            // m_forceDispSoul shows the growth at that soul rank instead of the last stage.
            case ModalWeaponInformation.FROM_WHERE.OTHER_USER_PARTY:
                ShowMonsterAura(true);
                m_selectTabType = TAB_TYPE.AFTER;
                m_tabTop.SetActive(false);
                m_equipWrap.SetActive(false);
                m_background.width = (int)m_backgroundShopSize.x;
                m_background.height = (int)m_backgroundShopSize.y;
                SwitchWeaponData(false);
                break;
            // Shows the non-forced stage: the forced soul rank first, then the user's growth, else
            // the last stage.
            case ModalWeaponInformation.FROM_WHERE.MONSTER_ALBUM:
                ShowMonsterAura(false);
                SwitchWeaponData(false);
                break;
            case ModalWeaponInformation.FROM_WHERE.NONE:
            case ModalWeaponInformation.FROM_WHERE.MONSTER_CAMP:
            case ModalWeaponInformation.FROM_WHERE.GACHA:
            case ModalWeaponInformation.FROM_WHERE.MULTI:
            case ModalWeaponInformation.FROM_WHERE.BATTLE_RESULT:
            case ModalWeaponInformation.FROM_WHERE.SCREEN_EVOLVE:
            case ModalWeaponInformation.FROM_WHERE.SCREEN_REBIRTH:
                // メインオブジェクトのみの表示
                ShowMonsterAura(true);
                break;
            case ModalWeaponInformation.FROM_WHERE.PARTY_SELECT:
            case ModalWeaponInformation.FROM_WHERE.QUEST_PARTY_SELECT:
            case ModalWeaponInformation.FROM_WHERE.QUEST_PARTY_EDIT:
                ShowMonsterAura(true);
                break;
            case ModalWeaponInformation.FROM_WHERE.QUEST_PARTY_EDIT_TUTO_STAGE3:
                ShowMonsterAura(true);
                break;
        }
        // InitTab acts only when the tab row is still active after the switch above, and it may
        // queue the DEFAULT clip.
        InitTab();

        // Clears whatever InitTab queued, including the DEFAULT clip, and restores the plain
        // labels, so only the comparisons below remain queued.
        StopAnimationQueue();
        // Comparisons run only when the caller passed a before growth stage. Each one queues a
        // clip only when its value differs from the user's current growth. Example: a before
        // charge turn of 8 and a current one of 6 queues Weapon_Info_SkillNum2 with labels 8 and
        // 6.
        if (this.m_beforeWpnGrowthMaster != null)
        {
            AddQueueAnimationSoulUp(ANIM_KIND.DESCRIPTION_NUM);
            AddQueueAnimationSoulUp(ANIM_KIND.LIMIT_NUM);
            AddQueueAnimationSoulUp(ANIM_KIND.TURN_NUM);
        }

        // With an empty queue, END is set at once so SetUncloseable can release the close buttons
        // as soon as its timer ends.
        if (m_queueAnimationName.Count == 0)
        {
            this.m_animState = ANIM_STATE.END;
        }
        else
        {
            this.m_animState = ANIM_STATE.READY;
        }
    }

    public override void OnFinal()
    {
        // Drops the weapon texture reference before the base cleanup.
        comWeaponTexture.mainTexture = null;

        UIUtil.ResetTween(m_closeBtn);
        UIUtil.ResetTween(m_close2Btn);

        // モンスター一覧を閉じていたならウィンドウ削除して戻ったタイミングで開ける
        if (m_forceClosedMonsterList)
        {
            UIBase screen = UIManager.CurrentScreen();
            if (screen != null && screen.GetType() == typeof(ScreenMonsterManage))
            {
                //万一タイミング的に戻れなかったならばせめてもの対処として呼出し
                GestureManager.Instance.IsOtherUI = false;
            }
        }
        base.OnFinal();
    }


    public override void Hide()
    {
        // Closing is refused silently while the unclose timer or an action lock is active;
        // SuccessUnEquip releases m_isLock before it calls Hide.
        if (m_uncloseable || m_isLock)
        {
            return;
        }
        // Stops the iTween animations named after this instance's hash code and drains the clip
        // queue before the base hide.
        iTween.StopByName(base.gameObject, this.GetHashCode().ToString());
        StopAnimationQueue();
        base.Hide();
    }

    /// <summary>
    /// Picks the info type by priority: user data first, then a positive WeaponId with a positive
    /// ForceDispSoul, then a positive WeaponId alone. Example: WeaponId 12 with ForceDispSoul 0
    /// gives WEAPON_MASTER, and the same id with ForceDispSoul 3 gives OTHER_USER_WEAPON.
    /// </summary>
    private bool InitializeDictionary(Dictionary<string, object> data)
    {
        m_usrWpnData = UIUtil.GetData<UserWeaponData>(data, "userWeaponData", null);
        m_forceDispSoul = UIUtil.GetData<int>(data, "ForceDispSoul", 0);
        // クエストドロップ情報
        int weaponId = UIUtil.GetData<int>(data, "WeaponId", 0);

        if (m_usrWpnData != null)
        {
            infoType = INFO_TYPE.USER_WEAPON;
            m_wpnMaster = m_usrWpnData.Master;
            // User data overrides any WeaponId in the dictionary, so the growth lookup below uses
            // the owned weapon's id.
            weaponId = m_usrWpnData.WeaponId;
        }
        else if (weaponId > 0 && m_forceDispSoul > 0)
        {
            infoType = INFO_TYPE.OTHER_USER_WEAPON;
            m_wpnMaster = Singleton<WeaponManager>.Instance.GetWeaponMaster(weaponId);
        }
        else if (weaponId > 0)
        {
            infoType = INFO_TYPE.WEAPON_MASTER;
            m_wpnMaster = Singleton<WeaponManager>.Instance.GetWeaponMaster(weaponId);
        }
        else
        {
            UnityEngine.Debug.LogError("not initialized Weapon param");
            Hide();
            return false;
        }

        m_wishEquipMonster = UIUtil.GetData<userMonsterData>(data, "WishEquipMonster", null);

        // Looked up for every info type, since the forced-last-state display and the non-user
        // fallback both use it.
        m_targetWpnGrowthMaster = Singleton<WeaponManager>.Instance.GetWeaponGrowthMasterLast(weaponId);
        m_beforeWpnGrowthMaster = UIUtil.GetData<WeaponGrowthMasterCache>(data, "beforeWpnGrowthMaster", null);

        // Reads from m_data rather than the data argument; the default of -1 keeps the window
        // closable at once.
        m_uncloseableTime = UIUtil.GetData<float>(this.m_data, "UncloseableTime", -1.0f);
        if (m_uncloseableTime > 0)
        {
            StartCoroutine(SetUncloseable(m_uncloseableTime));
        }

        return true;
    }

    private void ShowMonsterAura(bool isVisible)
    {
    }

    /// <summary>
    /// 武具スキル情報設定
    /// </summary>
    private void SetBaseWeaponSkillWidget(bool _forceLastStat)
    {
        if (m_widgetSkillPattern == null)
        {
            return;
        }

        WeaponGrowthMasterCache tmpGrowthMaster;

        // 武具スキル情報
        if (!_forceLastStat && m_forceDispSoul > 0)
        {
            tmpGrowthMaster = Singleton<WeaponManager>.Instance.GetWeaponGrowthMaster(m_wpnMaster.WpnId, m_forceDispSoul);
        }
        else if (m_usrWpnData != null && !_forceLastStat)
        {
            tmpGrowthMaster = m_usrWpnData.GrowthMaster;
        }
        else
        {
            tmpGrowthMaster = m_targetWpnGrowthMaster;
        }

        WeaponActionSkillMasterCache wpnSkillMaster = tmpGrowthMaster.SkillMaster;

        this.m_widgetSkillPattern.SetSkillPatternForWeapon(wpnSkillMaster, true);

        this.m_description.text        = wpnSkillMaster.Description;
        // LimitNumString formats the limit count for display; the comparison labels use the same
        // helper.
        this.m_skillUseCnt.text        = WeaponActionSkillMasterCache.LimitNumString(wpnSkillMaster.LimitNum);
        this.m_skillCooldownTurn.text  = wpnSkillMaster.ChargeTurn.ToString();

        this.m_wpnNameLabel.text = tmpGrowthMaster.WpnName;

        // ソウル枠
        WeaponManager.SetSoulIconSprite(tmpGrowthMaster.Soul, this.m_soulIconsSpr, false);
        // The same soul value is drawn twice: the front icons above, then their frames with the
        // last argument set to true.
        WeaponManager.SetSoulIconSprite(tmpGrowthMaster.Soul, this.m_soulIconsBackSpr, true);

        // スキル種別
        WeaponManager.SetSkillIconTexture(wpnSkillMaster, m_skillTypeIconSpr, this.m_skillTypeIconLabel);
    }

    /// <summary>
    /// 武具データ読込(マスター使用時)
    /// </summary>
    private void _SetBaseWeaponInfoByMaster()
    {
        // Master-only display loads just the picture; the equip section is left untouched.
        if (m_wpnMaster == null)
        {
            return;
        }

        // 武具画像をロード
        LoadWeaponImage();
    }

    // 外部DLの場合はロードさせる
    private void LoadWeaponImage()
    {
        if (m_wpnMaster == null)
        {
            return;
        }

        // A locally available texture is applied at once. Otherwise an asset bundle request is
        // sent, and AssetReqSuccess later applies the image to comWeaponTexture only.
        if (AssetManager.IsWeaponTextureExist(m_wpnMaster.WpnId) == true)
        {
            AssetManager.SetWeaponTexture(
                m_wpnMaster.WpnId,
                comWeaponTexture,
                true);
        }
        else
        {
            APIAccessParameter accessParameter = new APIAccessParameter();
            accessParameter.m_parameterDictionary = new Dictionary<string, object>();
            accessParameter.m_parameterDictionary.Add("abWpnId", m_wpnMaster.WpnId);
            // The callback names are passed as strings and must match the method names below.
            APIAgent.Instance.Access(APIAccessId.ID.WEAPON_ASSETBUNDLE, this, "AssetReqSuccess", "AssetReqFail", accessParameter);
        }
    }
    private void AssetReqSuccess()
    {
        AssetManager.SetWeaponTexture(
                           m_wpnMaster.WpnId,
                           comWeaponTexture,
                           true);
    }
    private void AssetReqFail()
    {

    }
    /// <summary>
    /// 武具データ読込(ユーザ使用時)
    /// </summary>
    private void _SetBaseWeaponInfoByUser()
    {
        if (m_wpnMaster == null || m_usrWpnData == null)
        {
            return;
        }

        // The cache is tried first and both the main and glow textures get the cached image; a
        // null image falls back to LoadWeaponImage.
        AssetManager.WeaponTexture weaponTexture = AssetManager.Instance.GetWeaponTextureFromCache(m_wpnMaster.WpnId, true);
        comWeaponTexture.mainTexture = weaponTexture.tex;
        comWeaponSoulGlowTexture.mainTexture = weaponTexture.tex;
        if (weaponTexture.tex == null)
        {
            this.LoadMainTextureAfterAnimation(m_wpnMaster.WpnId);
        }

        this.SetEquipMonster();
    }

    /// <summary>
    /// 装着モンスター情報設定
    /// </summary>
    private void SetEquipMonster()
    {
        if (this.m_monsterIconLight == null)
        {
            this.m_monsterIconLight = (MonsterIconLight)UIManager.LoadCommonWidget("WidgetMonsterIconLight", null, this.m_rootWidgetMonsterIconLight.transform, true);
        }

        SetEquipBtn();

        // A zero or negative UserMonsterId means the weapon is unequipped.
        if (m_usrWpnData.UserMonsterId <= 0)
        {
            this.m_noMonsterLabel.gameObject.SetActive(true);
            this.m_monsterEquippedLabel.gameObject.SetActive(false);
            return;
        }
        this.m_noMonsterLabel.gameObject.SetActive(false);

        // If the monster id cannot be resolved, the icon keeps its previous content but the
        // equipped label is still shown.
        if (this.m_monsterIconLight != null)
        {
            UIMonsterData uimd = MonsterManager.GetMonsterDataByUniqueID(m_usrWpnData.UserMonsterId);
            if (uimd != null)
            {
                this.m_monsterIconLight.SetMonster(uimd.data.MonsterId, false);
                this.m_monsterIconLight.SetUpClickedEventTriggir(this.OnClickedMonster);
            }
        }
        this.m_monsterEquippedLabel.gameObject.SetActive(true);
    }

    /// <summary>
    /// 装備しているモンスターiconタップ
    /// </summary>
    /// <param name="_retData"></param>
	public void OnClickedMonster(MonsterIconLight.ReturnDataStruct _retData)
    {
        // m_isLock stops a second tap from opening another modal. It is released by the modal's
        // result callback, or at once if no modal was created or the tapped id is not positive.
        if (m_isLock)
        {
            return;
        }
        m_isLock = true;

        if (_retData.MonsterID > 0)
        {
            // An already open monster information window is closed first, so only one is stacked.
            UIBase lastWindow = UIManager.GetWindowLike("ModalMonsterInformation");
            if (lastWindow != null)
            {
                lastWindow.HideImmediately();
            }
            // Looks up the monster by the weapon's holder id rather than by the value in _retData.
            UIMonsterData uimd = MonsterManager.GetMonsterDataByUniqueID(m_usrWpnData.UserMonsterId);
            var dic = new Dictionary<string, object>();
            dic.Add("IsGacha", true);
            dic.Add("monster:userMonsterData", uimd.data);
            var modal = UIManager.ShowModal("ModalMonsterInformation", dic, (result) =>
            {
                m_isLock = false;
            }, false);
            if (modal == null)
            {
                m_isLock = false;
            }
        }
        else
        {
            m_isLock = false;
        }
    }

    /// <summary>
    /// 装備ボタン関係の表示設定
    /// </summary>
    private void SetEquipBtn()
    {
        // Sets the defaults: single button row, wish-monster row hidden, generic equip text and an
        // enabled button. Later branches only override these.
        this.m_singleEquipBtnsTop.SetActive(true);
        this.m_doubleEquipBtnsTop.SetActive(false);
        m_rootWishMonster.SetActive(false);
        m_equipLabel.text = UIManager.LocalizeKey("WEAPON_ATTACH_EQUIP");
        UIUtil.SetDisableButtonWithLabel(m_equipBtn, false, false, TEXT_FLOAT_TIMER);

        if (m_wishEquipMonster != null)
        {
            monsterMasterData mmd = masterDataManager.Instance.getMonsterMasterData(m_wishEquipMonster.MonsterId);

            // An unknown monster id returns with the defaults still in place.
            if (mmd == null)
            {
                return;
            }

            string monsterName = mmd.MonsterName;
            m_rootWishMonster.SetActive(true);
            m_wishMonsterLabel.gameObject.SetActive(true);
            m_wishMonsterLabel.text = monsterName;

            // With DISP_EQUIPABLE_SOMEDAY enabled, the real stat is kept, so a weapon the monster
            // can equip only later shows the evolve message. Without it, any stat other than
            // IMPOSSIBLE becomes NOW.
            WeaponManager.EQUIPABLE_STAT stat = WeaponManager.EQUIPABLE_STAT.IMPOSSIBLE;
            if (masterDataManager.Instance.isEnableWeapon(masterDataManager.CTRL_WEAPON.DISP_EQUIPABLE_SOMEDAY))
            {
                stat = Singleton<WeaponManager>.Instance.IsEquipableSomeday(m_usrWpnData, m_wishEquipMonster);
            }
            else if (Singleton<WeaponManager>.Instance.IsEquipableSomeday(m_usrWpnData, m_wishEquipMonster) != WeaponManager.EQUIPABLE_STAT.IMPOSSIBLE)
            {
                // 変更前から「いつか装備可能」は「今装備可能」扱い。
                stat = WeaponManager.EQUIPABLE_STAT.NOW;
            }

            // Any stat other than NOW disables the button and names the monster in the reason
            // text.
            if (stat != WeaponManager.EQUIPABLE_STAT.NOW)
            {
                if (stat == WeaponManager.EQUIPABLE_STAT.IMPOSSIBLE)
                {
                    m_equipLabel.text = UIUtil.Format(UIManager.LocalizeKey("WEAPON_CANT_ATTACH_GENERIC"), monsterName);
                }
                else
                {
                    m_equipLabel.text = UIUtil.Format(UIManager.LocalizeKey("WEAPON_CANT_ATTACH_THIS_MONSTER_EVOLVE"), monsterName);
                }
                UIUtil.SetDisableButtonWithLabel(m_equipBtn, true, false, TEXT_FLOAT_TIMER);
            }
            else if (m_usrWpnData != null && m_usrWpnData.UserMonsterId == m_wishEquipMonster.UserMonsterId)
            {
                // 当モンスターに装備中
                this.m_singleEquipBtnsTop.SetActive(false);
                this.m_doubleEquipBtnsTop.SetActive(true);
            }
            else
            {
                // 当モンスターに装備可能&未装備
                m_equipLabel.text = UIUtil.Format(UIManager.LocalizeKey("WEAPON_ATTACH_THIS_MONSTER"), monsterName);
            }
        }
        else if (m_usrWpnData != null && m_usrWpnData.UserMonsterId > 0)
        {
            this.m_equipLabel.text = UIManager.LocalizeKey("WEAPON_ATTACH_CHANGE");
        }
    }

    /// <summary>
    /// 武具データ表示
    /// </summary>
    private void SetBaseWeaponInfo()
    {
        if (m_wpnMaster == null)
        {
            return;
        }

        // レアリティ背景
        for (int i = 0; i < 7; i++)
        {
            if (i == m_wpnMaster.Rarity - 1)
            {
                goRarityBG[i].SetActive(true);
            }
            else
            {
                goRarityBG[i].SetActive(false);
            }
        }

        Dictionary<string, object> dic = new Dictionary<string, object>();

        // Master-only kinds hide the tab row; user weapons show it and start on the BEFORE tab.
        switch (this.infoType)
        {
            case INFO_TYPE.OTHER_USER_WEAPON:
            case INFO_TYPE.WEAPON_MASTER:
                _SetBaseWeaponInfoByMaster();
                m_tabTop.SetActive(false);
                break;

            case INFO_TYPE.USER_WEAPON:
                _SetBaseWeaponInfoByUser();
                m_tabTop.SetActive(true);
                m_selectTabType = TAB_TYPE.BEFORE;
                break;
        }

        // 属性
        MonsterManager.SetAttributeSprite(m_wpnMaster.Attribute, m_attributeSpr);

        // レアリティエフェクト
        int rarity = m_wpnMaster.Rarity;
        // The effect index is rarity minus 4 after mapping 7 to 6: rarity 4 uses entry 0, and
        // rarities 6 and 7 both use entry 2. Rarities below 4 leave the effect objects as they
        // are.
        if (4 <= rarity && rarity <= 7)
        {
            // 武具レアリティ7はレアリティ6として取り扱い
            if (rarity == 7)
            {
                rarity = 6;
            }

            // 4以上のとき
            if (m_rarityEffects.Length != 3)
            {
                UnityEngine.Debug.LogError("m_rarityEffects length 3 != " + m_rarityEffects.Length);
                return;
            }
            // 有効可視化
            for (int i = 0; i < m_rarityEffects.Length; i++)
            {
                bool isActive = (i == rarity - 4);
                m_rarityEffects[i].SetActive(isActive);

                // The active effect is recolored for the weapon attribute and restarted from empty
                // with Stop, Clear and Play.
                if (isActive)
                {
                    // エフェクト再生
                    ParticleSystem ps = m_rarityEffects[i].GetComponent<ParticleSystem>();
                    ParticleColorChange pcc = m_rarityEffects[i].GetComponent<ParticleColorChange>();
                    pcc.changeColor((monsterMasterData.MONSTER_ATTRIBUTE)m_wpnMaster.Attribute, monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_NONE);
                    ps.Stop();
                    ps.Clear();
                    ps.Play();
                }
            }
        }

        // レアリティ番号
        rarity = m_wpnMaster.Rarity;
        if (4 <= rarity && rarity <= 7)
        {
            // 4以上のとき
            if (m_rarityNumbers.Length != 4)
            {
                UnityEngine.Debug.LogError("m_rarityNumbers length 4 != " + m_rarityNumbers.Length);
                return;
            }
            // 有効可視化
            for (int i = 0; i < m_rarityNumbers.Length; i++)
            {
                bool isActive = (i == rarity - 4);
                m_rarityNumbers[i].SetActive(isActive);
            }
        }

        // The movie button follows the same feature switch as OnSkillVideo: the file URL when the
        // in-app player is enabled, otherwise the page URL.
        if (masterDataManager.Instance.isEnableWeapon(masterDataManager.CTRL_WEAPON.MOVIE_PLAYER))
        {
            m_skillMovieBtn.SetActive(m_wpnMaster.IsValidMovieFileUrl);
        }
        else
        {
            m_skillMovieBtn.SetActive(m_wpnMaster.IsValidMovieUrl);
        }
    }


    /// <summary>
    /// 武具データ描画後読み込み処理
    /// </summary>
    /// <param name="weaponId">Weapon identifier.</param>
    private void LoadMainTextureAfterAnimation(int weaponId)
    {
        LoadWeaponImage();
        // Copies whatever comWeaponTexture holds when LoadWeaponImage returns into the glow
        // texture, for both the main and sub texture.
        comWeaponSoulGlowTexture.mainTexture = comWeaponTexture.mainTexture;
        comWeaponSoulGlowTexture.subTexture = comWeaponTexture.subTexture;
    }

    /// <summary>
    /// 一定時間経過するまで閉じない
    /// </summary>
    /// <returns>The uncloseable.</returns>
    /// <param name="unclosableTime">Unclosable time.</param>
    private IEnumerator SetUncloseable(float unclosableTime)
    {
        // The close buttons and the Hide guard stay locked for at least unclosableTime seconds,
        // then until the animation state reaches END, checked every frame.
        m_closeBtn.GetComponent<UIButton>().isEnabled = false;
        m_close2Btn.GetComponent<UIButton>().isEnabled = false;
        m_uncloseable = true;
        // A negative time skips the timed wait; Initialize starts this coroutine only with a
        // positive time.
        if (unclosableTime >= 0f)
        {
            yield return new WaitForSeconds(unclosableTime);
        }
        // 演出が終了するまで待つ
        while (this.m_animState != ANIM_STATE.END)
        {
            yield return new WaitForEndOfFrame();
        }
        m_closeBtn.GetComponent<UIButton>().isEnabled = true;
        m_close2Btn.GetComponent<UIButton>().isEnabled = true;
        m_uncloseable = false;
        yield break;
    }

    /// <summary>
    /// 遷移先を調査する
    /// ユーザーデータが必須でない遷移先には遷移先を示すキーが必須
    /// </summary>
    /// <param name="data">Data.</param>
    private void SetFromWhere(Dictionary<string, object> data)
    {

        // Keys are tested in this order and the first match wins. A dictionary with both IsGacha
        // and ShopDetail is treated as GACHA, and one with no marker key gives NONE.
        if (data.ContainsKey("MonsterCamp")) // メインとモンスター状態
        {
            fromWhere = FROM_WHERE.MONSTER_CAMP;
        }
        else if (data.ContainsKey("IsGacha")) // メインとタブ
        {
            fromWhere = FROM_WHERE.GACHA;
        }
        else if (data.ContainsKey("MonsterAlbum"))
        {
            fromWhere = FROM_WHERE.MONSTER_ALBUM;
        }
        else if (data.ContainsKey("GachaTop"))
        {
            fromWhere = FROM_WHERE.GACHA_TOP;
        }
        else if (data.ContainsKey("ShopDetail"))
        {
            fromWhere = FROM_WHERE.SHOP_DETAIL;
        }
        else if (data.ContainsKey("BattleResult"))
        {
            fromWhere = FROM_WHERE.BATTLE_RESULT;
        }
        else if (data.ContainsKey("ScreenEvolve"))
        {
            fromWhere = FROM_WHERE.SCREEN_EVOLVE;
        }
        else if (data.ContainsKey("ScreenRebirth"))
        {
            fromWhere = FROM_WHERE.SCREEN_REBIRTH;
        }
        else if (data.ContainsKey("MultiUserMonsterData"))
        {
            fromWhere = FROM_WHERE.MULTI;
        }
        else if (data.ContainsKey("MonsterPartySelect"))
        {
            fromWhere = FROM_WHERE.PARTY_SELECT;
        }
        else if (data.ContainsKey("QuestPartySelect"))
        {
            fromWhere = FROM_WHERE.QUEST_PARTY_SELECT;
        }
        else if (data.ContainsKey("QuestPartyEdit"))
        {
            fromWhere = FROM_WHERE.QUEST_PARTY_EDIT;
        }
        else if ( data.ContainsKey( "QuestPartyEditTutorialStage3" ) )
        {
            fromWhere = FROM_WHERE.QUEST_PARTY_EDIT_TUTO_STAGE3;
        }
        else if (data.ContainsKey("OtherUser"))
        {
            fromWhere = FROM_WHERE.OTHER_USER_PARTY;
        }
        else
        {
            fromWhere = FROM_WHERE.NONE;
        }
    }

    //!< 終了時始動。SwipeAreaを反応可能にする
    public void EndAnim()
    {
        // Turns off the animation mode on WSC and lets a tap outside close the window.
        WSC.isAnimationmode = false;
        this.CloseOnOutsideTouch = true;
    }

    /// <summary>
    /// オーラ表示前の対応をする。
    /// </summary>
	public void SetupMonsterAura()
    {
        // Parenting to the weapon texture and zeroing the local position places the aura on the
        // texture. Re-parenting to the window then keeps that world position, as the
        // Transform.parent setter does.
        this.FX_MonsterAura.transform.parent = this.comWeaponTexture.transform;
        this.FX_MonsterAura.transform.localPosition = Vector3.zero;
        this.FX_MonsterAura.transform.parent = this.transform;

        int layer = LayerMask.NameToLayer("2DNoBlur");
        // The layer is changed recursively only when the root object is not already on 2DNoBlur.
        if (this.FX_MonsterAura.gameObject.layer != layer)
        {
            UIUtil.RecursiveLayerChange(this.FX_MonsterAura.transform, layer);
        }
    }

    /// Use this for initialization
    private void Awake()
    {
        // bgAnchor is the child at wrap/BG; baseWidget supplies the panel that LateUpdate reads.
        this.bgAnchor = this.transform.FindChild("wrap/BG");
        this.baseWidget = this.GetComponent<UIWidget>();
    }

    /// MainUpadte
    public void LateUpdate()
    {
        #region aura module
        UIPanel panel = this.baseWidget.panel;
        // Runs once per Initialize, because renderQueueChanged is reset there and set here.
        if ((panel != null) && (this.renderQueueChanged == false))
        {
            int basePanelRenderQueue = panel.depth;
            this.renderQueueChanged = true;
        }
        #endregion

        //!< アニメーションの実行
        if (m_animState == ANIM_STATE.READY && !IsAnimationPlaying())
        {
            if (m_queueAnimationName.Count == 0)
            {
                this.m_animState = ANIM_STATE.END;
            }
            else
            {
                DequeAnimation();
            }
        }

        if (m_data == null)
        {
            return;
        }
    }

    /// <summary>
    /// アニメーション初期化
    /// 武具ゲット
    /// </summary>
    /// <param name="isLastSoul">ソウルが最終かどうか</param>
    private void InitAnimation(bool isLastSoul = false)
    {
    }

    /// <summary>
    /// ソウルランクアニメーション
    /// 別アニメーションもキューに入れる
    /// </summary>
    private void AddQueueAnimationSoulUp(ANIM_KIND _kind, bool _forceLastStat = false)
    {
        bool isAnimation = false;

        switch (_kind)
        {
            case ANIM_KIND.DEFAULT:
                AddQueueAnimation("Weapon_Info_default");
                break;
            // 使用回数
            case ANIM_KIND.LIMIT_NUM:
                // Example: if the before stage allows 1 use and the current stage 2, the before
                // label gets LimitNumString(1), the after label gets LimitNumString(2), and
                // Weapon_Info_SkillNum1 is queued.
                if (!_forceLastStat)
                {
                    if (this.m_usrWpnData != null && this.m_beforeWpnGrowthMaster != null && m_usrWpnData.GrowthMaster.SkillMaster.LimitNum != this.m_beforeWpnGrowthMaster.SkillMaster.LimitNum)
                    {
                        m_skillUseCnt_bef.text = WeaponActionSkillMasterCache.LimitNumString(this.m_beforeWpnGrowthMaster.SkillMaster.LimitNum);
                        m_skillUseCnt_aft.text = WeaponActionSkillMasterCache.LimitNumString(m_usrWpnData.GrowthMaster.SkillMaster.LimitNum);
                        isAnimation = true;
                    }
                }
                else
                {
                    // The forced branch dereferences m_usrWpnData directly; it is reached only
                    // from the AFTER tab, which already uses it.
                    if (this.m_usrWpnData.GrowthMaster.SkillMaster.LimitNum != m_targetWpnGrowthMaster.SkillMaster.LimitNum)
                    {
                        m_skillUseCnt_bef.text = WeaponActionSkillMasterCache.LimitNumString(this.m_usrWpnData.GrowthMaster.SkillMaster.LimitNum);
                        m_skillUseCnt_aft.text = WeaponActionSkillMasterCache.LimitNumString(m_targetWpnGrowthMaster.SkillMaster.LimitNum);
                        isAnimation = true;
                    }
                }

                if (isAnimation)
                {
                    m_skillUseCnt_bef.gameObject.SetActive(true);
                    m_skillUseCnt_aft.gameObject.SetActive(false);
                    m_skillUseCnt.gameObject.SetActive(false);
                    AddQueueAnimation("Weapon_Info_SkillNum1");
                }
                break;
            // ターン回数
            case ANIM_KIND.TURN_NUM:
                if (!_forceLastStat)
                {
                    if (this.m_usrWpnData != null && this.m_beforeWpnGrowthMaster != null && m_usrWpnData.GrowthMaster.SkillMaster.ChargeTurn != this.m_beforeWpnGrowthMaster.SkillMaster.ChargeTurn)
                    {
                        m_skillCooldownTurn_bef.text = this.m_beforeWpnGrowthMaster.SkillMaster.ChargeTurn.ToString();
                        m_skillCooldownTurn_aft.text = m_usrWpnData.GrowthMaster.SkillMaster.ChargeTurn.ToString();
                        isAnimation = true;
                    }
                }
                else
                {
                    if (this.m_usrWpnData.GrowthMaster.SkillMaster.ChargeTurn != m_targetWpnGrowthMaster.SkillMaster.ChargeTurn)
                    {
                        m_skillCooldownTurn_bef.text = this.m_usrWpnData.GrowthMaster.SkillMaster.ChargeTurn.ToString();
                        m_skillCooldownTurn_aft.text = m_targetWpnGrowthMaster.SkillMaster.ChargeTurn.ToString();
                        isAnimation = true;
                    }
                }

                if (isAnimation)
                {
                    m_skillCooldownTurn_bef.gameObject.SetActive(true);
                    m_skillCooldownTurn_aft.gameObject.SetActive(false);
                    m_skillCooldownTurn.gameObject.SetActive(false);
                    AddQueueAnimation("Weapon_Info_SkillNum2");
                }
                break;

            case ANIM_KIND.DESCRIPTION_NUM:
                if (!_forceLastStat)
                {
                    if (this.m_usrWpnData != null && this.m_beforeWpnGrowthMaster != null && m_usrWpnData.GrowthMaster.SkillMaster.Description != this.m_beforeWpnGrowthMaster.SkillMaster.Description)
                    {
                        m_description_aft.text = m_usrWpnData.GrowthMaster.SkillMaster.Description;
                        isAnimation = true;
                    }
                }
                else
                {
                    if (this.m_usrWpnData.GrowthMaster.SkillMaster.Description != this.m_targetWpnGrowthMaster.SkillMaster.Description)
                    {
                        m_description_aft.text = m_targetWpnGrowthMaster.SkillMaster.Description;
                        isAnimation = true;
                    }
                }

                // Only the new description is written; both description labels are hidden before
                // Weapon_Info_SkillText plays.
                if (isAnimation)
                {
                    m_description_aft.gameObject.SetActive(false);
                    m_description.gameObject.SetActive(false);
                    AddQueueAnimation("Weapon_Info_SkillText");
                }
                break;
        }
    }

    //!< アニメーションキューに追加
    private void AddQueueAnimation(string _animationName)
    {
        m_queueAnimationName.Enqueue(_animationName);
    }

    //!< アニメーションをキューから取り出して実行
    private void DequeAnimation()
    {
        // Always passes AnimationWaitLock, so the coroutine path in DequeAnimationExec is the one
        // taken.
        DequeAnimationExec(AnimationWaitLock);
    }

    //!< アニメーションのロックを監視するメソッド
    private bool AnimationWaitLock()
    {
        // Returns true whenever the state is not READY. LateUpdate dequeues only in READY, so the
        // first check normally lets the clip start without waiting.
        if (this.m_animState != ANIM_STATE.READY)
        {
            return true;
        }
        return false;
    }

    //!< キューに入っているアニメーション実行を実行するメソッド
    public void DequeAnimationExec(System.Func<bool> _WaitLock)
    {
        try
        {
            if (_WaitLock != null)
            {
                this.m_animWaitLock = _WaitLock;
                // Started by name so that StopCoroutine with the same string can stop it, here in
                // the catch and in StopAnimationQueue.
                StartCoroutine("WaitAndStartAnimation");
            }
            else
            {
                StartAnimation();
            }
        }
        catch (Exception err)
        {
            // On failure, the waiting coroutine is stopped and all pending clips are dropped.
            Debug.LogError("DequeAnimationExec Error: " + err.Message);
            this.StopCoroutine("WaitAndStartAnimation");
            this.m_queueAnimationName.Clear();
        }
    }

    /// <summary>
    /// アニメーションのロックフラグを監視して
    /// ロックされている間は待機して
    /// ロックフラグが解除されたらアニメーション開始するコルーチン
    /// </summary>
    /// <returns>The and start animation.</returns>
    IEnumerator WaitAndStartAnimation()
    {
        if (this.m_animWaitLock == null)
        {
            yield break;
        }

        // Rechecks the lock every LOCKCHECKTIME seconds; a lock that stays true keeps the clip
        // waiting in the queue.
        while (m_animWaitLock())
        {
            yield return new WaitForSeconds(LOCKCHECKTIME);
        }

        StartAnimation();
        yield break;
    }

    //!< アニメーション開始メソッド
    private void StartAnimation()
    {
        if (m_queueAnimationName != null && m_queueAnimationName.Count > 0)
        {
            // The clip is dequeued before it plays, so a clip whose Play throws is logged and
            // dropped, not retried.
            string animName = m_queueAnimationName.Dequeue();
            if (m_animation != null)
            {
                try
                {
                    m_animation.Play(animName);
                }
                catch (Exception e)
                {
                    Debug.LogError("StartAnimation NAME=" + animName + ", Error: " + e.Message);
                }
            }
        }
    }

    //! アニメーション用Se再生コールバック
    public void animCbPlaySe(GameSoundManager._SOUND_SE _se)
    {
        // Plays the given sound effect with the same extra arguments as the tab switch sound.
        GameSoundManager.Instance.playSE(_se, false, false, 3);
    }

    //!<  アニメーションキュー実行を止めるメソッド
    private void StopAnimationQueue()
    {
        if (m_queueAnimationName != null)
        {
            StopCoroutine("WaitAndStartAnimation");
            m_queueAnimationName.Clear();
        }

        if (m_animation != null)
        {
            StopCoroutine("WaitForAnimationPlay");
            if (m_animation.isPlaying)
            {
                m_animation.Stop();
            }
        }

        // Restores the static layout: comparison labels hidden and plain labels shown, whichever
        // clip was interrupted.
        m_skillUseCnt_bef.gameObject.SetActive(false);
        m_skillUseCnt_aft.gameObject.SetActive(false);
        m_skillCooldownTurn_bef.gameObject.SetActive(false);
        m_skillCooldownTurn_aft.gameObject.SetActive(false);
        m_description_aft.gameObject.SetActive(false);

        m_skillUseCnt.gameObject.SetActive(true);
        m_skillCooldownTurn.gameObject.SetActive(true);
        m_description.gameObject.SetActive(true);

        m_animState = ANIM_STATE.END;
    }

    #region Tab
    /// <summary>
    /// タブ初期化
    /// </summary>
    private void InitTab()
    {
        // Forces a switch to the tab already selected, so its content is drawn on first display.
        SwitchTab(m_selectTabType, true);
    }

    //!< タブ切り替え
    private void SwitchTab(TAB_TYPE _tabType, bool _force = false)
    {
        // Ignores a reselect unless forced, and does nothing while the tab row is hidden, which
        // covers the master-only and shop-style displays.
        if ((m_selectTabType == _tabType && _force == false)
		 || m_tabTop.activeSelf == false)
        {
            return;
        }

        // アニメーションをキルする
        StopAnimationQueue();

        // 切り替え時のSe
        GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_DIALOG_OPEN, false, false, 3);

        switch (_tabType)
        {
            // 変化前
            case TAB_TYPE.BEFORE:
                m_beforeTabBtn.GetComponent<UISprite>().enabled = false;
                m_afterTabBtn.GetComponent<UISprite>().enabled = true;
                SwitchWeaponData(m_isGachaResult);
                AddQueueAnimationSoulUp(ANIM_KIND.DEFAULT);
                m_animState = ANIM_STATE.READY;
                break;
            // 変化後
            case TAB_TYPE.AFTER:
                m_beforeTabBtn.GetComponent<UISprite>().enabled = true;
                m_afterTabBtn.GetComponent<UISprite>().enabled = false;
                // The current growth becomes the before stage, so the queued comparisons run from
                // the current stage to the last one.
                m_beforeWpnGrowthMaster = m_usrWpnData.GrowthMaster;
                SwitchWeaponData(true);
                // Only the first AFTER visit after Initialize queues the comparisons. Later visits
                // show the last stage with the state left at END by StopAnimationQueue.
                if (m_soulUpAnimCnt == 0)
                {
                    AddQueueAnimationSoulUp(ANIM_KIND.DESCRIPTION_NUM, true);
                    AddQueueAnimationSoulUp(ANIM_KIND.LIMIT_NUM, true);
                    AddQueueAnimationSoulUp(ANIM_KIND.TURN_NUM, true);
                    m_soulUpAnimCnt++;
                    m_animState = ANIM_STATE.READY;
                }
                break;
            default:
                break;
        }

        m_selectTabType = _tabType;
    }

    /// <summary>
    /// タブ切り替え時のイベント
    /// </summary>
    /// <param name="_forceLastStat">最終状態を表示するかどうか</param>
    private void SwitchWeaponData(bool _forceLastStat)
    {
        SetBaseWeaponSkillWidget(_forceLastStat);
    }
    #endregion

    #region Event method

    /// <summary>
    /// 装備ボタン
    /// </summary>
    public void OnEquip()
    {
        if (m_usrWpnData == null || m_isLock)
        {
            return;
        }

        int curEquipMonsterId = m_usrWpnData.UserMonsterId;
        // A wish monster other than the current holder opens the equip confirmation for that
        // monster. Otherwise, including when the wish monster already holds the weapon, a monster
        // list filtered to this weapon is opened.
        if (m_wishEquipMonster != null && m_wishEquipMonster.UserMonsterId != m_usrWpnData.UserMonsterId)
        {
            // 現在の装備と異なる装備確認ダイアログをだす
            var dic = new Dictionary<string, object>();
            dic.Add("userMonsterData", m_wishEquipMonster);
            dic.Add("EquipWeaponId", m_usrWpnData.WeaponId);
            UIManager.ShowModal("ModalWeaponEquipConfirm", dic, (ret) =>
            {
                return;
            }, false);
        }
        else
        {
            // 一時的にモンスター一覧を非表示して誤タップの問題を防ぐ

            UIBase listDlg = UIManager.GetWindowLike("ModalMonsterList");
            // An already open list is hidden at once and flagged. On ScreenMonsterManage, gestures
            // are marked as taken by other UI until OnFinal.
            if (listDlg != null)
            {
                listDlg.HideImmediately();
                m_forceClosedMonsterList = true;
                if (UIManager.CurrentScreen().GetType() == typeof(ScreenMonsterManage))
                {
                    GestureManager.Instance.IsOtherUI = true;
                }
            }

            var dic = new Dictionary<string, object>();
            dic.Add("ChangeTitle", UIManager.LocalizeKey("WEAPON_EQUIPABLE_MONSTER_LIST"));
            dic.Add("UseCloseOnly", true);
            dic.Add("MonsterOnly", true);
            dic.Add("EquipWeaponId", m_usrWpnData.WeaponId);
            UIManager.ShowModal("ModalMonsterList", dic, (ret) =>
            {
                return;
            }, false);
        }
    }

    /// <summary>
    /// 外すボタン
    /// </summary>
    public void OnUnEquip()
    {
        if (m_isLock)
        {
            return;
        }
        // The lock stays until SuccessUnEquip or FailUnEquip runs, blocking Hide and repeat taps.
        // The request names this weapon and its current holder.
        m_isLock = true;

        APIAccessParameter accessParameter = new APIAccessParameter();
        accessParameter.m_parameterDictionary = new Dictionary<string, object>();
        accessParameter.m_parameterDictionary.Add("eqType", APIAccessForWeapon.EQUIP_TYPE.UNEQUIP);
        accessParameter.m_parameterDictionary.Add("eqUWpnId", m_usrWpnData.UserWeaponId);
        accessParameter.m_parameterDictionary.Add("eqUMonsId", m_usrWpnData.UserMonsterId);

        APIAgent.Instance.Access(APIAccessId.ID.WEAPON_EQUIP, this, "SuccessUnEquip", "FailUnEquip", accessParameter);
    }

    /// <summary>
    /// 外す成功
    /// </summary>
    private void SuccessUnEquip()
    {
        // The lock must be cleared before Hide, which refuses to close while it is set.
        m_isLock = false;

        WeaponManager.ShowToast(UIManager.LocalizeKey("UNEQUIP_SUCCESS"));

        Hide();

        // ScreenMonsterManage is notified of the change through NoticeEquipWeaponChange after the
        // window hides.
        if (UIManager.CurrentScreen().GetType() == typeof(ScreenMonsterManage))
        {
            ScreenMonsterManage screen = (ScreenMonsterManage)UIManager.CurrentScreen();
            screen.NoticeEquipWeaponChange();
        }

    }
    /// <summary>
    /// 外す失敗
    /// </summary>
    private void FailUnEquip()
    {
        m_isLock = false;
    }

    /// <summary>
    /// 武具動画ボタンタップ
    /// 武具動画がない場合はボタンは表示しないので、ここに来る時点で動画ファイルURLが取得できている状況
    /// </summary>
    public void OnSkillVideo()
    {
        // This branch matches the movie button visibility in SetBaseWeaponInfo, and an empty URL
        // does nothing. The file URL plays full screen over http in the app player; the other URL
        // opens through Application.OpenURL.
        if (masterDataManager.Instance.isEnableWeapon(masterDataManager.CTRL_WEAPON.MOVIE_PLAYER))
        {
            string fileUrl = m_wpnMaster.MovieFileUrl;
            if (string.IsNullOrEmpty(fileUrl))
            {
                return;
            }

            MoviePlayer.PlayMovie("http", 
                                  fileUrl, 
                                  null, 
                                  CbFailMovie, 
                                  CbFinishMovie, 
                                  FullScreenMovieControlMode.Full);
        }
        else
        {
            string weaponUab = m_wpnMaster.MovieUrl;
            if (string.IsNullOrEmpty(weaponUab))
            {
                return;
            }
            Application.OpenURL(weaponUab);
        }
    }

    /// <summary>
    /// 前
    /// </summary>
    public void OnTabBefore()
    {
        SwitchTab(TAB_TYPE.BEFORE);
    }

    // 後
    public void OnTabAfter()
    {
        SwitchTab(TAB_TYPE.AFTER);
    }

    // 何もしないが、これ設定しないとタップに反応しない。
    public void OnPress() { }

    public void CbFailMovie()
    {
        return;
    }

    public void CbFinishMovie()
    {
        return;
    }

    #endregion
    #region Debug Methods

    /// <summary>
    /// Calls are omitted unless the DEBUG_WEAPON_INFO symbol is defined. The message is wrapped in
    /// a rich-text color tag for the console.
    /// </summary>
    [System.Diagnostics.Conditional("DEBUG_WEAPON_INFO")]
    private void _DebugLog(object message)
    {
        Debug.Log("<color=#e6add8ff>[WpnInfo] " + message + "</color>");
    }

    #endregion
}
