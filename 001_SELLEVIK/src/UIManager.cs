using System;
using System.Collections;
using System.Collections.Generic;
using SELLEVIK.Chopin.Script;
using UnityEngine;

/// <summary>
/// The UI framework: one screen at a time (with the previous and next screen's names), common
/// windows, a stack of modals, overlays and widgets, each loaded by its class name from the
/// resources, and the transition between screens.
/// </summary>
public class UIManager : MonoBehaviour
{
	public enum CACHE_STATE
	{
		NONE,
		RESOURCE_LOAD,
		INSTANTIATE,
	}

	public enum AUTO_BLUR_STATE
	{
		NONE,
		SCREEN_ONLY,
		ALL_WINDOWS,
	}

	// レイヤー（ブラーの対象と対象外）
	public static readonly int LayerNoBlur = 5;
	public static readonly int LayerBlur = 8;

	private static UIManager s_instance = null;

	public GameObject Root;
	public GameObject MainCanvas;
	public CpScriptEngine LuaScriptEngine;
	public UITransitionComponent TransitionManager;
	public Camera MainCamera;
	public Camera SubBattleCamera;

	public UIBase m_ActiveScreen;
	public Dictionary<string, UIBase> Screens = new Dictionary<string, UIBase>();
	public Dictionary<string, UIBase> Windows = new Dictionary<string, UIBase>();
	public List<UIBase> Modals = new List<UIBase>();
	public Dictionary<string, UITransitionComponent> Transitions = new Dictionary<string, UITransitionComponent>();
	public List<GameObject> Backgrounds = new List<GameObject>();
	private GameObject m_modalContainer;
	private Dictionary<string, GameObject> m_overlays = new Dictionary<string, GameObject>();
	private Dictionary<string, GameObject> m_cachedWidgets = new Dictionary<string, GameObject>();
	// the announcements to every player waiting to be shown, and the one shown
	private Queue<UIGlobalAnnouncement> m_globalAnnouncements = new Queue<UIGlobalAnnouncement>();
	private UIGlobalAnnouncement m_shownGlobalAnnouncement;

	private string m_previousScreenName = string.Empty;
	private string m_nextScreenName = string.Empty;
	private bool m_isChangingScreen = false;
	private bool m_isPreloading = false;
	// what the next screen change does besides (asked for by scripts)
	private List<string> m_preloadWindows = new List<string>();
	private bool m_unloadMeshesOnChange = false;
	private bool m_unloadMonsterImagesOnChange = false;

	/// <summary>
	/// The manager in the scene (the first scene's root object holds it).
	/// </summary>
	public static UIManager Internal
	{
		get
		{
			return s_instance;
		}
	}

	public static Camera Camera
	{
		get
		{
			return s_instance != null ? s_instance.MainCamera : null;
		}
	}

	public static Camera BattleCamera
	{
		get
		{
			return s_instance != null ? s_instance.SubBattleCamera : null;
		}
	}

	void Awake()
	{
		s_instance = this;
		if (Root == null)
		{
			Root = gameObject;
		}
		if (LuaScriptEngine == null)
		{
			LuaScriptEngine = GetComponent<CpScriptEngine>();
		}
		if (TransitionManager == null)
		{
			TransitionManager = gameObject.AddComponent<UITransitionComponent>();
		}
		if (MainCamera == null)
		{
			// The UI root's camera, as the scene held it.
			GameObject camera = new GameObject("Camera");
			camera.transform.parent = Root.transform;
			MainCamera = camera.AddComponent<Camera>();
			MainCamera.orthographic = true;
			MainCamera.orthographicSize = 1f;
			MainCamera.cullingMask = (1 << LayerNoBlur) | (1 << LayerBlur);
			// The UI's unit is the screen's pixel: the camera shows two units of height.
			Root.transform.localScale = Vector3.one * (2f / Screen.height);
		}
		// The modals' container, with the collider that blocks the touches behind them.
		m_modalContainer = new GameObject("ModalContainer");
		m_modalContainer.transform.SetParent(Root.transform, false);
		GameObject blocker = new GameObject("Collider");
		blocker.transform.SetParent(m_modalContainer.transform, false);
		blocker.AddComponent<BoxCollider>();
	}

	void OnDestroy()
	{
		if (s_instance == this)
		{
			s_instance = null;
		}
	}

	//-------------------------------------------------------------------
	// screens
	//-------------------------------------------------------------------

