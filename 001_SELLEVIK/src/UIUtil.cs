using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Helpers the screens and windows share for their objects, labels and parameters.
/// </summary>
public class UIUtil
{
	/// <summary>
	/// How often the device has warned of low memory (lighter loading once it has).
	/// </summary>
	public static int WarnedLowMemoryCnt = 0;

	public static string Format(string format, params object[] args)
	{
		return string.Format(format, args);
	}

	/// <summary>
	/// Replaces each label's text under the object by the message its text names as a key. A
	/// label is localised once; with force it is localised again from its key (after a language
	/// change).
	/// </summary>
	public static void LocalizeObject(GameObject go, bool force = false)
	{
		if (go == null)
		{
			return;
		}
		foreach (UILabel label in go.GetComponentsInChildren<UILabel>(true))
		{
			string key;
			if (!s_localizedKeys.TryGetValue(label, out key))
			{
				key = label.text;
			}
			else if (!force)
			{
				continue;
			}
			if (string.IsNullOrEmpty(key))
			{
				continue;
			}
			MessageTable.MessageData message = MasterDataAssets.GetMessageRecord(key);
			if (message != null)
			{
				s_localizedKeys[label] = key;
				label.text = message.MessageText;
			}
		}
	}
	private static Dictionary<UILabel, string> s_localizedKeys = new Dictionary<UILabel, string>();

	/// <summary>
	/// The value under key in the parameters when it is there and of type T, else defValue.
	/// </summary>
	public static T GetData<T>(Dictionary<string, object> data, string key, T defValue = default(T))
	{
		object val;
		if (data != null && key != null && data.TryGetValue(key, out val) && val is T)
		{
			return (T)val;
		}
		return defValue;
	}

	/// <summary>
	/// Sets the object active or not; false when there is no object.
	/// </summary>
	public static bool SetActive(GameObject go, bool active)
	{
		if (go == null)
		{
			return false;
		}
		if (go.activeSelf != active)
		{
			go.SetActive(active);
		}
		return true;
	}

	public static bool SetActive(Component component, bool active)
	{
		return component != null && SetActive(component.gameObject, active);
	}

	public static T GetComponent<T>(GameObject go) where T : Component
	{
		if (go == null)
		{
			return null;
		}
		return go.GetComponent<T>();
	}

	/// <summary>
	/// Sets the text of the label on the object, when it has one.
	/// </summary>
	public static void SetText(GameObject go, string text)
	{
		UILabel label = GetComponent<UILabel>(go);
		if (label != null)
		{
			label.text = text;
		}
	}

	/// <summary>
	/// Sets the text of the label that is, or is on the object of, the component.
	/// </summary>
	public static void SetText(Component component, string text)
	{
		if (component != null)
		{
			SetText(component.gameObject, text);
		}
	}

	/// <summary>
	/// Now, in whole seconds of Unix time.
	/// </summary>
	public static int GetNowTime()
	{
		return (int)GetDoubleUtcNowTime();
	}

	public static int ScreenWidth
	{
		get
		{
			return Screen.width;
		}
	}

	public static int ScreenHeight
	{
		get
		{
			return Screen.height;
		}
	}

	// ファイル削除で残す拡張子（ALL: 残さない）
	public enum eDeleteExclusiveExtension
	{
		ALL,
	}

	/// <summary>
	/// Deletes the files and folders in the folder, leaving the folder itself.
	/// </summary>
	public static void DeleteFolderContents(string folderPath, eDeleteExclusiveExtension exclusive = eDeleteExclusiveExtension.ALL)
	{
		if (!Directory.Exists(folderPath))
		{
			return;
		}
		foreach (string file in Directory.GetFiles(folderPath))
		{
			File.Delete(file);
		}
		foreach (string dir in Directory.GetDirectories(folderPath))
		{
			Directory.Delete(dir, true);
		}
	}

	/// <summary>
	/// Puts the object and everything under it on the layer.
	/// </summary>
	public static void RecursiveLayerChange(Transform t, int layer)
	{
		if (t == null)
		{
			return;
		}
		t.gameObject.layer = layer;
		for (int i = 0; i < t.childCount; i++)
		{
			RecursiveLayerChange(t.GetChild(i), layer);
		}
	}

	private static readonly DateTime s_unixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	/// <summary>
	/// The Unix time (seconds) as the device's local time.
	/// </summary>
	public static DateTime ConvertUnixTimeToDateTime(double unixTime)
	{
		return s_unixEpoch.AddSeconds(unixTime).ToLocalTime();
	}

	public static DateTime ConvertUnixTimeToUtcDateTime(double unixTime)
	{
		return s_unixEpoch.AddSeconds(unixTime);
	}

	/// <summary>
	/// Now, in Unix time (seconds, with fractions).
	/// </summary>
	public static double GetDoubleUtcNowTime()
	{
		return (DateTime.UtcNow - s_unixEpoch).TotalSeconds;
	}
}
