using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One unit (monster) of a battle player's party: the monster it is (from the deck and the
/// monster master), its HP and attack, its state in the battle (damage, death, bind, poison,
/// charge), its skills (skillData) and weapon, and the objects that show it.
/// </summary>
public class gb2PlayerUnit
{
	public enum _UNIT_STATE
	{
		_UNIT_STATE_NORMAL = 0,
		_UNIT_STATE_AROUSAL_NOTICE,		// 覚醒アビリティ習得の告知待ち
	};

	public enum _UNIT_DAMAGE_STATE
	{
		_UNIT_DAMAGE_STATE_NONE = 0,	// 生きている
		_UNIT_DAMAGE_STATE_ENDURE,		// 踏みとどまった
		_UNIT_DAMAGE_STATE_DEAD,		// 死んだ
	};

	public enum _ATTACK_ANIME_TYPE
	{
		_ATTACK_ANIME_TYPE_CARD = 0,
		_ATTACK_ANIME_TYPE_ANIMATION,
		_ATTACK_ANIME_TYPE_LOAD_EFFECT,
		_ATTACK_ANIME_TYPE_SLASH,
	};

	/// <summary>
	/// The damage number shown over the unit.
	/// </summary>
	public class ATTACK_LABEL
	{
		public GameObject UnitAttackLabel;

		public void setDamageLabel(int _damage, float _x, float _y)
		{
			if (UnitAttackLabel == null)
			{
				return;
			}
			UILabel label = UnitAttackLabel.GetComponentInChildren<UILabel>();
			if (label != null)
			{
				label.text = string.Format("{0:n0}", _damage);
				label.alpha = 1f;
			}
			Vector3 pos = UnitAttackLabel.transform.position;
			pos.x = _x;
			pos.y = _y;
			UnitAttackLabel.transform.position = pos;
			UnitAttackLabel.SetActive(true);
		}
	}

	private const float HP_GAUGE_SPEED = 0.05f;		// HPゲージの1フレームの変化量

	// モンスター
	public int ownerUserID;
	public int userMonsterID;
	public int monsterID;
	public int textureMonsterId;
	public int changeMonsterId;
	public int monsterCategoryID;
	public int monsterBaseCategoryID;
	public int monsterLv;
	public int monsterMaxLv;
	public int soul;
	public int brother;
	public int rarity;
	public int monsterExp;
	public monsterMasterData.MONSTER_ATTRIBUTE attribute;
	public monsterMasterData.MONSTER_ATTRIBUTE subAttribute;
	public monsterMasterData.MONSTER_TRIBE tribe;
	public monsterMasterData.MONSTER_TRIBE changeTribe = monsterMasterData.MONSTER_TRIBE.TRIBE_NONE;
	public monsterMasterData.MONSTER_TRIBE changeAbilityTribe = monsterMasterData.MONSTER_TRIBE.TRIBE_NONE;
	private monsterMasterData.MONSTER_TRIBE m_skillChangeTribe = monsterMasterData.MONSTER_TRIBE.TRIBE_NONE;
	public monsterMasterData.MONSTER_GENDER gender;
	public List<int> unitAbilitys = new List<int>();
	public int monsterLvInfo;

	// 能力値
	public int baseHp;
	public int baseAttack;
	public int serverParameterUp;
	public int attributeAttack;
	public int unitHp;
	public int unitMaxHp;
	public int limitLowerHp;
	public int totalAttack;
	public int totalSubAttack;
	public float totalAttackPiece;
	public float totalSubAttackPiece;
	public float weatherCoefficient = 1.0f;
	private int m_attackUpPercent;

	// 状態
	public _UNIT_STATE state = _UNIT_STATE._UNIT_STATE_NORMAL;
	public bool playerFlag = true;
	public int touchId;
	public bool justDead;
	public int deadTurnCount;
	public int bindTurn;
	public bool turnDamageHit;
	public int hitDamageVal;
	public int reverseDamageVal;
	public int unitTotalDamage;
	public int unitAttackDamage;
	public int actionSkillUseNum;
	public int actionSkillEventNum;
	public int scoreMaxDamageValue;
	public int scoreMaxDamageSkillId;
	public bool extraDebuffSuccess;
	public bool tutorialSkillEffectFlag;
	public bool unitEffectOffFlag;
	public bool unitAttackUpFlag;

