using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The tower map's data: the map of the running tower event's type (its "TowerMapData" text), the
/// user's progress on its paths (the server's tower map data), the node the player stood on last,
/// and the request that enters the tower.
/// </summary>
public class TowerMapDataManager : MonoBehaviour
{
	/// <summary>
	/// The towers, one map each.
	/// </summary>
	public enum TOWER_TYPE
	{
		FIRE = 1,
		WATER,
		EARTH,
		LIGHT,
		DARK,
		COLLABORATION,
		ALL_ATTRIBUTES,
	}

	private const string LAST_PATH_KEY = "TowerMapLastPath";
	private const string LAST_NODE_KEY = "TowerMapLastNode";

	private static TowerMapDataManager s_instance;

	private GameObject m_towerMapObj;
	private Dictionary<int, MapPath> m_paths;
	private Dictionary<int, int> m_serverProgress = new Dictionary<int, int>();
	private bool m_dataLoaded;
	private bool m_forceAllProgression;
	private Action m_enterSuccess;
	private Action m_enterFail;

	public static TowerMapDataManager Instance
	{
		get
		{
			if (s_instance == null)
			{
				GameObject go = new GameObject("SINGLETON::TowerMapDataManager");
				s_instance = go.AddComponent<TowerMapDataManager>();
				DontDestroyOnLoad(go);
			}
			return s_instance;
		}
	}

	/// <summary>
	/// The loaded tower map's object (null while no tower map is in the scene).
	/// </summary>
	public GameObject TowerMap
	{
		get
		{
			if (m_towerMapObj == null)
			{
				global::TowerMap map = FindObjectOfType(typeof(global::TowerMap)) as global::TowerMap;
				m_towerMapObj = map != null ? map.gameObject : null;
			}
			return m_towerMapObj;
		}
	}

	public bool IsDataManagerReady()
	{
		return m_dataLoaded;
	}

	public bool IsWorldMapLoaded()
	{
		GameObject map = TowerMap;
		WorldMap world = map != null ? map.GetComponent<WorldMap>() : null;
		return world != null && world.IsLoaded();
	}

	/// <summary>
	/// The tower of the running tower event (by its tribe).
	/// </summary>
	public TOWER_TYPE GetCurrentTowerType()
	{
		WorldTowerEventInfo info = masterDataManager.Instance.worldQuestData.towerEventInfo;
		int tribe = info != null ? info.EventTribe : 0;
		return Enum.IsDefined(typeof(TOWER_TYPE), tribe) ? (TOWER_TYPE)tribe : TOWER_TYPE.FIRE;
	}

	/// <summary>
	/// Takes the server's tower map data (world 2's "MapData": path number to progress), in its
	/// "worldMapActionInfo" or not, as the world map's reader takes it.
	/// </summary>
	public void LoadMapDataFromJson(JSONObject json)
	{
		m_serverProgress.Clear();
		JSONObject mapData = (json.GetJSONObject("worldMapActionInfo") ?? json).GetJSONObject("MapData");
		if (mapData != null && mapData.keys != null)
		{
			foreach (string key in mapData.keys)
			{
				int path;
				if (int.TryParse(key, out path))
				{
					m_serverProgress[path] = mapData.GetInt(key, 0);
				}
			}
		}
		if (m_paths != null)
		{
			foreach (MapPath path in m_paths.Values)
			{
				int progress;
				if (m_serverProgress.TryGetValue(path.GetPathNumber(), out progress) && progress > path.GetProgress())
				{
					path.SetProgress(progress);
				}
			}
		}
		m_dataLoaded = true;
	}

	/// <summary>
	/// Asks the server for the tower's map data; calls success once it is in, fail otherwise.
	/// </summary>
	public void APIToEnterTowerMap(Action success, Action fail)
	{
		m_enterSuccess = success;
		m_enterFail = fail;
		APIAgent.Instance.Access(APIAccessId.ID.WORLD_GET_TOWER_MAP_INFO, this, "OnEnterTowerMapSuccess", "OnEnterTowerMapFail");
	}

	private void OnEnterTowerMapSuccess()
	{
		m_dataLoaded = true;
		if (m_enterSuccess != null)
		{
			m_enterSuccess();
		}
	}

	private void OnEnterTowerMapFail()
	{
		if (m_enterFail != null)
		{
			m_enterFail();
		}
	}

