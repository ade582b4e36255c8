using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's event completion (the divine palace): the trophy profile, the trophy and series
/// rewards, each boss monster's trophies and the recommended series, as the completion reply
/// gives them, and the palace's state on the world map as the event info gives it.
/// </summary>
public class EventCompletion
{
	/// <summary>
	/// What the palace holds for the player on the world map; the event info's "rewardFlg".
	/// </summary>
	public enum RewardStatus
	{
		NONE = 0,
		REWARD = 1,
		SERIES_REWARD = 2,
	}

	/// <summary>
	/// Bosses whose trophies went up since the palace last showed them.
	/// </summary>
	private static List<int> s_previousMonsters = new List<int>();

	private bool m_isDataAvailable;
	private bool m_isOpen;
	private RewardStatus m_rewardStatus = RewardStatus.NONE;
	private int m_rewardValue;
	private EventCompletionProfile m_profile;
	private EventCompletionRewardData m_rewardData;
	private EventCompletionSeriesData m_seriesData;
	private EventCompletionMonsterData m_monsterData = new EventCompletionMonsterData();
	private EventCompletionTrophyMasterData m_trophyMasterData = new EventCompletionTrophyMasterData();

	/// <summary>
	/// The data was read outside the palace (without its profile and rewards), so the palace
	/// reads it again.
	/// </summary>
	public bool outOfDivinePalaceFlg;

	public int RecommendSeries { get; private set; }

	public int RecommendMonster { get; private set; }

	public string RecommendMessage { get; private set; }

	public bool IsOpen
	{
		get { return m_isOpen; }
	}

	public RewardStatus GetRewardStatus
	{
		get { return m_rewardStatus; }
	}

	public int RewardValue
	{
		get { return m_rewardValue; }
	}

	public EventCompletion()
	{
		RecommendMessage = string.Empty;
	}

	public bool IsDataAvailable()
	{
		return m_isDataAvailable;
	}

	/// <summary>
	/// Drops the read data so the next look asks the server again; the palace's map state stays.
	/// </summary>
	public void Reset()
	{
		m_isDataAvailable = false;
		outOfDivinePalaceFlg = false;
		m_profile = null;
		m_rewardData = null;
		m_seriesData = null;
		m_monsterData.Clear();
		RecommendSeries = 0;
		RecommendMonster = 0;
		RecommendMessage = string.Empty;
	}

	public void SetEventInfo(bool isOpen, RewardStatus rewardStatus, int rewardValue)
	{
		m_isOpen = isOpen;
		m_rewardStatus = rewardStatus;
		m_rewardValue = rewardValue;
	}

	/// <summary>
	/// Reads the whole completion reply.
	/// </summary>
	public void LoadData(JSONObject json)
	{
		Reset();
		outOfDivinePalaceFlg = json.GetInt("outOfDivinePalaceFlg", 0) > 0;

		JSONObject profile = json.GetJSONObject("profile");
		if (profile != null && profile.type == JSONObject.Type.OBJECT)
		{
			m_profile = new EventCompletionProfile(profile);
		}
		JSONObject rewards = json.GetJSONObject("rewardList");
		if (rewards != null && rewards.type == JSONObject.Type.ARRAY)
		{
			List<EventCompletionRewardItem> items = new List<EventCompletionRewardItem>();
			for (int i = 0; i < rewards.Count; i++)
			{
				items.Add(new EventCompletionRewardItem(rewards[i], string.Empty));
			}
			m_rewardData = new EventCompletionRewardData(items);
		}
		JSONObject series = json.GetJSONObject("seriesList");
		if (series != null && series.type == JSONObject.Type.ARRAY)
		{
			m_seriesData = new EventCompletionSeriesData(series);
		}
		JSONObject monsters = json.GetJSONObject("monsterList");
		if (monsters != null)
		{
			for (int i = 0; i < monsters.Count; i++)
			{
				AddMonster(monsters[i]);
			}
		}
		m_trophyMasterData.Load(json.GetJSONObject("trophyMaster"));

		JSONObject recommend = json.GetJSONObject("recommend");
		if (recommend != null && recommend.type == JSONObject.Type.OBJECT)
		{
			RecommendSeries = recommend.GetInt("seriesId", 0);
			RecommendMonster = recommend.GetInt("monsterId", 0);
			RecommendMessage = recommend.GetString("message", string.Empty);
		}
		m_isDataAvailable = true;
	}

