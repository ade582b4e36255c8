/*
 * Parses several world event responses: invite-event asset paths, treasure-event details and the
 * guerrilla dungeon list. Each parser checks for a marker field or a non-empty list before
 * reading, and leaves defaults when it is absent. The guerrilla parser keeps one slot per JSON
 * entry, leaving the slot null for an entry without a positive worldGuerrillaId, and
 * CreateGuerrillaDungeonInfo carries those null slots into its result. The treasure parser keeps
 * the raw JSON it was given and builds TreasureEventInfo from it.
 */
using System.Collections.Generic;
using UnityEngine;

public class response_WORLD_INVITE_EVENT_DATA
{
    public string assetbundlePath;
    public string accessPath;

    public response_WORLD_INVITE_EVENT_DATA(JSONObject json)
    {
        // Both paths are read only when assetbundlePath is present; otherwise both stay null.
        // accessPath is read whenever assetbundlePath exists, without a check of its own.
        if ((json != null) && json.HasField("assetbundlePath"))
        {
            this.assetbundlePath = json.GetString("assetbundlePath");
            this.accessPath = json.GetString("accessPath");
        }
    }
}

public class response_WORLD_GET_TREASURE_EVENTN_DATA
{
    private int eventId;
    private string eventTitle;
    private string description;
    private string eventStartTime;
    private string eventEndTime;
    private int feverRemainingSecond;
    private int informationId;
    private int areaId;
    private int monsterId;
    private int slotIndex;
    private string dropItemName;
    private string assetbundlePath;
    private string accessPath;
    private Dictionary<int, int[]> eventDungeonIds;
    private JSONObject json;

    public response_WORLD_GET_TREASURE_EVENTN_DATA(JSONObject json)
    {
        // The raw json is kept even when it is null or lacks informationId, because
        // CreateTreasureEventData builds from it rather than from the parsed fields.
        this.json = json;
        //お宝イベントがない場合は設定されない
        if ((json != null) && json.HasField("informationId"))
        {
            this.eventId = json.GetInt("eventId");
            this.eventTitle = json.GetString("eventTitle");
            this.description = json.GetString("description");
            this.eventStartTime = json.GetString("eventStartTime");
            this.eventEndTime = json.GetString("eventEndTime");
            this.feverRemainingSecond = json.GetInt("feverRemainingSecond");
            this.informationId = json.GetInt("informationId");
            this.areaId = json.GetInt("areaId");
            this.monsterId = json.GetInt("monsterId");
            this.dropItemName = json.GetString("itemName");
            JSONObject assetbundle = json.GetJSONObject("assetbundle");
            // slotIndex is read only together with the asset bundle; without one it stays 0.
            if (assetbundle != null && !assetbundle.IsNull)
            {
                this.assetbundlePath = assetbundle.GetString("assetbundlePath");
                this.accessPath = assetbundle.GetString("accessPath");
                this.slotIndex = json.GetInt("slotIndex");
            }
                
            JSONObject eventDungeonIdJson = json.GetJSONObject("eventDungeonIds");
            // Without eventDungeonIds the dictionary stays null rather than empty.
            if (eventDungeonIdJson != null && !eventDungeonIdJson.IsNull)
            {
                this.eventDungeonIds = new Dictionary<int, int[]>();
                foreach(var key in eventDungeonIdJson.keys)
                {
                    // Keys must parse as ints: int.Parse throws FormatException otherwise. Two
                    // keys that parse to the same index, such as "1" and "01", make Dictionary.Add
                    // throw ArgumentException.
                    int containerIndex = int.Parse(key); 
                    int[] eventDungeonId = eventDungeonIdJson.GetIntArray(key);
                    this.eventDungeonIds.Add(containerIndex, eventDungeonId);
                }
            }
        }

    }
    
    public TreasureEventInfo CreateTreasureEventData()
    {
        return new TreasureEventInfo(this.json);
    }
}

public class response_WORLD_GET_GUERRILLA_DUNGEON_INFO : responseBase
{
	public response_WORLD_GET_GUERRILLA_DUNGEON_INFO_ITEM[] dungeons;

