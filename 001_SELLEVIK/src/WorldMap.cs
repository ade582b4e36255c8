using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The world map in the scene: its paths and objects (from WorldMapDataManager), the camera the
/// user pans and zooms, taps on objects, the player's avatar, and the queue of map events
/// (story events, waits, checks for new events) played one after another.
/// </summary>
public class WorldMap : MonoBehaviour
{
	/// <summary>
	/// What the map is doing: loading, handing out rewards, playing events, waiting for the user,
	/// or letting an object drive it.
	/// </summary>
	public enum MapState
	{
		LOAD = 0,
		REWARD,
		EVENT,
		FREE,
		OBJECT_CONTROL,
	}

	/// <summary>
	/// The UI panels over the map that map objects put widgets on.
	/// </summary>
	public enum PanelType
	{
		NORMAL,
		TOP,
	}

	public enum MapType
	{
		WORLD,
		TOWER,
	}

	/// <summary>
	/// Zoom scale of this screen against the 768 wide layout the zoom values were made for.
	/// </summary>
	public static float ZOOM_SCALE = 1f;

	// How far a touch may move and still count as a tap, in pixels.
	private const float TAP_DISTANCE = 20f;
	// Objects within this distance of one another stand on the same node.
	private const float SAME_NODE_DISTANCE = 0.1f;
	// Past this zoom out share, the map shows the guide boards of its spots.
	private const float BOARD_ZOOM_OUT = 0.5f;

	public float m_MinZoom = 2f;
	public float m_MaxZoom = 10f;
	public Transform m_Root;
	public GameObject m_CameraObject;
	public GameObject m_CurrentLocationMarker;
	public Material m_LineMaterial;
	public GameObject m_NGUIAttachPoint;
	public GameObject m_NGUIAttachPointTop;
	[SerializeField]
	protected float m_StartingZoomPercent = 0.5f;

	protected MapType m_mapType = MapType.WORLD;
	protected MapState m_State = MapState.LOAD;
	protected Dictionary<int, MapObject> m_adventMapObjects;
	protected List<MapObject> m_refreshableObjects;
	protected float m_localScaleFactor = 1f;
	protected PathCreator m_pathCreator;
	protected MapTapLocator m_mapTapLocator;
	protected LineRenderer m_LineRenderer;
	protected GameObject m_animationsPrefab;
	protected Camera m_MapCamera;
	protected Vector3 m_workingVector;
	protected Vector2 m_touchUpPosition;
	protected Vector3 m_accelVector;
	protected bool m_visibilityLoaded;
	protected List<MapEvent> m_mapEvents;
	protected WorldMapEventManager m_eventManager;
	protected Dictionary<int, MapPath> m_Paths;
	protected int m_lastPathUsed;
	protected int m_lastNodeUsed;
	protected WorldMapAvatar m_playerAvatar;
	protected List<WorldEventInfo> m_newEventList;

	private bool m_editMode;
	private bool m_forceControl;
	private bool m_objectControl;
	private bool m_eventsPausedByObject;
	private bool m_screenChangeComplete;
	private int m_uniqueObjectID;
	private bool m_touching;
	private Vector2 m_touchStart;
	private Vector3 m_lastTouchWorld;
	private float m_pinchDistance;
	private Vector2 m_cameraMin = new Vector2(float.MinValue, float.MinValue);
	private Vector2 m_cameraMax = new Vector2(float.MaxValue, float.MaxValue);
	private MapEventFocusCamera m_cameraMove;
	private List<BoxCollider> m_uiColliders = new List<BoxCollider>();
	private List<GameObject> m_zoomOutBoards = new List<GameObject>();
	private List<List<Vector3>> m_pathLines = new List<List<Vector3>>();

	public MapState CurrentMapState
	{
		get { return m_State; }
	}

