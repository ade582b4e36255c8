using UnityEngine;

/// <summary>
/// A monster's level, experience, HP and attack, from its master record (HP and attack grow
/// evenly from level 1 to its highest level, souls add to them) and the monster experience table
/// (MonsterExperienceTable: the total experience each level is reached at, by experience type).
/// </summary>
public static class CalcMonster
{
	public static int CalcHp(int monsterId, int level, int souls = 0)
	{
		return CalcHp(masterDataManager.Instance.getMonsterMasterData(monsterId), level, souls);
	}

	public static int CalcHp(monsterMasterData monster, int level, int souls = 0)
	{
		if (monster == null)
		{
			return 0;
		}
		return Grow(monster.Hp, monster.HpMax, monster, level) + (souls > 0 ? masterDataManager.Instance.getRiseHp(souls, monster.MonsterId) : 0);
	}

	public static int CalcAttack(int monsterId, int level, int souls = 0)
	{
		return CalcAttack(masterDataManager.Instance.getMonsterMasterData(monsterId), level, souls);
	}

	public static int CalcAttack(monsterMasterData monster, int level, int souls = 0)
	{
		if (monster == null)
		{
			return 0;
		}
		return Grow(monster.Attack, monster.AttackMax, monster, level) + (souls > 0 ? masterDataManager.Instance.getRiseAttack(souls, monster.MonsterId) : 0);
	}

	private static int Grow(int atLevel1, int atMaxLevel, monsterMasterData monster, int level)
	{
		level = LimitLevel(monster, level);
		if (monster.MaxLevel <= 1)
		{
			return atMaxLevel;
		}
		return atLevel1 + (int)((long)(atMaxLevel - atLevel1) * (level - 1) / (monster.MaxLevel - 1));
	}

	/// <summary>
	/// The total experience the monster reaches the level at.
	/// </summary>
	public static int CalcExp(int monsterId, int level)
	{
		return CalcExp(masterDataManager.Instance.getMonsterMasterData(monsterId), level);
	}

	public static int CalcExp(monsterMasterData monster, int level)
	{
		if (monster == null)
		{
			return 0;
		}
		int exp = 0;
		foreach (MonsterExperienceTable.MonsterExperienceData row in Rows())
		{
			if (row.ExperienceType != monster.ExpTableID)
			{
				continue;
			}
			if (row.Level == level)
			{
				return row.ExperienceNum;
			}
			if (row.Level < level && row.ExperienceNum > exp)
			{
				exp = row.ExperienceNum;
			}
		}
		return exp;
	}

	/// <summary>
	/// The level the monster has with that total experience (no higher than its highest).
	/// </summary>
	public static int CalcLevel(int monsterId, int exp)
	{
		monsterMasterData monster = masterDataManager.Instance.getMonsterMasterData(monsterId);
		if (monster == null)
		{
			return 1;
		}
		int level = 1;
		foreach (MonsterExperienceTable.MonsterExperienceData row in Rows())
		{
			if (row.ExperienceType == monster.ExpTableID && row.ExperienceNum <= exp && row.Level > level)
			{
				level = row.Level;
			}
		}
		return LimitLevel(monster, level);
	}

	/// <summary>
	/// True at the monster's highest level.
	/// </summary>
	public static bool IsLevelMax(int monsterId, int level)
	{
		monsterMasterData monster = masterDataManager.Instance.getMonsterMasterData(monsterId);
		return monster == null || level >= monster.MaxLevel;
	}

	/// <summary>
	/// The level within 1 and the monster's highest.
	/// </summary>
	public static int LimitLevel(monsterMasterData monster, int level)
	{
		return Mathf.Clamp(level, 1, Mathf.Max(1, monster.MaxLevel));
	}

	/// <summary>
	/// The experience no higher than the monster's highest level is reached at.
	/// </summary>
	public static int LimitExp(monsterMasterData monster, int exp)
	{
		return Mathf.Clamp(exp, 0, CalcExp(monster, monster.MaxLevel));
	}

	private static MonsterExperienceTable.MonsterExperienceData[] Rows()
	{
		MonsterExperienceTable table = DataAssetManager.Instance.GetTable("MonsterExperienceTable") as MonsterExperienceTable;
		return table != null ? table.GetAllData : new MonsterExperienceTable.MonsterExperienceData[0];
	}
}
