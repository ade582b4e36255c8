using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The skills of one player unit in a battle: its action skills (from the action skill master)
/// with their uses, charge and shapes on the board; its abilities (from the ability master) and
/// the values they give; and the skill effects running on the unit (attack and defence ups,
/// dances, enchantments, continuous damage, poison ...).
/// </summary>
public class gb2PlayerUnitSkillData
{
	public enum _ABILITY_AROUSAL_LOT_TYPE
	{
		_ABILITY_AROUSAL_LOT_TYPE_NONE = 0,
		_ABILITY_AROUSAL_LOT_TYPE_NORMAL,
	};

	public enum _DANCE_TYPE
	{
		POWER_UP = 1,			// 攻撃力アップ
		DAMAGE_CUT,				// ダメージカット
		PIECE_CALL,				// ピース呼び出し
		PIECE_STATUS_GUARD,		// 状態異常ガード
	};

	/// <summary>
	/// One action skill of the unit.
	/// </summary>
	public struct ACTIONSKILL_DATA
	{
		public int actionSkillId;
		public actionSkillMasterData actionSkillData;
		public int actionSkillCommandX;				// 形の幅
		public int actionSkillCommandY;				// 形の高さ
		public int[][] actionSkillCommandInfo;		// 形 [x][y] 1:ピース
		public int actionSkillPieceNum;				// 形のピース数
		public bool actionSkillLimit;				// 使用回数切れ
		public bool actionSkillLimitless;			// 使用回数無制限
		public int actionSkillRestNum;				// 残り使用回数
		public int actionSkillUseCount;				// 使用回数
		public int actionSKillDamageUpUseCount;		// ダメージアップ使用回数
		public bool actionSkillAutoPossible;		// オートで使用可能
	}

	/// <summary>
	/// One ability of the unit.
	/// </summary>
	public struct ABILITY_DATA
	{
		public int autoSkillId;
		public AbilityTable.AbilityData autoSkillData;
		public int abilityUseCount;
	}

	public struct CHARGE_DATA
	{
		public bool chargeFlag;		// チャージ中
		public int chargeTurn;		// 残りチャージターン
		public int skillSelect;		// チャージしているスキル
		public int addPieceNum;		// チャージ時の追加ピース数
	}

	public struct DANCE_DATA
	{
		public bool danceFlag;
		public int danceType;
		public int dancePoint;
		public int danceTargetRand;
		public int danceAttribute;
	}

	public struct TURN_END_MAGIC
	{
		public int skillIndex;
		public int point;
	}

	public struct TURN_POINT
	{
		public int turn;
		public int point;
	}

	public struct GROUP_UP
	{
		public bool flag;
		public int groupId;
		public int point;
	}

	public struct FIXING_BARRIER
	{
		public int fixingPoint;
		public int defPoint;
	}

	public struct CHANGE_TRIBE
	{
		public int tribe;
		public int num;
	}

	/// <summary>
	/// Damage dealt each turn for some turns (a meteor skill).
	/// </summary>
	public struct CONTINUE_DAMAGE
	{
		public int damage;
		public int attribute;
		public int tribe;
		public int turn;
		public int animationId;
	}

	public struct POISON_STATE
	{
		public int point;
		public int turn;
	}

	/// <summary>
	/// A status up this unit gets from an ability of the party (its own or another unit's).
	/// </summary>
	public struct STATUS_UP
	{
		public int abilityId;
		public int conditionType;
		public int attribute;
		public int tribe;
		public int gender;
		public int point;
	}

	public struct CHANGE_PIECE
	{
		public int attributeBefore;
		public int attributeAfter;
	}

	private struct TURN_VALUE
	{
		public int value;
		public int turn;
		public TURN_VALUE(int _value, int _turn) { value = _value; turn = _turn; }
	}

	// スキル・アビリティ
	public List<ACTIONSKILL_DATA> actionSkillList = new List<ACTIONSKILL_DATA>();
	public List<ABILITY_DATA> abilityList = new List<ABILITY_DATA>();
	private List<ACTIONSKILL_DATA> m_actionSkillListBackup = null;

	// アクションスキルの状態
	public int actionSkillSelect = -1;
	public int actionSkillAddPieceNum;
	public int actionSkillAddPieceNumAbilityUp;
	public bool actionSkillUse;
	public bool actionSkillTrigger;
	public bool actionSubSkillTrigger;
	public bool actionSkillCheckForm;
	public bool actionSkillAttackCancel;
	public bool actionSkillPieceChangeFlag;
	public bool actionSkillAbilityImmortalityRevive;
	public int actionSkillMetamorphoseUnitIndex = -1;
	public int actionSkillMetamorphoseMonsterId;
	public bool actionSkillSilenceState;
	public bool actionSkillCorpseDance;
	public int actionSkillContinueId;
	public int actionSkillContinueNum;
	public int actionSkillDamageTargetTurn;
	public int actionSkillPatienceNum;
	public int actionSkillSealedTurn;
	public bool actionSKillSinEngraved;
	public int actionSKillChargePoint;
	public int actionSkillCoreDamageNum;
	public int actionSkillPieceGuardNum;
	public int actionSkillPieceRefreshNum;
	public bool cooperationFlag;
	public bool parryFlag;
	public CHARGE_DATA actionSkillChargeData;
	public DANCE_DATA actionSkillDanceData;
	public TURN_END_MAGIC actionSkillTurnEndMagic;
	public TURN_POINT destructPowerUp;
	public TURN_POINT actionSkillParamDefUpTurn;
	public TURN_POINT pieceGuard;
	public GROUP_UP actionSkillAttackSkillGroupUp;
	public FIXING_BARRIER actionSKillFixingBarrier;
	public CHANGE_TRIBE actionSKillChangeTribeTurn;
	public CHANGE_TRIBE actionSKillChangeTribeCount;
	public List<CONTINUE_DAMAGE> continueDamage = new List<CONTINUE_DAMAGE>();
	public List<POISON_STATE> poisonState = new List<POISON_STATE>();
	public List<int> enemySkillTargetList = new List<int>();
	public List<CHANGE_PIECE> actionSkillChangePiece = new List<CHANGE_PIECE>();
	private bool m_chargeFire;
	private bool m_quickSkill;

	// スキルによるパラメータ変化（％）
	public int actionParamUpAtk;
	public int actionParamUpBaseAtk;
	public int actionParamUpAtkSkillSealed;
	public int actionParamUpChangeMonster;
	public int actionParamDownAtk;
	public int actionParamAtkWeakening;
	public int actionParamUpDef;
	public int actionParamUpBaseDef;
	public int actionParamUpDefAttackAll;
	public int actionParamUpDamageReverse;
	public int actionParamParry;
	public int actionParamContinueAttackNumUp;
	private int m_pvpReversalAttackUp;
	private List<TURN_VALUE> m_damageUpList = new List<TURN_VALUE>();
	private Dictionary<int, int> m_attributeEnchant = new Dictionary<int, int>();
	private List<int> m_attributeProtection = new List<int>();
	private List<int> m_tribeProtection = new List<int>();

