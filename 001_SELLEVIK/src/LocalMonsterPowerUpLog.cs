/*
 * Records a monster's stats around a power-up. SetStart opens a temporary item and stamps the
 * total's before values. Each SetAtLevelUp closes the temporary item with the current values,
 * stores it, and opens the next one from the same data, and SetEnd fills the total's after values.
 * IsLevelUp is true once at least one level-up item is stored, and SetAtLevelUp needs SetStart
 * first because m_oLogTemp is null before it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// モンスターパワーアップのログデータ.
/// </summary>
public class LocalMonsterPowerUpLog
{
	public LocalMonsterPowerUpLogItem m_oLogTemp;
	public LocalMonsterPowerUpLogItem m_oLogTotal;
	public List<LocalMonsterPowerUpLogItem> m_oListLogs;
	
	public LocalMonsterPowerUpLog()
	{
		m_oLogTemp = null;
		m_oLogTotal = new LocalMonsterPowerUpLogItem();
		m_oListLogs = new List<LocalMonsterPowerUpLogItem>();
	}
	
	public void Reset()
	{
		m_oLogTemp = null;
		m_oLogTotal.Reset();
		m_oListLogs.Clear();
	}
	
	public void SetStart(userMonsterData data)
	{
		m_oLogTemp = new LocalMonsterPowerUpLogItem();
		m_oLogTemp.SetBefore(data);
		m_oLogTotal.SetBefore(data);
	}
	
	public void SetAtLevelUp(userMonsterData data)
	{
		m_oLogTemp.Set(data);
		m_oListLogs.Add(m_oLogTemp);
		// The new item's before values equal the stored item's after values, so the items chain
		// level by level, for example Lv 3 to 4 and then 4 to 5.
		m_oLogTemp = new LocalMonsterPowerUpLogItem();
		m_oLogTemp.SetBefore(data);
	}
	
	public void SetEnd(userMonsterData data)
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
/// モンスターパワーアップのログアイテム.
/// </summary>
public class LocalMonsterPowerUpLogItem
{
	public int m_nLv;
	public int m_nLvBefore;
	public int m_nExp;
	public int m_nExpBefore;
	public int m_nHp;
	public int m_nHpBefore;
	public int m_nAttack;
	public int m_nAttackBefore;

	public LocalMonsterPowerUpLogItem()
	{
		Reset();
	}
	
	public void Reset()
	{
		m_nLv = 0;
		m_nLvBefore = 0;
		m_nExp = 0;
		m_nExpBefore = 0;
		m_nHp = 0;
		m_nHpBefore = 0;
		m_nAttack = 0;
		m_nAttackBefore = 0;
	}
	
	public void SetBefore(userMonsterData data)
	{
		// Before and after values are kept apart so one item shows both sides of a change; Reset
		// sets all eight fields to 0.
		m_nLvBefore = data.Level;
		m_nExpBefore = data.Exp;
		m_nHpBefore = data.Hp;
		m_nAttackBefore = data.Attack;
	}
	
	public void Set(userMonsterData data)
	{
		m_nLv = data.Level;
		m_nExp = data.Exp;
		m_nHp = data.Hp;
		m_nAttack = data.Attack;
	}
	
	public void DumpLog(string label)
	{
	}
}
