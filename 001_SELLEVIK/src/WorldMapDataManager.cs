using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The world map's data, kept across screens: the map data (paths, objects and actions, read from
/// the "MapData" and "ActionData" texts), the user's progress on each path (the server's map data,
/// raised to the stages the user has cleared), the user's use of the map's actions, the last place
/// the player stood, and the preloaded world map object. It sends the changed progress and actions
/// to the server with the next world request (or on its own).
/// </summary>
public class WorldMapDataManager : MonoBehaviour
{
	/// <summary>
	/// Paths the game names by purpose.
	/// </summary>
	public enum PathType
	{
		TUTORIAL = 0,
	}

	/// <summary>
	/// The world position of the chaos world's events; while one runs, the solo tower is closed.
	/// </summary>
	public const int CHAOS_WORLD_POSITION = 9000;

	private const string MAP_BUNDLE = "WorldMap/WorldMapData";
	private const string PREFAB_FOLDER = "WorldMap/MapObjects/";
	private const string LAST_PATH_KEY = "WorldMapLastPath";
	private const string LAST_NODE_KEY = "WorldMapLastNode";

	private static WorldMapDataManager s_instance;

	private GameObject m_worldMapObj;
	private Dictionary<int, MapPath> m_paths;
	private List<WorldMapAction> m_actions = new List<WorldMapAction>();
	private string m_mapText;
	private bool m_loadingStarted;
	private bool m_finishedLoading;
	private bool m_focusOnPlayer = true;
	private bool m_forceAllProgression;
	private int m_uniqueObjectCounter;
	private int m_lastPath = -1;
	private int m_lastNode = -1;
	private Dictionary<int, WorldMapActionInfo> m_actionSnapshotSource;
	private Dictionary<int, int[]> m_actionSnapshot = new Dictionary<int, int[]>();

	public static WorldMapDataManager Instance
	{
		get
		{
			if (s_instance == null)
			{
				GameObject go = new GameObject("SINGLETON::WorldMapDataManager");
				s_instance = go.AddComponent<WorldMapDataManager>();
				DontDestroyOnLoad(go);
			}
			return s_instance;
		}
	}

	public static bool IsCreated
	{
		get { return s_instance != null; }
	}

	void Awake()
	{
		m_lastPath = PlayerPrefs.GetInt(LAST_PATH_KEY, -1);
		m_lastNode = PlayerPrefs.GetInt(LAST_NODE_KEY, -1);
	}

	/// <summary>
	/// The world map object, once preloaded.
	/// </summary>
	public GameObject WorldMapObj
	{
		get { return m_worldMapObj; }
	}

	public GameObject WorldMap
	{
		get { return m_worldMapObj; }
	}

	/// <summary>
	/// The paths of the loaded world map by number (null until it is loaded).
	/// </summary>
	public Dictionary<int, MapPath> MapPaths
	{
		get { return m_paths; }
	}

	/// <summary>
	/// The event banner the world screen shows now.
	/// </summary>
	public ScreenWorldMap.EVENT_BANNER_TYPE NowEventBannerType { get; set; }

	// ---- loading ----

	/// <summary>
	/// Reads the map data and makes the world map object (inactive until its screen shows it).
	/// </summary>
	public IEnumerator PreloadMapAssets()
	{
		if (m_loadingStarted)
		{
			while (!m_finishedLoading)
			{
				yield return null;
			}
			yield break;
		}
		m_loadingStarted = true;
		yield return null;
		m_mapText = LoadMapText("MapData");
		LoadActions(LoadMapText("ActionData"));
		if (m_worldMapObj == null)
		{
			m_worldMapObj = Instantiate(Resources.Load("WorldMap/WorldMap")) as GameObject;
			m_worldMapObj.name = "WorldMap";
			if (m_worldMapObj.GetComponent<global::WorldMap>() == null)
			{
				m_worldMapObj.AddComponent<global::WorldMap>();
			}
			DontDestroyOnLoad(m_worldMapObj);
			m_worldMapObj.SetActive(false);
		}
		m_finishedLoading = true;
	}

	/// <summary>
	/// True once the map data is read and the world map object made (asking starts the loading
	/// when nothing started it yet).
	/// </summary>
	public bool IsFinishedLoadingAssets()
	{
		if (!m_loadingStarted)
		{
			StartCoroutine(PreloadMapAssets());
		}
		return m_finishedLoading;
	}