	// 攻撃
	public int attackNum;
	public int attackPzl;
	public int subAttackPzl;
	public int anotherAttackPzl;
	public int attackCheckCount;
	public bool attackFlag;
	public bool attackTarget;
	public bool attackAll;
	public bool attackReady;
	public bool actionAllAttackFlag;
	public List<int> attackTargetEnemy = new List<int>();
	public monsterMasterData.MONSTER_ATTRIBUTE attackDamageAttribute = monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_NONE;
	public monsterMasterData.MONSTER_ATTRIBUTE attackDamageSubAttribute = monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_NONE;
	public GameBattle2Constant._ATK_EVALUATION attackAttributeEvalution = GameBattle2Constant._ATK_EVALUATION._ATK_EVALUATION_NORMAL;
	public GameBattle2Constant._ATK_EVALUATION attackSubAttributeEvalution = GameBattle2Constant._ATK_EVALUATION._ATK_EVALUATION_NORMAL;
	public List<int> killerAbilityIdList = new List<int>();

	// スキル
	public gb2PlayerUnitSkillData skillData;
	public battlePlayerUnitWeaponData equipWeaponData;
	public bool actionSkillTriggeringPossible;
	public List<int> actionSkillPieceIndexList = new List<int>();
	public List<int> actionSkillPieceBackUpIndexList = new List<int>();
	public int actionSkillTargetX = -1;
	public int actionSkillTargetY = -1;
	private int m_actionSkillMetamorphoseBaseMonsterId;

	// オブジェクト
	public GameObject obj;
	public GameObject unitBaseObj;
	public GameObject unitIconsObj;
	public GameObject unitThumTex;
	public GameObject unitFullObj;
	public GameObject unitFullThumTex;
	public GameObject skillIconObj;
	public GameObject skillIconBgObj;
	public GameObject attackTargetObj;
	public Texture thumUnitTexture;
	public Texture thumUnitFrameTexture;
	public ATTACK_LABEL attackLabel = new ATTACK_LABEL();
	public Vector3 dPosition = Vector3.zero;
	private GameObject m_hpGaugeBarObj;
	private UILabel m_chargeCountLabel;
	private float m_hpGaugeScale = 1.0f;
	private int m_depth;

	// エフェクト
	public GameObject unitChargeEffect;
	public GameObject unitAttackChargeEffect;
	public GameObject unitSkillEffect;
	public GameObject unitSkillEffectLarge;
	public GameObject unitSkillEffectLarge2;
	public GameObject unitSkillForeseeEffect;
	public GameObject unitAttackUpEffect;
	public GameObject bindEffectObject;
	public GameObject poisonEffectObject;
	public List<GameObject> unitAtkSkillEffectList = new List<GameObject>();

	/// <summary>
	/// A unit of a deck monster: its values from the deck, its kind from the monster master, its
	/// skills, abilities and weapon.
	/// </summary>
	public gb2PlayerUnit(BattlePlayerMonsterList _data)
	{
		ownerUserID = _data.OwnerUserId;
		userMonsterID = _data.UserMonsterId;
		monsterID = _data.MonsterId;
		textureMonsterId = _data.MonsterId;
		monsterLv = _data.Level;
		soul = _data.Soul;
		brother = _data.Brother;
		baseHp = _data.Hp;
		baseAttack = _data.Attack;
		serverParameterUp = _data.ParameterUp;
		attribute = (monsterMasterData.MONSTER_ATTRIBUTE)_data.Attribute;
		subAttribute = (monsterMasterData.MONSTER_ATTRIBUTE)_data.SubAttribute;
		tribe = (monsterMasterData.MONSTER_TRIBE)_data.Tribe;
		gender = (monsterMasterData.MONSTER_GENDER)_data.Gender;
		rarity = _data.Rarity;
		setMasterData(monsterID);

		unitAbilitys.AddRange(_data.AbilitySkillId);
		skillData = new gb2PlayerUnitSkillData(_data.BattleSkillIdList, _data.AbilitySkillId, _data.ArousalSkillId);

		equipWeaponData = new battlePlayerUnitWeaponData();
		if (_data.WeaponData != null && _data.WeaponData.IsValid)
		{
			equipWeaponData.setEquip(_data.WeaponData);
		}

		unitMaxHp = getHp();
		unitHp = unitMaxHp;
		totalAttack = getAttackPower();
		monsterLvInfo = monsterLv;
	}

