using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One enemy of the battle's floor, made from its floor record (BattleEnemyList: HP, attack,
/// defence, attack turns, drops and AI) and its monster master record: its HP and the damage it
/// has taken, its attack turn, its AI (the patterns and skills of its floor record, chosen by lot
/// among the patterns whose conditions hold), the ups and downs on it, and the objects that show
/// it.
/// </summary>
public class gb2Enemy
{
	public enum _ENEMY_STATE
	{
		_ENEMY_STATE_NONE = 0,
		_ENEMY_STATE_APPEARANCE,
		_ENEMY_STATE_APPEARANCE_HP_ANIM,
		_ENEMY_STATE_APPEARANCE_DANGER,
		_ENEMY_STATE_APPEARANCE_DANGER_HP_ANIME,
		_ENEMY_STATE_NORMAL,
		_ENEMY_STATE_ESCAPE,
		_ENEMY_STATE_DEAD,
	};

	public enum _ENEMY_ANIME_TYPE
	{
		_ENEMY_ANIME_TYPE_NONE = 0,
		_ENEMY_ANIME_TYPE_APPEAR,
		_ENEMY_ANIME_TYPE_APPEAR_BOSS,
	};

	/// <summary>
	/// What an AI skill does with the board (its puzzle board form, one value a cell).
	/// </summary>
	public enum _ENEMY_CHANGE_BOARD_FROM
	{
		_ENEMY_CHANGE_BOARD_NONE = 0,
		_ENEMY_CHANGE_BOARD_ATTACK_BOARD,
		_ENEMY_CHANGE_BOARD_CHANGE_TO_RED,
		_ENEMY_CHANGE_BOARD_CHANGE_TO_BLUE,
		_ENEMY_CHANGE_BOARD_CHANGE_TO_GREEN,
		_ENEMY_CHANGE_BOARD_CHANGE_TO_YELLOW,
		_ENEMY_CHANGE_BOARD_CHANGE_TO_PURPLE,
	};

	/// <summary>
	/// An up or down on the enemy: its value, the turns it lasts, and the attribute and tribe it
	/// concerns (0: all).
	/// </summary>
	public struct ENEMY_PARAMUP
	{
		public int point;
		public int turn;
		public int attribute;
		public int tribe;
	}

	/// <summary>
	/// What the AI counts before it picks its action.
	/// </summary>
	public class AI_PATTERN_INFO
	{
		public int partyNum;
		public int enemyNum;
		public Dictionary<int, int> partyAttributeNum = new Dictionary<int, int>();
		public Dictionary<int, int> partyTribeNum = new Dictionary<int, int>();
		public Dictionary<int, int> partyGenderNum = new Dictionary<int, int>();
		public Dictionary<int, int> pieceTypeNum = new Dictionary<int, int>();
		public Dictionary<int, int> pieceConditionTypeNum = new Dictionary<int, int>();
		public Dictionary<int, int> enemyMonsterIdNum = new Dictionary<int, int>();
		public Dictionary<int, int> enemyMonsterCategoryIdNum = new Dictionary<int, int>();
		public Dictionary<int, int> enemyMonsterEventArousalNum = new Dictionary<int, int>();
		public Dictionary<int, int> worldEnemyIdNum = new Dictionary<int, int>();
	}

	// AI pattern types (the pattern's Type)
	private const int AI_TYPE_TURN = 0;				// ターン行動
	private const int AI_TYPE_COUNTER = 1;			// 反撃
	private const int AI_TYPE_FINAL = 2;			// 最期の行動
	private const int AI_TYPE_EXTRA_EPISODE = 3;	// エクストラエピソード
	private const int AI_TYPE_EXTRA_DEBUFF = 4;		// エクストラデバフ
	// AI pattern option types (the pattern's OptionType): what OptionNum counts
	private const int AI_OPTION_NONE = 0;
	private const int AI_OPTION_PARTY_ATTRIBUTE = 1;
	private const int AI_OPTION_PARTY_TRIBE = 2;
	private const int AI_OPTION_PARTY_GENDER = 3;
	private const int AI_OPTION_PIECE_TYPE = 4;
	private const int AI_OPTION_PIECE_CONDITION = 5;
	private const int AI_OPTION_MONSTER_ID = 6;
	private const int AI_OPTION_MONSTER_CATEGORY = 7;
	private const int AI_OPTION_EVENT_AROUSAL = 8;
	private const int AI_OPTION_WORLD_ENEMY = 9;
	private const int AI_OPTION_NOT_WORLD_ENEMY = 10;

	private const float HP_GAUGE_SPEED = 0.02f;

	// データ
	public int id;
	public int positionId;
	public int worldEnemyId;
	public int monsterId;
	public int maxHp;
	public int hp;
	public int totalDamage;
	public int baseAttack;
	private int m_baseDefense;
	private int m_attackTern;
	private int m_attackTargetType;
	public monsterMasterData.MONSTER_ATTRIBUTE attribute;
	private monsterMasterData.MONSTER_TRIBE m_tribe;
	public monsterMasterData.MONSTER_GENDER gender;
	public int dropMonster;
	public int dropMana;
	public int dropExp;
	public bool bossFlag;
	public bool viewBossFlag;
	public float weatherCoefficient = 1.0f;
	public DungeonFloorMonsterAI aiData;

	public int enemyId
	{
		get { return id; }
	}

	// 状態
	public _ENEMY_STATE state = _ENEMY_STATE._ENEMY_STATE_NONE;
	public int attackTurn;
	public int attackTurnDelayCount;
	public bool actionTurnFlag;
	public bool turnNotAttackFlag;
	public bool attackTarget;
	public int attackUnitIndex = -1;
	public bool escapeFlag;
	public int escapeTurn;
	public bool deadEscapeFlag;
	public bool reviveFlag;
	public bool callFlag;
	public bool counterFlag;
	public int counterNum;
	public int counterTurn;
	public int counterTarget = -1;
	public int delayGuardTurn;
	public int attackGuardTurn;
	public int attackWeakeningTurn;
	public bool actionSKillSinEngraved;
	public bool m_extraDebuffFlag;
	public int m_extraDebuffAtkDownValue;
	public int m_extraDebuffDefDownValue;
	public gb2PlayerUnitSkillData.CHANGE_TRIBE changeTribeTurn;
	public List<int> killerAbilityIdList = new List<int>();