	public bool IsDataManagerReady()
	{
		return IsFinishedLoadingAssets() && masterDataManager.Instance.worldQuestData != null;
	}

	public bool IsWorldMapLoaded()
	{
		if (m_worldMapObj == null)
		{
			return false;
		}
		global::WorldMap world = m_worldMapObj.GetComponent<global::WorldMap>();
		return world != null && world.IsLoaded();
	}

	/// <summary>
	/// Whether the camera starts on the player when the map loads.
	/// </summary>
	public void SetCameraFocusOnPlayer(bool focus)
	{
		m_focusOnPlayer = focus;
	}

	public bool IsCameraFocusOnPlayer()
	{
		return m_focusOnPlayer;
	}

	/// <summary>
	/// Reads a map text from the world map bundle, or from the resources.
	/// </summary>
	public static string LoadMapText(string name)
	{
		TextAsset asset = null;
		if (APIAgent.Instance == null || APIAgent.Instance.IsUseAssetBundle)
		{
			asset = AssetManager.LoadGameObject(MAP_BUNDLE, name, typeof(TextAsset), true) as TextAsset;
		}
		if (asset == null)
		{
			asset = Resources.Load(name) as TextAsset;
		}
		return asset != null ? asset.text.Trim() : string.Empty;
	}

	/// <summary>
	/// Builds the paths and objects of a map text: the object counter, '&', then paths split by '$';
	/// a path is its header (number, branch path, branch progress), '#', and its objects split by
	/// '%'. Each object is made as the class its record names.
	/// </summary>
	public static Dictionary<int, MapPath> ParseMapData(string text, global::WorldMap world, out int uniqueObjectCounter)
	{
		Dictionary<int, MapPath> paths = new Dictionary<int, MapPath>();
		uniqueObjectCounter = 0;
		if (string.IsNullOrEmpty(text))
		{
			return paths;
		}
		string[] head = text.Split(new char[] { '&' }, 2);
		uniqueObjectCounter = int.Parse(head[0]);
		if (head.Length < 2 || head[1].Trim().Length == 0)
		{
			return paths;
		}
		foreach (string pathText in head[1].Split('$'))
		{
			string[] pathParts = pathText.Split('#');
			string[] header = pathParts[0].Split(',');
			MapPath path = new MapPath();
			path.SetBranchInfo(int.Parse(header[0]), int.Parse(header[1]), int.Parse(header[2]));
			if (pathParts.Length > 1 && pathParts[1].Trim().Length > 0)
			{
				foreach (string objText in pathParts[1].Split('%'))
				{
					path.AddObject(CreateMapObject(objText.Trim().Split(','), world));
				}
			}
			path.Sort();
			paths[path.GetPathNumber()] = path;
		}
		return paths;
	}

	private static MapObject CreateMapObject(string[] data, global::WorldMap world)
	{
		Type type = Type.GetType(data[1]);
		if (type == null || !typeof(MapObject).IsAssignableFrom(type))
		{
			type = typeof(MapObject);
		}
		return (MapObject)Activator.CreateInstance(type, new object[] { data, world });
	}

	/// <summary>
	/// Reads the map's actions, one a line: id, tag, required path, required progress, max count,
	/// wait seconds, value.
	/// </summary>
	private void LoadActions(string text)
	{
		m_actions.Clear();
		if (string.IsNullOrEmpty(text))
		{
			return;
		}
		foreach (string line in text.Split('\n'))
		{
			if (line.Trim().Length > 0)
			{
				m_actions.Add(new WorldMapAction(line.Trim().Split(',')));
			}
		}
	}

	/// <summary>
	/// Builds the world map's paths, puts the user's progress on them and hands them to the map.
	/// </summary>
	public Dictionary<int, MapPath> LoadMapPaths(global::WorldMap world)
	{
		m_paths = ParseMapData(m_mapText, world, out m_uniqueObjectCounter);
		foreach (MapPath path in m_paths.Values)
		{
			path.SetProgress(GetUserProgress(path));
		}
		world.BuildMap(m_paths, m_uniqueObjectCounter);
		return m_paths;
	}

	/// <summary>
	/// For the editor: the paths of the map file with every object revealed.
	/// </summary>
	public List<MapPath> LoadMapFromFile(global::WorldMap world)
	{
		if (m_mapText == null)
		{
			m_mapText = LoadMapText("MapData");
			LoadActions(LoadMapText("ActionData"));
		}
		return new List<MapPath>(LoadMapPaths(world).Values);
	}

