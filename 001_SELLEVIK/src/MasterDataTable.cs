/// <summary>
/// Fixed ids of the master data that the screens name in code: items, quest types and stage types.
/// </summary>
public static class MasterDataTable
{
	/// <summary>
	/// Item ids (UserItemData's itemId).
	/// </summary>
	public static class ITEM_ID
	{
		public const int FREE_PASS = 45;			// アリーナ報酬パス
		public const int POTION = 46;				// 体力回復薬
	}

	/// <summary>
	/// Event types of a ranking entry; a normal quest is 0, the others follow EventData.EVENT_TYPE.
	/// </summary>
	public static class QUEST_TYPE
	{
		public const int QUEST_NORMAL = 0;
	}

	/// <summary>
	/// Stage types (WorldStageMasterData.Type).
	/// </summary>
	public static class STAGE_TYPE
	{
		public const int NORMAL_TOWER_STAGE = (int)WorldStageMasterData.STAGE_TYPE.NORMAL_TOWER_STAGE;
	}
}
