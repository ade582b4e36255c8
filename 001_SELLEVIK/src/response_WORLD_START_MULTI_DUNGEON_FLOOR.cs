/*
 * Parses one dungeon floor and its enemy list from JSON and converts them into a DungeonFloor.
 * Each enemy contributes one bundle item from its assetbundle object. CreateDungeonFloor also
 * looks up the floor's message ids in masterDataManager and splits them into start and end message
 * lists by message type.
 */
using System.Collections.Generic;

public class response_WORLD_START_MULTI_DUNGEON_FLOOR : responseBase
{
	public int floorId;
	
	public int floorNum;
	public int floorType;
	public int exp;


	public string puzzle_board_form;
	public response_WORLD_START_DUNGEON_FLOOR_MONSTER[] enemy;
	
	public List<response_GET_ASSET_BUNDLE_INFO_ITEM> assetBundle = new List<response_GET_ASSET_BUNDLE_INFO_ITEM>();
	
	public response_WORLD_START_MULTI_DUNGEON_FLOOR (JSONObject json)
	{
		floorId = json.GetInt("floorId");

		floorNum = json.GetInt ("floorNum");
		floorType = json.GetInt ("floorType");
		exp = json.GetInt ("exp");
		puzzle_board_form = json.GetString ("puzzleBoardForm");
		JSONObject jsonMidx = json.GetJSONObject ("enemy");
		// When the enemy check fails, enemy becomes an empty array, so the floor adds no enemy
		// bundles and CreateDungeonFloor yields no monsters.
		if (jsonMidx.IsProperArray("monsterId"))
		{
			enemy = new response_WORLD_START_DUNGEON_FLOOR_MONSTER[jsonMidx.Count];
			for (int i = 0; i < jsonMidx.Count; i++)
			{
				enemy[i] = new response_WORLD_START_DUNGEON_FLOOR_MONSTER(jsonMidx[i]);
				
				JSONObject assetBundleObj = jsonMidx[i].GetJSONObject("assetbundle");
				// A bundle item is added for every enemy, whether or not its assetbundle object
				// exists, so the list length matches the enemy count.
				assetBundle.Add (new response_GET_ASSET_BUNDLE_INFO_ITEM (assetBundleObj, false, 0));
			}
		}
		else
		{
			enemy = new response_WORLD_START_DUNGEON_FLOOR_MONSTER[0];
		}
	}

	public DungeonFloor CreateDungeonFloor()
	{
		DungeonFloor returnData = new DungeonFloor ();
		returnData.FloorId = floorId;
		returnData.FloorNo = floorNum;
		returnData.FloorType = (DungeonFloor.TYPE)floorType;
		returnData.Exp = exp;

		returnData.Puzzle_board_form = puzzle_board_form;

		// FloorMessageを取得.
		int[] t_floorMessageIds = masterDataManager.Instance.getWorldDungeonFloorMessageIdsByWorldDungeonFloorId(floorId);
		
		// The first pass counts type 1 (start) and type 2 (end) messages so both arrays can be
		// sized exactly, and the second pass fills them in id order. Ids whose master data is null
		// or has another type are left out; for example, ids [10,11,12] with types 1, 3 and 2 give
		// start [10] and end [12].
		int t_startDialogCount = 0;
		int t_endDialogCount = 0;
		for(int i = 0 ; i < t_floorMessageIds.Length ; i++){
			WorldDungeonFloorMessageMasterData t_floorMessageData = masterDataManager.Instance.getWorldDungeonFloorMessageMasterData(t_floorMessageIds[i]);
			if(t_floorMessageData != null){
				if(t_floorMessageData.Type == 1){
					t_startDialogCount++;
				}else if(t_floorMessageData.Type == 2){
					t_endDialogCount++;
				}
			}
		}
		int t_startIdx = 0;
		int t_endIdx = 0;
		int[] t_startDialogIds = new int[t_startDialogCount];
		int[] t_endDialogIds = new int[t_endDialogCount];
		
		for(int i = 0 ; i < t_floorMessageIds.Length ; i++)
		{
			WorldDungeonFloorMessageMasterData t_floorMessageData = masterDataManager.Instance.getWorldDungeonFloorMessageMasterData(t_floorMessageIds[i]);
			if(t_floorMessageData != null){
				if(t_floorMessageData.Type == 1){
					t_startDialogIds[t_startIdx++] = t_floorMessageIds[i];
				}else if(t_floorMessageData.Type == 2){
					t_endDialogIds[t_endIdx++] = t_floorMessageIds[i];
				}
			}
		}
		
		returnData.StartMessageIds = t_startDialogIds;
		returnData.EndMessageIds = t_endDialogIds;

		DungeonFloorMonster[] tempMonsters = new DungeonFloorMonster[enemy.Length];
		for (int i = 0; i < enemy.Length; i++)
		{
			tempMonsters[i] = enemy[i].CreateDungeonFloorMonster();
			// Each converted monster is stamped with this floor's number.
			tempMonsters[i].FloorNo = floorNum;
		}

		returnData.Monsters = tempMonsters;
		
		return returnData;
	}
}
