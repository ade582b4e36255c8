/*
 * Waits for the UI manager's screen transition to finish, then forwards to the screen named by the
 * "ChangeToScreen" init entry. With no entry it starts the login flow. The gacha top first fetches
 * the gacha list. Any other screen is opened directly. A failed gacha fetch retries the same path.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class ScreenPassthrough : UIScreen 
{
	string m_goToScreen;

	public override void OnBack()
	{
		// ボタンロック中なので、何もしない
	}

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);

		// 直前の画面と別の画面である場合、そこに遷移するときの情報
		if (data != null
			&& data.ContainsKey("ChangeToScreen"))
		{
			m_goToScreen = (string)data["ChangeToScreen"];
		}

		StartCoroutine(WaitForTransition());
	}

	IEnumerator WaitForTransition()
	{
		// トランジション中は待つ
		while(UIManager.IsInTransition())
		{
			yield return null;
		}

		ConnectToScreen();
	}

	public void ConnectToScreen()
	{
		if (String.IsNullOrEmpty(m_goToScreen))
		{
			APIAgent.Instance.CallScreenForLogin();
		}
		else if (m_goToScreen == "ScreenGachaTop")
		{
			// ガチャのトップ画面は、一度、APIを叩いて情報を取得してから、遷移させる
			APIAgent.Instance.Access(APIAccessId.ID.GACHA_GET_LIST, this, "OnSuccess", "OnFail", null, false);
		}
	    else {
			OnSuccess();
		}
	}

	public void OnSuccess()
	{
		// The gacha list request names this method in its success callback, so it must stay public
		// and keep its name.
		UIManager.ChangeScreen(m_goToScreen, null, null, true); // 新規に会ったScreenの情報が上書きされないように上書きにする
	}

	public void OnFail()
	{
		// リトライ
		ConnectToScreen();
	}
}
