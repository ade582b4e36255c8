/*
 * Builds RewardList from a JSON array, giving each item its position as ID and skipping null
 * entries; RewardList stays null when the JSON or its list is null. RewardStatus uses 0 for not
 * received and 1 for received.
 */
using System.Collections.Generic;

public class ChampionshipRewardData
{
	public List<ChampionshipRewardItem> RewardList;

	public ChampionshipRewardData( JSONObject rewardJson )
	{
		if( rewardJson == null )	return ;
		if( rewardJson.list == null )	return ;
		RewardList = new List<ChampionshipRewardItem>();
		for (int index = 0; index < rewardJson.Count; ++index)
		{
			if (rewardJson.list[index] != null && !rewardJson.list[index].IsNull)
			{
				ChampionshipRewardItem championshipRewardItem = new ChampionshipRewardItem(index, rewardJson.list[index]);
				if (!RewardList.Contains(championshipRewardItem))
				{
					RewardList.Add(championshipRewardItem);
				}
			}
		}
	}

	public enum RewardStatus{
		NOT_RECEIVED = 0,
		RECEIVED = 1,
	}
}
