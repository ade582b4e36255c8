//----------------------------------------------------------------------
//			1回だけAPIサーバに送るデータのリクエスター
// 1回送ればいいデータは、このクラス経由で送ることにする。
//----------------------------------------------------------------------

using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

public sealed class OnceStatusRequester : MonoBehaviour
{
	// 送信データ定義
	public enum ONCE_REQUEST_BF
	{
		/// <summary>
		/// Each value is a single bit, so several flags can be combined with | into
		/// m_onceRequestStatusBf.
		/// </summary>
		CLOUD_BACKUP_SUCCESS	= 1<<0,
	}

	private static OnceStatusRequester s_instance;

	private const int CATEGORY_COMMON_ONCE_REQUEST			= 1;

	public static OnceStatusRequester Instance
	{
		get{
			if(s_instance == null)
			{
				CreateNewInstance();
			}	
			return s_instance;
		}
	}
	public int OnceRequestStatusBf
	{
		get{ return m_onceRequestStatusBf; }
		set{ m_onceRequestStatusBf = value; }
	}
	private int m_onceRequestStatusBf	= 0;	// 1回post系リクエストになるBF

	private void Awake()
	{
		s_instance = this;
		// Awake sets s_instance itself, so an instance added by CreateNewInstance or placed in a
		// scene both become the singleton and persist across scene loads.
		DontDestroyOnLoad(gameObject);
	}

	private static void CreateNewInstance()
	{
		var go = new GameObject("SINGLETON::OnceStatusRequester");
		s_instance = go.AddComponent<OnceStatusRequester>();
	}

	private int m_lastRequestStatusBf		= 0;
	enum STAT
	{
		IDLE,
		WAIT_RES,
	}
	private STAT m_state	= STAT.IDLE;
	//----------------------------
	// 送信が必要か確認
	//----------------------------
	public bool IsNeedRequest(ONCE_REQUEST_BF onceReqBf)
	{
		// True unless every bit of onceReqBf is already set; for example, status 1 with
		// CLOUD_BACKUP_SUCCESS (1) gives false.
		bool isNeed = ! ((m_onceRequestStatusBf & (int)onceReqBf) == (int)onceReqBf);

		return isNeed;
	}

	public void DoneRequest(ONCE_REQUEST_BF onceReqBf)
	{
		// The send goes through a coroutine that retries once per second while another request is
		// still waiting for its response.
		StartCoroutine("CoDelayedDoneRequest", onceReqBf);
	}

	IEnumerator CoDelayedDoneRequest(ONCE_REQUEST_BF onceReqBf)
	{
		while( ! _DoneRequest(onceReqBf) )
		{
			yield return new WaitForSeconds(1.0f);			
		}
	}

	bool _DoneRequest(ONCE_REQUEST_BF onceReqBf)
	{
		// Only one request is in flight at a time, and m_lastRequestStatusBf holds the bits of
		// that one request.
		if( m_state != STAT.IDLE )
		{
			return false;
		}

		// 送信
		m_state = STAT.WAIT_RES;
		m_lastRequestStatusBf = (int)onceReqBf;

		APIAccessParameter accessParam = new APIAccessParameter();
		accessParam.m_parameterDictionary = new Dictionary<string, object>();
		accessParam.m_parameterDictionary.Add("category" , CATEGORY_COMMON_ONCE_REQUEST);	// 一般
		accessParam.m_parameterDictionary.Add("statusId" , m_lastRequestStatusBf);

		// APIAgent receives this object and the callback method names as strings, so renaming
		// CbRequestSuccess or CbRequestFail breaks the response handling.
		APIAgent.Instance.Access( APIAccessId.ID.SAVE_ONCE_STATUS , this, "CbRequestSuccess", "CbRequestFail", accessParam ,false);

		return true;
	}

	public void CbRequestSuccess()
	{
		// Bits are recorded only after the server reports success. A failure just returns to IDLE,
		// so IsNeedRequest stays true for those bits.
		m_onceRequestStatusBf |= m_lastRequestStatusBf;
		m_state = STAT.IDLE;
		
	}
	public void CbRequestFail()
	{
		m_state = STAT.IDLE;
	}

	/// <summary>
	/// Calls to this method are compiled out unless DEBUG_ONCE_STATUS_REQUESTER is defined.
	/// </summary>
	[Conditional("DEBUG_ONCE_STATUS_REQUESTER")]
	void _DebugLog(object message)
	{
		{
			Debug.Log("<color=green>[OnceRequester]" + message + "</color>");
		}
	}
}
