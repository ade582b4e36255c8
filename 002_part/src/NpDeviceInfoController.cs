using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Device facts the requests carry: the app's version, the OS, the locale and a per-install guid.
/// </summary>
public class NpDeviceInfoController
{
	public static string GetAppVersion()
	{
		return Application.version;
	}

	public static string GetOSVersion()
	{
		return Environment.OSVersion.VersionString;
	}

	public static string GetLocaleLanguageAndCountry()
	{
		return CultureInfo.CurrentCulture.Name.Replace('-', '_');
	}

	/// <summary>
	/// Made once and kept in PlayerPrefs, so it stays across launches.
	/// </summary>
	public static string GetGuid()
	{
		string guid = PlayerPrefs.GetString("guid", string.Empty);
		if (guid == string.Empty)
		{
			guid = Guid.NewGuid().ToString();
			PlayerPrefs.SetString("guid", guid);
			PlayerPrefs.Save();
		}
		return guid;
	}

	/// <summary>
	/// The app's own files folder on the device's storage.
	/// </summary>
	public static string GetExternalFilesDir()
	{
		return Application.persistentDataPath;
	}

	/// <summary>
	/// Memory still free for the app, in KB.
	/// </summary>
	public static long GetSystemAvailMem()
	{
		return GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / 1024;
	}

	/// <summary>
	/// Answers "true" or "false" to the named object's method, as the device does. This machine
	/// has no microphone to grant, so the answer is "false".
	/// </summary>
	public static void CheckMicrophonePermission(string gameObjectName, string callbackName)
	{
		GameObject receiver = GameObject.Find(gameObjectName);
		if (receiver != null)
		{
			receiver.SendMessage(callbackName, "false");
		}
	}
}