	public response_WORLD_GET_GUERRILLA_DUNGEON_INFO(JSONObject json)
	{
		JSONObject jsonDungeons = json.GetJSONObject("guerrillaInfo");
		// A missing or empty guerrillaInfo produces a zero-length array, so
		// CreateGuerrillaDungeonInfo returns an empty array.
		if ((jsonDungeons != null) && (jsonDungeons.Count > 0))
		{
			this.dungeons = new response_WORLD_GET_GUERRILLA_DUNGEON_INFO_ITEM[jsonDungeons.Count];
			for (int i=0;i<jsonDungeons.Count;i++)
			{
				// An entry whose worldGuerrillaId is 0 or less keeps a null slot instead of being
				// removed; ids 5, 0, 7 give [item, null, item].
				if (jsonDungeons[i].GetInt("worldGuerrillaId") > 0)
				{
					this.dungeons[i] = new response_WORLD_GET_GUERRILLA_DUNGEON_INFO_ITEM(jsonDungeons[i]);
				}
			}
		}
		else
		{
			this.dungeons = new response_WORLD_GET_GUERRILLA_DUNGEON_INFO_ITEM[0];
		}
	}

	public GuerrillaDungeonInfo[] CreateGuerrillaDungeonInfo()
	{
		GuerrillaDungeonInfo[] dungeons = new GuerrillaDungeonInfo[this.dungeons.Length];

		for (int i=0;i<this.dungeons.Length;i++)
		{
			// Null slots stay null in the result, which keeps the same length and indexes as the
			// JSON list.
			if (this.dungeons[i] != null)
			{
				dungeons[i] = this.dungeons[i].CreateGuerrillaDungeonInfoItem();
			}
		}

		return dungeons;
	}
}

public class response_WORLD_GET_GUERRILLA_DUNGEON_INFO_ITEM : responseBase
{
	public int guerrillaDungeonId;
	public int dungeonId;
	public int prerequisiteWorldDungeonId;
	public int worldId;
	public int areaId;
	public int stageId;
	public int openRemainingTime;
	public int closeRemainingTime;
	public float getTime;
	public int limitCount;
	public int clearCount;
	public int hasArrive;
		
	public response_WORLD_GET_GUERRILLA_DUNGEON_INFO_ITEM(JSONObject jsonDungeon)
	{
		this.guerrillaDungeonId = jsonDungeon.GetInt("worldGuerrillaId");
		this.dungeonId = jsonDungeon.GetInt("worldDungeonId");
		this.prerequisiteWorldDungeonId = jsonDungeon.GetInt("prerequisiteWorldDungeonId");
		this.worldId = jsonDungeon.GetInt("worldId");
		this.areaId = jsonDungeon.GetInt("worldAreaId");
		this.stageId = jsonDungeon.GetInt("worldStageId");
		this.openRemainingTime = jsonDungeon.GetInt("openRemainingTime");
		this.closeRemainingTime = jsonDungeon.GetInt("closeRemainingTime");
		// Time.time is Unity's seconds since startup, captured at parse time and passed on as
		// GetTime next to the remaining-time values.
		this.getTime = Time.time;
		this.limitCount = jsonDungeon.GetInt("playLimit");
		this.clearCount = jsonDungeon.GetInt("clearCnt");
		this.hasArrive = jsonDungeon.GetInt("hasArrive");
	}

	public GuerrillaDungeonInfo CreateGuerrillaDungeonInfoItem()
	{
		return new GuerrillaDungeonInfo{
			WorldGuerrillaDungeonId = this.guerrillaDungeonId,
			WorldDungeonId = this.dungeonId,
			PrerequisiteWorldDungeonId = this.prerequisiteWorldDungeonId,
			WorldId = this.worldId,
			WorldAreaId = this.areaId,
			WorldStageId = this.stageId,
			OpenRemainingTime = this.openRemainingTime,
			CloseRemainingTime = this.closeRemainingTime,
			GetTime = this.getTime,
			LimitCount = this.limitCount,
			ClearCount = this.clearCount,
			HasArrive = this.hasArrive
		};
	}
}
