using System.Collections.Generic;

/// <summary>
/// The championship's stamp calendar: for each kind of championship held side by side (typeCnt),
/// the stamps the player has and the reward each stamp count gives, and whether the stamp animation
/// was shown. {animState, currentTypeCnt, calendarList: [{typeCnt, stampNum, rewardList: [{rewardId,
/// assetCategoryId, assetValue, assetNum, rewardText, status, loginCnt, eventId}]}]}. A typeCnt of -1
/// means the current one.
/// </summary>
public class ChampionshipCalendarInfo
{
	public enum AnimationShowState
	{
		SHOW_NOT_YET,
		SHOWN,
	}

	/// <summary>
	/// One stamp reward, as a reward list shows it.
	/// </summary>
	public class CalendarReward : IRewardItem
	{
		private ChampionshipCalendarStampRewardItem m_item;

		public CalendarReward(ChampionshipCalendarStampRewardItem item)
		{
			m_item = item;
		}

		public EventCompletionRewardData.RewardStatus Status
		{
			get { return (EventCompletionRewardData.RewardStatus)(int)m_item.Status; }
		}

		public string Title
		{
			get { return m_item.RewardText; }
		}

		public string Message
		{
			get { return m_item.RewardText; }
		}

		public int AssetCategoryId
		{
			get { return m_item.AssetCategoryId; }
		}

		public int AssetValue
		{
			get { return m_item.AssetValue; }
		}

		public int AssetNum
		{
			get { return m_item.AssetNum; }
		}

		/// <summary>
		/// The stamps it takes.
		/// </summary>
		public int RequiredAssetNum
		{
			get { return m_item.LoginCnt; }
		}

		public string DisplayRequiredNum
		{
			get { return m_item.LoginCnt.ToString(); }
		}
	}

	private Dictionary<int, List<IRewardItem>> m_rewards = new Dictionary<int, List<IRewardItem>>();
	private Dictionary<int, int> m_stampNums = new Dictionary<int, int>();
	private int m_currentTypeCnt;

	public AnimationShowState CalendarAnimState { get; set; }

	public ChampionshipCalendarInfo(JSONObject json)
	{
		CalendarAnimState = (AnimationShowState)json.GetInt("animState", 0);
		m_currentTypeCnt = json.GetInt("currentTypeCnt", 0);
		JSONObject calendars = json.GetJSONObject("calendarList");
		for (int i = 0; calendars != null && i < calendars.Count; i++)
		{
			int typeCnt = calendars[i].GetInt("typeCnt", 0);
			m_stampNums[typeCnt] = calendars[i].GetInt("stampNum", 0);
			List<IRewardItem> list = new List<IRewardItem>();
			JSONObject rewards = calendars[i].GetJSONObject("rewardList");
			for (int j = 0; rewards != null && j < rewards.Count; j++)
			{
				list.Add(new CalendarReward(new ChampionshipCalendarStampRewardItem(rewards[j].GetInt("rewardId", j), rewards[j])));
			}
			m_rewards[typeCnt] = list;
		}
	}

	/// <summary>
	/// The current calendar's rewards.
	/// </summary>
	public List<IRewardItem> GetRewardList()
	{
		return this.Rewards(-1);
	}

	/// <summary>
	/// The reward the stamp count stampNum gives (null: none).
	/// </summary>
	public IRewardItem GetRecentReward(int stampNum, int typeCnt)
	{
		foreach (IRewardItem reward in this.Rewards(typeCnt))
		{
			if (reward.RequiredAssetNum == stampNum)
			{
				return reward;
			}
		}
		return null;
	}

	/// <summary>
	/// The next reward to get (the first not received; null when all are).
	/// </summary>
	public IRewardItem GetTopReward(int typeCnt)
	{
		foreach (IRewardItem reward in this.Rewards(typeCnt))
		{
			if (reward.Status != EventCompletionRewardData.RewardStatus.RECEIVED)
			{
				return reward;
			}
		}
		return null;
	}

	public bool IsGetAllReward(int typeCnt)
	{
		return this.GetTopReward(typeCnt) == null;
	}

	private List<IRewardItem> Rewards(int typeCnt)
	{
		List<IRewardItem> list;
		return m_rewards.TryGetValue((typeCnt < 0) ? m_currentTypeCnt : typeCnt, out list) ? list : new List<IRewardItem>();
	}
}
