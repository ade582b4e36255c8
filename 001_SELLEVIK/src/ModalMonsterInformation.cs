/*
 * Shows a monster detail modal. It works out which monster to show from the opening dictionary: a
 * user monster, another player's monster, or a master record by id. It then fills the status
 * widget, skill widget, rarity background, image, aura and equipped-weapon area, and shows or
 * hides buttons according to the source screen stored in fromWhere. Initialize runs SetFromWhere,
 * InitializeDictionary, SetBaseMonsterInfo, SetBaseMonsterSkillWidget and SetWeaponObjs in that
 * order, because each later step reads fields that the earlier ones set. When an animation mode is
 * passed, the Setup*Animation methods queue Anim entries and NextAnim plays them one at a time;
 * each finished animation calls back into NextAnim, UnlockSkill or UnlockAbility until EndAnim
 * runs. LateUpdate keeps panel depths and aura render queues in step with the window, and Hide
 * refuses to close while a timed lock or an unequip request is pending.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ModalMonsterInformation : UIWindow {
	/// <summary>
	/// Kind of source behind the shown monster. It is set only in InitializeDictionary and decides
	/// how the status, skill, weapon, aura and ability-list data are built. USER_MONSTER_NO_EQUIP
	/// behaves like USER_MONSTER, except that the weapon equip and remove buttons stay hidden.
	/// </summary>
	private enum INFORMATIN_TYPE : int {
		NONE = 0,
		USER_MONSTER = 1,
		OTHER_PLAYER_MONSTER = 2,
		MONSTER_MASTER = 3,
		USER_MONSTER_NO_EQUIP = 4
	}
	
	private enum ABILITY_TYPE : int {
		EVOLUTION_ABILITY = 0,
		SOUL_ABILITY = 1,
		SECRET_ABILITY = 2,
		REBIRTH_ABILITY = 3
	}

	private enum SKILL_TYPE : int {
		SKILL_1 = 0,
		SKILL_2 = 1,
		SKILL_3 = 2
	}

	/// <summary>
	/// Source screen, chosen in SetFromWhere by whichever marker key in the opening data is checked
	/// first. It decides aura visibility, the level-up and synergy buttons, whether the weapon area
	/// is built, and which party keys are forwarded to the skill widget and ability list.
	/// </summary>
	public enum FROM_WHERE : int {
		NONE = 0,
		MONSTER_CAMP = 1,
		MONSTER_ALBUM = 2,
		GACHA = 3,
		GACHA_TOP = 4,
		SHOP_DETAIL = 5,
		WINDOW_DROP_ITEM = 6,
		MULTI = 7,
		BATTLE_RESULT = 8,
		SCREEN_EVOLVE = 9,
		PARTY_SELECT = 10,
		QUEST_PARTY_SELECT = 11,
		QUEST_PARTY_EDIT = 12,
		SCREEN_REBIRTH = 13,
		QUEST_PARTY_EDIT_TUTO_STAGE3 = 14,	// チュートリアルパーティ編集中状態
		EQUIP_MONSTER_LIST = 15,	//Weapon装備画面で表示される場合
	}

	//
	//	Weapon装備状態
	//
	public const string RETKEY_EQUIP_STAT = "EqStat";
	public enum WEAPON_EQUIP_STAT : int{
		NONE = 0,
		EQUIPPED = 1,		//装備完了データ
		UNEQUIPPED = 2,		//解除完了
	}

	private const float TEXT_FLOAT_TIMER = 0.6f;

	/// <summary>
	/// Level-up button root. Initialize shows it only for the party select/edit sources and the
	/// tutorial edit source, and only while the party hint is off; its visibility also gates the
	/// campaign banner check.
	/// </summary>
	[HeaderAttribute("Button")]
	[SerializeField]
	private GameObject lvButtonObject;
	
	/// <summary>
	/// Shown only when opened from one of the three non-tutorial party select/edit sources.
	/// </summary>
	[SerializeField]
	private GameObject m_synergyMonsterPartyBtn;
	/// <summary>
	/// Both close buttons are disabled and re-enabled together by SetUncloseable.
	/// </summary>
	[SerializeField]
	private GameObject m_closeBtn;
	[SerializeField]
	private GameObject m_close2Btn;
	
	/// <summary>
	/// Normal/rebirth tab bar. It is hidden at each Initialize and shown by InitTab only after all
	/// animations finish, and only when IsViewRebirthTab returns true.
	/// </summary>
	[HeaderAttribute("Tab Buttons")]
	[SerializeField]
	private GameObject m_tabBtnObject;
	
	/// <summary>
	/// SwitchTab hides the cover of the tab being selected and shows the other one, so exactly one
	/// cover is visible after a switch.
	/// </summary>
	[SerializeField]
	private GameObject m_tabBtnCoverNormal;
	
	[SerializeField]
	private GameObject m_tabBtnCoverRebirth;

	
	/// <summary>
	/// Main monster image. The aura is placed on its position, and LateUpdate derives the aura
	/// render queues from this image's draw call.
	/// </summary>
	[SerializeField]
	[HeaderAttribute("For Monster ,Effects")]
	private UITexture comMonsterTexture;

	/// <summary>
	/// Receives the same texture and mask as the main image so the glow lines up with it.
	/// </summary>
	[SerializeField]
	private UITexture comMonsterSoulGlowTexture;

	/// <summary>
	/// Instantiated once in Awake and parented to this window.
	/// </summary>
	[SerializeField]
	private GameObject flashEffectPrefab;

	/// <summary>
	/// LateUpdate sets its depth to the root panel depth plus 4, one above the skill panel.
	/// </summary>
	[SerializeField]
	private UIPanel floatTextPanel;

	/// <summary>
	/// Filled by MonsterManager.SetMonsterSoulPlatform from the attribute, a soul count and the
	/// rarity.
	/// </summary>
	[SerializeField]
	private UITexture m_soulPlatform;

	/// <summary>
	/// Parent under which the status widget is loaded on first use and then reused.
	/// </summary>
	[SerializeField]
	private GameObject GO_widgetMonsterStatus;
	

	
	
	[SerializeField]
	private GameObject m_limitedIcon;	//コラボモンスターアイコン
	[SerializeField]
	private GameObject m_killerIcon;	//キラーモンスターアイコン
	
	/// <summary>
	/// One background per rarity 1 to 7. SetBaseMonsterInfo activates index Rare - 1 and hides the
	/// rest, so Rare 5 lights index 4, and a rarity outside 1 to 7 leaves all seven hidden.
	/// </summary>
	[SerializeField]
	private GameObject[] goRarityBG = new GameObject[7];

	
	/// <summary>
	/// User instance of the shown monster, or null when only a master id was given. For another
	/// player's monster it is built from the multi data.
	/// </summary>
	private userMonsterData baseUMD = null;
	/// <summary>
	/// Master record of the shown monster. InitializeDictionary reassigns it on every load,
	/// including tab switches and RunAnimation.
	/// </summary>
	private monsterMasterData baseMMD = null;
	/// <summary>
	/// Cache for the last evolution's master record. getLastEvoMonster fills it on demand and
	/// Initialize clears it.
	/// </summary>
	private monsterMasterData evoMMD = null;
	private WidgetMonsterStatus m_widgetMonsterStatus = null;
	
    /// <summary>
    /// Aura effect created once in Awake and reused on every showing. It is only repositioned,
    /// re-layered and reconfigured afterwards.
    /// </summary>
    private MonsterAuraCombo FX_MonsterAura;
    /// <summary>
    /// The three aura layers get separate render queues in LateUpdate: front one above the main
    /// image, middle and bottom one below it.
    /// </summary>
    private ParticleSystemSetRenderQueue comAuraFront;
    private ParticleSystemSetRenderQueue comAuraMiddle;
    private ParticleSystemSetRenderQueue comAuraBottom;
	
    /// <summary>
    /// Comes from the AnimationMode key; NONE means no animation is queued.
    /// </summary>
    private MIAnimationMode animationmode = MIAnimationMode.NONE;
    private FROM_WHERE fromWhere = FROM_WHERE.NONE;
    private Action StateAction = null;
    
    private ANIMATION lastStatusAnimation = ANIMATION.NONE;
    
    private INFORMATIN_TYPE infoType = INFORMATIN_TYPE.NONE;
    /// <summary>
    /// Ability id that the next ability popup shows. UnlockSkill copies it from
    /// showEvoPopupAbilityId, the soul branch of NextAnim copies it from
    /// showUnlockedPopupAbilityId, and the rebirth branch sets it directly. Zero makes
    /// UnlockAbility skip the popup.
    /// </summary>
    private int showPopupAbilityId = 0;
    private int showEvoPopupAbilityId = 0;
    private int showUnlockedPopupAbilityId = 0;
    
    /// <summary>
    /// Set from the IsRebirthTab key; without it the rebirth tab bar never shows.
    /// </summary>
    private bool m_isRebirthTab = false;
    
    /// <summary>
    /// True only for the three party select/edit sources. It makes the skill widget use hint mode
    /// 2.
    /// </summary>
    private bool visibleLvButtonObj = false;


    /// <summary>
    /// Set when the soul animation starts. The ability popup callback then moves the skill widget's
    /// soul ability to the full soul count and clears this flag.
    /// </summary>
    private bool m_isPlayingUnlockSoulAbility = false;		//魂超越演出フラグ
    /// <summary>
    /// Read from UncloseableTime in the stored data; -1 when the key is absent.
    /// </summary>
    private float m_uncloseableTime = 0.0f;		//操作不可時間
    /// <summary>
    /// While true, Hide returns without closing.
    /// </summary>
    private bool m_uncloseable	= false;		//操作不可フラグ
	
	[HeaderAttribute("For Animation")]
    [SerializeField]
    private Animator animController;
    [SerializeField]
    private MonsterInfoMonsterAnim monsterAnim;
    /// <summary>
    /// Pending animations. getAnimation picks entries by kind rather than by insertion order, so
    /// NextAnim's fixed priority decides what plays next.
    /// </summary>
    private List<Anim> animationList = new List<Anim>();
    
    //確定ガチャキャンペーン適用フラグ
    [HeaderAttribute("Kakusei Campaign")]
    [SerializeField]
    private GameObject	m_kakuseiCampaignObj;
    [SerializeField]
    private UITexture	m_kakuseiCampaignTexture;

	[HeaderAttribute("Weapon")]
	[SerializeField]
	private GameObject	m_equippedWeaponTop;			//現在所持しているWeapon情報
	[SerializeField]
	private GameObject	m_rootEquippedWeaponIcon;		//WidgetWeaponIconの設置場所
	[SerializeField]
	private GameObject	m_detailWeaponTop;				//Weapon詳細情報
	[SerializeField]
	private GameObject	m_detailWeaponRemoveBtn;		//Weapon解除ボタン(Baseから開いた場合はTopから消す)
	
	[SerializeField]
	private GameObject	m_rootDetailWeaponIcon;			//WidgetWeaponIconの設置場所
	[SerializeField]
	private GameObject	m_rootDetailWeaponSkillComponent;	//WidgetWeaponSkillComponentの設置場所
	
	[SerializeField]
	private GameObject  m_detailWeaponBlackBG;
	[SerializeField]
	private GameObject	m_weaponEquipBtn;				//Weapon装備ボタン(Baseから開いた場合はTopから消す)
	[SerializeField]
	private GameObject	m_weaponEquipNew;				//Weapon未装備し始め(Baseから開いた場合はTopから消す)
	[SerializeField]
	private TweenScale	m_weaponDetailCloseTween;		//カスタム詳細ボタン

	/// <summary>
	/// The user monster's equipped weapon. OpenCloseWeaponDetail uses it for user-monster types and
	/// otherwise falls back to m_battleWpnData.
	/// </summary>
	private UserWeaponData					m_usrWpnData = null;
	/// <summary>
	/// Weapon of another player's monster, taken from the multi data.
	/// </summary>
	private BattleWeaponData				m_battleWpnData = null;
	/// <summary>
	/// The wrap/BG child, passed to the skill widget as its anchor.
	/// </summary>
	private Transform bgAnchor = null;
    private UISprite[,] skillPattern_base;
    private UISprite[,] skillPattern_figure;
    /// <summary>
    /// Skill widget, created once and re-initialized with new data on each later load.
    /// </summary>
    private UIBase m_skillWidget = null;
	WidgetSkillComponent WSC;
    /// <summary>
    /// Last selected tab. SwitchTab ignores a request for the tab already stored here.
    /// </summary>
    private RebirthTabKind m_rebirthTab = RebirthTabKind.NONE;
    /// <summary>
    /// Set while an unequip request is in flight. It blocks toggling the detail panel, a second
    /// unequip and Hide until SuccessUnEquip or FailUnEquip clears it.
    /// </summary>
    private bool m_isLock = false;
	
	/// <summary>
	/// Found in Awake. LateUpdate and OpenCloseWeaponDetail set both depths relative to the window.
	/// </summary>
	private UIPanel skillPanel = null;
	private UIPanel weaponPanel = null;
	private UIWidget baseWidget = null;
	private WidgetWeaponIcon				m_equippedWidgetWeaponIcon = null;
	private WidgetWeaponIcon				m_detailWidgetWeaponIcon = null;
	private WidgetWeaponSkillComponent		m_detailWidgetWeaponSkillComponent = null;
	
    /// <summary>
    /// One pending animation step. The meaning of value depends on the kind: souls added for
    /// MONSTER_SOUL, the skill index passed to the skill widget for SKILL_OPEN, the ability index
    /// for ABILITY_UP, the level for MONSTER_LEVEL_UP, and -1 or 0 where it is not read. The text
    /// arrays feed the floating text.
    /// </summary>
    private class Anim {
        public ANIMATION animType;
        public int value;
        public string[] mainTextContent;
        public string[] subTextContent;
        
        public Anim(ANIMATION _type, int _value) {
            animType = _type;
            value = _value;
        }
    }
    
    /// <summary>
    /// Requested animation set. SOULEVO queues both the evolution and the soul steps.
    /// </summary>
    public enum MIAnimationMode : int {
        NONE = 0,
        SOUL = 1,
        EVO = 2,
        SOULEVO = 3,
        LEVELUP = 4,
        REBIRTH = 5
    }
    
    private enum ANIMATION : int {
        NONE = 0,
        MONSTER_SOUL = 1,
        MONSTER_EVO = 2,
        MONSTER_LEVEL_UP = 3,
        MONSTER_MANA_LEVEL_UP = 4,
        MONSTER_MAX_LEVEL = 5,
        SKILL_OPEN = 6,
        ABILITY_UP = 7,
        REBIRTH = 8,
    }
    
    /// <summary>
    /// NONE means no tab has been selected yet, so the first SwitchTab call always applies.
    /// </summary>
    public enum RebirthTabKind : int {
        NONE = 0,
        NORMAL = 1,
        REBIRTH = 2
    }

    /// <summary>
    /// Soul count thresholds for animation grades 2, 3 and 4. Awake replaces these defaults with
    /// master constants when they exist.
    /// </summary>
    private int m_soulAnimG1 = 10;
    private int m_soulAnimG2 = 30;
    private int m_soulAnimG3 = 51;

	/// <summary>
	/// Runs once per window object. It loads the grade thresholds, creates the aura and flash
	/// instances and caches the panels so that Initialize can reuse them on every showing.
	/// </summary>
	private void Awake() {
        ConstantNumberTable.ConstantNumberData animG1 = MasterDataAssets.GetConstantNumber("SOUL_ANIMATION_GRADE1");
        ConstantNumberTable.ConstantNumberData animG2 = MasterDataAssets.GetConstantNumber("SOUL_ANIMATION_GRADE2");
        ConstantNumberTable.ConstantNumberData animG3 = MasterDataAssets.GetConstantNumber("SOUL_ANIMATION_GRADE3");
        
        // A missing constant keeps the default written in the field.
        m_soulAnimG1 = animG1 != null ? animG1.Value : m_soulAnimG1;
        m_soulAnimG2 = animG2 != null ? animG2.Value : m_soulAnimG2;
        m_soulAnimG3 = animG3 != null ? animG3.Value : m_soulAnimG3;
        
		bgAnchor = transform.FindChild("wrap/BG");
		
		// The aura prefab is instantiated only here; later code repositions and reconfigures this
		// same instance.
		GameObject auraObj = (UnityEngine.Object.Instantiate(AssetManager.LoadGameObject("Effects/UI/MonsterAuraCombo", string.Empty, typeof(GameObject), true, false, false, false, null))) as GameObject;
		FX_MonsterAura = auraObj.GetComponent<MonsterAuraCombo>();
		
		// Shrinks the aura to 80 percent. Particle start size, start speed and gravity are scaled
		// by the same factor so the particles match the smaller transform; for example, a start
		// size of 2 becomes 1.6.
		float auraScale = 0.8f;
		
		FX_MonsterAura.transform.localScale *= auraScale;
		
		foreach(ParticleSystem ps in FX_MonsterAura.GetComponentsInChildren<ParticleSystem>()){
			ps.startSize *= auraScale;
			ps.startSpeed *= auraScale;
			ps.gravityModifier *= auraScale;
		}
		
		// The aura prefab needs children named Front, Middle and Bottom with a render queue
		// component, because LateUpdate drives each one separately.
		comAuraFront = FX_MonsterAura.transform.FindChild("Front").GetComponent<ParticleSystemSetRenderQueue>();
		comAuraMiddle = FX_MonsterAura.transform.FindChild("Middle").GetComponent<ParticleSystemSetRenderQueue>();
		comAuraBottom = FX_MonsterAura.transform.FindChild("Bottom").GetComponent<ParticleSystemSetRenderQueue>();
		
		skillPanel = transform.FindChild("SkillInfo").GetComponent<UIPanel>();
		weaponPanel = transform.FindChild("wrap/WeaponDetail").GetComponent<UIPanel>();
		
		baseWidget = GetComponent<UIWidget>();
		
		GameObject flash = Instantiate(flashEffectPrefab);
        flash.transform.parent = this.transform;
	}
	
	/// <summary>
	/// Called with data when the window opens and with null for a refresh. A null call only makes
	/// sure the status widget exists and returns before any monster data is read.
	/// </summary>
	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb) {
		base.Initialize(data, cb);

		// Per-showing state is cleared first because the window object is reused, and state from
		// the last monster must not carry over.
		isPressedOnLvUp = false;
        visibleLvButtonObj = false;
        showPopupAbilityId = 0;
        showEvoPopupAbilityId = 0;
        showUnlockedPopupAbilityId = 0;
        // Drops any party save callbacks that OnLvUp may have left registered.
        MonsterManager.SetPartySaveSuccessCallback(null);
    	MonsterManager.SetPartySaveFaildCallback(null);
		evoMMD = null;
		baseMMD = null;
		baseUMD = null;
		renderQueueChanged = false;
        m_isPlayingUnlockSoulAbility = false;
		m_isLock = false;
        // Parenting to the main image, zeroing the local position and parenting back moves the
        // aura onto the image's position while keeping it a child of the window.
        FX_MonsterAura.transform.parent = comMonsterTexture.transform;
        FX_MonsterAura.transform.localPosition = Vector3.zero;
        FX_MonsterAura.transform.parent = this.transform;
        
        monsterAnim.Abort();
        
        // Moves the aura and all its children to the 2DNoBlur layer, only when the root is not
        // already on it.
        int auraLayer = LayerMask.NameToLayer("2DNoBlur");
        if (FX_MonsterAura.gameObject.layer != auraLayer) {
            UIUtil.RecursiveLayerChange(FX_MonsterAura.transform, auraLayer);
        }

		// Created here with no data; SetBaseMonsterSkillWidget later initializes it with the real
		// data.
		if (m_skillWidget == null) {
			m_skillWidget = UIManager.LoadCommonWidget("WidgetSkillComponent", null, transform.FindChild("SkillInfo").transform, true);
			WSC = m_skillWidget.GetComponent<WidgetSkillComponent>();
			m_skillWidget.transform.localScale = Vector3.one;
		}
		
		// WidgetMonsterStatus更新
		if (data == null) {//更新時,
			if (m_widgetMonsterStatus == null) {
				UIBase widget = UIManager.LoadCommonWidget("WidgetMonsterStatus", null, GO_widgetMonsterStatus.transform, true);
				m_widgetMonsterStatus = widget.transform.GetComponent<WidgetMonsterStatus>();
			}
			return;//更新時,戻り値に何も持たせない
		}
		
		// SetFromWhere must come before the switch below, SetWeaponObjs and
		// SetBaseMonsterSkillWidget, which all branch on fromWhere. InitializeDictionary must come
		// before SetBaseMonsterInfo, which needs baseMMD.
		SetFromWhere(data);
		
        //initialize dictionary
        InitializeDictionary(data);

		// Killer icon follows the isKiller flag and is hidden when the key is absent.
		UIUtil.SetActive(m_killerIcon, UIUtil.GetData<bool>(data, "isKiller", false));

        SetBaseMonsterInfo();
        // Resetting these flags makes LateUpdate configure the aura again once this showing's open
        // animation has played.
        auraDisplayed = false;
        readyToDisplayAura = false;
        lvButtonObject.SetActive(false);
		m_synergyMonsterPartyBtn.SetActive(false);

		// Every FROM_WHERE value is handled. The album hides the aura and all other sources show
		// it; party sources also show the level-up button unless the party hint is on.
		switch (fromWhere) {
		case FROM_WHERE.GACHA_TOP:
		case FROM_WHERE.SHOP_DETAIL:
		case FROM_WHERE.WINDOW_DROP_ITEM:
			ShowMonsterAura(true);
			break;
		case FROM_WHERE.MONSTER_ALBUM:
			ShowMonsterAura(false);
			break;
            
		case FROM_WHERE.NONE:
		case FROM_WHERE.MONSTER_CAMP:
		case FROM_WHERE.GACHA:
		case FROM_WHERE.MULTI:
		case FROM_WHERE.BATTLE_RESULT:
		case FROM_WHERE.SCREEN_EVOLVE:
		case FROM_WHERE.SCREEN_REBIRTH:
		case FROM_WHERE.EQUIP_MONSTER_LIST:
			ShowMonsterAura(true);
			visibleLvButtonObj = false;
			lvButtonObject.SetActive(false);
			break;
		case FROM_WHERE.PARTY_SELECT:
		case FROM_WHERE.QUEST_PARTY_SELECT:
		case FROM_WHERE.QUEST_PARTY_EDIT:
			visibleLvButtonObj = true;
			ShowMonsterAura(true);
			
			if (!DataAgent.Instance.ShowPartyHint) {
                lvButtonObject.SetActive(true);
			}
			m_synergyMonsterPartyBtn.SetActive(true);
			break;
		// Unlike the party sources, visibleLvButtonObj stays false here, so the skill widget gets
		// hint mode 1 even when the level-up button shows, and the synergy button stays hidden.
		case FROM_WHERE.QUEST_PARTY_EDIT_TUTO_STAGE3:
			visibleLvButtonObj = false;
			ShowMonsterAura(true);
            
			if (!DataAgent.Instance.ShowPartyHint) {
                lvButtonObject.SetActive(true);
			}
			m_synergyMonsterPartyBtn.SetActive(false);
			break;
		}
        
        // The banner needs all of these: a visible level-up button, both data objects set, a
        // still-locked first secret ability, a campaign of this type whose useDailyCount is
        // present and not "0", and a base-form rarity of at least rarityReq. Every other path
        // hides it.
        if (lvButtonObject.activeSelf && baseMMD != null && baseUMD != null) {
            if (!MonsterManager.IsAbilityUnlocked(baseUMD, baseMMD.SecretAbilityId1)) {
                //究極レア解放モンスターなら確定ガチャボタン表示
                CampaignListItem ci = masterDataManager.Instance.userEtcData.GetCampaignOfType(CampaignListItem.CAMPAIGN_TYPE.KAKUSEI_CAMPAIGN);
                if (ci != null && ci.GetSetting("useDailyCount", null) != null && ci.GetSetting("useDailyCount", null) != "0") {
                    // Stays 999 when rarityReq is missing or not an integer, because the parse
                    // exception is swallowed; the banner then shows only for a record with Rare of
                    // 999 or more.
                    int rarity = 999;
                    
                    try { rarity = int.Parse(ci.GetSetting("rarityReq", null)); } catch{ }
                    
                    // Compares the rarity of the category's evolution-step-1 record, not the
                    // rarity of the form being shown.
                    MonsterTable.MonsterData noEvoData = MasterDataAssets.GetMonsterRecordWithCategoryAndEvolutionStep(baseMMD.MonsterCategoryId, 1);
                    
                    if (noEvoData != null && noEvoData.Rare >= rarity) {
                        m_kakuseiCampaignObj.SetActive(true);
                        
                        // The icon is requested only while the texture is empty, so later showings
                        // reuse the loaded one.
                        if (m_kakuseiCampaignTexture.mainTexture == null) {
                            // ARTIOMでダウンロード予約をする
                            AssetManager.SetGeneralIcon("CMIcon_001", m_kakuseiCampaignTexture);
                        }
                    }
                    else {
                        m_kakuseiCampaignObj.SetActive(false);
                    }
                }
                else {
                    m_kakuseiCampaignObj.SetActive(false);
                }
            }
            else {
                m_kakuseiCampaignObj.SetActive(false);
            }
        }
        else {
            m_kakuseiCampaignObj.SetActive(false);
        }
        
		SetBaseMonsterSkillWidget(data);
		
		//Weapon情報詳細
		SetWeaponObjs();
		
        // InitAnimation queues the steps and starts the first one. WSC.isAnimationmode tells the
        // skill widget that an animation is running, and it also holds InitTab back until EndAnim
        // clears it.
        if(animationmode != MIAnimationMode.NONE) {
            InitAnimation(data);
            WSC.isAnimationmode = true;
        } else {
            WSC.isAnimationmode = false;
        }
        
        // The tab bar stays hidden until InitTab decides, after the animations.
        m_tabBtnObject.SetActive(false);
        StartCoroutine(InitTab());
        
        // SoulNum is the number of souls just added. With Souls 12 and SoulNum 5, the skill widget
        // first shows the soul ability for 7 souls, unless 7 and 12 resolve to the same ability
        // id; the soul animation later moves it to 12.
        if (m_data.ContainsKey("SoulNum") && WSC != null) {
            if (baseUMD != null && baseMMD != null) {
                int soulnum = baseUMD.Souls - (int)m_data["SoulNum"];
                if (soulnum > 0 && IsSameSoulAbility(baseMMD.SoulAbilityGroupId, soulnum, baseUMD.Souls) == false) {
                    WSC.SetSoulAbility(baseMMD, soulnum, true);
                }
            }
        }
	}
	
	/// <summary>
	/// Rebuilds the equipped-weapon area from scratch. Everything is hidden first; the results,
	/// evolve, rebirth, unset, camp and gacha sources then return with no weapon UI. Otherwise
	/// infoType chooses between another player's battle weapon and the user's equipped weapon. It
	/// is called again after equip and unequip to refresh the area.
	/// </summary>
	private void SetWeaponObjs() {
		//初期状態
		m_equippedWeaponTop.SetActive(false);
		m_detailWeaponTop.SetActive(false);
		m_weaponEquipBtn.SetActive(false);
		m_weaponEquipNew.SetActive(false);
		
		// The remove button is visible by default; the other-player and NO_EQUIP paths hide it.
		m_detailWeaponRemoveBtn.SetActive(true);
		m_detailWeaponBlackBG.SetActive(false);
		
		switch (fromWhere) {
		case FROM_WHERE.BATTLE_RESULT:
		case FROM_WHERE.SCREEN_EVOLVE:
		case FROM_WHERE.SCREEN_REBIRTH:
        case FROM_WHERE.NONE:
        case FROM_WHERE.MONSTER_CAMP:
        case FROM_WHERE.GACHA:
			//Weaponの概説は確認できない
			//Weapon情報の詳細もなし
			return;
		default:
			break;
		}
		switch (infoType) {
		case INFORMATIN_TYPE.OTHER_PLAYER_MONSTER:
		{
			//Weaponの有効性テスト
			if (Singleton<WeaponManager>.Instance.IsEnableEquip(true) == false) {
				return;
			}
			//他人の場合は変更も解除もないからBaseから
			MultiUserMonsterData baseMUMD = UIUtil.GetData<MultiUserMonsterData>(m_data, "MultiUserMonsterData");
			m_battleWpnData = baseMUMD.weaponData;
			if (m_battleWpnData == null) {
				return;
			}
			Dictionary<string, object> widgetData = new Dictionary<string, object>();
			widgetData.Add("weaponId", m_battleWpnData.WeaponId);
			widgetData.Add("soul", m_battleWpnData.Soul);
			widgetData.Add("iconType", WidgetWeaponIcon.TYPE.MONSTER_INFO);
			// Tapping the icon toggles the detail panel; the callback ignores its argument.
			Action<int> callback = delegate(int val) {
				OpenCloseWeaponDetail();
			};
			widgetData.Add("tageCallback", callback);
			// The icon widget is loaded once and updated with new data afterwards.
			if (m_equippedWidgetWeaponIcon == null) {
				m_equippedWidgetWeaponIcon = (WidgetWeaponIcon)UIManager.LoadCommonWidget("WidgetWeaponIcon", widgetData, m_rootEquippedWeaponIcon.transform, true);
			} else {
				m_equippedWidgetWeaponIcon.UpdateData(widgetData);
			}
			
			//Weaponはある
			m_equippedWeaponTop.SetActive(true);
			//Weaponを解除ボタンはいらない
			m_detailWeaponRemoveBtn.SetActive(false);
			break;
		}
		case INFORMATIN_TYPE.USER_MONSTER:
		case INFORMATIN_TYPE.USER_MONSTER_NO_EQUIP:		// Weaponが装備できないモンスターの判定追加
        {
			//Weaponの有効性テスト
			if (baseUMD == null || Singleton<WeaponManager>.Instance.IsEnableEquip() == false) {
				return;
			}
			
			// NO_EQUIP monsters get neither the equip nor the remove button.
			if (infoType == INFORMATIN_TYPE.USER_MONSTER_NO_EQUIP) {
				// 解除、装着もしない
				m_weaponEquipBtn.SetActive(false);
				m_detailWeaponRemoveBtn.SetActive(false);
			}
			else {
				m_weaponEquipBtn.SetActive(true);
				m_weaponEquipNew.SetActive(Singleton<WeaponManager>.Instance.IsShowEquipNew());
			}
			
			//装備WeaponData取得
			m_usrWpnData = Singleton<WeaponManager>.Instance.GetEquippedWeapon(baseUMD.UserMonsterId);
			//まだ装備中のWeaponがなかったら
			if (m_usrWpnData == null) {
				return;
			}
			m_weaponEquipBtn.SetActive(false);
			m_weaponEquipNew.SetActive(false);

			Dictionary<string, object> cwidgetData = new Dictionary<string, object>();
			cwidgetData.Add("UserWeaponData", m_usrWpnData);
			cwidgetData.Add("iconType", WidgetWeaponIcon.TYPE.MONSTER_INFO);
			Action<int> ccallback = delegate(int val) {
				OpenCloseWeaponDetail();
			};
			cwidgetData.Add("tageCallback", ccallback);
			if (m_equippedWidgetWeaponIcon == null) {
				m_equippedWidgetWeaponIcon = (WidgetWeaponIcon)UIManager.LoadCommonWidget("WidgetWeaponIcon", cwidgetData, m_rootEquippedWeaponIcon.transform, true);
			} else {
				m_equippedWidgetWeaponIcon.UpdateData(cwidgetData);
			}
			//Weaponはある
			m_equippedWeaponTop.SetActive(true);
			break;
		}
		default:
			break;
		}
	}
	
	/// <summary>
	/// Opens the monster list on its weapon tab to equip a weapon to baseUMD, hiding any open list
	/// window first. When the result has EqSuccess true, the equipped weapon is read again, the
	/// area is rebuilt and EQUIPPED is added to the return data.
	/// </summary>
	public void OnWeaponEquip() {
		if (baseUMD == null) {
			return;
		}
		
		// Reports the new marker as seen before the list opens.
		if (m_weaponEquipNew.activeSelf) {
			Singleton<WeaponManager>.Instance.ShowedEquipNew();
		}
		
		var monsterlist = UIManager.GetWindowLike("ModalMonsterList");
		if (monsterlist != null) {
			monsterlist.HideImmediately();
		}
            
		Dictionary<string, object> data = new Dictionary<string, object>();
		data.Add("ChangeTitle", UIManager.LocalizeKey("MONSTER_LIST_TAB_02"));
		data.Add("DefaultTabWpn", true);
		data.Add("EquipUsrMonsterData", baseUMD);
		UIManager.ShowModal("ModalMonsterList", data
			, delegate (Dictionary<string, object> ret) {
				if (UIUtil.GetData<bool>(ret, "EqSuccess", false)) {
					m_usrWpnData = Singleton<WeaponManager>.Instance.GetEquippedWeapon(baseUMD.UserMonsterId);
					SetWeaponObjs();
					AddToReturnData(RETKEY_EQUIP_STAT, WEAPON_EQUIP_STAT.EQUIPPED);
				}
			}
			, false
		);
	}
	
	/// <summary>
	/// Toggles the weapon detail panel based on its current active state. Opening raises its depth
	/// and loads or updates the icon and skill widgets with the current weapon; closing only hides
	/// it and resets the close tween.
	/// </summary>
	private void OpenCloseWeaponDetail() {
		bool isOpen = !m_detailWeaponTop.activeSelf;
		
		m_detailWeaponTop.SetActive(isOpen);
        GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_DIALOG_OPEN);
		
		if (isOpen) {
			SetPanelDepthByParent(m_detailWeaponTop.GetComponent<UIPanel>(), 1);
		}
		
		m_detailWeaponBlackBG.SetActive(isOpen);
		
		if (isOpen == false) {
			UIUtil.ResetTween(m_weaponDetailCloseTween.gameObject);
			return;
		}
		
		Dictionary<string, object> widgetData = new Dictionary<string, object>();
		// User weapon data is used for own monsters, and the battle weapon's id and soul are used
		// otherwise. With neither, the widgets receive an empty dictionary.
		if (m_usrWpnData != null && (infoType == INFORMATIN_TYPE.USER_MONSTER || infoType == INFORMATIN_TYPE.USER_MONSTER_NO_EQUIP)) {
			widgetData.Add("UserWeaponData", m_usrWpnData);
		} else if (m_battleWpnData != null){
			widgetData.Add("weaponId", m_battleWpnData.WeaponId);
			widgetData.Add("soul", m_battleWpnData.Soul);
		}
		if (m_detailWidgetWeaponIcon == null) {
			m_detailWidgetWeaponIcon = (WidgetWeaponIcon)UIManager.LoadCommonWidget("WidgetWeaponIcon", widgetData, m_rootDetailWeaponIcon.transform, true);
		} else {
			m_detailWidgetWeaponIcon.UpdateData(widgetData);
		}

		if (m_detailWidgetWeaponSkillComponent == null) {
			m_detailWidgetWeaponSkillComponent = (WidgetWeaponSkillComponent)UIManager.LoadCommonWidget("WidgetWeaponSkillComponent", widgetData, m_rootDetailWeaponSkillComponent.transform, true);
		} else {
			m_detailWidgetWeaponSkillComponent.UpdateData(widgetData);
		}
		//前面に持ってくる
		weaponPanel.depth = skillPanel.depth + 10;
	}
	
	/// <summary>
	/// Ignored while an unequip request is pending.
	/// </summary>
	public void OnWeaponDetailClose() {
		if (m_isLock) {
			return;
		}
		OpenCloseWeaponDetail();
	}
	
	/// <summary>
	/// Sends the unequip request for the current user weapon. m_isLock blocks repeats and Hide
	/// until the API agent calls one of the two handlers named here as strings, which must match
	/// SuccessUnEquip and FailUnEquip.
	/// </summary>
	public void OnWeaponDetailUnEquip() {
		if (m_isLock) {
			return;
		}
		m_isLock = true;
		
		var apiParam = new APIAccessParameter();
		apiParam.m_parameterDictionary = new Dictionary<string, object>();
		apiParam.m_parameterDictionary.Add("eqType", APIAccessForWeapon.EQUIP_TYPE.UNEQUIP);
		apiParam.m_parameterDictionary.Add("eqUWpnId", m_usrWpnData.UserWeaponId);
		apiParam.m_parameterDictionary.Add("eqUMonsId", m_usrWpnData.UserMonsterId);
		
		APIAgent.Instance.Access(APIAccessId.ID.WEAPON_EQUIP, this, "SuccessUnEquip", "FailUnEquip", apiParam, false);
	}
	
	/// <summary>
	/// Unlocks, rebuilds the weapon area from WeaponManager, shows a toast, reports UNEQUIPPED to
	/// the caller and hides any open monster list.
	/// </summary>
	private void SuccessUnEquip() {
		m_isLock = false;
		
		SetWeaponObjs();
		WeaponManager.ShowToast(UIManager.LocalizeKey("UNEQUIP_SUCCESS"), null);
		AddToReturnData(RETKEY_EQUIP_STAT, WEAPON_EQUIP_STAT.UNEQUIPPED);
		
		var monsterlist = UIManager.GetWindowLike("ModalMonsterList");
		if (monsterlist != null) {
			monsterlist.HideImmediately();
		}
		
		//モンスター管理中以外ならヘッダー表記上おかしくならないように
		if (UIManager.CurrentScreen().GetType() == typeof(ScreenMonsterManage)) {
			ScreenMonsterManage screen = (ScreenMonsterManage)UIManager.CurrentScreen();
			screen.NoticeEquipWeaponChange();
		}
	}
	
	/// <summary>
	/// Only releases the lock, so the remove button can be pressed again.
	/// </summary>
	private void FailUnEquip() {
		m_isLock = false;
	}
	
	private void ShowMonsterAura(bool isVisible) {
        FX_MonsterAura.gameObject.SetActive(isVisible);
    }
    
    /// <summary>
    /// Returns true only when both soul counts resolve to an ability record and the ids match; a
    /// missing record on either side counts as different. For example, 7 and 12 souls that both map
    /// to ability 300 give true.
    /// </summary>
    private bool IsSameSoulAbility(int _groupID, int _beforeSoulNum, int _afterSoulNum) {
        bool isSame = false;
        AbilityTable.AbilityData dataBefore = masterDataManager.Instance.getSoulAbilityMasterData(_groupID, _beforeSoulNum);
        AbilityTable.AbilityData dataAfter  = masterDataManager.Instance.getSoulAbilityMasterData(_groupID, _afterSoulNum);
        
        if(dataBefore != null && dataAfter != null 
           && dataBefore.AbilityId == dataAfter.AbilityId) {
            isSame = true;
        }
        
        return isSame;
    }
    
    /// <summary>
    /// Builds the skill widget's data from the current fields and then loads or re-initializes the
    /// widget. The hint mode is 0 during an animation, 2 for party selection (show unlock
    /// conditions) and 1 otherwise.
    /// </summary>
    private void SetBaseMonsterSkillWidget(Dictionary<string, object> data) {
        Dictionary<string, object> m_skillData = new Dictionary<string, object>();
        m_skillData.Add("AnchorTransform", bgAnchor);
        m_skillData.Add("TurnOffAnimation", true);
        m_skillData.Add("fromWhere", fromWhere);
        if (animationmode != MIAnimationMode.NONE) {
            m_skillData.Add("SkillHintMode", 0);
        } else if (visibleLvButtonObj) {
            m_skillData.Add("SkillHintMode", 2);  // unlock mode (show skill unlock condition)
        } else {
            m_skillData.Add("SkillHintMode", 1);  // unlock status mode (show skill unlocked condition
        }
        
        
        // Master-only monsters pass just their id. User and other-player monsters pass their user
        // data plus the party context object for the matching party source, taken from the data
        // argument.
        switch (infoType) {
        case INFORMATIN_TYPE.MONSTER_MASTER:
            if (baseMMD != null) {
                m_skillData.Add("monster:monsterID", baseMMD.MonsterId);
            }
            break;

        case INFORMATIN_TYPE.USER_MONSTER:
        case INFORMATIN_TYPE.OTHER_PLAYER_MONSTER:
        case INFORMATIN_TYPE.USER_MONSTER_NO_EQUIP:		// Weaponが装備できないモンスターの判定追加
            if (fromWhere == FROM_WHERE.QUEST_PARTY_SELECT && data.ContainsKey("window:WidgetQuestParty")) {
                m_skillData.Add("window:WidgetQuestParty", data["window:WidgetQuestParty"]);
                m_skillData.Add("window:ModalMonsterInformation", this);
            }
            if (fromWhere == FROM_WHERE.QUEST_PARTY_EDIT && data.ContainsKey("QuestPartyEdit")) {
                m_skillData.Add("QuestPartyEdit", data["QuestPartyEdit"]);
            }
            if (fromWhere == FROM_WHERE.QUEST_PARTY_EDIT_TUTO_STAGE3 && data.ContainsKey("QuestPartyEditTutorialStage3")) {
                m_skillData.Add("QuestPartyEditTutorialStage3", data["QuestPartyEditTutorialStage3"]);
            }
            if (baseUMD != null) {
                m_skillData.Add("monster:userMonsterData", baseUMD);
            }
            break;	
        }
        

        UserMonster.REBIRTH_STATE rebirthState = UserMonster.REBIRTH_STATE.NONE;
        
        if (baseUMD != null && baseUMD.RebirthState != UserMonster.REBIRTH_STATE.NONE) {
            rebirthState = baseUMD.RebirthState;
        }
        else if (baseMMD != null) {
            List<MonsterTable.MonsterData> records = MasterDataAssets.GetMonsterRecordsByCategory(baseMMD.MonsterCategoryId);
            foreach(MonsterTable.MonsterData data2 in records) {
                if(data2.RebirthAbilityId > 0) {
                    rebirthState = UserMonster.REBIRTH_STATE.NEED_REQUIREMENTS;
                    break;
                }
            }
        }
        
        // On reuse the widget is reactivated and initialized with the new data, replacing the
        // empty load done in Initialize.
        if (m_skillWidget == null) {
            m_skillWidget = UIManager.LoadCommonWidget("WidgetSkillComponent", m_skillData, transform.FindChild("SkillInfo").transform, true);
            m_skillWidget.transform.localScale = Vector3.one;
            WSC = m_skillWidget.GetComponent<WidgetSkillComponent>();
        }
        else {
            WSC = m_skillWidget.GetComponent<WidgetSkillComponent>();
            m_skillWidget.gameObject.SetActive(true);
            m_skillWidget.Initialize(m_skillData, null);
            m_skillWidget.transform.localScale = Vector3.one;
        }

    }
	
	/// <summary>
	/// For a master-only monster, the soul platform uses the master's soul limit where a user
	/// monster would use its soul count.
	/// </summary>
	private void _SetBaseMonsterInfoByMMD() {
		if (baseMMD == null)
			return;

		int soulLimit = masterDataManager.Instance.getSoulLimit(baseMMD.MonsterId);
		
		LoadMonsterImage();

        MonsterManager.SetMonsterSoulPlatform(baseMMD.Attribute, soulLimit, baseMMD.Rare, m_soulPlatform);
	}
	
	/// <summary>
	/// Uses the local image when it exists; otherwise it requests the monster's asset bundle, and
	/// Success sets the texture. The path pads the id to four digits, so id 12 becomes
	/// monster_0012.
	/// </summary>
	private void LoadMonsterImage() {
		if (baseMMD == null)
			return;
		
		string path = "Images/QuestMonster/monster_" + baseMMD.MonsterId.ToString("D4");
		if (AssetManager.IsImageExists(path)) {
			MonsterManager.SetMonsterTexture(baseMMD.MonsterId, comMonsterTexture);
		}else{
			List<int> idList = new List<int>();
			idList.Add(baseMMD.MonsterId);
			APIAccessParameter par = new APIAccessParameter();
			par.m_naMonsterIdsForConsume = idList.ToArray();
			APIAgent.Instance.Access(APIAccessId.ID.MONSTER_ASSETBUNDLE, this, "Success", "Fail", par);
		}
	}
	
	/// <summary>
	/// Runs after the bundle request; it reads baseMMD at that moment, so it shows whichever
	/// monster is current then.
	/// </summary>
	private void Success() {
		MonsterManager.SetMonsterTexture(baseMMD.MonsterId, comMonsterTexture);
	}
	
	/// <summary>
	/// On failure the image is left as it was.
	/// </summary>
	private void Fail(){}
	
	/// <summary>
	/// Takes the texture and mask from the cache for both the main and glow images. When the cache
	/// has no texture, a coroutine loads it after the open animation. The soul platform uses the
	/// user's actual souls and rarity.
	/// </summary>
	private void _SetBaseMonsterInfoByUMD() {
		if (baseMMD == null || baseUMD == null)
			return;

		MonsterManager.MonsterTexture ret = Singleton<MonsterManager>.Instance.GetMonsterTextureFromCache(baseMMD.MonsterId);
		comMonsterTexture.mainTexture = ret.tex;
		comMonsterTexture.subTexture = ret.mask;
		
		comMonsterSoulGlowTexture.mainTexture = ret.tex;
		comMonsterSoulGlowTexture.subTexture = ret.mask; 
		
		if (ret.tex == null) {
			StartCoroutine(LoadMainTextureAfterAnimation(baseMMD.MonsterId));
		}
        MonsterManager.SetMonsterSoulPlatform(baseUMD.Attribute, baseUMD.Souls, baseUMD.Rarity, m_soulPlatform);
	}

	private void SetBaseMonsterInfo() {
		if (baseMMD == null) {
			return;
		}
		
		int caseMonsterId = baseMMD.MonsterId;
		int evoId = baseMMD.EvolutionAfterID;
		while (evoId != 0 && evoId != baseMMD.MonsterId) {
			caseMonsterId = evoId;
			monsterMasterData evoObj = masterDataManager.Instance.getMonsterMasterData(caseMonsterId);
			evoId = evoObj.EvolutionAfterID;
		}
		
		// Exactly one background is active when Rare is 1 to 7.
		for (int i=0; i<7; i++){
			if (i == baseMMD.Rare - 1) {
				goRarityBG[i].SetActive(true);
			}else{
				goRarityBG[i].SetActive(false);
			}
		}
		
		// The status widget gets the master data for master-only monsters and the user data
		// otherwise; the image and soul platform are set in the same branch.
		Dictionary<string, object> widgetData = new Dictionary<string, object>();
		switch (infoType) {
		case INFORMATIN_TYPE.MONSTER_MASTER:
			widgetData.Add("MonsterMasterData", baseMMD);
			_SetBaseMonsterInfoByMMD();
			break;
		case INFORMATIN_TYPE.USER_MONSTER:
		case INFORMATIN_TYPE.OTHER_PLAYER_MONSTER:
		case INFORMATIN_TYPE.USER_MONSTER_NO_EQUIP:		// Weaponが装備できないモンスターの判定追加
			if (baseUMD != null) {
				widgetData.Add("UserMonsterData", baseUMD);
			}
			
			_SetBaseMonsterInfoByUMD();
			break;
		}

		// Loaded on first use and updated afterwards.
		if (m_widgetMonsterStatus == null) {
			UIBase widget = UIManager.LoadCommonWidget("WidgetMonsterStatus", widgetData, GO_widgetMonsterStatus.transform, true);
			m_widgetMonsterStatus = widget.transform.GetComponent<WidgetMonsterStatus>();
		} else {
			m_widgetMonsterStatus.UpdateData(widgetData);
		}
		
		m_widgetMonsterStatus.AvoidCloseButton(true);
	}
	
	
    /// <summary>
    /// Waits two frame ends, then as long as the window animation plays, before loading the image.
    /// The glow then copies whatever the main image holds at that moment.
    /// </summary>
    private IEnumerator LoadMainTextureAfterAnimation(int monsterid) {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        
        while (IsAnimationPlaying()) {
            yield return new WaitForEndOfFrame();
        }
        
        LoadMonsterImage();
        
        comMonsterSoulGlowTexture.mainTexture = comMonsterTexture.mainTexture;
		comMonsterSoulGlowTexture.subTexture = comMonsterTexture.subTexture;
    }
	
	/// <summary>
	/// Resolves and caches the final evolution's master record on first use. When baseMMD is unset
	/// it logs and returns the cached value, which is null after Initialize.
	/// </summary>
	private monsterMasterData getLastEvoMonster() {
		if (baseMMD == null) {
			Debug.LogError("not initialized Base Monster");
		}else{
			if (evoMMD == null) {
				int evoMonsterId = MonsterManager.GetLastEvolutionMonsterId(baseMMD.MonsterId);
        		evoMMD = masterDataManager.Instance.getMonsterMasterData(evoMonsterId);
			}
		}
		return evoMMD;
	}
    
    /// <summary>
    /// Sets the animation mode, the rebirth-tab flag, infoType, baseUMD and baseMMD from data,
    /// checking user data first, then multi data, then a bare MonsterId. RunAnimation and
    /// SwitchMonsterData call it too; the latter passes only MonsterId, so the shown monster
    /// becomes a master-only record.
    /// </summary>
    private void InitializeDictionary(Dictionary<string, object> data) {
        if (data.ContainsKey("AnimationMode")) {
            animationmode = (MIAnimationMode)System.Enum.ToObject(typeof(MIAnimationMode), (int)data["AnimationMode"]);
        } else {
            animationmode = MIAnimationMode.NONE;
        }
        if(data.ContainsKey("IsRebirthTab")) {
            m_isRebirthTab = (bool)data["IsRebirthTab"];
        } else {
            m_isRebirthTab = false;
        }
        
        int monsterID = -1;
        
        // A key that is present but holds null falls through to the following checks.
        if (data.ContainsKey("monster:userMonsterData") && UIUtil.GetData<userMonsterData>(data, "monster:userMonsterData") != null) {
            baseUMD = UIUtil.GetData<userMonsterData>(data, "monster:userMonsterData");
            monsterID = baseUMD.MonsterId;
            infoType = INFORMATIN_TYPE.USER_MONSTER;
            
            // MaxSoul overwrites Souls on the passed object itself, since the data holds a
            // reference to it.
            if (data.ContainsKey("MaxSoul")) {
                baseUMD.Souls = (int)data["MaxSoul"];
            }
            
            // Weaponが装備できないモンスターの判定追加
            if (data.ContainsKey("NoEquip")) {
            	infoType = INFORMATIN_TYPE.USER_MONSTER_NO_EQUIP;
            }
        }else if (data.ContainsKey("MultiUserMonsterData")) {
            MultiUserMonsterData multiUserMonsterData = (MultiUserMonsterData)data["MultiUserMonsterData"];
            baseUMD = userMonsterData.CreateUserMonsterData(multiUserMonsterData);
            monsterID = baseUMD.MonsterId;
            infoType = INFORMATIN_TYPE.OTHER_PLAYER_MONSTER;
        }else if (data.ContainsKey("MonsterId")) {
            baseUMD = null;
            monsterID = (int)data["MonsterId"];
            infoType = INFORMATIN_TYPE.MONSTER_MASTER;
        }else {
            baseUMD = null;
            Debug.LogError("not initialized Base Monster");
        }
        
        // Soul追加に伴うステータス更新
        if (m_data.ContainsKey("SoulNum") && WSC != null) {
            if (baseUMD != null && baseMMD != null) {
                int soulnum = baseUMD.Souls - (int)m_data["SoulNum"];
                if (soulnum > 0 && IsSameSoulAbility(baseMMD.SoulAbilityGroupId, soulnum, baseUMD.Souls) == false) {
                    WSC.SetSoulAbility(baseMMD, soulnum, true);
                }
            }
        }
        
        // The watch count for the loaded monster's category rises by one on every load here,
        // including tab switches and RunAnimation.
        baseMMD = masterDataManager.Instance.getMonsterMasterData(monsterID);
        
        Singleton<MonsterManager>.Instance.AddMonsterWatchCount(baseMMD.MonsterCategoryId, 1);
 
        // チュートリアル関連のパラメータを取得する
        m_uncloseableTime = UIUtil.GetData(m_data, "UncloseableTime", -1.0f);
        if ( m_uncloseableTime > 0.0f ) {
            StartCoroutine(SetUncloseable( m_uncloseableTime ) );
        }
    }
 
 
    // 一定時間閉じることができなくする
    // unclosableTime 閉じることができなくする時間
    private IEnumerator SetUncloseable( float unclosableTime ) {
        if ( unclosableTime < 0.0f ) {
            yield break;
        }
        m_closeBtn.GetComponent<UIButton>().isEnabled = false;
        m_close2Btn.GetComponent<UIButton>().isEnabled = false;
        m_uncloseable = true;
        yield return new WaitForSeconds( unclosableTime );
        m_closeBtn.GetComponent<UIButton>().isEnabled = true;
        m_close2Btn.GetComponent<UIButton>().isEnabled = true;
        m_uncloseable = false;
    }
    
    
    /// <summary>
    /// The first matching key in this fixed order wins, so data carrying both MonsterCamp and
    /// QuestPartyEdit counts as MONSTER_CAMP. Only the presence of a key matters, not its value.
    /// </summary>
    private void SetFromWhere(Dictionary<string, object> data) {
        //from where initialization
        if (data.ContainsKey("MonsterCamp")) {
            fromWhere = FROM_WHERE.MONSTER_CAMP;
        } else if (data.ContainsKey("IsGacha")) {
            fromWhere = FROM_WHERE.GACHA;
        } else if (data.ContainsKey("MonsterAlbum")) {
            fromWhere = FROM_WHERE.MONSTER_ALBUM;
        } else if (data.ContainsKey("GachaTop")) {
            fromWhere = FROM_WHERE.GACHA_TOP;
        } else if (data.ContainsKey("ShopDetail")) {
            fromWhere = FROM_WHERE.SHOP_DETAIL;
        } else if (data.ContainsKey("BattleResult")) {
            fromWhere = FROM_WHERE.BATTLE_RESULT;
        } else if (data.ContainsKey("ScreenEvolve")) {
            fromWhere = FROM_WHERE.SCREEN_EVOLVE;
        } else if (data.ContainsKey("ScreenRebirth")) {
            fromWhere = FROM_WHERE.SCREEN_REBIRTH;
        } else if (data.ContainsKey("MultiUserMonsterData")) {
            fromWhere = FROM_WHERE.MULTI;
        } else if (data.ContainsKey("MonsterPartySelect")) {
            fromWhere = FROM_WHERE.PARTY_SELECT;
        } else if (data.ContainsKey("QuestPartySelect")) {
            fromWhere = FROM_WHERE.QUEST_PARTY_SELECT;
        } else if (data.ContainsKey("QuestPartyEdit")) {
            fromWhere = FROM_WHERE.QUEST_PARTY_EDIT;
        } else if (data.ContainsKey("QuestPartyEditTutorialStage3")) {
            fromWhere = FROM_WHERE.QUEST_PARTY_EDIT_TUTO_STAGE3;
		} else if (data.ContainsKey("EquipMonsterList")) {
            fromWhere = FROM_WHERE.EQUIP_MONSTER_LIST;
        } else {
            fromWhere = FROM_WHERE.NONE;
        }
    }
    
    /// <summary>
    /// Replays an animation on an already open window with new data. It reloads the monster, status
    /// and skills, queues and starts the animations, and adds RequiresMonsterUpdate = true to the
    /// return data.
    /// </summary>
    public void RunAnimation(Dictionary<string, object> data) {
        InitializeDictionary(data);             //initialize dictionary
        SetBaseMonsterInfo();                   //初回モンスター情報をセット(表示)
        SetBaseMonsterSkillWidget(data);        //初回モンスターのスキルを取得

        InitAnimation(data);                    //アニメーション初期化
        WSC.isAnimationmode = true;
        
        AddToReturnData("RequiresMonsterUpdate", true);
    }
    
    /// <summary>
    /// Queues the steps for the current mode, then starts the first one with NextAnim. For SOULEVO
    /// the evolution entries are added before the soul entries, but NextAnim's priority decides the
    /// order they play in.
    /// </summary>
    private void InitAnimation(Dictionary<string, object> data) {
        Debug.Log("init animation called! the anim state = " + animationmode);
        switch (animationmode) {
        case MIAnimationMode.SOUL:
            SetupSoulAnimation(data);
            break;
        case MIAnimationMode.EVO:
            SetupEvoAnimation(data);
            break;
        case MIAnimationMode.SOULEVO:
            SetupEvoAnimation(data);
            SetupSoulAnimation(data);
            break;
        case MIAnimationMode.LEVELUP:
            SetupLevelupAnimation(data);
            break;
        case MIAnimationMode.REBIRTH:
            SetupRebirthAnimation(data);
            break;
        case MIAnimationMode.NONE:
            EndAnim();
            break;
        }
        NextAnim();
    }
    
    /// <summary>
    /// Callback after the evolution animation. It takes the evolution's pending ability id, plays
    /// the queued skill unlock if there is one, and continues into UnlockAbility either way.
    /// </summary>
    public void UnlockSkill() {
        Anim anim = getAnimation(ANIMATION.SKILL_OPEN);
        showPopupAbilityId = showEvoPopupAbilityId;
        if (anim != null) {
            // Skill unlock & visual animation goes here
            WSC.UnlockSkill(anim.value, UnlockAbility);
        } else {
            UnlockAbility();
        }
    }
    
    /// <summary>
    /// Shows the ability popup for showPopupAbilityId; closing the popup plays the ability
    /// animation for the queued index and continues with NextAnim. With no id it goes straight to
    /// NextAnim.
    /// </summary>
    public void UnlockAbility() {
        if (showPopupAbilityId != 0) {
            Anim anim = getAnimation(ANIMATION.ABILITY_UP);
            if (anim != null) {
                Dictionary<string, object> param = new Dictionary<string, object>();
                param.Add("abilityId", showPopupAbilityId);
                UIManager.ShowModal("ModalAbilityGet", param, delegate(Dictionary<string, object> callback) {
                    // Once the soul animation has played, moves the skill widget's soul ability
                    // from the earlier count set during Initialize to the full soul count.
                    if (m_isPlayingUnlockSoulAbility && baseMMD != null && baseUMD != null) {
                        WSC.SetSoulAbility(baseMMD, baseUMD.Souls, true);
                        m_isPlayingUnlockSoulAbility = false;
                    }
                    
                    WSC.AbilityAnimation(anim.value);
                    NextAnim();
                });
            }
        } else {
            NextAnim();
        }
    }
    
    //アニメーション呼び出し
    /// 1.モンスターマナ上昇アニメーション
    /// 2.魂アニメーション
    /// 3.魂によるスキル開放アニメーション
    /// 4.神化モンスター時、ステータスUPアニメーション。スキル開放アニメーション
    /// 5.レベルマックスアニメーション
    private void NextAnim() {
        // Each call plays at most one entry, in this priority: mana, evolution, soul, level up,
        // max level, rebirth. Entries are removed as they are taken, and each animation's callback
        // continues the chain.
        if (animationList.Count == 0) {
            EndAnim();
        }
        
        // Outside taps cannot close the window during animations; EndAnim allows it again.
        CloseOnOutsideTouch = false;
        
        //モンスターマナ上昇アニメーション
        Anim manaAnim = getAnimation(ANIMATION.MONSTER_MANA_LEVEL_UP);
        if (manaAnim != null) {
            monsterAnim.SetFloatTextContent(manaAnim.mainTextContent, manaAnim.subTextContent);
            monsterAnim.ManaLevelUp(NextAnim);
            if (animationList.Count == 0) {
                EndAnim();
            }
            return;
        }
        
        //神化アニメーション
        Anim evoAnim = getAnimation(ANIMATION.MONSTER_EVO);
        if (evoAnim != null) {
            monsterAnim.SetFloatTextContent(evoAnim.mainTextContent, evoAnim.subTextContent);
            // The evolution animation continues through UnlockSkill, then UnlockAbility, then
            // NextAnim.
            monsterAnim.ShinkaAnim(UnlockSkill);
            
            if (animationList.Count == 0) {
                EndAnim();
            }
            return;
        }
        
        //魂アニメーション
        Anim soulAnim = getAnimation(ANIMATION.MONSTER_SOUL);
        if (soulAnim != null && baseUMD != null) {
            // True when the souls have reached the monster's soul limit; this is passed to the
            // soul animation.
            bool isSoulLimit = (baseUMD.Souls == masterDataManager.Instance.getSoulLimit(baseUMD.MonsterId));
            showPopupAbilityId = showUnlockedPopupAbilityId;
            
            // With the default thresholds 10, 30 and 51: SoulNum 5 gives grade 1, 10 gives 2, 30
            // gives 3, and 51 or more gives 4. The grade also selects the floating text's rise
            // type.
            int animGrade = 1;
            
            if(m_data.ContainsKey("SoulNum")) {
                int soulNum = (int)m_data["SoulNum"];
                
                if(soulNum >= m_soulAnimG1 && soulNum < m_soulAnimG2) {
                    animGrade = 2;
                }
                else if(soulNum >= m_soulAnimG2 && soulNum < m_soulAnimG3) {
                    animGrade = 3;
                }
                else if(soulNum >= m_soulAnimG3) {
                    animGrade = 4;
                }
            }
            m_isPlayingUnlockSoulAbility = true;
            monsterAnim.SetFloatTextContent(soulAnim.mainTextContent, soulAnim.subTextContent, (FloatText.RISE_TYPE)animGrade);
            monsterAnim.SoulAnim(UnlockAbility, isSoulLimit, animGrade);
            if (animationList.Count == 0) {
                EndAnim();
            }
            return;
        }
        
        //通常レベルアップ
        Anim levelUpAnim = getAnimation(ANIMATION.MONSTER_LEVEL_UP);
        if (levelUpAnim != null) {
            // The level-up and max-level animations finish with EndAnim instead of NextAnim, so
            // the chain stops after them.
            monsterAnim.LevelUp(levelUpAnim.value, EndAnim);
            if (animationList.Count == 0) {
                EndAnim();
            }
            return;
        }
        
        //レベルマックスアニメーション
        Anim maxLvAnim = getAnimation(ANIMATION.MONSTER_MAX_LEVEL);
        if (maxLvAnim != null) {
            monsterAnim.MaxLevel(EndAnim);
            if (animationList.Count == 0) {
                EndAnim();
            }
            return;
        }
        
        //転生アニメーション
        Anim rebirthAnim = getAnimation(ANIMATION.REBIRTH);
        // Queues an ABILITY_UP entry with index 3 so that UnlockAbility finds it, prepares the
        // rebirth ability, and shows its popup after a 0.5 second wait.
        if(rebirthAnim != null && baseMMD != null) {
            Anim newAnim = new Anim(ANIMATION.ABILITY_UP, 3);
            animationList.Add(newAnim);
            WSC.PrepareAbilityForActivation(3, true);
            showPopupAbilityId = baseMMD.RebirthAbilityId;
            monsterAnim.WaitForAnim(UnlockAbility, 0.5f);
            
            if (animationList.Count == 0) {
                EndAnim();
            }
            return;
        }
        
        //Failsafe, for whenever there is an error, force to end animation
        EndAnim();
    }
    
    /// <summary>
    /// Clears the skill widget's animation flag, which also releases InitTab, and lets outside taps
    /// close the window again.
    /// </summary>
    public void EndAnim() {
        WSC.isAnimationmode = false;
        CloseOnOutsideTouch = true;
    }
    
    /// <summary>
    /// レベルアップ操作だったらデータを作る
    /// </summary>
    /// <param name="data">Data.</param>
    private void SetupLevelupAnimation(Dictionary<string, object> data) {
        userMonsterData newMonster = UIUtil.GetData<userMonsterData>(data, "monster:userMonsterData");
        userMonsterData oldMonster = UIUtil.GetData<userMonsterData>(data, "OldUserMonster");
        
        //pre-check, check if it already exists!
        if (newMonster != null && oldMonster != null) {
            Anim newAnim = new Anim(ANIMATION.MONSTER_MANA_LEVEL_UP, -1);
            animationList.Add(newAnim);
            
            newAnim.mainTextContent = new string[] {
                "LevelUp +" + (newMonster.Level - oldMonster.Level)
            };
            
            newAnim.subTextContent = new string[] {
                "HP " + newMonster.Hp,
                "+" + (newMonster.Hp - oldMonster.Hp),
                "ATK " + newMonster.Attack,
                "+" + (newMonster.Attack - oldMonster.Attack)
            };
            
            if (newMonster.IsLevelMax) {
                Anim levelAnim = new Anim(ANIMATION.MONSTER_MAX_LEVEL, -1);
                animationList.Add(levelAnim);
            }      
        }else{
            Debug.LogError("no pre evo monster data");
        }
    }
    
    /// <summary>
    /// 神化に必要なアニメーションの準備
    /// </summary>
    /// <param name="data">Data.</param>
    private void SetupEvoAnimation(Dictionary<string, object> data) {
        if (baseMMD == null || baseUMD == null) {
            return;
        }
        //pre-check, check if it already exists!
        monsterMasterData preEvoMonster = masterDataManager.Instance.getEvolutionMonsterMasterData(baseMMD.MonsterCategoryId, baseMMD.EvolutionStep - 1);
        monsterMasterData maxLvMonster = masterDataManager.Instance.getMaxStepMonsterMasterData(baseMMD.MonsterCategoryId, true);
        
        //追加するSoul
        int soul = baseUMD.Souls;
        //追加するレベル
        int level = baseUMD.Level;
        //猶予レベル降下
        int levelup = 0;
        
        if (data.ContainsKey("EvolveLevelUp")) {
            levelup = (int)data["EvolveLevelUp"];
        }
        
        
        if (preEvoMonster != null) {
            Anim levelAnim = new Anim(ANIMATION.MONSTER_EVO, -1);
            animationList.Add(levelAnim);
            
            //最大レベルを計算
            int levelMaxDisplay = baseMMD.MaxLevel - preEvoMonster.MaxLevel;
            
            int hpDisplay = CalcMonster.CalcHp(baseMMD, level, soul) - CalcMonster.CalcHp(preEvoMonster, level - levelup, soul);
            int attDisplay = CalcMonster.CalcAttack(baseMMD, level, soul) - CalcMonster.CalcAttack(preEvoMonster, level - levelup, soul);
            
            //アビリティがあれば表示する
            if (preEvoMonster.AbilityId != baseMMD.AbilityId) {
                Anim newAnim = new Anim(ANIMATION.ABILITY_UP, 0);
                animationList.Add(newAnim);
                // Passes true when the new ability equals the ability of the category's final
                // form.
                WSC.PrepareAbilityForActivation(0, (baseMMD.AbilityId == maxLvMonster.AbilityId));  
                
                showEvoPopupAbilityId = baseMMD.AbilityId;
            }
            
            // Only the highest changed skill is unlocked: the third skill is checked first, then
            // the second, then the first.
            if (preEvoMonster.ActionSkillId3 != baseMMD.ActionSkillId3) {
                Anim newAnim = new Anim(ANIMATION.SKILL_OPEN, 2);
                animationList.Add(newAnim);
                WSC.setActivateSkillUnlock(2, true);
            }else if (preEvoMonster.ActionSkillId2 != baseMMD.ActionSkillId2) {
                Anim newAnim = new Anim(ANIMATION.SKILL_OPEN, 1);
                animationList.Add(newAnim);
                WSC.setActivateSkillUnlock(1, true);
            }else if (preEvoMonster.ActionSkillId1 != baseMMD.ActionSkillId1) {
                Anim newAnim = new Anim(ANIMATION.SKILL_OPEN, 0);
                animationList.Add(newAnim);
                WSC.setActivateSkillUnlock(0, true);
            }
            
            levelAnim.mainTextContent = new string[] {
                "MAXLV +" + levelMaxDisplay
            };
            
            levelAnim.subTextContent = new string[] {
                "HP " + (baseMMD.Hp),
                "+" + hpDisplay,
                "ATK " + baseMMD.Attack,
                "+" + attDisplay
            };
            
            // Adds level-up or max-level entries when the evolution raised the level.
            CheckMonsterLevelUp();
        }else{
            Debug.LogError("no pre evo monster data");
        }
    }

    /// <summary>
    /// 魂限界突破に必要なアニメーションの準備
    /// </summary>
    /// <param name="data">Data.</param>
    private void SetupSoulAnimation(Dictionary<string, object> data) {
        Debug.Log("SetupSoulAnimation called");
        if (data.ContainsKey("SoulNum") && baseUMD != null) {
            int soulNum = (int)data["SoulNum"];
            int preSoul = baseUMD.Souls - soulNum;
            int soul = baseUMD.Souls;
            
            if (soulNum <= 0) {
                Debug.LogError("No soul num for soul animation");
                return;
            }
            
            Anim newAnim = new Anim(ANIMATION.MONSTER_SOUL, soulNum);
            animationList.Add(newAnim);
            
            int hpDisplay = CalcMonster.CalcHp(baseUMD.MonsterId, baseUMD.Level, soul) - CalcMonster.CalcHp(baseUMD.MonsterId, baseUMD.Level, preSoul);
            int attDisplay = CalcMonster.CalcAttack(baseUMD.MonsterId, baseUMD.Level, soul) - CalcMonster.CalcAttack(baseUMD.MonsterId, baseUMD.Level, preSoul);
            
            newAnim.mainTextContent = new string[] {
                "SOUL +" + soulNum
            };
            
            newAnim.subTextContent = new string[] {
                "HP " + baseUMD.Hp,
                "+" + hpDisplay,
                "ATK " + baseUMD.Attack,
                "+" + attDisplay
            };
            
            bool abilityUnlocked = masterDataManager.Instance.isAbilityUnlocked(baseUMD.SoulAbilityGroupId, baseUMD.Souls - soulNum, soulNum);
            int abilityid = masterDataManager.Instance.getUnlockedAbilityId(baseUMD.SoulAbilityGroupId, baseUMD.Souls - soulNum, soulNum);
            if (abilityUnlocked) {
                //魂アビリティ発動するアニメーションを追加
                Anim newAnimAbility = new Anim(ANIMATION.ABILITY_UP, 1);
                animationList.Add(newAnimAbility);
                WSC.PrepareAbilityForActivation(1, false);
                
                showUnlockedPopupAbilityId = abilityid;
            }
            
        }else{
            Debug.LogError("param doesnt have SoulNum");
        }
    }
    
    /// <summary>
    /// 転生に必要なアニメーションの準備
    /// </summary>
    /// <param name="data">Data.</param>
    private void SetupRebirthAnimation(Dictionary<string, object> data) {
        if(baseMMD != null && baseMMD.RebirthAbilityId > 0) {
            Anim newAnim = new Anim(ANIMATION.REBIRTH, 0);
            animationList.Add(newAnim);
        }
        else {
            Debug.LogError("monster dont have RebirthAbilityId");
        }
    }
    
    /// <summary>
    /// レベルアップで神化するならレベル変更の前に呼ぶこと
    /// </summary>
    private void CheckMonsterLevelUp() {
        if (baseUMD == null) {
            return;
        }
        bool isLvUp     = false;
        bool isMaxLvUp  = false;
        
        //レベルアップしLvが足りるかどうか
        if (m_data.ContainsKey("EvolveLevelUp")) {
            if (baseUMD.Level == baseUMD.LevelMax) {
                isMaxLvUp = true;
            }else{
                isLvUp = true;
            }
        }
        
        //レベル数表示アニメーション追加
        if (isLvUp) {
            Anim levelAnim = new Anim(ANIMATION.MONSTER_LEVEL_UP, baseUMD.Level);
            animationList.Add(levelAnim);
        }else if (isMaxLvUp) {
            //MAXアニメーション追加
            Anim newAnim = new Anim(ANIMATION.MONSTER_MAX_LEVEL, -1);
            animationList.Add(newAnim);
        }
    }
    
    /// <summary>
    /// Places the aura on the main image, then configures it from the shown monster and its final
    /// evolution, using the master data or the user data depending on infoType.
    /// </summary>
    public void SetupMonsterAura() {
        FX_MonsterAura.transform.parent = comMonsterTexture.transform;
        FX_MonsterAura.transform.localPosition = Vector3.zero;
        FX_MonsterAura.transform.parent = this.transform;
        
        int auraLayer = LayerMask.NameToLayer("2DNoBlur");
        if (FX_MonsterAura.gameObject.layer != auraLayer) {
            UIUtil.RecursiveLayerChange(FX_MonsterAura.transform, auraLayer);
        }

        switch (infoType) {
        case INFORMATIN_TYPE.NONE:
        case INFORMATIN_TYPE.MONSTER_MASTER:
            if (baseMMD != null) {
                Singleton<MonsterManager>.Instance.ConfigureMonsterAura(baseMMD, getLastEvoMonster(), FX_MonsterAura);
            }
            break;
        case INFORMATIN_TYPE.USER_MONSTER:
        case INFORMATIN_TYPE.OTHER_PLAYER_MONSTER:
        case INFORMATIN_TYPE.USER_MONSTER_NO_EQUIP:		// Weaponが装備できないモンスターの判定追加
            if (baseUMD != null) {
                Singleton<MonsterManager>.Instance.ConfigureMonsterAura(baseUMD, getLastEvoMonster(), FX_MonsterAura);
            }
            break;
        }
    }
    
    /// <summary>
    /// Returns and removes the first entry of the given kind, or null. Returning right after Remove
    /// keeps the foreach from moving on over the changed list.
    /// </summary>
    private Anim getAnimation(ANIMATION animationType) {
        foreach (Anim anim in animationList) {
            if (anim.animType == animationType) {
                animationList.Remove(anim);
                return anim;
            }
        }
        
        return null;
    }
    
    
    /// <summary>
    /// Reset in Initialize so the panel depths are applied once per opening.
    /// </summary>
    private bool renderQueueChanged = false;
    private bool auraDisplayed = false;
    /// <summary>
    /// Becomes true once the open animation has been seen playing; the aura is configured on the
    /// first frame after that animation stops.
    /// </summary>
    private bool readyToDisplayAura = false;
    
    private int lastFrontPanelRenderQueue = 0;
    
    /// <summary>
    /// Sets child panel depths once per opening: a root depth of 50 gives the skills 53 and the
    /// float text 54. When the main image's render queue changes, for example to 3000, the front
    /// aura gets 3001 and the middle and bottom get 2999.
    /// </summary>
    public void LateUpdate() {
        
        UIPanel rootPanel = baseWidget.panel;
        
        if (rootPanel != null && !renderQueueChanged) {
            int depth = rootPanel.depth;
            skillPanel.depth = depth + 3;
            floatTextPanel.GetComponent<UIPanel>().depth = depth + 4;
            renderQueueChanged = true;
        }

        if (m_data == null) {
            return ;
        }
        if (m_animation.IsPlaying(m_OpenAnimation.name)) {
            readyToDisplayAura = true;
        }
        
        if ((auraDisplayed == false) && !(m_animation.IsPlaying(m_OpenAnimation.name)) && readyToDisplayAura) {
            SetupMonsterAura();
            auraDisplayed = true;
        }

        if (auraDisplayed && comMonsterTexture != null && comMonsterTexture.transform.GetComponent<UIWidget>().drawCall != null && lastFrontPanelRenderQueue != comMonsterTexture.transform.GetComponent<UIWidget>().drawCall.renderQueue) {
            lastFrontPanelRenderQueue = comMonsterTexture.transform.GetComponent<UIWidget>().drawCall.renderQueue;
            comAuraFront.UpdateRenderQueue(lastFrontPanelRenderQueue + 1, false);
            comAuraBottom.UpdateRenderQueue(lastFrontPanelRenderQueue - 1, false);
            comAuraMiddle.UpdateRenderQueue(lastFrontPanelRenderQueue - 1, false);
        }
    }
    
    /// <summary>
    /// Blocks repeated presses. Initialize resets it, and so does a failed party save.
    /// </summary>
    private bool isPressedOnLvUp = false;
    public void OnLvUp() {
        if (isPressedOnLvUp) {
            return;
        }
        isPressedOnLvUp = true;
        
        // When opened from party edit, success and failure callbacks are registered first and then
        // the party save call is made; MonsterCamp runs on success and PartyFaild re-enables the
        // button on failure.
        if (m_data.ContainsKey("QuestPartyEdit")) {
            MonsterManager.SetPartySaveSuccessCallback(MonsterCamp);	//成功時に、button処理を実行する関数を渡す
            MonsterManager.SetPartySaveFaildCallback(PartyFaild);	//失敗時に、失敗処理やエラーがあったときるの流れを作るために呼ぶ関数を渡す
            MonsterManager.GetPartySaveCallback();
        } else {
            MonsterCamp();
        }
    }
    
    private void PartyFaild() {
        isPressedOnLvUp = false;
    }

    /// <summary>
    /// Hides the modal, then either asks the current monster manage screen to upgrade this monster
    /// or changes to that screen with the user data and any true IsGacha flag.
    /// </summary>
    private void MonsterCamp() {
        if (baseUMD == null) {
            return;
        }
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("userMonsterData", baseUMD);

        if (m_data.ContainsKey("IsGacha") && (bool)m_data["IsGacha"] == true) {
            data.Add("IsGacha", true);
        }

        Hide();

        if ((UIManager.CurrentScreen() != null) && (UIManager.CurrentScreen().GetType() == typeof(ScreenMonsterManage))) {
            ScreenMonsterManage screen = (ScreenMonsterManage)UIManager.CurrentScreen();
            screen.UpgradeMonster(baseUMD, false);
        } else {
            UIManager.ChangeScreen("ScreenMonsterManage", data);
        }
    }
    
    /// <summary>
    /// Waits one frame end, then while the window animation plays, then while the skill widget is
    /// in animation mode. After that it shows the tab bar and selects the rebirth tab when the
    /// shown form has a rebirth ability.
    /// </summary>
    private IEnumerator InitTab() {
        yield return new WaitForEndOfFrame();
        
        while (IsAnimationPlaying()) {
            yield return new WaitForEndOfFrame();
        }
        
        while (WSC.isAnimationmode) {
            yield return new WaitForEndOfFrame();
        }
        
        if (IsViewRebirthTab()) {
            m_tabBtnObject.SetActive(true);
            RebirthTabKind tab;
            
            if (baseMMD != null && baseMMD.RebirthAbilityId > 0) {
                tab = RebirthTabKind.REBIRTH;
            } else {
                tab = RebirthTabKind.NORMAL;
            }
            
            SwitchTab(tab);
        }
    }
    
    /// <summary>
    /// True only when the tab was requested and either the shown form or its next evolution has a
    /// rebirth ability.
    /// </summary>
    private bool IsViewRebirthTab() {
        if (m_isRebirthTab == false) {
            return false;
        }
        
        if (baseMMD == null) {
            return false;
        }
        
        if (baseMMD.RebirthAbilityId > 0) {
            return true;
        }else if (baseMMD.EvolutionAfterID > 0) {
            monsterMasterData afterMMD = masterDataManager.Instance.getMonsterMasterData(baseMMD.EvolutionAfterID);
            if (afterMMD != null && afterMMD.RebirthAbilityId > 0) {
                return true;
            }
        }
        
        return false;
    }
    
    /// <summary>
    /// Reselecting the current tab does nothing. NORMAL on a rebirth form that has a previous form
    /// shows that previous form; REBIRTH on a non-rebirth form shows its next form. For example, a
    /// rebirth form whose EvolutionBeforeID is 1100 shows 1100 on NORMAL.
    /// </summary>
    public void SwitchTab(RebirthTabKind _tab) {
        int monsterId = 0;
        
        if (baseMMD == null) {
            return;
        }
        
        if (m_rebirthTab == _tab) {
            return;
        }
        m_tabBtnCoverNormal.SetActive(true);
        m_tabBtnCoverRebirth.SetActive(true);
        
        switch(_tab) {
        case RebirthTabKind.NORMAL:
            m_tabBtnCoverNormal.SetActive(false);
            if (baseMMD.RebirthAbilityId > 0 && baseMMD.EvolutionBeforeID > 0) {
                monsterId = baseMMD.EvolutionBeforeID;
            }
            break;
        case RebirthTabKind.REBIRTH:
            m_tabBtnCoverRebirth.SetActive(false);
            if (baseMMD.RebirthAbilityId == 0 && baseMMD.EvolutionAfterID > 0) {
                monsterId = baseMMD.EvolutionAfterID;
            }
            break;
        default:
            break;
        }
        
        // The loaded monster is only replaced when the target id differs from the shown one.
        if (monsterId > 0 && baseMMD.MonsterId != monsterId) {
            SwitchMonsterData(monsterId);
        }
        
        m_rebirthTab = _tab;
    }
    
    /// <summary>
    /// Loads the id the same way as an open that passes only MonsterId, so infoType becomes
    /// MONSTER_MASTER and the user data is dropped.
    /// </summary>
    private void SwitchMonsterData(int _monsterId) {
        Dictionary<string, object> data = new Dictionary<string, object>();
        
        data.Add("MonsterId", _monsterId);
        
        InitializeDictionary(data);
        SetBaseMonsterInfo();
        SetBaseMonsterSkillWidget(data);
    }
    
    /// <summary>
    /// Maps the tapped cover's object name to a tab; any other name is ignored.
    /// </summary>
    public void OnSwitchTab(GameObject _data) {
        RebirthTabKind tabKind = RebirthTabKind.NONE;
        if (_data.name == "BtnCoverEvolve") {
            tabKind = RebirthTabKind.NORMAL;
        }
        
        if (_data.name == "BtnCoverRebirth") {
            tabKind = RebirthTabKind.REBIRTH;
        }
        
        if (tabKind != RebirthTabKind.NONE) {
            SwitchTab(tabKind);
        }
    }
    
    /// <summary>
    /// Releases the main texture and resets the tweens on the close and level-up buttons before the
    /// base cleanup.
    /// </summary>
    public override void OnFinal() {
        comMonsterTexture.mainTexture = null;
        UIUtil.ResetTween(m_closeBtn);
        UIUtil.ResetTween(m_close2Btn);
        UIUtil.ResetTween(lvButtonObject);
        
        base.OnFinal();
    }
    
    /// <summary>
    /// Refuses to close while the timed lock or an unequip request is active. Otherwise it clears
    /// the party callbacks, hides the aura, stops the iTween named by this object's hash code,
    /// empties the animation queue and aborts the running animation.
    /// </summary>
    public override void Hide() {
        if (m_uncloseable || m_isLock) {
            return;
        }
        
        MonsterManager.SetPartySaveSuccessCallback(null);
    	MonsterManager.SetPartySaveFaildCallback(null);
        FX_MonsterAura.gameObject.SetActive(false);
        
        iTween.StopByName(gameObject, GetHashCode().ToString());
        animationList.Clear();
        monsterAnim.Abort();
        base.Hide();
    }
    
	/// <summary>
	/// Uses the master id when available and the user monster's id otherwise; nothing opens when
	/// the id is zero or less.
	/// </summary>
	public void OnTapSynergyMonsterParty() {
		int monsterId = 0;
		if (baseMMD != null) {
			monsterId = baseMMD.MonsterId;
		} else if (baseUMD != null) {
			monsterId = baseUMD.MonsterId;
		}
		
		if (monsterId > 0) {
			var param = new Dictionary<string, object>();
			param.Add("targetMonsterId", monsterId);
			UIManager.ShowModal("PopupSynergyMonsterPartyList", param);
		}
	}
	
	/**
	 * アビリティボタン
	 */
	public void OnTapAbilityDetail(){
		Dictionary<string, object> widgetData = new Dictionary<string, object>();
		
		switch (infoType) {
		case INFORMATIN_TYPE.MONSTER_MASTER:
			if (baseMMD != null) {
				widgetData.Add("monster:monsterID", baseMMD.MonsterId);
			}
			break;

		case INFORMATIN_TYPE.USER_MONSTER:
		case INFORMATIN_TYPE.OTHER_PLAYER_MONSTER:
		case INFORMATIN_TYPE.USER_MONSTER_NO_EQUIP:	// Weaponが装備できないモンスターの判定追加
			if (fromWhere == FROM_WHERE.QUEST_PARTY_SELECT && m_data.ContainsKey("window:WidgetQuestParty")) {
				widgetData.Add("window:WidgetQuestParty", m_data["window:WidgetQuestParty"] );
                widgetData.Add("window:ModalMonsterInformation", this);
			}
			if (fromWhere == FROM_WHERE.QUEST_PARTY_EDIT && m_data.ContainsKey("QuestPartyEdit")) {
				widgetData.Add("QuestPartyEdit", m_data["QuestPartyEdit"] );
			}
			if (fromWhere == FROM_WHERE.QUEST_PARTY_EDIT_TUTO_STAGE3 && m_data.ContainsKey("QuestPartyEditTutorialStage3")) {
				widgetData.Add("QuestPartyEditTutorialStage3", m_data["QuestPartyEditTutorialStage3"] );
			}
			if (baseUMD != null) {
				widgetData.Add("monster:userMonsterData", baseUMD);
			}
			break;	
		}

		UIManager.ShowModal("WindowAbilityList", widgetData);
	}
	
	/// <summary>
	/// Sets the Press trigger on the animator.
	/// </summary>
	public void OnPress() {
		this.animController.SetTrigger("Press");
	}
}
