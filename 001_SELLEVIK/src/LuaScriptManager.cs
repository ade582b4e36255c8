/*
 * Keeps compiled Lua script bytes in memory and serves them to the Lua runtime by name. The first
 * read of Instance during play creates a host GameObject with this component. That same read
 * registers a file loader that reads back through the instance. LoadLuaScripts fills the table
 * from Resources and then from an asset bundle. Lookups hash the requested name so that it matches
 * the stored asset names.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using SELLEVIK.Chopin.Script;
using SELLEVIK.Chopin.Core;
using UniLua;

public class LuaScriptManager : MonoBehaviour
{
	// Dictionary holding all of the Lua scripts encoded as Crc32 -> Data/byte[]
	private Dictionary<string, byte[]> m_scriptData = new Dictionary<string, byte[]>();

	// Scriptmanager instance
	static LuaScriptManager _instance = null;
	static readonly object padlock = new object();
	public static LuaScriptManager Instance
	{
		get
		{
			lock(padlock)
			{
				// Outside play mode no instance is created and null is returned.
				if( _instance == null && Application.isPlaying )
				{
					GameObject fab = new GameObject( "SINGLETON::LuaScriptManager" );
					_instance = fab.AddComponent<LuaScriptManager>();

					CpLuaFileUtility.AddLoader( new ElestoLuaFileLoader() );
				}

				return _instance;
			}
		}
	}

	public void CreateInstance()
	{
		Debug.Log( "LuaScriptManager::CreateInstance" );
	}

	class ElestoLuaFileLoader : ICpLuaFileLoader
	{
		public Stream OpenFile(string file_name)
		{
			return new MemoryStream( LuaScriptManager.Instance.GetData( file_name ) );
		}

		public bool Readable(string file_name)
		{
			return LuaScriptManager.Instance.Exists( file_name );
		}
	}

	public void ClearScriptData()
	{
		m_scriptData.Clear();
	}

	/// <summary>
	/// Bundle entries are loaded second, so a bundle script with the same name replaces the one
	/// from Resources.
	/// </summary>
	public void LoadLuaScripts()
	{
		LoadScriptDataFromResources();
		LoadScriptDataFromBundle();
	}

	void LoadScriptDataFromBundle()
	{
		UnityEngine.AssetBundle bundle_scripts = AssetManager.OpenAssetBundle( "System/ScriptData", false, true );
		if( bundle_scripts == null )
		{
			return;
		}

		Object[] lua_scripts = bundle_scripts.LoadAll( typeof(TextAsset) );
		foreach( Object script in lua_scripts )
		{
			if( script.name.Contains("__data") == false )
			{
				m_scriptData[ script.name ] = ( (TextAsset)script ).bytes;
			}
		}

		// The byte arrays are already held in the table, so the bundle is unloaded together with
		// its loaded assets.
		bundle_scripts.Unload( true );
		bundle_scripts = null;
	}

	void LoadScriptDataFromResources()
	{
		TextAsset[] lua_contents = Resources.LoadAll<TextAsset>( "LuaCompiled" );

		foreach( TextAsset data in lua_contents )
		{
			m_scriptData[ data.name ] = data.bytes;
		}
	}
	
	public bool Exists( string name )
	{
		string crc_name = ConvertToCRC( name );

		if( m_scriptData.ContainsKey( crc_name ) == true )
			return true;

		return false;
	}
	
	public byte[] GetData( string name )
	{
		string crc_name = ConvertToCRC( name );

		if( m_scriptData.ContainsKey( crc_name ) == true )
			return m_scriptData[ crc_name ];

		return null;
	}
	
	private string ConvertToCRC( string name )
	{
		// A trailing ".lua" is dropped first, so "main.lua" and "main" give the same key.
		if( name.EndsWith(".lua") == true )
			name = name.Substring( 0, name.Length - 4 );

		return CpCrc32.Compute( name ).ToString();
	}
}
