/*
 * Singleton MonoBehaviour that owns the socket connection and the battle data for this mode.
 * Instance creates a GameObject that persists across scenes on first access. StartSocketConnection
 * then adds a SocketSystem to that object, configures it from master data and connects. On
 * success, ConnectServerSuccess builds a RumbleBattleData with a fresh lobby; on failure,
 * localized error text goes to the stored callback and the socket component is removed. After
 * RegisterConnectionRetryCallBack, the socket's dead callback starts a coroutine that reconnects
 * after one second and runs the registered success or failure action.
 */
using UnityEngine;
using System.Collections;
using RumbleData.RumbleBattle;
using RumbleData;
using System.Collections.Generic;

/// <summary>
/// Rumbleのシステム
/// </summary>
public class RumbleSystem : MonoBehaviour
{
	static RumbleSystem _instance;
		
	BaseSystemInfo m_BaseSystem = new BaseSystemInfo();
	
	SocketSystem m_socketSystem;
	
	RumbleBattleData m_RumbleBattleData;
	
	RumbleLobbySystem m_lobbySystem;
	
	RumbleGameSystem m_gameSystem;
	
	System.Action _connectionRetry_Success;
	System.Action _connectionRetry_Failure;
	
	/// <summary>
	/// StartSocketConnection and DeleteSocketSystem add SocketSystem to this object and remove it
	/// from here, so they rely on Instance having created it.
	/// </summary>
	static GameObject go = null;
	public static RumbleSystem Instance {
        get {
			if( _instance == null ){
                Debug.LogWarning( "create RumbleSystem Instance!!!" );
                go = new GameObject( "SINGLETON::RumbleSystem" );
                // DontDestroyOnLoad keeps this object alive across scene loads, and with it the
                // socket and the battle data.
                DontDestroyOnLoad( go );

                _instance = go.AddComponent<RumbleSystem>();
            }

			return _instance;
        }
    }
	
	public BaseSystemInfo _BaseInfo {
		get { return m_BaseSystem; }
	}
	
	public static BaseSystemInfo BaseInfo
	{
		get { 
			return Instance._BaseInfo; 
		}
	}
	
	public static SocketSystem Socket
	{
		get{
			return Instance.socketSystem;
		}
	}
	
	public SocketSystem socketSystem {
		get { return this.m_socketSystem; }
	}
	
	public RumbleBattleData BattleData {
		get { return this.m_RumbleBattleData; }
	}
	
	public RumbleLobbySystem Lobby {
		get { 
			// The lobby and game systems are created on first access and then reused.
			if (m_lobbySystem == null) {
				m_lobbySystem = new RumbleLobbySystem();
			}
			return m_lobbySystem; 
		}
	}
	
	public RumbleGameSystem Game {
		get { 
			if (m_gameSystem == null) {
				m_gameSystem = new RumbleGameSystem();
			}
			return m_gameSystem; 
		}
	}
	
	/// <summary>
	/// ソケット通信の開始（成功時は自動的にゲームサーバとの通信をする）
	/// </summary>
	/// <param name="failure">Failure.</param>
	public void StartSocketConnection(System.Action<string, string> failure)
	{
		if(m_socketSystem == null)
		{
			m_socketSystem = go.AddComponent<SocketSystem>();
		}
		
		//	データを初期化しておく
		m_BaseSystem.useMessagePack = masterDataManager.Instance.userTemporary.m_SocketTimeData.PvP.UseMessagePack;

		m_socketSystem
			.SetTimeInsterval(masterDataManager.Instance.userTemporary.m_SocketTimeData.PvP.PieceSendSec,
			                  masterDataManager.Instance.userTemporary.m_SocketTimeData.PvP.GuestKeepAliveSec,
			                  masterDataManager.Instance.userTemporary.m_SocketTimeData.PvP.TimeOutSec);
		
		m_socketSystem.playerID = MultiplayerBridgeCode.GetUserIDFromGame();

		// The callback is stored before connecting because the empty-URL branch below calls
		// ConnectServerFailure at once.
		connectionFailure_callback = failure;

		//	接続開始
		if (!string.IsNullOrEmpty (m_BaseSystem.socketConnectURL)) {
			m_socketSystem.SetSocketIOConnection (gameObject, ConnectServerSuccess, ConnectServerFailure, m_BaseSystem.socketConnectURL, m_BaseSystem.useMessagePack, SOCKET_INDEX_TYPE.FOR_RUMBLE);
		} else {
			// An empty URL fails immediately: the caller's callback runs and the socket component
			// is destroyed.
			ConnectServerFailure ();
		}
	}
	
