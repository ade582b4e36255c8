/*
 * Handles the unit side of the battle controller. It tears down a player's unit objects and
 * effects, adds up drops, works out each unit's attack from matched pieces and skill modifiers,
 * applies that attack to a list of enemies after a delay, and steps the board's piece-drop
 * sequence. The board is held in pzlMas, where each cell stores an index into pzl and -1 marks an
 * empty cell. The drop sequence is a small state machine advanced by repeated calls to
 * puzzleDropMain: INIT looks for empty cells, FALL moves pieces down and refills once nothing is
 * moving, and END reports completion. unitAttack reads the per-unit piece counters and then zeroes
 * them, so it must run after matches are tallied and before the next tally.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

#region Namespace
#endregion

public partial class battleMain : MonoBehaviour {
	/// <summary>
	/// Releases every unit of the given player in order: it hides the object, clears the UITexture
	/// texture and material references, destroys the effects, the icons and the unit object, and
	/// then the weapon data. It returns at once if the player or its unitData array is null.
	/// </summary>
	void destroyPlayerUnitData(ref battlePlayerData _battlePlayer) {
		if (_battlePlayer == null) {
			return;
		}

		if (_battlePlayer.unitData == null) {
			return;
		}

		for (int cnt = 0; cnt < _battlePlayer.unitData.Length; cnt++) {
			if (_battlePlayer.unitData[cnt].obj != null) {
				// Hiding the object first makes it vanish at once, because Object.Destroy only
				// takes effect later in the frame.
				_battlePlayer.unitData[cnt].obj.SetActive(false);
			}

			// 参照先テクスチャのアンロード
			if (_battlePlayer.unitData[cnt].unitThumTex != null) {
				_battlePlayer.unitData[cnt].unitThumTex.GetComponent<UITexture>().mainTexture = null;
				_battlePlayer.unitData[cnt].unitThumTex.GetComponent<UITexture>().material = null;
			}
			if (_battlePlayer.unitData[cnt].unitFullThumTex != null) {
				_battlePlayer.unitData[cnt].unitFullThumTex.GetComponent<UITexture>().mainTexture = null;
				_battlePlayer.unitData[cnt].unitFullThumTex.GetComponent<UITexture>().material = null;
			}
			if(_battlePlayer.unitData[cnt].skillIconObj != null) {
				_battlePlayer.unitData[cnt].skillIconObj.GetComponent<UITexture>().mainTexture = null;
				_battlePlayer.unitData[cnt].skillIconObj.GetComponent<UITexture>().material = null;
			}

			// サムネイルの参照を切る
			// ：テクスチャは解放済みのため、参照を切らないと不正なメモリ領域を指してしまう
			_battlePlayer.unitData[cnt].thumUnitTexture = null;
			_battlePlayer.unitData[cnt].thumUnitFrameTexture = null;

			// Effects are destroyed while the unit object still exists and before the unit object
			// itself is destroyed.
			destroyPlayerUnitEffect(ref _battlePlayer, cnt);
			
			// 属性・種族アイコンを破棄
			if(_battlePlayer.unitData[cnt].unitIconsObj != null) {
				UnityEngine.Object.Destroy(_battlePlayer.unitData[cnt].unitIconsObj);
				// Each field is set to null after Destroy, so the null checks make a second
				// teardown skip objects that are already gone.
				_battlePlayer.unitData[cnt].unitIconsObj = null;
			}
			// ユニット用OBJを破棄
			if (_battlePlayer.unitData[cnt].obj != null) {
				UnityEngine.Object.Destroy(_battlePlayer.unitData[cnt].obj);
				_battlePlayer.unitData[cnt].obj = null;
			}
			destroyPlayerUnitWeaponData(ref _battlePlayer, cnt);
		}
	}

	/// <summary>
	/// Destroys every effect object attached to unit _unit and nulls its field. The caller must
	/// pass a valid index, and skillData and unitAtkSkillEffectList are dereferenced without a
	/// check.
	/// </summary>
	void destroyPlayerUnitEffect(ref battlePlayerData _battlePlayer, int _unit) {
		if(_battlePlayer.unitData[_unit].bindEffectObject != null) {
			UnityEngine.Object.Destroy(_battlePlayer.unitData[_unit].bindEffectObject);
			_battlePlayer.unitData[_unit].bindEffectObject = null;
		}

		if(_battlePlayer.unitData[_unit].poisonEffectObject != null) {
			UnityEngine.Object.Destroy(_battlePlayer.unitData[_unit].poisonEffectObject);
			_battlePlayer.unitData[_unit].poisonEffectObject = null;
		}

		if(_battlePlayer.unitData[_unit].skillData.atkUpEffectObject != null) {
			UnityEngine.Object.Destroy(_battlePlayer.unitData[_unit].skillData.atkUpEffectObject);
			_battlePlayer.unitData[_unit].skillData.atkUpEffectObject = null;
		}
		if(_battlePlayer.unitData[_unit].skillData.defUpEffectObject != null) {
			UnityEngine.Object.Destroy(_battlePlayer.unitData[_unit].skillData.defUpEffectObject);
			_battlePlayer.unitData[_unit].skillData.defUpEffectObject = null;
		}
		if(_battlePlayer.unitData[_unit].skillData.atkDefUpEffectObject != null) {
			UnityEngine.Object.Destroy(_battlePlayer.unitData[_unit].skillData.atkDefUpEffectObject);
			_battlePlayer.unitData[_unit].skillData.atkDefUpEffectObject = null;
		}
		if(_battlePlayer.unitData[_unit].skillData.healEffectObject != null) {
			UnityEngine.Object.Destroy(_battlePlayer.unitData[_unit].skillData.healEffectObject);
			_battlePlayer.unitData[_unit].skillData.healEffectObject = null;
		}
		if( _battlePlayer.unitData[_unit].skillData.arousalEffectObject != null ) {
			UnityEngine.Object.Destroy( _battlePlayer.unitData[_unit].skillData.arousalEffectObject );
			_battlePlayer.unitData[_unit].skillData.arousalEffectObject = null;
		}
		if( _battlePlayer.unitData[_unit].skillData.vacuumEffectObject != null ) {
			UnityEngine.Object.Destroy( _battlePlayer.unitData[_unit].skillData.vacuumEffectObject );
			_battlePlayer.unitData[_unit].skillData.vacuumEffectObject = null;
		}
		if( _battlePlayer.unitData[_unit].skillData.danceEffectObject != null ) {
			UnityEngine.Object.Destroy( _battlePlayer.unitData[_unit].skillData.danceEffectObject );
			_battlePlayer.unitData[_unit].skillData.danceEffectObject = null;
		}
		// Each list entry is destroyed on its own before Clear, because Clear only drops the
		// references and leaves the objects alive.
		for(int cnt1=0; cnt1<_battlePlayer.unitData[_unit].unitAtkSkillEffectList.Count; cnt1++) {
			if(_battlePlayer.unitData[_unit].unitAtkSkillEffectList[cnt1] != null) {
				UnityEngine.Object.Destroy(_battlePlayer.unitData[_unit].unitAtkSkillEffectList[cnt1]);
				_battlePlayer.unitData[_unit].unitAtkSkillEffectList[cnt1] = null;
			}
		}

		_battlePlayer.unitData[_unit].unitAtkSkillEffectList.Clear();

		if(_battlePlayer.unitData[_unit].unitChargeEffect != null) {
			UnityEngine.Object.Destroy(_battlePlayer.unitData[_unit].unitChargeEffect);
			_battlePlayer.unitData[_unit].unitChargeEffect = null;
		}

		if(_battlePlayer.unitData[_unit].unitAttackChargeEffect != null) {
			UnityEngine.Object.Destroy(_battlePlayer.unitData[_unit].unitAttackChargeEffect);
			_battlePlayer.unitData[_unit].unitAttackChargeEffect = null;
		}

		if(_battlePlayer.unitData[_unit].unitSkillEffect != null) {
			// The tween is stopped before Destroy so iTween no longer drives the object being
			// removed.
			iTween.Stop(_battlePlayer.unitData[_unit].unitSkillEffect);
			UnityEngine.Object.Destroy(_battlePlayer.unitData[_unit].unitSkillEffect);
			_battlePlayer.unitData[_unit].unitSkillEffect = null;
		}
		if(_battlePlayer.unitData[_unit].unitSkillEffectLarge != null) {
			iTween.Stop(_battlePlayer.unitData[_unit].unitSkillEffectLarge);
			UnityEngine.Object.Destroy(_battlePlayer.unitData[_unit].unitSkillEffectLarge);
			_battlePlayer.unitData[_unit].unitSkillEffectLarge = null;
		}
		if(_battlePlayer.unitData[_unit].unitSkillEffectLarge2 != null) {
			iTween.Stop(_battlePlayer.unitData[_unit].unitSkillEffectLarge2);
			UnityEngine.Object.Destroy(_battlePlayer.unitData[_unit].unitSkillEffectLarge2);
			_battlePlayer.unitData[_unit].unitSkillEffectLarge2 = null;
		}
		if (_battlePlayer.unitData [_unit].unitSkillForeseeEffect != null) {
			UnityEngine.Object.Destroy (_battlePlayer.unitData [_unit].unitSkillForeseeEffect);
			_battlePlayer.unitData [_unit].unitSkillForeseeEffect = null;
		}
		if( _battlePlayer.unitData[_unit].unitAttackUpEffect != null ) {
			UnityEngine.Object.Destroy( _battlePlayer.unitData[_unit].unitAttackUpEffect );
			_battlePlayer.unitData[_unit].unitAttackUpEffect = null;
		}
	}

	void getMonster(int _id){
		// Ids are appended, so the same monster dropped twice is counted twice; mana and
		// experience below are running sums.
		dropMonsterList.Add(_id);
	}
	void getMana(int _mana){
		dropMana += _mana;
	}
	void getMonsterExp(int _exp){
		dropMonsterExp += _exp;
	}

	// 選択可能なパズルかを判定
	bool checkSelectPuzzle(int _x, int _y) {
		if (pzlMas[_x][_y].pzl == -1) {
			return false;
		}
		if (pzl[pzlMas[_x][_y].pzl].state != gb2Puzzle._PZL_STATE._PZL_STATE_LIVE) {
			return false;
		}
		// A piece is selectable only when it is live and resting. searchDownCheck returns -1 when
		// there is no empty cell below it to fall into.
		int downY = searchDownCheck(_x, _y);
		if (downY == -1) {
			return true;
		}
		return false;
	}

	// 盤面全体のパズル消去判定
	void deleteCheckPuzzleDelete() {
		// For every cell, resets the shared per-match counters and calls deletePzl. A nonzero
		// pzlDelCountDelete means a deletion happened there, and the sound depends on whether a
		// party unit was charged.
		bool deleteFlag = false;
		for (int cntX = 0; cntX < FIELD_WIDTH; cntX++) {
			for (int cntY = 0; cntY < FIELD_HEIGHT; cntY++) {
				// The counters are reset for each cell so that each cell's deletePzl result is
				// judged on its own.
				pzlDelCountDelete = 0;
				pzlDelCountHor = 0;
				pzlDelCountVar = 0;
				pieceChargeEffectNum = 1;
				pieceChargeEnemyEffectNum = 1;
				pieceUnitChargeEffectFlag = false;
				deletePzl(cntX, cntY);
				if (pzlDelCountDelete > 0) {
					deleteFlag = true;
					if (pieceUnitChargeEffectFlag) {
						GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_DELETE1, false, false, 3);
					} else {
						GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_MATCH_NOPARTY, false, false, 3);
					}
				}
			}
		}
		if (deleteFlag) {
			// The combo animation starts only once per sweep, even when several cells deleted, at
			// the gather point raised by 0.05.
			StartCoroutine(setComboAnimation(TIME_EFFECT_PARTICLE_REACH, pieceGatherWorldX, pieceGatherWorldY + 0.05f, BattlePlayer.pzlMatch, skillMatchNum));
		}
		// The enemy core update and the board heal effect run whether or not anything was deleted.
		updateEnemyCore();
		healBoardUnitEffect();
	}

	// ユニットの攻撃力計算
	void unitAttack(int _unit) {
		// The result fields are cleared first, so a dead unit, a unit whose skill forbids
		// attacking, or a cancelled attack ends with zero attack and attackFlag false. Those early
		// returns leave the piece counters at the bottom untouched.
		gb2PlayerUnit unit = BattlePlayer.unitData[_unit];
		unit.totalAttack = 0;
		unit.totalSubAttack = 0;
		unit.unitAttackUpFlag = false;
		unit.attackFlag = false;
		unit.clearActionSkillAllAttackInfo();
		if (unit.checkDead()) {
			return;
		}
		if (!BattlePlayer.unitData[_unit].skillData.checkAttackPossible(BattlePlayer.unitData[_unit].skillData.actionSkillSelect)) {
			return;
		}
		if (BattlePlayer.unitData[_unit].skillData.actionSkillAttackCancel) {
			return;
		}
		// Piece-based attack takes priority. abilityBerserk gives flat power only when
		// anotherAttackPzl > 0, while abilityBerserkTrue gives it with no pieces needed.
		if (unit.totalAttackPiece > 0f || unit.totalSubAttackPiece > 0f) {
			if (unit.totalAttackPiece > 0f) {
				unit.totalAttack = getUnitAttackCalc(unit.getAttackPower(), unit.totalAttackPiece);
			}
			if (unit.totalSubAttackPiece > 0f) {
				unit.totalSubAttack = getUnitSubAttackCalc(unit.getAttackPower(), unit.totalSubAttackPiece);
			}
		} else if (unit.skillData.abilityBerserk) {
			if (unit.anotherAttackPzl > 0) {
				unit.totalAttack = unit.getAttackPower();
			}
		} else if (unit.skillData.abilityBerserkTrue) {
			unit.totalAttack = unit.getAttackPower();
		}
		if (unit.totalAttack > 0 || unit.totalSubAttack > 0) {
			// Both the raise and the cut are computed from the base values, not chained. For
			// example, with base 1000 the result is 1000 + getSkillParam(1000, up) -
			// getSkillParam(1000, down), floored at 0.
			int baseAttack = unit.totalAttack;
			int baseSubAttack = unit.totalSubAttack;
			int attackUp = BattlePlayer.unitData[_unit].skillData.getActionSkillAttackUp();
			// The party's dance POWER_UP points are added to the unit's own attack-up value.
			attackUp += getActionSkillDancePointPartyAll(ref turnBattlePlayer, gb2PlayerUnitSkillData._DANCE_TYPE.POWER_UP, true);
			if (attackUp > 0) {
				if (unit.totalAttack > 0) {
					unit.totalAttack += getSkillParam(baseAttack, attackUp);
					unit.unitAttackUpFlag = true;
				}
				if (unit.totalSubAttack > 0) {
					unit.totalSubAttack += getSkillParam(baseSubAttack, attackUp);
					unit.unitAttackUpFlag = true;
				}
			}
			int attackDown = BattlePlayer.unitData[_unit].skillData.getActionSKillAttackDown();
			if (attackDown > 0) {
				if (unit.totalAttack > 0) {
					unit.totalAttack -= getSkillParam(baseAttack, attackDown);
					if (unit.totalAttack <= 0) {
						unit.totalAttack = 0;
					}
				}
				if (unit.totalSubAttack > 0) {
					unit.totalSubAttack -= getSkillParam(baseSubAttack, attackDown);
					if (unit.totalSubAttack <= 0) {
						unit.totalSubAttack = 0;
					}
				}
			}
			// Weakening zeroes both attacks but still leaves attackFlag true.
			if (BattlePlayer.unitData[_unit].skillData.checkActionSKillAttackWeakening()) {
				unit.totalAttack = 0;
				unit.totalSubAttack = 0;
			}
			unit.attackFlag = true;
		} else {
			// A unit that deals no attack also loses its continuing action-skill id and count.
			unit.skillData.actionSkillContinueId = 0;
			unit.skillData.actionSkillContinueNum = 0;
		}
		// The piece counters are consumed here so they do not carry into the next turn.
		unit.attackPzl = 0;
		unit.subAttackPzl = 0;
		unit.anotherAttackPzl = 0;
		unit.totalAttackPiece = 0f;
		unit.totalSubAttackPiece = 0f;
	}

	// ユニット攻撃によるエネミーへのダメージ
	IEnumerator unitAttackEnemyDamage(float _time, int _unit, int _totalAttack, int _totalSubAttack, bool _skill, List<int> _enemyList, bool _normalAttack, _DMG_VIEW_TYPE _dmgViewType = _DMG_VIEW_TYPE._NORMAL) {
		// After waiting _time, computes damage for each listed enemy and skips -1 entries. Damage
		// is forced to zero when checkDamageInvalid holds, then passed to setEnemyDamage, whose
		// returned amount is summed for drain.
		yield return new WaitForSeconds(_time);
		int drainDamage = 0;
		bool recoverFlag = false;
		if (_normalAttack) {
			setScoreUnitAttackInfo(_unit, 0);
		}
		for (int cnt = 0; cnt < _enemyList.Count; cnt++) {
			int enemy = _enemyList[cnt];
			if (enemy == -1) {
				continue;
			}
			int damage;
			if (_skill) {
				damage = getUnitSkillDamage(_unit, enemy, _totalAttack, _totalSubAttack, 0, false);
			} else {
				damage = getUnitAttackDamage(_unit, enemy, _totalAttack, _totalSubAttack, 0, false, false);
			}
			if (checkDamageInvalid(_unit, enemy, 0)) {
				damage = 0;
			}
			damage = setEnemyDamage(_unit, enemy, damage, 0, false, 0, false, false, false, _dmgViewType, false);
			drainDamage += damage;
		}
		// Drain uses the total damage setEnemyDamage reported, not the raw attack.
		if (abilityAttackDrain(ref turnBattlePlayer, _unit, drainDamage)) {
			recoverFlag = true;
		}
		// attackCheckCount is decremented exactly once per call, even when the list is empty or
		// all entries are -1.
		BattlePlayer.unitData[_unit].attackCheckCount--;
		if (_normalAttack) {
			updateScoreUnitAttack();
		}
		if (recoverFlag) {
			GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_HEAL_ALL_SMALL, false, false, 3);
			GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_LIFE_RECOVER, false, false, 3);
		}
	}

	void addMatchCout(int _add) {
		// maxCombo tracks the highest pzlMatch reached, while totalCombo keeps growing without a
		// cap.
		BattlePlayer.pzlMatch += _add;
		totalCombo += _add;
		addScoreEventDataComboNum(_add);
		if (maxCombo < BattlePlayer.pzlMatch) {
			maxCombo = BattlePlayer.pzlMatch;
		}
		checkWeaponSkillConditionTypeCombo(ref turnBattlePlayer);
	}

	void addChainCount(int _add) {
		pzlCombo += _add;
	}

	// パズル落下処理
	bool puzzleDropMain() {
		// Each call does the work of one state and returns true only from END, so the caller keeps
		// calling until the sequence finishes.
		bool endFlag = false;
		switch (mSeqPuzzleDrop) {
		case _SUB_SEQ_PUZZLE_DROP._SUB_SEQ_PUZZLE_DROP_INIT:
			m_bfDropFlg = false;
			if (checkBlankPanel()) {
				m_bfDropFlg = true;
				mSeqPuzzleDrop = _SUB_SEQ_PUZZLE_DROP._SUB_SEQ_PUZZLE_DROP_FALL;
			} else {
				mSeqPuzzleDrop = _SUB_SEQ_PUZZLE_DROP._SUB_SEQ_PUZZLE_DROP_END;
			}
			break;
		case _SUB_SEQ_PUZZLE_DROP._SUB_SEQ_PUZZLE_DROP_FALL:
			// New pieces are added only once no piece is still moving. FALL repeats until the
			// board has no empty cell.
			if (!checkDropMove()) {
				if (checkBlankPanel()) {
					// pieceAllDeleteFlag is set when every cell is empty or a broken space just
					// before refilling; it is never cleared here.
					if (checkPieceAllDelete()) {
						pieceAllDeleteFlag = true;
					}
					addPuzzle();
					GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_SUMMON, false, false, 3);
				} else {
					mSeqPuzzleDrop = _SUB_SEQ_PUZZLE_DROP._SUB_SEQ_PUZZLE_DROP_END;
				}
			}
			break;
		case _SUB_SEQ_PUZZLE_DROP._SUB_SEQ_PUZZLE_DROP_END:
			endFlag = true;
			break;
		}
		return endFlag;
	}

	// 落下中のパズルがあるかを判定
	bool checkDropMove() {
		// Reports movement when any piece is not live, meaning it is still animating, or when a
		// live piece could start falling. Row 0, broken spaces, enemy cores and unmovable pieces
		// are skipped.
		bool moveFlag = false;
		for (int cntX = 0; cntX < FIELD_WIDTH; cntX++) {
			for (int cntY = 0; cntY < FIELD_HEIGHT; cntY++) {
				if (pzlMas[cntX][cntY].pzl == -1) {
					continue;
				}
				if (cntY - 1 >= 0) {
					if (checkBrokenSpace(pzlMas[cntX][cntY].pzl) || checkEnemyCore(pzl[pzlMas[cntX][cntY].pzl].type, true)) {
						continue;
					}
					if (checkUmMovablePieceCondition(pzlMas[cntX][cntY].pzl, false)) {
						continue;
					}
					if (pzl[pzlMas[cntX][cntY].pzl].state != gb2Puzzle._PZL_STATE._PZL_STATE_LIVE) {
						moveFlag = true;
					} else {
						int downY = searchDownCheck(cntX, cntY);
						if (downY != -1) {
							// The piece at row cntY moves into the empty row downY that
							// searchDownCheck found.
							setMoveBlank(cntX, downY, cntX, cntY);
							moveFlag = true;
						}
					}
				}
			}
		}
		return moveFlag;
	}

	// 空きマスがあるかを判定
	bool checkBlankPanel() {
		// Returns on the first empty cell found.
		for (int cntX = 0; cntX < FIELD_WIDTH; cntX++) {
			for (int cntY = 0; cntY < FIELD_HEIGHT; cntY++) {
				if (pzlMas[cntX][cntY].pzl == -1) {
					return true;
				}
			}
		}
		return false;
	}

	// 盤面のパズルが全て消えているかを判定
	bool checkPieceAllDelete() {
		for (int cntX = 0; cntX < FIELD_WIDTH; cntX++) {
			for (int cntY = 0; cntY < FIELD_HEIGHT; cntY++) {
				int piece = pzlMas[cntX][cntY].pzl;
				if (piece == -1) {
					continue;
				}
				if (checkBrokenSpace(piece)) {
					continue;
				}
				return false;
			}
		}
		return true;
	}

	// 空きマスへパズルを移動
	bool setMoveBlank(int _baseX, int _baseY, int _targetX, int _targetY) {
		// The target is bounded to a 6 by 5 grid, while the base coordinates are not checked.
		if (_targetX < 0 || _targetX >= 6) {
			return false;
		}
		if (_targetY < 0 || _targetY >= 5) {
			return false;
		}
		// The base cell must be empty, and the target must hold a live, movable piece that is
		// neither a broken space nor an enemy core.
		if (pzlMas[_baseX][_baseY].pzl != -1) {
			return false;
		}
		if (pzlMas[_targetX][_targetY].pzl == -1) {
			return false;
		}
		if (pzl[pzlMas[_targetX][_targetY].pzl].state != gb2Puzzle._PZL_STATE._PZL_STATE_LIVE) {
			return false;
		}
		if (checkBrokenSpace(pzlMas[_targetX][_targetY].pzl)) {
			return false;
		}
		if (checkEnemyCore(pzl[pzlMas[_targetX][_targetY].pzl].type, true)) {
			return false;
		}
		if (checkUmMovablePieceCondition(pzlMas[_targetX][_targetY].pzl, false)) {
			return false;
		}
		// Moves the index and empties the target. The piece lands only if nothing empty lies below
		// its new cell; otherwise a later checkDropMove pass moves it further.
		pzlMas[_baseX][_baseY].pzl = pzlMas[_targetX][_targetY].pzl;
		pzlMas[_targetX][_targetY].pzl = -1;
		int downY = searchDownCheck(_baseX, _baseY);
		bool landFlag = (downY == -1);
		// Animates toward the base cell's stored position over m_puzzleDropFrame frames, and the
		// depth follows the new row.
		pzl[pzlMas[_baseX][_baseY].pzl].setDropMove(pzlMas[_baseX][_baseY].x, pzlMas[_baseX][_baseY].y, pzlMas[_baseX][_baseY].scale, fpsController.m_puzzleDropFrame, gb2Puzzle._PZL_STATE._PZL_STATE_MOVE, landFlag);
		pzl[pzlMas[_baseX][_baseY].pzl].setDepth(_baseY);
		return true;
	}
}
