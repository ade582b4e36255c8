/*
 * Runs one activation of a unit's selected action skill during a battle. It reads the unit, enemy
 * and target-player indices from the battleSkillDataList entry at _index, looks up the selected
 * skill slot in BattlePlayer.unitData, and dispatches on the master data Type to one or more
 * actionSkill* helpers of this partial class. Most branches then call subtractSkillUseLimit and
 * store the next step in the entry's m_seq, plus m_fTime when they wait, which tells the code
 * driving the skill sequence what comes next. Before dispatch it records score info, clears the
 * unit's per-activation flags and attack attribute fields, and turns the call into a one-second
 * charge wait when checkSkillCharge reports true. Several branches also write shared battleMain
 * state directly, such as m_stageWeather, actionSkillCoreUpdate, actionSkillPieceUpdate,
 * skillEffectBgObject and the transform and field-effect sequence fields.
 */
using UnityEngine;
using System;

public partial class battleMain : MonoBehaviour
{

	// スキルの設置
	private void setUnitActionSkill(int _index, bool _changeColor)
	{
	// The entry at _index supplies three indices. unit picks the acting member of
	// BattlePlayer.unitData, and enemy is passed through to the damage and debuff helpers.
	// target_player is read only by Type 103. _index itself is not range-checked here, so it must
	// point at an existing entry of battleSkillDataList.
	int unit = battleSkillDataList[_index].m_unit;
	int enemy = battleSkillDataList[_index].m_enemy;
	int target_player = battleSkillDataList[_index].m_targetPlayer;
	// actionSkillSelect is the slot in actionSkillList chosen for this activation, and a negative
	// value is rejected by the first guard below. skill_id is a list index and is different from
	// actionSkillId, the master id that the second guard checks and that score recording and Type
	// 171 use.
	int skill_id = BattlePlayer.unitData [unit].skillData.actionSkillSelect;
	bool change_color_flag = false;

	// m_seq is set to END before any guard, so each of the three early returns below leaves the
	// entry finished instead of keeping its previous state. Every later path overwrites this
	// value, so the assignment only matters for the returns.
	battleSkillDataList [_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
	if (skill_id < 0) {
			return;
	}
	// A non-positive actionSkillId is treated as an empty slot. The method returns with END before
	// recording score or touching any unit state, so no flags are reset for this activation.
	if (BattlePlayer.unitData [unit].skillData.actionSkillList [skill_id].actionSkillId <= 0) {
		return;
	}
	// Without master data there is no Type to dispatch on, so the entry ends here as well. After
	// these three guards actionSkillData is known to be non-null for the rest of the method.
	if (BattlePlayer.unitData [unit].skillData.actionSkillList [skill_id].actionSkillData == null) {
		return;
	}

	// Local shortcuts taken only after the guards have passed. The branches read master fields
	// through actionSkillData and call the point and limit methods through skillData, while a few
	// still reach the same unit through BattlePlayer.unitData[unit] directly.
	gb2PlayerUnit unitData = BattlePlayer.unitData [unit];
	gb2PlayerUnitSkillData skillData = unitData.skillData;
	actionSkillMasterData actionSkillData = skillData.actionSkillList [skill_id].actionSkillData;

	// Score information is recorded with the master skill id as soon as the skill passes the
	// guards. Because this runs before the Type 0 and charge checks, an activation that is Type 0,
	// only starts charging, or has no uses left is still recorded.
	setScoreUnitAttackInfo (unit, BattlePlayer.unitData [unit].skillData.actionSkillList [skill_id].actionSkillId);

	// These per-activation values are cleared on every activation that passes the guards. Only
	// Types 80, 111 and 133 set actionSkillPieceChangeFlag back to true, only Type 188 sets
	// actionSkillAbilityImmortalityRevive, and only Type 169 assigns a new
	// actionSkillMetamorphoseUnitIndex, so none of them carry over from a previous skill.
	BattlePlayer.unitData [unit].skillData.actionSkillPieceChangeFlag = false;
	BattlePlayer.unitData [unit].skillData.actionSkillAbilityImmortalityRevive = false;
	BattlePlayer.unitData [unit].skillData.actionSkillMetamorphoseUnitIndex = -1;
	// The attack evaluations are reset to normal and the damage attributes to none before
	// dispatch. On the firing path setSkillUnitAttackAttribute is called next with
	// Target_attribute and SubTargetAttribute; on the Type 0 and charge paths these reset values
	// are what remain.
	BattlePlayer.unitData [unit].attackAttributeEvalution = GameBattle2Constant._ATK_EVALUATION._ATK_EVALUATION_NORMAL;
	BattlePlayer.unitData [unit].attackSubAttributeEvalution = GameBattle2Constant._ATK_EVALUATION._ATK_EVALUATION_NORMAL;
	BattlePlayer.unitData [unit].attackDamageAttribute = monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_NONE;
	BattlePlayer.unitData [unit].attackDamageSubAttribute = monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_NONE;

	// スキル種類ごとに処理を分離
	if (actionSkillData.Type == 0) {
		// 未定義
		// do nothing
		battleSkillDataList [_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
		// Type 0 returns before actionSkillUse is set and before the charge check. An undefined
		// skill therefore neither counts as used nor starts charging, although score was already
		// recorded above.
		return;
	} else if (BattlePlayer.unitData [unit].skillData.abilitySkillCounter == false) {
		BattlePlayer.unitData [unit].skillData.actionSkillUse = true;
	}

	// When checkSkillCharge returns true the skill does not fire in this call. A charge effect and
	// sound play, and the entry waits 1.0 in SEQ_SKILL_WAIT. No effect helper and no
	// setSkillUnitAttackAttribute call runs, and the use limit is not reduced on this path.
	if (BattlePlayer.unitData [unit].skillData.checkSkillCharge () == true) {
		// getWorldPosThumTex is called twice, once for x and once for y. The unit's attribute is
		// cast to int and passed with the 2.0f value straight to
		// loadEffectDataParticleColorAttribute along with skillChargeEffectPrefab.
		loadEffectDataParticleColorAttribute (skillChargeEffectPrefab, BattlePlayer.unitData [unit].getWorldPosThumTex ().x, BattlePlayer.unitData [unit].getWorldPosThumTex ().y, 2.0f, (int)(BattlePlayer.unitData [unit].attribute));
		GameSoundManager instanceGameSoundManager = GameSoundManager.Instance;
		instanceGameSoundManager.playSE (GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_SKILL_CHARGE, false, false, 3);
		battleSkillDataList [_index].m_fTime = 1.0f;
		battleSkillDataList [_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
	} else {
			// attack_attripute
			setSkillUnitAttackAttribute (unit, actionSkillData.Target_attribute, actionSkillData.SubTargetAttribute);

			// A nonzero SubTargetAttribute sets change_color_flag. The flag is passed only to the
			// continuous and combo-continuous attack helpers used by Types 5, 34, 54, 55, 58, 76,
			// 80, 85, 206, 209, 216 and 219, and every other branch ignores it.
			if (actionSkillData.SubTargetAttribute != 0) {
				change_color_flag = true;
			}

			// When actionSkillLimit is true the skill goes no further and the entry ends.
			// subtractSkillUseLimit is not called. By this point the score recording, the flag
			// resets, actionSkillUse and setSkillUnitAttackAttribute have already run.
			if (skillData.actionSkillList [skill_id].actionSkillLimit == true) {
				// 使用回数なし
				battleSkillDataList [_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
			} else if (actionSkillData.Type == 1) {
				// 攻撃
				actionSkillMagic (unit, enemy, actionSkillData.Target_type, skillData.getActionSkillPoint (skill_id, true), skillData.getOptionActionSkillPoint (skill_id, true), actionSkillData.SkillGroupID);
				// Direct-damage branches like this one choose END without writing m_fTime. Most
				// buff, heal and board branches set m_fTime to 1.0 with SEQ_SKILL_WAIT. Apart from
				// Type 47, m_fTime is written only together with WAIT, so an entry that ends keeps
				// whatever m_fTime it already had.
				skillData.subtractSkillUseLimit (skill_id);
				battleSkillDataList [_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
			} else if (actionSkillData.Type == 2) {
				// 回復
				actionSkillRecover (unit, actionSkillData.Num, actionSkillData.Target_type, skillData.getActionSkillPoint (skill_id, true), actionSkillData.AnimationLevel, actionSkillData.Target_attribute, actionSkillData.TargetTribe, false);
				skillData.subtractSkillUseLimit (skill_id);
				battleSkillDataList [_index].m_fTime = 1.0f;
				battleSkillDataList [_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
			} else if (actionSkillData.Type == 3) {
				// 攻撃UP
				actionSkillAttackUp (unit, actionSkillData.Target_attribute, actionSkillData.TargetTribe, actionSkillData.Target_type, skillData.getActionSkillPoint (skill_id, true), actionSkillData.AnimationLevel, false);
				skillData.subtractSkillUseLimit (skill_id);
				battleSkillDataList [_index].m_fTime = 1.0f;
				battleSkillDataList [_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
			} else if (actionSkillData.Type == 4) {
				// 防御UP
				actionSkillDefenseUp (unit, actionSkillData.Target_attribute, actionSkillData.TargetTribe, actionSkillData.Target_type, skillData.getActionSkillPoint (skill_id, true), actionSkillData.AnimationLevel, false);
				skillData.subtractSkillUseLimit (skill_id);
				battleSkillDataList [_index].m_fTime = 1.0f;
				battleSkillDataList [_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
			} else if (actionSkillData.Type == 5) {
				// ランダム
				actionSKillContinuous (unit, skillData.getActionSkillPoint (skill_id, true), actionSkillData.Target_type, actionSkillData.Num, false, getActionSkillAttackEffectType (unit, skill_id), change_color_flag, 0);
				skillData.subtractSkillUseLimit (skill_id);
				battleSkillDataList [_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_ATTACK_END;
			} else if (actionSkillData.Type == 6) {
				// 属性変化
				actionSkillColorChange (unit, actionSkillData.Result_attribute);
				skillData.subtractSkillUseLimit (skill_id);
				battleSkillDataList [_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_PIECE_STATE_CHECK;
			} else if (actionSkillData.Type == 7) {
				// 弱体化
				actionSkillDelay (enemy, actionSkillData.Target_type, skillData.getActionSkillPoint (skill_id, true), actionSkillData.rate);
				skillData.subtractSkillUseLimit (skill_id);
				battleSkillDataList [_index].m_fTime = 1.0f;
				battleSkillDataList [_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
			} else if (actionSkillData.Type == 8) {
				// ドロップ変化
				actionSkillPieceRefresh (unit, actionSkillData.Target_type, skillData.getActionSkillPoint (skill_id, true));
				skillData.subtractSkillUseLimit (skill_id);
				battleSkillDataList [_index].m_fTime = 1.0f;
				battleSkillDataList [_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
			} else if (actionSkillData.Type == 9) {
				// コア変化
				actionSkillCoreRefresh (unit, actionSkillData.Target_type, skillData.getActionSkillPoint (skill_id, true));
				skillData.subtractSkillUseLimit (skill_id);
				// After the core refresh the class field actionSkillCoreUpdate is set to true, as
				// in Types 130 and 181. Nothing in this method clears it, so it stays true until
				// other battleMain code resets it.
				actionSkillCoreUpdate = true;
				battleSkillDataList [_index].m_fTime = 1.0f;
				battleSkillDataList [_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
			} else if (actionSkillData.Type == 10) {
				// なにもしない
				skillData.subtractSkillUseLimit (skill_id);
				battleSkillDataList [_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
			} else if (actionSkillData.Type == 11) {
				// 攻撃+攻撃UP
				actionSkillMagic (unit, enemy, actionSkillData.Target_type, skillData.getActionSkillPoint (skill_id, true), 0, actionSkillData.SkillGroupID);
				actionSkillAttackUp (unit, actionSkillData.optionTargetAttribute, actionSkillData.optionTargetTribe, actionSkillData.optionTargetType, skillData.getOptionActionSkillPoint (skill_id, true), actionSkillData.AnimationLevel, false);
				skillData.subtractSkillUseLimit (skill_id);
				battleSkillDataList [_index].m_fTime = 1.0f;
				battleSkillDataList [_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
			} else if (actionSkillData.Type == 12) {
				// 攻撃+防御UP
				actionSkillMagic (unit, enemy, actionSkillData.Target_type, skillData.getActionSkillPoint (skill_id, true), 0, actionSkillData.SkillGroupID);
				// Defense-up counterpart of Type 11. The attack comes first, and the defense-up
				// takes the option attribute, tribe, target type and point, then the entry waits
				// 1.0.
				actionSkillDefenseUp (unit, actionSkillData.optionTargetAttribute, actionSkillData.optionTargetTribe, actionSkillData.optionTargetType, skillData.getOptionActionSkillPoint (skill_id, true), actionSkillData.AnimationLevel, false);
				skillData.subtractSkillUseLimit (skill_id);
				battleSkillDataList [_index].m_fTime = 1.0f;
				battleSkillDataList [_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
			} else if (actionSkillData.Type == 13) {
				// 攻撃+条件付き回復
				actionSkillMagic (unit, enemy, actionSkillData.Target_type, skillData.getActionSkillPoint (skill_id, true), 0, actionSkillData.SkillGroupID);
				skillData.subtractSkillUseLimit (skill_id);

				// The attack always fires and the use is always consumed. Only the recover depends
				// on checkActionSkillSpecial with SpecialConditionType and SpecialConditionValue.
				// When the check fails the entry ends at once instead of waiting 1.0.
				if (checkActionSkillSpecial (unit, actionSkillData.SpecialConditionType, actionSkillData.SpecialConditionValue) == true) {
					actionSkillRecover (unit, actionSkillData.Num, actionSkillData.optionTargetType, skillData.getOptionActionSkillPoint (skill_id, true), actionSkillData.AnimationLevel, actionSkillData.optionTargetAttribute, actionSkillData.optionTargetTribe, false);
					battleSkillDataList [_index].m_fTime = 1.0f;
					battleSkillDataList [_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
				} else {
					battleSkillDataList [_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
				}
			} else if (actionSkillData.Type == 14) {
				// 攻撃+弱体化
				actionSkillMagic (unit, enemy, actionSkillData.Target_type, skillData.getActionSkillPoint (skill_id, true), 0, actionSkillData.SkillGroupID);
				// Attack followed by the option-side weakening. This call passes optionRate,
				// whereas the standalone weakening in Type 7 passes rate.
				actionSkillDelay (enemy, actionSkillData.optionTargetType, skillData.getOptionActionSkillPoint (skill_id, true), actionSkillData.optionRate);
				skillData.subtractSkillUseLimit (skill_id);
				battleSkillDataList [_index].m_fTime = 1.0f;
				battleSkillDataList [_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
			} else if (actionSkillData.Type == 15) {
				// 攻撃+ドロップ変化
				actionSkillMagic (unit, enemy, actionSkillData.Target_type, skillData.getActionSkillPoint (skill_id, true), 0, actionSkillData.SkillGroupID);
				// Attack followed by a piece refresh driven by optionTargetType and the option
				// point. The entry waits 1.0 afterwards, unlike the plain attacks that end.
				actionSkillPieceRefresh (unit, actionSkillData.optionTargetType, skillData.getOptionActionSkillPoint (skill_id, true));
				skillData.subtractSkillUseLimit (skill_id);
				battleSkillDataList [_index].m_fTime = 1.0f;
				battleSkillDataList [_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
			} else if (actionSkillData.Type == 16) {
				// 攻撃UP+回復
				actionSkillAttackUp (unit, actionSkillData.optionTargetAttribute, actionSkillData.optionTargetTribe, actionSkillData.optionTargetType, skillData.getOptionActionSkillPoint (skill_id, true), actionSkillData.AnimationLevel, false);
				actionSkillRecover (unit, actionSkillData.Num, actionSkillData.Target_type, skillData.getActionSkillPoint (skill_id, true), actionSkillData.AnimationLevel, actionSkillData.Target_attribute, actionSkillData.TargetTribe, false);
				skillData.subtractSkillUseLimit (skill_id);
				battleSkillDataList [_index].m_fTime = 1.0f;
				battleSkillDataList [_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
			} else if (actionSkillData.Type == 17) {
				// 防御UP+回復
				actionSkillDefenseUp (unit, actionSkillData.optionTargetAttribute, actionSkillData.optionTargetTribe, actionSkillData.optionTargetType, skillData.getOptionActionSkillPoint (skill_id, true), actionSkillData.AnimationLevel, false);
				// Defense-up on the option fields, then recover on the primary fields with Num and
				// AnimationLevel, followed by a 1.0 wait.
				actionSkillRecover (unit, actionSkillData.Num, actionSkillData.Target_type, skillData.getActionSkillPoint (skill_id, true), actionSkillData.AnimationLevel, actionSkillData.Target_attribute, actionSkillData.TargetTribe, false);
				skillData.subtractSkillUseLimit (skill_id);
				battleSkillDataList [_index].m_fTime = 1.0f;
				battleSkillDataList [_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
			} else if (actionSkillData.Type == 18) {
				// 回復+ドロップ変化
				actionSkillRecover (unit, actionSkillData.Num, actionSkillData.Target_type, skillData.getActionSkillPoint (skill_id, true), actionSkillData.AnimationLevel, actionSkillData.Target_attribute, actionSkillData.TargetTribe, false);
				// Recover first with the primary fields, then a piece refresh with
				// optionTargetType and the option point.
				actionSkillPieceRefresh (unit, actionSkillData.optionTargetType, skillData.getOptionActionSkillPoint (skill_id, true));
				skillData.subtractSkillUseLimit (skill_id);
				battleSkillDataList [_index].m_fTime = 1.0f;
				battleSkillDataList [_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
			} else if (actionSkillData.Type == 24) {
				// 攻撃（固定ダメージ）
				actionSkillMagicFixation (unit, enemy, actionSkillData.Target_type, skillData.getActionSkillPoint (skill_id, true));
				skillData.subtractSkillUseLimit (skill_id);
				battleSkillDataList [_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
			} else if (actionSkillData.Type == 25) {
				// 攻撃（割合ダメージ）
				actionSkillMagicPercentage (unit, enemy, actionSkillData.Target_type, skillData.getActionSkillPoint (skill_id, true));
				skillData.subtractSkillUseLimit (skill_id);
				battleSkillDataList [_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
			} else if (actionSkillData.Type == 27) {
				// 攻撃(発動対象属性のドロップ数を参照、ダメージ値に加算)
				int skillPower = skillData.getActionSkillPoint (skill_id, true) + (skillData.getOptionActionSkillPoint (skill_id, true) * getDeletePieceAttributeNum ());
				actionSkillMagicAttribute (unit, enemy, actionSkillData.Target_type, skillPower, actionSkillData.SkillGroupID);
				skillData.subtractSkillUseLimit (skill_id);
				battleSkillDataList [_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
			} else if (actionSkillData.Type == 28) {
				// 攻撃（瀕死状態確率確定攻撃）
				actionSkillMagicDying (unit, enemy, actionSkillData.Target_type, skillData.getActionSkillPoint (skill_id, true));
				skillData.subtractSkillUseLimit (skill_id);
				battleSkillDataList [_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
			} else if (actionSkillData.Type == 29) {
				// 石の数を減らす
				actionSkillStoneBreak (skillData.getActionSkillPoint (skill_id, true));
				skillData.subtractSkillUseLimit (skill_id);
				battleSkillDataList [_index].m_fTime = 1.0f;
				battleSkillDataList [_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
			} else if (actionSkillData.Type == 30) {
				// 攻撃 + 石の数を減らす
				actionSkillMagic (unit, enemy, actionSkillData.Target_type, skillData.getActionSkillPoint (skill_id, true), 0, actionSkillData.SkillGroupID);
				// The stone break after the attack uses the option point, so the attack and the
				// break have separate strengths from one master record.
				actionSkillStoneBreak (skillData.getOptionActionSkillPoint (skill_id, true));
				skillData.subtractSkillUseLimit (skill_id);
				battleSkillDataList [_index].m_fTime = 1.0f;
				battleSkillDataList [_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
			} else if (actionSkillData.Type == 31) {
				// 攻撃（ランダム連続攻撃 + 復活）
				actionSkillCorpsedance (unit, skillData.getActionSkillPoint (skill_id, true), actionSkillData.Target_type, actionSkillData.Num);
				skillData.subtractSkillUseLimit (skill_id);
				battleSkillDataList [_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_ATTACK_ALL_END;
			} else if (actionSkillData.Type == 32) {
				// 犠牲を捧げる
				actionSkillHpSacrifice (unit, skillData.getActionSkillPoint (skill_id, true), true);
				skillData.subtractSkillUseLimit (skill_id);
				battleSkillDataList [_index].m_fTime = 1.0f;
				battleSkillDataList [_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
			} else if (actionSkillData.Type == 33) {
				// 攻撃 + 犠牲を捧げる
				actionSkillMagic (unit, enemy, actionSkillData.Target_type, skillData.getActionSkillPoint (skill_id, true), 0, actionSkillData.SkillGroupID);
				// The sacrifice after the attack takes the option point, so the attack strength
				// and the HP cost are set separately.
				actionSkillHpSacrifice (unit, skillData.getOptionActionSkillPoint (skill_id, true), true);
				skillData.subtractSkillUseLimit (skill_id);
				battleSkillDataList [_index].m_fTime = 1.0f;
				battleSkillDataList [_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
			} else if (actionSkillData.Type == 34) {
				// ランダム攻撃
				actionSKillContinuous (unit, skillData.getActionSkillPoint (skill_id, true), actionSkillData.Target_type, actionSkillData.Num, true, getActionSkillAttackEffectType (unit, skill_id), change_color_flag, 0);
				skillData.subtractSkillUseLimit (skill_id);
				battleSkillDataList [_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_ATTACK_END;
			} else if (actionSkillData.Type == 35) {
				// 死亡キャラを蘇らせる
				bool revivalFlag = actionSkillRevival (unit, actionSkillData.Target_type, skillData.getActionSkillPoint (skill_id, true));
				if (revivalFlag == true) {
					skillData.subtractSkillUseLimit (skill_id);
					battleSkillDataList [_index].m_fTime = 1.0f;
					battleSkillDataList [_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
				} else {
					battleSkillDataList [_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
				}
			} else if (actionSkillData.Type == 36) {
				// 攻撃 + 属性変化
				actionSkillMagic (unit, enemy, actionSkillData.Target_type, skillData.getActionSkillPoint (skill_id, true), 0, actionSkillData.SkillGroupID);
				// actionSkillPieceChange takes a target type, source attribute, result attribute
				// and count, all from the option fields here. Types 129, 189, 214 and 226 compute
				// or choose that last count argument differently.
				actionSkillPieceChange (unit, actionSkillData.optionTargetType, actionSkillData.optionTargetAttribute, actionSkillData.optionResultAttribute, skillData.getOptionActionSkillPoint (skill_id, true));
				skillData.subtractSkillUseLimit (skill_id);
				battleSkillDataList [_index].m_fTime = 1.0f;
				battleSkillDataList [_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
			} else if (actionSkillData.Type == 37) {
				// 攻撃（死亡時パワーアップ）
				int up_pow = skillData.getOptionActionSkillPoint (skill_id, true) * getDeadUnitNum (ref turnBattlePlayer);
				actionSkillMagic (unit,
                                  enemy,
                                  actionSkillData.Target_type,
                                  (skillData.getActionSkillPoint (skill_id, true) + up_pow),
                                  0,
                                  actionSkillData.SkillGroupID );
				skillData.subtractSkillUseLimit (skill_id);
				battleSkillDataList [_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
            }
            else if ( actionSkillData.Type == 38 ) {
                // 攻撃（ブーメラン）
                actionSkillMagicBoomerang(unit,
                                            skillData.getActionSkillPoint(skill_id, true),
                                            skillData.getOptionActionSkillPoint(skill_id, false ));
                // The boomerang call above passes false to getOptionActionSkillPoint, the only
                // lookup in this method that does. Every other point lookup passes true.
                skillData.subtractSkillUseLimit(skill_id);
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
            } else if ( actionSkillData.Type == 39 ) {
                // ステータスコンディションのかつ行動不能以外の回復
                actionSkillEnemyStatusRefresh(unit,
                                                enemy,
                                                actionSkillData.Target_type,
                                                actionSkillData.rate);
                // Type 39 passes rate to actionSkillEnemyStatusRefresh with the primary
                // Target_type. Types 40 and 223 pass optionTargetType and optionRate instead.
                skillData.subtractSkillUseLimit(skill_id);
                battleSkillDataList[_index].m_fTime = 1.0f;
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
            } else if ( actionSkillData.Type == 40 ) {
                // 攻撃＋ステータスコンディションのかつ行動不能以外の回復
                actionSkillMagic(unit,
                                    enemy,
                                    actionSkillData.Target_type,
                                    skillData.getActionSkillPoint(skill_id, true),
                                    0,
                                    actionSkillData.SkillGroupID);
               // The status refresh runs after the attack and uses the option target type and
               // rate, so both steps use the same enemy index but separate target types.
               actionSkillEnemyStatusRefresh(unit,
                                                enemy,
                                                actionSkillData.optionTargetType,
                                                actionSkillData.optionRate);
                skillData.subtractSkillUseLimit(skill_id);
                battleSkillDataList[_index].m_fTime = 1.0f;
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
            }
            else if ( actionSkillData.Type == 41 ) {
                // ダメージアップ
                actionSkillEnemyDamageUp(unit,
                                            enemy,
                                            actionSkillData.Target_type,
                                            actionSkillData.Target_attribute,
                                            actionSkillData.Turn,
                                            skillData.getActionSkillPoint(skill_id, true));
                // EnemyDamageUp takes Target_attribute and Turn besides the main point. Types 71,
                // 72 and 198 call it with optionTargetType, optionTargetAttribute, optionTurn and
                // the option point.
                skillData.subtractSkillUseLimit(skill_id);
                battleSkillDataList[_index].m_fTime = 1.0f;
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
            } else if ( actionSkillData.Type == 42 ) {
                // 消費発動回数付き攻撃UP
                skillData.subtractSkillUseLimit(skill_id);
                // Type 42 reduces the use limit before the attack-up, one of two unconditional
                // branches that subtract first (the other is Type 98). It then passes true as the
                // last argument, so the attack-up runs after the count has already dropped.
                actionSkillAttackUp( unit, actionSkillData.Target_attribute, actionSkillData.TargetTribe, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ), actionSkillData.AnimationLevel, true );
                battleSkillDataList[_index].m_fTime = 1.0f;
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
            } else if ( actionSkillData.Type == 43 ) {
                // 属性強制変化 + 攻撃UP
                if ( actionSkillSacrifice( unit, actionSkillData.Target_attribute, actionSkillData.TargetTribe, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ), actionSkillData.AnimationLevel, true ) == true ) {
                    skillData.subtractSkillUseLimit( skill_id );
                }
                battleSkillDataList[_index].m_fTime = 1.0f;
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
            } else if ( actionSkillData.Type == 44 ) {
                // 回復 + 属性強制変化
                actionSkillRecover( unit, actionSkillData.Num, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ), actionSkillData.AnimationLevel, actionSkillData.Target_attribute, actionSkillData.TargetTribe, false );
                actionSkillPieceChange( unit, actionSkillData.optionTargetType, actionSkillData.optionTargetAttribute, actionSkillData.optionResultAttribute, skillData.getOptionActionSkillPoint( skill_id, true ) );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_fTime = 1.0f;
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
            } else if ( actionSkillData.Type == 45 ) {
                // 攻撃UP + 属性強制変化
                actionSkillAttackUp( unit, actionSkillData.Target_attribute, actionSkillData.TargetTribe, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ), actionSkillData.AnimationLevel, false );
                actionSkillPieceChange( unit, actionSkillData.optionTargetType, actionSkillData.optionTargetAttribute, actionSkillData.optionResultAttribute, skillData.getOptionActionSkillPoint( skill_id, true ) );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_fTime = 1.0f;
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
            } else if ( actionSkillData.Type == 46 ) {
                // 全力で攻撃
                actionSkillAllOutAttack( unit, skillData.getActionSkillPoint( skill_id, true ), actionSkillData.Target_type, actionSkillData.TargetTribe, actionSkillData.optionTargetTribe, actionSkillData.Num );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_ATTACK_ALL_END;
            } else if ( actionSkillData.Type == 47 ) {
                // 残りHPが低い程威力UP
                actionSkillFinishingBlow( unit, enemy, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ), actionSkillData.rate );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_fTime = 1.0f;
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_ATTACK_ALL_END;
            } else if ( actionSkillData.Type == 48 ) {
                // 異特攻撃
                int num = 0;
                // optionTargetType 5 sums _PZL_TYPE_DROP_MAX with every listed enemy and player
                // core kind except ENEMY_CORE_ROCK, which only value 17 counts.
                if ( actionSkillData.optionTargetType == 5 ) {
                    num += getPieceTypeNum( gb2Puzzle._PZL_TYPE._PZL_TYPE_DROP_MAX );
                    num += getPieceTypeNum( gb2Puzzle._PZL_TYPE._PZL_TYPE_ENEMY_CORE_BARRIER );
                    num += getPieceTypeNum( gb2Puzzle._PZL_TYPE._PZL_TYPE_ENEMY_CORE_HEAL );
                    num += getPieceTypeNum( gb2Puzzle._PZL_TYPE._PZL_TYPE_ENEMY_CORE_SILENCE );
                    num += getPieceTypeNum( gb2Puzzle._PZL_TYPE._PZL_TYPE_ENEMY_CORE_COLOR_SEALED );
                    num += getPieceTypeNum( gb2Puzzle._PZL_TYPE._PZL_TYPE_ENEMY_CORE_COLOR_CHANGE );
                    num += getPieceTypeNum( gb2Puzzle._PZL_TYPE._PZL_TYPE_PLAYER_CORE_ATTACK );
                    num += getPieceTypeNum( gb2Puzzle._PZL_TYPE._PZL_TYPE_PLAYER_CORE_BARRIER );
                    num += getPieceTypeNum( gb2Puzzle._PZL_TYPE._PZL_TYPE_PLAYER_CORE_HEAL );
                    num += getPieceTypeNum( gb2Puzzle._PZL_TYPE._PZL_TYPE_PLAYER_CORE_COLOR_SEALED );
                } else if ( actionSkillData.optionTargetType == 11 ) {
                    num += getPieceTypeNum( gb2Puzzle._PZL_TYPE._PZL_TYPE_DROP_MAX );
                    num += getPieceTypeNum( gb2Puzzle._PZL_TYPE._PZL_TYPE_PLAYER_CORE_ATTACK );
                } else if ( actionSkillData.optionTargetType == 12 ) {
                    num += getPieceTypeNum( gb2Puzzle._PZL_TYPE._PZL_TYPE_ENEMY_CORE_BARRIER );
                    num += getPieceTypeNum( gb2Puzzle._PZL_TYPE._PZL_TYPE_PLAYER_CORE_BARRIER );
                } else if ( actionSkillData.optionTargetType == 13 ) {
                    num += getPieceTypeNum( gb2Puzzle._PZL_TYPE._PZL_TYPE_ENEMY_CORE_HEAL );
                    num += getPieceTypeNum( gb2Puzzle._PZL_TYPE._PZL_TYPE_PLAYER_CORE_HEAL );
                } else if ( actionSkillData.optionTargetType == 14 ) {
                    num += getPieceTypeNum( gb2Puzzle._PZL_TYPE._PZL_TYPE_ENEMY_CORE_SILENCE );
                } else if ( actionSkillData.optionTargetType == 15 ) {
                    num += getPieceTypeNum( gb2Puzzle._PZL_TYPE._PZL_TYPE_ENEMY_CORE_COLOR_SEALED );
                    num += getPieceTypeNum( gb2Puzzle._PZL_TYPE._PZL_TYPE_PLAYER_CORE_COLOR_SEALED );
                } else if ( actionSkillData.optionTargetType == 16 ) {
                    num += getPieceTypeNum( gb2Puzzle._PZL_TYPE._PZL_TYPE_ENEMY_CORE_COLOR_CHANGE );
                } else if ( actionSkillData.optionTargetType == 17 ) {
                    num += getPieceTypeNum( gb2Puzzle._PZL_TYPE._PZL_TYPE_ENEMY_CORE_ROCK );
                }

                // The power is the main point plus the option point per counted piece. With 300,
                // 40 and a num of 5, the attack receives 300 + 200 = 500.
                actionSkillMagic( unit,
                                    enemy,
                                    actionSkillData.Target_type,
                                    (skillData.getActionSkillPoint( skill_id, true ) + (skillData.getOptionActionSkillPoint( skill_id, true ) * num)),
                                    0,
                                    actionSkillData.SkillGroupID );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
            } else if ( actionSkillData.Type == 49 ) {
                // 属性付与
                actionSkillAttributeEnchant( unit, actionSkillData.optionTargetAttribute, actionSkillData.optionTargetTribe, actionSkillData.optionTargetType, actionSkillData.Result_attribute, actionSkillData.optionTurn );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_fTime = 1.0f;
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
            } else if ( actionSkillData.Type == 50 ) {
                // 攻撃＋属性付与
                actionSkillAttributeEnchant( unit, actionSkillData.optionTargetAttribute, actionSkillData.optionTargetTribe, actionSkillData.optionTargetType, actionSkillData.Result_attribute, actionSkillData.optionTurn );
                actionSkillMagic( unit,
                                    enemy,
                                    actionSkillData.Target_type,
                                    skillData.getActionSkillPoint( skill_id, true ),
                                    0,
                                    actionSkillData.SkillGroupID );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_fTime = 1.0f;
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
            } else if ( actionSkillData.Type == 51 ) {
                // 回復＋属性付与
                actionSkillRecover( unit, actionSkillData.Num, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ), actionSkillData.AnimationLevel, actionSkillData.Target_attribute, actionSkillData.TargetTribe, false );
                // The enchant after the recover uses the same option-field arguments as Type 49.
                actionSkillAttributeEnchant( unit, actionSkillData.optionTargetAttribute, actionSkillData.optionTargetTribe, actionSkillData.optionTargetType, actionSkillData.Result_attribute, actionSkillData.optionTurn );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_fTime = 1.0f;
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
            } else if ( actionSkillData.Type == 52 ) {
                // 攻撃UP＋属性付与
                actionSkillAttackUp( unit, actionSkillData.Target_attribute, actionSkillData.TargetTribe, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ), actionSkillData.AnimationLevel, false );
                actionSkillAttributeEnchant( unit, actionSkillData.optionTargetAttribute, actionSkillData.optionTargetTribe, actionSkillData.optionTargetType, actionSkillData.Result_attribute, actionSkillData.optionTurn );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_fTime = 1.0f;
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
            } else if ( actionSkillData.Type == 53 ) {
                // 防御UP＋属性付与
                actionSkillDefenseUp( unit, actionSkillData.Target_attribute, actionSkillData.TargetTribe, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ), actionSkillData.AnimationLevel, false );
                actionSkillAttributeEnchant( unit, actionSkillData.optionTargetAttribute, actionSkillData.optionTargetTribe, actionSkillData.optionTargetType, actionSkillData.Result_attribute, actionSkillData.optionTurn );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_fTime = 1.0f;
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
            } else if ( actionSkillData.Type == 54 ) {
                // ランダム攻撃＋属性付与
                actionSkillAttributeEnchant( unit, actionSkillData.optionTargetAttribute, actionSkillData.optionTargetTribe, actionSkillData.optionTargetType, actionSkillData.Result_attribute, actionSkillData.optionTurn );
                // Continuous attack with false as the fifth argument, issued after the enchant,
                // and ending in ATTACK_END.
                actionSKillContinuous( unit, skillData.getActionSkillPoint( skill_id, true ), actionSkillData.Target_type, actionSkillData.Num, false, getActionSkillAttackEffectType( unit, skill_id ), change_color_flag, 0 );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_ATTACK_END;
            } else if ( actionSkillData.Type == 55 ) {
                // ランダムコンボ攻撃
                actionSKillComboContinuous( unit, skillData.getActionSkillPoint( skill_id, true ), actionSkillData.Target_type, actionSkillData.Num, false, getActionSkillAttackEffectType( unit, skill_id ), change_color_flag, 0 );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_ATTACK_END;
            } else if ( actionSkillData.Type == 56 ) {
                // 最強攻撃（属性・種族の指定ができる＝対象以外の属性・種族は=0）
                actionSkillSuperMagic( unit,
                                        enemy,
                                        actionSkillData.Target_type,
                                        skillData.getActionSkillPoint( skill_id, true ),
                                        actionSkillData.optionTargetAttribute,
                                        actionSkillData.optionTargetTribe,
                                        skillData.getOptionActionSkillPoint( skill_id, true ),
                                        actionSkillData.SkillGroupID );
                // The super-magic call above passes optionTargetAttribute, optionTargetTribe and
                // the option point along with the main point and SkillGroupID. The entry then
                // ends.
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
            } else if ( actionSkillData.Type == 57 ) {
                // 必死の一撃をセット　 && 
                BattlePlayer.unitData[unit].skillData.setDestructPowerUp( actionSkillData.Turn, skillData.getOptionActionSkillPoint(skill_id, true ) );
                actionSkillMagic(   unit,
                                    enemy,
                                    actionSkillData.Target_type,
                                    skillData.getActionSkillPoint( skill_id, true ),
                                        0,
                                    actionSkillData.SkillGroupID );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_fTime = 1.0f;
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
            } else if ( actionSkillData.Type == 58 ) {
                // 回復＋ランダム攻撃
                BattlePlayer.unitData[unit].skillData.setDestructPowerUp( actionSkillData.Turn, skillData.getOptionActionSkillPoint( skill_id, true ) );
                actionSKillContinuous( unit, skillData.getActionSkillPoint( skill_id, true ), actionSkillData.Target_type, actionSkillData.Num, false, getActionSkillAttackEffectType( unit, skill_id ), change_color_flag, 0 );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_ATTACK_END;
            } else if ( actionSkillData.Type == 59 ) {
                // 属性変換＋アクション
                actionSkillColorChange( unit, actionSkillData.Result_attribute );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_PIECE_STATE_CHECK;
            } else if ( actionSkillData.Type == 60 ) {
                // 属性変換＋オプションスキル
                if ( _changeColor == true ) {
                    actionSkillColorChange( unit, actionSkillData.Result_attribute );
                    battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_PIECE_STATE_CHECK;
                } else {
                    // On this path the attack uses optionTargetType and the option point in place
                    // of the primary fields, with 0 in the option slot as usual.
                    actionSkillMagic( unit, enemy, actionSkillData.optionTargetType, skillData.getOptionActionSkillPoint( skill_id, true ), 0, actionSkillData.SkillGroupID );
                    skillData.subtractSkillUseLimit( skill_id );
                    battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
                }
            } else if ( actionSkillData.Type == 61 ) {
                // 属性変換＋条件付き回復
                if ( _changeColor == true ) {
                    actionSkillColorChange( unit, actionSkillData.Result_attribute );
                    battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_PIECE_STATE_CHECK;
                } else {
                    // Option-side recover for the non-color pass, followed by a use subtraction
                    // and a 1.0 wait.
                    actionSkillRecover( unit, actionSkillData.Num, actionSkillData.optionTargetType, skillData.getOptionActionSkillPoint( skill_id, true ), actionSkillData.AnimationLevel, actionSkillData.optionTargetAttribute, actionSkillData.optionTargetTribe, false );
                    skillData.subtractSkillUseLimit( skill_id );
                    battleSkillDataList[_index].m_fTime = 1.0f;
                    battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
                }
            } else if ( actionSkillData.Type == 62 ) {
                // 属性変換＋攻撃UP
                if ( _changeColor == true ) {
                    actionSkillColorChange( unit, actionSkillData.Result_attribute );
                    battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_PIECE_STATE_CHECK;
                } else {
                    // Option-side attack-up for the non-color pass. Apart from its fields it
                    // matches the other three branches of this group.
                    actionSkillAttackUp( unit, actionSkillData.optionTargetAttribute, actionSkillData.optionTargetTribe, actionSkillData.optionTargetType, skillData.getOptionActionSkillPoint( skill_id, true ), actionSkillData.AnimationLevel, false );
                    skillData.subtractSkillUseLimit( skill_id );
                    battleSkillDataList[_index].m_fTime = 1.0f;
                    battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
                }
            } else if ( actionSkillData.Type == 63 ) {
                // 属性変換＋防御UP
                if ( _changeColor == true ) {
                    actionSkillColorChange( unit, actionSkillData.Result_attribute );
                    battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_PIECE_STATE_CHECK;
                } else {
                    // Option-side defense-up for the non-color pass, with the same use and wait
                    // handling as Types 61 and 62.
                    actionSkillDefenseUp( unit, actionSkillData.optionTargetAttribute, actionSkillData.optionTargetTribe, actionSkillData.optionTargetType, skillData.getOptionActionSkillPoint( skill_id, true ), actionSkillData.AnimationLevel, false );
                    skillData.subtractSkillUseLimit( skill_id );
                    battleSkillDataList[_index].m_fTime = 1.0f;
                    battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
                }
            } else if ( actionSkillData.Type == 64 ) {
                // 攻撃 + 攻撃成長
                actionSkillMagicGrow( unit, enemy, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ), actionSkillData.Num, actionSkillData.rate );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
            } else if ( actionSkillData.Type == 65 ) {
                // 攻撃 + 継続ダメージ
                actionSkillContinueDamage( unit, enemy, actionSkillData.Target_type, actionSkillData.Target_attribute, skillData.getActionSkillPoint( skill_id, true ), actionSkillData.Turn, actionSkillData.AnimationId );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
            } else if ( actionSkillData.Type == 66 ) {
                // バインド回復
                actionSkillBindRefresh( unit, actionSkillData.Target_attribute, actionSkillData.TargetTribe, actionSkillData.Target_type );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_fTime = 1.0f;
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
            } else if ( actionSkillData.Type == 67 ) {
                // 攻撃 + バインド回復
                actionSkillMagic( unit, enemy, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ), 0, actionSkillData.SkillGroupID );
                // Attack, then bind refresh on the option filters, followed by a 1.0 wait.
                actionSkillBindRefresh( unit, actionSkillData.optionTargetAttribute, actionSkillData.optionTargetTribe, actionSkillData.optionTargetType );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_fTime = 1.0f;
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
            } else if ( actionSkillData.Type == 68 ) {
                // 回復 + バインド回復
                actionSkillRecover( unit, actionSkillData.Num, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ), actionSkillData.AnimationLevel, actionSkillData.Target_attribute, actionSkillData.TargetTribe, false );
                // Recover on the primary fields, then bind refresh on the option filters.
                actionSkillBindRefresh( unit, actionSkillData.optionTargetAttribute, actionSkillData.optionTargetTribe, actionSkillData.optionTargetType );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_fTime = 1.0f;
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
            } else if ( actionSkillData.Type == 69 ) {
                // 攻撃(コンボの数で威力が変化する=0)
                actionSkillComboNumDeath( unit, enemy, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ) );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
            } else if ( actionSkillData.Type == 70 ) {
                // 攻撃+ドロップ変化
                actionSkillMagic( unit, enemy, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ), 0, actionSkillData.SkillGroupID );
                // actionSkillPieceDemerit takes no unit. It gets optionTargetType, Num, the option
                // point and optionTurn, with NONE and 0 as the last two arguments, where Type 179
                // passes OTHER_ATTRIBUTE_PIECE and optionTargetAttribute.
                actionSkillPieceDemerit( actionSkillData.optionTargetType, actionSkillData.Num, skillData.getOptionActionSkillPoint( skill_id, true ), actionSkillData.optionTurn, battleMain.GIMMICK_TARGE_PIECE.NONE, 0 );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_fTime = 1.0f;
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
            } else if ( actionSkillData.Type == 71 ) {
                // 攻撃 + ダメージアップ
                actionSkillMagic( unit, enemy, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ), 0, actionSkillData.SkillGroupID );
                // Attack, then the option-side damage-up, followed by a 1.0 wait.
                actionSkillEnemyDamageUp( unit, enemy, actionSkillData.optionTargetType, actionSkillData.optionTargetAttribute, actionSkillData.optionTurn, skillData.getOptionActionSkillPoint( skill_id, true ) );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_fTime = 1.0f;
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
            } else if ( actionSkillData.Type == 72 ) {
                // 回復 + ダメージアップ
                actionSkillRecover( unit, actionSkillData.Num, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ), actionSkillData.AnimationLevel, actionSkillData.Target_attribute, actionSkillData.TargetTribe, false );
                // Recover, then the same option-side damage-up as Type 71.
                actionSkillEnemyDamageUp( unit, enemy, actionSkillData.optionTargetType, actionSkillData.optionTargetAttribute, actionSkillData.optionTurn, skillData.getOptionActionSkillPoint( skill_id, true ) );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_fTime = 1.0f;
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
            } else if ( actionSkillData.Type == 73 ) {
                // 防御UP（全攻撃）
                actionSkillDefenseUpAllAttack( unit, actionSkillData.Target_attribute, actionSkillData.TargetTribe, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ), actionSkillData.AnimationLevel );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_fTime = 1.0f;
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
            } else if ( actionSkillData.Type == 74 ) {
                // 攻撃 + 防御UP（全攻撃）
                actionSkillMagic( unit, enemy, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ), 0, actionSkillData.SkillGroupID );
                // The all-attack defense-up after the attack uses every option field and the
                // option point.
                actionSkillDefenseUpAllAttack( unit, actionSkillData.optionTargetAttribute, actionSkillData.optionTargetTribe, actionSkillData.optionTargetType, skillData.getOptionActionSkillPoint( skill_id, true ), actionSkillData.AnimationLevel );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_fTime = 1.0f;
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
            } else if ( actionSkillData.Type == 75 ) {
                // 攻撃 + 受け流し
                actionSkillMagic( unit, enemy, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ), 0, actionSkillData.SkillGroupID );
                // actionSkillParry uses the option filters and option point. Type 76 makes the
                // same call before a continuous attack.
                actionSkillParry( unit, actionSkillData.optionTargetAttribute, actionSkillData.optionTargetTribe, actionSkillData.optionTargetType, skillData.getOptionActionSkillPoint( skill_id, true ), actionSkillData.AnimationLevel );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_fTime = 1.0f;
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
            } else if ( actionSkillData.Type == 76 ) {
                // 受け流し + ランダム攻撃
                actionSkillParry( unit, actionSkillData.optionTargetAttribute, actionSkillData.optionTargetTribe, actionSkillData.optionTargetType, skillData.getOptionActionSkillPoint( skill_id, true ), actionSkillData.AnimationLevel );
                // After the parry, a continuous attack with false in the fifth slot. The entry
                // ends in ATTACK_END.
                actionSKillContinuous( unit, skillData.getActionSkillPoint( skill_id, true ), actionSkillData.Target_type, actionSkillData.Num, false, getActionSkillAttackEffectType( unit, skill_id ), change_color_flag, 0 );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_ATTACK_END;
            } else if ( actionSkillData.Type == 77 ) {
                // コア生成
                actionSkillCoreCreate( unit, actionSkillData.Target_type, actionSkillData.Turn, skillData.getActionSkillPoint( skill_id, true ), actionSkillData.Num, actionSkillData.Target_attribute );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_fTime = 1.0f;
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
            } else if ( actionSkillData.Type == 78 ) {
                // 攻撃（マッチ数で威力UP）
                int skillPower = skillData.getActionSkillPoint( skill_id, true ) + (skillData.getOptionActionSkillPoint( skill_id, true ) * BattlePlayer.pzlMatch);
                actionSkillMagic( unit, enemy, actionSkillData.Target_type, skillPower, 0, actionSkillData.SkillGroupID );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
            } else if ( actionSkillData.Type == 79 ) {
                // 攻撃（マッチ数で威力DOWN）
                int skillPower = skillData.getActionSkillPoint( skill_id, true ) - (skillData.getOptionActionSkillPoint( skill_id, true ) * BattlePlayer.pzlMatch);
                if ( skillPower <= 100 ) {
                    skillPower = 100;
                }
                actionSkillMagic( unit, enemy, actionSkillData.Target_type, skillPower, 0, actionSkillData.SkillGroupID );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
            } else if ( actionSkillData.Type == 80 ) {
                // ランダムコンボ攻撃 + 盤面変化
                actionSKillComboContinuous( unit, skillData.getActionSkillPoint( skill_id, true ), actionSkillData.Target_type, actionSkillData.Num, true, getActionSkillAttackEffectType( unit, skill_id ), change_color_flag, 0 );
                actionSkillPieceChangeBoardCombo( unit, actionSkillData.optionTargetType );
                skillData.subtractSkillUseLimit( skill_id );
                BattlePlayer.unitData[unit].skillData.actionSkillPieceChangeFlag = true;
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_ATTACK_END;
            } else if ( actionSkillData.Type == 81 ) {
                // 毒付与 + 攻撃
                actionSkillPoisonState( unit, enemy, actionSkillData.optionTargetType, skillData.getOptionActionSkillPoint( skill_id, true ), actionSkillData.optionTurn );
                actionSkillMagic( unit, enemy, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ), 0, actionSkillData.SkillGroupID );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
            } else if ( actionSkillData.Type == 82 ) {
                // 攻撃（卵ドロップ数で威力変化）
                int eggNum = getPieceTypeNum( getMonsterAttributeEggType( (monsterMasterData.MONSTER_ATTRIBUTE)actionSkillData.Target_attribute ) );
                int optionEggNum = getPieceTypeNum( getMonsterAttributeEggType( (monsterMasterData.MONSTER_ATTRIBUTE)actionSkillData.optionTargetAttribute ) );
                int skillPower = (eggNum * skillData.getActionSkillPoint( skill_id, true )) + (optionEggNum * skillData.getOptionActionSkillPoint( skill_id, true ));
                actionSkillMagic( unit, enemy, actionSkillData.Target_type, skillPower, 0, actionSkillData.SkillGroupID );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
            } else if ( actionSkillData.Type == 83 ) {
                // 攻撃 + 盤面リフレッシュ
                actionSkillMagic( unit, enemy, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ), 0, actionSkillData.SkillGroupID );
                // Board refresh with true; Type 125 is the same branch with false.
                // skillEffectBgObject is deactivated and the entry goes to PIECE_DELETE_END_CHECK.
                // Every board-erasing branch here follows this pattern: 83, 84, 87 to 91, 122,
                // 125, 138, 155, 181 and 213.
                actionSkillBoardRefresh( true );
                skillData.subtractSkillUseLimit( skill_id );
                skillEffectBgObject.SetActive( false );
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_PIECE_DELETE_END_CHECK;
            } else if ( actionSkillData.Type == 84 ) {
                // 攻撃 + コアダメージ
                actionSkillMagic( unit, enemy, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ), 0, actionSkillData.SkillGroupID );
                // actionSkillCoreDamage gets Num and the option point. Type 138 passes optionRate
                // in the Num slot.
                actionSkillCoreDamage( unit, actionSkillData.Num, skillData.getOptionActionSkillPoint( skill_id, true ) );
                skillData.subtractSkillUseLimit( skill_id );
                skillEffectBgObject.SetActive( false );
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_PIECE_DELETE_END_CHECK;
            } else if ( actionSkillData.Type == 85 ) {
                // ランダムコンボ攻撃
                actionSKillComboContinuous( unit, skillData.getActionSkillPoint( skill_id, true ), actionSkillData.Target_type, actionSkillData.Num, true, getActionSkillAttackEffectType( unit, skill_id ), change_color_flag, 0 );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_ATTACK_END;
            } else if ( actionSkillData.Type == 86 ) {
                // 死亡キャラを蘇らせる + HP犠牲
                bool revivalFlag = actionSkillRevival( unit, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ) );
                if ( revivalFlag == true ) {
                    skillData.subtractSkillUseLimit( skill_id );
                    actionSkillHpSacrifice( unit, skillData.getOptionActionSkillPoint( skill_id, true ), false );
                    battleSkillDataList[_index].m_fTime = 1.0f;
                    battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
                } else {
                    battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
                }
            } else if ( actionSkillData.Type == 87 ) {
                // ドロップ消去
                actionSkillPieceErase( actionSkillData.Target_attribute, actionSkillData.TargetTribe, actionSkillData.Result_attribute, skillData.getActionSkillPoint( skill_id, true ) );
                skillData.subtractSkillUseLimit( skill_id );
                skillEffectBgObject.SetActive( false );
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_PIECE_DELETE_END_CHECK;
            } else if ( actionSkillData.Type == 88 ) {
                // 攻撃 + ドロップ消去
                actionSkillMagic( unit, enemy, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ), 0, actionSkillData.SkillGroupID );
                // Erase after the attack with the option fields. Like Type 87, the background
                // object is hidden and the entry goes to PIECE_DELETE_END_CHECK.
                actionSkillPieceErase( actionSkillData.optionTargetAttribute, actionSkillData.optionTargetTribe, actionSkillData.optionResultAttribute, skillData.getOptionActionSkillPoint( skill_id, true ) );
                skillData.subtractSkillUseLimit( skill_id );
                skillEffectBgObject.SetActive( false );
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_PIECE_DELETE_END_CHECK;
            } else if ( actionSkillData.Type == 89 ) {
                // 回復 + ドロップ消去
                actionSkillRecover( unit, actionSkillData.Num, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ), actionSkillData.AnimationLevel, actionSkillData.Target_attribute, actionSkillData.TargetTribe, false );
                // Recover first, then the option-side erase.
                actionSkillPieceErase( actionSkillData.optionTargetAttribute, actionSkillData.optionTargetTribe, actionSkillData.optionResultAttribute, skillData.getOptionActionSkillPoint( skill_id, true ) );
                skillData.subtractSkillUseLimit( skill_id );
                skillEffectBgObject.SetActive( false );
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_PIECE_DELETE_END_CHECK;
            } else if ( actionSkillData.Type == 90 ) {
                // 攻撃UP + ドロップ消去
                actionSkillAttackUp( unit, actionSkillData.Target_attribute, actionSkillData.TargetTribe, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ), actionSkillData.AnimationLevel, false );
                // Attack-up first, then the option-side erase.
                actionSkillPieceErase( actionSkillData.optionTargetAttribute, actionSkillData.optionTargetTribe, actionSkillData.optionResultAttribute, skillData.getOptionActionSkillPoint( skill_id, true ) );
                skillData.subtractSkillUseLimit( skill_id );
                skillEffectBgObject.SetActive( false );
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_PIECE_DELETE_END_CHECK;
            } else if ( actionSkillData.Type == 91 ) {
                // 防御UP + ドロップ消去
                actionSkillDefenseUp( unit, actionSkillData.Target_attribute, actionSkillData.TargetTribe, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ), actionSkillData.AnimationLevel, false );
                // Defense-up first, then the option-side erase.
                actionSkillPieceErase( actionSkillData.optionTargetAttribute, actionSkillData.optionTargetTribe, actionSkillData.optionResultAttribute, skillData.getOptionActionSkillPoint( skill_id, true ) );
                skillData.subtractSkillUseLimit( skill_id );
                skillEffectBgObject.SetActive( false );
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_PIECE_DELETE_END_CHECK;
            } else if ( actionSkillData.Type == 92 ) {
                // 攻撃UP + 連続回数Up
                actionSkillAttackUp( unit, actionSkillData.Target_attribute, actionSkillData.TargetTribe, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ), actionSkillData.AnimationLevel, false );
                // actionSkillContinueAttackNumUp takes optionTargetType and the option point. Type
                // 205 makes the same call after an attack.
                actionSkillContinueAttackNumUp( unit, actionSkillData.optionTargetType, skillData.getOptionActionSkillPoint( skill_id, true ) );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_fTime = 1.0f;
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
            } else if ( actionSkillData.Type == 93 ) {
                // 踊る（パワーアップ）
                actionSkillDance( unit, gb2PlayerUnitSkillData._DANCE_TYPE.POWER_UP, skillData.getActionSkillPoint( skill_id, true ), actionSkillData.rate, actionSkillData.Target_attribute );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_fTime = 1.0f;
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
            } else if ( actionSkillData.Type == 94 ) {
                // 攻撃UP + 防御UP
                actionSkillAttackUp( unit, actionSkillData.Target_attribute, actionSkillData.TargetTribe, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ), actionSkillData.AnimationLevel, false );
                // Attack-up on the primary fields and defense-up on the option fields, with one
                // use consumed for both.
                actionSkillDefenseUp( unit, actionSkillData.optionTargetAttribute, actionSkillData.optionTargetTribe, actionSkillData.optionTargetType, skillData.getOptionActionSkillPoint( skill_id, true ), actionSkillData.AnimationLevel, false );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_fTime = 1.0f;
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
            } else if ( actionSkillData.Type == 95 ) {
                // 攻撃（割合ダメージ・保証付き）
                actionSkillMagicPercentageGuarantee( unit, enemy, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ), skillData.getOptionActionSkillPoint( skill_id, true ) );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
            } else if ( actionSkillData.Type == 96 ) {
                // 攻撃 + ドロップ色変化
                actionSkillMagic( unit, enemy, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ), 0, actionSkillData.SkillGroupID );
                // actionSkillPieceRefreshChangeColor ends with true here and with false in Type
                // 146. Neither branch waits.
                actionSkillPieceRefreshChangeColor( actionSkillData.optionTargetType, actionSkillData.optionResultAttribute, skillData.getOptionActionSkillPoint( skill_id, true ), true );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
            } else if ( actionSkillData.Type == 97 ) {
                // スキルキャンセル + 攻撃
                actionSkillSkillCancel( unit, enemy, actionSkillData.optionTargetType, actionSkillData.optionRate );
                actionSkillMagic( unit, enemy, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ), 0, actionSkillData.SkillGroupID );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_fTime = 1.0f;
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
            } else if ( actionSkillData.Type == 98 ) {
                // ターン終了時攻撃
                skillData.subtractSkillUseLimit( skill_id );
                actionSkillTurnEndMagic( unit, skill_id, skillData.getActionSkillPoint( skill_id, true ) );
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
            } else if ( actionSkillData.Type == 99 ) {
                // 回復 + ドロップガード
                actionSkillRecover( unit, actionSkillData.Num, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ), actionSkillData.AnimationLevel, actionSkillData.Target_attribute, actionSkillData.TargetTribe, false );
                // actionSkillPieceGuard receives optionTurn and the option point after the
                // recover.
                actionSkillPieceGuard( unit, actionSkillData.optionTurn, skillData.getOptionActionSkillPoint( skill_id, true ) );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_fTime = 1.0f;
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
            } else if ( actionSkillData.Type == 100 ) {
                // 踊る（ドロップ状態ガード）
                actionSkillDance( unit, gb2PlayerUnitSkillData._DANCE_TYPE.PIECE_STATUS_GUARD, skillData.getActionSkillPoint( skill_id, true ), actionSkillData.rate, actionSkillData.Target_attribute );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_fTime = 1.0f;
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
            } else if ( actionSkillData.Type == 101 ) {
                // ダメージターゲット
                actionSkillDamageTarget( unit, actionSkillData.Turn );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
            } else if ( actionSkillData.Type == 102 ) {
                // 攻撃 + ダメージターゲット
                actionSkillMagic( unit, enemy, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ), 0, actionSkillData.SkillGroupID );
                // The damage target after the attack uses optionTurn rather than Turn.
                actionSkillDamageTarget( unit, actionSkillData.optionTurn );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
            } else if ( actionSkillData.Type == 103 ) {
                // ランダム対象攻撃
                actionSkillRandomTargetMagic( unit, target_player, enemy, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ) );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
            } else if ( actionSkillData.Type == 104 ) {
                // 攻撃
                actionSkillMagic( unit, enemy, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ), 0, actionSkillData.SkillGroupID );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
            } else if ( actionSkillData.Type == 105 ) {
                // 攻撃UP（スキル封印）
                actionSkillAttackUpSkillSealed( unit, actionSkillData.Target_attribute, actionSkillData.TargetTribe, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ) );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_fTime = 1.0f;
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
            } else if ( actionSkillData.Type == 106 ) {
                // 全体回復（対象種族UP）
                actionSkillAllRecoverTargetUp( unit, actionSkillData.Num, skillData.getActionSkillPoint( skill_id, true ), actionSkillData.AnimationLevel, actionSkillData.TargetTribe, skillData.getOptionActionSkillPoint( skill_id, true ) );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_fTime = 1.0f;
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
            } else if ( actionSkillData.Type == 107 ) {
                // 攻撃（パーティ強化）
                actionSkillMagicPartyStrong( unit, enemy, actionSkillData.Target_type, actionSkillData.TargetTribe, skillData.getActionSkillPoint( skill_id, true ) );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
            } else if ( actionSkillData.Type == 108 ) {
                // 死亡キャラを蘇らせる + バインド
                bool revivalFlag = actionSkillRevivalBind( unit, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ), actionSkillData.Turn );
                if ( revivalFlag == true ) {
                    skillData.subtractSkillUseLimit( skill_id );
                    battleSkillDataList[_index].m_fTime = 1.0f;
                    battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
                } else {
                    battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
                }
            } else if ( actionSkillData.Type == 109 ) {
                // モンスター変化
                actionSkillChangeMonster( unit, actionSkillData.ResultDetail );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_fTime = 1.0f;
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
            } else if ( actionSkillData.Type == 110 ) {
                // 敵属性ドロップ変化 + 攻撃
                actionSkillTargetEnemyAttributePieceChange( unit, enemy, actionSkillData.Target_type, actionSkillData.optionResultAttribute, skillData.getOptionActionSkillPoint( skill_id, true ) );
                actionSkillMagic( unit, enemy, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ), 0, actionSkillData.SkillGroupID );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_fTime = 1.0f;
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
            } else if ( actionSkillData.Type == 111 ) {
                // 防御UP + 盤面変化
                actionSkillDefenseUp( unit, actionSkillData.Target_attribute, actionSkillData.TargetTribe, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ), actionSkillData.AnimationLevel, false );
                // The board-combo change is called twice with the fixed values 18 and 19, the same
                // pair Type 133 uses when optionTargetType equals pieceAppearLotBase. This branch
                // ends in ATTACK_END although it makes no attack call.
                actionSkillPieceChangeBoardCombo( unit, 18 );
                actionSkillPieceChangeBoardCombo( unit, 19 );
                skillData.subtractSkillUseLimit( skill_id );
                BattlePlayer.unitData[unit].skillData.actionSkillPieceChangeFlag = true;
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_ATTACK_END;
            } else if ( actionSkillData.Type == 112 ) {
                // ダメージ反射バリア
                actionSkillDamageReverseBarrier( unit, actionSkillData.Target_attribute, actionSkillData.TargetTribe, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ) );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_fTime = 1.0f;
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
            } else if ( actionSkillData.Type == 113 ) {
                // 攻撃（毒ドロップ消去数で威力UP）
                actionSkillMagic( unit, enemy, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ) + (skillData.getOptionActionSkillPoint( skill_id, true ) * poisonDeleteTurnPieceCount), 0, actionSkillData.SkillGroupID );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
            } else if ( actionSkillData.Type == 114 ) {
                // ドロップ変化
                actionSkillPieceDemerit( actionSkillData.Target_type, actionSkillData.Num, skillData.getActionSkillPoint( skill_id, true ), actionSkillData.Turn, battleMain.GIMMICK_TARGE_PIECE.NONE, 0 );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_fTime = 1.0f;
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
            } else if ( actionSkillData.Type == 115 ) {
                // 盤面整列
                actionSkillBoardPieceSorting();
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_fTime = 1.0f;
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
            } else if ( actionSkillData.Type == 116 ) {
                // 盤面均等リフレッシュ
                actionSkillBoardEqualityRefresh();
                skillData.subtractSkillUseLimit( skill_id );
                actionSkillPieceUpdate = true;
                battleSkillDataList[_index].m_fTime = 1.0f;
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
            } else if ( actionSkillData.Type == 117 ) {
                // 敵攻撃ダウン + 攻撃
                actionSkillEnemyAttackDown( unit, enemy, actionSkillData.Target_type, actionSkillData.optionTargetAttribute, actionSkillData.optionTargetTribe, skillData.getOptionActionSkillPoint( skill_id, true ) );
                actionSkillMagic( unit, enemy, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ), 0, actionSkillData.SkillGroupID );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_fTime = 1.0f;
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
            } else if ( actionSkillData.Type == 118 ) {
                // HP犠牲 + 犠牲分攻撃UP
                int sacrificeHp = actionSkillHpSacrifice( unit, skillData.getOptionActionSkillPoint( skill_id, true ), true );
                actionSkillMagicDamageAttackUp( unit, enemy, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ), sacrificeHp, actionSkillData.SkillGroupID );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_fTime = 1.0f;
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
            } else if ( actionSkillData.Type == 119 ) {
                // 攻撃＋ドロップライン変化
                actionSkillMagic( unit, enemy, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ), 0, actionSkillData.SkillGroupID );
                // actionSkillHorizontalPieceChange gets optionResultAttribute and -1 here. Type
                // 180 passes optionRate in that slot.
                actionSkillHorizontalPieceChange( unit, actionSkillData.optionResultAttribute, -1 );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_fTime = 1.0f;
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
            } else if ( actionSkillData.Type == 120 ) {
                // スキルグループ攻撃UP
                actionSkillAttackSkillGroupUp( unit, actionSkillData.ResultDetail, skillData.getActionSkillPoint( skill_id, true ) );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_fTime = 1.0f;
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
            } else if ( actionSkillData.Type == 121 ) {
                // 攻撃（サポートUP時威力UP）
                int addPower = 0;
                // checkSupportUp adds the option point once: 300 + 100 = 400 when it returns true,
                // and 300 otherwise.
                if ( skillData.checkSupportUp() == true ) {
                    addPower = skillData.getOptionActionSkillPoint( skill_id, true );
                }
                actionSkillMagic( unit, enemy, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ) + addPower, 0, actionSkillData.SkillGroupID );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
            } else if ( actionSkillData.Type == 122 ) {
                // 敵属性ドロップ消去 + 攻撃
                actionSkillTargetEnemyAttributePieceErase( unit, enemy, actionSkillData.Target_type, skillData.getOptionActionSkillPoint( skill_id, true ) );
                actionSkillMagic( unit, enemy, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ), 0, actionSkillData.SkillGroupID );
                skillData.subtractSkillUseLimit( skill_id );
                skillEffectBgObject.SetActive( false );
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_PIECE_DELETE_END_CHECK;
            } else if ( actionSkillData.Type == 123 ) {
                // 必死の攻撃UP
                actionSkillDestructAttackUp( unit, actionSkillData.Turn, skillData.getActionSkillPoint( skill_id, true ) );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_fTime = 1.0f;
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
            } else if ( actionSkillData.Type == 124 ) {
                // 攻撃パラメータUPリセット + 攻撃
                BattlePlayer.unitData[unit].skillData.refreshAtkParamUp();
                actionSkillMagic( unit, enemy, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ), 0, actionSkillData.SkillGroupID );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
            } else if ( actionSkillData.Type == 125 ) {
                // 攻撃 + 盤面リフレッシュ
                actionSkillMagic( unit, enemy, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ), 0, actionSkillData.SkillGroupID );
                // Same branch as Type 83, but the board refresh is passed false.
                actionSkillBoardRefresh( false );
                skillData.subtractSkillUseLimit( skill_id );
                skillEffectBgObject.SetActive( false );
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_PIECE_DELETE_END_CHECK;
            } else if ( actionSkillData.Type == 126 ) {
                // 回復
                actionSkillRecover( unit, actionSkillData.Num, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ), actionSkillData.AnimationLevel, actionSkillData.Target_attribute, actionSkillData.TargetTribe, true );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_fTime = 1.0f;
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
            } else if ( actionSkillData.Type == 127 ) {
                // 攻撃（パーティの減少HP割合で威力変化）
                int skillPower;
                // hpRatioTotal collects each party member's clamped HP fraction. lostRatio is
                // derived from it below.
                float hpRatioTotal = 0.0f;
                float lostRatio;
                // Each unit's ratio is capped at 1.0 so HP above max does not lower the total. No
                // unit is skipped, and a unit at 0 HP adds 0.
                for ( int i = 0; i < BattlePlayer.unitData.Length; i++ ) {
                    float hpRatio = ((float)BattlePlayer.unitData[ i ].unitHp / (float)BattlePlayer.unitData[ i ].unitMaxHp);
                    if ( hpRatio >= 1.0f ) {
                        hpRatio = 1.0f;
                    }
                    hpRatioTotal += hpRatio;
                }
                // lostRatio is the number of units minus the summed ratios. Three units at 1.0,
                // 0.5 and 0.25 give 3 - 1.75 = 1.25, so a main point of 400 becomes (int)(400 *
                // 1.25) = 500. With the whole party at full HP the ratio is 0 and the attack is
                // issued with power 0.
                lostRatio = BattlePlayer.unitData.Length - hpRatioTotal;
                if ( lostRatio <= 0.0f ) {
                    lostRatio = 0.0f;
                }
                skillPower = (int)((float)skillData.getActionSkillPoint( skill_id, true ) * lostRatio);
                actionSkillMagic( unit, enemy, actionSkillData.Target_type, skillPower, 0, actionSkillData.SkillGroupID );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
            } else if ( actionSkillData.Type == 128 ) {
                // コア奪取
                actionSkillCoreSteal( unit, actionSkillData.Target_type, actionSkillData.Turn, skillData.getActionSkillPoint( skill_id, true ), actionSkillData.Num );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_fTime = 1.0f;
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
            } else if ( actionSkillData.Type == 129 ) {
                // 属性変化 x2
                actionSkillPieceChange( unit, actionSkillData.Target_type, actionSkillData.Target_attribute, actionSkillData.Result_attribute, skillData.getActionSkillPoint( skill_id, true ) );
                actionSkillPieceChange( unit, actionSkillData.optionTargetType, actionSkillData.optionTargetAttribute, actionSkillData.optionResultAttribute, skillData.getOptionActionSkillPoint( skill_id, true ) );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_fTime = 1.0f;
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
            } else if ( actionSkillData.Type == 130 ) {
                // 攻撃 + コア変化
                actionSkillMagic( unit, enemy, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ), 0, actionSkillData.SkillGroupID );
                // The core refresh after the attack uses optionTargetType and the option point,
                // and actionSkillCoreUpdate is then set as in Type 9.
                actionSkillCoreRefresh( unit, actionSkillData.optionTargetType, skillData.getOptionActionSkillPoint( skill_id, true ) );
                skillData.subtractSkillUseLimit( skill_id );
                actionSkillCoreUpdate = true;
                battleSkillDataList[_index].m_fTime = 1.0f;
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
            } else if ( actionSkillData.Type == 131 ) {
                // 脅しの睨み
                bool activeResult = actionSkillRevivalTargetAbility( unit, actionSkillData.Num, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ) );
                if ( activeResult == true ) {
                    skillData.subtractSkillUseLimit( skill_id );
                    battleSkillDataList[_index].m_fTime = 1.0f;
                    battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
                } else {
                    battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
                }
            } else if ( actionSkillData.Type == 132 ) {
                // 敵攻撃UP解除 + 攻撃
                actionSkillEnemyAttackUpEraser( unit, enemy, actionSkillData.Target_type );
                actionSkillMagic( unit, enemy, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ), 0, actionSkillData.SkillGroupID );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_fTime = 1.0f;
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
            } else if ( actionSkillData.Type == 133 ) {
                // 攻撃 + 盤面変化
                actionSkillMagic( unit, enemy, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ), 0, actionSkillData.SkillGroupID );
                // optionTargetType 18 or 19 applies that single board change, and a value equal to
                // the field pieceAppearLotBase applies both. Any other value skips the board
                // change, yet actionSkillPieceChangeFlag is still set true below.
                if ( actionSkillData.optionTargetType == 18 || actionSkillData.optionTargetType == 19 ) {
                    actionSkillPieceChangeBoardCombo( unit, actionSkillData.optionTargetType );
                } else if ( actionSkillData.optionTargetType == pieceAppearLotBase ) {
                    actionSkillPieceChangeBoardCombo( unit, 18 );
                    actionSkillPieceChangeBoardCombo( unit, 19 );
                }
                skillData.subtractSkillUseLimit( skill_id );
                BattlePlayer.unitData[unit].skillData.actionSkillPieceChangeFlag = true;
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_ATTACK_END;
            } else if ( actionSkillData.Type == 134 ) {
                // 攻撃UP + モンスター変化
                actionSkillAttackUpChangeMonster( unit, actionSkillData.Target_attribute, actionSkillData.TargetTribe, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ), actionSkillData.ResultDetail );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_fTime = 1.0f;
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
            } else if ( actionSkillData.Type == 136 ) {
                // パーティランダム犠牲 + 攻撃
                int skillPower = skillData.getActionSkillPoint( skill_id, true );
                if ( partyRandomSacrifice( unit ) == true ) {
                    skillPower += skillData.getOptionActionSkillPoint( skill_id, true );
                }
                actionSkillMagic( unit, enemy, actionSkillData.Target_type, skillPower, 0, actionSkillData.SkillGroupID );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_fTime = 1.0f;
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
            } else if ( actionSkillData.Type == 137 ) {
                // 盤面二色リフレッシュ
                actionSkillBoardTwoColorRefresh( actionSkillData.Result_attribute, actionSkillData.optionResultAttribute );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_fTime = 1.0f;
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
            } else if ( actionSkillData.Type == 138 ) {
                // 回復 + コアダメージ
                actionSkillRecover( unit, actionSkillData.Num, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ), actionSkillData.AnimationLevel, actionSkillData.Target_attribute, actionSkillData.TargetTribe, false );
                // Here optionRate fills the slot that Type 84 fills with Num. The entry then hides
                // the background and goes to PIECE_DELETE_END_CHECK.
                actionSkillCoreDamage( unit, actionSkillData.optionRate, skillData.getOptionActionSkillPoint( skill_id, true ) );
                skillData.subtractSkillUseLimit( skill_id );
                skillEffectBgObject.SetActive( false );
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_PIECE_DELETE_END_CHECK;
            } else if ( actionSkillData.Type == 139 ) {
                // 固定バリア
                actionSkillFixingBarrier( unit, actionSkillData.Target_attribute, actionSkillData.TargetTribe, actionSkillData.Target_type, actionSkillData.rate, skillData.getActionSkillPoint( skill_id, true ) );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_fTime = 1.0f;
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
            } else if ( actionSkillData.Type == 140 ) {
                // ライフ回復
                actionSkillLifeRecover( unit, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ), actionSkillData.AnimationLevel, actionSkillData.Target_attribute, actionSkillData.TargetTribe );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_fTime = 1.0f;
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
            } else if ( actionSkillData.Type == 141 ) {
                // 攻撃 + ライフ回復
                actionSkillMagic( unit, enemy, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ), 0, actionSkillData.SkillGroupID );
                // The life recover after the attack uses optionTargetType, the option point and
                // the option attribute and tribe.
                actionSkillLifeRecover( unit, actionSkillData.optionTargetType, skillData.getOptionActionSkillPoint( skill_id, true ), actionSkillData.AnimationLevel, actionSkillData.optionTargetAttribute, actionSkillData.optionTargetTribe );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_fTime = 1.0f;
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
            } else if ( actionSkillData.Type == 142 ) {
                // 確率で毒付与 + 攻撃
                int randomVal = random( 0, 100 );
                if ( randomVal <= actionSkillData.optionRate ) {
                    actionSkillPoisonState( unit, enemy, actionSkillData.optionTargetType, skillData.getOptionActionSkillPoint( skill_id, true ), actionSkillData.optionTurn );
                }
                actionSkillMagic( unit, enemy, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ), 0, actionSkillData.SkillGroupID );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
            } else if ( actionSkillData.Type == 143 ) {
                // 攻撃（毒状態で威力UP）
                actionSkillMagicPoisonUp( unit, enemy, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ), skillData.getOptionActionSkillPoint( skill_id, true ), actionSkillData.SkillGroupID );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
            } else if ( actionSkillData.Type == 144 ) {
                // 種族変化（全体）+ 攻撃
                actionSkillChangeTribeTurnAll( unit, actionSkillData.ResultDetail, actionSkillData.optionTurn );
                actionSkillMagic( unit, enemy, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ), 0, actionSkillData.SkillGroupID );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
            } else if ( actionSkillData.Type == 145 ) {
                // 消費発動回数付き防御UP
                actionSkillDefenseUp( unit, actionSkillData.Target_attribute, actionSkillData.TargetTribe, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ), actionSkillData.AnimationLevel, true );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
            } else if ( actionSkillData.Type == 146 ) {
                // 攻撃 + ドロップ色変化
                actionSkillMagic( unit, enemy, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ), 0, actionSkillData.SkillGroupID );
                // Same as Type 96 except that the color-change call ends with false.
                actionSkillPieceRefreshChangeColor( actionSkillData.optionTargetType, actionSkillData.optionResultAttribute, skillData.getOptionActionSkillPoint( skill_id, true ), false );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
            } else if ( actionSkillData.Type == 147 ) {
                // 防御UP + 種族変化
                actionSkillDefenseUp( unit, actionSkillData.Target_attribute, actionSkillData.TargetTribe, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ), actionSkillData.AnimationLevel, false );
                // actionSkillChangeTribeCount takes the option filters, ResultDetail and
                // optionTurn. The entry ends without waiting.
                actionSkillChangeTribeCount( unit, actionSkillData.optionTargetAttribute, actionSkillData.optionTargetTribe, actionSkillData.optionTargetType, actionSkillData.ResultDetail, actionSkillData.optionTurn );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
            } else if ( actionSkillData.Type == 148 ) {
                // 回復 + 種族変化
                actionSkillRecover( unit, actionSkillData.Num, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ), actionSkillData.AnimationLevel, actionSkillData.Target_attribute, actionSkillData.TargetTribe, false );
                // actionSkillChangeTribe takes optionTargetType first, then the option attribute
                // and tribe and ResultDetail. Type 149 makes the same call after an attack.
                actionSkillChangeTribe( unit, actionSkillData.optionTargetType, actionSkillData.optionTargetAttribute, actionSkillData.optionTargetTribe, actionSkillData.ResultDetail );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
            } else if ( actionSkillData.Type == 149 ) {
                // 攻撃 + 種族変化
                actionSkillMagic( unit, enemy, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ), 0, actionSkillData.SkillGroupID );
                // The tribe change after the attack uses the same argument order as Type 148.
                actionSkillChangeTribe( unit, actionSkillData.optionTargetType, actionSkillData.optionTargetAttribute, actionSkillData.optionTargetTribe, actionSkillData.ResultDetail );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
            } else if ( actionSkillData.Type == 150 ) {
                // 攻撃 + 自分バインド
                actionSkillMagic( unit, enemy, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ), 0, actionSkillData.SkillGroupID );
                // setBind is applied to the acting unit itself for optionTurn, after its own
                // attack.
                BattlePlayer.unitData[unit].setBind( actionSkillData.optionTurn );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
            } else if ( actionSkillData.Type == 151 ) {
                // 攻撃（ダメージdiffusion）
                actionSkillMagicDiffusion( unit, enemy, skillData.getActionSkillPoint( skill_id, true ), skillData.getOptionActionSkillPoint( skill_id, true ), actionSkillData.SkillGroupID );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
            } else if ( actionSkillData.Type == 152 ) {
                // 学習能力（特性idの数で攻撃UP）
                actionSkillAttackUpLearningAbilityUnit( unit, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ), actionSkillData.AnimationLevel, false );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_fTime = 1.0f;
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
            } else if ( actionSkillData.Type == 153 ) {
                // 学習能力（特性idの数でダメージカット）
                actionSkillDance( unit, gb2PlayerUnitSkillData._DANCE_TYPE.DAMAGE_CUT, skillData.getActionSkillPoint( skill_id, true ), actionSkillData.rate, actionSkillData.Target_attribute );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_fTime = 1.0f;
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
            } else if ( actionSkillData.Type == 154 ) {
                // 攻撃（狙った種族数攻撃）
                int skillPower = skillData.getActionSkillPoint( skill_id, true ) + (skillData.getOptionActionSkillPoint( skill_id, true ) * getPlayerTribeNum( ref turnBattlePlayer, actionSkillData.optionTargetTribe ) );
                actionSkillMagic( unit, enemy, actionSkillData.Target_type, skillPower, 0, actionSkillData.SkillGroupID );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
            } else if ( actionSkillData.Type == 155 ) {
                // 攻撃＋ランダムで指定属性を消す
                actionSkillMagic( unit, enemy, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ), 0, actionSkillData.SkillGroupID );
                // actionSkillPieceEraseOtherAttribute receives optionTargetAttribute and the
                // option point. Type 213 calls it after a recover.
                actionSkillPieceEraseOtherAttribute( actionSkillData.optionTargetAttribute, skillData.getOptionActionSkillPoint( skill_id, true ) );
                skillData.subtractSkillUseLimit( skill_id );
                skillEffectBgObject.SetActive( false );
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_PIECE_DELETE_END_CHECK;
            } else if ( actionSkillData.Type == 156 ) {
                // 攻撃 + バインド
                actionSkillMagic( unit, enemy, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ), 0, actionSkillData.SkillGroupID );
                // The bind uses the primary Target_type with optionRate and optionTurn, after the
                // attack.
                actionSkillBind( unit, enemy, actionSkillData.Target_type, actionSkillData.optionRate, actionSkillData.optionTurn );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
            } else if ( actionSkillData.Type == 157 ) {
                // 攻撃 + ステータス異常攻撃UP
                actionSkillMagicStateAbnormalUp( unit, enemy, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ), skillData.getOptionActionSkillPoint( skill_id, true ), actionSkillData.SkillGroupID );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
            } else if ( actionSkillData.Type == 158 ) {
                // 堪忍
                actionSkillGrantPatience( unit, actionSkillData.Target_attribute, actionSkillData.TargetTribe, actionSkillData.Target_type );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_fTime = 1.0f;
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
            } else if ( actionSkillData.Type == 159 ) {
                // 罪刻印
                actionSkillSinEngraved( unit, enemy, actionSkillData.Target_type );
                actionSkillMagic( unit, enemy, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ), 0, actionSkillData.SkillGroupID );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
            } else if ( actionSkillData.Type == 160 ) {
                // 罪刻印発動
                actionSkillSinEngravedDamage( unit, enemy, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ), skillData.getOptionActionSkillPoint( skill_id, true ) );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
            } else if ( actionSkillData.Type == 161 ) {
                // 攻撃 + 天候変化
                actionSkillMagic( unit, enemy, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ), 0, actionSkillData.SkillGroupID );
                // m_stageWeather is replaced by ResultDetail cast to WEATHER and
                // updateWeatherParam is called at once. m_seqFieldEffect is then reset to INIT and
                // the entry moves to WEATHER_CHANGE. Types 175 and 232 follow the same steps in
                // the same order.
                m_stageWeather = (masterDataManager.WEATHER)actionSkillData.ResultDetail;
                updateWeatherParam();
                skillData.subtractSkillUseLimit( skill_id );
                m_seqFieldEffect = _SEQ_FIELD_EFFECT.INIT;
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WEATHER_CHANGE;
            } else if ( actionSkillData.Type == 162 ) {
                // 攻撃＋天候ダメージUP
                int skillPower = skillData.getActionSkillPoint( skill_id, true );
                // The bonus applies only when the current m_stageWeather, cast to int, equals
                // ResultDetail. The weather itself is not changed.
                if ( (int)m_stageWeather == actionSkillData.ResultDetail ) {
                    skillPower += skillData.getOptionActionSkillPoint( skill_id, true );
                }
                actionSkillMagic( unit, enemy, actionSkillData.Target_type, skillPower, 0, actionSkillData.SkillGroupID );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
            } else if ( actionSkillData.Type == 163 ) {
                // 攻撃＋天候ダメージUP
                int skillPower = skillData.getActionSkillPoint( skill_id, true );
                if ( (int)m_stageWeather == actionSkillData.ResultDetail ) {
                    skillPower += skillData.getOptionActionSkillPoint( skill_id, true );
                }
                actionSkillMagic( unit, enemy, actionSkillData.Target_type, skillPower, 0, actionSkillData.SkillGroupID );
                // After the attack is issued with the weather bonus, the weather is reset to NONE
                // and updateWeatherParam runs again. The entry ends without the WEATHER_CHANGE
                // step that the weather-setting branches use.
                m_stageWeather = masterDataManager.WEATHER.NONE;
                updateWeatherParam();
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
            } else if ( actionSkillData.Type == 164 ) {
                // 死亡キャラを蘇らせる + 攻撃UP
                bool revivalFlag = actionSkillRevivalAtkUp( unit, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ), skillData.getOptionActionSkillPoint( skill_id, true ) );
                if ( revivalFlag == true ) {
                    skillData.subtractSkillUseLimit( skill_id );
                    battleSkillDataList[_index].m_fTime = 1.0f;
                    battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
                } else {
                    battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
                }
            } else if ( actionSkillData.Type == 165 ) {
                // 攻撃＋ドロップの数
                int skillPower = 0;
                // The bonus is all or nothing: the option point is added only when
                // getDeletePieceTargetAttributeNum for optionTargetAttribute reaches Num. For
                // example, 5 deleted against a Num of 5 qualifies and 4 does not.
                if ( getDeletePieceTargetAttributeNum( ref turnBattlePlayer, actionSkillData.optionTargetAttribute ) >= actionSkillData.Num ) {
                    skillPower = skillData.getOptionActionSkillPoint( skill_id, true );
                }
                actionSkillMagic( unit, enemy, actionSkillData.Target_type, (skillData.getActionSkillPoint( skill_id, true ) + skillPower), 0, actionSkillData.SkillGroupID );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
            } else if ( actionSkillData.Type == 166 ) {
                // 攻撃＋敵スキル禁止
                if (checkTargetEnemyPlayer() == true) {
                    actionSkillEnemyAttackDown(unit, enemy, actionSkillData.Target_type,
                                                            actionSkillData.optionTargetAttribute, actionSkillData.optionTargetTribe, skillData.getOptionActionSkillPoint(skill_id, true));
                }
                actionSkillMagic( unit, enemy, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ), 0, actionSkillData.SkillGroupID );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_fTime = 1.0f;
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
            } else if ( actionSkillData.Type == 167 ) {
                // パーティスキル成長
                actionSkillPartySkillGrowth( unit );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
            } else if ( actionSkillData.Type == 168 ) {
                // 攻撃（性別攻撃）
                actionSkillMagicGenderKiller( unit, enemy, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ), actionSkillData.ResultDetail, skillData.getOptionActionSkillPoint( skill_id, true ), actionSkillData.SkillGroupID );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
            } else if ( actionSkillData.Type == 169 ) {
                // 変身（擬態型）
                BattlePlayer.unitData[unit].skillData.actionSkillMetamorphoseUnitIndex = getPartyTargetOrderUnitIndex( ref turnBattlePlayer, unit, actionSkillData.ResultDetail );
                if ( BattlePlayer.unitData[unit].skillData.actionSkillMetamorphoseUnitIndex != -1 ) {
                    skillData.subtractSkillUseLimit( skill_id );
                    m_seqUnitTransform = _SEQ_UNIT_SKILL_TRANSFORM.INIT;
                    battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_METAMORPHOSE;
                } else {
                    battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
                }
            } else if ( actionSkillData.Type == 170 ) {
                // 防御貫通攻撃
                actionSkillMagicPenetrate( unit, enemy, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ), actionSkillData.SkillGroupID );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
            } else if ( actionSkillData.Type == 171 ) {
                // 一ターン一回攻撃
                int skillPower = skillData.getActionSkillPoint( skill_id, true );
                // checkTurnUseSkillId is asked about the master actionSkillId, not the slot index.
                // The option point is added once when it returns true.
                if ( BattlePlayer.checkTurnUseSkillId( BattlePlayer.unitData[unit].skillData.actionSkillList[skill_id].actionSkillId ) == true ) {
                    skillPower += skillData.getOptionActionSkillPoint( skill_id, true );
                }
                actionSkillMagic( unit, enemy, actionSkillData.Target_type, skillPower, 0, actionSkillData.SkillGroupID );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
            } else if ( actionSkillData.Type == 172 ) {
                // スキルUsedCount * (攻撃 + ダメージアップ)
                int limitCount = skillTurnCount;
                if ( limitCount > actionSkillData.Turn ) {
                    limitCount = actionSkillData.Turn;
                }
                int skillPower = skillData.getActionSkillPoint( skill_id, true );
                if ( limitCount > 0 ) {
                    skillPower += (skillData.getOptionActionSkillPoint( skill_id, true ) * limitCount);
                }
                actionSkillMagic( unit, enemy, actionSkillData.Target_type, skillPower, 0, actionSkillData.SkillGroupID );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
            } else if ( actionSkillData.Type == 173 ) {
                // 攻撃（ダメージdiffusion・割合）
                actionSkillMagicDiffusionDamageRatio( unit, enemy, skillData.getActionSkillPoint( skill_id, true ), skillData.getOptionActionSkillPoint( skill_id, true ), actionSkillData.SkillGroupID );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
            } else if ( actionSkillData.Type == 174 ) {
                // 攻撃＋パーティHP犠牲
                actionSkillMagic( unit, enemy, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ), 0, actionSkillData.SkillGroupID );
                // actionSkillPartyHpSacrifice takes only the option point and false, with no unit
                // index. Type 196 makes the same call after an attack-up.
                actionSkillPartyHpSacrifice( skillData.getOptionActionSkillPoint( skill_id, true ), false );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_fTime = 1.0f;
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
            } else if ( actionSkillData.Type == 175 ) {
                // 天候変化
                m_stageWeather = (masterDataManager.WEATHER)actionSkillData.ResultDetail;
                updateWeatherParam();
                skillData.subtractSkillUseLimit( skill_id );
                m_seqFieldEffect = _SEQ_FIELD_EFFECT.INIT;
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WEATHER_CHANGE;
            } else if ( actionSkillData.Type == 176 ) {
                // 攻撃＋HP割合加算
                int skillPower;
                gb2PlayerUnit gu = BattlePlayer.unitData[ unit ];

                // hpRatio is the acting unit's current HP over its max HP and is not clamped. At
                // 600 of 1000 HP an option point of 200 adds (int)(200 * 0.6) = 120 to the main
                // point.
                float hpRatio = ((float)gu.unitHp / (float)gu.unitMaxHp);

                skillPower = skillData.getActionSkillPoint( skill_id, true );
                skillPower += (int)((float)skillData.getOptionActionSkillPoint( skill_id, true ) * hpRatio);
                actionSkillMagic( unit, enemy, actionSkillData.Target_type, skillPower, 0, actionSkillData.SkillGroupID );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
            } else if ( actionSkillData.Type == 177 ) {
                // 回復なしの即時防御力増加
                bool activeResult = actionSkillTargetNoRecoverDefUpPermanet( unit, actionSkillData.ResultDetail, skillData.getActionSkillPoint( skill_id, true ), actionSkillData.AnimationLevel, skillData.getOptionActionSkillPoint( skill_id, true ) );
                if ( activeResult == true ) {
                    skillData.subtractSkillUseLimit( skill_id );
                    battleSkillDataList[_index].m_fTime = 1.0f;
                    battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
                } else {
                    battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
                }
            } else if ( actionSkillData.Type == 178 ) {
                // 回復なしの即時攻撃
                actionSkillMagic( unit,
                                    enemy,
                                    actionSkillData.Target_type,
                                    skillData.getActionSkillPoint( skill_id, true ),
                                        0,
                                    actionSkillData.SkillGroupID );
                // The attack above uses only the main point, the same call as Type 104.
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
            } else if ( actionSkillData.Type == 179 ) {
                // 攻撃＋ドロップ変化
                actionSkillMagic( unit, enemy, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ), 0, actionSkillData.SkillGroupID );
                // The demerit after the attack passes OTHER_ATTRIBUTE_PIECE and
                // optionTargetAttribute, where Types 70 and 114 pass NONE and 0.
                actionSkillPieceDemerit( actionSkillData.optionTargetType,
                                            actionSkillData.Num,
                                            skillData.getOptionActionSkillPoint( skill_id, true ),
                                            actionSkillData.optionTurn,
                                            battleMain.GIMMICK_TARGE_PIECE.OTHER_ATTRIBUTE_PIECE,
                                            actionSkillData.optionTargetAttribute );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_fTime = 1.0f;
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
            } else if ( actionSkillData.Type == 180 ) {
                // 攻撃＋ドロップライン変化
                actionSkillMagic( unit, enemy, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ), 0, actionSkillData.SkillGroupID );
                // Same as Type 119 except that optionRate fills the final slot instead of -1.
                actionSkillHorizontalPieceChange( unit, actionSkillData.optionResultAttribute, actionSkillData.optionRate );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_fTime = 1.0f;
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
            } else if ( actionSkillData.Type == 181 ) {
                // 攻撃＋石コア移動
                actionSkillMagic( unit, enemy, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ), 0, actionSkillData.SkillGroupID );
                // The core-rock shift takes no arguments. The branch then sets
                // actionSkillCoreUpdate, hides the background and goes to PIECE_DELETE_END_CHECK.
                actionSkillShiftTopCoreRock();
                skillData.subtractSkillUseLimit( skill_id );
                actionSkillCoreUpdate = true;
                skillEffectBgObject.SetActive( false );
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_PIECE_DELETE_END_CHECK;
            } else if ( actionSkillData.Type == 182 ) {
                // 天候有利ダメージアップ攻撃
                int skillTargetType = actionSkillData.Target_type;
                if ( (int)m_stageWeather == actionSkillData.ResultDetail ) {
                    skillTargetType = 5;
                }
                actionSkillMagic( unit, enemy, skillTargetType, skillData.getActionSkillPoint( skill_id, true ), 0, actionSkillData.SkillGroupID );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
            } else if ( actionSkillData.Type == 183 ) {
                // 攻撃＋性別攻撃
                actionSkillMagicTargetGenderDamageChange( unit, enemy, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ), actionSkillData.ResultDetail, skillData.getOptionActionSkillPoint( skill_id, true ), actionSkillData.SkillGroupID );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
            } else if ( actionSkillData.Type == 184 ) {
                // 攻撃＋必殺チャージ
                actionSkillMagic( unit, enemy, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ), 0, actionSkillData.SkillGroupID );
                // The option point is added to the unit's actionSKillChargePoint after the attack.
                // Type 185 spends that total.
                BattlePlayer.unitData[unit].skillData.actionSKillChargePoint += skillData.getOptionActionSkillPoint( skill_id, true );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
            } else if ( actionSkillData.Type == 185 ) {
                // 攻撃＋必殺チャージ消費
                int chargeVal = BattlePlayer.unitData[unit].skillData.actionSKillChargePoint;
                if ( chargeVal >= actionSkillData.rate ) {
                    chargeVal = actionSkillData.rate;
                }
                actionSkillMagic( unit, enemy, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ) + chargeVal, 0, actionSkillData.SkillGroupID );
                BattlePlayer.unitData[unit].skillData.actionSKillChargePoint = 0;
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
            } else if ( actionSkillData.Type == 186 ) {
                // 連続攻撃の数で威力が変化する
                int addMatch = skillData.getActionSkillPoint( skill_id, true ) + (skillData.getOptionActionSkillPoint( skill_id, true ) * BattlePlayer.pzlMatch);
                actionSkillComboNumDeath( unit, enemy, actionSkillData.Target_type, addMatch );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
            } else if ( actionSkillData.Type == 187 ) {
                // 攻撃＋擬態解除
                actionSkillMagic( unit, enemy, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ), 0, actionSkillData.SkillGroupID );
                // abilityImmortalityDecrease runs on turnBattlePlayer with Turn after the attack.
                // Type 202 makes the same call without attacking.
                abilityImmortalityDecrease( ref turnBattlePlayer, actionSkillData.Turn );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_fTime = 1.0f;
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
            } else if ( actionSkillData.Type == 188 ) {
                // 攻撃（ランダム連続攻撃 + 復活　擬態解除可能）
                actionSkillCorpsedance( unit, skillData.getActionSkillPoint( skill_id, true ), actionSkillData.Target_type, actionSkillData.Num );
                skillData.subtractSkillUseLimit( skill_id );
                BattlePlayer.unitData[unit].skillData.actionSkillAbilityImmortalityRevive = true;
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_ATTACK_ALL_END;
            } else if ( actionSkillData.Type == 189 ) {
                // 属性変化（発動時、上昇率UP）
                actionSkillMagic( unit, enemy, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ), 0, actionSkillData.SkillGroupID );
                // pieceCount starts at the option point and gains optionTurn when pzlMatch reaches
                // optionRate, so optionRate is a match threshold and optionTurn a count here. For
                // example, 4 + 2 = 6 pieces when there are 5 matches against a threshold of 3.
                int pieceCount = skillData.getOptionActionSkillPoint( skill_id, true );
                if ( BattlePlayer.pzlMatch >= actionSkillData.optionRate ) {
                    pieceCount += actionSkillData.optionTurn;
                }
                actionSkillPieceChange( unit, actionSkillData.optionTargetType, actionSkillData.optionTargetAttribute, actionSkillData.optionResultAttribute, pieceCount );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_fTime = 1.0f;
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
            } else if ( actionSkillData.Type == 190 ) {
                // 踊る + 妖精の卵ドロップ
                actionSkillDance( unit, gb2PlayerUnitSkillData._DANCE_TYPE.PIECE_CALL, skillData.getActionSkillPoint( skill_id, true ), actionSkillData.rate, actionSkillData.Target_attribute );
                skillData.subtractSkillUseLimit( skill_id );
                setCreateEggColorLot();
                battleSkillDataList[_index].m_fTime = 1.0f;
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
            } else if ( actionSkillData.Type == 191 ) {
                // 攻撃＋即時防御UP
                actionSkillMagic( unit, enemy, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ), 0, actionSkillData.SkillGroupID );
                // actionSkillDefenseUpTurn takes the option filters, the option point and
                // optionTurn, followed by AnimationLevel.
                actionSkillDefenseUpTurn( unit, actionSkillData.optionTargetAttribute, actionSkillData.optionTargetTribe, actionSkillData.optionTargetType, skillData.getOptionActionSkillPoint( skill_id, true ), actionSkillData.optionTurn, actionSkillData.AnimationLevel );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_fTime = 1.0f;
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
            } else if ( actionSkillData.Type == 192 ) {
                // 二属性同時対応（上昇率）
                actionSkillSpecialMagicEitherTargetAttribute( unit, enemy, actionSkillData.Target_type, actionSkillData.Result_attribute, actionSkillData.optionResultAttribute, skillData.getActionSkillPoint( skill_id, true ), skillData.getOptionActionSkillPoint( skill_id, true ), actionSkillData.SkillGroupID );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
            } else if ( actionSkillData.Type == 193 ) {
                // 攻撃＋敵スキル禁止 (被ダメ軽減でやられるかもしれないので前にやっておいたほうがいいよ) + 固定攻撃
                actionSkillEnemyAttackDown(unit, enemy, actionSkillData.Target_type,
                                           actionSkillData.optionTargetAttribute, actionSkillData.optionTargetTribe, skillData.getOptionActionSkillPoint(skill_id, true));
                // As in Type 117, the attack-down comes before the damage. Here the damage is the
                // fixed kind, and the attack-down is not gated by checkTargetEnemyPlayer, unlike
                // Type 166.
                actionSkillMagicFixation( unit, enemy, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ) );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
            } else if ( actionSkillData.Type == 194 ) {
                // 攻撃（固定ダメージ） + 犠牲を捧げる
                actionSkillMagicFixation( unit, enemy, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ) );
                actionSkillHpSacrifice( unit, skillData.getOptionActionSkillPoint( skill_id, true ), false );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_fTime = 1.0f;
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
            } else if ( actionSkillData.Type == 195 ) {
                // 単体属性強(ランダム)
                actionSkillOtherUnitAttack( unit, skillData.getActionSkillPoint( skill_id, true ), actionSkillData.Target_type, actionSkillData.Num );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_ATTACK_ALL_END;
            } else if ( actionSkillData.Type == 196 ) {
                // 攻撃UP + パーティHP犠牲
                actionSkillAttackUp( unit, actionSkillData.Target_attribute, actionSkillData.TargetTribe, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ), actionSkillData.AnimationLevel, false );
                actionSkillPartyHpSacrifice( skillData.getOptionActionSkillPoint( skill_id, true ), false );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_fTime = 1.0f;
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
            } else if ( actionSkillData.Type == 197 ) {
                // スキル使用回数 * (攻撃＋ダメージアップ付与(最大値指定))
                int skillPower = 0;
                // actionSKillDamageUpUseCount on the slot is capped at Num. With 5 counted, a Num
                // of 3 and an option point of 100, 300 is added. A count of 0 or less adds
                // nothing.
                int skillUseCount = skillData.actionSkillList[skill_id].actionSKillDamageUpUseCount;
                if ( skillUseCount > 0 ) {
                    if ( skillUseCount > actionSkillData.Num ) {
                        skillUseCount = actionSkillData.Num;
                    }
                    skillPower = (skillData.getOptionActionSkillPoint( skill_id, true ) * skillUseCount);
                }
                actionSkillMagic( unit, enemy, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ) + skillPower, 0, actionSkillData.SkillGroupID );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
            } else if ( actionSkillData.Type == 198 ) {
                // 敵攻撃ダウン＋ダメージアップ
                actionSkillEnemyAttackDown( unit, enemy, actionSkillData.Target_type, actionSkillData.Target_attribute, actionSkillData.TargetTribe, skillData.getActionSkillPoint( skill_id, true ) );
                actionSkillEnemyDamageUp( unit, enemy, actionSkillData.optionTargetType, actionSkillData.optionTargetAttribute, actionSkillData.optionTurn, skillData.getOptionActionSkillPoint( skill_id, true ) );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_fTime = 1.0f;
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
            }
            else if ( actionSkillData.Type == 199 ) {
                // 攻撃（全属性有利）
                if ( actionSkillMagicAllTarget( unit,
                                                enemy,
                                                skillData.getActionSkillPoint( skill_id, true ),
                                                actionSkillData.optionTargetAttribute,
                                                actionSkillData.optionTargetTribe,
                                                actionSkillData.SkillGroupID ) == true )
                {
                    // The use is consumed only when actionSkillMagicAllTarget returns true. The
                    // entry ends either way.
                    skillData.subtractSkillUseLimit( skill_id );
                }
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
            }
            else if ( actionSkillData.Type == 200 ) {
                // 攻撃＋攻撃値（狙った属性種族数* Option）
                int skillPower = skillData.getOptionActionSkillPoint( skill_id, true ) * getPlayerTribeNum( ref turnBattlePlayer, actionSkillData.TargetTribe );

                // The extra fixed damage is the option point times the TargetTribe count on
                // turnBattlePlayer. It is passed separately from the main point, and Type 228
                // builds it from a gender count instead.
                actionSkillMagicAddFixationDamage( unit, enemy, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ), skillPower, actionSkillData.SkillGroupID );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
            }
            else if ( actionSkillData.Type == 201 ) {
                //変換属性強制ランダム　ミックス可能
                actionSkillTargetAttributeChangeManyAttributePiece( actionSkillData.Target_attribute );
                skillData.subtractSkillUseLimit( skill_id );
                actionSkillPieceUpdate = true;
                battleSkillDataList[_index].m_fTime = 1.0f;
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
            } else if ( actionSkillData.Type == 202 ) {
                //擬態解除
                abilityImmortalityDecrease( ref turnBattlePlayer, actionSkillData.Turn );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_fTime = 1.0f;
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
            } else if ( actionSkillData.Type == 203 ) {
                // 攻撃＋擬態解除(全体)
                if ( actionSkillMagicAllTargetOther( unit,
                                                    enemy,
                                                    skillData.getActionSkillPoint( skill_id, true ),
                                                    actionSkillData.optionTargetAttribute,
                                                    actionSkillData.optionTargetTribe,
                                                    actionSkillData.SkillGroupID ) == true )
                {
                    // As in Type 199, the use depends on the bool result, while the entry ends
                    // regardless.
                    skillData.subtractSkillUseLimit( skill_id );
                }
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
            } else if ( actionSkillData.Type == 204 ) {
                // 攻撃＋ダメージドレイン(攻撃を実行したキャラクターが回復)
                int totalAtk = actionSkillMagic( unit, enemy, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ), 0, actionSkillData.SkillGroupID );
                actionSkillDamageDrain( unit, totalAtk, skillData.getOptionActionSkillPoint( skill_id, true ), actionSkillData.AnimationLevel );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_fTime = 1.0f;
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
            } else if ( actionSkillData.Type == 205 ) {
                // 攻撃＋連続回数Up
                actionSkillMagic( unit, enemy, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ), 0, actionSkillData.SkillGroupID );
                // The same actionSkillContinueAttackNumUp call as Type 92, issued after an attack
                // instead of an attack-up.
                actionSkillContinueAttackNumUp( unit, actionSkillData.optionTargetType, skillData.getOptionActionSkillPoint( skill_id, true ) );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_fTime = 1.0f;
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
            }
            else if ( actionSkillData.Type == 206 ) {
                // ランダム攻撃（HP割合によって追加攻撃）
                //　HPの割合で攻撃回数係数を計算する
                int contNum = random( actionSkillData.Num, actionSkillData.rate + 1 );   // 整数
                int addAtk;

                // percentRate is the fraction of HP lost, floored at 0 when HP is above max. At
                // 250 of 1000 HP it is 0.75, so a main point of 200 with an option point of 400
                // gives 200 + 300 = 500 for the continuous attack.
                float percentRate = (1.0f - ((float)BattlePlayer.unitData[ unit ].unitHp / (float)BattlePlayer.unitData[ unit ].unitMaxHp) );
                if ( percentRate <= 0.0f ) {
				    percentRate = 0.0f;
                }
                addAtk = skillData.getActionSkillPoint( skill_id, true ) + (int)((float)skillData.getOptionActionSkillPoint( skill_id, true ) * percentRate);
                actionSKillContinuous( unit, addAtk, actionSkillData.Target_type, contNum, true, getActionSkillAttackEffectType( unit, skill_id ), change_color_flag, 0 );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_ATTACK_END;
            }
            else if ( actionSkillData.Type == 207 ) {
                // 攻撃UP
                actionSkillAttackUp( unit, actionSkillData.Target_attribute, actionSkillData.TargetTribe, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ), actionSkillData.AnimationLevel, false );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_fTime = 1.0f;
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
            }
            else if ( actionSkillData.Type == 208 ) {
                //攻撃＋詠唱
                int addMatch = skillData.getActionSkillPoint( skill_id, true );
                // The option point is added once when pzlMatch reaches rate, which works as a
                // threshold here.
                if ( BattlePlayer.pzlMatch >= actionSkillData.rate ) {
                    addMatch += skillData.getOptionActionSkillPoint( skill_id, true );
                }
                actionSkillMagic( unit, enemy, actionSkillData.Target_type, addMatch, 0, actionSkillData.SkillGroupID );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
            }
            else if ( actionSkillData.Type == 209 ) {
                //連続ランダム攻撃(ドロップ数中属性が無ければ、ランダム連続攻撃のダメージ計算を変更する)
                actionSKillContinuousRandomPool( unit, skillData.getActionSkillPoint( skill_id, true ), actionSkillData.Target_type, actionSkillData.Num, false, getActionSkillAttackEffectType( unit, skill_id ), change_color_flag, actionSkillData.rate );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_ATTACK_END;
            }
            else if ( actionSkillData.Type == 210 ) {
                // 攻撃(敵の属性の数が多いほどOPTION攻撃力が増加する)
                int skillPower = skillData.getActionSkillPoint( skill_id, true );
                // getEnemyMonsterAttributeNum scales the option point. With 3 attributes, 300 + 3
                // * 50 = 450, and a count of 0 leaves the main point.
                int attNum = getEnemyMonsterAttributeNum();
                if ( attNum > 0 ) {
                    skillPower += (skillData.getOptionActionSkillPoint( skill_id, true ) * attNum);
                }
                actionSkillMagic( unit, enemy, actionSkillData.Target_type, skillPower, 0, actionSkillData.SkillGroupID );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
            }
            else if ( actionSkillData.Type == 211 ) {
                // Type 211 only calls actionSkillChargeTurnDecrease with the main point. Type 212
                // attacks first and passes the option point instead.
                actionSkillChargeTurnDecrease( skillData.getActionSkillPoint( skill_id, true ) );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_fTime = 1.0f;
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
            }
            else if ( actionSkillData.Type == 212 ) {
                actionSkillMagic( unit, enemy, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ), 0, actionSkillData.SkillGroupID );
                actionSkillChargeTurnDecrease( skillData.getOptionActionSkillPoint( skill_id, true ) );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_fTime = 1.0f;
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
            }
            else if ( actionSkillData.Type == 213 ) {
                // 回復 + 敵(天敵)属性のドロップを消去する
                actionSkillRecover( unit, actionSkillData.Num, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ), actionSkillData.AnimationLevel, actionSkillData.Target_attribute, actionSkillData.TargetTribe, false );
                actionSkillPieceEraseOtherAttribute( actionSkillData.optionTargetAttribute, skillData.getOptionActionSkillPoint( skill_id, true ) );
                skillData.subtractSkillUseLimit( skill_id );
                skillEffectBgObject.SetActive( false );
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_PIECE_DELETE_END_CHECK;
            }
            else if ( actionSkillData.Type == 214 ) {
                //HP割合によって対象色が増加する
                //自分のhpを調整する
                int addDrop = ((int)((float)BattlePlayer.unitData[ unit ].unitHp * 100.0f / (float)BattlePlayer.unitData[ unit ].unitMaxHp) / skillData.getActionSkillPoint( skill_id, true ));
                if ( addDrop > actionSkillData.Num ) {
                    addDrop = actionSkillData.Num;
                }
                if ( addDrop <= 0 ) {
                    addDrop = 1;
                }
                actionSkillPieceChange( unit, actionSkillData.Target_type, actionSkillData.Target_attribute, actionSkillData.Result_attribute, addDrop );
                actionSkillHpSacrifice( unit, skillData.getOptionActionSkillPoint( skill_id, true ), false );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_fTime = 1.0f;
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
            }
            else if ( actionSkillData.Type == 215 ) {
                // 攻撃ダメージdiffusion+(独自属性攻撃)
                actionSkillMagicDiffusionDamageTargetTribe( unit, enemy, skillData.getActionSkillPoint( skill_id, true ), skillData.getOptionActionSkillPoint( skill_id, true ), actionSkillData.optionTargetAttribute, actionSkillData.optionTargetTribe, actionSkillData.SkillGroupID );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
            }
            else if ( actionSkillData.Type == 216 ) {
                //連続ランダムコンボ攻撃+属性付与+リフレッシュ(攻撃対象と属性付与対象が違う)
                actionSKillComboContinuous( unit, skillData.getActionSkillPoint( skill_id, true ), actionSkillData.Target_type, actionSkillData.Num, true, getActionSkillAttackEffectType( unit, skill_id ), change_color_flag, actionSkillData.rate );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_ATTACK_END;
            }
            else if ( actionSkillData.Type == 217 ) {
                // 攻撃（指定属性以外のドロップを消していなければ威力UP）
                int skillPower = skillData.getActionSkillPoint( skill_id, true );
                // The option point is added only when getDeletePieceTargetAttributeOtherNum for
                // optionTargetAttribute is 0 or less.
                if ( getDeletePieceTargetAttributeOtherNum( ref turnBattlePlayer, actionSkillData.optionTargetAttribute ) <= 0 ) {
                    skillPower += skillData.getOptionActionSkillPoint( skill_id, true );
                }
                actionSkillMagic( unit, enemy, actionSkillData.Target_type, skillPower, 0, actionSkillData.SkillGroupID );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
            }
            else if ( actionSkillData.Type == 218 ) {
                //自分保有オプションスキルを二つ使う　攻撃　+　ＨＰ半分以下でダメージアップ付与
                actionSkillEnemyHpHalfDamageUp( unit,
                                                enemy,
                                                actionSkillData.Target_type,
                                                skillData.getActionSkillPoint( skill_id, true ),
                                                skillData.getOptionActionSkillPoint( skill_id, true ),
                                                actionSkillData.rate,
                                                actionSkillData.SkillGroupID );
                // The call above passes both points and rate to actionSkillEnemyHpHalfDamageUp,
                // and the entry ends.
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
            } else if ( actionSkillData.Type == 219 ) {
                //指定回数連撃によるダメージ増加　対象の色のドロップ数にかかわらず　HP残が半分以下で指定回数増加する
                actionSKillContinuousRandomPool( unit, skillData.getActionSkillPoint( skill_id, true ), actionSkillData.Target_type, actionSkillData.Num, false, getActionSkillAttackEffectType( unit, skill_id ), change_color_flag, actionSkillData.rate );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_ATTACK_END;
            } else if ( actionSkillData.Type == 220 ) {
                //攻撃＆敵HP残り順　分％で決定ダメージ
                actionSkillMagicAddEnemyRemainingHpDamage( unit,
                                                        enemy,
                                                        actionSkillData.Target_type,
                                                        skillData.getActionSkillPoint( skill_id, true ),
                                                        skillData.getOptionActionSkillPoint( skill_id, true ),
                                                        actionSkillData.SkillGroupID  );
                // actionSkillMagicAddEnemyRemainingHpDamage receives both points and SkillGroupID.
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
            }
            else if ( actionSkillData.Type == 221 ) {
                // 攻撃＆攻撃弱体化を付与（単発）
                //自分保有オプションスキルを二つ使う　攻撃　+　攻撃力低下
                actionSkillMagic( unit, enemy, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ), 0, actionSkillData.SkillGroupID );
                if (checkTargetEnemyPlayer() == true) {
                    actionSkillEnemyAttackWeakening(unit, enemy, actionSkillData.optionTargetType, actionSkillData.optionTurn);
                }
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_fTime = 1.0f;
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
            }
            else if ( actionSkillData.Type == 222 ) {
                // HP犠牲 + 敵ランダム即死
                if (checkTargetEnemyPlayer() == true) {
                    actionSkillHpSacrifice(unit, skillData.getActionSkillPoint(skill_id, true), false);
                    actionSkillEnemyRandomDeath(unit, actionSkillData.Num, skillData.getOptionActionSkillPoint(skill_id, true));
                    skillData.subtractSkillUseLimit(skill_id);
                    battleSkillDataList[_index].m_fTime = 1.0f;
                    battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
                } else {
                    battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
                }
            }
            else if ( actionSkillData.Type == 223 ) {
                // 攻撃（固定ダメージ）　＋　ステータス異常の回復
                actionSkillMagicFixation( unit, enemy, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ) );
                actionSkillEnemyStatusRefresh( unit, enemy, actionSkillData.optionTargetType, actionSkillData.optionRate );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_fTime = 1.0f;
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
            }
            else if ( actionSkillData.Type == 224 ) {
                // 攻撃（パーセンテージ即殺）（指定色）　　<- 杖持ち時アリーナ用
                actionSkillMagicArenaRandomPercentDeath( unit,
                                                            enemy,
                                                            actionSkillData.Target_type,
                                                            skillData.getActionSkillPoint( skill_id, true ),
                                                            actionSkillData.rate,
                                                            actionSkillData.SkillGroupID );
                // actionSkillMagicArenaRandomPercentDeath receives the main point and rate. Type
                // 227 makes the identical call.
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
            }
            else if ( actionSkillData.Type == 225 ) {
                // 攻撃（即死）（指定色）　　<- 杖持ち時アリーナ用
                actionSkillMagicArenaElimination( unit,
                                                    enemy,
                                                    actionSkillData.Target_type,
                                                    skillData.getActionSkillPoint( skill_id, true ),
                                                    actionSkillData.SkillGroupID );
                // actionSkillMagicArenaElimination takes the main point and SkillGroupID.
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
            } else if ( actionSkillData.Type == 226 ) {
                // 回復 + 特殊属性変換
                actionSkillRecover( unit, actionSkillData.Num, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ), actionSkillData.AnimationLevel, actionSkillData.Target_attribute, actionSkillData.TargetTribe, false );
                // countNum is the optionTargetTribe count on turnBattlePlayer times the option
                // point, and it is used as the piece-change count. With no matching members it is
                // 0.
                int countNum = getPlayerTribeNum( ref turnBattlePlayer, actionSkillData.optionTargetTribe ) * skillData.getOptionActionSkillPoint( skill_id, true );
                actionSkillPieceChange( unit, actionSkillData.optionTargetType, actionSkillData.optionTargetAttribute, actionSkillData.optionResultAttribute, countNum );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_fTime = 1.0f;
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
            } else if ( actionSkillData.Type == 227 ) {
                // 攻撃（パーセンテージ即殺）（指定色）　　<- 杖持ち時英雄呼び出し用ボス除外
                actionSkillMagicArenaRandomPercentDeath( unit,
                                                            enemy,
                                                            actionSkillData.Target_type,
                                                            skillData.getActionSkillPoint( skill_id, true ),
                                                            actionSkillData.rate, actionSkillData.SkillGroupID );
                // Same call and arguments as Type 224.
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
            } else if ( actionSkillData.Type == 228 ) {
                // 攻撃 + (性別人数*係数)固定ダメージ
                int skillPower = skillData.getOptionActionSkillPoint( skill_id, true ) * getPlayerUnitTargetGenderNum( ref turnBattlePlayer, actionSkillData.ResultDetail );
                actionSkillMagicAddFixationDamage( unit, enemy, actionSkillData.Target_type, skillData.getActionSkillPoint( skill_id, true ), skillPower, actionSkillData.SkillGroupID );
                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
            } else if ( actionSkillData.Type == 229 ) {
                // 攻撃UP (指定色のドロップ数により上昇率UP)
                int skillPower = skillData.getActionSkillPoint( skill_id, true );
                // pzlMatch multiplies the point only when it is positive. 3 matches at 200 gives
                // 600, while 0 matches keeps 200 instead of zeroing it.
                if ( BattlePlayer.pzlMatch > 0 ) {
                    skillPower = BattlePlayer.pzlMatch * skillPower;
                }
                actionSkillAttackUp( unit, actionSkillData.Target_attribute, actionSkillData.TargetTribe, actionSkillData.Target_type, skillPower, actionSkillData.AnimationLevel, false );

                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_fTime = 1.0f;
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
            } else if ( actionSkillData.Type == 230 ) {
                // 防御UP(指定色のドロップ数により上昇率UP)
                int skillPower = skillData.getActionSkillPoint( skill_id, true );
                // Same pzlMatch scaling as Type 229, applied to the defense-up.
                if ( BattlePlayer.pzlMatch > 0 ) {
                    skillPower = BattlePlayer.pzlMatch * skillPower;
                }
                actionSkillDefenseUp( unit, actionSkillData.Target_attribute, actionSkillData.TargetTribe, actionSkillData.Target_type, skillPower, actionSkillData.AnimationLevel, false );

                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_fTime = 1.0f;
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
            } else if ( actionSkillData.Type == 231 ) {
                // 攻撃 + 防御UP 指定属性回数で増加
                int skillPower = skillData.getActionSkillPoint( skill_id, true );
                // Both points are scaled by pzlMatch the same way. skillPower is reused for the
                // defense value after the attack-up call.
                if ( BattlePlayer.pzlMatch > 0 ) {
                    skillPower = BattlePlayer.pzlMatch * skillPower;
                }
                actionSkillAttackUp( unit,  actionSkillData.Target_attribute,
                                            actionSkillData.TargetTribe, 
                                            actionSkillData.Target_type, 
                                            skillPower, 
                                            actionSkillData.AnimationLevel, 
                                            false );

                skillPower = skillData.getOptionActionSkillPoint( skill_id, true );
                if ( BattlePlayer.pzlMatch > 0 ) {
                    skillPower = BattlePlayer.pzlMatch * skillPower;
                }
                actionSkillDefenseUp( unit, actionSkillData.optionTargetAttribute, 
                                            actionSkillData.optionTargetTribe, 
                                            actionSkillData.optionTargetType, 
                                            skillPower, 
                                            actionSkillData.AnimationLevel, 
                                            false );

                skillData.subtractSkillUseLimit( skill_id );
                battleSkillDataList[_index].m_fTime = 1.0f;
                battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT;
            } else if ( actionSkillData.Type == 232 ) {
				// 攻撃＋天候変化率ランダム
				actionSkillMagic(   unit, 
                                    enemy, 
                                    actionSkillData.Target_type, 
                                    skillData.getActionSkillPoint( skill_id, true ), 
                                    0, 
                                    actionSkillData.SkillGroupID );
                // The use is consumed before the weather roll, so the attack and the subtraction
                // happen even when the roll fails.
                skillData.subtractSkillUseLimit( skill_id );

                // ランダム抽選と上昇割合決定
                int randomVal = random( 0, 100 );
                // random(0, 100) compared with <= rate decides whether the weather changes. On
                // failure the entry ends instead of entering WEATHER_CHANGE.
                if ( randomVal <= actionSkillData.rate ) {      // 上昇割合％
                    m_stageWeather = (masterDataManager.WEATHER)actionSkillData.ResultDetail;
                    updateWeatherParam();
                    m_seqFieldEffect = _SEQ_FIELD_EFFECT.INIT;
                    battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_WEATHER_CHANGE;
                } else {
                    battleSkillDataList[_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
                }
			} else {
			// なんでもない
			battleSkillDataList [_index].m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
			}
	}
	}

}