	private void setMasterData(int _monsterId)
	{
		monsterMasterData master = masterDataManager.Instance.getMonsterMasterData(_monsterId);
		if (master == null)
		{
			return;
		}
		monsterCategoryID = master.MonsterCategoryId;
		monsterMaxLv = master.MaxLevel;
		monsterMasterData baseMaster = masterDataManager.Instance.getEvolutionMonsterMasterData(master.MonsterCategoryId, 1);
		monsterBaseCategoryID = baseMaster != null ? baseMaster.MonsterCategoryId : master.MonsterCategoryId;
	}

	/*==============================================================================*/
	/*  values                                                                      */
	/*==============================================================================*/
	/// <summary>
	/// The max HP: the deck HP raised by the server's parameter up and the HP ups of abilities and
	/// artifacts (percent).
	/// </summary>
	public int getHp()
	{
		int up = serverParameterUp + skillData.abilityHpUp + skillData.abilityHpUpAll + skillData.artifactHpUp;
		return Mathf.Max(baseHp + baseHp * up / 100, 1);
	}

	/// <summary>
	/// The attack: the deck attack raised by the attack ups of abilities and artifacts (percent),
	/// and by the weather's rate for its attribute (0: the weather leaves it as it is).
	/// </summary>
	public int getAttackPower()
	{
		int up = serverParameterUp + skillData.abilityAtkUp + skillData.abilityAtkUpAll + skillData.artifactAtkUp + skillData.abilityBerserkAttackUp + skillData.abilityAtkUpRevenger + skillData.abilityTurnAtkUp + m_attackUpPercent;
		int attack = baseAttack + baseAttack * up / 100 + attributeAttack;
		return Mathf.Max(weatherCoefficient > 0.0f ? (int)(attack * weatherCoefficient) : attack, 0);
	}

	public void clearAttackUpPercent()
	{
		m_attackUpPercent = 0;
	}

	/// <summary>
	/// The attribute the unit attacks with: the one a skill set, else its own.
	/// </summary>
	public monsterMasterData.MONSTER_ATTRIBUTE getAttackAttribute()
	{
		return attackDamageAttribute != monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_NONE ? attackDamageAttribute : attribute;
	}

	public monsterMasterData.MONSTER_ATTRIBUTE getAttackSubAttribute()
	{
		return attackDamageSubAttribute != monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_NONE ? attackDamageSubAttribute : subAttribute;
	}

	/// <summary>
	/// The unit's tribe: a skill's change first, then a transform's, then its own.
	/// </summary>
	public monsterMasterData.MONSTER_TRIBE getMonsterTribe()
	{
		if (m_skillChangeTribe != monsterMasterData.MONSTER_TRIBE.TRIBE_NONE)
		{
			return m_skillChangeTribe;
		}
		if (changeTribe != monsterMasterData.MONSTER_TRIBE.TRIBE_NONE)
		{
			return changeTribe;
		}
		return tribe;
	}

	/// <summary>
	/// The tribe abilities see: an ability's change, else the unit's tribe.
	/// </summary>
	public monsterMasterData.MONSTER_TRIBE getAbilityMonsterTribe()
	{
		return changeAbilityTribe != monsterMasterData.MONSTER_TRIBE.TRIBE_NONE ? changeAbilityTribe : getMonsterTribe();
	}

	public void setSkillChangeTribe(int _tribe)
	{
		m_skillChangeTribe = (monsterMasterData.MONSTER_TRIBE)_tribe;
	}

