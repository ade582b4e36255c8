/*
 * Parses a dungeon info reply into per-stage drop tables and status arrays, after first passing
 * the whole reply to QuestManager. CreateUserDungeonDataDictionary then joins each stage id with
 * its world stage master data. It also turns every drop row into a DropItem. The status arrays are
 * handed out as stored.
 */
using System;
using System.Collections.Generic;

public class response_WORLD_GET_DUNGEON_INFO : responseBase
{
	public response_WORLD_GET_DUNGEON_INFO(JSONObject json)
	{
		//オブジェクトを生成する際にクエストマネージャーを更新する
		QuestManager.Instance.response_WORLD_GET_DUNGEON_INFO(json);
		
		//各ステージの構成アイテム
        var stageList = json.GetJSONObject("stageList");
        // A missing or empty stageList leaves both dictionaries empty, so the Create methods
        // return empty results.
        if (stageList != null && stageList.Count > 0)
        {
            foreach (string key in stageList.keys)
            {
                // Stage keys must be integer strings, or int.Parse throws. Assigning by index
                // means a later key that parses to the same id overwrites the earlier one.
                int stageId = int.Parse(key);
                var dungeon = stageList.GetJSONObject(key);
                if (dungeon == null)
                {
                    continue;
                }
                m_stageList[stageId] = dungeon.GetIntArray2D("dropInfo");
                m_stageCurrentStatus[stageId] = dungeon.GetIntArray("currentStatus");
            }
         }
	}

	public Dictionary<int, UserStageData> CreateUserDungeonDataDictionary()
	{
		Dictionary<int, UserStageData> userDungeonDictionary = new Dictionary<int, UserStageData>();
		foreach (int stageId in m_stageList.Keys)
		{
			WorldStageMasterData stageMasterData = masterDataManager.Instance.getWorldStageMasterData(stageId);
			DebugEx.Assert(stageMasterData != null, "world_stage_mのassetにstage_id:" + stageId + "のデータが無い");
			if (stageMasterData == null)
			{
				continue;
			}

			UserStageData userStageData = new UserStageData(stageMasterData);
			Dictionary<int, int> stoneDic = new Dictionary<int, int>();
			Dictionary<int, int> monsterDic = new Dictionary<int, int>();
			List<DropItem> dropItemList = new List<DropItem>();
			// Each drop row needs at least six ints: 0 prize category, 1 prize id, 2 category, 3
			// icon id, 4 count, and 5 the value used for material state or monster rarity. An
			// optional seventh int holds reward progress.
			for (int i = 0; i < m_stageList[stageId].Length; i++)
			{
				DropItem dropItem = new DropItem();
				int[] itemArray = m_stageList[stageId][i];

				dropItem.IconID = itemArray[3];

				// ドロップレア
				switch (itemArray[2])
				{
				case 12:
					stoneDic[itemArray[3]] = itemArray[5];
					dropItem.Type = DropItem.DROPTYPE.MATERIAL;

					dropItem.SetMaterialState(itemArray[5], itemArray[3]);
					// The continue moves on to the next row, so a used material stays in stoneDic
					// but gets no DropItem. For example, a row with category 12 in state USED only
					// adds its icon id and value to the material map.
					if (dropItem.State == DropItem.ITEM_STATE.USED)
					{
						continue;
					}
					break;
				case 1:
					monsterDic[itemArray[3]] = itemArray[5];
					dropItem.Type = DropItem.DROPTYPE.MONSTER;
					dropItem.SetMonsterRarity(itemArray[5]);
					break;
				case 2:
					dropItem.Type = DropItem.DROPTYPE.CRYSTAL;
					break;
				case 13:
					dropItem.Type = DropItem.DROPTYPE.MATERIAL_CHUNK;
					break;
                case 14:
                    dropItem.Type = DropItem.DROPTYPE.SOUL_SEED;
                    break;
				case 7:
					dropItem.Type = DropItem.DROPTYPE.CHUNK;
					break;
				case 11:
					dropItem.Type = DropItem.DROPTYPE.ITEM;
					break;
				case 24:
					dropItem.Type = DropItem.DROPTYPE.ARTIFACT;
					break;
				default:
					// Categories without their own case here are mapped by
					// ConvertAssetCategoryToDropType, with 0 as the second argument.
					dropItem.Type = DropItem.ConvertAssetCategoryToDropType(itemArray[2], 0);
					break;
				}

				dropItem.IconID = itemArray[3];

				dropItem.prizeCategory = itemArray[0];
				dropItem.prizeId = itemArray[1];
				dropItem.Num = itemArray[4];
				dropItem.StageId = stageId;

                if( 6 < itemArray.Length )
                {
                    dropItem.DropRewardProgress = itemArray[ 6 ];
                }
				dropItemList.Add(dropItem);
			}

			userStageData.material = stoneDic;
			userStageData.monster = monsterDic;
			userStageData.m_dropItemList = dropItemList;

			// If two stage ids lead to master data with the same StageId, the first one is kept.
			if (!userDungeonDictionary.ContainsKey(userStageData.StageId))
			{
				userDungeonDictionary.Add(userStageData.StageId, userStageData);
			}

		}
		return userDungeonDictionary;
	}

	/// <summary>
	/// Returns the internal dictionary itself, so changes the caller makes show up in this object.
	/// </summary>
	public Dictionary<int, int[]> CreateUserDungeonStatusDataDictionary()
	{
		return m_stageCurrentStatus;
	}

	private Dictionary<int, int[][]> m_stageList = new Dictionary<int, int[][]>();
	private Dictionary<int, int[]> m_stageCurrentStatus = new Dictionary<int, int[]>();

}