	// アビリティによる値
	public int abilityHpUp;
	public int abilityAtkUp;
	public int abilityHpUpAll;
	public int abilityAtkUpAll;
	public int abilityBerserkAttackUp;
	public int abilityAtkUpRevenger;
	public int abilityTurnAtkUp;
	public int abilityComboWinParamUpAtk;
	public int abilityComboWinParamUpDef;
	public int abilityRecoverValue;
	public bool abilityRecoverEffectLarge;
	public bool abilityBerserk;
	public bool abilityBerserkTrue;
	public bool abilityAllAttack;
	public bool abilitySilentGuard;
	public bool abilityCharm;
	public bool abilityTargeted;
	public bool abilityLastSkill;
	public bool abilitySkillCounter;
	public int abilitySkillCounterBackUpSkillSelect = -1;
	public bool abilityUseSkillCounter;
	public bool abilityUseAttackCounter;
	public bool abilityUsePartyCounter;
	public bool abilityPartyCounter;
	public bool abilityUseSkillSealedCounter;
	public bool abilityUseDamageUpCounter;
	public bool abilityUseRevive;
	public monsterMasterData.MONSTER_ATTRIBUTE abilitySubAttribute = monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_NONE;
	public int[] abilityStateGuardLot = new int[(int)battleMain.ABILITY_STATE_GUARD.ABILITY_STATE_GUARD_MAX];
	public List<STATUS_UP> abilityStatusUpAllList = new List<STATUS_UP>();
	private int m_abilityMaxHpOverHealPercent;
	private int m_abilitySkillEffectValueUp;

	// 神器
	public int artifactHpUp;
	public int artifactAtkUp;

	// 覚醒アビリティ
	public int arousalAbilityId;
	public bool arousalAbilityLearn;
	public bool arousalAbilitySealed;
	public bool arousalFlag;
	public int arousalAbilityStepLog;
	public int arousalAbilityEventSkillId;
	public int arousalAbilityEventTurn;
	public bool arousalAbilityEventSuccess;
	public bool arousalAbilityLotStep1;
	public bool arousalAbilityLotStep2;
	public _ABILITY_AROUSAL_LOT_TYPE arousalAbilityLotType = _ABILITY_AROUSAL_LOT_TYPE._ABILITY_AROUSAL_LOT_TYPE_NONE;

	// エフェクト
	public GameObject continueDamageMeteorObj;
	public GameObject atkUpEffectObject;
	public GameObject defUpEffectObject;
	public GameObject atkDefUpEffectObject;
	public GameObject healEffectObject;
	public GameObject arousalEffectObject;
	public GameObject vacuumEffectObject;
	public GameObject danceEffectObject;
	private GameObject m_stageGimmickPowerUpEffect;
	public Vector3 effectPosition = Vector3.zero;

	/// <summary>
	/// The skills of a unit: its action skills by id (the charge skills in the same order) and
	/// its abilities by id; the arousal ability is learned later (setAbilitySkill).
	/// </summary>
	public gb2PlayerUnitSkillData(int[] _actionSkillIdList, int[] _abilityIdList, int _arousalAbilityId)
	{
		setActionSkillList(_actionSkillIdList);
		if (_abilityIdList != null)
		{
			foreach (int id in _abilityIdList)
			{
				if (id > 0)
				{
					setAbilitySkill(id, false);
				}
			}
		}
		arousalAbilityId = _arousalAbilityId;
		clearActionSkillTurnEndMagic();
	}

	private void setActionSkillList(int[] _actionSkillIdList)
	{
		actionSkillList.Clear();
		if (_actionSkillIdList == null)
		{
			return;
		}
		foreach (int id in _actionSkillIdList)
		{
			actionSkillList.Add(makeActionSkill(id));
		}
	}

	/// <summary>
	/// One action skill: its master record and its shape on the board (its puzzle param holds one
	/// digit a cell, columns of the skill's height one after the other; 1 is a piece).
	/// </summary>
	private static ACTIONSKILL_DATA makeActionSkill(int _skillId)
	{
		ACTIONSKILL_DATA data = new ACTIONSKILL_DATA();
		data.actionSkillId = _skillId;
		data.actionSkillData = _skillId > 0 ? masterDataManager.Instance.getActionSkillMasterData(_skillId) : null;
		data.actionSkillCommandInfo = new int[0][];
		if (data.actionSkillData == null)
		{
			return data;
		}
		data.actionSkillCommandX = data.actionSkillData.Puzzle_width;
		data.actionSkillCommandY = data.actionSkillData.Puzzle_height;
		string cells = data.actionSkillData.PuzzleParam ?? string.Empty;
		List<int> digits = new List<int>();
		foreach (char c in cells)
		{
			if (c >= '0' && c <= '9')
			{
				digits.Add(c - '0');
			}
		}
		data.actionSkillCommandInfo = new int[data.actionSkillCommandX][];
		for (int x = 0; x < data.actionSkillCommandX; x++)
		{
			data.actionSkillCommandInfo[x] = new int[data.actionSkillCommandY];
			for (int y = 0; y < data.actionSkillCommandY; y++)
			{
				int index = x * data.actionSkillCommandY + y;
				data.actionSkillCommandInfo[x][y] = index < digits.Count ? (digits[index] != 0 ? 1 : 0) : 1;
				data.actionSkillPieceNum += data.actionSkillCommandInfo[x][y];
			}
		}
		data.actionSkillLimitless = data.actionSkillData.LimitNum <= 0;
		data.actionSkillRestNum = data.actionSkillData.LimitNum;
		data.actionSkillAutoPossible = true;
		return data;
	}

	/// <summary>
	/// The skill the unit's icon shows: its first action skill.
	/// </summary>
	public actionSkillMasterData getIconActionSKillData()
	{
		return getSkill(0);
	}

	private static bool isArena()
	{
		return GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_PVP;
	}

	private actionSkillMasterData getSkill(int _index)
	{
		if (_index < 0 || _index >= actionSkillList.Count)
		{
			return null;
		}
		return actionSkillList[_index].actionSkillData;
	}

