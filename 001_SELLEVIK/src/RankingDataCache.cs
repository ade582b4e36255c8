using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The rankings of one stage as fetched last, by ranking type: the lists and the player's own
/// record, valid for CACHE_SECONDS after they were put (or until invalidated).
/// </summary>
public class RankingDataCache
{
	public const float CACHE_SECONDS = 300f;

	private Dictionary<RankingManager.RankingType, List<RankingData>> m_lists = new Dictionary<RankingManager.RankingType, List<RankingData>>();
	private Dictionary<RankingManager.RankingType, RankingData> m_personal = new Dictionary<RankingManager.RankingType, RankingData>();
	private float m_time = -1f;

	public bool IsValid
	{
		get { return m_time >= 0f && Time.realtimeSinceStartup - m_time < CACHE_SECONDS; }
	}

	public void InsertList(List<RankingData> list, RankingManager.RankingType type)
	{
		m_lists[type] = list;
		m_time = Time.realtimeSinceStartup;
	}

	public void InsertPersonalRecord(RankingData data, RankingManager.RankingType type)
	{
		m_personal[type] = data;
		m_time = Time.realtimeSinceStartup;
	}

	public void Invalidate()
	{
		m_time = -1f;
	}

	public List<RankingData> GetList(RankingManager.RankingType type, bool ignoreCacheTimeout = false)
	{
		List<RankingData> list;
		return ((ignoreCacheTimeout || this.IsValid) && m_lists.TryGetValue(type, out list)) ? list : null;
	}

	public RankingData GetPersonalRankingData(RankingManager.RankingType type, bool ignoreCacheTimeout = false)
	{
		RankingData data;
		return ((ignoreCacheTimeout || this.IsValid) && m_personal.TryGetValue(type, out data)) ? data : null;
	}
}
