/*
 * Keeps the process-wide record of which master data tables and asset bundles the client holds,
 * and at what versions. Master data versions are stored as rows in a local DB table through
 * NpLocalDbController: one row per table, plus a control row for the overall version. Asset bundle
 * data is stored in three files under AssetManager.SavPath(): the overall version, an entry count,
 * and all entries joined by SaveDataMgr.s_cSepObj. LoadAll fills the asset bundle dictionary once
 * per process, and LoadAssetBundle clears and reloads it. Each call to
 * UpdateAssetBundleInfoVersion rewrites the count and data files from the whole dictionary.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;



using UnityEngine;

public class VersionDataMgr
{
	// マスターデータ
	private static string					s_strMasterTableName			= "master_data_version_t";
	private static string					s_strMasterColumnName			= "name";
	private static string					s_strMasterColumnVersion		= "version";
	private static string					s_strMasterColumnContent		= "content";
	/// <summary>
	/// Reserved row name under which UpdateMasterDataVersion stores the overall master data
	/// version, in the same table as the per-table rows.
	/// </summary>
	private static string					s_strMasterVersionName			= "__version_for_control";
	private static int						s_nVerMasterData				= 0;
	// アセットバンドル
	private static string					s_strAssetFileForVersion		= "ab_version.dat";
	private static string					s_strAssetFileForNum			= "ab_num.dat";
	private static string					s_strAssetFileForData			= "ab_data.dat";
	/// <summary>
	/// Starts at 0 and falls back to 0 when LoadAll reads a bad file. InvalidateAssetBundleVersion
	/// sets it to -1.
	/// </summary>
	private static int						s_nVerAssetBundle				= 0;
	// データ格納
	private static Dictionary<string, MasterDataVersionInfo> s_oDictMasterDataInfo	= new Dictionary<string, MasterDataVersionInfo>();
	private static Dictionary<string, AssetBundleVersionInfo> s_oDictAssetBundleInfo = new Dictionary<string, AssetBundleVersionInfo>();
	/// <summary>
	/// Lets LoadAll run only once. ResetAll and ResetAssetBundle leave this flag set, so reloading
	/// after a reset has to go through LoadAssetBundle.
	/// </summary>
	private static bool s_hasLoadedAll = false;

	public static int MasterDataVersion{
		get{return s_nVerMasterData;}
	}
	public static Dictionary<string, MasterDataVersionInfo> DictMasterDataInfo{
		get{return s_oDictMasterDataInfo;}
	}
	public static int AssetBundleVersion{
		get{return s_nVerAssetBundle;}
	}
	public static Dictionary<string, AssetBundleVersionInfo> DictAssetBundleInfo{
		get {return s_oDictAssetBundleInfo;}
	}

	/// <summary>
	/// Creates the master data version table in the local DB when it is not there.
	/// </summary>
	public static void InitTable()
	{
		// Skipped when the table already exists, so an existing table keeps its old columns even
		// if these definitions change.
		if (!NpLocalDbController.tableExists(s_strMasterTableName))
		{
			string strSql =
				  "CREATE TABLE IF NOT EXISTS " + s_strMasterTableName + "( "
				+ s_strMasterColumnName + " text primary key, "
				+ s_strMasterColumnVersion + " int, "
				+ s_strMasterColumnContent + " text "
				+ ")";

			NpLocalDbController.executeSql(strSql);
		}
	}

	public static bool LoadAll()
	{
		if (s_hasLoadedAll) {
			return true;
		}
		// Set before loading, so a pass that finds missing or unreadable files still counts as
		// done.
		s_hasLoadedAll = true;

		// アセットバンドルバージョン
		string strVer = LoadFromAssetManager( s_strAssetFileForVersion );
		// A missing or unreadable file gives null and leaves the version unchanged. A non-numeric
		// file sets it to 0.
		if( strVer != null ){
			try{
				s_nVerAssetBundle = int.Parse( strVer );
			}
			catch( Exception e ){
				s_nVerAssetBundle = 0;
				Debug.LogWarning( "% [ASSET BUNDLE VERSION] s_strAssetFileForVersion parse fail : " + e.Message );
			}
		}

		// アセットバンドル
		string strSaveDataNum  = LoadFromAssetManager( s_strAssetFileForNum );
		string strSaveDataData = LoadFromAssetManager( s_strAssetFileForData );
		// Entries load only when both files were read. If either is missing, the dictionary keeps
		// its current contents.
		if( (strSaveDataNum != null) && (strSaveDataData != null) ){
			int dataNum = 0;
			try{
				dataNum = int.Parse( strSaveDataNum );
			}
			catch( Exception e ){
				dataNum = 0;
				Debug.LogWarning( "% [ASSET BUNDLE VERSION] s_strAssetFileForNum parse fail : " + e.Message );
			}
			// The count file and data file are written apart, so dataNum can exceed the parts;
			// the loop stops at the last part.
			string[] arrSaveData = strSaveDataData.Split( SaveDataMgr.s_cSepObj.ToCharArray() );
			// Example: a count of "3" with data that splits into 2 parts loads 2 entries. A count
			// of "1" with 2 parts loads only the first. Dictionary.Add throws on a repeated file
			// name.
			for( int i=0; i<dataNum && i<arrSaveData.Length; i++ ){
				AssetBundleVersionInfo abv = new AssetBundleVersionInfo();
				abv.LoadDataString( arrSaveData[i] );
				s_oDictAssetBundleInfo.Add( abv.FileName, abv );
			}
		}

		return true;
	}

	public static bool LoadAssetBundle()
	{
		// First clears the dictionary and sets the version to -1, so the version stays -1 when the
		// version file is missing. Unlike LoadAll, a non-numeric version or count file makes
		// int.Parse throw out of this method.
		ResetAssetBundle();

		// アセットバンドルバージョン
		string strVer = LoadFromAssetManager( s_strAssetFileForVersion );
		if( strVer != null ){
			s_nVerAssetBundle = int.Parse( strVer );
		}

		// アセットバンドル
		string strSaveDataNum  = LoadFromAssetManager( s_strAssetFileForNum );
		string strSaveDataData = LoadFromAssetManager( s_strAssetFileForData );
		if( (strSaveDataNum != null) && (strSaveDataData != null) ){
			int dataNum = int.Parse( strSaveDataNum );
			string[] arrSaveData = strSaveDataData.Split( SaveDataMgr.s_cSepObj.ToCharArray() );
			for( int i=0; i<dataNum && i<arrSaveData.Length; i++ ){
				AssetBundleVersionInfo abv = new AssetBundleVersionInfo();
				abv.LoadDataString( arrSaveData[i] );
				s_oDictAssetBundleInfo.Add( abv.FileName, abv );
			}
		}

        return true;
	}

	public static void ResetAll()
	{
		// Clears both dictionaries in memory and sets the versions to 0 for master data and -1 for
		// asset bundles. The DB rows and saved files are left as they are.
		SetMasterDataLoaded(false);
		InvalidateMasterDataVersion();
		s_oDictMasterDataInfo.Clear();

		InvalidateAssetBundleVersion();
		s_oDictAssetBundleInfo.Clear();
	}
	public static void ResetAssetBundle()
	{
		InvalidateAssetBundleVersion();
		s_oDictAssetBundleInfo.Clear();
	}

	public static bool IsMasterDataLoaded()
	{
		return true;
	}
	public static void SetMasterDataLoaded( bool flag )
	{
	}
	
	public static void InvalidateMasterDataVersion()
	{
		s_nVerMasterData = 0;
	}
	/// <summary>
	/// Name is the table's primary key, so this replaces any earlier control row. The content
	/// column is written empty.
	/// </summary>
	public static bool UpdateMasterDataVersion( int ver )
	{
		s_nVerMasterData = ver;
        Dictionary<string, object> dict = new Dictionary<string, object>();   //  挿入するデータ
        dict.Add(s_strMasterColumnName, s_strMasterVersionName);    // Key
        dict.Add(s_strMasterColumnVersion, s_nVerMasterData);
        dict.Add(s_strMasterColumnContent, string.Empty);           // 読み込んだときに作る
		NpLocalDbController.insertOrReplace( s_strMasterTableName, dict );
		return true;
	}

	/// <summary>
	/// Returns 0 for a table that is not yet recorded.
	/// </summary>
	public static int GetMasterDataVersion( MasterDataVersionInfo info )
	{
		if( !s_oDictMasterDataInfo.ContainsKey( info.TableName ) ){
			return 0;   // FIRST TIME
		}
		return s_oDictMasterDataInfo[ info.TableName ].Version;
	}
	
	/// <summary>
	/// Replaces both the in-memory entry and the DB row for the table name. The row holds only the
	/// name, version and raw JSON, not Rows or the byte array.
	/// </summary>
	public static bool UpdateMasterDataInfoVersion( MasterDataVersionInfo info )	
	{
		if( s_oDictMasterDataInfo.ContainsKey( info.TableName ) ){
			s_oDictMasterDataInfo.Remove( info.TableName );
		}
		s_oDictMasterDataInfo.Add( info.TableName, info );

		Dictionary<string, object> dict = new Dictionary<string, object>();
        dict.Add(s_strMasterColumnName, info.TableName);    // Key
        dict.Add(s_strMasterColumnVersion, info.Version);
        dict.Add(s_strMasterColumnContent, info.StrJSON);   // 生データ
		NpLocalDbController.insertOrReplace(s_strMasterTableName, dict);

		return true;
	}
	
	public static void InvalidateAssetBundleVersion()
	{
		s_nVerAssetBundle = -1;
	}
	public static bool UpdateAssetBundleVersion( int ver )
	{
		s_nVerAssetBundle = ver;
		SaveToAssetManager( s_strAssetFileForVersion, s_nVerAssetBundle.ToString() );

		return true;
	}

	/// <summary>
	/// True for a file name that is not recorded, or when the stored version differs from
	/// info.VersionNo.
	/// </summary>
	public static bool CheckAssetBundleVersionInfoUpdated( AssetBundleVersionInfo info )
	{
		if( !s_oDictAssetBundleInfo.ContainsKey( info.FileName ) ) return true;
		AssetBundleVersionInfo abv = s_oDictAssetBundleInfo[ info.FileName ];
		return abv.CheckVersionUpdated( info.VersionNo );
	}
	
	/// <summary>
	/// Stores the caller's object itself, so later changes to it show up in the dictionary. For
	/// example, three entries produce a count file of "3" and a data file with three strings joined
	/// by two separators.
	/// </summary>
	public static bool UpdateAssetBundleInfoVersion( AssetBundleVersionInfo info )	
	{
		// Addして更新する
		if( s_oDictAssetBundleInfo.ContainsKey( info.FileName ) ){
			s_oDictAssetBundleInfo.Remove( info.FileName );
		}
		s_oDictAssetBundleInfo.Add( info.FileName, info );
		
		StringBuilder strBld = new StringBuilder();
		int idx = 0;
		foreach( KeyValuePair< string, AssetBundleVersionInfo > keyVal in s_oDictAssetBundleInfo ){
			// The separator goes before every entry except the first, which matches the Split in
			// the load methods.
			if( idx > 0 ) strBld.Append( SaveDataMgr.s_cSepObj );
			++idx;
			strBld.Append( keyVal.Value.GetDataString() );
		}
		int num = s_oDictAssetBundleInfo.Count;

		// The count and data files are written one after the other. The load loops stop at
		// whichever is smaller, the count or the number of parts.
		SaveToAssetManager( s_strAssetFileForNum,  num.ToString() );
		SaveToAssetManager( s_strAssetFileForData, strBld.ToString() );

		return true;
	}

	private static string LoadFromAssetManager( string fileName )
	{
	    var path = AssetManager.SavPath() + "/" + fileName;

		string data = null;

		FileStream fileStream = null;
		try {
		    // Returns null when the file is absent, when LoadAllBytes gives null, or on an IO or
		    // isolated storage exception. Any other exception passes through to the caller.
		    if (File.Exists(path)) {
		        fileStream = new FileStream(path, FileMode.Open);
		        var bytes = AssetManager.LoadAllBytes(fileStream);
		        if (bytes != null) {
		            data = Encoding.UTF8.GetString(bytes);
		        }
		    }
		} catch (System.IO.IsolatedStorage.IsolatedStorageException) {
		} catch (IOException) {
		} finally {
			// Closing in finally releases the file handle even after an exception is swallowed.
			if (fileStream != null) fileStream.Close();
		}

		return data;
	}
	
	private static void SaveToAssetManager( string fileName, string strVal )
	{
	    var path = AssetManager.SavPath() + "/" + fileName;


		// Encodes as UTF-8, matching the decoding in LoadFromAssetManager.
		byte[] data = Encoding.UTF8.GetBytes(strVal);
		AssetManager.SaveWrite(path, data);
	}
}
