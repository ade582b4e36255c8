/*
 * Reads the completion reply's "seriesList" array into series items and gathers every series'
 * rewards into one EventCompletionRewardData, which sorts them by required count.
 * EventCompletion.SetEventCompleteRewardsReceived marks the receivable ones as taken.
 */
using System.Collections.Generic;

/// <summary>
/// The event series: [{"seriesId", "description", "monsterIds", "rewardList"}]; RewardData holds
/// every series' completion rewards, each named after its series.
/// </summary>
public class EventCompletionSeriesData
{
	public List<EventCompletionSeriesItem> SeriesList { get; private set; }

	public EventCompletionRewardData RewardData { get; private set; }

	public EventCompletionSeriesData(JSONObject list)
	{
		SeriesList = new List<EventCompletionSeriesItem>();
		List<EventCompletionRewardItem> rewards = new List<EventCompletionRewardItem>();
		for (int i = 0; i < list.Count; i++)
		{
			JSONObject json = list[i];
			// A missing seriesId reads as 0, and a missing "monsterIds" gives an empty list rather
			// than null.
			EventCompletionSeriesItem item = new EventCompletionSeriesItem(json.GetInt("seriesId", 0), json.GetString("description", string.Empty), new List<int>(json.GetIntArray("monsterIds") ?? new int[0]));
			SeriesList.Add(item);
			JSONObject seriesRewards = json.GetJSONObject("rewardList");
			if (seriesRewards != null)
			{
				for (int j = 0; j < seriesRewards.Count; j++)
				{
					// Each reward takes its series' description, so the merged list still shows
					// which series it belongs to.
					rewards.Add(new EventCompletionRewardItem(seriesRewards[j], item.Description));
				}
			}
		}
		RewardData = new EventCompletionRewardData(rewards);
	}

	public EventCompletionSeriesItem GetSeriesItem(int seriesId)
	{
		// Returns the first series with that id, or null when none has it.
		return SeriesList.Find(item => item.Id == seriesId);
	}
}
