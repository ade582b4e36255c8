using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.NetworkInformation;
using System.Text;
using UnityEngine;

/// <summary>
/// Helpers the screens and windows share for their objects, labels, textures, times, frame rate
/// and reports.
/// </summary>
public partial class UIUtil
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
	/// The value under key in the parameters when it is there and of type T, else defaultValue.
	/// </summary>
	public static T GetData<T>(Dictionary<string, object> data, string key, T defaultValue = default(T))
	{
		object val;
		if (data != null && key != null && data.TryGetValue(key, out val) && val is T)
		{
			return (T)val;
		}
		return defaultValue;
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

	/// <summary>
	/// Now, in whole seconds of Unix time.
	/// </summary>
	public static long GetUtcNowTime()
	{
		return (long)GetDoubleUtcNowTime();
	}

	/// <summary>
	/// The Unix time of a server date ("yyyy-MM-dd HH:mm:ss", the device's local time); 0 when it
	/// does not read as one.
	/// </summary>
	public static int GetUnixTime(string dateTime)
	{
		DateTime date;
		if (!DateTime.TryParseExact(dateTime, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out date))
		{
			return 0;
		}
		return (int)(date.ToUniversalTime() - s_unixEpoch).TotalSeconds;
	}

	/// <summary>
	/// Seconds from now until the Unix time (negative once it has passed).
	/// </summary>
	public static int GetRemainingTime(int unixTime)
	{
		return unixTime - GetNowTime();
	}

	/// <summary>
	/// The time left until the Unix time, as GetTimeString writes it.
	/// </summary>
	public static string GetRemainingTimeString(int unixTime, bool withSeconds = true)
	{
		return GetTimeString(GetRemainingTime(unixTime), withSeconds);
	}

	/// <summary>
	/// A length of time in its two largest units ("2日3時間", "3時間5分", "5分"); under a minute it
	/// is "1分", or the seconds with withSeconds.
	/// </summary>
	public static string GetTimeString(int seconds, bool withSeconds)
	{
		if (seconds < 0)
		{
			seconds = 0;
		}
		int days = seconds / 86400;
		int hours = seconds % 86400 / 3600;
		int minutes = seconds % 3600 / 60;
		if (days > 0)
		{
			return TimeUnit("LIMITATION_DAYS", "{0}日", days) + (hours > 0 ? TimeUnit("TIME_HOURS", "{0}時間", hours) : string.Empty);
		}
		if (hours > 0)
		{
			return TimeUnit("TIME_HOURS", "{0}時間", hours) + (minutes > 0 ? TimeUnit("TIME_MINUTES", "{0}分", minutes) : string.Empty);
		}
		if (minutes > 0 || !withSeconds)
		{
			return TimeUnit("TIME_MINUTES", "{0}分", Math.Max(minutes, 1));
		}
		return TimeUnit("TIME_SECONDS", "{0}秒", seconds);
	}

	/// <summary>
	/// A length of time in its largest unit only ("2日", "3時間", "5分"); under a minute as
	/// GetTimeString.
	/// </summary>
	public static string GetTimeStringShort(int seconds, bool withSeconds)
	{
		if (seconds >= 86400)
		{
			return TimeUnit("LIMITATION_DAYS", "{0}日", seconds / 86400);
		}
		if (seconds >= 3600)
		{
			return TimeUnit("TIME_HOURS", "{0}時間", seconds / 3600);
		}
		return GetTimeString(seconds, withSeconds);
	}

	/// <summary>
	/// A length of time as a clock, "hh:mm:ss" (hours past 99 as they are); 00:00:00 once it has
	/// run out.
	/// </summary>
	public static string GetTimeStringDigital(int seconds)
	{
		if (seconds < 0)
		{
			seconds = 0;
		}
		return string.Format("{0:00}:{1:00}:{2:00}", seconds / 3600, seconds % 3600 / 60, seconds % 60);
	}

	private static string TimeUnit(string key, string defaultFormat, int value)
	{
		return string.Format(Localize(key, defaultFormat), value);
	}

	private static string Localize(string key, string defaultText)
	{
		MessageTable.MessageData message = MasterDataAssets.GetMessageRecord(key);
		return message != null ? message.MessageText : defaultText;
	}

	/// <summary>
	/// Sets the label's text to the message of the key; with keepKey the label is localised again
	/// from the key when its object is (LocalizeObject with force).
	/// </summary>
	public static void LocalizeLabel(UILabel label, string key, bool keepKey)
	{
		if (label == null)
		{
			return;
		}
		label.text = Localize(key, key);
		if (keepKey)
		{
			s_localizedKeys[label] = key;
		}
	}

	/// <summary>
	/// The text with its written line breaks (a backslash and n, as the master data holds them) made
	/// real ones.
	/// </summary>
	public static string ReplaceLine(string text)
	{
		if (text == null)
		{
			return string.Empty;
		}
		return text.Replace("\\r\\n", "\n").Replace("\\n", "\n");
	}

	/// <summary>
	/// The number in a price text, its digits and decimal point only ("¥1,200" gives "1200").
	/// </summary>
	public static string GetNumberFromString(string text)
	{
		if (text == null)
		{
			return string.Empty;
		}
		StringBuilder number = new StringBuilder();
		foreach (char c in text)
		{
			if (char.IsDigit(c) || c == '.')
			{
				number.Append(c);
			}
		}
		return number.ToString();
	}

	/// <summary>
	/// Sets the text of the label on the object.
	/// </summary>
	public static void UILabel_SetText(GameObject go, string text)
	{
		SetText(go, text);
	}

	/// <summary>
	/// Sets the texture of the UITexture on the object.
	/// </summary>
	public static void UITexture_SetTexture(GameObject go, Texture texture)
	{
		UITexture uiTexture = GetComponent<UITexture>(go);
		if (uiTexture != null)
		{
			uiTexture.mainTexture = texture;
		}
	}

	/// <summary>
	/// Sets the sprite of the UISprite on the object.
	/// </summary>
	public static void UISprite_SetSprite(GameObject go, string spriteName)
	{
		UISprite sprite = GetComponent<UISprite>(go);
		if (sprite != null)
		{
			sprite.spriteName = spriteName;
		}
	}

	/// <summary>
	/// Puts the object under the parent at the parent's origin, unrotated and unscaled, on the
	/// parent's layer; with isFlipZ its depth axis is turned round (z scale -1).
	/// </summary>
	public static void SetParent(Transform child, Transform parent, bool isFlipZ = false)
	{
		if (child == null)
		{
			return;
		}
		child.SetParent(parent, false);
		child.localPosition = Vector3.zero;
		child.localRotation = Quaternion.identity;
		child.localScale = isFlipZ ? new Vector3(1.0f, 1.0f, -1.0f) : Vector3.one;
		if (parent != null)
		{
			RecursiveLayerChange(child, parent.gameObject.layer);
		}
	}

	/// <summary>
	/// Shifts the depths under the object, keeping their order, so the lowest is baseDepth: its
	/// panels when it has any, else its widgets.
	/// </summary>
	public static void SetBaseDepth(GameObject go, int baseDepth)
	{
		if (go == null)
		{
			return;
		}
		UIPanel[] panels = go.GetComponentsInChildren<UIPanel>(true);
		if (panels.Length > 0)
		{
			int lowest = int.MaxValue;
			foreach (UIPanel panel in panels)
			{
				lowest = Math.Min(lowest, panel.depth);
			}
			foreach (UIPanel panel in panels)
			{
				panel.depth += baseDepth - lowest;
			}
			return;
		}
		UIWidget[] widgets = go.GetComponentsInChildren<UIWidget>(true);
		if (widgets.Length > 0)
		{
			int lowest = int.MaxValue;
			foreach (UIWidget widget in widgets)
			{
				lowest = Math.Min(lowest, widget.depth);
			}
			foreach (UIWidget widget in widgets)
			{
				widget.depth += baseDepth - lowest;
			}
		}
	}

	public static void SetBaseDepth(Transform t, int baseDepth)
	{
		if (t != null)
		{
			SetBaseDepth(t.gameObject, baseDepth);
		}
	}

	/// <summary>
	/// Grays the object's widgets out (or gives them their colour back).
	/// </summary>
	public static void SetGray(GameObject go, bool gray)
	{
		if (go == null)
		{
			return;
		}
		foreach (UIWidget widget in go.GetComponentsInChildren<UIWidget>(true))
		{
			Color color = gray ? Color.gray : Color.white;
			color.a = widget.color.a;
			widget.color = color;
		}
	}

	/// <summary>
	/// Makes the button untappable (or tappable again): its colliders and UIButtons.
	/// </summary>
	public static void SetDisableButton(GameObject button, bool disable)
	{
		if (button == null)
		{
			return;
		}
		foreach (Collider collider in button.GetComponentsInChildren<Collider>(true))
		{
			collider.enabled = !disable;
		}
		foreach (UIButton uiButton in button.GetComponentsInChildren<UIButton>(true))
		{
			uiButton.isEnabled = !disable;
		}
	}

	/// <summary>
	/// Makes the button untappable and faded to alpha (or tappable and opaque again), its labels
	/// faded with it unless changeLabel is false; with gray the faded button is grayed out too.
	/// </summary>
	public static void SetDisableButtonWithLabel(GameObject button, bool disable, bool gray = false, float alpha = 0.6f, bool changeLabel = true)
	{
		if (button == null)
		{
			return;
		}
		SetDisableButton(button, disable);
		foreach (UIWidget widget in button.GetComponentsInChildren<UIWidget>(true))
		{
			if (widget is UILabel && !changeLabel)
			{
				continue;
			}
			widget.alpha = disable ? alpha : 1.0f;
		}
		SetGray(button, disable && gray);
	}

	/// <summary>
	/// Sets the object's tweens back to their start and stops them.
	/// </summary>
	public static void ResetTween(GameObject go)
	{
		if (go == null)
		{
			return;
		}
		foreach (UITweener tween in go.GetComponentsInChildren<UITweener>(true))
		{
			tween.ResetToBeginning();
			tween.enabled = false;
		}
	}

	/// <summary>
	/// Shows the object, fading it in.
	/// </summary>
	public static void SetActiveFade(GameObject go)
	{
		if (!SetActive(go, true))
		{
			return;
		}
		Util.ToAlpha(go, 0.0f, 1.0f, FadeSeconds, 0.0f, true, null);
	}
	private const float FadeSeconds = 0.2f;

	public enum Easing
	{
		Linear,
	}

	/// <summary>
	/// The value between from and to at t (0 to 1) along the easing.
	/// </summary>
	public static float Ease(Easing easing, float from, float to, float t)
	{
		t = Mathf.Clamp01(t);
		return from + (to - from) * t;
	}

	/// <summary>
	/// True when the object holds no value (no object, or JSON null).
	/// </summary>
	public static bool JSON_IsNull(JSONObject json)
	{
		return json == null || json.type == JSONObject.Type.NULL;
	}

	/// <summary>
	/// True when the object or array holds nothing.
	/// </summary>
	public static bool JSON_IsEmpty(JSONObject json)
	{
		return JSON_IsNull(json) || json.Count == 0;
	}

	/// <summary>
	/// True when the device has no network at all.
	/// </summary>
	public static bool isNetworkDead()
	{
		return !NetworkInterface.GetIsNetworkAvailable();
	}

	/// <summary>
	/// Puts the text on the device's clipboard (through its Java side).
	/// </summary>
	public static void CopyClipBoard(string text)
	{
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		if (activity == null)
		{
			return;
		}
		AndroidJavaObject clipboard = activity.Call<AndroidJavaObject>("getSystemService", new object[] { "clipboard" });
		AndroidJavaClass clipData = new AndroidJavaClass("android.content.ClipData");
		AndroidJavaObject clip = clipData.CallStatic<AndroidJavaObject>("newPlainText", new object[] { "simple text", text });
		if (clipboard != null)
		{
			clipboard.Call("setPrimaryClip", clip);
		}
	}

	// フレームレート（省電力設定の上限）
	public enum eFrameRateType
	{
		SUPER_LOW = 0,
		LOW = 1,
		MIDDLE = 2,
		HIGH = 3,
		SUPER_HIGH = 4,
	}
	private static readonly int[] s_frameRates = { 15, 30, 30, 45, 60 };

	/// <summary>
	/// The highest frame rate the player allows (the power-saving option).
	/// </summary>
	public static eFrameRateType maximumFrameRate = eFrameRateType.SUPER_HIGH;

	/// <summary>
	/// Runs the screen at the rate of type (lowMemoryType once the device has warned of low
	/// memory), no higher than maximumFrameRate.
	/// </summary>
	public static void changeFrameRate(eFrameRateType type, eFrameRateType lowMemoryType)
	{
		eFrameRateType chosen = isLowmemory ? lowMemoryType : type;
		if (chosen > maximumFrameRate)
		{
			chosen = maximumFrameRate;
		}
		Application.targetFrameRate = s_frameRates[(int)chosen];
	}

	/// <summary>
	/// True once the device has reported low memory at the title.
	/// </summary>
	public static bool isLowmemory = false;

	/// <summary>
	/// The device's free memory at start, in MB (reported with the system info).
	/// </summary>
	public static int AvailableMemoryMB = 0;

	/// <summary>
	/// Lowers the screen's resolution to the largest the game draws at (MaxResolutionHeight lines,
	/// the width in proportion) when it is higher.
	/// </summary>
	public static void clampResolution()
	{
		if (Screen.height > MaxResolutionHeight)
		{
			Screen.SetResolution(Screen.width * MaxResolutionHeight / Screen.height, MaxResolutionHeight, true);
		}
	}
	private const int MaxResolutionHeight = 1280;

	// 書き込み先変更時のアセット削除結果
	public enum CHG_WRITE_PERMI_RESULT
	{
		NONE = 0,
		SAME = 2,
		DIFF_DEL = 4,
		DIFF_BUT_SKIP = 6,
	}

	/// <summary>
	/// What the start found of assets at the old write path (reported at the title).
	/// </summary>
	public static CHG_WRITE_PERMI_RESULT chgWritePermiResult = CHG_WRITE_PERMI_RESULT.NONE;

	/// <summary>
	/// Deletes the files the Lobi recorder left in the data folder.
	/// </summary>
	public static void DeleteLobiFiles()
	{
		DeleteFolderContents(Path.Combine(Application.persistentDataPath, "Lobi"));
	}

	/// <summary>
	/// Deletes the crash reports SmartBeat keeps in the data folder.
	/// </summary>
	public static void DeleteSmartBeatFiles()
	{
		DeleteFolderContents(Path.Combine(Application.persistentDataPath, "SmartBeat"));
	}

	// 汎用ログの種類
	public enum GENERAL_LOG_TYPE
	{
		TYPE_OLD_ASSETPATH_RESULT,
		TYPE_UPDATE_STORE_BUTTON,
		TYPE_PLAYERPREFS_UUID,
		TYPE_NETWORK_SPEED,
		TYPE_LOG_STACK,
	}

	/// <summary>
	/// Set before an access whose time the next CheckNetworkSpdInfoResult reports.
	/// </summary>
	public static bool IsReportNetSpdNextAccess
	{
		get
		{
			return s_netSpdStart >= 0.0f;
		}
		set
		{
			s_netSpdStart = value ? Time.realtimeSinceStartup : -1.0f;
		}
	}
	private static float s_netSpdStart = -1.0f;
}
