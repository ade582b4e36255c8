/*
 * Acts as the first screen at startup. Initialize lowers the frame rate, clamps the resolution and
 * creates the StartUp prefab. It then checks the persistent data path: an empty path loads the
 * message table and shows a modal that quits the app. Otherwise it runs cleanups that happen once
 * each, guarded by PlayerPrefs keys, and starts the startup coroutine. That coroutine loads the
 * message table, quits on a failed genuine check, applies the stored sound and frame rate options,
 * waits two frames and changes to ScreenDownloadTitle.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


public class ScreenSplash : UIScreen
{
	/// <summary>
	/// Whenever the stored "MessageForceVer" is below this value, the cached MessageTable is
	/// deleted once; a first run stores 0, and 0 &lt; 190 triggers the delete.
	/// </summary>
	private const int MESSAGE_FORCE_VER = 190;

	public override void OnBack()
	{
		// Back input is ignored while this screen is shown.
		return;
	}
	
	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		UIUtil.changeFrameRate( UIUtil.eFrameRateType.LOW, UIUtil.eFrameRateType.SUPER_LOW);
		UIUtil.clampResolution();
		GameObject.Instantiate(Resources.Load("StartUp/StartUp"));

		Debug.Log("Checking write path: " + Application.persistentDataPath);
		//Safety for U4.5 bug
		if( String.IsNullOrEmpty(Application.persistentDataPath) ) {
			StartCoroutine( NoPath() );
		} else {
			// The key is set to 1 right after the delete, so the old save folder is cleared only
			// on the first run with that key missing.
			if(PlayerPrefs.GetInt("ResetAssetsv102", 0) == 0){
				string oldPath = AssetManager.SavPath() + "/" + AssetManager.GetSaveDirectoryName();
				UIUtil.DeleteFolderContents( oldPath, UIUtil.eDeleteExclusiveExtension.ALL );
				PlayerPrefs.SetInt( "ResetAssetsv102", 1 );
			}


			// マルチポジション対応
			string externalPath = string.Empty;
			try{
				// A failure here leaves externalPath empty, which takes the SAME branch below.
				externalPath = NpDeviceInfoController.GetExternalFilesDir();
			}catch {}
			try{
				// The folder cleanup is considered only when the external files directory differs
				// from the asset save path, compared without case.
				if( !String.IsNullOrEmpty(externalPath) && !externalPath.Equals(AssetManager.SavPath(), StringComparison.OrdinalIgnoreCase) ) {	// パスが異なれば
					if( PlayerPrefs.GetInt( "ClrAssetsByChgPermi", 0 ) == 0 ) {	// 未変更
						if( System.IO.File.Exists(externalPath + "/ab_version.dat") || System.IO.File.Exists(externalPath + "/notifylist.dat")) {	// 古い端末で削除漏れなどの該当者
							UIUtil.DeleteFolderContents( externalPath + "/", UIUtil.eDeleteExclusiveExtension.ALL );
							UIUtil.chgWritePermiResult = UIUtil.CHG_WRITE_PERMI_RESULT.DIFF_DEL;	// そもそもここに来る奴が数人なので大げさに削除
						} else {	// 通常通り
							UIUtil.chgWritePermiResult = UIUtil.CHG_WRITE_PERMI_RESULT.DIFF_BUT_SKIP;
						}
						// The result is stored under the flag key, so later runs take the
						// "changed" branch whenever that stored value is non-zero.
						PlayerPrefs.SetInt("ClrAssetsByChgPermi",(int)UIUtil.chgWritePermiResult);
						PlayerPrefs.Save();
					} else {	// 変更済み
						UIUtil.chgWritePermiResult = UIUtil.CHG_WRITE_PERMI_RESULT.SAME;
					}
				} else {
					UIUtil.chgWritePermiResult = UIUtil.CHG_WRITE_PERMI_RESULT.SAME;
				}
			} catch( Exception e ) {
				UnityEngine.Debug.LogError( "ClrAssets Failed " + e.GetType().FullName + ":" + e.Message );
			}


			if(PlayerPrefs.GetInt("MessageForceVer", 0) < ScreenSplash.MESSAGE_FORCE_VER){
				DataAssetManager.Instance.DeleteTable("MessageTable");
				PlayerPrefs.SetInt("MessageForceVer", ScreenSplash.MESSAGE_FORCE_VER);
			}
			StartCoroutine( startup() );
		}
	}

	IEnumerator NoPath()
	{
		// The message table is loaded first so that the error modal can show localized text.
		yield return StartCoroutine( DataAssetManager.Instance.LoadTable_Async("MessageTable") );
		ShowNoPathModal();
	}

	public void ShowNoPathModal()
	{
		Dictionary<string,object> param = new Dictionary<string, object>();
		param.Add ("Title", UIManager.LocalizeKey("ERROR_OTHER_TITLE2", "Error"));
		param.Add ("Message", UIManager.LocalizeKey("ERROR_OTHER_MESSAGE2", "An unexpected error has occured.  Rebooting device may solve this issue."));
		param.Add ("ConfirmText", "Close");
		UIManager.ShowModal("ModalMessage", param, delegate( Dictionary<string,object> ret ) {
			Application.Quit();
		});
	}

	IEnumerator startup()
	{
		yield return StartCoroutine( DataAssetManager.Instance.LoadTable_Async("MessageTable") );

		// ジェニュインチェック（ルート化、不正アクセス等）
		if( Application.genuineCheckAvailable && Application.genuine==false ) {
			Debug.LogWarning( "Application.genuine=" + Application.genuine + "  :  Application.genuineCheckAvailable=" + Application.genuineCheckAvailable );
			{	// エラーメッセージ表示
				Dictionary<string, object> param = new Dictionary<string,object>();
				param.Add( "Title", UIManager.LocalizeTitleKey("ERROR_GENUINE", "整合性エラー") );
				param.Add( "Message", UIManager.LocalizeKey("ERROR_GENUINE", "不正なアクセスを検知しました。\nお客様の端末ではアプリを遊ぶ事が出来ません。") );
				UIManager.ShowModal("ModalMessage", param, delegate( Dictionary<string, object> ret ) {
					Application.Quit();
				});
			}
			yield break;	// これ以降進めない
		}

		ClientDataMgr.LoadAll();
		GameSoundManager.Instance.updateBGMSetting();
		GameSoundManager.Instance.updateSESetting();
		GameSoundManager.Instance.playBGM( GameSoundManager._SOUND_BGM._SOUND_BGM_TITLE, -1 );
		// The frame rate cap comes from the stored performance option, with 4 as the fallback
		// value cast to the enum.
		UIUtil.maximumFrameRate = 
			(UIUtil.eFrameRateType)ClientDataMgr.GetClientData(
									ClientDataMgr.DATA_ID.OPTION_PERFORMANCE,
									4 );
		Debug.LogWarning ("Maximum frame rate set to: " + UIUtil.maximumFrameRate );

		// Two frames pass before the screen change, which lets the settings above take effect
		// first.
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		UIManager.ChangeScreen("ScreenDownloadTitle", null, "FadeBlack");
		yield break;
	}
}