	/// <summary>
	/// The folder of a tower's map data.
	/// </summary>
	private static string GetTypeFolder(TOWER_TYPE type)
	{
		return type == TOWER_TYPE.COLLABORATION ? "Collaboration/" : type == TOWER_TYPE.ALL_ATTRIBUTES ? "AllAttributes/" : type.ToString().Substring(0, 1) + type.ToString().Substring(1).ToLower() + "/";
	}

	/// <summary>
	/// Builds the running tower's paths, puts the user's progress on them and hands them to the map.
	/// </summary>
	public Dictionary<int, MapPath> LoadMapPaths(WorldMap world)
	{
		return LoadPaths(world, GetCurrentTowerType());
	}

	/// <summary>
	/// For the editor: the paths of one tower's map file with every object revealed.
	/// </summary>
	public List<MapPath> LoadMapFromFile(WorldMap world, TOWER_TYPE type)
	{
		return new List<MapPath>(LoadPaths(world, type).Values);
	}

	private Dictionary<int, MapPath> LoadPaths(WorldMap world, TOWER_TYPE type)
	{
		m_towerMapObj = world.gameObject;
		int counter;
		m_paths = WorldMapDataManager.ParseMapData(WorldMapDataManager.LoadMapText(GetTypeFolder(type) + "TowerMapData"), world, out counter);
		foreach (MapPath path in m_paths.Values)
		{
			int progress = 0;
			if (m_forceAllProgression)
			{
				foreach (MapObject obj in path.GetObjectList())
				{
					progress = Mathf.Max(progress, obj.GetUnlockProgress());
				}
			}
			else
			{
				m_serverProgress.TryGetValue(path.GetPathNumber(), out progress);
			}
			path.SetProgress(progress);
		}
		world.BuildMap(m_paths, counter);
		return m_paths;
	}

	public void ForceAllProgression()
	{
		m_forceAllProgression = true;
	}

	/// <summary>
	/// A cleared tower stage moves its path on when the path stands on it.
	/// </summary>
	public void AdvancePathForStageID(int stageId)
	{
		GameObject map = TowerMap;
		WorldMap world = map != null ? map.GetComponent<WorldMap>() : null;
		MapObject stage = world != null ? world.GetMapObjectFromStageId(stageId) : null;
		if (stage == null)
		{
			return;
		}
		MapPath path = stage.GetPathObject();
		if (path != null && path.GetProgress() == stage.GetUnlockProgress())
		{
			world.AdvancePathProgress(path.GetPathNumber(), true, true);
		}
	}

	/// <summary>
	/// A path's progress changed on the tower map.
	/// </summary>
	public void SetPathDataUpdated()
	{
		PlayerPrefs.Save();
	}

	public bool HasUpdatedPathData()
	{
		if (m_paths == null)
		{
			return false;
		}
		foreach (MapPath path in m_paths.Values)
		{
			int saved;
			if (!m_serverProgress.TryGetValue(path.GetPathNumber(), out saved) || saved != path.GetProgress())
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The progress of every tower path as the server keeps it ("MapData").
	/// </summary>
	public Dictionary<string, object> SavePathData
	{
		get
		{
			Dictionary<string, object> result = new Dictionary<string, object>();
			if (m_paths != null)
			{
				foreach (MapPath path in m_paths.Values)
				{
					result.Add(path.GetPathNumber().ToString(), path.GetProgress());
				}
			}
			return result;
		}
	}

	/// <summary>
	/// The stage the player starts from: its path and node become the last used.
	/// </summary>
	public void SetLastPathAndProgress(int stageId)
	{
		GameObject map = TowerMap;
		WorldMap world = map != null ? map.GetComponent<WorldMap>() : null;
		MapObject stage = world != null ? world.GetMapObjectFromStageId(stageId) : null;
		if (stage != null)
		{
			SetLastPathAndProgress(stage.GetPath(), stage.GetUnlockProgress());
		}
	}

	public void SetLastPathAndProgress(int path, int node)
	{
		PlayerPrefs.SetInt(LAST_PATH_KEY, path);
		PlayerPrefs.SetInt(LAST_NODE_KEY, node);
		PlayerPrefs.Save();
	}

	public int GetLastPathUsed()
	{
		return PlayerPrefs.GetInt(LAST_PATH_KEY, 0);
	}

	public int GetLastNodeUsed()
	{
		return PlayerPrefs.GetInt(LAST_NODE_KEY, 0);
	}
}