	// コア
	public int coreAttackNum;
	public int coreBarrierNum;
	public int coreHealNum;
	public int coreSilenceNum;
	public int coreColorSealedNum;
	public int coreColorChangeNum;
	public int coreRockNum;
	public int coreAttackPoint;
	public int coreBarrierPoint;
	public int coreHealPoint;
	public int createCoreAttackNum;
	public int createCoreBarrierNum;
	public int createCoreHealNum;
	public int createCoreSilenceNum;
	public int createCoreColorSealedNum;
	public int createCoreColorChangeNum;
	public int createCoreRockNum;

	// 上昇・下降
	public List<ENEMY_PARAMUP> attackUp = new List<ENEMY_PARAMUP>();
	public List<ENEMY_PARAMUP> attackDown = new List<ENEMY_PARAMUP>();
	public List<ENEMY_PARAMUP> defenseUp = new List<ENEMY_PARAMUP>();
	public List<ENEMY_PARAMUP> defenseDown = new List<ENEMY_PARAMUP>();
	public List<ENEMY_PARAMUP> defenseFixingUp = new List<ENEMY_PARAMUP>();
	public List<ENEMY_PARAMUP> damageUp = new List<ENEMY_PARAMUP>();
	private List<ENEMY_PARAMUP> m_countDefenseUp = new List<ENEMY_PARAMUP>();
	private List<ENEMY_PARAMUP> m_guardCombo = new List<ENEMY_PARAMUP>();
	private List<ENEMY_PARAMUP> m_pieceCall = new List<ENEMY_PARAMUP>();
	private ENEMY_PARAMUP m_attackUpNum;
	private ENEMY_PARAMUP m_attackDownNum;
	private int m_dangerAttackUp;
	private int m_dangerDefenseUp;
	private int m_dangerDamageCut;
	public List<gb2PlayerUnitSkillData.CONTINUE_DAMAGE> continueDamage = new List<gb2PlayerUnitSkillData.CONTINUE_DAMAGE>();
	public List<gb2PlayerUnitSkillData.POISON_STATE> poisonState = new List<gb2PlayerUnitSkillData.POISON_STATE>();

	// AI
	public AI_PATTERN_INFO aiPatternInfo = new AI_PATTERN_INFO();
	public bool aiNoTarget;
	public int aiPieceType;
	public int aiTurnPriority;
	public int aiCounterPriority;
	public int aiFirstPriority;
	public int aiFirstCounterPriority;
	public bool aiFirstAttackCheck;
	public bool aiContinue;
	public bool aiFinalAction;
	public bool aiDangerModeWait;
	public bool aiDangerModeEndWait;
	public int oldMaxRange;
	public int oldMinRange;
	public int oldOptionType;
	public int oldOptionNum;
	public int oldPartyNum;
	public int oldEnemyNum;
	public int oldTargetMonsterId;
	public int oldTargetMonsterCategoryId;
	public int oldTargetWorldEnemyId;
	public int oldNotTargetWorldEnemyId;
	private List<DungeonFloorMonsterAIPattern> m_lotList = new List<DungeonFloorMonsterAIPattern>();
	private DungeonFloorMonsterAIPattern m_actionPattern;
	private DungeonFloorMonsterAISkill m_actionSkill;
	private List<int> m_actionUsedList = new List<int>();
	private List<int> m_continueSkillList = new List<int>();

	// オブジェクト
	public GameObject enemyPrefab;
	public GameObject enemyThumTex;
	public GameObject attackTargetObj;
	public Material startMaterial;
	public Vector3 basePosition;
	public Vector3 dPosition;
	public GameObject continueDamageMeteorObj;
	public GameObject enemyAtkUpEffectObject;
	public GameObject enemyCoreAttackEffectObject;
	public GameObject enemyCoreDefenseEffectObject;
	public GameObject enemyCoreHealEffectObject;
	public GameObject poisonStateEffectObj;
	public GameObject aiDangerEffect;
	public GameObject aiDangerClearEffect;
	private GameObject m_hpGaugeBarObj;
	private UILabel m_attackTurnLabel;
	private float m_hpGaugeScale = 1.0f;
	private int m_depth;

	/// <summary>
	/// The enemy of the floor record _data (the _id-th record), at the _positionId-th place
	/// (_x, _y) of the panel, shown by _obj.
	/// </summary>
	public gb2Enemy(int _id, int _positionId, float _x, float _y, float _w, float _h, BattleEnemyList _data, GameObject _obj, GameObject _panel, bool _changeBossFlag)
	{
		id = _id;
		positionId = _positionId;
		worldEnemyId = _data.WolrdEnemyId;
		monsterId = _data.MonsterId;
		maxHp = _data.Hp;
		hp = _data.Hp;
		baseAttack = _data.Attack;
		m_baseDefense = _data.Deffence;
		m_attackTern = Mathf.Max(_data.AttackTern, 1);
		m_attackTargetType = _data.AttackTargetType;
		attackTurn = _data.FirstAttackTern > 0 ? _data.FirstAttackTern : m_attackTern;
		attribute = (monsterMasterData.MONSTER_ATTRIBUTE)_data.Attribute;
		m_tribe = (monsterMasterData.MONSTER_TRIBE)_data.Tribe;
		gender = (monsterMasterData.MONSTER_GENDER)_data.Gender;
		dropMonster = _data.DropMonsterId;
		dropMana = _data.DropMana;
		dropExp = _data.DropExp;
		escapeTurn = _data.Escape_trun;
		escapeFlag = _data.Escape > 0;
		bossFlag = _data.Boss && !_changeBossFlag;
		viewBossFlag = _data.Boss;
		aiData = _data.AiData ?? new DungeonFloorMonsterAI();

		enemyPrefab = _obj;
		basePosition = new Vector3(_x, _y, 0.0f);
		if (_obj != null)
		{
			if (_panel != null)
			{
				_obj.transform.parent = _panel.transform;
			}
			_obj.transform.localPosition = basePosition;
			_obj.transform.localScale = new Vector3(_w, _h, 1.0f);
			enemyThumTex = findChild(_obj, "thumTex");
			attackTargetObj = findChild(_obj, "attackTarget");
			m_hpGaugeBarObj = findChild(_obj, "hpGauge/gaugeBar");
			GameObject turn = findChild(_obj, "attackTurn");
			m_attackTurnLabel = turn != null ? turn.GetComponent<UILabel>() : null;
			if (enemyThumTex != null)
			{
				MonsterManager.SetMonsterTexture(monsterId, enemyThumTex.GetComponent<UITexture>());
				enemyThumTex.SetActive(false);
			}
			if (attackTargetObj != null)
			{
				attackTargetObj.SetActive(false);
			}
		}
		dPosition = getWorldPos();
		updateAttackTurn();
	}