	/*==============================================================================*/
	/*  action skill point                                                          */
	/*==============================================================================*/
	/// <summary>
	/// The skill's effect value: its point, plus its chain point for each piece matched beyond its
	/// shape (_addPiece), raised by the skill effect ups and the destruct power up (arena values in
	/// PvP).
	/// </summary>
	public int getActionSkillPoint(int _index, bool _addPiece)
	{
		actionSkillMasterData skill = getSkill(_index);
		if (skill == null)
		{
			return 0;
		}
		int point = isArena() ? skill.ArenaPoint : skill.Point;
		if (_addPiece)
		{
			point += (isArena() ? skill.ArenaChainAddPoint : skill.ChainAddPoint) * (actionSkillAddPieceNum + actionSkillAddPieceNumAbilityUp);
		}
		return applySkillUp(point);
	}

	/// <summary>
	/// The skill's second (option) effect value, counted like its point.
	/// </summary>
	public int getOptionActionSkillPoint(int _index, bool _addPiece)
	{
		actionSkillMasterData skill = getSkill(_index);
		if (skill == null)
		{
			return 0;
		}
		int point = isArena() ? skill.ArenaOptionPoint : skill.OptionPoint;
		if (_addPiece)
		{
			point += (isArena() ? skill.ArenaOptionChainAddPoint : skill.OptionChainAddPoint) * (actionSkillAddPieceNum + actionSkillAddPieceNumAbilityUp);
		}
		return applySkillUp(point);
	}

	private int applySkillUp(int _point)
	{
		int up = m_abilitySkillEffectValueUp + (destructPowerUp.turn > 0 ? destructPowerUp.point : 0);
		return _point + _point * up / 100;
	}

	/// <summary>
	/// The skill is used once: its remaining uses go down, and it is spent when none is left.
	/// A charged skill that fires ends its charge.
	/// </summary>
	public void subtractSkillUseLimit(int _index)
	{
		m_chargeFire = false;
		if (_index < 0 || _index >= actionSkillList.Count)
		{
			return;
		}
		ACTIONSKILL_DATA data = actionSkillList[_index];
		if (!data.actionSkillLimitless)
		{
			data.actionSkillRestNum = Mathf.Max(data.actionSkillRestNum - 1, 0);
			if (data.actionSkillRestNum <= 0)
			{
				data.actionSkillLimit = true;
			}
		}
		actionSkillList[_index] = data;
	}

	public void setActionSKillAutoPossible(int _index, bool _possible)
	{
		if (_index < 0 || _index >= actionSkillList.Count)
		{
			return;
		}
		ACTIONSKILL_DATA data = actionSkillList[_index];
		data.actionSkillAutoPossible = _possible;
		actionSkillList[_index] = data;
	}

	/// <summary>
	/// The unit's skills are replaced by another monster's (a transform); restoreChangeActionSkill
	/// gives the old ones back.
	/// </summary>
	public void setChangeActionSkill(int _skillId, int _index)
	{
		if (m_actionSkillListBackup == null)
		{
			m_actionSkillListBackup = new List<ACTIONSKILL_DATA>(actionSkillList);
		}
		if (_index >= 0 && _index < actionSkillList.Count)
		{
			actionSkillList[_index] = makeActionSkill(_skillId);
		}
		else
		{
			actionSkillList.Add(makeActionSkill(_skillId));
		}
	}

	public void restoreChangeActionSkill()
	{
		if (m_actionSkillListBackup == null)
		{
			return;
		}
		actionSkillList = m_actionSkillListBackup;
		m_actionSkillListBackup = null;
	}

	/*==============================================================================*/
	/*  skill types                                                                 */
	/*==============================================================================*/
	private int getSkillType(int _index)
	{
		actionSkillMasterData skill = getSkill(_index);
		return skill != null ? skill.Type : 0;
	}

	private int getSkillTarget(int _index)
	{
		actionSkillMasterData skill = getSkill(_index);
		return skill != null ? skill.Target_type : 0;
	}

	/// <summary>
	/// Attack skills (direct damage).
	/// </summary>
	private bool isAttackType(int _type)
	{
		return _type == (int)masterDataManager.SKILL_TYPE.DIRECT || _type == 5;
	}

	public bool checkSkillTypeRecover(int _index)
	{
		return getSkillType(_index) == (int)masterDataManager.SKILL_TYPE.RECOVER;
	}

	public bool checkSkillTypeRecoverOnly(int _index)
	{
		return checkSkillTypeRecover(_index) && getSkill(_index).optionTargetType == 0;
	}

	/// <summary>
	/// Support skills: attack up (3), defence up (4) and the other skills that neither attack nor
	/// heal.
	/// </summary>
	public bool checkSkillTypeAssist(int _index)
	{
		int type = getSkillType(_index);
		return type != 0 && !isAttackType(type) && type != (int)masterDataManager.SKILL_TYPE.RECOVER;
	}

	public bool checkSkillTypeAttackRecover(int _index)
	{
		actionSkillMasterData skill = getSkill(_index);
		return skill != null && isAttackType(skill.Type) && skill.optionTargetType != 0 && skill.optionRate == 0 && skill.OptionPoint > 0 && skill.optionTargetAttribute == 0;
	}

	public bool checkSkillTypeAttackAssist(int _index)
	{
		actionSkillMasterData skill = getSkill(_index);
		return skill != null && isAttackType(skill.Type) && skill.optionTargetType != 0 && !checkSkillTypeAttackRecover(_index);
	}

	/// <summary>
	/// Skills that act first in the turn (before the attacks).
	/// </summary>
	public bool checkSkillTypeFirst(int _index)
	{
		return checkSkillTypeRecover(_index) || checkSkillTypeAssist(_index);
	}

	public bool checkSkillTypeFirstAssist(int _index)
	{
		return checkSkillTypeAssist(_index);
	}

	/// <summary>
	/// Skills that raise the party's skills first (a skill group up).
	/// </summary>
	public bool checkSkillTypeFirstSkillGrowth(int _index)
	{
		actionSkillMasterData skill = getSkill(_index);
		return skill != null && checkSkillTypeAssist(_index) && skill.ResultDetail > 0 && skill.Turn > 0;
	}

	public bool checkRandomSkill(int _index)
	{
		return getSkillType(_index) == 5;
	}

	public bool checkSkillTypeRandomTarget(int _index)
	{
		return checkRandomSkill(_index);
	}

	public bool checkSkillTypeAllTarget(int _index)
	{
		return getSkillTarget(_index) == (int)battleEnumeratorData._SKILL_TAGET_TYPE._ENEMY_ALL;
	}

	public bool checkSkillTypeMultiTarget(int _index)
	{
		actionSkillMasterData skill = getSkill(_index);
		return skill != null && (checkSkillTypeAllTarget(_index) || skill.Num > 1);
	}