	void Start()
	{
		m_mapType = MapType.WORLD;
		m_State = MapState.LOAD;
		m_adventMapObjects = new Dictionary<int, MapObject>();
		m_refreshableObjects = new List<MapObject>();
		m_mapEvents = new List<MapEvent>();
		m_newEventList = new List<WorldEventInfo>();
		if (m_Root == null)
		{
			m_Root = transform;
		}
		float oldscale = m_Root.localScale.x;
		// The root follows the screen height, as the tower map does.
		m_Root.localScale = new Vector3(2.0f / UIUtil.ScreenHeight, 2.0f / UIUtil.ScreenHeight, 2.0f / UIUtil.ScreenHeight);
		m_localScaleFactor = oldscale != 0f ? m_Root.localScale.x / oldscale : 1f;

		m_pathCreator = GetComponent<PathCreator>();
		m_mapTapLocator = GetComponent<MapTapLocator>();
		m_LineRenderer = GetComponent<LineRenderer>() ?? gameObject.AddComponent<LineRenderer>();
		m_LineRenderer.material = m_LineMaterial;

		ZOOM_SCALE = 768f / UIUtil.ScreenWidth;
		m_MinZoom = m_MinZoom * ZOOM_SCALE;
		m_MaxZoom = m_MaxZoom * ZOOM_SCALE;
		m_MapCamera = m_CameraObject != null ? m_CameraObject.GetComponent<Camera>() : null;
		if (m_MapCamera == null)
		{
			m_MapCamera = Camera.main;
		}
		if (m_MapCamera != null)
		{
			m_MapCamera.orthographicSize = DefaultZoomToPercent();
		}
		m_workingVector = Vector3.zero;
		m_touchUpPosition = Vector2.zero;
		m_accelVector = Vector3.zero;

		WorldMapStaticInterface.LoadOthers();
		StartCoroutine(LoadMap());
	}

	/// <summary>
	/// Builds the paths and objects from the map data and the user's progress, places the avatar
	/// and starts looking for new events.
	/// </summary>
	protected virtual IEnumerator LoadMap()
	{
		while (!WorldMapDataManager.Instance.IsDataManagerReady())
		{
			yield return new WaitForEndOfFrame();
		}
		m_refreshableObjects.Clear();
		m_visibilityLoaded = true;
		m_eventManager = GetComponent<WorldMapEventManager>() ?? gameObject.AddComponent<WorldMapEventManager>();
		m_eventManager.SetWorldMap(this);

		m_Paths = WorldMapDataManager.Instance.LoadMapPaths(this);
		if (WorldMapDataManager.LoadMapText("EventData").Length > 0)
		{
			m_eventManager.LoadEvents();
		}

		MapObject location = WorldMapDataManager.Instance.GetLastLocation();
		if (location == null)
		{
			MapPath first = GetPathByNumber(0);
			location = first != null ? first.GetObjectAt(first.GetProgress()) : null;
		}
		if (location != null)
		{
			m_lastPathUsed = location.GetPath();
			m_lastNodeUsed = location.GetUnlockProgress();
			m_playerAvatar = CreateAvatar();
			m_playerAvatar.Setup(location, this);
			if (WorldMapDataManager.Instance.IsCameraFocusOnPlayer())
			{
				FocusCameraOnObject(m_playerAvatar.GetGameObject(), Vector3.zero);
			}
		}
		RedrawPaths();
		m_State = MapState.FREE;
		int objects = 0;
		foreach (MapPath path in m_Paths.Values)
		{
			objects += path.GetObjectList().Count;
		}
		Debug.Log("WorldMap: " + m_Paths.Count + " paths, " + objects + " objects" + (location != null ? ", the player at " + location.GetGameObject().name : string.Empty));
		CheckForNewEvents();
	}

	protected WorldMapAvatar CreateAvatar()
	{
		GameObject playerObj = Instantiate(Resources.Load("WorldMap/PlayerAvatar")) as GameObject;
		playerObj.transform.parent = m_Root;
		return playerObj.GetComponent<WorldMapAvatar>() ?? playerObj.AddComponent<WorldMapAvatar>();
	}

	/// <summary>
	/// Takes the paths a data manager built for this map, makes the game objects of their objects
	/// and shows each as its path's progress has it.
	/// </summary>
	public void BuildMap(Dictionary<int, MapPath> paths, int uniqueObjectID)
	{
		m_Paths = paths;
		m_uniqueObjectID = uniqueObjectID;
		if (m_adventMapObjects == null)
		{
			m_adventMapObjects = new Dictionary<int, MapObject>();
		}
		foreach (MapPath path in m_Paths.Values)
		{
			foreach (MapObject obj in path.GetObjectList())
			{
				obj.Spawn();
			}
		}
		foreach (MapPath path in m_Paths.Values)
		{
			ApplyProgress(path);
		}
		LimitCameraMovement();
	}

	/// <summary>
	/// The progress the objects of a path see: a branch that its parent path has not reached yet
	/// shows nothing.
	/// </summary>
	public int GetVisibleProgress(MapPath path)
	{
		if (path.GetBranchFromPath() >= 0)
		{
			MapPath parent = GetPathByNumber(path.GetBranchFromPath());
			if (parent != null && GetVisibleProgress(parent) < path.GetBranchFromProgress())
			{
				return -1;
			}
		}
		return path.GetProgress();
	}

