using UnityEngine;
using System.Collections.Generic;
using System;


public class PopupPvPCode : UIWindow
{
	private string m_passcode = string.Empty;

	[SerializeField]
	private GameObject m_code;

	private UILabel code;

	private bool copyFlag;

	#region Delegates


	#endregion

	#region Constants


	#endregion

	#region Enums


	#endregion

	#region UI Elements


	#endregion

	#region Public Methods

	public override void Initialize (Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize (data, cb);
		m_passcode = PvPSystem.LobbyInfo.LobbyPassKey;
		if (m_code != null) {
			code = m_code.GetComponent<UILabel> ();
			code.text = m_passcode;
		}
		copyFlag = false;
	}

	public override void Hide ()
	{
		try {
			copyFlag = false;
			base.Hide ();
		} catch (Exception e) {
			Debug.Log (e.Message);
		}
	}

	public void Close ()
	{
		Hide ();
	}


	public void CopyCode ()
	{
		Debug.Log ("copy code called!!!!!!!!");
		if (copyFlag) {
			return;
		}
		if (!copyFlag) {
			copyFlag = true;
		}

		if (string.IsNullOrEmpty (m_passcode)) {
			return;
		}
		string content = string.Format (UIManager.LocalizeKey ("PVP_ID_COPY_MESSAGE", "{0}"), m_passcode);
		CopyClipBoard (content);
		TutorialOverlayManager t = UIManager.ShowOverlay ("TutorialOverlay").GetComponent<TutorialOverlayManager> ();
		t.ShowMessage (UIManager.LocalizeKey ("CLIPBOARD_COPY_MULTI", "クリップボードにコピーしました"), TutorialOverlayManager.Middle, true);
		t.OnTap = delegate {
			UIManager.CloseOverlay ("TutorialOverlay");
			Hide ();
		};
	}


	private void CopyClipBoard (string userCode)
	{
		#if UNITY_EDITOR
		#elif UNITY_IPHONE
		#elif UNITY_ANDROID
		AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");  
		AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		string version = iPhoneSettings.systemVersion;
		int ver = int.Parse (version.Split ('.') [0]);
		if (ver < 3) {
			currentActivity.Call ("runOnUiThread", new AndroidJavaRunnable (delegate() {
				AndroidJavaObject u3dclipboard = currentActivity.Call<AndroidJavaObject>("getSystemService", new object[] {"clipboard"});
				u3dclipboard.Call ("setText", userCode);
			}));
		} else {
			currentActivity.Call ("runOnUiThread", new AndroidJavaRunnable (delegate() {
				AndroidJavaObject u3dclipboard = currentActivity.Call<AndroidJavaObject>("getSystemService", new object[] {"clipboard"});
				AndroidJavaClass jcData = new AndroidJavaClass ("android.content.ClipData");                
				AndroidJavaObject txt = jcData.CallStatic<AndroidJavaObject> ("newPlainText", new object[]{ "simple text", userCode});
				u3dclipboard.Call ("setPrimaryClip", txt);
			}));
		}

		#else

		#endif
	}

	#endregion
}