	/// <summary>
	/// Every path is taken as fully progressed (for editing the map).
	/// </summary>
	public void ForceAllProgression()
	{
		m_forceAllProgression = true;
	}

	/// <summary>
	/// The user's progress on a path: the server's value, at least one past every stage the user
	/// has cleared on it.
	/// </summary>
	private int GetUserProgress(MapPath path)
	{
		int progress = 0;
		foreach (MapObject obj in path.GetObjectList())
		{
			if (m_forceAllProgression)
			{
				progress = Mathf.Max(progress, obj.GetUnlockProgress());
			}
			else if (obj.GetType() == MapObject.MapObjectType.LEVEL && masterDataManager.Instance.worldQuestData.IsStageClear(obj.GetID()))
			{
				progress = Mathf.Max(progress, obj.GetUnlockProgress() + 1);
			}
		}
		Dictionary<int, int> server = masterDataManager.Instance.worldQuestData.mapDataInfo;
		int saved;
		if (server != null && server.TryGetValue(path.GetPathNumber(), out saved))
		{
			progress = Mathf.Max(progress, saved);
		}
		return progress;
	}

	public int GetProgress(PathType type)
	{
		MapPath path;
		if (m_paths != null && m_paths.TryGetValue((int)type, out path))
		{
			return path.GetProgress();
		}
		Dictionary<int, int> server = masterDataManager.Instance.worldQuestData.mapDataInfo;
		int saved;
		return server != null && server.TryGetValue((int)type, out saved) ? saved : 0;
	}

	/// <summary>
	/// The area a path belongs to (its first area object's id).
	/// </summary>
	public static WorldQuestData.WORLD_AREA GetAreaByPath(int pathNumber)
	{
		MapPath path;
		if (Instance.m_paths != null && Instance.m_paths.TryGetValue(pathNumber, out path))
		{
			foreach (MapObject obj in path.GetObjectList())
			{
				if (obj.GetType() == MapObject.MapObjectType.AREA)
				{
					return (WorldQuestData.WORLD_AREA)obj.GetID();
				}
			}
		}
		return WorldQuestData.WORLD_AREA.NONE;
	}

	public void DestroyWorld()
	{
		if (m_worldMapObj != null)
		{
			Destroy(m_worldMapObj);
			m_worldMapObj = null;
		}
		m_paths = null;
		m_loadingStarted = false;
		m_finishedLoading = false;
	}

	/// <summary>
	/// Drops everything (a new sign-in builds it again).
	/// </summary>
	public void DestroyDataManager()
	{
		DestroyWorld();
		s_instance = null;
		Destroy(gameObject);
	}

	// ---- objects ----

	/// <summary>
	/// The prefab path of a map object of this kind and prefab number.
	/// </summary>
	public static string GetPrefrabFromID(MapObject.MapObjectType type, int id)
	{
		return PREFAB_FOLDER + type + "_" + id;
	}

	/// <summary>
	/// Makes a map object's game object under the map's object holder.
	/// </summary>
	public GameObject LoadPrefab(string path)
	{
		GameObject go = Instantiate(Resources.Load(path)) as GameObject;
		GameObject holder = GameObject.Find("MapObjects");
		if (holder != null)
		{
			go.transform.parent = holder.transform;
		}
		go.transform.localScale = Vector3.one;
		return go;
	}

	public WorldMapAction GetActionByID(int id)
	{
		foreach (WorldMapAction action in m_actions)
		{
			if (action.ID == id)
			{
				return action;
			}
		}
		return null;
	}

	public WorldMapAction GetActionByTag(string tag)
	{
		foreach (WorldMapAction action in m_actions)
		{
			if (action.Tag == tag)
			{
				return action;
			}
		}
		return null;
	}

