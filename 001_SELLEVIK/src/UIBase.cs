/*
 * Base for UI windows: it hosts an optional per-window Lua script and tracks a lifecycle state.
 * Initialize stores the show data and result callback, localizes, builds a fresh Lua sandbox,
 * calls the script's Initialize and marks the window READY. PostInitialize, UpdateData, OnPreFinal
 * and OnPostFinal forward to Lua functions when a sandbox exists. Values gathered with
 * AddToReturnData go to the callback in OnFinal, which then sets CLOSED, and CleanUp deletes the
 * sandbox. Lua errors are logged rather than thrown, and the header and panel depth are set by
 * coroutines that wait for the widget's panel.
 */
using System.Collections;
using System.Collections.Generic;
using SELLEVIK.Chopin.Script;
using System;
using UnityEngine;

/// <summary>
/// UIの基本形
/// 全てのUIウィンドウ系はこのクラスを継承してくる
/// </summary>
public class UIBase : MonoBehaviour
{
	[SerializeField]
	protected bool m_RunLuaAtStart = true;
	[SerializeField]
	protected bool m_autoLocalize = true;
	public bool ModalUseBackground = true;

	public enum CacheTypes
	{
		Activate,
		Move,
	}

	// UIの状態
	public enum UIState
	{
		LOADING,
		READY,
		FINAL,
		FINAL_ERROR,
		CLOSED,
	}

	public UIState CurrentState
	{
		get
		{
			return m_state;
		}
	}

	/// <summary>
	/// WebVIewを使っているかをチェックする
	/// </summary>
	public virtual bool IsWebView
	{
		get
		{
			return false;
		}
	}

	/// <summary>
	/// UIの現状
	/// </summary>
	[SerializeField]
	protected UIState 	m_state;

	[SerializeField]
	protected string m_LuaScript;

	/// <summary>
	/// 別スレッドでスクリプトを動作させるか
	/// </summary>
	[SerializeField]
	protected bool m_useNewLuaThread;

	/// <summary>
	/// LuaサンドBOX
	/// NOTE: scriptを走らせる場合に利用
	/// </summary>
	protected CpLuaSandbox m_LuaSandBox;

	/// <summary>
	/// Luaスクリプトへ送る引数
	/// </summary>
	[SerializeField]
	protected object[] m_LuaParameters;

	public bool	KeepCached;
	public bool UseHeader;
	public CacheTypes CacheType;
	public bool IsBackground;
	public GameObject m_Portrait;
	public GameObject m_Landscape;
	public bool IgnoreLayerOnLoad;

	/// <summary>
	/// Show data from Initialize. UpdateData replaces it only when given a non-null dictionary, and
	/// GetData reads it.
	/// </summary>
	protected Dictionary<string, object> m_data;
	protected Action<Dictionary<string, object>> m_callback;
	/// <summary>
	/// Null until Initialize, which makes a new empty dictionary on each call. AddToReturnData
	/// fills it and OnFinal hands it to m_callback.
	/// </summary>
	protected Dictionary<string, object> m_returnData;
	protected UIBase m_parentUI;
	protected bool m_isForceDestroy;
	/// <summary>
	/// Becomes true once _SetPanelDepth has applied a depth.
	/// </summary>
	protected bool m_isDepthSet;
	private bool m_initCalled;
	private bool m_finalCalled;
	/// <summary>
	/// Header of the WindowIndicator window, taken only when UseHeader is set and that window is
	/// active. Its blur is turned off on open and back on in OnFinal.
	/// </summary>
	private Header m_uiHeader;

	/// <summary>
	/// Initializeのフラグ
	/// </summary>
	public bool IsInitCalled
	{
		get
		{
			return m_initCalled;
		}
	}

	/// <summary>
	/// Finalのフラグ
	/// </summary>
	public bool IsFinalCalled
	{
		get
		{
			return m_finalCalled;
		}
	}

	/// <summary>
	/// 親UI
	/// </summary>
	public UIBase ParentUI
	{
		get
		{
			return m_parentUI;
		}
	}

	/// <summary>
	/// 自分の名前
	/// </summary>
	public string Name
	{
		get
		{
			return gameObject.name;
		}
	}

