/*
 * Plain holder for a player's PvP state: class info, whether the class went up, went down or
 * stayed, the previous class, arena coin, ranking entry and battle info. It has no logic. Until
 * set, references are null, the status is STAY and the last class is NONE.
 */
using UnityEngine;

public class PvPUserData
{
	public enum PvPUserClassStatus
	{
		STAY = 0,
		UP,
		DOWN,
	}
	/// <summary>
	/// Ordered from SSS (1) down to F (9). PvPUserClassInfo casts class numbers to this enum to
	/// build icon sprite names.
	/// </summary>
	public enum PvPClass
	{
		NONE = 0,
		SSS,
		SS,
		S,
		A,
		B,
		C,
		D,
		E,
		F,
	}
	private PvPUserClassInfo m_ClassInfo;
	private PvPUserClassStatus m_ClassChangeStatus; 
	private PvPClass m_LastClass;
		
	private int m_ArenaCoin;
	private RankingData m_RankingData;
	private PvPUserBattleInfo m_BattleBattleInfo;
	
	public PvPUserData()
	{

	}
	
	public PvPUserClassInfo ClassInfo
	{
		get{ return m_ClassInfo; }
		set{ m_ClassInfo = value; }
	}
	public PvPUserClassStatus ClassChangeStatus
	{
		get{ return m_ClassChangeStatus; }
		set{ m_ClassChangeStatus = value; }
	}
	public PvPClass LastClass
	{
		get{ return m_LastClass; }
		set{ m_LastClass = value; }
	}

	public int ArenaCoin
	{
		get{ return m_ArenaCoin; }
		set{ m_ArenaCoin = value; }
	}
	
	public RankingData RankingData
	{
		get{ return m_RankingData; }
		set{ m_RankingData = value; }
	}
	public PvPUserBattleInfo BattleInfo
	{
		get{ return m_BattleBattleInfo; }
		set{ m_BattleBattleInfo = value; }
	}
}