	private void ApplyProgress(MapPath path)
	{
		int progress = GetVisibleProgress(path);
		foreach (MapObject obj in new List<MapObject>(path.GetObjectList()))
		{
			// An object that moved the path on has already told the objects of the new progress.
			if (obj.OnProgressionChange(progress))
			{
				return;
			}
		}
	}

	void Update()
	{
		if (m_State == MapState.LOAD || m_Paths == null)
		{
			return;
		}
		HandleTouch();
		RunEvents();
		foreach (MapObject obj in new List<MapObject>(m_refreshableObjects))
		{
			obj.UpdateObject();
		}
		bool showBoards = GetCameraZoomOutPercentage() > BOARD_ZOOM_OUT;
		foreach (GameObject board in m_zoomOutBoards)
		{
			if (board != null)
			{
				board.SetActive(showBoards);
			}
		}
	}

	// ---- events ----

	private void RunEvents()
	{
		if (!m_screenChangeComplete && m_mapType == MapType.WORLD)
		{
			return;
		}
		if (m_eventsPausedByObject || m_mapEvents.Count == 0)
		{
			if (m_State == MapState.EVENT && m_mapEvents.Count == 0)
			{
				m_State = MapState.FREE;
			}
			return;
		}
		if (m_State == MapState.FREE)
		{
			m_State = MapState.EVENT;
		}
		MapEvent current = m_mapEvents[0];
		if (current == null || current.Run())
		{
			m_mapEvents.RemoveAt(0);
			if (current != null && current.gameObject == gameObject)
			{
				Destroy(current);
			}
			if (m_mapEvents.Count == 0 && m_State == MapState.EVENT)
			{
				m_State = m_objectControl ? MapState.OBJECT_CONTROL : MapState.FREE;
			}
		}
	}

	/// <summary>
	/// Queues an event; with playNext it runs right after the event playing now.
	/// </summary>
	protected void AddMapEvent(MapEvent mapEvent, bool playNext)
	{
		mapEvent.SetWorldMap(this);
		if (playNext && m_mapEvents.Count > 0)
		{
			m_mapEvents.Insert(1, mapEvent);
		}
		else
		{
			m_mapEvents.Add(mapEvent);
		}
	}

	/// <summary>
	/// Plays the story event of a map event point.
	/// </summary>
	public void StartEvent(int eventId)
	{
		GameObject ev = m_eventManager != null ? m_eventManager.GetEventByID(eventId) : null;
		MapEvent mapEvent = ev != null ? ev.GetComponent<MapEvent>() : null;
		if (mapEvent != null)
		{
			AddMapEvent(mapEvent, false);
		}
	}

	/// <summary>
	/// Queues a look for world events that appeared since the map last looked.
	/// </summary>
	public virtual void CheckForNewEvents()
	{
		MapEventCheckNewEvents newEvents = gameObject.AddComponent<MapEventCheckNewEvents>();
		newEvents.SetList(m_newEventList, MapEventCheckNewEvents.EVENT_TYPE.MULTIPLE);
		AddMapEvent(newEvents, true);
	}

	/// <summary>
	/// Queues the mission check; it calls back when its turn comes.
	/// </summary>
	public MapEventCheckMissions CreateCheckMissionEvent(Action onCheck)
	{
		MapEventCheckMissions missionEvent = gameObject.AddComponent<MapEventCheckMissions>();
		missionEvent.SetCallback(onCheck);
		AddMapEvent(missionEvent, false);
		return missionEvent;
	}

	/// <summary>
	/// Queues a wait; the returned event can be held with SetLock.
	/// </summary>
	public MapEventWaitForSeconds WaitForSeconds(float seconds, Action callback)
	{
		MapEventWaitForSeconds wait = gameObject.AddComponent<MapEventWaitForSeconds>();
		wait.Setup(seconds, callback);
		AddMapEvent(wait, false);
		return wait;
	}

	public void WaitForParticleToFinish(ParticleSystem particle, Action callback)
	{
		StartCoroutine(WaitUntil(() => particle == null || !particle.isPlaying, callback));
	}

	public void WaitForAnimationToFinish(Animation animation, Action callback)
	{
		StartCoroutine(WaitUntil(() => animation == null || !animation.isPlaying, callback));
	}

