/*
 * Keeps battle status as a raw string: loading passes it to SetStringData, and reading calls
 * ResetWork before returning m_oStrData.
 */
using UnityEngine;


public class BattleStatus : LocalBaseData {

	//============ Method
	public void DumpLog()
	{
	}



//####################################################################
	public override bool LoadDataString( string strData )
	{
		SetStringData(strData);

		return	true;
	}

	public override string GetDataString()
	{
		ResetWork();
		return m_oStrData;
	}
}