	/// <summary>
	/// Reads one boss monster's trophies (the completion monster reply).
	/// </summary>
	public void LoadMonsterData(JSONObject json)
	{
		AddMonster(json);
		m_trophyMasterData.Load(json.GetJSONObject("trophyMaster"));
	}

	private void AddMonster(JSONObject json)
	{
		if (json == null || json.GetInt("monsterId", 0) <= 0)
		{
			return;
		}
		EventCompletionMonsterItem item = new EventCompletionMonsterItem(json);
		m_monsterData.SetMonsterItemData(item);
		if (item.CheckForNewTrophies() && !s_previousMonsters.Contains(item.MonsterId))
		{
			s_previousMonsters.Add(item.MonsterId);
		}
	}

	public EventCompletionProfile GetEventProfile()
	{
		return m_profile;
	}

	public EventCompletionRewardData GetRewardData()
	{
		return m_rewardData;
	}

	public EventCompletionSeriesData GetSeriesData()
	{
		return m_seriesData;
	}

	public EventCompletionMonsterData GetMonsterData()
	{
		return m_monsterData;
	}

	public EventCompletionTrophyMasterData GetTrophyMasterData()
	{
		return m_trophyMasterData;
	}

	/// <summary>
	/// Trophies are shown once the palace is open to the player.
	/// </summary>
	public bool CanShowTrophyInfo()
	{
		return m_isOpen;
	}

	/// <summary>
	/// The trophy rewards are all taken: each unclaimed one is received and the palace no longer
	/// holds a trophy reward.
	/// </summary>
	public void SetTrophyRewardsReceived()
	{
		if (m_rewardData != null)
		{
			foreach (EventCompletionRewardItem item in m_rewardData.GetUnclaimedRewardItemList())
			{
				item.SetAsReceived();
			}
		}
		if (m_rewardStatus == RewardStatus.REWARD)
		{
			m_rewardStatus = RewardStatus.NONE;
		}
	}

	/// <summary>
	/// The series (event complete) rewards are all taken, the last thing the palace hands out.
	/// </summary>
	public void SetEventCompleteRewardsReceived()
	{
		if (m_seriesData != null && m_seriesData.RewardData != null)
		{
			foreach (EventCompletionRewardItem item in m_seriesData.RewardData.GetUnclaimedRewardItemList())
			{
				item.SetAsReceived();
			}
		}
		m_rewardStatus = RewardStatus.NONE;
	}

	/// <summary>
	/// A series of the bosses of the events open now that give trophies.
	/// </summary>
	public EventCompletionSeriesItem CreateSeriesItemFromOpenEvents()
	{
		List<int> monsterIds = new List<int>();
		foreach (WorldEventInfo info in masterDataManager.Instance.worldQuestData.worldEventInfo.Values)
		{
			if (info.MonsterId1 > 0 && !monsterIds.Contains(info.MonsterId1) && m_monsterData.GetMonsterItemData(info.MonsterId1) != null)
			{
				monsterIds.Add(info.MonsterId1);
			}
		}
		return new EventCompletionSeriesItem(RecommendSeries, RecommendMessage, monsterIds);
	}

	public static int[] GetPreviousMonsters()
	{
		if (s_previousMonsters.Count <= 0)
		{
			return null;
		}
		return s_previousMonsters.ToArray();
	}

	public static void ResetPreviousMonsters()
	{
		s_previousMonsters.Clear();
	}

	/// <summary>
	/// The item the palace counts as trophies.
	/// </summary>
	public static int GetTrophyId()
	{
		return (int)UserItemData.ITEM_ID.DIVINE_TROPHY;
	}

	public static void GoToDivinePalace()
	{
		UIManager.ChangeScreen("ScreenDivinePalace");
	}

	/// <summary>
	/// The banner of a group of series, from the first series id of the group.
	/// </summary>
	public static Texture LoadSeriesTexture(int seriesId)
	{
		return AssetManager.GetGeneralTexture("DivinePalace_Series_" + seriesId.ToString("D3"));
	}
}