	/// <summary>
	/// Calls back once the map has no event left to play and no effect playing.
	/// </summary>
	public void WaitForPopupsToFinish(Action callback)
	{
		StartCoroutine(WaitUntil(() => m_mapEvents.Count == 0 && m_State != MapState.LOAD && m_State != MapState.EVENT && !MapObjectEventLevel.IsEffectPlaying, callback));
	}

	private IEnumerator WaitUntil(Func<bool> done, Action callback)
	{
		// One frame first, so a particle or animation just started reports playing.
		yield return new WaitForEndOfFrame();
		while (!done())
		{
			yield return new WaitForEndOfFrame();
		}
		if (callback != null)
		{
			callback();
		}
	}

	/// <summary>
	/// Drops all queued events and gives the map back to the user.
	/// </summary>
	public void ResetWorldState()
	{
		foreach (MapEvent mapEvent in m_mapEvents)
		{
			if (mapEvent != null)
			{
				mapEvent.DeactivateMapEvent();
			}
		}
		m_mapEvents.Clear();
		m_forceControl = false;
		m_objectControl = false;
		m_eventsPausedByObject = false;
		MapObjectEventLevel.IsEffectPlaying = false;
		if (m_State != MapState.LOAD)
		{
			m_State = MapState.FREE;
		}
	}

	/// <summary>
	/// The screen over the map has finished coming in; queued events may play.
	/// </summary>
	public void SetScreenChangeComplete()
	{
		m_screenChangeComplete = true;
	}

	// ---- control ----

	/// <summary>
	/// While forced, the user's touches do not move or tap the map.
	/// </summary>
	public void ForceMapControl(bool force)
	{
		m_forceControl = force;
	}

	/// <summary>
	/// An object takes the map over (its own animation) or gives it back.
	/// </summary>
	public void SetMapObjectControl(bool control)
	{
		m_objectControl = control;
		if (m_State == MapState.LOAD)
		{
			return;
		}
		if (control)
		{
			m_State = MapState.OBJECT_CONTROL;
		}
		else if (m_State == MapState.OBJECT_CONTROL)
		{
			m_State = m_mapEvents.Count > 0 ? MapState.EVENT : MapState.FREE;
		}
	}

	/// <summary>
	/// As SetMapObjectControl, holding the event queue too while the object has the map.
	/// </summary>
	public void SetMapObjectControlToggleEvent(bool control)
	{
		m_eventsPausedByObject = control;
		SetMapObjectControl(control);
	}

	public void SetEditMode(bool edit)
	{
		m_editMode = edit;
	}

	public bool IsLoaded()
	{
		return m_State != MapState.LOAD && m_Paths != null;
	}

	// ---- touch ----

	/// <summary>
	/// Touches inside these UI colliders (buttons over the map) do not reach the map.
	/// </summary>
	public void AddUIMapCollider(BoxCollider uiCollider)
	{
		if (uiCollider != null && !m_uiColliders.Contains(uiCollider))
		{
			m_uiColliders.Add(uiCollider);
		}
	}

	private bool IsOverUI(Vector2 screenPos)
	{
		foreach (BoxCollider c in m_uiColliders)
		{
			if (c == null || !c.enabled || !c.gameObject.activeInHierarchy)
			{
				continue;
			}
			Vector3 center = c.transform.TransformPoint(c.center);
			Vector3 half = Vector3.Scale(c.size, c.transform.lossyScale) * 0.5f;
			Vector3 p = ScreenToUIWorld(screenPos);
			if (Mathf.Abs(p.x - center.x) <= half.x && Mathf.Abs(p.y - center.y) <= half.y)
			{
				return true;
			}
		}
		return false;
	}

	// NGUI's root keeps 2 units over the screen height, centred.
	private static Vector3 ScreenToUIWorld(Vector2 screenPos)
	{
		float scale = 2f / UIUtil.ScreenHeight;
		return new Vector3((screenPos.x - UIUtil.ScreenWidth * 0.5f) * scale, (screenPos.y - UIUtil.ScreenHeight * 0.5f) * scale, 0f);
	}

	public bool IsTouching()
	{
		return m_touching;
	}

	/// <summary>
	/// Where on the map the last touch was.
	/// </summary>
	public Vector3 GetLastTouchPosition()
	{
		return m_lastTouchWorld;
	}

	private Vector3 ScreenToWorld(Vector2 screenPos)
	{
		float unitsPerPixel = m_MapCamera.orthographicSize * 2f / UIUtil.ScreenHeight;
		Vector3 cam = GetCameraPosition();
		return new Vector3(cam.x + (screenPos.x - UIUtil.ScreenWidth * 0.5f) * unitsPerPixel, cam.y + (screenPos.y - UIUtil.ScreenHeight * 0.5f) * unitsPerPixel, 0f);
	}

