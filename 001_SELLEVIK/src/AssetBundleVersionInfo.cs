/*
 * Holds one asset bundle's name, version number, save type and save directory, plus its download
 * progress in memory. Each pair of properties shares one field, so FileName and AssetBundleName,
 * VersionNo and Version, SaveType and AssetBundleGroup, and SaveDirectory and AccessPath read and
 * write the same value. Only the name, version, type and directory are serialized through the
 * LocalBaseData push and pop calls, in that fixed order. The hash and download fields are never
 * saved. response_ASSET_BUNDLE_LIST builds a dictionary of these entries, keyed by name, from a
 * server JSON list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class AssetBundleVersionInfo : LocalBaseData
{
	public enum DownloadState
	{
		WAITING,
		DOWNLOADING,
		DOWNLOADING_FAIL,
		DOWNLOADING_HASH_FAIL,
		SAVE_TO_DISK,
		EXTRACTING,
		EXTRACTING_FAIL,
		EXTRACTING_FINISH,
		FINISH,
		REQUIRES_RESTART,
		CANCELED
	}

	private string	m_oStrFileName;
	private int		m_nVersionNo;
	private string	m_oStrSaveType;
	private string	m_oStrSaveDirectory;
	private string m_oStrHash;

	/// <summary>
	/// Once this reaches CANCELED or FINISH, the CurrentState setter ignores any further
	/// assignment.
	/// </summary>
	private DownloadState _currentState = DownloadState.WAITING;
	public int DownloadRetries = 0;
	public AssetManager.ErrorType ErrorType = AssetManager.ErrorType.NONE;
	public float DownloadProgress = 0;
	public float ExtractProgress = 0;
	public bool HashFailed = false;
	public bool NeedsRestart = false;
	public WWW www;

	public AssetBundleVersionInfo()
	{
		m_oStrFileName		= string.Empty;
		m_nVersionNo		= 0;
		m_oStrSaveType		= string.Empty;
		m_oStrSaveDirectory	= string.Empty;
	}
	public AssetBundleVersionInfo( string strName, int ver, string strType, string strDirectory )
	{
		m_oStrFileName		= strName;
		m_nVersionNo		= ver;
		m_oStrSaveType		= strType;
		m_oStrSaveDirectory	= strDirectory;
	}
	/// <summary>
	/// Copies through the properties, so each shared field is written twice with the same value.
	/// Download state, retries and progress start at their defaults, not the source's values.
	/// </summary>
	public AssetBundleVersionInfo( AssetBundleVersionInfo abvi ) 
	{
		FileName = abvi.FileName;
		AssetBundleName = abvi.AssetBundleName;
		VersionNo = abvi.VersionNo;
		Version = abvi.Version;
		SaveType = abvi.SaveType;
		AssetBundleGroup = abvi.AssetBundleGroup;
		SaveDirectory = abvi.SaveDirectory;
		AccessPath = abvi.AccessPath;
		UseHash = abvi.UseHash;
	}
	
	// VC3 -> VC4 移行のため追加.
	public string	FileName{
		get{return m_oStrFileName;}
		set{m_oStrFileName = value;}
	}
	public string	AssetBundleName{
		get{return m_oStrFileName;}
		set{m_oStrFileName = value;}
	}

	public int		VersionNo{
		get{return m_nVersionNo;}
		set{m_nVersionNo = value;}
	}
	public int		Version{
		get{return m_nVersionNo;}
		set{m_nVersionNo = value;}
	}

	public string	SaveType{
		get{return m_oStrSaveType;}
		set{m_oStrSaveType = value;}
	}
	public string	AssetBundleGroup{
		get{return m_oStrSaveType;}
		set{m_oStrSaveType = value;}
	}

	public string	SaveDirectory{
		get{return m_oStrSaveDirectory;}
		set{m_oStrSaveDirectory = value;}
	}
	public string	AccessPath{
		get{return m_oStrSaveDirectory;}
		set{m_oStrSaveDirectory = value;}
	}
	
	public string	UseHash{
		get{return m_oStrHash;}
		set{m_oStrHash = value;}
	}

	/// <summary>
	/// Terminal states latch. For example, after FINISH, assigning DOWNLOADING_FAIL leaves the
	/// state at FINISH. Only ResetState can move a CANCELED entry back to WAITING.
	/// </summary>
	public DownloadState CurrentState {
		get { return _currentState; }
		set {
			if (_currentState != DownloadState.CANCELED && _currentState != DownloadState.FINISH) {
				_currentState = value;
			}
		}
	}

	/// <summary>
	/// A FINISH entry keeps its state, retries and progress. Any other state, CANCELED included,
	/// returns to WAITING with its counters zeroed. ErrorType is cleared in both cases.
	/// </summary>
	public void ResetState() {
		if (_currentState != DownloadState.FINISH) {
			_currentState = DownloadState.WAITING;
			DownloadRetries = 0;
			DownloadProgress = 0;
			ExtractProgress = 0;
		}
		ErrorType = AssetManager.ErrorType.NONE;
	}
	
	/// <summary>
	/// True whenever the numbers differ, so a lower incoming version also counts as an update.
	/// </summary>
	public bool CheckVersionUpdated( int ver )
	{
		return m_nVersionNo != ver;
	}
	
	/// <summary>
	/// A missing or empty "assetbundleList" yields an empty dictionary. Dictionary.Add throws if
	/// two items share a file name.
	/// </summary>
	public static Dictionary<string, AssetBundleVersionInfo> response_ASSET_BUNDLE_LIST(JSONObject json)
	{
		Dictionary<string, AssetBundleVersionInfo> dict = new Dictionary<string, AssetBundleVersionInfo>();
		JSONObject jsonList = json.GetJSONObject("assetbundleList");
		if(jsonList != null && jsonList.Count > 0)
		{
			for(int i = 0; i < jsonList.Count; i++)
			{
				response_GET_ASSET_BUNDLE_INFO_ITEM item = new response_GET_ASSET_BUNDLE_INFO_ITEM(jsonList[i], false, 0);
				AssetBundleVersionInfo abvi = item.CreateAssetBundleVersionInfo();
				dict.Add(abvi.FileName, abvi);
			}
		}
		return dict;
	}

	public void DumpLog( int id )
	{
	}

	/// <summary>
	/// The pop order must mirror the push order in GetDataString. Reordering either one makes
	/// entries stored by the other read back into the wrong fields.
	/// </summary>
	public override bool LoadDataString(string strData)
	{
		SetStringData(strData);
		m_oStrFileName				= PopString();
		m_nVersionNo				= PopInt();
		m_oStrSaveType				= PopString();
		m_oStrSaveDirectory			= PopString();

		ResetWork();
		return true;
	}

	/// <summary>
	/// VersionDataMgr joins these strings with SaveDataMgr.s_cSepObj into one file, which
	/// LoadDataString later reads back one part at a time.
	/// </summary>
	public override string GetDataString()
	{
		ResetWork();
		PushData(m_oStrFileName);
		PushData(m_nVersionNo);
		PushData(m_oStrSaveType);
		PushData(m_oStrSaveDirectory);

		return m_oStrData;
	}
}