	/// <summary>
	/// サンドBOX
	/// </summary>
	/// <returns>サンドBOX</returns>
	public CpLuaSandbox GetSandBox()
	{
		return m_LuaSandBox;
	}

	/// <summary>
	/// UIドロワに強制的に破棄すべきかのフラグ
	/// </summary>
	public bool IsForceDestroy
	{
		get
		{
			return m_isForceDestroy;
		}
		set
		{
			m_isForceDestroy = value;
		}
	}

	public void SetParent(UIBase p)
	{
		m_parentUI = p;
	}

	public void SetState(UIState s)
	{
		m_state = s;
	}

	/// <summary>
	/// 初期化処理
	/// </summary>
	/// <param name="data">パラメータ</param>
	/// <param name="cb">コールバック</param>
	[CpLuaIgnoreBind]
	public virtual void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		m_data = data;
		m_callback = cb;
		m_initCalled = true;
		// A new dictionary on every call, so results from an earlier show are dropped.
		m_returnData = new Dictionary<string, object>();
		CheckOrientation();
		if (m_autoLocalize)
		{
			UIUtil.LocalizeObject(gameObject, false);
		}
		string filename = m_LuaScript;
		if (string.IsNullOrEmpty(filename))
		{
			// Strips every digit, so "Popup2Shop1" becomes "PopupShop" and numbered copies share
			// one script.
			filename = System.Text.RegularExpressions.Regex.Replace( gameObject.name, @"\d", string.Empty );
		}
		// Lua setup runs only when a script engine exists and the file is known. Otherwise there
		// is no sandbox and every later Lua call is skipped by its null check.
		if ( UIManager.Internal.LuaScriptEngine != null && LuaScriptManager.Instance.Exists(filename) )
		{
			// スクリプトの初期化
			if (m_LuaSandBox != null)
			{
				// A sandbox left from an earlier Initialize is deleted before the new one is made,
				// so a re-initialized window holds only one.
				m_LuaSandBox.DeleteSandbox();
				m_LuaSandBox = null;
			}
			m_LuaSandBox = UIManager.Internal.LuaScriptEngine.GetNewSandbox();
			if (m_useNewLuaThread)
			{
				m_LuaSandBox.OwnerThread = UIManager.Internal.LuaScriptEngine.GetNewThread();
			}
			if( m_LuaSandBox != null && m_RunLuaAtStart && m_LuaSandBox.DoFile( filename, m_LuaParameters ) == false )
			{
				Debug.LogError("DoFile: Lua Error: "+ m_LuaSandBox.LastErrorMessage);
			}
			// Lua Initialize receives the GameObject wrapper and the sandbox itself. It is called
			// even when the file was not run at start, and a failure is only logged.
			if( m_LuaSandBox != null && m_LuaSandBox.CallLuaFunction( "Initialize", null, new object[]{ new CpLuaGameObject(gameObject), m_LuaSandBox} ) == false )
			{
				Debug.LogError("Initialize: Lua Error: "+ m_LuaSandBox.LastErrorMessage);
			}
		}
		m_isForceDestroy = false;