	/// <summary>
	/// ソケットサーバへのコネクション成功
	/// </summary>
	void ConnectServerSuccess()
	{
		Debug.Log("connect socket server success!");
		
		//	初回の通信はaddCheckするため
		if(m_socketSystem != null)
		{
			m_socketSystem.addCheckResponse();
		}
		
		//	ロビーデータの格納領域を作る
		m_RumbleBattleData = new RumbleBattleData();
		m_RumbleBattleData.InitializeLobby();
	}
	
	/// <summary>
	/// ソケットサーバへのコネクション失敗
	/// </summary>
	System.Action<string, string> connectionFailure_callback;
	
	void ConnectServerFailure()
	{
		if(connectionFailure_callback != null)
		{
			connectionFailure_callback(UIManager.LocalizeTitleKey("ERROR_DISCONNECT_SOCKET_SERVER"), UIManager.LocalizeKey("ERROR_DISCONNECT_SOCKET_SERVER"));
		}
		// This runs whether or not a callback was given, so a failed connect always leaves
		// m_socketSystem null.
		DeleteSocketSystem();
	}
	
	/// <summary>
	/// SocketSystemの削除
	/// </summary>
	void DeleteSocketSystem()
	{
		if(m_socketSystem != null)
		{
			// The reference is cleared before Destroy so a later StartSocketConnection adds a
			// fresh component; exceptions from finding or destroying the component are swallowed.
			m_socketSystem.ResetSocket();
			m_socketSystem = null;
			try {
				Destroy (go.GetComponent<SocketSystem>());
			} catch {
				
			}
		}
	}
	
	/// <summary>
	/// 切断時のリトライのコールバック
	/// </summary>
	public void RegisterConnectionRetryCallBack(System.Action _success, System.Action _failure)
	{
		// The success action is wrapped so that SetFuncAfterRetry runs after it on each successful
		// reconnect.
		_connectionRetry_Success = () => {
			_success();
			SetFuncAfterRetry();
		};
		_connectionRetry_Failure = _failure;
		// The retry hook needs an existing socket; registering before StartSocketConnection stores
		// the actions but installs no dead callback.
		if(m_socketSystem != null)
		{
			m_socketSystem.RegisterDeadCallback(RetryConnection);
		}
	}
	
	public void ResetConnectionRetryCallBack()
	{
		_connectionRetry_Success = null;
		_connectionRetry_Failure = null;
		if(m_socketSystem != null)
		{
			// Both stored actions are cleared and the dead callback is registered again with null.
			m_socketSystem.RegisterDeadCallback(null);
		}
	}
	
	void RetryConnection()
	{
		Debug.Log("StartCoroutine _RetryConnection!!!");
		// The coroutine is started by name, so StopCoroutine("_RetryConnection") can stop it.
		StartCoroutine("_RetryConnection");
	}
	
	/// <summary>
	/// リトライ処理
	/// </summary>
	IEnumerator _RetryConnection()
	{
		// Waits one second before reconnecting. The retry uses the FOR_RUMBLE index, like the
		// first connect.
		yield return new WaitForSeconds(1);
		
		Debug.Log("Start SetSocketIOConnection!!!!!!!!!!!!!!!");
		
		// Reconnects with the stored URL and MessagePack flag; the success path here is the
		// wrapped retry action, not ConnectServerSuccess, so the battle data is kept rather than
		// rebuilt.
		m_socketSystem.SetSocketIOConnection(gameObject, _connectionRetry_Success, _connectionRetry_Failure, m_BaseSystem.socketConnectURL, m_BaseSystem.useMessagePack, SOCKET_INDEX_TYPE.FOR_RUMBLE);
		
	}
	
	/// <summary>
	/// リトライ後の関数
	/// </summary>
	void SetFuncAfterRetry()
	{
	}
	
	void OnApplicationPause(bool pauseStatus)
	{
		
	}

	void Update()
	{
	}
}