	private void HandleTouch()
	{
		if (m_MapCamera == null || m_forceControl || m_editMode || m_State == MapState.OBJECT_CONTROL || WorldMapStaticInterface.IsOtherGUIFocus())
		{
			m_touching = false;
			return;
		}
		if (Input.touchCount >= 2)
		{
			// Two fingers pinch the zoom.
			Touch a = Input.GetTouch(0);
			Touch b = Input.GetTouch(1);
			float distance = Vector2.Distance(a.position, b.position);
			if (m_pinchDistance > 0f && distance > 0f)
			{
				m_MapCamera.orthographicSize = Mathf.Clamp(m_MapCamera.orthographicSize * m_pinchDistance / distance, m_MinZoom, m_MaxZoom);
			}
			m_pinchDistance = distance;
			m_touching = true;
			return;
		}
		m_pinchDistance = 0f;
		if (Input.touchCount == 0)
		{
			m_touching = false;
			return;
		}
		Touch touch = Input.GetTouch(0);
		if (touch.phase == TouchPhase.Began)
		{
			if (IsOverUI(touch.position))
			{
				return;
			}
			m_touching = true;
			m_touchStart = touch.position;
			m_accelVector = Vector3.zero;
		}
		if (!m_touching)
		{
			return;
		}
		m_lastTouchWorld = ScreenToWorld(touch.position);
		if (touch.phase == TouchPhase.Moved)
		{
			// The map follows the finger.
			float unitsPerPixel = m_MapCamera.orthographicSize * 2f / UIUtil.ScreenHeight;
			m_workingVector = new Vector3(-touch.deltaPosition.x * unitsPerPixel, -touch.deltaPosition.y * unitsPerPixel, 0f);
			SetCameraPosition(GetCameraPosition() + m_workingVector);
		}
		else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
		{
			m_touching = false;
			m_touchUpPosition = touch.position;
			if (touch.phase == TouchPhase.Ended && Vector2.Distance(m_touchStart, m_touchUpPosition) <= TAP_DISTANCE && m_State == MapState.FREE)
			{
				TapAt(m_lastTouchWorld);
			}
		}
	}

	private void TapAt(Vector3 worldPos)
	{
		if (m_mapTapLocator != null)
		{
			m_mapTapLocator.ShowAt(worldPos);
		}
		foreach (MapPath path in m_Paths.Values)
		{
			foreach (MapObject obj in path.GetObjectList())
			{
				if (obj.CheckTouch(worldPos))
				{
					if (!m_refreshableObjects.Contains(obj))
					{
						// An object that is not updated every frame handles the tap at once.
						obj.UpdateObject();
					}
					return;
				}
			}
		}
	}

	// ---- camera ----

	public Camera GetMapCamera()
	{
		return m_MapCamera;
	}

	public Vector3 GetCameraPosition()
	{
		return m_MapCamera != null ? m_MapCamera.transform.position : Vector3.zero;
	}

	public void SetCameraPosition(Vector3 position)
	{
		if (m_MapCamera == null)
		{
			return;
		}
		Vector3 p = m_MapCamera.transform.position;
		p.x = Mathf.Clamp(position.x, m_cameraMin.x, m_cameraMax.x);
		p.y = Mathf.Clamp(position.y, m_cameraMin.y, m_cameraMax.y);
		m_MapCamera.transform.position = p;
	}

	/// <summary>
	/// Keeps the camera within the area the map's objects cover.
	/// </summary>
	protected void LimitCameraMovement()
	{
		float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
		if (m_Paths != null)
		{
			foreach (MapPath path in m_Paths.Values)
			{
				foreach (MapObject obj in path.GetObjectList())
				{
					Vector3 p = obj.GetPosition();
					minX = Mathf.Min(minX, p.x);
					minY = Mathf.Min(minY, p.y);
					maxX = Mathf.Max(maxX, p.x);
					maxY = Mathf.Max(maxY, p.y);
				}
			}
		}
		if (minX > maxX)
		{
			// Before the map is loaded the camera may go anywhere.
			m_cameraMin = new Vector2(float.MinValue, float.MinValue);
			m_cameraMax = new Vector2(float.MaxValue, float.MaxValue);
			return;
		}
		m_cameraMin = new Vector2(minX, minY);
		m_cameraMax = new Vector2(maxX, maxY);
	}

