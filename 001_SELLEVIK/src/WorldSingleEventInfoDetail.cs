using System.Collections.Generic;

/// <summary>
/// The detail of a single (mirage) event's stage: {"worldStageId", "dropList":[[prize category,
/// prize id, asset category, icon id, count]]}, the drops the stage shows.
/// </summary>
public class WorldSingleEventInfoDetail
{
	private const int IDX_PRIZE_CATEGORY = 0;
	private const int IDX_PRIZE_ID = 1;
	private const int IDX_ASSET_CATEGORY = 2;
	private const int IDX_ICON_ID = 3;
	private const int IDX_NUM = 4;

	public int WorldStageId { get; private set; }
	public List<DropItem> SingleEventDropItemList { get; private set; }

	public WorldSingleEventInfoDetail(JSONObject json)
	{
		WorldStageId = json.GetInt("worldStageId", 0);
		SingleEventDropItemList = new List<DropItem>();
		JSONObject drops = json.GetJSONObject("dropList");
		if (drops == null)
		{
			return;
		}
		for (int i = 0; i < drops.Count; i++)
		{
			int[] row = drops.GetIntArray(i);
			if (row.Length <= IDX_NUM)
			{
				continue;
			}
			DropItem item = new DropItem();
			item.Type = DropItem.ConvertAssetCategoryToDropType(row[IDX_ASSET_CATEGORY], 0);
			item.IconID = row[IDX_ICON_ID];
			item.prizeCategory = row[IDX_PRIZE_CATEGORY];
			item.prizeId = row[IDX_PRIZE_ID];
			item.Num = row[IDX_NUM];
			item.StageId = WorldStageId;
			SingleEventDropItemList.Add(item);
		}
	}
}
