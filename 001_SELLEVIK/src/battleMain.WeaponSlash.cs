/*
 * Battle-controller code for weapon-equipped units: a per-frame weapon slash attack, a darkness
 * cover over board pieces, and weapon skills that erase, freeze, charge, seal or mark pieces on
 * the puzzle board. weaponSlashMain is polled each frame and moves m_seqWeaponSlash from INIT
 * through an optional WAIT, EFFECT_INIT, EFFECT, ATTACK and ATTACK_WAIT to END, with
 * m_weaponSlashTargetList and m_weaponSlashEffectList carried between steps. The board skills scan
 * pzlMas, skip empty cells (-1), broken spaces and enemy cores, and mostly also skip pieces
 * rejected by checkNotTargetPieceCondition. They then pick random candidates, removing each pick,
 * until the requested count is met or no candidates remain.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class battleMain : MonoBehaviour
{
	public enum SCORE_CORE_TYPE
	{
		ATTACK,
		BARRIER,
		HEAL,
		SILENT,
		ANTI_PIECE,
		CHANGE,
		CRACK_ROCK,
		MAX
	}

	public enum SCORE_PIECE_STATUS_TYPE
	{
		POISON,
		CONFU,
		PARALYSIS,
		MAX
	}

	public struct SCORE_EVENT_DATA
	{
		public int overKillPoint;

		public int overKillEnemyHp;

		public int turnNum;

		public int damagePoint;

		public int comboNum;

		public int pieceMoveCount;

		public float pieceOperationTime;
	}

	public enum ABILITY_PIECE_GUARD
	{
		ABILITY_PIECE_GUARD_POISON,
		ABILITY_PIECE_GUARD_BRAINWASHING,
		ABILITY_PIECE_GUARD_PARALYSIS,
		ABILITY_PIECE_GUARD_MAX
	}

	public enum ABILITY_CORE_BREAKER
	{
		ABILITY_CORE_BREAKER_ATTACK,
		ABILITY_CORE_BREAKER_BARRIER,
		ABILITY_CORE_BREAKER_HEAL,
		ABILITY_CORE_BREAKER_SILENCE,
		ABILITY_CORE_BREAKER_COLOR_SEALED,
		ABILITY_CORE_BREAKER_COLOR_CHANGE,
		ABILITY_CORE_BREAKER_ROCK,
		ABILITY_CORE_BREAKER_MAX
	}

	public enum ABILITY_STATE_GUARD
	{
		ABILITY_STATE_GUARD_BIND,
		ABILITY_STATE_GUARD_MAX
	}

	public enum SEQ_WEAPON
	{
		INIT,
		UNIT_CHECK,
		LOAD,
		CUTIN,
		SKILL_EFFECT,
		EXEC,
		PIECE_DROP,
		DARKNESS_PIECE,
		WAIT,
		SKILL_END,
		END
	}

	public enum _BATTLE_RESULT_CODE
	{
		_GAME_OVER,
		_CLEAR,
		_RETIRE,
		_RESUME_REFUSE
	}

	public enum _COMBO_ANIME_TYPE
	{
		_COMBO_ANIME_TYPE_NONE,
		_COMBO_ANIME_TYPE_SHOW,
		_COMBO_ANIME_TYPE_HIDE,
		_COMBO_ANIME_TYPE_INCREASE
	}

	public enum _EFFECT_STATE
	{
		_EFFECT_STATE_NONE,
		_EFFECT_STATE_ACTIVE
	}

	public enum _PIECE_COLOR
	{
		_PIECE_COLOR_FIRE,
		_PIECE_COLOR_WATER,
		_PIECE_COLOR_THUNDER,
		_PIECE_COLOR_LIGHT,
		_PIECE_COLOR_DARK,
		_PIECE_COLOR_MAX
	}

	public enum _DMG_VIEW_TYPE
	{
		_NORMAL,
		_CONTINUOUS
	}

	public enum _RESULT_STATE
	{
		_RESULT_STATE_LOSE,
		_RESULT_STATE_WIN,
		_RESULT_STATE_RETIRE
	}

	public enum _EFFECT_TYPE
	{
		_PARTICLE_ONLY,
		_ANIMATION,
		_NONE = 0
	}

	public enum _EMOTION_STATE
	{
		_NORMAL,
		_WIN,
		_START
	}

	public enum ACTION_SKILL_CATEGORY
	{
		ACTION_SKILL_CATEGORY_FIRST_SKILL_GROWTH,
		ACTION_SKILL_CATEGORY_FIRST_ASSIST,
		ACTION_SKILL_CATEGORY_FIRST,
		ACTION_SKILL_CATEGORY_RECOVER,
		ACTION_SKILL_CATEGORY_ASSIST,
		ACTION_SKILL_CATEGORY_ATTACK_RECOVER,
		ACTION_SKILL_CATEGORY_ATTACK_ASSIST,
		ACTION_SKILL_CATEGORY_OTHER
	}

	public enum SKILL_EMOTION_TYPE
	{
		SKILL_EMOTION_TYPE_NONE,
		SKILL_EMOTION_TYPE_RECOVER
	}

	public struct DEAD_ENEMY
	{
		public int dataIndex;

		public int positionId;

		public float localX;

		public float localY;
	}

	public enum GIMMICK_TARGE_PIECE
	{
		NONE,
		OTHER_ATTRIBUTE_PIECE
	}

	/// <summary>
	/// One board cell: pzl is an index into this.pzl or -1 when the cell is empty, bgObjSprite is
	/// the floor tile whose alpha and tint the code below adjusts, and a gimmickType of 0 marks a
	/// cell that may be darkened.
	/// </summary>
	public struct PUZZLE_MAS
	{
		public float x;

		public float y;

		public float touchX;

		public float touchY;

		public float touchWidth;

		public float touchHeight;

		public float scale;

		public int pzl;

		public GameObject bgObj;

		public UISprite bgObjSprite;

		public float bgObjFadeValue;

		public int bgObjFadeCount;

		public int gimmickType;

		public bool heal;

		public int healUserId;

		public List<PuzzleMasParam> healParam;

		public GameObject healObj;

		public GameObject healEffectObj;
	}

	public struct PuzzleMasParam
	{
		public int turn;

		public int point;
	}

	/// <summary>
	/// Column (indexX) and row (indexY) into pzlMas; the code here treats -1 in either field as no
	/// cell found.
	/// </summary>
	public struct SELECT_MAS_INDEX
	{
		public int indexX;

		public int indexY;
	}

	public enum _SEQ_ACTION_SKILL_CHECK
	{
		_SEQ_ACTION_SKILL_CHECK_INIT,
		_SEQ_ACTION_SKILL_CHECK_JUDGE,
		_SEQ_ACTION_SKILL_CHECK_TARGET_EFFECT,
		_SEQ_ACTION_SKILL_CHECK_END
	}

	public enum _SEQ_ACTION_SKILL_CHANGE_COLOR
	{
		_SEQ_ACTION_SKILL_CHANGE_COLOR_INIT,
		_SEQ_ACTION_SKILL_CHANGE_COLOR_CHECK,
		_SEQ_ACTION_SKILL_CHANGE_COLOR_TARGET_EFFECT,
		_SEQ_ACTION_SKILL_CHANGE_COLOR_SKILL,
		_SEQ_ACTION_SKILL_CHANGE_COLOR_END
	}

	private struct EFFECT_INS_DATA
	{
		public _EFFECT_STATE effectState;

		public GameObject effectObj;
	}

	public enum PVP_REVERSAL_TYPE
	{
		_NONE,
		REVERSAL_1,
		REVERSAL_2
	}

	public enum _PVP_BATTLE_STEP
	{
		FIRST_SKILL,
		ATTACK,
		END
	}

	public enum PVP_TURN_CHANGE_TYPE
	{
		NORMAL,
		ATTACK_START
	}

	public struct UNIT_ATTRIBUTE_INFO
	{
		public monsterMasterData.MONSTER_ATTRIBUTE attribute;

		public int num;
	}

	public struct PLAYER_DATA
	{
		public int lv;

		public int exp;

		public int stamina;
	}

	public struct COMBO_INFO
	{
		public int index;

		public int evalution;
	}

	public struct ARTIFACT_PARTICLE_INFO
	{
		public int artifactIdx;

		public int unitIdx;
	}

	public enum MULTI_CONNECT_WAIT_MESSAGE
	{
		MULTI_CONNECT_WAIT_MESSAGE_USER_ACTION,
		MULTI_CONNECT_WAIT_MESSAGE_CONTINUE
	}

	public struct MAGIC_HAND_DATA
	{
		public int conditionType;

		public int damage;
	}

	/// <summary>
	/// Puts a darkness cover on each occupied board piece except broken spaces and enemy cores, and
	/// spawns a blindness particle on each only when the prefab is set. The sound plays once after
	/// the scan even if no piece was covered.
	/// </summary>
	private void initWeaponDarknessPieceCover()
	{
		for (int i = 0; i < FIELD_WIDTH; i++)
		{
			for (int j = 0; j < FIELD_HEIGHT; j++)
			{
				int piece = this.pzlMas[i][j].pzl;
				if (piece == -1)
				{
					continue;
				}
				if (this.checkBrokenSpace(piece))
				{
					continue;
				}
				if (this.checkEnemyCore(this.pzl[piece].type, true))
				{
					continue;
				}
				this.pzl[piece].initPieceCoverDarkness();
				if (this.pieceBlindnessEffectPrefab != null)
				{
					this.loadEffectDataParticle(this.pieceBlindnessEffectPrefab, this.pzl[piece].getWorldPos().x, this.pzl[piece].getWorldPos().y, 2f, false);
				}
			}
		}
		GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_WEAPON_PIECE_BLINDNESS_EFFECT, false, false, 3);
	}

	/// <summary>
	/// Uses the same skip rules as initWeaponDarknessPieceCover, so broken spaces and enemy cores
	/// get no fade call.
	/// </summary>
	private void virticalFadeWeaponDarknessPieceCover()
	{
		for (int i = 0; i < FIELD_WIDTH; i++)
		{
			for (int j = 0; j < FIELD_HEIGHT; j++)
			{
				int piece = this.pzlMas[i][j].pzl;
				if (piece == -1)
				{
					continue;
				}
				if (this.checkBrokenSpace(piece))
				{
					continue;
				}
				if (this.checkEnemyCore(this.pzl[piece].type, true))
				{
					continue;
				}
				this.pzl[piece].virticalFadePieceCoverDarkness();
			}
		}
	}

	/// <summary>
	/// Unlike the init and fade passes, only empty cells are skipped, so every occupied piece,
	/// broken spaces and enemy cores included, has its darkness cover ended.
	/// </summary>
	private void endWeaponDarknessPieceCover()
	{
		for (int i = 0; i < FIELD_WIDTH; i++)
		{
			for (int j = 0; j < FIELD_HEIGHT; j++)
			{
				int piece = this.pzlMas[i][j].pzl;
				if (piece == -1)
				{
					continue;
				}
				this.pzl[piece].endPieceCoverDarkness();
			}
		}
	}

	/// <summary>
	/// In PvP the floor is dark when either side still holds stocked darkness pieces (for example 0
	/// for the player and 2 for the enemy gives 2 &gt; 0, so true). In other modes only
	/// m_weaponDarknessPieceUsed counts, and weaponSkillPieceDarkness sets it.
	/// </summary>
	private bool ckeckDarknessFloorBg()
	{
		if (GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_PVP)
		{
			int stockedDarkness = BattlePlayer.getStockPieceDarkness() + BattleEnemyPlayer.getStockPieceDarkness();
			if (stockedDarkness > 0)
			{
				return true;
			}
		}
		else if (this.m_weaponDarknessPieceUsed)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Retints every floor tile and keeps its current transparency: the sprite alpha (0 to 1) is
	/// scaled to 0 to 255 for Util.convertColor, so an alpha of 0.5 is passed as 127.5.
	/// </summary>
	private void updatePuzzleFloorBgDarkness()
	{
		bool darkFloor = this.ckeckDarknessFloorBg();
		for (int i = 0; i < FIELD_WIDTH; i++)
		{
			for (int j = 0; j < FIELD_HEIGHT; j++)
			{
				float alpha = this.pzlMas[i][j].bgObjSprite.alpha * 255f;
				// Only plain cells (gimmickType 0) get the grey 100,100,100 tint; gimmick cells
				// stay white even when the floor is dark.
				if (darkFloor && this.pzlMas[i][j].gimmickType == 0)
				{
					this.pzlMas[i][j].bgObjSprite.color = Util.convertColor(100f, 100f, 100f, alpha);
				}
				else
				{
					this.pzlMas[i][j].bgObjSprite.color = Util.convertColor(255f, 255f, 255f, alpha);
				}
			}
		}
	}

	private void clearWeaponSlashWaitFlag(ref battlePlayerData _battlePlayer)
	{
		for (int i = 0; i < _battlePlayer.unitData.Length; i++)
		{
			_battlePlayer.unitData[i].equipWeaponData.clearSlashWaitFlag();
		}
	}

	/// <summary>
	/// Advances the weapon slash of one unit by one step per call and returns true only on a call
	/// that reaches END. END does not change m_seqWeaponSlash, so later calls keep returning true
	/// until the sequence is set back to INIT.
	/// </summary>
	private bool weaponSlashMain(ref battlePlayerData _battlePlayer, int _unit)
	{
		bool result = false;
		switch (m_seqWeaponSlash)
		{
		case _SEQ_WEAPON_SLASH.INIT:
			// Targets and effect objects left from an earlier slash are dropped before this one is
			// decided.
			m_weaponSlashTargetList.Clear();
			clearWeaponSlashEffectList();
			if (_battlePlayer.unitData[_unit].equipWeaponData.checkSlashTrigger())
			{
				// Target entries can be -1; the effect and damage steps skip those entries.
				m_weaponSlashTargetList = getUnitAttackTargetEnemyList(false, false);
				if (m_weaponSlashTargetList.Count > 0)
				{
					if (_battlePlayer.unitData[_unit].equipWeaponData.checkSlashWaitFlag())
					{
						// When the unit has its slash wait flag set, the effects start 0.5 seconds
						// later instead of at once.
						m_weaponSlashWait = 0.5f;
						m_seqWeaponSlash = _SEQ_WEAPON_SLASH.WAIT;
					}
					else
					{
						m_seqWeaponSlash = _SEQ_WEAPON_SLASH.EFFECT_INIT;
					}
				}
				else
				{
					m_seqWeaponSlash = _SEQ_WEAPON_SLASH.END;
				}
			}
			else
			{
				m_seqWeaponSlash = _SEQ_WEAPON_SLASH.END;
			}
			break;
		case _SEQ_WEAPON_SLASH.WAIT:
			// The check comes before the decrement, so the step changes one frame after the timer
			// drops to zero or below: with 0.5 and a deltaTime of 0.2, the frames see 0.5, 0.3,
			// 0.1 and -0.1, and the fourth frame moves on.
			if (m_weaponSlashWait <= 0f)
			{
				m_seqWeaponSlash = _SEQ_WEAPON_SLASH.EFFECT_INIT;
			}
			m_weaponSlashWait -= Time.deltaTime;
			break;
		case _SEQ_WEAPON_SLASH.EFFECT_INIT:
			// One slash particle is spawned per valid target, tinted by the weapon's attribute.
			_battlePlayer.unitData[_unit].setWeaponAttack();
			setWeaponSlashEffectTargetEnemy(_battlePlayer.unitData[_unit].equipWeaponData.getEquipWeaponAttribute());
			m_seqWeaponSlash = _SEQ_WEAPON_SLASH.EFFECT;
			break;
		case _SEQ_WEAPON_SLASH.EFFECT:
			// Waits until no spawned particle is still playing; with no prefab the list is empty
			// and this passes at once.
			if (checkFinishWeaponSlashEffect())
			{
				m_seqWeaponSlash = _SEQ_WEAPON_SLASH.ATTACK;
			}
			break;
		case _SEQ_WEAPON_SLASH.ATTACK:
			// Damage is applied in a single call for all targets, followed by a fixed 0.5 second
			// pause before END.
			setWeaponSlashDamage(ref _battlePlayer, _unit);
			m_weaponSlashWait = 0.5f;
			m_seqWeaponSlash = _SEQ_WEAPON_SLASH.ATTACK_WAIT;
			break;
		case _SEQ_WEAPON_SLASH.ATTACK_WAIT:
			if (m_weaponSlashWait <= 0f)
			{
				m_seqWeaponSlash = _SEQ_WEAPON_SLASH.END;
			}
			m_weaponSlashWait -= Time.deltaTime;
			break;
		case _SEQ_WEAPON_SLASH.END:
			// Clears the slash trigger and wait flag on every unit of BattlePlayer, and of
			// BattleEnemyPlayer in PvP, whatever _battlePlayer was passed in.
			clearWeaponSlashInfo();
			result = true;
			break;
		}
		return result;
	}

	/// <summary>
	/// Target indices point into BattleEnemyPlayer.unitData when checkTargetEnemyPlayer is true and
	/// into enemyList otherwise. The critical hit sound plays once even if every entry was -1.
	/// </summary>
	private void setWeaponSlashEffectTargetEnemy(int _attribute)
	{
		for (int i = 0; i < m_weaponSlashTargetList.Count; i++)
		{
			int target = m_weaponSlashTargetList[i];
			if (target == -1)
			{
				continue;
			}
			float _x;
			float _y;
			if (checkTargetEnemyPlayer())
			{
				_x = BattleEnemyPlayer.unitData[target].getWorldPos().x;
				_y = BattleEnemyPlayer.unitData[target].getWorldPos().y;
			}
			else
			{
				_x = enemyList[target].getWorldPos().x;
				_y = enemyList[target].getWorldPos().y;
			}
			setWeaponSlashEffectList(_x, _y, _attribute);
		}
		GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_HIT_CRITICAL, false, false, 3);
	}

	/// <summary>
	/// Without a prefab nothing is spawned or added. Only X and Y are set on the new object, under
	/// unitSkillEffectParent. Stop, Clear and Play restart the particle from an empty state, so
	/// checkFinishWeaponSlashEffect sees it as playing.
	/// </summary>
	private void setWeaponSlashEffectList(float _x, float _y, int _attribute)
	{
		if (m_weaponSlashEffectPrefab == null)
		{
			return;
		}
		GameObject effect = (GameObject)UnityEngine.Object.Instantiate(m_weaponSlashEffectPrefab);
		effect.transform.parent = unitSkillEffectParent.transform;
		Util.SetX(effect.transform, _x);
		Util.SetY(effect.transform, _y);
		if (effect.GetComponent<ParticleColorChange>() != null)
		{
			effect.GetComponent<ParticleColorChange>().changeColor((monsterMasterData.MONSTER_ATTRIBUTE)_attribute, monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_NONE);
		}
		effect.SetActive(true);
		effect.particleSystem.Stop();
		effect.particleSystem.Clear();
		effect.particleSystem.Play();
		m_weaponSlashEffectList.Add(effect);
	}

	/// <summary>
	/// Destroys each live effect and empties the list. Resources.UnloadUnusedAssets is called only
	/// when at least one object was destroyed.
	/// </summary>
	private void clearWeaponSlashEffectList()
	{
		bool destroyedAny = false;
		for (int i = 0; i < m_weaponSlashEffectList.Count; i++)
		{
			if (m_weaponSlashEffectList[i] != null)
			{
				UnityEngine.Object.Destroy(m_weaponSlashEffectList[i]);
				m_weaponSlashEffectList[i] = null;
				destroyedAny = true;
			}
		}
		m_weaponSlashEffectList.Clear();
		if (destroyedAny)
		{
			Resources.UnloadUnusedAssets();
		}
	}

	/// <summary>
	/// Entries that are null count as finished, so an empty or fully destroyed list returns true.
	/// </summary>
	private bool checkFinishWeaponSlashEffect()
	{
		for (int i = 0; i < m_weaponSlashEffectList.Count; i++)
		{
			if (!(m_weaponSlashEffectList[i] == null) && m_weaponSlashEffectList[i].particleSystem.isPlaying)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Damage of one slash against one target. The base is the unit's attack power scaled by the
	/// weapon's skill add point through getSkillParam. The element coefficient follows, and against
	/// enemyList targets also skill defense, core barrier and flat turn defense. The result is
	/// floored at 1. As side effects it sets the unit's attack attribute fields and raises
	/// maxDamage and battleTotalDamage.
	/// </summary>
	private int getWeaponSlashAttack(ref battlePlayerData _battlePlayer, int _unit, int _enemy)
	{
		int damage = 0;
		damage = this.getSkillParam(_battlePlayer.unitData[_unit].getAttackPower(), _battlePlayer.unitData[_unit].equipWeaponData.getEquipSkillAddPoint());
		int weaponSlashPiece = _battlePlayer.unitData[_unit].equipWeaponData.getWeaponSlashPiece();
		// With fewer than 3 slash pieces, the base damage is not passed through getUnitAttackCalc.
		if (weaponSlashPiece >= 3)
		{
			damage = this.getUnitAttackCalc(damage, weaponSlashPiece);
		}
		// The attribute and evaluation fields are reset to NORMAL/NONE first, so a target that
		// takes no element scaling does not keep values from an earlier attack.
		_battlePlayer.unitData[_unit].attackAttributeEvalution = GameBattle2Constant._ATK_EVALUATION._ATK_EVALUATION_NORMAL;
		_battlePlayer.unitData[_unit].attackSubAttributeEvalution = GameBattle2Constant._ATK_EVALUATION._ATK_EVALUATION_NORMAL;
		_battlePlayer.unitData[_unit].attackDamageAttribute = monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_NONE;
		_battlePlayer.unitData[_unit].attackDamageSubAttribute = monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_NONE;
		monsterMasterData.MONSTER_ATTRIBUTE equipWeaponAttribute = (monsterMasterData.MONSTER_ATTRIBUTE)_battlePlayer.unitData[_unit].equipWeaponData.getEquipWeaponAttribute();
		// Attack weakening zeroes the base damage. Because of the damage > 0 checks below, the
		// element and defence scaling is then skipped and the attribute fields keep the
		// NORMAL/NONE values set just above.
		if (_battlePlayer.unitData[_unit].skillData.checkActionSKillAttackWeakening())
		{
			damage = 0;
		}
		if (this.checkTargetEnemyPlayer())
		{
			if (damage > 0)
			{
				_battlePlayer.unitData[_unit].attackDamageAttribute = equipWeaponAttribute;
				float attributeCoefficient = getAttributeCoefficient(equipWeaponAttribute, BattleEnemyPlayer.unitData[_enemy].attribute);
				_battlePlayer.unitData[_unit].attackAttributeEvalution = GameBattle2Constant.instance.getAttackEvalution(equipWeaponAttribute, BattleEnemyPlayer.unitData[_enemy].attribute);
				damage = getSkillParamForFloat(damage, attributeCoefficient);
			}
		}
		else
		{
			if (damage > 0)
			{
				_battlePlayer.unitData[_unit].attackDamageAttribute = equipWeaponAttribute;
				float attributeCoefficient2 = getAttributeCoefficient(equipWeaponAttribute, enemyList[_enemy].attribute);
				_battlePlayer.unitData[_unit].attackAttributeEvalution = GameBattle2Constant.instance.getAttackEvalution(equipWeaponAttribute, enemyList[_enemy].attribute);
				damage = getSkillParamForFloat(damage, attributeCoefficient2);
				// Skill defense is applied only to enemyList targets; a player-unit target in PvP
				// gets just the element coefficient.
				float skillDefenseUp = enemyList[_enemy].getSkillDefenseUp(equipWeaponAttribute, _battlePlayer.unitData[_unit].getMonsterTribe(), false);
				damage = getSkillParamForFloat(damage, skillDefenseUp);
			}
			// The barrier reduction and turn defense apply even after weakening has zeroed the
			// damage; the floor below then brings the result back to 1.
			if (enemyList[_enemy].coreBarrierNum > 0)
			{
				damage -= getSkillParam(damage, enemyList[_enemy].coreBarrierPoint);
			}
			damage -= enemyList[_enemy].getTurnDefense();
		}
		// The floor means every slash deals at least 1 here: for example 30 damage against a turn
		// defense of 50 gives -20, which becomes 1.
		if (damage <= 0)
		{
			damage = 1;
		}
		// maxDamage and battleTotalDamage take this floored value before setWeaponSlashDamage can
		// zero it with checkDamageInvalid.
		if (maxDamage < damage)
		{
			maxDamage = damage;
		}
		battleTotalDamage += damage;
		return damage;
	}

	/// <summary>
	/// Applies one slash to every valid target in m_weaponSlashTargetList. A target for which
	/// checkDamageInvalid holds still receives a setEnemyDamage call, with damage 0.
	/// </summary>
	private void setWeaponSlashDamage(ref battlePlayerData _battlePlayer, int _unit)
	{
		int target = -1;
		int damage = 0;
		for (int i = 0; i < m_weaponSlashTargetList.Count; i++)
		{
			target = m_weaponSlashTargetList[i];
			if (target == -1)
			{
				continue;
			}
			damage = getWeaponSlashAttack(ref _battlePlayer, _unit, target);
			if (checkDamageInvalid(_unit, target, 0))
			{
				damage = 0;
			}
			setEnemyDamage(_unit, target, damage, 0, false, 0, false, false, false, _DMG_VIEW_TYPE._NORMAL, true);
		}
	}

	/// <summary>
	/// Resets the trigger and wait flag of the slash on all player units, and on all enemy player
	/// units in PvP, so no unit starts the next slash sequence with a stale trigger.
	/// </summary>
	private void clearWeaponSlashInfo()
	{
		for (int i = 0; i < BattlePlayer.unitData.Length; i++)
		{
			BattlePlayer.unitData[i].equipWeaponData.clearSlashTrigger();
			BattlePlayer.unitData[i].equipWeaponData.clearSlashWaitFlag();
		}
		if (GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_PVP)
		{
			for (int j = 0; j < BattleEnemyPlayer.unitData.Length; j++)
			{
				BattleEnemyPlayer.unitData[j].equipWeaponData.clearSlashTrigger();
				BattleEnemyPlayer.unitData[j].equipWeaponData.clearSlashWaitFlag();
			}
		}
	}

	/// <summary>
	/// Erases up to _num random pieces whose attribute differs from _otherAttribute. Each pick
	/// leaves the candidate list, so no piece is erased twice. For example, _num 3 with 2
	/// candidates erases both and then stops. _weaponSkillAttribute is passed to
	/// targetIndexPieceErase.
	/// </summary>
	private void weaponSkillPieceEraseOtherAttribute(int _otherAttribute, int _num, int _weaponSkillAttribute)
	{
		List<int> candidates = new List<int>();
		bool erasedAny = false;
		for (int i = 0; i < FIELD_WIDTH; i++)
		{
			for (int j = 0; j < FIELD_HEIGHT; j++)
			{
				int piece = this.pzlMas[i][j].pzl;
				if (piece == -1)
				{
					continue;
				}
				if (this.checkBrokenSpace(piece))
				{
					continue;
				}
				if (this.checkEnemyCore(this.pzl[piece].type, true))
				{
					continue;
				}
				if (checkNotTargetPieceCondition(piece))
				{
					continue;
				}
				if (!this.equalAttribute(this.pzl[piece].type, (monsterMasterData.MONSTER_ATTRIBUTE)_otherAttribute))
				{
					candidates.Add(piece);
				}
			}
		}
		for (int k = 0; k < _num; k++)
		{
			if (candidates.Count <= 0)
			{
				break;
			}
			int index = this.random(0, candidates.Count);
			int chosenPiece = candidates[index];
			if (chosenPiece != -1)
			{
				this.targetIndexPieceErase(chosenPiece, pieceFireEffectPrefab, _weaponSkillAttribute);
				candidates.RemoveAt(index);
				erasedAny = true;
			}
		}
		// Both erase sounds play once for the whole skill, and only if at least one piece was
		// erased.
		if (erasedAny)
		{
			GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_DELETE1, false, false, 3);
			GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_WEAPON_PIECE_FIRE_EFFECT, false, false, 3);
		}
	}

	/// <summary>
	/// Picks one random row that has at least one eligible piece, then freezes up to _num random
	/// eligible pieces in that row only. If that row has 4 eligible pieces and _num is 6, all 4 are
	/// frozen. No eligible row means the skill does nothing and plays no sound.
	/// </summary>
	private void weaponSkillHorizontalPieceFreeze(int _transAttribute, int _num, int _userId)
	{
		bool frozeAny = false;
		List<int> candidateRows = new List<int>();
		List<int> candidatePieces = new List<int>();
		candidateRows.Clear();
		for (int i = 0; i < FIELD_HEIGHT; i++)
		{
			bool rowHasTarget = false;
			for (int j = 0; j < FIELD_WIDTH; j++)
			{
				// pzlMas is indexed [column][row], so the outer loop here walks rows
				// (FIELD_HEIGHT) and the inner one walks columns.
				int piece = this.pzlMas[j][i].pzl;
				if (piece == -1)
				{
					continue;
				}
				if (this.checkBrokenSpace(piece))
				{
					continue;
				}
				if (this.checkEnemyCore(this.pzl[piece].type, true))
				{
					continue;
				}
				if (checkNotTargetPieceCondition(piece))
				{
					continue;
				}
				rowHasTarget = true;
			}
			if (rowHasTarget)
			{
				candidateRows.Add(i);
			}
		}
		if (candidateRows.Count <= 0)
		{
			return;
		}
		int index = this.random(0, candidateRows.Count);
		int row = candidateRows[index];
		candidatePieces.Clear();
		// The chosen row is scanned again with the same filters to collect its pieces, since the
		// first pass kept only row numbers.
		for (int k = 0; k < FIELD_WIDTH; k++)
		{
			int piece = this.pzlMas[k][row].pzl;
			if (piece == -1)
			{
				continue;
			}
			if (this.checkBrokenSpace(piece))
			{
				continue;
			}
			if (this.checkEnemyCore(this.pzl[piece].type, true))
			{
				continue;
			}
			if (checkNotTargetPieceCondition(piece))
			{
				continue;
			}
			candidatePieces.Add(piece);
		}
		for (int l = 0; l < _num; l++)
		{
			if (candidatePieces.Count <= 0)
			{
				break;
			}
			index = this.random(0, candidatePieces.Count);
			int chosenPiece = candidatePieces[index];
			if (chosenPiece != -1)
			{
				this.setPieceFreezeCondition(chosenPiece, _transAttribute, _userId, true);
				frozeAny = true;
				candidatePieces.RemoveAt(index);
			}
		}
		if (frozeAny)
		{
			GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_WEAPON_PIECE_FREEZE_EFFECT, false, false, 3);
		}
	}

	/// <summary>
	/// Grants the unit's quick skill. The buff effect object is instantiated only while the weapon
	/// reports it as not yet loaded, but it is moved to the unit's position and the sound played on
	/// every call.
	/// </summary>
	private void weaponSkillUnitQuickSkill(ref battlePlayerData _battlePlayer, int _unit)
	{
		_battlePlayer.unitData[_unit].skillData.setQuickSkill();
		if (unitQuickBuffEffectPrefab != null && !_battlePlayer.unitData[_unit].equipWeaponData.checkLoadQuickEffect())
		{
			_battlePlayer.unitData[_unit].equipWeaponData.loadQuickSkillEffect((GameObject)UnityEngine.Object.Instantiate(unitQuickBuffEffectPrefab), puzzleDeleteEffectRoot);
		}
		_battlePlayer.unitData[_unit].equipWeaponData.setQuickSkillEffect(_battlePlayer.unitData[_unit].getWorldPos().x, _battlePlayer.unitData[_unit].getWorldPos().y);
		GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_WEAPON_UNIT_QUICK_BUFF_EFFECT, false, false, 3);
	}

	/// <summary>
	/// Heal per marked cell is _basePoint plus the unit's attack power scaled by _recoverPoint.
	/// Each iteration pops one stored board position from the weapon, and a position with x or y of
	/// -1 is used up without placing a heal.
	/// </summary>
	private void weaponSkillBoardHealErea(ref battlePlayerData _battlePlayer, int _unit, int _num, int _turn, int _basePoint, int _recoverPoint, int _userId)
	{
		int healPoint = _basePoint + this.getSkillParam(_battlePlayer.unitData[_unit].getAttackPower(), _recoverPoint);
		for (int i = 0; i < _num; i++)
		{
			battlePlayerUnitWeaponData.WeaponSkillTargetBoardPosition weaponSkillTargetBoardPosition = _battlePlayer.unitData[_unit].equipWeaponData.popSkillTargetBoardPosition();
			if (weaponSkillTargetBoardPosition.x != -1 && weaponSkillTargetBoardPosition.y != -1)
			{
				this.setHealBoard(weaponSkillTargetBoardPosition.x, weaponSkillTargetBoardPosition.y, _turn, healPoint, _userId, _battlePlayer.playerFlag);
			}
		}
	}

	/// <summary>
	/// In PvP the darkness pieces are added to the opposing player's stock, and
	/// ckeckDarknessFloorBg reads that stock. In other modes only m_weaponDarknessPieceUsed is set.
	/// The weapon call and setCreateEggColorLot run in both modes.
	/// </summary>
	private void weaponSkillPieceDarkness(ref battlePlayerData _battlePlayer, int _pieceNum, int _callAttribute, int _callValue)
	{
		battlePlayerData battlePlayerData = null;
		if (GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_PVP)
		{
			battlePlayerData = getBattleEnemyPlayer(_battlePlayer.playerUserId);
			if (battlePlayerData != null)
			{
				battlePlayerData.addPieceDarkness(_pieceNum);
			}
		}
		else
		{
			m_weaponDarknessPieceUsed = true;
		}
		_battlePlayer.setWeaponCall(_callAttribute, _callValue);
		this.setCreateEggColorLot();
	}

	private void weaponSkillCreateAntiPieceCore(ref battlePlayerData _battlePlayer, int _pieceNum, int _coreLife, int _coreAttribute, int _coreValue)
	{
		bool sealedAny = false;
		List<int> candidates = new List<int>();
		candidates.Clear();
		for (int i = 0; i < FIELD_WIDTH; i++)
		{
			for (int j = 0; j < FIELD_HEIGHT; j++)
			{
				// Candidates come from checkEnemyTargetPiece and not from the filter chain used by
				// the other skills.
				if (this.checkEnemyTargetPiece(i, j, false, 0, true))
				{
					candidates.Add(this.pzlMas[i][j].pzl);
				}
			}
		}
		for (int k = 0; k < _pieceNum; k++)
		{
			if (candidates.Count <= 0)
			{
				break;
			}
			int index = this.random(0, candidates.Count);
			int piece = candidates[index];
			if (piece == -1)
			{
				continue;
			}
			// Each chosen piece becomes a color-sealed core owned by this player, with the given
			// life and value. The cell's floor tile is hidden (alpha 0) and any condition effect
			// on the piece is destroyed.
			this.pzl[piece].setPlayerCoreColorSealed(_coreLife, this.getMonsterAttributeEggType((monsterMasterData.MONSTER_ATTRIBUTE)_coreAttribute), _coreValue, _battlePlayer.playerFlag);
			this.setEffectDataParticle(this.pieceChangeColorEffectData, this.pzl[piece].getWorldPos().x, this.pzl[piece].getWorldPos().y, 2f);
			SELECT_MAS_INDEX sELECT_MAS_INDEX = this.searchPuzzleMas(piece);
			if (sELECT_MAS_INDEX.indexX != -1 && sELECT_MAS_INDEX.indexY != -1)
			{
				this.pzlMas[sELECT_MAS_INDEX.indexX][sELECT_MAS_INDEX.indexY].bgObjSprite.alpha = 0f;
			}
			if (this.pzl[piece].conditionEffectObj != null)
			{
				this.pzl[piece].conditionEffectObj.SetActive(false);
				UnityEngine.Object.Destroy(this.pzl[piece].conditionEffectObj);
				this.pzl[piece].conditionEffectObj = null;
			}
			sealedAny = true;
			candidates.RemoveAt(index);
		}
		// updateEnemyCore runs even when no piece was sealed; only the sound depends on sealedAny.
		this.updateEnemyCore();
		if (sealedAny)
		{
			GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_SKILL_COLOR_CHANGE, false, false, 3);
		}
	}

	/// <summary>
	/// Takes up to _num random pieces of _targetAttribute and, for each, charges the player's units
	/// from that piece, counts it as deleted and erases it.
	/// </summary>
	private void weaponSkillPieceChargeTargetAttribute(ref battlePlayerData _battlePlayer, int _targetAttribute, int _num, int _weaponSkillAttribute)
	{
		List<int> candidates = new List<int>();
		bool erasedAny = false;
		for (int i = 0; i < FIELD_WIDTH; i++)
		{
			for (int j = 0; j < FIELD_HEIGHT; j++)
			{
				int piece = this.pzlMas[i][j].pzl;
				if (piece == -1)
				{
					continue;
				}
				if (this.checkBrokenSpace(piece))
				{
					continue;
				}
				if (this.checkEnemyCore(this.pzl[piece].type, true))
				{
					continue;
				}
				if (checkNotTargetPieceCondition(piece))
				{
					continue;
				}
				if (this.equalAttribute(this.pzl[piece].type, (monsterMasterData.MONSTER_ATTRIBUTE)_targetAttribute))
				{
					candidates.Add(piece);
				}
			}
		}
		for (int k = 0; k < _num; k++)
		{
			if (candidates.Count <= 0)
			{
				break;
			}
			int index = this.random(0, candidates.Count);
			int chosenPiece = candidates[index];
			if (chosenPiece != -1)
			{
				// The charge and the delete count read the piece's position and type before
				// targetIndexPieceErase runs on it.
				this.setPlayerUnitPieceCharge(ref _battlePlayer, chosenPiece, this.pzl[chosenPiece].getWorldPos().x, this.pzl[chosenPiece].getWorldPos().y);
				this.deleteCountPieceAttribute(this.pzl[chosenPiece].type);
				this.targetIndexPieceErase(chosenPiece, pieceFireEffectPrefab, _weaponSkillAttribute);
				candidates.RemoveAt(index);
				erasedAny = true;
			}
		}
		if (erasedAny)
		{
			GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_DELETE1, false, false, 3);
			GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_WEAPON_PIECE_FIRE_EFFECT, false, false, 3);
		}
	}

	/// <summary>
	/// Marks up to _num random stored board positions with the whirlwind condition. An entry is
	/// removed from the weapon's list only when its cell holds a piece. An invalid position or an
	/// empty cell uses up the iteration but stays in the list, so a later iteration can pick it
	/// again.
	/// </summary>
	private void weaponSkillPieceWhirlWind(ref battlePlayerData _battlePlayer, int _unit, int _num, int _point, int _attribute, int _userId)
	{
		bool markedAny = false;
		for (int i = 0; i < _num; i++)
		{
			if (_battlePlayer.unitData[_unit].equipWeaponData.m_weaponSkillTargetBoardPositionList.Count <= 0)
			{
				break;
			}
			int index = this.random(0, _battlePlayer.unitData[_unit].equipWeaponData.m_weaponSkillTargetBoardPositionList.Count);
			battlePlayerUnitWeaponData.WeaponSkillTargetBoardPosition weaponSkillTargetBoardPosition = _battlePlayer.unitData[_unit].equipWeaponData.m_weaponSkillTargetBoardPositionList[index];
			if (weaponSkillTargetBoardPosition.x != -1 && weaponSkillTargetBoardPosition.y != -1)
			{
				int piece = this.pzlMas[weaponSkillTargetBoardPosition.x][weaponSkillTargetBoardPosition.y].pzl;
				if (piece != -1)
				{
					setPieceWhirlWindCondition(piece, _point, _attribute, _userId, _battlePlayer.playerFlag);
					_battlePlayer.unitData[_unit].equipWeaponData.m_weaponSkillTargetBoardPositionList.RemoveAt(index);
					markedAny = true;
				}
			}
		}
		// The wind sound plays once, only if at least one piece was marked.
		if (markedAny)
		{
			GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_WEAPON_PIECE_WIND_EFFECT, false, false, 3);
		}
	}
}
