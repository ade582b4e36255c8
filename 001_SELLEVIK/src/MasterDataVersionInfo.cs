/*
 * Carries one master data table's name and version, along with its raw JSON, parsed rows and a
 * byte array form. VersionDataMgr keys these by TableName and stores the name, version and StrJSON
 * as a local DB row.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MasterDataVersionInfo
{
	private string					m_oStrTableName;
	private int						m_nVersion;
	private string					m_oStrJSON;
	private List<Dictionary<string, object>>	m_rows;

	private byte[] m_oMsgpackByte;
	
	/// <summary>
	/// Rows and the byte array stay null in every constructor until they are assigned.
	/// </summary>
	public MasterDataVersionInfo()
	{
		m_oStrTableName	= string.Empty;
		m_nVersion		= 0;
		m_oStrJSON		= string.Empty;
	}
	public MasterDataVersionInfo( string strName, int ver )
	{
		m_oStrTableName = strName;
		m_nVersion		= ver;
		m_oStrJSON		= string.Empty;
	}
	public MasterDataVersionInfo( string strName, int ver, string json )
	{
		m_oStrTableName = strName;
		m_nVersion = ver;
		m_oStrJSON = json;
	}
	
	public string TableName
	{
		get{return m_oStrTableName;}
		set{m_oStrTableName = value;}
	}
	public int Version
	{
		get{return m_nVersion;}
		set{m_nVersion = value;}
	}
	public string StrJSON
	{
		get{return m_oStrJSON;}
		set{m_oStrJSON = value;}
	}
	public List<Dictionary<string, object>> Rows
	{
		get{return m_rows;}
		set{m_rows = value;}
	}
	public byte[] MsgpackByte
	{
	    get { return m_oMsgpackByte; }
	    set { m_oMsgpackByte = value; }
	}

	/// <summary>
	/// Any difference counts as an update, including a lower version.
	/// </summary>
	public bool CheckVersionUpdated( int ver )
	{
		return m_nVersion != ver;
	}
	
	public void DumpLog() 
	{
	}

}