		// setup header
		if (UseHeader)
		{
			// The header is looked up only once this object's widget has a panel. That may be
			// frames later, after the state is already READY.
			StartCoroutine(_WaitForPanel(GetComponent<UIWidget>(), ()=>{
				WindowIndicator w = UIManager.GetWindow("WindowIndicator") as WindowIndicator;
				if (w && w.gameObject.activeSelf)
				{
					m_uiHeader = w.header;
					m_uiHeader.ToggleBlur(false);
				}
			}));
		}
		// READY is set even when a Lua call above failed.
		m_state = UIState.READY;
	}

	/// <summary>
	/// 初期化の2nd phase
	/// </summary>
	[CpLuaIgnoreBind]
	public void PostInitialize()
	{
		// Does nothing when there is no sandbox.
		if( m_LuaSandBox != null && m_LuaSandBox.CallLuaFunction( "PostInitialize", null, null ) == false )
		{
			Debug.LogError("PostInitialize: Lua Error: "+ m_LuaSandBox.LastErrorMessage);
		}
	}

	[CpLuaIgnoreBind]
	public void UpdateData(Dictionary<string, object> data = null, Action<Dictionary<string, object>> callback = null)
	{
		// Null arguments keep the earlier data and callback, so a bare UpdateData() just reruns
		// the update hooks.
		if (data != null)
		{
			m_data = data;
		}
		if (callback != null)
		{
			m_callback = callback;
		}
		// The order is Lua UpdateData, then the subclass hook, then Lua PostUpdateData.
		if( m_LuaSandBox != null && m_LuaSandBox.CallLuaFunction( "UpdateData", null, null ) == false )
		{
			Debug.LogError("UpdateData: Lua Error: "+ m_LuaSandBox.LastErrorMessage);
		}
		// The override gets the arguments exactly as passed, which may be null even though m_data
		// still holds earlier data.
		OnUpdateData(data, callback);
		PostUpdateData();
	}

	/// <summary>
	/// ウインドウデータ更新時に呼ばれる。
	/// </summary>
	protected virtual void OnUpdateData(Dictionary<string, object> data = null, Action<Dictionary<string, object>> callback = null)
	{
	}

	protected void PostUpdateData()
	{
		if( m_LuaSandBox != null && m_LuaSandBox.CallLuaFunction( "PostUpdateData", null, null ) == false )
		{
			Debug.LogError("PostUpdateData: Lua Error: "+ m_LuaSandBox.LastErrorMessage);
		}
	}

	/// <summary>
	/// 返り値情報を保存する
	/// </summary>
	/// <param name="key">キー</param>
	/// <param name="retData">保存したいオブジェクト</param>
	public virtual void AddToReturnData(string key, object retData)
	{
		// Ignored before the first Initialize, because the dictionary is null until then; a
		// repeated key overwrites its value.
		if (m_returnData != null)
		{
			if (m_returnData.ContainsKey(key))
			{
				m_returnData[key] = retData;
			}
			else
			{
				m_returnData.Add(key, retData);
			}
		}
	}

	public void OnPreFinal()
	{
		// Calls the Lua function named OnFinal, not OnPreFinal.
		if( m_LuaSandBox != null && m_LuaSandBox.CallLuaFunction( "OnFinal", null, null ) == false )
		{
			Debug.LogError("OnFinal: Lua Error: "+ m_LuaSandBox.LastErrorMessage);
		}
	}
	public void OnPostFinal()
	{
		if( m_LuaSandBox != null && m_LuaSandBox.CallLuaFunction( "OnPostFinal", null, null ) == false )
		{
			Debug.LogError("OnPostFinal: Lua Error: "+ m_LuaSandBox.LastErrorMessage);
		}
	}
	/// <summary>
	/// 削除前の後処理
	/// </summary>
	[CpLuaIgnoreBind]
	public virtual void OnFinal()
	{
		// Set before the callback runs, so the flag is true even if the callback throws.
		m_finalCalled = true;
		if (UseHeader && m_uiHeader != null)
		{
			m_uiHeader.ToggleBlur(true);
		}
		
		try
		{
			if(m_callback != null)
			{
				m_callback(m_returnData);
			}
			// CLOSED is set only if the callback returns without an exception. A throw is logged
			// as a warning and leaves the state as it was.
			m_state = UIState.CLOSED;
		}
		catch(Exception e)
		{
			Debug.LogWarning("OnFinal failed calling callback() -> "+e);
		}
	}

	/// <summary>
	/// OnDestroyの後処理
	/// NOTE: NGUIはStaticの管理とかでメモリから開放忘れしやすいので、気をつけてコーディングを
	/// </summary>
	[CpLuaIgnoreBind]
	public virtual void OnDestroy()
	{
	}

	/// <summary>
	/// 消す前のClean up処理
	/// </summary>
	public void CleanUp()
	{
		// Clearing the field makes later Lua calls skip and a second CleanUp do nothing.
		if (m_LuaSandBox != null)
		{
			m_LuaSandBox.DeleteSandbox();
			m_LuaSandBox = null;
		}
	}

	/// <summary>
	/// WindowをHideする
	/// </summary>
	public virtual void Hide()
	{
		// Hide and OnBack both end in HideImmediately, which is empty in this class.
		HideImmediately();
	}

	/// <summary>
	/// WindowをImmediateにHideする
	/// </summary>
	public virtual void HideImmediately()
	{
	}

	/// <summary>
	/// 子ウィンドウをHideする前処理
	/// </summary>
	/// <param name="child">子UI</param>
	[CpLuaIgnoreBind]
	public virtual void OnChildHiding(UIBase child)
	{
	}

	/// <summary>
	/// 子ウィンドウがHideされた後処理
	/// </summary>
	[CpLuaIgnoreBind]
	public virtual void OnChildHide(UIBase child)
	{
	}

	/// <summary>
	/// 戻るとき処理
	/// </summary>
	public virtual void OnBack()
	{
		Hide();
	}

	/// <summary>
	/// 向き担当
	/// </summary>
	[CpLuaIgnoreBind]
	protected void CheckOrientation()
	{
		// Layouts switch only when both roots are assigned.
		if (m_Portrait != null && m_Landscape != null)
		{
			// Only the two landscape values count as landscape; every other orientation value
			// shows the portrait root.
			if (UnityEngine.Screen.orientation == ScreenOrientation.LandscapeLeft ||
			    UnityEngine.Screen.orientation == ScreenOrientation.LandscapeRight)
			{
				m_Landscape.SetActive(true);
				m_Portrait.SetActive(false);
			}
			else
			{
				m_Portrait.SetActive(true);
				m_Landscape.SetActive(false);
			}
		}
	}

	/// <summary>
	/// オリエンテーションが変更された時
	/// </summary>
	[CpLuaIgnoreBind]
	public virtual void OnOrientationChange()
	{
		CheckOrientation();
	}

	/// <summary>
	/// 言語が切り替わった時
	/// </summary>
	[CpLuaIgnoreBind]
	public virtual void OnLanguageChange()
	{
		// update text
		UIUtil.LocalizeObject(gameObject, true);
	}

	/// <summary>
	/// 親Widgetと同じDepthにWidgetを合わせる
	/// </summary>
	/// <param name="p">Parent</param>
	public void SetPanelDepthByParent(UIPanel p, int plus = 1)
	{
		// This object's widget is the reference. Once that widget has a panel, p gets that panel's
		// depth plus plus, so a depth of 10 with plus 1 gives 11.
		StartCoroutine(_SetPanelDepth(p, GetComponent<UIWidget>(), plus));
	}

	/// <summary>
	/// Show時に使われたパラメータを返す
	/// </summary>
	/// <returns>Show時に使われたパラメータ</returns>
	public Dictionary<string, object> GetData()
	{
		return m_data;
	}

	public void ResetCalledFlags()
	{
		// Lets a cached window show that Initialize and OnFinal have not run yet for its next
		// show.
		m_initCalled = false;
		m_finalCalled = false;
	}

	/// <summary>
	/// Lua Updateのコルーチンを開始する
	/// </summary>
	public void StartLuaUpdate()
	{
		// Stopping first keeps at most one LuaUpdate running. The coroutine is started by name so
		// that StopCoroutine with the same string can end it.
		StopLuaUpdate();
		StartCoroutine("LuaUpdate");
	}

	/// <summary>
	/// Lua Updateのコルーチンを中止する
	/// </summary>
	public void StopLuaUpdate()
	{
		StopCoroutine("LuaUpdate");
	}

	/// <summary>
	/// Lua Updateのコルーチンの処理
	/// </summary>
	/// <returns>YieldしたEnumerator</returns>
	private IEnumerator LuaUpdate()
	{
		while (true)
		{
			// Resumes the Lua Update once per frame at end of frame. On the first error the
			// message goes to the engine log and the loop ends, and only StartLuaUpdate starts it
			// again.
			if( m_LuaSandBox != null && m_LuaSandBox.CallLuaResume( "Update", null, null ) == false )
			{
				UIManager.Internal.LuaScriptEngine.LogError( m_LuaSandBox.LastErrorMessage );
				yield break;
			}
			yield return new WaitForEndOfFrame();
		}
	}

	/// <summary>
	/// パネルのデプス処理
	/// NOTE: 手動ではどうしても合わせにくいのでコルーチンで更新する方法をとります
	/// </summary>
	/// <param name="setme">セットしたいパネル</param>
	/// <param name="parent">親のウィジェット</param>
	/// <param name="plus">デプス値をそのまま渡していいが</param>
	/// <returns>YieldしたEnumerator</returns>
	[CpLuaIgnoreBind]
	private IEnumerator _SetPanelDepth(UIPanel setme, UIWidget parent, int plus)
	{
		// Polls once per frame until the widget has a panel; if it never gets one, the depth is
		// never set.
		while(parent.panel == null)
		{
			yield return new WaitForEndOfFrame();
		}
		setme.depth = parent.panel.depth + plus;
		m_isDepthSet = true;
	}

	[CpLuaIgnoreBind]
	private IEnumerator _WaitForPanel(UIWidget parent, Action act)
	{
		// Polls once per frame until the widget has a panel, and only then runs act.
		while(parent.panel == null)
		{
			yield return new WaitForEndOfFrame();
		}
		if (act != null)
		{
			act();
		}
	}

	/// <summary>
	/// Lua側の関数コールバック
	/// </summary>
	/// <param name="funcName">関数の名前</param>
	[CpLuaIgnoreBind]
	public void OnCallbackToLua( string funcName )
	{
		// An empty name is warned about and ignored; when there is no sandbox the call is skipped
		// silently.
		if( string.IsNullOrEmpty( funcName ) )
		{
			Debug.LogWarning("no funcName given as callback");
			return;
		}
		
		if( m_LuaSandBox != null && m_LuaSandBox.CallLuaFunction( funcName, null, null ) == false )
		{
			Debug.LogError("OnCallbackToLua: Lua Error: "+ m_LuaSandBox.LastErrorMessage);
		}
	}

	/// <summary>
	/// /// ウィンドウデータからのデータの取り出し
	/// </summary>
	/// <typeparam name="T">データの型</typeparam>
	/// <param name="key">キー</param>
	/// <param name="defValue">デフォルトの値</param>
	/// <returns>データの型</returns>
	[CpLuaIgnoreBind]
	public T GetData<T>(string key, T defValue = default(T))
	{
		// Reads from the show data through UIUtil, returning defValue as the fallback.
		return UIUtil.GetData<T>(m_data, key, defValue);
	}

	/// <summary>
	/// 子オブジェクトを持っている場合に、それを検索して属性の変更する処理
	/// </summary>
	/// <param name="name">名前（子オブジェクトの名前）</param>
	/// <param name="active">アクティブフラグ</param>
	/// <returns>trueの場合は成功</returns>
	[CpLuaIgnoreBind]
	public bool SetActive(string name, bool active)
	{
		// FindChild searches this transform's children by name or slash path, not the whole
		// hierarchy; no match returns false.
		Transform findObj = transform.FindChild(name);
		if (findObj == null)
		{
			return false;
		}
		return UIUtil.SetActive(findObj.gameObject, active);
	}

	/// <summary>
	/// 子オブジェクトを持っている場合に、それを検索してコンポーネントを取得する
	/// </summary>
	/// <typeparam name="T">コンポーネントの型</typeparam>
	/// <param name="name">子オブジェクトの名前</param>
	/// <returns>コンポーネント</returns>
	[CpLuaIgnoreBind]
	public T GetComponent<T>(string name) where T : Component
	{
		// Returns null when the named child is not found.
		Transform findObj = transform.FindChild(name);
		if (findObj == null)
		{
			return null;
		}
		return UIUtil.GetComponent<T>(findObj.gameObject);
	}

	/// <summary>
	/// テキスト表示処理
	/// </summary>
	/// <param name="label">ラベル</param>
	/// <param name="text">置き換えたいテキスト</param>
	[CpLuaIgnoreBind]
	public void SetText(UILabel label, string text)
	{
		// A null label is ignored; the text is set through the label's GameObject.
		if (label == null)
		{
			return;
		}
		UIUtil.SetText(label.gameObject, text);
	}
}
