
/*
 * Web-based agreement window that loads APIAgent's support agreement URL. OnOpen shows the web
 * view and enlarges the dialog to diagHeight. OnAgree plays a sound, calls the callback given to
 * Initialize with null and hides. OnCancel, which is also the OS back action, closes any open web
 * view and shows PopupTopPolicy; when that closes, Open reloads the web view if it had been open.
 * isLock keeps agree and cancel from overlapping, and only Open clears it.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class PopupAgreement : ModalWebWindow
{
	#region UNITY_EVENT

	[SerializeField]
	private	UISprite	agreementDiag;

	[SerializeField]
	private	int			diagHeight	= 1025;
	
	[SerializeField]
	private GameObject	openButton;
	
	[SerializeField]
	private GameObject	fontMain;
	
	[SerializeField]
	private	GameObject	titleObject;

	private	Action<Dictionary<string, object>> exitAction;

	private	bool	isLock = false;
	private bool m_showButton = true;

	private	bool	isOpen = false;

	#endregion

	#region METHOD

	// OS戻る操作時のメソッド
	public override void OnBack()
	{
		OnCancel();
	}

	// 初期化メソッド
	public override void Initialize(Dictionary<string, object> data,Action<Dictionary<string, object>> cb)
	{
		base.m_url		= APIAgent.Instance.GetUrlForSupportAgreement();
		this.exitAction	= cb;

		// Passing any data hides the no_btn and yes_btn objects and lets a touch outside close the
		// window.
		if (data != null)
		{
			m_showButton = false;

			ShowButton(m_showButton);

			CloseOnOutsideTouch = true;
		}

		// The callback is kept in exitAction and not passed to the base, so in this code only
		// OnAgree calls it.
		base.Initialize(data,null);
	}

	//規約画面を閉じる
	public void OnAgree()
	{
		if (isLock)
			return;
		isLock = true;
		// SE再生
		GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_OK );
		// 閉じる
		exitAction(null);
		Hide();
	}

	// キャンセル
	public void OnCancel()
	{
		if (isLock)
			return;
		isLock = true;
		// SE再生
		GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_CANCEL );
		// WEB開いてたら閉じてく
		if (isOpen)
			CloseWeb();
		// トップページに戻る

		UIManager.ShowModal( "PopupTopPolicy", null, Open );
	}

	private void Open(Dictionary<string, object> x)
	{
		if (isOpen)
			OpenWeb(APIAgent.Instance.GetUrlForSupportAgreement());
		isLock = false;
	}

	private void ShowButton(bool show)
	{
		var buttonObj = UnityEngine.GameObject.Find("no_btn");
		if(null != buttonObj)
		{
			buttonObj.SetActive(show);
		}

		buttonObj	= UnityEngine.GameObject.Find("yes_btn");
		if(null != buttonObj)
		{
			buttonObj.SetActive(show);
		}
	}

	//WEBVIEW表示
	public void OnOpen()
	{
		fontMain.SetActive(false);
		titleObject.SetActive(false); 
		OpenWeb(url);
		openButton.SetActive(false);
		agreementDiag.height	= diagHeight;
		isOpen					= true;
		// The text and title are turned off while the web view opens and turned back on after two
		// end-of-frame waits.
		StartCoroutine(setActive());
		
	}
	
	/// <summary>
	/// 待機
	/// </summary>
	IEnumerator setActive()
	{
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		fontMain.SetActive(true);
		titleObject.SetActive(true);
	}
	
	#endregion
}