	/// <summary>
	/// Colour-change skills (type 6), alone or with another effect.
	/// </summary>
	public bool checkSkillTypeChangeColor(int _index, bool _only)
	{
		actionSkillMasterData skill = getSkill(_index);
		if (skill == null)
		{
			return false;
		}
		if (skill.Type == 6)
		{
			return true;
		}
		return !_only && skill.optionResultAttribute > 0;
	}

	public bool checkSkillTypeChangeColorSkillMix(int _index)
	{
		actionSkillMasterData skill = getSkill(_index);
		return skill != null && skill.Type != 6 && skill.optionResultAttribute > 0;
	}

	/// <summary>
	/// Skills whose animation is not played on its own (their effect is shown by the board).
	/// </summary>
	public bool checkSkillEffectAnimeSkip(int _index)
	{
		actionSkillMasterData skill = getSkill(_index);
		return skill == null || skill.AnimationId <= 0 || checkSkillTypeChangeColor(_index, true);
	}

	/// <summary>
	/// Whether the unit may attack with the skill selected: it has uses left and is not sealed
	/// (with no skill selected nothing holds the attack back).
	/// </summary>
	public bool checkAttackPossible(int _index)
	{
		if (_index < 0 || _index >= actionSkillList.Count)
		{
			return true;
		}
		return !actionSkillList[_index].actionSkillLimit && !checkSkillSealed();
	}

	/// <summary>
	/// Special skills (special condition type) work only where their condition holds.
	/// </summary>
	public bool checkAvailableForSkillSpecialType(int _index)
	{
		actionSkillMasterData skill = getSkill(_index);
		if (skill == null)
		{
			return false;
		}
		if (skill.SpecialConditionType == 0)
		{
			return true;
		}
		return skill.SpecialConditionType == 1 ? isArena() : !isArena();
	}

	/*==============================================================================*/
	/*  charge                                                                      */
	/*==============================================================================*/
	/// <summary>
	/// Whether the selected skill is charging: a skill with a charge turn starts charging the
	/// first time it is used, and fires when the charge is over (setSkillChargeData).
	/// </summary>
	public bool checkSkillCharge()
	{
		if (m_chargeFire)
		{
			return false;
		}
		if (actionSkillChargeData.chargeFlag)
		{
			return true;
		}
		actionSkillMasterData skill = getSkill(actionSkillSelect);
		if (skill == null || skill.ChargeTurn <= 0)
		{
			return false;
		}
		actionSkillChargeData.chargeFlag = true;
		actionSkillChargeData.chargeTurn = skill.ChargeTurn;
		actionSkillChargeData.skillSelect = actionSkillSelect;
		actionSkillChargeData.addPieceNum = actionSkillAddPieceNum;
		return true;
	}

	/// <summary>
	/// One turn of the charge passes; true when it went down.
	/// </summary>
	public bool subtractionSkillChargeTurn()
	{
		if (!actionSkillChargeData.chargeFlag || actionSkillChargeData.chargeTurn <= 0)
		{
			return false;
		}
		actionSkillChargeData.chargeTurn--;
		return true;
	}

	/// <summary>
	/// Whether the charged skill fires now.
	/// </summary>
	public bool checkSkillChargeTrigger()
	{
		return m_chargeFire || (actionSkillChargeData.chargeFlag && actionSkillChargeData.chargeTurn <= 0);
	}

	/// <summary>
	/// The charged skill fires: the skill and its added pieces as they were when it was used.
	/// </summary>
	public void setSkillChargeData()
	{
		actionSkillSelect = actionSkillChargeData.skillSelect;
		actionSkillAddPieceNum = actionSkillChargeData.addPieceNum;
		actionSkillChargeData.chargeFlag = false;
		actionSkillChargeData.chargeTurn = 0;
		m_chargeFire = true;
	}

	/*==============================================================================*/
	/*  abilities                                                                   */
	/*==============================================================================*/
	/// <summary>
	/// Learns an ability (the arousal ability with _arousal).
	/// </summary>
	public void setAbilitySkill(int _abilityId, bool _arousal)
	{
		AbilityTable.AbilityData record = MasterDataAssets.GetAbilityRecord(_abilityId);
		if (record == null)
		{
			return;
		}
		for (int i = 0; i < abilityList.Count; i++)
		{
			if (abilityList[i].autoSkillId == _abilityId)
			{
				return;
			}
		}
		ABILITY_DATA data = new ABILITY_DATA();
		data.autoSkillId = _abilityId;
		data.autoSkillData = record;
		abilityList.Add(data);
		if (_arousal)
		{
			arousalAbilityId = _abilityId;
			arousalAbilityLearn = true;
		}
	}

	/// <summary>
	/// The arousal ability is sealed: it no longer works this battle.
	/// </summary>
	public void sealedArousalAbility()
	{
		arousalAbilitySealed = true;
		for (int i = abilityList.Count - 1; i >= 0; i--)
		{
			if (arousalAbilityLearn && abilityList[i].autoSkillId == arousalAbilityId)
			{
				abilityList.RemoveAt(i);
			}
		}
	}

	private int effectValue(ABILITY_DATA _data)
	{
		if (_data.autoSkillData == null)
		{
			return 0;
		}
		return isArena() && _data.autoSkillData.ArenaEffectValue != 0 ? _data.autoSkillData.ArenaEffectValue : _data.autoSkillData.EffectValue;
	}

	private bool isType(ABILITY_DATA _data, masterDataManager.AUTO_SKILL_EFFECT _effect)
	{
		return _data.autoSkillData != null && _data.autoSkillData.Type == (int)_effect;
	}

	/// <summary>
	/// The sum of the effect values of the unit's abilities of the effect (and of the condition
	/// type, when one is given).
	/// </summary>
	private int sumAbility(masterDataManager.AUTO_SKILL_EFFECT _effect, int _conditionType = -1)
	{
		int total = 0;
		foreach (ABILITY_DATA data in abilityList)
		{
			if (!isType(data, _effect))
			{
				continue;
			}
			if (_conditionType >= 0 && data.autoSkillData.ConditionType != _conditionType)
			{
				continue;
			}
			total += effectValue(data);
		}
		return total;
	}

	private bool matchTarget(ABILITY_DATA _data, monsterMasterData.MONSTER_ATTRIBUTE _attribute, monsterMasterData.MONSTER_TRIBE _tribe)
	{
		bool attributeOk = _data.autoSkillData.Attribute == 0 || _data.autoSkillData.Attribute == (int)_attribute;
		bool tribeOk = _data.autoSkillData.Tribe == 0 || _data.autoSkillData.Tribe == (int)_tribe;
		return attributeOk && tribeOk;
	}

