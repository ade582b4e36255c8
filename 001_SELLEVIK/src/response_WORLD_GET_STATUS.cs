/*
 * Turns the world-status response into per-world unlock flags and a summon record. The constructor
 * counts the numeric keys of worldInfo and sizes the worlds array to that count. It then parses
 * each numeric entry into a response_WORLD_GET_STATUS_WORLD. CreateUserWorldDataList later turns
 * every parsed world into a UserWorldData built from master data and those flags.
 */
using System.Collections.Generic;

public class response_WORLD_GET_STATUS : responseBase
{
	public int worldWeekDungeon;
	public int worldEventId;
	public response_WORLD_GET_STATUS_SUMMON summon;
	public response_WORLD_GET_STATUS_WORLD[] worlds;

	public response_WORLD_GET_STATUS(JSONObject json)
	{
		this.worldWeekDungeon = json.GetInt("worldWeekDungeon");
		this.worldEventId = json.GetInt("worldEventId");
		JSONObject jsonWorlds = json.GetJSONObject("worldInfo");

		List<string> worldKeys = jsonWorlds.keys;
		int keyCount = 0;

		// The first pass only counts keys that parse as ints, so the array is exactly as long as
		// the second pass fills; keys "1", "2" and "x" give length 2.
		foreach (string key in worldKeys)
		{
			int worldId;
			if (int.TryParse(key, out worldId))
			{
				++keyCount;
			}
		}

		int keyNumber = 0;
		this.worlds = new response_WORLD_GET_STATUS_WORLD[keyCount];

		foreach (string key in worldKeys)
		{
			int worldId;
			if (int.TryParse(key, out worldId))
			{
				// keyNumber advances only on numeric keys, which keeps worlds dense and in key
				// order.
				this.worlds[keyNumber++] = new response_WORLD_GET_STATUS_WORLD(worldId, jsonWorlds.GetJSONObject(key));
			}
		}

		JSONObject jsonSummon = json.GetJSONObject("worldSummon");
		// A missing worldSummon yields an all-zero summon, so summon is never null after
		// construction.
		if(jsonSummon != null)
		{
			this.summon = new response_WORLD_GET_STATUS_SUMMON(jsonSummon);
		}else
		{
			this.summon = new response_WORLD_GET_STATUS_SUMMON();
		}
	}

	public List<UserWorldData> CreateUserWorldDataList()
	{
		List<UserWorldData> result = new List<UserWorldData>();
		for(int i=0;i<this.worlds.Length;i++)
		{
			UserWorldData data = this.worlds[i].CreateUserWorldData();
			result.Add(data);
		}

		return result;
	}
}

public class response_WORLD_GET_STATUS_WORLD : responseBase
{
	public int worldId;
	public int status;
	public bool workIsNew;
	public bool workIsOpen;
	public bool workIsClear;

	public response_WORLD_GET_STATUS_WORLD(int id, JSONObject json)
	{
		this.worldId = id;
		this.status = json.GetInt("status");
		// Status 2 marks a world new and open, 3 marks it open, and 4 marks it open and cleared;
		// any other value leaves all three false, which CreateUserWorldData reports as locked.
		this.workIsNew = (this.status == 2);
		this.workIsOpen = (this.status == 2) || (this.status == 3) || (this.status == 4);
		this.workIsClear = (this.status == 4);
	}

	public UserWorldData CreateUserWorldData()
	{
		WorldMasterData worldMasterData = masterDataManager.Instance.getWorldMasterData(this.worldId);
		return new UserWorldData(worldMasterData)
		{
			IsLocked = !this.workIsOpen,
			IsNew = this.workIsNew,
			IsClear = this.workIsClear
		};
	}
}

public class response_WORLD_GET_STATUS_SUMMON : responseBase
{
	public int summonMonsterId;
	public int openRemainingTime;
	public int closeRemainingTime;

	public response_WORLD_GET_STATUS_SUMMON()
	{
		this.summonMonsterId = 0;
		this.openRemainingTime = 0;
		this.closeRemainingTime = 0;
	}

	public response_WORLD_GET_STATUS_SUMMON(JSONObject json)
	{
		this.summonMonsterId = json.GetInt("summonMonsterId");
		this.openRemainingTime = json.GetInt("openRemainingTime");
		this.closeRemainingTime = json.GetInt("closeRemainingTime");
	}
}
