/*
 * Carries out the effects of a unit's action skill during battle: magic damage in several forms,
 * healing, attack and defence buffs, multi-hit attacks, piece colour changes, enemy turn delays,
 * and board piece, core and stone refreshes. Each method reads the acting unit from
 * BattlePlayer.unitData and picks its targets by a numeric target type. Type 5 means every target,
 * 1 the acting unit, 7 the lowest-HP ally, and other types go through checkSkillTargetUnit. The
 * board methods share the skillPieceTargetList field, which a setSkill...TargetList call fills
 * just before each method's loop. Most methods finish by playing one sound effect only if
 * something changed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public partial class battleMain : MonoBehaviour
{ 
	/// <summary>
	/// Returns the total damage dealt, or 0 without acting when checkEnemyLive(0) fails. Both the
	/// base power and the optional second power add the group bonus from getAttackSkillGroupUp
	/// before getSkillParam scales them by attack power. Each hit runs the same steps: compute the
	/// damage, zero it if checkDamageInvalid is true, then apply it with setEnemyDamage. The total
	/// from setEnemyDamage then feeds the drain check.
	/// </summary>
	private int actionSkillMagic(int _unit, int _enemy, int _targetType, int _point, int _optionPoint, int _groupId)
	{
		int magicDamagePoint;
		int magicOptionDamagePoint;
		int damage;
		int totalMagicDamage = 0;
		int seType = 1;
		int allEnemyNum = 0;
		int groupUp = 0;
		int pointAll = 0;

		bool drain = false;

		// The group bonus is added to both _point and _optionPoint, so it raises both powers.
		groupUp = BattlePlayer.unitData [_unit].skillData.getAttackSkillGroupUp (_groupId);

		magicDamagePoint = getSkillParam (BattlePlayer.unitData [_unit].getAttackPower (), _point + groupUp);

		// A second power of zero or less turns the option damage off; getUnitSkillDamage then gets
		// 0 for it.
		if (_optionPoint > 0) {
			//威力２がある
			magicOptionDamagePoint = getSkillParam (BattlePlayer.unitData [_unit].getAttackPower (), _optionPoint + groupUp);
		} else {
			magicOptionDamagePoint = 0;
		}

		// The hit sound tier comes from how many pieces were added to the skill: 6 or more gives
		// 3, 1 to 5 gives 2, and 0 keeps 1. For example, 4 added pieces give seType 2.
		if (BattlePlayer.unitData [_unit].skillData.actionSkillAddPieceNum >= 6) {
			seType = 3;
		} else if (BattlePlayer.unitData [_unit].skillData.actionSkillAddPieceNum >= 1) {
			seType = 2;
		}

		//１体でも敵がいなかったら攻撃を行わない
		if (!checkEnemyLive (0)) {
			return pointAll;
		}

		if (_targetType == 5) {
			//全体化
			BattlePlayer.unitData [_unit].setActionSkillAllAttackInfo ();
			// In PvP the loop bound is the opposing player's unit array, and dead units are
			// skipped inside the loop. Against normal enemies the bound is enemyList.Count and no
			// dead check is made.
			if (checkTargetEnemyPlayer ()) {
				allEnemyNum = BattleEnemyPlayer.unitData.Length;
			} else {
				allEnemyNum = enemyList.Count;
			}

			for (int k = 0; k < allEnemyNum; k++) {
				if (checkTargetEnemyPlayer ()) {
					//プレイヤーが相手
					if (BattleEnemyPlayer.unitData [k].checkDead ()) {
						continue;
					}
				}

				// Only the PvP path skips dead units; every index below that bound gets a hit.
				damage = getUnitSkillDamage (_unit, k, magicDamagePoint, magicOptionDamagePoint, 0, false);
				if (checkDamageInvalid (_unit, k, 0) == true) {
					damage = 0;
				}
				damage = setEnemyDamage (_unit, k, damage, seType, false, 0, false, false, false, _DMG_VIEW_TYPE._NORMAL);
				setAttackHitSe (_unit);
				totalMagicDamage += damage;
				pointAll += damage;
			}
			// Drain is checked once on the summed damage of all hits, not once per hit.
			if (abilityAttackDrain (ref turnBattlePlayer, _unit, totalMagicDamage)) {
				//ドレイン発動
				drain = true;
			}
		} else if (_targetType == playerSkillEnemyAddDepth) {
			//スキルで選ばれたターゲット(ランダム攻撃、攻撃力UPの対象の敵)
			for (int k = 0; k < BattlePlayer.unitData [_unit].skillData.enemySkillTargetList.Count; k++) {
				// Indices come from the list the skill built earlier, such as random targets or
				// the targets of an attack-up. An index may repeat in that list, and each entry is
				// hit separately.
				int targetIndex = BattlePlayer.unitData [_unit].skillData.enemySkillTargetList [k];

				if (checkTargetEnemyPlayer ()) {
					//プレイヤーが相手
					if (BattleEnemyPlayer.unitData [targetIndex].checkDead ()) {
						continue;
					}
				}

				damage = getUnitSkillDamage (_unit, targetIndex, magicDamagePoint, magicOptionDamagePoint, 0, false);
				if (checkDamageInvalid (_unit, targetIndex, 0) == true) {
					damage = 0;
				}
				damage = setEnemyDamage (_unit, targetIndex, damage, seType, false, 0, false, false, false, _DMG_VIEW_TYPE._NORMAL);
				setAttackHitSe (_unit);
				totalMagicDamage += damage;
				pointAll += damage;
			}
			if (abilityAttackDrain (ref turnBattlePlayer, _unit, totalMagicDamage)) {
				//ドレイン発動
				drain = true;
			}
		} else {
			// Single-target case: _enemy is used directly as the index, with no dead check here.
			damage = getUnitSkillDamage (_unit, _enemy, magicDamagePoint, magicOptionDamagePoint, 0, false);
			if (checkDamageInvalid (_unit, _enemy, 0) == true) {
				damage = 0;
			}
			damage = setEnemyDamage (_unit, _enemy, damage, seType, false, 0, false, false, false, _DMG_VIEW_TYPE._NORMAL);
			setAttackHitSe (_unit);
			pointAll += damage;
			if (abilityAttackDrain (ref turnBattlePlayer, _unit, damage)) {
				//ドレイン発動
				drain = true;
			}
		}

        // The unit's attack-up is cleared after the hits, so a buff from actionSkillAttackUp lasts
        // for one damaging skill.
        BattlePlayer.unitData [_unit].skillData.clearActionSkillAttackUp ();

		GameSoundManager.Instance.playSE (GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_HIT_SKILL);

		// The two heal sounds play only when abilityAttackDrain reported a drain on some branch.
		if (drain) {
			GameSoundManager.Instance.playSE (GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_HEAL_ALL_SMALL);
			GameSoundManager.Instance.playSE (GameSoundManager._SOUND_SE._SOUND_SE_LIFE_RECOVER);
		}

		return pointAll;
	}

	/// <summary>
	/// Heals allies by _baseRecover plus getSkillParam of the unit's attack power, times the
	/// recover boost and cut to an int. For example, base 100, a scaled part of 50 and a boost of
	/// 1.2 give (int)(150*1.2) = 180. Every target in one call gets that same amount.
	/// </summary>
	private void actionSkillRecover(int _unit, int _baseRecover, int _targetType, int _point, int _animationId, int _attribute, int _tribe, bool _limitOver = false)
	{
		bool healSeType = false;
		bool healFlag = false;

		// An _animationId greater than 1 picks the small heal sound; 0 or 1 picks the large one.
		if (_animationId > 1) {
			healSeType = true;
		}

		int autoTargetIndex;
		int point = _baseRecover + getSkillParam (BattlePlayer.unitData [_unit].getAttackPower (), _point);
		float recoverBoost = getAbilityRecoverBoost (ref turnBattlePlayer, _unit);
		point = (int)(point * recoverBoost);

		// Type 1 heals the acting unit itself (_unit), not a chosen ally.
		if (_targetType == 1) {
			//１体回復、インデックス値
			unitActionSkillRecover (ref turnBattlePlayer, _unit, point, healSeType, _limitOver);
			healFlag = true;
		} else if (_targetType == 5) {
			//全体回復
			for (int j = 0; j < BattlePlayer.unitData.Length; j++) {
				if (BattlePlayer.unitData [j].checkDead ()) {
					continue;
				}
				unitActionSkillRecover (ref turnBattlePlayer, j, point, healSeType, _limitOver);
				healFlag = true;
			}
		} else if (_targetType == 7) {
			//HP値の低いキャラ回復
			autoTargetIndex = getLowHpUnitIndex ();
			unitActionSkillRecover (ref turnBattlePlayer, autoTargetIndex, point, healSeType, _limitOver);
			healFlag = true;
		} else if (_targetType == 2) {
			//属性に対応したキャラを回復
			for (int j = 0; j < BattlePlayer.unitData.Length; j++) {
				if (BattlePlayer.unitData [j].checkDead ()) {
					continue;
				}
				if (checkSkillTargetUnit (j, _targetType, _attribute, _tribe)) {
					unitActionSkillRecover (ref turnBattlePlayer, j, point, healSeType, _limitOver);
					healFlag = true;
				}
			}
		} else if (_targetType == 3) {
			//部族に対応したキャラを回復
			for (int j = 0; j < BattlePlayer.unitData.Length; j++) {
				if (BattlePlayer.unitData [j].checkDead ()) {
					continue;
				}
				if (checkSkillTargetUnit (j, _targetType, _attribute, _tribe)) {
					unitActionSkillRecover (ref turnBattlePlayer, j, point, healSeType, _limitOver);
					healFlag = true;
				}
			}
		} else if (_targetType == 22) {
			//属性に対応したキャラを回復
			for (int j = 0; j < BattlePlayer.unitData.Length; j++) {
				if (BattlePlayer.unitData [j].checkDead ()) {
					continue;
				}
				if (checkSkillTargetUnit (j, _targetType, _attribute, _tribe)) {
					unitActionSkillRecover (ref turnBattlePlayer, j, point, healSeType, _limitOver);
					healFlag = true;
				}
			}
		}

		// No sound plays when no unit qualified, for example when every attribute or tribe check
		// fails or the type matches no branch.
		if (healFlag) {
			if (healSeType) {
				GameSoundManager.Instance.playSE (GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_HEAL_ALL_SMALL);
			} else {
				GameSoundManager.Instance.playSE (GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_HEAL_ALL_LARGE);
			}
			GameSoundManager.Instance.playSE (GameSoundManager._SOUND_SE._SOUND_SE_LIFE_RECOVER);
		}

		// The counter goes up on every call, even when nothing was healed.
		recoverSkillCount++;
	}

	/// <summary>
	/// Gives allies an attack increase through setActionSkillAttackUp, with _isPermanent passed
	/// through unchanged. Types 1, 7, 22 and 25 use the raw _point. Every other type first runs
	/// _point through abilityBoostUp and then filters the living units with checkSkillTargetUnit.
	/// </summary>
	private void actionSkillAttackUp(int _unit, int _attribute, int _tribe, int _targetType, int _point, int _animationId, bool _isPermanent = false)
	{
		bool updateFlag = false;

		int targetEffectUnitIndex;
		int attackPoint = _point;
		// Type 1 buffs the acting unit itself.
		if (_targetType == 1) {
			//攻撃力アップ（単体）
			BattlePlayer.unitData [_unit].skillData.setActionSkillAttackUp (_point, _isPermanent);
			updateFlag = true;
		} else if (_targetType == 7) {
			//HP値の低いキャラを強化
			targetEffectUnitIndex = getLowHpUnitIndex ();
			BattlePlayer.unitData [targetEffectUnitIndex].skillData.setActionSkillAttackUp (_point, _isPermanent);
			updateFlag = true;
		} else if (_targetType == 22) {
			//属性ごとの攻撃力 属性に対応したキャラを強化
			for (int j = 0; j < BattlePlayer.unitData.Length; j++) {
				if (BattlePlayer.unitData [j].checkDead ()) {
					continue;
				}
				if (checkSkillTargetUnit (j, _targetType, _attribute, _tribe)) {
					BattlePlayer.unitData [j].skillData.setActionSkillAttackUp (_point, _isPermanent);
					updateFlag = true;
				}
			}
		} else if (_targetType == 25) {
			//HpがMaxのキャラ強化
			for (int j = 0; j < BattlePlayer.unitData.Length; j++) {
				if (BattlePlayer.unitData [j].checkDead ()) {
					continue;
				}
				if (BattlePlayer.unitData [j].checkHpMax ()) {
					BattlePlayer.unitData [j].skillData.setActionSkillAttackUp (_point, _isPermanent);
					updateFlag = true;
				}
			}
		} else {
			//属性、部族ブーストの判定はここ
			attackPoint = abilityBoostUp (ref turnBattlePlayer, _attribute, _tribe, _point);

			//攻撃力アップ（全体）
			for (int j = 0; j < BattlePlayer.unitData.Length; j++) {
				if (BattlePlayer.unitData [j].checkDead ()) {
					continue;
				}
				if (checkSkillTargetUnit (j, _targetType, _attribute, _tribe)) {
					BattlePlayer.unitData [j].skillData.setActionSkillAttackUp (attackPoint, _isPermanent);
					updateFlag = true;
				}
			}
		}

		// The status-up sound plays only when at least one unit was buffed.
		if (updateFlag) {
			GameSoundManager.Instance.playSE (GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_SKILL_STATUSUP);
		}
	}

	/// <summary>
	/// Works like actionSkillAttackUp but calls setActionSkillDefenseUp. Unlike that method, no
	/// branch runs an ability boost, so every target gets the raw _point.
	/// </summary>
	private void actionSkillDefenseUp(int _unit, int _attribute, int _tribe, int _targetType, int _point, int _animationId, bool _isPermanent = false)
	{
		bool updateFlag = false;

		if (_targetType == 1) {
			//防御力アップ（単体）
			BattlePlayer.unitData [_unit].skillData.setActionSkillDefenseUp (_point, _isPermanent);
			updateFlag = true;
		} else if (_targetType == 7) {
			//HP値の低いキャラを強化
			int targetEffectUnitIndex = getLowHpUnitIndex ();
			BattlePlayer.unitData [targetEffectUnitIndex].skillData.setActionSkillDefenseUp (_point, _isPermanent);
			updateFlag = true;
		} else if (_targetType == 22) {
			//属性に対応したキャラを強化
			for (int j = 0; j < BattlePlayer.unitData.Length; j++) {
				if (BattlePlayer.unitData [j].checkDead ()) {
					continue;
				}
				if (checkSkillTargetUnit (j, _targetType, _attribute, _tribe)) {
					BattlePlayer.unitData [j].skillData.setActionSkillDefenseUp (_point, _isPermanent);
					updateFlag = true;
				}
			}
		} else if (_targetType == 25) {
			//HpがMaxのキャラ強化
			for (int j = 0; j < BattlePlayer.unitData.Length; j++) {
				if (BattlePlayer.unitData [j].checkDead ()) {
					continue;
				}
				if (BattlePlayer.unitData [j].checkHpMax ()) {
					BattlePlayer.unitData [j].skillData.setActionSkillDefenseUp (_point, _isPermanent);
					updateFlag = true;
				}
			}
		} else {
			//防御力アップ（全体）
			for (int j = 0; j < BattlePlayer.unitData.Length; j++) {
				if (BattlePlayer.unitData [j].checkDead ()) {
					continue;
				}
				if (checkSkillTargetUnit (j, _targetType, _attribute, _tribe)) {
					BattlePlayer.unitData [j].skillData.setActionSkillDefenseUp (_point, _isPermanent);
					updateFlag = true;
				}
			}
		}

		if (updateFlag) {
			GameSoundManager.Instance.playSE (GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_SKILL_STATUSUP);
		}
	}

	/// <summary>
	/// Schedules a multi-hit attack as coroutines and returns at once; the hits land later. The
	/// number of hits is (1 + _num), times _double when it is positive, times the
	/// continue-attack-up value when it is positive. For example, _num 2, _double 2 and an up of 3
	/// give 3 * 2 * 3 = 18 hits. The up value is cleared once used, so it affects one attack.
	/// </summary>
	private void actionSKillContinuous(int _unit, int _point, int _targetType, int _num, bool _random, gb2PlayerUnit._ATTACK_ANIME_TYPE _animeType, bool _subAttack, int _double)
	{
		int targetIndex;
		int damagePoint = 0;
		int subDamagePoint = 0;
		float waitTime;

		monsterMasterData.MONSTER_ATTRIBUTE attackAttribute = monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_NONE;
		monsterMasterData.MONSTER_ATTRIBUTE subAttackAttribute = monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_NONE;

		//攻撃属性
		bool attributeFlag = false;
		bool subAttributeFlag = false;
		//ヒットSE
		GameSoundManager._SOUND_SE seId = GameSoundManager._SOUND_SE._SOUND_SE_NONE;

		//攻撃回数
		BattlePlayer.unitData [_unit].attackNum = 1 + _num;
		if (_double > 0) {//ダブル攻撃->攻撃回数を２倍にする
			BattlePlayer.unitData [_unit].attackNum *= _double;
		}
		if(BattlePlayer.unitData[_unit].skillData.actionParamContinueAttackNumUp > 0){//攻撃回数アップ->攻撃回数を変更
			BattlePlayer.unitData[_unit].attackNum *= BattlePlayer.unitData[_unit].skillData.actionParamContinueAttackNumUp;
			BattlePlayer.unitData[_unit].skillData.clearActionSkillContinueAttackNumUp();
		}

		//攻撃先
		BattlePlayer.unitData [_unit].attackAll = false;
		if (_targetType == 5) {
			//全体化
			BattlePlayer.unitData [_unit].setActionSkillAllAttackInfo ();
			BattlePlayer.unitData [_unit].attackAll = true;
		}

		//攻撃先の対象決定
		if (BattlePlayer.unitData [_unit].attackAll) {
			// The target list is built once here; for random single-target attacks each hit
			// replaces it below.
			BattlePlayer.unitData [_unit].attackTargetEnemy = getUnitAttackTargetEnemyList (true);
		} else {
			BattlePlayer.unitData [_unit].attackTargetEnemy = getUnitAttackTargetEnemyList (false);
		}

		//ダメージのセット
		damagePoint = getSkillParam (BattlePlayer.unitData [_unit].getAttackPower (), _point);

		//アニメーションの属性セット
		attackAttribute = BattlePlayer.unitData [_unit].getAttackAttribute ();
		attributeFlag = true;

		//サブ攻撃
		if (_subAttack) {
			// The sub attack does a third of the main damage, cut to an int: 100 gives 33.
			subDamagePoint = (int)(damagePoint / 3.0f);
			subAttackAttribute = BattlePlayer.unitData [_unit].getAttackSubAttribute ();
			subAttributeFlag = true;
		}

		for (int k = 0; k < BattlePlayer.unitData [_unit].attackNum; k++) {
			//リスト作成
			List<int> changeList = new List<int> ();
			changeList.Clear ();

			//ランダムで１体を攻撃する時
			if (_random && BattlePlayer.unitData [_unit].attackAll == false) {
				BattlePlayer.unitData [_unit].attackTargetEnemy.Clear ();
				//ランダムで１体を攻撃する
				if (checkTargetEnemyPlayer ()) {
					targetIndex = getRandomEnemyPlayerUnit ();
					if (targetIndex != -1) {
						BattlePlayer.unitData [_unit].attackTargetEnemy.Add (targetIndex);
					}
				} else if (enemyList.Count > 0) {//残っている敵キャラからrandamに決める
					targetIndex = random (0, enemyList.Count);
					BattlePlayer.unitData [_unit].attackTargetEnemy.Add (targetIndex);
				}
			}

			for (int gg = 0; gg < BattlePlayer.unitData [_unit].attackTargetEnemy.Count; gg++) {
				changeList.Add (BattlePlayer.unitData [_unit].attackTargetEnemy [gg]);
			}

			// Hit k starts at (attackInterval - 0.05) * k, and its damage follows 0.2 s later. For
			// example, with attackInterval 0.3 the third hit (k = 2) starts at 0.5 s and deals
			// damage at 0.7 s.
			if (_animeType == gb2PlayerUnit._ATTACK_ANIME_TYPE._ATTACK_ANIME_TYPE_CARD) {
				//カードで攻撃アニメーション
				waitTime = (attackInterval - 0.05f) * k;
				//アニメーション開始
				StartCoroutine (setUnitAttackParticle (waitTime, _unit, attackAttribute, subAttackAttribute, changeList, _animeType, true, seId));
				//ダメージ
				StartCoroutine (unitAttackEnemyDamage (waitTime + 0.05f + 0.15f, _unit, damagePoint, subDamagePoint, true, changeList, false));
			} else if (_animeType == gb2PlayerUnit._ATTACK_ANIME_TYPE._ATTACK_ANIME_TYPE_LOAD_EFFECT) {
				//エフェクトロード
				waitTime = actionSkillContinueAttackWait * k;
				//アニメーション開始
				StartCoroutine (setUnitAttackParticle (waitTime, _unit, attackAttribute, subAttackAttribute, changeList, _animeType, true, seId));
				//ダメージ
				StartCoroutine (unitAttackEnemyDamage (waitTime + actionSkillContinueAttackHitDamageWait, _unit, damagePoint, subDamagePoint, true, changeList, false));
			} else {
				waitTime = (attackInterval - 0.05f) * k;
				//アニメーション開始
				StartCoroutine (setUnitAttackParticle (waitTime, _unit, attackAttribute, subAttackAttribute, changeList, _animeType, true, seId));
				// attributeFlag is always true by now, so the extra 0.15 s comes only when
				// _subAttack is set. It delays only this hit's damage, not its animation.
				if (attributeFlag && subAttributeFlag) {
					waitTime += 0.15f;
				}
				//ダメージ
				StartCoroutine (unitAttackEnemyDamage (waitTime + 0.05f, _unit, damagePoint, subDamagePoint, true, changeList, false));
			}

			// attackCheckCount rises once per scheduled hit, so it reaches attackNum when the loop
			// ends.
			BattlePlayer.unitData [_unit].attackCheckCount++;
		}
	}

	/// <summary>
	/// Changes the colour of the pieces recorded for this unit's skill to the skill's result
	/// attribute.
	/// </summary>
	private void actionSkillColorChange(int _unit, int _resultAttribute)
	{
		int _changeAttribute = _resultAttribute;
		int conversionOperationAttribute = getAbilityConversionOperationAttribute (ref turnBattlePlayer);
		// A conversion ability overrides the skill's own attribute unless it returns the FREE
		// type. The override is an attribute value and is then mapped to a piece type like the
		// original would be.
		if (conversionOperationAttribute != (int)gb2Puzzle._PZL_TYPE.PZL_TYPE_FREE) {
			_changeAttribute = conversionOperationAttribute;
		}

		//属性の変化
		gb2Puzzle._PZL_TYPE changeType = getSkillTargetType ((masterDataManager.SKILL_TARGET_ATTRIBUTE)_changeAttribute);
		for (int k = 0; k < BattlePlayer.unitData [_unit].actionSkillPieceIndexList.Count; k++) {
			int piece = BattlePlayer.unitData [_unit].actionSkillPieceIndexList [k];
			// Entries of -1 in the piece list mean no piece and are skipped.
			if (piece == -1) {
				continue;
			}
			skillChangePuzzle (piece, changeType, true);
		}
		GameSoundManager.Instance.playSE (GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_SKILL_COLOR_CHANGE);
	}

	/// <summary>
	/// Tries to delay enemy attack turns, and does nothing when no enemy is alive or the opponent
	/// is a player. Each target rolls random(0, 100) separately and is delayed when the roll is at
	/// or below a rate that getActionSkillEnemyDelayRate adjusts by the enemy's current delay
	/// count. For example, an adjusted rate of 30 lets rolls 0 to 30 succeed.
	/// </summary>
	private void actionSkillDelay(int _enemy, int _targetType, int _point, int _rate)
	{
		int ranPer;
		int ranRate;
		bool updateFlag = false;

		if (!checkEnemyLive (0)) {
			return;
		}

		if (checkTargetEnemyPlayer ()) {
			//PvPは行わない
			return;
		}

		if (_targetType == 5) {
			//全体化
			for (int k = 0; k < enemyList.Count; k++) {
				ranPer = random (0, 100);
				ranRate = getActionSkillEnemyDelayRate (_rate, enemyList [k].attackTurnDelayCount);
				// The comparison is <=, so a rate of 0 still succeeds on a roll of 0.
				if (ranPer <= ranRate) {
					unitActionSKillEnemyDelay (k, _point, true, true);
					updateFlag = true;
				}
			}
		} else {
			ranPer = random (0, 100);
			ranRate = getActionSkillEnemyDelayRate (_rate, enemyList [_enemy].attackTurnDelayCount);
			if (ranPer <= ranRate) {
				unitActionSKillEnemyDelay (_enemy, _point, true, true);
				updateFlag = true;
			}
		}

		if (updateFlag) {
			GameSoundManager.Instance.playSE (GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_SKILL_SLOW);
		}
	}
    /// <summary>
    /// Returns true if at least one valid list entry was drawn, even when the drawn piece was
    /// already normal and nothing changed on it. Entries are drawn at random without repeats, up to
    /// _point draws or until the list runs out.
    /// </summary>
    private bool actionSkillPieceRefresh(int _unit, int _targetType, int _point)
    {
        int num, target;
        bool updateFlag = false;

        //リストに有効な要素を入れる
        setSkillPieceTargetList(_targetType);        

        //リストに有効な要素がなくなるか回数分
        for (int k = 0; k < _point; k++)
        {
            // skillPieceTargetList is the shared field that setSkillPieceTargetList filled just
            // above.
            if (skillPieceTargetList.Count <= 0)
            {
                break;
            }

            num = random(0, skillPieceTargetList.Count);
            target = skillPieceTargetList[num];

            // A -1 entry uses up one of the _point draws and is not removed, so it can be drawn
            // again.
            if (target == -1)
            {
                continue;
            }            

			// Only pieces in a non-normal condition are reset. The condition is recorded for the
			// score before statusRefresh, because statusRefresh changes conditionType.
			if (pzl[target].conditionType != gb2Puzzle._PIECE_CONDITION._PIECE_CONDITION_NORMAL) {
				//置き換え作成、条件ピース削除対応
				deletePieceObject (target);
				addScoreBreakCoreCountPieceCondition (pzl [target].conditionType);
				addScoreActionSkillPieceRefreshCount (_unit);
				pzl[target].statusRefresh();
				loadEffectDataParticle (pieceRefreshEffectParticlePrefab, pzl[target].getWorldPos().x, pzl[target].getWorldPos().y, 2.0f);
				refreshPieceCount++;
				allRefreshPieceCount++;
			}

            //要素を削除
            skillPieceTargetList.RemoveAt(num);
            updateFlag = true;
        }

        if (updateFlag)
        {
            GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_LIFE_RECOVER);
        }

       return updateFlag;
    }

    /// <summary>
    /// Breaks enemy cores chosen at random, up to _point of them. Each chosen piece gets a new type
    /// from getNotAdjacentColor, and the core state is rebuilt afterwards with updateEnemyCore.
    /// This uses the same shared skillPieceTargetList, here filled by setSkillCoreTargetList.
    /// </summary>
    private void actionSkillCoreRefresh(int _unit, int _targetType, int _point)
	{
		int num, target;
		bool updateFlag = false;
		gb2Puzzle._PZL_TYPE type;
		SELECT_MAS_INDEX puzzleIndex;

		//リストに有効な要素を入れる
		setSkillCoreTargetList (_targetType);

		//リストに有効な要素がなくなるか回数分
		for (int k = 0; k < _point; k++) {
			if (skillPieceTargetList.Count <= 0) {
				break;
			}

			num = random (0, skillPieceTargetList.Count);
			target = skillPieceTargetList [num];

			if (target == -1) {
				continue;
			}

			puzzleIndex = searchPuzzleMas (target);
			// A piece not found on the grid (index -1) is removed from the list without being
			// replaced and does not set updateFlag.
			if (puzzleIndex.indexX != -1 && puzzleIndex.indexY != -1) {
				// The break is counted for the score only when checkEnemyCore accepts the piece's
				// type. That check must read the old type, before setRefresh replaces it.
				if (checkEnemyCore (pzl [target].type, false)) {
					//コア破壊（味方を表現しているピース以外）
					coreBreakPieceCount++;
					allCoreBreakPieceCount++;
					addScoreBreakCoreCountPieceType (pzl [target].type);
					addScoreActionSkillCoreDamageCount (_unit);
				}
				//コア置き換え作成
				type = getNotAdjacentColor (puzzleIndex.indexX, puzzleIndex.indexY);
				pzl [target].setRefresh (type);
				//敵コアビュー更新
				pzlMas [puzzleIndex.indexX] [puzzleIndex.indexY].bgObjSprite.alpha = 1.0f;
				loadEffectDataParticle (coreBreakStrongEffectParticlePrefab, pzl [target].getWorldPos().x, pzl [target].getWorldPos().y, 2.0f);

				updateFlag = true;
			}
			//要素を削除
			skillPieceTargetList.RemoveAt (num);
		}

		//敵コア準備
		updateEnemyCore ();

		if (updateFlag) {
			GameSoundManager.Instance.playSE (GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_OJAMA_BREAK);
		}
	}

	/// <summary>
	/// Deals exactly _point damage to the target or to all targets; it is not scaled by attack
	/// power and not passed through getUnitSkillDamage. Like the percentage skill, it passes true
	/// as the eighth argument of setEnemyDamage, where the attack-scaled skills pass false. It
	/// returns nothing and keeps seType at 1.
	/// </summary>
	private void actionSkillMagicFixation(int _unit, int _enemy, int _targetType, int _point)
	{
		int magicDamagePoint;
		int damage;
		int totalMagicDamage = 0;
		int seType = 1;
		int allEnemyNum = 0;
		bool drain = false;

		magicDamagePoint = _point;

		//１体でも敵がいなかったら攻撃を行わない
		if (!checkEnemyLive (0)) {
			return;
		}

		if (_targetType == 5) {
			//全体化
			BattlePlayer.unitData [_unit].setActionSkillAllAttackInfo ();
			if (checkTargetEnemyPlayer ()) {
				allEnemyNum = BattleEnemyPlayer.unitData.Length;
			} else {
				allEnemyNum = enemyList.Count;
			}

			for (int k = 0; k < allEnemyNum; k++) {
				if (checkTargetEnemyPlayer ()) {
					//プレイヤーが相手
					if (BattleEnemyPlayer.unitData [k].checkDead ()) {
						continue;
					}
				}

				// Damage invalidation still applies: an invalid target takes 0.
				damage = magicDamagePoint;
				if (checkDamageInvalid (_unit, k, 0) == true) {
					damage = 0;
				}
				damage = setEnemyDamage (_unit, k, damage, seType, false, 0, false, true, false, _DMG_VIEW_TYPE._NORMAL);
				setAttackHitSe (_unit);
				totalMagicDamage += damage;
			}
			if (abilityAttackDrain (ref turnBattlePlayer, _unit, totalMagicDamage)) {
				//ドレイン発動
				drain = true;
			}
		} else {
			damage = magicDamagePoint;
			if (checkDamageInvalid (_unit, _enemy, 0) == true) {
				damage = 0;
			}
			damage = setEnemyDamage (_unit, _enemy, damage, seType, false, 0, false, true, false, _DMG_VIEW_TYPE._NORMAL);
			setAttackHitSe (_unit);
			if (abilityAttackDrain (ref turnBattlePlayer, _unit, damage)) {
				//ドレイン発動
				drain = true;
			}
		}

		BattlePlayer.unitData [_unit].skillData.clearActionSkillAttackUp ();

		GameSoundManager.Instance.playSE (GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_HIT_SKILL);
		if (drain) {
			GameSoundManager.Instance.playSE (GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_HEAL_ALL_SMALL);
			GameSoundManager.Instance.playSE (GameSoundManager._SOUND_SE._SOUND_SE_LIFE_RECOVER);
		}
	}

	/// <summary>
	/// Damage is a share of each target's own HP, computed by getSkillParam: unitHp for a player
	/// opponent, getTotalDamageHp for a normal enemy. So each target in an all-target attack can
	/// take a different amount.
	/// </summary>
	private void actionSkillMagicPercentage(int _unit, int _enemy, int _targetType, int _point)
	{
		int magicDamagePoint;
		int damage;
		int totalMagicDamage = 0;
		int seType = 1;
		int allEnemyNum = 0;
		bool drain = false;

		//１体でも敵がいなかったら攻撃を行わない
		if (!checkEnemyLive (0)) {
			return;
		}

		if (_targetType == 5) {
			//全体化
			BattlePlayer.unitData [_unit].setActionSkillAllAttackInfo ();

			if (checkTargetEnemyPlayer ()) {
				allEnemyNum = BattleEnemyPlayer.unitData.Length;
			} else {
				allEnemyNum = enemyList.Count;
			}

			for (int k = 0; k < allEnemyNum; k++) {
				if (checkTargetEnemyPlayer()) {
					//プレイヤーが相手
					if (BattleEnemyPlayer.unitData [k].checkDead ()) {
						continue;
					}
					// The base is worked out per target inside the loop, because it depends on
					// that target's HP.
					magicDamagePoint = getSkillParam (BattleEnemyPlayer.unitData [k].unitHp, _point);
				} else {
					magicDamagePoint = getSkillParam (enemyList [k].getTotalDamageHp (), _point);
				}

				damage = magicDamagePoint;
				if (checkDamageInvalid (_unit, k, 0) == true) {
					damage = 0;
				}
				damage = setEnemyDamage (_unit, k, damage, seType, false, 0, false, true, false, _DMG_VIEW_TYPE._NORMAL);
				setAttackHitSe (_unit);
				totalMagicDamage += damage;
			}
			if (abilityAttackDrain (ref turnBattlePlayer, _unit, totalMagicDamage)) {
				//ドレイン発動
				drain = true;
			}
		} else {
			if(checkTargetEnemyPlayer()){
				magicDamagePoint = getSkillParam (BattleEnemyPlayer.unitData [_enemy].unitHp, _point);
			}else{
				magicDamagePoint = getSkillParam (enemyList [_enemy].getTotalDamageHp (), _point);
			}

			damage = magicDamagePoint;
			if (checkDamageInvalid(_unit,_enemy,0) == true) {
				damage = 0;
			}
			damage =  setEnemyDamage (_unit, _enemy, damage, seType, false, 0, false, true, false, _DMG_VIEW_TYPE._NORMAL);
			setAttackHitSe (_unit);
			if (abilityAttackDrain (ref turnBattlePlayer, _unit, damage)) {
				//ドレイン発動
				drain = true;
			}
		}

		BattlePlayer.unitData [_unit].skillData.clearActionSkillAttackUp ();

		GameSoundManager.Instance.playSE (GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_HIT_SKILL);
		if (drain) {
			GameSoundManager.Instance.playSE (GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_HEAL_ALL_SMALL);
			GameSoundManager.Instance.playSE (GameSoundManager._SOUND_SE._SOUND_SE_LIFE_RECOVER);
		}
	}

	/// <summary>
	/// Works like actionSkillMagic without the second power and without a skill-selected target
	/// list: type 5 hits every target, and any other type hits _enemy. Damage still goes through
	/// getUnitSkillDamage, and the function returns nothing.
	/// </summary>
	private void actionSkillMagicAttribute(int _unit, int _enemy, int _targetType, int _point, int _groupId)
	{
		int magicDamagePoint;
		int damage;
		int totalMagicDamage = 0;
		int seType = 1;
		int allEnemyNum = 0;
		int groupUp = 0;
		bool drain = false;

		groupUp = BattlePlayer.unitData [_unit].skillData.getAttackSkillGroupUp (_groupId);
		magicDamagePoint = getSkillParam (BattlePlayer.unitData [_unit].getAttackPower (), _point + groupUp);

		if (BattlePlayer.unitData [_unit].skillData.actionSkillAddPieceNum >= 6) {
			seType = 3;
		} else if (BattlePlayer.unitData [_unit].skillData.actionSkillAddPieceNum >= 1) {
			seType = 2;
		}

		//１体でも敵がいなかったら攻撃を行わない
		if (!checkEnemyLive (0)) {
			return;
		}

		if (_targetType == 5) {
			//全体化
			BattlePlayer.unitData [_unit].setActionSkillAllAttackInfo ();
			if (checkTargetEnemyPlayer ()) {
				allEnemyNum = BattleEnemyPlayer.unitData.Length;
			} else {
				allEnemyNum = enemyList.Count;
			}

			for (int k = 0; k < allEnemyNum; k++) {
				if (checkTargetEnemyPlayer ()) {
					//プレイヤーが相手
					if (BattleEnemyPlayer.unitData [k].checkDead ()) {
						continue;
					}
				}

				damage = getUnitSkillDamage (_unit, k, magicDamagePoint, 0, 0, false);
				if (checkDamageInvalid (_unit, k, 0) == true) {
					damage = 0;
				}
				damage = setEnemyDamage (_unit, k, damage, seType, false, 0, false, false, false, _DMG_VIEW_TYPE._NORMAL);
				setAttackHitSe (_unit);
				totalMagicDamage += damage;
			}
			if (abilityAttackDrain (ref turnBattlePlayer, _unit, totalMagicDamage)) {
				//ドレイン発動
				drain = true;
			}
		} else {
			damage = getUnitSkillDamage (_unit, _enemy, magicDamagePoint, 0, 0, false);
			if (checkDamageInvalid (_unit, _enemy, 0) == true) {
				damage = 0;
			}
			damage = setEnemyDamage (_unit, _enemy, damage, seType, false, 0, false, false, false, _DMG_VIEW_TYPE._NORMAL);
			setAttackHitSe (_unit);
			if (abilityAttackDrain (ref turnBattlePlayer, _unit, damage)) {
				//ドレイン発動
				drain = true;
			}
		}

        BattlePlayer.unitData [_unit].skillData.clearActionSkillAttackUp ();

		GameSoundManager.Instance.playSE (GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_HIT_SKILL);
		if (drain) {
			GameSoundManager.Instance.playSE (GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_HEAL_ALL_SMALL);
			GameSoundManager.Instance.playSE (GameSoundManager._SOUND_SE._SOUND_SE_LIFE_RECOVER);
		}
	}

	/// <summary>
	/// Damage grows with the HP the caster has lost: attack power plus getSkillParam of (max HP -
	/// current HP). For example, max 1000 and current 400 give a missing amount of 600, which is
	/// passed to getSkillParam with _point.
	/// </summary>
	private void actionSkillMagicDying(int _unit, int _enemy, int _targetType, int _point)
	{
		int magicDamagePoint;
		int damage;
		int totalMagicDamage = 0;
		int seType = 1;
		int allEnemyNum = 0;
		int hpPer = 0;

		bool drain = false;

		hpPer = BattlePlayer.unitData [_unit].unitMaxHp - BattlePlayer.unitData [_unit].unitHp;
		// The clamp keeps the missing HP from going negative if current HP is above max.
		if (hpPer < 0) {
			hpPer = 0;
		}
		magicDamagePoint = BattlePlayer.unitData [_unit].getAttackPower () + getSkillParam (hpPer, _point);

		// Same sound tiers as actionSkillMagic: 6 or more added pieces give 3, and 1 or more give
		// 2.
		if (BattlePlayer.unitData [_unit].skillData.actionSkillAddPieceNum >= 6) {
			seType = 3;
		} else if (BattlePlayer.unitData [_unit].skillData.actionSkillAddPieceNum >= 1) {
			seType = 2;
		}

		//１体でも敵がいなかったら攻撃を行わない
		if (!checkEnemyLive (0)) {
			return;
		}

		if (_targetType == 5) {
			//全体化
			BattlePlayer.unitData [_unit].setActionSkillAllAttackInfo ();
			if (checkTargetEnemyPlayer ()) {
				allEnemyNum = BattleEnemyPlayer.unitData.Length;
			} else {
				allEnemyNum = enemyList.Count;
			}

			for (int k = 0; k < allEnemyNum; k++) {
				if (checkTargetEnemyPlayer ()) {
					//プレイヤーが相手
					if (BattleEnemyPlayer.unitData [k].checkDead ()) {
						continue;
					}
				}

				damage = getUnitSkillDamage (_unit, k, magicDamagePoint, 0, 0, false);
				if (checkDamageInvalid (_unit, k, 0) == true) {
					damage = 0;
				}
				damage = setEnemyDamage (_unit, k, damage, seType, false, 0, false, false, false, _DMG_VIEW_TYPE._NORMAL);
				setAttackHitSe (_unit);
				totalMagicDamage += damage;
			}
			if (abilityAttackDrain (ref turnBattlePlayer, _unit, totalMagicDamage)) {
				//ドレイン発動
				drain = true;
			}
		} else {
			damage = getUnitSkillDamage (_unit, _enemy, magicDamagePoint, 0, 0, false);
			if (checkDamageInvalid (_unit, _enemy, 0) == true) {
				damage = 0;
			}
			damage = setEnemyDamage (_unit, _enemy, damage, seType, false, 0, false, false, false, _DMG_VIEW_TYPE._NORMAL);
			setAttackHitSe (_unit);
			if (abilityAttackDrain (ref turnBattlePlayer, _unit, damage)) {
				//ドレイン発動
				drain = true;
			}
		}

		BattlePlayer.unitData [_unit].skillData.clearActionSkillAttackUp ();

		GameSoundManager.Instance.playSE (GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_HIT_SKILL);
		if (drain) {
			GameSoundManager.Instance.playSE (GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_HEAL_ALL_SMALL);
			GameSoundManager.Instance.playSE (GameSoundManager._SOUND_SE._SOUND_SE_LIFE_RECOVER);
		}
	}

	/// <summary>
	/// Works like actionSkillCoreRefresh on the list from setSkillStoneTargetList, but with no
	/// score or core-break counting, no updateEnemyCore call, and the normal break effect instead
	/// of the strong one. Up to _point randomly drawn pieces are given a new type from
	/// getNotAdjacentColor.
	/// </summary>
	private void actionSkillStoneBreak(int _point)
	{
		int num, target;
		bool updateFlag = false;
		gb2Puzzle._PZL_TYPE type;
		SELECT_MAS_INDEX puzzleIndex;

		//リストに有効な要素を入れる
		setSkillStoneTargetList ();

		//リストに有効な要素がなくなるか回数分
		for (int k = 0; k < _point; k++) {
			if (skillPieceTargetList.Count <= 0) {
				break;
			}

			num = random (0, skillPieceTargetList.Count);
			target = skillPieceTargetList [num];

			// As in the other board skills, a -1 entry uses up a draw and stays in the list.
			if (target == -1) {
				continue;
			}

			puzzleIndex = searchPuzzleMas (target);
			if (puzzleIndex.indexX != -1 && puzzleIndex.indexY != -1) {
				//コア置き換え作成
				type = getNotAdjacentColor (puzzleIndex.indexX, puzzleIndex.indexY);
				pzl [target].setRefresh (type);
				//敵コアビュー更新
				pzlMas [puzzleIndex.indexX] [puzzleIndex.indexY].bgObjSprite.alpha = 1.0f;
				loadEffectDataParticle (coreBreakNormalEffectParticlePrefab, pzl[target].getWorldPos().x, pzl[target].getWorldPos().y, 2.0f);

				updateFlag = true;
			}
			//要素を削除
			skillPieceTargetList.RemoveAt (num);
		}

		if (updateFlag) {
			GameSoundManager.Instance.playSE (GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_OJAMA_BREAK);
		}
	}

	/// <summary>
	/// Starts a delayed skillCorpseAttack coroutine for every unit in BattlePlayer.unitData, dead
	/// ones included, and flags each with actionSkillCorpseDance. Unit k starts after 0.5 * k +
	/// attackInterval * (1 + _num) seconds. For example, k = 2, _num 2 and attackInterval 0.3 give
	/// 1.0 + 0.9 = 1.9 s.
	/// </summary>
	private void actionSkillCorpsedance(int _unit, int _point, int _targettype, int _num)
	{
		float waitTime = 0.0f;

		for (int k = 0; k < BattlePlayer.unitData.Length; k++) {
			BattlePlayer.unitData [k].skillData.actionSkillCorpseDance = true;
			BattlePlayer.unitData [k].attackNum = 1 + _num;
			// attackCheckCount is set equal to attackNum from the start, not raised hit by hit as
			// in actionSKillContinuous.
			BattlePlayer.unitData [k].attackCheckCount = BattlePlayer.unitData [k].attackNum;
			waitTime = 0.5f * k + attackInterval * BattlePlayer.unitData [k].attackNum;
			StartCoroutine (skillCorpseAttack (waitTime, k, _point, _targettype, _num, false));
		}
	}
}
