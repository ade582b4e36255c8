/*
 * Decides whether the acting enemy's selected skill can run, picks which player units it targets,
 * and carries out its board, summon, revive and piece effects. checkEnemySkillCancel sets the
 * acting enemy's aiNoTarget flag. Both enemySkillEffect and setEnemyTargetUnitList read that flag,
 * so it has to be refreshed first. A piece attack either flies a pooled trail particle to the
 * piece and applies the effect when the tween ends, or applies it at once when no particle slot is
 * free. State is shared with the rest of battleMain through enemyList, actEnemy, deadEnemyList,
 * pzl and pzlMas.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class battleMain : MonoBehaviour {
	// ==================================================================================================
	// 敵がスキルを使用できるかチェック
	// ==================================================================================================
	private void checkEnemySkillCancel() {
		// Clears and then re-derives aiNoTarget for enemyList[actEnemy] from its current action.
		// Each skill type has its own "nothing to act on" test, and any failing test sets the flag
		// to true. Because the flag is reset to false here, a value left from an earlier action
		// never carries over.
		int _type = enemyList[actEnemy].getActionType();
		int _attribute = enemyList[actEnemy].getActionAttribute();

		enemyList[actEnemy].aiNoTarget = false;
		if (_type == (int)ENEMY_SELECT_SKILL_TYPE.CHANGE_PIECE) {
			if (checkEnemyPieceTarget(_attribute) == false) {
				enemyList[actEnemy].aiNoTarget = true;
			}
		}
		if (_type == (int)ENEMY_SELECT_SKILL_TYPE.PIECE_REFLECT) {
			if (checkEnemyPieceTarget(_attribute) == false) {
				enemyList[actEnemy].aiNoTarget = true;
			}
		}
		if (_type == (int)ENEMY_SELECT_SKILL_TYPE.PIECE_CONDITION) {
			if (checkEnemyPieceTarget(_attribute) == false) {
				enemyList[actEnemy].aiNoTarget = true;
			}
		}
		// 蘇生
		if (_type == (int)ENEMY_SELECT_SKILL_TYPE.REVIVAL) {
			// Revival needs at least one dead enemy and a free slot. For example, with
			// floorEnemyMax 3 and three living enemies, the skill is blocked even if dead enemies
			// exist.
			if (deadEnemyList.Count <= 0 || floorEnemyMax <= enemyList.Count) {
				enemyList[actEnemy].aiNoTarget = true;
			}
		}
		// ヘルスパイス
		if (_type == (int)ENEMY_SELECT_SKILL_TYPE.PEDESTAL_DAMAGE) {
			// These core-piece skills stop once the enemy already owns as many cores of that kind
			// as the action's count allows. For example, with coreAttackNum 2 and getActionNum()
			// 2, the skill is blocked, and the piece check runs only while under the cap.
			if (enemyList[actEnemy].coreAttackNum >= enemyList[actEnemy].getActionNum()) {
				enemyList[actEnemy].aiNoTarget = true;
			}else if (checkEnemyPieceTarget(_attribute) == false) {
				enemyList[actEnemy].aiNoTarget = true;
			}
		}
		// わざとさっきゅん
		if (_type == (int)ENEMY_SELECT_SKILL_TYPE.PIECE_BARRIER) {
			if(enemyList[actEnemy].coreBarrierNum >= enemyList[actEnemy].getActionNum()) {
				enemyList[actEnemy].aiNoTarget = true;
			}else if (checkEnemyPieceTarget(_attribute) == false) {
				enemyList[actEnemy].aiNoTarget = true;
			}
		}
		// スキルパイス回復
		if (_type == (int)ENEMY_SELECT_SKILL_TYPE.PIECE_HEAL) {
			if (enemyList[actEnemy].coreHealNum >= enemyList[actEnemy].getActionNum()) {
				enemyList[actEnemy].aiNoTarget = true;
			}else if (checkEnemyPieceTarget(_attribute) == false) {
				enemyList[actEnemy].aiNoTarget = true;
			}
		}
		//スキル発動不可
		if (_type == (int)ENEMY_SELECT_SKILL_TYPE.PIECE_NO_SKILL) {
			if (enemyList[actEnemy].coreSilenceNum >= enemyList[actEnemy].getActionNum()) {
				enemyList[actEnemy].aiNoTarget = true;
			} else if (checkEnemyPieceTarget(_attribute) == false) {
				enemyList[actEnemy].aiNoTarget = true;
			}
		}
		//フロアギミック変更
		if (_type == (int)ENEMY_SELECT_SKILL_TYPE.FLOOR_GIMMICK_CHANGE) {
			if (checkEnemySkillChangeFloorBoard(actEnemy) == false) {
				enemyList[actEnemy].aiNoTarget = true;
			}
		}
		//パイス発生
		if (_type == (int)ENEMY_SELECT_SKILL_TYPE.PIECE_CONTINUOUS_APPEARANCE) {
			if (checkEnemyPieceTarget(_attribute) == false) {
				enemyList[actEnemy].aiNoTarget = true;
			}
		}
		//敵召喚
		if (_type == (int)ENEMY_SELECT_SKILL_TYPE.ENEMY_ADD) {
			if (floorEnemyMax <= enemyList.Count) {
				enemyList[actEnemy].aiNoTarget = true;
			} else {
				// Two conditions block the summon: no dead enemy's starting position is free, or
				// the summoned enemy's data index is missing or already matches a living enemy's
				// id. Both tests still run even after the first has set the flag.
				int pos = getEnemyCallPositionId();
				if(pos == -1) {
					enemyList[actEnemy].aiNoTarget = true;
				}
				int enemyIndex = getEnemyListsIndex(enemyList[actEnemy].getActionOptionValue1());
				if (enemyIndex == -1 || checkSetEnemyId(enemyIndex)) {
					enemyList[actEnemy].aiNoTarget = true;
				}
			}
		}
		//敵召喚2体目
		if (_type == (int)ENEMY_SELECT_SKILL_TYPE.ENEMY_CALL_2) {
				// Unlike ENEMY_ADD, this branch does not check floorEnemyMax or a free position.
				// Only the lookup and the duplicate-id test can block it.
				int enemyIndex = getEnemyListsIndex(enemyList[actEnemy].getActionOptionValue1());
				if (enemyIndex == -1 || checkSetEnemyId(enemyIndex)) {
					enemyList[actEnemy].aiNoTarget = true;
				}
		}
		//パイス背景変更
		if (_type == (int)ENEMY_SELECT_SKILL_TYPE.PIECE_BG_CHANGE) {
			if (checkEnemySkillChangeFloorBoardPieceBg(actEnemy) == false) {
				enemyList[actEnemy].aiNoTarget = true;
			}
		}
	}

	// ==================================================================================================
	// 敵のスキル対象ユニットを獲得
	// ==================================================================================================
	private List<int> setEnemyTargetUnitList(int _enemy) {
		// Builds the list of player unit indices hit by enemy _enemy, in the order they are
		// picked. memberList holds the indices of living units, and every pick removes one entry
		// so no unit is chosen twice. targetIndex always indexes memberList, not unitData. The
		// loop tries up to targetCase picks and ends early once memberList is empty.
		int rand;
		int hpMax = 0;
		int atkMax = 0;
		int pos = 0;
		float posMax = 0;
		float posMin = 0;
		// pierceFlag allows a random fallback when no rule picks anyone. targetOneFlag stops the
		// charm redirect. randLimitFlag stops the taunt and dance override. Only the attribute and
		// tribe limit types clear pierceFlag and set the other two.
		bool pierceFlag = true;
		bool targetOneFlag = false;
		bool randLimitFlag = false;
		int targetIndex = -1;
		int oneIndex = 0;
		// The action's count is the number of units to target, for example 3 for a three-target
		// skill.
		int targetCase = enemyList[_enemy].getActionNum();
		int targetType = 0;
		int _attribute = enemyList[_enemy].getActionAttribute();
		int _tribe = enemyList[_enemy].getActionTribe();
		int memberNo = 0;
		int memberIndex = 0;
		List<int> enemyTargetUnitList = new List<int>();
		List<int> memberList = new List<int>();
		List<int> targetListTribe = new List<int>();
		List<int> targetListRandLimit = new List<int>();

		enemyTargetUnitList.Clear();
		memberList.Clear();
		// The skill-specific target type is used only when the skill has a target. When aiNoTarget
		// is set, or the skill target is 0, the action's plain attack target type is used instead.
		if (enemyList[_enemy].aiNoTarget == false) {
			targetType = enemyList[_enemy].getActionSkillTarget();
		}
		if (targetType == 0) {
			targetType = enemyList[_enemy].getActionTarget();
		}

		// Runs before the living-member scan and before abilityTargeted and abilityCharm are read
		// below.
		setAbilityEnemyTarget(ref turnBattlePlayer);

		// A skill with nothing to act on still picks exactly one unit.
		if (enemyList[_enemy].aiNoTarget == true) {
			targetCase = 1;
		}

		for (int i = 0; i < BattlePlayer.unitData.Length; i++) {
			if (BattlePlayer.unitData[i].checkDead()) {
				continue;
			}
			memberList.Add(i);
		}

		memberIndex = -1;
		if (targetType == (int)ENEMY_SELECT_ATTACK_TARGET_TYPE.FIXED_1) {
			memberIndex = 0;
		} else if (targetType == (int)ENEMY_SELECT_ATTACK_TARGET_TYPE.FIXED_2) {
			memberIndex = 1;
		} else if (targetType == (int)ENEMY_SELECT_ATTACK_TARGET_TYPE.FIXED_3) {
			memberIndex = 2;
		} else if (targetType == (int)ENEMY_SELECT_ATTACK_TARGET_TYPE.FIXED_4) {
			memberIndex = 3;
		}
		// A fixed slot counts only if that many units exist and that unit is alive. Worked
		// example: FIXED_2 with three picks and unit 1 alive puts 1 first, leaving two picks for
		// the loop. If unit 1 is dead, all three picks come from the loop.
		if (memberIndex != -1 && BattlePlayer.unitData.Length >= (memberIndex + 1) && !BattlePlayer.unitData[memberIndex].checkDead()) {
			memberNo = memberList.IndexOf(memberIndex);
			if (memberNo != -1) {
				enemyTargetUnitList.Add(memberList[memberNo]);
				memberList.RemoveAt(memberNo);
				targetCase -= 1;
				// Clamps at zero when the action count was already 0.
				if (targetCase < 0) {
					targetCase = 0;
				}
			}
		}

		for (int i = 0; i < targetCase; i++) {
			//ターゲットのリストがなくなったら抜ける
			if (memberList.Count <= 0) {
				break;
			}

			targetIndex = -1;
			// Each branch below leaves targetIndex at -1 when it finds nobody. In that case the
			// fallback at the end of the loop decides what happens.
			if (targetType == (int)ENEMY_SELECT_ATTACK_TARGET_TYPE.RAND) {	//完全ランダム
				targetIndex = random(0, memberList.Count());
			} else if (targetType == (int)ENEMY_SELECT_ATTACK_TARGET_TYPE.WEAK_RAND) {	//優位ランダム
				// Takes the first member, in list order, for which checkAttributeWeak holds. It is
				// not random despite the type name.
				for (int j = 0; j < memberList.Count(); j++) {
					if (checkAttributeWeak(enemyList[_enemy].attribute, BattlePlayer.unitData[memberList[j]].attribute)) {
						targetIndex = j;
						break;
					}
				}
			} else if (targetType == (int)ENEMY_SELECT_ATTACK_TARGET_TYPE.HP_MAX) {	//HP最低
				// Picks the member with the lowest unitMaxHp. hpMax 0 means nothing has been seen
				// yet, so the first member always seeds it. For maxima 800, 500 and 900 the result
				// is the 500 unit, and on a tie the earlier member stays.
				hpMax = 0;
				for (int j = 0; j < memberList.Count(); j++) {
					pos = BattlePlayer.unitData[memberList[j]].unitMaxHp;
					if (hpMax > pos || hpMax == 0) {
						hpMax = pos;
						targetIndex = j;
					}
				}
			} else if (targetType == (int)ENEMY_SELECT_ATTACK_TARGET_TYPE.ATK_MAX) {	//攻撃力最高
				hpMax = 0;
				for (int j = 0; j < memberList.Count(); j++) {
					// Picks the highest getAttackPower(), using the same 0 seed rule. For attack
					// values 120, 300 and 300 the first 300 unit is chosen, because a later equal
					// value does not replace it.
					pos = BattlePlayer.unitData[memberList[j]].getAttackPower();
					if (hpMax < pos || hpMax == 0) {
						hpMax = pos;
						targetIndex = j;
					}
				}
			} else if (targetType == (int)ENEMY_SELECT_ATTACK_TARGET_TYPE.POS_JPMOST) {	//X座標最大
				posMax = 0;
				for (int j = 0; j < memberList.Count(); j++) {
					// Picks the largest dPosition.x. A member sitting exactly at x = 0 is treated
					// like an empty seed and is replaced by the next member.
					posMin = BattlePlayer.unitData[memberList[j]].dPosition.x;
					if (posMax < posMin || posMax == 0) {
						posMax = posMin;
						targetIndex = j;
					}
				}
			} else if (targetType == (int)ENEMY_SELECT_ATTACK_TARGET_TYPE.POS_FOREIGNER) {	//X座標最小
				posMax = 0;
				for (int j = 0; j < memberList.Count(); j++) {
					// Picks the smallest dPosition.x, with the same 0 seed rule as the branch
					// above.
					posMin = BattlePlayer.unitData[memberList[j]].dPosition.x;
					if (posMax > posMin || posMax == 0) {
						posMax = posMin;
						targetIndex = j;
					}
				}
			} else if (targetType == (int)ENEMY_SELECT_ATTACK_TARGET_TYPE.HP_MAX2) {	//HP最高
				hpMax = 0;
				for (int j = 0; j < memberList.Count(); j++) {
					// Picks the highest unitMaxHp, with the tie and seed rules of the other
					// maximum searches.
					pos = BattlePlayer.unitData[memberList[j]].unitMaxHp;
					if (hpMax < pos || hpMax == 0) {
						hpMax = pos;
						targetIndex = j;
					}
				}
			} else if (targetType == (int)ENEMY_SELECT_ATTACK_TARGET_TYPE.TAIHEN_WEAK_RAND) {	//有利属性
				for (int j = 0; j < memberList.Count(); j++) {
					if (checkAttributeStrong(enemyList[_enemy].attribute, BattlePlayer.unitData[memberList[j]].attribute)) {
						targetIndex = j;
						break;
					}
				}
			} else if (targetType == (int)ENEMY_SELECT_ATTACK_TARGET_TYPE.HP_PER_MAX) {	//HP%最低
				hpMax = 0;
				for (int j = 0; j < memberList.Count(); j++) {
					// The current HP share is truncated to a whole percent. For example, 450 of
					// 1000 gives 45. This branch keeps the lowest percentage.
					pos = (int)(BattlePlayer.unitData[memberList[j]].unitHp * 100f / BattlePlayer.unitData[memberList[j]].unitMaxHp);
					if (hpMax > pos || hpMax == 0) {
						hpMax = pos;
						targetIndex = j;
					}
				}
			} else if (targetType == (int)ENEMY_SELECT_ATTACK_TARGET_TYPE.HP_PER_MIN) {	//HP%最高
				hpMax = 0;
				for (int j = 0; j < memberList.Count(); j++) {
					// Same percentage as above, but this branch keeps the highest.
					pos = (int)(BattlePlayer.unitData[memberList[j]].unitHp * 100f / BattlePlayer.unitData[memberList[j]].unitMaxHp);
					if (hpMax < pos || hpMax == 0) {
						hpMax = pos;
						targetIndex = j;
					}
				}
			} else if (targetType == (int)ENEMY_SELECT_ATTACK_TARGET_TYPE.RECOVER_SKILL_TARGET) {	//回復スキルを持つか
				// Takes the first member in list order for whom checkUnitRecoverSkill holds.
				for (int j = 0; j < memberList.Count(); j++) {
					if (checkUnitRecoverSkill(memberList[j])) {
						targetIndex = j;
						break;
					}
				}
			} else if (targetType == (int)ENEMY_SELECT_ATTACK_TARGET_TYPE.ATK_ALL_TARGET) {	//全体攻撃スキルを持つか
				for (int j = 0; j < memberList.Count(); j++) {
					if (checkUnitAttackAllSkill(memberList[j])) {
						targetIndex = j;
						break;
					}
				}
			} else if (targetType == (int)ENEMY_SELECT_ATTACK_TARGET_TYPE.TRIBE_ONLY) {	//対象部族以外ランダム
				targetListTribe.Clear();
				// Collects positions of members whose tribe differs from the action's tribe, then
				// picks one of them at random.
				for (int j = 0; j < memberList.Count; j++) {
					if (_tribe != (int)BattlePlayer.unitData[memberList[j]].getMonsterTribe()) {
						targetListTribe.Add(j);
					}
				}
				if (targetListTribe.Count() > 0) {
					oneIndex = random(0, targetListTribe.Count());
					targetIndex = targetListTribe[oneIndex];
				}
			} else if (targetType == (int)ENEMY_SELECT_ATTACK_TARGET_TYPE.TARGET_ATTRIBUTE_LIMIT) {	//対象属性限定
				// Once this type has run, a failed match adds nobody for that pick instead of
				// falling back to a random unit. The pick is also exempt from the taunt and charm
				// overrides.
				pierceFlag = false;
				targetOneFlag = true;
				randLimitFlag = true;
				targetListRandLimit.Clear();
				for (int j = 0; j < memberList.Count; j++) {
					// Only members whose attribute equals the action's attribute are candidates.
					if (_attribute == (int)BattlePlayer.unitData[memberList[j]].attribute) {
						targetListRandLimit.Add(j);
					}
				}
				if (targetListRandLimit.Count() > 0) {
					oneIndex = random(0, targetListRandLimit.Count());
					targetIndex = targetListRandLimit[oneIndex];
				}
			} else if (targetType == (int)ENEMY_SELECT_ATTACK_TARGET_TYPE.TARGET_TRIBE_LIMIT) {	//対象部族限定
				pierceFlag = false;
				targetOneFlag = true;
				randLimitFlag = true;
				targetListRandLimit.Clear();
				for (int j = 0; j < memberList.Count; j++) {
					// Only members of the action's tribe are candidates, with the same flags as
					// the attribute limit.
					if (_tribe == (int)BattlePlayer.unitData[memberList[j]].getMonsterTribe()) {
						targetListRandLimit.Add(j);
					}
				}
				if (targetListRandLimit.Count() > 0) {
					oneIndex = random(0, targetListRandLimit.Count());
					targetIndex = targetListRandLimit[oneIndex];
				}
			}

			// A set counterTarget overrides every rule above, as long as that unit is still in
			// memberList. Once it has been picked and removed, later picks fall back to the normal
			// rules.
			if (enemyList[_enemy].counterTarget != -1) {
				for (int j = 0; j < memberList.Count; j++) {
					if (enemyList[_enemy].counterTarget == memberList[j]) {
						targetIndex = j;
					}
				}
			}

			// Taunting units always qualify, and dancing units qualify with their own chance. One
			// candidate is then chosen at random and overrides even a counterTarget. When no unit
			// qualifies, the earlier choice stands.
			if (randLimitFlag == false) {
				targetListRandLimit.Clear();
				//対象挑発などしてるユニットがいればそれが攻撃対象
				for (int j = 0; j < memberList.Count; j++) {
					if (BattlePlayer.unitData[memberList[j]].skillData.abilityTargeted) {
						targetListRandLimit.Add(j);
					} else if(BattlePlayer.unitData[memberList[j]].skillData.checkSkillDance()) {
						int skillRate = BattlePlayer.unitData[memberList[j]].skillData.getSkillDanceTargetRand();
						// A fresh roll is made for each dancing member on each pick. A skillRate
						// of 30 admits the unit when the roll is 30 or less.
						rand = random(0, 100);
						if(rand <= skillRate) {
							targetListRandLimit.Add(j);
						}
					}
				}
				if (targetListRandLimit.Count() > 0) {
					oneIndex = random(0, targetListRandLimit.Count());
					targetIndex = targetListRandLimit[oneIndex];
				}
			}

			if (targetIndex == -1) {
				//貫通指定か、誰が対象になったかの強制発動
				if (pierceFlag) {
					rand = random(0, memberList.Count());
					enemyTargetUnitList.Add(memberList[rand]);
					memberList.RemoveAt(rand);
				}
			} else {
				// If the chosen unit is charmed, another non-charmed member is picked at random.
				// If every member is charmed, the charmed one is kept.
				if (targetOneFlag == false && BattlePlayer.unitData[memberList[targetIndex]].skillData.abilityCharm) {
					//対象者が魅了の場合は他の人を選出する
					targetListRandLimit.Clear();
					for (int j = 0; j < memberList.Count(); j++) {
						if (BattlePlayer.unitData[memberList[j]].skillData.abilityCharm == false) {
							targetListRandLimit.Add(j);
						}
					}
					if(targetListRandLimit.Count > 0) {
						rand = random(0, targetListRandLimit.Count());
						targetIndex = targetListRandLimit[rand];
					}
				}
				// Removing the chosen unit keeps later picks from choosing it again.
				enemyTargetUnitList.Add(memberList[targetIndex]);
				memberList.RemoveAt(targetIndex);
			}
		}

		return enemyTargetUnitList;

	}

	// ==================================================================================================
	// フロアギミック変更スキル（毒床など）
	// ==================================================================================================
	private void enemySkillChangeFloorBoard(int _enemy) {
		// Makes each board cell match checkEnemyPieceAttackBoard. Cells it marks become SP_BROKEN
		// pieces with their piece object and heal board removed. Unmarked cells that were broken
		// are refreshed with a colour from getNotAdjacentColor, and their background sprite is
		// shown again. Empty cells (pzl == -1) are skipped, and cells already in the right state
		// are left alone.
		int pzlNo;
		gb2Puzzle._PZL_TYPE type;
		for (int i = 0; i < FIELD_WIDTH; i++) {
			for (int j = 0; j < FIELD_HEIGHT; j++) {
				pzlNo = pzlMas[i][j].pzl;
				if (pzlNo == -1) {
					continue;
				}

				if (checkEnemyPieceAttackBoard(_enemy, i, j)) {
					// The type check keeps an already broken piece from being deleted and
					// re-broken each time the skill runs.
					if (pzl[pzlNo].type != gb2Puzzle._PZL_TYPE._PZL_TYPE_SP_BROKEN) {
						deletePieceObject(pzlNo);
						pzl[pzlNo].setSpBroken();
						deleteHealBoard(i, j);
					}
				}else {
					if(pzl[pzlNo].type == gb2Puzzle._PZL_TYPE._PZL_TYPE_SP_BROKEN) {
						type = getNotAdjacentColor(i, j);
						pzl[pzlNo].setRefresh(type);
						pzlMas[i][j].bgObjSprite.alpha = 1;
					}
				}

			}
		}
	}

	// ==================================================================================================
	// フロアギミック変更スキル（パイス背景など）
	// ==================================================================================================
	private void enemySkillChangeFloorBoardPieceBg(int _enemy) {
		// Sets every cell's gimmickType to the value getEnemyChangeBoardPieceBgType returns for
		// this enemy. The sprite name is rewritten only where the type actually changes.
		int gimmickType;
		for (int i = 0; i < FIELD_WIDTH; i++) {
			for (int j = 0; j < FIELD_HEIGHT; j++) {
				gimmickType = getEnemyChangeBoardPieceBgType(_enemy, i, j);
				if(pzlMas[i][j].gimmickType != gimmickType) {
					pzlMas[i][j].gimmickType= gimmickType;
					pzlMas[i][j].bgObjSprite.spriteName = getFloorGimmickSpriteName(pzlMas[i][j].gimmickType);
				}
			}
		}
	}


	// ==================================================================================================
	// スキル実行するか判定（リソース存在チェック）
	// ==================================================================================================
	private bool enemySkillEffect() {
		// Returns whether the acting enemy's skill should play. It returns false whenever
		// aiNoTarget is set, so checkEnemySkillCancel must run first. Otherwise it returns true
		// only for the skill types listed, and any other type gets false.
		int type = enemyList[actEnemy].getActionType();
		if (enemyList[actEnemy].aiNoTarget) {
			return false;
		}
		if (type == (int)ENEMY_SELECT_SKILL_TYPE.CHANGE_PIECE) { return true; }
		if (type == (int)ENEMY_SELECT_SKILL_TYPE.PIECE_REFLECT) { return true; }
		if (type == (int)ENEMY_SELECT_SKILL_TYPE.PIECE_CONDITION) { return true; }
		if (type == (int)ENEMY_SELECT_SKILL_TYPE.PIECE_CHANGE_COLOR) { return true; }			//[ジェネレート！]
		if (type == (int)ENEMY_SELECT_SKILL_TYPE.PIECE_DISABLE) { return true; }
		if (type == (int)ENEMY_SELECT_SKILL_TYPE.REVIVAL) { return true; }						//[祝福の石像]
		if (type == (int)ENEMY_SELECT_SKILL_TYPE.PIECE_COLOR_SEALED) { return true; }
		if (type == (int)ENEMY_SELECT_SKILL_TYPE.PIECE_COLOR_CORE) { return true; }
		if (type == (int)ENEMY_SELECT_SKILL_TYPE.PEDESTAL_DAMAGE) { return true; }				//[ヘルスパイス]
		if (type == (int)ENEMY_SELECT_SKILL_TYPE.PIECE_BARRIER) { return true; }				//[わざとさっきゅん]
		if (type == (int)ENEMY_SELECT_SKILL_TYPE.PIECE_HEAL) { return true; }					//[スキルパイス回復]
		if (type == (int)ENEMY_SELECT_SKILL_TYPE.PIECE_ROCK) { return true; }
		if (type == (int)ENEMY_SELECT_SKILL_TYPE.PIECE_NO_SKILL) { return true; }				//[スキル発動不可]
		if (type == (int)ENEMY_SELECT_SKILL_TYPE.FLOOR_GIMMICK_CHANGE) { return true; }			//[フロアギミック変更]
		if (type == (int)ENEMY_SELECT_SKILL_TYPE.PIECE_CONTINUOUS_APPEARANCE) { return true; }	//[パイス発生]
		if (type == (int)ENEMY_SELECT_SKILL_TYPE.ENEMY_ADD) { return true; }					//[敵召喚]
		if (type == (int)ENEMY_SELECT_SKILL_TYPE.ENEMY_IMMUNITY) { return true; }				//[被ダメージ無効](エフェクトなし)
		if (type == (int)ENEMY_SELECT_SKILL_TYPE.BEHAVIOR_FIX_TRANSITION) { return true; }		//[挙動固定行動遷移](エフェクトなし　攻撃時エフェクトあり)
		if (type == (int)ENEMY_SELECT_SKILL_TYPE.ENEMY_ATTACK_UP) { return true; }
		//32, 33
		if (type == (int)ENEMY_SELECT_SKILL_TYPE.ENEMY_DEFENSE_UP) { return true; }
		if (type == (int)ENEMY_SELECT_SKILL_TYPE.ENEMY_HP_RECOVER) { return true; }
		if (type == (int)ENEMY_SELECT_SKILL_TYPE.ENEMY_CALL_2){ return true; }					//[敵追加２体目召喚]
		if (type == (int)ENEMY_SELECT_SKILL_TYPE.PIECE_OUTBREAK) { return true; }					//[パイス感染拡大]boss98
		if (type == (int)ENEMY_SELECT_SKILL_TYPE.ENEMY_TRANSFORM) { return true; }					//[敵変身]boss99
		//45以降
		if (type == (int)ENEMY_SELECT_SKILL_TYPE.ORGE_POWER_RESET) { return true; }					//気合表示消し
		if (type == (int)ENEMY_SELECT_SKILL_TYPE.ENEMY_POSITION_CHANGE) { return true; }			// 登場位置変更
		if (type == (int)ENEMY_SELECT_SKILL_TYPE.RECOVER_SKILL_UNAVAIL) { return true; }			// スキル発動不可
		if (type == (int)ENEMY_SELECT_SKILL_TYPE.CHANGE_FORCE_TARGET_FLAG_UNIT) { return true; }	// 敵ユニットの挑発状態変更
		if (type == (int)ENEMY_SELECT_SKILL_TYPE.PIECE_BG_CHANGE) { return true; }				// パイス背景変更

		return false;
	}

	// ==================================================================================================
	// 蘇生敵のlist位置を取得
	// ==================================================================================================
	private int getEnemyReviveIndex(int _targetWorldEnemyId) {
		// Returns the position in deadEnemyList of the first dead enemy whose master data has the
		// given WolrdEnemyId, or -1 if there is none. The result indexes deadEnemyList, not the
		// master list.
		int enemy;
		for (int i = 0; i < deadEnemyList.Count; i++) {
			enemy = deadEnemyList[i].dataIndex;
			if (masterDataManager.Instance.battleData.battleEnemyLists[enemy].WolrdEnemyId == _targetWorldEnemyId) {
				return i;
			}
		}
		return -1;
	}

	// ==================================================================================================
	// 敵を蘇生する
	// ==================================================================================================
	private void enemyRevive(int _deadListIndex, int _hpPercent) {
		BattleEnemyList data;
		int eNo;
		// Reads the dead entry's data index and position before the entry is removed at the end of
		// this method.
		int dataIndex = deadEnemyList[_deadListIndex].dataIndex;
		int pos = deadEnemyList[_deadListIndex].positionId;
		data = masterDataManager.Instance.battleData.battleEnemyLists[dataIndex];
		// The revived enemy returns at its own former position, placed through setEnemy. Its HP is
		// then set by initRevival from the given percentage.
		var epos= getEnemyPosition(pos, floorEnemyMax, bossFloor);
		eNo = setEnemy(dataIndex, pos, epos.x, epos.y, 1, 1, data, floorEnemyMax);
		enemyList[eNo].initRevival(_hpPercent);
		loadEffectDataParticle(reviveEffectPrefab, enemyList[eNo].getWorldPos().x, enemyList[eNo].getWorldPos().y, 2);
		GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_SKILL_REVIVE, false, false, 3);

		// Removal comes last so _deadListIndex stays valid above. It also shifts later entries
		// down, so any index saved from getEnemyReviveIndex is out of date after this call.
		deadEnemyList.RemoveAt(_deadListIndex);
	}

	// ==================================================================================================
	// 敵の召喚
	// ==================================================================================================
	private void enemyCall(int _index, int _positionId) {
		// Spawns the master-list entry _index at _positionId and runs initCall on it.
		// deadEnemyList is not changed, even when the position came from getEnemyCallPositionId.
		BattleEnemyList data;
		int eNo;
		data = masterDataManager.Instance.battleData.battleEnemyLists[_index];
		var epos = getEnemyPosition(_positionId,floorEnemyMax,bossFloor);
		eNo = setEnemy(_index, _positionId, epos.x, epos.y, 1, 1, data, floorEnemyMax);
		enemyList[eNo].initCall();
	}

	// ==================================================================================================
	// 敵の変身
	// ==================================================================================================
	private int enemyTransform(int _index, int _positionId, int _hpPercent) {
		// Spawns the master-list entry _index at _positionId with initTransform applied. It
		// returns the new enemy's index in enemyList so the caller can keep acting on it.
		BattleEnemyList data=masterDataManager.Instance.battleData.battleEnemyLists[_index];
		int eNo;
		var epos = getEnemyPosition(_positionId, floorEnemyMax, bossFloor);
		eNo = setEnemy(_index, _positionId, epos.x, epos.y, 1, 1, data, floorEnemyMax);
		enemyList[eNo].initTransform(_hpPercent);

		return eNo;
	}

	// ==================================================================================================
	// 死んでいる敵の初期ポジションを取得
	// ==================================================================================================
	private int getEnemyCallPositionId() {
		// Returns the starting position of the first dead enemy whose position no living enemy
		// holds, or -1 when none is free. ENEMY_ADD in checkEnemySkillCancel uses -1 to block the
		// summon.
		for(int i = 0; i < deadEnemyList.Count; i++) {
			if (checkSetEnemyPositionId(deadEnemyList[i].positionId) == false) {
				return deadEnemyList[i].positionId;
			}
		}
		return -1;
	}

	// ==================================================================================================
	// 初期ポジションに敵が存在するか
	// ==================================================================================================
	private bool checkSetEnemyPositionId(int _positionId) {
		// Returns true as soon as any living enemy has the given positionId.
		for(int i = 0; i < enemyList.Count; i++) {
			if(enemyList[i].positionId == _positionId) {
				return true;
			}
		}
		return false;
	}

	// ==================================================================================================
	// ユニークIDを持つ敵がいるか
	// ==================================================================================================
	private bool checkSetEnemyId(int _id) {
		// Returns true as soon as any entry in enemyList has an id equal to _id.
		for (int i = 0; i < enemyList.Count; i++) {
			if (enemyList[i].id == _id) {
				return true;
			}
		}
		return false;
	}

	// ==================================================================================================
	// 世界敵IDをキーに敵リストから敵データのインデックスを取得
	// ==================================================================================================
	private int getEnemyListsIndex(int _enemyId) {
		// Linear search of the master battle enemy list that returns the first index whose
		// WolrdEnemyId matches, or -1 if none does.
		for (int i = 0; i < masterDataManager.Instance.battleData.battleEnemyLists.Length; i++) {
			if (masterDataManager.Instance.battleData.battleEnemyLists[i].WolrdEnemyId == _enemyId) {
				return i;
			}
		}
		return -1;
	}

	// ==================================================================================================
	// パイス攻撃
	// ==================================================================================================
	private void enemyPieceAttack(float _startX, float _startY, float _endX, float _endY, int _eggIndex) {
		// Takes a free pooled trail particle. A result of -1 means no slot is free, and then the
		// effect is applied at once with no animation.
		int effectIndex = getEffectDataParticleIndex(enemyTrailEffectData);
		if (effectIndex != -1) {
			if (enemyTrailEffectData[effectIndex].effectObj != null) {
				// The particle is cleared before it is moved so trail points from its last use do
				// not draw a line from the old spot.
				enemyTrailEffectData[effectIndex].effectObj.GetComponent<ParticleSystem>().Clear();
				Util.SetLocalX(enemyTrailEffectData[effectIndex].effectObj.transform, _startX);
				Util.SetLocalY(enemyTrailEffectData[effectIndex].effectObj.transform, _startY);
				enemyTrailEffectData[effectIndex].effectObj.SetActive(true);
				enemyTrailEffectData[effectIndex].effectState = _EFFECT_STATE._EFFECT_STATE_ACTIVE;
				// The trail travels to the target over 0.5 seconds. When it arrives, iTween calls
				// effectEndChangePiece on this object, and the piece index is passed as a string
				// because that is how oncompleteparams is sent here.
				iTween.MoveTo(enemyTrailEffectData[effectIndex].effectObj, iTween.Hash("x", _endX, "y", _endY, "easetype", iTween.EaseType.easeInQuart, "islocal", true, "time", 0.5f,
					"oncomplete", "effectEndChangePiece", "oncompleteparams", _eggIndex.ToString(), "onCompleteTarget", gameObject));
				// Returns the particle slot to the pool later, independent of the tween callback.
				StartCoroutine(deleteEffectDataParticle(5, enemyTrailEffectData, effectIndex));
			}
		} else {
			setEnemyPieceAttack(_eggIndex);
		}
	}

	/// <summary>
	/// Called by iTween when the trail arrives. It reads actEnemy at that moment, so actEnemy must
	/// still be the enemy that started the attack. Core-type effects get a core marker particle on
	/// the piece before the effect is applied.
	/// </summary>
	private void effectEndChangePiece(string _param) {
		int eggIndex = int.Parse(_param);

		if (enemyList[actEnemy].aiPieceType == (int)_SKILL_CONDITION._SKILL_CONDITION_ENEMY_ATTACK ||
			enemyList[actEnemy].aiPieceType == (int)_SKILL_CONDITION._SKILL_CONDITION_ENEMY_BARRIER ||
			enemyList[actEnemy].aiPieceType == (int)_SKILL_CONDITION._SKILL_CONDITION_ENEMY_HEAL ||
			enemyList[actEnemy].aiPieceType == (int)_SKILL_CONDITION._SKILL_CONDITION_ENEMY_SILENCE ||
			enemyList[actEnemy].aiPieceType == (int)_SKILL_CONDITION._SKILL_CONDITION_ENEMY_COLOR ||
			enemyList[actEnemy].aiPieceType == (int)_SKILL_CONDITION._SKILL_CONDITION_ENEMY_COLOR_CHANGE ||
			enemyList[actEnemy].aiPieceType == (int)_SKILL_CONDITION._SKILL_CONDITION_ENEMY_ROCK) { // がちかためん
			setEffectDataParticle(enemyCoreMarkerEffectData, pzl[eggIndex].getWorldPos().x, pzl[eggIndex].getWorldPos().y, 2);
		}
		setEnemyPieceAttack(eggIndex);
	}

	/// <summary>
	/// Applies the acting enemy's aiPieceType effect to piece _piece, and does nothing when _piece
	/// is -1. Core types turn the piece into an enemy core, hide its cell background and destroy
	/// any condition effect on it. Condition types can be blocked by the player's matching piece
	/// guard. The final placement sound plays on every path except the -1 return and the guard
	/// returns.
	/// </summary>
	private void setEnemyPieceAttack(int _piece) {
		// For colour change, option value 1 is read as a monster attribute, not as an enemy id.
		int enemyId = enemyList[actEnemy].getActionOptionValue1();
		if (_piece == -1) return;

		SELECT_MAS_INDEX index;
		if (enemyList[actEnemy].aiPieceType == (int)_SKILL_CONDITION._SKILL_CONDITION_ENEMY_ATTACK) {
			// Core HP, owner id, action point and the attack level cap are passed in. The barrier
			// core below uses the same cap, and the heal core uses coreLvParamMaxHp instead.
			pzl[_piece].setEnemyCoreAttack(
				enemyList[actEnemy].getActionHp(),
				enemyList[actEnemy].id,
				enemyList[actEnemy].getActionPoint(),
				coreLvParamMaxAtk
			);
			index = searchPuzzleMas(_piece);
			// searchPuzzleMas returns -1 coordinates when the piece is not on the board. The
			// background is only hidden when both coordinates are found.
			if (index.indexX != -1 && index.indexY != -1) pzlMas[index.indexX][index.indexY].bgObjSprite.alpha = 0;
			if (pzl[_piece].conditionEffectObj != null) {
				pzl[_piece].conditionEffectObj.SetActive(false);
				// The condition effect is deactivated, destroyed and its reference nulled, so
				// later code sees no leftover effect on a piece that is now a core.
				Destroy(pzl[_piece].conditionEffectObj);
				pzl[_piece].conditionEffectObj = null;
			}
		} else if (enemyList[actEnemy].aiPieceType == (int)_SKILL_CONDITION._SKILL_CONDITION_ENEMY_BARRIER) {
			pzl[_piece].setEnemyCoreBarrier(
				enemyList[actEnemy].getActionHp(),
				enemyList[actEnemy].id,
				enemyList[actEnemy].getActionPoint(),
				coreLvParamMaxAtk
			);
			index = searchPuzzleMas(_piece);
			if (index.indexX != -1 && index.indexY != -1) pzlMas[index.indexX][index.indexY].bgObjSprite.alpha = 0;
			if (pzl[_piece].conditionEffectObj != null) {
				pzl[_piece].conditionEffectObj.SetActive(false);
				Destroy(pzl[_piece].conditionEffectObj);
				pzl[_piece].conditionEffectObj = null;
			}
		} else if (enemyList[actEnemy].aiPieceType == (int)_SKILL_CONDITION._SKILL_CONDITION_ENEMY_HEAL) {
			pzl[_piece].setEnemyCoreHeal(
				enemyList[actEnemy].getActionHp(),
				enemyList[actEnemy].id,
				enemyList[actEnemy].getActionPoint(),
				coreLvParamMaxHp
			);
			index = searchPuzzleMas(_piece);
			if (index.indexX != -1 && index.indexY != -1) pzlMas[index.indexX][index.indexY].bgObjSprite.alpha = 0;
			if (pzl[_piece].conditionEffectObj != null) {
				pzl[_piece].conditionEffectObj.SetActive(false);
				Destroy(pzl[_piece].conditionEffectObj);
				pzl[_piece].conditionEffectObj = null;
			}
		} else if (enemyList[actEnemy].aiPieceType == (int)_SKILL_CONDITION._SKILL_CONDITION_ENEMY_SILENCE) {
			pzl[_piece].setEnemyCoreSilence(
				enemyList[actEnemy].getActionHp(),
				enemyList[actEnemy].id,
				enemyList[actEnemy].getActionAttribute()
			);
			index = searchPuzzleMas(_piece);
			if (index.indexX != -1 && index.indexY != -1) pzlMas[index.indexX][index.indexY].bgObjSprite.alpha = 0;
			if (pzl[_piece].conditionEffectObj != null) {
				pzl[_piece].conditionEffectObj.SetActive(false);
				Destroy(pzl[_piece].conditionEffectObj);
				pzl[_piece].conditionEffectObj = null;
			}
		} else if (enemyList[actEnemy].aiPieceType == (int)_SKILL_CONDITION._SKILL_CONDITION_ENEMY_COLOR) {
			// The sealed colour is the board piece type for the attribute in option value 1.
			pzl[_piece].setEnemyCoreColorSealed(
				enemyList[actEnemy].getActionHp(),
				enemyList[actEnemy].id,
				getMonsterAttributeEggType((monsterMasterData.MONSTER_ATTRIBUTE)enemyList[actEnemy].getActionOptionValue1()),
				enemyList[actEnemy].getActionPoint()
			);
			index = searchPuzzleMas(_piece);
			if (index.indexX != -1 && index.indexY != -1) pzlMas[index.indexX][index.indexY].bgObjSprite.alpha = 0;
			if (pzl[_piece].conditionEffectObj != null) {
				pzl[_piece].conditionEffectObj.SetActive(false);
				Destroy(pzl[_piece].conditionEffectObj);
				pzl[_piece].conditionEffectObj = null;
			}
		}else if (enemyList[actEnemy].aiPieceType == (int)_SKILL_CONDITION._SKILL_CONDITION_ENEMY_COLOR_CHANGE) {
			// Both option values are read as attributes and each is turned into a full-opacity
			// colour for the core to display.
			pzl[_piece].setEnemyCoreColorChange(
				enemyList[actEnemy].getActionHp(),
				enemyList[actEnemy].id,
				enemyList[actEnemy].getActionOptionValue1(),
				enemyList[actEnemy].getActionOptionValue2(),
				GameBattle2Constant.instance.getAttributeColor(getMonsterAttributeEggType((monsterMasterData.MONSTER_ATTRIBUTE)enemyList[actEnemy].getActionOptionValue1()), 255f),
				GameBattle2Constant.instance.getAttributeColor(getMonsterAttributeEggType((monsterMasterData.MONSTER_ATTRIBUTE)enemyList[actEnemy].getActionOptionValue2()), 255f)
			);
			index = searchPuzzleMas(_piece);
			if (index.indexX != -1 && index.indexY != -1) pzlMas[index.indexX][index.indexY].bgObjSprite.alpha = 0;
			if (pzl[_piece].conditionEffectObj != null) {
				pzl[_piece].conditionEffectObj.SetActive(false);
				Destroy(pzl[_piece].conditionEffectObj);
				pzl[_piece].conditionEffectObj = null;
			}
		}else if (enemyList[actEnemy].aiPieceType == (int)_SKILL_CONDITION._SKILL_CONDITION_ENEMY_ROCK) {
			pzl[_piece].setEnemyCoreRock(
				enemyList[actEnemy].getActionHp(),
				enemyList[actEnemy].id
			);
			index = searchPuzzleMas(_piece);
			if (index.indexX != -1 && index.indexY != -1) pzlMas[index.indexX][index.indexY].bgObjSprite.alpha = 0;
			if (pzl[_piece].conditionEffectObj != null) {
				pzl[_piece].conditionEffectObj.SetActive(false);
				Destroy(pzl[_piece].conditionEffectObj);
				pzl[_piece].conditionEffectObj = null;
			}
		} else if (enemyList[actEnemy].aiPieceType == (int)_SKILL_CONDITION._SKILL_CONDITION_POISON) {
			// When the player guards against this condition, only the guard effect, guard sound
			// and guard score count happen. The early return also skips the placement sound at the
			// end.
			if (BattlePlayer.abilityPieceGuardJudge[(int)ABILITY_PIECE_GUARD.ABILITY_PIECE_GUARD_POISON]) {
				//状態異常ガード発動
				loadEffectDataParticle(guardEffectParticlePrefab, pzl[_piece].getWorldPos().x, pzl[_piece].getWorldPos().y, 1);
				GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_SKILL_GUARD, false, false, 3);
				addScorePieceStatusGuardCount(SCORE_PIECE_STATUS_TYPE.POISON);
				return;
			}
			// The action point and turn count give the condition's strength and length.
			setPieceCondition(
				_piece,
				gb2Puzzle._PIECE_CONDITION._PIECE_CONDITION_POISON,
				enemyList[actEnemy].getActionPoint(),
				enemyList[actEnemy].getActionTurn()
			);
			GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_BAD_POISON, false, false, 3);
		} else if (enemyList[actEnemy].aiPieceType == (int)_SKILL_CONDITION._SKILL_CONDITION_STIGMA) {
			// This branch uses the brainwashing guard but is scored as CONFU.
			if (BattlePlayer.abilityPieceGuardJudge[(int)ABILITY_PIECE_GUARD.ABILITY_PIECE_GUARD_BRAINWASHING]) {
				//状態異常ガード発動
				loadEffectDataParticle(guardEffectParticlePrefab, pzl[_piece].getWorldPos().x, pzl[_piece].getWorldPos().y, 1);
				GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_SKILL_GUARD, false, false, 3);
				addScorePieceStatusGuardCount(SCORE_PIECE_STATUS_TYPE.CONFU);
				return;
			}
			setPieceCondition(
				_piece,
				gb2Puzzle._PIECE_CONDITION._PIECE_CONDITION_BRAINWASHING,
				enemyList[actEnemy].getActionPoint(),
				enemyList[actEnemy].getActionTurn()
			);
			GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_BAD_CONFUSE, false, false, 3);
		} else if (enemyList[actEnemy].aiPieceType == (int)_SKILL_CONDITION._SKILL_CONDITION_PARALYSIS) {
			if (BattlePlayer.abilityPieceGuardJudge[(int)ABILITY_PIECE_GUARD.ABILITY_PIECE_GUARD_PARALYSIS]) {
				//状態異常ガード発動
				loadEffectDataParticle(guardEffectParticlePrefab, pzl[_piece].getWorldPos().x, pzl[_piece].getWorldPos().y, 1);
				GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_SKILL_GUARD, false, false, 3);
				addScorePieceStatusGuardCount(SCORE_PIECE_STATUS_TYPE.PARALYSIS);
				return;
			}
			setPieceCondition(
				_piece,
				gb2Puzzle._PIECE_CONDITION._PIECE_CONDITION_PARALYSIS,
				enemyList[actEnemy].getActionPoint(),
				enemyList[actEnemy].getActionTurn()
			);
			GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_BAD_PARALYZE, false, false, 3);
		} else if (enemyList[actEnemy].aiPieceType == (int)_SKILL_CONDITION._SKILL_CONDITION_CHANGE_COLOR) {
			// Recolours the piece to the attribute read from option value 1.
			gb2Puzzle._PZL_TYPE andType = getMonsterAttributeEggType((monsterMasterData.MONSTER_ATTRIBUTE)enemyId);
			skillChangePuzzle(_piece, andType, true);
			GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_SKILL_COLOR_CHANGE, false, false, 3);
		}

		// Also plays after the effect sounds above, and even when aiPieceType matches no branch.
		GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_OJAMA_PUT, false, false, 3);
	}
}