	public bool checkAbility(masterDataManager.AUTO_SKILL_EFFECT _effect)
	{
		foreach (ABILITY_DATA data in abilityList)
		{
			if (isType(data, _effect))
			{
				return true;
			}
		}
		return false;
	}

	public bool checkAbilitySingle(int _index, masterDataManager.AUTO_SKILL_EFFECT _effect)
	{
		return _index >= 0 && _index < abilityList.Count && isType(abilityList[_index], _effect);
	}

	public bool checkAbilityId(int _abilityId)
	{
		foreach (ABILITY_DATA data in abilityList)
		{
			if (data.autoSkillId == _abilityId)
			{
				return true;
			}
		}
		return false;
	}

	public bool checkLearningAbilityType(int _type)
	{
		return checkAbility((masterDataManager.AUTO_SKILL_EFFECT)_type);
	}

	public int getAbilityEffectValue(int _index)
	{
		return _index >= 0 && _index < abilityList.Count ? effectValue(abilityList[_index]) : 0;
	}

	public int getAbilityTypeEffectValue(masterDataManager.AUTO_SKILL_EFFECT _effect)
	{
		return sumAbility(_effect);
	}

	public int getAbilityAnimationLevel(masterDataManager.AUTO_SKILL_EFFECT _effect)
	{
		int level = 0;
		foreach (ABILITY_DATA data in abilityList)
		{
			if (isType(data, _effect))
			{
				level = Mathf.Max(level, data.autoSkillData.AnimationLevel);
			}
		}
		return level;
	}

	public int getAbilityConditionTypeEffectValue(int _index, masterDataManager.AUTO_SKILL_EFFECT _effect, masterDataManager.ABILITY_CONDITION_TYPE _condition)
	{
		if (!checkAbilitySingle(_index, _effect) || abilityList[_index].autoSkillData.ConditionType != (int)_condition)
		{
			return 0;
		}
		return effectValue(abilityList[_index]);
	}

	public int getAbilityStatusUp(masterDataManager.ABILITY_CONDITION_TYPE _condition)
	{
		return sumAbility(masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_STATUS_UP, (int)_condition);
	}

	/// <summary>
	/// Tamer: the status up for each of _num monsters of the ability's tribe in the party.
	/// </summary>
	public int getAbilityTamer(masterDataManager.ABILITY_CONDITION_TYPE _condition, int _num)
	{
		return sumAbility(masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_TAMER, (int)_condition) * _num;
	}

	public int getAbilityRevengeOfWeakness(masterDataManager.ABILITY_CONDITION_TYPE _condition)
	{
		return sumAbility(masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_REVENGE_OF_WEAKNESS, (int)_condition);
	}

	public int getAbilityCoreBreakerValue(int _conditionType)
	{
		return sumAbility(masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_CORE_BREAKER, _conditionType);
	}

	public int getAbilityPieceGuardValue(int _conditionType)
	{
		return sumAbility(masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_PIECE_GUARD, _conditionType);
	}

	public int getAbilityStateGuardValue(int _conditionType)
	{
		return sumAbility(masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_STATE_GUARD, _conditionType);
	}

	public int getAbilityPieceCall(monsterMasterData.MONSTER_ATTRIBUTE _attribute)
	{
		int total = 0;
		foreach (ABILITY_DATA data in abilityList)
		{
			if (isType(data, masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_PIECE_CALL) && data.autoSkillData.Attribute == (int)_attribute)
			{
				total += effectValue(data);
			}
		}
		return total;
	}

	/// <summary>
	/// The anti-call of the unit's _index-th ability for the attribute (0 when it is none).
	/// </summary>
	public int getAbilityPieceAntiCall(int _index, monsterMasterData.MONSTER_ATTRIBUTE _attribute)
	{
		if (!checkAbilitySingle(_index, masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_PIECE_ANTI_CALL))
		{
			return 0;
		}
		return abilityList[_index].autoSkillData.Attribute == (int)_attribute ? effectValue(abilityList[_index]) : 0;
	}

	public float getAbilityTimeExtensionValue()
	{
		return sumAbility(masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_TIME_EXTENSION) / 10.0f;
	}

	public int getAbilityHpDrain()
	{
		return sumAbility(masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_HP_DRAIN);
	}

	public int getAbilityHpDrainAnimationLevel()
	{
		return getAbilityAnimationLevel(masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_HP_DRAIN);
	}

	public int getAbilityAutoRecover()
	{
		return sumAbility(masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_AUTO_RECOVER);
	}

	public int getAbilityAutoRecoverAnimationLevel()
	{
		return getAbilityAnimationLevel(masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_AUTO_RECOVER);
	}

	public int getAbilityThreatValue()
	{
		return sumAbility(masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_THREAT);
	}

	/// <summary>
	/// Continuous attack: the attack up for each match made this turn past the first.
	/// </summary>
	public int getAbilityContinuousAttackValue(int _matchNum)
	{
		return sumAbility(masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_CONTINUOUS_ATTACK) * Mathf.Max(_matchNum - 1, 0);
	}

	public int getAbilityInheritanceValue()
	{
		return sumAbility(masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_INHERITANCE);
	}

	/// <summary>
	/// Latent energy works while the HP (percent) is at or under the ability's option value.
	/// </summary>
	public bool checkAbilityLatentEnergy(int _hpPercent)
	{
		foreach (ABILITY_DATA data in abilityList)
		{
			if (isType(data, masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_LATENT_ENERGY) && _hpPercent <= data.autoSkillData.OptionValue)
			{
				return true;
			}
		}
		return false;
	}

	public int getAbilityLatentEnergy(int _hpPercent)
	{
		int total = 0;
		foreach (ABILITY_DATA data in abilityList)
		{
			if (isType(data, masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_LATENT_ENERGY) && _hpPercent <= data.autoSkillData.OptionValue)
			{
				total += effectValue(data);
			}
		}
		return total;
	}

	/// <summary>
	/// Revenger works once at least the ability's option value of allies are dead.
	/// </summary>
	public bool checkAbilityRevenger(int _deadNum)
	{
		foreach (ABILITY_DATA data in abilityList)
		{
			if (isType(data, masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_REVENGER) && _deadNum >= Mathf.Max(data.autoSkillData.OptionValue, 1))
			{
				return true;
			}
		}
		return false;
	}

	public int getAbilityRevenger()
	{
		return sumAbility(masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_REVENGER);
	}

	/// <summary>
	/// Fervor: the attack up grows as the HP (percent) falls.
	/// </summary>
	public int getAbilityFervor(int _hpPercent)
	{
		return sumAbility(masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_FERVOR) * (100 - Mathf.Clamp(_hpPercent, 0, 100)) / 100;
	}

