/*
 * Holds one party: a number in m_nId and five monster ids in m_naMonsterId, where 0 marks an empty
 * slot. It saves and loads itself through the LocalBaseData push and pop helpers, and copies
 * itself into a userMonsterPartyData for the master manager.
 */
using UnityEngine;

public class LocalMonsterPartyData : LocalBaseData
{
	public int[] m_naMonsterId;
	
	public LocalMonsterPartyData(int id)
	{
		m_nId = id;
		m_naMonsterId = new int[5];
		for (int i = 0; i < m_naMonsterId.Length; i++) { m_naMonsterId[i] = 0; }
	}
	
	/// <summary>
	/// パーティの情報をセットアップ
	/// </summary>
	public void SetParty(int[] aParty)
	{
		// Copies up to five ids and sets the remaining slots to 0, so {7, 8} gives {7, 8, 0, 0,
		// 0}; any ids past the fifth are ignored.
		int num = aParty.Length > 5 ? 5 : aParty.Length;
		for (int i = 0; i < num; i++)
		{
			m_naMonsterId[i] = aParty[i];
		}
		for (int i = num; i < 5; i++)
		{
			m_naMonsterId[i] = 0;
		}
	}
	
	/// <summary>
	/// パーティの情報をセットアップ
	/// </summary>
	public void SetParty(int umId1, int umId2, int umId3, int umId4, int umId5)
	{
		m_naMonsterId[0] = umId1;
		m_naMonsterId[1] = umId2;
		m_naMonsterId[2] = umId3;
		m_naMonsterId[3] = umId4;
		m_naMonsterId[4] = umId5;
	}

	public void DumpLog()
	{
	}
	
	/// <summary>
	/// ミドル側へとパーティー状態を通知する情報を生成
	/// </summary>
	public userMonsterPartyData CreateUserMonsterPartyData()
	{
		userMonsterPartyData data = new userMonsterPartyData();
		UpdateUserMonsterPartyData(data);
		return data;
	}
	
	/// <summary>
	/// ミドル側へとパーティー状態を通知する情報を更新
	/// </summary>
	public void UpdateUserMonsterPartyData(userMonsterPartyData data)
	{
		data.DeckId = m_nId;
		data.SetParty(m_naMonsterId);
	}
	
	/// <summary>
	/// データ読込
	/// </summary>
	public override bool LoadDataString(string strData)
	{
		SetStringData(strData);
		// Fields are read in the order GetDataString pushes them, first the id and then the id
		// array. The array is replaced by the popped one.
		m_nId = PopInt();
		m_naMonsterId = PopIntArray();
		ResetWork();
		return true;
	}
	
	/// <summary>
	/// データ出力
	/// </summary>
	public override string GetDataString()
	{
		// Resets the work buffer first so the output holds only this party.
		ResetWork();
		PushData(m_nId);
		PushData(m_naMonsterId);
		return m_oStrData;
	}
}
