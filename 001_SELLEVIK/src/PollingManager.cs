/*
 * Runs one timed background job at a time outside battle screens; currently the only job fetches
 * the global announcement. SetPolling stops any running CoPolling coroutine, builds PollingData
 * for the id and starts a new coroutine. That coroutine waits the interval, checks the current and
 * next screens, calls the job and repeats if isLoop is set. Interval constants come from master
 * data and are cached per id until Init resets them. A failed announcement request restarts
 * polling with the failure interval.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// クエスト中以外で実行するポーリングを
/// まとめて管理する
/// </summary>
public class PollingManager : Singleton<PollingManager> {
	/// <summary>
	/// Marks a value as not fetched yet; a master value equal to -9999 would be fetched again on
	/// every call.
	/// </summary>
	private const int NONE_VAL = -9999;

	public enum CONST_ID
	{
		GANNOUNCE_REQ_INTERVAL_SEC,
		GANNOUNCE_FAIL_INTERVAL_SEC,
		GANNOUNCE_RECHK_INTERVAL_SEC,
		MAX,
	}

	/**
	 * マスタデータからキャッシュする値
	 */
	private struct CONST_DATA
	{
		/// <summary>
		/// CONST_DATA is a struct, so changes go to a copy that must be written back into
		/// m_constNumberKeys, as GetConstNumber and Init do.
		/// </summary>
		public int cacheVal;
		public string masterKey;

		public CONST_DATA(string _masterKey)
		{
			cacheVal = NONE_VAL;
			masterKey = _masterKey;
		}
	}
	private Dictionary<CONST_ID, CONST_DATA> m_constNumberKeys;

	public int GetConstNumber(CONST_ID constId) 
	{
		// CONST_ID.MAX has no entry in the dictionary, so passing it throws KeyNotFoundException.
		CONST_DATA CNumberData = m_constNumberKeys[constId];
		if(CNumberData.cacheVal == NONE_VAL)
		{
			// キャッシュされていないのでマスタから取得してキャッシュ
			ConstantNumberTable.ConstantNumberData data = MasterDataAssets.GetConstantNumber(CNumberData.masterKey);
			// A missing master entry caches 0 so it is not looked up again; a recheck interval of
			// 0 makes CoPolling stop.
			CNumberData.cacheVal = 0;
			if(data != null)
			{
				CNumberData.cacheVal = data.Value;
			}
			m_constNumberKeys[constId] = CNumberData;
			
			return m_constNumberKeys[constId].cacheVal;
		}
		else
		{
			// キャッシュの値を返す
			return CNumberData.cacheVal;
		}
	}

	/**
	 * ポーリングの種類
	 */
	public enum POLLING_ID
	{
		REQ_GLOBAL_ANNOUNCE = 1
	}

	/*****************************
	 * 以下実装
	 */
	public PollingManager()
	{
		// The dictionary is filled in the constructor so it exists before Awake calls Init.
		m_constNumberKeys = new Dictionary<CONST_ID, CONST_DATA>()
		{
			{CONST_ID.GANNOUNCE_REQ_INTERVAL_SEC, new CONST_DATA("G_ANNOUNCE_REQ_INTERVAL_SEC")},
			{CONST_ID.GANNOUNCE_FAIL_INTERVAL_SEC, new CONST_DATA("G_ANNOUNCE_REQ_FAIL_INTERVAL_SEC")},
			{CONST_ID.GANNOUNCE_RECHK_INTERVAL_SEC, new CONST_DATA("G_ANNOUNCE_REQ_RECHK_INTERVAL_SEC")},
		};
	}

	// ポーリング情報
	private struct PollingData
	{
		public float intervalSec;
		public bool isLoop;
		public Dictionary<string, object> funcParam;
		public System.Action<Dictionary<string, object>> doFunc;
	}

	void Awake()
	{
		// プロダクトの重複防止
		if( this != PollingManager.Instance )
		{
			// Destroy(this) removes only this component, not its GameObject.
			Debug.LogError ("PollingManager Awake DoubleInstance");
			Destroy( this );
			return;
		}
		DontDestroyOnLoad( gameObject );

		Init();
	}

	/// <summary>
	/// 初期化
	/// 
	/// ゲーム起動毎に呼ばれる
	/// </summary>
	public void Init()
	{
		// ゲーム起動の度にキャッシュクリアも走らせる
		List<CONST_ID> CIdList = new List<CONST_ID>(m_constNumberKeys.Keys);
		// The keys are copied into a list first because assigning dictionary entries while
		// enumerating Keys would invalidate the enumerator.
		foreach(CONST_ID CId in CIdList)
		{	
			CONST_DATA CNumData = m_constNumberKeys[CId];
			CNumData.cacheVal = NONE_VAL;
			m_constNumberKeys[CId] = CNumData;
		}

		// Stops any polling started earlier, so each Init begins with nothing scheduled.
		StopCoroutine("CoPolling");
	}

	/// <summary>
	/// ポーリングを登録
	/// 
	/// クエスト中は発動しない
	/// </summary>
	/// <param name="pid">Pid.</param>
	/// <param name="intervalSec">Interval sec.</param>
	/// <param name="isLoop">If set to <c>true</c> is loop.</param>
	public void SetPolling(POLLING_ID pid, float intervalSec, bool isLoop = false)
	{
		// すでに登録されているポーリングは止める
		StopCoroutine("CoPolling");
		
		// The existing polling is already stopped at this point, so a too-short interval leaves
		// nothing running.
		if(intervalSec < 5.0f)
		{
			// あまりに短時間実行しようとしていたらログを蹴る
			Debug.LogWarning("SetPolling: intervalSec too short "+intervalSec);
			return;
		}

		PollingData pdata;
		switch(pid)
		{
		case POLLING_ID.REQ_GLOBAL_ANNOUNCE:
			pdata = new PollingData();
			pdata.intervalSec = intervalSec;
			pdata.isLoop = isLoop;
			pdata.funcParam = null;
			pdata.doFunc = this.ReqGlobalAnnounce;
			break;
		default:
			// 未実装のpid
			{
				// An unknown pid asserts and returns with no polling running.
				Debug.Assert(false);
			}
			return;
		}

		// ポーリング登録
		StartCoroutine("CoPolling", pdata);
	}


	/// <summary>
	/// With isLoop false, the coroutine waits intervalSec once, runs doFunc once if the screen
	/// allows it, then exits.
	/// </summary>
	private IEnumerator CoPolling(PollingData pdata)
	{
		bool skipWait = false;

		while(true)
		{
			if(skipWait)
			{
				skipWait = false;
			}
			else
			{
				yield return new WaitForSeconds(pdata.intervalSec);
			}

			// While a battle screen blocks the job, the coroutine waits the recheck interval and
			// retries without the main wait. For example, with intervalSec 60 and recheck 10, a
			// job blocked once runs at about 70 seconds.
			if( ! this.checkEnableDoFunc())
			{
				int interval = this.GetConstNumber(CONST_ID.GANNOUNCE_RECHK_INTERVAL_SEC);
				// A recheck interval of zero or less, including the 0 cached for a missing master
				// entry, ends polling entirely.
				if(interval <= 0)
				{
					break;
				}

				// 再チェック間隔の後に再度試す
				yield return new WaitForSeconds(interval);
				
				// 注意!!
				// 一周処理していない場合は、while内の先頭から回りなおてしまうのでskipWaitを有効化する。
				skipWait = true;
				continue;
			}

			// 処理実行
			if(pdata.doFunc != null)
			{
				pdata.doFunc(pdata.funcParam);
			}

			// ループ設定に応じて処理終了
			if( ! pdata.isLoop)
			{
				break;
			}
		}
	}

	/// <summary>
	/// ポーリング用関数を実行できる状態か
	/// </summary>
	/// <returns><c>true</c>, if enable do function was checked, <c>false</c> otherwise.</returns>
	private bool checkEnableDoFunc()
	{
		// 画面遷移、クエスト画面には割り込まない
		if(UIManager.Internal)
		{
			// 画面表示中チェック

			List<string> excludeScreenNames = new List<string> ()
			{
				"ScreenBattle",		// バトル、PVP画面
			};

			// Both the current screen and the pending next screen are checked, so a transition
			// into battle also blocks the job. When UIManager.Internal is false, this check always
			// passes.
			if (UIManager.CurrentScreen() != null)
			{
				// 表示中チェック
				string curName = UIManager.CurrentScreen ().Name;
				if (excludeScreenNames.Contains (curName))
				{
					// だめ
					return false;
				}
			}

			string nextName = UIManager.NextScreen();
			if( (!string.IsNullOrEmpty(nextName)) && excludeScreenNames.Contains(nextName) )
			{
				return false;
			}
		}

		return true;
	}



	/// <summary>
	/// 全体メッセージ取得 処理を実行
	/// </summary>
	private void ReqGlobalAnnounce(Dictionary<string, object> _params)
	{
		// No success callback name is passed; on failure APIAgent calls CBReqGlobalAnnounceFail by
		// name.
		APIAgent.Instance.Access(APIAccessId.ID.SYSTEM_GET_GLOBAL_ANNOUNCEMENT,
		                         this, 
		                         null,
		                         "CBReqGlobalAnnounceFail",
		                         null
		);
	}
	/// <summary>
	/// Restarts polling with the failure interval and the default isLoop of false, so it replaces a
	/// looping schedule with a single retry. A failure interval under 5 seconds, including 0 for a
	/// missing entry, is rejected by SetPolling and polling stops.
	/// </summary>
	private void CBReqGlobalAnnounceFail()
	{
		// エラー時専用のポーリングを回させる
		this.SetPolling(POLLING_ID.REQ_GLOBAL_ANNOUNCE, 
		                this.GetConstNumber(CONST_ID.GANNOUNCE_FAIL_INTERVAL_SEC)
		);
	}


	/// <summary>
	/// Calls to this method are compiled out unless DEBUG_POLLING_MANAGER is defined.
	/// </summary>
	[System.Diagnostics.Conditional("DEBUG_POLLING_MANAGER")]
	void _DebugLog(object message)
	{
		{
			Debug.Log("<color=lime>" + message + "</color>");
		}
	}

}