	/// <summary>
	/// Changes to the named screen: the current one is finalised and the new one loaded and
	/// initialised with data, behind the named transition when one is given. The same screen is
	/// only updated with the data, unless reload.
	/// </summary>
	public static void ChangeScreen(string screenName, Dictionary<string, object> data = null, string transition = null, bool reload = false)
	{
		s_instance.m_nextScreenName = screenName;
		s_instance.StartCoroutine(s_instance._ChangeScreen(screenName, data, transition, reload));
	}

	public static UIBase CurrentScreen()
	{
		return s_instance.m_ActiveScreen;
	}

	public static string PreviousScreen()
	{
		return s_instance.m_previousScreenName;
	}

	/// <summary>
	/// The screen asked for last; it stays set while that screen cannot be opened.
	/// </summary>
	public static string NextScreen()
	{
		return s_instance.m_nextScreenName;
	}

	public static bool IsInTransition()
	{
		return s_instance.m_isChangingScreen || s_instance.TransitionManager.IsTransitioning;
	}

	private IEnumerator _ChangeScreen(string screenName, Dictionary<string, object> data, string transition, bool reload)
	{
		// a screen that hands on to another while it opens is passed over as the previous screen
		bool passOver = m_isChangingScreen;
		while (m_isChangingScreen)
		{
			yield return null;
		}
		if (m_nextScreenName != screenName)
		{
			// a later change was asked for meanwhile
			yield break;
		}
		if (!reload && m_ActiveScreen != null && m_ActiveScreen.Name == screenName)
		{
			m_ActiveScreen.UpdateData(data);
			yield break;
		}
		m_isChangingScreen = true;
		if (m_ActiveScreen is UIScreen)
		{
			((UIScreen)m_ActiveScreen).StartTransition();
		}

		UITransitionComponent.TRANSITION_TYPE type = UIUtil.GetData<UITransitionComponent.TRANSITION_TYPE>(data, "transitionType", UITransitionComponent.TRANSITION_TYPE.NORMAL);
		if (!string.IsNullOrEmpty(transition))
		{
			yield return StartCoroutine(TransitionManager.Close(transition, type));
		}

		UIBase screen;
		if (!reload && Screens.TryGetValue(screenName, out screen) && screen != null && screen != m_ActiveScreen)
		{
			// a screen kept cached comes back
			screen.gameObject.SetActive(true);
			Debug.Log("UIManager: screen " + screenName);
		}
		else
		{
			screen = LoadUI(screenName, "screen");
		}
		if (screen == null)
		{
			if (!string.IsNullOrEmpty(transition))
			{
				yield return StartCoroutine(TransitionManager.Open());
			}
			m_isChangingScreen = false;
			yield break;
		}

		HideAllModals();
		if (m_ActiveScreen != null)
		{
			if (!passOver)
			{
				m_previousScreenName = m_ActiveScreen.Name;
			}
			if (m_ActiveScreen is UIScreen)
			{
				((UIScreen)m_ActiveScreen).OnScreenChange(data);
			}
			FinalizeUI(m_ActiveScreen);
		}
		UIBridgeCode.ClearCachedLists(m_unloadMeshesOnChange, false);
		if (m_unloadMonsterImagesOnChange && Singleton<MonsterManager>.Exists)
		{
			Singleton<MonsterManager>.Instance.ReleaseAllMonsterCaches(true);
		}
		m_unloadMeshesOnChange = false;
		m_unloadMonsterImagesOnChange = false;
		PreloadWindows();

		m_ActiveScreen = screen;
		Screens[screenName] = screen;
		screen.Initialize(data, null);
		screen.PostInitialize();
		UIBridgeCode.RecordAnalyzeData(screenName, null, data);

		if (!string.IsNullOrEmpty(transition))
		{
			yield return StartCoroutine(TransitionManager.Open());
		}
		if (m_nextScreenName == screenName)
		{
			m_nextScreenName = string.Empty;
		}
		m_isChangingScreen = false;
	}

	/// <summary>
	/// ChangeScreen for scripts: the callback is the new screen's script function run once it is
	/// open.
	/// </summary>
	public static void ChangeScreenLua(string screenName, DictionaryTable param, string callback)
	{
		ChangeScreen(screenName, param);
		if (!string.IsNullOrEmpty(callback))
		{
			s_instance.StartCoroutine(s_instance._CallbackAfterChange(screenName, callback));
		}
	}

