/*
 * Runs one server API call per object and routes its outcome to the caller. SetAccess resets all
 * state and chooses option bits for the id through SetOption. When online, it also folds any
 * queued reserved accesses into the same request, then hands the object to APIAgent.StartAccess.
 * The agent then drives the Update coroutine, which sends the request or fakes a local success,
 * applies APIAgent's debug toggles, and parses the reply for the main id and each reserved id. It
 * can also start downloads and a store product lookup before choosing a success, warning or error
 * path. Most paths finish in ActionForEnd, which may chain another access, redirect to a screen,
 * retry through SetAccess, or deliver the result by SendMessage and Reset.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Debug = UnityEngine.Debug;
public class APIAccess : APIAccessBase
{
	/// <summary>
	/// Option bits are powers of two OR-ed into m_nOption and tested with CheckOption; for example
	/// the default UI_BLOCK | CONNECT_DIALOG | REPORT_ERROR is 2 | 4 | 8 = 14.
	/// </summary>
	public const int OPT_FLAG_FORCE_LOCAL = 1;
	public const int OPT_FLAG_UI_BLOCK = 2;
	public const int OPT_FLAG_CONNECT_DIALOG = 4;
	public const int OPT_FLAG_REPORT_ERROR = 8;
	public const int OPT_FLAG_NO_VERSION_CHECK = 16;
	public const int OPT_FLAG_CACHE_HIT = 32;
	public const int OPT_FLAG_SKIP = 64;
	public const int OPT_FLAG_REQUEST_PRODUCTS = 128;
	public const int OPT_FLAG_IGNORE_WARNING = 256;
	public const int OPT_FLAG_NO_ASSET_VER_CHECK = 512;
	public const int OPT_FLAG_NO_LATEST_GUID_CHECK = 1024;
	public const int OPT_FLAG_11 = 2048;
	public const int OPT_FLAG_12 = 4096;
	public const int OPT_FLAG_13 = 8192;
	public const int OPT_FLAG_14 = 16384;
	public const int OPT_FLAG_15 = 32768;

	/// <summary>
	/// One request can carry several accesses: reserved ones are appended before the main one in
	/// SetAccess.
	/// </summary>
	protected APIRequest m_oRequest;
	protected APIAccessId.ID m_nId;
	/// <summary>
	/// Fixed once in SetAccess; when false, Update skips the network and treats the call as a local
	/// success.
	/// </summary>
	protected bool m_bIsOnline;
	/// <summary>
	/// Set at the end of SetAccess and consumed by Update; if a nested SetAccess (retry or
	/// additional access) sets it again while Update is still running, the request it just built is
	/// kept rather than reset.
	/// </summary>
	protected bool m_bIsReady;
	/// <summary>
	/// When true, ActionForEnd re-issues the same access on error; paths where a resend cannot help
	/// clear it first.
	/// </summary>
	protected bool m_bIsRetryForError;
	protected APIAccessParameter m_oParam;

	private APIRequestResult m_oResult;
	/// <summary>
	/// Bitmask built by SetOption for the current id and read through CheckOption.
	/// </summary>
	private int m_nOption;
	private TimeSpan m_previousTime = TimeSpan.Zero;
	/// <summary>
	/// True while a store product lookup is pending; Update yields frame by frame until a product
	/// callback clears it.
	/// </summary>
	private bool m_bIsRequestProducts;
	/// <summary>
	/// When non-null, SetAccess marks the request as a precheck error instead of building it, and
	/// Update reports that error without sending.
	/// </summary>
	private CheckDataErrorItem m_oPrecheckError;
	// The reserved accesses this request carries: each one's reply is read by its own update.
	private List<APIAccessId.ID> m_oReservedIds = new List<APIAccessId.ID>();

	/// <summary>
	/// Holds Time.time at send, then is overwritten with the elapsed seconds once the reply
	/// arrives.
	/// </summary>
	private float m_fTakeTimeForAccess = 0.0f;
	/// <summary>
	/// Product lookup callbacks are queued through this checker rather than handled inline; the
	/// queued handlers do the real work.
	/// </summary>
	private APIAccessCallbackChecker m_callbackChecker;
	
	/// <summary>
	/// Ids whose successful reply does not start DownloadManager.StartDownload in Update.
	/// </summary>
	private List<APIAccessId.ID> m_notStartDownloadAPIs = 
		new List<APIAccessId.ID>(){
		APIAccessId.ID.SYSTEM_GET_MASTER_DATA_INFO,
		APIAccessId.ID.SYSTEM_LOGIN,
		APIAccessId.ID.SYSTEM_REPORT_SYSTEM_INFO,
		APIAccessId.ID.TUTORIAL_SET_STEP,
		APIAccessId.ID.ADDITIONAL_TUTORIAL_SET_STEP,
        APIAccessId.ID.SYSTEM_REPORT_GENERAL_LOG,
        APIAccessId.ID.SAVE_LATEST_USER_DEVICE,
        APIAccessId.ID.SYSTEM_GET_TRANSFER_DESCRIPTION_URL,
        APIAccessId.ID.SYSTEM_GET_FASTEST_CONF,
        APIAccessId.ID.SYSTEM_GET_COMPASS_SUPPORT_URL,
        APIAccessId.ID.GET_ANY_USERINFO,
        APIAccessId.ID.SCHEME_REFERER,
        APIAccessId.ID.SYSTEM_ACCEPT_GLOBAL_ANNOUNCEMENT,
		APIAccessId.ID.SAVE_ONCE_STATUS
		};

    // DEBUG Stopwatch
    private Stopwatch m_stopWatch;
	public APIAccess()
	{
        // APIAgent.Instance must already exist, since the checker is taken from it at
        // construction.
        m_callbackChecker = APIAgent.Instance.CallbackChecker;
        m_oRequest = new APIRequest();
		m_oResult = new APIRequestResult();
		Reset();
	}

	public bool IsReady()
	{
		return m_bIsReady;
	}

	/// <summary>
	/// Clears request, result, options, flags and reserved ids; it runs at the start of every
	/// SetAccess and after the final client callback, so one object can be reused for many calls.
	/// </summary>
	public override void Reset()
	{
		base.Reset();
		m_oRequest.Reset();
		m_oResult.Reset();
		m_nId = 0;
		m_nOption = 0;
		m_bIsOnline = false;
		m_bIsReady = false;
		m_bIsRequestProducts = false;
		m_bIsRetryForError = false;
		m_oParam = null;
		m_oPrecheckError = null;
		m_oReservedIds.Clear();

		m_fTakeTimeForAccess = 0f;
		ApiTimer_Stop();
		ApiTimer_Reset();
	}

	protected void ApiTimer_Start()
	{
	}


	private void ApiTimer_Stop()
	{
	}
	
	private void ApiTimer_Reset()
	{
	}

	protected enum TimerState { START, SET_ACCESS_REQUEST, BEFORE_BUILD_REQUEST, BUILD_REQUEST, SENDING, PROCCESS_RESULT_SET_DATA, PROCCESS_RESULT_UPDATE, DOWNLOAD_START, ACTION_START, ACTION_FINISH}
	protected void ApiTimer_DisplayTime(TimerState tstate)
	{
	}

	public APIAccessId.ID GetID()
	{
		return m_nId;
	}

	public override bool IsValid()
	{
		// Stays true while either the request or the result still holds data, that is, until
		// Reset.
		return (m_oRequest.IsValid() || m_oResult.IsValid());
	}

	public override bool IsBlockUI()
	{
		// UI is blocked only while a request is pending and the id's options include UI_BLOCK.
		if (m_oRequest.IsValid() && CheckOption(OPT_FLAG_UI_BLOCK))
		{
			return true;
		}
		return false;
	}

	public void SetAccess(
		APIAccessId.ID id, 
		Component client, 
		string strSuccessCB,
		string strErrorCB,
		APIAccessParameter param,
		bool isRetry = false)
	{
		// Reset comes before base.SetAccess so the new client and callback names survive; the
		// retry flag is assigned only after it for the same reason.
		Reset();
		base.SetAccess(client, strSuccessCB, strErrorCB);

		m_nId = id;
		m_oParam = param;

		SetOption(m_nId);
		
		// FORCE_LOCAL overrides the agent's online state.
		m_bIsOnline = APIAgent.Instance.IsOnline && ! CheckOption(OPT_FLAG_FORCE_LOCAL);

		ApiTimer_Start();
        if (m_oPrecheckError == null)
		{
			// Cache-hit and skip ids get a local success marker and never build a network request.
			if(CheckOption(OPT_FLAG_CACHE_HIT) || CheckOption(OPT_FLAG_SKIP))
			{
				m_oRequest.SetSuccessForLocal();
			}
			else
			{
				if(m_bIsOnline)
				{
					// Each queued reserve is popped, appended to this request, registered with its
					// own client and callbacks, and remembered so its reply is parsed later;
					// offline, reserves stay queued for a later online call.
					APIAccessReserve r;
        			while ((r = APIAgent.Instance.PopAccessReserve()) != null)
					{
                        APIAccessOnline.SetAccessRequest( m_oRequest, r.AccessId, r.AccessParam );
                        SetReserve( r.AccessId, r.client, r.successCB, r.errorCB );
                        m_oReservedIds.Add( r.AccessId );
					}
				}
                // The main access is appended last, after any reserves already added to the same
                // request.
                APIAccessOnline.SetAccessRequest( m_oRequest, m_nId, m_oParam );
			}
		}
		else
		{
			m_oRequest.SetErrorForPrecheck();
		}
		m_bIsRetryForError = isRetry;

		ApiTimer_DisplayTime(TimerState.SET_ACCESS_REQUEST);
		m_bIsReady = true;
		// Hands the object to the agent, which is expected to run Update; m_bIsReady must be true
		// before this.
		APIAgent.Instance.StartAccess(this);
	}

	/// <summary>
	/// Runs synchronously with no client, callbacks or agent: it builds the request, then runs
	/// UpdateResult for the id against the freshly reset result. It returns false only when a
	/// precheck error is set.
	/// </summary>
	public bool AccessImmediately(
		APIAccessId.ID id, 
		APIAccessParameter param)
	{
		Reset();

		m_nId = id;
		m_oParam = param;

		SetOption(m_nId);
		
		m_bIsOnline = APIAgent.Instance.IsOnline && ! CheckOption(OPT_FLAG_FORCE_LOCAL);

		if (m_oPrecheckError != null)
		{
			return false;
		}

        APIAccessOnline.SetAccessRequest( m_oRequest, m_nId, param );
        APIAccessOnline.UpdateResult( m_nId, m_oResult );

		return true;

	}

	// Coroutine
	public override IEnumerator Update()
	{
		// Update does its work only once per SetAccess, because the flag is cleared immediately.
		if(m_bIsReady)
		{
			m_bIsReady = false;

			ApiTimer_DisplayTime(TimerState.SET_ACCESS_REQUEST);

			if(m_oPrecheckError != null)
			{
				m_oResult.SetErrorForPrecheck();
				if(CheckOption(OPT_FLAG_REPORT_ERROR))
				{
					ShowErrorDialog(
						m_oPrecheckError.GetErrorTitle(),
						m_oPrecheckError.GetErrorMessage(),
						m_oPrecheckError.GetErrorCode(),
						m_oRequest.GetRequestIds()
					);
				}
				else
				{
					ActionForEnd(null);
				}
			}
			else if(CheckOption(OPT_FLAG_CACHE_HIT) || CheckOption(OPT_FLAG_SKIP))
			{
				m_oResult.SetSuccessForLocal();
				SetCallbackForSuccess();
				ActionForEnd(null);
			}
			else
			{
				// The result starts as a local success, then APIAgent's debug toggles may
				// overwrite it in a fixed priority: application error, blocked user, maintenance,
				// then access error.
				m_oResult.SetSuccessForLocal();

				if (APIAgent.Instance.IsDummyApplicationError)
				{
					m_oResult.SetStatus(APIRequestResult.STATUS.APPLICATION_ERROR);
				}
				else if (APIAgent.Instance.IsDummyBlockedUser)
				{
					m_oResult.SetStatus(APIRequestResult.STATUS.BLOCKED_USER);
				}
				else if (APIAgent.Instance.IsDummyMaintenance)
				{
					m_oResult.SetDummyMaintenance();
				}
				else if (APIAgent.Instance.IsDummyAccessError)
				{
					m_oResult.SetDummyError();
				}
				else if (!CheckOption(OPT_FLAG_NO_VERSION_CHECK))
				{
					// Each forced version update fires for one call only, because its toggle is
					// cleared after use; none apply when the id disables version checks.
					if (APIAgent.Instance.IsDummyApplicationUpdate)
					{
						m_oResult.SetDummyVersionUpdateForApplication("1");
						APIAgent.Instance.IsDummyApplicationUpdate = false;
					}

					if (APIAgent.Instance.IsDummyMasterDataUpdate)
					{
						m_oResult.SetDummyVersionUpdateForMasterData(1);
						APIAgent.Instance.IsDummyMasterDataUpdate = false;
					}

					if (APIAgent.Instance.IsDummyAssetBundleUpdate)
					{
						m_oResult.SetDummyVersionUpdateForAssetBundle(1);
						APIAgent.Instance.IsDummyAssetBundleUpdate = false;
					}
				}

				ApiTimer_DisplayTime(TimerState.BEFORE_BUILD_REQUEST);

				// A network call happens only when online and no forced error was applied above;
				// otherwise the else branch fakes a local reply.
				if (m_bIsOnline && ! m_oResult.IsAnyError())
				{
					
					m_fTakeTimeForAccess = Time.time;

					NpWWWPlus www = m_oRequest.CheckThenStartRequest(CheckOption(OPT_FLAG_NO_VERSION_CHECK), CheckOption(OPT_FLAG_NO_ASSET_VER_CHECK) , CheckOption(OPT_FLAG_NO_LATEST_GUID_CHECK) );
					ApiTimer_DisplayTime(TimerState.BUILD_REQUEST);
					// With no request object, the coroutine ends here after clearing the request,
					// and none of the result handling below runs.
					if(www == null )
					{
						Debug.Log("@ no www returned from m_oRequest.CheckThenStartRequest");
						m_oRequest.Reset();
						yield break;
					}
					yield return APIAgent.Instance.StartCoroutine( www.send() );

					ApiTimer_DisplayTime(TimerState.SENDING);

					if ( ! string.IsNullOrEmpty(www.error))
					{
						Debug.Log("@ Api Error - " + www.error + "  text: " + www.text);
					}

					// Converts the start stamp into a duration; for example a send at 10.0 s
					// answered at 12.5 s stores 2.5.
					m_fTakeTimeForAccess = Time.time - m_fTakeTimeForAccess;

					m_oRequest.FinishRequest();

					if (m_oRequest.IsSuccess())
					{
						m_oResult.SetData(m_oRequest.GetResponseText());
					}
					else
					{
						// A transport failure leaves the result undefined instead of parsing a
						// body.
						m_oResult.SetForUndef();
					}

					ApiTimer_DisplayTime(TimerState.PROCCESS_RESULT_SET_DATA);
				}
				else
				{
					// In the local path, an optional debug delay simulates latency before the
					// request is marked successful.
					if (APIAgent.Instance.AccessDummyDelay > 0f)
					{
						yield return new WaitForSeconds(APIAgent.Instance.AccessDummyDelay);
					}
					m_oRequest.SetSuccessForLocal();
				}
				Debug.Log("APIAccess: " + m_nId + " [" + m_oRequest.GetRequestIds() + "] " + (!m_oRequest.IsSuccess() ? "network error" : m_oResult.IsSuccess() ? "success" : "error " + m_oResult.GetErrorCode()));
				// Two layers are checked: the request's success is the transport, and the result's
				// success is the server's answer inside it.
				if (m_oRequest.IsSuccess())
				{
					if (m_oResult.IsSuccess())
					{
						if (APIAgent.Instance.IsDummyAccessWarning && !m_oResult.IsWarning())
						{
							m_oResult.SetDummyWarning();
						}

						// The same parsed result is applied first for the main id, then for each
						// reserved id that rode along in this request.
						APIAccessOnline.UpdateResult( m_nId, m_oResult );
						foreach (APIAccessId.ID reserved in m_oReservedIds)
						{
							APIAccessOnline.UpdateResult( reserved, m_oResult );
						}

						ApiTimer_DisplayTime(TimerState.PROCCESS_RESULT_UPDATE);

						// ダウンロード対象のアセットバンドルがチェックされる

						if (m_notStartDownloadAPIs.Contains(m_nId) == false)
						{

							ApiTimer_DisplayTime(TimerState.DOWNLOAD_START);
							
							// ダウンロード開始を知る
							DownloadManager.Instance.StartAction = (p) =>
							{
								SetHasDownloadableContent(true);
							};

							DownloadManager.Instance.StartDownload(() =>
							{
								SetHasDownloadableContent(false);
								ActionForEnd(null);
							}, false, m_oRequest.UseDownloadBarIfCount());
						}
						
						// For ids with REQUEST_PRODUCTS, Update waits here until a product
						// callback clears m_bIsRequestProducts.
						if (CheckThenRequestProducts())
						{
							while (m_bIsRequestProducts)
							{
								yield return null;
							}
						}
					}
					
					// Re-checked because the product error callback can turn a successful result
					// into an error while Update was waiting.
					if (m_oResult.IsSuccess())
					{
						SetCallbackForSuccess();
					
						if (m_oResult.IsAnyError())
						{
							if(CheckOption(OPT_FLAG_REPORT_ERROR))
							{
								ShowErrorDialog(
									m_oResult.GetErrorTitle(),
									m_oResult.GetErrorMessage(),
									m_oResult.GetErrorCode()
								);
							}
							else
							{
								ActionForEnd(null);
							}
						}
						else if (m_oResult.IsWarning() && !CheckOption(OPT_FLAG_IGNORE_WARNING))
						{
							ShowWarningDialog(
								m_oResult.GetWarningTitle(), 
								m_oResult.GetWarningMessage(),
								m_oResult.GetWarningCode(),
								m_oRequest.GetRequestIds()
							);
						}
						else
						{
							ActionForEnd(null);
						}
					}
					else if (m_oResult.IsApplicationError())
					{
						ShowErrorDialogForApplicationError(m_oRequest.GetRequestIds());
					}
					else if (m_oResult.IsBlockedUser())
					{
						ShowErrorDialogForBlockedUser();
					}
					else if (m_oResult.IsMaintenance())
					{
						ShowErrorDialogForMaintenance();
					}
					else if (m_oResult.IsApplicationVersionUpdated())
					{
						ShowErrorDialogForApplicationUpdated();
					}
					else if (m_oResult.IsAssetBundleVersionUpdated())
					{
						ShowErrorDialogForAssetBundleUpdated();
					}
					else if (m_oResult.IsMasterDataVersionUpdated())
					{
						ShowErrorDialogForMasterDataUpdated();
					}
					else if(CheckOption(OPT_FLAG_REPORT_ERROR))
					{
						string errorCode = m_oResult.GetErrorCode();
						// This code bypasses the dialog and goes straight to ActionForEnd.
						if (string.Equals(errorCode, "E-WD50"))
						{
							// [Attention]MasterData switch miss
							ActionForEnd(null);
						}
						else
						{
							// Retry is disabled so ActionForEnd can redirect to the login or
							// device screen instead of re-sending the same access.
							if ((APIAccessCheckError.IsPlayerLoginFail(errorCode)) ||
								(APIAccessCheckError.IsNotLatestUserDevice(errorCode)))
							{
								// ログインは失敗するだろう
								m_bIsRetryForError = false;
							}
							Debug.Log("IsNOTSuccess <color=red>errorCode:" + errorCode + "</color>" );
							ShowErrorDialog(
								m_oResult.GetErrorTitle(),
								m_oResult.GetErrorMessage(),
								m_oResult.GetErrorCode(),
								m_oRequest.GetRequestIds()
							);
						}
					}
					else
					{
						ActionForEnd(null);
					}
				}
				else if(CheckOption(OPT_FLAG_REPORT_ERROR))
				{
					ShowErrorDialogForNetworkError(m_oRequest.IsTimeOut(), m_oRequest.GetRequestIds());
				}
				else
				{
					ActionForEnd(null);
				}

			}

			// Keeps a request that a nested SetAccess built during this Update; only a finished
			// call clears it.
			if (!m_bIsReady)
			{
				m_oRequest.Reset();
			}
		}
	}
	/// <summary>
	/// Only errors with request ids are sent to the error report; closing the dialog runs
	/// ActionForEnd, with the current retry flag passed to SetDialog.
	/// </summary>
	private void ShowErrorDialog(string strTitle, string strMess, string errorCode, string reqids = "")
	{
		if (reqids.Length > 0)
		{
			UIUtil.reportError(masterDataManager.REPORT_NET_ERROR.SERVER_ERR,
				"API_DIALOG_ERR", errorCode, strTitle,
				reqids);
		}
		SetDialog(strTitle, strMess, errorCode, ActionForEnd, true, m_bIsRetryForError);
	}
	/// <summary>
	/// Reports itself with the request ids, then calls ShowErrorDialog without ids so the same
	/// error is not reported twice.
	/// </summary>
	private void ShowErrorDialogForApplicationError(string reqids = "")
	{
		string errorCode = "E-CL100";
		string title = UIManager.LocalizeTitleKey("ERROR_FATAL");
		UIUtil.reportError(masterDataManager.REPORT_NET_ERROR.SERVER_ERR,
			"API_DIALOG_APPERR", errorCode, title, reqids);
		ShowErrorDialog(
			title ,
			UIManager.LocalizeKey("ERROR_FATAL"),
			errorCode
		);
	}

	private void ShowErrorDialogForBlockedUser()
	{
		ShowErrorDialog(
			UIManager.LocalizeTitleKey("ERROR_ACCESS_MESSAGE"),
			UIManager.LocalizeKey("ERROR_ACCESS_MESSAGE"),
			"E-CL101"
		);
	}

	/// <summary>
	/// Retry is disabled so the data update is not endlessly re-requested; the same holds for the
	/// asset bundle case below.
	/// </summary>
	private void ShowErrorDialogForMasterDataUpdated()
	{
		m_bIsRetryForError = false;
		ShowErrorDialog(
			"データ更新",
			"新しいデータがあります。｜ダウンロード画面へ移動します。",
			"E-CL104"
		);
	}

	private void ShowErrorDialogForAssetBundleUpdated()
	{
		m_bIsRetryForError = false;
		ShowErrorDialog(
			UIManager.LocalizeTitleKey("ERROR_VERSION_UPDATE"),
			UIManager.LocalizeKey("ERROR_VERSION_UPDATE"),
			"E-CL105"
		);
	}
	
	/// <summary>
	/// A dead network or a non-timeout failure gets E-CL199, and only a timeout gets E-CL198; the
	/// last two share the same title and message keys.
	/// </summary>
	private void ShowErrorDialogForNetworkError(bool isTimeOut, string reqids = "")
	{
		string strTitle;
		string strMess ;
		string strErrCode;
		if (UIUtil.isNetworkDead())
		{
			strTitle = UIManager.LocalizeTitleKey("ERROR_WEAK_SIGNAL_USER");
			strMess = UIManager.LocalizeKey("ERROR_WEAK_SIGNAL_USER");
			strErrCode= "E-CL199"; // great error
		}
		else if (isTimeOut)
		{
			strTitle = UIManager.LocalizeTitleKey("ERROR_ACCESS_LIMIT");
			strMess = UIManager.LocalizeKey("ERROR_ACCESS_LIMIT");
			strErrCode= "E-CL198"; 
		}
		else
		{
			strTitle = UIManager.LocalizeTitleKey("ERROR_ACCESS_LIMIT");
			strMess = UIManager.LocalizeKey("ERROR_ACCESS_LIMIT");
			strErrCode= "E-CL199"; // great error
		}
		if (reqids.Length > 0)
		{
			UIUtil.reportError(masterDataManager.REPORT_NET_ERROR.CL_ERR,
				"API_DIALOG_NETERR", strErrCode, strTitle,
				reqids);
		}
		SetDialog(strTitle, strMess, strErrCode, ActionForEnd, true, m_bIsRetryForError);
	}

	/// <summary>
	/// Warnings never offer a retry; closing the dialog continues through ActionForEnd.
	/// </summary>
	private void ShowWarningDialog(string strTitle, string strMess, string warningCode, string reqids = "")
	{
		if (reqids.Length > 0)
		{
			UIUtil.reportError(masterDataManager.REPORT_NET_ERROR.SERVER_ERR,
			"API_DIALOG_WARNING", warningCode, strTitle, reqids);
		}
		SetDialog(strTitle, strMess, warningCode, ActionForEnd, true, false);
	}

	// メンテナンスエラーをモーダルで対応
	private void ShowErrorDialogForMaintenance()
	{
		Dictionary<string, object> p = new Dictionary<string, object>();
		p.Add("Message", m_oResult.GetErrorMessage());
		string title = null;
		// Error types 1 to 4 choose the modal title; any other type leaves it null, so no Title
		// key is added.
		switch (m_oResult.GetErrorType())
		{
		case 1:
			title = UIManager.LocalizeKey("MAINTENANCE_POPUP_TITLE_TEMP", "緊急メンテナンス中");
			break;
			
		case 2:
			title = UIManager.LocalizeKey("MAINTENANCE_POPUP_TITLE", "定期メンテナンス中");
			break;
		
		case 3:
			title = UIManager.LocalizeKey("MAINTENANCE_POPUP_TITLE_UNEXPECTED", "緊急メンテナンス中");
			break;

		case 4:
			// タイトルはいらないそう
			title = " ";
			break;
		}
		if (! string.IsNullOrEmpty(title))
		{
			p.Add("Title", title);
		}
		UIManager.CloseOverlay("SpinnerBottomLeft");
		// Closing the modal bypasses ActionForEnd: the client is called, state is reset, then the
		// title screen switches to maintenance mode or any other screen goes to login.
		UIManager.ShowModal("ModalMaintenance", p, (x) =>
		{
			m_bIsRetryForError = false;
			CallbackForClient();
			Reset();
			if (UIManager.CurrentScreen() != null)
			{
				if (UIManager.CurrentScreen().Name == "ScreenDownloadTitle")
				{
					((ScreenDownloadTitle)UIManager.CurrentScreen()).MaintenanceMode();
				}
				else
				{
					APIAgent.Instance.CallScreenForLogin ();
				}
			}
		});
	}

	/// <summary>
	/// Closing this dialog runs ActionForAppliUpdate, which opens the store, logs the device ids
	/// and resets, and delivers no client callback.
	/// </summary>
	private void ShowErrorDialogForApplicationUpdated()
	{
		m_bIsRetryForError = false;
		SetDialog(
			UIManager.LocalizeTitleKey("POPUP_APP_UPDATE_ANDROID"),
			UIManager.LocalizeKey	  ("POPUP_APP_UPDATE_ANDROID"),
			"E-CL103",
			ActionForAppliUpdate,
			true,
			false,
			true
		);
	}

	/// <summary>
	/// Order matters: a chained access, an expired event and a running download each end handling
	/// early; after those come the error redirects, then either a retry or delivery to the client.
	/// </summary>
	private void ActionForEnd(Dictionary<string, object> select)
	{
		// 追加のアクセスがあるならそれを実行

		if (CheckThenRequestAdditionalAccess()) 
		{
			return;
		}

		if (CheckEventExpiredThenGotoWorldTop()) 
		{
			return;
		}

		// ダウンロードするなら、ダウンロードしてから End とする

		if (this.m_oClient != null && CheckAssetBundleDownload ()) 
		{
			return;
		}

		bool isNextRequest = false;

		ApiTimer_DisplayTime(TimerState.ACTION_START);

		// Each redirect clears the retry flag and sets isNextRequest, so the client callback is
		// suppressed and the else branch below runs.
		if (m_oResult.IsError())
		{
			if (APIAccessCheckError.IsPlayerDataBroken(m_oResult.GetErrorCode()))
			{
				m_bIsRetryForError = false;
				APIAgent.Instance.CallScreenForLogin();
				isNextRequest = true;
			}
			else if (APIAccessCheckError.IsPlayerAlreadyTransfered(m_oResult.GetErrorCode()))
			{
				m_bIsRetryForError = false;
				APIAgent.Instance.CallScreenForPlayerChange();
				isNextRequest = true;
			}
			else if (APIAccessCheckError.IsPlayerLoginFail(m_oResult.GetErrorCode()))
			{
				m_bIsRetryForError = false;
				APIAgent.Instance.CallScreenForLogin();
				isNextRequest = true;
			}
			else if (APIAccessCheckError.IsNotLatestUserDevice(m_oResult.GetErrorCode()))
			{
				m_bIsRetryForError = false;
				APIAgent.Instance.CallScreenForUpdateLatestDevice();
				isNextRequest = true;
			}
			else
			{
				// マスターデータあるいはAssetBundle版新エラーはデータアップデートに飛ばす
				UserTemporary userTemp = masterDataManager.Instance.userTemporary;
				// Version errors are recorded on userTemporary, and CheckErrorForUpdateScene
				// decides whether to go to the data update screen.
				userTemp.ClearVersionError();
				if (m_oResult.IsMasterDataVersionUpdated())
				{
					userTemp.SetMasterDataVersionError(m_oResult.GetMasterDataVersion());
				}
				if (m_oResult.IsAssetBundleVersionUpdated())
				{
					userTemp.SetAssetBundleVersionError(m_oResult.GetAssetBundleVersion());
				}

				if (userTemp.CheckErrorForUpdateScene())
				{
					APIAgent.Instance.CallScreenForDataUpdate();
					isNextRequest = true;
				}
			}
		}

		// A retry re-issues the same id, client, callbacks and parameter; SetAccess resets first,
		// so this result is dropped and retrying repeats until success or until a path clears the
		// flag.
		if (m_oResult.IsAnyError() && m_bIsRetryForError) {
			SetAccess(m_nId, m_oClient, m_strCallbackForSuccess, m_strCallbackForError, m_oParam, m_bIsRetryForError);
			ApiTimer_DisplayTime(TimerState.ACTION_FINISH);

		}
		else 
		{
			if (!isNextRequest)
			{
				CallbackForClient();
			}
			
			ApiTimer_DisplayTime(TimerState.ACTION_FINISH);
			// Reset runs after the callback so the client receives the still-populated result.
			Reset();
		}
	}

	// 追加のアクセスを実施するチェック
	private bool CheckThenRequestAdditionalAccess()
	{
		// A successful result may name a follow-up access; it is issued with the same client
		// callbacks and retry off, and SetAccess's reset drops the current result, so the client
		// sees only the final one.
		if (m_oResult.IsSuccess() && m_oResult.IsAdditionalAccessValid())
		{
			APIAccessId.ID id = m_oResult.GetAdditionalAccessId();
			Component oClient = m_oClient;
			string strSuccessCB = this.m_strCallbackForSuccess;
			string strErrorCB = this.m_strCallbackForError;
			APIAccessParameter param = m_oResult.GetAdditionalAccessParam();
            SetAccess(id, oClient, strSuccessCB, strErrorCB, param, false);
			return true;
		}
		return false;
	}

	// イベント終了に伴い、ワールドトップへ飛ばす
	private bool CheckEventExpiredThenGotoWorldTop()
	{
		if (m_oResult.IsError())
		{
			// These two codes send the user to the event-expired screen and reset with no client
			// callback.
			if (m_oResult.GetErrorCode () == "E-GA08"
			    || m_oResult.GetErrorCode () == "E-SH01")
			{
				APIAgent.Instance.CallScreenForEventExpired();
				Reset ();
				return true;
			}
		}
		return false;
	}

	private bool CheckAssetBundleDownload()
	{
		// True while a DownloadManager download started by Update is in progress.
		return m_hasDownloadingContent;
	}

	private void ActionForAppliUpdate(Dictionary<string, object> select)
	{
		APIAgent.Instance.OpenAppStore();
		string reportMsg = "uuid:" + NpOAuthController.getUuid() + " userid:" + NpOAuthController.getUserId() + " guid:" + NpOAuthController.getGuid();
		UIUtil.reportGeneralLog(reportMsg, UIUtil.GENERAL_LOG_TYPE.TYPE_UPDATE_STORE_BUTTON);
		Reset();
	}

	/// <summary>
	/// The main client gets the id and result only if its object is active and an end callback is
	/// named; reserve clients get their message with no argument and are removed once delivered.
	/// </summary>
	protected override void CallbackForClient()
	{
		UIManager.CloseOverlay("SpinnerBottomLeft");
		if (m_oClient != null
		    && m_oClient.gameObject != null
		    && m_oClient.gameObject.activeSelf
		    && m_strCallbackForEnd != null)
		{
            APIAccessCallbackArgument argv = new APIAccessCallbackArgument(m_nId, m_oResult);
			m_oClient.SendMessage(m_strCallbackForEnd, argv);
		}
  
		// Reserveクライアントへも送信
		foreach ( APIAccessId.ID key in m_strReserveForEnd.Keys )
		{
			if ( m_oReserveClient.ContainsKey(key)
				&& m_oReserveClient[key] != null
				&& m_oReserveClient[key].gameObject != null
				&& m_oReserveClient[key].gameObject.activeSelf
				&& m_strReserveForEnd[key] != null)
			{
				m_oReserveClient[key].SendMessage(m_strReserveForEnd[key]);
				m_oReserveClient.Remove(key);
			}
		}
		
	}

	public bool CheckOption(int checkFlag)
	{
		// True if any bit of the argument is set, so callers pass a single flag.
		return (m_nOption & checkFlag) != 0;
	}

	protected void SetOption(APIAccessId.ID id)
	{
		// Cases either replace the default of 14 entirely, which drops UI blocking and error
		// reports, or OR into it; for example SYSTEM_LOGIN gives 14 | 512 = 526.
		m_nOption = OPT_FLAG_UI_BLOCK | OPT_FLAG_CONNECT_DIALOG | OPT_FLAG_REPORT_ERROR;
		switch (id)
		{
		case APIAccessId.ID.SYSTEM_START:
		case APIAccessId.ID.SYSTEM_REPORT_GENERAL_LOG:
        case APIAccessId.ID.SCHEME_REFERER:
			m_nOption =  OPT_FLAG_NO_VERSION_CHECK | OPT_FLAG_IGNORE_WARNING | OPT_FLAG_NO_ASSET_VER_CHECK | OPT_FLAG_NO_LATEST_GUID_CHECK;
			break;
		case APIAccessId.ID.SYSTEM_REPORT_SYSTEM_INFO:
			m_nOption = OPT_FLAG_NO_VERSION_CHECK | OPT_FLAG_IGNORE_WARNING;	
			break;
		case APIAccessId.ID.SAVE_ONCE_STATUS:
			m_nOption = OPT_FLAG_IGNORE_WARNING 
						| OPT_FLAG_NO_ASSET_VER_CHECK
                        | OPT_FLAG_NO_LATEST_GUID_CHECK;
			
			break;
		case APIAccessId.ID.SYSTEM_LOGIN:
			m_nOption |= OPT_FLAG_NO_ASSET_VER_CHECK;
			break;
		case APIAccessId.ID.SYSTEM_SET_USER_NAME:
		case APIAccessId.ID.SYSTEM_SET_USER_COMMENT:
		case APIAccessId.ID.SYSTEM_SET_USER_LEADER:
		case APIAccessId.ID.SYSTEM_GET_MASTER_DATA_INFO:
		case APIAccessId.ID.SYSTEM_GET_ASSET_BUNDLE_INFO:
		case APIAccessId.ID.SOCIAL_SEND_CAMPAIGN_CODE:
		case APIAccessId.ID.ARENA_BATTLE_RESULT:
		case APIAccessId.ID.WORLD_DUNGEON_RESULT:	// アセットバンドルのバージョン更新などは別のAPIで使用するため
			m_nOption |= OPT_FLAG_NO_VERSION_CHECK;
			m_nOption |= OPT_FLAG_NO_ASSET_VER_CHECK;
			break;
        case APIAccessId.ID.SOCIAL_REWARD_CODE_REGIST:
            m_nOption |= OPT_FLAG_NO_ASSET_VER_CHECK;
            break;
        case APIAccessId.ID.TUTORIAL_END:
			if(!masterDataManager.Instance.tutorialData.IsTutorial)
			{
				// Outside the tutorial this becomes 64 | 2 = 66, so Update reports a local success
				// without any network call.
				m_nOption = OPT_FLAG_SKIP | OPT_FLAG_UI_BLOCK ;
			}
			break;
		case APIAccessId.ID.SYSTEM_GET_GLOBAL_ANNOUNCEMENT:
		case APIAccessId.ID.ADDITIONAL_TUTORIAL_SET_STEP:
			m_nOption = OPT_FLAG_REPORT_ERROR;
			break;
		case APIAccessId.ID.SYSTEM_ACCEPT_GLOBAL_ANNOUNCEMENT:
			m_nOption = OPT_FLAG_NO_ASSET_VER_CHECK | OPT_FLAG_NO_VERSION_CHECK | OPT_FLAG_REPORT_ERROR;
			break;
		case APIAccessId.ID.SYSTEM_GET_INFORMATION_LIST:
			if (APIAccessCheckCache.CheckForSYSTEM_GET_INFORMATION_LIST())
			{
				// With no bits set, Update sends without blocking UI and shows no error dialog.
				m_nOption = 0;
			}
			break;
		case APIAccessId.ID.SHOP_GET_LIST:
			// GET_LIST は初期化と購入後の商品情報取得に使用される
			// 初期化がらみでゲームの様々な箇所に影響するため、キャッシュを使用しないようにする
			m_nOption = OPT_FLAG_UI_BLOCK | OPT_FLAG_REPORT_ERROR | OPT_FLAG_REQUEST_PRODUCTS;
			break;
		case APIAccessId.ID.MISSION_LIST:
		case APIAccessId.ID.MISSION_PRIZE_RECEIVE:
        case APIAccessId.ID.GACHA_GET_MONSTER_LIST:
        case APIAccessId.ID.AFGACHA_GET_ARTIFACT_LIST:
			m_nOption = OPT_FLAG_UI_BLOCK | OPT_FLAG_REPORT_ERROR;
			break;
		case APIAccessId.ID.WORLD_MAP_ACTION_UPDATE:
			m_nOption = OPT_FLAG_REPORT_ERROR;
			break;
		case APIAccessId.ID.API_SEND_MULTI_PLAY:
			m_nOption = OPT_FLAG_REPORT_ERROR;
			break;
		case APIAccessId.ID.SOCIAL_LOBI_SET_RECORDING:
		case APIAccessId.ID.SOCIAL_LOBI_SET_SHARE:
		case APIAccessId.ID.ANARIZE_FRIEND_INVITE:
		case APIAccessId.ID.WEAPON_ASSETBUNDLE:
		case APIAccessId.ID.MONSTER_ASSETBUNDLE:
			m_nOption = OPT_FLAG_UI_BLOCK | OPT_FLAG_NO_VERSION_CHECK;
			break;

		// LOG
		case APIAccessId.ID.WORLD_ACTIVITY_LOG:
			m_nOption = OPT_FLAG_NO_VERSION_CHECK;
			break;
        case APIAccessId.ID.SAVE_LATEST_USER_DEVICE:
        case APIAccessId.ID.SYSTEM_GET_TRANSFER_DESCRIPTION_URL:
            m_nOption |= OPT_FLAG_NO_ASSET_VER_CHECK | OPT_FLAG_NO_LATEST_GUID_CHECK;
			break;
		case APIAccessId.ID.SYSTEM_SEND_TRANSFER_CODE:
		case APIAccessId.ID.SYSTEM_GET_COMPASS_SUPPORT_URL:
		case APIAccessId.ID.SYSTEM_GET_FASTEST_CONF:
            m_nOption |= OPT_FLAG_NO_VERSION_CHECK | OPT_FLAG_NO_ASSET_VER_CHECK | OPT_FLAG_NO_LATEST_GUID_CHECK;
            break;
        
		case APIAccessId.ID.GET_ANY_USERINFO:
            m_nOption |= OPT_FLAG_NO_ASSET_VER_CHECK | OPT_FLAG_NO_LATEST_GUID_CHECK;
            break;

		case APIAccessId.ID.SYSTEM_GET_USER_PROFILE_INFO:
			m_nOption &= ~OPT_FLAG_CONNECT_DIALOG;
			break;
		case APIAccessId.ID.CHAT_GET_LIST:
			// Clearing bits 4 and 8 from 14 leaves only UI_BLOCK, value 2.
			m_nOption &= ~OPT_FLAG_CONNECT_DIALOG;
			m_nOption &= ~OPT_FLAG_REPORT_ERROR;
			break;
		}
	}
	/// <summary>
	/// Returns false and clears the flag for ids without REQUEST_PRODUCTS. Purchase builds ask the
	/// store for the first-sale and list product ids, while other builds build a JSON array of fake
	/// entries (100 for the first sale, 999 for each listed item) and feed it straight to the
	/// success handler.
	/// </summary>
	private bool CheckThenRequestProducts()
	{
		if (!CheckOption(OPT_FLAG_REQUEST_PRODUCTS))
		{
			m_bIsRequestProducts = false;
			return false;
		}
		m_bIsRequestProducts = true;
		ShopData shopData = masterDataManager.Instance.shopData;
		ShopStarPieceUserData shopStarPieceUserDataForFirst = shopData.shopStarPieceUserDataForFirst;
		ShopStarPieceUserData[] shopStarPieceUserDataList = shopData.ShopPurchaseItemList;
		if (PurchaseManager.IsPurchaseBuild)
		{
			List<string> productIdList = new List<string>();
			
			if (shopData.IsFirstSaleValid)
			{
				productIdList.Add(shopStarPieceUserDataForFirst.ProductId);
			}
			for (int i = 0; i < shopStarPieceUserDataList.Length; i++)
			{
				productIdList.Add(shopStarPieceUserDataList[i].ProductId);
			}
			PurchaseManager.Instance.RequestProducts(cbSuccessForRequestProducts, cbErrorForRequestProducts, productIdList.ToArray());
		}
		else
		{
			// AndroidPluginでsimulationモードのリクエストリストを作成
			string simulationResponse = string.Empty;
			if (shopData.IsFirstSaleValid)
			{
				int dummyPrice = 100;
				string productId = shopStarPieceUserDataForFirst.ProductId;
				simulationResponse += "{\"description\":\"" + productId + "\","
					+ "\"currencyCode\":\"JPY\","
					+ "\"priceNumber\":\"" + dummyPrice + "\","
					+ "\"price\":\"￥" + dummyPrice + "\","
					+ "\"sku\":\"" + productId + "\","
					+ "\"title\":\"" + productId + " (samplestore)\","
					+ "\"type\":\"inapp\"}";
			}
			
			for (int i = 0; i < shopStarPieceUserDataList.Length; i ++)
			{
				int itemNum = shopStarPieceUserDataList[i].ItemNum;
				int dummyPrice = 999;
				string productId = shopStarPieceUserDataList[i].ProductId;
				// In simulation the list items also get the fixed price directly.
				shopStarPieceUserDataList[i].Price = "￥" + dummyPrice;
				// Entries are comma-separated, and the whole array is wrapped in brackets
				// afterwards; two items give "[{...},{...}]".
				if (simulationResponse.Length > 0)
				{
					simulationResponse += ",";
				}
				simulationResponse += "{\"description\":\"" + productId + "\","
					+ "\"currencyCode\":\"JPY\","
					+ "\"priceNumber\":\"" + dummyPrice + "\","
					+ "\"price\":\"￥" + dummyPrice + "\","
					+ "\"sku\":\"" + productId + "\","
					+ "\"title\":\"" + productId + " (samplestore)\","
					+ "\"type\":\"inapp\"}";
				
			}
			simulationResponse = "[" + simulationResponse + "]";
			
			cbSuccessForRequestProducts(simulationResponse);
		}
		return true;
	}
	private void cbSuccessForRequestProducts(string response)
	{
		// Only queues the real handler; m_bIsRequestProducts stays true until the handler runs.
		m_callbackChecker.AddToCallbackList(_cbSuccessForRequestProducts, response);
	}
	private void _cbSuccessForRequestProducts(string response)
	{
		ShopStarPieceUserData shopStarPieceUserDataForFirst = masterDataManager.Instance.shopData.shopStarPieceUserDataForFirst;
		ShopStarPieceUserData[] shopStarPieceUserDataList = masterDataManager.Instance.shopData.ShopPurchaseItemList;
		JSONObject jroot = new JSONObject(response);
		if (jroot.IsProperArray("sku"))
		{
			for (int i = 0; i < jroot.Count; i++)
			{
				string sku = jroot[i].GetString("sku", string.Empty);
				string price = jroot[i].GetString("price", string.Empty);
				ShopStarPieceUserData shopStarPieceUserData = null;
				// A sku is matched against the first-sale item, then the purchase list; unmatched
				// skus are ignored.
				if (sku.Equals(shopStarPieceUserDataForFirst.ProductId))
				{
					shopStarPieceUserData = shopStarPieceUserDataForFirst;
				}
				else
				{
					for(int j = 0; j < shopStarPieceUserDataList.Length; j ++)
					{
						if (sku.Equals(shopStarPieceUserDataList[j].ProductId))
						{
							shopStarPieceUserData = shopStarPieceUserDataList[j];
							break;
						}
					}
				}
				if (shopStarPieceUserData != null)
				{
					shopStarPieceUserData.Price = price;
					CacheProductMgr.PushInfo(new CacheProductInfo { ProductId = sku,
						Title = jroot[i].GetString("title", string.Empty),
						Description = jroot[i].GetString("description", string.Empty),
						Price = price,
						PriceNumber = jroot[i].GetString("priceNumber", string.Empty),
						CurrencyCode = jroot[i].GetString("currencyCode", string.Empty),
						Type = jroot[i].GetString("type", string.Empty),
                        ShopPurchaseIdInGame = shopStarPieceUserData.ShopAssetId,
						TitleInGame = shopStarPieceUserData.ProductName,
						NumInGame = shopStarPieceUserData.ItemNum
					});
				}
			}
		}
		// Cleared even when the reply is not an array, which ends Update's wait loop.
		m_bIsRequestProducts = false;
	}
	private void cbErrorForRequestProducts(int state, string errCode)
	{
		DebugEx.LogLime("auDebug アイテムリスト取得失敗 エラーコード:" + errCode);
		m_callbackChecker.AddToCallbackList(_cbErrorForRequestProducts, state);
	}
	private void _cbErrorForRequestProducts(int state)
	{
		// On failure the purchase list is emptied and the result becomes error E-CL120, so
		// Update's second success check sends it to the error paths.
		masterDataManager.Instance.shopData.ShopPurchaseItemList = new ShopStarPieceUserData[0];
		m_oResult.SetError(
			UIManager.LocalizeKey("STORE_LOGIN_ERROR_TITLE"),
			UIManager.LocalizeKey("STORE_LOGIN_ERROR_TEXT_ANDROID"),
			"E-CL120"
		);
		m_bIsRequestProducts = false;
	}
    /// <summary>
    /// Calls to this method are compiled away unless DEBUG_API_ACCESS is defined.
    /// </summary>
    [Conditional("DEBUG_API_ACCESS")]
    private void _DebugLog(object message)
    {
        Debug.Log(message);
    }
}
