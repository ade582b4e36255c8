using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Tower map class for navigating tower world map
/// </summary>
public class TowerMap : WorldMap {

    private GameObject m_feverMapAnimations;                                // fever animations
    private bool m_feverMode;                                               // tower in fever mode

    /// <summary>
    /// Standard start
    /// </summary>
    void Start()
    {
        m_mapType = MapType.TOWER;
        m_State = MapState.LOAD;
        m_adventMapObjects = new Dictionary<int, MapObject>();
        m_refreshableObjects = new List<MapObject>();
        float oldscale = m_Root.localScale.x;
		// Scale is two over screen height, so the root size tracks the screen; at 1536 high it is
		// about 0.0013.
		m_Root.localScale = new Vector3(2.0f / UIUtil.ScreenHeight, 2.0f / UIUtil.ScreenHeight, 2.0f / UIUtil.ScreenHeight);                                    // 4.0f / 1536 = 1024x / 2048x
        // Ratio of new to old scale, kept for code that was tuned to the prefab's original scale.
        m_localScaleFactor = m_Root.localScale.x / oldscale;                                                    // calculate scale factor

        Transform AreaHolder = m_Root.FindChild("TowerMapAssets/AreaHolder");

        foreach (Transform area in AreaHolder)
        {
            MapUVOffset.BuildUVs(area.gameObject);
        }

        m_pathCreator = GetComponent<PathCreator>();
        m_mapTapLocator = GetComponent<MapTapLocator>();
        m_LineRenderer = gameObject.AddComponent<LineRenderer>();
        m_LineRenderer.material = m_LineMaterial;

        // setup map animationprefs
        Transform anims = m_Root.FindChild("TowerMapAssets/MapAnimations");
        if (anims != null)
            m_animationsPrefab = anims.gameObject;

        // set fever state
        SetFeverMode(false);

        // load marker
        if (m_CurrentLocationMarker != null)
            m_CurrentLocationMarker = Instantiate(m_CurrentLocationMarker);           // load marker
            
        // standard setup
        ZOOM_SCALE = 768f / UIUtil.ScreenWidth;
        m_MinZoom = m_MinZoom * ZOOM_SCALE;
        m_MaxZoom = m_MaxZoom * ZOOM_SCALE;

        m_MapCamera = m_CameraObject.GetComponent<Camera>();
        m_MapCamera.orthographicSize = m_MinZoom * m_StartingZoomPercent;
        // Camera depth is minus 50 in world terms, divided by the root scale since it is set in
        // local space.
        m_CameraObject.transform.localPosition = new Vector3(m_CameraObject.transform.localPosition.x, m_CameraObject.transform.localPosition.y, -50f * (1f / m_Root.localScale.z));

        m_workingVector = Vector3.zero;
        m_touchUpPosition = Vector2.zero;
        m_accelVector = Vector3.zero;
        
        LimitCameraMovement();

        WorldMapStaticInterface.LoadOthers();                                        // setup UI handler

        StartCoroutine(LoadMap());                                              // load map
    }

