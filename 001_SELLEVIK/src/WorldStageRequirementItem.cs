using System.Collections.Generic;

/// <summary>
/// One thing a stage (or a gacha) asks for: mana, crystals or an item, how many are needed and how
/// many the user holds.
/// </summary>
public class WorldStageRequirementItem
{
	/// <summary>
	/// What is asked for (Category, an asset category).
	/// </summary>
	public static class WORLD_STAGE_CONDITION
	{
		public const int HAVE_CRYSTAL = 2;
		public const int HAVE_MANA = 4;
		public const int HAVE_ITEM = 11;
	}

	private int m_hasNum;

	/// <param name="type">1: consumed when the stage starts</param>
	/// <param name="category">WORLD_STAGE_CONDITION</param>
	/// <param name="itemId">the item, for HAVE_ITEM</param>
	/// <param name="reqNum">how many are needed</param>
	/// <param name="hasNum">how many the user holds, or 0 to read it from the user's data</param>
	public WorldStageRequirementItem(int type, int category, int itemId, int reqNum, int hasNum)
	{
		Type = type;
		Category = category;
		ItemId = itemId;
		ReqNum = reqNum;
		m_hasNum = hasNum;
	}

	public int Type { get; private set; }
	public int Category { get; private set; }
	public int ItemId { get; private set; }
	public int ReqNum { get; private set; }

	public int HasNum
	{
		get
		{
			if (m_hasNum > 0)
			{
				return m_hasNum;
			}
			switch (Category)
			{
			case WORLD_STAGE_CONDITION.HAVE_CRYSTAL:
				return masterDataManager.Instance.userDataInfo.StarPiece;
			case WORLD_STAGE_CONDITION.HAVE_MANA:
				return masterDataManager.Instance.userDataInfo.Gamemoney;
			default:
				return masterDataManager.Instance.userDataInfo.GetItemCount(ItemId);
			}
		}
	}

	public string Name
	{
		get
		{
			switch (Category)
			{
			case WORLD_STAGE_CONDITION.HAVE_CRYSTAL:
				return UIManager.LocalizeKey("CRYSTAL");
			case WORLD_STAGE_CONDITION.HAVE_MANA:
				return UIManager.LocalizeKey("MANA");
			default:
				ItemTable.ItemData item = MasterDataAssets.GetItemData(ItemId);
				return item != null ? item.Name : string.Empty;
			}
		}
	}

	public bool CanGoQuest { get { return HasNum >= ReqNum; } }
	public string ReqNumString { get { return ReqNum.ToString("n0"); } }
	public string HasNumString { get { return HasNum.ToString("n0"); } }

	/// <summary>
	/// The requirements of one stage from its "requirementList" (assetCategory, assetValue, assetNum).
	/// </summary>
	public static List<WorldStageRequirementItem> ConvertJSONtoReItemList(JSONObject json)
	{
		List<WorldStageRequirementItem> list = new List<WorldStageRequirementItem>();
		JSONObject reqList = json.GetJSONObject("requirementList");
		if (reqList == null || reqList.IsNull)
		{
			return list;
		}
		for (int i = 0; i < reqList.Count; i++)
		{
			JSONObject req = reqList[i];
			list.Add(new WorldStageRequirementItem(req.GetInt("type", 1), req.GetInt("assetCategory", 0), req.GetInt("assetValue", 0), req.GetInt("assetNum", 0), 0));
		}
		return list;
	}
}
