/*
 * Startup coroutine that reads the encrypted "uuid" from PlayerPrefs. When no uuid can be read, it
 * generates one, initializes OAuth with it, and saves the encrypted uuid and user id. Otherwise it
 * initializes OAuth with the stored uuid only if that has not already happened. NpOAuthController
 * also hosts its request coroutines on an NpLaunchProcess component.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NpLaunchProcess : MonoBehaviour
{
	private const double CURRENT_VERSION = 1.0;

	private double latestVersion;

	public IEnumerator launchProcess()
	{
		NpDebugLogController.Log("launchProcess() start");
		string uuid = null;
		uuid = NpAesController.DecryptRJ256(PlayerPrefs.GetString("uuid"));
		// PlayerPrefs.GetString returns "" for an absent key, and DecryptRJ256 gives string.Empty
		// both for that and for any undecryptable value. Either case leads here.
		if (uuid == string.Empty)
		{
			uuid = NpUUIDController.GenerateUUID();
			NpDebugLogController.Log("NpUUIDController.GenerateUUID");
			bool isInitd = false;
			if (!NpOAuthController.isInitialized())
			{
				isInitd = true;
				NpDebugLogController.Log("NpOAuthController.oauthInitializeSC");
				yield return StartCoroutine(NpOAuthController.oauthInitializeSC(uuid));
			}
			NpDebugLogController.Log("NpOAuthController.oauthInitializeSC finish");
			NpDebugLogController.Log("NpOAuthController.getUserId");
			int userId = NpOAuthController.getUserId();
			// Errors while building the log line only reach the Unity log, so they cannot stop the
			// launch.
			try
			{
				string logdata = string.Concat("beforeUUID:", PlayerPrefs.GetString("uuid"), " uuid:", uuid, " userid:", userId, " guid:", NpOAuthController.getGuid(), " isInit:", isInitd);
				LogStack.addLog("launchProcess", logdata, LogStack.LOG_STACK_TYPE.TYPE_NP_UUID_CHANGE);
			}
			catch (Exception ex)
			{
				Debug.Log("launchProcess:" + ex.Message);
			}
			// The locally generated uuid is saved here, not any x_uuid the server returned. The
			// user id is saved as returned, including -1.
			PlayerPrefs.SetString("uuid", NpAesController.EncryptRJ256(uuid));
			PlayerPrefs.SetString("userId", NpAesController.EncryptRJ256(userId.ToString()));
			PlayerPrefs.Save();
		}
		else
		{
			NpDebugLogController.Log("uuid:" + uuid);
			NpDebugLogController.Log("user_id:" + NpAesController.DecryptRJ256(PlayerPrefs.GetString("userId")));
			if (!NpOAuthController.isInitialized())
			{
				NpDebugLogController.Log("NpOAuthController.oauthInitializeSC");
				yield return StartCoroutine(NpOAuthController.oauthInitializeSC(uuid));
			}
			NpDebugLogController.Log("NpOAuthController.oauthInitializeSC finish");
			NpDebugLogController.Log("LocalStorage.initialized");
		}
		Partytrack.start(NpAddrController.PT_ANDROID_APP_ID, NpAddrController.PT_ANDROID_APP_KEY);
		UnityEngine.Debug.Log("partytrackandroid");
		UnityEngine.Debug.Log("partytrack start");
		yield return 1;
		NpDebugLogController.Log("launchProcess() end");
	}

	public IEnumerator clearAllLocalData()
	{
		PlayerPrefs.DeleteAll();
		PlayerPrefs.Save();
		yield return 1;
	}

	public IEnumerator firstLaunch()
	{
		yield return 1;
	}

	public IEnumerator takeOverData()
	{
		yield return 1;
	}
}