	public void setAbilityChangeTribe(int _tribe)
	{
		changeAbilityTribe = (monsterMasterData.MONSTER_TRIBE)_tribe;
	}

	/// <summary>
	/// The unit is shown as another monster (0: as itself again).
	/// </summary>
	public void changeMonster(int _monsterId)
	{
		changeMonsterId = _monsterId;
		textureMonsterId = _monsterId > 0 ? _monsterId : monsterID;
		setThumTexture();
	}

	/// <summary>
	/// The unit transforms into another monster with its skills (restored: from a save).
	/// </summary>
	public void setActionSkillMetamorphose(int _monsterId, List<int> _skillIdList, bool _restore)
	{
		if (m_actionSkillMetamorphoseBaseMonsterId == 0)
		{
			m_actionSkillMetamorphoseBaseMonsterId = monsterID;
		}
		skillData.actionSkillMetamorphoseMonsterId = _monsterId;
		for (int i = 0; i < _skillIdList.Count; i++)
		{
			skillData.setChangeActionSkill(_skillIdList[i], i);
		}
		monsterMasterData master = masterDataManager.Instance.getMonsterMasterData(_monsterId);
		if (master != null)
		{
			attribute = (monsterMasterData.MONSTER_ATTRIBUTE)master.Attribute;
			subAttribute = (monsterMasterData.MONSTER_ATTRIBUTE)master.AttributeSub;
			changeTribe = (monsterMasterData.MONSTER_TRIBE)master.Tribe;
		}
		changeMonster(_monsterId);
		if (!_restore)
		{
			setMonsterScale(1.0f, 0.0f, 3);
		}
	}

	/// <summary>
	/// The PvP (arena) values: the skills' arena values are used from now.
	/// </summary>
	public void changeArenaData()
	{
		if (equipWeaponData != null)
		{
			equipWeaponData.changeArenaData();
		}
	}

	/*==============================================================================*/
	/*  HP                                                                          */
	/*==============================================================================*/
	public bool checkDead()
	{
		return unitHp <= 0;
	}

	public bool checkHpMax()
	{
		return unitHp >= unitMaxHp;
	}

	/// <summary>
	/// The unit takes the damage: dead at 0 HP (unless it endures, then left at 1), never under
	/// its lower limit.
	/// </summary>
	public _UNIT_DAMAGE_STATE hpDamage(int _damage, bool _endure)
	{
		if (checkDead())
		{
			return _UNIT_DAMAGE_STATE._UNIT_DAMAGE_STATE_DEAD;
		}
		turnDamageHit = true;
		hitDamageVal = _damage;
		unitTotalDamage += _damage;
		unitHp -= _damage;
		if (limitLowerHp > 0 && unitHp < limitLowerHp)
		{
			unitHp = limitLowerHp;
		}
		if (unitHp <= 0)
		{
			if (_endure)
			{
				unitHp = 1;
				return _UNIT_DAMAGE_STATE._UNIT_DAMAGE_STATE_ENDURE;
			}
			unitHp = 0;
			justDead = true;
			deadTurnCount = 0;
			setDeadDisplay();
			return _UNIT_DAMAGE_STATE._UNIT_DAMAGE_STATE_DEAD;
		}
		return _UNIT_DAMAGE_STATE._UNIT_DAMAGE_STATE_NONE;
	}

	public void refreshHpLimitLower()
	{
		limitLowerHp = 0;
	}

	/// <summary>
	/// The unit comes back with the HP (at most its max).
	/// </summary>
	public void revive(int _hp)
	{
		unitHp = Mathf.Clamp(_hp, 1, unitMaxHp);
		justDead = false;
		deadTurnCount = 0;
		bindTurn = 0;
		if (unitThumTex != null)
		{
			UITexture tex = unitThumTex.GetComponent<UITexture>();
			if (tex != null)
			{
				tex.color = Color.white;
			}
		}
		updateHpGaugeScale();
	}

