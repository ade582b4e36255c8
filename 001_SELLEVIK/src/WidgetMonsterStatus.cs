/*
 * Shows a monster's status panel (name, number, rarity range, attribute, tribe, gender, level,
 * soul, HP and ATK with bonuses and comparison bars) either for an owned monster or for a species
 * at full growth. Initialize and OnUpdateData pick the source from the data dictionary and route
 * to UpdateUserMonster or UpdateMonsterMaster. Each runs InitCommonStatus and then a
 * source-specific init that writes through the _set helpers and ends in _setBerParam. The helpers
 * cache the last shown values in m_displayData and skip UI writes when nothing changed.
 * UpdateAddStatus adds a level-up preview through the m_add fields, which both Update methods
 * reset to zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class WidgetMonsterStatus : UICommonWidget
{
	public struct DisplayData
	{
		public int hp;

		public int maxHp;

		public int atk;

		public int hpPlus;

		public int atkPlus;

		public int soul;

		public int level;

		public int maxLevel;

		public int attribute;

		public int subAttribute;

		public int tribe;

		public int monsterId;

		public int rarityMin;

		public int rarityMax;

		public int statusType;

		public float expGaugeValue;
	}

	private enum STATUS_TYPE
	{
		STATUS_TYPE_USER_MONSTER,
		STATUS_TYPE_MONSTER_MASTER
	}

	[SerializeField]
	private UILabel HP_TITLE_LABEL;

	[SerializeField]
	private UILabel HP_LABEL;

	[SerializeField]
	private UIProgressBar m_monsterNowHPBar;

	[SerializeField]
	private UIProgressBar m_monsterPlusHPBar;

	[SerializeField]
	private UIProgressBar m_monsterSoulHPBar;

	[SerializeField]
	private UIProgressBar m_monsterMaxHPBar;

	[SerializeField]
	private UILabel ATK_TITLE_LABEL;

	[SerializeField]
	private UILabel ATK_LABEL;

	[SerializeField]
	private UILabel m_plusHpEnhanceLabel;

	[SerializeField]
	private UILabel HP_ENHANCE_LABEL;

	[SerializeField]
	private UILabel m_plusAtkEnhanceLabel;

	[SerializeField]
	private UILabel ATK_ENHANCE_LABEL;

	[SerializeField]
	private UIProgressBar m_monsterNowAtkBar;

	[SerializeField]
	private UIProgressBar m_monsterPlusAtkBar;

	[SerializeField]
	private UIProgressBar m_monsterSoulAtkBar;

	[SerializeField]
	private UIProgressBar m_monsterMaxAtkBar;

	[SerializeField]
	private UILabel SOUL_LABEL;

	[SerializeField]
	private UILabel LV_TITLE_LABEL;

	[SerializeField]
	private UILabel LV_LABEL;

	[SerializeField]
	private UILabel LV_MAX_LABEL;

	[SerializeField]
	private GameObject m_genderIcon;

	[SerializeField]
	private UILabel m_genderName;

	[SerializeField]
	private UILabel MONSTER_NAME_LABEL;

	[SerializeField]
	private UILabel MONSTER_NO_LABEL;

	[SerializeField]
	private GameObject m_realityTexture;

	[SerializeField]
	private UISprite SP_MONSTER_ATTRIBUTE;

	[SerializeField]
	private UISprite SP_MONSTER_SUB_ATTRIBUTE;

	[SerializeField]
	private UITexture TX_MONSTER_TRIBE;

	[SerializeField]
	private UILabel LB_MONSTER_TRIBE;

	[SerializeField]
	private GameObject GO_EXP_GAUGE;

	[SerializeField]
	private GameObject GO_WidgetRarity;

	[SerializeField]
	private GameObject m_rebirthInfoObject;

	[SerializeField]
	private GameObject m_statusMaxTeachingObject;

	[SerializeField]
	private GameObject m_hintBtnObject;

	/// <summary>
	/// Master record of the shown species; InitCommonStatus, both init methods and _setBerParam
	/// read it, so it is assigned before any of them runs.
	/// </summary>
	private monsterMasterData m_monsterMaster;

	private userMonsterData m_userMonsterData;

	/// <summary>
	/// Optional override taken from "CustomMD" in OnUpdateData; when set, it replaces tribe, HP and
	/// ATK and hides the HP/ATK bonus values.
	/// </summary>
	private CustomMonsterData m_customMonsterData;

	private STATUS_TYPE m_statusType;

	private WidgetMonsterRarity m_widgetMonsterRarity;

	/// <summary>
	/// Preview offsets set by UpdateAddStatus; they stay zero outside a preview. _setBerParam
	/// subtracts m_addHp and m_addAtk to get the pre-preview values.
	/// </summary>
	private int m_addLeve;

	private int m_addHp;

	private int m_addAtk;

	/// <summary>
	/// Enables the max-status hint in _setBerParam; nothing in this class sets it.
	/// </summary>
	public bool m_isMaxTeachingText;

	/// <summary>
	/// Cache of what the labels, sprites and rarity widget currently show, used by the _set helpers
	/// to skip unchanged writes.
	/// </summary>
	private DisplayData m_displayData;

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		// Most fields start at -1, so the first call to each helper with any real value refreshes
		// its widget; maxHp keeps the default 0.
		m_displayData = default(DisplayData);
		m_displayData.atk = -1;
		m_displayData.hp = -1;
		m_displayData.hpPlus = -1;
		m_displayData.atkPlus = -1;
		m_displayData.soul = -1;
		m_displayData.level = -1;
		m_displayData.maxLevel = -1;
		m_displayData.attribute = -1;
		m_displayData.subAttribute = -1;
		m_displayData.tribe = -1;
		m_displayData.monsterId = -1;
		m_displayData.rarityMin = -1;
		m_displayData.rarityMax = -1;
		m_displayData.statusType = -1;
		m_displayData.expGaugeValue = -1f;
		// The hint button shows only outside the tutorial and when "HintHide" in the data is true,
		// defaulting to true if absent.
		m_hintBtnObject.SetActive(!TutorialManager.Instance.IsTutorial && UIUtil.GetData(data, "HintHide", true));
		m_customMonsterData = null;
		// "UserMonsterData" wins when both keys are present; with neither, only a 1-to-1 rarity
		// widget is created and the other widgets keep their scene values.
		if (data != null && data.ContainsKey("UserMonsterData"))
		{
			m_userMonsterData = (userMonsterData)data["UserMonsterData"];
			UpdateUserMonster(m_userMonsterData);
		}
		else if (data != null && data.ContainsKey("MonsterMasterData"))
		{
			m_monsterMaster = (monsterMasterData)data["MonsterMasterData"];
			UpdateMonsterMaster(m_monsterMaster);
		}
		else
		{
			_setRarity(1, 1);
		}
	}

	protected override void OnUpdateData(Dictionary<string, object> data = null, Action<Dictionary<string, object>> callback = null)
	{
		base.OnUpdateData(data, callback);
		// Cleared on every update so a custom override from an earlier call doesn't leak into this
		// one.
		m_customMonsterData = null;
		if (data != null)
		{
			// Read before the update calls because InitCommonStatus and InitUserMonster consult
			// m_customMonsterData.
			if (data.ContainsKey("CustomMD"))
			{
				m_customMonsterData = (CustomMonsterData)data["CustomMD"];
			}
			if (data.ContainsKey("UserMonsterData"))
			{
				m_userMonsterData = (userMonsterData)data["UserMonsterData"];
				UpdateUserMonster(m_userMonsterData);
			}
			else if (data.ContainsKey("MonsterMasterData"))
			{
				m_monsterMaster = (monsterMasterData)data["MonsterMasterData"];
				UpdateMonsterMaster(m_monsterMaster);
			}
		}
	}

	public void OnPopupTips()
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary.Add("TipsTitle", UIManager.LocalizeTitleKey("STATUS_BAR_CLASSIFICATION"));
		dictionary.Add("TipsMessage", UIManager.LocalizeKey("STATUS_BAR_CLASSIFICATION"));
		dictionary.Add("TipsImage", "states_tips");
		UIManager.ShowModal("PopupTips", dictionary, null, false);
	}

	public void AvoidCloseButton(bool isAvoid)
	{
	}

	public void SetExpGaugeVisible(bool isVisible)
	{
		GO_EXP_GAUGE.SetActive(isVisible);
	}

	public void UpdateMonsterMaster(monsterMasterData _mmd)
	{
		// Zeroes any level-up preview left from a user monster so _setBerParam's subtractions
		// don't skew the bars.
		m_addLeve = 0;
		m_addHp = 0;
		m_addAtk = 0;
		m_monsterMaster = _mmd;
		InitCommonStatus(m_monsterMaster);
		InitMonsterMaster(m_monsterMaster);
		m_plusHpEnhanceLabel.gameObject.SetActive(false);
		m_plusAtkEnhanceLabel.gameObject.SetActive(false);
		m_plusHpEnhanceLabel.text = string.Empty;
		m_plusAtkEnhanceLabel.text = string.Empty;
	}

	/// <summary>
	/// Looks up the master record before either init call because both read m_monsterMaster.
	/// m_addHp and m_addAtk are reset here, so a previous preview does not shift the shown HP and
	/// ATK.
	/// </summary>
	public void UpdateUserMonster(userMonsterData _umd)
	{
		m_addLeve = 0;
		m_addHp = 0;
		m_addAtk = 0;
		m_userMonsterData = _umd;
		m_monsterMaster = masterDataManager.Instance.getMonsterMasterData(m_userMonsterData.MonsterId);
		InitCommonStatus(m_monsterMaster);
		InitUserMonster(_umd);
		m_plusHpEnhanceLabel.gameObject.SetActive(false);
		m_plusAtkEnhanceLabel.gameObject.SetActive(false);
		m_plusHpEnhanceLabel.text = string.Empty;
		m_plusAtkEnhanceLabel.text = string.Empty;
	}

	/// <summary>
	/// Needs m_userMonsterData from a prior UpdateUserMonster. Example: stored Hp 500 and CalcHp at
	/// Level+3 = 620 give m_addHp 120 and the label "(+120)".
	/// </summary>
	public void UpdateAddStatus(int addLevel)
	{
		m_addLeve = addLevel;
		int num = CalcMonster.CalcHp(m_userMonsterData.MonsterId, m_userMonsterData.Level + addLevel);
		int num2 = CalcMonster.CalcAttack(m_userMonsterData.MonsterId, m_userMonsterData.Level + addLevel);
		m_addHp = num - m_userMonsterData.Hp;
		m_addAtk = num2 - m_userMonsterData.Attack;
		if (m_addLeve > 0)
		{
			m_plusHpEnhanceLabel.gameObject.SetActive(true);
			m_plusAtkEnhanceLabel.gameObject.SetActive(true);
			m_plusHpEnhanceLabel.text = "(+" + m_addHp + ")";
			m_plusAtkEnhanceLabel.text = "(+" + m_addAtk + ")";
		}
		else
		{
			m_plusHpEnhanceLabel.gameObject.SetActive(false);
			m_plusAtkEnhanceLabel.gameObject.SetActive(false);
			m_plusHpEnhanceLabel.text = string.Empty;
			m_plusAtkEnhanceLabel.text = string.Empty;
		}
		// Redraws the level as Level+addLevel and HP/ATK with the new deltas; this also refreshes
		// the bars.
		InitUserMonster(m_userMonsterData);
		_setBerParam();
	}

	private void _setHP(int hp)
	{
		if (hp != m_displayData.hp)
		{
			m_displayData.hp = hp;
			HP_LABEL.text = hp.ToString();
		}
	}

	/// <summary>
	/// Shares the cached hp with _setHP, so switching between the two forms compares against one
	/// value.
	/// </summary>
	private void _setNowMaxHP(int nowHp, int maxHp)
	{
		if (nowHp != m_displayData.hp || maxHp != m_displayData.maxHp)
		{
			m_displayData.hp = nowHp;
			m_displayData.maxHp = maxHp;
			HP_LABEL.text = UIUtil.Format(UIManager.LocalizeKey("DEVIDE_2_VALUES"), nowHp, maxHp);
		}
	}

	private void _setAtk(int atk)
	{
		if (atk != m_displayData.atk)
		{
			m_displayData.atk = atk;
			ATK_LABEL.text = atk.ToString();
		}
	}

	private void _setHPPlus(int hpPlus)
	{
		if (hpPlus != m_displayData.hpPlus)
		{
			m_displayData.hpPlus = hpPlus;
			// Zero or negative bonuses show no text.
			HP_ENHANCE_LABEL.text = ((hpPlus > 0) ? ("+" + hpPlus.ToString()) : string.Empty);
		}
	}

	private void _setAtkPlus(int atkPlus)
	{
		if (atkPlus != m_displayData.atkPlus)
		{
			m_displayData.atkPlus = atkPlus;
			ATK_ENHANCE_LABEL.text = ((atkPlus > 0) ? ("+" + atkPlus.ToString()) : string.Empty);
		}
	}

	private void _setSoul(int soul)
	{
		// Soul is capped at 99 before caching, and the init methods look up the soul ability
		// record with this capped cached value, so _setSoul must run first.
		if (soul > 99)
		{
			soul = 99;
		}
		if (soul != m_displayData.soul)
		{
			m_displayData.soul = soul;
			SOUL_LABEL.text = soul.ToString();
		}
	}

	/// <summary>
	/// A maxLevel of 0 shows the bare level. With a cap, 50 and 60 show "50/60", while 60 and 60
	/// clear the text and show the max label instead.
	/// </summary>
	private void _setLevel(int level, int maxLevel = 0)
	{
		if (level != m_displayData.level || maxLevel != m_displayData.maxLevel)
		{
			m_displayData.level = level;
			m_displayData.maxLevel = maxLevel;
			LV_MAX_LABEL.gameObject.SetActive(false);
			if (maxLevel > 0)
			{
				if (level >= maxLevel)
				{
					LV_LABEL.text = string.Empty;
					LV_MAX_LABEL.gameObject.SetActive(true);
				}
				else
				{
					LV_LABEL.text = level.ToString() + "/" + maxLevel.ToString();
				}
			}
			else
			{
				LV_LABEL.text = level.ToString();
			}
		}
	}

	private void _setAttribute(int attribute, int subAttribute)
	{
		if (attribute != m_displayData.attribute || subAttribute != m_displayData.subAttribute)
		{
			m_displayData.attribute = attribute;
			m_displayData.subAttribute = subAttribute;
			MonsterManager.SetAttributeSprite(attribute, SP_MONSTER_ATTRIBUTE, subAttribute, SP_MONSTER_SUB_ATTRIBUTE);
		}
	}

	private void _setTribe(int tribe)
	{
		if (tribe != m_displayData.tribe)
		{
			m_displayData.tribe = tribe;
			MonsterManager.SetTribeTexture(tribe, TX_MONSTER_TRIBE);
			LB_MONSTER_TRIBE.text = MonsterManager.GetTribeName(tribe);
		}
	}

	private void _setMonsterId(int monsterId)
	{
		if (monsterId != m_displayData.monsterId)
		{
			m_displayData.monsterId = monsterId;
			// The current form gives name and collection number; the rarity range runs from its
			// Rare to that of its last evolution.
			monsterMasterData monsterMasterData = masterDataManager.Instance.getMonsterMasterData(monsterId);
			MONSTER_NAME_LABEL.text = monsterMasterData.MonsterName;
			MONSTER_NO_LABEL.text = "No." + monsterMasterData.MonsterCollectionId;
			int lastEvolutionMonsterId = MonsterManager.GetLastEvolutionMonsterId(monsterId);
			monsterMasterData monsterMasterData2 = masterDataManager.Instance.getMonsterMasterData(lastEvolutionMonsterId);
			_setRarity(monsterMasterData.Rare, monsterMasterData2.Rare);
		}
	}

	private void _setRarity(int rarityMin, int rarityMax)
	{
		if (rarityMin != m_displayData.rarityMin || rarityMax != m_displayData.rarityMax)
		{
			Dictionary<string, object> dictionary = new Dictionary<string, object>();
			dictionary.Add("max", rarityMax);
			dictionary.Add("min", rarityMin);
			// The rarity widget is loaded once under GO_WidgetRarity; later range changes are
			// pushed to it through UpdateData.
			if (m_widgetMonsterRarity == null)
			{
				UIBase uIBase = UIManager.LoadCommonWidget("WidgetMonsterRarity", dictionary, GO_WidgetRarity.transform);
				m_widgetMonsterRarity = uIBase.transform.GetComponent<WidgetMonsterRarity>();
			}
			else
			{
				m_widgetMonsterRarity.UpdateData(dictionary);
			}
		}
	}

	private void _setStatusType(int statusType)
	{
		if (statusType != m_displayData.statusType)
		{
			HP_TITLE_LABEL.text = UIManager.LocalizeKey("STATUS_HP", "HP");
			ATK_TITLE_LABEL.text = UIManager.LocalizeKey("STATUS_ATK", "ATK");
			m_displayData.statusType = statusType;
			// 1 and 0 follow STATUS_TYPE's order (master, user); any other value leaves the level
			// title unchanged.
			switch (statusType)
			{
			case 1:
				LV_TITLE_LABEL.text = UIManager.LocalizeKey("STATUS_LV_MAX", "MAXLv");
				break;
			case 0:
				LV_TITLE_LABEL.text = UIManager.LocalizeKey("STATUS_LV", "Lv");
				break;
			default:
				break;
			}
		}
	}

	private void InitCommonStatus(monsterMasterData _mmd)
	{
		_setMonsterId(_mmd.MonsterId);
		_setAttribute(_mmd.Attribute, _mmd.AttributeSub);
		int num = _mmd.Tribe;
		// A custom override's tribe replaces the species tribe; gender icon and name aren't cached
		// and are set on every call.
		if (m_customMonsterData != null)
		{
			num = m_customMonsterData.Tribe;
		}
		_setTribe(num);
		UIUtil.UISprite_SetSprite(m_genderIcon, MonsterManager.GetGenderIconName(_mmd.Gender));
		UIUtil.SetText(m_genderName, MonsterManager.GetGenderName(_mmd.Gender));
	}

	/// <summary>
	/// Shows the species at full growth: max level, soul limit, and HP/ATK at max level. Bonus adds
	/// the soul-limit rise and stat-ups from the main, secret, rebirth and ex abilities
	/// unconditionally, plus the soul ability for the capped soul; the last argument 1 feeds HP and
	/// 2 feeds ATK.
	/// </summary>
	private void InitMonsterMaster(monsterMasterData _mmd)
	{
		int soulLimit = masterDataManager.Instance.getSoulLimit(_mmd.MonsterId);
		_setStatusType(1);
		// No cap is passed, so the level shows as a bare number and the cached maxLevel becomes 0.
		_setLevel(_mmd.MaxLevel);
		_setSoul(soulLimit);
		int num = CalcMonster.CalcHp(_mmd.MonsterId, _mmd.MaxLevel);
		_setHP(num);
		int riseHp = masterDataManager.Instance.getRiseHp(soulLimit, _mmd.MonsterId);
		riseHp += MonsterManager.GetAbilityStetasUpValue(m_monsterMaster.MonsterId, m_monsterMaster.AbilityId, 1);
		riseHp += MonsterManager.GetAbilityStetasUpValue(m_monsterMaster.MonsterId, m_monsterMaster.SecretAbilityId1, 1);
		riseHp += MonsterManager.GetAbilityStetasUpValue(m_monsterMaster.MonsterId, m_monsterMaster.RebirthAbilityId, 1);
		riseHp += MonsterManager.GetAbilityStetasUpValue(m_monsterMaster.MonsterId, m_monsterMaster.ExAbilityId, 1);
		AbilityTable.AbilityData soulAbilityRecord = MasterDataAssets.GetSoulAbilityRecord(m_monsterMaster.SoulAbilityGroupId, m_displayData.soul);
		if (soulAbilityRecord != null)
		{
			riseHp += MonsterManager.GetAbilityStetasUpValue(m_monsterMaster.MonsterId, soulAbilityRecord.AbilityId, 1);
		}
		_setHPPlus(riseHp);
		int num2 = CalcMonster.CalcAttack(_mmd.MonsterId, _mmd.MaxLevel);
		_setAtk(num2);
		int riseAttack = masterDataManager.Instance.getRiseAttack(soulLimit, _mmd.MonsterId);
		riseAttack += MonsterManager.GetAbilityStetasUpValue(m_monsterMaster.MonsterId, m_monsterMaster.AbilityId, 2);
		riseAttack += MonsterManager.GetAbilityStetasUpValue(m_monsterMaster.MonsterId, m_monsterMaster.SecretAbilityId1, 2);
		riseAttack += MonsterManager.GetAbilityStetasUpValue(m_monsterMaster.MonsterId, m_monsterMaster.RebirthAbilityId, 2);
		riseAttack += MonsterManager.GetAbilityStetasUpValue(m_monsterMaster.MonsterId, m_monsterMaster.ExAbilityId, 2);
		soulAbilityRecord = MasterDataAssets.GetSoulAbilityRecord(m_monsterMaster.SoulAbilityGroupId, m_displayData.soul);
		if (soulAbilityRecord != null)
		{
			riseAttack += MonsterManager.GetAbilityStetasUpValue(m_monsterMaster.MonsterId, soulAbilityRecord.AbilityId, 2);
		}
		_setAtkPlus(riseAttack);
		_setBerParam();
		m_rebirthInfoObject.SetActive(false);
		// The sprite name pads BaseRare to four digits, so BaseRare 3 gives "ReaityIcon_0003".
		UIUtil.UISprite_SetSprite(m_realityTexture, string.Format("ReaityIcon_{0:D4}", m_monsterMaster.BaseRare));
	}

	private void InitUserMonster(userMonsterData _umd)
	{
		_setStatusType(0);
		// The level shown includes the preview offset, but HP and ATK below start from the real
		// level and add m_addHp/m_addAtk.
		_setLevel(_umd.Level + m_addLeve, _umd.LevelMax);
		_setSoul(_umd.Souls);
		AbilityTable.AbilityData abilityData = null;
		if (m_customMonsterData != null)
		{
			// The custom override shows HP as "now/max" from its own values with no bonus.
			_setNowMaxHP(m_customMonsterData.NowHp, m_customMonsterData.MaxHp);
			_setHPPlus(0);
		}
		else
		{
			int num = CalcMonster.CalcHp(_umd.MonsterId, _umd.Level);
			_setHP(num + m_addHp);
			int riseHp = masterDataManager.Instance.getRiseHp(_umd.Souls, _umd.MonsterId);
			riseHp += MonsterManager.GetAbilityStetasUpValue(m_monsterMaster.MonsterId, m_monsterMaster.AbilityId, 1);
			// The secret ability counts only once unlocked for this monster, and the ex ability
			// comes from the user data, unlike InitMonsterMaster.
			if (MonsterManager.IsAbilityUnlocked(_umd, m_monsterMaster.SecretAbilityId1))
			{
				riseHp += MonsterManager.GetAbilityStetasUpValue(m_monsterMaster.MonsterId, m_monsterMaster.SecretAbilityId1, 1);
			}
			riseHp += MonsterManager.GetAbilityStetasUpValue(m_monsterMaster.MonsterId, m_monsterMaster.RebirthAbilityId, 1);
			riseHp += MonsterManager.GetAbilityStetasUpValue(m_monsterMaster.MonsterId, _umd.ExAbilityId, 1);
			abilityData = MasterDataAssets.GetSoulAbilityRecord(m_monsterMaster.SoulAbilityGroupId, m_displayData.soul);
			if (abilityData != null)
			{
				riseHp += MonsterManager.GetAbilityStetasUpValue(m_monsterMaster.MonsterId, abilityData.AbilityId, 1);
			}
			_setHPPlus(riseHp);
		}
		if (m_customMonsterData != null)
		{
			_setAtk(m_customMonsterData.Attack + m_addAtk);
			_setAtkPlus(0);
		}
		else
		{
			int num2 = CalcMonster.CalcAttack(_umd.MonsterId, _umd.Level);
			_setAtk(num2 + m_addAtk);
			int riseAttack = masterDataManager.Instance.getRiseAttack(_umd.Souls, _umd.MonsterId);
			riseAttack += MonsterManager.GetAbilityStetasUpValue(m_monsterMaster.MonsterId, m_monsterMaster.AbilityId, 2);
			if (MonsterManager.IsAbilityUnlocked(_umd, m_monsterMaster.SecretAbilityId1))
			{
				riseAttack += MonsterManager.GetAbilityStetasUpValue(m_monsterMaster.MonsterId, m_monsterMaster.SecretAbilityId1, 2);
			}
			riseAttack += MonsterManager.GetAbilityStetasUpValue(m_monsterMaster.MonsterId, m_monsterMaster.RebirthAbilityId, 2);
			riseAttack += MonsterManager.GetAbilityStetasUpValue(m_monsterMaster.MonsterId, _umd.ExAbilityId, 2);
			// Reuses the soul ability record fetched for HP and looks it up only if that branch
			// didn't.
			if (abilityData == null)
			{
				abilityData = MasterDataAssets.GetSoulAbilityRecord(m_monsterMaster.SoulAbilityGroupId, m_displayData.soul);
			}
			if (abilityData != null)
			{
				riseAttack += MonsterManager.GetAbilityStetasUpValue(m_monsterMaster.MonsterId, abilityData.AbilityId, 2);
			}
			_setAtkPlus(riseAttack);
		}
		_setBerParam();
		// The rebirth marker shows for every rebirth state except NONE and COMPLETE.
		if (_umd.RebirthState == UserMonster.REBIRTH_STATE.NONE || _umd.RebirthState == UserMonster.REBIRTH_STATE.COMPLETE)
		{
			m_rebirthInfoObject.SetActive(false);
		}
		else
		{
			m_rebirthInfoObject.SetActive(true);
		}
		UIUtil.UISprite_SetSprite(m_realityTexture, string.Format("ReaityIcon_{0:D4}", m_monsterMaster.BaseRare));
	}

	/// <summary>
	/// Four stacked bars per stat share one scale: the value before preview, the displayed value,
	/// displayed plus bonus, and the species max. The scale is the all-monster max raised to cover
	/// these. Example: hp 1200, addHp 200, hpPlus 300, species max 1600, all max 2000 give 0.5,
	/// 0.6, 0.75 and 0.8.
	/// </summary>
	private void _setBerParam()
	{
		int num = m_displayData.hp - m_addHp;
		int num2 = m_displayData.hp;
		int num3 = num2 + m_displayData.hpPlus;
		float num4 = MonsterManager.GetMonsterMaxHp(m_monsterMaster.MonsterId);
		float num5 = Singleton<MonsterManager>.Instance.AllMonsterMaxHp;
		// The species max is raised so the pre-preview and soul-total bars never pass the max bar.
		num4 = Math.Max(num4, (float)num);
		num4 = Math.Max(num4, (float)num3);
		num5 = Math.Max(num5, num4);
		m_monsterNowHPBar.value = (float)num / num5;
		m_monsterPlusHPBar.value = (float)num2 / num5;
		m_monsterSoulHPBar.value = (float)num3 / num5;
		m_monsterMaxHPBar.value = num4 / num5;
		int num6 = m_displayData.atk - m_addAtk;
		int num7 = m_displayData.atk;
		int num8 = num7 + m_displayData.atkPlus;
		float num9 = MonsterManager.GetMonsterMaxAtk(m_monsterMaster.MonsterId);
		float num10 = Singleton<MonsterManager>.Instance.AllMonsterMaxAtk;
		num9 = Math.Max(num9, num6);
		num9 = Math.Max(num9, num8);
		num10 = Math.Max(num10, num9);
		m_monsterNowAtkBar.value = (float)num6 / num10;
		m_monsterPlusAtkBar.value = (float)num7 / num10;
		m_monsterSoulAtkBar.value = (float)num8 / num10;
		m_monsterMaxAtkBar.value = num9 / num10;
		// The hint can show only at the cached level cap without a custom override, and it shows
		// when the soul-total HP or ATK differs from the species max.
		if (m_isMaxTeachingText && m_displayData.level == m_displayData.maxLevel && m_customMonsterData == null)
		{
			if (num3 != MonsterManager.GetMonsterMaxHp(m_monsterMaster.MonsterId) || num8 != MonsterManager.GetMonsterMaxAtk(m_monsterMaster.MonsterId))
			{
				m_statusMaxTeachingObject.SetActive(true);
			}
			else
			{
				m_statusMaxTeachingObject.SetActive(false);
			}
		}
		else
		{
			m_statusMaxTeachingObject.SetActive(false);
		}
	}
}