	private MapObject FindObject(Predicate<MapObject> match)
	{
		if (m_paths == null)
		{
			return null;
		}
		foreach (MapPath path in m_paths.Values)
		{
			foreach (MapObject obj in path.GetObjectList())
			{
				if (match(obj))
				{
					return obj;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// The stage of the borg island (the experience stage).
	/// </summary>
	public MapObject GetBorgIslandMapObject()
	{
		WorldEventInfo borg = masterDataManager.Instance.worldQuestData.m_borgIslandInfo;
		if (borg == null)
		{
			return null;
		}
		return FindObject(o => o.GetType() == MapObject.MapObjectType.LEVEL && o.GetID() == borg.WorldStageId);
	}

	/// <summary>
	/// The battle arena on the map.
	/// </summary>
	public MapObject GetPVPMapObject()
	{
		return FindObject(o => o is MapObject_Glotama_BattleArena);
	}

	/// <summary>
	/// The stage the user can play to reach this path: the stage at (or last before) the path's
	/// progress; with followParent, on the path it branches off while that has not reached the
	/// branch yet.
	/// </summary>
	public MapObject GetAccessableDungeon(MapPath path, bool followParent = false)
	{
		if (path == null || m_paths == null)
		{
			return null;
		}
		MapPath target = path;
		MapPath parent;
		while (followParent && m_paths.TryGetValue(target.GetBranchFromPath(), out parent) && parent.GetProgress() < target.GetBranchFromProgress())
		{
			target = parent;
		}
		for (int i = target.GetProgress(); i >= 0; i--)
		{
			MapObject obj = target.GetObjectAt(i);
			if (obj != null && (obj.GetType() == MapObject.MapObjectType.LEVEL || obj.GetType() == MapObject.MapObjectType.DUNGEON))
			{
				return obj;
			}
		}
		return null;
	}

	/// <summary>
	/// Where a stage is: its path number and its place in the path's object list ([-1, -1] when
	/// the map has no such stage).
	/// </summary>
	public List<int> GetPathAndProgress(int stageId)
	{
		if (m_paths != null)
		{
			foreach (MapPath path in m_paths.Values)
			{
				List<MapObject> objects = path.GetObjectList();
				for (int i = 0; i < objects.Count; i++)
				{
					if (objects[i].GetType() == MapObject.MapObjectType.LEVEL && objects[i].GetID() == stageId)
					{
						return new List<int>() { path.GetPathNumber(), i };
					}
				}
			}
		}
		return new List<int>() { -1, -1 };
	}

	/// <summary>
	/// A cleared stage moves its path on when the path stands on it; with no map loaded (a quest
	/// resumed at the start) the map's paths are read, at the user's progress, and moved on alone.
	/// </summary>
	public void AdvancePathForStageID(int stageId)
	{
		if (m_paths == null)
		{
			m_paths = ParseMapData(LoadMapText("MapData"), null, out m_uniqueObjectCounter);
			foreach (MapPath each in m_paths.Values)
			{
				each.SetProgress(GetUserProgress(each));
			}
		}
		MapObject stage = FindObject(o => o.GetType() == MapObject.MapObjectType.LEVEL && o.GetID() == stageId);
		if (stage == null)
		{
			return;
		}
		MapPath path = m_paths[stage.GetPath()];
		if (path.GetProgress() == stage.GetUnlockProgress() && stage.GetWorld() != null)
		{
			stage.GetWorld().AdvancePathProgress(path.GetPathNumber(), true, true);
		}
		else if (path.GetProgress() == stage.GetUnlockProgress())
		{
			path.SetProgress(path.GetProgress() + 1);
		}
	}

	// ---- last place ----

	public void SetLastPathAndProgress(int stageId)
	{
		SetLastPathAndProgress(FindObject(o => o.GetType() == MapObject.MapObjectType.LEVEL && o.GetID() == stageId));
	}

	public void SetLastPathAndProgress(MapObject obj)
	{
		if (obj != null)
		{
			SetLastPathAndProgress(obj.GetPath(), obj.GetUnlockProgress());
		}
	}

	/// <summary>
	/// Where the player stood last ([-1, -1]: nowhere, the map starts at path 0's progress).
	/// </summary>
	public void SetLastPathAndProgress(int path, int node)
	{
		m_lastPath = path;
		m_lastNode = node;
		PlayerPrefs.SetInt(LAST_PATH_KEY, path);
		PlayerPrefs.SetInt(LAST_NODE_KEY, node);
		PlayerPrefs.Save();
	}

	public MapObject GetLastLocation()
	{
		MapPath path;
		if (m_paths != null && m_lastPath >= 0 && m_paths.TryGetValue(m_lastPath, out path))
		{
			return path.GetObjectAt(m_lastNode);
		}
		return null;
	}

	// ---- actions the user used ----

	/// <summary>
	/// The user's record of an action of the object with this unique id (made on first use).
	/// </summary>
	public WorldMapUsedAction GetUsedActionInfo(int uniqueId, int actionId)
	{
		WorldQuestData data = masterDataManager.Instance.worldQuestData;
		if (data.mapActionInfo == null)
		{
			data.mapActionInfo = new Dictionary<int, WorldMapActionInfo>();
		}
		TakeActionSnapshot();
		WorldMapActionInfo info;
		if (!data.mapActionInfo.TryGetValue(uniqueId, out info))
		{
			info = new WorldMapActionInfo();
			info.ActionID = actionId;
			data.mapActionInfo.Add(uniqueId, info);
		}
		return new WorldMapUsedAction(info);
	}

	/// <summary>
	/// Remembers the server's records, to tell the user's changes from them.
	/// </summary>
	private void TakeActionSnapshot()
	{
		Dictionary<int, WorldMapActionInfo> current = masterDataManager.Instance.worldQuestData.mapActionInfo;
		if (current == m_actionSnapshotSource)
		{
			return;
		}
		m_actionSnapshotSource = current;
		m_actionSnapshot.Clear();
		foreach (KeyValuePair<int, WorldMapActionInfo> pair in current)
		{
			m_actionSnapshot[pair.Key] = new int[] { pair.Value.CurrentCount, pair.Value.LastTimeStamp, pair.Value.ExtraValue };
		}
	}

	public bool HasUpdatedActionData()
	{
		Dictionary<int, WorldMapActionInfo> current = masterDataManager.Instance.worldQuestData.mapActionInfo;
		if (current == null)
		{
			return false;
		}
		TakeActionSnapshot();
		foreach (KeyValuePair<int, WorldMapActionInfo> pair in current)
		{
			int[] saved;
			if (!m_actionSnapshot.TryGetValue(pair.Key, out saved) || saved[0] != pair.Value.CurrentCount || saved[1] != pair.Value.LastTimeStamp || saved[2] != pair.Value.ExtraValue)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The user's action records as the server keeps them ("ActionData").
	/// </summary>
	public Dictionary<string, object> SaveActionData
	{
		get
		{
			Dictionary<string, object> result = new Dictionary<string, object>();
			Dictionary<int, WorldMapActionInfo> current = masterDataManager.Instance.worldQuestData.mapActionInfo;
			if (current != null)
			{
				foreach (KeyValuePair<int, WorldMapActionInfo> pair in current)
				{
					result.Add(pair.Key.ToString(), new Dictionary<string, object>()
					{
						{ "ActionID", pair.Value.ActionID },
						{ "CurrentCount", pair.Value.CurrentCount },
						{ "LastTimeStamp", pair.Value.LastTimeStamp },
						{ "ExtraValue", pair.Value.ExtraValue },
					});
				}
			}
			return result;
		}
	}

	// ---- progress to the server ----

	/// <summary>
	/// A path's progress changed on the map.
	/// </summary>
	public void SetPathDataUpdated()
	{
		SaveData(false);
	}

	/// <summary>
	/// True when a path's progress differs from what the server has.
	/// </summary>
	public bool HasUpdatedPathData()
	{
		if (m_paths == null)
		{
			return false;
		}
		Dictionary<int, int> server = masterDataManager.Instance.worldQuestData.mapDataInfo;
		foreach (MapPath path in m_paths.Values)
		{
			int saved;
			if (server == null || !server.TryGetValue(path.GetPathNumber(), out saved) || saved != path.GetProgress())
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The progress of every path as the server keeps it ("MapData").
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
	/// Keeps the player's place on the device; the progress and actions go with the next world
	/// request.
	/// </summary>
	public void SaveData(bool keepLocation)
	{
		if (keepLocation && m_worldMapObj != null)
		{
			global::WorldMap world = m_worldMapObj.GetComponent<global::WorldMap>();
			WorldMapAvatar avatar = world != null ? world.GetWorldmapAvatar() : null;
			if (avatar != null && avatar.GetCurrentLocation() != null)
			{
				SetLastPathAndProgress(avatar.GetCurrentLocation());
			}
		}
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Sends the changed progress and actions now, with no screen waiting for the answer.
	/// </summary>
	public void SaveDataInBackground()
	{
		SaveData(true);
		if (APIAgent.Instance != null && (HasUpdatedPathData() || HasUpdatedActionData()))
		{
			APIAgent.Instance.Access(APIAccessId.ID.WORLD_MAP_ACTION_UPDATE);
		}
	}
}
