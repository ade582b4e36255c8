using UnityEngine;

/// <summary>
/// The player's level and experience, from the user experience table (UserExperienceTable: the
/// total experience each level is reached at).
/// </summary>
public static class CalcUser
{
	/// <summary>
	/// The total experience the level is reached at (0 for level 1 and below).
	/// </summary>
	public static int CalcExp(int level)
	{
		int exp = 0;
		foreach (UserExperienceTable.UserExperienceData row in Rows())
		{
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
	/// The level a player of that total experience has.
	/// </summary>
	public static int CalcLevel(int exp)
	{
		int level = 1;
		foreach (UserExperienceTable.UserExperienceData row in Rows())
		{
			if (row.ExperienceNum <= exp && row.Level > level)
			{
				level = row.Level;
			}
		}
		return level;
	}

	/// <summary>
	/// True at the highest level of the table.
	/// </summary>
	public static bool IsLevelMax(int level)
	{
		return level >= MaxLevel();
	}

	private static int MaxLevel()
	{
		int max = 1;
		foreach (UserExperienceTable.UserExperienceData row in Rows())
		{
			max = Mathf.Max(max, row.Level);
		}
		return max;
	}

	private static UserExperienceTable.UserExperienceData[] Rows()
	{
		UserExperienceTable table = DataAssetManager.Instance.GetTable("UserExperienceTable") as UserExperienceTable;
		return table != null ? table.GetAllData : new UserExperienceTable.UserExperienceData[0];
	}
}
