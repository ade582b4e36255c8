/*
 * Reads one reward's asset category, value, count, text and status; the ID comes from the caller.
 */
using System;

public class ChampionshipRewardItem
{
	public ChampionshipRewardItem(int id, JSONObject json)
	{
		RewardId = id;
		AssetCategoryId = json.GetInt("assetCategoryId");
		AssetValue = json.GetInt("assetValue");
		AssetNum = json.GetInt("assetNum");
		RewardText = json.GetString("rewardText");

		// 報酬の状態
		int statusNum = json.GetInt("status");
		// A status number other than 0 or 1 matches no member and leaves Status at its default,
		// NOT_RECEIVED.
		ChampionshipRewardData.RewardStatus[] enumArray = (ChampionshipRewardData.RewardStatus[])Enum.GetValues(typeof(ChampionshipRewardData.RewardStatus));

		for(int i = 0; i < enumArray.Length; ++i)
		{
			if(statusNum == (int)enumArray[i])
			{
				Status = enumArray[i];
				break;
			}
		}
	}

	public int RewardId { get; private set; }
	public int AssetCategoryId { get; private set ; }
	public int AssetValue { get; private set ; }
	public int AssetNum { get; private set; }
	public string RewardText { get; private set; }
	public ChampionshipRewardData.RewardStatus Status { get; private set; }

	/// <summary>
	/// Lets the status be changed without re-reading JSON.
	/// </summary>
	public void ChangeStatus(ChampionshipRewardData.RewardStatus _state)
	{
		Status = _state;
	}
}
