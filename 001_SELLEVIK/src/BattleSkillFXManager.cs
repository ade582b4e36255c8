/*
 * Keeps a single static instance that BattleSkillFXItem objects register with from their Start and
 * leave from in OnDestroy. Callers can then ask whether a given effect has ended, either by item
 * reference or by position in registration order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BattleSkillFXManager : MonoBehaviour 
{

	public static BattleSkillFXManager	s_Instance = null;

	List<BattleSkillFXItem>	m_pItemList = new List<BattleSkillFXItem>();

	//==============================================
	public void Awake()
	{
		s_Instance = this;
		m_pItemList.Clear();
	}

	public void OnDestroy()
	{
		s_Instance = null;
	}
	
	public void Update()
	{

	}

	public static BattleSkillFXManager GetInstance()
	{
		return s_Instance;
	}

	public void RegisterItem( BattleSkillFXItem pItem)
	{
		m_pItemList.Add(pItem);
	}


	public void UnregisterItem( BattleSkillFXItem pItem)
	{
		m_pItemList.Remove(pItem);
	}

	public bool IsFXEnd( BattleSkillFXItem pItem)
	{
		foreach(BattleSkillFXItem pBSItem in m_pItemList)
		{
			if(pBSItem == pItem)
			{
				return pBSItem.IsEnd();
			}
		}


		Debug.Log("--[TORTADOR] BAttleSkillFXItem is not found!!");

		// An unregistered item also yields false, the same answer as an effect that is still
		// playing; only the log tells them apart.
		return false;
	}


	public bool IsFXEnd(int sIndex)
	{
		if( m_pItemList.Count > sIndex )
		{
			Debug.Log("BAttleFX : "+m_pItemList[sIndex].name+"Check isEnd()");
			return m_pItemList[sIndex].IsEnd();
		}
		else
		{
			Debug.Log("--[TORTADOR] BAttleSkillFXItem Index INVALID!!");
		}

		return false;
	}
}