	/// <summary>
	/// The usual zoom for looking at one object.
	/// </summary>
	public float DefaultZoomToPercent()
	{
		return m_MinZoom + (m_MaxZoom - m_MinZoom) * m_StartingZoomPercent;
	}

	/// <summary>
	/// The closer zoom used at the battle arena.
	/// </summary>
	public float PvPZoomToPercent()
	{
		return m_MinZoom + (m_MaxZoom - m_MinZoom) * m_StartingZoomPercent * 0.5f;
	}

	/// <summary>
	/// How far the camera is zoomed out, from 0 (closest) to 1 (farthest).
	/// </summary>
	public float GetCameraZoomOutPercentage()
	{
		if (m_MapCamera == null || m_MaxZoom <= m_MinZoom)
		{
			return 0f;
		}
		return Mathf.Clamp01((m_MapCamera.orthographicSize - m_MinZoom) / (m_MaxZoom - m_MinZoom));
	}

	/// <summary>
	/// The direction from the middle of the screen to the avatar, as the rotation of an arrow
	/// pointing up at 0.
	/// </summary>
	public Vector3 GetCameraDirectionEulerAngles()
	{
		if (m_playerAvatar == null)
		{
			return Vector3.zero;
		}
		Vector3 d = m_playerAvatar.GetGameObject().transform.position - GetCameraPosition();
		return new Vector3(0f, 0f, Mathf.Atan2(d.y, d.x) * Mathf.Rad2Deg - 90f);
	}

	public bool IsOnScreen(Vector3 position)
	{
		if (m_MapCamera == null)
		{
			return false;
		}
		Vector3 cam = GetCameraPosition();
		float halfHeight = m_MapCamera.orthographicSize;
		float halfWidth = halfHeight * UIUtil.ScreenWidth / UIUtil.ScreenHeight;
		return Mathf.Abs(position.x - cam.x) <= halfWidth && Mathf.Abs(position.y - cam.y) <= halfHeight;
	}

	public bool IsAvatarOnScreen()
	{
		return m_playerAvatar != null && IsOnScreen(m_playerAvatar.GetGameObject().transform.position);
	}

	protected void FocusCameraOnObject(GameObject target, Vector3 offset)
	{
		if (target != null)
		{
			SetCameraPosition(target.transform.position + offset);
		}
	}

	/// <summary>
	/// Eases the camera onto the object at this zoom and calls back; a new move replaces one still
	/// running.
	/// </summary>
	public MapEventFocusCamera MoveCameraToObject(MapObject target, float zoom, Action callback, float time = 1f, float delay = 0f)
	{
		if (m_cameraMove != null)
		{
			m_cameraMove.DeactivateMapEvent();
		}
		MapEventFocusCamera move = gameObject.AddComponent<MapEventFocusCamera>();
		move.SetWorldMap(this);
		move.Setup(target != null ? target.GetPosition() : GetCameraPosition(), Mathf.Clamp(zoom, m_MinZoom, m_MaxZoom), callback, time, delay);
		m_cameraMove = move;
		StartCoroutine(RunCameraMove(move));
		return move;
	}

	private IEnumerator RunCameraMove(MapEventFocusCamera move)
	{
		while (!move.Run())
		{
			yield return null;
		}
		if (m_cameraMove == move)
		{
			m_cameraMove = null;
		}
		Destroy(move);
	}

	public void MoveCameraToPlayer(Action callback = null)
	{
		if (m_playerAvatar == null || m_playerAvatar.GetCurrentLocation() == null)
		{
			if (callback != null)
			{
				callback();
			}
			return;
		}
		MoveCameraToObject(m_playerAvatar.GetCurrentLocation(), DefaultZoomToPercent(), callback);
	}

	/// <summary>
	/// Moves the camera to a stage; then, as asked, touches it, opens its event's quest or shows
	/// its hint.
	/// </summary>
	public void JumpToLevel(int stageId, bool instant = false, bool isHint = false, bool forceTouch = false, bool forcePublicityPopup = false, int monsterId = -1)
	{
		MapObject target = GetMapObjectFromStageId(stageId);
		if (target == null)
		{
			return;
		}
		MoveCameraToObject(target, DefaultZoomToPercent(), () =>
		{
			if (forceTouch)
			{
				target.ForceTouch();
			}
			else if (forcePublicityPopup)
			{
				Dictionary<string, object> param = new Dictionary<string, object>();
				param.Add("monsterId", monsterId);
				WorldMapStaticInterface.StartLevel(stageId, true, param);
			}
			else if (isHint)
			{
				Dictionary<string, object> param = new Dictionary<string, object>();
				param.Add("stageId", stageId);
				param.Add("MonsterID", monsterId);
				UIManager.ShowCommonWindow("WindowAdventHint", param);
			}
		}, instant ? 0f : 1f);
	}