	private IEnumerator _CallbackAfterChange(string screenName, string callback)
	{
		while (m_nextScreenName == screenName)
		{
			yield return null;
		}
		if (m_ActiveScreen != null && m_ActiveScreen.Name == screenName)
		{
			m_ActiveScreen.OnCallbackToLua(callback);
		}
	}

	/// <summary>
	/// True while the windows asked for at a screen change are loaded.
	/// </summary>
	public static bool IsPreloading()
	{
		return s_instance.m_isPreloading;
	}

	/// <summary>
	/// Loads the window, kept hidden, at the next screen change.
	/// </summary>
	public static void PreloadWindowAtScreenChange(string windowName)
	{
		s_instance.m_preloadWindows.Add(windowName);
	}

	public static void UnloadInactiveMeshesOnScreenChange()
	{
		s_instance.m_unloadMeshesOnChange = true;
	}

	public static void UnloadMonsterImagesOnScreenChange()
	{
		s_instance.m_unloadMonsterImagesOnChange = true;
	}

	private void PreloadWindows()
	{
		m_isPreloading = true;
		foreach (string windowName in m_preloadWindows)
		{
			if (!Windows.ContainsKey(windowName))
			{
				UIBase window = LoadUI(windowName, "window");
				if (window != null)
				{
					window.KeepCached = true;
					window.gameObject.SetActive(false);
					Windows[windowName] = window;
				}
			}
		}
		m_preloadWindows.Clear();
		m_isPreloading = false;
	}

	/// <summary>
	/// Puts the current screen behind the blur, or in front of it.
	/// </summary>
	public static void ToggleScreenBlur(bool blur)
	{
		if (s_instance.m_ActiveScreen != null)
		{
			UIUtil.RecursiveLayerChange(s_instance.m_ActiveScreen.transform, blur ? LayerBlur : LayerNoBlur);
		}
	}

	/// <summary>
	/// Tells the open screen, windows and modals that the language changed.
	/// </summary>
	public static void RefreshLocalization()
	{
		foreach (UIBase ui in s_instance.OpenUIs())
		{
			ui.OnLanguageChange();
		}
	}

	private List<UIBase> OpenUIs()
	{
		List<UIBase> list = new List<UIBase>();
		if (m_ActiveScreen != null)
		{
			list.Add(m_ActiveScreen);
		}
		foreach (UIBase window in Windows.Values)
		{
			if (window != null && window.gameObject.activeSelf)
			{
				list.Add(window);
			}
		}
		list.AddRange(Modals);
		return list;
	}

	//-------------------------------------------------------------------
	// windows and modals
	//-------------------------------------------------------------------

	public static UIBase ShowCommonWindowLua(string windowName, DictionaryTable param)
	{
		return ShowCommonWindow(windowName, param);
	}

	/// <summary>
	/// ShowModal for scripts: the callback is the calling script's function, given the modal's
	/// return data when it closes.
	/// </summary>
	public static UIBase ShowModalLua(string windowName, DictionaryTable param, CpLuaSandbox sandbox, string callback)
	{
		Action<Dictionary<string, object>> cb = null;
		if (sandbox != null && !string.IsNullOrEmpty(callback))
		{
			cb = (ret) => sandbox.CallLuaFunction(callback, null, new object[] { ret });
		}
		return ShowModal(windowName, param, cb);
	}

	public static UIBase LoadCommonWidgetLua(string widgetName, DictionaryTable param, Transform parent)
	{
		return LoadCommonWidget(widgetName, param, parent);
	}

	/// <summary>
	/// The top open modal or window that shows a web view, or null.
	/// </summary>
	public static UIBase GetActiveWebViewWindow()
	{
		return s_instance.FindActiveWebView();
	}

