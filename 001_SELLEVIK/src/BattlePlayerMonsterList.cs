using UnityEngine;

/*
 * プレイヤーモンスターリスト
 * One monster of a battle deck, copied from the dungeon deck monster.
 */
public class BattlePlayerMonsterList
{
	public int OwnerUserId { get; set; }
	public int UserMonsterId { get; set; }
	public int MonsterId { get; set; }
	public int Soul { get; set; }
	public int Level { get; set; }
	public int Brother { get; set; }
	public int Hp { get; set; }
	public int Attack { get; set; }
	public int[] AbilitySkillId { get; set; }
	public int[] BattleSkillIdList { get; set; }
	public int ArousalSkillId { get; set; }
	public int ArousalSkillLot { get; set; }
	public int ParameterUp { get; set; }
	public BattleWeaponData WeaponData { get; set; }

	// FixData sets these from the monster master.
	public int Attribute { get; private set; }
	public int SubAttribute { get; private set; }
	public int Tribe { get; private set; }
	public int Gender { get; private set; }
	public int Rarity { get; private set; }

	/// <summary>
	/// Call after MonsterId is set: takes attribute, sub attribute, tribe, gender and rarity from
	/// the monster master (all 0 for an id the master does not hold), and makes null skill lists
	/// empty.
	/// </summary>
	public void FixData()
	{
		monsterMasterData baseData = masterDataManager.Instance.getMonsterMasterData(MonsterId);
		if (baseData != null)
		{
			Attribute = baseData.Attribute;
			SubAttribute = baseData.AttributeSub;
			Tribe = baseData.Tribe;
			Gender = baseData.Gender;
			Rarity = baseData.Rare;
		}
		else
		{
			Attribute = 0;
			SubAttribute = 0;
			Tribe = 0;
			Gender = 0;
			Rarity = 0;
		}
		if (AbilitySkillId == null)
		{
			AbilitySkillId = new int[0];
		}
		if (BattleSkillIdList == null)
		{
			BattleSkillIdList = new int[0];
		}
	}
}
