/*
 * Footer window whose handlers switch screens: one opens the world map screen, one shows a modal
 * message, and the others do nothing except one that logs its int.
 */
using UnityEngine;

public class WindowFooter : UIWindow {
	public WindowFooter () {
	}

	/// <summary>
	/// 画面遷移　ホーム画面に戻る
	/// </summary>
	public void ChangeScreenToWorld () {

		UIManager.ChangeScreen("ScreenWorldMap");
	}

	public void ChangeScreenToCamp () {

		UIManager.ShowModal("ModalMessage");
	}

	public void ChangeScreenToGatcha () {

	}

	public void TestFunc (GameObject obj) {

	}

	public void TestFuncOBJECRT (object obj) {

	}

	public void TestFuncINT (int obj) {

		Debug.Log ("passed int: " + obj);
	}
	
}
