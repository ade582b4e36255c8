/*
 * Keeps, for each category ID, a list of stages parsed from JSON, each holding a stage ID, a
 * difficulty and a lock state. AddStages replaces a category's whole list on every call. The query
 * methods search that list for the lowest difficulty, a given difficulty, any stage in the
 * UNLOCK_NOW state, or whether every stage is locked. For a category that was never added, the
 * lookups return null or false.
 */
using System;
using System.Collections.Generic;

public class WorldTowerMultipleStages
{
	public enum LockStat
	{
		UNLOCKED = 0,
		LOCKED,
		UNLOCK_NOW,
	}

	public class MulStage
	{
		public MulStage(JSONObject json)
		{
			this.WorldStageId = json.GetInt("stageId");
			int value = json.GetInt("difficulty");
			// An undefined difficulty value is logged and the property keeps the enum's zero
			// value.
			if (Enum.IsDefined(typeof(WorldEventDifficultyInfo.DIFFICULTY), value) == true)
			{
				this.Difficulty = (WorldEventDifficultyInfo.DIFFICULTY)value;
			}
			else
			{
				UnityEngine.Debug.LogError("NOT DEFINED difficulty");
			}

			value = json.GetInt("lockStat");
			// An undefined lock value is logged and LockState stays at its zero value, UNLOCKED.
			if (Enum.IsDefined(typeof(LockStat), value) == true)
			{
				this.LockState = (LockStat)value;
			}
			else
			{
				UnityEngine.Debug.LogError("NOT DEFINED lockStat");
			}
		}

		public int WorldStageId { get; private set; }
		public WorldEventDifficultyInfo.DIFFICULTY Difficulty { get; private set; }
		public LockStat LockState { get; private set; }
	}

	private Dictionary<int, List<MulStage>> m_stagesList = new Dictionary<int, List<MulStage>>();

	public WorldTowerMultipleStages()
	{
	}

	public void AddStages(int categoryId, JSONObject jsonStages)
	{
		// A null or empty JSON value returns early, so any list already stored for the category is
		// kept.
		if (jsonStages == null || jsonStages.IsNull == true || jsonStages.list == null)
		{
			return;
		}

		List<MulStage> stages = new List<MulStage>();
		foreach (JSONObject jsonStage in jsonStages.list)
		{
			// Null entries are skipped, so the stored list can be shorter than the JSON array.
			if (jsonStage == null)
			{
				continue;
			}
			MulStage stage = new MulStage(jsonStage);
			stages.Add(stage);
		}

		// Replaces rather than merges; a present but empty array stores an empty list for the
		// category.
		if (m_stagesList.ContainsKey(categoryId) == true)
		{
			m_stagesList[categoryId] = stages; //更新
		}
		else
		{
			m_stagesList.Add(categoryId, stages);
		}
	}

	public MulStage GetMinDifficultyStage(int categoryId)
	{
		if (m_stagesList.ContainsKey(categoryId) == false)
		{
			return null;
		}
		// Starts above any expected difficulty value. The strict less-than comparison keeps the
		// first of equal values, so difficulties [2, 0, 0] give index 1.
		int difficulty = 0x00FFFFFF;
		int minIdx = -1;
		int iii = 0;
		foreach(MulStage stage in m_stagesList[categoryId])
		{
			if ((int)stage.Difficulty < difficulty)
			{
				difficulty = (int)stage.Difficulty;
				minIdx = iii;
			}
			++iii;
		}
		// Only an empty stored list leaves minIdx at -1; that case is logged and returns null.
		if (minIdx < 0)
		{
			UnityEngine.Debug.LogError("GetMinDifficultyStage minIdx < 0");
			return null;
		}
		return m_stagesList[categoryId][minIdx];
	}

	public MulStage GetStage(int categoryId, WorldEventDifficultyInfo.DIFFICULTY difficulty)
	{
		if (m_stagesList.ContainsKey(categoryId) == false)
		{
			return null;
		}
		// Returns the first stage in list order whose difficulty matches.
		foreach (MulStage stage in m_stagesList[categoryId])
		{
			if (stage.Difficulty == difficulty)
			{
				return stage;
			}
		}

		return null;
	}

	/// <summary>
	/// ロック解除済みの時に true
	/// </summary>
	/// <param name="categoryId"></param>
	/// <returns></returns>
	public bool IsUnlockNow(int categoryId)
	{
		if (m_stagesList.ContainsKey(categoryId) == false)
		{
			return false;
		}
		// True as soon as any one stage is UNLOCK_NOW.
		foreach (MulStage stage in m_stagesList[categoryId])
		{
			if (stage.LockState == LockStat.UNLOCK_NOW)
			{
				return true;
			}
		}

		return false;
	}

	public bool IsAllLocked(int categoryId)
	{
		if (m_stagesList.ContainsKey(categoryId) == false)
		{
			return false;
		}
		// An empty stored list passes the loop and returns true, while an unknown category returns
		// false.
		foreach (MulStage stage in m_stagesList[categoryId])
		{
			if (stage.LockState != LockStat.LOCKED)
			{
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// Calls to this method are compiled out unless the DEBUG_TOWER_MULTIPLE_STAGES symbol is
	/// defined.
	/// </summary>
	[System.Diagnostics.Conditional("DEBUG_TOWER_MULTIPLE_STAGES")]
	private void _DebugLog(object message)
	{
		UnityEngine.Debug.Log("<color=yellow>WorldTowerMultipleStages[" + message + "]</color>");
	}
}