	/// <summary>
	/// A unit restored dead from a save is shown dead.
	/// </summary>
	public void saveDead()
	{
		unitHp = 0;
		setDeadDisplay();
	}

	private void setDeadDisplay()
	{
		if (unitThumTex != null)
		{
			UITexture tex = unitThumTex.GetComponent<UITexture>();
			if (tex != null)
			{
				tex.color = new Color(0.3f, 0.3f, 0.3f, 1.0f);
			}
		}
		attackChargeEnd();
		updateHpGaugeScale();
	}

	/// <summary>
	/// The HP gauge follows the HP (it moves there over a few frames in manager()).
	/// </summary>
	public void updateHpGaugeScale()
	{
		m_hpGaugeScale = unitMaxHp > 0 ? Mathf.Clamp01((float)unitHp / (float)unitMaxHp) : 0f;
	}

	/// <summary>
	/// Whether the unit can do nothing this turn (dead or bound).
	/// </summary>
	public bool checkActionImpossible()
	{
		return checkDead() || bindTurn > 0;
	}

	public bool checkStateAbnormal()
	{
		return bindTurn > 0 || skillData.checkPoisonState();
	}

	public void setBind(int _turn)
	{
		bindTurn = Mathf.Max(bindTurn, _turn);
		updateActiveStateEffect(true);
	}

	/// <summary>
	/// The turn ends for the unit: its bind and the skill effects that last turns count down.
	/// </summary>
	public void turnEnd()
	{
		turnDamageHit = false;
		hitDamageVal = 0;
		reverseDamageVal = 0;
		if (checkDead())
		{
			deadTurnCount++;
			return;
		}
		if (bindTurn > 0)
		{
			bindTurn--;
		}
		if (skillData.actionSkillSealedTurn > 0)
		{
			skillData.actionSkillSealedTurn--;
		}
		if (skillData.destructPowerUp.turn > 0)
		{
			skillData.destructPowerUp.turn--;
		}
		if (skillData.actionSkillParamDefUpTurn.turn > 0)
		{
			skillData.actionSkillParamDefUpTurn.turn--;
		}
		if (skillData.pieceGuard.turn > 0)
		{
			skillData.pieceGuard.turn--;
		}
		if (skillData.actionSkillDamageTargetTurn > 0)
		{
			skillData.actionSkillDamageTargetTurn--;
		}
		if (skillData.actionSKillChangeTribeTurn.num > 0 && --skillData.actionSKillChangeTribeTurn.num == 0)
		{
			setSkillChangeTribe(0);
		}
		updateActiveStateEffect(true);
		updateActivePoisonEffect(true);
	}

	/// <summary>
	/// The unit is set as the save had it (its effects shown as they are).
	/// </summary>
	public void setLoadState()
	{
		updateHpGaugeScale();
		updateActiveStateEffect(true);
		updateActivePoisonEffect(true);
		skillData.updateActiveParamUpEffect(true);
		if (checkDead())
		{
			setDeadDisplay();
		}
	}

	/*==============================================================================*/
	/*  objects                                                                     */
	/*==============================================================================*/
	/// <summary>
	/// The unit's place on the screen (_obj) with its icons (thumbnail, HP gauge, charge count,
	/// damage label) under it; the player's units can be held for their info.
	/// </summary>
	public void setPlayerUnit(GameObject _obj, GameObject _icons)
	{
		obj = _obj;
		unitBaseObj = _obj;
		unitIconsObj = _icons;
		if (_icons != null && _obj != null)
		{
			_icons.transform.parent = _obj.transform;
			_icons.transform.localPosition = Vector3.zero;
			_icons.transform.localScale = Vector3.one;
		}
		findIcons(_icons);
		setThumTexture();
		dPosition = getWorldPos();
		objectLongTapEvent longTap = _obj != null ? _obj.GetComponent<objectLongTapEvent>() : null;
		if (longTap != null)
		{
			longTap.longTapSendParam = touchId.ToString();
		}
		updateHpGaugeScale();
	}

