/*
 * Describes one prize from a dungeon result, built either from explicit values or from a JSON
 * prize object. Its properties have private setters, so it cannot change after construction.
 */
using UnityEngine;

public class DungeonRewardData
{
	/// <summary>
	/// In the parameter order, the optional _exValue comes before _ribbonId, and both default to 0.
	/// </summary>
	public DungeonRewardData(int _prizeCategory, int _prizeId, int _assetCategory, int _assetId, int _num, int _ribbonType, int _exValue = 0, int _ribbonId = 0 )
	{
		prizeCategory = _prizeCategory;
		prizeId = _prizeId;
		assetCategory = _assetCategory;
		assetId = _assetId;
		num = _num;
		ribbonType = _ribbonType;
		ribbonId = _ribbonId;
		exValue = _exValue;
	}

	public DungeonRewardData( JSONObject json )
	{
		// Every key missing from the object reads as 0.
		prizeCategory = json.GetInt("prizeCategory", 0);
		prizeId = json.GetInt("prizeId", 0);
		assetCategory = json.GetInt("assetCategory", 0);
		assetId = json.GetInt("assetId", 0);
		num = json.GetInt("num", 0);
		ribbonType = json.GetInt("ribbonType", 0);
		ribbonId = json.GetInt("ribbonId", 0);
		exValue = json.GetInt("exValue", 0);
	}

	public int prizeCategory {get; private set;}
	
	public int prizeId {get; private set;}
	
	public int assetCategory {get; private set;}
	
	public int assetId {get; private set;}
	
	public int num {get; private set;}
	
	public int ribbonType {get; private set;}
	
	public int ribbonId {get; private set;}

	public int exValue {get; private set;}
}