	public int getAbilityConcentrationValue()
	{
		return sumAbility(masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_CONCENTRATION);
	}

	public int getAbilityCooperationAttackValue()
	{
		return sumAbility(masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_COOPERATION_ATTACK);
	}

	/// <summary>
	/// The killer value of the _index-th ability against a target of the attribute and tribe.
	/// </summary>
	public int getAbilityKillerValue(int _index, monsterMasterData.MONSTER_ATTRIBUTE _attribute, monsterMasterData.MONSTER_TRIBE _tribe)
	{
		if (!checkAbilitySingle(_index, masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_KILLER))
		{
			return 0;
		}
		return matchTarget(abilityList[_index], _attribute, _tribe) ? effectValue(abilityList[_index]) : 0;
	}

	/// <summary>
	/// The killer up this unit gives to an ally of the attribute and tribe killing a target of
	/// the killer attribute and tribe.
	/// </summary>
	public int getAbilityKillerUpValue(monsterMasterData.MONSTER_ATTRIBUTE _attribute, monsterMasterData.MONSTER_TRIBE _tribe, monsterMasterData.MONSTER_ATTRIBUTE _killerAttribute, monsterMasterData.MONSTER_TRIBE _killerTribe)
	{
		int total = 0;
		foreach (ABILITY_DATA data in abilityList)
		{
			if (!isType(data, masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_AURA_UP))
			{
				continue;
			}
			if (matchTarget(data, _attribute, _tribe) && (data.autoSkillData.OptionValue == 0 || data.autoSkillData.OptionValue == (int)_killerAttribute || data.autoSkillData.OptionValue == (int)_killerTribe))
			{
				total += effectValue(data);
			}
		}
		return total;
	}

	public int getAbilityRecoverStrengthValue()
	{
		return sumAbility(masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_RECOVER_STRENGTH);
	}

	public int getAbilityTargetValue(masterDataManager.AUTO_SKILL_EFFECT _effect, monsterMasterData.MONSTER_ATTRIBUTE _attribute, monsterMasterData.MONSTER_TRIBE _tribe)
	{
		int total = 0;
		for (int i = 0; i < abilityList.Count; i++)
		{
			total += getAbilityTargetValueSingle(i, _effect, _attribute, _tribe);
		}
		return total;
	}

	public int getAbilityTargetValueSingle(int _index, masterDataManager.AUTO_SKILL_EFFECT _effect, monsterMasterData.MONSTER_ATTRIBUTE _attribute, monsterMasterData.MONSTER_TRIBE _tribe)
	{
		if (!checkAbilitySingle(_index, _effect))
		{
			return 0;
		}
		return matchTarget(abilityList[_index], _attribute, _tribe) ? effectValue(abilityList[_index]) : 0;
	}

	public int getAbilityGuardValue(monsterMasterData.MONSTER_ATTRIBUTE _attribute, monsterMasterData.MONSTER_TRIBE _tribe)
	{
		return getAbilityTargetValue(masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_GUARD, _attribute, _tribe);
	}

	public int getAbilityParryValue()
	{
		return sumAbility(masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_PARRY);
	}

	public int getAbilityBraveryValue()
	{
		return sumAbility(masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_BRAVERY);
	}

	public int getAbilityCharmValue()
	{
		return sumAbility(masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_CHARM);
	}

	public int getAbilityPatience()
	{
		return sumAbility(masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_PATIENCE);
	}

	public int getAbilityPoisonProtectValue()
	{
		return sumAbility(masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_POISON_PROTECT);
	}

	/// <summary>
	/// Whether the _index-th ability (an all-party status up of the type) reaches an ally of the
	/// attribute and tribe.
	/// </summary>
	public bool checkAbilityStatusUpAll(int _index, masterDataManager.AUTO_SKILL_EFFECT _effect, monsterMasterData.MONSTER_ATTRIBUTE _attribute, monsterMasterData.MONSTER_TRIBE _tribe)
	{
		return checkAbilitySingle(_index, _effect) && matchTarget(abilityList[_index], _attribute, _tribe);
	}

	/// <summary>
	/// A status up from an ability; the same ability counts once (several abilities add up).
	/// </summary>
	public void setAbilityStatusUpAllList(int _abilityId, int _conditionType, int _attribute, int _tribe, int _gender, int _point)
	{
		for (int i = 0; i < abilityStatusUpAllList.Count; i++)
		{
			if (_abilityId != 0 && abilityStatusUpAllList[i].abilityId == _abilityId && abilityStatusUpAllList[i].conditionType == _conditionType)
			{
				return;
			}
		}
		setAbilityStatusUpAllListOverLap(_conditionType, _attribute, _tribe, _gender, _point);
		STATUS_UP last = abilityStatusUpAllList[abilityStatusUpAllList.Count - 1];
		last.abilityId = _abilityId;
		abilityStatusUpAllList[abilityStatusUpAllList.Count - 1] = last;
	}

	/// <summary>
	/// A status up that adds up however many times it is given.
	/// </summary>
	public void setAbilityStatusUpAllListOverLap(int _conditionType, int _attribute, int _tribe, int _gender, int _point)
	{
		STATUS_UP data = new STATUS_UP();
		data.conditionType = _conditionType;
		data.attribute = _attribute;
		data.tribe = _tribe;
		data.gender = _gender;
		data.point = _point;
		abilityStatusUpAllList.Add(data);
	}

	public void setAbilityMaxHpOverHealPercent(int _percent)
	{
		m_abilityMaxHpOverHealPercent = Mathf.Max(m_abilityMaxHpOverHealPercent, _percent);
	}

	/// <summary>
	/// The skill effect values of the unit's skill _skillId go up by _point percent.
	/// </summary>
	public void setAbilitySkillEffectValueUp(int _skillId, int _point)
	{
		foreach (ACTIONSKILL_DATA data in actionSkillList)
		{
			if (data.actionSkillId == _skillId)
			{
				m_abilitySkillEffectValueUp += _point;
				return;
			}
		}
	}

	public void setAbilitySkillEffectValueUpAll(int _point)
	{
		m_abilitySkillEffectValueUp += _point;
	}

	public void setAbilitySkillEffectValueUpGroup(int _groupId, int _point)
	{
		foreach (ACTIONSKILL_DATA data in actionSkillList)
		{
			if (data.actionSkillData != null && data.actionSkillData.SkillGroupID == _groupId)
			{
				m_abilitySkillEffectValueUp += _point;
				return;
			}
		}
	}

	public void clearAbilitySkillEffectValueUp()
	{
		m_abilitySkillEffectValueUp = 0;
	}

