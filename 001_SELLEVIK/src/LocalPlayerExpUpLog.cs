/*
 * Logs the player's stats during an experience gain using the same flow as the monster log:
 * SetStart, any number of SetAtLevelUp calls, then SetEnd, each step reading a userData. Every
 * level-up stores one item whose before values are the previous step's values, and m_oLogTotal
 * spans the whole run from SetStart to SetEnd. IsLevelUp reports whether any item was stored.
 * Reset clears the list and the total and drops the temporary item.
 */
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// プレイヤー経験値のログデータ.
/// </summary>
public class LocalPlayerExpUpLog
{
	public LocalPlayerExpUpLogItem m_oLogTemp;
	public LocalPlayerExpUpLogItem m_oLogTotal;
	public List<LocalPlayerExpUpLogItem> m_oListLogs;
	
	public LocalPlayerExpUpLog()
	{
		m_oLogTemp = null;
		m_oLogTotal = new LocalPlayerExpUpLogItem();
		m_oListLogs = new List<LocalPlayerExpUpLogItem>();
	}
	
	public void Reset()
	{
		m_oLogTemp = null;
		m_oLogTotal.Reset();
		m_oListLogs.Clear();
	}
	
	public void SetStart(userData data)
	{
		m_oLogTemp = new LocalPlayerExpUpLogItem();
		m_oLogTemp.SetBefore(data);
		m_oLogTotal.SetBefore(data);
	}
	
	public void SetAtLevelUp(userData data)
	{
		// Requires an earlier SetStart; the stored item ends here, and the next one begins from
		// the same data.
		m_oLogTemp.Set(data);
		m_oListLogs.Add(m_oLogTemp);
		m_oLogTemp = new LocalPlayerExpUpLogItem();
		m_oLogTemp.SetBefore(data);
	}
	
	public void SetEnd(userData data)
	{
		m_oLogTotal.Set(data);
		m_oLogTemp = null;
	}
	
	public bool IsLevelUp()
	{
		return (m_oListLogs.Count > 0);
	}
	
	public void DumpLog()
	{
	}
}


/// <summary>
/// プレイヤー経験値のログアイテム.
/// </summary>
public class LocalPlayerExpUpLogItem
{
	public int m_nLv;
	public int m_nLvBefore;
	public int m_nExp;
	public int m_nExpBefore;
	public int m_nStamina;
	public int m_nStaminaBefore;
	public int m_nCost;
	public int m_nCostBefore;
	public int m_nFriend;
	public int m_nFriendBefore;

	public LocalPlayerExpUpLogItem()
	{
		Reset();
	}
	
	public void Reset()
	{
		m_nLv = 0;
		m_nLvBefore = 0;
		m_nExp = 0;
		m_nExpBefore = 0;
		m_nStamina = 0;
		m_nStaminaBefore = 0;
		m_nCost = 0;
		m_nCostBefore = 0;
		m_nFriend = 0;
		m_nFriendBefore = 0;
	}
	
	public void SetBefore(userData data)
	{
		m_nLvBefore = data.Lv;
		m_nExpBefore = data.Exp;
		// The stamina, cost and friend fields hold the maxima StaminaMax, UnitLimitMax and
		// FriendLimitMax, not the current values.
		m_nStaminaBefore = data.StaminaMax;
		m_nCostBefore = data.UnitLimitMax;
		m_nFriendBefore = data.FriendLimitMax;
	}
	
	public void Set(userData data)
	{
		m_nLv = data.Lv;
		m_nExp = data.Exp;
		m_nStamina = data.StaminaMax;
		m_nCost = data.UnitLimitMax;
		m_nFriend = data.FriendLimitMax;
	}
	
	public void DumpLog(string label)
	{
	}
}