    /// <summary>
    /// Coroutine to load the map data
    /// </summary>
    protected override IEnumerator LoadMap()
    {
        // Map paths and progress come from the manager, so nothing is built until it reports
        // ready.
        while (!TowerMapDataManager.Instance.IsDataManagerReady())              // wait for manager
        {
            yield return new WaitForEndOfFrame();
        }
        
        m_refreshableObjects.Clear();                                           // mark for refresh
        m_visibilityLoaded = true;

        m_mapEvents = new List<MapEvent>();
        m_eventManager = GetComponent<WorldMapEventManager>();
        m_eventManager.SetWorldMap(this);

        m_Paths = TowerMapDataManager.Instance.LoadMapPaths(this);              // load map paths
        m_lastPathUsed = TowerMapDataManager.Instance.GetLastPathUsed();
        m_lastNodeUsed = TowerMapDataManager.Instance.GetLastNodeUsed();
        Debug.Log("Last path: " + m_lastPathUsed + "   Last Node: " + m_lastNodeUsed);
        // Negative saved values are reset to the first path and node and written back.
        if (m_lastPathUsed < 0 || m_lastNodeUsed < 0)
        {
            m_lastPathUsed = 0;
            m_lastNodeUsed = 0;
            TowerMapDataManager.Instance.SetLastPathAndProgress(m_lastPathUsed, m_lastNodeUsed);
        }
        MapPath lastPath = GetPathByNumber(m_lastPathUsed);                     // load last path used

        if (lastPath == null)
        {
            m_lastPathUsed = 0;
            lastPath = GetPathByNumber(m_lastPathUsed);
        }

        // With no path at all, the player is never created and no events are checked.
        if (lastPath == null)                                                   // verify path found
        {
            yield break;
        }

        // player is back 1 node, sometimes
        // the node is available, but the player hasn't been notified yet, so display unfinished, but he should be able to attack
        if (lastPath.GetObjectAt(m_lastNodeUsed) != null && lastPath.GetObjectAt(m_lastNodeUsed).GetType() != MapObject.MapObjectType.BATTLE && lastPath.GetObjectAt(m_lastNodeUsed + 1) != null && lastPath.GetObjectAt(m_lastNodeUsed + 1).GetType() == MapObject.MapObjectType.BATTLE)
        {
            m_lastNodeUsed += 1;
        }

        // known issue where game restart leads to player being moved 1 node back, so adding in fix
        if (lastPath.GetObjectAt(m_lastNodeUsed) == null)
        {
            // Steps back to the nearest existing node; on reaching minus one the loop stops and
            // the check below ends loading.
            do
            {
                if (m_lastNodeUsed < 0)
                {
                    break;
                }
            }
            while (lastPath.GetObjectAt(--m_lastNodeUsed) == null);
            TowerMapDataManager.Instance.SetLastPathAndProgress(m_lastPathUsed, m_lastNodeUsed);
            if (lastPath.GetObjectAt(m_lastNodeUsed) == null)
            {
                yield break;
            }
        }

        // instantiate player
        GameObject playerObj = Instantiate(Resources.Load("WorldMap/PlayerAvatar")) as GameObject;
        m_playerAvatar = playerObj.GetComponent<WorldMapAvatar>();

        // handle nodes being invisible (known issue)
        while (m_lastNodeUsed >= 0 && lastPath.GetObjectAt(m_lastNodeUsed).GetType() != MapObject.MapObjectType.BATTLE)
        {
            m_lastNodeUsed -= 1;
        }
        if (m_lastNodeUsed < 0)
        {
            m_lastNodeUsed = 0;
        }

        // Node progress not set correctly.  Check if node progress still out of sync
        MapObject playerAtObject = lastPath.GetObjectAt(m_lastNodeUsed);
        if (playerAtObject == null)
        {
            m_lastNodeUsed = 0;
            // GetObjectAt must return an object for each index reached here, or reading its type
            // throws.
            while (m_lastNodeUsed >= 0 && lastPath.GetObjectAt(m_lastNodeUsed).GetType() != MapObject.MapObjectType.BATTLE)
            {
                m_lastNodeUsed -= 1;
            }
            if (m_lastNodeUsed < 0)
            {
                m_lastNodeUsed = 0;
            }
            playerAtObject = lastPath.GetObjectAt(m_lastNodeUsed);
        }

        MapPath playerPath = playerAtObject.GetPathObject();

        // Saved node lies past the path's unlocked progress, so the player is put back on the last
        // battle node within that progress.
        if (playerPath.GetProgress() < playerAtObject.GetUnlockProgress())                      // out of sync, so head back
        {
            Debug.LogWarning("LastPath progress: " + playerPath.GetProgress());
            if (playerPath.GetProgress() < 0)
            {
                m_lastPathUsed = 0;
                playerPath = GetPathByNumber(m_lastPathUsed);
            }
            // Progress is used directly as a node index.
            m_lastNodeUsed = playerPath.GetProgress();
            while (m_lastNodeUsed >= 0 && playerPath.GetObjectAt(m_lastNodeUsed).GetType() != MapObject.MapObjectType.BATTLE)
            {
                m_lastNodeUsed -= 1;
            }
            if (m_lastNodeUsed < 0)
            {
                m_lastNodeUsed = 0;
            }
            playerAtObject = playerPath.GetObjectAt(m_lastNodeUsed);
            TowerMapDataManager.Instance.SetLastPathAndProgress(m_lastPathUsed, m_lastNodeUsed);
        }

        // setup player
        m_playerAvatar.Setup(playerAtObject, this);
        FocusCameraOnObject(m_playerAvatar.GetGameObject(), Vector3.zero);              // focus camera on player
        // Events are queued before the move so they play in the event loop after the player
        // reaches the new node.
        CheckForNewEvents();                                                            // check for new events

        MovePlayerToNextLevel(lastPath, true, true);                                    // move player to new tile
		RedrawPaths();																	// recalc lines
    }