	/// <summary>
	/// Whether the _index-th ability still has uses (it may be used _max times).
	/// </summary>
	public bool checkAbilityUse(int _index, int _max)
	{
		return _index >= 0 && _index < abilityList.Count && abilityList[_index].abilityUseCount < _max;
	}

	public void addAbilityUseCount(int _index)
	{
		if (_index < 0 || _index >= abilityList.Count)
		{
			return;
		}
		ABILITY_DATA data = abilityList[_index];
		data.abilityUseCount++;
		abilityList[_index] = data;
	}

	public bool checkGender(monsterMasterData.MONSTER_GENDER _condition, monsterMasterData.MONSTER_GENDER _gender)
	{
		return GameBattle2Constant.instance.checkGender(_condition, _gender);
	}

	public void setAbilityComboWinParamUpAtk(int _point)
	{
		abilityComboWinParamUpAtk += _point;
	}

	public void setAbilityComboWinParamUpDef(int _point)
	{
		abilityComboWinParamUpDef += _point;
	}

	/*==============================================================================*/
	/*  skill effects on the unit                                                   */
	/*==============================================================================*/
	/// <summary>
	/// The unit's attack goes up by the percent (_turn: until the turn ends, else for the battle).
	/// </summary>
	public void setActionSkillAttackUp(int _point, bool _turn)
	{
		if (_turn)
		{
			actionParamUpAtk = Mathf.Max(actionParamUpAtk, _point);
		}
		else
		{
			actionParamUpBaseAtk += _point;
		}
	}

	public int getActionSkillAttackUp()
	{
		return actionParamUpAtk + actionParamUpBaseAtk + actionParamUpAtkSkillSealed + actionParamUpChangeMonster + m_pvpReversalAttackUp + abilityComboWinParamUpAtk;
	}

	public void clearActionSkillAttackUp()
	{
		actionParamUpAtk = 0;
	}

	public int getActionSKillAttackDown()
	{
		return actionParamDownAtk + actionParamAtkWeakening;
	}

	public void setActionSkillAttackWeakening(int _point)
	{
		actionParamAtkWeakening = Mathf.Max(actionParamAtkWeakening, _point);
	}

	public bool checkActionSKillAttackWeakening()
	{
		return actionParamAtkWeakening > 0;
	}

	public void refreshAtkParamUp()
	{
		actionParamDownAtk = 0;
		actionParamAtkWeakening = 0;
	}

	public void refreshAtkParamUpAll()
	{
		refreshAtkParamUp();
		actionParamUpAtk = 0;
		actionParamUpBaseAtk = 0;
		actionParamUpAtkSkillSealed = 0;
	}

	public void setPvpReversalAttackUp(int _point)
	{
		m_pvpReversalAttackUp = _point;
	}

	/// <summary>
	/// The unit takes less damage by the percent (_turn: until the turn ends, else until it is
	/// hit once).
	/// </summary>
	public void setActionSkillDefenseUp(int _point, bool _turn = false)
	{
		if (_turn)
		{
			actionSkillParamDefUpTurn.point = Mathf.Max(actionSkillParamDefUpTurn.point, _point);
			actionSkillParamDefUpTurn.turn = Mathf.Max(actionSkillParamDefUpTurn.turn, 1);
		}
		else
		{
			actionParamUpDef = Mathf.Max(actionParamUpDef, _point);
		}
	}

	/// <summary>
	/// The defence up that a hit uses up (_all: also the all-attack defence).
	/// </summary>
	public int getActionSkillDefenseUp(bool _all)
	{
		return actionParamUpDef + actionParamUpBaseDef + abilityComboWinParamUpDef + (_all ? actionParamUpDefAttackAll : 0);
	}

	public void clearActionSkillDefenseUp(bool _all)
	{
		actionParamUpDef = 0;
		if (_all)
		{
			actionParamUpDefAttackAll = 0;
		}
	}

	public int getActionSkillTurnDefenseUp()
	{
		return actionSkillParamDefUpTurn.turn > 0 ? actionSkillParamDefUpTurn.point : 0;
	}

	/// <summary>
	/// The unit takes more damage from the attribute for some turns.
	/// </summary>
	public void setDamageUp(int _attribute, int _turn, int _point)
	{
		m_damageUpList.Add(new TURN_VALUE(_point, _turn));
	}

	/// <summary>
	/// The multiplier of the damage the unit takes (1.0 without damage ups).
	/// </summary>
	public float getDamageUp(bool _active)
	{
		if (!_active)
		{
			return 1.0f;
		}
		int total = 0;
		foreach (TURN_VALUE up in m_damageUpList)
		{
			total += up.value;
		}
		return 1.0f + total / 100.0f;
	}

	public void setDestructPowerUp(int _turn, int _point)
	{
		destructPowerUp.turn = _turn;
		destructPowerUp.point = _point;
	}

	public void setActionSkillFixingBarrier(int _fixingPoint, int _defPoint)
	{
		actionSKillFixingBarrier.fixingPoint = _fixingPoint;
		actionSKillFixingBarrier.defPoint = _defPoint;
	}

	/// <summary>
	/// A hit of the damage wears the fixed barrier down.
	/// </summary>
	public void subTractionActionSkillFixingBarrier(int _damage)
	{
		actionSKillFixingBarrier.fixingPoint = Mathf.Max(actionSKillFixingBarrier.fixingPoint - _damage, 0);
		if (actionSKillFixingBarrier.fixingPoint <= 0)
		{
			actionSKillFixingBarrier.defPoint = 0;
		}
	}

	public void setActionSkillChangeTribeTurn(int _tribe, int _turn)
	{
		actionSKillChangeTribeTurn.tribe = _tribe;
		actionSKillChangeTribeTurn.num = _turn;
	}

	public void setActionSkillChangeTribeCount(int _tribe, int _count)
	{
		actionSKillChangeTribeCount.tribe = _tribe;
		actionSKillChangeTribeCount.num = _count;
	}

	public void setActionSkillChangeMonster(int _point)
	{
		actionParamUpChangeMonster = _point;
	}

	public void setSkillSealedTurn(int _turn)
	{
		actionSkillSealedTurn = Mathf.Max(actionSkillSealedTurn, _turn);
	}

	public bool checkSkillSealed()
	{
		return actionSkillSealedTurn > 0;
	}

	/// <summary>
	/// The unit's skills are silenced while it is sealed, unless an ability guards it.
	/// </summary>
	public bool checkActionSkillSilent()
	{
		return actionSkillSilenceState && !abilitySilentGuard;
	}

	public void setActionSkillPatience()
	{
		actionSkillPatienceNum = Mathf.Max(getAbilityPatience(), 1);
	}

	public bool checkActionSkillPatience()
	{
		return actionSkillPatienceNum > 0;
	}