	// ---- paths and objects ----

	public MapPath GetPathByNumber(int pathNumber)
	{
		MapPath path;
		if (m_Paths != null && m_Paths.TryGetValue(pathNumber, out path))
		{
			return path;
		}
		return null;
	}

	public int GetCurrentUniqueObjectID()
	{
		return m_uniqueObjectID;
	}

	/// <summary>
	/// The stage object of this stage id, or null.
	/// </summary>
	public MapObject GetMapObjectFromStageId(int stageId)
	{
		if (m_Paths == null)
		{
			return null;
		}
		foreach (MapPath path in m_Paths.Values)
		{
			foreach (MapObject obj in path.GetObjectList())
			{
				if ((obj.GetType() == MapObject.MapObjectType.LEVEL || obj.GetType() == MapObject.MapObjectType.BATTLE || obj.GetType() == MapObject.MapObjectType.DUNGEON) && obj.GetID() == stageId)
				{
					return obj;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Registers the spot where events of this world position appear.
	/// </summary>
	public void InsertAdventMapObject(int positionId, MapObject obj)
	{
		m_adventMapObjects[positionId] = obj;
	}

	public MapObject GetAdventMapObject(int positionId)
	{
		MapObject obj;
		if (m_adventMapObjects != null && m_adventMapObjects.TryGetValue(positionId, out obj))
		{
			return obj;
		}
		return null;
	}

	/// <summary>
	/// The event spot standing on this object's node while it shows, or null.
	/// </summary>
	public MapObject GetBlockingAdventObject(MapObject obj)
	{
		if (m_adventMapObjects == null)
		{
			return null;
		}
		Vector3 p = obj.GetPosition();
		foreach (MapObject advent in m_adventMapObjects.Values)
		{
			if (advent == obj || advent.GetGameObject() == null || !advent.GetGameObject().activeInHierarchy)
			{
				continue;
			}
			Collider2D c = advent.GetGameObject().collider2D;
			if ((c == null || c.enabled) && Vector3.Distance(advent.GetPosition(), p) <= SAME_NODE_DISTANCE)
			{
				return advent;
			}
		}
		return null;
	}

	public bool IsBlockedByAdventObject(MapObject obj)
	{
		return GetBlockingAdventObject(obj) != null;
	}

	/// <summary>
	/// The object is updated every frame and refreshed with the map.
	/// </summary>
	public void AddObjectToRefreshList(MapObject obj)
	{
		if (!m_refreshableObjects.Contains(obj))
		{
			m_refreshableObjects.Add(obj);
		}
	}

	public void RefreshObjets()
	{
		foreach (MapObject obj in new List<MapObject>(m_refreshableObjects))
		{
			obj.Refresh();
		}
	}

	/// <summary>
	/// Shows each event spot's current event again and looks for new ones.
	/// </summary>
	public void RecheckAdventQuests()
	{
		List<MapObject> spots = new List<MapObject>();
		foreach (MapObject obj in m_adventMapObjects.Values)
		{
			if (!spots.Contains(obj))
			{
				spots.Add(obj);
			}
		}
		foreach (MapObject obj in spots)
		{
			MapObjectEventLevel spot = obj as MapObjectEventLevel;
			if (spot != null && spot.GetGameObject() != null)
			{
				spot.RefreshEventLocation();
			}
		}
		CheckForNewEvents();
	}

	/// <summary>
	/// Moves a path one step on: its objects are told the new progress, the avatar may follow, and
	/// new events are looked for as asked.
	/// </summary>
	public void AdvancePathProgress(int pathNumber, bool movePlayer, bool checkEvents)
	{
		MapPath path = GetPathByNumber(pathNumber);
		if (path == null)
		{
			return;
		}
		path.SetProgress(path.GetProgress() + 1);
		if (m_mapType == MapType.TOWER)
		{
			TowerMapDataManager.Instance.SetPathDataUpdated();
		}
		else
		{
			WorldMapDataManager.Instance.SetPathDataUpdated();
		}
		ApplyProgress(path);
		// Branches that open at the new progress show their objects too.
		foreach (MapPath branch in m_Paths.Values)
		{
			if (branch.GetBranchFromPath() == pathNumber && branch.GetBranchFromProgress() == path.GetProgress())
			{
				ApplyProgress(branch);
			}
		}
		if (movePlayer)
		{
			MovePlayerToNextLevel(path, false, checkEvents);
		}
		else if (checkEvents)
		{
			CheckForNewEvents();
		}
		RedrawPaths();
	}

	/// <summary>
	/// Walks the avatar to the object at the path's progress (or the last object before it).
	/// </summary>
	protected void MovePlayerToNextLevel(MapPath path, bool instant, bool checkEvents)
	{
		if (m_playerAvatar == null)
		{
			return;
		}
		MapObject target = null;
		for (int i = path.GetProgress(); i >= 0 && target == null; i--)
		{
			target = path.GetObjectAt(i);
		}
		if (target == null)
		{
			return;
		}
		m_lastPathUsed = path.GetPathNumber();
		m_lastNodeUsed = target.GetUnlockProgress();
		m_playerAvatar.MoveTo(target, instant, () =>
		{
			if (checkEvents)
			{
				CheckForNewEvents();
			}
		});
	}

	/// <summary>
	/// Recomputes the lines of the revealed part of every drawn path.
	/// </summary>
	protected void RedrawPaths()
	{
		m_pathLines.Clear();
		if (m_Paths == null)
		{
			return;
		}
		foreach (MapPath path in m_Paths.Values)
		{
			if (!path.GetDrawPath())
			{
				continue;
			}
			int progress = GetVisibleProgress(path);
			List<Vector3> points = new List<Vector3>();
			MapPath parent = GetPathByNumber(path.GetBranchFromPath());
			MapObject start = parent != null ? parent.GetObjectAt(path.GetBranchFromProgress()) : null;
			if (start != null && progress >= 0)
			{
				points.Add(start.GetPosition());
			}
			foreach (MapObject obj in path.GetObjectList())
			{
				if (obj.GetUnlockProgress() >= 0 && obj.GetUnlockProgress() <= progress)
				{
					points.Add(obj.GetPosition());
				}
			}
			if (points.Count > 1)
			{
				m_pathLines.Add(m_pathCreator != null ? m_pathCreator.BuildCurve(points) : points);
			}
		}
		if (m_LineRenderer != null)
		{
			m_LineRenderer.enabled = m_pathLines.Count > 0;
		}
	}

	/// <summary>
	/// True once path 0 has reached the first of the attribute islands that branch off it.
	/// </summary>
	public bool IsAlreadyOpenAttributeIslands()
	{
		MapPath first = GetPathByNumber(0);
		if (first == null)
		{
			return false;
		}
		int islandProgress = int.MaxValue;
		foreach (MapPath path in m_Paths.Values)
		{
			if (path.GetBranchFromPath() == 0)
			{
				islandProgress = Mathf.Min(islandProgress, path.GetBranchFromProgress());
			}
		}
		return islandProgress != int.MaxValue && first.GetProgress() >= islandProgress;
	}

	// ---- mission icons and boards ----

	public void ClearAllMissionIconObjects()
	{
		if (m_Paths == null)
		{
			return;
		}
		foreach (MapPath path in m_Paths.Values)
		{
			foreach (MapObject obj in path.GetObjectList())
			{
				obj.RemoveMissionIcon(false);
			}
		}
	}

	public void AddZoomOutBoard(GameObject board)
	{
		m_zoomOutBoards.Add(board);
	}

	public void RemoveZoomOutBoard(GameObject board)
	{
		m_zoomOutBoards.Remove(board);
	}

	public GameObject GetNGUIAttachPoint(PanelType type)
	{
		return type == PanelType.TOP ? m_NGUIAttachPointTop : m_NGUIAttachPoint;
	}

	// ---- avatar and look ----

	public WorldMapAvatar GetWorldmapAvatar()
	{
		return m_playerAvatar;
	}

	/// <summary>
	/// Brings the avatar's icon up to date.
	/// </summary>
	public virtual void UpdateAvatar()
	{
		if (m_playerAvatar != null)
		{
			m_playerAvatar.Refresh();
		}
	}

	/// <summary>
	/// Shows the background animation named by key and hides the others.
	/// </summary>
	public virtual void SetBackgroundAnimations(string key)
	{
		if (m_animationsPrefab == null)
		{
			return;
		}
		foreach (Transform t in m_animationsPrefab.transform)
		{
			t.gameObject.SetActive(t.gameObject.name.Equals(key));
		}
	}

	/// <summary>
	/// The world map has no fever; the tower map shows its fever animations.
	/// </summary>
	public virtual void SetFeverMode(bool toggle)
	{
	}
}
