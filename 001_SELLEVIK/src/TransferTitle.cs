/*
 * Runs the transfer title window: the Android-restore, ID-input, caution-page and back buttons
 * each start one transfer path. A shared isLock flag blocks other buttons and Hide while a path is
 * running. Paths that need the server first ensure OAuth, then call an API whose success callback
 * opens the next popup or the browser and hides the window after two frames. Failures only clear
 * the lock so the user can try again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TransferTitle : UIWindow {
	//Android端末から引き継ぎボタン
	[SerializeField]
	private GameObject m_btnTransAndroid = null;

	/// <summary>
	/// Once the fastest config has been fetched, later Android restore taps open the popup without
	/// calling the API again.
	/// </summary>
	private bool m_isGotFastestConfig = false;
	private bool m_isAndroidRestore; 				// true:引き継ぐ false:引き継がせる
	/// <summary>
	/// While set, Hide, BackButton and the transfer buttons return at once; UnLock or coWaitHide
	/// clears it.
	/// </summary>
	private bool isLock = false;

	//何らかの条件でボタンを無効にする処理を感情
	public override void Initialize(Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);

		bool isEnableButton = true;

		// 引き継ぎサーバーが使用できない場合
		if( !masterDataManager.Instance.isEnableCloudBackup )
		{
			isEnableButton = false;
		}

		// Android端末から引き継ぎボタン
		if (m_btnTransAndroid != null )
		{
			m_btnTransAndroid.SetActive( isEnableButton );
		}
	}

	public override void Hide()
	{
		// Hide also sets the lock, so a second Hide call is ignored.
		if (isLock)
		{
			return;
		}
		isLock = true;

		base.Hide();
	}

	public void TransferInAndroid()
	{
		if( !masterDataManager.Instance.isEnableCloudBackup )
		{
			return;
		}

		if (isLock)
		{
			return;
		}
		isLock = true;

		//引き継ぎの時だけは先にログインできているか確認
		//ログインできているはずだがまだ時間かかることがあるかもしれない
		//設定するフラグ・バックアップできるかどうかのチェックと体裁をあわせるためのボタン等を操作できないようにフラグたてるように
		if( NpOAuthController.isInitialized() )
		{
			if( m_isGotFastestConfig )
			{
				GoAndroidInOut();
			}
			else
			{
				//既にログインしているならバックアップ可能かチェック
				APIAgent.Instance.Access(APIAccessId.ID.SYSTEM_GET_FASTEST_CONF, this, "GetFastConfSuccess", "GetFastConfFail", null, false);
			}
		}
		else
		{
			//認証API
			m_isAndroidRestore = true;
			// m_isAndroidRestore is set before OAuth so that cbSuccessForOAuth knows which API to
			// call next.
			APIAgent.Instance.AccessOAuth(this, "cbSuccessForOAuth", "cbErrorForOAuth");
		}
	}

	/// <summary>
	/// Androidの端末間データ転送を行う
	/// </summary>
	private void GoAndroidInOut()
	{
		Dictionary<string, object> restoreData = new Dictionary<string, object>();
		restoreData.Add("transType",TransferAndroidInOut.TRANS_TYPE.RESTORE);

		UIManager.ShowModal("PopupTransferAndroidInOut", restoreData);

		EndHide();
	}
	
	public void TransferInId()
	{
		if (isLock)
		{
			return;
		}

		// Unlike the other buttons, this one does not set the lock before opening the input popup.
		UIManager.ShowModal("PopupTransferInput");
		EndHide();
	}
	
	public void TransferCaution()
	{
		if (isLock) {
			return;
		}
		isLock = true;

		// SYSTEMから引き継ぎURLをもらう
		if (NpOAuthController.isInitialized())
		{
			// The failure callback name is "UnLock", so a failed fetch only re-enables the
			// buttons.
			APIAgent.Instance.Access(APIAccessId.ID.SYSTEM_GET_TRANSFER_DESCRIPTION_URL, this, "GetUrlSuccess", "UnLock", null, false);
		}
		else
		{
			m_isAndroidRestore = false;
			APIAgent.Instance.AccessOAuth(this, "cbSuccessForOAuth", "cbErrorForOAuth");
		}
	}


	/// <summary>
	/// ブラウザ起動
	/// </summary>
	private void GetUrlSuccess()
	{
		Application.OpenURL( masterDataManager.Instance.transferDescSiteUrl );
		EndHide();
	}

	/// <summary>
	/// 認証
	/// </summary>
	private void cbSuccessForOAuth()
	{
		if( m_isAndroidRestore )
		{
			//サーバー状態チェックAPI
			APIAgent.Instance.Access( APIAccessId.ID.SYSTEM_GET_FASTEST_CONF, this, "GetFastConfSuccess", "GetFastConfFail", null, false );
		}
		else
		{
			// SYSTEMから引き継ぎURLをもらう
			APIAgent.Instance.Access(APIAccessId.ID.SYSTEM_GET_TRANSFER_DESCRIPTION_URL, this, "GetUrlSuccess", "UnLock", null, false);
		}
	}

	/// <summary>
	/// 認証失敗
	/// </summary>
	private void cbErrorForOAuth()
	{
		// Clearing the lock lets the user tap the button again after a failed login.
		UnLock();
	}
	
	/// <summary>
	/// SYSTEM_GET_FASTEST_CONF 成功時
	/// </summary>
	void GetFastConfSuccess(){
		m_isGotFastestConfig = true;
		GoAndroidInOut();
	}
	/// <summary>
	/// SYSTEM_GET_FASTEST_CONF 失敗時
	/// </summary>
	void GetFastConfFail()
	{
		UnLock();
	}
	
	private void EndHide()
	{
		StartCoroutine(coWaitHide());
	}
	private IEnumerator coWaitHide()
	{
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		// The lock must be cleared first, because Hide returns early while isLock is set.
		isLock = false;
		Hide();
	}

	private void UnLock()
	{
		isLock = false;
	}
	
	//BACK▼
	//--------------------------------------------------
	//--------------------------------------------------
	public void BackButton()
	{
		if (isLock)
		{
			return;
		}
		OnBack();
	}
}