	public void setActionSkillSinEngraved()
	{
		actionSKillSinEngraved = true;
	}

	public bool checkActionSkillSinEngraved()
	{
		return actionSKillSinEngraved;
	}

	public void clearActionSkillSinEngraved()
	{
		actionSKillSinEngraved = false;
	}

	public void clearActionSkillParry()
	{
		actionParamParry = 0;
		parryFlag = false;
	}

	public void clearActionSkillContinueAttackNumUp()
	{
		actionParamContinueAttackNumUp = 0;
	}

	public void clearActionSkillTurnEndMagic()
	{
		actionSkillTurnEndMagic.skillIndex = -1;
		actionSkillTurnEndMagic.point = 0;
	}

	/// <summary>
	/// A party's support skills raise the skills of a group.
	/// </summary>
	public int getAttackSkillGroupUp(int _groupId)
	{
		if (actionSkillAttackSkillGroupUp.flag && actionSkillAttackSkillGroupUp.groupId == _groupId)
		{
			return actionSkillAttackSkillGroupUp.point;
		}
		return 0;
	}

	/// <summary>
	/// Whether the unit got a support up this turn.
	/// </summary>
	public bool checkSupportUp()
	{
		return actionParamUpAtk > 0 || actionParamUpDef > 0 || actionSkillAttackSkillGroupUp.flag;
	}

	public void setQuickSkill()
	{
		m_quickSkill = true;
	}

	public bool checkQuickSkill()
	{
		bool quick = m_quickSkill;
		m_quickSkill = false;
		return quick;
	}

	/// <summary>
	/// The unit's skills take the enchanted attribute as good against its weak one.
	/// </summary>
	public void setAttributeEnchant(int _attribute, int _turn)
	{
		m_attributeEnchant[_attribute] = _turn;
	}

	/// <summary>
	/// GOOD when the attack's attribute is enchanted, NORMAL when another is, NONE otherwise.
	/// </summary>
	public GameBattle2Constant._ATK_EVALUATION checkAttributeEnchant(monsterMasterData.MONSTER_ATTRIBUTE _attack, monsterMasterData.MONSTER_ATTRIBUTE _target)
	{
		if (m_attributeEnchant.Count == 0)
		{
			return GameBattle2Constant._ATK_EVALUATION._ATK_EVALUATION_NONE;
		}
		int turn;
		if (m_attributeEnchant.TryGetValue((int)_attack, out turn) && turn > 0)
		{
			return GameBattle2Constant._ATK_EVALUATION._ATK_EVALUATION_GOOD;
		}
		return GameBattle2Constant._ATK_EVALUATION._ATK_EVALUATION_NORMAL;
	}

	public void setAttributeProtection(int _attribute)
	{
		if (!m_attributeProtection.Contains(_attribute))
		{
			m_attributeProtection.Add(_attribute);
		}
	}

	public bool checkAttributeProtection(int _attribute)
	{
		return m_attributeProtection.Contains(_attribute);
	}

	public void setTribeProtection(int _tribe)
	{
		if (!m_tribeProtection.Contains(_tribe))
		{
			m_tribeProtection.Add(_tribe);
		}
	}

	public bool checkTribeProtection(int _tribe)
	{
		return m_tribeProtection.Contains(_tribe);
	}

	public bool checkPoisonState()
	{
		return poisonState.Count > 0;
	}

	/*==============================================================================*/
	/*  dance                                                                       */
	/*==============================================================================*/
	public bool checkSkillDance()
	{
		return actionSkillDanceData.danceFlag;
	}

	/// <summary>
	/// The piece call of the dance for the colour (only a piece-call dance calls).
	/// </summary>
	public int getActionSKillDanceCallLot(int _attribute)
	{
		if (!checkSkillDance() || actionSkillDanceData.danceType != (int)_DANCE_TYPE.PIECE_CALL)
		{
			return 0;
		}
		return actionSkillDanceData.danceAttribute == _attribute ? actionSkillDanceData.dancePoint : 0;
	}

	public int getSkillDanceTargetRand()
	{
		return checkSkillDance() ? actionSkillDanceData.danceTargetRand : 0;
	}

	public int getSkillPieceGuard()
	{
		return pieceGuard.turn > 0 ? pieceGuard.point : 0;
	}

	/// <summary>
	/// The dance effect shows while the unit dances.
	/// </summary>
	public void updateSkillDanceEffect()
	{
		if (danceEffectObject != null)
		{
			danceEffectObject.SetActive(checkSkillDance());
		}
	}

	/*==============================================================================*/
	/*  effect objects                                                              */
	/*==============================================================================*/
	/// <summary>
	/// The icons over the unit show its running attack and defence ups.
	/// </summary>
	public void updateActionSKillParamUpIcon()
	{
		updateActiveParamUpEffect(true);
	}

	public void updateActiveParamUpEffect(bool _active)
	{
		bool atk = _active && getActionSkillAttackUp() > 0;
		bool def = _active && (getActionSkillDefenseUp(true) > 0 || getActionSkillTurnDefenseUp() > 0);
		if (atkDefUpEffectObject != null)
		{
			atkDefUpEffectObject.SetActive(atk && def);
		}
		if (atkUpEffectObject != null)
		{
			atkUpEffectObject.SetActive(atk && !def);
		}
		if (defUpEffectObject != null)
		{
			defUpEffectObject.SetActive(def && !atk);
		}
	}

	public void setArousalEffect()
	{
		if (arousalEffectObject != null)
		{
			arousalEffectObject.SetActive(arousalAbilityLearn && !arousalAbilitySealed);
		}
	}

	/// <summary>
	/// The stage gimmick's power up shows on the unit at its place.
	/// </summary>
	public void setStageGimmickPowerUpEffect(float _x, float _y)
	{
		effectPosition = new Vector3(_x, _y, 0f);
		if (m_stageGimmickPowerUpEffect == null)
		{
			GameObject prefab = Resources.Load("Quest/effect/StageGimmickPowerUp") as GameObject;
			m_stageGimmickPowerUpEffect = prefab != null ? (GameObject)Object.Instantiate(prefab) : new GameObject("StageGimmickPowerUp");
		}
		Vector3 pos = m_stageGimmickPowerUpEffect.transform.position;
		pos.x = _x;
		pos.y = _y;
		m_stageGimmickPowerUpEffect.transform.position = pos;
		m_stageGimmickPowerUpEffect.SetActive(true);
	}

	public void clearStageGimmickPowerUpEffect()
	{
		if (m_stageGimmickPowerUpEffect != null)
		{
			Object.Destroy(m_stageGimmickPowerUpEffect);
			m_stageGimmickPowerUpEffect = null;
		}
	}
}
