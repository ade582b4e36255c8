/*
 * Reports whether a player unit's selected action skill slot holds a skill whose animation id is
 * in a fixed set, answering false when the slot or skill is missing.
 */
using UnityEngine;

public partial class battleMain : MonoBehaviour
{
	private bool checkSkillEffectParty(int _unit, int _index)
	{
		bool check = false;
		// A negative index means no slot, so it returns before any list lookup uses it.
		if(_index < 0)
		{
			return check;
		}
		if(BattlePlayer.unitData[_unit].skillData.actionSkillList[_index].actionSkillId <= 0)
		{//スキル選択なしは抜ける
			return check;
		}
		// Null skill data returns false before AnimationId is read.
		if(BattlePlayer.unitData[_unit].skillData.actionSkillList[_index].actionSkillData==null)
		{
			return check;
		}

        // Only these seven ids give true; any other id, such as 160, leaves check false.
        if(BattlePlayer.unitData[_unit].skillData.actionSkillList[_index].actionSkillData.AnimationId == 159 ||
           BattlePlayer.unitData[_unit].skillData.actionSkillList[_index].actionSkillData.AnimationId == 170 ||
           BattlePlayer.unitData[_unit].skillData.actionSkillList[_index].actionSkillData.AnimationId == 236 ||
           BattlePlayer.unitData[_unit].skillData.actionSkillList[_index].actionSkillData.AnimationId == 237 ||
           BattlePlayer.unitData[_unit].skillData.actionSkillList[_index].actionSkillData.AnimationId == 277 ||
           BattlePlayer.unitData[_unit].skillData.actionSkillList[_index].actionSkillData.AnimationId == 321 ||
           BattlePlayer.unitData[_unit].skillData.actionSkillList[_index].actionSkillData.AnimationId == 322)
		{
			check = true;
		}

		return check;
	}
}
