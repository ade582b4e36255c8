using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The helpers of UIUtil that reach the game's data and windows: reports, the information
/// window, the user's code in URLs and packed textures.
/// </summary>
public partial class UIUtil
{
	/// <summary>
	/// Reports a network or server error (of a kind the server has turned reporting on for, in
	/// reportNetErrorBf): kept with the platform's error list and sent to the error API.
	/// </summary>
	public static void reportError(masterDataManager.REPORT_NET_ERROR type, string tag, string code, string title, string detail, string extra = null)
	{
		if ((masterDataManager.Instance.reportNetErrorBf & (int)type) == 0)
		{
			return;
		}
		string line = type + " " + tag + " code:" + code + " title:" + title + " detail:" + detail;
		if (!string.IsNullOrEmpty(extra))
		{
			line += " " + extra;
		}
		SendReport(line, null, null);
	}

	/// <summary>
	/// Reports a line of the given kind to the error API; once it is sent, successCallback is
	/// called on target (by name).
	/// </summary>
	public static void reportGeneralLog(string message, GENERAL_LOG_TYPE type, MonoBehaviour target = null, string successCallback = null)
	{
		SendReport(type + " " + message, target, successCallback);
	}

	/// <summary>
	/// Sends the reports kept from before the sign-in.
	/// </summary>
	public static void reportGeneralLogByLogStack()
	{
		if (NpErrorController.getErrorList().Count > 0)
		{
			APIAgent.Instance.StartCoroutine(SendKeptReports(null, null));
		}
	}

	/// <summary>
	/// Reports the user when the id the game keeps (PlayerPrefs, encrypted) is not the one it signs
	/// in with.
	/// </summary>
	public static void checkPlayerPrefsReport(string userCode, string prefsUuid)
	{
		string uuid = NpOAuthController.getUuid();
		if (!string.IsNullOrEmpty(prefsUuid) && NpAesController.DecryptRJ256(prefsUuid) != uuid)
		{
			reportGeneralLog("usercode:" + userCode + " prefs:" + prefsUuid + " uuid:" + uuid, GENERAL_LOG_TYPE.TYPE_PLAYERPREFS_UUID);
		}
	}

	/// <summary>
	/// Reports how long the access since IsReportNetSpdNextAccess was set took, then clears it.
	/// </summary>
	public static void CheckNetworkSpdInfoResult()
	{
		if (!IsReportNetSpdNextAccess)
		{
			return;
		}
		float seconds = Time.realtimeSinceStartup - s_netSpdStart;
		IsReportNetSpdNextAccess = false;
		reportGeneralLog("seconds:" + seconds.ToString("0.000"), GENERAL_LOG_TYPE.TYPE_NETWORK_SPEED);
	}

	private static void SendReport(string line, MonoBehaviour target, string successCallback)
	{
		NpErrorController.addError(new Exception(line));
		APIAgent.Instance.StartCoroutine(SendKeptReports(target, successCallback));
	}

	private static IEnumerator SendKeptReports(MonoBehaviour target, string successCallback)
	{
		IEnumerator send = NpErrorController.sendError();
		while (true)
		{
			try
			{
				if (!send.MoveNext())
				{
					break;
				}
			}
			catch (Exception e)
			{
				Debug.LogWarning("report not sent: " + e.Message);
				yield break;
			}
			yield return send.Current;
		}
		if (target != null && !string.IsNullOrEmpty(successCallback))
		{
			target.SendMessage(successCallback, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// The URL with the user's code in place of {0}.
	/// </summary>
	public static string ReplaceUserCodeString(string url)
	{
		if (string.IsNullOrEmpty(url))
		{
			return url;
		}
		return url.Replace("{0}", masterDataManager.Instance.userDataInfo.UserCode);
	}

	/// <summary>
	/// Opens the news window on the information of that id (from the user's information list);
	/// data goes to the window with it.
	/// </summary>
	public static void OpenInformationWindow(int informationId, Dictionary<string, object> data)
	{
		informationListItem[] items = masterDataManager.Instance.userEtcData.informationListItems;
		for (int i = 0; items != null && i < items.Length; i++)
		{
			if (items[i] != null && items[i].InformationId == informationId)
			{
				if (data == null)
				{
					data = new Dictionary<string, object>();
				}
				data["infoItem"] = items[i];
				UIManager.ShowModal("ModalNewsInfo", data);
				return;
			}
		}
		Debug.LogWarning("OpenInformationWindow: no information " + informationId);
	}

	/// <summary>
	/// Shows strip index of count strips packed one above the other in the bundle's image (the
	/// top strip is index 0), on the UITexture and on the material when one is given.
	/// </summary>
	public static void SetPackingTexture(UITexture uiTexture, IAssetBundle bundle, string imageName, int index, Material material, int count)
	{
		Texture texture = bundle.GetTexture(imageName);
		if (texture == null)
		{
			return;
		}
		float height = 1.0f / count;
		Rect uv = new Rect(0.0f, 1.0f - height * (index + 1), 1.0f, height);
		if (uiTexture != null)
		{
			uiTexture.mainTexture = texture;
			uiTexture.uvRect = uv;
		}
		if (material != null)
		{
			material.mainTexture = texture;
			material.SetTextureOffset("_MainTex", new Vector2(uv.x, uv.y));
			material.SetTextureScale("_MainTex", new Vector2(uv.width, uv.height));
		}
	}
}
