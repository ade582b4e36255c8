/*
 * Carries one drop earned while challenging an event, read from a JSON object or left at defaults;
 * every value is read-only after construction.
 */
using UnityEngine;

/// <summary>
/// イベント挑戦時のドロップ情報保持クラス
/// </summary>
public class DungeonEventDropData
{
	public DungeonEventDropData()
	{
		prizeCategory = 0;
		prizeId = 0;
		assetCategory = 0;
		assetId = 0;
		
		eventType = 0;
		eventId = 0;
		itemId = 0;
		itemName = string.Empty;

		num = 0;
		totalNum = 0;
		// Here the rate starts at 100, while the JSON constructor falls back to 0 when bonusRate
		// is missing.
		bonusRate = 100; // 0は100%扱い
		bonusType = 0;
	}

	/// <summary>
	/// json is dereferenced without a null check, so callers must pass an object.
	/// </summary>
	public DungeonEventDropData(JSONObject json)
	{
		prizeCategory = json.GetInt("prizeCategory", 0);
		prizeId = json.GetInt("prizeId", 0);
		assetCategory = json.GetInt("assetCategory", 0);
		assetId = json.GetInt("assetId", 0);

		eventType = json.GetInt("eventType", 0);
		eventId = json.GetInt("eventId", 0);
		itemId = json.GetInt("itemId", 0);
		itemName = json.GetString("itemName", string.Empty);

		num = json.GetInt("num", 0);
		// totalNum is read from the exValue key.
		totalNum = json.GetInt("exValue", 0);
		bonusRate = json.GetInt("bonusRate", 0);
		bonusType = json.GetInt("bonusType", 0);
	}

	public int prizeCategory { get; private set; }
	public int prizeId { get; private set; }
	public int assetCategory { get; private set; }
	public int assetId { get; private set; }
	public int num { get; private set; }
	public int eventType { get; private set; }
	public int eventId { get; private set; }
	public int itemId { get; private set; }
	public string itemName { get; private set; }
	public int totalNum { get; private set; }
	public int bonusRate { get; private set; }
	public int bonusType { get; private set; }
}
