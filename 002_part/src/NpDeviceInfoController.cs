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
}