	/// <summary>
	/// A unit of the PvP opponent: _index-th, at (_x, _y); _playerFlag false puts it on the
	/// opponent's side.
	/// </summary>
	public void setEnemyPlayerUnit(int _index, float _x, float _y, GameObject _obj, GameObject _icons, bool _enemyFlag)
	{
		playerFlag = !_enemyFlag;
		touchId = _index;
		setPlayerUnit(_obj, _icons);
		if (obj != null)
		{
			Vector3 pos = obj.transform.localPosition;
			pos.x = _x;
			pos.y = _y;
			obj.transform.localPosition = pos;
		}
		dPosition = getWorldPos();
	}

	private void findIcons(GameObject _root)
	{
		if (_root == null)
		{
			return;
		}
		unitThumTex = findChild(_root, "thumTex");
		unitFullObj = findChild(_root, "fullObj");
		unitFullThumTex = findChild(_root, "fullObj/fullThumTex");
		skillIconObj = findChild(_root, "skillIcon");
		skillIconBgObj = findChild(_root, "skillIconBg");
		attackTargetObj = findChild(_root, "attackTarget");
		m_hpGaugeBarObj = findChild(_root, "hpGauge/gaugeBar");
		GameObject count = findChild(_root, "chargeCount");
		m_chargeCountLabel = count != null ? count.GetComponent<UILabel>() : null;
		attackLabel.UnitAttackLabel = findChild(_root, "attackLabel");
		if (attackLabel.UnitAttackLabel != null)
		{
			attackLabel.UnitAttackLabel.SetActive(false);
		}
	}

	private static GameObject findChild(GameObject _root, string _path)
	{
		Transform t = _root.transform.FindChild(_path);
		return t != null ? t.gameObject : null;
	}

	private void setThumTexture()
	{
		if (unitThumTex != null)
		{
			MonsterManager.SetMonsterIconTexture(textureMonsterId, unitThumTex.GetComponent<UITexture>());
		}
		if (unitFullThumTex != null)
		{
			MonsterManager.SetMonsterTexture(textureMonsterId, unitFullThumTex.GetComponent<UITexture>());
		}
		setThumFrame();
	}

	/// <summary>
	/// The frame of the unit's icon (its rarity, the arousal frame once its arousal ability is
	/// learned).
	/// </summary>
	public void setThumFrame()
	{
		if (unitThumTex == null)
		{
			return;
		}
		GameObject frame = findChild(unitThumTex, "frame");
		UISprite sprite = frame != null ? frame.GetComponent<UISprite>() : null;
		if (sprite != null)
		{
			sprite.spriteName = skillData.arousalAbilityLearn ? "icon_frame_arousal" : string.Format("icon_frame_{0:D2}", rarity);
		}
	}

	public Vector3 getWorldPos()
	{
		return obj != null ? obj.transform.position : Vector3.zero;
	}

	public Vector3 getLocalPos()
	{
		return obj != null ? obj.transform.localPosition : Vector3.zero;
	}

	public Vector3 getWorldPosThumTex()
	{
		return unitThumTex != null ? unitThumTex.transform.position : getWorldPos();
	}

	public void addDepth(int _add)
	{
		m_depth += _add;
		applyDepth();
	}

	public void clearDepth()
	{
		m_depth = 0;
		applyDepth();
	}

	public void addMonsterDepth(int _add)
	{
		addDepth(_add);
	}

	public void clearMonasterDepth()
	{
		clearDepth();
	}

	private void applyDepth()
	{
		if (unitIconsObj == null)
		{
			return;
		}
		foreach (UIWidget widget in unitIconsObj.GetComponentsInChildren<UIWidget>(true))
		{
			widget.depth = 20 + m_depth;
		}
	}

	/// <summary>
	/// The unit's picture grows to the scale over the time (after the delay frames).
	/// </summary>
	public void setMonsterScale(float _scale, float _time, int _delayFrame)
	{
		if (unitFullObj == null)
		{
			return;
		}
		if (_time <= 0f)
		{
			unitFullObj.transform.localScale = new Vector3(_scale, _scale, 1.0f);
			return;
		}
		iTween.ScaleTo(unitFullObj, iTween.Hash("scale", new Vector3(_scale, _scale, 1.0f), "time", _time, "delay", _delayFrame / 30.0f));
	}

