/*
 * Runs a per-frame state machine, keyed on m_eStep, that checks OAuth login status. SetAccess
 * resets the object and starts either in WAIT_LAUNCH_START, which waits for LaunchProcessStarted,
 * or straight in CHECK_OAUTH_STATUS when APIAgent flags a dummy error. Each Update call while
 * checking polls NpOAuthController if online, or decides at once if offline. Success stores the
 * user id and fires the success callback. An error shows a maintenance modal or a network dialog
 * and then idles until that UI closes. Both paths end in ActionForEnd, which calls the client
 * callback and resets the step to INVALID.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//============================================================
// クラス: APIAccessOAuth
// 目的: OAuth認証状態の確認
//============================================================
public class APIAccessOAuth : APIAccessBase {
	//------------------------------------------------------------
	// サブクラス
	//------------------------------------------------------------
	public enum OAUTH_MAINTENANCE_TYPE : int
	{
		TYPE_EXPECTED_TEMPORARY = 1,		// 定期メンテナンス中
		TYPE_EXPECTED_LONG_TERM = 2,		// 定期メンテナンス中
		TYPE_UNEXPECTED = 3,				// 緊急メンテナンス中(クライアントAPIで返してくる)
		TYPE_NO_TITLE = 4,					// タイトルなし

	}

	private enum STEP {
		INVALID = 0,
		WAIT_LAUNCH_START,   	// Launch用のダイアログ完了待ち
		CHECK_OAUTH_STATUS,
		SUCCESS,             // 正常に返事をもらったので終了
		ERROR,               // エラー
		WAIT_FOR_ERROR       // エラーの完了を待っている
	}

	//------------------------------------------------------------
	// メンバ変数
	//------------------------------------------------------------
	private STEP	m_eStep;
	/// <summary>
	/// When true, the check reports an error whatever the controller's state; copied from
	/// APIAgent.IsDummyOAuthError in SetAccess.
	/// </summary>
	private bool m_bDummyError;
	private string m_errorMsg;
	/// <summary>
	/// m_errorType and m_errorStatus are written only in the online error branch; status 3 selects
	/// the maintenance modal, and type picks its title.
	/// </summary>
	private int m_errorType;
    private int m_errorStatus;

	//------------------------------------------------------------
	public APIAccessOAuth() {
		Reset();
	}

	//------------------------------------------------------------
	public override void Reset() {
		base.Reset();
		
		m_eStep = STEP.INVALID;
		m_bDummyError = false;
		m_errorMsg = null;
	}

	//------------------------------------------------------------
	public override void SetAccess(Component client, string strSuccessCB, string strErrorCB) {
		// Resets first so a reused instance drops its previous step, dummy flag and message before
		// the base access state is set.
		Reset();
		
		base.SetAccess(client, strSuccessCB, strErrorCB);
		
		if (APIAgent.Instance.IsDummyOAuthError == true) {
			m_bDummyError = true;
			m_eStep = STEP.CHECK_OAUTH_STATUS;
		} else {
			// Launch用のダイアログを出しているので、それを待つ
			m_eStep = STEP.WAIT_LAUNCH_START;
		}
	}

	//------------------------------------------------------------
	public override bool IsValid() {
		// False before SetAccess and again after ActionForEnd resets the step.
		return (m_eStep != STEP.INVALID);
	}

	public bool IsWaitLaunchStart()
	{
		return m_eStep == STEP.WAIT_LAUNCH_START;
	}

	//------------------------------------------------------------
	public override bool IsBlockUI() {
		// WAIT_LAUNCH_STARTの時もスピナーは出ているので。
		return (m_eStep == STEP.WAIT_LAUNCH_START || m_eStep == STEP.CHECK_OAUTH_STATUS);
	}

	// Launchで使うダイアログが出ているので、実行できるようになったら呼ぶ。
	public void LaunchProcessStarted()
	{
		// The guard keeps a late call from rewinding a check that has already moved on to success
		// or error.
		if( m_eStep == STEP.WAIT_LAUNCH_START )
		{
			m_eStep = STEP.CHECK_OAUTH_STATUS;
		}
	}
		
	public override IEnumerator Update () {
		switch(m_eStep) {
		case STEP.WAIT_LAUNCH_START:
			// 何もしない。
			break;
		case STEP.CHECK_OAUTH_STATUS:
			if (APIAgent.Instance.IsOnline == true )
			{
				// Errors are tested before isInitialized, so a dummy or init error wins; while
				// neither holds, the step stays and the poll repeats on the next Update.
				if(m_bDummyError == true || NpOAuthController.isInitializedErr() == true)
				{
					m_errorType = NpOAuthController.getInitializedErrType();
					m_errorMsg = NpOAuthController.getInitializedErrMsg();
                    m_errorStatus = NpOAuthController.getInitializedErrStatus();
					SetOAuthError();
				}
				else if(NpOAuthController.isInitialized() == true)
				{
					SetOAuthSuccess(NpOAuthController.getUserId());
					// また、正常チェックが通ったらまだ送ってないエラーレポートを送る
					UIUtil.reportGeneralLogByLogStack();
				}
			}
			else
			{
				if (APIAgent.Instance.IsDummyOAuthError)
				{
					SetOAuthError();
				}
				else
				{
					// Offline and no dummy error: success with the fixed id 99999, without asking
					// the controller.
					SetOAuthSuccess(99999);
				}
			}
			break;
		case STEP.SUCCESS :
			// Success callback first, then ActionForEnd, which calls the client callback and
			// resets to INVALID.
			SetCallbackForSuccess();	// コールバック
			ActionForEnd(null); // 終了
			break;
		case STEP.ERROR:
            if (m_errorStatus == 3) 
            {
                Dictionary<string, object> dicParam = new Dictionary<string, object>();
                dicParam.Add("Message", m_errorMsg);
                string strTitle = null;
                // An unlisted type leaves strTitle null, so no Title is added; TYPE_NO_TITLE gives
                // a single space, which is non-empty, so a blank Title is sent.
                switch ((OAUTH_MAINTENANCE_TYPE)m_errorType)
                {
                    case OAUTH_MAINTENANCE_TYPE.TYPE_EXPECTED_TEMPORARY:
                        strTitle = UIManager.LocalizeKey("MAINTENANCE_POPUP_TITLE_TEMP", "緊急メンテナンス中");
                        break;
                    case OAUTH_MAINTENANCE_TYPE.TYPE_EXPECTED_LONG_TERM:
                        strTitle = UIManager.LocalizeKey("MAINTENANCE_POPUP_TITLE", "定期メンテナンス中");
                        break;
                    case OAUTH_MAINTENANCE_TYPE.TYPE_UNEXPECTED:
                        strTitle = UIManager.LocalizeKey("MAINTENANCE_POPUP_TITLE_UNEXPECTED", "緊急メンテナンス中");
                        break;
                    case OAUTH_MAINTENANCE_TYPE.TYPE_NO_TITLE:
                        strTitle = " ";
                        break;
                }

                if (!string.IsNullOrEmpty(strTitle))
                {
                    dicParam.Add("Title", strTitle);
                }

                // The spinner is closed so it does not stay on screen under the maintenance modal.
                UIManager.CloseOverlay("SpinnerBottomLeft");
                UIManager.ShowModal("ModalMaintenance", dicParam, ActionForEnd, false);
            } 
            else 
            {
                string strMessage;
                string strTitle;
                if (UIUtil.isNetworkDead()) {
                    strTitle = UIManager.LocalizeTitleKey("ERROR_WEAK_SIGNAL_USER", "電波状況を\n確認してください");
                    strMessage = UIManager.LocalizeKey("ERROR_WEAK_SIGNAL_USER", m_errorMsg);
                } else {
                    strTitle = UIManager.LocalizeTitleKey("ERROR_ACCESS_LIMIT", "通信エラー");
                    strMessage = UIManager.LocalizeKey("ERROR_ACCESS_LIMIT", m_errorMsg);
                }
                SetDialog(strTitle, strMessage, "E-CL110", ActionForEnd, true, false, false);
            }

			// Leaving ERROR at once keeps the dialog from being shown again on every frame; its
			// close handler, ActionForEnd, finishes the access.
			m_eStep = STEP.WAIT_FOR_ERROR;
			break;
		case STEP.WAIT_FOR_ERROR:
			break;
		}
		return null;
	}

	private void SetOAuthSuccess(int userId) {
		APIAgent.Instance.SetUserId(userId);
		m_eStep = STEP.SUCCESS;
	}

	private void SetOAuthError() {
		m_eStep = STEP.ERROR;
	}

	/// <summary>
	/// The selection passed by the modal or dialog is ignored.
	/// </summary>
	private void ActionForEnd(Dictionary<string, object> select) {
		CallbackForClient();
		Reset();
	}
}
