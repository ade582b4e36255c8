using UnityEngine;

/// <summary>
/// Look-ups in the game's loaded data tables.
/// </summary>
public class MasterDataAssets
{
	/// <summary>
	/// The message whose search key is the given label, from the loaded MessageTable; null when
	/// the table is not loaded or holds no such message.
	/// </summary>
	public static MessageTable.MessageData GetMessageRecord(string uniqueLabel)
	{
		MessageTable table = DataAssetManager.Instance.GetTable("MessageTable") as MessageTable;
		if (table == null || uniqueLabel == null)
		{
			return null;
		}
		foreach (MessageTable.MessageData data in table.GetAllData)
		{
			if (data.SearchKey == uniqueLabel)
			{
				return data;
			}
		}
		return null;
	}
}