	/// <summary>
	/// The unit stops walking (the floor move is over).
	/// </summary>
	public void clearMove()
	{
		if (obj != null)
		{
			iTween.Stop(obj);
		}
	}

	/// <summary>
	/// One frame: the HP gauge moves to the HP.
	/// </summary>
	public void manager()
	{
		if (m_hpGaugeBarObj == null)
		{
			return;
		}
		Vector3 scale = m_hpGaugeBarObj.transform.localScale;
		scale.x = Mathf.MoveTowards(scale.x, m_hpGaugeScale, HP_GAUGE_SPEED);
		m_hpGaugeBarObj.transform.localScale = scale;
	}

	/// <summary>
	/// Whether the monster's EX ability is among the unit's abilities.
	/// </summary>
	public bool checkLearnExAbility()
	{
		monsterMasterData master = masterDataManager.Instance.getMonsterMasterData(monsterID);
		return master != null && master.ExAbilityId > 0 && skillData.checkAbilityId(master.ExAbilityId);
	}

	public bool checkArousal()
	{
		return skillData.arousalAbilityLearn && !skillData.arousalAbilitySealed;
	}

	/*==============================================================================*/
	/*  attack                                                                      */
	/*==============================================================================*/
	public void setActionSkillAllAttackInfo()
	{
		actionAllAttackFlag = true;
		attackAll = true;
	}

	public void clearActionSkillAllAttackInfo()
	{
		actionAllAttackFlag = false;
		attackAll = false;
		attackTargetEnemy.Clear();
	}

	/// <summary>
	/// The unit is ready to attack: its charge effect plays (large: the large one).
	/// </summary>
	public void attackChargeStart(bool _large)
	{
		attackReady = true;
		setActive(_large ? unitAttackChargeEffect : unitChargeEffect, true);
	}

	public void attackChargeEnd()
	{
		attackReady = false;
		setActive(unitChargeEffect, false);
		setActive(unitAttackChargeEffect, false);
	}

	/// <summary>
	/// The unit attacks with its weapon's skill: its weapon's charge is spent.
	/// </summary>
	public void setWeaponAttack()
	{
		attackFlag = true;
		if (equipWeaponData != null)
		{
			equipWeaponData.m_weaponData.skillReady = false;
		}
	}