    /// <summary>
    /// Sets the background animations
    /// </summary>
    /// <param name="key">Optional visibility id</param>
    public override void SetBackgroundAnimations(string key)
    {
        if (m_animationsPrefab != null)
        {
            foreach (Transform t in m_animationsPrefab.transform)
            {
                // The fever child is left as it is; only SetFeverMode switches it.
                if (t == m_feverMapAnimations)                                  // ignore fever animations
                { }
                else if (t.gameObject.name.Equals(key))                         // make visible if proper id
                {
                    t.gameObject.SetActive(true);
                    // Fever animations are found lazily under the first active background, then
                    // the stored fever state is applied to them.
                    if (m_feverMapAnimations == null)                           // search for fever animations
                    {
                        Transform fever = t.FindChild("Fever");
                        if (fever != null)
                        {
                            m_feverMapAnimations = fever.gameObject;
                            // if in fever mode, turn fever mode back on
                            SetFeverMode(m_feverMode);
                        }
                    }
                }
                else                                                            // turn off if not proper animation
                {
                    t.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Sets fever mode by toggling the fever animations
    /// </summary>
    /// <param name="toggle">Toggled state</param>
    public override void SetFeverMode(bool toggle)
    {
        // The state is stored even without animations so it can be applied once they are found.
        m_feverMode = toggle;
        if (m_feverMapAnimations != null)
            m_feverMapAnimations.SetActive(toggle);
    }

    /// <summary>
    /// Updates the avatar icons 
    /// </summary>
    public override void UpdateAvatar()
    {
        base.UpdateAvatar();
        // Boss rate is updated only while the tower map screen is showing.
        if (UIManager.CurrentScreen() != null && UIManager.CurrentScreen().GetType() == typeof(ScreenTowerMap))          // update boss icon
        {
            ScreenTowerMap bossMap = (ScreenTowerMap) UIManager.CurrentScreen();
            bossMap.UpdateBossRate(m_playerAvatar);
        }
    }

    /// <summary>
    /// Check for new events to play
    /// </summary>
    public override void CheckForNewEvents()
    {
        // A new check component is added on every call and shares the same event list.
        MapEventCheckNewEvents newEvents = gameObject.AddComponent<MapEventCheckNewEvents>();
        if(m_newEventList == null)
            m_newEventList = new List<WorldEventInfo>();

        newEvents.SetList(m_newEventList, MapEventCheckNewEvents.EVENT_TYPE.MULTIPLE);
        AddMapEvent(newEvents, true);

        // Only moves into the event loop from the reward state or later; earlier states keep their
        // flow.
        if (m_State >= MapState.REWARD)
            m_State = MapState.EVENT;                                                   // begin event loop
    }


}