	public UIBase FindActiveWebView()
	{
		List<UIBase> open = OpenUIs();
		for (int i = open.Count - 1; i >= 0; i--)
		{
			if (open[i] != m_ActiveScreen && open[i].IsWebView)
			{
				return open[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Destroys the window of that name kept cached while hidden.
	/// </summary>
	public static void UnloadCachedWindow(string windowName)
	{
		UIBase window;
		if (s_instance.Windows.TryGetValue(windowName, out window) && (window == null || !window.gameObject.activeSelf))
		{
			s_instance.Windows.Remove(windowName);
			if (window != null)
			{
				Destroy(window.gameObject);
			}
		}
	}

	public static void UnloadAllCachedWindows()
	{
		foreach (string windowName in new List<string>(s_instance.Windows.Keys))
		{
			UnloadCachedWindow(windowName);
		}
	}

	/// <summary>
	/// Called after a screen change is asked for: on a device that has warned of low memory, the
	/// change also frees the hidden windows, meshes and monster images the cache keeps.
	/// </summary>
	public static void controlCacheBeforeChangeScreen()
	{
		if (!UIUtil.isLowmemory)
		{
			return;
		}
		UnloadInactiveMeshesOnScreenChange();
		UnloadMonsterImagesOnScreenChange();
		UnloadAllCachedWindows();
	}

	/// <summary>
	/// Shows the announcement over the screen, after the ones before it are dismissed.
	/// </summary>
	public static void AddGlobalAnnouncement(UIGlobalAnnouncement announcement)
	{
		s_instance.m_globalAnnouncements.Enqueue(announcement);
		if (s_instance.m_shownGlobalAnnouncement == null)
		{
			s_instance.ShowNextGlobalAnnouncement(null);
		}
	}

	/// <summary>
	/// The dismissed announcement gives way to the next one waiting.
	/// </summary>
	public void ShowNextGlobalAnnouncement(UIGlobalAnnouncement dismissed)
	{
		if (dismissed != m_shownGlobalAnnouncement)
		{
			return;
		}
		m_shownGlobalAnnouncement = m_globalAnnouncements.Count > 0 ? m_globalAnnouncements.Dequeue() : null;
		if (m_shownGlobalAnnouncement != null)
		{
			Dictionary<string, object> data = new Dictionary<string, object>();
			data["Announcement"] = m_shownGlobalAnnouncement;
			ShowOverlay(UIGlobalAnnouncement.OVERLAY_NAME, data);
		}
	}

	/// <summary>
	/// Opens a common window (one of each name), or updates it with the data when it is open.
	/// </summary>
	public static UIBase ShowCommonWindow(string windowName, Dictionary<string, object> data = null, Action<Dictionary<string, object>> cb = null)
	{
		UIBase window;
		if (s_instance.Windows.TryGetValue(windowName, out window) && window != null && window.IsInitCalled)
		{
			window.UpdateData(data, cb);
			return window;
		}
		if (window != null)
		{
			// a window kept cached comes back
			window.gameObject.SetActive(true);
		}
		else
		{
			window = s_instance.LoadUI(windowName, "window");
			if (window == null)
			{
				return null;
			}
			s_instance.Windows[windowName] = window;
		}
		window.Initialize(data, cb);
		window.PostInitialize();
		return window;
	}

	/// <summary>
	/// Opens a modal on top of the others; its callback gets the modal's return data when it
	/// closes.
	/// </summary>
	public static UIBase ShowModal(string windowName, Dictionary<string, object> data = null, Action<Dictionary<string, object>> cb = null, bool playSound = true)
	{
		UIBase modal = s_instance.LoadUI(windowName, "modal");
		if (modal == null)
		{
			return null;
		}
		if (playSound)
		{
			UIBridgeCode.PlayDefaultOpenModalSound();
		}
		UIBase parent = s_instance.Modals.Count > 0 ? s_instance.Modals[s_instance.Modals.Count - 1] : s_instance.m_ActiveScreen;
		modal.SetParent(parent);
		s_instance.Modals.Add(modal);
		modal.Initialize(data, cb);
		modal.PostInitialize();
		return modal;
	}

	public static UIBase ShowModalNoBgmFade(string windowName, Dictionary<string, object> data = null, Action<Dictionary<string, object>> cb = null, bool playSound = false)
	{
		return ShowModal(windowName, data, cb, playSound);
	}

	/// <summary>
	/// An open window or modal of that name, or null.
	/// </summary>
	public static UIBase GetWindow(string windowName)
	{
		UIBase window;
		if (s_instance.Windows.TryGetValue(windowName, out window) && window != null)
		{
			return window;
		}
		return s_instance.Modals.Find(m => m.Name == windowName);
	}

	/// <summary>
	/// The top open modal or window whose name starts with the given name.
	/// </summary>
	public static UIBase GetWindowLike(string windowName)
	{
		for (int i = s_instance.Modals.Count - 1; i >= 0; i--)
		{
			if (s_instance.Modals[i].Name.StartsWith(windowName))
			{
				return s_instance.Modals[i];
			}
		}
		foreach (KeyValuePair<string, UIBase> pair in s_instance.Windows)
		{
			if (pair.Value != null && pair.Key.StartsWith(windowName))
			{
				return pair.Value;
			}
		}
		return null;
	}

	public static int GetModalCount()
	{
		return s_instance.Modals.Count;
	}

	public static UIBase GetTopModal()
	{
		int count = s_instance.Modals.Count;
		return count > 0 ? s_instance.Modals[count - 1] : null;
	}

	public static void HideAllModals()
	{
		for (int i = s_instance.Modals.Count - 1; i >= 0; i--)
		{
			s_instance.Modals[i].HideImmediately();
		}
	}

	/// <summary>
	/// Closes a window or modal: it is finalised (its callback gets the return data), its parent
	/// is told, and it is destroyed unless it keeps cached.
	/// </summary>
	public void CloseWindow(UIBase window)
	{
		if (window == null || window.CurrentState == UIBase.UIState.CLOSED)
		{
			return;
		}
		UIBase parent = window.ParentUI;
		if (parent != null)
		{
			parent.OnChildHiding(window);
		}
		Modals.Remove(window);
		if (Windows.ContainsKey(window.Name) && Windows[window.Name] == window && !window.KeepCached)
		{
			Windows.Remove(window.Name);
		}
		FinalizeUI(window);
		if (parent != null)
		{
			parent.OnChildHide(window);
		}
	}

	/// <summary>
	/// Loads a widget by name under the parent and initialises it; with useCache the loaded
	/// resource is kept for the next one of that name.
	/// </summary>
	public static UIBase LoadCommonWidget(string widgetName, Dictionary<string, object> data = null, Transform parent = null, bool useCache = false)
	{
		GameObject prefab;
		if (!useCache || !s_instance.m_cachedWidgets.TryGetValue(widgetName, out prefab))
		{
			prefab = Resources.Load(widgetName) as GameObject;
			if (useCache && prefab != null)
			{
				s_instance.m_cachedWidgets[widgetName] = prefab;
			}
		}
		UIBase widget = s_instance.Instantiate(prefab, widgetName, "widget", parent);
		if (widget != null)
		{
			widget.Initialize(data, null);
		}
		return widget;
	}

	//-------------------------------------------------------------------
	// overlays
	//-------------------------------------------------------------------

	public static GameObject ShowOverlayLua(string overlayName, DictionaryTable param)
	{
		return ShowOverlay(overlayName, param);
	}

	/// <summary>
	/// Shows an overlay (one of each name) over the UI and returns its object; data and callback
	/// go to its UIBase when it has one.
	/// </summary>
	public static GameObject ShowOverlay(string overlayName, Dictionary<string, object> data = null, Action<Dictionary<string, object>> cb = null)
	{
		GameObject overlay = s_instance.GetOverlay(overlayName, false);
		if (overlay == null)
		{
			GameObject prefab = Resources.Load(overlayName) as GameObject;
			overlay = prefab != null ? UnityEngine.Object.Instantiate(prefab) : new GameObject();
			overlay.name = overlayName;
			overlay.transform.SetParent(s_instance.Root.transform, false);
			s_instance.m_overlays[overlayName] = overlay;
			Debug.Log("UIManager: overlay " + overlayName);
		}
		overlay.SetActive(true);
		UIBase ui = overlay.GetComponent<UIBase>();
		if (ui != null)
		{
			ui.Initialize(data, cb);
		}
		return overlay;
	}

	public static void CloseOverlay(string overlayName)
	{
		GameObject overlay = s_instance.GetOverlay(overlayName, false);
		if (overlay != null)
		{
			overlay.SetActive(false);
		}
	}

	public static bool IsActiveOverlay(string overlayName)
	{
		GameObject overlay = s_instance.GetOverlay(overlayName, false);
		return overlay != null && overlay.activeSelf;
	}

	/// <summary>
	/// The overlay of that name, shown or not; with create it is made when missing.
	/// </summary>
	public GameObject GetOverlay(string overlayName, bool create = true)
	{
		GameObject overlay;
		if (m_overlays.TryGetValue(overlayName, out overlay) && overlay != null)
		{
			return overlay;
		}
		if (create)
		{
			overlay = ShowOverlay(overlayName);
			overlay.SetActive(false);
			return overlay;
		}
		return null;
	}

	/// <summary>
	/// Destroys the screens and windows kept cached that are not shown.
	/// </summary>
	public void ForceDestroyAllInactive()
	{
		foreach (Dictionary<string, UIBase> dict in new Dictionary<string, UIBase>[] { Screens, Windows })
		{
			foreach (string key in new List<string>(dict.Keys))
			{
				UIBase ui = dict[key];
				if (ui == null || !ui.gameObject.activeSelf)
				{
					dict.Remove(key);
					if (ui != null)
					{
						Destroy(ui.gameObject);
					}
				}
			}
		}
	}

	public void DestroyOverlay(string overlayName)
	{
		GameObject overlay;
		if (m_overlays.TryGetValue(overlayName, out overlay))
		{
			m_overlays.Remove(overlayName);
			if (overlay != null)
			{
				Destroy(overlay);
			}
		}
	}

	/// <summary>
	/// Keeps the overlays' panels above the modals' panels.
	/// </summary>
	public void CheckOverlayDepth()
	{
		int depth = 0;
		foreach (UIBase modal in Modals)
		{
			UIPanel panel = modal.GetComponent<UIPanel>();
			if (panel != null && panel.depth >= depth)
			{
				depth = panel.depth + 1;
			}
		}
		foreach (GameObject overlay in m_overlays.Values)
		{
			UIPanel panel = overlay != null ? overlay.GetComponent<UIPanel>() : null;
			if (panel != null && panel.depth < depth)
			{
				panel.depth = depth;
			}
		}
	}

	/// <summary>
	/// The render queue just under the panel's draw calls.
	/// </summary>
	public static int GetRenderQueueUnderPanel(UIPanel behindPanel)
	{
		return behindPanel.startingRenderQueue - 1;
	}

	/// <summary>
	/// The render queue just over the panel's draw calls.
	/// </summary>
	public static int GetRenderQueueOnPanel(UIPanel behindPanel)
	{
		return behindPanel.startingRenderQueue + behindPanel.drawCalls.Count;
	}

	//-------------------------------------------------------------------
	// localisation
	//-------------------------------------------------------------------

	/// <summary>
	/// The message text for the key; else the default text when one is given, else the key.
	/// </summary>
	public static string LocalizeKey(string key, string defaultText = null)
	{
		string text = UIBridgeCode.GetLocalString(key);
		if (text != null)
		{
			return text;
		}
		return defaultText != null ? defaultText : key;
	}

	public static string LocalizeTitleKey(string key, string defaultText = null)
	{
		string text = UIBridgeCode.GetLocalTitleString(key);
		if (text != null)
		{
			return text;
		}
		return defaultText != null ? defaultText : key;
	}

	public static Font LocalizeFont(Font font)
	{
		return UIBridgeCode.GetLocalFont(font);
	}

	//-------------------------------------------------------------------
	// loading
	//-------------------------------------------------------------------

	/// <summary>
	/// Loads a screen, window or modal by its class name and reports it; a name with no class in
	/// the build is said plainly and gives null.
	/// </summary>
	private UIBase LoadUI(string uiName, string kind)
	{
		GameObject prefab = Resources.Load(uiName) as GameObject;
		UIBase ui = Instantiate(prefab, uiName, kind, kind == "modal" ? m_modalContainer.transform : Root.transform);
		if (ui != null)
		{
			Debug.Log("UIManager: " + kind + " " + uiName);
		}
		return ui;
	}

	private UIBase Instantiate(GameObject prefab, string uiName, string kind, Transform parent)
	{
		// What the prefab holds (GetComponents): a blank placeholder would make the one asked of it.
		if (prefab == null || prefab.GetComponents<UIBase>().Length == 0)
		{
			Debug.LogError("UIManager: " + kind + " " + uiName + " is not in the build yet (no class of that name)");
			return null;
		}
		GameObject go = UnityEngine.Object.Instantiate(prefab);
		go.name = uiName;
		if (parent != null)
		{
			go.transform.SetParent(parent, false);
		}
		return go.GetComponent<UIBase>();
	}

	/// <summary>
	/// Runs the end of a screen or window: the script's and the class's final steps, then
	/// destroys it, or hides it when it keeps cached.
	/// </summary>
	private void FinalizeUI(UIBase ui)
	{
		ui.OnPreFinal();
		ui.OnFinal();
		ui.OnPostFinal();
		ui.CleanUp();
		ui.SetState(UIBase.UIState.CLOSED);
		if (ui.KeepCached && !ui.IsForceDestroy)
		{
			ui.ResetCalledFlags();
			ui.gameObject.SetActive(false);
		}
		else
		{
			if (Screens.ContainsKey(ui.Name) && Screens[ui.Name] == ui)
			{
				Screens.Remove(ui.Name);
			}
			Destroy(ui.gameObject);
		}
	}
}