	public bool IsPlayingUnitAtkSkillEffect()
	{
		foreach (GameObject effect in unitAtkSkillEffectList)
		{
			if (effect == null || !effect.activeSelf)
			{
				continue;
			}
			ParticleSystem ps = effect.GetComponentInChildren<ParticleSystem>();
			if (ps != null && ps.IsAlive())
			{
				return true;
			}
			Animation anim = effect.GetComponent<Animation>();
			if (anim != null && anim.isPlaying)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The charge turns of the charging skill show on the unit.
	/// </summary>
	public void setChargeSkillCount()
	{
		updateChargeSkillCount();
	}

	public void updateChargeSkillCount()
	{
		if (m_chargeCountLabel == null)
		{
			return;
		}
		bool charging = skillData.actionSkillChargeData.chargeFlag;
		m_chargeCountLabel.gameObject.SetActive(charging);
		m_chargeCountLabel.text = skillData.actionSkillChargeData.chargeTurn.ToString();
	}

	/*==============================================================================*/
	/*  effects                                                                     */
	/*==============================================================================*/
	public void setUnitChargeEffect(GameObject _effect, Color _color, GameObject _root)
	{
		unitChargeEffect = attachColorEffect(_effect, _color, _root);
	}

	public void setUnitAttackChargeEffect(GameObject _effect, Color _color, GameObject _root)
	{
		unitAttackChargeEffect = attachColorEffect(_effect, _color, _root);
	}

	public void setUnitSkillEffect(GameObject _effect, Color _color, GameObject _root)
	{
		unitSkillEffect = attachColorEffect(_effect, _color, _root);
	}

	public void setUnitSkillLargeEffect(GameObject _effect, Color _color, GameObject _root)
	{
		unitSkillEffectLarge = attachColorEffect(_effect, _color, _root);
	}

	public void setUnitSkillLarge2Effect(GameObject _effect, Color _color, GameObject _root)
	{
		unitSkillEffectLarge2 = attachColorEffect(_effect, _color, _root);
	}

	public void setUnitSkillForeseeEffect(GameObject _effect, Color _color, GameObject _root)
	{
		unitSkillForeseeEffect = attachColorEffect(_effect, _color, _root);
	}

	public void createArousalEffect(GameObject _effect, Color _color, GameObject _root)
	{
		skillData.arousalEffectObject = attachColorEffect(_effect, _color, _root);
	}

	public void createUnitSkillAttackUpEffect(GameObject _effect, GameObject _root)
	{
		unitAttackUpEffect = attachEffect(_effect, _root);
	}

	public void createBindEffect(GameObject _effect, GameObject _root)
	{
		bindEffectObject = attachEffect(_effect, _root);
	}

	public void createPoisonEffect(GameObject _effect, GameObject _root)
	{
		poisonEffectObject = attachEffect(_effect, _root);
	}

	public void createAtkUpEffect(GameObject _effect, GameObject _root)
	{
		skillData.atkUpEffectObject = attachEffect(_effect, _root);
	}

	public void createDefUpEffect(GameObject _effect, GameObject _root)
	{
		skillData.defUpEffectObject = attachEffect(_effect, _root);
	}

	public void createAtkDefUpEffect(GameObject _effect, GameObject _root)
	{
		skillData.atkDefUpEffectObject = attachEffect(_effect, _root);
	}

	public void createHealEffect(GameObject _effect, GameObject _root)
	{
		skillData.healEffectObject = attachEffect(_effect, _root);
	}

	public void createDanceEffect(GameObject _effect, GameObject _root)
	{
		skillData.danceEffectObject = attachEffect(_effect, _root);
	}

	public void createVaccumEffect(GameObject _effect, GameObject _root)
	{
		skillData.vacuumEffectObject = attachEffect(_effect, _root);
	}

	private GameObject attachColorEffect(GameObject _effect, Color _color, GameObject _root)
	{
		GameObject effect = attachEffect(_effect, _root);
		if (effect != null)
		{
			foreach (ParticleSystem ps in effect.GetComponentsInChildren<ParticleSystem>(true))
			{
				ps.startColor = _color;
			}
		}
		return effect;
	}

	/// <summary>
	/// An effect of the unit: under the effect root, at the unit's icon, hidden until used.
	/// </summary>
	private GameObject attachEffect(GameObject _effect, GameObject _root)
	{
		if (_effect == null)
		{
			return null;
		}
		if (_root != null)
		{
			_effect.transform.parent = _root.transform;
		}
		_effect.transform.localScale = Vector3.one;
		Vector3 pos = getWorldPosThumTex();
		_effect.transform.position = new Vector3(pos.x, pos.y, _effect.transform.position.z);
		_effect.SetActive(false);
		return _effect;
	}

	/// <summary>
	/// The bind effect shows while the unit is bound.
	/// </summary>
	public void updateActiveStateEffect(bool _active)
	{
		setActive(bindEffectObject, _active && bindTurn > 0 && !checkDead());
	}

	/// <summary>
	/// The poison effect shows while the unit is poisoned.
	/// </summary>
	public void updateActivePoisonEffect(bool _active)
	{
		setActive(poisonEffectObject, _active && skillData.checkPoisonState() && !checkDead());
	}

	/// <summary>
	/// The unit's artifact cut-in plays on its picture.
	/// </summary>
	public void setArtifactCutInEffectAnim()
	{
		if (unitFullObj == null)
		{
			return;
		}
		Animation anim = unitFullObj.GetComponent<Animation>();
		if (anim != null)
		{
			anim.Play();
		}
	}

	private static void setActive(GameObject _obj, bool _active)
	{
		if (_obj != null)
		{
			_obj.SetActive(_active);
		}
	}
}
