/*
 * Tracks one world's state for the user. The constructor copies ID, name, description, priority
 * and type from a WorldMasterData and derives the daily, event and endless flags from the type. It
 * starts the world unlocked, not new and not cleared, with an empty area list. The lookups,
 * IsBlocked and the bulk dungeon-block calls all work over that list.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

#region UserWorldData

// ユーザーが保持する「ワールドデータ」そのものを表すクラスです
// マスターデータを元にワールドステータスを確認・保存するのに用いられます
// マスターデータの内容に加え、ユーザー固有のデータも保持します
public class UserWorldData
{
	public UserWorldData(WorldMasterData master)
	{
			if(master != null){
					worldId = master.WorldID;
					worldName = master.Name;
					worldDescription = master.Description;
					priority = master.Priority;
					type = master.Type;
					// Type 2, 3 and 4 each set exactly one flag, so Type 3 gives only
					// IsEventDungeon. The flags are fixed here, so setting Type later does not
					// change them.
					is_daily_dungeon = master.Type == 2;
					is_event_dungeon = master.Type == 3;
					is_endless_dungeon = master.Type == 4;
			}else{
					// With no master, the event and endless flags are left unassigned but keep
					// bool's default false.
					worldId = 0;
					worldName = string.Empty;
					worldDescription = string.Empty;
					priority = 0;
					type = 0;
					is_daily_dungeon = false;
			}
			is_locked = false;
			is_new = false;
			is_clear = false;
			areaDataList = new List<UserAreaData>();
	}

	// ワールドID
	private int worldId;
	public int WorldId { 
			get { return worldId; } 
			set { worldId = value; } 
	}
	
	// ワールド名
	private string worldName;
	public string WorldName { 
			get { return worldName; } 
			set { worldName = value; } 
	}
	
	// ワールド説明テキスト
	private string worldDescription;
	public string WorldDescription { 
			get { return worldDescription; } 
			set { worldDescription = value; } 
	}

	private int priority;
	public int Priority { 
			get { return priority; } 
			set { priority = value; } 
	}
	
	// ワールドタイプ
	private int type;
	public int Type { 
			get { return type; } 
			set { type = value; } 
	}
	
	// デイリーダンジョンワールドであるならTrue
	// (マスターデータから生成したインスタンスのみ保持)
	private bool is_daily_dungeon;
	public bool IsDailyDungeon { 
			get { return is_daily_dungeon; } 
			set { is_daily_dungeon = value; } 
	}

	// イベントダンジョンワールドであるならTrue
	// (マスターデータから生成したインスタンスのみ保持)
	private bool is_event_dungeon;
	public bool IsEventDungeon {
		get { return is_event_dungeon; }
		set { is_event_dungeon = value; }
	}

	// エンドレスダンジョンワールドであるならTrue
	// (マスターデータから生成したインスタンスのみ保持)
	private bool is_endless_dungeon;
	public bool IsEndlessDungeon {
		get { return is_endless_dungeon; }
		set { is_endless_dungeon = value; }
	}

	// ロックされているならTrue(もっと前のワールドデータをクリアしていない)
	private bool is_locked;
	public bool IsLocked { 
			get { return is_locked; } 
			set { is_locked = value; } 
	}

	/// <summary>
	/// True unless some area is both unlocked and unblocked, and an empty list gives true. Example:
	/// a locked area plus an unlocked but blocked area give true; adding an unlocked, unblocked
	/// area gives false.
	/// </summary>
	public bool IsBlocked
	{
		get{
			foreach(UserAreaData a in areaDataList){
				if(a.IsLocked == false && a.IsBlocked == false){
					return false;
				}
			}
			return true;
		}

	}
	
	// UserAreaDataのリスト
	private List<UserAreaData> areaDataList;
	public List<UserAreaData> AreaDataList { 
			get { return areaDataList; } 
			set { areaDataList = value; } 
	}
	
	// このワールドに新着情報があるならTrue
	private bool is_new;
	public bool IsNew { 
			get { return is_new; } 
			set { is_new = value; } 
	}

	// クリア済みならTrue
	private bool is_clear;
	public bool IsClear { 
			get { return is_clear; } 
			set { is_clear = value; } 
	}

	/// <summary>
	/// Copies field by field but assigns the same list reference, so both instances then see
	/// changes to the area list. A null argument throws.
	/// </summary>
	public void Copy(UserWorldData data)
	{
		this.worldId = data.worldId;
		this.worldName = data.worldName;
		this.worldDescription = data.worldDescription;
		this.priority = data.priority;
		this.type = data.type;
		this.is_daily_dungeon = data.is_daily_dungeon;
		this.is_event_dungeon = data.is_event_dungeon;
		this.is_endless_dungeon = data.is_endless_dungeon;
		this.is_locked = data.is_locked;
		this.is_new = data.is_new;
		this.is_clear = data.is_clear;
		this.areaDataList = data.areaDataList;
	}
	
	// データログ
	public void DumpLog()
	{
	}

	// IDでエリアデータを取得
	public UserAreaData getAreaData(int _id)
	{
		// Linear search returning the first area with a matching ID, or null when none matches.
		foreach(UserAreaData areaData in areaDataList){
			if(areaData.AreaId == _id){
				return areaData;
			}
		}
		return null;
	}

	// 位置決めでエリアデータを取得
	public UserAreaData getAreaDataAt(int _at)
	{
		// An out-of-range index returns null instead of throwing: with 3 areas, _at 3 or -1 gives
		// null.
		if(_at >= 0 && _at < areaDataList.Count){
			return areaDataList[_at];
		}else{
			return null;
		}
	}

    public void SetDungeonBlockedAll()
    {
        // Passes the call to every area in list order.
        foreach (UserAreaData area in areaDataList)
        {
            area.SetDungeonBlockedAll();
        }
    }
    public void SetDungeonBlockedOffForIds()
    {
        foreach (UserAreaData area in areaDataList)
        {
            area.SetDungeonBlockedOffForIds();
        }
    }
}
#endregion