	private static GameObject findChild(GameObject _root, string _path)
	{
		Transform t = _root.transform.FindChild(_path);
		return t != null ? t.gameObject : null;
	}

	/*==============================================================================*/
	/*  position                                                                    */
	/*==============================================================================*/
	public Vector3 getWorldPos()
	{
		return enemyPrefab != null ? enemyPrefab.transform.position : basePosition;
	}

	public Vector3 getLocalPos()
	{
		return enemyPrefab != null ? enemyPrefab.transform.localPosition : basePosition;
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

	private void applyDepth()
	{
		if (enemyPrefab == null)
		{
			return;
		}
		foreach (UIWidget widget in enemyPrefab.GetComponentsInChildren<UIWidget>(true))
		{
			widget.depth = 10 + m_depth;
		}
	}

	public monsterMasterData.MONSTER_TRIBE getMonsterTribe()
	{
		return changeTribeTurn.num > 0 ? (monsterMasterData.MONSTER_TRIBE)changeTribeTurn.tribe : m_tribe;
	}

	public void setChangeTribeTurn(int _tribe, int _turn)
	{
		changeTribeTurn.tribe = _tribe;
		changeTribeTurn.num = _turn;
	}

	/*==============================================================================*/
	/*  HP                                                                          */
	/*==============================================================================*/
	/// <summary>
	/// The HP the enemy has left.
	/// </summary>
	public int getTotalDamageHp()
	{
		return Mathf.Max(hp - totalDamage, 0);
	}

	public void hpRecover(int _point)
	{
		totalDamage = Mathf.Max(totalDamage - _point, 0);
		setHpGaugeDamage(0, false, false);
	}

	/// <summary>
	/// Whether the HP left is at or under _border percent.
	/// </summary>
	public bool checkDying(int _border)
	{
		return maxHp > 0 && getTotalDamageHp() * 100 <= maxHp * _border;
	}

	/// <summary>
	/// A unit's hit (the _unit-th): the enemy remembers who hit it, for its counter.
	/// </summary>
	public void setCounterDamage(int _damage, int _unit)
	{
		if (_damage <= 0)
		{
			return;
		}
		attackUnitIndex = _unit;
		counterFlag = true;
		checkDanger();
	}

	/// <summary>
	/// The HP gauge shows the HP left (at once with _kill); it moves there in hpGaugeAnim().
	/// </summary>
	public void setHpGaugeDamage(int _damage, bool _kill, bool _noAnime, int _wait = 0)
	{
		m_hpGaugeScale = maxHp > 0 ? Mathf.Clamp01((float)getTotalDamageHp() / (float)maxHp) : 0f;
		if ((_kill || _noAnime) && m_hpGaugeBarObj != null)
		{
			m_hpGaugeBarObj.transform.localScale = new Vector3(m_hpGaugeScale, 1.0f, 1.0f);
		}
	}

	public void hpGaugeAnim()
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
	/// The damage the hits piled up (totalDamage) lands on the HP; true when the enemy is dead by
	/// it. An enemy that must endure (_skill: the tutorial's endure mode, an ensured enemy) keeps
	/// _guard HP, at least 1.
	/// </summary>
	public bool damageHit(bool _skill, int _guard)
	{
		if (state == _ENEMY_STATE._ENEMY_STATE_DEAD || state == _ENEMY_STATE._ENEMY_STATE_NONE)
		{
			return false;
		}
		hp = Mathf.Max(hp - totalDamage, 0);
		totalDamage = 0;
		if (_skill)
		{
			hp = Mathf.Max(hp, Mathf.Max(_guard, 1));
		}
		setHpGaugeDamage(0, false, false);
		if (hp > 0)
		{
			return false;
		}
		state = _ENEMY_STATE._ENEMY_STATE_DEAD;
		return true;
	}

	/// <summary>
	/// The enemy dies: it fades and is hidden.
	/// </summary>
	public void setDeadEffect()
	{
		state = _ENEMY_STATE._ENEMY_STATE_DEAD;
		if (enemyPrefab != null)
		{
			iTween.Stop(enemyPrefab);
			enemyPrefab.SetActive(false);
		}
		setActive(enemyAtkUpEffectObject, false);
		setActive(poisonStateEffectObj, false);
		setActive(aiDangerEffect, false);
	}

	/// <summary>
	/// The enemy runs away: it leaves without dying (no drops).
	/// </summary>
	public void setEscape()
	{
		state = _ENEMY_STATE._ENEMY_STATE_ESCAPE;
		deadEscapeFlag = true;
		if (enemyPrefab != null)
		{
			iTween.MoveTo(enemyPrefab, iTween.Hash("y", basePosition.y + 300f, "islocal", true, "time", 0.5f));
		}
	}

	/// <summary>
	/// The appearance animation (the boss one for _APPEAR_BOSS).
	/// </summary>
	public void setAnime(_ENEMY_ANIME_TYPE _type)
	{
		if (enemyPrefab == null)
		{
			return;
		}
		Animation anim = enemyPrefab.GetComponent<Animation>();
		if (anim != null)
		{
			anim.Play(_type == _ENEMY_ANIME_TYPE._ENEMY_ANIME_TYPE_APPEAR_BOSS ? "EnemyAppearBoss" : "EnemyAppear");
		}
	}

	/// <summary>
	/// One frame of the enemy: its appearance ends, a dead enemy leaves the field.
	/// </summary>
	public void manager()
	{
		if (state == _ENEMY_STATE._ENEMY_STATE_APPEARANCE)
		{
			Animation anim = enemyPrefab != null ? enemyPrefab.GetComponent<Animation>() : null;
			if (anim == null || !anim.isPlaying)
			{
				state = aiData.Dangers.Length > 0 ? _ENEMY_STATE._ENEMY_STATE_APPEARANCE_DANGER : _ENEMY_STATE._ENEMY_STATE_APPEARANCE_HP_ANIM;
			}
		}
		else if (state == _ENEMY_STATE._ENEMY_STATE_APPEARANCE_HP_ANIM || state == _ENEMY_STATE._ENEMY_STATE_APPEARANCE_DANGER_HP_ANIME)
		{
			state = _ENEMY_STATE._ENEMY_STATE_NORMAL;
		}
		else if (state == _ENEMY_STATE._ENEMY_STATE_APPEARANCE_DANGER)
		{
			checkDanger();
			state = _ENEMY_STATE._ENEMY_STATE_APPEARANCE_DANGER_HP_ANIME;
		}
		else if (state == _ENEMY_STATE._ENEMY_STATE_DEAD)
		{
			// The dead enemy has left the field (setDeadEffect hid it): it is off the board.
			state = _ENEMY_STATE._ENEMY_STATE_NONE;
		}
	}

	/// <summary>
	/// The danger (angry) mode: the danger whose HP range holds the enemy's HP now works.
	/// </summary>
	private void checkDanger()
	{
		int percent = maxHp > 0 ? getTotalDamageHp() * 100 / maxHp : 0;
		int atk = 0;
		int def = 0;
		int cut = 0;
		foreach (DungeonFloorMonsterAIDanger danger in aiData.Dangers)
		{
			if (percent < danger.MinHpRange || percent > danger.MaxHpRange)
			{
				continue;
			}
			if (danger.Type == (int)DungeonFloorMonsterAIDanger.DANGER_TYPE.ATTACK_UP)
			{
				atk += danger.Point;
			}
			else if (danger.Type == (int)DungeonFloorMonsterAIDanger.DANGER_TYPE.DEFENSE_UP)
			{
				def += danger.Point;
			}
			else if (danger.Type == (int)DungeonFloorMonsterAIDanger.DANGER_TYPE.DAMAGE_CUT)
			{
				cut += danger.Point;
			}
		}
		bool before = m_dangerAttackUp + m_dangerDefenseUp + m_dangerDamageCut > 0;
		m_dangerAttackUp = atk;
		m_dangerDefenseUp = def;
		m_dangerDamageCut = cut;
		bool now = atk + def + cut > 0;
		setActive(aiDangerEffect, now);
		if (before && !now)
		{
			setActive(aiDangerClearEffect, true);
		}
	}

	/*==============================================================================*/
	/*  attack, defence                                                             */
	/*==============================================================================*/
	/// <summary>
	/// The attack of this turn: the base attack with its ups and downs (percent), and the weather's
	/// rate for its attribute (0: the weather leaves it as it is).
	/// </summary>
	public int getTurnAttack()
	{
		int up = m_dangerAttackUp + m_attackUpNum.point - m_attackDownNum.point - m_extraDebuffAtkDownValue;
		foreach (ENEMY_PARAMUP p in attackUp)
		{
			up += p.point;
		}
		foreach (ENEMY_PARAMUP p in attackDown)
		{
			up -= p.point;
		}
		if (attackWeakeningTurn > 0)
		{
			up -= 50;
		}
		int attack = baseAttack + baseAttack * up / 100;
		return Mathf.Max(weatherCoefficient > 0.0f ? (int)(attack * weatherCoefficient) : attack, 0);
	}

	/// <summary>
	/// The defence of this turn: the base defence with its ups and downs (percent) and fixed ups.
	/// </summary>
	public int getTurnDefense()
	{
		int up = m_dangerDefenseUp - m_extraDebuffDefDownValue;
		foreach (ENEMY_PARAMUP p in defenseDown)
		{
			up -= p.point;
		}
		int defense = m_baseDefense + m_baseDefense * up / 100;
		foreach (ENEMY_PARAMUP p in defenseFixingUp)
		{
			defense += p.point;
		}
		return Mathf.Max(defense, 0);
	}

	/// <summary>
	/// The multiplier of the damage an attack of the attribute and tribe deals (less than 1 with
	/// defence ups for it; _all: the ups for every attack only).
	/// </summary>
	public float getSkillDefenseUp(monsterMasterData.MONSTER_ATTRIBUTE _attribute, monsterMasterData.MONSTER_TRIBE _tribe, bool _all)
	{
		int cut = m_dangerDamageCut;
		foreach (ENEMY_PARAMUP p in defenseUp)
		{
			if (_all && (p.attribute != 0 || p.tribe != 0))
			{
				continue;
			}
			if ((p.attribute == 0 || p.attribute == (int)_attribute) && (p.tribe == 0 || p.tribe == (int)_tribe))
			{
				cut += p.point;
			}
		}
		foreach (ENEMY_PARAMUP p in m_countDefenseUp)
		{
			if ((p.attribute == 0 || p.attribute == (int)_attribute) && (p.tribe == 0 || p.tribe == (int)_tribe))
			{
				cut += p.point;
			}
		}
		return Mathf.Clamp01(1.0f - cut / 100.0f);
	}

	/// <summary>
	/// The multiplier of the damage the enemy takes (damage ups on it).
	/// </summary>
	public float getDamageUp(bool _active)
	{
		if (!_active)
		{
			return 1.0f;
		}
		int up = 0;
		foreach (ENEMY_PARAMUP p in damageUp)
		{
			up += p.point;
		}
		return 1.0f + up / 100.0f;
	}

	public void setDamageUp(int _attribute, int _turn, int _point)
	{
		ENEMY_PARAMUP p = new ENEMY_PARAMUP();
		p.attribute = _attribute;
		p.turn = _turn;
		p.point = _point;
		damageUp.Add(p);
		updateParamUpEffect();
	}

	public void setAttackUpNum(int _point, int _turn)
	{
		m_attackUpNum.point = _point;
		m_attackUpNum.turn = _turn;
		updateParamUpEffect();
	}

	public void setAttackDownNum(int _point, int _turn)
	{
		m_attackDownNum.point = _point;
		m_attackDownNum.turn = _turn;
		updateParamUpEffect();
	}

	public void setCountDefenseUp(int _point, int _turn)
	{
		setCountDefense(_point, _turn, 0, 0);
	}

	public void setCountAttributeDefenseUp(int _point, int _turn, int _attribute)
	{
		setCountDefense(_point, _turn, _attribute, 0);
	}

	public void setCountTribeDefenseUp(int _point, int _turn, int _tribe)
	{
		setCountDefense(_point, _turn, 0, _tribe);
	}

	private void setCountDefense(int _point, int _turn, int _attribute, int _tribe)
	{
		ENEMY_PARAMUP p = new ENEMY_PARAMUP();
		p.point = _point;
		p.turn = _turn;
		p.attribute = _attribute;
		p.tribe = _tribe;
		m_countDefenseUp.Add(p);
		updateParamUpEffect();
	}

	public void setAttackWeakening(int _turn)
	{
		attackWeakeningTurn = Mathf.Max(attackWeakeningTurn, _turn);
	}

	/// <summary>
	/// A guard against combos: the enemy takes no damage from fewer than _point combos.
	/// </summary>
	public void setGuardCombo(int _point, int _turn)
	{
		ENEMY_PARAMUP p = new ENEMY_PARAMUP();
		p.point = _point;
		p.turn = _turn;
		m_guardCombo.Add(p);
	}

	public bool checkGuardCombo(int _combo)
	{
		foreach (ENEMY_PARAMUP p in m_guardCombo)
		{
			if (p.turn > 0 && _combo < p.point)
			{
				return true;
			}
		}
		return false;
	}

	public bool checkAttackGuard()
	{
		return attackGuardTurn > 0;
	}

	/// <summary>
	/// The enemy calls pieces of the attribute (1-5) onto the board while it lasts.
	/// </summary>
	public void setPieceCall(int _point, int _turn, int _attribute)
	{
		ENEMY_PARAMUP p = new ENEMY_PARAMUP();
		p.point = _point;
		p.turn = _turn;
		p.attribute = _attribute;
		m_pieceCall.Add(p);
	}

	public int getPieceCallValue(int _attribute)
	{
		int value = 0;
		foreach (ENEMY_PARAMUP p in m_pieceCall)
		{
			if (p.turn > 0 && p.attribute == _attribute)
			{
				value += p.point;
			}
		}
		return value;
	}

	public void refreshAtkParamUpAll()
	{
		attackUp.Clear();
		m_attackUpNum = new ENEMY_PARAMUP();
		updateParamUpEffect();
	}

	/// <summary>
	/// Damage that hits the enemy each turn for some turns (a meteor skill).
	/// </summary>
	public void setContinueDamage(int _damage, int _attribute, int _tribe, int _turn, int _animationId)
	{
		gb2PlayerUnitSkillData.CONTINUE_DAMAGE d = new gb2PlayerUnitSkillData.CONTINUE_DAMAGE();
		d.damage = _damage;
		d.attribute = _attribute;
		d.tribe = _tribe;
		d.turn = _turn;
		d.animationId = _animationId;
		continueDamage.Add(d);
	}

	/*==============================================================================*/
	/*  poison, states                                                              */
	/*==============================================================================*/
	public void setPoisonState(int _point, int _turn)
	{
		gb2PlayerUnitSkillData.POISON_STATE p = new gb2PlayerUnitSkillData.POISON_STATE();
		p.point = _point;
		p.turn = _turn;
		poisonState.Add(p);
		setActive(poisonStateEffectObj, true);
	}

	public bool checkPoisonState()
	{
		return poisonState.Count > 0;
	}

	public int getPoisonPoint()
	{
		int total = 0;
		foreach (gb2PlayerUnitSkillData.POISON_STATE p in poisonState)
		{
			total += p.point;
		}
		return total;
	}

	/// <summary>
	/// A turn of poison passes: the poisons that ran out go.
	/// </summary>
	public void poisonStateSubstraction()
	{
		for (int i = poisonState.Count - 1; i >= 0; i--)
		{
			gb2PlayerUnitSkillData.POISON_STATE p = poisonState[i];
			p.turn--;
			if (p.turn <= 0)
			{
				poisonState.RemoveAt(i);
			}
			else
			{
				poisonState[i] = p;
			}
		}
		setActive(poisonStateEffectObj, poisonState.Count > 0);
	}

	public bool checkStateAbnormal()
	{
		return checkPoisonState() || attackWeakeningTurn > 0 || actionSKillSinEngraved || attackDown.Count > 0 || defenseDown.Count > 0;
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

	/// <summary>
	/// A unit's skill hit the enemy: a continuous-damage skill loses one of its hits.
	/// </summary>
	public void skillNumSubstraction()
	{
		if (continueDamage.Count == 0)
		{
			return;
		}
		gb2PlayerUnitSkillData.CONTINUE_DAMAGE d = continueDamage[0];
		d.turn--;
		if (d.turn <= 0)
		{
			continueDamage.RemoveAt(0);
		}
		else
		{
			continueDamage[0] = d;
		}
	}

	/// <summary>
	/// The turn ends for the enemy: the ups, downs and guards that last turns count down.
	/// </summary>
	public void turnEnd()
	{
		countDown(attackUp);
		countDown(attackDown);
		countDown(defenseUp);
		countDown(defenseDown);
		countDown(defenseFixingUp);
		countDown(damageUp);
		countDown(m_countDefenseUp);
		countDown(m_guardCombo);
		countDown(m_pieceCall);
		if (m_attackUpNum.turn > 0 && --m_attackUpNum.turn == 0)
		{
			m_attackUpNum.point = 0;
		}
		if (m_attackDownNum.turn > 0 && --m_attackDownNum.turn == 0)
		{
			m_attackDownNum.point = 0;
		}
		if (attackWeakeningTurn > 0)
		{
			attackWeakeningTurn--;
		}
		if (delayGuardTurn > 0)
		{
			delayGuardTurn--;
		}
		if (attackGuardTurn > 0)
		{
			attackGuardTurn--;
		}
		if (counterTurn > 0 && --counterTurn == 0)
		{
			counterNum = 0;
		}
		if (changeTribeTurn.num > 0)
		{
			changeTribeTurn.num--;
		}
		actionTurnFlag = false;
		updateParamUpEffect();
	}

	private static void countDown(List<ENEMY_PARAMUP> _list)
	{
		for (int i = _list.Count - 1; i >= 0; i--)
		{
			ENEMY_PARAMUP p = _list[i];
			p.turn--;
			if (p.turn <= 0)
			{
				_list.RemoveAt(i);
			}
			else
			{
				_list[i] = p;
			}
		}
	}

	/*==============================================================================*/
	/*  extra debuff, extra episode                                                 */
	/*==============================================================================*/
	/// <summary>
	/// Whether the enemy has an extra-debuff pattern for the monster category.
	/// </summary>
	public bool checkExtraDebuffAI(int _monsterCategoryId)
	{
		return findPattern(AI_TYPE_EXTRA_DEBUFF, _monsterCategoryId) != null;
	}

	/// <summary>
	/// Whether the enemy is under the extra debuff of a unit of the party.
	/// </summary>
	public bool checkTargetExtraDebuff()
	{
		return m_extraDebuffFlag;
	}

	/// <summary>
	/// The extra debuff's attack and defence downs (its pattern's option) take effect.
	/// </summary>
	public void updateExtraDebuff()
	{
		if (!m_extraDebuffFlag)
		{
			m_extraDebuffAtkDownValue = 0;
			m_extraDebuffDefDownValue = 0;
			return;
		}
		foreach (DungeonFloorMonsterAIPattern pattern in aiData.Patterns)
		{
			if (pattern.Type == AI_TYPE_EXTRA_DEBUFF)
			{
				m_extraDebuffAtkDownValue = Mathf.Max(m_extraDebuffAtkDownValue, pattern.OptionNum);
				m_extraDebuffDefDownValue = Mathf.Max(m_extraDebuffDefDownValue, pattern.OptionNum);
			}
		}
		updateParamUpEffect();
	}

	public bool checkExtraEpisodeAI(int _monsterCategoryId)
	{
		return findPattern(AI_TYPE_EXTRA_EPISODE, _monsterCategoryId) != null;
	}

	/// <summary>
	/// The words of the enemy's extra episode (its skill's name).
	/// </summary>
	public string getExtraEpisodeText()
	{
		foreach (DungeonFloorMonsterAIPattern pattern in aiData.Patterns)
		{
			if (pattern.Type != AI_TYPE_EXTRA_EPISODE)
			{
				continue;
			}
			DungeonFloorMonsterAISkill skill = findSkill(pattern.WorldEnemyAiSkillId);
			if (skill != null && !string.IsNullOrEmpty(skill.Name))
			{
				return skill.Name;
			}
		}
		return string.Empty;
	}

	private DungeonFloorMonsterAIPattern findPattern(int _type, int _monsterCategoryId)
	{
		foreach (DungeonFloorMonsterAIPattern pattern in aiData.Patterns)
		{
			if (pattern.Type == _type && pattern.TargetMonsterId == _monsterCategoryId)
			{
				return pattern;
			}
		}
		return null;
	}

	/*==============================================================================*/
	/*  AI                                                                          */
	/*==============================================================================*/
	private DungeonFloorMonsterAISkill findSkill(int _skillId)
	{
		foreach (DungeonFloorMonsterAISkill skill in aiData.Skills)
		{
			if (skill.WorldEnemyAiSkillId == _skillId)
			{
				return skill;
			}
		}
		return null;
	}

	/// <summary>
	/// Whether the pattern's condition holds now: the HP range, the party and enemy counts, the
	/// count of its option, and its use (a pattern of ActionUsed is used once).
	/// </summary>
	private bool checkPattern(DungeonFloorMonsterAIPattern _pattern)
	{
		int percent = maxHp > 0 ? getTotalDamageHp() * 100 / maxHp : 0;
		if (_pattern.MaxHpRange > 0 && (percent < _pattern.MinHpRange || percent > _pattern.MaxHpRange))
		{
			return false;
		}
		if (_pattern.PartyNum > 0 && aiPatternInfo.partyNum != _pattern.PartyNum)
		{
			return false;
		}
		if (_pattern.EnemyNum > 0 && aiPatternInfo.enemyNum != _pattern.EnemyNum)
		{
			return false;
		}
		if (_pattern.ActionUsed > 0 && m_actionUsedList.Contains(_pattern.WorldEnemyAiSkillId))
		{
			return false;
		}
		return checkPatternOption(_pattern);
	}

	private bool checkPatternOption(DungeonFloorMonsterAIPattern _pattern)
	{
		Dictionary<int, int> counts = null;
		switch (_pattern.OptionType)
		{
		case AI_OPTION_NONE:
			return true;
		case AI_OPTION_PARTY_ATTRIBUTE:
			counts = aiPatternInfo.partyAttributeNum;
			break;
		case AI_OPTION_PARTY_TRIBE:
			counts = aiPatternInfo.partyTribeNum;
			break;
		case AI_OPTION_PARTY_GENDER:
			counts = aiPatternInfo.partyGenderNum;
			break;
		case AI_OPTION_PIECE_TYPE:
			counts = aiPatternInfo.pieceTypeNum;
			break;
		case AI_OPTION_PIECE_CONDITION:
			counts = aiPatternInfo.pieceConditionTypeNum;
			break;
		case AI_OPTION_MONSTER_ID:
			counts = aiPatternInfo.enemyMonsterIdNum;
			break;
		case AI_OPTION_MONSTER_CATEGORY:
			counts = aiPatternInfo.enemyMonsterCategoryIdNum;
			break;
		case AI_OPTION_EVENT_AROUSAL:
			counts = aiPatternInfo.enemyMonsterEventArousalNum;
			break;
		case AI_OPTION_WORLD_ENEMY:
			return aiPatternInfo.worldEnemyIdNum.ContainsKey(_pattern.TargetMonsterId);
		case AI_OPTION_NOT_WORLD_ENEMY:
			return !aiPatternInfo.worldEnemyIdNum.ContainsKey(_pattern.TargetMonsterId);
		default:
			return true;
		}
		int num;
		counts.TryGetValue(_pattern.TargetMonsterId, out num);
		return num >= Mathf.Max(_pattern.OptionNum, 1);
	}

	/// <summary>
	/// The patterns of the type whose conditions hold, of the highest priority among them; the
	/// first action of the battle takes the first-attack patterns when there are any. Returns the
	/// priority chosen (-1: none).
	/// </summary>
	private int setLotList(int _type, bool _first)
	{
		m_lotList.Clear();
		int priority = -1;
		foreach (DungeonFloorMonsterAIPattern pattern in aiData.Patterns)
		{
			if (pattern.Type != _type || (pattern.FirstFlg != 0) != _first || !checkPattern(pattern))
			{
				continue;
			}
			if (pattern.Priority > priority)
			{
				priority = pattern.Priority;
				m_lotList.Clear();
			}
			if (pattern.Priority == priority)
			{
				m_lotList.Add(pattern);
			}
		}
		return priority;
	}

	/// <summary>
	/// The patterns the enemy's turn action is drawn from.
	/// </summary>
	public void setAiPatternLotList()
	{
		if (!aiFirstAttackCheck)
		{
			aiFirstAttackCheck = true;
			aiFirstPriority = setLotList(AI_TYPE_TURN, true);
			if (m_lotList.Count > 0)
			{
				return;
			}
		}
		if (aiContinue && m_continueSkillList.Count > 0)
		{
			aiContinue = false;
			m_lotList.Clear();
			return;
		}
		aiTurnPriority = setLotList(AI_TYPE_TURN, false);
		aiFinalAction = hasPattern(AI_TYPE_FINAL);
	}

	/// <summary>
	/// The patterns of the enemy's counter; false when it has none that hold.
	/// </summary>
	public bool setCounterAiPatternLotList()
	{
		if (aiFirstCounterPriority == 0)
		{
			aiFirstCounterPriority = setLotList(AI_TYPE_COUNTER, true);
			if (m_lotList.Count > 0)
			{
				return true;
			}
		}
		aiCounterPriority = setLotList(AI_TYPE_COUNTER, false);
		return m_lotList.Count > 0;
	}

	/// <summary>
	/// Whether the enemy has counter patterns.
	/// </summary>
	public bool checkCounter()
	{
		return hasPattern(AI_TYPE_COUNTER);
	}

	private bool hasPattern(int _type)
	{
		foreach (DungeonFloorMonsterAIPattern pattern in aiData.Patterns)
		{
			if (pattern.Type == _type)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The sum of the rates of the patterns drawn from (a continued skill draws nothing: 1).
	/// </summary>
	public int getAttackLotRange()
	{
		int range = 0;
		foreach (DungeonFloorMonsterAIPattern pattern in m_lotList)
		{
			range += Mathf.Max(pattern.Rate, 0);
		}
		return Mathf.Max(range, 1);
	}

	/// <summary>
	/// The action of the lot number: the pattern whose rate covers it; its skill is what the
	/// enemy does, its next skills follow on its next turns. Without a pattern the enemy attacks.
	/// </summary>
	public void getAttackLot(int _lot)
	{
		attackTurn = m_attackTern;
		updateAttackTurn();
		m_actionPattern = null;
		m_actionSkill = null;
		if (m_lotList.Count == 0 && m_continueSkillList.Count > 0)
		{
			m_actionSkill = findSkill(m_continueSkillList[0]);
			m_continueSkillList.RemoveAt(0);
			aiContinue = m_continueSkillList.Count > 0;
			setActionInfo();
			return;
		}
		int sum = 0;
		foreach (DungeonFloorMonsterAIPattern pattern in m_lotList)
		{
			sum += Mathf.Max(pattern.Rate, 0);
			if (_lot < sum || pattern == m_lotList[m_lotList.Count - 1])
			{
				m_actionPattern = pattern;
				break;
			}
		}
		if (m_actionPattern == null)
		{
			setActionInfo();
			return;
		}
		m_actionSkill = findSkill(m_actionPattern.WorldEnemyAiSkillId);
		if (m_actionPattern.ActionUsed > 0)
		{
			m_actionUsedList.Add(m_actionPattern.WorldEnemyAiSkillId);
		}
		m_continueSkillList.Clear();
		if (m_actionPattern.ContinueActAiSkillId1 > 0)
		{
			m_continueSkillList.Add(m_actionPattern.ContinueActAiSkillId1);
		}
		if (m_actionPattern.ContinueActAiSkillId2 > 0)
		{
			m_continueSkillList.Add(m_actionPattern.ContinueActAiSkillId2);
		}
		aiContinue = m_continueSkillList.Count > 0;
		oldMinRange = m_actionPattern.MinHpRange;
		oldMaxRange = m_actionPattern.MaxHpRange;
		oldOptionType = m_actionPattern.OptionType;
		oldOptionNum = m_actionPattern.OptionNum;
		oldPartyNum = m_actionPattern.PartyNum;
		oldEnemyNum = m_actionPattern.EnemyNum;
		oldTargetMonsterId = m_actionPattern.TargetMonsterId;
		oldTargetMonsterCategoryId = m_actionPattern.OptionType == AI_OPTION_MONSTER_CATEGORY ? m_actionPattern.TargetMonsterId : 0;
		oldTargetWorldEnemyId = m_actionPattern.OptionType == AI_OPTION_WORLD_ENEMY ? m_actionPattern.TargetMonsterId : 0;
		oldNotTargetWorldEnemyId = m_actionPattern.OptionType == AI_OPTION_NOT_WORLD_ENEMY ? m_actionPattern.TargetMonsterId : 0;
		setActionInfo();
	}

	private void setActionInfo()
	{
		aiPieceType = m_actionSkill != null ? m_actionSkill.Attribute : 0;
		aiNoTarget = false;
	}

	/// <summary>
	/// A skill the enemy already used once (from a save).
	/// </summary>
	public void loadActionUsedData(int _skillId)
	{
		if (!m_actionUsedList.Contains(_skillId))
		{
			m_actionUsedList.Add(_skillId);
		}
	}

	/// <summary>
	/// The enemy restored from a save: its HP gauge, turn and effects as saved.
	/// </summary>
	public void setSaveState()
	{
		aiFirstAttackCheck = true;
		if (enemyThumTex != null)
		{
			enemyThumTex.SetActive(true);
		}
		setHpGaugeDamage(0, true, true);
		updateAttackTurn();
		state = _ENEMY_STATE._ENEMY_STATE_NORMAL;
	}

	/// <summary>
	/// The enemy restored when a stage is tried again: on the board, at full turn.
	/// </summary>
	public void setAgainState()
	{
		setSaveState();
		attackTurn = m_attackTern;
		updateAttackTurn();
	}

	/// <summary>
	/// The enemy comes back to life with _hp percent of its HP.
	/// </summary>
	public void initRevival(int _hpPercent)
	{
		reviveFlag = true;
		totalDamage = hp - Mathf.Max(hp * _hpPercent / 100, 1);
		state = _ENEMY_STATE._ENEMY_STATE_APPEARANCE;
		if (enemyPrefab != null)
		{
			enemyPrefab.SetActive(true);
		}
		setAnime(_ENEMY_ANIME_TYPE._ENEMY_ANIME_TYPE_APPEAR);
		setHpGaugeDamage(0, true, true);
	}

	/// <summary>
	/// The enemy was called by another: it appears (it leaves no dead record).
	/// </summary>
	public void initCall()
	{
		callFlag = true;
		state = _ENEMY_STATE._ENEMY_STATE_APPEARANCE;
		if (enemyThumTex != null)
		{
			enemyThumTex.SetActive(true);
		}
		setAnime(_ENEMY_ANIME_TYPE._ENEMY_ANIME_TYPE_APPEAR);
	}

	/// <summary>
	/// The enemy appears as the transform of another, with _hp percent of its HP.
	/// </summary>
	public void initTransform(int _hpPercent)
	{
		if (_hpPercent > 0)
		{
			totalDamage = hp - Mathf.Max(hp * _hpPercent / 100, 1);
		}
		initCall();
		callFlag = false;
		setHpGaugeDamage(0, true, true);
	}

	/*==============================================================================*/
	/*  the action drawn                                                            */
	/*==============================================================================*/
	public int getActionType()
	{
		return m_actionSkill != null ? m_actionSkill.Type : 0;
	}

	public int getActionAttribute()
	{
		return m_actionSkill != null ? m_actionSkill.Attribute : 0;
	}

	public int getActionTribe()
	{
		return m_actionSkill != null ? m_actionSkill.Tribe : 0;
	}

	/// <summary>
	/// How many the action works on (a plain attack, with no skill drawn: one unit).
	/// </summary>
	public int getActionNum()
	{
		return m_actionSkill != null ? m_actionSkill.Num : 1;
	}

	public int getActionTurn()
	{
		return m_actionSkill != null ? m_actionSkill.Turn : 0;
	}

	public int getActionPoint()
	{
		return m_actionSkill != null ? m_actionSkill.Point : 0;
	}

	public int getActionHp()
	{
		return m_actionSkill != null ? m_actionSkill.Hp : 0;
	}

	public int getActionOptionValue1()
	{
		return m_actionSkill != null ? m_actionSkill.OptionValue1 : 0;
	}

	public int getActionOptionValue2()
	{
		return m_actionSkill != null ? m_actionSkill.OptionValue2 : 0;
	}

	public int getActionRangeType()
	{
		return m_actionSkill != null ? m_actionSkill.Range_type : 0;
	}

	public int getActionTargetEnemyId()
	{
		return m_actionSkill != null ? m_actionSkill.Target_EnemyId : 0;
	}

	public int[] getActionPuzzleBoardForm()
	{
		return m_actionSkill != null ? m_actionSkill.PuzzleBoardFormArray : null;
	}

	/// <summary>
	/// How the action picks its target unit (the pattern's attack target type).
	/// </summary>
	public int getActionSkillTarget()
	{
		return m_actionPattern != null ? m_actionPattern.AttackTargetType : (int)ENEMY_SELECT_ATTACK_TARGET_TYPE.RAND;
	}

	/// <summary>
	/// How the enemy's plain attack picks its target unit (its floor record's attack target type).
	/// </summary>
	public int getActionTarget()
	{
		return m_attackTargetType;
	}

	/*==============================================================================*/
	/*  display                                                                     */
	/*==============================================================================*/
	/// <summary>
	/// The turns until the enemy attacks show over it.
	/// </summary>
	public void updateAttackTurn()
	{
		if (m_attackTurnLabel != null)
		{
			m_attackTurnLabel.text = Mathf.Max(attackTurn, 0).ToString();
		}
	}

	public void setEnemyAttackUpEffect(GameObject _effect, GameObject _root)
	{
		enemyAtkUpEffectObject = attachEffect(_effect, _root);
	}

	public void setEnemyCoreAttackEffect(GameObject _effect, GameObject _root)
	{
		enemyCoreAttackEffectObject = attachEffect(_effect, _root);
	}

	public void setEnemyCoreDefenseEffect(GameObject _effect, GameObject _root)
	{
		enemyCoreDefenseEffectObject = attachEffect(_effect, _root);
	}

	public void setEnemyCoreHealEffect(GameObject _effect, GameObject _root)
	{
		enemyCoreHealEffectObject = attachEffect(_effect, _root);
	}

	public void setEnemyStatePoisonEffect(GameObject _effect, GameObject _root)
	{
		poisonStateEffectObj = attachEffect(_effect, _root);
	}

	public void setEnemyAngryEffect(GameObject _effect, GameObject _root)
	{
		aiDangerEffect = attachEffect(_effect, _root);
	}

	public void setEnemyAngryClearEffect(GameObject _effect, GameObject _root)
	{
		aiDangerClearEffect = attachEffect(_effect, _root);
	}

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
		Vector3 pos = getWorldPos();
		_effect.transform.position = new Vector3(pos.x, pos.y, _effect.transform.position.z);
		_effect.SetActive(false);
		return _effect;
	}

	/// <summary>
	/// The core effects show while the enemy has cores of their kind on the board.
	/// </summary>
	public void updateAttackEffect()
	{
		setActive(enemyCoreAttackEffectObject, coreAttackNum > 0);
	}

	public void updateDefenseEffect()
	{
		setActive(enemyCoreDefenseEffectObject, coreBarrierNum > 0);
	}

	public void updateHealEffect()
	{
		setActive(enemyCoreHealEffectObject, coreHealNum > 0);
	}

	/// <summary>
	/// The attack-up mark shows while the enemy's attack is raised.
	/// </summary>
	public void updateParamUpEffect()
	{
		bool up = m_attackUpNum.point > 0 || attackUp.Count > 0 || m_dangerAttackUp > 0 || counterNum > 0;
		setActive(enemyAtkUpEffectObject, up && state != _ENEMY_STATE._ENEMY_STATE_DEAD);
	}

	public void paramUpIconUpdate()
	{
		updateParamUpEffect();
	}

	private static void setActive(GameObject _obj, bool _active)
	{
		if (_obj != null)
		{
			_obj.SetActive(_active);
		}
	}
}
