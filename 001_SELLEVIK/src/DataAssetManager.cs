using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads the game's data tables (table assets such as MessageTable) by name and keeps them: from
/// the master data bundle once it is downloaded (MasterData/MasterData.zip, unpacked in the data
/// folder), a table it does not hold from the resources.
/// </summary>
public class DataAssetManager : MonoBehaviour
{
	private const string MASTER_DATA_BUNDLE = "MasterData/MasterData";

	private static DataAssetManager s_instance = null;
	private Dictionary<string, ScriptableObject> m_tables = new Dictionary<string, ScriptableObject>();
	private bool m_allTablesLoaded = false;

	public static DataAssetManager Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = (DataAssetManager)FindObjectOfType(typeof(DataAssetManager));
				if (s_instance == null)
				{
					GameObject go = new GameObject("SINGLETON::DataAssetManager");
					s_instance = go.AddComponent<DataAssetManager>();
					DontDestroyOnLoad(go);
				}
			}
			return s_instance;
		}
	}

	public DataAssetManager GetInstance()
	{
		return Instance;
	}

	/// <summary>
	/// True once every table is loaded (LoadAllTables_Sync).
	/// </summary>
	public bool AreTablesLoaded()
	{
		return m_allTablesLoaded;
	}

	/// <summary>
	/// Loads one table, from the folder path under the resources when one is given, over one
	/// frame. A table that is not there is left unloaded and reported.
	/// </summary>
	public IEnumerator LoadTable_Async(string tableName, string path = null)
	{
		yield return null;
		string assetPath = string.IsNullOrEmpty(path) ? tableName : path + "/" + tableName;
		AssetBundle bundle = AssetManager.OpenAssetBundle(MASTER_DATA_BUNDLE);
		ScriptableObject table = Load(bundle, tableName, assetPath, System.Type.GetType(tableName));
		if (bundle != null)
		{
			bundle.Unload(false);
		}
		if (table == null)
		{
			Debug.LogWarning("DataAssetManager: table " + tableName + " not found");
			yield break;
		}
		m_tables[tableName] = table;
	}

	/// <summary>
	/// Loads at once every data table the game has (each ScriptableObject class named ...Table),
	/// from the master data bundle or the top of the resources, and marks the tables loaded.
	/// </summary>
	public void LoadAllTables_Sync()
	{
		AssetBundle bundle = AssetManager.OpenAssetBundle(MASTER_DATA_BUNDLE);
		foreach (System.Type type in typeof(DataAssetManager).Assembly.GetTypes())
		{
			if (type.IsAbstract || !type.IsSubclassOf(typeof(ScriptableObject)) || !type.Name.EndsWith("Table"))
			{
				continue;
			}
			ScriptableObject table = Load(bundle, type.Name, type.Name, type);
			if (table != null)
			{
				m_tables[type.Name] = table;
			}
		}
		if (bundle != null)
		{
			bundle.Unload(false);
		}
		m_allTablesLoaded = true;
	}

	// The table from the bundle when it holds it, else from the resources at assetPath.
	private static ScriptableObject Load(AssetBundle bundle, string tableName, string assetPath, System.Type type)
	{
		if (bundle != null && bundle.Contains(tableName))
		{
			return bundle.Load(tableName, type) as ScriptableObject;
		}
		return Resources.Load(assetPath, type) as ScriptableObject;
	}

	/// <summary>
	/// Drops a loaded table, so the next load reads it again.
	/// </summary>
	public void DeleteTable(string tableName)
	{
		if (m_tables.Remove(tableName))
		{
			m_allTablesLoaded = false;
		}
	}

	/// <summary>
	/// A loaded table by name, or null.
	/// </summary>
	public ScriptableObject GetTable(string tableName)
	{
		ScriptableObject table;
		m_tables.TryGetValue(tableName, out table);
		return table;
	}
}
