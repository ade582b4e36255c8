/*
 * Runs the battle's skill steps for one side of the partial battleMain class.
 * skillTurnEndMagicMain and actionSkillTranformMain are per-frame state machines: each call
 * advances the step held in a field, and the method returns true once it reaches END. The turn-end
 * path picks a random enemy for each unit that has a turn-end magic skill, loads and plays that
 * skill's effect asynchronously, then applies the damage. After every unit is done it runs the
 * enemy final action (outside PvP) and a damage hit before finishing. The rest are helpers for
 * random targeting, board recolouring, piece-count updates, particle effects, pooled multi-hit
 * attacks, call lots and target counts for all-target skill animations.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

using UnityEngine;

/// <summary>
/// バトルシステムのスキル関連スクリプトファイル
/// </summary>
public partial class battleMain : MonoBehaviour {

	/*===========================================================================*/
	/*!
	 * ターンエンドスキル(魔法石)のメイン
	 * 
	 * @param	なし
	 * @retval	true-完了
	 */
	/*===========================================================================*/
	private bool skillTurnEndMagicMain() {
		// The result is true only in the END step; no step here leaves END, so later calls keep
		// returning true until some other code resets m_seqSkillTurnEndMagic.
		bool bResult = false;

		switch (m_seqSkillTurnEndMagic) {
		case _SEQ_SKILL_TURN_END_MAGIC.INIT:
			// Resets the side counter and the unit scan cursor for this pass, and refreshes
			// HP-dependent abilities before any skill fires.
			m_skillTurnEndMagicPlayerNum = 0;
			m_skillTurnEndMagicPlayerUnit = 0;
			checkAbilityChangeHpAllUnit();
			// In PvP, side 0's units act only if pvpTurnAssignmentTurn(0) says so; otherwise the
			// sequence jumps straight to END, skipping the damage hit.
			if (checkGameModePvp()) {
				if (pvpTurnAssignmentTurn(m_skillTurnEndMagicPlayerNum)) {
					m_seqSkillTurnEndMagic = _SEQ_SKILL_TURN_END_MAGIC.SKILL_CHECK;
				} else {
					// 逆サイド
					m_seqSkillTurnEndMagic = _SEQ_SKILL_TURN_END_MAGIC.END;
				}
			} else {
				m_seqSkillTurnEndMagic = _SEQ_SKILL_TURN_END_MAGIC.SKILL_CHECK;
			}
			break;
		case _SEQ_SKILL_TURN_END_MAGIC.SKILL_CHECK:
			bool bBreakUnit = false;
			// The scan resumes from the cursor, which SKILL_END increments, so each unit is
			// visited at most once per side. A unit with a skill but no available target (-1) is
			// passed over without firing.
			for (int iUnit = m_skillTurnEndMagicPlayerUnit ; iUnit < BattlePlayer.unitData.Length ; iUnit++) {
				if (BattlePlayer.unitData[iUnit].skillData.actionSkillTurnEndMagic.skillIndex != -1) {
					// The target is redrawn for every candidate unit, so the value kept is the one
					// drawn for the unit that stops the scan.
					m_skillTurnEndMagicTargetEnemy = getRandomTargetEnemy();
					if (m_skillTurnEndMagicTargetEnemy != -1) {
						m_skillTurnEndMagicPlayerUnit = iUnit;
						bBreakUnit = true;
						break;
					}
				}
			}
			// With no unit left to fire, PvP moves on to side 1: if that side is assigned, only
			// the cursor is reset and the step stays SKILL_CHECK, so the next call rescans from
			// unit 0. After side 1, or if side 1 is not assigned, it goes to the damage hit.
			// Outside PvP the enemy final-action sub-sequence is started first.
			if (bBreakUnit) {
				m_seqSkillTurnEndMagic = _SEQ_SKILL_TURN_END_MAGIC.SKILL_EFFECT_LOAD_INIT;
			} else {
				if (checkGameModePvp()) {
					m_skillTurnEndMagicPlayerNum++;
					if (m_skillTurnEndMagicPlayerNum < 2) {
						if (pvpTurnAssignmentTurn(m_skillTurnEndMagicPlayerNum)) {
							m_skillTurnEndMagicPlayerUnit = 0;
						} else {
							// 逆サイド
							m_seqSkillTurnEndMagic = _SEQ_SKILL_TURN_END_MAGIC.SKILL_DAMAGE_HIT;
						}
					} else {
						m_seqSkillTurnEndMagic = _SEQ_SKILL_TURN_END_MAGIC.SKILL_DAMAGE_HIT;
					}
				} else {
					mSeqEnemyFinalAction = _SUB_SEQ_ENEMY_FINAL_ACTION._SUB_SEQ_ENEMY_FINAL_ACTION_INIT;
					m_seqSkillTurnEndMagic = _SEQ_SKILL_TURN_END_MAGIC.SKILL_ENEMY_FINAL_ACTION;
				}
			}
			break;
		case _SEQ_SKILL_TURN_END_MAGIC.SKILL_EFFECT_LOAD_INIT:
			// Unit, target and skill index are copied into locals, so the load callback below uses
			// the values from this step even if the fields change before it runs.
			int iLoadInitUnit = m_skillTurnEndMagicPlayerUnit;
			int iLoadInitEnemy = m_skillTurnEndMagicTargetEnemy;
			int iLoadInitSKill = BattlePlayer.unitData[iLoadInitUnit].skillData.actionSkillTurnEndMagic.skillIndex;
			string efileName = getSkillAnimeFileName(iLoadInitUnit, iLoadInitSKill);
			// A skill with no animation file skips the effect entirely and goes straight to
			// applying the skill.
			if (efileName == null) {
				m_seqSkillTurnEndMagic = _SEQ_SKILL_TURN_END_MAGIC.SKILL;
				break;
			}
			// The step is set to SKILL_EFFECT_LOAD before the request, so the empty
			// SKILL_EFFECT_LOAD case idles each frame until the callback moves the step on. If the
			// callback runs at once, its assignment comes later and wins.
			m_seqSkillTurnEndMagic = _SEQ_SKILL_TURN_END_MAGIC.SKILL_EFFECT_LOAD;
			AssetManager.LoadGameObjectAsync(
				"Quest/effect/" + efileName ,
				efileName ,
				typeof(GameObject),
				( obj ) => {
					// A null asset, or any exception while setting up the instance, sends the
					// sequence to SKILL, so the skill still takes effect without its animation.
					// The catch also removes any half-built effect.
					if (obj != null) {
						try {
							// Old effects are cleared first so the new instance sits at index 0,
							// which is the only index this callback and the SKILL_EFFECT step use.
							clearUnitAtkSkillEffect(iLoadInitUnit);
							BattlePlayer.unitData[iLoadInitUnit].unitAtkSkillEffectList.Add((GameObject)GameObject.Instantiate(obj));
							BattlePlayer.unitData[iLoadInitUnit].unitAtkSkillEffectList[0].transform.parent = unitSkillEffectParent.transform;
							float fTargetX;
							float fTargetY;
							// The target's position comes from the enemy player's units in
							// PvP-style targeting, otherwise from enemyList, using the index
							// chosen in SKILL_CHECK.
							if (checkTargetEnemyPlayer()) {
								fTargetX = BattleEnemyPlayer.unitData[iLoadInitEnemy].getWorldPos().x;
								fTargetY = BattleEnemyPlayer.unitData[iLoadInitEnemy].getWorldPos().y;
							} else {
								fTargetX = enemyList[iLoadInitEnemy].getWorldPos().x;
								fTargetY = enemyList[iLoadInitEnemy].getWorldPos().y;
							}
							// Target_type 4 places the effect on the target in both X and Y; any
							// other type moves only Y and keeps the prefab's own X.
							if (BattlePlayer.unitData[iLoadInitUnit].skillData.actionSkillList[iLoadInitSKill].actionSkillData.Target_type == 4) {
								Util.SetX(BattlePlayer.unitData[iLoadInitUnit].unitAtkSkillEffectList[0].transform, fTargetX);
								Util.SetY(BattlePlayer.unitData[iLoadInitUnit].unitAtkSkillEffectList[0].transform, fTargetY);
							} else {
								Util.SetY(BattlePlayer.unitData[iLoadInitUnit].unitAtkSkillEffectList[0].transform, fTargetY);
							}
							changeColorSkillEffect(iLoadInitUnit, iLoadInitSKill, 0);
							// When targeting an enemy player from a unit whose playerFlag is
							// false, the effect is mirrored through ParticleReverse, if the prefab
							// has that component.
							if (checkTargetEnemyPlayer()) {
								if (!BattlePlayer.unitData[iLoadInitUnit].playerFlag) {
									if (BattlePlayer.unitData[iLoadInitUnit].unitAtkSkillEffectList[0].GetComponent<ParticleReverse>() != null) {
										BattlePlayer.unitData[iLoadInitUnit].unitAtkSkillEffectList[0].GetComponent<ParticleReverse>().Reverse();
									}
								}
							}
							BattlePlayer.unitData[iLoadInitUnit].unitAtkSkillEffectList[0].SetActive(true);
							// Stop then Clear before Play makes the particles restart from an
							// empty state rather than resuming.
							BattlePlayer.unitData[iLoadInitUnit].unitAtkSkillEffectList[0].particleSystem.Stop();
							BattlePlayer.unitData[iLoadInitUnit].unitAtkSkillEffectList[0].particleSystem.Clear();
							BattlePlayer.unitData[iLoadInitUnit].unitAtkSkillEffectList[0].particleSystem.Play();
							//
							// se
							playSkillAnimeSe(iLoadInitUnit, iLoadInitSKill);
							//
							m_seqSkillTurnEndMagic = _SEQ_SKILL_TURN_END_MAGIC.SKILL_EFFECT;
						} catch {
							m_seqSkillTurnEndMagic = _SEQ_SKILL_TURN_END_MAGIC.SKILL;
							clearUnitAtkSkillEffect(iLoadInitUnit);
						}
					} else {
						m_seqSkillTurnEndMagic = _SEQ_SKILL_TURN_END_MAGIC.SKILL;
					}
				},
				true ,
				null ,
				null ,
				false ,
				true);
			break;
		case _SEQ_SKILL_TURN_END_MAGIC.SKILL_EFFECT_LOAD:
			break;
		case _SEQ_SKILL_TURN_END_MAGIC.SKILL_EFFECT:
			int iEffectUnit = m_skillTurnEndMagicPlayerUnit;
			// Polled each frame until the particle system stops. The object is destroyed 3 seconds
			// later while the sequence moves on at once.
			if (!BattlePlayer.unitData[iEffectUnit].unitAtkSkillEffectList[0].particleSystem.isPlaying) {
				if (BattlePlayer.unitData[iEffectUnit].unitAtkSkillEffectList[0] != null) {
					Destroy(BattlePlayer.unitData[iEffectUnit].unitAtkSkillEffectList[0], 3.0f);
				}
				m_seqSkillTurnEndMagic = _SEQ_SKILL_TURN_END_MAGIC.SKILL;
			}
			break;
		// The step is set to SKILL_END up front, so each early break (no skill index, non-positive
		// skill id, missing master data) still advances to the next unit.
		case _SEQ_SKILL_TURN_END_MAGIC.SKILL:
			int iSkillUnit = m_skillTurnEndMagicPlayerUnit;
			int iSkillEnemy = m_skillTurnEndMagicTargetEnemy;
			int iSkill = BattlePlayer.unitData[iSkillUnit].skillData.actionSkillTurnEndMagic.skillIndex;
			int iSkillPoint = BattlePlayer.unitData[iSkillUnit].skillData.actionSkillTurnEndMagic.point;
			m_seqSkillTurnEndMagic = _SEQ_SKILL_TURN_END_MAGIC.SKILL_END;
			if (iSkill < 0) {
				break;
			}
			if (BattlePlayer.unitData[iSkillUnit].skillData.actionSkillList[iSkill].actionSkillId <= 0) {
				break;
			}
			if (BattlePlayer.unitData[iSkillUnit].skillData.actionSkillList[iSkill].actionSkillData == null) {
				break;
			}
			gb2PlayerUnit hUnit = BattlePlayer.unitData[iSkillUnit];
			gb2PlayerUnitSkillData hSkillData = hUnit.skillData;
			actionSkillMasterData hActionSkillMasterData = hSkillData.actionSkillList[iSkill].actionSkillData;
			int iType = hActionSkillMasterData.Type;
			int iTargetType = hActionSkillMasterData.Target_type;
			int iSkillAttribute = hActionSkillMasterData.Target_attribute;
			int iSkillAttributeSub = hActionSkillMasterData.SubTargetAttribute;
			int iSkillGroup = hActionSkillMasterData.SkillGroupID;
			// Score info and the attack attribute are recorded before actionSkillMagic, which
			// applies the effect with the skill's target type, point and group against the chosen
			// target.
			setScoreUnitAttackInfo(iSkillUnit, BattlePlayer.unitData[iSkillUnit].skillData.actionSkillList[iSkill].actionSkillId);
			setSkillUnitAttackAttribute(iSkillUnit, iSkillAttribute, iSkillAttributeSub);
			actionSkillMagic(iSkillUnit, iSkillEnemy, iTargetType, iSkillPoint, 0, iSkillGroup);
			// In PvP, unit deaths on the enemy player's side are checked right after the damage.
			if (checkGameModePvp()) {
				setAbilityUnitDead(ref turnBattleEnemyPlayer, iSkillUnit);
			}
			m_seqSkillTurnEndMagic = _SEQ_SKILL_TURN_END_MAGIC.SKILL_END;
			break;
		case _SEQ_SKILL_TURN_END_MAGIC.SKILL_END:
			// Updates the score and HP-dependent abilities after each unit, then moves the cursor
			// past this unit and resumes the scan.
			updateScoreUnitAttack();
			checkAbilityChangeHpAllUnit();
			m_skillTurnEndMagicPlayerUnit++;
			m_seqSkillTurnEndMagic = _SEQ_SKILL_TURN_END_MAGIC.SKILL_CHECK;
			break;
		case _SEQ_SKILL_TURN_END_MAGIC.SKILL_ENEMY_FINAL_ACTION:
			// Polled until the enemy final-action routine reports completion.
			if (enemyFinalAttackMain()) {
				m_seqSkillTurnEndMagic = _SEQ_SKILL_TURN_END_MAGIC.SKILL_DAMAGE_HIT;
			}
			break;
		case _SEQ_SKILL_TURN_END_MAGIC.SKILL_DAMAGE_HIT:
			// The damage hit is issued once; the next step waits until checkContinueDamageHitEnd
			// reports that it has finished.
			enemyDamageHit();
			m_seqSkillTurnEndMagic = _SEQ_SKILL_TURN_END_MAGIC.SKILL_DAMAGE_WAIT;
			break;
		case _SEQ_SKILL_TURN_END_MAGIC.SKILL_DAMAGE_WAIT:
			if (checkContinueDamageHitEnd()) {
				m_seqSkillTurnEndMagic = _SEQ_SKILL_TURN_END_MAGIC.END;
			}
			break;
		case _SEQ_SKILL_TURN_END_MAGIC.END:
			// Clears the attack attributes set during SKILL before reporting completion.
			clearUnitAttackAttribute();
			bResult = true;
			break;
		}

		return bResult;
	}

	/*===========================================================================*/
	/*!
	 * スキル：敵単体のランダム指定登録
	 * 
	 * @param	_index	バトルスキルデータリストのインデックス
	 * @retval	なし
	 */
	/*===========================================================================*/
	private void setActionSkillRandomTarget(int _index) {
		// Picks a random single target for a skill entry. There is a 50% roll (random(0,100) < 50)
		// to pick among living allies other than the skill's own unit. If that roll fails or
		// leaves no ally, it falls back to living enemies and sets m_targetPlayer to 0. For
		// example, with 4 allies, own unit 2 and unit 0 dead, the list is [1,3] and random(0,2)
		// picks one of them.
		int iCheckUnit = battleSkillDataList[_index].m_unit;
		int iPercent;
		int iRandom;
		List<int> iTargetList = new List<int>();
		iTargetList.Clear();

		// どちらを対象とするか判定
		iPercent = random(0, 100);
		if (iPercent < 50) {
			// 味方から
			battleSkillDataList[_index].m_targetPlayer = 1;
			for (int iPlayerUnit = 0 ; iPlayerUnit < BattlePlayer.unitData.Length ; iPlayerUnit++) {
				// 指定ユニットの場合、対象外とする
				if (iCheckUnit == iPlayerUnit) {
					continue;
				}
				// 死んでいたら対象外とする
				if (BattlePlayer.unitData[iPlayerUnit].checkDead()) {
					continue;
				}
				iTargetList.Add(iPlayerUnit);
			}
		}
		// This block also runs when the ally roll succeeded but every ally was excluded, so
		// m_targetPlayer is overwritten to 0.
		if (iTargetList.Count <= 0) {
			iTargetList.Clear();
			// 敵から
			battleSkillDataList[_index].m_targetPlayer = 0;
			if (checkTargetEnemyPlayer()) {
				for (int iPlayerUnit = 0 ; iPlayerUnit < BattleEnemyPlayer.unitData.Length ; iPlayerUnit++) {
					// 死んでいたら対象外とする
					if (BattleEnemyPlayer.unitData[iPlayerUnit].checkDead()) {
						continue;
					}
					iTargetList.Add(iPlayerUnit);
				}
			} else {
				// A non-player enemy counts as alive only while hp exceeds its accumulated
				// totalDamage.
				for (int iEnemy = 0 ; iEnemy < enemyList.Count ; iEnemy++) {
					// 死んでいたら対象外とする
					if (enemyList[iEnemy].hp <= enemyList[iEnemy].totalDamage) {
						continue;
					}
					iTargetList.Add(iEnemy);
				}
			}
		}
		// ターゲットが残っているか確認
		if (iTargetList.Count > 0) {
			// random(0, Count) is used as a list index, so the upper bound is exclusive. When no
			// target remains, m_enemy is -1, which callers must treat as no target.
			iRandom = random(0, iTargetList.Count);
			battleSkillDataList[_index].m_enemy = iTargetList[iRandom];
		} else {
			battleSkillDataList[_index].m_enemy = -1;
		}
	}

	/*===========================================================================*/
	/*!
	 * スキル：敵単体のランダム指定登録
	 * 
	 * @param	_index	バトルスキルデータリストのインデックス
	 * @retval	なし
	 */
	/*===========================================================================*/
	private void setActionSkillRandomEnemyTarget(int _index) {
		// Always targets the enemy side, with the index chosen by getRandomEnemyTarget.
		battleSkillDataList[_index].m_targetPlayer = 0;
		battleSkillDataList[_index].m_enemy = getRandomEnemyTarget();
		return;
	}

	/*===========================================================================*/
	/*!
	 * スキル：パズルを指定色ランダム変換
	 * 
	 * @param	なし
	 * @retval	なし
	 */
	/*===========================================================================*/
	private void actionSkillboardRandomRefresh() {
		int iPzlNo;
		gb2Puzzle._PZL_TYPE iType;
		bool playSeFlag = false ;

		// Recolours every eligible cell to one of the five types from random(0,5). The random type
		// is drawn before the skip checks, so skipped cells still consume a random value.
		for (int i1 = 0 ; i1 < FIELD_WIDTH ; i1++) {
			for (int i2 = 0 ; i2 < FIELD_HEIGHT ; i2++) {
				iType = (gb2Puzzle._PZL_TYPE)random(0, 5);
				iPzlNo = pzlMas[i1][i2].pzl;
				// Empty cells (-1), broken spaces, enemy cores and pieces that
				// checkNotTargetPieceCondition excludes keep their colour.
				if (iPzlNo == -1) {
					continue;
				}
				if (checkBrokenSpace(iPzlNo)) {
					continue;
				}
				if (checkEnemyCore(pzl[iPzlNo].type, true)) {
					continue;
				}
				if (checkNotTargetPieceCondition(iPzlNo)) {
					continue;
				}
				skillChangePuzzle(iPzlNo, iType, true);
				playSeFlag = true;
			}
		}
		// The colour-change sound plays once, and only if at least one piece changed.
		if( playSeFlag ) {
			//SEここから
			GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_SKILL_COLOR_CHANGE );	// パズル色変化
		}
	}

	/*===========================================================================*/
	/*!
	 * スキル：追加コマ数更新
	 * 
	 * @param	_battlePlayer	バトルプレイヤーデータ
	 * @param	_unit			ユニット番号
	 * @retval	なし
	 */
	/*===========================================================================*/
	private void updateSkillAddPieceNum(ref battlePlayerData _battlePlayer, int _unit) {
		// The extra piece count is the unit's cleared pieces minus the selected skill's required
		// pieces. It uses subAttackPzl only when the skill's attribute matches the sub attribute
		// and not the main one; otherwise it uses attackPzl. No selection (-1) leaves the value
		// unchanged.
		int iMySelect = _battlePlayer.unitData[_unit].skillData.actionSkillSelect;
		if (iMySelect >= 0) {
			if (_battlePlayer.unitData[_unit].skillData.actionSkillList[iMySelect].actionSkillData.SkillAttribute == (int)_battlePlayer.unitData[_unit].attribute) {
				_battlePlayer.unitData[_unit].skillData.actionSkillAddPieceNum = _battlePlayer.unitData[_unit].attackPzl - _battlePlayer.unitData[_unit].skillData.actionSkillList[iMySelect].actionSkillPieceNum;
			}else if (_battlePlayer.unitData[_unit].skillData.actionSkillList[iMySelect].actionSkillData.SkillAttribute == (int)_battlePlayer.unitData[_unit].subAttribute) {
				_battlePlayer.unitData[_unit].skillData.actionSkillAddPieceNum = _battlePlayer.unitData[_unit].subAttackPzl - _battlePlayer.unitData[_unit].skillData.actionSkillList[iMySelect].actionSkillPieceNum;
			} else {
				_battlePlayer.unitData[_unit].skillData.actionSkillAddPieceNum = _battlePlayer.unitData[_unit].attackPzl - _battlePlayer.unitData[_unit].skillData.actionSkillList[iMySelect].actionSkillPieceNum;
			}

			// スキル追加数値が0未満にならないように補正
			if( _battlePlayer.unitData[_unit].skillData.actionSkillAddPieceNum < 0 ) {
				_battlePlayer.unitData[_unit].skillData.actionSkillAddPieceNum = 0 ;
			}
		}
	}

	/*===========================================================================*/
	/*!
	 * フェーバル変換パーティクルエフェクトの設定
	 * 
	 * @param	_x		世界座標のX
	 * @param	_y		世界座標のY
	 * @param	_befTribe	変化前のモンスターの種族
	 * @param	_aftTribe	変化後のモンスターの種族
	 * @retval	なし
	 */
	/*===========================================================================*/
	private void setTribeChangeParticle(float _x, float _y, int _befTribe, int _aftTribe) {
		// フェーバル変換
		GameObject tribeChangeEffectObject = (GameObject)Instantiate(tribeChangeEffectPrefab);
		// The effect is parented under puzzleDeleteEffectRoot and placed at the given world X and
		// Y; Z is left as instantiated.
		tribeChangeEffectObject.transform.parent = puzzleDeleteEffectRoot.transform;
		Util.SetX(tribeChangeEffectObject.transform, _x);
		Util.SetY(tribeChangeEffectObject.transform, _y);

		// Each child's material gets the tribe texture only when MonsterManager returns one;
		// otherwise the prefab's own texture stays.
		GameObject befObj = tribeChangeEffectObject.transform.FindChild("PolyMorphBefore").gameObject;
		if (befObj != null) {
			Texture befTex = MonsterManager.GetTribeTexture(_befTribe);
			if (befTex != null) {
				befObj.renderer.material.mainTexture = befTex;
			}
		}
		GameObject aftObj = tribeChangeEffectObject.transform.FindChild("PolyMorphAfter").gameObject;
		if (aftObj != null) {
			Texture aftTex = MonsterManager.GetTribeTexture(_aftTribe);
			if (aftTex != null) {
				aftObj.renderer.material.mainTexture = aftTex;
			}
		}

		// エフェクト起動
		tribeChangeEffectObject.SetActive(true);
		// Stop and Clear before Play restart the particles cleanly; the object destroys itself 2
		// seconds after creation.
		tribeChangeEffectObject.particleSystem.Stop();
		tribeChangeEffectObject.particleSystem.Clear();
		tribeChangeEffectObject.particleSystem.Play();

		// 自動削除
		GameObject.Destroy(tribeChangeEffectObject, 2.0f);
	}

	/*===========================================================================*/
	/*!
	 * 指定順のパーティユニット番号を取得
	 * 
	 * @param	_battlePlayer	バトルプレイヤーデータ
	 * @param	_unit			自ユニット番号
	 * @param	_targetOrder	指定順
	 * @retval	ユニット番号(-1:なし)
	 */
	/*===========================================================================*/
	private int getPartyTargetOrderUnitIndex(ref battlePlayerData _battlePlayer, int _unit, int _targetOrder) {
		// Counts other party members in array order, skipping _unit, and returns the array index
		// of the _targetOrder-th one, counting from 0. Example: 5 units, _unit 1, order 1 → unit 0
		// is order 0, unit 1 is skipped, unit 2 is order 1, so the result is 2. An order that is
		// negative or not less than the number of other units returns -1.
		int iTargetOrderNum = -1;
		int iTargetOrder = 0;
		for (int iUnit = 0 ; iUnit < _battlePlayer.unitData.Length ; iUnit++) {
			if (iUnit == _unit) {
				// 自ユニットは対象外とする
				continue;
			}
			if (iTargetOrder == _targetOrder) {
				iTargetOrderNum = iUnit;
				break;
			}
			iTargetOrder++;
		}
		return iTargetOrderNum;
	}

	/*===========================================================================*/
	/*!
	 * スキル処理：ユニット「変身」処理メイン
	 * 
	 * @param	_index	バトルスキルデータリストのインデックス
	 * @retval	true-完了
	 */
	/*===========================================================================*/
	private bool actionSkillTranformMain(int _index) {
		// Advances the transform sequence one step per call, using the fields m_seqUnitTransform,
		// m_unitTransformWait and m_unitTransformEffectObject. It returns true only in END.
		bool bResult = false;
		int iSkillUnit = battleSkillDataList[_index].m_unit;
		switch (m_seqUnitTransform) {
		case _SEQ_UNIT_SKILL_TRANSFORM.INIT:
			m_seqUnitTransform = _SEQ_UNIT_SKILL_TRANSFORM.START_EFFECT_INIT;
			break;
		case _SEQ_UNIT_SKILL_TRANSFORM.START_EFFECT_INIT:
			// The start effect is spawned at the transforming unit's world position and followed
			// by a 2-second wait.
			m_unitTransformEffectObject = (GameObject)Instantiate(enemySkillChangeUnitEffectPrefab);
			m_unitTransformEffectObject.transform.parent = puzzleDeleteEffectRoot.transform;
			Util.SetX(m_unitTransformEffectObject.transform, BattlePlayer.unitData[iSkillUnit].getWorldPos().x);
			Util.SetY(m_unitTransformEffectObject.transform, BattlePlayer.unitData[iSkillUnit].getWorldPos().y);
			m_unitTransformEffectObject.SetActive(true);
			m_unitTransformEffectObject.particleSystem.Stop();
			m_unitTransformEffectObject.particleSystem.Clear();
			m_unitTransformEffectObject.particleSystem.Play();
			//
			// se
			GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_EVO_FLASH );		// 進化要素 フラッシュ
			//
			m_unitTransformWait = 2.0f;
			m_seqUnitTransform = _SEQ_UNIT_SKILL_TRANSFORM.START_EFFECT;
			break;
		case _SEQ_UNIT_SKILL_TRANSFORM.START_EFFECT:
			// The wait is checked before it is decremented, so the step changes on the first frame
			// that starts with the timer at or below zero.
			if (m_unitTransformWait <= 0.0f) {
				m_seqUnitTransform = _SEQ_UNIT_SKILL_TRANSFORM.TRANSFORM;
			}
			m_unitTransformWait -= Time.deltaTime;
			break;
		case _SEQ_UNIT_SKILL_TRANSFORM.TRANSFORM:
			//
			// 形態変化
			//
			int iTransUnit = BattlePlayer.unitData[iSkillUnit].skillData.actionSkillMetamorphoseUnitIndex;
			// The new skill list is the source unit's skill ids, taken from the unit at
			// actionSkillMetamorphoseUnitIndex, collected before the transformation is applied.
			List<int> iActionId = new List<int>();
			iActionId.Clear();
			for (int i = 0 ; i < BattlePlayer.unitData[iTransUnit].skillData.actionSkillList.Count ; i++) {
				iActionId.Add(BattlePlayer.unitData[iTransUnit].skillData.actionSkillList[i].actionSkillId);
			}
			// actionSkillCheckForm guards checkEventSkillForm, so it runs at most once per unit
			// until that flag is reset elsewhere.
			if (!BattlePlayer.unitData[iSkillUnit].skillData.actionSkillCheckForm) {
				checkEventSkillForm(iSkillUnit, BattlePlayer.unitData[iSkillUnit].skillData.actionSkillSelect);
				BattlePlayer.unitData[iSkillUnit].skillData.actionSkillCheckForm = true;
			}
			//
			// 変身実行
			//
			int iMonsterId = BattlePlayer.unitData[iTransUnit].monsterID;
			// The source's own metamorphose monster id, when positive, takes precedence over its
			// monsterID.
			if (BattlePlayer.unitData[iTransUnit].skillData.actionSkillMetamorphoseMonsterId > 0) {
				iMonsterId = BattlePlayer.unitData[iTransUnit].skillData.actionSkillMetamorphoseMonsterId;
			}
			// After the transform, equipment is cleared and abilities are recomputed, and the
			// selection is set to -1 so the skill is no longer selected.
			BattlePlayer.unitData[iSkillUnit].setActionSkillMetamorphose(iMonsterId, iActionId ,false);
			BattlePlayer.unitData[iSkillUnit].equipWeaponData.clearEquip();
			abilitySKillMetamorphose(ref turnBattlePlayer, iSkillUnit);	// アビリティ更新:変身対応だけ
			setAbilityStartUpdate(ref turnBattlePlayer);				// アビリティ更新
			BattlePlayer.unitData[iSkillUnit].skillData.actionSkillSelect = -1;
			//
			m_seqUnitTransform = _SEQ_UNIT_SKILL_TRANSFORM.END_EFFECT_INIT;
			break;
		case _SEQ_UNIT_SKILL_TRANSFORM.END_EFFECT_INIT:
			// Emission is stopped but the object is kept for 2 more seconds so existing particles
			// can fade before it is destroyed.
			changeEnableEmission(m_unitTransformEffectObject, false);
			m_unitTransformWait = 2.0f;
			m_seqUnitTransform = _SEQ_UNIT_SKILL_TRANSFORM.END_EFFECT;
			break;
		case _SEQ_UNIT_SKILL_TRANSFORM.END_EFFECT:
			if (m_unitTransformWait <= 0.0f) {
				Destroy(m_unitTransformEffectObject);
				m_unitTransformEffectObject = null;
				m_seqUnitTransform = _SEQ_UNIT_SKILL_TRANSFORM.END;
			}
			m_unitTransformWait -= Time.deltaTime;
			break;
		case _SEQ_UNIT_SKILL_TRANSFORM.END:
			bResult = true;
			break;
		}

		return bResult;
	}

	/*===========================================================================*/
	/*!
	 * スキル処理：連続ランダム攻撃をプールして処理する
	 * 
	 * @param	_unit	攻撃ユニット
	 * @param	_point	魔法威力
	 * @param	_num	変化
	 * @param	_random	ランダム
	 * @param	_animeType	攻撃アニメータイプ
	 * @retval	なし
	 */
	/*===========================================================================*/
	private void actionSKillContinuousRandomPool(int _unit, int _point, int _targetType, int _num, bool _random, gb2PlayerUnit._ATTACK_ANIME_TYPE _animeType, bool _subAttack, int _poolRateMax) {
		// Schedules a multi-hit attack as coroutines rather than dealing damage directly. The hit
		// count is 1 + _num, multiplied once by actionParamContinueAttackNumUp when positive; that
		// bonus is then cleared. Example: _num 2 with a bonus of 2 gives 6 hits.
		int iParam = 0;
		int iParamSub = 0;
		int iEnemy;
		
		float fAtkStart;
		float fDamageStart;
		_DMG_VIEW_TYPE po = _DMG_VIEW_TYPE._NORMAL;
		monsterMasterData.MONSTER_ATTRIBUTE iAttribute = monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_NONE;
		monsterMasterData.MONSTER_ATTRIBUTE iAttributeSub = monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_NONE;
		BattleEffectParam hEffect = null;
		float fShotWait = 0.0f;
		float fInterval = attackInterval;
		float fIntervalLast = attackInterval;
		float fDamageWait = 0.05f;
		float fDamageWaitLast = 0.05f;
		bool bCountinueEnd = false;
		bool bSlash = true;

		GameSoundManager._SOUND_SE iSeAtk = GameSoundManager._SOUND_SE._SOUND_SE_NONE;
		GameSoundManager._SOUND_SE iSeLast = GameSoundManager._SOUND_SE._SOUND_SE_NONE;
		
		int iRemainingValue = 0 ;			// 余剰値
		
		// 回数決定
		BattlePlayer.unitData[_unit].attackNum = 1 + _num;
		if (BattlePlayer.unitData[_unit].skillData.actionParamContinueAttackNumUp > 0) {
			BattlePlayer.unitData[_unit].attackNum *= BattlePlayer.unitData[_unit].skillData.actionParamContinueAttackNumUp;
			BattlePlayer.unitData[_unit].skillData.clearActionSkillContinueAttackNumUp();
		}
		// 協力者対象
		BattlePlayer.unitData[_unit].attackAll = false;
		// Target type 5 turns the attack into an all-target attack, which also disables the
		// per-hit random retargeting below.
		if (_targetType == 5) {
			BattlePlayer.unitData[_unit].setActionSkillAllAttackInfo();
			BattlePlayer.unitData[_unit].attackAll = true;;
		}

		if (BattlePlayer.unitData[_unit].attackAll) {
			BattlePlayer.unitData[_unit].attackTargetEnemy = getUnitAttackTargetEnemyList(true);
		} else {
			BattlePlayer.unitData[_unit].attackTargetEnemy = getUnitAttackTargetEnemyList(false);
		}

		// 攻撃エフェクトパラメータ
		if (BattlePlayer.unitData[_unit].unitAtkSkillEffectList.Count > 0 && BattlePlayer.unitData[_unit].unitAtkSkillEffectList[0] != null) {
			hEffect = BattlePlayer.unitData[_unit].unitAtkSkillEffectList[0].GetComponent<BattleEffectParam>();
			if (hEffect != null) {
				if (hEffect.StartWait >= 0.0f) {
					fShotWait = hEffect.StartWait;
				}
				if (hEffect.AttackInterval >= 0.0f) {
					fInterval = hEffect.AttackInterval;
				}
				if (hEffect.AttackLastInterval >= 0.0f) {
					fIntervalLast = hEffect.AttackLastInterval;
				}
				if (hEffect.DamageWait >= 0.0f) {
					fDamageWait = hEffect.DamageWait;
				}
				if (hEffect.LastDamageWait >= 0.0f) {
					fDamageWaitLast = hEffect.LastDamageWait;
				}
				if (hEffect.AtkSpecialSeId > 0) {
					iSeAtk = GameBattle2Constant.instance.getSkillSpecialSeId(hEffect.AtkSpecialSeId);
				}
				if (hEffect.LastAtkSpecialSeId > 0) {
					iSeLast = GameBattle2Constant.instance.getSkillSpecialSeId(hEffect.LastAtkSpecialSeId);
				}

				bCountinueEnd = hEffect.IsLastEffect;
				bSlash = hEffect.IsSlashEffect;
			}
		}

		for (int i = 0 ; i < BattlePlayer.unitData[_unit].attackNum ; i++) {
			// 攻撃対象リスト
			List<int> targetList = new List<int>();
			targetList.Clear();

			//
			// ランダム指定なら対象を洗い替え
			if (_random && (!BattlePlayer.unitData[_unit].attackAll)) {
				BattlePlayer.unitData[_unit].attackTargetEnemy.Clear();
				if (checkTargetEnemyPlayer()) {
					iEnemy = getRandomEnemyPlayerUnit();
					if (iEnemy != -1) {
						BattlePlayer.unitData[_unit].attackTargetEnemy.Add(iEnemy);
					}
				} else {
					if (enemyList.Count > 0) {
						iEnemy = random(0, enemyList.Count);
						BattlePlayer.unitData[_unit].attackTargetEnemy.Add(iEnemy);
					}
				}
			}

			//
			// ダメージ算出
			if (i == (BattlePlayer.unitData[_unit].attackNum - 1)) {
				iParam = getSkillParam(BattlePlayer.unitData[_unit].getAttackPower(), _point) + iRemainingValue ;

				
			} else {
				int iParamRate = random(0, _poolRateMax);
				if (iParamRate > _point) {
					iParamRate = _point;
				}
				int iDamage = getSkillParam(BattlePlayer.unitData[_unit].getAttackPower(), iParamRate);
				iParam = getSkillParam(BattlePlayer.unitData[_unit].getAttackPower(), _point) - iDamage;
				iRemainingValue += iDamage;		// 余剰値を加算
			}
			// 攻撃属性取得
			iAttribute = BattlePlayer.unitData[_unit].getAttackAttribute();
			if (_subAttack) {
				// 副属性ダメージ
				iParamSub = (int)(iParam / 3.0f);
				// 攻撃属性サブ取得
				iAttributeSub = BattlePlayer.unitData[_unit].getAttackSubAttribute();
			}

			//
			// 座標指定
			for (int cnt = 0 ; cnt < BattlePlayer.unitData[_unit].attackTargetEnemy.Count ; cnt++) {
				// Each hit gets its own copy of the target list, so retargeting on later hits does
				// not change coroutines already scheduled.
				targetList.Add(BattlePlayer.unitData[_unit].attackTargetEnemy[cnt]);
			}
			// 共通
			if (i == 0) {
				fAtkStart = fShotWait;
				fDamageStart = fDamageWait;
				po = _DMG_VIEW_TYPE._CONTINUOUS;
			} else if (i == (BattlePlayer.unitData[_unit].attackNum - 1)) {
				fAtkStart = fShotWait + (fInterval * (i - 1)) + fIntervalLast;
				fDamageStart = fDamageWaitLast;
				po = _DMG_VIEW_TYPE._NORMAL;
			} else {
				fAtkStart = fShotWait + (fInterval * i);
				fDamageStart = fDamageWait;
				po = _DMG_VIEW_TYPE._CONTINUOUS;
			}
			// 攻撃セット
			StartCoroutine(setUnitAttackParticle(fAtkStart, _unit,
												 iAttribute, iAttributeSub,
												 targetList, _animeType,
												 bSlash, iSeAtk));
		
			// For effects flagged as ending, the continuous particles are switched off at the
			// second-to-last hit and the closing effect is played with the last hit.
			if( bCountinueEnd ) {
				// 継続エフェクトを終了するタイミングを指定
				if( i == (BattlePlayer.unitData[_unit].attackNum - 2) ) {
					StartCoroutine(setContinuousParticleOff(fAtkStart, _unit));
				}
				// 最後の攻撃
				if( i == (BattlePlayer.unitData[_unit].attackNum - 1) ) {
					StartCoroutine(setLastAttackParticle(fAtkStart, _unit, iSeLast));
				}
			}
			//
			// ダメージセット
			StartCoroutine(unitAttackEnemyDamage((fAtkStart + fDamageStart), _unit,
												 iParam, iParamSub,
												 true, targetList, false, po));
			BattlePlayer.unitData[_unit].attackCheckCount++;
		}
	}

	/*===========================================================================*/
	/*!
	 * リーダスキル：ダンス：コール抽選計算
	 * 
	 * @param	_battlePlayer	バトルプレイヤーデータ
	 * @param	_attribute		属性
	 * @retval	抽選数値
	 */
	/*===========================================================================*/
	private int getActionSKillDanceCallLot(ref battlePlayerData _battlePlayer, int _attribute) {
		// Sums every unit's lot for the attribute; units are not filtered by state.
		int iLot = 0;
		for (int i = 0 ; i < _battlePlayer.unitData.Length ; i++) {
			iLot += _battlePlayer.unitData[i].skillData.getActionSKillDanceCallLot(_attribute);
		}
		
		return iLot;
	}
	
		/*===========================================================================*/
	/*!
	 * リーダスキル：コール継続ターン
	 * 
	 * @param	_pieceColor	消えたパズルの属性ID
	 * @retval	ターン数
	 */
	/*===========================================================================*/
	private int getActionSkillCallLot(int _pieceColor) {

		int iLot = 0;
		int iAttribute=0;
	 
	 	// Maps piece colours 0–4 to attributes; any other value leaves the attribute as 0.
	 	switch( _pieceColor ) {
		case 0 :
			iAttribute =	(int)monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_FIRE;
			break ;
		case 1 :
			iAttribute =	(int)monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_THUNDER;
			break ;
		case 2 :
			iAttribute =	(int)monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_GREEN;
			break ;
		case 3 :
			iAttribute =	(int)monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_WATER;
			break ;
		case 4 :
			iAttribute =	(int)monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_LIGHT;
			break ;
		}
		
		// 1Pのターン継続取得
		iLot += getActionSKillDanceCallLot(ref battlePlayer, iAttribute);
		// 2Pのターン継続取得
		if (checkGameModePvp()) {
			iLot += getActionSKillDanceCallLot(ref battleEnemyPlayer, iAttribute);
		}
		
		return iLot;
	}

	/// <summary>
	/// Calls to this method are removed at compile time unless the DEBUG_SKILL_PARTS symbol is
	/// defined.
	/// </summary>
	[Conditional("DEBUG_SKILL_PARTS")]
	private void _DebugLogSkillParts(object message) {
		UnityEngine.Debug.Log(message);
	}

	/*===========================================================================*/
	/*!
	 * 全体攻撃スキルのアニメチェック
	 *  
	 * @param	_battlePlayer		プレイヤーデータ
	 * @param	_unit				ユニット番号
	 * @param	_skillIndex			スキル番号
	 * @retval	true-あり
	 */
	/*===========================================================================*/
	private bool checkSkillAllTargetAnime(ref battlePlayerData _battlePlayer, int _unit, int _skillIndex) {
		// Returns false for an invalid index, a non-positive skill id or missing master data. The
		// two targeted damage types also need at least one matching unit, or for the except type
		// at least one non-matching unit, across both sides. Every other type returns true.
		if (_skillIndex < 0){
			return false;
		}
		if (_battlePlayer.unitData[_unit].skillData.actionSkillList[_skillIndex].actionSkillId <= 0) {
			return false;
		}
		if (_battlePlayer.unitData[_unit].skillData.actionSkillList[_skillIndex].actionSkillData == null) {
			return false;
		}
		
		int iType = _battlePlayer.unitData[_unit].skillData.actionSkillList[_skillIndex].actionSkillData.Type;
		// 属性ガード
		int iAttribute = _battlePlayer.unitData[_unit].skillData.actionSkillList[_skillIndex].actionSkillData.optionTargetAttribute;
		int iTribe = _battlePlayer.unitData[_unit].skillData.actionSkillList[_skillIndex].actionSkillData.optionTargetTribe;
		if (iType == (int)actionSkillMasterData.DAME_TYPE.DAME_100_TARGET_MONSTER) {
			int iTargetProt = getTargetMonsterAllNum(iAttribute, iTribe);
			if (iTargetProt <= 0) {
				return false;
			}
		}
		if (iType == (int)actionSkillMasterData.DAME_TYPE.DAME_100_EXCEPT_TARGET_MONSTER) {
			int iTargetProt = getTargetOtherMonsterAllNum(iAttribute, iTribe);
			if (iTargetProt <= 0) {
				return false;
			}
		}
		return true;
	}
	
	/*===========================================================================*/
	/*!
	 * 特定種族数取得
	 * 
	 * @param	_targetAttribute	指定属性
	 * @param	_targetTribe		指定種族
	 * @retval	人数
	 */
	/*===========================================================================*/
	private int getTargetMonsterAllNum(int _targetAttribute, int _targetTribe) {
		// Counts units on both sides whose attribute and tribe pass checkSkillTarget. The player
		// side uses turnBattlePlayer, and the other side is the enemy player's units or enemyList.
		// HP is not checked.
		int iCheck = 0;
		int iAttribute;
		int iTribe;
		
		for (int iUnit = 0 ; iUnit < turnBattlePlayer.unitData.Length ; iUnit++) {
			
			iAttribute = (int)turnBattlePlayer.unitData[iUnit].attribute;
			iTribe = (int)turnBattlePlayer.unitData[iUnit].getMonsterTribe();
			if (checkSkillTarget(iAttribute, iTribe, _targetAttribute, _targetTribe)) {
				iCheck++;
			}
		}

		if (checkTargetEnemyPlayer()) {
			for (int iEnemyUnit = 0 ; iEnemyUnit < turnBattleEnemyPlayer.unitData.Length ; iEnemyUnit++) {
				
				iAttribute = (int)turnBattleEnemyPlayer.unitData[iEnemyUnit].attribute;
				iTribe = (int)turnBattleEnemyPlayer.unitData[iEnemyUnit].getMonsterTribe();
				if (checkSkillTarget(iAttribute, iTribe, _targetAttribute, _targetTribe)) {
					iCheck++;
				}
			}
		} else {
			for (int iEnemy = 0 ; iEnemy < enemyList.Count ; iEnemy++) {
				
				iAttribute = (int)enemyList[iEnemy].attribute;
				iTribe = (int)enemyList[iEnemy].getMonsterTribe();
				if (checkSkillTarget(iAttribute, iTribe, _targetAttribute, _targetTribe)) {
					iCheck++;
				}
			}
		}
		
		return iCheck;
	}

	/*===========================================================================*/
	/*!
	 * 特定種族数取得(対象外)
	 * 
	 * @param	_targetAttribute	指定属性
	 * @param	_targetTribe		指定種族
	 * @retval	人数
	 */
	/*===========================================================================*/
	private int getTargetOtherMonsterAllNum(int _targetAttribute, int _targetTribe) {
		// Uses the same scan with the test negated, so for the same arguments this count and
		// getTargetMonsterAllNum add up to the total number of units on both sides.
		int iCheck = 0;
		int iAttribute;
		int iTribe;

		for (int iUnit = 0 ; iUnit < turnBattlePlayer.unitData.Length ; iUnit++) {
			iAttribute = (int)turnBattlePlayer.unitData[iUnit].attribute;
			iTribe = (int)turnBattlePlayer.unitData[iUnit].getMonsterTribe();
			if (!checkSkillTarget(iAttribute, iTribe, _targetAttribute, _targetTribe)) {
				iCheck++;
			}
		}

		if (checkTargetEnemyPlayer()) {
			for (int iEnemyUnit = 0 ; iEnemyUnit < turnBattleEnemyPlayer.unitData.Length ; iEnemyUnit++) {
				iAttribute = (int)turnBattleEnemyPlayer.unitData[iEnemyUnit].attribute;
				iTribe = (int)turnBattleEnemyPlayer.unitData[iEnemyUnit].getMonsterTribe();
				if (!checkSkillTarget(iAttribute, iTribe, _targetAttribute, _targetTribe)) {
					iCheck++;
				}
			}
		} else {
			for (int iEnemy = 0 ; iEnemy < enemyList.Count ; iEnemy++) {
				iAttribute = (int)enemyList[iEnemy].attribute;
				iTribe = (int)enemyList[iEnemy].getMonsterTribe();
				if (!checkSkillTarget(iAttribute, iTribe, _targetAttribute, _targetTribe)) {
					iCheck++;
				}
			}
		}

		return iCheck;
	}
}
